/*
 * Holds echo-sounder depths and the layouts of their frames. SeaData exposes one RealTimeData item
 * with two depths and a validity flag, and Reset only clears its new-data flag. SeaProtocol gives
 * the byte offsets, the lengths and the scale for one ASCII frame layout.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// 测深仪水深
    /// </summary>
    public class SeaData : IDataType
    {
        public class Depth
        {
            public double SS1;
            public double SS2;
            public bool Valid = true;
        }

        public RealTimeData<Depth> SS = new RealTimeData<Depth>();

        public void Reset()
        {
            SS.GetNew = false;
        }
    }

    /// <summary>
    /// 一种测深仪ASCII帧的格式：帧头，水深字段的起点和长度(S2为-1时无第二水深)，帧最后一个字节的
    /// 位置(帧长减一)，水深比例，错误标志的位置(-1为无)和错误码。
    /// </summary>
    public class SeaProtocol
    {
        /// <summary>
        /// 已知的测深仪格式，ProtocolSea默认用第一种。
        /// </summary>
        public static List<SeaProtocol> Protocols = new List<SeaProtocol>
        {
            // 双频测深仪：DT + 高频水深(厘米，6位) + 低频水深(厘米，6位) + 状态(E为无回波) + CR LF，
            // 如 DT0012340012500\r\n 为 12.34米 和 12.50米。
            new SeaProtocol { Head = Encoding.ASCII.GetBytes("DT"), S1 = 2, L1 = 6, S2 = 8, L2 = 6, L_ALL = 16, DeepPar = 0.01, ErrorIndex = 14, ErrorCode = (byte)'E' }
        };

        public byte[] Head;
        public int S1;
        public int L1;
        /// <summary>
        /// With the default of -1, no second depth is read unless a layout sets S2.
        /// </summary>
        public int S2 = -1;
        public int L2;
        public int L_ALL;
        /// <summary>
        /// The default of 1 takes the digits as the depth unchanged. The built-in layout uses 0.01,
        /// so 001234 becomes 12.34.
        /// </summary>
        public double DeepPar = 1;
        /// <summary>
        /// With the default of -1, no error byte is checked.
        /// </summary>
        public int ErrorIndex = -1;
        public byte ErrorCode;
    }
}
