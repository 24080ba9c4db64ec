/*
 * Groups NovAtel receiver outputs so they can be passed around. NovAtelData extends GpsData with
 * timed holders for tracking status, satellite visibility, best position and receiver version,
 * alongside the inherited Velocity holder. Each RealTimeData holder carries a TimeOut and a GetNew
 * flag. The constructor creates every holder before setting their timeouts, and Reset runs the
 * base reset first and then clears GetNew on three of the holders. The other types are plain
 * records: per-channel tracking entries, per-constellation visibility lists, a best-position
 * solution, and version and setup details.
 */
using System;
using System.Collections.Generic;

namespace QUADATIA.CommunicationLibrary
{
	/// <summary>
	/// 存放NovAtel GPS实时数据，用于传递
	/// </summary>
	public class NovAtelData : GpsData
	{
		public RealTimeData<TrackStatusCollection> TrackSts;
		public RealTimeData<SatVis> Satvis;
		public RealTimeData<Bestpos> Bestpos;
        public RealTimeData<OemVersion> OemInfo;
		/// <summary>
		/// Velocity is not declared in this class; it is assigned here so that it exists before its
		/// TimeOut is set below. Bestpos and OemInfo keep the default TimeOut of RealTimeData.
		/// </summary>
		public NovAtelData()
		{
			TrackSts = new RealTimeData<TrackStatusCollection>();
			Velocity = new RealTimeData<velocity>();
			Satvis = new RealTimeData<SatVis>();
			Bestpos = new RealTimeData<Bestpos>();
            OemInfo = new RealTimeData<OemVersion>();

			TrackSts.TimeOut = 5;
			Velocity.TimeOut = 2;
			Satvis.TimeOut = 60;

		}


		/// <summary>
		/// This override clears GetNew only on Velocity, TrackSts and Satvis; Bestpos and OemInfo
		/// are left to whatever base.Reset does. The chained assignment sets all three to false in
		/// one statement.
		/// </summary>
		public override void Reset()
		{
			base.Reset();

			Velocity.GetNew = TrackSts.GetNew = Satvis.GetNew = false;
		}

	}

    public class NovatelInfo
    {
        public bool IsBase;
        public string TypeIn = string.Empty;
        public string TypeOut = string.Empty;
        public List<string> Loglist = new List<string>();
        public int Ecutoff;
        public int EcutoffRtk;
    }

	public struct TrackStatus
	{
		public int Prn;
		public double L1Snr;
		public double L2Snr;
		public SvType svType;
		public TrackLockStatus L1LockStatus;
		public TrackLockStatus L2LockStatus;

		/// <summary>
		/// Shifts Prn by an offset chosen by constellation. A GLONASS entry with Prn 38 gives 1,
		/// and an SBAS entry with Prn 120 gives 1. GPS and any other type return Prn unchanged.
		/// </summary>
		public int PrnReal
		{
			get
			{
				switch (svType)
				{
					case SvType.GPS:
						return Prn;
					case SvType.GLONASS:
						return Prn - 37;
					case SvType.SBAS:
						return Prn - 119;
					default:
						return Prn;
				}
			}
		}

		/// <summary>
		/// Prints only the PRN and the L2 signal-to-noise value; L1 and the lock states are left
		/// out.
		/// </summary>
		public override string ToString()
		{
			return Prn.ToString() + " " + L2Snr.ToString();
		}
	}

    public class TrackStatusCollection
        : List<TrackStatus>
    {
    }

	public class SatVis
	{

		public List<SatVisItem> GpsItems = new List<SatVisItem>();
		public List<SatVisItem> GlonassItems = new List<SatVisItem>();
		public List<SatVisItem> SbasItems = new List<SatVisItem>();
        public List<SatVisItem> Bd2Items = new List<SatVisItem>();


		/// <summary>
		/// 重置为空状态
		/// </summary>
		public void ResetData()
		{
			// Clears the four lists in place rather than replacing them, so code that holds
			// references to these list objects sees them empty as well.
			GpsItems.Clear();
			GlonassItems.Clear();
			SbasItems.Clear();
            Bd2Items.Clear();
		}
	}


