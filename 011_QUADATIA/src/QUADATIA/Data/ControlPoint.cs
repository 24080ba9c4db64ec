/*
 * Converts geodetic angles between radians and text in several degree-minute-second layouts, and
 * holds control points that carry plane coordinates with a latitude, longitude and height. Dms
 * keeps an angle as radians together with its degree, minute and second parts, and setting Radian
 * recomputes the parts. The static Dms parsers and formatters work through one shared static Dms
 * value, so each call overwrites what the previous one left there. ControlPoint uses those Dms
 * formatters and parsers for its B and L columns when it writes or reads a line of text, or a row
 * whose columns are looked up by header name.
 */
using System;
using System.Collections.Generic;

namespace QUADATIA.Data
{
    /// <summary>
    /// An angle held both as radians and as signed degree, minute and second parts. Each static
    /// method leaves its result in the shared sender value as well as returning it.
    /// </summary>
    public struct Dms
    {
        /// <summary>
        /// Text layouts for FromString and the StringType ToString. The trailing examples show the
        /// intended shape of each layout. The last three names share DDMM_MM's value, so a switch
        /// on any of them reaches the DDMM_MM case.
        /// </summary>
        public enum StringType
        {
            DDMM_MM, //37 26.567
            DD_MM_SS, //37:26:31.259
            DD_MM_SS2, //37°56′34.124″,37d56'32.124"
            DD_MMSS, //37.26d56'32"
            Radian,
            DD_MM_SS3,
            DD_MM_SS0,
            // The receiver protocols (010) read NMEA's ddmm.mmmm and dddmm.mmmm fields under these
            // names; they are the DDMM_MM layout.
            NMEAStringWithB = DDMM_MM,
            DM = DDMM_MM,
            Dm = DDMM_MM
        };
        /// <summary>
        /// Degree, minute and second parts. The Radian setter gives them the angle's sign, with d
        /// and m holding whole numbers.
        /// </summary>
        public double d, m, s;
        /// <summary>
        /// The angle in radians. FromString sets it directly and then passes it back through Radian
        /// so that d, m and s are rebuilt from it.
        /// </summary>
        private double radian;
        /// <summary>
        /// Scratch value shared by every static call. Static FromString and both static ToString
        /// methods write it before they read it.
        /// </summary>
        private static Dms sender = default(Dms);
        /// <summary>
        /// Setting Radian is the one place where d, m and s are derived from the angle, so any code
        /// that changes radian should assign through this property.
        /// </summary>
        public double Radian
        {
            set
            {
                radian = value;
                if (radian != 0)
                {
                    // The 1e-6 degree nudge, with the angle's sign, keeps a value just under a
                    // whole minute from truncating one minute short. For example, 30.5° gives
                    // d=30, m=30 and s≈0 rather than m=29, s≈60. The same amount is taken back
                    // out of s before converting.
                    double temp = radian * 180.0 / Math.PI + Math.Sign(radian) * 1e-6;
                    this.d = (int)temp; 
                    this.m = (int)((temp - this.d) * 60);
                    // The trailing 1e-6 of a second lifts s slightly, so a fraction such as
                    // 31.2589999 prints as 31.259 at three or four decimals.
                    this.s = (temp - d - m / 60.0 - Math.Sign(radian) * 1e-6) * 3600.0+1e-6;
                }
                else
                {
                    this.d = this.m = this.s = 0.0;
                }
            }
            get
            {
                return radian;
            }
        }

