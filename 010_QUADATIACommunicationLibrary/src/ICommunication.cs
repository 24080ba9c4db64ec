using System;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// Raised by a link when bytes are waiting; byteCount is what the link reported at that moment
    /// (0 where the port does not tell).
    /// </summary>
    public delegate void DataReceiveEventHandler(ICommunication sender, int byteCount);

    /// <summary>
    /// 通讯链路接口：串口、蓝牙虚拟串口和GPRS socket都以此读写字节。
    /// </summary>
    public interface ICommunication
    {
        event DataReceiveEventHandler DataReceived;

        /// <summary>
        /// 链路设置，例如串口的 "COM1,19200" 或 socket 的 "IP,端口,用户,密码"。
        /// </summary>
        string DeviceSetting { get; set; }
        int SetBufferSize { get; set; }
        string NewLine { get; set; }
        int WriteTimeout { get; set; }
        int ReadTimeout { get; set; }
        bool IsOpen { get; }
        string ConfigPath { get; set; }

        bool Open();
        bool Close();

        int BytesToRead { get; }
        string ReadExisting();
        int Read(byte[] buffer, int startPos, int count);
        void Write(byte[] buffer, int startPos, int count);
        int Read(ref string strRead);
        void Write(string strSend);
        void WriteLine(string strSend);
        void Clear();

        void SaveConfig(string path);
        void LoadConfig(string path);
        void DiscardInBuffer();
    }
}
