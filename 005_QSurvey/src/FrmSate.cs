/*
 * Shows the receiver's live status in a borderless form: time, position, solution type,
 * differential age, HDOP, battery and the tracked satellites. InitForm subscribes to the
 * GpsOperate singleton's time, position, ephemeris, DOP and raw-data events and to the battery
 * event, and picClose_Click removes every one of those subscriptions before closing with
 * DialogResult.OK. Each GPS handler moves its UI work onto the form's thread with Invoke.
 * ReceiveTime stores the latest time in curDateTime, and ReceiveEphemeris compares against it so
 * that it redraws at most once per new time. The ephemeris handler filters satellites into bufSat
 * and calls myDraw, which either paints a sky plot and SNR bars or fills the list and optionally
 * appends the same data to a text file, depending on the mode set by the two view buttons.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using QUADATIA.CommunicationLibrary;
using QUADATIA;
using static QUADATIA.QUADATIA_IO;
using QUADATIA.StaticMethod;
using QUADATIA.WinceCommon;
using System.Text.RegularExpressions;
using QUADATIA.CoordLib;
using GpsCommon;
using System.IO;
namespace QSurvey
{
    /// <summary>
    /// 卫星状态Frm
    /// </summary>
    public partial class FrmSate : Form
    {
        /// <summary>
        /// Each myDraw call replaces these bitmaps with new ones and hands them to picSate and
        /// picSnro, which dispose the previous ones.
        /// </summary>
        Image imgSat;      //卫星图
        Image imgSnr;      //SNR图
        /// <summary>
        /// These Graphics objects draw into imgSat and imgSnr; myDraw disposes the previous pair
        /// before it wraps the fresh bitmaps.
        /// </summary>
        Graphics gSatMem;
        Graphics gSnrMem;
        double m_age;      //差分龄期
        /// <summary>
        /// Latest HDOP, compared with CGbParas.sdata.m_hdop so that lblHdop turns red when it is
        /// above that value.
        /// </summary>
        float m_hDop;
        /// <summary>
        /// True while list mode should append each satellite update to the file at path;
        /// btnSaveSnr_Click toggles it.
        /// </summary>
        bool saveSnr;
        /// <summary>
        /// Set to true by picClose_Click only when the GPS port is still open at close time.
        /// </summary>
        public bool satClose;
        /// <summary>
        /// listSate and viewSate choose what myDraw renders; the two view buttons keep them
        /// opposite, and InitForm starts in sky-plot mode.
        /// </summary>
        bool listSate;
        bool viewSate;
        /// <summary>
        /// Code set by the position handler and read by pic_Sol_Click and picTrans_Click_1: 0
        /// init/PPP/standard, 1 single, 2 RTD, 4 RTK fixed, 5 RTK float, 7 fix, 9 SBAS.
        /// </summary>
        public byte m_solType;   //解状态
        int satCount;            //卫星数
        /// <summary>
        /// When true and txtggaPath is set, each new position appends a GGA sentence; picSat_Click
        /// toggles it.
        /// </summary>
        bool recordGGA;

        string txtggaPath = string.Empty;//gga输出路径
        /// <summary>
        /// Starts as the assembly CodeBase and is replaced with the recording file path when
        /// recording starts in btnSaveSnr_Click.
        /// </summary>
        string path = string.Empty;    //卫星高度、方位角、SNR数据文件路径
        /// <summary>
        /// Holds the satellites at or above the cutoff elevation from the latest ephemeris update;
        /// it is rebuilt on each update and read by myDraw.
        /// </summary>
        List<QUADATIA.CommunicationLibrary.satellite> bufSat = new List<QUADATIA.CommunicationLibrary.satellite>();                           //卫星缓冲区
        /// <summary>
        /// A single converter is reused for latitude and then longitude: Radian is assigned and the
        /// string is taken before the next assignment.
        /// </summary>
        CDms dms = new CDms();//度，分，秒变量

        StringBuilder strGGA = new StringBuilder();      //gga加时间戳
        Regex r = new Regex("\r\n", RegexOptions.Compiled); //正则表达式
        /// <summary>
        /// saveDateTime is the time of the last redraw and curDateTime the latest time from
        /// ReceiveTime; an ephemeris update is drawn only when they differ.
        /// </summary>
        DateTime saveDateTime = DateTime.Now;
        DateTime curDateTime = DateTime.Now;

        public FrmSate()
        {
            // The controls must exist before InitForm changes their visibility and registers the
            // handlers that touch them.
            InitializeComponent();
            InitForm();
            picSat.Image = Properties.Resources.MiniSatelite;
            picClose.Image = Properties.Resources.cancel;
            picBat.Image = Properties.Resources.battery_100;
            //获取当前执行文件路径
            path = System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase;
            // Escape is mapped to the close icon's handler, so it also unsubscribes the events and
            // closes the dialog.
            CHotKey ckey = new CHotKey(this, true);
            ckey.HotKeyMap.Add(Keys.Escape, new EventHandler(picClose_Click));
        }
        /// <summary>
        /// 初始窗口
        /// </summary>
        private void InitForm()
        {
            //默认为查看
            viewSate = true;
            // At start only the sky plot, the SNR bars and the list button are visible; the list
            // and recording controls appear after btnList_Click.
            listSate = false;//初始化列表
            lstSate.Visible = false;
            btnViewSate.Visible = false;   //暂时设为不可见
            lblFile.Visible = false;
            txtFile.Visible = false;
            btnSaveSnr.Visible = false;
            lblStatus.Visible = false;
            // Requests all GPS data, with the same argument used again at close, before the
            // handlers below are attached.
            GpsOperate.Instance.RequestAllGpsData(5);
            //原始数据
            GpsCommon.GpsOperate.Instance.RecevieOrginData += new GpsOperate.RecevieOrginDataEventHandler(Instance_RecevieOrginData);
            // 注册时间
            GpsCommon.GpsOperate.Instance.ReceiveTime += new GpsOperate.ReceiveTimeEventHandler(Instance_ReceiveTime);
            // 注册位置
            GpsCommon.GpsOperate.Instance.ReceivePosition += new GpsOperate.ReceivePositionEventHandler(Instance_ReceivePosition);
            //注册卫星高度角、方位角、SNR
            GpsCommon.GpsOperate.Instance.ReceiveEphemeris += new GpsOperate.ReceiveEphemerisEventHandler(Instance_ReceiveEphemeris);
            //注册HDOP
            GpsCommon.GpsOperate.Instance.ReceiveDop += new GpsOperate.ReceiveDopEventHandler(Instance_ReceiveDop);
            //注册电池显示
            CEventFm.batEvent += new CEventFm.SendBattery(EventFm_batEvent);
        }
        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void picClose_Click(object sender, EventArgs e)
        {
            // 注销原始数据
            GpsCommon.GpsOperate.Instance.RecevieOrginData -= new GpsOperate.RecevieOrginDataEventHandler(Instance_RecevieOrginData);
            // 注销时间
            GpsCommon.GpsOperate.Instance.ReceiveTime -= new GpsOperate.ReceiveTimeEventHandler(Instance_ReceiveTime);
            // 注销位置
            GpsCommon.GpsOperate.Instance.ReceivePosition -= new GpsOperate.ReceivePositionEventHandler(Instance_ReceivePosition);
            // 注销卫星高度角、方位角、SNR
            GpsCommon.GpsOperate.Instance.ReceiveEphemeris -= new GpsOperate.ReceiveEphemerisEventHandler(Instance_ReceiveEphemeris);
            // 注销HDOP
            GpsCommon.GpsOperate.Instance.ReceiveDop -= new GpsOperate.ReceiveDopEventHandler(Instance_ReceiveDop);
            // 注销电池显示
            CEventFm.batEvent -= new CEventFm.SendBattery(EventFm_batEvent);
            // Each -= above passes a new delegate for the same instance method, and that still
            // removes the earlier subscription because delegates compare by target and method. A
            // handler left attached would keep calling Invoke on this form after it closes.
            if (GpsOperate.Instance.Gps.Comm.IsOpen)
            {
                // Only when the port is still open is the data request repeated, and satClose
                // records that this happened.
                satClose = true;
                GpsOperate.Instance.RequestAllGpsData(5);
            }
            // Setting DialogResult closes a form shown with ShowDialog and returns OK to the
            // caller.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// GPS原始数据
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="commData"></param>
        void Instance_RecevieOrginData(GpsData msg, byte[] commData)
        {
            // Only packets that carry a new position are logged, so repeated raw data without a
            // fresh fix adds no line.
            if (msg.Position.GetNew)
            {
                // Logging needs both the toggle and a chosen path; the path stays set after
                // logging is switched off.
                if (recordGGA && !string.IsNullOrEmpty(txtggaPath))
                {
                    string sentence = CGbParas.BuildGGA(msg);
                    // The file is opened in append mode for every sentence and closed by using, so
                    // each line is on disk before the next packet; Encoding.Default is the system
                    // ANSI code page.
                    using (StreamWriter sw = new StreamWriter(txtggaPath, true, System.Text.Encoding.Default))
                    {
                        // Forces CRLF line endings instead of relying on the platform default.
                        sw.NewLine = "\r\n";
                        sw.WriteLine(sentence);
                    }
                }
            }
        }
        /// <summary>
        /// 精度因子事件
        /// </summary>
        /// <param name="m"></param>
        void Instance_ReceiveDop(Dop m)
        {
            // When GIS upload is on, the DOP data is also passed to the shared analyzer before the
            // UI update.
            if (CGbParas.m_IsUpGISData)
            {
                CGbParas.analyGGA.AnalyzeGpsHdopData(m);
            }
            // Invoke runs the delegate on the form's thread and waits for it to finish, so the
            // labels are only changed there.
            this.Invoke(
             (EventHandler)
             delegate(object s, EventArgs a)
             {
                 m_hDop = Convert.ToSingle(m.HDop);
                 // Example: with a threshold of 2.0, an HDOP of 2.4 shows a red 2.4, while exactly
                 // 2.0 stays black because the test is strictly greater.
                 if (m_hDop > CGbParas.sdata.m_hdop)
                 {
                     lblHdop.ForeColor = Color.Red;
                 }
                 else
                 {
                     lblHdop.ForeColor = Color.Black;
                 }
                 lblHdop.Text = m_hDop.ToString("f1");
             });
        }
        /// <summary>
        /// 位置事件
        /// </summary>
        /// <param name="m"></param>
        void Instance_ReceivePosition(GpsPoint m)
        {
            // CGbParas rewrites the position type before anything else reads it, so its SBAS check
            // decides which solution icon is chosen below.
            m.PositionType = CGbParas.CheckAndGetSbasType(m);
            if (CGbParas.m_IsUpGISData)
            {
                CGbParas.analyGGA.AnalyzeGpsPositionData(m);
            }

            //委托方法
            EventHandler bp1 = delegate(object s, EventArgs a)
            {
                try
                {
                    // _blhtype 0 shows degrees-minutes-seconds, DDFF shows degrees and decimal
                    // minutes, and DD shows decimal degrees; any other value leaves labB and labL
                    // unchanged. The Blh84 angles are in radians.
                    if ((byte)CGbParas.sdata._blhtype == 0)
                    {
                        dms.Radian = m.Blh84.B;
                        labB.Text = dms.ToString(CDms.StringType.DD_MM_SS, true, true);
                        dms.Radian = m.Blh84.L;
                        labL.Text = dms.ToString(CDms.StringType.DD_MM_SS, true, false);
                    }
                    //度，分
                    else if (CGbParas.sdata._blhtype == BLHType.DDFF)
                    {
                        dms.Radian = m.Blh84.B;
                        labB.Text = dms.ToString(CDms.StringType.DDMM_MM, true, true);
                        dms.Radian = m.Blh84.L;
                        labL.Text = dms.ToString(CDms.StringType.DDMM_MM, true, false);
                    }
                    else if (CGbParas.sdata._blhtype == BLHType.DD)
                    {
                        // Example: a B of π/6 radians is shown as 30.0000000000.
                        double tempB = m.Blh84.B * 180 / Math.PI;
                        labB.Text = tempB.ToString("F10");
                        double tempL = m.Blh84.L * 180 / Math.PI;
                        labL.Text = tempL.ToString("F10");
                    }
                    // The displayed height is the Blh84 height minus the antenna height, passed
                    // through a string to get a float; for example, H 45.372 with an antenna
                    // height of 1.8 shows 43.572m.
                    float tempH = float.Parse((m.Blh84.H - CGbParas.sdata.m_AnteH).ToString());
                    labH.Text = tempH.ToString() + "m";
                    // Each recognised type sets both the icon and the m_solType code that
                    // pic_Sol_Click turns back into a message. Ppp and Std share code 0 and the
                    // init icon, and an unmatched type keeps the previous icon and code.
                    if (m.PositionType == GpsPositionType.Ppp)
                    {
                        m_solType = 0;
                        pic_Sol.Image = Properties.Resources.solInit;                       
                    }
                    else if (m.PositionType == GpsPositionType.SPP)
                    {
                        m_solType = 1;
                        pic_Sol.Image = Properties.Resources.solSingle;
                    }
                    else if (m.PositionType == GpsPositionType.RTD)
                    {
                        pic_Sol.Image = Properties.Resources.solRTD;
                        m_solType = 2;
                    }
                    else if (m.PositionType == GpsPositionType.RTKFloat)
                    {
                        m_solType = 5;
                        pic_Sol.Image = Properties.Resources.solRtkFloat;
                    }
                    else if (m.PositionType == GpsPositionType.Sbas)
                    {
                        m_solType = 9;
                        pic_Sol.Image = Properties.Resources.solWAAS;
                    }
                    else if (m.PositionType == GpsPositionType.RTKFix)
                    {
                        pic_Sol.Image = Properties.Resources.solRtkInt;
                        m_solType = 4;
                    }
                    else if (m.PositionType == GpsPositionType.Fix)
                    {
                        pic_Sol.Image = Properties.Resources.solFix;
                        m_solType = 7;
                    }
                    else if (m.PositionType == GpsPositionType.Std)
                    {
                        m_solType = 0;
                        pic_Sol.Image = Properties.Resources.solInit;
                    }

                    // Example: an age of 8.3 shows a black 8, 12.6 shows a red 13 because f0
                    // rounds, and 150 shows >99.9 while keeping the previous color.
                    m_age = m.log;
                    if (m_age < 100)
                    {
                        if (m_age < 11)
                        {
                            lblAge.ForeColor = Color.Black;
                        }
                        else
                        {
                            lblAge.ForeColor = Color.Red;
                        }
                        lblAge.Text = m_age.ToString("f0");
                    }
                    else
                    {
                        lblAge.Text = ">99.9";
                    }
                }
                catch (Exception ex)
                {
                    // An exception while updating the labels is appended to Style\myLog.txt under
                    // the current path instead of escaping through Invoke.
                    string path = QUADATIA_IO.CurrentPath + "\\Style\\myLog.txt";
                    QUADATIA_IO.AppendStringToFile(path, ex.ToString(), true);
                }
            };
            this.Invoke(bp1);
        }
        void Instance_ReceiveTime(DateTime m)
        {
            // Stored before the UI work so that the next ephemeris event sees a new time and is
            // allowed to redraw.
            curDateTime = m;
            // Kept in shared CGbParas state; the label below reads it from there.
            CGbParas.LocalDateTime = m.ToLocalTime();
            if (CGbParas.m_IsUpGISData)
            {
                CGbParas.analyGGA.AnalyzeGpsTimeData(m);
            }
            EventHandler val = delegate(object s, EventArgs a)
            {
                try
                {
                    labTime.Text = CGbParas.LocalDateTime.ToString();
                    // Only while the flag is false does the GPS date set the Coord year, month and
                    // day and get written to myCalcData.dat; setting the flag afterwards stops it
                    // from happening again.
                    if (!CGbParas.m_bIsGpsDateTime)
                    {
                        Coord.Now_Year = m.Date.Year;
                        Coord.Now_Month = m.Date.Month;
                        Coord.Now_Day = m.Date.Day;
                        CGbParas.WriteFile(m.Date.ToString(), CGbParas.rootPath + "\\Style\\myCalcData.dat", false);
                        CGbParas.m_bIsGpsDateTime = true;
                    }
                }
                catch (System.Exception ex)
                {
                    // Logged to the same file as the position handler's errors.
                    string path = QUADATIA.QUADATIA_IO.CurrentPath + "\\Style\\myLog.txt";
                    QUADATIA.QUADATIA_IO.AppendStringToFile(path, ex.ToString(), true);
                }
            };
            this.Invoke(val);

        }

        /// <summary>
        /// 卫星高度角和史密圆
        /// </summary>
        /// <param name="m"></param>
        void Instance_ReceiveEphemeris(Dictionary<int, QUADATIA.CommunicationLibrary.satellite> m)
        {
            // An ephemeris update that arrives before ReceiveTime has changed curDateTime is
            // dropped, so the plot is redrawn at most once per distinct received time.
            if (saveDateTime == curDateTime)
            {
                return;
            }
            saveDateTime = curDateTime;
            EventHandler EHEphm = delegate(object s, EventArgs a)
            {
                try
                {
                    // The buffer is rebuilt from scratch each time, so satellites that are no
                    // longer reported disappear.
                    bufSat.Clear();
                    // satCount starts as the total tracked count and is reduced for each satellite
                    // below the cutoff elevation. It therefore ends equal to bufSat.Count, and
                    // myDraw indexes bufSat from 0 to satCount-1 on that basis.
                    satCount = m.Count;
                    //如卫星数据存在,则将卫星数据放入卫星缓冲区中
                    if (satCount > 0)
                    {
                        Dictionary<int, QUADATIA.CommunicationLibrary.satellite>.Enumerator enumrator= m.GetEnumerator();
                        while(enumrator.MoveNext())
                        {
                            // Example: with a cutoff of 10, two satellites at 5 and 25 degrees
                            // leave only the 25-degree one in bufSat and a satCount of 1.
                            if (enumrator.Current.Value.Elevation >= CGbParas.sdata.m_Cutoff)
                            {
                                bufSat.Add(enumrator.Current.Value);
                            }
                            else
                            {
                                satCount--;
                            }
                        }
                    }


                    // The label counts every reported satellite, including those below the cutoff
                    // that are neither drawn nor listed.
                    lblSatNum.Text = m.Count.ToString();
                    //锁定BufSat对象
                    System.Threading.Monitor.Enter(bufSat);
                    // The drawing reads bufSat while holding a Monitor lock on the list itself.
                    myDraw();
                    //解锁BufSat对象
                    System.Threading.Monitor.Exit(bufSat);

                }
                catch (System.Exception ex)
                {
                    // Logged to the same file as the other handlers' errors.
                    string path = QUADATIA.QUADATIA_IO.CurrentPath + "\\Style\\myLog.txt";
                    QUADATIA.QUADATIA_IO.AppendStringToFile(path, ex.ToString(), true);
                }
            };
            this.Invoke(EHEphm);
        }
        void EventFm_batEvent(byte bat)
        {
            if (picBat != null)
            {
                // The icon comes from CGbParas.bytBat in bands: above 75 full, 51 to 75, 26 to 50,
                // 11 to 25, and 10 or below empty.
                if (CGbParas.bytBat > 75)
                {
                    picBat.Image = Properties.Resources.battery_100;
                }
                else if (CGbParas.bytBat <= 75 && CGbParas.bytBat > 50)
                {
                    picBat.Image = Properties.Resources.battery_75;
                }
                else if (CGbParas.bytBat <= 50 && CGbParas.bytBat > 25)
                {
                    picBat.Image = Properties.Resources.battery_50;
                }
                else if (CGbParas.bytBat <= 25 && CGbParas.bytBat > 10)
                {
                    picBat.Image = Properties.Resources.battery_25;
                }
                else
                {
                    picBat.Image = Properties.Resources.battery_0;
                }
            }
        }
        /// <summary>
        /// 绘制卫星高度角、方位角和SNR
        /// </summary>
        public void myDraw()
        {
            // Renders from bufSat and satCount, so the ephemeris handler must fill them first;
            // both modes run in one call if both flags are true, and any exception is logged
            // instead of thrown.
            try
            {
                //如查看状态为true
                if (viewSate)
                {
                    // A fresh background image is loaded on each call so marks from the previous
                    // update do not build up; the old Graphics is disposed before a new one wraps
                    // the new image.
                    imgSat = Properties.Resources.satellit;
                    if (gSatMem != null)
                    {
                        gSatMem.Dispose();
                    }
                    gSatMem = Graphics.FromImage(imgSat);
                    imgSnr = Properties.Resources.snr;
                    if (gSnrMem != null)
                    {
                        gSnrMem.Dispose();
                    }
                    gSnrMem = Graphics.FromImage(imgSnr);

                    SolidBrush Sb_White = new SolidBrush(Color.White);  //白色刷子
                    //定义字体对象
                    System.Drawing.Font myFont = new System.Drawing.Font(Properties.Resources.Sate_Font, 10, FontStyle.Regular);
                    //绿色背景刷子
                    SolidBrush myBrush = new SolidBrush(Color.Green);
                    // Inside the loop i_Snr always equals i + 1, giving a 1-based bar slot.
                    int i_Snr = 0;
                    //绘制卫星高度角和方位角
                    for (int i = 0; i < satCount; i++)
                    {
                        i_Snr = i_Snr + 1;
                        string prn = bufSat[i].Prn.ToString();//卫星PRN号
                        // This is a polar sky plot centred at (72,65) with radius 56. The distance
                        // from the centre is 56·(1−elevation/90), and azimuth runs clockwise from
                        // straight up. Example: elevation 0 and azimuth 0 give (72,9), elevation 0
                        // and azimuth 90 give (128,65), elevation 45 and azimuth 180 give (72,93),
                        // and elevation 90 lands on the centre.
                        int x = Convert.ToInt32(72 + 56 * (1 - bufSat[i].Elevation / 90.0) * Math.Cos((90.0 - bufSat[i].Azimuth) * Math.PI / 180));
                        int y = Convert.ToInt32(65 - 56 * (1 - bufSat[i].Elevation / 90.0) * Math.Sin((90.0 - bufSat[i].Azimuth) * Math.PI / 180));
                        //根据卫星SNR赋予卫星动态色彩
                        if (bufSat[i].SignalToNoiseL1 <= 30)
                        {
                            // Color bands by L1 SNR: 30 or less is red, 31 to 40 light green, and
                            // above 40 green. The same brush fills both the plot mark and the SNR
                            // bar.
                            myBrush = new SolidBrush(Color.Red);
                        }
                        else if (bufSat[i].SignalToNoiseL1 <= 40 && bufSat[i].SignalToNoiseL1 > 30)
                        {
                            myBrush = new SolidBrush(Color.LawnGreen);
                        }
                        else
                        {
                            myBrush = new SolidBrush(Color.Green);
                        }
                        //判断是否为GPS卫星(1-32)
                        if (bufSat[i].Prn > 0 && bufSat[i].Prn <= 32)
                        {
                            // PRNs 1 to 64 are drawn as 16-pixel circles and 65 and above as
                            // squares, each centred on (x, y); a PRN of 0 or below gets no plot
                            // mark but still gets an SNR bar.
                            gSatMem.FillEllipse(myBrush, new Rectangle(x - 8, y - 8, 16, 16));    //绘为椭圆
                            gSatMem.DrawString(prn, myFont, Sb_White, x - 7, y - 7);          //写卫星PRN号
                        }
                        //判断是否为SBAS卫星(33-64)
                        else if (bufSat[i].Prn >= 33 && bufSat[i].Prn <= 64)
                        {
                            gSatMem.FillEllipse(myBrush, new Rectangle(x - 8, y - 8, 16, 16));    //绘为椭圆
                            gSatMem.DrawString(prn, myFont, Sb_White, x - 7, y - 7);          //写卫星PRN号
                        }
                        //判断是否为GLONASS卫星(>64)
                        else if (bufSat[i].Prn >= 65)
                        {
                            gSatMem.FillRectangle(myBrush, x - 8, y - 8, 16, 16); //绘为正方形
                            gSatMem.DrawString(prn, myFont, Sb_White, x - 7, y - 7);          //写卫星PRN号
                        }

                        //计数卫星绘制SNR的位置
                        picSnro.Width = satCount * 19 + 5 < panel2.Width ? panel2.Width - 3 : satCount * 19 + 5;//图每个卫星默认位置    
                        // The width set just above gives 19 pixels per satellite plus 5, or
                        // panel2's width less 3 when that is larger; for example, 12 satellites
                        // need 233 pixels.
                        int step_H = 5 + 19 * (i_Snr - 1);   //绘制SNR矩形起始x轴
                        // Bars grow upward to a base at y=63: the top is 68−SNR, so the height is
                        // SNR−5, and the SNR text sits 13 pixels above the top. Example: slot 3
                        // starts at x=43, and an SNR of 45 gives a 14-wide bar from y=23 to 63,
                        // with its value at y=10 and the PRN at y=64.
                        int L_Snr = 67 - bufSat[i].SignalToNoiseL1 + 1;   //矩形起始y值
                        int writeH = L_Snr - 13;

                        gSnrMem.FillRectangle(myBrush, step_H, L_Snr, 14, 63 - L_Snr);  //绘制SNR矩形
                        //动态写卫星号和卫星的信噪比
                        gSnrMem.DrawString(prn, myFont, myBrush, step_H, 64);
                        gSnrMem.DrawString(bufSat[i].SignalToNoiseL1.ToString(), myFont, myBrush, step_H, writeH);
                    }
                    // The bitmaps the picture boxes held are disposed before the new ones are
                    // attached, so only the current pair stays in memory.
                    if (picSate.Image != null)
                    {
                        picSate.Image.Dispose();
                        picSate.Image = null;
                    }
                    picSate.Image = imgSat;
                    if (picSnro.Image != null)
                    {
                        picSnro.Image.Dispose();
                        picSnro.Image = null;
                    }
                    picSnro.Image = imgSnr;

                    Sb_White.Dispose();
                    myFont.Dispose();
                    myBrush.Dispose();
                }

                //列表卫星最新状态
                if (listSate)
                {
                    // List mode rebuilds every row from bufSat: PRN, elevation, azimuth, L1 SNR
                    // and L2 SNR, in the designer's column order.
                    ListViewItem satelite = null;
                    int a = 0;
                    lstSate.Items.Clear();
                    for (int i = 0; i < satCount; i++)
                    {
                        a = bufSat[i].Prn;
                        satelite = new ListViewItem(a.ToString());
                        satelite.SubItems.Add(bufSat[i].Elevation.ToString());
                        satelite.SubItems.Add(bufSat[i].Azimuth.ToString());
                        satelite.SubItems.Add(bufSat[i].SignalToNoiseL1.ToString());
                        satelite.SubItems.Add(bufSat[i].SignalToNoiseL2.ToString());
                        lstSate.Items.Add(satelite);
                    }
                    //开始记录卫星数据
                    if (saveSnr)
                    {
                        // Recording happens only in list mode: each update appends the time label
                        // and the resource column headings, then one comma-separated line per
                        // satellite, each starting with CRLF.
                        WinceMethod.AppendStringToFile(path, labTime.Text + "\r\n" + Properties.Resources.Sate_FileRecSV + "\r\n" + Properties.Resources.Sate_FileRecEle + "\r\n" + Properties.Resources.Sate_FileRecAzi + "\r\n" + Properties.Resources.Sate_FileRecSnr, true);
                        for (int i = 0; i < satCount; i++)
                        {
                            // Repeats the cutoff filter that was already applied when bufSat was
                            // built.
                            if (bufSat[i].Elevation >= CGbParas.sdata.m_Cutoff)
                            {
                                WinceMethod.AppendStringToFile(path, "\r\n" + bufSat[i].Prn.ToString() + ",   " + bufSat[i].Elevation.ToString() + ",   " + bufSat[i].Azimuth.ToString() + ",   " + bufSat[i].SignalToNoiseL1.ToString() + ",   " + bufSat[i].SignalToNoiseL2.ToString(), true);
                            }
                        }
                    }
                }

                //窗体重绘
                this.Refresh();
            }
            catch (System.Exception ex)
            {
                // Logged to the same file as the event handlers' errors.
                string path = QUADATIA.QUADATIA_IO.CurrentPath + "\\Style\\myLog.txt";
                QUADATIA.QUADATIA_IO.AppendStringToFile(path, ex.ToString(), true);
            }
        }

        private void btnViewSate_Click(object sender, EventArgs e)
        {
            // Returns to sky-plot mode by hiding the list and recording controls. saveSnr is left
            // unchanged, but nothing is written outside list mode.
            viewSate = true;
            listSate = false;
            lstSate.Visible = false;                   //列表可见属性修改为false
            btnViewSate.Visible = false;               //查看按钮可见属性修改为false
            picSnro.Visible = true;
            picSate.Visible = true;
            btnList.Visible = true;
            panel2.Visible = true;
            lblFile.Visible = false;
            txtFile.Visible = false;
            btnSaveSnr.Visible = false;
            lblStatus.Visible = false;
        }
        /// <summary>
        /// 列表卫星最新状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnList_Click(object sender, EventArgs e)
        {
            // Switches myDraw to list mode; the list fills on the next ephemeris redraw, not
            // immediately.
            lstSate.Visible = true;                    //列表可见属性修改为true
            btnViewSate.Visible = true;                //查看按钮可见属性修改为true
            listSate = true;
            viewSate = false;
            picSnro.Visible = false;
            picSate.Visible = false;
            btnList.Visible = false;
            panel2.Visible = false;
            lblFile.Visible = true;
            txtFile.Visible = true;
            btnSaveSnr.Visible = true;
            lblStatus.Visible = true;
        }
        /// <summary>
        /// 记录原始数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSaveSnr_Click(object sender, EventArgs e)
        {
            // saveSnr is flipped first, and the button caption then decides whether this click
            // starts or stops recording; both failure paths set it back to false so a rejected
            // start records nothing.
            saveSnr = !saveSnr;
            if (btnSaveSnr.Text == Properties.Resources.Sate_RecSnr)  //点击开始记录
            {
                //判断是否输入文件名
                if (txtFile.Text != "")
                {
                    //判断文件名是否合法
                    if (!CGbParas.MatchFileName(txtFile.Text))
                    {
                        saveSnr = false;
                        MessageBox.Show(Properties.Resources.Static_FileName);
                        return;
                    }
                    btnSaveSnr.Text = Properties.Resources.Sate_RecStop;      //修改按钮为“暂停”标志
                    lblStatus.Text = Properties.Resources.Sate_Recording;    //修改Label为“正在记录”标志
                    // The recording goes to <name>.txt in a Sate folder beside the executable,
                    // built from the directory of the assembly CodeBase.
                    path = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase) + "\\Sate\\" + txtFile.Text + ".txt";
                }
                else
                {
                    saveSnr = false;
                    MessageBox.Show(Properties.Resources.Sate_fileName);
                }
            }
            else//输入文件，未开始记录
            {
                // Stopping restores the caption and clears the status and the file name; the
                // toggle above has already turned saveSnr false.
                btnSaveSnr.Text = Properties.Resources.Sate_RecSnr;    //修改按钮为“记录高度角和SNR”标志
                lblStatus.Text = "";                         //修改Label为空
                txtFile.Text = "";
            }

        }
        /// <summary>
        /// 软键盘弹出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtFile_GotFocus(object sender, EventArgs e)
        {
            // Shows the soft input panel while the file name box has focus; LostFocus hides it
            // again.
            Win32Wrap.ShowSystemIM(true);
        }
        /// <summary>
        /// 软键盘隐藏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtFile_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }
        /// <summary>
        /// 查看解状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pic_Sol_Click(object sender, EventArgs e)
        {
            // Maps the m_solType code set by the position handler to a message; any code not
            // listed here shows nothing.
            if (m_solType == 0)
            {
                MessageBox.Show(Properties.Resources.Sate_SolInit);
            }
            else if (m_solType == 1)
            {
                MessageBox.Show(Properties.Resources.Sate_SolSingle);
            }
            else if (m_solType == 2)
            {
                MessageBox.Show(Properties.Resources.Sate_SolRTD);
            }
            else if (m_solType == 4)
            {
                MessageBox.Show(Properties.Resources.Sate_SolRTKint);
            }
            else if (m_solType == 5)
            {
                MessageBox.Show(Properties.Resources.Sate_SolRTKFloat);
            }
            else if (m_solType == 7)
            {
                MessageBox.Show(Properties.Resources.Sate_SolFix);
            }
            else if (m_solType == 9)
            {
                MessageBox.Show(Properties.Resources.Sate_SolWaas);
            }
        }
        /// <summary>
        /// 差分数据转播
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void picTrans_Click_1(object sender, EventArgs e)
        {
            // Codes 2, 4 and 5 share one message and 9 has its own; any other code shows nothing.
            if (m_solType == 2 || m_solType == 4 || m_solType == 5) //固定解、浮点解和RTD模式
            {
                MessageBox.Show(Properties.Resources.StSltDwData_GPRS);

            }
            else if (m_solType == 9)  //转播SBAS改正数
            {
                MessageBox.Show(Properties.Resources.StSltDwData_SBAS);

            }

        }
        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmSate_Load(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// 输出GGa开关按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void picSat_Click(object sender, EventArgs e)
        {
            // Turning logging on opens FrmGGAtxt to choose a file path, and cancelling that dialog
            // reverts both the toggle and the label. Turning it off only clears the label.
            recordGGA = !recordGGA;
            if (recordGGA)
            {
                lblRec.Text = Properties.Resources.Sate_RecGGA;
                FrmGGAtxt ggaForm = new FrmGGAtxt();
                //点击取消,开关置为false;
                if (ggaForm.ShowDialog() == DialogResult.OK)
                {
                    txtggaPath = ggaForm.ggaPath;
                }
                else
                {
                    recordGGA = false;
                    lblRec.Text = string.Empty;
                }
            }
            else
            {
                lblRec.Text = "";
            }
        }
        /// <summary>
        /// Disposes the drawing bitmaps and their Graphics objects; each field is checked for null
        /// because myDraw may never have run.
        /// </summary>
        private void ResourcesDispose()
        {
            if (imgSat != null)
            {
                imgSat.Dispose();
            }
            if (imgSnr != null)
            {
                imgSnr.Dispose();
            }
            if (gSatMem != null)
            {
                gSatMem.Dispose();
            }
            if (gSnrMem != null)
            {
                gSnrMem .Dispose();
            }
        }
    }
}