        /// <summary>
        /// Parses src into this angle and returns false if parsing threw. Even on failure, the
        /// finally block still rebuilds radian from whatever parts were parsed before the error.
        /// Only DD_MM_SS, DDMM_MM and Radian are handled here. An empty or blank string sets the
        /// angle to zero and returns true.
        /// </summary>
        public bool FromString(string src, StringType strType, bool isLat)
        {
            int letterIndex = -1;
            bool rtn = true;
            // Trimming first means a blank string counts as empty and takes the zero path. After
            // that point, src[index] always has a character to read.
            src = src.Trim();
            if (src.Length == 0)
            {
                this.Radian = 0;
                return true;
            }
            bool jian = false;
            // A leading minus is noted and stripped, so the parsers below see only a positive
            // number. The sign is applied in the finally block.
            if (src.Substring(0, 1) == "-")
                jian = true;
            src = src.Trim(new char[] { '-' });
            char[] zifu = { 'N', 'E', 'W', 'S', 'n', 'e', 'w', 's' };
            int index = src.Length - 1;
            // A trailing hemisphere letter is located now but stripped only inside each case. Its
            // position in zifu (W, S, w or s) later decides whether the angle is negated.
            letterIndex = Array.IndexOf(zifu, src[index]);
            try
            {
                string[] items;
                switch (strType)
                {
                    case Dms.StringType.DD_MM_SS:
                        items = src.Split(":".ToCharArray());
                        this.d = double.Parse(items[0]);
                        this.m = double.Parse(items[1]);
                        if (letterIndex != -1)
                            this.s = double.Parse(items[2].TrimEnd(zifu));
                        else
                            this.s = double.Parse(items[2]);
                        break;
                    case Dms.StringType.DDMM_MM:
                        if (isLat)
                        {
                            // For latitude, the first two characters are degrees; for longitude,
                            // the first three, as in NMEA's dddmm.mmmm. For example, "12130.5E"
                            // gives d=121 and m=30.5.
                            this.d = double.Parse(src.Substring(0, 2));
                            if (letterIndex != -1)
                                this.m = double.Parse(src.Substring(2).TrimEnd(zifu));
                            else
                                this.m = double.Parse(src.Substring(2));
                        }
                        else
                        {
                            this.d = double.Parse(src.Substring(0, 3));
                            if (letterIndex != -1)
                                this.m = double.Parse(src.Substring(3).TrimEnd(zifu));
                            else
                                this.m = double.Parse(src.Substring(3));
                        }
                        // The fractional minutes become seconds. For example, "3726.567N" gives
                        // m=26.567, then s=0.567×60=34.02 and m=26.
                        this.s = (this.m - (int)(this.m)) * 60.0;
                        this.m = (int)(this.m);                        
                        break;
                    case Dms.StringType.Radian:
                        if (letterIndex != -1)
                            this.radian = double.Parse(src.TrimEnd(zifu));
                        else
                            this.radian = double.Parse(src);
                        // Here radian is parsed directly. d, m and s come from truncating its
                        // degree value, so for this format the finally block does not recompute
                        // radian from the parts.
                        double mm = this.radian * 180.0 / Math.PI;
                        this.d = (int)mm;
                        this.m = (int)((mm - this.d) * 60);
                        this.s = (mm - this.d - this.m / 60) * 3600;
                        break;
                    default:
                        break;
                }   
            }
            catch
            {
                // A missing field or a non-numeric part lands here. The method still returns
                // normally after the finally block.
                rtn = false;
            }
            finally
            {
                // Recombines the unsigned parts into radians. For example, 37:26:31.259 gives (37
                // + 26/60 + 31.259/3600)·π/180 ≈ 0.65347.
                if (strType != StringType.Radian)
                    this.radian = (((this.d) + (this.m) / 60) + (this.s) / 3600) * Math.PI / 180;

                if (jian)
                {
                    this.radian = -this.radian;
                }
                
                // Indices 2, 3, 6 and 7 are W, S, w and s. A leading minus combined with a south
                // or west letter negates twice, which leaves the angle positive.
                if (letterIndex == 2 || letterIndex == 3 || letterIndex == 6 || letterIndex == 7)
                {
                    this.radian = -this.radian;
                }
                
                // Passing radian back through the setter gives d, m and s the final sign and
                // whole-number layout.
                this.Radian = this.radian;
            }
            return rtn;
        }

