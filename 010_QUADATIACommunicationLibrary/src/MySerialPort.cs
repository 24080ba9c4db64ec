/*
 * Wraps a System.IO.Ports.SerialPort that is created with the object. It exposes unsigned sizes
 * and a parameterless DataReceived, raised from the port's own event on whatever thread SerialPort
 * uses for it. Open opens the port and then hands it to SerialDataPump.Start. Writes are dropped
 * while the port is closed, but Read, ReadExisting and DiscardInBuffer go straight to the port.
 */
using System;
using System.IO.Ports;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// SdkSerialPort2下的串口，在System.IO.Ports.SerialPort上实现。DataReceived不带参数，
    /// 接收方自己查BytesToRead。
    /// </summary>
    public class MySerialPort
    {
        public delegate void DataReceivedHandler();

        public event DataReceivedHandler DataReceived;

        private SerialPort m_Port = new SerialPort();

        public MySerialPort(string portName, int baudRate)
        {
            m_Port.PortName = portName;
            m_Port.BaudRate = baudRate;
            m_Port.DataReceived += delegate (object sender, SerialDataReceivedEventArgs e)
            {
                // Copying the handler first means that a subscriber removed between the check and
                // the call cannot leave a null to be invoked.
                DataReceivedHandler handler = DataReceived;
                if (handler != null)
                    handler();
            };
        }

        public string PortName
        {
            get { return m_Port.PortName; }
            set { m_Port.PortName = value; }
        }

        public uint BaudRate
        {
            get { return (uint)m_Port.BaudRate; }
            set { m_Port.BaudRate = (int)value; }
        }

        public uint ReadBufferSize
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
            // Checked because SerialPort.BytesToRead throws when the port is closed; a closed port
            // reports 0 bytes waiting instead.
            get { return m_Port.IsOpen ? m_Port.BytesToRead : 0; }
        }

        public void Open()
        {
            m_Port.Open();
            // Reached only when Open did not throw, so a failed open starts nothing.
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

        /// <summary>
        /// Like the device port it stands for, a port that is not open writes nothing (the receiver
        /// writes its start-up commands after a failed open too).
        /// </summary>
        public void Write(byte[] buffer, int offset, int count)
        {
            if (m_Port.IsOpen)
                m_Port.Write(buffer, offset, count);
        }

        public void Write(string text)
        {
            if (m_Port.IsOpen)
                m_Port.Write(text);
        }

        public void WriteLine(string text)
        {
            // Text and NewLine go out as one string; with NewLine empty, the text is sent on its
            // own.
            if (m_Port.IsOpen)
                m_Port.Write(text + NewLine);
        }

        public void DiscardInBuffer()
        {
            m_Port.DiscardInBuffer();
        }
    }
}
