/*
 * Wraps a System.IO.Ports.SerialPort behind a simpler port object. Properties and the read, write
 * and discard calls pass straight through, and the port's own data-received event is re-raised as
 * the parameterless DataReceived, leaving the subscriber to query BytesToRead and read. Open opens
 * the underlying port and then hands it to SerialDataPump.Start, while Close only closes the port.
 */
using System;
using System.IO.Ports;

namespace QUADATIA.CommunicationLibrary.Win32Serial
{
    /// <summary>
    /// SdkSerialPort下的串口，在System.IO.Ports.SerialPort上实现。DataReceived不带参数，
    /// 接收方自己查BytesToRead。
    /// </summary>
    public class Port
    {
        public delegate void CommEvent();

        public event CommEvent DataReceived;

        private SerialPort m_Port = new SerialPort();

        public Port(string portName)
        {
            m_Port.PortName = portName;
            // This is subscribed once, in the constructor. SerialPort raises its event on its own
            // worker thread, so DataReceived handlers run there too.
            m_Port.DataReceived += delegate (object sender, SerialDataReceivedEventArgs e)
            {
                // The handler is copied to a local so that an unsubscribe between the null test
                // and the call cannot cause a NullReferenceException.
                CommEvent handler = DataReceived;
                if (handler != null)
                    handler();
            };
        }

        public string PortName
        {
            get { return m_Port.PortName; }
            set { m_Port.PortName = value; }
        }

        public int BaudRate
        {
            get { return m_Port.BaudRate; }
            set { m_Port.BaudRate = value; }
        }

        public uint InputLen
        {
            get { return (uint)m_Port.ReadBufferSize; }
            set { m_Port.ReadBufferSize = (int)value; }
        }

        /// <summary>
        /// WriteLine的行结束符，可为空。
        /// </summary>
        public string NewLine = "\r\n";

        public bool IsOpen
        {
            get { return m_Port.IsOpen; }
        }

        public int BytesToRead
        {
            // This answers 0 on a closed port, where SerialPort.BytesToRead would throw
            // InvalidOperationException, so pollers can call it at any time.
            get { return m_Port.IsOpen ? m_Port.BytesToRead : 0; }
        }

        public void Open()
        {
            m_Port.Open();
            SerialDataPump.Start(m_Port);
        }

        public void Close()
        {
            m_Port.Close();
        }

        public string ReadExisting()
        {
            return m_Port.ReadExisting();
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            return m_Port.Read(buffer, offset, count);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            m_Port.Write(buffer, offset, count);
        }

        public void Write(string text)
        {
            m_Port.Write(text);
        }

        public void WriteLine(string text)
        {
            // The text and terminator go out in one write. With an empty NewLine the text is sent
            // unchanged.
            m_Port.Write(text + NewLine);
        }

        public void DiscardInBuffer()
        {
            m_Port.DiscardInBuffer();
        }

        public void DiscardOutBuffer()
        {
            m_Port.DiscardOutBuffer();
        }
    }
}