        /// <summary>
        /// Static form of FromString that returns the angle through the out parameter. It adds the
        /// DD_MM_SS2 and DD_MM_SS0 layouts, which use the ° and ′ marks. Its work is done on the
        /// shared sender value, so that value is also changed.
        /// </summary>
        public static bool FromString(string src, StringType strType, bool isLat, out double radian)
        {
            int letterIndex = -1;
            bool rtn = true;
            src = src.Trim();
            if (src.Length == 0)
            {
                radian = 0;
                // Clears the shared value as well, so that sender matches the zero returned.
                sender.d = sender.m = sender.s = sender.radian = 0;
                return true;
            }
            bool jian = false;
            if (src.Substring(0, 1) == "-")
                jian = true;
            src = src.Trim(new char[] { '-' });
            char[] zifu = { 'N', 'E', 'W', 'S', 'n', 'e', 'w', 's' };
            int index = src.Length - 1;
            letterIndex = Array.IndexOf(zifu, src[index]);
            try
            {
                string[] items;
                switch (strType)
                {
                    case StringType.DD_MM_SS:
                        items = src.Split(":".ToCharArray());
                        sender.d = double.Parse(items[0]);
                        sender.m = double.Parse(items[1]);
                        if (letterIndex != -1)
                            sender.s = double.Parse(items[2].TrimEnd(zifu));
                        else
                            sender.s = double.Parse(items[2]);
                        break;
                    case StringType.DD_MM_SS2:
                    case StringType.DD_MM_SS0:
                        // Splits on the degree mark and then the minute mark, and drops the last
                        // character of what remains as the second mark. For example,
                        // "37°56′34.124″" gives 37, 56 and 34.124.
                        items = src.Split('°');
                        sender.d = double.Parse(items[0]);
                        items = items[1].Split('′');
                        sender.m = double.Parse(items[0]);                        
                        sender.s = double.Parse(items[1].Substring(0,items[1].Length-1));
                       
                        break;
                    case StringType.DDMM_MM:
                        if (isLat == true)
                        {
                            sender.d = double.Parse(src.Substring(0, 2));
                            if (letterIndex != -1)
                                sender.m = double.Parse(src.Substring(2).TrimEnd(zifu));
                            else
                                sender.m = double.Parse(src.Substring(2));
                        }
                        else
                        {
                            sender.d = double.Parse(src.Substring(0, 3));
                            if (letterIndex != -1)
                                sender.m = double.Parse(src.Substring(3).TrimEnd(zifu));
                            else
                                sender.m = double.Parse(src.Substring(3));
                        }
                        sender.s = (sender.m - (int)(sender.m)) * 60.0;
                        sender.m = (int)(sender.m);
                        break;
                    case StringType.Radian:
                        if (letterIndex != -1)
                            sender.radian = double.Parse(src.TrimEnd(zifu));
                        else
                            sender.radian = double.Parse(src);
                        double mm = sender.radian * 180.0 / Math.PI;
                        sender.d = (int)mm;
                        sender.m = (int)((mm - sender.d) * 60);
                        sender.s = (mm - sender.d - sender.m / 60) * 3600;
                        break;
                    default:
                        break;
                }   
            }
            catch
            {
                rtn = false;
            }
            finally
            {
                if (strType != StringType.Radian)
                    sender.radian = (((sender.d) + (sender.m) / 60) + (sender.s) / 3600) * Math.PI / 180;
                if (jian)
                {
                    sender.radian = -sender.radian;
                }
                if (letterIndex == 2 || letterIndex == 3 || letterIndex == 6 || letterIndex == 7)
                {
                    sender.radian = -sender.radian;
                }
                sender.Radian = sender.radian;
            }
            // radian is read after the finally block, so it holds the signed result even when
            // parsing failed partway and the method returns false.
            radian = sender.radian;
            return rtn;
        }

