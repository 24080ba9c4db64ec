using System;

namespace QUADATIA.CommunicationLibrary.Time
{
    /// <summary>
    /// GPS时(周、周内秒)与通用时(年月日时分秒)的换算。
    /// </summary>
    public static class TimeTrans
    {
        public struct GPStime
        {
            /// <summary>
            /// GPS周
            /// </summary>
            public int wn;
            /// <summary>
            /// 周内秒的整数部分
            /// </summary>
            public int s;
            /// <summary>
            /// 周内秒的小数部分
            /// </summary>
            public double ds;
        }

        public struct UTCtime
        {
            public int Y;
            public int M;
            public int D;
            public int H;
            public int Min;
            public double s;
        }

        private static readonly DateTime GpsEpoch = new DateTime(1980, 1, 6);

        /// <summary>
        /// Calendar date and time of a GPS week and second, counted from 1980-01-06 00:00 with no
        /// leap-second correction.
        /// </summary>
        public static UTCtime GPSTime2CMTime(GPStime gt)
        {
            DateTime t = GpsEpoch.AddDays(gt.wn * 7.0).AddSeconds(gt.s);
            UTCtime ct = new UTCtime();
            ct.Y = t.Year;
            ct.M = t.Month;
            ct.D = t.Day;
            ct.H = t.Hour;
            ct.Min = t.Minute;
            ct.s = t.Second + gt.ds;
            return ct;
        }
    }
}
