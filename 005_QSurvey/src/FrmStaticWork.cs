/*
 * Runs a static survey session: it names a raw-data file, writes a binary header and then appends
 * the receiver's static data stream to that file while a usable fix is reported. The constructor
 * subscribes to the shared GpsOperate time, position and ephemeris events, whose handlers refresh
 * the labels and keep m_SolutionType, the fix code and the GPS date. btnNewStatic_Click builds a
 * free file name from that date, btnOK_Click writes the header through WriteBinDataHead and opens
 * m_WhriteBinFile, and Instance_ReceiveStaticData appends chunks while m_StartCollect and
 * m_SolutionType are both true. A GPS date must arrive before a file can be named, and a
 * non-single fix is needed before Start. Stopping, Cancel and closing the form clear both flags,
 * end the survey and close the stream.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Security;
using System.Text.RegularExpressions;
using GpsCommon;
using QUADATIA;
using QUADATIA.CoordLib;
using QUADATIA.StaticMethod;
namespace QSurvey
{
    public partial class FrmStaticWork : Form
    {
        /// <summary>
        /// The GPS date fields start at the first day of year 2000, and btnNewStatic_Click treats
        /// m_Year == 2000 as "no GPS time received yet". Instance_ReceiveTime overwrites all three
        /// on every time message, and the header and the file name both use them.
        /// </summary>
        private int m_Day = 1, m_Month = 1, m_Year = 2000;
        /// <summary>
        /// Copied from txtFileName when collection starts; WriteBinDataHead creates the file at
        /// this path and WritHeadByte reopens the same path for appending.
        /// </summary>
        private String m_Path;//文件路径
        /// <summary>
        /// Kept as the raw text typed by the user; WritHeadByte parses it as a float in metres, so
        /// it has to pass MatchNuber before Start.
        /// </summary>
        private String m_AntennaHeight;//天线高
        /// <summary>
        /// Interval and elevation-mask text are passed unchanged to GpsOperate when the static
        /// survey begins.
        /// </summary>
        private String m_PickDictance;//采样间隔
        private String m_SatelliteAngle;//高度角
        /// <summary>
        /// True only while the latest position carries a fix other than Single or Not_Single;
        /// together with m_StartCollect it decides whether incoming static data is written.
        /// </summary>
        private Boolean m_SolutionType;//解状态
        /// <summary>
        /// Sized per receiver model in the constructor, and replaced by each record cut out in
        /// FindMagellanRawData.
        /// </summary>
        private byte[] m_BinData;//二进制解析
        private int[] m_BinDataLenth = new int[4];//二进制长度计算
        private int m_BinDataMax;
        private int m_BinMark;//下一段数据的起始位置
        /// <summary>
        /// Set by Start and cleared by Stop, Cancel and closing; while true the time handler tracks
        /// the elapsed recording time.
        /// </summary>
        private Boolean m_StartCollect;//开始记录
        /// <summary>
        /// Latitude and longitude in radians, as received in Blh84; the DD display multiplies by
        /// 180/π, and the first model group copies them into the header as 8-byte doubles.
        /// </summary>
        private Double m_B;
        private Double m_L;
        private float m_H;
        /// <summary>
        /// Raised by the first WriteBinData call after Start and lowered by the next time message,
        /// which then records m_StartTime.
        /// </summary>
        private Boolean m_StartTimeFlag;
        /// <summary>
        /// The difference m_CurrentTime - m_StartTime is shown as the recording duration under the
        /// file size.
        /// </summary>
        private DateTime m_StartTime; //记录开始时间
        private DateTime m_CurrentTime; //记录当前时间
        private List<byte> m_LastData = new List<byte>(10);
        private List<byte> m_BufferData = new List<byte>();
        /// <summary>
        /// Reset to 0 at Start so that the first chunk written raises m_StartTimeFlag; after any
        /// write it is held at 1.
        /// </summary>
        private Int32 m_i;
        /// <summary>
        /// GPS date of the previous time message as yyyyMMdd, so a message in year Y, month M, day
        /// D gives Y*10000 + M*100 + D; 0 means no time has been seen yet and the registration
        /// check is skipped.
        /// </summary>
        private int p_TempRegisterDate; //用来寄存登记日期
        /// <summary>
        /// Both are set to the GPS second when recording starts, and the current one is updated on
        /// each later time message.
        /// </summary>
        private int m_CurrentSecend; //记录当前秒
        private int m_LastSecend;//记录上一秒

        /// <summary>
        /// Satellites at or above the cutoff angle from the latest ephemeris message; it is
        /// refilled on the UI thread and read by myDraw under a Monitor lock on the list itself.
        /// </summary>
        List<QUADATIA.CommunicationLibrary.satellite> bufSat = new List<QUADATIA.CommunicationLibrary.satellite>();
        /// <summary>
        /// True only while the satellite panel was opened with btnView; myDraw does nothing while
        /// it is false.
        /// </summary>
        private bool drawSate = false;

        /// <summary>
        /// Opened in append mode at the end of WritHeadByte, written by WriteBinData, and flushed,
        /// closed and set to null on Stop, Cancel or close.
        /// </summary>
        private FileStream m_WhriteBinFile;    //记录二进制数据文件,所有类公用
        ///解状态类型:0初始;1单点;2差分;4RTK固定;5RTK浮点;7固定;9星基增强
        public byte m_solType = 0;


        /// <summary>
        /// The three GpsOperate handlers stay subscribed until picClose_Click removes them, so the
        /// form receives time and position even when no file is being recorded.
        /// </summary>
        public FrmStaticWork()
        {
            InitializeComponent();
            //GPS设置委托事件
            GpsOperate.Instance.ReceiveTime += new GpsOperate.ReceiveTimeEventHandler(Instance_ReceiveTime);
            GpsOperate.Instance.ReceivePosition += new GpsOperate.ReceivePositionEventHandler(Instance_ReceivePosition);
            GpsOperate.Instance.ReceiveEphemeris += new GpsOperate.ReceiveEphemerisEventHandler(Instance_ReceiveEphemeris);
            // The form starts on the settings panel; the satellite panel is shown only on request.
            panSat.Hide();
            panMain.Show();
            
            // The raw buffer size depends on the receiver model group; for the last group no
            // buffer is allocated here and instead a fixed text command goes out over the GPS
            // link.
            if (CGbParas.m_QType == QType.CZH800F ||
                CGbParas.m_QType == QType.CZH800S ||
                CGbParas.m_QType == QType.CZH900S) 
            {
                m_BinData = new Byte[313];
            }
            else if (CGbParas.m_QType == QType.CZH8800F || 
                     CGbParas.m_QType == QType.CZH8800S)
            {
                m_BinData = new Byte[1024];
            }
            else if (CGbParas.m_QType == QType.CHCF9SPB ||
                     CGbParas.m_QType == QType.CHCF9BX)
            {
                
                // WriteLine is handed a string that already ends in CR LF, so whatever terminator
                // WriteLine adds comes after it.
                GpsOperate.Instance.Gps.Comm.WriteLine("CHC_OUT GSOF 50,255\r\n");
            }
            
            picSat.Image = Properties.Resources.MiniSatelite;
            picClose.Image = Properties.Resources.cancel;
            picBattery.Image = Properties.Resources.battery_100;
            // Escape goes to the same handler as the close picture, so it either leaves the
            // satellite panel or ends the session.
            CHotKey hotkey = new CHotKey(this, true);
            hotkey.HotKeyMap.Add(Keys.Escape, new EventHandler(picClose_Click));
            // Removed again in picClose_Click alongside the GPS handlers.
            CEventFm.batEvent += new CEventFm.SendBattery(EventFm_batEvent);
        }


        #region  GPS启动 停止

        /// <summary>
        /// 启动GPS工作(动态作业之前打开GPS)
        /// </summary>
        private void StartGpsStaticWork()
        {

            // Opens the static-data channel only when it is closed, so calling Start twice does
            // not reopen it.
            if (!GpsStaticOperate.Instance.IsOpen)
            {
                GpsStaticOperate.Instance.InitGps(CGbParas.m_QType);
                GpsStaticOperate.Instance.Open();
            }
           
            // Each call adds one subscription and EndGpsStartWork removes one; removing a delegate
            // built from the same method and target matches the one added.
            GpsStaticOperate.Instance.ReceiveStaticData += new GpsStaticOperate.ReceiveStaticDataEventHandler(Instance_ReceiveStaticData);
             // Interval and elevation text go to the receiver as typed; no number conversion
             // happens here.
             GpsOperate.Instance.BeginStaticSurvey(m_PickDictance, m_SatelliteAngle);
            
        }
        /// <summary>
        /// 关闭GPS
        /// </summary>
        private void EndGpsStartWork()
        {
            // Also called from picClose_Click when no survey was started; removing a handler that
            // was never added leaves the event unchanged.
            GpsOperate.Instance.EndStaticSurvey();
            GpsStaticOperate.Instance.ReceiveStaticData -= new GpsStaticOperate.ReceiveStaticDataEventHandler(Instance_ReceiveStaticData);
        }
        #endregion
        //判断类型并将数据保存
        void Instance_ReceiveStaticData(byte[] commData)
        {
           
            // Data arriving before Start, after Stop, or while the fix is Single or Not_Single is
            // dropped, not buffered.
            if (m_SolutionType && m_StartCollect)
            {
                WriteBinData(commData, commData.Length);
                try
                {
                    // The file is written on the calling thread, while the status label is updated
                    // through Invoke on the form's UI thread; exceptions from the update,
                    // including the form being disposed while closing, are swallowed.
                    this.Invoke(new EventHandler(
                        (a,b)=>
                        {
                            // Size in kilobytes rounded to four decimals, so 3072 bytes display as
                            // 3 KB, followed by a line break and the elapsed time as a TimeSpan.
                            label_FileState.Text =  
                                QSurvey.Properties.Resources.StaticWork_FileSize
                           + System.Convert.ToString(System.Math.Round(m_WhriteBinFile.Length / (1024.0), 4))
                           + "KB"
                             + " \r\n"
                              + QSurvey.Properties.Resources.StaticWork_FileTime
                             + System.Convert.ToString(m_CurrentTime - m_StartTime);
                        }));
                }
                catch (System.ObjectDisposedException)
                {

                }
                catch (Exception)
                {

                }
                
            }
        }

        #region GPS回调
        
        /// <summary>
        /// The whole handler runs on the UI thread, so bufSat and satCount are only changed there.
        /// </summary>
        void Instance_ReceiveEphemeris(Dictionary<int, QUADATIA.CommunicationLibrary.satellite> m)
        {
            this.Invoke(new EventHandler(
                (a,b)=>{
                    bufSat.Clear();
                    // Starts at the full count and loses one for each satellite below the cutoff,
                    // so it ends equal to bufSat.Count; myDraw relies on that to index bufSat.
                    satCount = m.Count;
                    if (satCount > 0)
                    {
                        foreach (var item in m)
                        {
                            // A satellite exactly at the cutoff elevation is kept; for example
                            // with a 10° cutoff, 10° is drawn and 9.9° is skipped.
                            if (item.Value.Elevation >= CGbParas.sdata.m_Cutoff)
                            {
                                bufSat.Add(item.Value);
                            }
                            else
                            {
                                satCount--;
                            }
                        }
                    }
                    
                    // The label shows every satellite in the message, including those filtered out
                    // of the sky plot.
                    lblSatNum.Text = m.Count.ToString();
                    // Monitor locks are reentrant, so the Enter inside myDraw on the same thread
                    // does not block here.
                    System.Threading.Monitor.Enter(bufSat);
                    myDraw();
                    System.Threading.Monitor.Exit(bufSat);
                }));
        }
        #region 位置
        /// <summary>
        /// Updates the position labels and the fix state that gates recording; the work after
        /// Invoke runs on the UI thread.
        /// </summary>
        void Instance_ReceivePosition(QUADATIA.CommunicationLibrary.GpsPoint m)
        {
            // The position type is replaced by the value CGbParas.CheckAndGetSbasType returns
            // before any of the checks below use it.
            m.PositionType = CGbParas.CheckAndGetSbasType(m);
            // The raw point is also handed to CGbParas.analyGGA when that upload flag is set,
            // before the UI update.
            if (CGbParas.m_IsUpGISData)
            {
                CGbParas.analyGGA.AnalyzeGpsPositionData(m);
            }
            this.Invoke(new EventHandler(
                (a, b) =>
                {
                    // Blh84 B and L are radians here; CDms takes them through its Radian property
                    // for the two degree-minute formats.
                    m_B = m.Blh84.B;
                    m_L = m.Blh84.L;
                    m_H = System.Convert.ToSingle(m.Blh84.H);
                    CDms dms = new CDms();
                    // The display format follows CGbParas.sdata._blhtype; for any other value the
                    // B and L labels keep their previous text.
                    if (CGbParas.sdata._blhtype == BLHType.DDMMSS)
                    {
                        dms.Radian = m_B;
                        labB.Text = dms.ToString(CDms.StringType.DD_MM_SS, true, true);
                        dms.Radian = m_L;
                        labL.Text = dms.ToString(CDms.StringType.DD_MM_SS, true, false);
                    }
                    else if (CGbParas.sdata._blhtype == BLHType.DDFF)
                    {

                        dms.Radian = m_B;
                        labB.Text = dms.ToString(CDms.StringType.DDMM_MM, true, true);
                        dms.Radian = m_L;
                        labL.Text = dms.ToString(CDms.StringType.DDMM_MM, true, false);

                    }
                    else if (CGbParas.sdata._blhtype == BLHType.DD)
                    {
                        // Decimal degrees with seven places, so 0.5 rad becomes 28.6478898.
                        double a1 = m_B * 180 / Math.PI;
                        labB.Text = a1.ToString("0.0000000");
                        double b1 = m_L * 180 / Math.PI;
                        labL.Text = b1.ToString("0.0000000");
                    }
                    // The height goes through a string round trip into a double and is shown with
                    // an "m" suffix and default formatting.
                    double tempH = System.Double.Parse(m.Blh84.H.ToString());
                    labH.Text=tempH.ToString()+"m";
                    // Maps the position type to the fix code in m_solType, the solution picture
                    // and m_SolutionType; Single and Not_Single both mean no usable fix, every
                    // other listed type enables recording, and a type outside the list leaves all
                    // three unchanged.
                    if(m.PositionType == QUADATIA.GpsPositionType.Single)
                    {
                        // Code 0 is also the initial value, so pic_Sol_Click reports the initial
                        // state until a better fix arrives.
                        m_solType = 0;
                        m_SolutionType = false;
                        pic_Sol.Image = Properties.Resources.solInit;
                    }else
                    if (m.PositionType == QUADATIA.GpsPositionType.NavSeaFloat)
                    {
                         // NavSeaFloat is given code 1 and the single-point picture.
                         m_solType = 1;
                        m_SolutionType = true;
                        pic_Sol.Image = Properties.Resources.solSingle;
                    }
                    else
                        if (m.PositionType == QUADATIA.GpsPositionType.Float)
                        {
                             m_solType = 2;
                            m_SolutionType = true;
                            pic_Sol.Image = Properties.Resources.solRTD;
                        }else
                            if (m.PositionType == QUADATIA.GpsPositionType.RtkFloat)
                            {
                                m_SolutionType = true;
                                m_solType = 5;
                                pic_Sol.Image = Properties.Resources.solRtkFloat;
                            }else
                                if (m.PositionType == QUADATIA.GpsPositionType.Sbas)
                                {
                                    m_SolutionType = true;
                                    m_solType = 9;
                                    pic_Sol.Image = Properties.Resources.solWAAS;
                                }
                                else
                                    if (m.PositionType == QUADATIA.GpsPositionType.RtkFix)
                                    {
                                        m_SolutionType = true;
                                        pic_Sol.Image = Properties.Resources.solRtkInt;
                                        m_solType = 4;
                                    }
                                    else
                                        if (m.PositionType == QUADATIA.GpsPositionType.Fixed)
                                        {
                                            m_SolutionType = true;
                                            pic_Sol.Image = Properties.Resources.solFix;
                                            m_solType = 7;
                                        }else
                                            if(m.PositionType == QUADATIA.GpsPositionType.Not_Single)
                                            {
                                                m_solType = 0;
                                                 m_SolutionType = false;
                                                  pic_Sol.Image = Properties.Resources.solInit;
                                            }
                }));
        }
        #endregion
        /// <summary>
        /// Runs the registration-date reminder, keeps the recording clock and stores the GPS date
        /// for naming files and writing headers.
        /// </summary>
        void Instance_ReceiveTime(DateTime m)
        {
            if (CGbParas.m_IsUpGISData)
            {
                CGbParas.analyGGA.AnalyzeGpsTimeData(m);
            }
            this.Invoke(new EventHandler(
                (a, b) =>
                {
                    try
                    {
                        // Checked only while no reminder has been given and a previous GPS date
                        // exists, so the very first time message skips it.
                        if (!CGbParas.m_bRegiteRemind && p_TempRegisterDate > 0)
                        {
                            //比较日期
                            string ss = CGbParas.regiteDay.ToString();
                            // The left string is the stored registration day and the right one the
                            // previous GPS date.
                            string tt = p_TempRegisterDate.ToString();
                            try
                            {
                                //对登记日期和当前GPS时间进行处理
                                if (ss.IndexOf(Properties.Resources.Base_Year) <= 0 && ss.IndexOf(Properties.Resources.Base_Month) <= 0
                                    && ss.IndexOf(Properties.Resources.Base_Day) <= 0 && ss.IndexOf("-") <= 0)
                                {
                                    // An eight-digit yyyyMMdd value becomes yyyy-MM-dd; strings
                                    // that already contain a year, month or day marker or a dash
                                    // after the first character are left as they are. A string
                                    // shorter than eight characters throws here and both become
                                    // empty, which skips the comparison.
                                    ss = ss.Substring(0, 4) + "-" + ss.Substring(4, 2) + "-" + ss.Substring(6, 2);
                                }
                                if (tt.IndexOf(Properties.Resources.Base_Year) <= 0 && tt.IndexOf(Properties.Resources.Base_Month) <= 0
                                    && tt.IndexOf(Properties.Resources.Base_Day) <= 0 && tt.IndexOf("-") <= 0)
                                {
                                    tt = tt.Substring(0, 4) + "-" + tt.Substring(4, 2) + "-" + tt.Substring(6, 2);
                                }
                            }
                            catch
                            {
                                ss = "";
                                tt = "";
                            }

                            // The registration date comes first and the GPS date second, so their
                            // difference is the number of days remaining.
                            if (ss != "" && tt != "")
                            {
                                DateTime firstT = Convert.ToDateTime(ss);
                                DateTime secondT = Convert.ToDateTime(tt);

                                // A registration date more than one year ahead sets the reminder
                                // flag without any message.
                                if (firstT.Year - secondT.Year <= 1)
                                {
                                    if (firstT.Year - secondT.Year == 1)
                                    {
                                        // Across a year boundary the remaining days are the
                                        // registration day-of-year plus 365 minus the GPS
                                        // day-of-year; day 3 against day 362 gives 6, which is
                                        // within the seven-day warning.
                                        int fristD = firstT.DayOfYear + 365 - secondT.DayOfYear;
                                        if (fristD <= 7)
                                        {
                                            MessageBox.Show(Properties.Resources.DiffWork_SHOW_RegisterOver + fristD.ToString());
                                            CGbParas.m_bRegiteRemind = true;
                                        }
                                    }
                                    else if (firstT.Year - secondT.Year == 0)
                                    {
                                        // In the same year, zero or fewer days left reports
                                        // expiry, and one to seven days reports the count.
                                        int fristD = firstT.DayOfYear - secondT.DayOfYear;
                                        if (fristD <= 0)
                                        {
                                            MessageBox.Show(Properties.Resources.DiffWork_SHOW_RegisterOut);
                                            CGbParas.m_bRegiteRemind = true;
                                        }
                                        else if (fristD <= 7)
                                        {
                                            MessageBox.Show(Properties.Resources.DiffWork_SHOW_RegisterOver + fristD.ToString());
                                            CGbParas.m_bRegiteRemind = true;
                                        }
                                    }
                                    else
                                    {
                                        // A registration year before the GPS year is reported as
                                        // expired.
                                        MessageBox.Show(Properties.Resources.DiffWork_SHOW_RegisterOut);
                                        CGbParas.m_bRegiteRemind = true;
                                    }

                                }
                                else
                                {
                                    // Setting the flag here stops the check from running again on
                                    // later messages.
                                    CGbParas.m_bRegiteRemind = true;
                                }
                            }
                        }
                        //保存时间
                        p_TempRegisterDate = m.Year * 10000 + m.Month * 100 + m.Day;
                        // p_TempRegisterDate, assigned just above, is what the next message
                        // compares against; the label shows the GPS time converted with
                        // ToLocalTime.
                        labTime.Text = m.ToLocalTime().ToString();
                        // The start time is taken from the first time message after WriteBinData
                        // raised the flag, so it marks the first written chunk rather than the
                        // press of Start.
                        if (m_StartTimeFlag)
                        {
                            if (m_StartCollect)
                            {
                                m_StartTime = m;
                                m_LastSecend = m.Second;
                                m_CurrentSecend = m.Second;
                                m_StartTimeFlag = false;
                            }
                        }
                        // While recording, each time message moves the end of the elapsed interval
                        // shown in the file status.
                        if (m_StartCollect)
                        {
                            m_CurrentSecend = m.Second;
                            m_CurrentTime = m;
                        }
                        // The system-wide date in Coord and the now_date.txt file are set only
                        // once per run, on the first time message.
                        if (CGbParas.m_bIsGpsDateTime == false)
                        {
                            Coord.Now_Year = m.Year;
                            Coord.Now_Month = m.Month;
                            Coord.Now_Day = m.Day;
                            CGbParas.WriteFile(m.Date.ToString(), CGbParas.rootPath + @"\now_date.txt", false);
                            CGbParas.m_bIsGpsDateTime = true;
                        }
                        // These feed the file name and the DAT= header line; btnNewStatic_Click
                        // stays blocked while m_Year is 2000.
                        m_Day = m.Day;
                        m_Month = m.Month;
                        m_Year = m.Year;
                    }
                    catch (Exception)
                    {

                    }
                }));
        }
        #endregion


        //搜索Magellan原始数据
        private void FindMagellanRawData()
        {
            // Scans m_BufferData for a two-byte "@@" marker and discards everything before it, so
            // each record is expected to start at index 0.
            Int32 index = IndexOf(0, m_BufferData.ToArray(), Encoding.ASCII.GetBytes("@@"));
            if (index >= 0)
            {
                bool exist = false;
                m_BufferData.RemoveRange(0, index);
                // At least 69 bytes, the shortest record length, must follow the marker before any
                // record type is examined; with less, nothing is consumed and the data waits for
                // more bytes.
                if (m_BufferData.Count >= 69)
                {
                    // Each record type is recognised by three fixed bytes at offsets 7 to 9 and
                    // has its own length (69, 108, 89, 145 or 95 bytes); a full record is copied
                    // to m_BinData, written, removed from the buffer, and the scan repeats on what
                    // remains.
                    if (m_BufferData[7] == 80 && m_BufferData[8] == 66 && m_BufferData[9] == 78 && m_BufferData.Count >= 69)
                    {
                        m_BinData = m_BufferData.GetRange(0, 69).ToArray();
                        WriteBinData(m_BinData, m_BinData.Length);
                        m_BufferData.RemoveRange(0, 69);
                        FindMagellanRawData();
                        exist = true;
                    }
                    if (m_BufferData[7] == 77 && m_BufferData[8] == 80 && m_BufferData[9] == 67 && m_BufferData.Count >= 108)
                    {
                        m_BinData = m_BufferData.GetRange(0, 108).ToArray();
                        WriteBinData(m_BinData, m_BinData.Length);
                        m_BufferData.RemoveRange(0, 108);
                        FindMagellanRawData();
                        exist = true;
                    }
                    if (m_BufferData[7] == 73 && m_BufferData[8] == 79 && m_BufferData[9] == 78 && m_BufferData.Count >= 89)
                    {
                        m_BinData = m_BufferData.GetRange(0, 89).ToArray();
                        WriteBinData(m_BinData, m_BinData.Length);
                        m_BufferData.RemoveRange(0, 89);
                        FindMagellanRawData();
                        exist = true;
                    }
                    if (m_BufferData[7] == 83 && m_BufferData[8] == 78 && m_BufferData[9] == 86 && m_BufferData.Count >= 145)
                    {
                        m_BinData = m_BufferData.GetRange(0, 145).ToArray();
                        WriteBinData(m_BinData, m_BinData.Length);
                        m_BufferData.RemoveRange(0, 145);
                        FindMagellanRawData();
                        exist = true;
                    }
                    if (m_BufferData[7] == 83 && m_BufferData[8] == 78 && m_BufferData[9] == 71 && m_BufferData.Count >= 95)
                    {
                        m_BinData = m_BufferData.GetRange(0, 95).ToArray();
                        WriteBinData(m_BinData, m_BinData.Length);
                        m_BufferData.RemoveRange(0, 95);
                        FindMagellanRawData();
                        exist = true;
                    }
                    // When no known tag is at the marker, six bytes are dropped so that the next
                    // search finds a later "@@".
                    if (!exist)
                    {
                        m_BufferData.RemoveRange(0, 6);
                        FindMagellanRawData();
                    }
                }
            }
            // Caps the buffer: above 5120 bytes the oldest 4096 are discarded, so up to that many
            // unparsed bytes can be lost at once.
            if (m_BufferData.Count > 5 * 1024)
            {
                m_BufferData.RemoveRange(0, 4 * 1024);
            }
        }

        /// <summary>
        /// 取得数组中匹配的首个元素的下标
        /// </summary>
        /// <param name="s">原数组</param>
        /// <param name="pattern">匹配数组</param>
        /// <returns>首个匹配元素的下标</returns>
        private Int32 IndexOf(Int32 iStart, byte[] s, byte[] pattern)
        {
            // Plain forward search returning the first index at or after iStart where pattern
            // matches; for s {1,64,64} and pattern {64,64} it returns 1, and it returns -1 when
            // there is no match or the pattern is longer than s.
            Int32 iLength = s.Length;
            Int32 iPattern = pattern.Length;

            // The bound stops i where the whole pattern still fits, so s[i + j] never reads past
            // the end.
            for (Int32 i = iStart; i <= iLength - iPattern; i++)
            {
                Int32 j;

                for (j = 0; j < iPattern; j++)
                {
                    if (s[i + j] != pattern[j])
                        break;
                }

                if (j >= iPattern)
                    return i;
            }
            return -1;
        }




        /// <summary>
        /// Number of entries in bufSat, written by Instance_ReceiveEphemeris and used as the loop
        /// bound in myDraw.
        /// </summary>
        int satCount;
        /// <summary>
        /// 手簿自定义显示
        /// </summary>
        public void myDraw()
        {
            // Paints a sky plot and a signal-to-noise bar chart onto fresh copies of the two
            // resource images and swaps them into the picture boxes; any exception is appended to
            // myDrawException.txt.
            if (drawSate)
            {
                try
                {
                    System.Threading.Monitor.Enter(bufSat);
                    // With no satellite above the cutoff the pictures keep their last content.
                    if (satCount > 0)
                    {

                        // Graphics objects are created on the resource images themselves, and the
                        // drawn images become the new picture-box images.
                        System.Drawing.Image img = Properties.Resources.satellit;
                        System.Drawing.Graphics graphSat = System.Drawing.Graphics.FromImage(img);
                        System.Drawing.Image img_snr = Properties.Resources.snr;
                        System.Drawing.Graphics graphSnr = System.Drawing.Graphics.FromImage(img_snr);
                        System.Drawing.SolidBrush b = new System.Drawing.SolidBrush(System.Drawing.Color.White);
                        System.Drawing.Font f = new System.Drawing.Font(Properties.Resources.Sate_Font, 10, System.Drawing.FontStyle.Regular);
                        System.Drawing.SolidBrush newBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Green);
                        int m = 0;
                        // m counts drawn satellites from 1 and places each bar in its own column.
                        for (int i = 0; i < satCount; i++)
                        {
                            m = m + 1;
                            string strSatNumber = bufSat[i].Prn.ToString();
                            // Polar projection centred at pixel (72, 65) with a 56-pixel horizon
                            // radius shrinking linearly to zero at the zenith; 90 - azimuth puts
                            // north up and east right. Azimuth 90° at elevation 30° gives radius
                            // 56 × 2/3 ≈ 37.3, so x = 72 + 37 = 109 and y = 65.
                            int orgx = Convert.ToInt32(72 + Math.Cos((90 - bufSat[i].Azimuth) * Math.PI / 180) * 56 * (1 - bufSat[i].Elevation / 90.0));
                            int orgy = Convert.ToInt32(65 - Math.Sin((90 - bufSat[i].Azimuth) * Math.PI / 180) * 56 * (1 - bufSat[i].Elevation / 90.0));
                            //信噪比S/N状态
                            if (bufSat[i].SignalToNoiseL1 <= 10)
                            {
                                // Colour bands by L1 signal-to-noise: up to 10 dim grey, 11–20
                                // lawn green, 21–30 yellow, 31–40 dark blue, 41–50 green, above 50
                                // red; the same brush paints the sky marker and the bar.
                                newBrush = new SolidBrush(Color.DimGray);
                            }
                            else if (bufSat[i].SignalToNoiseL1 <= 20 && bufSat[i].SignalToNoiseL1 > 10)
                            {
                                newBrush = new SolidBrush(Color.LawnGreen);
                            }
                            else if (bufSat[i].SignalToNoiseL1 <= 30 && bufSat[i].SignalToNoiseL1 > 20)
                            {
                                newBrush = new SolidBrush(Color.Yellow);
                            }
                            else if (bufSat[i].SignalToNoiseL1 <= 40 && bufSat[i].SignalToNoiseL1 > 30)
                            {
                                newBrush = new SolidBrush(Color.DarkBlue);
                            }
                            else if (bufSat[i].SignalToNoiseL1 <= 50 && bufSat[i].SignalToNoiseL1 > 40)
                            {
                                newBrush = new SolidBrush(Color.Green);
                            }
                            else if (bufSat[i].SignalToNoiseL1 > 50)
                            {
                                newBrush = new SolidBrush(Color.Red);
                            }
                            // PRNs 1 to 64 are drawn as 16-pixel circles and PRNs from 65 up as
                            // squares; a PRN of 0 or less is left off the sky plot but still gets
                            // a bar.
                            if (bufSat[i].Prn > 0 && bufSat[i].Prn <= 32)
                            {
                                graphSat.FillEllipse(newBrush, new Rectangle(orgx - 8, orgy - 8, 16, 16));
                                graphSat.DrawString(strSatNumber, f, b, orgx - 7, orgy - 7);
                            }
                            else if (bufSat[i].Prn >= 33 && bufSat[i].Prn <= 64)
                            {
                                graphSat.FillEllipse(newBrush, new Rectangle(orgx - 8, orgy - 8, 16, 16));
                                graphSat.DrawString(strSatNumber, f, b, orgx - 7, orgy - 7);
                            }
                            else if (bufSat[i].Prn >= 65)
                            {
                                // Squares use the same 16-pixel box as the circles, with the PRN
                                // text offset 7 pixels from the centre.
                                graphSat.FillRectangle(newBrush, orgx - 8, orgy - 8, 16, 16);
                                graphSat.DrawString(strSatNumber, f, b, orgx - 7, orgy - 7);
                            }

                            // Bars are 19 pixels apart, 14 wide, and grow upward from the baseline
                            // at y = 64 with height SNR + 1; the third satellite at SNR 45 gets x
                            // = 43, top y = 18 and height 46, with its value printed at y = 7.
                            int x = 5 + 19 * (m - 1);
                            int y = 62 - bufSat[i].SignalToNoiseL1 + 1;
                            int yz = 52 - bufSat[i].SignalToNoiseL1;

                            graphSnr.FillRectangle(newBrush, x, y, 14, 64 - y);
                            float tx = Convert.ToSingle(x - 2);
                            graphSnr.DrawString(strSatNumber, f, newBrush, tx, 64);
                            string snrss = bufSat[i].SignalToNoiseL1.ToString();

                            graphSnr.DrawString(snrss, f, newBrush, tx, yz);
                        }
                        // The previous images are disposed before being replaced, so each redraw
                        // leaves only the newest pair attached to the boxes.
                        if (picSatellite.Image != null)
                        {
                            picSatellite.Image.Dispose();
                            picSatellite.Image = null;
                        }
                        picSatellite.Image = img;
                        if (picSnr.Image != null)
                        {
                            picSnr.Image.Dispose();
                            picSnr.Image = null;
                        }
                        picSnr.Image = img_snr;
                        graphSat.Dispose();
                        graphSnr.Dispose();
                        b.Dispose();
                        f.Dispose();
                        newBrush.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    // Failures are written to a text file next to the program and the form keeps
                    // running.
                    string fileName = QUADATIA_IO.CurrentPath + @"myDrawException.txt";
                    QUADATIA_IO.AppendStringToFile(fileName, ex.ToString(), true);
                }
            }
        }

        //按钮事件
        #region

        void EventFm_batEvent(byte bat)
        {
            // The picture is chosen from CGbParas.bytBat, not from the bat argument: above 75
            // full, 51–75 three quarters, 26–50 half, 11–25 quarter, and 10 or below empty, so 60
            // shows the 75 image.
            if (picBattery != null)
                if (CGbParas.bytBat > 75)
                {
                    picBattery.Image = Properties.Resources.battery_100;
                }
                else if (CGbParas.bytBat <= 75 && CGbParas.bytBat > 50)
                {
                    picBattery.Image = Properties.Resources.battery_75;
                }
                else if (CGbParas.bytBat <= 50 && CGbParas.bytBat > 25)
                {
                    picBattery.Image = Properties.Resources.battery_50;
                }
                else if (CGbParas.bytBat <= 25 && CGbParas.bytBat > 10)
                {
                    picBattery.Image = Properties.Resources.battery_25;
                }
                else
                {
                    picBattery.Image = Properties.Resources.battery_0;
                }
        }
        /// <summary>
        /// Acts on the button caption: with the start caption it validates and begins recording,
        /// otherwise it offers to stop.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (btnOK.Text == Properties.Resources.StaticWork_Start)
            {
                if (!m_StartCollect)
                {
                    // Sends the stored m_SatelliteAngle to the receiver when no collection is
                    // running; the value copied from cboAngle below is stored only after this
                    // call.
                    GpsOperate.Instance.SetSatelliteAngle(m_SatelliteAngle);
                }
                if (m_StartCollect)
                {
                    MessageBox.Show(Properties.Resources.StaticWork_SureExit);
                }
                else
                {
                    // All four inputs must be filled; a file name exists only after
                    // btnNewStatic_Click, because txtFileName is read-only.
                    if (txtFileName.Text != "" && txtAnte.Text != "" && cboInter.Text != "" && cboAngle.Text != "")
                    {
                        // Without a usable fix the status shows the initialisation message and
                        // nothing is created.
                        if (m_SolutionType)
                        {
                            m_Path = txtFileName.Text;
                            m_AntennaHeight = txtAnte.Text;
                            m_PickDictance = cboInter.Text;
                            m_SatelliteAngle = cboAngle.Text;
                            // The header is written and m_WhriteBinFile opened before
                            // StartGpsStaticWork subscribes, so the first data chunk already has a
                            // stream to go to.
                            WriteBinDataHead();
                            // Resetting m_i makes the first chunk written raise m_StartTimeFlag,
                            // which starts the clock.
                            m_i = 0;
                            m_StartCollect = true;
                            // Start flips the caption to Stop and locks btnNewStatic, so the file
                            // cannot be renamed during a session.
                            StartGpsStaticWork();
                            btnOK.Text = Properties.Resources.StaticWork_Stop;
                            btnNewStatic.Enabled = false;
                        }
                        else
                        {
                            label_FileState.Text = Properties.Resources.StaticWork_Init;
                        }

                    }
                    else
                    {
                        label_FileState.Text = Properties.Resources.StaticWork_SetEmpty;
                    }

                }

            }
            else
            {
                if (m_StartCollect)
                {
                    // No is the default button, so an accidental confirm keeps recording.
                    DialogResult dlg = MessageBox.Show(Properties.Resources.StaticWork_StopFile, Properties.Resources.StaticWork_StopFile_Cap,
                       MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2);
                    if (dlg == DialogResult.Yes)
                    {
                        // The flags are cleared before the stream closes, so a late chunk is
                        // dropped by the gate in Instance_ReceiveStaticData.
                        m_StartCollect = false;
                        m_SolutionType = false;
                        EndGpsStartWork();

                        if (m_WhriteBinFile != null)
                        {

                            m_WhriteBinFile.Flush();
                            m_WhriteBinFile.Close();

                        }
                        m_WhriteBinFile = null;
                        // Clearing the file name forces a new btnNewStatic_Click before the next
                        // Start, since the empty field fails validation.
                        txtFileName.Text = "";
                        btnOK.Text = Properties.Resources.StaticWork_Start;
                        btnNewStatic.Enabled = true;
                    }
                }
                else
                {
                    // Reached when the caption shows Stop but no collection is running.
                    System.Windows.Forms.MessageBox.Show(Properties.Resources.StaticWork_StopFileAlready);
                    label_FileState.Text = "";
                }
            }
        }

        /// <summary>
        /// Switches to the satellite panel and enables myDraw, which paints on the next ephemeris
        /// message.
        /// </summary>
        private void btnView_Click(object sender, EventArgs e)
        {
            panSat.Show();
            panMain.Hide();
            drawSate = true;
        }

        /// <summary>
        /// While the satellite panel is visible this acts as a back button; otherwise it ends the
        /// session and closes the form.
        /// </summary>
        private void picClose_Click(object sender, EventArgs e)
        {
            // Escape and the close picture both end here.
            if (!(panSat.Visible))
            {
                if (m_StartCollect)
                {
                    DialogResult dlg = MessageBox.Show(Properties.Resources.StaticWork_Exit, Properties.Resources.StaticWork_Exit_Cap,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                    if (dlg == DialogResult.No)
                    {
                        return;
                    }
                }
                // Runs whether or not anything was recorded; answering No above is the only way to
                // keep the form open during collection.
                m_StartCollect = false;
                m_SolutionType = false;
                EndGpsStartWork();
                if (m_WhriteBinFile != null)
                {

                    m_WhriteBinFile.Flush();
                    m_WhriteBinFile.Close();

                }
                m_WhriteBinFile = null;
                // The GPS event handlers are removed whether or not the port is open.
                {
                    GpsOperate.Instance.ReceiveTime -= new GpsOperate.ReceiveTimeEventHandler(Instance_ReceiveTime);
                    GpsOperate.Instance.ReceivePosition -= new GpsOperate.ReceivePositionEventHandler(Instance_ReceivePosition);
                    GpsOperate.Instance.ReceiveEphemeris -= new GpsOperate.ReceiveEphemerisEventHandler(Instance_ReceiveEphemeris);
                }
                 // Every subscription made in the constructor is undone before Close, so the
                 // shared GpsOperate and CEventFm objects no longer call into this form.
                 CEventFm.batEvent -= new CEventFm.SendBattery(EventFm_batEvent);  //去掉电池电量的事件

                this.Close();
            }
            else
            {
                // Returning to the settings panel also stops further sky-plot drawing.
                panMain.Show();
                panSat.Hide();
                drawSate = false;
            }
        }

        /// <summary>
        /// Stops a running collection like Stop does, and additionally clears all four inputs.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (m_StartCollect)
            {
                DialogResult dlg = MessageBox.Show(Properties.Resources.StaticWork_StopFile, Properties.Resources.StaticWork_StopFile_Cap,
                           MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2);
                if (dlg == DialogResult.Yes)
                {
                    m_StartCollect = false;
                    m_SolutionType = false;
                    EndGpsStartWork();
                    if (m_WhriteBinFile != null)
                    {

                        m_WhriteBinFile.Flush();
                        m_WhriteBinFile.Close();

                    }
                    m_WhriteBinFile = null;
                    // After a cancel, the antenna height, interval and angle must be entered again
                    // as well as a new file.
                    txtAnte.Text = "";
                    txtFileName.Text = "";
                    cboAngle.Text = "";
                    cboInter.Text = "";
                    btnOK.Text = Properties.Resources.StaticWork_Start;
                    btnNewStatic.Enabled = true;
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(Properties.Resources.StaticWork_StopFileAlready);
                label_FileState.Text = "";
            }

        }

        private void lblPath_ParentChanged(object sender, EventArgs e)
        {
        }

        #endregion



        //真正存放静态文件信息
        string strStaticFile;
        /// <summary>
        /// 新建静态工作文件
        /// </summary>
        private void btnNewStatic_Click(object sender, EventArgs e)
        {

            // The project directory is created on demand before any file name is checked in it.
            if (!Directory.Exists(CGbParas.staticPrjDirecty)) //判断存放目录是否存在
            {
                Directory.CreateDirectory(CGbParas.staticPrjDirecty);
            }

            // Requires at least one GPS time message; m_Year keeps its starting value 2000 until
            // then.
            if ((m_Year != 2000))
            {
                FrmStaticGetFile frm = new FrmStaticGetFile();
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // The name from the dialog is forced to four characters for the file-name
                    // prefix.
                    string tempName = frm.m_Name;
                    if (tempName.Length > 4)
                    {
                        // A name longer than four keeps its first three characters and its last
                        // one, so "ABCDEFG" becomes "ABCG".
                        tempName = tempName.Remove(3, tempName.Length - 4);
                    }
                    else
                    {
                        // Shorter names are left-padded with zeros, so "12" becomes "0012";
                        // exactly four characters pass unchanged.
                        tempName = tempName.PadLeft(4, Convert.ToChar("0"));
                    }

                    // Day of year as three digits, so day 61 becomes "061".
                    int nowDay = YearDay(m_Year, m_Month, m_Day);
                    string tempNowDay = nowDay.ToString("000"); //保留3位整数 不足的在开头填充0

                    int tempint = 0;
                    int tempnum = 65;
                    // Prefix plus day gives seven characters, to which a one-character session id
                    // and the .HD2 extension are added.
                    tempName = tempName + tempNowDay;
                    
                    // Session id "0" is tried first, so station "ST01" on day 61 gives
                    // ST010610.HD2.
                    strStaticFile = CGbParas.staticPrjDirecty + @"\" + tempName + tempint + @".HD2";
                    // Existing files advance the session id through 0–9 and then letters from 'A'
                    // (65) up to 'Y' (89), 35 candidates in all; when the last one is taken too,
                    // the user is told and no name is set.
                    while (System.IO.File.Exists(strStaticFile))
                    {
                        if (tempint < 9)
                        {
                            tempint = tempint + 1;
                            strStaticFile = CGbParas.staticPrjDirecty + @"\" + tempName + tempint + @".HD2";
                        }
                        else if (tempint >= 9 && tempnum < 90)
                        {
                            // tempnum is advanced after building the name, so the letter tried
                            // here is the current one and the next pass tries the following
                            // letter.
                            strStaticFile = CGbParas.staticPrjDirecty + @"\" + tempName + Convert.ToChar(tempnum) + @".HD2";
                            tempnum = tempnum + 1;
                        }
                        else
                        {
                            MessageBox.Show(Properties.Resources.StaticWork_SameName);
                            return;
                        }
                    }

                    // Only the name is chosen here; the file itself is created later by
                    // WriteBinDataHead on Start.
                    MessageBox.Show(Properties.Resources.StaticWork_CFile + System.IO.Path.GetFileNameWithoutExtension(strStaticFile));
                    txtFileName.Text = strStaticFile;
                    txtFileName.SelectionStart = txtFileName.Text.Length;
                    txtFileName.ScrollToCaret();
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(Properties.Resources.StaticWork_Uncomplete);
            }
            return;


        }

        #region 保存数据

        /// <summary>
        /// Appends one chunk to m_WhriteBinFile and flushes it at once; any exception, including a
        /// null stream, drops the chunk silently.
        /// </summary>
        private void WriteBinData(byte[] data, int length)
        {
            try
            {
                // The first write after Start arms the start-time capture in Instance_ReceiveTime.
                if (m_i == 0)
                {
                    m_StartTimeFlag = true;
                }
                // After the increment m_i is positive, so it is pinned to 1 and the flag is raised
                // only once per session.
                m_i++;
                if (m_i > 0)
                {
                    m_i = 1;
                }

                // Flushing every chunk keeps the file size shown by Instance_ReceiveStaticData
                // current.
                m_WhriteBinFile.Write(data, 0, length);
                m_WhriteBinFile.Flush();
            }
            catch (Exception)
            {

            }
        }
        //写头文件
        private void WriteBinDataHead()
        {
            // Builds the whole file header in a fixed order: text lines first, then 14 zero bytes,
            // then the "DAT=" date text, then the binary block that pads up to byte offset 70.
            // WritHeadByte starts the binary block at offset 70 for every model, so where the text
            // runs past it (the models with a .nav line) the block is written over its end.
            StreamWriter sw = new StreamWriter(m_Path, false);
            // StreamWriter opened with append set to false creates or truncates the file and
            // writes UTF-8 without a byte-order mark, so this ASCII tag starts at offset 0.
            sw.WriteLine("[CZH_Gps_Static_File]");
            // Each model group adds its own second text line; a model in none of the groups gets
            // no second line.
            if (CGbParas.m_QType == QType.CZH800F ||
               CGbParas.m_QType == QType.CZH800S ||
               CGbParas.m_QType == QType.CZH900S)
            {
                sw.WriteLine(@"D:\CZH\CZH_GPS\BIN\Static\GEMS313.nav");
            }
            else if (CGbParas.m_QType == QType.CZH8800F ||
                     CGbParas.m_QType == QType.CZH8800S)
            {
                sw.WriteLine(@"D:\CZH\CZH_GPS\BIN\Static\CZH8800.nav");
            }
            else if (CGbParas.m_QType == QType.CHCF9SPB ||
                     CGbParas.m_QType == QType.CHCF9BX)
            {
                sw.WriteLine(@"D:\CZH\CZH_GPS\BIN\Static\CHC9.nav");
            }
            // The writer is closed so that the following FileStream calls can open the same path.
            sw.Flush();
            sw.Close();
            WriteNullByte();
            WriteDate();
            WritHeadByte();
        }
        //为空的字节
        private void WriteNullByte()
        {
            // Appends after the text lines.
            FileStream fs = new FileStream(m_Path, FileMode.Append, FileAccess.Write);
            int i = 0;
            // The loop index only counts 14 iterations; it is not a file offset.
            for (i = 35; i < 49; i++)
            {
                fs.WriteByte((byte)0);
            }
            fs.Flush();
            fs.Close();
        }

        private void WriteDate()
        {
            // StreamWriter with append true adds the date after the zero bytes.
            StreamWriter sw = new StreamWriter(m_Path, true);
            sw.Write("DAT=");
            // Zero-padded, so the field is always ten characters and "DAT=" plus the date takes 14
            // bytes.
            sw.Write(m_Year.ToString("0000") + "/" + m_Month.ToString("00") + "/" + m_Day.ToString("00"));
            sw.Flush();
            sw.Close();
        }
        //为空的头字节
        private void WritHeadByte()
        {
            // Opens the existing file and moves to its end, so the binary block continues where
            // WriteDate stopped.
            FileStream fs = new FileStream(m_Path, FileMode.OpenOrCreate, FileAccess.Write);
            fs.Seek(0, SeekOrigin.End);
            int i = 0;
            if (CGbParas.m_QType == QType.CZH800F ||
                CGbParas.m_QType == QType.CZH800S ||
                CGbParas.m_QType == QType.CZH900S)
            {
                int temp = Convert.ToInt32(fs.Position);
                // Pads with zeros up to offset 70; if the text already reaches past 70 no padding
                // is written and the seek below moves back to 70.
                for (i = temp; i < 70; i++)
                {
                    fs.WriteByte((byte)0);
                }
                // Day and month take one byte each; Convert.ToByte accepts them because both stay
                // within 1–31.
                fs.Seek(70, SeekOrigin.Begin);
                fs.WriteByte(Convert.ToByte(m_Day));
                fs.WriteByte(Convert.ToByte(m_Month));
                // The year is an Int16 in the machine's byte order at offsets 72–73.
                fs.Write(BitConverter.GetBytes(Convert.ToInt16(m_Year)), 0, 2);
                // In the first model group 16 zero bytes follow, then latitude and longitude as
                // doubles at 90–105 and height as a float at 106–109.
                for (i = 74; i < 90; i++)
                {
                    fs.WriteByte((byte)0);
                }

                // The last position received before Start is stored; B and L are radians as they
                // come from Blh84.
                fs.Write(BitConverter.GetBytes(m_B), 0, 8);
                fs.Write(BitConverter.GetBytes(m_L), 0, 8);
                fs.Write(BitConverter.GetBytes(m_H), 0, 4);
                for (i = 110; i < 130; i++)
                {
                    fs.WriteByte((byte)0);
                }
                // Antenna height in millimetres as an Int16 at offset 130, so "1.5" is stored as
                // 1500; a value beyond the Int16 range makes Convert.ToInt16 throw
                // OverflowException.
                fs.Write(BitConverter.GetBytes(Convert.ToInt16(Convert.ToSingle(m_AntennaHeight) * 1000)), 0, 2);
                for (i = 132; i < 160; i++)
                {
                    fs.WriteByte((byte)0);
                }
            }
            else
            {
                int temp = Convert.ToInt32(fs.Position);
                for (i = temp; i < 70; i++)
                {
                    fs.WriteByte((byte)0);
                }
                fs.Seek(70, SeekOrigin.Begin);
                fs.WriteByte(Convert.ToByte(m_Day));
                fs.WriteByte(Convert.ToByte(m_Month));
                fs.Write(BitConverter.GetBytes(Convert.ToInt16(m_Year)), 0, 2);
                // The other models get 56 zero bytes from 74, so the antenna height also lands at
                // 130–131 and the block again reaches offset 160 after 28 more zeros.
                for (i = 75; i < 131; i++)
                {
                    fs.WriteByte((byte)0);
                }
                // float.Parse uses the current culture, as Convert.ToSingle does in the first
                // branch; "1.5" gives 1500 mm.
                fs.Write(BitConverter.GetBytes(Convert.ToInt16(float.Parse(m_AntennaHeight) * 1000)), 0, 2);
                for (i = 133; i < 161; i++)
                {
                    fs.WriteByte((byte)0);
                }
            }

            // An eight-byte bracketed model tag occupies offsets 160–167, with its four inner
            // characters chosen by model group.
            fs.WriteByte(Convert.ToByte('['));
            fs.WriteByte(Convert.ToByte('H'));
            fs.WriteByte(Convert.ToByte('D'));
            if (CGbParas.m_QType == QType.CZH800F ||
                CGbParas.m_QType == QType.CZH800S ||
                CGbParas.m_QType == QType.CZH900S)
            {
                fs.WriteByte(Convert.ToByte('8'));
                fs.WriteByte(Convert.ToByte('3'));
                fs.WriteByte(Convert.ToByte('0'));
                fs.WriteByte(Convert.ToByte('0'));
            }
            else if (CGbParas.m_QType == QType.CHCF9SPB
                || CGbParas.m_QType == QType.CHCF9BX)
            {
                fs.WriteByte(Convert.ToByte('V'));
                fs.WriteByte(Convert.ToByte('8'));
                fs.WriteByte(Convert.ToByte('S'));
                fs.WriteByte(Convert.ToByte('S'));
            }
            else
            {
                fs.WriteByte(Convert.ToByte('V'));
                fs.WriteByte(Convert.ToByte('9'));
                fs.WriteByte(Convert.ToByte('S'));
                fs.WriteByte(Convert.ToByte('S'));
            }
            fs.WriteByte(Convert.ToByte(']'));

            // Eleven zeros fill offsets 168–178 before a three-character ASCII marker at 179–181.
            for (i = 168; i < 179; i++)
            {
                fs.WriteByte(Convert.ToByte(0));
            }
            fs.Write(Encoding.ASCII.GetBytes("XZH"), 0, 3);
            // The instrument number is written with embedded NUL characters trimmed, so its length
            // varies and every later byte shifts with it.
            byte[] PegNumberb = Encoding.ASCII.GetBytes(CGbParas.m_Number.Trim(new char[] { '\0' }));
            fs.Write(PegNumberb, 0, PegNumberb.Length);
            // A fixed run of 72 zeros follows regardless of the number's length.
            for (i = 189; i < 261; i++)
            {
                fs.WriteByte(Convert.ToByte(0));
            }

            // The header ends with 411 bytes of 0xFF; the data chunks are appended after them.
            for (i = 0; i < 411; i++)
            {
                fs.WriteByte(Convert.ToByte(0XFF));
            }
            fs.Flush();
            fs.Close();
            // This is the stream WriteBinData writes to; it stays open until Stop, Cancel or
            // closing the form.
            m_WhriteBinFile = new FileStream(m_Path, FileMode.Append, FileAccess.Write);
        }
        //计算年积日
        private int YearDay(int year, int month, int day)
        {
            // Sums the lengths of all months before the given one and adds the day; index 0 is
            // zero so month 1 adds nothing.
            int yearday = 0;
            int[] days_sum = new int[13] { 0, 31, 29, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
            int[] day_sum = new int[13] { 0, 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
            // The leap test is done with Math.IEEERemainder on the year for 4, 100 and 400 and
            // picks which month table to use.
            if (((Math.IEEERemainder(year, 4) == 0) && (Math.IEEERemainder(year, 100) > 0)) || (Math.IEEERemainder(year, 400) == 0))
            {
                // For month 3 the loop adds indexes 0, 1 and 2, so day 1 in a year taken as leap
                // gives 0 + 31 + 29 + 1 = 61.
                for (int i = 0; i < month; i++)
                {
                    yearday += days_sum[i];
                }
                yearday += day;

            }
            else
            {
                for (int i = 0; i < month; i++)
                {
                    yearday += day_sum[i];
                }
                yearday += day;
            }
            return yearday;
        }
        #endregion




        //输入框设置为只能是数字
        #region
        private void txtAnte_TextChanged(object sender, EventArgs e)
        {
            // An empty field is accepted so the user can clear it; anything else must match
            // MatchNuber.
            if (txtAnte.Text.Length != 0)
            {
                if (!MatchNuber(txtAnte.Text))
                {
                    MessageBox.Show(Properties.Resources.DicAttributeForm_Numeric);
                    // Removing the last character raises TextChanged again, which re-checks the
                    // shorter text; typing "1." fails the pattern, so the dot is stripped and a
                    // decimal can only arrive as a complete value, such as a chosen list item.
                    txtAnte.Text = txtAnte.Text.Remove(txtAnte.Text.Length - 1, 1);
                }
            }
        }

        private void cboInter_TextChanged(object sender, EventArgs e)
        {
            if (cboInter.Text.Length != 0)
            {
                if (!MatchNuber(cboInter.Text))
                {
                    MessageBox.Show(Properties.Resources.DicAttributeForm_Numeric);
                    cboInter.Text = cboInter.Text.Remove(cboInter.Text.Length - 1, 1);
                }
            }
        }

        private void cboAngle_TextChanged(object sender, EventArgs e)
        {
            if (cboAngle.Text.Length != 0)
            {
                if (!MatchNuber(cboAngle.Text))
                {
                    MessageBox.Show(Properties.Resources.DicAttributeForm_Numeric);
                    cboAngle.Text = cboAngle.Text.Remove(cboAngle.Text.Length - 1, 1);
                }
            }
        }

        private bool MatchNuber(string str)
        {
            // Accepts an optional minus, one or more digits and an optional fraction with at least
            // one digit: "-3.25" and "10" match, ".5" and "12." do not.
            Regex reg = new Regex(@"^(-?\d+)(\.\d+)?$");
            Match m = reg.Match(str);

            return m.Success;
        }

        private void txtAnte_GotFocus(object sender, EventArgs e)
        {
            // Every text input on the form calls Win32Wrap.ShowSystemIM with true when it gets
            // focus and false when it loses it.
            Win32Wrap.ShowSystemIM(true);
        }

        private void txtAnte_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }

        private void cboAngle_GotFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(true);
        }

        private void cboAngle_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }

        private void cboInter_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }

        private void cboInter_GotFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(true);
        }

        /// <summary>
        /// Unlike btnView_Click, this shows the satellite panel without changing drawSate.
        /// </summary>
        private void picSat_Click(object sender, EventArgs e)
        {
            panMain.Hide();
            panSat.Show();
        }

        private void pic_Sol_Click(object sender, EventArgs e)
        {
            // Shows the message for the current fix code; codes with no message, such as 3, 6 or
            // 8, show nothing.
            if (m_solType == 0)
            {
                MessageBox.Show(Properties.Resources.Sate_SolInit);
                return;
            }
            if (m_solType == 1)
            {
                MessageBox.Show(Properties.Resources.Sate_SolSingle);
                return;
            }
            if (m_solType == 2)
            {
                MessageBox.Show(Properties.Resources.Sate_SolRTD);
                return;
            }
            if (m_solType == 4)
            {
                MessageBox.Show(Properties.Resources.Sate_SolRTKint);
                return;
            }
            if (m_solType == 5)
            {
                MessageBox.Show(Properties.Resources.Sate_SolRTKFloat);
                return;
            }
            if (m_solType == 7)
            {
                MessageBox.Show(Properties.Resources.Sate_SolFix);
                return;
            }
            if (m_solType == 9)
            {
                MessageBox.Show(Properties.Resources.Sate_SolWaas);
                return;
            }
        }

        /// <summary>
        /// Same effect as the back action of picClose_Click: main panel shown and sky-plot drawing
        /// switched off.
        /// </summary>
        private void btnBackUp_Click(object sender, EventArgs e)
        {
            panMain.Show(); panSat.Hide();
            drawSate = false;
        }

        #endregion

        
    }
}
