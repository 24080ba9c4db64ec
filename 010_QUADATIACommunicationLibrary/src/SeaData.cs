using System;
using System.Collections.Generic;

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
    /// 一种测深仪ASCII帧的格式：帧头，水深字段的起点和长度(S2为-1时无第二水深)，帧长，水深比例，
    /// 错误标志的位置(-1为无)和错误码。
    /// </summary>
    public class SeaProtocol
    {
        /// <summary>
        /// 已知的测深仪格式，ProtocolSea默认用第一种。
        /// </summary>
        public static List<SeaProtocol> Protocols = new List<SeaProtocol>();

        public byte[] Head;
        public int S1;
        public int L1;
        public int S2 = -1;
        public int L2;
        public int L_ALL;
        public double DeepPar = 1;
        public int ErrorIndex = -1;
        public byte ErrorCode;
    }
}
