/*
 * Holds one stored survey point: plane coordinates, geodetic coordinates, antenna height,
 * precision and satellite statistics, two time strings and a description. It converts that data to
 * and from several forms: table cells for display, tab-separated text, comma-separated text in one
 * of four column layouts, a short tab-separated line for Trimble software, and a binary packet.
 * ToBytes always writes packet layout 3, and the byte TryParse reads layouts 1 to 3 by switching
 * on a version byte in the header. Several statistics are kept in float or byte fields, so values
 * lose precision as soon as they are assigned. All instances share one static column index list
 * through IndexList.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace QUADATIA.Data
{
    /// <summary>
    /// 保存的坐标值
    /// </summary>
    public class StorePoint : HDPoint
    {
        /// <summary>
        /// Static, so every StorePoint reads and writes this same list through IndexList, and
        /// assigning a new list through the setter changes it for all points at once.
        /// </summary>
        public static List<int> StoreIndex = new List<int>();
        /// <summary>
        /// B is latitude and L is longitude, both in radians; H is the height. All text output
        /// formats B and L through Dms.
        /// </summary>
        public BLH Blh84; //经纬度坐标(弧度)
        public double AntHeight;         //天线高(m)
        /// <summary>
        /// The float field halves storage. The double property narrows on set, so assigning 0.1
        /// reads back as about 0.10000000149. ToBytes writes this field as 4 bytes.
        /// </summary>
        private float xrms;     //X方向标准差(m)
        public double Xrms { get { return xrms; } set { xrms = (float)value; } }
        private float yrms;     //Y方向标准差(m)
        public double Yrms { get { return yrms; } set { yrms = (float)value; } }
        private float hrms;     //H方向标准差(m)
        public double Hrms { get { return hrms; } set { hrms = (float)value; } }
        /// <summary>
        /// Defaults to 5 until set. The int setter casts to byte, so only codes 0 to 255 keep their
        /// value. Info.TypeToExplaination turns the code into the text shown in every text output.
        /// </summary>
        byte solution = 5;      //解类型
        public int Solution { get { return solution; } set { solution = (byte)value; } }
        public string Description=string.Empty;      //点描述
        /// <summary>
        /// The double setter casts to byte and so drops any fraction: assigning 2.9 reads back as
        /// 2.
        /// </summary>
        private byte diffage;   //差龄期
        public double DiffAge { get { return diffage; } set { diffage = (byte)value; } }
        /// <summary>
        /// Stored as a byte like diffage, so fractions are dropped on set.
        /// </summary>
        private byte svs;       //可视星数
        public double Svs { get { return svs; } set { svs = (byte)value; } }
        private byte svsShared;       //共视星数
        public double SvsShared { get { return svsShared; } set { svsShared = (byte)value; } }
        private float pdop;     //Pdop
        public double Pdop { get { return pdop; } set { pdop = (float)value; } }
        /// <summary>
        /// Kept as a full double and written as 8 bytes in the binary packet. Text layout 4 passes
        /// it through a byte on parse.
        /// </summary>
        public double Station;   //接口顺序
        /// <summary>
        /// Starts at 0, but text layout 4 fills in 1 when its column is missing.
        /// </summary>
        public double OffSet;

        /// <summary>
        /// Starts at 1. Text layout 4 also uses 1 when its column is missing.
        /// </summary>
        public int AverageTimes = 1;

        /// <summary>
        /// 存储点的时间
        /// </summary>
        public string[] StoreTime = new string[2];

        public StorePoint() 
        {
            // Both time strings start empty rather than null. ToBytes encodes both of them, and
            // Encoding.GetBytes throws on a null string.
            StoreTime[0] = StoreTime[1] = string.Empty;
        }

        /// <summary>
        /// 获取对应属性的值
        /// </summary>
        public override string GetString(int index, string precision, AngleType agType, bool isCSV)
        {
            // Maps a display column number to text. precision is a numeric format string passed to
            // ToString on the double values. Column 0 and any number outside 1 to 23 give an empty
            // string.
            switch (index)
            {
                case 0:
                    return string.Empty;
                case 1:
                    return this.PointName;
                case 2:
                    return this.Xyh.x.ToString(precision);
                case 3:
                    return this.Xyh.y.ToString(precision);
                case 4:
                    return this.Xyh.h.ToString(precision);
                case 5:
                    // For CSV output the angle text gets a tab character on each side. Without
                    // isCSV it is returned bare.
                    if (isCSV)
                        return "\t"+Dms.ToString(this.Blh84.B, agType, false, false) + "\t";
                    return Dms.ToString(this.Blh84.B, agType, false, false);
                case 6:
                    if (isCSV)
                        return "\t"+Dms.ToString(this.Blh84.L, agType, false, false)+"\t";
                    return Dms.ToString(this.Blh84.L, agType, false, false);
                case 7:
                    return this.Blh84.H.ToString(precision);
                case 8:
                    return this.AntHeight.ToString(precision);
                case 9:
                    return this.Xrms.ToString(precision);
                case 10:
                    return this.Yrms.ToString(precision);
                case 11:
                    // Horizontal RMS is the root of the sum of the squared X and Y deviations. For
                    // example, Xrms 0.03 and Yrms 0.04 give 0.05.
                    return Math.Sqrt(this.Xrms * this.Xrms + this.Yrms * this.Yrms).ToString(precision);
                case 12:
                    return this.Hrms.ToString(precision);
                case 13:
                    return Info.TypeToExplaination(this.Solution);
                case 14:
                    return this.StoreTime[0];
                case 15:
                    return this.StoreTime[1];
                case 16:
                    return this.Description;
                case 17:
                    return this.Station.ToString(precision);
                case 18:
                    // DiffAge, Svs, SvsShared and AverageTimes hold whole numbers, so these
                    // columns ignore precision.
                    return this.DiffAge.ToString();
                case 19:
                    return this.Svs.ToString();
                case 20:
                    return this.SvsShared.ToString();
                case 21:
                    return this.Pdop.ToString(precision);
                case 22:
                    return this.AverageTimes.ToString();
                case 23:
                    return this.OffSet.ToString(precision);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// 初始化相位点的列表
        /// </summary>
        public override List<string> InitialInPutList()
        {
            // Builds a new list of 25 localized column headers from resources on each call.
            // Callers may change the list they get without affecting later calls.
            List<string> L = new List<string>();
            string[] names;
            if (Isxyh)
            {
                names = new string[] 
                { QUADATIA.Properties.Resources.pointName,
                  QUADATIA.Properties.Resources.Property_Latitude,
                  QUADATIA.Properties.Resources.Property_Longitude,
                  QUADATIA.Properties.Resources.altitude_m,
                  QUADATIA.Properties.Resources.Property_X_m,
                  QUADATIA.Properties.Resources.Property_Y_m,
                  QUADATIA.Properties.Resources.altitude_m,
                  QUADATIA.Properties.Resources.Property_Slant_m,
                  QUADATIA.Properties.Resources.Property_WGS84_B,
                  QUADATIA.Properties.Resources.Property_WGS84_L,
                  QUADATIA.Properties.Resources.Property_WGS84_H_m,
                  QUADATIA.Properties.Resources.Property_HrmsAlongXaxes_m,
                  QUADATIA.Properties.Resources.Property_HrmsAlongYaxes_m,
                  QUADATIA.Properties.Resources.Property_RMSofPosition_m,
                  QUADATIA.Properties.Resources.Property_SolutionStatus,
                  QUADATIA.Properties.Resources.Property_StoreTime,
                  QUADATIA.Properties.Resources.Property_StoreTime_CPU,
                  QUADATIA.Properties.Resources.Property_Description,
                  QUADATIA.Properties.Resources.Property_Station,
                  QUADATIA.Properties.Resources.Property_Correction_age_s,
                  QUADATIA.Properties.Resources.Property_Number_SVSUsed,
                  QUADATIA.Properties.Resources.Property_PDOP,
                  QUADATIA.Properties.Resources.Property_Averagingtimes,
                  QUADATIA.Properties.Resources.Property_SharedSVs,
                  QUADATIA.Properties.Resources.Property_offset_m
                };
                L.AddRange(names);
            }
            else
            {
                names = new string[] 
                { QUADATIA.Properties.Resources.pointName,
                  QUADATIA.Properties.Resources.Property_Latitude,
                  QUADATIA.Properties.Resources.Property_Longitude,
                  QUADATIA.Properties.Resources.altitude_m,
                  QUADATIA.Properties.Resources.Property_X_m,
                  QUADATIA.Properties.Resources.Property_Y_m,
                  QUADATIA.Properties.Resources.altitude_m,
                  QUADATIA.Properties.Resources.Property_Slant_m,
                  QUADATIA.Properties.Resources.Property_WGS84_B,
                  QUADATIA.Properties.Resources.Property_WGS84_L,
                  QUADATIA.Properties.Resources.Property_WGS84_H_m,
                  QUADATIA.Properties.Resources.Property_HrmsAlongXaxes_m,
                  QUADATIA.Properties.Resources.Property_HrmsAlongYaxes_m,
                  QUADATIA.Properties.Resources.Property_RMSofPosition_m,
                  QUADATIA.Properties.Resources.Property_SolutionStatus,
                  QUADATIA.Properties.Resources.Property_StoreTime,
                  QUADATIA.Properties.Resources.Property_StoreTime_CPU,
                  QUADATIA.Properties.Resources.Property_Description,
                  QUADATIA.Properties.Resources.Property_Station,
                  QUADATIA.Properties.Resources.Property_Correction_age_s,
                  QUADATIA.Properties.Resources.Property_Number_SVSUsed,
                  QUADATIA.Properties.Resources.Property_PDOP,
                  QUADATIA.Properties.Resources.Property_Averagingtimes,
                  QUADATIA.Properties.Resources.Property_SharedSVs,
                  QUADATIA.Properties.Resources.Property_offset_m
                };
                L.AddRange(names);
            }
            return L;
        }

        /// <summary>
        /// 此点属性的字符串
        /// </summary>
        public override string TagString { get { return "GPM"; } }

        /// <summary>
        /// 索引列
        /// </summary>
        public override List<int> IndexList
        {
            // Returns the shared static list itself, not a copy, so changes made through any
            // instance are visible to all of them.
            get
            {
                return StoreIndex;
            }
            set
            {
                StoreIndex = value;
            }

        }

        /// <summary>
        /// 复制
        /// </summary>
        public override object Clone()
        {
            // Builds a new point and copies each field across. Values go back through the property
            // setters, but they were already narrowed to float or byte, so nothing more is lost.
            StorePoint pt = new StorePoint();
            pt.PointName = PointName;
            pt.Xyh = Xyh;
            pt.Description = Description;
            pt.Blh84 = Blh84;
            // The time strings are copied one by one into the clone's own array, so changing a
            // time on the copy leaves the source unchanged.
            pt.StoreTime[0] = StoreTime[0];
            pt.StoreTime[1] = StoreTime[1];
            pt.AntHeight = AntHeight;
            pt.Xrms = Xrms;
            pt.Yrms = Yrms;
            pt.Hrms = Hrms;
            pt.Solution = Solution;
            pt.AverageTimes = AverageTimes;
            pt.Station = Station;
            pt.DiffAge = DiffAge;
            pt.Svs = Svs;
            pt.SvsShared = SvsShared;
            pt.Pdop = Pdop;
            pt.OffSet = OffSet;
            return pt;
        }

        public override string ToString()
        {
            // Tab-separated, in the same column order as ToCsvString. Plane and geodetic heights
            // use four decimals and the RMS values use three. Antenna height, station, diff age,
            // satellite counts, PDOP and offset use default formatting, which follows the current
            // culture.
            string sp = "\t";
            return this.PointName + sp
                     + this.Xyh.x.ToString("F4") + sp
                     + this.Xyh.y.ToString("F4") + sp
                     + this.Xyh.h.ToString("F4") + sp
                     + Dms.ToString(this.Blh84.B, Dms.StringType.DD_MM_SS, true, true) + sp
                     + Dms.ToString(this.Blh84.L, Dms.StringType.DD_MM_SS, true, false) + sp
                     + this.Blh84.H.ToString("F4") + sp
                     + this.AntHeight + sp
                     + this.Xrms.ToString("F3") + sp
                     + this.Yrms.ToString("F3") + sp
                     + this.Hrms.ToString("F3") + sp
                     + Info.TypeToExplaination(this.Solution) + sp
                     + this.StoreTime[0] + sp
                     + this.StoreTime[1] + sp
                     + this.Description + sp
                     + this.Station + sp
                     + this.DiffAge + sp
                     + this.Svs + sp
                     + this.Pdop + sp
                     + this.AverageTimes + sp
                     + this.SvsShared + sp
                     + this.OffSet;
        }

        /// <summary>
        /// 以csv格式输出数据
        /// </summary>
        public string ToCsvString()
        {
            // Comma-separated with the same field order that TryParse reads as layout 4. For
            // example, the description is column 14, Pdop is column 18 and OffSet is column 21. An
            // extra tab character comes right after the longitude, before the comma.
            string sp = ",";
            return this.PointName + sp
                     + this.Xyh.x.ToString("F4") + sp
                     + this.Xyh.y.ToString("F4") + sp
                     + this.Xyh.h.ToString("F4") + sp
                     + Dms.ToString(this.Blh84.B, Dms.StringType.DD_MM_SS, true, true) + sp
                     + Dms.ToString(this.Blh84.L, Dms.StringType.DD_MM_SS, true, false) + "	" + sp
                     + this.Blh84.H.ToString("F4") + sp
                     + this.AntHeight + sp
                     + this.Xrms.ToString("F3") + sp
                     + this.Yrms.ToString("F3") + sp
                     + this.Hrms.ToString("F3") + sp
                     + Info.TypeToExplaination(this.Solution) + sp
                     + this.StoreTime[0] + sp
                     + this.StoreTime[1] + sp
                     + this.Description + sp
                     + this.Station + sp
                     + this.DiffAge + sp
                     + this.Svs + sp
                     + this.Pdop + sp
                     + this.AverageTimes + sp
                     + this.SvsShared + sp
                     + this.OffSet;
        }

        /// <summary>
        /// 输出到Trimble软件可读的Dms格式的字符串
        /// </summary>
        public string ToTrimbleDefString(Dms.StringType strType)
        {
            // Writes five tab-separated fields: name, latitude, longitude, geodetic height with
            // four decimals, and description. The caller picks the angle format.
            string sp = "\t";
            return this.PointName + sp
                     + Dms.ToString(this.Blh84.B, strType, false, true) + sp
                     + Dms.ToString(this.Blh84.L, strType, false, false) + sp
                     + this.Blh84.H.ToString("F4") + sp
                     + this.Description;
        }

        /// <summary>
        /// 尝试解析保存点
        /// </summary>
        public static bool TryParse(int version,string line, out StorePoint newHDPoint)
        {
            // The out point is created before parsing starts, so it is never null. When parsing
            // fails it still holds every field read before the failure.
            newHDPoint = new StorePoint();
            // The line is split on every comma, with no quoting, and the columns are then read by
            // position.
            string[] words = line.Split(',');
            try
            {
                // version selects the column layout. Each layout up to 3 adds columns to the one
                // before it, except that layout 1 stores its times differently. An unlisted
                // version skips every case and returns false.
                switch (version)
                {
                    case 1:
                        newHDPoint.PointName = words[0];
                        //平面坐标
                        newHDPoint.Xyh.x = double.Parse(words[1]);
                        newHDPoint.Xyh.y = double.Parse(words[2]);
                        newHDPoint.Xyh.h = double.Parse(words[3]);
                        //地理坐标
                        Dms.FromString(words[4], Dms.StringType.DD_MM_SS, true, out newHDPoint.Blh84.B);
                        Dms.FromString(words[5], Dms.StringType.DD_MM_SS, true, out newHDPoint.Blh84.L);
                        newHDPoint.Blh84.H = double.Parse(words[6]);
                        newHDPoint.AntHeight = double.Parse(words[7]);
                        newHDPoint.Xrms = float.Parse(words[8]);
                        newHDPoint.Yrms = float.Parse(words[9]);
                        newHDPoint.Hrms = float.Parse(words[10]);
                        newHDPoint.Solution = (byte)Info.ExplainationToType(words[11]);
                        // Layout 1 stores each time as a Windows file-time integer, converted here
                        // to local time and formatted. It reads the times from columns 14 and 16
                        // and the description from column 17. Columns 12, 13 and 15 are not read.
                        newHDPoint.StoreTime[0] = DateTime.FromFileTime(long.Parse(words[14])).ToString("yyyy.MM.dd      HH:mm:ss");
                        newHDPoint.StoreTime[1] = DateTime.FromFileTime(long.Parse(words[16])).ToString("yyyy.MM.dd      HH:mm:ss");
                        newHDPoint.Description = words[17];
                        return true;
                    case 2:
                        newHDPoint.PointName = words[0];
                        //平面坐标
                        newHDPoint.Xyh.x = double.Parse(words[1]);
                        newHDPoint.Xyh.y = double.Parse(words[2]);
                        newHDPoint.Xyh.h = double.Parse(words[3]);
                        //地理坐标
                        Dms.FromString(words[4], Dms.StringType.DD_MM_SS, true, out newHDPoint.Blh84.B);
                        Dms.FromString(words[5], Dms.StringType.DD_MM_SS, true, out newHDPoint.Blh84.L);
                        newHDPoint.Blh84.H = double.Parse(words[6]);
                        newHDPoint.AntHeight = double.Parse(words[7]);
                        newHDPoint.Xrms = float.Parse(words[8]);
                        newHDPoint.Yrms = float.Parse(words[9]);
                        newHDPoint.Hrms = float.Parse(words[10]);
                        newHDPoint.Solution = (byte)Info.ExplainationToType(words[11]);
                        // From layout 2 onward the time columns are kept as plain text, and the
                        // description moves to column 14.
                        newHDPoint.StoreTime[0] = words[12];
                        newHDPoint.StoreTime[1] = words[13];
                        newHDPoint.Description = words[14];
                        return true;
                    case 3:
                        newHDPoint.PointName = words[0];
                        //平面坐标
                        newHDPoint.Xyh.x = double.Parse(words[1]);
                        newHDPoint.Xyh.y = double.Parse(words[2]);
                        newHDPoint.Xyh.h = double.Parse(words[3]);
                        //地理坐标
                        Dms.FromString(words[4], Dms.StringType.DD_MM_SS, true, out newHDPoint.Blh84.B);
                        Dms.FromString(words[5], Dms.StringType.DD_MM_SS, true, out newHDPoint.Blh84.L);
                        newHDPoint.Blh84.H = double.Parse(words[6]);
                        newHDPoint.AntHeight = double.Parse(words[7]);
                        newHDPoint.Xrms = float.Parse(words[8]);
                        newHDPoint.Yrms = float.Parse(words[9]);
                        newHDPoint.Hrms = float.Parse(words[10]);
                        newHDPoint.Solution = (byte)Info.ExplainationToType(words[11]);
                        newHDPoint.StoreTime[0] = words[12];
                        newHDPoint.StoreTime[1] = words[13];
                        newHDPoint.Description = words[14];
                        // Layout 3 adds the station in column 15 and the diff age in column 16.
                        // The diff age is truncated to a whole number.
                        newHDPoint.Station = double.Parse(words[15]);
                        newHDPoint.DiffAge = (byte)double.Parse(words[16]);
                        return true;
                    case 4:
                        newHDPoint.PointName = words[0];
                        //平面坐标
                        newHDPoint.Xyh.x = double.Parse(words[1]);
                        newHDPoint.Xyh.y = double.Parse(words[2]);
                        newHDPoint.Xyh.h = double.Parse(words[3]);
                        //地理坐标
                        Dms.FromString(words[4], Dms.StringType.DD_MM_SS, true, out newHDPoint.Blh84.B);
                        Dms.FromString(words[5], Dms.StringType.DD_MM_SS, true, out newHDPoint.Blh84.L);
                        newHDPoint.Blh84.H = double.Parse(words[6]);
                        newHDPoint.AntHeight = double.Parse(words[7]);
                        // Format 4 passes the station through byte, so it is limited to 0 to 255.
                        newHDPoint.Xrms = double.Parse(words[8]);
                        newHDPoint.Yrms = double.Parse(words[9]);
                        newHDPoint.Hrms = double.Parse(words[10]);
                        newHDPoint.Solution = (byte)Info.ExplainationToType(words[11]);
                        newHDPoint.StoreTime[0] = words[12];
                        newHDPoint.StoreTime[1] = words[13];
                        newHDPoint.Description = words[14];
                        newHDPoint.Station = (byte)double.Parse(words[15]);
                        newHDPoint.DiffAge = (byte)double.Parse(words[16]);
                        newHDPoint.Svs = (byte)double.Parse(words[17]);
                        newHDPoint.Pdop = double.Parse(words[18]);
                        // Columns 19 to 21 are optional. When they are missing, AverageTimes
                        // becomes 1, SvsShared becomes 0 and OffSet becomes 1. So a line with
                        // exactly 20 columns reads AverageTimes from it and falls back to the
                        // defaults for the other two.
                        newHDPoint.AverageTimes = int.Parse(words.Length > 19 ? words[19] : "1");
                        newHDPoint.SvsShared = int.Parse(words.Length > 20 ? words[20] : "0");
                        newHDPoint.OffSet = double.Parse(words.Length > 21 ? words[21] : "1");
                        return true;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// 输出保存点字节数组
        /// </summary>
        public byte[] ToBytes()
        {
            // Names and descriptions longer than 255 characters are cut before encoding, and the
            // point's own fields are changed in the process. The length prefix is a single byte
            // counting encoded bytes, so they are then shortened further until they encode to
            // no more than 255 bytes. The two times are not cut at all.
            if (this.PointName.Length > 0xFF)
                this.PointName = this.PointName.Substring(0, 0xFF);
            // Trims one character per pass until the encoded name fits. For example, with an
            // encoding that uses two bytes per character, a 255-character name is 510 bytes. The
            // loop stops at 127 characters, which is 254 bytes, because 128 characters would be
            // 256 bytes.
            while (System.Text.Encoding.Default.GetByteCount(this.PointName) > 0xFF)
                this.PointName = this.PointName.Substring(0, this.PointName.Length - 1);
            if (this.Description.Length > 0xFF)
                this.Description = this.Description.Substring(0, 0xFF);
            while (System.Text.Encoding.Default.GetByteCount(this.Description) > 0xFF)
                this.Description = this.Description.Substring(0, this.Description.Length - 1);
            
            // The parts are gathered in the exact order that case 3 of the byte-array TryParse
            // reads them back. Reordering, adding or resizing a part breaks that parser.
            List<byte[]> bs = new List<byte[]>();

            // Uses the platform default encoding. The reader decodes with the same encoding, so
            // packets only round-trip where both sides share it.
            byte[] bs_PointName = System.Text.Encoding.Default.GetBytes(this.PointName);
            byte[] bs_StoreTime0 = System.Text.Encoding.Default.GetBytes(this.StoreTime[0]);
            byte[] bs_StoreTime1 = System.Text.Encoding.Default.GetBytes(this.StoreTime[1]);
            byte[] bs_Description = System.Text.Encoding.Default.GetBytes(this.Description);

            // Each string is preceded by a single byte giving its encoded byte count.
            bs.Add(new byte[] { (byte)bs_PointName.Length });
            bs.Add(bs_PointName);
            bs.Add(new byte[] { (byte)bs_StoreTime0.Length });
            bs.Add(bs_StoreTime0);
            bs.Add(new byte[] { (byte)bs_StoreTime1.Length });
            bs.Add(bs_StoreTime1);
            bs.Add(new byte[] { (byte)bs_Description.Length });
            bs.Add(bs_Description);
            // BitConverter writes values in the machine's byte order, and the reader relies on the
            // same order.
            bs.Add(BitConverter.GetBytes(Xyh.x));
            bs.Add(BitConverter.GetBytes(Xyh.y));
            bs.Add(BitConverter.GetBytes(Xyh.h));
            bs.Add(BitConverter.GetBytes(Blh84.B));
            bs.Add(BitConverter.GetBytes(Blh84.L));
            bs.Add(BitConverter.GetBytes(Blh84.H));
            bs.Add(BitConverter.GetBytes(AntHeight));
            // The float backing fields are written, not the double properties, so each RMS takes 4
            // bytes.
            bs.Add(BitConverter.GetBytes(xrms));
            bs.Add(BitConverter.GetBytes(yrms));
            bs.Add(BitConverter.GetBytes(hrms));
            // Solution, diff age and both satellite counts each take one byte.
            bs.Add(new byte[] { solution });
            bs.Add(BitConverter.GetBytes(Station));
            bs.Add(new byte[] { diffage });
            bs.Add(new byte[] { svs });
            bs.Add(new byte[] { svsShared });
            bs.Add(BitConverter.GetBytes(pdop));
            bs.Add(BitConverter.GetBytes(AverageTimes));
            bs.Add(BitConverter.GetBytes(OffSet));
            // The fixed-size parts come to 96 bytes, and the four length prefixes add 4 more. For
            // example, name "P1" with empty times and description gives 102 bytes of parts. Then
            // length is 107, and the packet is 111 bytes.
            int length = 0;
            foreach (byte[] part in bs)
            {
                length += part.Length;
            }
            // The extra 5 plus the 4 added below cover the 4 header bytes, the 4 length bytes and
            // the 1 checksum byte. This makes the stored length equal to the whole array length.
            length += 5;
            byte[] hdPoint = new byte[length + 4];
            int index = 0;
            // Byte 3 is the layout version that the byte-array TryParse switches on. Writing 3
            // here ties this method to that parser's case 3.
            hdPoint[0] = 0xAA;//代表保存点
            hdPoint[1] = 0x33;
            hdPoint[2] = 0x15;
            hdPoint[3] = 0x03;
            // The total packet length, including header and checksum, is stored as a 4-byte int at
            // offset 4.
            Array.Copy(BitConverter.GetBytes(length + 4), 0, hdPoint, 4, 4);
            index = 8;
            foreach (byte[] part in bs)
            {
                Array.Copy(part, 0, hdPoint, index, part.Length);
                index += part.Length;
            }
            byte cs = 0;
            // The checksum is the XOR of every byte before the last one, and it is stored in the
            // last byte.
            for (int i = 0; i < hdPoint.Length - 1; i++)
                cs ^= hdPoint[i];
            hdPoint[hdPoint.Length - 1] = cs;
            return hdPoint;
        }

        /// <summary>
        /// 解析字节数组
        /// </summary>
        public static bool TryParse(byte[] bs,int s, out StorePoint pt)
        {
            // s is the offset where the packet starts in bs. The header, length and checksum are
            // not checked here. Reading past the end of bs throws instead of returning false.
            pt = new StorePoint();
            int fieldLength = 0;//长度
            int index = 0;//指针
            // The version byte at offset 3 picks the layout. Any value other than 1, 2 or 3 leaves
            // the point at its defaults.
            switch (bs[s + 3])
            {
                case 1:
                    //名字
                    index = s+8;
                    // The fields start after the 8 header and length bytes. Each string is read as
                    // a one-byte count followed by that many bytes.
                    fieldLength = bs[index];
                    index++;
                    pt.PointName = System.Text.Encoding.Default.GetString(bs, index, fieldLength);
                    index += fieldLength;
                    //存储时间0
                    fieldLength = bs[index];
                    index++;
                    pt.StoreTime[0] = System.Text.Encoding.Default.GetString(bs, index, fieldLength);
                    index += fieldLength;
                    //存储时间1
                    fieldLength = bs[index];
                    index++;
                    pt.StoreTime[1] = System.Text.Encoding.Default.GetString(bs, index, fieldLength);
                    index += fieldLength;
                    //描述
                    fieldLength = bs[index];
                    index++;
                    pt.Description = System.Text.Encoding.Default.GetString(bs, index, fieldLength);
                    index += fieldLength;
                    //x
                    pt.Xyh.x = BitConverter.ToDouble(bs, index);
                    index += 8;
                    //y
                    pt.Xyh.y = BitConverter.ToDouble(bs, index);
                    index += 8;
                    //h
                    pt.Xyh.h = BitConverter.ToDouble(bs, index);
                    index += 8;
                    //Lat
                    pt.Blh84.B = BitConverter.ToDouble(bs, index);
                    index += 8;
                    //Long
                    pt.Blh84.L = BitConverter.ToDouble(bs, index);
                    index += 8;
                    //H
                    pt.Blh84.H = BitConverter.ToDouble(bs, index);
                    index += 8;
                    //天线高
                    pt.AntHeight = BitConverter.ToDouble(bs, index);
                    index += 8;
                    //x方向
                    pt.xrms = BitConverter.ToSingle(bs, index);
                    index += 4;
                    //y方向
                    pt.yrms = BitConverter.ToSingle(bs, index);
                    index += 4;
                    //h方向
                    pt.hrms = BitConverter.ToSingle(bs, index);
                    index += 4;
                    //solution
                    pt.solution = bs[index];
                    index++;
                    //站号
                    pt.Station = BitConverter.ToDouble(bs, index);
                    index += 8;

                    pt.diffage = bs[index];
                    index++;

                    pt.svs = bs[index];
                    index++;

                    pt.pdop = BitConverter.ToSingle(bs, index);
                    index += 4;

                    // Layout 1 ends with AverageTimes. It has no shared-satellite byte and no
                    // offset, so both stay 0.
                    pt.AverageTimes = BitConverter.ToInt32(bs, index);

                    break;
                case 2:
                    //名字
                    index = s + 8;
                    fieldLength = bs[index];
                    index++;
                    pt.PointName = System.Text.Encoding.Default.GetString(bs, index, fieldLength);
                    index += fieldLength;
                    //存储时间0
                    fieldLength = bs[index];
                    index++;
                    pt.StoreTime[0] = System.Text.Encoding.Default.GetString(bs, index, fieldLength);
                    index += fieldLength;
                    //存储时间1
                    fieldLength = bs[index];
                    index++;
                    pt.StoreTime[1] = System.Text.Encoding.Default.GetString(bs, index, fieldLength);
                    index += fieldLength;
                    //描述
                    fieldLength = bs[index];
                    index++;
                    pt.Description = System.Text.Encoding.Default.GetString(bs, index, fieldLength);
                    index += fieldLength;
                    //x
                    pt.Xyh.x = BitConverter.ToDouble(bs, index);
                    index += 8;
                    //y
                    pt.Xyh.y = BitConverter.ToDouble(bs, index);
                    index += 8;
                    //h
                    pt.Xyh.h = BitConverter.ToDouble(bs, index);
                    index += 8;
                    //Lat
                    pt.Blh84.B = BitConverter.ToDouble(bs, index);
                    index += 8;
                    //Long
                    pt.Blh84.L = BitConverter.ToDouble(bs, index);
                    index += 8;
                    //H
                    pt.Blh84.H = BitConverter.ToDouble(bs, index);
                    index += 8;
                    //天线高
                    pt.AntHeight = BitConverter.ToDouble(bs, index);
                    index += 8;
                    //x方向
                    pt.xrms = BitConverter.ToSingle(bs, index);
                    index += 4;
                    //y方向
                    pt.yrms = BitConverter.ToSingle(bs, index);
                    index += 4;
                    //h方向
                    pt.hrms = BitConverter.ToSingle(bs, index);
                    index += 4;
                    //solution
                    pt.solution = bs[index];
                    index++;
                    //站号
                    pt.Station = BitConverter.ToDouble(bs, index);
                    index += 8;

                    pt.diffage = bs[index];
                    index++;

                    pt.svs = bs[index];
                    index++;

                    // Layout 2 inserts the shared-satellite count right after the visible count.
                    // This shifts PDOP and AverageTimes one byte later than in layout 1.
                    pt.svsShared = bs[index];
                    index++;

                    pt.pdop = BitConverter.ToSingle(bs, index);
                    index += 4;

                    pt.AverageTimes = BitConverter.ToInt32(bs, index);
                    break;
                case 3:
                    //名字
                    index = s + 8;
                    fieldLength = bs[index];
                    index++;
                    pt.PointName = System.Text.Encoding.Default.GetString(bs, index, fieldLength);
                    index += fieldLength;
                    //存储时间0
                    fieldLength = bs[index];
                    index++;
                    pt.StoreTime[0] = System.Text.Encoding.Default.GetString(bs, index, fieldLength);
                    index += fieldLength;
                    //存储时间1
                    fieldLength = bs[index];
                    index++;
                    pt.StoreTime[1] = System.Text.Encoding.Default.GetString(bs, index, fieldLength);
                    index += fieldLength;
                    //描述
                    fieldLength = bs[index];
                    index++;
                    pt.Description = System.Text.Encoding.Default.GetString(bs, index, fieldLength);
                    index += fieldLength;
                    //x
                    pt.Xyh.x = BitConverter.ToDouble(bs, index);
                    index += 8;
                    //y
                    pt.Xyh.y = BitConverter.ToDouble(bs, index);
                    index += 8;
                    //h
                    pt.Xyh.h = BitConverter.ToDouble(bs, index);
                    index += 8;
                    //Lat
                    pt.Blh84.B = BitConverter.ToDouble(bs, index);
                    index += 8;
                    //Long
                    pt.Blh84.L = BitConverter.ToDouble(bs, index);
                    index += 8;
                    //H
                    pt.Blh84.H = BitConverter.ToDouble(bs, index);
                    index += 8;
                    //天线高
                    pt.AntHeight = BitConverter.ToDouble(bs, index);
                    index += 8;
                    //x方向
                    pt.xrms = BitConverter.ToSingle(bs, index);
                    index += 4;
                    //y方向
                    pt.yrms = BitConverter.ToSingle(bs, index);
                    index += 4;
                    //h方向
                    pt.hrms = BitConverter.ToSingle(bs, index);
                    index += 4;
                    //solution
                    pt.solution = bs[index];
                    index++;
                    //站号
                    pt.Station = BitConverter.ToDouble(bs, index);
                    index += 8;

                    pt.diffage = bs[index];
                    index++;

                    pt.svs = bs[index];
                    index++;

                    pt.svsShared = bs[index];
                    index++;

                    pt.pdop = BitConverter.ToSingle(bs, index);
                    index += 4;

                    pt.AverageTimes = BitConverter.ToInt32(bs, index);

                    index += 4;

                    // Layout 3 appends the 8-byte offset after AverageTimes. This is the layout
                    // ToBytes writes.
                    pt.OffSet = BitConverter.ToDouble(bs, index);
                    break;
            }
            // Always returns true, including for an unknown version byte, so success does not mean
            // the packet was understood.
            return true;
        }
    }
}
