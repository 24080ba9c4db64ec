/*
 * Wraps an OpenNETCF Port behind the same ICommunication interface, turning the library's Input
 * and Output byte-array properties into Read and Write calls. Before anything is opened, the
 * constructor turns on RTS, sets RThreshold to 1 and sizes the input buffer to 2048. String writes
 * add NewLine and send one character per Output assignment, and string reads decode ASCII. Open
 * links the library's receive event to DataReceived, which carries the input buffer count. Open's
 * failure path and LoadConfig can each replace the port object later.
 */
using System;
using System.Text;
using QUADATIA.CommunicationLibrary;

namespace QUADATIA.CommunicationLibrary.SerialON
{
    /// <summary>
    /// 串口类，基于OpenNETCF串口封装
    /// </summary>
    class NetCFSerialPort : ICommunication
    {
        /// <summary>
        /// Raised with this wrapper as sender and the port's InBufferCount at the time of the
        /// event.
        /// </summary>
        public event DataReceiveEventHandler DataReceived;

        /// <summary>
        /// Kept here rather than on the port, because Write(string) appends it itself; it is null
        /// until set.
        /// </summary>
        string newLine;

        string path;

        OpenNETCF.IO.Serial.Port serial = new OpenNETCF.IO.Serial.Port("COM1");

        public NetCFSerialPort()
        {
            serial.RTSEnable = true;
            serial.RThreshold = 1;
            serial.InputLen = 2048;
        }

        /// <summary>
        /// 设置串口参数
        /// </summary>
        public string DeviceSetting
        {
            get { return serial.PortName + " " + ((int)serial.Settings.BaudRate).ToString(); }
            set
            {
                string[] values = value.Split(" ".ToCharArray());
                serial.PortName = values[0];
                // A new BasicPortSettings replaces the whole settings object, so only the baud
                // rate comes from the string. For "COM2 9600" the baud is the enum cast of 9600.
                OpenNETCF.IO.Serial.BasicPortSettings settings = new OpenNETCF.IO.Serial.BasicPortSettings();
                settings.BaudRate = (OpenNETCF.IO.Serial.BaudRates)int.Parse(values[1]);
                serial.Settings = settings;
            } 
        }

        /// <summary>
        /// 设置缓冲区长度
        /// </summary>
        int ICommunication.SetBufferSize
        {
            get { return serial.InputLen; }
            set { serial.InputLen = value; }
        }

        /// <summary>
        /// 发送行结束符
        /// </summary>
        public string NewLine
        {
            get { return newLine; }
            set { newLine = value; }
        }

        /// <summary>
        /// Always 0 and the setter discards its value; ReadTimeout below works the same way.
        /// </summary>
        public int WriteTimeout { get { return 0; } set { } }

        public int ReadTimeout { get { return 0; } set { } }

        /// <summary>
        /// 判断端口是否打开
        /// </summary>
        public bool IsOpen
        {
            get { return serial.IsOpen; }
        }

        public string ConfigPath { get { return path; } set { path = value; } }

        /// <summary>
        /// 打开端口
        /// </summary>
        /// <returns></returns>
        public bool Open()
        {
            string str = DeviceSetting;
            try
            {
                serial.Open();
                serial.DataReceived -= new OpenNETCF.IO.Serial.Port.CommEvent(serial_DataReceived);
                serial.DataReceived += new OpenNETCF.IO.Serial.Port.CommEvent(serial_DataReceived);
            }
            catch
            {
                serial.Close();
                // The replacement starts on COM1, then DeviceSetting restores the saved name and
                // baud. The RTSEnable, RThreshold and InputLen values set in the constructor are
                // not applied to it.
                serial = new OpenNETCF.IO.Serial.Port("COM1");
                DeviceSetting = str;
            }
            return serial.IsOpen;
        }

        void serial_DataReceived()
        {
            if (DataReceived == null) return;
            DataReceived(this, serial.InBufferCount);
        }

        /// <summary>
        /// 关闭端口
        /// </summary>
        /// <returns></returns>
        public bool Close()
        {
            // Passes on the library's own result rather than checking IsOpen.
            return serial.Close();
        }

        /// <summary>
        /// 返回输入缓冲区中的字节数
        /// </summary>
        public int BytesToRead
        {
            get { return serial.InBufferCount; }
        }

        /// <summary>
        /// 读取所有字符
        /// </summary>
        /// <returns></returns>
        public string ReadExisting()
        {
            byte[] data = serial.Input;
            // Decodes ASCII, as Read(ref string) does.
            return Encoding.ASCII.GetString(data, 0, data.Length);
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
            byte[] data = serial.Input;
            // Copies at most count bytes from the start of one Input read. With 10 bytes available
            // and count 4, bytes 0..3 land at buffer[startPos] and 4 is returned; the other 6 are
            // not kept by this class.
            if (data.Length > count)
            {
                Array.Copy(data, 0, buffer, startPos, count);
                return count;
            }
            Array.Copy(data, 0, buffer, startPos, data.Length);
            return data.Length;
        }

        /// <summary>
        /// 向串口写数据
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="startPos"></param>
        /// <param name="count"></param>
        public void Write(byte[] buffer, int startPos, int count)
        {
            // Output takes a whole array, so the requested slice is copied out first: startPos 2
            // and count 3 send buffer[2..4].
            byte[] data = new byte[count];
            Array.Copy(buffer, startPos, data, 0, count);
            serial.Output = data;
        }

        /// <summary>
        /// 读数据
        /// </summary>
        /// <param name="strRead"></param>
        /// <returns></returns>
        public int Read(ref string strRead)
        {
            byte[] data = serial.Input;
            strRead = Encoding.ASCII.GetString(data, 0, data.Length);
            return data.Length;
        }

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="strSend"></param>
        public void Write(string strSend)
        {
            // Every Write(string) therefore ends with NewLine. Appending a null NewLine adds
            // nothing, so with NewLine unset the text goes out alone.
            strSend += NewLine;
            for (int i = 0; i < strSend.Length; i++)
            {
                // Each character is encoded as ASCII, and each character is sent in a separate
                // Output write.
                byte[] bytes = Encoding.ASCII.GetBytes(strSend[i].ToString());
                Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="strSend"></param>
        public void WriteLine(string strSend)
        {
            // Strips one trailing NewLine so that Write does not double it: "AB\r\n" with NewLine
            // "\r\n" becomes "AB" and is sent as "AB\r\n". EndsWith throws ArgumentNullException
            // if NewLine was never set.
            if (strSend.EndsWith(NewLine))
                strSend = strSend.Substring(0, strSend.Length - NewLine.Length);
            Write(strSend);
        }

        /// <summary>
        /// Only the input side is cleared here.
        /// </summary>
        public void Clear()
        {
            DiscardInBuffer();
        }

        /// <summary>
        /// 保存配置文件
        /// </summary>
        /// <param name="path"></param>
        public void SaveConfig(string path)
        {
            ExtendMethods.Serial<OpenNETCF.IO.Serial.Port>(serial, path);
        }

        /// <summary>
        /// 读取配置文件
        /// </summary>
        /// <param name="path"></param>
        public void LoadConfig(string path)
        {
            this.serial = ExtendMethods.Deserial<OpenNETCF.IO.Serial.Port>(path);
        }

        public void DiscardInBuffer()
        {
            // Draining relies on reading Input and dropping the array.
            byte[] discarded = serial.Input;
        }
    }
}
