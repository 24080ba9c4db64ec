/*
 * Carries one position fix with its accuracy figures, satellite counts and solution type, plus a
 * base-station record that keeps a position in XYZ or BLH form with a five-character ID. GpsPoint
 * stores raw RMS values in private fields. Its public RMS properties scale those values when read,
 * but only while the global CommLibGlobal.FakeRMS switch is on and the fix is Super_RTK_Fixed.
 * HorizontalRms is built from the scaled values.
 */
using System;

namespace QUADATIA.CommunicationLibrary
{
    public class GpsPoint
        : ICloneable
    {
        /// <summary>
        /// Combines the XRms and YRms properties rather than the raw fields, so any scaling
        /// applies; e.g. XRms 0.03 and YRms 0.04 give sqrt(0.0009 + 0.0016) = 0.05.
        /// </summary>
        public double HorizontalRms
        {
            get
            {
                return Math.Sqrt(XRms * XRms + YRms * YRms);
            }
        }

        /// <summary>
        /// The setter stores the value unscaled, and the getter multiplies by
        /// CommLibGlobal.xRmsCoeficient only while both conditions hold. A value read later can
        /// therefore differ if the global switch or PositionType has changed since it was set.
        /// </summary>
        public double XRms
        {
            get
            {
                return (CommLibGlobal.FakeRMS
                    && PositionType == GpsPositionType.Super_RTK_Fixed)
                    ? xRms * CommLibGlobal.xRmsCoeficient : xRms;
            }
            set { xRms = value; }
        }
        public double YRms
        {
            get
            {
                return (CommLibGlobal.FakeRMS
                    && PositionType == GpsPositionType.Super_RTK_Fixed)
                     ? yRms * CommLibGlobal.yRmsCoeficient : yRms;
            }
            set { yRms = value; }
        }
        public double HRms
        {
            get
            {
                return (CommLibGlobal.FakeRMS
                    && PositionType == GpsPositionType.Super_RTK_Fixed)
                     ? hRms * CommLibGlobal.hRmsCoeficient: hRms;
            }
            set { hRms = value; }
        }

        public double log;
        public double undulation;

        private double xRms;
        private double yRms;
        private double hRms;

        public QUADATIA.Data.BLH Blh84;

        public int[] TrackNum = new int[2];
        public int[] SolutionUsedNum = new int[2];

        public int SharedNum;

        public GpsPositionType PositionType = GpsPositionType.PseudoRange;

        public string ReferenceStationID = string.Empty;

        public byte[] Reserve = new byte[4];

        public bool UseGlonass;

        public bool IsVerified;

        #region ICloneable 成员

        /// <summary>
        /// Copies the backing RMS fields rather than the properties, so scaling is not applied
        /// twice on a later read. TrackNum and SolutionUsedNum have their two elements copied into
        /// the new object's own arrays.
        /// </summary>
        public object Clone()
        {
            GpsPoint np = new GpsPoint();

            np.Blh84 = this.Blh84;
            np.xRms = this.xRms;
            np.yRms = this.yRms;
            np.hRms = this.hRms;
            np.log = this.log;
            np.PositionType = this.PositionType;
            np.ReferenceStationID = this.ReferenceStationID;
            np.Reserve = this.Reserve;
            np.SharedNum = this.SharedNum;
            np.SolutionUsedNum[0] = this.SolutionUsedNum[0];
            np.SolutionUsedNum[1] = this.SolutionUsedNum[1];
            np.TrackNum[0] = this.TrackNum[0];
            np.TrackNum[1] = this.TrackNum[1];
            np.undulation = this.undulation;
            np.UseGlonass = this.UseGlonass;
            np.IsVerified = this.IsVerified;

            return np;
        }

        #endregion
    }

	public class BasePoint
	{
		public bool valid;
		public bool IsBLH;
		public RefType BaseType;

		public QUADATIA.Data.XYZ posXYZ = new QUADATIA.Data.XYZ();
		public QUADATIA.Data.BLH posBLH = new QUADATIA.Data.BLH();

		public char[] ID = new char[5];
	}

    

}
