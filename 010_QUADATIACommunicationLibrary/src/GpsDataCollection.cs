/*
 * Holds the settings and capabilities a receiver reports: correction formats in and out, baud
 * rate, elevation cutoff, firmware, serial number, constellation flags and whether it can act as
 * base or rover. It also holds a request record that pairs a log with a log type, an interval and
 * a hold flag. GpsInformation.Clone builds a new instance field by field, so changing the copy's
 * flags does not touch the original.
 */
using System;

namespace QUADATIA.CommunicationLibrary
{
	/// <summary>
	/// 系统获得的GPS信息
	/// </summary>
	public class GpsInformation
		: ICloneable
	{
		public RefType InType = RefType.CMR;
		public RefType OutType = RefType.CMR;
		public ulong DiffBaudrate = 19200;

		public int Ecutoff;
		public string Firmware = string.Empty;
		public string SN = string.Empty;

		public bool Gps = true;
		public bool Glonass;
		public bool Sbas;
        public bool Bd2;

        public bool UseGlonass = true;
        public bool UseBd2 = true;

        public bool CanBeBase = true;
        public bool CanBeRover = true;

        public object Clone()
        {
            GpsInformation gi = new GpsInformation();

            gi.InType = InType;
            gi.OutType = OutType;
            gi.DiffBaudrate = DiffBaudrate;
            gi.Ecutoff = Ecutoff;
            gi.Firmware = Firmware;
            gi.SN = SN;

            gi.UseBd2 = UseBd2;
            gi.UseGlonass = UseGlonass;


            gi.Bd2 = Bd2;
            gi.Glonass = Glonass;
            gi.Sbas = Sbas;
            gi.Gps = Gps;

            gi.CanBeRover = CanBeRover;
            gi.CanBeBase = CanBeBase;


            return gi;
        }
    }

    public class RequestLog
    {
        public LogData RT;
        public LogType LT = LogType.interval;
        public int nInt = 1;
        public bool Hold;

        /// <summary>
        /// This is the only constructor, so the initializers on LT and nInt are always replaced by
        /// the arguments.
        /// </summary>
        public RequestLog(LogData rt, LogType lt, int n, bool hold)
        {
            this.RT = rt;
            this.LT = lt;
            this.nInt = n;
            this.Hold = hold;
        }
    }
}
