/*
 * Turns a raw byte stream from a GNSS receiver into fields of a shared GpsData message. SearchOne
 * scans the receive buffer for checksummed NMEA sentences whose talker starts with 'G'. It removes
 * each valid one from the buffer, parks it in a per-type field (GSV sentences pile up in a list)
 * and raises NmeaLikeComplete. Analyze then drains those fields, parsing GGA, GSA, GSV, ZDA, GST,
 * VTG and RMC into time, position, DOP, satellite, accuracy and velocity data; it sets GetNew on
 * what it filled and nulls each field it read. Receiver-specific setup and logging commands are
 * abstract, and MixLog routes a list of log requests to them after a LogClear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using QUADATIA.Data;
using System.IO.Ports;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// The protected sentence fields written by SearchOne and read by Analyze are the hand-off
    /// between scanning and parsing. Analyze only sees sentences found since it last ran, and for
    /// each single-slot type only the newest one.
    /// </summary>
    public abstract class ProtocolGps : Protocol<GpsData>
    {
        /// <summary>
        /// Constellation groups returned by GetPrnType from PRN ranges; GPS is 0 and the others
        /// follow as 1, 2 and 3.
        /// </summary>
        public enum GGA_Prn_Type
        {
            GPS = 0,
            SBAS,
            GLONASS,
            UNKNOW
        }
        /// <summary>
        /// Receives the whole GGA sentence as text, from '$' through the checksum digits, before
        /// Analyze parses its fields.
        /// </summary>
        public delegate void GGAArivedHandler(string gga);
        /// <summary>
        /// Receives each accepted sentence as bytes from '$' through the two checksum digits,
        /// without the trailing CR LF.
        /// </summary>
        public delegate void NmeaLikeCompleteHandler(byte[] data);
        /// <summary>
        /// Raised by SearchOne for every accepted sentence of any type; a handler that throws is
        /// unsubscribed after that round.
        /// </summary>
        public event NmeaLikeCompleteHandler NmeaLikeComplete;
        /// <summary>
        /// Raised by Analyze once per GGA it consumes, before the fields are parsed, so handlers
        /// run even if parsing later throws.
        /// </summary>
        public event GGAArivedHandler GGAArived;
        /// <summary>
        /// GSV parts accumulate here because one satellite report spans several sentences; Analyze
        /// empties the list only when it holds at least as many parts as the first one announces.
        /// </summary>
        protected List<byte[]> nmeaGsvList = new List<byte[]>();
        /// <summary>
        /// Each of these slots holds the newest sentence of its type; SearchOne overwrites it and
        /// Analyze sets it back to null after reading, so null means nothing new is pending.
        /// </summary>
        protected byte[] nmeaGGA;
        protected byte[] nmeaGSA;
        protected byte[] nmeaZDA;
        protected byte[] nmeaGST;
        protected byte[] nmeaVTG;
        protected byte[] nmeaRMC;

        #region 属性
        /// <summary>
        /// 必须用GpsData的构造函数
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="comm"></param>
        public ProtocolGps(GpsData msg, ICommunication comm) : base(msg, comm)
        {
            // Watches the time value until one plausible time arrives; see Time_GetNewData.
            _msg.Time.GetNewData += new RealTimeData<DateTime>.GetNewDataHandler(Time_GetNewData);
        }
        /// <summary>
        /// Same wiring as the ICommunication overload, for a direct serial port link.
        /// </summary>
        public ProtocolGps(GpsData msg, SerialPort comm) : base(msg, comm)
        {
            _msg.Time.GetNewData += new RealTimeData<DateTime>.GetNewDataHandler(Time_GetNewData);
        }
        /// <summary>
        /// Copies the first time with a year of 2011 or later into CommLibGlobal.DateTime and then
        /// unsubscribes, so later times no longer reach the global; earlier years are ignored and
        /// the handler stays attached.
        /// </summary>
        private void Time_GetNewData(DateTime x)
        {
            if (x.Year < 2011) return;
            // Removal works with a freshly created delegate because delegates with the same target
            // and method compare equal.
            _msg.Time.GetNewData -= new RealTimeData<DateTime>.GetNewDataHandler(Time_GetNewData);
            CommLibGlobal.DateTime = x;
        }
        /// <summary>
        /// Hemisphere BD270接收母机的buffer
        /// </summary>
        protected byte[][] BufferGsv { get { return nmeaGsvList.ToArray(); } }
        /// <summary>
        /// Hemisphere BD270接收母机的buffer
        /// </summary>
        protected byte[] BufferGga { get { return nmeaGGA; } }
        /// <summary>
        /// Hemisphere BD270接收母机的buffer
        /// </summary>
        protected byte[] BufferGsa { get { return nmeaGSA; } }
        /// <summary>
        /// Hemisphere BD270接收母机的buffer
        /// </summary>
        protected byte[] BufferZda { get { return nmeaZDA; } }

        /// <summary>
        /// 所有支持的数据链格式!
        /// </summary>
        public virtual RefType[] SupportRefType { get { return new RefType[] { RefType.RTCM23, RefType.RTCM30 , RefType.CMR}; } }

        /// <summary>
        /// 地平线以上的 卫星的记数是否已经完成
        /// </summary>
        private bool nmeaGsvComplete;
        /// <summary>
        /// Set by SearchOne when a GSV part's message number equals its total count, meaning the
        /// last part of a report has arrived; Analyze clears it when it takes the GSV list.
        /// </summary>
        public bool IsNmeaGsvComplete { get { return nmeaGsvComplete; } set { nmeaGsvComplete = value; } }
        #endregion
        #region 接口

        /// <summary>
        /// 检测Comm是否可连接到GPS的端口
        /// </summary>
        /// <returns></returns>
        public abstract bool TestConnect();
        /// <summary>
        /// 将GPS设置为Base
        /// </summary>
        /// <param name="baseProperty"></param>
        /// <param name="LastErrorString"></param>
        /// <returns></returns>
        public abstract bool SetBase(BaseProperty baseProperty,ref string LastErrorString);
        /// <summary>
        /// 把Board设置为Rover
        /// </summary>
        /// <param name="baseProperty"></param>
        /// <returns></returns>
        public abstract bool SetRover(RoverProperty roverProperty);
        /// <summary>
        /// 重启RTK
        /// </summary>
        public abstract void ResetRTK();
        /// <summary>
        /// 设置卫星仰角
        /// </summary>
        /// <param name="ecutoff"></param>
        public abstract void SetEcutoff(int ecutoff);
        /// <summary>
        /// set correction data refrence type CMR Or RtCM
        /// </summary>
        /// <param name="newType"></param>
        public abstract void SetRefType(RefType newType);
        /// <summary>
        /// Hemisphere 获取GPS信息
        /// </summary>
        /// <returns></returns>
        public abstract bool GetBoardInformation(ref GpsInformation GpsInfo);

        /// <summary>
        /// Hemisphere 在不使用指令的状态下获取GPS信息
        /// </summary>
        /// <returns></returns>
        public abstract bool GetBordInformationNoCmd(GPSProperty GpsInfo,string firmware);

        #region Get接收机参数
        /// <summary>
        /// Asks for time, position and DOP every second and base position on change; because MixLog
        /// clears all logs first, this replaces the current log set rather than adding to it.
        /// </summary>
        public virtual void  Reset()
        {
            RequestLog[] lgs =new RequestLog[]
            //设置rtk固定秒频
            {new RequestLog(LogData.Time,LogType.interval,1,false),
             new RequestLog(LogData.Location,LogType.interval,1,false),
             new RequestLog(LogData.Dop,LogType.interval,1,false),
             new RequestLog(LogData.BaseLocation,LogType.onchanged,1,false)};
            MixLog(lgs);
        }
        /// <summary>
        /// Reads board information into Msg.GpsInformation.Data, then clears all logs and requests
        /// the time once, so only a single time report is expected until more logs are requested.
        /// </summary>
        public override void Initialize()
        {
             GetBoardInformation(ref Msg.GpsInformation.Data);
            LogClear();
            LogDateTime(LogType.once, 1);
        }
        #endregion
        /// <summary>
        /// 启动水平基线，停止后Fix为NONE
        /// </summary>
        public virtual void FixNone()
        { }
        /// <summary>
        /// 用于调整WAAS设置
        /// </summary>
        /// <param name="first"></param>
        /// <param name="sencond"></param>
        public virtual void WaasSet(string first, string sencond)
        { }

        public virtual string GetTestCode() { return string.Empty; }

        /// <summary>
        /// 清除日志
        /// </summary>
        public abstract void LogClear();
        
        /// <summary>
        /// Log Base或Rover的位置信息
        /// </summary>
        /// <param name="logType">日志类型</param>
        /// <param name="intervalSecond">频率，单位为Sec。如果日志类型不是Interval类型则忽略</param>
        public abstract void LogPos(LogType logType, float intervalSecond);

        /// <summary>
        /// Log Base或Rover的星历数据
        /// </summary>
        /// <param name="logType">日志类型</param>
        /// <param name="intervalSecond">频率，单位为Sec。如果日志类型不是Interval类型则忽略</param>
        public abstract void LogEphemeris(LogType logType, float intervalSecond);
        /// <summary>
        /// Log Base或Rover的Pdop信息
        /// </summary>
        /// <param name="logType">日志类型</param>
        /// <param name="intervalSecond">频率，单位为Sec。如果日志类型不是Interval类型则忽略</param>
        public abstract void LogPdop(LogType logType, float intervalSecond);
        /// <summary>
        /// Log Base站位置
        /// </summary>
        /// <param name="logType">日志类型</param>
        /// <param name="intervalSecond">频率，单位为Sec。如果日志类型不是Interval类型则忽略</param>
        /// <param name="hold">是否 Hold Base站装入本机静态位置</param>
        public abstract void LogBasePos(LogType logType, float intervalSecond, bool hold);
        /// <summary>
        /// Log 时间
        /// </summary>
        /// <param name="logType">日志类型</param>
        /// <param name="intervalSecond">频率，单位为Sec。如果日志类型不是Interval类型则忽略</param>
        public abstract void LogDateTime(LogType logType, float intervalSecond);
        #endregion
       
        /// <summary>
        /// Clears every log first, then issues one log command per request in array order, chosen
        /// by its data kind; a kind missing from the switch is skipped silently, and an empty array
        /// just clears logs.
        /// </summary>
        public virtual void MixLog(RequestLog[] rs)
        {
            LogClear();
            foreach (RequestLog q in rs)
            {
                switch (q.RT)
                {
                    case LogData.BaseLocation:
                        // Base-position requests are the only ones that pass the Hold flag on.
                        LogBasePos(q.LT,q.nInt,q.Hold);
                        break;
                    case LogData.Dop:
                        LogPdop(q.LT,q.nInt);
                        break;
                    case LogData.Ephemeris:
                        LogEphemeris(q.LT, q.nInt);
                        break;
                    case LogData.Location:
                        LogPos(q.LT, q.nInt);
                        break;
                    case LogData.Time:
                        LogDateTime(q.LT, q.nInt);
                        break;
                }
            }
        }
        /// <summary>
        /// Default does nothing with its arguments.
        /// </summary>
        public virtual void LogMixData(int comPort,double intervalSec,List<LogDataType> requestData)
        { 
}
        /// <summary>
        /// BD270的油门值
        /// </summary>
        /// <returns></returns>
        public virtual int GetElevMask() { return -1; }

        /// <summary>
        /// Maps a correction-data format to its display name; any value not listed gives an empty
        /// string.
        /// </summary>
        public static string RefType2Str(RefType rt)
        {
            switch (rt)
            {
                case RefType.RTCA:
                    return "RTCA";
                case RefType.RTCM23:
                    return "RTCM2.3";
                case RefType.RTCM30:
                    return "RTCM3.0";
                case RefType.CMR:
                    return "CMR";
                case RefType.NovAtel:
                    return "NovAtel";
                case RefType.UNICORE:
                    return "UNICORE";
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// Inverse of RefType2Str for the six names; matching is exact and case-sensitive, and any
        /// other text, including the empty string RefType2Str returns for unknown values, comes
        /// back as RTCM23.
        /// </summary>
        public static RefType Str2RefType(string s)
        {
            switch (s)
            {
                case "RTCA":
                    {
                        return RefType.RTCA;
                    }
                case "RTCM2.3":
                    {
                        return RefType.RTCM23;
                    }
                case "RTCM3.0":
                    {
                        return RefType.RTCM30;
                    }
                case "CMR":
                    {
                        return RefType.CMR;
                    }
                case "NovAtel":
                    {
                        return RefType.NovAtel;
                    }
                case "UNICORE":
                    {
                        return RefType.UNICORE;
                    }
                default:
                    {
                        return RefType.RTCM23;
                    }
            }
        }


        /// <summary>
        /// A candidate starts at '$' followed by 'G', runs to '*', and ends at CR LF with two hex
        /// checksum digits just before the CR. Accepted sentences are cut out of buf together with
        /// their CR LF and the scan restarts from the front. Rejected candidates and any bytes
        /// before a '$' stay in buf, and a sentence whose CR LF has not arrived yet is left for a
        /// later call.
        /// </summary>
        public override void SearchOne(List<byte> buf)
        {
            byte[] tmp;

            #region 从Nmea-like数据中搜索有效数据
            //判断buf中是否有一帧NMEA的信息
            //NMEA信息的格式为：$XXX,XXXXX,XXXX,XXXXXX
            //1、有$标记开头.
            //2、12个大写字母，典型的是5个字母开头
            //3、后面跟随的参数以逗号隔开
            //4、最后有"*" + "CHECKSUM" 作为结尾，CHECKSUM是其之前的所有数据域(逗号分隔域)的XOR校验和结果。
            //参考NovAtlel P414
            byte RevCheckSum = 0x00;
            // nHit is the scan state: 0 looks for "$G", 1 looks for '*', 2 looks for CR LF. dollarSeen
            // marks that the previous byte was '$', and preDollorSite holds that '$' index.
            int nHit = 0, i, j, preDollorSite = 0, dollarSeen = 0;
            // The index is reset to -1 after each accepted sentence, so the loop ends only after a
            // full pass finds no further complete valid sentence.
            for (i = 0; i < buf.Count; i++)
            {
                switch (nHit)
                {
                    //找$
                    case 0:
                        // dollarSeen checks the byte right after '$'; any byte other than 'G'
                        // there drops the candidate and the search for '$' resumes with the next
                        // byte.
                        switch (dollarSeen)
                        {
                            case 0:
                                if (buf[i] == '$')
                                {
                                    dollarSeen = 1;
                                    preDollorSite = i;
                                }
                                break;
                            case 1:
                                dollarSeen = 0;//清空标志
                                if (buf[i] == 'G')      //Location数据、可见卫星
                                    nHit = 1;
                                break;
                        }
                        break;
                    //判断第二个字符
                    case 1:
                        switch (buf[i])
                        {
                            // A '$' before any '*' abandons the current candidate.
                            case (byte)'$'://又遇$，从此处重新找$
                                nHit = 0;
                                break;
                            // After the first '*' nothing is examined until CR LF, so the checksum
                            // position is fixed relative to the CR, not to this '*'.
                            case (byte)'*':
                                //如果找到第二个'*'扔、只保留第一个';'
                                nHit = 2;
                                break;
                            default:
                                break;
                        }
                        break;
                    case 2:
                        // The LF must already be in buf; if CR is the last byte the state stays 2
                        // and the loop ends, keeping the partial sentence for the next call.
                        if (buf[i] == CommLibGlobal.CR && buf.Count > i + 1 && buf[i + 1] == CommLibGlobal.LF)
                        {
                            // State is reset before validation, so a bad or missing checksum just
                            // resumes the search after this CR with the bytes left in buf.
                            nHit = 0;
                            if (IsHexChar(buf[i - 2]) && IsHexChar(buf[i - 1]))
                            {
                                char[] cs = new char[2];
                                cs[0] = (char)buf[i - 2];
                                cs[1] = (char)buf[i - 1];
                                string sVal = new string(cs);
                                // The two characters before CR are read as one hex byte, e.g. "4F"
                                // gives 0x4F = 79.
                                RevCheckSum = Convert.ToByte(sVal, 16);
                                byte checkSum = 0;
                                // XOR covers the bytes after '$' up to, but not including, '*'.
                                // For "$GPGGA,...*4F\r\n" with CR at i, '*' is at i-3, so the loop
                                // ends with i-4, the last data byte before '*'.
                                for (j = preDollorSite + 1; j < i - 3; j++)
                                    checkSum ^= (byte)buf[j];

                                // The computed XOR must equal the received value; otherwise
                                // nothing is removed or stored.
                                if (checkSum == RevCheckSum)
                                {
                                    // tmp takes the bytes from '$' up to the one before CR, so it
                                    // ends with the checksum digits; RemoveRange counts two more
                                    // to drop CR and LF as well. With '$' at 0 and CR at 20, tmp
                                    // holds 20 bytes and 22 are removed.
                                    tmp = new byte[i - preDollorSite];
                                    buf.CopyTo(preDollorSite, tmp, 0, i - preDollorSite);
                                    buf.RemoveRange(preDollorSite, i + 2 - preDollorSite);
                                    dollarSeen = 0;
                                    // -1 becomes 0 after the loop increment, restarting the scan
                                    // because the removal shifted every later index.
                                    i = -1;
                                    //如果为GP、EC、PJLTS数据，则会被解释为MessageID，并回调。
                                    if (tmp[3] == 'G' && tmp[4] == 'G' && tmp[5] == 'A')
                                    { nmeaGGA = tmp; }
                                    else if (tmp[3] == 'G' && tmp[4] == 'S' && tmp[5] == 'A')
                                    { nmeaGSA = tmp; }
                                    else if (tmp[3] == 'Z' && tmp[4] == 'D' && tmp[5] == 'A')
                                    { nmeaZDA = tmp; }
                                    else if (tmp[3] == 'G' && tmp[4] == 'S' && tmp[5] == 'V')
                                    {
                                        // In "$GPGSV,3,3,..." index 7 is the total-count digit and
                                        // index 9 the message-number digit, so only the last part
                                        // sets the flag and any other part, even one after it,
                                        // clears it. Only single-digit counts compare correctly
                                        // this way.
                                        IsNmeaGsvComplete = tmp[7] == tmp[9];//是否完整到达
                                        // Every GSV part is appended whether the report is
                                        // complete or not; only Analyze empties the list.
                                        nmeaGsvList.Add(tmp);
                                    }
                                    else if (tmp[3] == 'G' && tmp[4] == 'S' && tmp[5] == 'T')
                                    { nmeaGST = tmp; }
                                    else if (tmp[3] == 'V' && tmp[4] == 'T' && tmp[5] == 'G')
                                    { nmeaVTG = tmp; }
                                    else if (tmp[3] == 'R' && tmp[4] == 'M' && tmp[5] == 'C')
                                    { nmeaRMC = tmp; }
                                    // Handlers are called one at a time so one failure does not
                                    // stop the rest; those that threw are removed after the loop,
                                    // leaving the invocation list untouched while it is walked.
                                    if (NmeaLikeComplete != null)
                                    {
                                        List<NmeaLikeCompleteHandler> toRemove = new List<NmeaLikeCompleteHandler>();
                                        foreach (NmeaLikeCompleteHandler h in NmeaLikeComplete.GetInvocationList())
                                        {
                                            try
                                            {
                                                h(tmp);
                                            }
                                            catch
                                            {
                                                toRemove.Add(h);
                                            }
                                        }
                                        foreach (NmeaLikeCompleteHandler r in toRemove)
                                        {
                                            NmeaLikeComplete -= r;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            #endregion
        }

        /// <summary>
        /// 前置条件是获取了NMEA格式数据
        /// </summary>
        public override void Analyze()
        {
            // Blocks run in the order GGA, GSA, GSV, ZDA, GST, VTG, RMC; four of them write
            // Msg.Time.Data, so when several are pending in one call the time from the later block
            // is the one kept.
            if (nmeaGGA != null)
            {
                string gga = Encoding.ASCII.GetString(nmeaGGA, 0, nmeaGGA.Length);
                if (GGAArived != null)
                {
                    GGAArived(gga);
                }
                // strs[0] is "$GPGGA", so field n of the GGA sentence is strs[n]. Its 15 fields
                // give indexes up to 14. The last field still carries "*hh".
                string[] strs = gga.Split(",".ToCharArray());

                #region 获取GPS时间和日期
                //格式：hhmmss.ss
                if (strs[1] != string.Empty)
                {
                    // GGA time carries no date, so the date is borrowed from the current Msg.Time
                    // value. Seconds are rounded: "123519.6" gives hour 12, minute 35 and 19.6 +
                    // 0.5 = 20.1, cast to 20.
                    int y = 1981, m = 1, d = 1, hour = (int)MyParse(strs[1].Substring(0, 2)), min = (int)MyParse(strs[1].Substring(2, 2))
                  , sec = (int)(MyParse(strs[1].Substring(4)) + 0.5);
                    y = Msg.Time.Data.Year;
                    m = Msg.Time.Data.Month;
                    d = Msg.Time.Data.Day;
                    bool timeTrusted = true;

                    #region 限制范围
                    // Out-of-range parts are clamped to values that still build a DateTime. timeTrusted
                    // then stops GetNew from being set, so the clamped time is stored but not
                    // reported as new. A day of 31 in a 30-day month is not clamped and will
                    // throw.
                    if (y < 1981) { y = 1981; timeTrusted = false; }
                    if (y > 2100) { y = 2100; timeTrusted = false; }
                    if (m < 1) { m = 1; timeTrusted = false; }
                    if (m > 12) { m = 12; timeTrusted = false; }
                    if (d < 1) { d = 1; timeTrusted = false; }
                    if (d > 31) { d = 20; timeTrusted = false; }
                    if (hour < 0) { hour = 0; timeTrusted = false; }
                    if (hour > 24) { hour = 20; timeTrusted = false; }
                    if (min < 0) { min = 0; timeTrusted = false; }
                    if (min > 60) { min = 20; timeTrusted = false; }
                    if (sec < 0) { sec = 0; timeTrusted = false; }
                    if (sec > 60) { sec = 20; timeTrusted = false; }
                    #endregion

                    // Rounding can yield 60 seconds and the carry runs up the chain: 23:59:59.7
                    // rounds to 60 s, which makes 60 min, then hour 24, then hour 0 with one day
                    // added after construction.
                    bool nextDay = false;
                    if (sec == 60)
                    {
                        sec = 0;
                        min++;
                    }
                    if (min == 60)
                    {
                        min = 0;
                        hour++;
                    }
                    if (hour == 24)
                    {
                        hour = 0;
                        nextDay = true;//因为DateTime的构造函数要求0-23
                    }
                    // Nothing in the GGA block catches an exception from this constructor, so one
                    // leaves Analyze before the position is parsed and nmeaGGA stays set.
                    Msg.Time.Data = new DateTime(y, (byte)m, (byte)d, (byte)hour, (byte)min, (byte)sec);
                    if (nextDay)
                    { Msg.Time.Data = Msg.Time.Data.AddDays(1); }
                    if (timeTrusted)
                        Msg.Time.GetNew = true;
                }
                #endregion

                #region 获取经纬度信息
                #region 纬度信息
                // An empty latitude is stored as 0; otherwise Dms.FromString converts the text in
                // its Dm form and a south hemisphere flag flips the sign.
                if (strs[2] == string.Empty)
                {
                    Msg.Position.Data.Blh84.B = 0;
                }
                else
                {
                    Dms.FromString(strs[2], Dms.StringType.Dm, true, out Msg.Position.Data.Blh84.B);
                    if (strs[3] == "S" || strs[3] == "s")
                        Msg.Position.Data.Blh84.B *= -1;
                }
                #endregion
                #region 经度信息
                // Longitude follows the same rule, with a west hemisphere flag negating the value.
                if (strs[4] == string.Empty)
                {
                    Msg.Position.Data.Blh84.L = 0;
                }
                else
                {
                    Dms.FromString(strs[4], Dms.StringType.Dm, false, out Msg.Position.Data.Blh84.L);
                    if (strs[5] == "W" || strs[5] == "w")
                        Msg.Position.Data.Blh84.L *= -1;
                }
                #endregion
                // Field 9 is read here and field 11 is added to it further down, so the stored
                // height is their sum, e.g. 545.4 + 46.9 = 592.3.
                Msg.Position.Data.Blh84.H = strs[9] == string.Empty ? 0 : MyParse(strs[9]);
                #region type
                string type = strs[6];
                // Quality code from field 6: empty, 0 and 1 count as Single, both 3 and 6 map to
                // DGPS, and any code not listed gives Unknown.
                switch (type)
                {
                    case "":
                    case "0":
                    case "1":
                        Msg.Position.Data.PositionType = GpsPositionType.Single;
                        break;
                    case "2":
                        Msg.Position.Data.PositionType = GpsPositionType.SBAS;
                        break;
                    case "3":
                        Msg.Position.Data.PositionType = GpsPositionType.DGPS;
                        break;
                    case "4":
                        Msg.Position.Data.PositionType = GpsPositionType.RTK;
                        break;
                    case "5":
                        Msg.Position.Data.PositionType = GpsPositionType.Float;
                        break;
                    case "6":
                        Msg.Position.Data.PositionType = GpsPositionType.DGPS;
                        break;
                    case "7":
                        Msg.Position.Data.PositionType = GpsPositionType.None;
                        break;
                    case "8":
                        Msg.Position.Data.PositionType = GpsPositionType.Simulation;
                        break;
                    default:
                        Msg.Position.Data.PositionType = GpsPositionType.Unknown;
                        break;
                }

                #endregion
                // Field 7 goes into the first TrackNum slot, and SharedNum is reset to 0 on every
                // GGA.
                Msg.Position.Data.TrackNum[0] = (int)MyParse(strs[7]);
                Msg.Position.Data.SharedNum = 0;
                #region undulation
                // Field 11 is kept as undulation and also added to H below; field 13 is stored in
                // log.
                Msg.Position.Data.undulation = MyParse(strs[11]);
                #endregion
                #region log
                Msg.Position.Data.log = MyParse(strs[13]);
                #endregion
                Msg.Position.Data.Blh84.H += Msg.Position.Data.undulation;
                // A GGA with fewer than 15 comma-separated fields makes this index, or an earlier
                // one, throw out of Analyze with the slot not cleared.
                Msg.Position.Data.ReferenceStationID = strs[14];
                Msg.Position.GetNew = true;
                // Cleared last, so the slot becomes null only when the whole block finished
                // without throwing.
                nmeaGGA = null;
                #endregion
            }

            if (nmeaGSA != null)
            {
                // The split character is the byte at index 6, which is the comma after a '$xxGSA'
                // header.
                string _getXStr = Encoding.ASCII.GetString(nmeaGSA, 0, nmeaGSA.Length);
                string[] strs = _getXStr.Split((char)nmeaGSA[6]);
                try
                {
                    // PDOP, HDOP and VDOP are counted from the end, so the number of satellite
                    // fields before them does not matter; Pdop.Data and DOP.Data.PDop get the same
                    // value.
                    Msg.Pdop.Data = MyParse(strs[strs.Length - 3]);
                    Msg.DOP.Data.PDop = MyParse(strs[strs.Length - 3]);
                    Msg.DOP.Data.HDop = MyParse(strs[strs.Length - 2]);
                    Msg.DOP.Data.VDop = MyParse(strs[strs.Length - 1]);
                }
                catch (Exception er)
                {
                    // Parse errors are appended to 1.txt in the program's folder and swallowed;
                    // GetNew is still set below even when parsing failed.
                    QUADATIA.WinceCommon.WinceMethod.AppendStringToFile(QUADATIA.WinceCommon.WinceMethod.CurrentPath + @"\1.txt", "Pdop数据：" + er.Message + @"堆栈信息：" + er.StackTrace + @";", false);
                }
                Msg.Pdop.GetNew = true;
                Msg.DOP.GetNew = true;
                nmeaGSA = null;
            }

            //南方银星因为太大的数据包，与ZDA和GGA等信息在硬件上同时发送，因此会导致丢包！
            if (nmeaGsvList.Count > 0 && IsNmeaGsvComplete)
            {
                // The flag is cleared whether or not enough parts are present; if too few arrived
                // the old parts stay in the list and wait for the next last-part sentence.
                IsNmeaGsvComplete = false;
                // nBase is the total-count digit of the oldest stored part, e.g. '3' - '0' = 3;
                // with three or more parts in the list all of them are decoded together and the
                // list emptied.
                int nBase = nmeaGsvList[0][7] - '0';

                string[] vectors = null;
                if (nmeaGsvList.Count >= nBase)
                {
                    vectors = new string[nmeaGsvList.Count];
                    for (int i = 0; i < nmeaGsvList.Count; i++)
                    {
                        vectors[i] = Encoding.ASCII.GetString(nmeaGsvList[i], 0, nmeaGsvList[i].Length);
                    }
                    nmeaGsvList.Clear();
                }
                if (vectors != null)
                {
                    List<int> bdPrns = new List<int>();
                    List<int> sbasPrns = new List<int>();
                    List<int> glonassPrns = new List<int>();
                    for (int nCount = 0; nCount < vectors.Length; nCount++)
                    {
                        // Splitting on ',' and '*' yields four header fields, four fields per
                        // satellite from index 4, and the checksum last. Four satellites give 4 +
                        // 16 + 1 = 21 fields and (21 - 5) / 4 = 4 groups; three give 17 fields and
                        // 3 groups.
                        string[] strs = vectors[nCount].Split(",*".ToCharArray());
                        int nCount1 = (strs.Length - 5) / 4;
                        for (int j = 0; j < nCount1; j++)
                        {
                            satellite se = new satellite();
                            // An empty PRN skips the whole group, so that satellite is neither
                            // stored nor counted for its constellation.
                            if (strs[4 * j + 4] == string.Empty)//supersitar的星历无法被解析、PRN是空值，因此POST无法产生结果
                                continue;

                            se.Prn = (int)MyParse(strs[4 * j + 4]);
                            se.Elevation = (int)MyParse(strs[4 * j + 5]);
                            se.Azimuth = (int)MyParse(strs[4 * j + 6]);
                            se.SignalToNoiseL1 = (int)MyParse(strs[4 * j + 7]);
                            // PRNs are noted per constellation so the pruning pass knows which
                            // satellites this report listed; PRNs outside 1–96 are stored in the
                            // dictionary but land in no list.
                            switch (GetPrnType(se.Prn))
                            {
                                case GGA_Prn_Type.GPS://35,38
                                    bdPrns.Add(se.Prn);
                                    break;
                                case GGA_Prn_Type.SBAS:
                                    sbasPrns.Add(se.Prn);
                                    break;
                                case GGA_Prn_Type.GLONASS:
                                    glonassPrns.Add(se.Prn);
                                    break;
                            }

                            // Existing entries keep their other fields and only get elevation,
                            // azimuth and L1 SNR updated; a PRN repeated within one report ends
                            // with its last values.
                            if (Msg.Ephemeris.Data.ContainsKey(se.Prn))
                            {//赋值 数据链延时     仰角               方位角                 L1SNR
                                Msg.Ephemeris.Data[se.Prn].Elevation = se.Elevation;
                                Msg.Ephemeris.Data[se.Prn].Azimuth = se.Azimuth;
                                Msg.Ephemeris.Data[se.Prn].SignalToNoiseL1 = se.SignalToNoiseL1;
                            }
                            else
                            {
                                Msg.Ephemeris.Data.Add(se.Prn, se);
                            }
                        }
                    }
                    // Pruning drops an entry whose L1 and L2 SNR are both 0, or whose
                    // constellation appeared in this report without it. A constellation absent
                    // from the report keeps all its entries, and UNKNOW-type PRNs are dropped only
                    // for zero SNR.
                    Dictionary<int, satellite>.Enumerator _gIe = Msg.Ephemeris.Data.GetEnumerator();
                    // Keys are gathered first and removed after the walk, since a Dictionary
                    // cannot be changed while it is enumerated.
                    List<int> toRemove = new List<int>();
                    while (_gIe.MoveNext())
                    {
                        if (_gIe.Current.Value.SignalToNoiseL1 == 0
                            && _gIe.Current.Value.SignalToNoiseL2 == 0)
                        { toRemove.Add(_gIe.Current.Key); }
                        else
                        {
                            switch (GetPrnType(_gIe.Current.Key))
                            {
                                case GGA_Prn_Type.GPS:
                                    {//新到的数据中没有此卫星，视为此卫星不再可见
                                        if (bdPrns.Count > 0 && !bdPrns.Contains(_gIe.Current.Key))
                                        { toRemove.Add(_gIe.Current.Key); }
                                        break;
                                    }
                                case GGA_Prn_Type.SBAS:
                                    {
                                        if (sbasPrns.Count > 0 && !sbasPrns.Contains(_gIe.Current.Key))
                                        { toRemove.Add(_gIe.Current.Key); }
                                        break;
                                    }
                                case GGA_Prn_Type.GLONASS:
                                    {
                                        if (glonassPrns.Count > 0 && !glonassPrns.Contains(_gIe.Current.Key))
                                        { toRemove.Add(_gIe.Current.Key); }
                                        break;
                                    }
                            }
                        }
                    }
                    foreach (int i in toRemove)
                    { Msg.Ephemeris.Data.Remove(i); }
                    // Set whenever a report was decoded, even if no entry changed.
                    Msg.Ephemeris.GetNew = true;
                }
            }
            #region 解析$GPZDA信息
            if (nmeaZDA != null)
            {
                // ZDA carries its own date, with field 2 as day, 3 as month and 4 as year, so
                // unlike GGA it does not borrow the date from Msg.Time.
                string strZDA = Encoding.ASCII.GetString(nmeaZDA, 0, nmeaZDA.Length);
                string[] strs = strZDA.Split(",".ToCharArray());
                // An empty time field skips the update, but the slot is still cleared below.
                if (strs[1] != string.Empty)
                {
                    string[] value = new string[] { 
                        strs[1].Substring(0, 2), 
                        strs[1].Substring(2, 2), 
                        strs[1].Substring(4)};
                    // Same clamping, rounding and midnight carry as in the GGA block; a day the
                    // month lacks makes the DateTime constructor throw, which leaves Analyze with
                    // nmeaZDA still set.
                    int year = (int)MyParse(strs[4]), month = (int)MyParse(strs[3]), day = (int)MyParse(strs[2])
                        , hour = (int)MyParse(value[0]), min = (int)MyParse(value[1]), sec = (int)(MyParse(value[2]) + 0.5);
                    bool timeTrusted = true;//是否表示时间可信

                    #region 限制范围
                    if (year < 1981) { year = 1981; timeTrusted = false; }
                    if (year > 2100) { year = 2100; timeTrusted = false; }
                    if (month < 1) { month = 1; timeTrusted = false; }
                    if (month > 12) { month = 12; timeTrusted = false; }
                    if (day < 1) { day = 1; timeTrusted = false; }
                    if (day > 31) { day = 20; timeTrusted = false; }
                    if (hour < 0) { hour = 0; timeTrusted = false; }
                    if (hour > 24) { hour = 20; timeTrusted = false; }
                    if (min < 0) { min = 0; timeTrusted = false; }
                    if (min > 60) { min = 20; timeTrusted = false; }
                    if (sec < 0) { sec = 0; timeTrusted = false; }
                    if (sec > 60) { sec = 20; timeTrusted = false; }
                    #endregion

                    bool nextDay = false;
                    if (sec == 60)
                    {
                        sec = 0;
                        min++;
                    }
                    if (min == 60)
                    {
                        min = 0;
                        hour++;
                    }
                    if (hour == 24)
                    {
                        hour = 0;
                        nextDay = true;//因为DateTime的构造函数要求0-23
                    }
                    Msg.Time.Data = new DateTime(year, (byte)month, (byte)day, (byte)hour, (byte)min, (byte)sec);
                    if (nextDay)
                    { Msg.Time.Data = Msg.Time.Data.AddDays(1); }
                    if (timeTrusted)
                        Msg.Time.GetNew = true;
                }
                nmeaZDA = null;
            }
            #endregion
            //GST 精度信息
            if (nmeaGST != null)
            {
                // Field 1 is stored as a number in Rms.Data.utc and also turned into a time the
                // same way as GGA's, with the date borrowed from Msg.Time.
                try
                {
                    string _getXStr = Encoding.ASCII.GetString(nmeaGST, 0, nmeaGST.Length);
                    string[] strs = _getXStr.Split(",*".ToCharArray());
                    if (strs[1] != string.Empty)
                    {
                        Msg.Rms.Data.utc = MyParse(strs[1]);
                        {
                            int year = 1981, month = 1, day = 1, hour = (int)MyParse(strs[1].Substring(0, 2)), min = (int)MyParse(strs[1].Substring(2, 2))
                          , sec = (int)(MyParse(strs[1].Substring(4)) + 0.5);
                            year = Msg.Time.Data.Year;
                            month = Msg.Time.Data.Month;
                            day = Msg.Time.Data.Day;

                            bool timeTrusted = true;//是否表示时间可信
                            #region 限制范围
                            if (year < 1981) { year = 1981; timeTrusted = false; }
                            if (year > 2100) { year = 2100; timeTrusted = false; }
                            if (month < 1) { month = 1; timeTrusted = false; }
                            if (month > 12) { month = 12; timeTrusted = false; }
                            if (day < 1) { day = 1; timeTrusted = false; }
                            if (day > 31) { day = 20; timeTrusted = false; }
                            if (hour < 0) { hour = 0; timeTrusted = false; }
                            if (hour > 24) { hour = 20; timeTrusted = false; }
                            if (min < 0) { min = 0; timeTrusted = false; }
                            if (min > 60) { min = 20; timeTrusted = false; }
                            if (sec < 0) { sec = 0; timeTrusted = false; }
                            if (sec > 60) { sec = 20; timeTrusted = false; }
                            #endregion

                            bool nextDay = false;
                            if (sec == 60)
                            {
                                sec = 0;
                                min++;
                            }
                            if (min == 60)
                            {
                                min = 0;
                                hour++;
                            }
                            if (hour == 24)
                            {
                                hour = 0;
                                nextDay = true;//因为DateTime的构造函数要求0-23
                            }
                            Msg.Time.Data = new DateTime(year, (byte)month, (byte)day, (byte)hour, (byte)min, (byte)sec);
                            if (nextDay)
                            { Msg.Time.Data = Msg.Time.Data.AddDays(1); }
                            if (timeTrusted)
                                Msg.Time.GetNew = true;
                        }
                    }
                    // Fields 6, 7 and 8 go to xrms, yrms and hrms; any exception in this block,
                    // including a bad time, is logged to 1.txt and the finally clears the slot, so
                    // a failing GST is dropped rather than retried.
                    Msg.Rms.Data.xrms = MyParse(strs[6]);
                    Msg.Rms.Data.yrms = MyParse(strs[7]);
                    Msg.Rms.Data.hrms = MyParse(strs[8]);
                    Msg.Rms.GetNew = true;
                }
                catch (Exception er)
                {
                    QUADATIA.WinceCommon.WinceMethod.AppendStringToFile(QUADATIA.WinceCommon.WinceMethod.CurrentPath + @"\1.txt", "精度数据：" + er.Message + @"堆栈信息：" + er.StackTrace + @";", false);
                }
                finally
                {
                    nmeaGST = null;
                }
            }
            //VTG 移动速度信息
            if (nmeaVTG != null)
            {
                try
                {
                    // Fields 1, 3 and 7 are used; with the factor of 1000 a field 7 value of 3.6
                    // is stored as 3600.
                    string _getXStr = Encoding.ASCII.GetString(nmeaVTG, 0, nmeaVTG.Length);
                    string[] strs = _getXStr.Split(",*".ToCharArray());

                    //真北方向角度
                    Msg.Velocity.Data.dAziTrueNorth = MyParse(strs[1]);
                    //磁北方向角度
                    Msg.Velocity.Data.dAziMagneticNorth = MyParse(strs[3]);
                    //速度   单位为千米/每时，原始是浮点数，返回值单位为米/每时
                    Msg.Velocity.Data.dVel = MyParse(strs[7]) * 1000 * 1;
                    // GetNew is set only when all three fields parsed without throwing; the
                    // finally clears the slot either way.
                    Msg.Velocity.GetNew = true;
                }
                catch (Exception er)
                {
                    QUADATIA.WinceCommon.WinceMethod.AppendStringToFile(QUADATIA.WinceCommon.WinceMethod.CurrentPath + @"\1.txt", "速度数据：" + er.Message + @"堆栈信息：" + er.StackTrace + @";", false);
                }
                finally
                {
                    nmeaVTG = null;
                }
            }
            //RMC 时间精度
            if (nmeaRMC != null)
            {
                try
                {
                    string _getXStr = Encoding.ASCII.GetString(nmeaRMC, 0, nmeaRMC.Length);
                    string[] strs = _getXStr.Split(",*".ToCharArray());
                    // Time and date must both be present. Field 9 is read as day, month, then a
                    // two-digit year added to 2000, giving 2000–2099, inside the clamp range.
                    if (strs[1] != string.Empty && strs[9] != string.Empty)
                    {
                        int hour = (int)MyParse(strs[1].Substring(0, 2)), min = (int)MyParse(strs[1].Substring(2, 2))
                          , sec = (int)(MyParse(strs[1].Substring(4)) + 0.5);
                        int d = (int)MyParse(strs[9].Substring(0, 2)), m = (int)MyParse(strs[9].Substring(2, 2))
                            , y = 2000 + (int)MyParse(strs[9].Substring(4));
                        bool timeTrusted = true;
                        #region 限制范围
                        if (y < 1981) { y = 1981; timeTrusted = false; }
                        if (y > 2100) { y = 2100; timeTrusted = false; }
                        if (m < 1) { m = 1; timeTrusted = false; }
                        if (m > 12) { m = 12; timeTrusted = false; }
                        if (d < 1) { d = 1; timeTrusted = false; }
                        if (d > 31) { d = 20; timeTrusted = false; }
                        if (hour < 0) { hour = 0; timeTrusted = false; }
                        if (hour > 24) { hour = 20; timeTrusted = false; }
                        if (min < 0) { min = 0; timeTrusted = false; }
                        if (min > 60) { min = 20; timeTrusted = false; }
                        if (sec < 0) { sec = 0; timeTrusted = false; }
                        if (sec > 60) { sec = 20; timeTrusted = false; }
                        #endregion

                        bool nextDay = false;
                        if (sec == 60)
                        {
                            sec = 0;
                            min++;
                        }
                        if (min == 60)
                        {
                            min = 0;
                            hour++;
                        }
                        if (hour == 24)
                        {
                            hour = 0;
                            nextDay = true;//因为DateTime的构造函数要求0-23
                        }
                        Msg.Time.Data = new DateTime(y, (byte)m, (byte)d, (byte)hour, (byte)min, (byte)sec);
                        if (nextDay)
                        { Msg.Time.Data = Msg.Time.Data.AddDays(1); }
                        // RMC is handled last, so its time replaces any set by GGA, ZDA or GST in
                        // the same call; a failing RMC is logged and dropped by the finally.
                        if (timeTrusted)
                            Msg.Time.GetNew = true;
                    }
                }
                catch (Exception er)
                {
                    QUADATIA.WinceCommon.WinceMethod.AppendStringToFile(QUADATIA.WinceCommon.WinceMethod.CurrentPath + @"\1.txt", "时间精度数据：" + er.Message + @"堆栈信息：" + er.StackTrace + @";", false);
                }
                finally
                {
                    nmeaRMC = null;
                }
            }
        }

        /// <summary>
        /// Searches from the start of b; see the three-argument overload.
        /// </summary>
        public static int StringBuilderIndexOf(StringBuilder b, string s)
        {
            return StringBuilderIndexOf(b, s, 0);
        }

        /// <summary>
        /// Naive search for s in b starting at n, returning -1 when fewer than s.Length characters
        /// remain after n. The result is counted from n, not from the start of b: for b "abcabc", s
        /// "c" and n 3, the match at absolute index 5 returns 2. An empty s returns 0.
        /// </summary>
        public static int StringBuilderIndexOf(StringBuilder b, string s, int n)
        {
            if (b.Length - n < s.Length) return -1;
            // Number of start positions to try: for 6 characters, n 3 and a one-character s, 6 - 3
            // - 1 + 1 = 3.
            int n_s_count = b.Length - n - s.Length + 1;
            for (int i = 0; i < n_s_count; i++)
            {
                bool matched = true;
                for (int j = 0; j < s.Length; j++)
                {
                    if (b[i + j + n] != s[j])
                    {
                        matched = false;
                        break;
                    }
                }
                if (matched)
                    return i;
            }
            return -1;
        }

        //获取PRN号对应的Prn类型，
        public static GGA_Prn_Type GetPrnType(int prn)
        {
            // Ranges are 1–32, 33–64 and 65–96; 0, negatives and anything above 96 are UNKNOW.
            if (prn >= 1 && prn <= 32)
                return GGA_Prn_Type.GPS;
            if (prn >= 33 && prn <= 64)
                return GGA_Prn_Type.SBAS;
            if (prn >= 65 && prn <= 96)
                return GGA_Prn_Type.GLONASS;
            return GGA_Prn_Type.UNKNOW;
        }

        #region SBAS satellite prn and its name
        /// <summary>
        /// Eight SBAS service names in fixed order, static and protected so every subclass shares
        /// the same array.
        /// </summary>
        protected static string[] strSBASPrns = new string[]{
            "WAAS-EAST","WAAS-WEST","EGNOS-ESA","EGNOS-EC","EGNOS-EPDA","MSAS","GAGAN-NSLC","QZSS"
        };
        #endregion
    }
}