        /// <summary>
        /// Formats a radian value in the given layout. The sign is shown either as a trailing
        /// hemisphere letter (when showMask is true) or as a leading minus. Any exception makes the
        /// method return "0".
        /// </summary>
        public static string ToString(double radian, StringType strType, bool showMask, bool isLat)
        {
            try
            {
                // Loads the shared value, so each case below reads the parts produced by the
                // Radian setter.
                sender.Radian = radian;
                string src = string.Empty;
                switch (strType)
                {
                    case StringType.DD_MM_SS:
                        // The parts are printed as absolute values because the sign is added once,
                        // after the switch. For example, −0.65347 rad with showMask false prints
                        // as "-37:26:31.259".
                        src = string.Format("{0}:{1}:{2:F3}", (int)Math.Abs(sender.d),(int)Math.Abs(sender.m),Math.Abs(sender.s)); 
                        break;
                    case StringType.DD_MM_SS0:
                        src = string.Format("{0}°{1}′{2:F4}″", (int)Math.Abs(sender.d), (int)Math.Abs(sender.m), Math.Abs(sender.s));
                        break;
                    case StringType.DD_MM_SS2:
                        src = string.Format("{0}d{1}\'{2:F4}\"", (int)Math.Abs(sender.d), (int)Math.Abs(sender.m), Math.Abs(sender.s));
                        break;
                    case StringType.DD_MM_SS3:
                        src = string.Format("{0} {1}\' {2:F4}\"", (int)Math.Abs(sender.d), (int)Math.Abs(sender.m), Math.Abs(sender.s));
                        break;
                    case StringType.DDMM_MM:
                        // Prints degrees and decimal minutes, with seconds folded back into
                        // minutes. For example, 37°26′34.02″ prints as "37 26.567" followed by the
                        // letter or sign.
                        src = string.Format("{0} {1}", (int)Math.Abs(sender.d), Math.Abs(sender.m) + Math.Abs(sender.s) / 60);
                        break;
                    case StringType.DD_MMSS:
                        src = string.Format("{0}d{1}", (int)Math.Abs(sender.d), (int)Math.Abs(sender.m));
                        src += string.Format("\'{0:F4}\"",Math.Abs(sender.s)).Replace("′°″","");
                        break;
                    case StringType.Radian:
                        // Returns the raw radian text at once, so neither a hemisphere letter nor
                        // an extra sign is added.
                        return sender.radian.ToString();
                    default:                        
                        break;
                }
               
                // An angle of exactly zero counts as positive and so takes N or E. Only negative
                // angles take S or W.
                if (showMask)
                {
                    if (sender.radian < 0)
                    {
                        if (isLat)
                        {
                            return src + "S";
                        }
                        else
                        {
                            return src + "W";
                        }
                    }
                    else
                    {
                        if (isLat)
                        {
                            return src + "N";
                        }
                        else
                        {
                            return src + "E";
                        }
                    }
                }
                else
                {
                    // Without the mask, a negative angle gets a single leading minus. This is why
                    // the parts above were printed unsigned.
                    if (sender.radian < 0)
                        return "-" + src;
                    else
                        return src;
                }
            }
            catch
            {
                return "0";
            }

        }

        /// <summary>
        /// Formats this angle as the static ToString does with its own radian.
        /// </summary>
        public string ToString(StringType strType, bool showMask, bool isLat)
        {
            return ToString(this.radian, strType, showMask, isLat);
        }

        /// <summary>
        /// With the hemisphere letter; isLat false for a longitude.
        /// </summary>
        public string ToString(StringType strType, bool isLat = true)
        {
            return ToString(this.radian, strType, true, isLat);
        }

