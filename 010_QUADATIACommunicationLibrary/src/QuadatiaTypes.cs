/*
 * Types describing receiver settings: data link and work modes, board type, voice, GPRS signal
 * readings, CORS mount points, the forwarding-server command head, and the wireless parameters.
 * WirelessSetting keeps text in fixed-size char arrays sized to the receiver's command blocks. Its
 * string properties read those arrays without the trailing NULs. Clone copies every array, so a
 * copy can be edited without touching the original.
 */
using System;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// 接收机数据链模式
    /// </summary>
    public enum DataLinKMode
    {
        GPRS,
        InnerUHF,
        OuterDataLink,
        Radio
    }

    /// <summary>
    /// 接收机工作模式
    /// </summary>
    public enum WorkMode
    {
        BaseStation,
        RoverStation,
        StaticStation
    }

    /// <summary>
    /// 接收机中GPS板卡类型
    /// </summary>
    public enum GPSBordType
    {
        NovAtel
    }

    /// <summary>
    /// 接收机语音
    /// </summary>
    public enum IRTKVoiceType
    {
        Chinese
    }

    /// <summary>
    /// 接收机GPRS模块的AT命令读数
    /// </summary>
    public class AT_Command
    {
        public int SNR_rssi;
        public int SNR_ber;
    }

    /// <summary>
    /// CORS源节点(挂载点)
    /// </summary>
    public class CorsNode
    {
        public string Name = string.Empty;
        public string RefTypeString = string.Empty;
        public string Description = string.Empty;
    }

    /// <summary>
    /// 转发服务器的命令头
    /// </summary>
    public static class DevCmd
    {
        /// <summary>
        /// Head of the frames FrmGPRSSet sends; the server tells registration (41 data bytes) from
        /// login (42) by their data and answers them with $$NR and $$NL.
        /// </summary>
        public const string GprsCmd = "$$NR";
    }

    /// <summary>
    /// 接收机数据链(电台/GPRS)参数，字段宽度按接收机命令中的定长块。
    /// </summary>
    public class WirelessSetting : ICloneable
    {
        public enum ServerType
        {
            GPRS
        }

        public enum WirelessType
        {
        }

        public ServerType Server;
        public WirelessType Wireless;
        /// <summary>
        /// Two numbers, each kept in its own slot.
        /// </summary>
        public int[] CityNumber = new int[2];
        public int WorkGroup;
        /// <summary>
        /// Four bytes. IPString prints each byte in decimal, in array order, joined by dots.
        /// </summary>
        public byte[] IP = new byte[4];
        public int Port;
        public bool ThisIsBase;
        public char[] CallNumber = new char[16];
        public char[] _Apn = new char[30];
        public char[] UserNameAndPassword = new char[30];
        public char[] CorsNode = new char[30];
        public bool UseUrl;
        public char[] _url = new char[40];
        public char[] NetUserName = new char[50];
        public char[] NetPassword = new char[50];

        /// <summary>
        /// 服务器域名，存于40字节的_url中。
        /// </summary>
        public string Url
        {
            // Unused trailing slots hold NUL, which is trimmed off, so a short URL reads back
            // without padding.
            get { return new string(_url).TrimEnd('\0'); }
            set
            {
                // Clearing first stops the tail of a longer earlier URL from showing through:
                // "abc" written after "abcdef" reads back as "abc". Text over 40 characters is cut
                // to 40.
                Array.Clear(_url, 0, _url.Length);
                value.CopyTo(0, _url, 0, Math.Min(value.Length, _url.Length));
            }
        }

        /// <summary>
        /// 接入点(APN)
        /// </summary>
        public string ISP
        {
            // Read-only. The APN is written through _Apn directly.
            get { return new string(_Apn).TrimEnd('\0'); }
        }

        public string IPString
        {
            get { return string.Format("{0}.{1}.{2}.{3}", IP[0], IP[1], IP[2], IP[3]); }
        }

        public object Clone()
        {
            // MemberwiseClone copies the value fields, but the arrays would still be shared, so
            // each one is cloned again.
            WirelessSetting ws = (WirelessSetting)MemberwiseClone();
            ws.CityNumber = (int[])CityNumber.Clone();
            ws.IP = (byte[])IP.Clone();
            ws.CallNumber = (char[])CallNumber.Clone();
            ws._Apn = (char[])_Apn.Clone();
            ws.UserNameAndPassword = (char[])UserNameAndPassword.Clone();
            ws.CorsNode = (char[])CorsNode.Clone();
            ws._url = (char[])_url.Clone();
            ws.NetUserName = (char[])NetUserName.Clone();
            ws.NetPassword = (char[])NetPassword.Clone();
            return ws;
        }
    }
}
