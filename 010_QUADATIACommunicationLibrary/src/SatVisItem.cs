/*
 * 描述： 表示DGPS（差分GPS）或GPS模块收到的卫星的信息（信噪比除外)
 */
using System;

// 项目引用
using QUADATIA.Basal;
using QUADATIA.UserManagement;
using QUADATIA.Registration;
using QUADATIA.GPSItem;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// Value type holding one satellite's type, PRN as reported, azimuth, elevation and the TDop
    /// and ADop fields; PrnReal is computed from svType and Prn on each read.
    /// </summary>
    public struct SatVisItem
    {
        /// <summary>
        /// 卫星类型
        /// </summary>
        public SvType svType;

        /// <summary>
        /// 卫星的NMEA-0183协议定义的PRN码（伪随机码）
        /// </summary>
        public int Prn;

        /// <summary>
        /// 卫星的真实PRN码
        /// </summary>
        public int PrnReal
        {
            get
            {
                // GLONASS and SBAS PRNs are shifted back by fixed offsets, e.g. GLONASS Prn 65
                // gives 28 and SBAS Prn 120 gives 1; GPS keeps its value.
                switch (this.svType)
                {
                    case SvType.GPS:
                        return this.Prn;
                    case SvType.GLONASS:
                        return this.Prn - 37;
                    case SvType.SBAS:
                        return this.Prn - 119;
                    // Any other svType falls through here and returns Prn unchanged.
                    default:
                        return this.Prn;
                }
            }
        }

        /// <summary>
        /// 方位角，该卫星正北方向夹角
        /// </summary>
        public Double Azimuth;

        /// <summary>
        /// 仰角
        /// </summary>
        public Double Elevation;

        public Double TDop;

        /// <summary>
        /// 垂直精度因子
        /// </summary>
        public Double ADop;
    }
}