        /// <summary>
        /// Formats this angle in a display format of the settings: DD as degrees with 8 decimals.
        /// </summary>
        public string ToString(QUADATIA.CoordLib.BLHType blhType, bool showMask, bool isLat)
        {
            if (blhType == QUADATIA.CoordLib.BLHType.DDFF)
                return ToString(this.radian, StringType.DDMM_MM, showMask, isLat);
            if (blhType != QUADATIA.CoordLib.BLHType.DD)
                return ToString(this.radian, StringType.DD_MM_SS, showMask, isLat);
            // For DD, degrees are printed with eight decimals. The hemisphere letter follows the
            // same negative-means-S-or-W rule as the static formatters.
            double deg = this.radian * 180.0 / Math.PI;
            if (!showMask)
                return deg.ToString("0.00000000");
            return Math.Abs(deg).ToString("0.00000000") + (isLat ? (deg < 0 ? "S" : "N") : (deg < 0 ? "W" : "E"));
        }

        /// <summary>
        /// Formats a radian value in an AngleType layout. The Radian and Degree cases return signed
        /// numbers directly. Any layout not listed returns an empty string, and any exception
        /// returns "0".
        /// </summary>
        public static string ToString(double radian, AngleType agType, bool showMask, bool isLat)
        {
            try
            {
                sender.Radian = radian;
                string src = string.Empty;
                switch (agType)
                {
                    case AngleType.DDMM:
                        // The minutes carry seven decimals, the seconds as a count of
                        // ten-millionths of a minute. For example, 37°26′30″ gives "37:26.5000000".
                        src = string.Format("{0}:{1}.{2:D7}", (int)Math.Abs(sender.d), (int)Math.Abs(sender.m), (int)(Math.Abs(sender.s) * 1e7 / 60));
                        break;
                    case AngleType.DDMMSS:
                        src = string.Format("{0}:{1}:{2:F4}", (int)Math.Abs(sender.d), (int)Math.Abs(sender.m), Math.Abs(sender.s));
                        break;
                    case AngleType.DMS:
                        src = string.Format("{0:F0}°{1:F0}′{2:F4}″", (int)Math.Abs(sender.d), (int)Math.Abs(sender.m), Math.Abs(sender.s));
                        break;
                    case AngleType.DpM:
                        // Two minute digits follow the point, then the same seven decimals, so
                        // 37°26′30″ gives "37.265000000".
                        src = string.Format("{0}.{1:00}{2:D7}", (int)Math.Abs(sender.d), (int)Math.Abs(sender.m), (int)(Math.Abs(sender.s) * 1e7 / 60));
                        break;
                    case AngleType.DpMS:
                        // Seconds are printed as two whole digits and nine decimals, then cut to
                        // seven characters, i.e. ss.ssss. For example, 37°26′31.259″ gives
                        // "37.26.31.2590".
                        string[] items = Math.Abs(sender.s).ToString("00.000000000").Split('.');
                        items[0] = items[0].PadLeft(2, '0');
                        string sec = string.Format("{0}.{1}", items[0], items[1]);
                        src = string.Format("{0}.{1}.{2}", (int)Math.Abs(sender.d), (int)Math.Abs(sender.m), sec.Substring(0, 7));
                        break;
                    case AngleType.Radian:
                        // Twelve decimals are printed and the text is cut to thirteen characters.
                        // For example, 0.653470123456 becomes "0.65347012345"; a leading minus
                        // uses one of those thirteen characters.
                        string m = sender.radian.ToString("0.000000000000");
                        return m.Substring(0, 13);
                    case AngleType.Degree:
                        double ta = sender.radian * 180.0 / Math.PI;
                        // The integer part is padded to three digits, so 37.4417° prints as
                        // "037.441700000". A negative value keeps its minus and takes no
                        // hemisphere letter.
                        string ta2 = ta.ToString("000.000000000");
                        string[] ta3 = ta2.Split('.');
                        ta3[1] = ta3[1].Substring(0, 9);
                        return string.Format("{0}.{1}",ta3[0], ta3[1]);
                    default:
                        return src;
                }                
                
                // The Radian, Degree and default cases have already returned, so only the five
                // text layouts reach the sign handling.
                if (showMask)
                    return src + (sender.radian < 0 ? (isLat ? "S" : "W") : (isLat ? "N" : "E"));
                return sender.radian < 0 ? "-" + src : src;
            }
            catch(Exception)
            {
                return "0";
            }

        }

