/*
 * Describes GPS receiver setup. BaseProperty and RoverProperty hold the settings for running as a
 * base or as a rover, and GPSProperty exposes a combined set through properties backed by private
 * fields. UpdateMsg holds three message strings. Defaults come from field initializers, so a new
 * object already carries values such as a cutoff of 10, 12 RTK entries, 19200 baud and the CMR
 * format. BaseProperty also offers a static helper that turns a radian angle into text.
 */
using System.Xml.Serialization;
using QUADATIA.Data;


namespace QUADATIA.CommunicationLibrary
{
	public class BaseProperty
	{

		public BLH BLH84;
		//是否使用北斗做参考站
		public bool IsUsingBD2Ref;

		public double UndulationHeight;
		public bool IsUsingGlonassRef = true;
		public int ecutoff = 10;
		public int rtksventries = 12;
		public int RefCommBaudRate = 19200;
		public RefType RefType_Out = RefType.CMR;
		public string ID = "0000";
		public BaseType BaseType;


		/// <summary>
		/// Creates a Dms, sets its Radian, then leaves all formatting to Dms.ToString with the
		/// chosen style, mark flag and latitude flag. It reads no state of BaseProperty.
		/// </summary>
		public static string RadianToString(double radian, Dms.StringType stringType, bool showMark, bool isLat)
		{
			Dms d = new Dms();
			d.Radian = radian;
			return d.ToString(stringType, showMark, isLat);
		}


	}

	public class RoverProperty
	{

		public bool IsUsingBD2;
		public bool GgaNeed;
		public int ecutoff = 10;
		public bool IsUsingGlonass = true;
		public int rtksventries = 12;
		public int RefCommBaudRate = 19200;
		public RefType RefType_Out = RefType.CMR;
		public int GgaInterval = 1;
		public string ID = "0000";


	}

	public class GPSProperty
	{
        private bool isBase = false;

        public bool IsBase
        {
            get { return isBase; }
            set { isBase = value; }
        }

        private BaseType rtkType;

        public BaseType RTKType
        {
            get { return rtkType; }
            set { rtkType = value; }
        }

        private RefType gpsDataType = RefType.CMR;

        public RefType GpsDataType
        {
            get { return gpsDataType; }
            set { gpsDataType = value; }
        }

        private int ecutOff = 10;

        public int EcutOff
        {
            get { return ecutOff; }
            set { ecutOff = value; }
        }

        /// <summary>
        /// Whether the receiver supports a constellation and whether it is to be used are kept as
        /// separate flags, and nothing here checks one against the other. IsUseGLONASS therefore
        /// defaults to true while SupportGLONASS is false, and the BD2 pair below behaves the same
        /// way.
        /// </summary>
        private bool supportGLONASS = false;

        public bool SupportGLONASS
        {
            get { return supportGLONASS; }
            set { supportGLONASS = value; }
        }

        private bool isUseGLONASS = true;

        public bool IsUseGLONASS
        {
            get { return isUseGLONASS; }
            set { isUseGLONASS = value; }
        }

        private bool supportBD2 = false;

        public bool SupportBD2
        {
            get { return supportBD2; }
            set { supportBD2 = value; }
        }


        private bool isUseBD2 = true;

        public bool IsUseBD2
        {
            get { return isUseBD2; }
            set { isUseBD2 = value; }
        }

        private int gGAInterval;

        public int GGAInterval
        {
            get { return gGAInterval; }
            set { gGAInterval = value; }
        }

        /// <summary>
        /// Starts as a fresh BLH, so a new GPSProperty has a base position before one is assigned.
        /// </summary>
        private BLH basePosition = new BLH();

        public BLH BasePosition
        {
            get { return basePosition; }
            set { basePosition = value; }
        }

        private double undulationHeight;

        public double UndulationHeight
        {
            get { return undulationHeight; }
            set { undulationHeight = value; }
        }

        private double antH;

        public double AntH
        {
            get { return antH; }
            set { antH = value; }
        }

	}

    public class UpdateMsg
    {
        public string QUADATIAMsg = string.Empty;
        public string GPSMsg = string.Empty;
        public string ADMsg = string.Empty;
    }
}
