/*
 * Wraps `MySerialPort` as an `ICommunication`. Port name and baud rate are exposed together as a
 * comma-joined `DeviceSetting` string. Open, close, read, write and clear pass through to the
 * port. Port data notifications are re-raised as `DataReceived` with this object as sender and the
 * current byte count. The configuration is stored as the serialized `MySerialPort` object through
 * the XML helpers in `ExtendMethods`. `Open` attaches the data handler, so a port replaced by
 * `LoadConfig` forwards no data until it is opened again.
 */
using System;
using System.IO.Ports;
using System.Xml.Serialization;
using System.Windows.Forms;


namespace QUADATIA.CommunicationLibrary
{
    public class SdkSerialPort2 : ICommunication
    {
        /// <summary>
        /// Defaults to COM1 at 19200 baud until `DeviceSetting` or `LoadConfig` replaces it.
        /// </summary>
        MySerialPort _port = new MySerialPort("COM1", 19200);
        DataReceiveEventHandler _dataReceived;
        string _configPath;

        public event DataReceiveEventHandler DataReceived
        {
            // Synchronized accessors lock on the instance, so concurrent subscribe and unsubscribe
            // calls cannot lose a handler from the delegate chain.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                _dataReceived += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                _dataReceived -= value;
            }
        }

        /// <summary>
        /// 获取或设置设备的设置，COM1,19200，其多种设置值之间使用逗号连接。
        /// </summary>
        public string DeviceSetting
        {
            get
            {
                // For example, port COM1 at 19200 gives "COM1,19200".
                return _port.PortName +","+ _port.BaudRate.ToString();
            }
            set
            {
                // "COM3,9600" sets port COM3 and baud 9600. A value with no comma throws
                // `IndexOutOfRangeException`, and a non-numeric or negative baud throws from
                // `uint.Parse`.
                string[] args = value.Split(",".ToCharArray());
                _port.PortName = args[0];
                _port.BaudRate = uint.Parse(args[1]);
            }
        }

        /// <summary>
        /// 获取或设置连接设备的缓冲区大小。
        /// </summary>
        public int SetBufferSize
        {
            get
            {
                // The port reports its buffer size as an unsigned value, so it is cast to `int`
                // here and back to `uint` in the setter.
                return (int)_port.ReadBufferSize;
            }
            set
            {
                _port.ReadBufferSize = (uint)value;
            }
        }
        public string NewLine
        {
            get
            {
                return _port.NewLine;
            }
            set
            {
                _port.NewLine = value;
            }
        }

        /// <summary>
        /// Always reports 1000; assignments are ignored and never reach the port.
        /// </summary>
        public int WriteTimeout
        {
            get
            {
                return 1000;
            }
            set
            {
            }
        }

        /// <summary>
        /// Always reports 1000; assignments are ignored, like `WriteTimeout`.
        /// </summary>
        public int ReadTimeout
        {
            get
            {
                return 1000;
            }
            set
            {
            }
        }

        public bool IsOpen
        {
            get
            {
                return _port.IsOpen;
            }
        }

        public string ConfigPath
        {
            get
            {
                return _configPath;
            }
            set
            {
                _configPath = value;
            }
        }
        /// <summary>
        /// 连接一个设备.
        /// </summary>
        /// <returns>成功连接返回true，否则返回false.</returns>
        public bool Open()
        {
            // The current name and baud are captured first, so a failed open can rebuild the port
            // with the same settings.
            string oldSettings = this.DeviceSetting;
            try
            {
                _port.Open();
                // Removing before adding keeps a single subscription when `Open` is called more
                // than once.
                _port.DataReceived -= _port_DataReceived;
                _port.DataReceived += _port_DataReceived;
            }
            catch
            {
                _port.Close();
                // A failed port object is replaced by a fresh one. The open exception is
                // swallowed, so failure is seen only through the false return value.
                _port = new MySerialPort(_port.PortName, (int)_port.BaudRate);
                this.DeviceSetting = oldSettings;
            }
            // Returns the actual port state rather than assuming success.
            return _port.IsOpen;
        }

