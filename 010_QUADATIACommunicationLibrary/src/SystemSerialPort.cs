/*
 * Puts a System.IO.Ports.SerialPort behind ICommunication, passing settings, reads and writes
 * straight through to the port. Open opens the port, hooks the port's DataReceived event and hands
 * the port to SerialDataPump. Each arrival is raised again to this class's subscribers with the
 * current byte count, and they then pull the data through Read or ReadExisting. Open's failure
 * path and LoadConfig both replace the serialPort field with a new object, so settings made on the
 * old object do not carry over unless Open copies them back.
 */
using System;
using System.IO.Ports;
using QUADATIA.CommunicationLibrary;

namespace QUADATIA.CommunicationLibrary
{
    public class SystemSerialPort : ICommunication
    {
        SerialPort serialPort = new SerialPort();
        DataReceiveEventHandler dataReceiveEventHandler;
        string configPath;

        public event DataReceiveEventHandler DataReceived
        {
            // Synchronized locks on this instance, so subscribers added or removed at the same
            // time cannot overwrite each other.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // Combining with a null field gives just value, and removing the last subscriber
                // leaves null, which serialPort_DataReceived checks for.
                dataReceiveEventHandler = dataReceiveEventHandler + value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                dataReceiveEventHandler = dataReceiveEventHandler - value;
            }
        }

        public SystemSerialPort()
        {
            serialPort.RtsEnable = true;
            // A threshold of 1 makes the port raise DataReceived as soon as any byte arrives.
            serialPort.ReceivedBytesThreshold = 1;
        }

        /// <summary>
        /// Uses a port the caller has already set up.
        /// </summary>
        public SystemSerialPort(SerialPort port)
        {
            // RtsEnable and the threshold are not set here, so the given port's own settings
            // apply.
            serialPort = port;
        }

        public string DeviceSetting
        {
            get
            {
                // The format is "PortName,BaudRate", for example "COM3,9600".
                return serialPort.PortName + @"," + serialPort.BaudRate.ToString();
            }
            set
            {
                // The value must contain a comma followed by an integer. Without a comma s[1] is
                // out of range, and a non-numeric rate makes int.Parse throw.
                string[] s = value.Split(@",".ToCharArray());
                serialPort.PortName = s[0];
                serialPort.BaudRate = int.Parse(s[1]);
            }
        }

        public int SetBufferSize
        {
            get
            {
                return serialPort.ReadBufferSize;
            }
            set
            {
                // SerialPort does not allow ReadBufferSize to be changed while the port is open,
                // so set this before Open.
                serialPort.ReadBufferSize = value;
            }
        }

        public  string NewLine
        {
            get
            {
                return serialPort.NewLine;
            }
            set
            {
                serialPort.NewLine = value;
            }
        }

        public int WriteTimeout
        {
            get
            {
                return serialPort.WriteTimeout;
            }
            set
            {
                serialPort.WriteTimeout = value;
            }
        }

        public int ReadTimeout
        {
            get
            {
                return serialPort.ReadTimeout;
            }
            set
            {
                serialPort.ReadTimeout = value;
            }
        }

        
        public bool IsOpen
        {
            get
            {
                return serialPort.IsOpen;
            }
        }

        public string ConfigPath
        {
            get
            {
                return configPath;
            }
            set
            {
                configPath = value;
            }
        }

        public bool Open()
        {
            // The setting is saved first so the catch block can put it on the replacement port.
            string tempDeviceSetting = DeviceSetting;
            try
            {
                serialPort.Open();
                // The handler is attached only after Open succeeds, so a failed open leaves no
                // handler on any port.
                serialPort.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived);
                SerialDataPump.Start(serialPort);
            }
            catch
            {
                // Any exception is swallowed. The replacement port gets back only PortName and
                // BaudRate, and every other setting, including RtsEnable and the threshold,
                // returns to SerialPort defaults.
                serialPort.Dispose();
                serialPort = new SerialPort();
                DeviceSetting = tempDeviceSetting;
            }
            
            // After a failure this reads the new, unopened port, so the result is false.
            return serialPort.IsOpen;
        }

        void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            if (dataReceiveEventHandler == null) 
                return;
            // Only the count is passed. Subscribers must read the bytes themselves.
            dataReceiveEventHandler(this, BytesToRead);
        }

        public bool Close()
        {
            // A new delegate for the same method on the same object compares equal, so this
            // removes the handler that Open added.
            serialPort.DataReceived -= new SerialDataReceivedEventHandler(serialPort_DataReceived);
            serialPort.Close();

            return !serialPort.IsOpen;
        }

        public int BytesToRead
        {
            get
            {
                // SerialPort.BytesToRead throws while the port is closed, so a closed port reports
                // 0 instead.
                if (serialPort.IsOpen)
                {
                    return serialPort.BytesToRead;
                }
                return 0;
            }
        }

        public string ReadExisting()
        {
            return serialPort.ReadExisting();
        }

        public int Read(byte[] buffer, int startPos, int count)
        {
            return serialPort.Read(buffer, startPos, count);
        }

        public void Write(byte[] buffer, int startPos, int count)
        {
            serialPort.Write(buffer, startPos, count);
        }

        public int Read(ref string strRead)
        {
            strRead = serialPort.ReadExisting();
            return strRead.Length;
        }

        public void Write(string strSend)
        {
            serialPort.Write(strSend);
        }

        public void WriteLine(string strSend)
        {
            serialPort.WriteLine(strSend);
        }

        public void Clear()
        {
            serialPort.DiscardInBuffer();
            serialPort.DiscardOutBuffer();
        }

        public void SaveConfig(string path)
        {
            serialPort.Serial(path);
        }

        /// <summary>
        /// This replaces the port object, so call it before Open: Open hooks the event on whatever
        /// object serialPort holds at that moment.
        /// </summary>
        public void LoadConfig(string path)
        {
            serialPort = path.Deserial<SerialPort>();
        }

        public void DiscardInBuffer()
        {
        }
    }
}
