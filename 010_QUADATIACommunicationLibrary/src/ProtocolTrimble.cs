/*
 * Turns the byte stream from a Trimble GPS receiver into the position, time, DOP, RMS, satellite
 * and base records held in Msg, and builds the configuration commands written back to the
 * receiver. SearchOne cuts checksummed frames out of the receive buffer and joins the pages of
 * type 0x40 frames. SaveSubRecords splits the joined payload into sub-records kept in the
 * m_bz40h_* fields, and Analyze decodes those fields, plus any pending GGA sentence when FromNmea
 * is set, clearing each one after use. The page state in msgPageID, msgPageCurIndex, msgPageCount
 * and m_bz40h_All carries over between SearchOne calls, so a set may span several reads. The setup
 * and logging methods build lists of ITrimbleSerialize records, wrap them with
 * CreateApplicationFile and GetAppFileCommand and write them, while TestConnect and
 * GetBoardInformation poll Comm in command mode for a reply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using QUADATIA.Data;
using QUADATIA.CommunicationLibrary.Time;
using System.Threading;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// Trimble协议
    /// </summary>
    public class ProtocolTrimble : ProtocolGps
    {
        #region 成员变量

        /// <summary>
        /// 0x01
        /// </summary>
        protected byte[] m_bz40h_1 = null;
        /// <summary>
        /// 0x02
        /// </summary>
        protected byte[] m_bz40h_2 = null;
        /// <summary>
        /// 0x06
        /// </summary>
        protected byte[] m_bz40h_6 = null;
        /// <summary>
        /// 0x09
        /// </summary>
        protected byte[] m_bz40h_9 = null;
        /// <summary>
        /// 0x0C
        /// </summary>
        protected byte[] m_bz40h_12 = null;
        /// <summary>
        /// 0x22
        /// </summary>
        protected byte[] m_bz40h_34 = null;
        /// <summary>
        /// 0x10
        /// </summary>
        protected byte[] m_bz40h_16 = null;
        /// <summary>
        /// 0x23
        /// </summary>
        protected byte[] m_bz40h_35 = null;

        /// <summary>
        /// Page ID of the multi-page 0x40 set being assembled, taken from frame byte 4 of its page
        /// 0. A later page is appended only while its page ID equals this value; a page with any
        /// other ID, unless it is a page 0, discards the partial set.
        /// </summary>
        protected byte msgPageID;

        /// <summary>
        /// Index of the last page appended to m_bz40h_All. The next page is accepted only if its
        /// index is exactly one greater, so pages must arrive in order with none missing.
        /// </summary>
        protected byte msgPageCurIndex;

        /// <summary>
        /// Index of the final page of the current set, from frame byte 6 of page 0. The set is
        /// complete when msgPageCurIndex reaches it, so a record that fits in one frame arrives as
        /// page 0 of 0 and is delivered at once.
        /// </summary>
        protected byte msgPageCount;

        /// <summary>
        /// 串口
        /// </summary>
        public byte Port = 1;

        /// <summary>
        /// 解析NMEA
        /// </summary>
        public bool FromNmea = true;

        /// <summary>
        /// 保存多页拼接的数据
        /// </summary>
        protected List<byte> m_bz40h_All = new List<byte>();

        #endregion

        #region 构造方法

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="comm"></param>
        public ProtocolTrimble(ICommunication comm)
            : base(new TrimbleData(), comm)
        {
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="comm"></param>
        public ProtocolTrimble(System.IO.Ports.SerialPort comm)
            : base(new TrimbleData(), comm)
        {
        }

        #endregion

        #region 修改有效数据
        /// <summary>
        /// Adjusts a freshly decoded position according to its solution type and the base-station
        /// state kept in TrimbleData. Analyze calls it once per pass, after the NMEA and binary
        /// sources are both decoded, passing Msg.Position.Data, so the changes land directly on the
        /// shared position.
        /// </summary>
        void setData(GpsPoint g)
        {
            // The cast relies on Msg being the TrimbleData created by the constructors.
            // m_bl_IsBase is set by SetBase and cleared by SetRover and FixNone, and bp is the
            // coordinate SetBase stored.
            TrimbleData trimble = this.Msg as TrimbleData;

            //固定基站时加入基站坐标
            if (trimble.m_bl_IsBase)
            {
                // A stored base coordinate with any component equal to zero counts as unset, so
                // the first position decoded while in base mode becomes the fixed coordinate.
                // Example: SetBase given B=30, L=114, H=0 leaves H zero, so bp is replaced by the
                // current WGS84 position on the next pass.
                if (trimble.bp.B == 0 || trimble.bp.L == 0 || trimble.bp.H == 0)
                    trimble.bp = g.Blh84;
                // From here on, every position reported in base mode is the stored coordinate,
                // whatever the receiver itself computed.
                g.Blh84 = trimble.bp;

                // Forcing the type sends this point into the base branch below, whichever solution
                // type the receiver reported.
                g.PositionType = GpsPositionType.基准站;
            }

            //基准站状态
            if (g.PositionType == GpsPositionType.基准站)
            {
                // A base report carries no satellite count, log value or RMS, so all of them are
                // zeroed before returning.
                g.SharedNum = 0;
                g.log = 0;
                g.XRms = g.YRms = g.HRms = 0;
                return;
            }

            //精度不足
            if (g.PositionType == GpsPositionType.单点定位)
            {
                // Single-point solutions keep their RMS values but drop the satellite count and
                // the log value.
                g.SharedNum = 0;
                g.log = 0;
                return;
            }

            //定位没有初始化以前的结果视为无效解
            if (g.PositionType == GpsPositionType.无定位)
            {
                g = new GpsPoint();
                return;
            }

            //差分解
            if (g.PositionType == GpsPositionType.固定解 ||
                 g.PositionType == GpsPositionType.浮点解 ||
                 g.PositionType == GpsPositionType.伪距差分)
            {
                // For the three differential types a log value of zero is raised to 1 and any
                // nonzero value is kept. Types not matched by any branch, such as an invalid
                // solution, leave the point as decoded.
                if (g.log == 0)
                    g.log = 1;
                return;
            }
        }
        #endregion

        #region 内部方法

        /// <summary>
        /// 从Comm中提取协议内容，并将其存入Msg
        /// </summary>
        /// <remarks>
        /// 根据接收到的字节流，匹配Trimble传输协议，提取子协议存入相应的消息结构中，从字节流中删除
        /// </remarks>

        public override void SearchOne(List<byte> buf)
        {
            #region NMEA
            // With FromNmea set, the base-class search runs on the same buffer both before the
            // binary scan and again after it; with it cleared only the binary frames are
            // extracted.
            if (this.FromNmea)
                base.SearchOne(buf);
            #endregion

            #region Trimble

            //搜寻协议的开始
            int index = 0;
            // type, msgPage, msgPageCurIdx and msgPageTotalNum hold header bytes 2, 4, 5 and 6 of
            // the frame currently being consumed; they are local, unlike the page fields of the
            // class.
            byte type = 0;

            byte msgPage = 0;
            byte msgPageCurIdx = 0;
            byte msgPageTotalNum = 0;

            // Frame layout as read below: 0x02, one byte counted only by the checksum, type,
            // length n, page ID, page index, page count, n-3 payload bytes, checksum, 0x03, for
            // n+6 bytes in all. Example: n=10 gives a 16-byte frame with 7 payload bytes at
            // offsets 7 to 13, the checksum at 14 and 0x03 at 15. Fewer than 10 bytes left ends
            // the scan and leaves them for the next call.
            while (index < buf.Count)
            {
                //小于一条记录的最小值时，退出解析
                if (buf.Count - index < 10)
                    break;

                // Only a 0x02 byte can start a frame. Any other byte, or a 0x02 whose frame does
                // not end in 0x03, is stepped over by the index increment at the bottom and stays
                // in buf.
                if (buf[index] == 0x02)
                {
                    // The length byte counts the three page bytes plus the payload, so the whole
                    // frame occupies lenAll + 6 bytes; when fewer are buffered the scan stops and
                    // waits for the rest.
                    byte lenAll = buf[index + 3];

                    //长度不足以包含页信息时，不是有效记录
                    if (lenAll < 3)
                    {
                        // A length below 3 cannot hold the page ID, index and count, so this 0x02
                        // is treated as ordinary data and the scan moves one byte on.
                        index++;
                        continue;
                    }

                    //长度不足时，退出解析
                    if (buf.Count < index + lenAll + 6)
                        break;

                    // The end byte must sit exactly lenAll + 5 past the start; if it does not,
                    // this 0x02 is not taken as a frame start and scanning moves on by one byte.
                    if (buf[index + lenAll + 5] == 0x03)
                    {
                        //校验检查
                        UInt32 check = 0;
                        // The checksum is the sum of bytes 1 through lenAll + 3, everything
                        // between the 0x02 and the checksum byte, taken modulo 256. Example: bytes
                        // 0x00, 0x40, 0x03, 0x00, 0x00, 0x00 sum to 0x43, so the checksum byte
                        // must be 0x43.
                        for (int i = index + 1; i < index + lenAll + 4; i++)
                            check += buf[i];
                        check %= 256;
                        if (check != buf[index + lenAll + 4])
                        {
                            // 数据错误，移除该记录
                            buf.RemoveRange(index, lenAll + 6);
                            // After a failed frame is removed, the following byte slides down to
                            // index, so the loop continues without advancing.
                            continue;
                        }

                        // The payload excludes the three page bytes, so lenAll = 3 gives an empty
                        // array that still takes part in page assembly.
                        byte[] bufLoad = new byte[lenAll - 3];
                        buf.CopyTo(index + 7, bufLoad, 0, lenAll - 3);

                        // The header bytes are read before the frame is removed, since RemoveRange
                        // shifts the later bytes down to index.
                        type = buf[index + 2];
                        msgPage = buf[index + 4];
                        msgPageCurIdx = buf[index + 5];
                        msgPageTotalNum = buf[index + 6];

                        //移除该记录
                        buf.RemoveRange(index, lenAll + 6);

                        //组合Trimble主协议
                        if (type != 0x40)
                            continue;

                        // Page 0 always starts a new set and drops any partly assembled one. A set
                        // of 0/0 is complete immediately; a set announced as 0/2 waits for pages 1
                        // and 2, after which the three payloads are passed to SaveSubRecords
                        // joined in arrival order.
                        if (msgPageCurIdx == 0) // 0/n
                        {
                            msgPageID = msgPage;
                            msgPageCurIndex = msgPageCurIdx;
                            msgPageCount = msgPageTotalNum;
                            this.m_bz40h_All.Clear();
                            this.m_bz40h_All.AddRange(bufLoad);
                            if (msgPageCurIndex == msgPageCount)
                            {
                                // The joined bytes are copied out before m_bz40h_All is cleared,
                                // so SaveSubRecords works on an array of its own.
                                byte[] touse = new byte[m_bz40h_All.Count];
                                m_bz40h_All.CopyTo(touse);
                                SaveSubRecords(touse);
                                m_bz40h_All.Clear();
                            }
                        }
                        else if (msgPage == msgPageID) // i/n
                        {
                            // A page out of order or repeated is dropped, but the partial set is
                            // kept and can still complete if the expected page arrives later.
                            // Example: after 0/2, an arriving 2/2 is ignored while msgPageCurIndex
                            // stays 0.
                            if (msgPageCurIdx != msgPageCurIndex + 1) continue;
                            m_bz40h_All.AddRange(bufLoad);
                            msgPageCurIndex = msgPageCurIdx;
                            if (msgPageCurIndex == msgPageCount)
                            {
                                byte[] touse = new byte[m_bz40h_All.Count];
                                m_bz40h_All.CopyTo(touse);
                                SaveSubRecords(touse);
                                m_bz40h_All.Clear();
                            }
                        }
                        else
                            m_bz40h_All.Clear();

                        // Every checked frame, whatever its type and whether or not it completed a
                        // set, has been removed from buf, so the scan resumes at the same index.
                        continue;
                    }
                }
                index++;
            }
            #endregion

            #region NMEA
            // The second base-class search sees the buffer with the Trimble frames already taken
            // out of it.
            if (this.FromNmea)
                base.SearchOne(buf);
            #endregion
        }

        /// <summary>
        /// 把Trimble主协议中子协议信息保存到相应的以消息中
        /// </summary>
        private void SaveSubRecords(byte[] b)
        {
            // Walks the joined payload as a chain of sub-records, each a type byte, a length byte
            // n and n data bytes. Each stored array includes the two header bytes, so the offsets
            // Analyze reads count from the type byte. Example: a payload beginning 01 09 followed
            // by nine bytes gives an 11-byte record for type 0x01, and the walk continues at
            // offset 11.
            int index = 0;
            byte pageType;
            byte pageLen;
            // At least the type and length bytes must remain for another sub-record to be read.
            while (index + 1 < b.Length)
            {
                pageType = b[index];
                pageLen = b[index + 1];
                // A sub-record that runs past the end stops the walk; records already stored from
                // earlier in this payload are kept.
                if (index + pageLen + 2 > b.Length)
                    return;
                byte[] tmp = new byte[pageLen + 2];
                Array.Copy(b, index, tmp, 0, pageLen + 2);
                index += pageLen + 2;
                // Minimum sizes cover the last byte Analyze reads: 0x01 reads up to offset 10 so
                // needs 11, 0x02 and 0x06 read doubles at 2, 10 and 18 so need 26, 0x09 reads
                // floats at 2, 6 and 10 so needs 14, 0x0C reads up to offset 21 so needs 22, and
                // 0x23 reads up to offset 36 so needs 37. A shorter record is skipped; a later
                // record of one type replaces an earlier one.
                if (pageType == 0x01 && tmp.Length >= 11)
                    this.m_bz40h_1 = tmp;
                else if (pageType == 0x02 && tmp.Length >= 26)
                    this.m_bz40h_2 = tmp;
                else if (pageType == 0x06 && tmp.Length >= 26)
                    this.m_bz40h_6 = tmp;
                else if (pageType == 0x09 && tmp.Length >= 14)
                    this.m_bz40h_9 = tmp;
                else if (pageType == 0x0C && tmp.Length >= 22)
                    this.m_bz40h_12 = tmp;
                else if (pageType == 0x22)
                    this.m_bz40h_34 = tmp;
                else if (pageType == 0x10)
                    this.m_bz40h_16 = tmp;
                else if (pageType == 0x23 && tmp.Length >= 37)
                    this.m_bz40h_35 = tmp;
            }
        }

        /// <summary>
        /// 分析协议的内容
        /// </summary>
        public override void Analyze()
        {
            // hasPos records whether any source in this pass touched the position, so setData and
            // the Position update run once at the end instead of once per source.
            bool hasPos = false;

            #region NMEA
            // The pending GGA sentence is decoded only when FromNmea is set, and it is cleared at
            // the end of this block so the same sentence is not decoded on the next pass.
            if (nmeaGGA != null && this.FromNmea) 
            {
                // Fields are used by position after splitting on Trimble.NmeaSeparator: 1 time, 2
                // to 5 latitude and longitude with hemisphere, 6 quality, 7 satellite count, 8 the
                // value stored as XRms, 9 altitude, 11 undulation, 13 the value stored as log and
                // 14 the reference station ID, so the sentence must split into at least 15 fields.
                string str = System.Text.Encoding.ASCII.GetString(nmeaGGA, 0, nmeaGGA.Length);
                string[] str_br = str.Split(Trimble.NmeaSeparator.ToCharArray());
                // An empty time field leaves Msg.Time untouched, while the position fields below
                // are still decoded.
                if (str_br[1] != string.Empty)
                {
                    int year = 1981;
                    int month = 1;
                    int day = 1;
                    // Time is read as hhmmss with fractional seconds rounded to the nearest
                    // second. Example: 123456.7 gives h=12, min=34 and s=(int)(56.7+0.5)=57.
                    int h = (int)MyParse(str_br[1].Substring(0, 2));
                    int min = (int)MyParse(str_br[1].Substring(2, 2));
                    int s = (int)(MyParse(str_br[1].Substring(4)) + 0.5);
                    // The sentence carries no date, so year, month and day come from whatever time
                    // was last stored in Msg.Time by this or any other source.
                    DateTime time = Msg.Time.Data;
                    year = time.Year;
                    month = time.Month;
                    day = time.Day;
                    // Any value that needs clamping clears this flag; the rebuilt time is still
                    // stored, but Time.GetNew is not raised for it.
                    bool value = true;
                    if (year < 1981)
                    {
                        year = 1981;
                        value = false;
                    }

                    if (year > 2100)
                    {
                        year = 2100;
                        value = false;
                    }

                    if (month < 1)
                    {
                        month = 1;
                        value = false;
                    }

                    if (month > 12)
                    {
                        month = 12;
                        value = false;
                    }

                    if (day < 1)
                    {
                        day = 1;
                        value = false;
                    }

                    if (day > 31)
                    {
                        day = 20;       
                        value = false;
                    }

                    if (h < 0)
                    {
                        h = 0;
                        value = false;
                    }
                    if (h > 24)
                    {
                        h = 20;
                        value = false;
                    }

                    if (min < 0)
                    {
                        min = 0;
                        value = false;
                    }

                    if (min > 60)
                    {
                        min = 20;
                        value = false;
                    }

                    if (s < 0)
                    {
                        s = 0;
                        value = false;
                    }

                    if (s > 60)
                    {
                        s = 20;
                        value = false;
                    }
                    // Rounding can yield s=60, which carries into minutes, hours and the next day.
                    // Example: 235959.6 rounds to s=60, giving 23:60:00, then 24:00:00, then
                    // 00:00:00 with ChangeDay set, so one day is added to the stored date.
                    bool ChangeDay = false;
                    if (s == 60)
                    {
                        s = 0;
                        min++;
                    }

                    if (min == 60)
                    {
                        min = 0;
                        h++;
                    }

                    if (h == 24)
                    {
                        h = 0;
                        ChangeDay = true;
                    }
                    // The day is added after construction because DateTime cannot take hour 24,
                    // and AddDays handles the rollover across the end of a month or year.
                    Msg.Time.Data = new DateTime(year, month, day, h, min, s);
                    if (ChangeDay) Msg.Time.Data = Msg.Time.Data.AddDays(1);
                    if (value) Msg.Time.GetNew = true;
                }
                // An empty latitude field sets B to zero rather than keeping the previous value.
                if (str_br[2] == string.Empty)
                    Msg.Position.Data.Blh84.B = 0;
                else
                {
                    // Dms.FromString converts the degrees-and-minutes text into B; the south
                    // marker, in either of its two accepted forms, negates the result.
                    Dms.FromString(str_br[2], Dms.StringType.DM, true, out Msg.Position.Data.Blh84.B);
                    if (str_br[3] == Trimble.NmeaSouth || str_br[3] == Trimble.NmeaSouthAlt)
                        Msg.Position.Data.Blh84.B *= -1;
                }

                if (str_br[4] == string.Empty )
                    Msg.Position.Data.Blh84.L = 0;
                else
                {
                    // Longitude goes through the same conversion and is negated for the west
                    // marker in either accepted form; an empty field sets L to zero.
                    Dms.FromString(str_br[4], Dms.StringType.DM, false, out Msg.Position.Data.Blh84.L);
                    if (str_br[5] == Trimble.NmeaWest || str_br[5] == Trimble.NmeaWestAlt)
                        Msg.Position.Data.Blh84.L *= -1;
                }
                // An empty altitude field gives zero before the undulation is added below.
                Msg.Position.Data.Blh84.H = (str_br[9] == string.Empty ? 0 : MyParse(str_br[9]));
                // Each GGA quality code, through the Trimble constants, selects a solution type.
                // An empty field falls with the first two codes to no fix, two codes map to
                // single-point and two to pseudorange differential, and any code not listed
                // becomes an invalid solution.
                switch (str_br[6])
                {
                    case "":
                    case Trimble.GgaQuality1:
                    case Trimble.GgaQuality2:
                        Msg.Position.Data.PositionType = GpsPositionType.无定位;
                        break;
                    case Trimble.GgaQuality3:
                        Msg.Position.Data.PositionType = GpsPositionType.单点定位;
                        break;
                    case Trimble.GgaQuality4:
                        Msg.Position.Data.PositionType = GpsPositionType.伪距差分;
                        break;
                    case Trimble.GgaQuality5:
                        Msg.Position.Data.PositionType = GpsPositionType.固定解;
                        break;
                    case Trimble.GgaQuality6:
                        Msg.Position.Data.PositionType = GpsPositionType.浮点解;
                        break;
                    case Trimble.GgaQuality7:
                        Msg.Position.Data.PositionType = GpsPositionType.伪距差分;
                        break;
                    case Trimble.GgaQuality8:
                        Msg.Position.Data.PositionType = GpsPositionType.基准站;
                        break;
                    case Trimble.GgaQuality9:
                        Msg.Position.Data.PositionType = GpsPositionType.单点定位;
                        break;
                    default:
                        Msg.Position.Data.PositionType = GpsPositionType.无效解;
                        break;
                }
                // The satellite count is taken only for types whose enum value is not above 伪距差分;
                // for the rest SharedNum keeps its previous value.
                if (Msg.Position.Data.PositionType <= GpsPositionType.伪距差分)
                {
                    Msg.Position.Data.SharedNum = (int)MyParse(str_br[7]);
                }
                // YRms and HRms are zeroed because the sentence supplies only the one value stored
                // in XRms.
                Msg.Position.Data.XRms = MyParse(str_br[8]);
                Msg.Position.Data.undulation = MyParse(str_br[11]);
                Msg.Position.Data.log = MyParse(str_br[13]);
                Msg.Position.Data.YRms = Msg.Position.Data.HRms = 0;
                // Adding the separation from field 11 to the altitude from field 9 makes the
                // stored H their sum. Example: altitude 50.0 and undulation -10.5 store 39.5.
                Msg.Position.Data.Blh84.H += Msg.Position.Data.undulation;
                Msg.Position.Data.ReferenceStationID = str_br[14];
                hasPos = true;
                
                nmeaGGA = null;
            }
            // With FromNmea set, base.Analyze runs here, between the GGA block and the binary
            // sub-records, and again after the binary block.
            if (FromNmea) 
                base.Analyze();

            #endregion

            #region Trimble

            // The 0x01 sub-record carries time and fix status: a 4-byte big-endian value at offset
            // 2, divided by 1000 to give seconds, a week number at 6, a satellite count at 8 and
            // two flag bytes at 9 and 10. Decoding it alone sets hasPos and Position.GetNew.
            if (m_bz40h_1 != null)
            {
                hasPos = true;
                uint time = GetUInt32(m_bz40h_1, 2);
                ushort wn = GetUInt16(m_bz40h_1, 6);
                // t is seconds of the week, split into whole and fractional parts for TimeTrans,
                // which turns week and seconds into the calendar fields used for the DateTime.
                // Example: 345600000 gives t=345600, exactly four days into the week.
                double t = time / 1000;
                TimeTrans.GPStime gt = new TimeTrans.GPStime();
                gt.s = (int)t;
                gt.ds = t - gt.s;
                gt.wn = wn;
                TimeTrans.UTCtime sTime = TimeTrans.GPSTime2CMTime(gt);
                // Fractional seconds are dropped when the DateTime is built, and Time.GetNew is
                // raised unconditionally, unlike the GGA path.
                Msg.Time.Data = new DateTime((int)sTime.Y, (int)sTime.M, (int)sTime.D, (int)sTime.H, (int)sTime.Min, (int)sTime.s);
                Msg.Time.GetNew = true;
                byte fix1 = m_bz40h_1[9];
                byte fix2 = m_bz40h_1[10];

                byte fix10 = (byte)(fix1 & 0x01);
                byte fix16 = (byte)(fix1 & 0x10);
                byte fix32 = (byte)(fix1 & 0x20);
                byte fix64 = (byte)(fix1 & 0x40);
                byte fix128 = (byte)(fix1 & 0x80);
                byte fix1_1 = (byte)(fix2 & 0x01);
                byte fix1_2 = (byte)(fix2 & 0x02);
                byte fix1_4 = (byte)(fix2 & 0x04);
                byte fix1_8 = (byte)(fix2 & 0x08);
                byte fix1_16 = (byte)(fix2 & 0x10);
                // Flag byte 10 bit 0 clear means no differential correction; flag byte 9 bit 0
                // then decides between no fix and single-point.
                if (fix1_1 == 0)
                {
                    if (fix10 == 0)
                    {
                        Msg.Position.Data.PositionType = GpsPositionType.无定位;
                    }
                    else
                    {
                        Msg.Position.Data.PositionType = GpsPositionType.单点定位;
                    }
                    if (fix16 == 1 || fix32 == 1 || fix64 == 1 || fix128 == 1)
                    {
                        Msg.Position.Data.PositionType = GpsPositionType.无效解;
                    }
                }
                else
                {
                    // With flag byte 10 bit 0 set: bit 1 clear gives pseudorange differential; bit
                    // 1 set with bit 2 clear gives float; bits 1 and 2 set with bit 3 clear give
                    // fixed; bits 1, 2 and 3 set give float. Example: 0x07 yields fixed, 0x0F and
                    // 0x03 yield float. The satellite count at byte 8 is stored only on this
                    // branch.
                    if (fix1_2 == 0)
                    {
                        Msg.Position.Data.PositionType = GpsPositionType.伪距差分;
                        Msg.Position.Data.SharedNum = m_bz40h_1[8];
                    }
                    else
                    {
                        if (fix1_4 == 0)
                        {
                            Msg.Position.Data.PositionType = GpsPositionType.浮点解;
                        }
                        else if (fix1_8 == 0)
                        {
                            Msg.Position.Data.PositionType = GpsPositionType.固定解;
                        }
                        else
                        {
                            Msg.Position.Data.PositionType = GpsPositionType.浮点解;
                        }
                        Msg.Position.Data.SharedNum = m_bz40h_1[8];
                    }
                    if (fix1_16 == 1)
                    {
                        Msg.Position.Data.PositionType = GpsPositionType.基准站;
                    }
                }
                // Each sub-record field is cleared once decoded, so a later Analyze with no new
                // frame leaves that part of Msg unchanged.
                m_bz40h_1 = null;
                Msg.Position.GetNew = true;
            }
            if (m_bz40h_2 != null)
            {
                // The 0x02 sub-record holds latitude, longitude and height as big-endian doubles
                // at offsets 2, 10 and 18, stored straight into Blh84 without the
                // degrees-and-minutes conversion the GGA path uses.
                Msg.Position.Data.Blh84.B = GetDouble(m_bz40h_2, 2);
                Msg.Position.Data.Blh84.L = GetDouble(m_bz40h_2, 10);
                Msg.Position.Data.Blh84.H = GetDouble(m_bz40h_2, 18);
                hasPos = true;
                m_bz40h_2 = null;
                Msg.Position.GetNew = true;
            }
            if (m_bz40h_6 != null)
            {
                // The 0x06 sub-record fills BaseDistance with three big-endian doubles at 2, 10
                // and 18; it does not set hasPos, so on its own it does not trigger setData.
                Msg.BaseDistance.Data.X = GetDouble(m_bz40h_6, 2);
                Msg.BaseDistance.Data.Y = GetDouble(m_bz40h_6, 10);
                Msg.BaseDistance.Data.Z = GetDouble(m_bz40h_6, 18);
                Msg.BaseDistance.GetNew = true;
                m_bz40h_6 = null;
            }
            if (m_bz40h_9 != null)
            {
                // DOP values are rounded to four decimals and always written, but DOP and Pdop are
                // flagged new only when PDOP is positive. Example: a PDOP of 0 leaves both GetNew
                // flags untouched.
                Msg.DOP.Data.PDop = Math.Round(GetSingle(m_bz40h_9, 2), 4);
                Msg.DOP.Data.HDop = Math.Round(GetSingle(m_bz40h_9, 6), 4);
                Msg.DOP.Data.VDop = Math.Round(GetSingle(m_bz40h_9, 10), 4);
                if (Msg.DOP.Data.PDop > 0)
                {
                    Msg.Pdop.Data = Msg.DOP.Data.PDop;
                    Msg.DOP.GetNew = true;
                    Msg.Pdop.GetNew = true;
                }
                m_bz40h_9 = null;
            }
            if (m_bz40h_12 != null)
            {
                // The 0x0C sub-record is read at offsets 6, 10 and 18: the value at 6 goes to yrms
                // and the one at 10 to xrms, while bytes 2 to 5 and 14 to 17 are not read.
                Msg.Rms.Data.yrms = GetSingle(m_bz40h_12, 6);
                Msg.Rms.Data.xrms = GetSingle(m_bz40h_12, 10);
                Msg.Rms.Data.hrms = GetSingle(m_bz40h_12, 18);
                hasPos = true;
                m_bz40h_12 = null;
                Msg.Rms.GetNew = true;
            }
            if (m_bz40h_34 != null)
            {
                // The satellite table is rebuilt from this record alone, so satellites missing
                // from it disappear from Ephemeris.
                Msg.Ephemeris.Data.Clear();
                satellite s;

                // After the length byte the record holds one byte and then 10-byte blocks, so the
                // count is (length - 1) / 10 and any leftover bytes are ignored. Example: length
                // 41 gives 4 satellites, with blocks starting at offsets 3, 13, 23 and 33.
                int Num = (m_bz40h_34[1] - 1) / 10;

                Msg.Position.Data.TrackNum[0] = Num;
                hasPos = true;
                for (int i = 0; i < Num; i++)
                {
                    s = new satellite();
                    s.Prn = m_bz40h_34[i * 10 + 3];
                    // A system byte of 2 at block offset 1 adds 64 to the PRN used as the table
                    // key and sets the Glonass flag in GpsInformation.
                    if (m_bz40h_34[i * 10 + 4] == 2)
                    {
                        s.Prn += 64;
                        Msg.GpsInformation.Data.Glonass = true;
                    }
                    s.Elevation = (byte)m_bz40h_34[i * 10 + 7];
                    // Elevation is the single byte at block offset 4 and azimuth the big-endian
                    // 16-bit value at block offsets 5 and 6.
                    s.Azimuth = GetUInt16(m_bz40h_34, i * 10 + 8);
                    // Signal-to-noise bytes at block offsets 7 and 8 are divided by 4 before
                    // storing. Example: a raw byte of 180 gives 45.
                    s.SignalToNoiseL1 = (int)(m_bz40h_34[i * 10 + 10] / 4 + 0.5);
                    s.SignalToNoiseL2 = (int)(m_bz40h_34[i * 10 + 11] / 4 + 0.5);
                    // A PRN repeated within one record updates the entry added earlier in this
                    // loop rather than throwing on a duplicate key.
                    if (Msg.Ephemeris.Data.ContainsKey(s.Prn))
                    {
                        Msg.Ephemeris.Data[s.Prn].Elevation = s.Elevation;
                        Msg.Ephemeris.Data[s.Prn].Azimuth = s.Azimuth;
                        Msg.Ephemeris.Data[s.Prn].SignalToNoiseL1 = s.SignalToNoiseL1;
                        Msg.Ephemeris.Data[s.Prn].SignalToNoiseL2 = s.SignalToNoiseL2;
                    }
                    else
                        Msg.Ephemeris.Data.Add(s.Prn, s);

                }
                Msg.Ephemeris.GetNew = true;
                m_bz40h_34 = null;
            }
            if (m_bz40h_35 != null)
            {
                // Bit 2 of the byte at offset 2 marks the base position valid; the coordinates are
                // big-endian doubles at 13, 21 and 29, flagged as latitude, longitude and height.
                Msg.BasePos.Data.valid = 4 == (m_bz40h_35[2] & 4);
                Msg.BasePos.Data.posBLH.B = GetDouble(m_bz40h_35, 13);
                Msg.BasePos.Data.posBLH.L = GetDouble(m_bz40h_35, 21);
                Msg.BasePos.Data.posBLH.H = GetDouble(m_bz40h_35, 29);
                Msg.BasePos.Data.IsBLH = true;
                Msg.BasePos.GetNew = true;
                m_bz40h_35 = null;
            }
            #endregion


            #region NMEA
            if (FromNmea)
                base.Analyze();

            #endregion

            // setData runs once on the merged result after all sources, so base-mode pinning and
            // the per-type cleanup apply to whichever source wrote the position last.
            if (hasPos)
            {
                setData(Msg.Position.Data);
                Msg.Position.GetNew = true;
            }

        }
        #endregion

        #region 外部方法

        /// <summary>
        /// 测试GPS板卡连接
        /// </summary>
        /// <returns></returns>
        public override bool TestConnect()
        {
            // A closed port returns false at once, without touching the run mode.
            if (!Comm.IsOpen) return false;

            // The run mode is switched to Command so the reply can be read straight from Comm; if
            // WaitCommSingel(500) returns false the saved mode is restored and false is returned.
            CommTransStatus.RunMode preMode = CTS.Mode;
            CTS.Mode = CommTransStatus.RunMode.Command;

            if (!WaitCommSingel(500))
            {
                CTS.Mode = preMode;
                return false;
            }
            // Command 6 is sent with no data, and the answer is looked for as a frame of type
            // 0x07.
            byte[] testCmd = Trimble.CreateTrimbleCommand(6, null);
            int strattime = Environment.TickCount;
            List<byte> com = new List<byte>();
            Comm.Write(testCmd, 0, testCmd.Length);
            // Polls for up to 2000 ms of TickCount time, sleeping 100 ms whenever no bytes are
            // waiting and after each batch has been scanned.
            while (Environment.TickCount - strattime < 2000)
            {
                int bytesToRead = Comm.BytesToRead;
                if (bytesToRead == 0)
                {
                    Thread.Sleep(100); continue;
                }

                byte[] buf = new byte[bytesToRead];
                Comm.Read(buf, 0, bytesToRead);
                com.AddRange(buf);

                // Bytes are dropped one at a time until a 0x02 starts a frame whose type is 0x07,
                // length at least 19 and end byte 0x03 at length + 5; a frame not yet fully
                // buffered waits for more data. The checksum is not checked on this path.
                while (com.Count > 3)
                {
                    if (com[0] == 0x02)
                    {
                        byte len = com[3];
                        if (com.Count < len + 6)
                            break;
                        if (com[2] != 0x07 || len < 19 || com[len + 5] != 0x03)
                        {
                            com.RemoveAt(0);
                            continue;
                        }

                        // The serial number is the eight bytes from frame offset 4, each byte
                        // taken as one char.
                        char[] sn = new char[8];
                        int c;
                        for (c = 0; c < 8; c++)
                            sn[c] = (char)com[c + 4];
                        Msg.GpsInformation.Data.SN = new string(sn);

                        char[] firmware = new char[5];
                        for (int i = 0; i < 5; i++)
                            firmware[i] = (char)com[i + 20];
                        // Five chars at offsets 20 to 24 are parsed as a number and divided by
                        // 100. Example: 00312 becomes 3.12. A length of at least 19 makes the
                        // frame 25 bytes or more, so offset 24 lies inside it.
                        Msg.GpsInformation.Data.Firmware = (double.Parse(new string(firmware)) / 100d).ToString();

                        // Both success and timeout set Data mode, not the mode saved on entry.
                        CTS.Mode = CommTransStatus.RunMode.Data;
                        return true;
                    }
                    else
                        com.RemoveAt(0);
                }
                Thread.Sleep(100);
            }
            CTS.Mode = CommTransStatus.RunMode.Data;
            return false;
        }

        /// <summary>
        /// 配置板卡工作模式为基准站模式
        /// </summary>
        /// <param name="baseProperty">基准站配置参数</param>
        /// <param name="LastErrorString">错误信息</param>
        /// <returns>配置成功返回true，否则返回false</returns>
        public override bool SetBase(BaseProperty baseProperty, ref string LastErrorString)
        {
            // Records go into the file in this order: all outputs off on port 2, the correction
            // output, the base coordinate, general control, serial port 2 settings, base survey
            // mode and tracking.
            List<Trimble.ITrimbleSerialize> config = new List<Trimble.ITrimbleSerialize>();
            Trimble.Command cmdALLMSGOff = new Trimble.Command();
            cmdALLMSGOff.Frequency = Trimble.CommandFrequency.MS_OFF;
            cmdALLMSGOff.ID = Trimble.CommandTypes.ALLMSG;
            cmdALLMSGOff.port = 2;
            Trimble.BaseNode baseNode = new Trimble.BaseNode();
            baseNode.Latitude = baseProperty.BLH84.B;
            baseNode.Longitude = baseProperty.BLH84.L;
            baseNode.Altitude = baseProperty.BLH84.H;
            Trimble.Command dataout = null;
            // RTCM23 and any type not listed produce an RTCM record; a BaseType of RTD selects the
            // older RTCM v2 flag. Every choice outputs once per 1000 ms on port 2.
            switch (baseProperty.RefType_Out)
            {
                case RefType.RTCM23:
                default:
                    dataout = new Trimble.CommandRtcm();
                    Trimble.CommandRtcm rtcm23 = dataout as Trimble.CommandRtcm;
                    rtcm23.port = 2;
                    rtcm23.Frequency = Trimble.CommandFrequency.MS___1000;
                    if (baseProperty.BaseType == BaseType.RTD)  
                    rtcm23.Flag = Trimble.CommandRtcm.RTCM_FLAG.RTCM_v2_app_old;
                    else
                    rtcm23.Flag = Trimble.CommandRtcm.RTCM_FLAG.RTCM_v2_app;
                    break;
                case RefType.RTCM30://RTCM3.0输出
                    dataout = new Trimble.CommandRtcm();
                    Trimble.CommandRtcm rtcm30 = dataout as Trimble.CommandRtcm;
                    rtcm30.port = 2;
                    rtcm30.Frequency = Trimble.CommandFrequency.MS___1000;
                    rtcm30.Flag = Trimble.CommandRtcm.RTCM_FLAG.RTCM_3;
                    break;
                case RefType.CMR://CMR输出
                    dataout = new Trimble.CommandCmr();
                    Trimble.CommandCmr cmr = dataout as Trimble.CommandCmr;
                    cmr.port = 2;
                    cmr.Frequency = Trimble.CommandFrequency.MS___1000;
                    cmr.Flag = Trimble.CommandCmr.CMR_FLAG.Compatiable4000;
                    break;
            }
            Trimble.GeneralControlRecord GC = new Trimble.GeneralControlRecord();
            // The elevation cutoff is cast to a byte, so values outside 0 to 255 wrap. Example:
            // 256 becomes 0.
            GC.ElevlationMask = (byte)baseProperty.ecutoff;
            GC.MeasurementRate = Trimble.MeasurementRate.Hz1;
            GC.Pse = Trimble.Positioning_Solution_Filter.ALL_TYPE;
            GC.RtkMode = Trimble.RtkMode.LOW_LATENCY;
            Trimble.SerialPortSetting SerialPort = new Trimble.SerialPortSetting();
            // Port 2 is set to 19200 baud with no parity; the correction output configured above
            // is also sent on port 2.
            SerialPort.Baudrate = Trimble.Baudrate.BR_19200;
            SerialPort.Parity = Trimble.Parity.None;
            SerialPort.Port = 2;
            Trimble.SurveyMode Mode = new Trimble.SurveyMode();
            Mode.SMT = Trimble.SurveyMode.SurveyModeType.Base;
            Trimble.Tracking TK = new Trimble.Tracking();

            config.Add(cmdALLMSGOff);
            config.Add(dataout);
            config.Add(baseNode);
            config.Add(GC);
            config.Add(SerialPort);
            config.Add(Mode);
            config.Add(TK);

            // CreateApplicationFile packs the records and GetAppFileCommand frames them into the
            // bytes written through Write.
            byte[] applicationFile = Trimble.CreateApplicationFile(config);
            byte[] s = Trimble.GetAppFileCommand(applicationFile);
            Write(s, 0, s.Length);
            //写入构造板卡时传入的基准站坐标
            (this.Msg as TrimbleData).m_bl_IsBase = true;
            (this.Msg as TrimbleData).bp = baseProperty.BLH84;
            // The base flag and coordinate are set right after the write with no reply read, so
            // setData pins positions from the next Analyze; true is returned unconditionally and
            // LastErrorString stays as passed in.
            return true;
        }

        /// <summary>
        /// 配置板卡工作模式为移动站模式
        /// </summary>
        /// <param name="roverProperty">移动站配置参数</param>
        /// <returns>配置成功返回true，否则返回false</returns>
        public override bool SetRover(RoverProperty roverProperty)
        {
            // Follows SetBase's sequence without a base coordinate or correction output, uses
            // rover survey mode and places an optional GGA output on port 2 just before tracking.
            List<Trimble.ITrimbleSerialize> config = new List<Trimble.ITrimbleSerialize>();
            Trimble.Command cmdALLMSGOff = new Trimble.Command();
            cmdALLMSGOff.Frequency = Trimble.CommandFrequency.MS_OFF;
            cmdALLMSGOff.ID = Trimble.CommandTypes.ALLMSG;
            cmdALLMSGOff.port = 2;
            config.Add(cmdALLMSGOff);
            Trimble.GeneralControlRecord GC = new Trimble.GeneralControlRecord();
            GC.ElevlationMask = (byte)roverProperty.ecutoff;
            GC.MeasurementRate = Trimble.MeasurementRate.Hz1;
            GC.Pse = Trimble.Positioning_Solution_Filter.ALL_TYPE;
            GC.RtkMode = Trimble.RtkMode.LOW_LATENCY;
            config.Add(GC);
            Trimble.SerialPortSetting SerialPort = new Trimble.SerialPortSetting();
            SerialPort.Baudrate = Trimble.Baudrate.BR_19200;
            SerialPort.Parity = Trimble.Parity.None;
            SerialPort.Port = 2;
            config.Add(SerialPort);
            Trimble.SurveyMode Mode = new Trimble.SurveyMode();
            Mode.SMT = Trimble.SurveyMode.SurveyModeType.Rover;
            config.Add(Mode);
            Trimble.Command gga;
            if (roverProperty.GgaNeed)
            {
                gga = new Trimble.Command();
                gga.ID = Trimble.CommandTypes.NMEA_GGA;
                gga.port = 2;
                // GgaInterval seconds are converted to milliseconds for ParseCommandFrequency.
                // Example: 1 becomes 1000.
                gga.Frequency = Trimble.ParseCommandFrequency(roverProperty.GgaInterval * 1000);
                config.Add(gga);
            }
            Trimble.Tracking TK = new Trimble.Tracking();
            config.Add(TK);
            byte[] applicationFile = Trimble.CreateApplicationFile(config);
            byte[] s = Trimble.GetAppFileCommand(applicationFile);
            // The base flag is cleared after the write, so setData stops overriding positions;
            // true is returned without reading a reply.
            Write(s, 0, s.Length);
            (this.Msg as TrimbleData).m_bl_IsBase = false;
            return true;
        }

        /// <summary>
        /// 重置RTK
        /// </summary>
        public override void ResetRTK()
        {
            // GPS and GLONASS satellites are first set to Disable and, after a pause, set back to
            // HeedHealth; the same two record objects are reused for both writes with only the
            // flag changed.
            List<Trimble.ITrimbleSerialize> config = new List<Trimble.ITrimbleSerialize>();
            Trimble.CommandGPS CMDG = new Trimble.CommandGPS();
            CMDG.SVFlag = Trimble.CommandSatelite.SVSTATES_FLAG.Disable;
            Trimble.CommandGLONASS CMDR = new Trimble.CommandGLONASS();
            CMDR.SVFlag = Trimble.CommandSatelite.SVSTATES_FLAG.Disable;
            config.Add(CMDG);
            config.Add(CMDR);
            byte[] applicationFile = Trimble.CreateApplicationFile(config);
            byte[] s = Trimble.GetAppFileCommand(applicationFile);
            Write(s, 0, s.Length);

            // Emptying the list makes the second file hold only the two re-enabling records.
            config.Clear();
            // Spins on Environment.TickCount for 500 ms between the two writes, keeping the
            // calling thread busy for that time.
            int st = Environment.TickCount;
            do
            {
            }
            while (Environment.TickCount - st < 500);

            CMDG.SVFlag = Trimble.CommandSatelite.SVSTATES_FLAG.HeedHealth;
            CMDR.SVFlag = Trimble.CommandSatelite.SVSTATES_FLAG.HeedHealth;
            config.Add(CMDG);
            config.Add(CMDR);
            applicationFile = Trimble.CreateApplicationFile(config);
            s = Trimble.GetAppFileCommand(applicationFile);
            Write(s, 0, s.Length);
        }

        /// <summary>
        /// 重置
        /// </summary>
        public override void Reset()
        {
            // Reset performs exactly the steps of ResetRTK.
            ResetRTK();
        }

        /// <summary>
        /// 设置截至角
        /// </summary>
        /// <param name="ecutoff">截至角</param>
        public override void SetEcutoff(int ecutoff)
        {
            // The cutoff is stored in GpsInformation before being sent, with no check of the
            // receiver's answer.
            Msg.GpsInformation.Data.Ecutoff = ecutoff;

            Trimble.GeneralControlRecord GC = new Trimble.GeneralControlRecord();
            GC.ElevlationMask = (byte)ecutoff;
            GC.MeasurementRate = Trimble.MeasurementRate.Hz1;
            // Unlike SetBase, SetRover and SetRTKMode, this record also carries a PDOP mask of 7.
            GC.PdopMask = 7;
            GC.Pse = Trimble.Positioning_Solution_Filter.ALL_TYPE;
            GC.RtkMode = Trimble.RtkMode.LOW_LATENCY;

            List<Trimble.ITrimbleSerialize> config = new List<Trimble.ITrimbleSerialize>();
            config.Add(GC);
            byte[] applicationFile = Trimble.CreateApplicationFile(config);
            byte[] s = Trimble.GetAppFileCommand(applicationFile);
            Write(s, 0, s.Length);
        }

        /// <summary>
        /// 设置差分格式
        /// </summary>
        /// <param name="newType">差分格式</param>
        public override void SetRefType(RefType newType)
        { }

        /// <summary>
        /// 获取GPS板卡基本信息
        /// </summary>
        /// <param name="GpsInfo">GPS板卡基本信息</param>
        /// <returns>如果获得其信息则为true，否则为false</returns>
        public override bool GetBoardInformation(ref GpsInformation GpsInfo)
        {
            // Follows TestConnect's steps, but needs two replies and first turns periodic output
            // off.
            if (!Comm.IsOpen) return false;

            // LogClear turns off every output on Port before the query, so periodic output does
            // not mix with the replies.
            LogClear();

            CommTransStatus.RunMode preMode = CTS.Mode;
            CTS.Mode = CommTransStatus.RunMode.Command;

            if (!WaitCommSingel(500))
            {
                CTS.Mode = preMode;
                return false;
            }
            // Sbas is set before any reply is read and stays set even if the query fails.
            Msg.GpsInformation.Data.Sbas = true;
            // Commands 74 and 6 are joined into one write; true is returned only after both a 0x4B
            // and a 0x07 reply have been decoded, in either order.
            byte[] cmd1 = Trimble.CreateTrimbleCommand(74, null);
            byte[] cmd2 = Trimble.CreateTrimbleCommand(6, null);
            List<byte> comBuf = new List<byte>();
            comBuf.AddRange(cmd1);
            comBuf.AddRange(cmd2);

            byte[] cmd = comBuf.ToArray();
            int stime = Environment.TickCount;
            List<byte> com = new List<byte>();
            Comm.Write(cmd, 0, cmd.Length);
            bool find = false;
            bool find2 = false;
            while (Environment.TickCount - stime < 2000)
            {
                int bytesToRead = Comm.BytesToRead;
                if (bytesToRead == 0)
                {
                    Thread.Sleep(100); continue;
                }

                byte[] buf = new byte[bytesToRead];
                Comm.Read(buf, 0, bytesToRead);
                com.AddRange(buf);

                while (com.Count > 3)
                {
                    if (com[0] == 0x02)
                    {
                        byte len = com[3];
                        // A complete 0x4B frame gives the elevation cutoff from byte 4, written to
                        // both GpsInfo and Msg; a 0x4B frame not yet fully buffered falls to the
                        // else branch, which waits for more bytes.
                        if (com[2] == 0x4B && com.Count >= len + 6)
                        {
                            if (com[len + 5] != 0x03)
                                break;

                            GpsInfo.Ecutoff = com[4];
                            Msg.GpsInformation.Data.Ecutoff = com[4];
                            com.RemoveRange(0, len + 6);
                            find = true;

                            // A 0x07 frame directly behind the 0x4B one is decoded here with the
                            // same checks as below; otherwise the outer loop reaches it later.
                            if (com.Count > 3 && com[0] == 0x02)
                            {
                                len = com[3];
                                if (com[2] == 0x07 && len >= 19 && com.Count >= len + 6 && com[len + 5] == 0x03)
                                {
                                    char[] sn = new char[8];
                                    for (int c = 0; c < 8; c++)
                                        sn[c] = (char)com[c + 4];
                                    Msg.GpsInformation.Data.SN = new string(sn);

                                    char[] firmware = new char[5];
                                    for (int c = 0; c < 5; c++)
                                        firmware[c] = (char)com[c + 20];
                                    Msg.GpsInformation.Data.Firmware = (double.Parse(new string(firmware)) / 100d).ToString();

                                    com.RemoveRange(0, len + 6);
                                    find2 = true;
                                }
                            }

                            if (find)
                            {
                                if (find2)
                                {
                                    CTS.Mode = CommTransStatus.RunMode.Data;
                                    return true;
                                }
                            }
                        }
                        else
                        {
                            // Anything other than a complete 0x4B frame is accepted only as a
                            // valid 0x07 reply; other frames are discarded one byte at a time.
                            if (com.Count < len + 6)
                                break;
                            if (com[2] != 0x07 || len < 19 || com[len + 5] != 0x03)
                            {
                                com.RemoveAt(0);
                                continue;
                            }

                            // Serial number and firmware are taken from the same offsets, and with
                            // the same scaling, as in TestConnect.
                            char[] sn = new char[8];
                            for (int c = 0; c < 8; c++)
                                sn[c] = (char)com[c + 4];
                            Msg.GpsInformation.Data.SN = new string(sn);

                            char[] firmware = new char[5];
                            for (int i = 0; i < 5; i++)
                                firmware[i] = (char)com[i + 20];
                            Msg.GpsInformation.Data.Firmware = (double.Parse(new string(firmware)) / 100d).ToString();

                            com.RemoveRange(0, len + 6);
                            find2 = true;

                            // A 0x07 reply seen before the 0x4B one only sets find2; success then
                            // waits for the 0x4B frame.
                            if (find)
                            {
                                if (find2)
                                {
                                    CTS.Mode = CommTransStatus.RunMode.Data;
                                    return true;
                                }
                            }
                        }
                    }
                    else
                        com.RemoveAt(0);
                }
                Thread.Sleep(100);
            }
            // On timeout Data mode is set and false returned, even if one of the two replies was
            // decoded; values already written to Msg and GpsInfo stay.
            CTS.Mode = CommTransStatus.RunMode.Data;
            return false;
        }

        /// <summary>
        /// 不读取问卷板卡获取GPS板卡基本信息
        /// </summary>
        /// <returns></returns>
        public override bool GetBordInformationNoCmd(GPSProperty GpsInfo, string firmWare)
        {
            // Fills GpsInformation from the given settings without querying the receiver, using
            // the same data type for input and output; true is always returned.
            Msg.GpsInformation.Data.Ecutoff = GpsInfo.EcutOff;
            Msg.GpsInformation.Data.InType = GpsInfo.GpsDataType;
            Msg.GpsInformation.Data.OutType = GpsInfo.GpsDataType;
            Msg.GpsInformation.Data.Firmware = firmWare;
            Msg.GpsInformation.Data.Glonass = GpsInfo.SupportGLONASS;
            Msg.GpsInformation.Data.Sbas = true;
            return true;
        }

        /// <summary>
        /// 混合输出信息
        /// </summary>
        /// <param name="rs">日志请求</param>
        public override void MixLog(RequestLog[] rs)
        {
            // The file always begins with a record that switches off every output on Port,
            // followed only by the records requested here.
            List<Trimble.ITrimbleSerialize> config = new List<Trimble.ITrimbleSerialize>();
            Trimble.CommandGSOF gsof = null;
            Trimble.Command cmdnmea;
            Trimble.Command cmd = new Trimble.Command();
            cmd.ID = Trimble.CommandTypes.ALLMSG;
            cmd.port = Port;
            cmd.Frequency = Trimble.CommandFrequency.MS_OFF;
            config.Add(cmd);
            cmd = null;
            gsof = null;

            if (FromNmea)
            {
                foreach (RequestLog r in rs)
                {
                    // An on-change request becomes a one-second interval, and this writes back
                    // into the caller's RequestLog object.
                    if (r.LT == LogType.onchanged)
                    {
                        r.nInt = 1;
                    }
                    switch (r.RT)
                    {
                        // Location requests GGA and GST at the requested interval, plus detailed
                        // satellite information at the same rate.
                        case LogData.Location:
                            cmdnmea = new Trimble.Command();
                            cmdnmea.ID = Trimble.CommandTypes.NMEA_GGA;
                            // The interval in seconds becomes milliseconds. Example: nInt=5 gives
                            // 5000.
                            cmdnmea.Frequency = Trimble.ParseCommandFrequency(r.nInt * 1000);
                            cmdnmea.port = Port;
                            config.Add(cmdnmea);

                            cmdnmea = new Trimble.Command();
                            cmdnmea.ID = Trimble.CommandTypes.NMEA_GST;
                            cmdnmea.Frequency = Trimble.ParseCommandFrequency(r.nInt * 1000);
                            cmdnmea.port = Port;
                            config.Add(cmdnmea);

                            gsof = new Trimble.CommandGSOF();
                            gsof.Flag = Trimble.CommandGSOF.GSOF_FLAG.SV_DETAILED_INFO;
                            gsof.Frequency = Trimble.ParseCommandFrequency(r.nInt * 1000);
                            gsof.port = Port;
                            config.Add(gsof);
                            break;
                        case LogData.BaseLocation:
                            gsof = new Trimble.CommandGSOF();
                            gsof.Flag = Trimble.CommandGSOF.GSOF_FLAG.BASEINFO;
                            gsof.Frequency = Trimble.ParseCommandFrequency(r.nInt * 1000);
                            gsof.port = Port;
                            config.Add(gsof);
                            break;
                        case LogData.Time:
                            cmdnmea = new Trimble.Command();
                            cmdnmea.ID = Trimble.CommandTypes.NMEA_ZDA;
                            cmdnmea.Frequency = Trimble.ParseCommandFrequency(r.nInt * 1000);
                            cmdnmea.port = Port;
                            config.Add(cmdnmea);
                            break;
                        case LogData.Dop:
                            cmdnmea = new Trimble.Command();
                            cmdnmea.ID = Trimble.CommandTypes.NMEA_GSA;
                            cmdnmea.Frequency = Trimble.ParseCommandFrequency(r.nInt * 1000);
                            cmdnmea.port = Port;
                            config.Add(cmdnmea);
                            break;
                        case LogData.Ephemeris:
                            gsof = new Trimble.CommandGSOF();
                            gsof.Flag = Trimble.CommandGSOF.GSOF_FLAG.SV_DETAILED_INFO;
                            gsof.Frequency = Trimble.ParseCommandFrequency(r.nInt * 1000);
                            gsof.port = Port;
                            config.Add(gsof);
                            break;
                        case LogData.SpeedAzi:
                            cmdnmea = new Trimble.Command();
                            cmdnmea.ID = Trimble.CommandTypes.NMEA_VTG;
                            cmdnmea.Frequency = Trimble.ParseCommandFrequency(r.nInt * 1000);
                            cmdnmea.port = Port;
                            config.Add(cmdnmea);
                            break;
                    }
                }
            }
            else
            {
                // Without NMEA, intervals are fixed: 1000 ms for positioning time, BLH, PDOP,
                // sigma and base info, and 5000 ms for satellite detail; r.nInt and r.LT are not
                // read, and types other than Location and BaseLocation add nothing.
                foreach (RequestLog r in rs)
                {
                    switch (r.RT)
                    {
                        case LogData.Location:
                            gsof = new Trimble.CommandGSOF();
                            gsof.Flag = Trimble.CommandGSOF.GSOF_FLAG.POSITIONING_TIME;
                            gsof.Frequency = Trimble.ParseCommandFrequency(1000);
                            gsof.port = Port;
                            config.Add(gsof);

                            gsof = new Trimble.CommandGSOF();
                            gsof.Flag = Trimble.CommandGSOF.GSOF_FLAG.BLH;
                            gsof.Frequency = Trimble.ParseCommandFrequency(1000);
                            gsof.port = Port;
                            config.Add(gsof);

                            gsof = new Trimble.CommandGSOF();
                            gsof.Flag = Trimble.CommandGSOF.GSOF_FLAG.PDOP;
                            gsof.Frequency = Trimble.ParseCommandFrequency(1000);
                            gsof.port = Port;
                            config.Add(gsof);

                            gsof = new Trimble.CommandGSOF();
                            gsof.Flag = Trimble.CommandGSOF.GSOF_FLAG.SIGMA;
                            gsof.Frequency = Trimble.ParseCommandFrequency(1000);
                            gsof.port = Port;
                            config.Add(gsof);

                            gsof = new Trimble.CommandGSOF();
                            gsof.Flag = Trimble.CommandGSOF.GSOF_FLAG.SV_DETAILED_INFO;
                            gsof.Frequency = Trimble.ParseCommandFrequency(5000);
                            gsof.port = Port;
                            config.Add(gsof);
                            break;
                        case LogData.BaseLocation:
                            gsof = new Trimble.CommandGSOF();
                            gsof.Flag = Trimble.CommandGSOF.GSOF_FLAG.BASEINFO;
                            gsof.Frequency = Trimble.ParseCommandFrequency(1000);
                            gsof.port = Port;
                            config.Add(gsof);
                            break;
                    }
                }
            }
            // With no matching requests the file still carries the all-off record.
            byte[] applicationFile = Trimble.CreateApplicationFile(config);
            byte[] s = Trimble.GetAppFileCommand(applicationFile);
            Write(s, 0, s.Length);
        }

        /// <summary>
        /// 构造日志方法
        /// </summary>
        /// <param name="comPort">串口</param>
        /// <param name="intervalSec">时间间隔</param>
        /// <param name="requestData">日志类型</param>
        public override void LogMixData(int comPort, double intervalSec, List<LogDataType> requestData)
        {
            // Each entry of requestData adds one record on comPort in list order; Clear adds an
            // all-off record, repeated entries add repeated records and types outside the switch
            // add nothing.
            List<Trimble.ITrimbleSerialize> config = new List<Trimble.ITrimbleSerialize>();
            Trimble.Command cmd = null;
            foreach (LogDataType l in requestData)
            {
                switch (l)
                {
                    case LogDataType.Clear:
                        cmd = new Trimble.Command();
                        cmd.ID = Trimble.CommandTypes.ALLMSG;
                        cmd.port = (byte)comPort;
                        cmd.Frequency = Trimble.CommandFrequency.MS_OFF;
                        config.Add(cmd);
                        break;
                    case LogDataType.GGA:
                        cmd = new Trimble.Command();
                        cmd.ID = Trimble.CommandTypes.NMEA_GGA;
                        // The interval becomes whole milliseconds by truncation. Example: 0.25 s
                        // gives 250 and 0.0005 s gives 0.
                        cmd.Frequency = Trimble.ParseCommandFrequency((int)(intervalSec * 1000d));
                        cmd.port = (byte)comPort;
                        config.Add(cmd);
                        break;
                    case LogDataType.GST:
                        cmd = new Trimble.Command();
                        cmd.ID = Trimble.CommandTypes.NMEA_GST;
                        cmd.Frequency = Trimble.ParseCommandFrequency((int)(intervalSec * 1000d));
                        cmd.port = (byte)comPort;
                        config.Add(cmd);
                        break;
                    case LogDataType.GSV:
                        cmd = new Trimble.Command();
                        cmd.ID = Trimble.CommandTypes.NMEA_GSV;
                        cmd.Frequency = Trimble.ParseCommandFrequency((int)(intervalSec * 1000d));
                        cmd.port = (byte)comPort;
                        config.Add(cmd);
                        break;
                    case LogDataType.RMC:
                        cmd = new Trimble.Command();
                        cmd.ID = Trimble.CommandTypes.NMEA_RMC;
                        cmd.Frequency = Trimble.ParseCommandFrequency((int)(intervalSec * 1000d));
                        cmd.port = (byte)comPort;
                        config.Add(cmd);
                        break;
                    case LogDataType.VTG:
                        cmd = new Trimble.Command();
                        cmd.ID = Trimble.CommandTypes.NMEA_VTG;
                        cmd.Frequency = Trimble.ParseCommandFrequency((int)(intervalSec * 1000d));
                        cmd.port = (byte)comPort;
                        config.Add(cmd);
                        break;
                    case LogDataType.ZDA:
                        cmd = new Trimble.Command();
                        cmd.ID = Trimble.CommandTypes.NMEA_ZDA;
                        cmd.Frequency = Trimble.ParseCommandFrequency((int)(intervalSec * 1000d));
                        cmd.port = (byte)comPort;
                        config.Add(cmd);
                        break;
                }
            }
            byte[] applicationFile = Trimble.CreateApplicationFile(config);
            byte[] s = Trimble.GetAppFileCommand(applicationFile);
            Write(s, 0, s.Length);
        }
        /// <summary>
        /// 构造日志方法
        /// </summary>
        public override void LogClear()
        {
            // Uses the Port field, unlike LogMixData which takes the port as an argument;
            // GetBoardInformation calls this before its query.
            List<Trimble.ITrimbleSerialize> config = new List<Trimble.ITrimbleSerialize>();
            Trimble.Command cmd = new Trimble.Command();
            cmd.ID = Trimble.CommandTypes.ALLMSG;
            cmd.Frequency = Trimble.CommandFrequency.MS_OFF;
            cmd.port = Port;
            config.Add(cmd);
            byte[] applicationFile = Trimble.CreateApplicationFile(config);
            byte[] s = Trimble.GetAppFileCommand(applicationFile);
            Write(s, 0, s.Length);
        }

        /// <summary>
        /// 构造日志方法
        /// </summary>
        /// <param name="logType">日志类型</param>
        /// <param name="intervalSecond">时间间隔</param>
        public override void LogPos(LogType logType, float intervalSecond)
        {
            // Requests four GSOF outputs together on Port, all sharing one frequency: BLH, sigma,
            // positioning time and current time.
            List<Trimble.ITrimbleSerialize> config = new List<Trimble.ITrimbleSerialize>();
            Trimble.CommandGSOF l8 = new Trimble.CommandGSOF();
            Trimble.CommandGSOF l19 = new Trimble.CommandGSOF();
            Trimble.CommandGSOF l27 = new Trimble.CommandGSOF();
            Trimble.CommandGSOF l34 = new Trimble.CommandGSOF();

            l8.Flag = Trimble.CommandGSOF.GSOF_FLAG.BLH;
            l19.Flag = Trimble.CommandGSOF.GSOF_FLAG.SIGMA;
            l27.Flag = Trimble.CommandGSOF.GSOF_FLAG.POSITIONING_TIME;
            l34.Flag = Trimble.CommandGSOF.GSOF_FLAG.CURRENT_TIME;

            // once, interval and cancel map to MS_ONCE, the converted interval and MS_OFF; any
            // other LogType leaves each record's Frequency at its initial value.
            switch (logType)
            {
                case LogType.once:
                    l19.Frequency = Trimble.CommandFrequency.MS_ONCE;
                    l8.Frequency = Trimble.CommandFrequency.MS_ONCE;
                    l27.Frequency = Trimble.CommandFrequency.MS_ONCE;
                    l34.Frequency = Trimble.CommandFrequency.MS_ONCE;
                    break;
                case LogType.interval:
                    // The float product is truncated to whole milliseconds. Example: 0.5 s becomes
                    // 500.
                    l19.Frequency = Trimble.ParseCommandFrequency((int)(intervalSecond * 1000f));
                    l8.Frequency = Trimble.ParseCommandFrequency((int)(intervalSecond * 1000f));
                    l27.Frequency = Trimble.ParseCommandFrequency((int)(intervalSecond * 1000f));
                    l34.Frequency = Trimble.ParseCommandFrequency((int)(intervalSecond * 1000f));
                    break;
                case LogType.cancel:
                    l19.Frequency = Trimble.CommandFrequency.MS_OFF;
                    l8.Frequency = Trimble.CommandFrequency.MS_OFF;
                    l27.Frequency = Trimble.CommandFrequency.MS_OFF;
                    l34.Frequency = Trimble.CommandFrequency.MS_OFF;
                    break;
            }
            l8.port = Port;
            l19.port = Port;
            l27.port = Port;
            l34.port = Port;
            config.Add(l8);
            config.Add(l19);
            config.Add(l27);
            config.Add(l34);
            byte[] applicationFile = Trimble.CreateApplicationFile(config);
            byte[] s = Trimble.GetAppFileCommand(applicationFile);
            Write(s, 0, s.Length);
        }

        /// <summary>
        /// 构造日志方法
        /// </summary>
        /// <param name="logType">日志类型</param>
        /// <param name="intervalSecond">时间间隔</param>
        public override void LogEphemeris(LogType logType, float intervalSecond)
        {
            // Same once, interval and cancel handling as LogPos, for the single satellite-detail
            // output on Port.
            List<Trimble.ITrimbleSerialize> config = new List<Trimble.ITrimbleSerialize>();
            Trimble.CommandGSOF l11 = new Trimble.CommandGSOF();
            l11.Flag = Trimble.CommandGSOF.GSOF_FLAG.SV_DETAILED_INFO;
            switch (logType)
            {
                case LogType.once:
                    l11.Frequency = Trimble.CommandFrequency.MS_ONCE;
                    break;
                case LogType.interval:
                    l11.Frequency = Trimble.ParseCommandFrequency((int)(intervalSecond * 1000f));
                    break;
                case LogType.cancel:
                    l11.Frequency = Trimble.CommandFrequency.MS_OFF;
                    break;
            }
            l11.port = Port;
            config.Add(l11);
            byte[] applicationFile = Trimble.CreateApplicationFile(config);
            byte[] s = Trimble.GetAppFileCommand(applicationFile);
            Write(s, 0, s.Length);
        }

        /// <summary>
        /// 构造日志方法
        /// </summary>
        /// <param name="logType">日志类型</param>
        /// <param name="intervalSecond">时间间隔</param>
        public override void LogPdop(LogType logType, float intervalSecond)
        {
            // Same once, interval and cancel handling, for the single PDOP output on Port.
            List<Trimble.ITrimbleSerialize> config = new List<Trimble.ITrimbleSerialize>();
            Trimble.CommandGSOF l12 = new Trimble.CommandGSOF();
            l12.Flag = Trimble.CommandGSOF.GSOF_FLAG.PDOP;
            switch (logType)
            {
                case LogType.once:
                    l12.Frequency = Trimble.CommandFrequency.MS_ONCE;
                    break;
                case LogType.interval:
                    l12.Frequency = Trimble.ParseCommandFrequency((int)(intervalSecond * 1000f));
                    break;
                case LogType.cancel:
                    l12.Frequency = Trimble.CommandFrequency.MS_OFF;
                    break;
            }
            l12.port = Port;
            config.Add(l12);
            byte[] applicationFile = Trimble.CreateApplicationFile(config);
            byte[] s = Trimble.GetAppFileCommand(applicationFile);
            Write(s, 0, s.Length);
        }

        /// <summary>
        /// 构造日志方法
        /// </summary>
        /// <param name="logType">日志类型</param>
        /// <param name="intervalSecond"></param>
        /// <param name="hold"></param>
        public override void LogBasePos(LogType logType, float intervalSecond, bool hold)
        {
            // Same once, interval and cancel handling, for the single base-information output on
            // Port.
            List<Trimble.ITrimbleSerialize> config = new List<Trimble.ITrimbleSerialize>();
            Trimble.CommandGSOF l35 = new Trimble.CommandGSOF();
            l35.Flag = Trimble.CommandGSOF.GSOF_FLAG.BASEINFO;
            switch (logType)
            {
                case LogType.once:
                    l35.Frequency = Trimble.CommandFrequency.MS_ONCE;
                    break;
                case LogType.interval:
                    l35.Frequency = Trimble.ParseCommandFrequency((int)(intervalSecond * 1000f));
                    break;
                case LogType.cancel:
                    l35.Frequency = Trimble.CommandFrequency.MS_OFF;
                    break;
            }
            l35.port = Port;
            config.Add(l35);
            byte[] applicationFile = Trimble.CreateApplicationFile(config);
            byte[] s = Trimble.GetAppFileCommand(applicationFile);
            Write(s, 0, s.Length);
        }

        /// <summary>
        /// 构造日志方法
        /// </summary>
        /// <param name="logType">日志类型</param>
        /// <param name="intervalSecond">时间间隔</param>
        public override void LogDateTime(LogType logType, float intervalSecond)
        {
            // Same once, interval and cancel handling, for the single current-time output on Port.
            List<Trimble.ITrimbleSerialize> config = new List<Trimble.ITrimbleSerialize>();
            Trimble.CommandGSOF l38 = new Trimble.CommandGSOF();
            l38.Flag = Trimble.CommandGSOF.GSOF_FLAG.CURRENT_TIME;
            switch (logType)
            {
                case LogType.once:
                    l38.Frequency = Trimble.CommandFrequency.MS_ONCE;
                    break;
                case LogType.interval:
                    l38.Frequency = Trimble.ParseCommandFrequency((int)(intervalSecond * 1000f));
                    break;
                case LogType.cancel:
                    l38.Frequency = Trimble.CommandFrequency.MS_OFF;
                    break;
            }
            l38.port = Port;
            config.Add(l38);
            byte[] applicationFile = Trimble.CreateApplicationFile(config);
            byte[] s = Trimble.GetAppFileCommand(applicationFile);
            Write(s, 0, s.Length);
        }

        public override void FixNone()
        {
            // Clears only the base flag; bp stays in TrimbleData but setData ignores it until the
            // flag is set again.
            TrimbleData trimble = this.Msg as TrimbleData;
            trimble.m_bl_IsBase = false;
        }

        public void SetRTKMode(bool isSyn, int ecutoff)
        {
            // Sends one general control record with the given cutoff and a 1 Hz rate, choosing
            // synchronous RTK when isSyn is true and low latency otherwise; unlike SetEcutoff it
            // sets no PDOP mask and does not store the cutoff.
            Trimble.GeneralControlRecord GC = new Trimble.GeneralControlRecord();
            GC.ElevlationMask = (byte)ecutoff;
            GC.MeasurementRate = Trimble.MeasurementRate.Hz1;
            GC.Pse = Trimble.Positioning_Solution_Filter.ALL_TYPE;
            GC.RtkMode = isSyn ? Trimble.RtkMode.SYNCHRONOUS : Trimble.RtkMode.LOW_LATENCY;
            List<Trimble.ITrimbleSerialize> config = new List<Trimble.ITrimbleSerialize>();
            config.Add(GC);
            byte[] applicationFile = Trimble.CreateApplicationFile(config);
            byte[] s = Trimble.GetAppFileCommand(applicationFile);
            Write(s, 0, s.Length);
        }

        #endregion

        #region 辅助方法

        /// <summary>
        /// 从字节流获取Double
        /// </summary>
        /// <param name="buf">字节流</param>
        /// <param name="index">索引</param>
        /// <returns>Double</returns>
        public static double GetDouble(byte[] buf, int index)
        {
            // Reads eight bytes as big-endian by reversing them before BitConverter, which reads
            // in host order, so this assumes a little-endian host; buf must hold at least index +
            // 8 bytes.
            byte[] b = new byte[8];
            Array.Copy(buf, index, b, 0, 8);
            Array.Reverse(b);
            return BitConverter.ToDouble(b, 0);
        }

        /// <summary>
        /// 从字节流获取Float
        /// </summary>
        /// <param name="buf">字节流</param>
        /// <param name="index">索引</param>
        /// <returns>Float</returns>
        public static float GetSingle(byte[] buf, int index)
        {
            // Same big-endian read for four bytes. Example: 3F 80 00 00 reads as 1.0.
            byte[] b = new byte[4];
            Array.Copy(buf, index, b, 0, 4);
            Array.Reverse(b);
            return BitConverter.ToSingle(b, 0);
        }

        /// <summary>
        /// 从字节流获取UInt32
        /// </summary>
        /// <param name="buf">字节流</param>
        /// <param name="index">索引</param>
        /// <returns>UInt32</returns>
        public static UInt32 GetUInt32(byte[] buf, int index)
        {
            // Example: bytes 00 00 03 E8 are reversed to E8 03 00 00 and read as 1000.
            byte[] b = new byte[4];
            Array.Copy(buf, index, b, 0, 4);
            Array.Reverse(b);
            return BitConverter.ToUInt32(b, 0);
        }

        /// <summary>
        /// 从字节流中获取UInt16
        /// </summary>
        /// <param name="buf">数据流</param>
        /// <param name="index">开始位置</param>
        /// <returns>返回读取到的数值</returns>
        public static UInt16 GetUInt16(byte[] buf, int index)
        {
            // Example: bytes 01 2C read as 300, the form used for satellite azimuths.
            byte[] b = new byte[2];
            Array.Copy(buf, index, b, 0, 2);
            Array.Reverse(b);
            return BitConverter.ToUInt16(b, 0);
        }
        #endregion
    }
}