        /// <summary>
        /// Parses src in an AngleType layout into radian. It returns true whenever it finishes;
        /// malformed input throws instead, and callers such as Initial catch that exception. For a
        /// layout not in the switch, radian keeps the value passed in. An empty string throws at
        /// the first index.
        /// </summary>
        public static bool TryParse(string src, AngleType agType, ref double radian)
        {            
            double deg = 0,min=0,sec=0;
            int letterIndex = -1;
            src = src.Trim();
            char[] zifu = { 'N', 'E', 'W', 'S', 'n', 'e', 'w', 's' };
            int index = src.Length - 1;
            // The hemisphere letter is removed before the minus check, so "-37:26:31.259S" has
            // both stripped and is then handled by the combined sign test.
            letterIndex = Array.IndexOf(zifu, src[index]);
            if (letterIndex > -1)
                src = src.Substring(0, src.Length - 1);
            bool jian = false;
            // Only one leading minus is removed.
            if (src.Substring(0, 1) == "-")
            {
                src = src.Substring(1);
                jian = true;
            }
            switch (agType)
	        {
                case AngleType.Radian:
                    radian = double.Parse(src);
                    break;
                case AngleType.Degree:
                    radian= double.Parse(src)*Math.PI/180.0;
                    break;
                case AngleType.DDMMSS:
                    string[] items = src.Split(':');
                    deg = double.Parse(items[0]);
                    min = double.Parse(items[1]);
                    sec = double.Parse(items[2]);
                    radian = (deg + min / 60.0 + sec / 3600.0) * Math.PI / 180.0;
                    break;
                case AngleType.DDMM:
                    string[] items0 = src.Split(':');
                    deg = double.Parse(items0[0]);
                    min = double.Parse(items0[1]);
                    radian = (deg + min / 60.0 ) * Math.PI / 180.0;
                    break;
                case AngleType.DMS:
                    string[] items1 = src.Split('°');
                    deg = double.Parse(items1[0]);
                    min = double.Parse(items1[1].Split('′')[0]);
                    // The text after the minute mark loses its last character, the second mark.
                    // For example, "37°26′31.259″" gives 37, 26 and 31.259.
                    sec = double.Parse(items1[1].Split('′')[1].Substring(0, items1[1].Split('′')[1].Length - 1));
                    radian = (deg + min / 60.0 + sec / 3600.0) * Math.PI / 180.0;
                    break;
                case AngleType.DpMS:
                    string[] items2 = src.Split('.');
                    deg = double.Parse(items2[0]);
                    min = double.Parse(items2[1].Substring(0, 2));
                    // Two digits after the point are minutes, and the remaining digits are seconds
                    // with two whole digits. For example, "37.2631259" gives min=26 and
                    // sec=0.31259×100=31.259.
                    sec = double.Parse("0." + items2[1].Substring(2))*100;
                    radian = (deg + min / 60.0 + sec / 3600.0) * Math.PI / 180.0;
                    break;
                case AngleType.DpM:
                    string[] items3 = src.Split('.');
                    deg = double.Parse(items3[0]);
                    // The first two digits after the point are whole minutes and the rest their
                    // decimals, so "37.2650" and "37.265" both give 37 + 26.5/60 = 37.4417°.
                    min = double.Parse("0." + items3[1]) * 100;
                    radian = (deg + min / 60) * Math.PI / 180.0;
                    break;
                default:
                    break;
	        }
            // Negates when exactly one of a south/west letter or a leading minus is present, so
            // both together leave the value positive.
            if ((letterIndex == 2 || letterIndex == 3 || letterIndex == 6 || letterIndex == 7) != jian)
            {
                radian = radian*-1;
            }            
            return true;
        }
    }

