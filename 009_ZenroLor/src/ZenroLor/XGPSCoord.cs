/*
 * Map coordinate with height, the GPS information that came with it, and an azimuth. One
 * constructor copies another such coordinate; the other builds one from an XCoord and GPS
 * information.
 */
namespace ZenroLor
{
    /// <summary>
    /// 带GPS信息的坐标
    /// </summary>
    public class XGPSCoord
    {
        public double X;
        public double Y;
        public double H;
        public XGPSInfo gpsInfo;
        public float Azimuth;   // 方位角

        public XGPSCoord() { }

        public XGPSCoord(XGPSCoord newCoord)
        {
            X = newCoord.X;
            Y = newCoord.Y;
            H = newCoord.H;
            gpsInfo = newCoord.gpsInfo;
            Azimuth = newCoord.Azimuth;
        }

        /// <summary>
        /// Azimuth is left at 0 by this constructor.
        /// </summary>
        public XGPSCoord(XCoord coord, XGPSInfo info)
        {
            X = coord.X;
            Y = coord.Y;
            H = coord.H;
            gpsInfo = info;
        }
    }
}