        void _port_DataReceived()
        {
            // Nothing is raised if no one has subscribed to DataReceived.
            DataReceiveEventHandler handler = _dataReceived;
            // The handler receives the byte count available at the moment of the notification.
            if (handler != null) handler(this, _port.BytesToRead);
        }

        /// <summary>
        /// 断开设备。
        /// </summary>
        /// <returns>成功断开返回true，否则返回false。</returns>
        public bool Close()
        {
            _port.Close();
            // Reports success as "the port is no longer open".
            return !_port.IsOpen;
        }

        /// <summary>
        /// 获取接受缓冲区中的可读取的字节数.
        /// </summary>
        public int BytesToRead
        {
            get
            {
                return _port.BytesToRead;
            }
        }

        /// <summary>
        /// 读取接受缓冲区所有数据，并作为一个String返回.
        /// </summary>
        /// <returns>返回缓冲区数据.</returns>
        public string ReadExisting()
        {
            return _port.ReadExisting();
        }

        /// <summary>
        /// 读取接受缓冲区数据.
        /// </summary>
        /// <param name="buffer">用于装载数据的缓冲区.</param>
        /// <param name="startPos">缓冲区装载的起始位置.</param>
        /// <param name="count">要装载的数量.</param>
        /// <returns>成功读取的字节数</returns>
        public int Read(byte[] buffer, int startPos, int count)
        {
            return _port.Read(buffer, startPos, count);
        }

        /// <summary>
        /// 向发送缓冲区写入内容.
        /// </summary>
        /// <param name="buffer">包含要写入的数据的数组.</param>
        /// <param name="startPos">buffer 中的从零开始的字节偏移量，从此处开始将字节复制到端口.</param>
        /// <param name="count">要写入的字节数.</param>
        public void Write(byte[] buffer, int startPos, int count)
        {
            _port.Write(buffer, startPos, count);
        }

        /// <summary>
        /// 读取接受缓冲区字符串.
        /// </summary>
        /// <param name="strRead">接受一个字符串缓冲区.</param>
        /// <returns>成功读取的字节数。</returns>
        public int Read(ref string strRead)
        {
            // The returned count is the string length in characters, not a byte count.
            strRead = _port.ReadExisting();
            return strRead.Length;
        }

        /// <summary>
        /// 向发送缓冲区写入字符串.
        /// </summary>
        /// <param name="strSend">要发送的字符串.</param>
        public void Write(string strSend)
        {
            _port.Write(strSend);
        }

        /// <summary>
        /// 向发送缓冲区写入一行字符串.
        /// </summary>
        /// <param name="strSend"></param>
        public void WriteLine(string strSend)
        {
            _port.WriteLine(strSend);
        }

        /// <summary>
        /// 清空接受缓冲区的数据。
        /// </summary>
        public void Clear()
        {
            _port.DiscardInBuffer();
        }

        /// <summary>
        /// 保存当前对象的配置信息.
        /// </summary>
        /// <param name="path">保存的路径.</param>
        public void SaveConfig(string path)
        {
            // Stores the whole `MySerialPort` object as XML, which holds the settings the
            // serializer can see.
            ExtendMethods.Serial<MySerialPort>(_port, path);
        }

        /// <summary>
        /// 加载设备配置信息.
        /// </summary>
        /// <param name="path">加载配置文件的路径.</param>
        public void LoadConfig(string path)
        {
            // `_port` is replaced outright; a missing file makes `Deserial` return null, so
            // `_port` becomes null. The new object has no data handler attached until `Open` is
            // called.
            _port= ExtendMethods.Deserial<MySerialPort>(path);
        }

        /// <summary>
        /// Does nothing; `Clear` is the member that actually empties the receive buffer.
        /// </summary>
        public void DiscardInBuffer()
        {
        }
    }
}
