/*
 * Wraps a Win32Serial Port behind the ICommunication interface, so callers configure, open, read
 * and write a serial line without touching the port object directly. Port name and baud travel as
 * one space-separated DeviceSetting string. Open attaches the port's data event so that each
 * notification is raised again as DataReceived on this wrapper. Read and write calls pass straight
 * through to the wrapped port. LoadConfig swaps in a deserialized port object, so the event link
 * made in Open stays on the earlier object until Open runs again.
 */
using System;
using QUADATIA.CommunicationLibrary.Win32Serial;
using QUADATIA.CommunicationLibrary;
namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// 串口类，依据"实用接口"封装，调用较为方便
    /// </summary>
    public class SdkSerialPort : ICommunication
    {
        /// <summary>
        /// Raised from serial_DataReceived with this wrapper as sender and a count of 0, so
        /// handlers have to ask BytesToRead for the real amount.
        /// </summary>
        public event DataReceiveEventHandler DataReceived;

        /// <summary>
        /// Starts on COM1; DeviceSetting can change the name, and Open's failure path and
        /// LoadConfig each replace the whole object.
        /// </summary>
        QUADATIA.CommunicationLibrary.Win32Serial.Port serial = new QUADATIA.CommunicationLibrary.Win32Serial.Port("COM1");

        /// <summary>
        /// 设置串口参数
        /// </summary>
        public string DeviceSetting
        {
            get { return serial.PortName + " " + serial.BaudRate.ToString(); }
            set
            {
                // For "COM3 9600" this gives values[0] = "COM3" and values[1] = "9600". A string
                // without a space fails at values[1] with IndexOutOfRangeException, and a double
                // space leaves an empty token there, so int.Parse throws FormatException.
                string[] values = value.Split(" ".ToCharArray());
                serial.PortName = values[0];
                serial.BaudRate = int.Parse(values[1]);
            } 
        }

        /// <summary>
        /// 设置缓冲区长度
        /// </summary>
        public int SetBufferSize
        {
            get { return (int)serial.InputLen; }
            // The cast to uint is unchecked, so a negative value becomes a very large length.
            set { serial.InputLen = (uint)value; }
        }

        /// <summary>
        /// 发送行结束符
        /// </summary>
        public string NewLine
        {
            get { return serial.NewLine; }
            set { serial.NewLine = value; }
        }

        /// <summary>
        /// Fixed at 1000 and the setter discards its value; ReadTimeout below works the same way.
        /// </summary>
        public int WriteTimeout { get { return 1000; } set { } }

        public int ReadTimeout { get { return 1000; } set { } }

        /// <summary>
        /// 判断端口是否打开
        /// </summary>
        public bool IsOpen
        {
            get { return serial.IsOpen; }
        }

        /// <summary>
        /// SaveConfig and LoadConfig use their own path argument, not this value.
        /// </summary>
        string path = String.Empty;
        public string ConfigPath { get { return path; } set { path = value; } }

        /// <summary>
        /// 打开端口
        /// </summary>
        /// <returns></returns>
        public bool Open()
        {
            // Snapshot taken before opening so the failure path can rebuild a port with the same
            // name and baud.
            string str = DeviceSetting;
            try
            {
                serial.Open();
                // The handler is detached before being attached on every successful Open, so reopening
                // the same instance keeps a single subscription.
                serial.DataReceived -= new QUADATIA.CommunicationLibrary.Win32Serial.Port.CommEvent(serial_DataReceived);
                serial.DataReceived += new QUADATIA.CommunicationLibrary.Win32Serial.Port.CommEvent(serial_DataReceived);
            }
            catch
            {
                // On any exception the port is closed and replaced by a fresh object with the same
                // name, and DeviceSetting reapplies the baud. Other settings such as InputLen and
                // NewLine are not copied to the new object, and IsOpen then reports the failure as
                // false.
                serial.Close();
                serial = new QUADATIA.CommunicationLibrary.Win32Serial.Port(serial.PortName);
                DeviceSetting = str;
            }
            return serial.IsOpen;
        }

        void serial_DataReceived()
        {
            if (DataReceived == null) return;
            DataReceived(this, 0);
        }

        /// <summary>
        /// 关闭端口
        /// </summary>
        /// <returns></returns>
        public bool Close()
        {
            serial.Close();
            // Reports success as the port no longer being open after Close.
            return !serial.IsOpen;
        }

        /// <summary>
        /// 返回输入缓冲区中的字节数
        /// </summary>
        public int BytesToRead
        {
            get { return serial.BytesToRead; }
        }

        /// <summary>
        /// 读取所有字符
        /// </summary>
        /// <returns></returns>
        public string ReadExisting()
        {
            return serial.ReadExisting();
        }

        /// <summary>
        /// 从串口读取指定长度的数据
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="startPos"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public int Read(byte[] buffer, int startPos, int count)
        {
            return serial.Read(buffer, startPos, count);
        }

        /// <summary>
        /// 向串口写数据
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="startPos"></param>
        /// <param name="count"></param>
        public void Write(byte[] buffer, int startPos, int count)
        {
            serial.Write(buffer, startPos, count);
        }

        /// <summary>
        /// 读数据
        /// </summary>
        /// <param name="strRead"></param>
        /// <returns></returns>
        public int Read(ref string strRead)
        {
            strRead = serial.ReadExisting();
            // Returns a character count, which can differ from the byte count that BytesToRead
            // reported.
            return strRead.Length;
        }

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="strSend"></param>
        public void Write(string strSend)
        {
            serial.Write(strSend);
        }

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="strSend"></param>
        public void WriteLine(string strSend)
        {
            serial.WriteLine(strSend);
        }

        /// <summary>
        /// Unlike DiscardInBuffer, this drops pending output as well as input.
        /// </summary>
        public void Clear()
        {
            serial.DiscardInBuffer();
            serial.DiscardOutBuffer();
        }

        /// <summary>
        /// 保存配置文件
        /// </summary>
        /// <param name="path"></param>
        public void SaveConfig(string path)
        {
            serial.Serial(path);
        }

        /// <summary>
        /// 读取配置文件
        /// </summary>
        /// <param name="path"></param>
        public void LoadConfig(string path)
        {
            // The DataReceived forwarding was attached to the previous object in Open, so a new
            // Open is what attaches it to the loaded one.
            this.serial = ExtendMethods.Deserial<QUADATIA.CommunicationLibrary.Win32Serial.Port>(path);
        }

        public void DiscardInBuffer()
        {
            serial.DiscardInBuffer();
        }
    }
}