	public struct Bestpos : ICloneable
	{
        /// <summary>
        /// Assigns all sixteen fields, so no field of the struct is left at its default.
        /// </summary>
        public Bestpos(
            BestposSolutionState sol,
            BestposPositionType pt,
            QUADATIA.Data.BLH blhPos,
            double u,
            double xr,
            double yr,
            double hr,
            string id,
            int age_diff,
            int age_sol,
            int trackSv,
            int solSv,
            int o,
            int m,
            SingleUseMask sm,
            byte ss)
        {
            Solution = sol;
            PosType = pt;
            Blh = blhPos;

            undulation = u;

            XRms = xr;
            YRms = yr;
            HRms = hr;
            BaseID = id;
            Differential_age = age_diff;
            Solution_age = age_sol;
            TrackedSatellite = trackSv;
            SolutionUsedSatellite = solSv;
            obs = o;
            multi = m;
            singleMask = sm;
            SatelliteStatus = ss;
        }
        public BestposSolutionState Solution;
        public BestposPositionType PosType;

        public QUADATIA.Data.BLH Blh;
        public double undulation;

        public double XRms;
        public double YRms;
        public double HRms;
        public string BaseID;
        public int Differential_age;
        public int Solution_age;
        public int TrackedSatellite;
        public int SolutionUsedSatellite;
        public int obs;
        public int multi;
        public SingleUseMask singleMask;
        public byte SatelliteStatus;

        #region ICloneable 成员

        /// <summary>
        /// Rebuilds the struct through the full constructor and returns it boxed as object, so
        /// callers must unbox it to Bestpos.
        /// </summary>
        public object Clone()
        {
            return new Bestpos(Solution, PosType, Blh, undulation,
                XRms, YRms, HRms, BaseID, Differential_age, Solution_age,
                TrackedSatellite, SolutionUsedSatellite, obs, multi, singleMask,
                SatelliteStatus);

        }

        #endregion
    }

    public class OemVersion
        : ICloneable
    {
        /// <summary>
        /// True when Model contains an uppercase 'G' anywhere. The check is case-sensitive, and an
        /// empty Model gives false.
        /// </summary>
        public bool SupportGlonass
        {
            get { return Model.IndexOf('G') != -1; }
        }

        public string Model = string.Empty;
        public string SN = string.Empty;
        public string HardWareVersion = string.Empty;
        public string FirmWareVersion = string.Empty;
        public string BootCodeVersion = string.Empty;
        public string FirmWareCompileDate = string.Empty;
        public string FirmWareCompileTime = string.Empty; 
        public double Ecutoff;
        public RefType InType = RefType.NovAtel;
        public RefType OutType = RefType.NovAtel;
        public ulong DiffBaudRate = 19200;

        #region ICloneable 成员

        /// <summary>
        /// Passes every field to the full constructor. All fields are strings, numbers or enums, so
        /// the copy shares no mutable state with the original.
        /// </summary>
        public object Clone()
        {
            return new OemVersion(
                Model,
                SN,
                HardWareVersion,
                FirmWareVersion,
                BootCodeVersion,
                FirmWareCompileDate,
                FirmWareCompileTime,
                Ecutoff,
                InType,
                OutType,
                DiffBaudRate
                );
        }

        #endregion

        public OemVersion()
        {
        }

        public OemVersion(string m, string sn, string hwv, string fwv,
            string bcv, string fwcd, string fwct, double eo,
            RefType i, RefType o, ulong b)
        {
            this.Model = m;
            this.SN = sn;
            this.HardWareVersion = hwv;
            this.FirmWareVersion = fwv;
            this.BootCodeVersion = bcv;
            this.FirmWareCompileDate = fwcd;
            this.FirmWareCompileTime = fwct;
            this.Ecutoff = eo;

            this.InType = i;
            this.OutType = o;
            this.DiffBaudRate = b;
        }

        /// <summary>
        /// A fixed table of five names; nothing in this class reads it.
        /// </summary>
        public static readonly string[] RefTypeStrings = new string[]
        {
            "NovAtel",
            "RTCM",
            "RTCA",
            "CMR",
            "Unkown",
        };
    }
}
