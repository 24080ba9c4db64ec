/*
 * Turns a GNSS receiver's serial output into position, time, DOP, satellite and RMS values, and
 * sends the receiver text configuration commands, on top of the base ProtocolGps handler.
 * SearchOne lets the base class scan the receive buffer first, then cuts one sentence that starts
 * with a fixed five-byte header and ends in CR LF into PCsiInfo. Analyze then consumes whichever
 * raw sentence buffers are pending (GGA, GSA, GSV, ZDA, GST and that one), writes parsed values
 * into Msg with their GetNew flags, and nulls each buffer so it is parsed only once. PCSI results
 * go to GetPCSIInfo subscribers instead of Msg. The other methods write command strings through
 * WriteLine or SendCommand; several block on Thread.Sleep, and SetBase also blocks on modal
 * message boxes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO.Ports;
using System.Threading;
using QUADATIA.Data;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// Shares the inherited sentence buffers and Msg with ProtocolGps: the base side fills nmeaGGA,
    /// nmeaGSA, nmeaGSV list, nmeaZDA and nmeaGST, and Analyze here reads and clears them, so
    /// Analyze must run after SearchOne for new data to appear in Msg.
    /// </summary>
    public class ProtocolCSI : ProtocolGps
    {
        #region "变量"
        /// <summary>
        /// 获取PCSIINFO协议数据
        /// </summary>
        public event GetPCSIInfoHandler GetPCSIInfo;

        /// <summary>
        /// Public and true by default; every constructor clears it when the platform is not Windows
        /// CE, and Initialize sends nothing while it is false. Callers may set it again after
        /// construction.
        /// </summary>
        public bool NeedInitializeGps = true;

        /// <summary>
        /// Receives one newly built PCSIData for each PCSI sentence that Analyze parses completely.
        /// </summary>
        public delegate void GetPCSIInfoHandler(PCSIData pcsidata);

        /// <summary>
        /// 查询到的PCSIINFO数据
        /// </summary>
        protected byte[] PCsiInfo = null;

        #endregion
        #region "构造函数"
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="comm">串口</param>
        public ProtocolCSI(ICommunication comm)
            : base(new GpsData(), comm)
        {
            // All four constructors end with NGPRS, so NeedInitializeGps matches the platform once
            // construction finishes, whichever overload is used.
            this.NGPRS();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="comm">串口</param>
        public ProtocolCSI(SerialPort comm)
            : base(new GpsData(), comm)
        {
            this.NGPRS();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="msg">数据集合</param>
        /// <param name="comm">串口</param>
        public ProtocolCSI(GpsData msg, ICommunication comm)
            : base(msg, comm)
        {
            this.NGPRS();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="msg">数据集合</param>
        /// <param name="comm">串口</param>
        public ProtocolCSI(GpsData msg, SerialPort comm)
            : base(msg, comm)
        {
            this.NGPRS();
        }

		/// <summary>
		/// Only ever clears the flag; on Windows CE it leaves the default true in place and never
		/// sets it back.
		/// </summary>
		private void NGPRS()
		{
			if (Environment.OSVersion.Platform != PlatformID.WinCE)
			{
				this.NeedInitializeGps = false;
			}
		}
		#endregion
		#region "重载函数"
		/// <summary>
		/// 解析协议数据包
		/// </summary>
		/// <param name="buf">数据包</param>
		public override void SearchOne(List<byte> buf)
        {
            // The base scan runs first, so the search below works on buf as the base method leaves
            // it.
            base.SearchOne(buf);

            // datalength is the look-ahead margin kept free past i: 10 while looking for the
            // header so buf[i + 4] is in range, then 1 while looking for the terminator so buf[i +
            // 1] is in range. With buf.Count 20 the header search stops after i = 9, the
            // terminator search after i = 18.
            int i = 0;
            int datalength = 10;

            // status 0 means searching for the header, 1 means searching for CR LF; startIndex
            // keeps where the header began.
            byte status = 0;
            int startIndex = -1;

            while (i + datalength < buf.Count)
            {
                if (status == 0)
                {
                    // Matches five fixed byte values at i through i + 4 as the sentence header.
                    if (buf[i] == 36 && buf[i + 1] == 80 && buf[i + 2] == 67 && buf[i + 3] == 83 && buf[i + 4] == 73)
                    {
                        status = 1;
                        startIndex = i;

                        datalength = 1;
                        // Skips i++ so the terminator search starts at the header's first byte
                        // with the smaller margin already in effect.
                        continue;
                    }
                }
                else if (status == 1)
                {
                    if (buf[i] == CommLibGlobal.CR && buf[i + 1] == CommLibGlobal.LF)
                    {
                        // Length covers header through LF inclusive. Example: header at 3, CR at
                        // 20, LF at 21 gives 20 + 1 - 3 + 1 = 19 bytes, positions 3 to 21.
                        PCsiInfo = new byte[i + 1 - startIndex + 1];
                        buf.CopyTo(startIndex, PCsiInfo, 0, PCsiInfo.Length);
                        // Removing the copied bytes keeps the next call from finding the same
                        // sentence; bytes before startIndex stay in buf.
                        buf.RemoveRange(startIndex, PCsiInfo.Length);
                        // At most one sentence is taken per call, and a later one overwrites
                        // PCsiInfo if Analyze has not consumed it yet. If no CR LF follows the
                        // header, the loop ends and the partial sentence stays in buf for a later
                        // call.
                        return;
                    }
                }

                // Advances one byte per pass in both states.
                i++;
            }
        }

        /// <summary>
        /// 处理数据
        /// </summary>
        public override void Analyze()
        {
            //解析NMEA-GGA协议
            if (nmeaGGA != null)
            {
                // Splitting on CR, LF, comma and asterisk gives index n the n-th comma field,
                // turns the checksum after '*' into its own element, and adds empty elements for
                // any trailing CR LF.
                string str = System.Text.Encoding.ASCII.GetString(nmeaGGA, 0, nmeaGGA.Length);
                string[] strs = str.Split("\r\n,*".ToCharArray());

                //解析时间
                //GGA中的日期，需要GSA或ZDA中日期补充
                if (strs[1] != string.Empty)
                {
                    // GGA holds only the time of day, so the date parts are taken from the current
                    // Msg.Time.Data; the 1981-01-01 starting values are overwritten just below.
                    int tmp_year = 1981;
                    int tmp_month = 1;
                    int tmp_day = 1;
                    int tmp_hour = int.Parse(strs[1].Substring(0, 2));
                    int tmp_minute = int.Parse(strs[1].Substring(2, 2));
                    // Seconds are rounded half up: a time field of 123559.6 gives hour 12, minute
                    // 35, second 60 before the carry below.
                    int tmp_second = (int)(MyParse(strs[1].Substring(4)) + 0.5);

                    tmp_year = this.Msg.Time.Data.Year;
                    tmp_month = this.Msg.Time.Data.Month;
                    tmp_day = this.Msg.Time.Data.Day;

                    // Any clamp below still writes a time but leaves Msg.Time.GetNew unset, so
                    // consumers see the value without being told it is new.
                    bool bSetNew = true;
                    if (tmp_year < 1981)
                    {
                        tmp_year = 1981;
                        bSetNew = false;
                    }
                    if (tmp_year > 2100)
                    {
                        tmp_year = 2100;
                        bSetNew = false;
                    }
                    if (tmp_month < 1)
                    {
                        tmp_month = 1;
                        bSetNew = false;
                    }
                    if (tmp_month > 12)
                    {
                        tmp_month = 12;
                        bSetNew = false;
                    }
                    if (tmp_day < 1)
                    {
                        tmp_day = 1;
                        bSetNew = false;
                    }
                    // An over-range day, hour, minute or second is replaced with 20, not with its
                    // upper limit. An hour of exactly 24 and a minute or second of exactly 60 pass
                    // these checks and are handled by the carry below.
                    if (tmp_day > 31)
                    {
                        tmp_day = 20;
                        bSetNew = false;
                    }
                    if (tmp_hour < 0)
                    {
                        tmp_hour = 0;
                        bSetNew = false;
                    }
                    if (tmp_hour > 24)
                    {
                        tmp_hour = 20;
                        bSetNew = false;
                    }
                    if (tmp_minute < 0)
                    {
                        tmp_minute = 0;
                        bSetNew = false;
                    }
                    if (tmp_minute > 60)
                    {
                        tmp_minute = 20;
                        bSetNew = false;
                    }
                    if (tmp_second < 0)
                    {
                        tmp_second = 0;
                        bSetNew = false;
                    }
                    if (tmp_second > 60)
                    {
                        tmp_second = 20;
                        bSetNew = false;
                    }

                    // Carry step: second 60 becomes 0 with minute + 1, minute 60 becomes 0 with
                    // hour + 1, and hour 24 becomes 0 with one day added after construction.
                    // Example: 23:59:59.7 rounds to second 60 and ends as 00:00:00 of the next
                    // day.
                    bool addday = false;
                    if (tmp_second >= 60)
                    {
                        tmp_second = 0;
                        tmp_minute++;
                    }
                    if (tmp_minute >= 60)
                    {
                        tmp_minute = 0;
                        tmp_hour++;
                    }
                    if (tmp_hour == 24)
                    {
                        tmp_hour = 0;
                        addday = true;
                    }

                    // DateTime throws for a day past the month's end, such as 31 with month 4;
                    // this GGA block has no try, so such an exception leaves Analyze with nmeaGGA
                    // still set.
                    this.Msg.Time.Data = new DateTime(tmp_year, tmp_month, tmp_day, tmp_hour, tmp_minute, tmp_second);
                    if (addday)
                        this.Msg.Time.Data = this.Msg.Time.Data.AddDays(1.0);

                    if (bSetNew)
                        this.Msg.Time.GetNew = true;
                }

                //解析纬度
                if (strs[2] == string.Empty)
                    this.Msg.Position.Data.Blh84.B = 0;
                else
                {
                    // Dms.FromString writes the latitude straight into Blh84.B through its out
                    // parameter; hemisphere field 3 equal to S or s negates it. An empty field 2
                    // gives 0.
                    Dms.FromString(strs[2], Dms.StringType.NMEAStringWithB, true, out this.Msg.Position.Data.Blh84.B);
                    if (strs[3] == "S" || strs[3] == "s")
                        this.Msg.Position.Data.Blh84.B *= -1;
                }

                //解析经度              

                if (strs[4] == string.Empty)
                    this.Msg.Position.Data.Blh84.L = 0;
                else
                {
                    // Longitude works the same way from field 4, with field 5 equal to W or w
                    // making it negative.
                    Dms.FromString(strs[4], Dms.StringType.NMEAStringWithB, false, out this.Msg.Position.Data.Blh84.L);
                    if (strs[5] == "W" || strs[5] == "w")
                        this.Msg.Position.Data.Blh84.L *= -1;
                }
				

                // Field 9 is stored first and becomes the final height only after the undulation
                // is added further down.
                this.Msg.Position.Data.Blh84.H = (strs[9] == string.Empty ? 0.0 : MyParse(strs[9]));


                // Maps the fix quality code in field 6: 0, 1 and 7 to Single, 2 and 6 to Float, 3
                // to DGPS, 4, 5 and 8 to Fixed, 9 to SBAS; an empty field or any other text gives
                // Invalid.
                switch (strs[6])
                {
                    case "0":
                    case "1":
                    case "7":
                        this.Msg.Position.Data.PositionType = GpsPositionType.Single;
                        break;
                    case "2":
                    case "6":
                        this.Msg.Position.Data.PositionType = GpsPositionType.Float;
                        break;
                    case "3":
                        this.Msg.Position.Data.PositionType = GpsPositionType.DGPS;
                        break;
                    case "4":
                        this.Msg.Position.Data.PositionType = GpsPositionType.Fixed;
                        break;
                    case "5":
                        this.Msg.Position.Data.PositionType = GpsPositionType.Fixed;
                        break;
                    case "8":
                        this.Msg.Position.Data.PositionType = GpsPositionType.Fixed;
                        break;
                    case "9":
                        this.Msg.Position.Data.PositionType = GpsPositionType.SBAS;
                        break;
                    default:
                        this.Msg.Position.Data.PositionType = GpsPositionType.Invalid;
                        break;
                }
				

                // Field 7 goes to TrackNum[0], field 8 to XRms, field 11 to undulation and field
                // 13 to log; SharedNum is reset to 0 on every GGA.
                this.Msg.Position.Data.TrackNum[0] = (int)MyParse(strs[7]);
                this.Msg.Position.Data.SharedNum = 0;
                this.Msg.Position.Data.XRms = MyParse(strs[8]);
                this.Msg.Position.Data.undulation = MyParse(strs[11]);
                this.Msg.Position.Data.log = MyParse(strs[13]);

				//HRMS在GST中赋值，但后来发现无法更改的BUG
				//YRms暂时赋值为0               
				this.Msg.Position.Data.YRms = 0;
				// YRms and HRms are zeroed on every GGA; the GST block writes its RMS values into
				// Msg.Rms instead.
				this.Msg.Position.Data.HRms = 0;

                // Final height is field 9 plus field 11, so this line must stay after the
                // undulation assignment. Example: 45.2 and 12.3 give 57.5.
                this.Msg.Position.Data.Blh84.H = this.Msg.Position.Data.Blh84.H + this.Msg.Position.Data.undulation;
                this.Msg.Position.Data.ReferenceStationID = strs[14];
                // A reference station ID listed in strSBASPrns overrides the fix quality mapping
                // with SBAS, because it runs after the switch.
                if (((System.Collections.IList)ProtocolGps.strSBASPrns).Contains(strs[14]))
                    this.Msg.Position.Data.PositionType = GpsPositionType.SBAS;

                // Position is flagged new even when fields were empty, and the buffer is cleared
                // so the same GGA is not parsed again.
                this.Msg.Position.GetNew = true;
                nmeaGGA = null;
            }

            if (nmeaGSA != null)
            {
                string str = Encoding.ASCII.GetString(nmeaGSA, 0, nmeaGSA.Length);
                string[] strs = str.Split("\r\n,*".ToCharArray());

                //解析PDOP
                try
                {
                    // Indexes from the end of the split. If the stored bytes end
                    // '...,1.8,1.0,1.5*3A' with nothing after, the last elements are 1.8, 1.0, 1.5
                    // and 3A, so Length-4, -3 and -2 pick PDOP 1.8, HDOP 1.0 and VDOP 1.5; any
                    // extra trailing elements shift these picks.
                    this.Msg.Pdop.Data = MyParse(strs[strs.Length - 4]);

                   
                    this.Msg.DOP.Data.PDop = (MyParse(strs[strs.Length - 4]));
                    this.Msg.DOP.Data.HDop = (MyParse(strs[strs.Length - 3]));
                    this.Msg.DOP.Data.VDop = (MyParse(strs[strs.Length - 2]));
                }
                catch (Exception exc)
                {
                    // A parse error is appended to exp.txt under CurrentPath with a numbered tag,
                    // and processing goes on.
                    QUADATIA.WinceCommon.WinceMethod.AppendStringToFile(QUADATIA.WinceCommon.WinceMethod.CurrentPath + @"\exp.txt", "ProtocolCSI1：" + exc.Message + "\r\n" + exc.StackTrace + "\r\n", false);
                }
                // Both flags are set and the buffer cleared even when the try block failed, so
                // values from the previous GSA may be reported as new.
                this.Msg.Pdop.GetNew = true;
                this.Msg.DOP.GetNew = true;
                nmeaGSA = null;
            }

            // Runs only once the GSV group is marked complete; the flag is cleared at once, so an
            // incomplete group waits for the flag to be set again.
            if (nmeaGsvList.Count > 0 && IsNmeaGsvComplete)
            {
                IsNmeaGsvComplete = false;

                // Reads the sentence-count character at byte offset 7 of the first stored sentence
                // as one digit: in the standard form "$GPGSV,3,..." this gives 3.
                int GsvCount = nmeaGsvList[0][7] - '0';
                int GsvID = nmeaGsvList[0][9];

                string[] mesGsvList = null;
                // With fewer stored sentences than the count, mesGsvList stays null, nothing is
                // parsed and the list is kept for a later pass.
                if (nmeaGsvList.Count >= GsvCount)
                {
                    mesGsvList = new string[nmeaGsvList.Count];
                    for (int i = 0; i < nmeaGsvList.Count; i++)
                    {
                        mesGsvList[i] = Encoding.ASCII.GetString(nmeaGsvList[i], 0, nmeaGsvList[i].Length);
                    }
                    nmeaGsvList.Clear();
                }

                if (mesGsvList != null)
                {
                    List<int> gpsSvs = new List<int>();
                    List<int> sbasSvs = new List<int>();
                    List<int> gloSvs = new List<int>();

                    for (int i = 0; i < mesGsvList.Length; i++)
                    {
                        string[] strs = mesGsvList[i].Split("\r\n,*".ToCharArray());
                        // Each satellite takes four fields after the four header elements. A
                        // sentence with four satellites splits into 21 elements, or 23 with
                        // trailing CR LF, and (21 - 5) / 4 and (23 - 5) / 4 both give 4.
                        int tmpi = (strs.Length - 5) / 4;
                        for (int j = 0; j < tmpi; j++)
                        {
                            satellite _sv = new satellite();
                            // An empty PRN slot is skipped, so a short last sentence adds no blank
                            // satellites.
                            if (strs[4 * j + 4] == string.Empty)
                                continue;
                            else
                            {
                                _sv.Prn = (int)MyParse(strs[4 * j + 4]);
                                _sv.Elevation = (int)MyParse(strs[4 * j + 5]);
                                _sv.Azimuth = (int)MyParse(strs[4 * j + 6]);
                                _sv.SignalToNoiseL1 = (int)MyParse(strs[4 * j + 7]);
                                // GetPrnType sorts the PRN into GPS, SBAS or GLONASS; other types
                                // are still stored but are not collected for the pruning step.
                                ProtocolCSI.GGA_Prn_Type prnType = ProtocolGps.GetPrnType(_sv.Prn);
                                switch (prnType)
                                {
                                    case GGA_Prn_Type.GPS:
                                        gpsSvs.Add(_sv.Prn);
                                        break;
                                    case GGA_Prn_Type.SBAS:
                                        sbasSvs.Add(_sv.Prn);
                                        break;
                                    case GGA_Prn_Type.GLONASS:
                                        gloSvs.Add(_sv.Prn);
                                        break;
                                    default:
                                        break;
                                }
                                // A known PRN is updated in place, which keeps any other fields it
                                // already had, such as SignalToNoiseL2; a new PRN is added as
                                // parsed.
                                if (Msg.Ephemeris.Data.ContainsKey(_sv.Prn))
                                {
                                    Msg.Ephemeris.Data[_sv.Prn].Elevation = _sv.Elevation;
                                    Msg.Ephemeris.Data[_sv.Prn].Azimuth = _sv.Azimuth;
                                    Msg.Ephemeris.Data[_sv.Prn].SignalToNoiseL1 = _sv.SignalToNoiseL1;
                                }
                                else
                                {
                                    this.Msg.Ephemeris.Data.Add(_sv.Prn, _sv);
                                }
                            }
                        }
                    }
                    //清除内容中信噪比为0的
                    Dictionary<int, satellite>.Enumerator tmpEnum = this.Msg.Ephemeris.Data.GetEnumerator();
                    // Keys are collected first and removed after enumeration, since removing from
                    // a Dictionary while its enumerator is in use makes MoveNext throw.
                    List<int> removeIds = new List<int>();

                    while (tmpEnum.MoveNext())
                    {
                        // A satellite with both SNR values at 0 is dropped whatever its system.
                        if (tmpEnum.Current.Value.SignalToNoiseL1 == 0 && tmpEnum.Current.Value.SignalToNoiseL2 == 0)
                        {
                            removeIds.Add(tmpEnum.Current.Key);
                            continue;
                        }
                        ProtocolCSI.GGA_Prn_Type prnType = GetPrnType(tmpEnum.Current.Key);
                        switch (prnType)
                        {
                            // Pruning is per system and only for systems that appear in this
                            // group: if the group holds GPS PRNs only, stored GLONASS and SBAS
                            // entries stay untouched.
                            case GGA_Prn_Type.GPS:
                                if (gpsSvs.Count > 0)
                                {
                                    if (!gpsSvs.Contains(tmpEnum.Current.Key))
                                        removeIds.Add(tmpEnum.Current.Key);
                                }
                                break;
                            case GGA_Prn_Type.SBAS:
                                if (sbasSvs.Count > 0)
                                {
                                    if (!sbasSvs.Contains(tmpEnum.Current.Key))
                                        removeIds.Add(tmpEnum.Current.Key);
                                }
                                break;
                            case GGA_Prn_Type.GLONASS:
                                if (gloSvs.Count > 0)
                                {
                                    if (!gloSvs.Contains(tmpEnum.Current.Key))
                                        removeIds.Add(tmpEnum.Current.Key);
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    foreach (int prn in removeIds)
                    {
                        this.Msg.Ephemeris.Data.Remove(prn);
                    }

                    // Set only when a complete group was parsed.
                    this.Msg.Ephemeris.GetNew = true;
                }
            }

            if (nmeaZDA != null)
            {
                string str = Encoding.ASCII.GetString(nmeaZDA, 0, nmeaZDA.Length);
                string[] strs = str.Split("\r\n,*".ToCharArray());

                //解析时间
                if (strs[1] != string.Empty)
                {
                    // The time field is cut into hour, minute and remaining seconds: 123519.6
                    // gives 12, 35 and 19.6, which rounds to second 20.
                    string[] strs1 = new string[3];

                    strs1[0] = strs[1].Substring(0, 2);
                    strs1[1] = strs[1].Substring(2, 2);
                    strs1[2] = strs[1].Substring(4);

                    // ZDA carries its own date: field 2 is day, 3 is month and 4 is year, so here
                    // the date is not taken from Msg.Time.
                    int tmp_year = (int)MyParse(strs[4]);
                    int tmp_month = (int)MyParse(strs[3]);
                    int tmp_day = (int)MyParse(strs[2]);
                    int tmp_hour = (int)MyParse(strs1[0]);
                    int tmp_minute = (int)MyParse(strs1[1]);
                    int tmp_second = (int)(MyParse(strs1[2]) + 0.5);

                    // Same clamp, carry and GetNew rule as the GGA block; there is no try here, so
                    // a parse failure leaves nmeaZDA set.
                    bool bSetNew = true;
                    if (tmp_year < 1981)
                    {
                        tmp_year = 1981;
                        bSetNew = false;
                    }
                    if (tmp_year > 2100)
                    {
                        tmp_year = 2100;
                        bSetNew = false;
                    }
                    if (tmp_month < 1)
                    {
                        tmp_month = 1;
                        bSetNew = false;
                    }
                    if (tmp_month > 12)
                    {
                        tmp_month = 12;
                        bSetNew = false;
                    }
                    if (tmp_day < 1)
                    {
                        tmp_day = 1;
                        bSetNew = false;
                    }
                    if (tmp_day > 31)
                    {
                        tmp_day = 20;
                        bSetNew = false;
                    }
                    if (tmp_hour < 0)
                    {
                        tmp_hour = 0;
                        bSetNew = false;
                    }
                    if (tmp_hour > 24)
                    {
                        tmp_hour = 20;
                        bSetNew = false;
                    }
                    if (tmp_minute < 0)
                    {
                        tmp_minute = 0;
                        bSetNew = false;
                    }
                    if (tmp_minute > 60)
                    {
                        tmp_minute = 20;
                        bSetNew = false;
                    }
                    if (tmp_second < 0)
                    {
                        tmp_second = 0;
                        bSetNew = false;
                    }
                    if (tmp_second > 60)
                    {
                        tmp_second = 20;
                        bSetNew = false;
                    }

                    bool addday = false;
                    if (tmp_second >= 60)
                    {
                        tmp_second = 0;
                        tmp_minute++;
                    }
                    if (tmp_minute >= 60)
                    {
                        tmp_minute = 0;
                        tmp_hour++;
                    }
                    if (tmp_hour == 24)
                    {
                        tmp_hour = 0;
                        addday = true;
                    }

                    this.Msg.Time.Data = new DateTime(tmp_year, tmp_month, tmp_day, tmp_hour, tmp_minute, tmp_second);
                    if (addday)
                        this.Msg.Time.Data = this.Msg.Time.Data.AddDays(1.0);

                    if (bSetNew)
                        this.Msg.Time.GetNew = true;
                }

                // Cleared only after a non-failing parse, or at once when the time field is empty.
                nmeaZDA = null;
            }

            if (nmeaGST != null)
            {
                string str = Encoding.ASCII.GetString(nmeaGST, 0, nmeaGST.Length);
                string[] strs = str.Split("\r\n,*".ToCharArray());

                //解析时间               
                try
                {
                    // Field 1 is stored raw as Msg.Rms.Data.utc and then applied to Msg.Time the
                    // same way as GGA, with the date taken from Msg.Time.
                    if (strs[1] != string.Empty)
                    {
                        Msg.Rms.Data.utc = MyParse(strs[1]);
                        //GGA中的日期，需要GSA或ZDA中日期补充
                        int tmp_year = 1981;
                        int tmp_month = 1;
                        int tmp_day = 1;
                        int tmp_hour = int.Parse(strs[1].Substring(0, 2));
                        int tmp_minute = int.Parse(strs[1].Substring(2, 2));
                        int tmp_second = (int)(MyParse(strs[1].Substring(4)) + 0.5);

                        tmp_year = this.Msg.Time.Data.Year;
                        tmp_month = this.Msg.Time.Data.Month;
                        tmp_day = this.Msg.Time.Data.Day;

                        bool bSetNew = true;
                        if (tmp_year < 1981)
                        {
                            tmp_year = 1981;
                            bSetNew = false;
                        }
                        if (tmp_year > 2100)
                        {
                            tmp_year = 2100;
                            bSetNew = false;
                        }
                        if (tmp_month < 1)
                        {
                            tmp_month = 1;
                            bSetNew = false;
                        }
                        if (tmp_month > 12)
                        {
                            tmp_month = 12;
                            bSetNew = false;
                        }
                        if (tmp_day < 1)
                        {
                            tmp_day = 1;
                            bSetNew = false;
                        }
                        if (tmp_day > 31)
                        {
                            tmp_day = 20;
                            bSetNew = false;
                        }
                        if (tmp_hour < 0)
                        {
                            tmp_hour = 0;
                            bSetNew = false;
                        }
                        if (tmp_hour > 24)
                        {
                            tmp_hour = 20;
                            bSetNew = false;
                        }
                        if (tmp_minute < 0)
                        {
                            tmp_minute = 0;
                            bSetNew = false;
                        }
                        if (tmp_minute > 60)
                        {
                            tmp_minute = 20;
                            bSetNew = false;
                        }
                        if (tmp_second < 0)
                        {
                            tmp_second = 0;
                            bSetNew = false;
                        }
                        if (tmp_second > 60)
                        {
                            tmp_second = 20;
                            bSetNew = false;
                        }

                        bool addday = false;
                        if (tmp_second >= 60)
                        {
                            tmp_second = 0;
                            tmp_minute++;
                        }
                        if (tmp_minute >= 60)
                        {
                            tmp_minute = 0;
                            tmp_hour++;
                        }
                        if (tmp_hour == 24)
                        {
                            tmp_hour = 0;
                            addday = true;
                        }

                        this.Msg.Time.Data = new DateTime(tmp_year, tmp_month, tmp_day, tmp_hour, tmp_minute, tmp_second);
                        if (addday)
                            this.Msg.Time.Data = this.Msg.Time.Data.AddDays(1.0);

                        if (bSetNew)
                            this.Msg.Time.GetNew = true;
                    }
                    // Fields 6, 7 and 8 become xrms, yrms and hrms; if the time parse above
                    // throws, these and Rms.GetNew are skipped, and the error is logged.
                    Msg.Rms.Data.xrms = MyParse(strs[6]);
                    Msg.Rms.Data.yrms = MyParse(strs[7]);
                    Msg.Rms.Data.hrms = MyParse(strs[8]);
                    Msg.Rms.GetNew = true;
                }
                catch (Exception exc)
                {
                    QUADATIA.WinceCommon.WinceMethod.AppendStringToFile(QUADATIA.WinceCommon.WinceMethod.CurrentPath + @"\exp.txt", "ProtocolCSI2：" + exc.Message + "\r\n" + exc.StackTrace + "\r\n", false);
                }
                finally
                {
                    // Runs on success and on failure, so a GST sentence is parsed at most once.
                    nmeaGST = null;
                }

            }

            #region "PCSI"
            if (PCsiInfo != null)
            {
                try
                {
                    string str = Encoding.ASCII.GetString(PCsiInfo, 0, PCsiInfo.Length);
                    // Splits on commas only, so the checksum and any CR LF stay attached to the
                    // last field.
                    string[] CSIStrs = str.Split(new char[] { ',' });
                    // Returning inside try still runs finally, so PCsiInfo is cleared and the
                    // short sentence is dropped without raising the event.
                    if (CSIStrs.Length < 12)
                        return;

                    PCSIData pcsidata = new PCSIData();
                    //解析频道
                    if (string.Compare("L2", CSIStrs[1], true) == 0)
                    {
                        // Case-insensitive: L2 gives channel 0 and L1 gives 1; any other value
                        // returns without raising the event, and PCsiInfo is still cleared.
                        pcsidata.Channel = (int)0;
                    }
                    else if (string.Compare("L1", CSIStrs[1], true) == 0)
                    {
                        pcsidata.Channel = (int)1;
                    }
                    else
                    {
                        return;
                    }

                    //解析频率
                    pcsidata.Frequency = (float)MyParse(CSIStrs[4]);

                    //解析跟踪模型
                    if (string.Compare("AUTO", CSIStrs[5], true) == 0)
                    {
                        // AUTO gives 0, FIX gives 1, and any other text gives 255.
                        pcsidata.TrackMode = 0;
                    }
                    else if (string.Compare("FIX", CSIStrs[5], true) == 0)
                    {
                        pcsidata.TrackMode = 1;
                    }
                    else
                        pcsidata.TrackMode = 255;
                    //解析MSK速率
                    pcsidata.MSKRate = (int)MyParse(CSIStrs[6]);

                    //解析RTCM速率
                    if (string.IsNullOrEmpty(CSIStrs[7]))
                        pcsidata.RTCMRate = "*";
                    else
                        pcsidata.RTCMRate = CSIStrs[7];

                    //解析信号强度
                    pcsidata.SignalStrength = (float)MyParse(CSIStrs[8]);
                    //解析信噪比
                    pcsidata.SignalNoiseRatio = (float)MyParse(CSIStrs[9]);
                    //解析信息传输量
                    pcsidata.MessageThroughput = (float)MyParse(CSIStrs[10]);
                    //解析信号质量
                    pcsidata.Quality = (float)MyParse(CSIStrs[11]);
                    //解析基准站ID
                    if (string.IsNullOrEmpty(CSIStrs[12]))
                        pcsidata.StationID = "*";
                    else
                        pcsidata.StationID = CSIStrs[12];

                    // The event is checked again before each handler, so if the subscriber list
                    // becomes empty during the loop the remaining calls are skipped. An exception
                    // from a handler is caught below and ends the loop.
                    if (GetPCSIInfo != null)
                    {
                        foreach (GetPCSIInfoHandler hand in GetPCSIInfo.GetInvocationList())
                        {
                            if (GetPCSIInfo == null)
                                break;
                            hand(pcsidata);
                        }
                    }
                }
                catch (Exception exc)
                {
                    QUADATIA.WinceCommon.WinceMethod.AppendStringToFile(QUADATIA.WinceCommon.WinceMethod.CurrentPath + @"\exp.txt", "ProtocolCSI3：" + exc.Message + "\r\n" + exc.StackTrace + "\r\n", false);
                }
                finally
                {
                    // Cleared in every case, so each PCSI sentence reaches Analyze only once.
                    PCsiInfo = null;
                }
            }
            #endregion
        }

        /// <summary>
        /// 设置主机类型
        /// </summary>
        /// <param name="newType">主机类型：Base主机，Rover流动站</param>
        public override void SetRefType(RefType newType)
        {
           
        }

        /// <summary>
        /// 设置差分信标和卫星信标的播发时间间隔
        /// </summary>
        /// <param name="interval">时间间隔，单位为秒</param>
        public virtual void SetBeaconInfo(int interval)
        {
            // A positive interval turns the output on with the interval as rtcmrate; 0 sends a
            // fixed off configuration with rate 1; a negative interval sends nothing.
            if (interval > 0)
            {
                WriteLine("beaconport modify new 0,1-255" + interval.ToString());
                WriteLine("beaconsca modify rtcmtype=1,rtcmlogi=0,rtcmmodu=1,rtcmterm=none,rtcmrate=" + interval);
            }
            else if (interval == 0)           
            {
                WriteLine("beaconport modify new 0,out");
                WriteLine("beaconsca modify rtcmtype=1,rtcmlogi=0,rtcmmodu=1,rtcmterm=0,rtcmrate=1");
            }
        }

        /// <summary>
        /// 修改差分延迟值
        /// </summary>
        /// <param name="ecutoff"></param>
        public override void SetEcutoff(int ecutoff)
        {
            // Sends the value as given with no range check.
            WriteLine("beaconcutoff delay=" + ecutoff.ToString());
           
        }

        /// <summary>
        /// 设置基准站
        /// </summary>
        /// <param name="baseProperty"></param>
        /// <returns></returns>
        public override bool SetBase(BaseProperty baseProperty,ref string LastErrorString)
        {
            // One wait counter is passed by ref to every SendCommand in this method.
            int iWaitTime = 0;

            // If this first command is not answered as expected, the method returns false with a
            // resource message before any base type branch runs.
            bool test=SendCommand("modescs", "GPS--Receiver-Set-Modes-> ", 2, 1000, ref iWaitTime);
            if (!test)
            {
                {
                    LastErrorString=Properties.Resources.settingdefalut;
                    return false;
                }

            }
           //RTD
            switch (baseProperty.BaseType)
            {
                // If the enable command is not acknowledged, the port baud command is sent, the
                // thread waits 2 s, and a second command is tried; on success a modal info box
                // blocks until dismissed.
                case BaseType.RTD:	//RTD基准站
                    //发送PCSINFO的数据的命令
                    if (!SendCommand("csiinfomea 1", "CSI Info Measure Messages Will Be Sent", 2, 1000, ref iWaitTime))
                    {
                        WriteLine("BAUD 115200");
                        System.Threading.Thread.Sleep(2000);
                        test = SendCommand("csiinfo", "ON-COM 2 Measured PCSINFO Interval:", 2, 1000, ref iWaitTime);
                        if (!test)
                        {
                            LastErrorString = Properties.Resources.commandcirror;
                            return false;
                        }
                        System.Windows.Forms.MessageBox.Show(Properties.Resources.hm, Properties.Resources.Info, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    }
                    //发送基准站参数
                    while (true)
                    {
                        // Coordinates are converted from radians to degrees before sending: B =
                        // 0.5236 rad gives about 30.0. Height goes unchanged. The loop repeats
                        // while the user answers Yes, and returns false on No.
                        test = this.SendCommand("logbase " + (baseProperty.BLH84.B * 180 / Math.PI).ToString() + "," + (baseProperty.BLH84.L * 180 / Math.PI).ToString() + "," + baseProperty.BLH84.H.ToString(), "cmd success", 3, 2000, ref iWaitTime);
                        if (!test)
                        {
                            System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show(Properties.Resources.A6QBNt, Properties.Resources.Info, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                            if (dr == System.Windows.Forms.DialogResult.No)
                                return false;
                        }
                        else
                            break;
                    }

                    while (true)
                    {
                        // Same retry rule: repeated until acknowledged or the user picks No.
                        test = this.SendCommand("baseinfo start", "cmd success", 3, 2000, ref iWaitTime);
                        if (!test)
                        {
                            System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show(Properties.Resources.he, Properties.Resources.Info, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                            if (dr == System.Windows.Forms.DialogResult.No)
                                return false;
                        }
                        else
                            break;
                    }
                    // After the base data is accepted, three closing commands are sent with 500 ms
                    // pauses between them; the last one turns the measurement output back off.
                    WriteLine("logout");
                    System.Threading.Thread.Sleep(500);
                    WriteLine("keylock app lock");
                    System.Threading.Thread.Sleep(500);
                    WriteLine("csiinfomea 0");
                    break;
                //RTK
                case BaseType.RTK:	//csi RTK
                    // Same fallback as the RTD branch: baud command, 2 s wait, second command,
                    // then a modal info box on success.
                    if (!SendCommand("rtclocal local1", "UPDATING ARRAY for LOCAL1", 2, 1000, ref iWaitTime))
                    {
                        WriteLine("BAUD 115200");
                        System.Threading.Thread.Sleep(2000);
                        test = SendCommand("rtclocal", "UPDATING ARRAY for LOCAL1", 2, 1000, ref iWaitTime);
                        if (!test)
                        {
                            // Unlike the other failure paths, this message is a fixed string, not
                            // a resource.
                            LastErrorString = @"使用命令行命令对主机设置失败。";
                            return false;
                        }
                        System.Windows.Forms.MessageBox.Show(Properties.Resources.pb, Properties.Resources.Info, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    }
                    //发送基准站参数
                    while (true)
                    {
                        // The coordinate string is prefixed with G and uses the same
                        // radian-to-degree conversion; success means the reply contains OK.
                        test = this.SendCommand("rtclocala local1 G" + (baseProperty.BLH84.B * 180 / Math.PI).ToString() + "," + (baseProperty.BLH84.L * 180 / Math.PI).ToString() + "," + baseProperty.BLH84.H.ToString(), "OK", 1, 1000, ref iWaitTime);
                        if (!test)
                        {
                            System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show(Properties.Resources.A6QBNt, Properties.Resources.Info, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                            if (dr == System.Windows.Forms.DialogResult.No)
                                return false;
                        }
                        else
                            break;
                    }
                    // Closing commands again with 500 ms pauses; the last one stops the RTCA
                    // output on com0.
                    WriteLine("logout");
                    System.Threading.Thread.Sleep(500);
                    WriteLine("keylock app lock");
                    System.Threading.Thread.Sleep(500);
                    WriteLine("iolog com0 RTCA OFF");
                    break;
                // Other base types skip all branch commands and still return true after the first
                // command.
                default:
                    break ;
            }

            
            
            
            // True after every completed branch, including the default one.
            return true;
        }

        /// <summary>
        /// 设置为流动站(暂时没用)
        /// </summary>
        /// <param name="roverProperty"></param>
        /// <returns></returns>
        public override bool SetRover(RoverProperty roverProperty)
        {
            // Sends no command and always reports success.
            return true;
        }

        /// <summary>
        /// 关闭CSI主机
        /// </summary>
        public override void Reset()
        {
         
            // Adds nothing to the base reset.
            base.Reset();
        }

        public override void ResetRTK()
        {

            
           
        }
        /// <summary>
        /// 默认初始化
        /// </summary>
        public override void Initialize()
        {
            // Writes nothing unless NeedInitializeGps is true, which by default is only on Windows
            // CE.
            if (!NeedInitializeGps)
                return;
            WriteLine("csiinfor mea 0");
        }

        /// <summary>
        /// 设置差分延迟模式
        /// </summary>
        /// <param name="rm"></param>
        /// <param name="interval">延迟时间</param>
        public void SetRefranceMode(Csi_Refrance_Mode rm, int interval)
        {
            // Each mode sends a selector command, repeats a mode command three times with pauses,
            // then two cutoff commands using interval. Blocking time: Radio and Beacon 600 ms,
            // Gprs 900 ms, Sbase 600 ms plus 1 s; Rtk sends five commands with no pauses. Other
            // enum values send nothing.
            switch (rm)
            {
                case Csi_Refrance_Mode.Radio:
                    WriteLine("csigsmod radio");
                    for (int i = 0; i < 3; i++)
                    {
                        WriteLine("csimode gsm radio");
                        System.Threading.Thread.Sleep(200);
                    }
                    WriteLine("beaconcut offrin radio " + interval.ToString());
                    WriteLine("beaconcut offrout radio " + interval.ToString());
                    break;
                case Csi_Refrance_Mode.Gprs:
                    WriteLine("csigsmod gms");
                    for (int i = 0; i < 3; i++)
                    {
                        WriteLine("csimode gsm gsm");
                        System.Threading.Thread.Sleep(300);
                    }
                    WriteLine("beaconcut offrin gsm " + interval.ToString());
                    WriteLine("beaconcut offrout gsm " + interval.ToString());
                    break;
                case Csi_Refrance_Mode.Beacon:
                    WriteLine("csigsmod beacon");
                    for (int i = 0; i < 3; i++)
                    {
                        WriteLine("csimode gsm");
                        System.Threading.Thread.Sleep(200);
                    }
                    WriteLine("beaconcut offrin beacon " + interval.ToString());
                    WriteLine("beaconcut offrout beacon " + interval.ToString());
                    break;
                case Csi_Refrance_Mode.Sbase:
                    WriteLine("csigsmod sbas");
                    for (int i = 0; i < 3; i++)
                    {
                        WriteLine("csimode gsm sbas");
                        System.Threading.Thread.Sleep(200);
                    }
                    WriteLine("beaconcut offrin sbas " + interval.ToString());
                    WriteLine("beaconcut offrout sbas " + interval.ToString());
                    // Only the Sbase and Rtk modes send this wait setting; Sbase then waits a
                    // further second.
                    WriteLine("beaconcut solnrin rtk wait=2");
                    System.Threading.Thread.Sleep(1000);
                    break;
                case Csi_Refrance_Mode.Rtk:
                    WriteLine("csigsmod");
                    WriteLine("csimode gsm");
                    WriteLine("beaconcut solnrin rtk wait=2");
                    WriteLine("beaconcut offrin sbas " + interval.ToString());
                    WriteLine("beaconcut offrout sbas " + interval.ToString());
                    break;
            }
        }
        public void SetAge(int n)
        {
            // Sends n as given with no range check.
            WriteLine("beaconcut powerup " + n.ToString());
        }

        /// <summary>
        /// 设置WAAS文件
        /// </summary>
        /// <param name="first"></param>
        /// <param name="sencond"></param>
        public override void WaasSet(string first, string sencond)
        {
            // Both arguments are inserted verbatim, separated by one space, with no quoting.
            string str = string.Format("csigeo load {0} {1}", first, sencond);
            WriteLine(str);
        }

        /// <summary>
        /// 设置信标频率
        /// </summary>
        /// <param name="i">频率index 0:N1 1:S1 2:NV 3:S2</param>
        /// <param name="frequencyString">频率值</param>
        public void SetBeacon(int i, string frequencyString)
        {
            // Index 0 starts a search and ignores frequencyString; any other index sends
            // frequencyString unchanged with the NORM suffix.
            if (i == 0)
            {
                WriteLine("beaconsca modify beacon_search");
                return;
            }

            WriteLine("beaconset new " + frequencyString + ",NORM");
        }
        #endregion

        #region "虚函数"
        /// <summary>
        /// 获取主机信息
        /// </summary>
        /// <param name="GpsInfo">主机信息</param>
        /// <returns>获取是否成功</returns>
        public override bool GetBoardInformation(ref GpsInformation GpsInfo)
        {
            //读第三行VERSION数据
            WriteLine("");
            // A blank line is written first; the reply must match the pattern, whose version group
            // is the text after 'GNSS V' up to CR and whose serial group is the text after 'S/N '.
            Match match = SendCommand(@"VERSION ", @"[\s\S]*GNSS V(?<version>(.*))\r[\s\S]S/N (?<serial>(.*))", RegexOptions.None, 1, 1000);

            if (!match.Success)
                return false;

            // Only Firmware and SN are written, and GetNew on GpsInformation is not set here.
            this.Msg.GpsInformation.Data.Firmware = match.Groups["version"].Value;
            this.Msg.GpsInformation.Data.SN = match.Groups["serial"].Value;

            // Always true at this point, since a failed match has already returned.
            return match.Success;
        }
        /// <summary>
        /// Always returns false and leaves GpsInfo unchanged.
        /// </summary>
        public override bool GetBordInformationNoCmd(GPSProperty GpsInfo, string firmware)
        {
            return false;
        }
        /// <summary>
        /// 清除日志
        /// </summary>
        public override void LogClear()
        {
            // The blank line goes out first, as in the other log commands.
            WriteLine("");
            WriteLine("log /clear");
        }

        /// <summary>
        /// 位置数据日志
        /// </summary>
        /// <param name="logType">记录方式</param>
        /// <param name="intervalSecond">记录间隔</param>
        public override void LogPos(LogType logType, float intervalSecond)
        {
            //CSI主机的参数是 Hz，和1/s是一样的
            WriteLine("");
            // The rate sent is 1 / intervalSecond per second: 0.5 s gives 2, 5 s gives 0.2. Cancel
            // sets both GGA and GST to 0; any other LogType sends only the blank line.
            switch (logType)
            {
                case LogType.cancel:
                    WriteLine("log /par GGA ontime 0");					// 定时记录GGA数据包，解析出单点数据格式（h,l,b,已解状态）
                    WriteLine("log /par GST ontime 0");					// 定时记录GST数据包，解析出	RMS值
                    break;
                case LogType.interval:
                    WriteLine("log /par gst ontime " + (1f / intervalSecond));
                    WriteLine("log /par gga ontime " + (1f / intervalSecond));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 卫星状态日志
        /// </summary>
        /// <param name="logType">记录方式</param>
        /// <param name="intervalSecond">记录间隔</param>
        public override void LogEphemeris(LogType logType, float intervalSecond)
        {
            WriteLine("");
            // Same rate rule for GSV alone; the cancel command here has two spaces before 0.
            switch (logType)
            {
                case LogType.cancel:
                    WriteLine("log /par GSV ontime  0");
                    break;
                case LogType.interval:
                    WriteLine("log /par GSV ontime " + (1f / intervalSecond));
                    break;
                default:
                    break;
            }
           
        }

        /// <summary>
        /// PDOP记录
        /// </summary>
        /// <param name="logType">记录方式</param>
        /// <param name="intervalSecond">记录间隔</param>
        public override void LogPdop(LogType logType, float intervalSecond)
        {
            WriteLine("");
            // Same rate rule for GSA; any other LogType sends only the blank line.
            switch (logType)
            {
                case LogType.interval:
                    WriteLine("log /par GSA ontime " + (1f / intervalSecond));
                    break;
                case LogType.cancel:
                    WriteLine("log /par GSA ontime 0");
                    break;
            }
        }

        /// <summary>
        /// 基准站坐标日志
        /// </summary>
        /// <param name="logType">记录方式</param>
        /// <param name="intervalSecond">记录间隔</param>
        /// <param name="hold">坐标置订</param>
        public override void LogBasePos(LogType logType, float intervalSecond, bool hold)
        {
            
        }

        /// <summary>
        /// UTC时间记录，用于日记文件命名
        /// </summary>
        /// <param name="logType">记录方式</param>
        /// <param name="intervalSecond">记录间隔</param>
        public override void LogDateTime(LogType logType, float intervalSecond)
        {
            //参考LogPos函数
            WriteLine("");
            // Same rate rule for ZDA, which supplies the date that GGA and GST rely on.
            switch (logType)
            {
                case LogType.interval:
                    WriteLine("log /par ZDA ontime " + (1f / intervalSecond));
                    break;
                case LogType.cancel:
                    WriteLine("log /par ZDA ontime 0");
                    break;
            }
        }

        /// <summary>
        /// 测试CSI主机连接情况
        /// </summary>
        /// <returns>是否成功</returns>
        public override bool TestConnect()
        {
            WriteLine("");
            // Succeeds only if the reply contains 'Temperature:' followed later by 'SystemVolt:';
            // the captured text is not used.
            Match match = SendCommand(@"hwstate", @"[\s\S]*Temperature:(?<Temperature>(.*))SystemVolt:", System.Text.RegularExpressions.RegexOptions.None, 1, 1000);

            return match.Success;
        }

        #endregion
    }
}