    /// <summary>
    /// A control point stored with plane coordinates in Xyh, geodetic coordinates in Blh (B and L
    /// in radians, H a height), and an integer type. It reads and writes single text lines, and
    /// reads header-mapped rows through Initial.
    /// </summary>
    public class ControlPoint:HDPoint
    {
        public BLH Blh;
        public ControlPoint()
        {

        }

        /// <summary>
        /// Point type, written after the heights in ToString and ToCsvString. Initial fills it from
        /// the "Color" column, and it is 1 when no value is given.
        /// </summary>
        public int TrueType = 1;
       
        /// <summary>
        /// Copies the name, Xyh, TrueType and Blh into a new instance. Members of HDPoint other
        /// than these are not set here.
        /// </summary>
        public override object Clone()
        {
            ControlPoint ret1 = new ControlPoint();
            ret1.PointName = this.PointName;
            ret1.Xyh = this.Xyh;
            ret1.TrueType = this.TrueType;
            ret1.Blh = this.Blh;
            return ret1;
        }

        public override string ToString()
        {
            string ret;
            // Fields are joined with double commas, and B and L are written in the colon layout
            // with N/S and E/W letters, such as "37:26:31.259N".
            ret = this.PointName + ",," + this.Xyh.x.ToString("0.0000") + ",,"
                + this.Xyh.y.ToString("0.0000") + ",," + this.Xyh.h.ToString("0.0000") +
                ",," + this.TrueType + ",," +
                Dms.ToString(this.Blh.B, Dms.StringType.DD_MM_SS, true, true) +
                ",," + Dms.ToString(this.Blh.L, Dms.StringType.DD_MM_SS, true, false) +
                ",," + this.Blh.H.ToString("0.0000");
            return ret;
        }

        public string ToCsvString()
        {
            string ret;
            // Single commas in the order TryParse version 1 reads: name, x, y, h, type, B, L, H.
            // Plane x and y get seven decimals; heights get four.
            ret = this.PointName + "," + this.Xyh.x.ToString("0.0000000") + ","
                + this.Xyh.y.ToString("0.0000000") + "," + this.Xyh.h.ToString("0.0000") +
                "," + this.TrueType + "," +
                Dms.ToString(this.Blh.B, Dms.StringType.DD_MM_SS, true, true) +
                "," + Dms.ToString(this.Blh.L, Dms.StringType.DD_MM_SS, true, false) +
                "," + this.Blh.H.ToString("0.0000");
            return ret;
        }

        /// <summary>
        /// Only version 1 is understood; any other version returns false. A missing column, a bad
        /// number or a B or L that FromString cannot read also returns false.
        /// </summary>
        public static bool TryParse(int  version,string line, out ControlPoint newHDPoint)
        {
            newHDPoint = new ControlPoint();
            // Splitting happens before the try, and any missing column then throws inside it and
            // returns false. newHDPoint is always assigned and may be partly filled when the
            // result is false.
            string[] items = line.Split(',');
            try
            {
                switch (version)
                {
                    case 1:
                        newHDPoint.PointName = items[0];
                        newHDPoint.Xyh.x = double.Parse(items[1]);
                        newHDPoint.Xyh.y = double.Parse(items[2]);
                        newHDPoint.Xyh.h = double.Parse(items[3]);
                        newHDPoint.TrueType = int.Parse(items[4]);
                        // B and L go through the DD_MM_SS parser, which strips a trailing
                        // hemisphere letter and negates for S or W, so "37:26:31.259N" from
                        // ToCsvString reads back as a positive angle.
                        if (!Dms.FromString(items[5], Dms.StringType.DD_MM_SS, true, out newHDPoint.Blh.B)) return false;
                        if (!Dms.FromString(items[6], Dms.StringType.DD_MM_SS, false, out newHDPoint.Blh.L)) return false;
                        newHDPoint.Blh.H = double.Parse(items[7]);                        
                        return true;
                    default:
                        return false;
                }
            }
            catch
            {
                return false;
            }
        }

