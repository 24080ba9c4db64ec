/*
 * Builds Trimble data-collector packets and the records of an application file. Each record class
 * serializes to a type byte, a length byte and its data through Record. CreateApplicationFile puts
 * the control block in front of the records. GetAppFileCommand splits the file into pages and
 * wraps each one in a checksummed packet from CreateTrimbleCommand, stamping every page of one
 * file with the same number taken from a shared static counter. The NMEA constants hold
 * separators, hemisphere letters and GGA quality digits, and ParseCommandFrequency maps a period
 * in milliseconds to an output-rate code.
 */
using System;
using System.Collections.Generic;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// Trimble板卡的数据采集器(RS-232)报文：STX(02) 状态 类型 长度 数据 校验 ETX(03)，校验为状态、
    /// 类型、长度和数据各字节之和的低8位，与ProtocolTrimble解析的报文相同。设置用应用文件(APPFILE,
    /// 类型64h)发送，文件由下面各记录组成；记录号和代码是本协议写出的值，只含ProtocolTrimble设置的字段。
    /// </summary>
    public static class Trimble
    {
        #region NMEA
        /// <summary>
        /// The comma and the asterisk in one string: the characters that end fields in an NMEA
        /// sentence.
        /// </summary>
        public const string NmeaSeparator = ",*";
        public const string NmeaSouth = "S";
        public const string NmeaSouthAlt = "s";
        public const string NmeaWest = "W";
        public const string NmeaWestAlt = "w";

        /// <summary>
        /// GGA定位质量，按ProtocolTrimble中的归类：0无效和6推算为无定位，1单点和3 PPS为单点定位，
        /// 2差分和9 SBAS为伪距差分，4固定解，5浮点解，7人工输入(基准站)。
        /// </summary>
        public const string GgaQuality1 = "0";
        /// <summary>
        /// The constant numbers follow the grouping in the summary, not the GGA digits: GgaQuality3
        /// is "1" and GgaQuality9 is "3".
        /// </summary>
        public const string GgaQuality2 = "6";
        public const string GgaQuality3 = "1";
        public const string GgaQuality4 = "2";
        public const string GgaQuality5 = "4";
        public const string GgaQuality6 = "5";
        public const string GgaQuality7 = "9";
        public const string GgaQuality8 = "7";
        public const string GgaQuality9 = "3";
        #endregion

        #region 报文
        private const byte STX = 0x02;
        private const byte ETX = 0x03;
        private const byte APPFILE = 0x64;
        /// <summary>
        /// 一页应用文件的最大字节数
        /// </summary>
        private const int PageSize = 248;
        /// <summary>
        /// Shared by all calls for the life of the process. As a byte, it wraps from 255 back to 0.
        /// </summary>
        private static byte s_TransmissionNumber;

        /// <summary>
        /// 一条命令报文，data可为null。
        /// </summary>
        public static byte[] CreateTrimbleCommand(int type, byte[] data)
        {
            // A null data argument gives a six-byte packet with a length of 0.
            int len = data == null ? 0 : data.Length;
            byte[] packet = new byte[len + 6];
            packet[0] = STX;
            packet[1] = 0;
            packet[2] = (byte)type;
            // The length counts data bytes only, in one byte.
            packet[3] = (byte)len;
            if (len > 0)
                Array.Copy(data, 0, packet, 4, len);
            int sum = 0;
            // The checksum covers the status, type, length and data bytes, starting after STX, and
            // the byte cast keeps the low 8 bits. For type 0x64 with data {1, 2}, the sum is 100 +
            // 2 + 1 + 2 = 105, so the packet is 02 00 64 02 01 02 69 03.
            for (int i = 1; i < len + 4; i++)
                sum += packet[i];
            packet[len + 4] = (byte)sum;
            packet[len + 5] = ETX;
            return packet;
        }

        /// <summary>
        /// 应用文件：文件控制块(版本3，设备类型0，立即生效，不先恢复出厂设置)加各记录。
        /// </summary>
        public static byte[] CreateApplicationFile(List<ITrimbleSerialize> records)
        {
            List<byte> file = new List<byte>(new byte[] { 3, 0, 1, 0 });
            foreach (ITrimbleSerialize r in records)
                file.AddRange(r.Serialize());
            return file.ToArray();
        }

        /// <summary>
        /// Splits the file into APPFILE packets of at most PageSize bytes, each led by the
        /// transmission number, the page index and the last page index, and joins the packets.
        /// </summary>
        public static byte[] GetAppFileCommand(byte[] applicationFile)
        {
            // Pages are the file length divided by PageSize, rounded up. A 600-byte file gives
            // (600 + 247) / 248 = 3 pages of 248, 248 and 104 bytes. Each page carries at most 248
            // + 3 = 251 data bytes, which fits the one-byte length. An empty file gives no
            // packets, but the counter still advances.
            int pages = (applicationFile.Length + PageSize - 1) / PageSize;
            // Post-increment: this file uses the current value, and the next call gets one more.
            byte number = s_TransmissionNumber++;
            List<byte> all = new List<byte>();
            for (int p = 0; p < pages; p++)
            {
                int n = Math.Min(PageSize, applicationFile.Length - p * PageSize);
                byte[] data = new byte[n + 3];
                data[0] = number;
                data[1] = (byte)p;
                // The last page index is the same on every page: 2 for a three-page file.
                data[2] = (byte)(pages - 1);
                Array.Copy(applicationFile, p * PageSize, data, 3, n);
                all.AddRange(CreateTrimbleCommand(APPFILE, data));
            }
            return all.ToArray();
        }

        /// <summary>
        /// The length byte counts only the data, not the type and length bytes. For example,
        /// Record(0x0A, 1) gives 0A 01 01.
        /// </summary>
        private static byte[] Record(byte type, params byte[] data)
        {
            byte[] r = new byte[data.Length + 2];
            r[0] = type;
            r[1] = (byte)data.Length;
            Array.Copy(data, 0, r, 2, data.Length);
            return r;
        }

        /// <summary>
        /// Reversing the BitConverter bytes turns the usual little-endian layout into the
        /// big-endian order that records carry.
        /// </summary>
        private static byte[] BigEndian(double d)
        {
            byte[] b = BitConverter.GetBytes(d);
            Array.Reverse(b);
            return b;
        }
        #endregion

        #region 输出频率
        public enum CommandFrequency
        {
            MS_OFF = 0,
            MS____100 = 1,
            MS____200 = 2,
            MS___1000 = 3,
            MS___2000 = 4,
            MS___5000 = 5,
            MS__10000 = 6,
            MS__30000 = 7,
            MS__60000 = 8,
            MS_ONCE = 14
        }

        /// <summary>
        /// The output period for ms milliseconds: the longest listed period not above ms, or the
        /// shortest one.
        /// </summary>
        public static CommandFrequency ParseCommandFrequency(int ms)
        {
            // Periods are checked from longest to shortest. For 1500 ms, the first period not
            // above it is 1000, giving MS___1000. For 50 or 0 ms, none fits and the result is
            // MS____100, so this never returns MS_OFF or MS_ONCE.
            int[] periods = { 60000, 30000, 10000, 5000, 2000, 1000, 200, 100 };
            CommandFrequency[] codes = { CommandFrequency.MS__60000, CommandFrequency.MS__30000, CommandFrequency.MS__10000,
                CommandFrequency.MS___5000, CommandFrequency.MS___2000, CommandFrequency.MS___1000,
                CommandFrequency.MS____200, CommandFrequency.MS____100 };
            for (int i = 0; i < periods.Length; i++)
                if (ms >= periods[i])
                    return codes[i];
            return CommandFrequency.MS____100;
        }
        #endregion

        #region 记录
        public interface ITrimbleSerialize
        {
            byte[] Serialize();
        }

        /// <summary>
        /// 输出报文类型
        /// </summary>
        public enum CommandTypes
        {
            ALLMSG = 0,
            CMR = 1,
            RTCM = 2,
            NMEA_GGA = 3,
            NMEA_ZDA = 5,
            NMEA_VTG = 8,
            NMEA_GST = 9,
            GSOF = 10,
            NMEA_GSV = 12,
            NMEA_GSA = 13,
            NMEA_RMC = 18
        }

        /// <summary>
        /// 输出报文记录(07h)：报文类型、端口、频率、偏移，再加子类型。
        /// </summary>
        public class Command : ITrimbleSerialize
        {
            public CommandTypes ID;
            public byte port;
            public CommandFrequency Frequency;

            protected virtual byte[] SubType()
            {
                return new byte[0];
            }

            public byte[] Serialize()
            {
                // Type, port, frequency code and a zero offset, then any subtype bytes. A GSOF BLH
                // record on port 1 at MS___1000 serializes to 07 05 0A 01 03 00 02.
                List<byte> d = new List<byte>(new byte[] { (byte)ID, port, (byte)Frequency, 0 });
                d.AddRange(SubType());
                return Record(0x07, d.ToArray());
            }
        }

        public class CommandGSOF : Command
        {
            /// <summary>
            /// GSOF子报文号，与ProtocolTrimble解析的页号相同
            /// </summary>
            public enum GSOF_FLAG
            {
                POSITIONING_TIME = 1,
                BLH = 2,
                PDOP = 9,
                SIGMA = 12,
                CURRENT_TIME = 16,
                SV_DETAILED_INFO = 34,
                BASEINFO = 35
            }

            public GSOF_FLAG Flag;

            public CommandGSOF()
            {
                // The constructor fixes the type, so callers set only Flag, port and Frequency.
                ID = CommandTypes.GSOF;
            }

            protected override byte[] SubType()
            {
                return new byte[] { (byte)Flag };
            }
        }

        public class CommandRtcm : Command
        {
            public enum RTCM_FLAG
            {
                RTCM_v2_app_old = 0,
                RTCM_v2_app = 1,
                RTCM_3 = 2
            }

            public RTCM_FLAG Flag;

            public CommandRtcm()
            {
                ID = CommandTypes.RTCM;
            }

            protected override byte[] SubType()
            {
                return new byte[] { (byte)Flag };
            }
        }

        public class CommandCmr : Command
        {
            public enum CMR_FLAG
            {
                Compatiable4000 = 0
            }

            public CMR_FLAG Flag;

            public CommandCmr()
            {
                ID = CommandTypes.CMR;
            }

            protected override byte[] SubType()
            {
                return new byte[] { (byte)Flag };
            }
        }

        /// <summary>
        /// 基准站坐标记录(03h)：标志、序号、8字符名，纬度、经度(弧度)和高，大端double。
        /// </summary>
        public class BaseNode : ITrimbleSerialize
        {
            public double Latitude;
            public double Longitude;
            public double Altitude;

            public byte[] Serialize()
            {
                // The flag and the index are 0, and the name is padded with spaces to 8
                // characters. Adding three 8-byte doubles gives 34 data bytes, so the record is 36
                // bytes.
                List<byte> d = new List<byte>(new byte[] { 0, 0 });
                d.AddRange(System.Text.Encoding.ASCII.GetBytes("BASE    "));
                d.AddRange(BigEndian(Latitude));
                d.AddRange(BigEndian(Longitude));
                d.AddRange(BigEndian(Altitude));
                return Record(0x03, d.ToArray());
            }
        }

        public enum MeasurementRate
        {
            Hz1 = 0
        }

        public enum Positioning_Solution_Filter
        {
            ALL_TYPE = 0
        }

        public enum RtkMode
        {
            SYNCHRONOUS = 0,
            LOW_LATENCY = 1
        }

        /// <summary>
        /// 通用控制记录(01h)：截止角、测量频率、PDOP限、解类型、RTK模式。
        /// </summary>
        public class GeneralControlRecord : ITrimbleSerialize
        {
            /// <summary>
            /// With these defaults, the record serializes to 01 05 0A 00 63 00 00.
            /// </summary>
            public byte ElevlationMask = 10;
            public MeasurementRate MeasurementRate;
            public byte PdopMask = 99;
            public Positioning_Solution_Filter Pse;
            public RtkMode RtkMode;

            public byte[] Serialize()
            {
                return Record(0x01, ElevlationMask, (byte)MeasurementRate, PdopMask, (byte)Pse, (byte)RtkMode);
            }
        }

        public enum Baudrate
        {
            BR_19200 = 4
        }

        public enum Parity
        {
            None = 0
        }

        /// <summary>
        /// 串口记录(02h)：端口、波特率、校验位。
        /// </summary>
        public class SerialPortSetting : ITrimbleSerialize
        {
            public byte Port;
            public Baudrate Baudrate;
            public Parity Parity;

            public byte[] Serialize()
            {
                // Port 1 at 19200 with no parity gives 02 03 01 04 00.
                return Record(0x02, Port, (byte)Baudrate, (byte)Parity);
            }
        }

        /// <summary>
        /// 测量模式记录(0Ah)：基准站或流动站。
        /// </summary>
        public class SurveyMode : ITrimbleSerialize
        {
            public enum SurveyModeType
            {
                Rover = 0,
                Base = 1
            }

            public SurveyModeType SMT;

            public byte[] Serialize()
            {
                return Record(0x0A, (byte)SMT);
            }
        }

        /// <summary>
        /// 跟踪记录(0Bh)：按接收机当前的跟踪设置，无字段。
        /// </summary>
        public class Tracking : ITrimbleSerialize
        {
            public byte[] Serialize()
            {
                // With no data, the record is just the two bytes 0B 00.
                return Record(0x0B);
            }
        }

        /// <summary>
        /// 卫星启用记录(06h)：一个系统的全部卫星置为同一状态。
        /// </summary>
        public abstract class CommandSatelite : ITrimbleSerialize
        {
            public enum SVSTATES_FLAG
            {
                HeedHealth = 0,
                Disable = 1
            }

            public SVSTATES_FLAG SVFlag;

            protected abstract byte SystemId { get; }

            protected abstract int Count { get; }

            public byte[] Serialize()
            {
                // The system id comes first, then one identical flag per satellite. For GPS's 32
                // satellites, that is 33 data bytes and a 35-byte record; for GLONASS's 24, it is
                // 25 data bytes.
                byte[] d = new byte[Count + 1];
                d[0] = SystemId;
                for (int i = 1; i < d.Length; i++)
                    d[i] = (byte)SVFlag;
                return Record(0x06, d);
            }
        }

        public class CommandGPS : CommandSatelite
        {
            /// <summary>
            /// GPS uses system id 0 and 32 satellite flags.
            /// </summary>
            protected override byte SystemId { get { return 0; } }
            protected override int Count { get { return 32; } }
        }

        public class CommandGLONASS : CommandSatelite
        {
            /// <summary>
            /// GLONASS uses system id 2 and 24 satellite flags.
            /// </summary>
            protected override byte SystemId { get { return 2; } }
            protected override int Count { get { return 24; } }
        }
        #endregion
    }
}