        public override List<string> StringList
        {
            get
            {
                List<string> outstring = new List<string>();
                // Isxyh is static on HDPoint and chooses whether the plane columns are labelled
                // X/Y or E/N. Initial looks up the same labels and fills Xyh.x and Xyh.y either
                // way. The list has two "H" entries, the plane height and then the ellipsoidal
                // height.
                if (HDPoint.Isxyh)
                {
                    outstring.AddRange(
                             new string[] {"图根点名称",
                                                        "X",
                                                        "Y",
                                                        "H",
                                                        "点类型",
                                                        "B", 
                                                        "L", 
                                                        "H",
                                                        "Color"});
                }
                else
                {
                    outstring.AddRange(
                               new string[] {"图根点名称",
                                                        "E",
                                                        "N",
                                                        "H",
                                                        "点类型",
                                                        "B", 
                                                        "L", 
                                                        "H",
                                                        "Color"});
                }
                return outstring;
            }
        }

        public override string TagString
        {
            // Fixed tag text for this point kind.
            get { return "图根点"; }
        }


        /// <summary>
        /// Fills this point from items, using each field's header position in OutPutList. A header
        /// that is absent leaves that field unchanged. B and L are parsed in the agType layout by
        /// Dms.TryParse. The first parse error returns false, and fields set before that error keep
        /// their new values.
        /// </summary>
        public override bool Initial(string[] items, List<string> OutPutList, AngleType agType)
        {
            try
            {
                // The column position comes from the header list, so items must be in the same
                // order as OutPutList.
                int index = OutPutList.IndexOf("图根点名称");
                if (index > -1)
                {
                    PointName = items[index];
                }
                if (HDPoint.Isxyh)
                {
                    index = OutPutList.IndexOf("X");
                    if (index > -1)
                        Xyh.x = double.Parse(items[index]);
                    index = OutPutList.IndexOf("Y");
                    if (index > -1)
                        Xyh.y = double.Parse(items[index]);
                }
                else
                {
                    index = OutPutList.IndexOf("E");
                    if (index > -1)
                        Xyh.x = double.Parse(items[index]);
                    index = OutPutList.IndexOf("N");
                    if (index > -1)
                        Xyh.y = double.Parse(items[index]);
                }
                // IndexOf finds the first "H", the plane height; the Blh.H lookup below takes the
                // last "H", the ellipsoidal height. With one "H" column both read it.
                index = OutPutList.IndexOf("H");
                if (index > -1)
                    Xyh.h = double.Parse(items[index]);

                // Dms.TryParse writes straight into Blh.B and Blh.L by reference. A layout it does
                // not handle leaves them as they were.
                index = OutPutList.IndexOf("B");
                if (index > -1)
                    Dms.TryParse(items[index], agType, ref this.Blh.B);
                index = OutPutList.IndexOf("L");
                if (index > -1)
                    Dms.TryParse(items[index], agType, ref this.Blh.L);
                index = OutPutList.LastIndexOf("H");
                if (index > -1)
                    this.Blh.H = double.Parse(items[index]);

                // The "Color" column is read as an integer into TrueType.
                index = OutPutList.IndexOf("Color");
                if (index > -1)
                    this.TrueType = int.Parse(items[index]);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// A static list, so every ControlPoint shares one import list.
        /// </summary>
        public static List<int> ControlImportList = new List<int>();

        public override List<int> ImportList
        {
            get
            {
                return ControlImportList;
            }
            set
            {
                // Assigning through any instance replaces the list for all ControlPoint instances.
                ControlImportList=value;
            }
        }
    }
}
