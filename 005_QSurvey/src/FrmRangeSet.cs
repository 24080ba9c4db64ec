/*
 * Runs a dialog that opens a serial link to a receiver, either directly on COM5 or on COM7 through
 * a text-command Bluetooth handshake, and then shows and parses what arrives. On the direct path,
 * position events from the shared GpsOperate instance feed a five-sample average of latitude,
 * longitude and height into the three coordinate boxes, started by button_GetCurrent_Click and cut
 * off by a one-second timer. On the Bluetooth path, button_Search_Click runs BlueToothComplete and
 * then a search thread that lists devices, button_Mconnect_Click pairs the chosen one, and a data
 * thread posts each second's raw text to GetDataRec, which parses one of three sentence types into
 * the same boxes. The handshake steps share one StringBuilder, m_MReceiveData, and each clears it
 * after draining the port so the next reply is read fresh. Leaving through btnExit_Click stops
 * both threads, closes this form's link and restarts the application's shared receiver.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using QUADATIA.CommunicationLibrary;
using GpsCommon;
using System.Collections.Generic;
namespace QSurvey
{
    /// <summary>
    /// 基站设置窗体
    /// </summary>
    public partial class FrmRangeSet : Form
    {
        /// <summary>
        /// Signatures used with BeginInvoke, so the search and data threads can hand a string to
        /// UptataUIGetNode or GetDataRec on the UI thread, the only thread that may touch the
        /// controls.
        /// </summary>
        private delegate void UpdataUIControl(string str);
        private delegate void UpdataUIData(string str);

        /// <summary>
        /// Native entry points in ZCore.dll: OpenBT runs when the Bluetooth path opens and CloseBT
        /// when it ends. No caller here checks their int results.
        /// </summary>
        [DllImport("ZCore.dll", EntryPoint = "OpenBT")]
        public static extern int OpenBT();
        [DllImport("ZCore.dll", EntryPoint = "CloseBT")]
        public static extern int CloseBT();

        //蓝牙连接状态
        private bool m_IsConnectBlue;
        //连接类型
        private int m_ConnectType;
        /// <summary>
        /// Worker threads for device search and for reading data after pairing. Every stop uses
        /// Abort then Join inside an empty catch, so a thread that is still null or has already
        /// ended does not halt the caller.
        /// </summary>
        private System.Threading.Thread m_SearchThread;
        private System.Threading.Thread m_dataThread;
        /// <summary>
        /// True while an average is being collected; it lets Instance_ReceivePosition take fixes
        /// and keeps Instance_RecevieOrginData from handling raw text.
        /// </summary>
        private bool m_GetCurrent;
        /// <summary>
        /// Ticks counted by timer1_Tick since the current averaging run began.
        /// </summary>
        private int m_TimeCount;
        /// <summary>
        /// Parser choice copied from comboBox1: 0 reads PLUA1, 1 reads PLTIT1 and 2 reads PLCI1
        /// sentences.
        /// </summary>
        private int selectIndex;
        /// <summary>
        /// Last fields taken by the Analyze methods. GetDataRec shows them after every chunk, so
        /// they keep their old values when a chunk holds no matching sentence.
        /// </summary>
        private string range;
        private string azi;
        private string ele;
        /// <summary>
        /// Reply buffer shared by the handshake methods, the search thread and the raw-data
        /// handler.
        /// </summary>
        private System.Text.StringBuilder m_MReceiveData = new System.Text.StringBuilder();
        private string m_RegBlueList = "";
        /// <summary>
        /// Receiver link this form opens itself, separate from GpsOperate.Instance.Gps, which
        /// btnExit_Click restarts on the way out.
        /// </summary>
        private QuadatiaGps gps = QuadatiaGpsFactory.FromGpsType(GpsCfg.QUADATIA_Type.NControl);
        private CDms dmsAdapter = new CDms();
        /// <summary>
        /// Target that Instance_RecevieOrginData appends raw text to.
        /// </summary>
        private string companyData = Path.GetDirectoryName(CGbParas.rootPrjPath) + "";
        /// <summary>
        /// Samples for one averaging run. They are cleared when a run starts and averaged once five
        /// are held.
        /// </summary>
        private List<double> m_CB = new List<double>(5);
        private List<double> m_CL = new List<double>(5);
        private List<double> m_CH = new List<double>(5);

        public FrmRangeSet()
        {
            // Index 0 of comboBox_Com, the Bluetooth path on COM7, is selected by default.
            InitializeComponent();
            //默认连接类型
            this.comboBox_Com.SelectedIndex = 0;
        }
        
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            //初始化数据
            m_MReceiveData.Remove(0, m_MReceiveData.Length);
            //指示蓝牙状态
            m_IsConnectBlue = false;

        }
        /// <summary>
        /// 断开连接和连接(Usb、Com)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Connect_Click(object sender, EventArgs e)
        {
            // The button's text is the only connection state: it reads Connect until a port opens
            // and Cut afterwards. A failed open returns before the text changes, so the next click
            // tries again.
            if (this.button_Connect.Text == QSurvey.Properties.Resources.RangeSet_Connect)
            {
                InitData();
                // Index 1 is the direct serial path, and it is the only path that subscribes to
                // the GpsOperate position and raw-data events.
                if (this.comboBox_Com.SelectedIndex == 1)
                {
                    m_ConnectType = 1;
                    // The settings string gives port, baud rate, parity, data bits and stop bits
                    // in that order.
                    gps.DeviceSetting = "COM5:38400:None:8:One";
                    gps.Open();
                    if (!gps.IsConnected)
                    {
                        MessageBox.Show(QSurvey.Properties.Resources.RangeSet_NoConnect);
                        return;
                    }
                    // This is a static flag on ProtocolQuadatiaGps, so it holds for every user of
                    // that class, not only this form.
                    ProtocolQuadatiaGps.SupportQuadatiaCommand = true;
                    // The handlers added here are removed again in the disconnect branch and in
                    // btnExit_Click.
                    GpsOperate.Instance.RecevieOrginData += new GpsOperate.RecevieOrginDataEventHandler(Instance_RecevieOrginData);
                    GpsOperate.Instance.ReceivePosition += new GpsOperate.ReceivePositionEventHandler(Instance_ReceivePosition);
                    this.button_Connect.Text = QSurvey.Properties.Resources.RangeSet_Cut;
                    this.comboBox_Com.Enabled = false;

                }
                else if (this.comboBox_Com.SelectedIndex == 0)
                {
                    m_ConnectType = 0;
                    // Bluetooth path: the local port opens first, then OpenBT runs. A 2 s pause
                    // passes before the device panel replaces the base panel for searching.
                    gps.DeviceSetting = "COM7:19200:None:8:One";
                    gps.Open();
                    if (!gps.IsConnected)
                    {
                        MessageBox.Show(QSurvey.Properties.Resources.RangeSet_NoConnect);
                        return;
                    }
                    ProtocolQuadatiaGps.SupportQuadatiaCommand = true;
                    OpenBT();
                    System.Threading.Thread.Sleep(2000);

                    this.panel_BlueTooth.Visible = true;
                    this.panel_BaseSet.Visible = false;
                    this.button_Connect.Text = QSurvey.Properties.Resources.RangeSet_Cut;
                    this.comboBox_Com.Enabled = false;
                }
            }
            else
            {
                // Disconnect follows the current combo index, which cannot have changed because
                // the combo stays disabled while connected.
                if (this.comboBox_Com.SelectedIndex == 1)
                {
                    // Removing a newly built delegate works because delegates compare equal by
                    // target and method.
                    GpsOperate.Instance.RecevieOrginData -= new GpsOperate.RecevieOrginDataEventHandler(Instance_RecevieOrginData);
                    GpsOperate.Instance.ReceivePosition -= new GpsOperate.ReceivePositionEventHandler(Instance_ReceivePosition);
                    gps.Close();

                    this.button_Connect.Text = QSurvey.Properties.Resources.RangeSet_Connect;
                    this.comboBox_Com.Enabled = true;
                }
                else if (this.comboBox_Com.SelectedIndex == 0)
                {
                    try
                    {
                        // Abort then Join ensures the data thread no longer reads gps.Comm before
                        // the port is closed below.
                        m_dataThread.Abort();
                        m_dataThread.Join();
                    }
                    catch
                    {

                    }

                    try
                    {
                        m_SearchThread.Abort();
                        m_SearchThread.Join();
                    }
                    catch
                    {

                    }
                    // m_ConnectType records which path was opened; CloseBT runs only for the
                    // Bluetooth path, and a 1 s pause follows before the port closes.
                    if (m_ConnectType == 0)
                    {
                        CloseBT();
                        System.Threading.Thread.Sleep(1000);

                    }
                    GpsOperate.Instance.RecevieOrginData -= new GpsOperate.RecevieOrginDataEventHandler(Instance_RecevieOrginData);
                    GpsOperate.Instance.ReceivePosition -= new GpsOperate.ReceivePositionEventHandler(Instance_ReceivePosition);
                    gps.Close();

                    this.button_Connect.Text = QSurvey.Properties.Resources.RangeSet_Connect;
                    this.comboBox_Com.Enabled = true;
                }

            }

        }

        /// <summary>
        /// 数据处理线程
        /// </summary>
        /// <param name="m"></param>
        void Instance_ReceivePosition(GpsPoint m)
        {
            // Position events may come from another thread, so the work runs on the UI thread
            // through Invoke, which blocks the caller until it finishes.
            EventHandler context = delegate
                {
                    // Fixes that arrive while no average is being collected are dropped.
                    if (this.m_GetCurrent)
                    {
                        //decimal类型,BLH单位弧度
                        dmsAdapter = new CDms();
                        // Each sample is shown at once and then stored. B and L arrive in radians,
                        // and CDms renders them as degrees, minutes and seconds.
                        dmsAdapter.Radian = m.Blh84.B;
                        m_CB.Add(m.Blh84.B);
                        this.textBox_B_X.Text = dmsAdapter.ToString(CDms.StringType.DD_MM_SS, true, true);
                        dmsAdapter.Radian = m.Blh84.L;
                        m_CL.Add(m.Blh84.L);
                        this.textBox_L_Y.Text = dmsAdapter.ToString(CDms.StringType.DD_MM_SS, true, false);
                        // Height is the Blh84 height minus the antenna height. With H = 52.30 and
                        // m_AnteH = 1.80, both the box and m_CH receive 50.50.
                        this.textBox_H.Text = (m.Blh84.H - CGbParas.sdata.m_AnteH).ToString();
                        m_CH.Add(m.Blh84.H - CGbParas.sdata.m_AnteH);
                        this.labelGGA.Text = m.PositionType.ToString();
                        // On the fifth sample the flag drops first, so no later fix is added. The
                        // three averages then replace the single-sample text, and the boxes and
                        // timer are released just as a timeout would release them.
                        if (m_CB.Count >= 5)
                        {
                            m_GetCurrent = false;
                            dmsAdapter.Radian = SmoothCoo(m_CB);
                            this.textBox_B_X.Text = dmsAdapter.ToString(CDms.StringType.DD_MM_SS, true, true);
                            dmsAdapter.Radian = SmoothCoo(m_CL);
                            this.textBox_L_Y.Text = dmsAdapter.ToString(CDms.StringType.DD_MM_SS, true, false);
                            // An empty format string gives the general numeric format.
                            this.textBox_H.Text = SmoothCoo(m_CH).ToString("");
                            //解锁
                            this.textBox_B_X.Enabled = true;
                            this.textBox_L_Y.Enabled = true;
                            this.textBox_H.Enabled = true;
                            timer_BLHGet.Enabled = false;
                        }
                    }
                };
            this.Invoke(context);
        }

        /// <summary>
        /// 接收数据
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="commData"></param>
        void Instance_RecevieOrginData(QUADATIA.CommunicationLibrary.GpsData msg, byte[] commData)
        {
            // Raw data is also handled on the UI thread through Invoke.
            EventHandler _event = delegate
            {
                // Raw text is kept only on the Bluetooth path and only while no average is
                // running.
                if ((!m_GetCurrent) && m_ConnectType == 0)
                {
                    // Bytes are read as ASCII and appended to the buffer. The whole buffer is then
                    // written to the log file, which is opened and closed for every chunk.
                    m_MReceiveData.Append(System.Text.Encoding.ASCII.GetString(commData, 0, commData.Length));
                    using (StreamWriter sw = new StreamWriter(companyData, true))
                    {
                        sw.WriteLine(m_MReceiveData.ToString());
                    }
                    // Only after pairing is the buffer moved into textBox1 and cleared. Until then
                    // nothing here clears it, so each log write repeats all the text held so far.
                    if (m_IsConnectBlue)
                    {
                        this.textBox1.Text += m_MReceiveData.ToString();
                        m_MReceiveData.Remove(0, m_MReceiveData.Length);
                    }
                }
            };
            this.Invoke(_event);
        }
        /// <summary>
        /// 设置基站参数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSet_Click(object sender, EventArgs e)
        {
            // Builds a base setup from the three boxes. B and L are parsed from
            // degrees-minutes-seconds text into radians and H is parsed as a plain number; only
            // H's format is checked before anything is sent.
            ProtocolQuadatiaGps.SupportQuadatiaCommand = true;
            string Error = string.Empty;
            QuadatiaBaseProperty QuadatiaBaseSet = new QuadatiaBaseProperty();
            BaseProperty BaseSet = new BaseProperty();
            dmsAdapter.FromString(this.textBox_B_X.Text, CDms.StringType.DD_MM_SS, true);
            double b = dmsAdapter.Radian;
            dmsAdapter.FromString(this.textBox_L_Y.Text, CDms.StringType.DD_MM_SS, true);
            double l = dmsAdapter.Radian;

            BaseSet.BLH84.B = b;
            BaseSet.BLH84.L = l;
            double h;
            if (!double.TryParse(this.textBox_H.Text, out h))
            {
                MessageBox.Show(QSurvey.Properties.Resources.ParameterCalculate_WrongFormat);
                return;
            }
            BaseSet.BLH84.H = h;
            // The data link mode and server type are fixed here, not taken from the form.
            QuadatiaBaseSet.DataLinkMode = DataLinKMode.Radio;
            QuadatiaBaseSet.WirelessSetting.Server = WirelessSetting.ServerType.GPRS;

            // SetBase reports success through its result. On failure its message comes back
            // through Error and is shown as it is.
            if (gps.SetBase(BaseSet, QuadatiaBaseSet, ref Error))
            {
                MessageBox.Show(QSurvey.Properties.Resources.RangeSet_Success);
            }
            else
            {
                MessageBox.Show(Error);
            }
        }
        /// <summary>
        /// 获取当前经纬度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_GetCurrent_Click(object sender, EventArgs e)
        {
            // Starts an averaging run: the boxes are locked against typing, the timeout count
            // restarts, the flag is set and old samples are dropped. Instance_ReceivePosition also
            // runs on the UI thread through Invoke, so no fix can land between these steps.
            this.textBox_B_X.Enabled = false;
            this.textBox_L_Y.Enabled = false;
            this.textBox_H.Enabled = false;
            timer_BLHGet.Enabled = true;
            m_TimeCount = 0;
            m_GetCurrent = true;
            m_CB.Clear();
            m_CL.Clear();
            m_CH.Clear();

        }
        /// <summary>
        /// 数据平滑
        /// </summary>
        /// <param name="Coo"></param>
        /// <returns></returns>
        private double SmoothCoo(List<double> Coo)
        {
            // Averages every sample that lies less than the fixed tolerance above the first one;
            // samples below the first always qualify. The first sample always counts because its
            // difference is 0, so index is at least 1 here.
            double datasum = 0;
            int index = 0;

            for (int i = 0;i < m_CB.Count;i++)
            {
                // With samples {1.0, 1.0, 1.0+1e-8, 1.0+1e-6, 1.0-1e-6}, all but 1.0+1e-6 pass,
                // giving (4.0 - 9.9e-7) / 4 = 1.0 - 2.475e-7.
                if (Coo[i] - Coo[0] < 1.3999999999999998E-07)
                {
                    //累加
                    index++;
                    datasum = datasum + Coo[i];
                }

            }
            return datasum / index;
        }
        /// <summary>
        /// 窗体退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void pictureBox_EXIT_Click(object sender, EventArgs e)
        {
            
        }
        /// <summary>
        /// 超时控制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer ticks once a second, so the fields are unlocked and averaging stops after
            // about seven seconds even if five positions never arrive.
            if (m_TimeCount > 6)
            {
                m_GetCurrent = false;
                this.textBox_B_X.Enabled = true;
                this.textBox_L_Y.Enabled = true;
                this.textBox_H.Enabled = true;
                timer_BLHGet.Enabled = false;
            }
            // The count rises after the check, so successive ticks see 0, 1, 2 and so on, and the
            // tick that sees 7 ends the wait.
            m_TimeCount += 1;
        }
        /// <summary>
        /// 从网络加载当前数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_ReadNet_Click(object sender, EventArgs e)
        {

            
        }
        #region 蓝牙连接
        /// <summary>
        /// 搜索蓝牙设备
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Search_Click(object sender, EventArgs e)
        {
            // This acts only while the button reads Search, so clicks while it reads Cancel do
            // nothing. The text returns to Search when the search thread posts its end marker or
            // when the device panel is left.
            if (this.button_Search.Text == QSurvey.Properties.Resources.RangeSet_Search)
            {
                if (this.button_Search.Text == QSurvey.Properties.Resources.RangeSet_Search)
                {
                    this.button_Search.Text = QSurvey.Properties.Resources.RangeSet_Cancel;
                    m_IsConnectBlue = false;
                    this.listBox_BlueToothList.Visible = true;
                    this.listBox_BlueToothList.Items.Clear();
                    // BlueToothComplete runs on the UI thread and can block it for many seconds.
                    // The search thread starts only if it returns true; otherwise the button keeps
                    // its Cancel text.
                    if (BlueToothComplete())
                    {
                        //启动搜索线程
                        try
                        {
                            // Any earlier search thread is stopped first, so only one thread polls
                            // gps.Comm.
                            m_SearchThread.Abort();
                            m_SearchThread.Join();
                        }
                        catch
                        {

                        }
                        m_SearchThread = new System.Threading.Thread(new ThreadStart(GetBlueToothList));
                        m_SearchThread.Start();
                        
                    }
                }

               
            }
        }
        /// <summary>
        /// 动态加载解析数据中控件数据
        /// </summary>
        /// <param name="str"></param>
        private void GetDataRec(string str)
        {
            // btnPause's text serves as the pause state. While it reads Show, chunks are dropped
            // entirely, neither shown nor parsed.
            if (this.btnPause.Text == QSurvey.Properties.Resources.SerialTools_Show)
            {
                return;
            }
            // The log is emptied once it passes 4096 characters, before the new chunk is added.
            if (this.textBox1.Text.Length > 4096)
            {
                this.textBox1.Text = string.Empty;
            }
            this.textBox1.Text += str;
            // Each Analyze method checks only the start of the chunk, so a chunk that does not
            // begin with the chosen sentence leaves range, azi and ele unchanged.
            if (selectIndex == 0)
            {
                AnalyzeLa1ka(str);
            }
            else if (selectIndex == 1)
            {
                AnalyzePltit(str);
            }
            else if (selectIndex == 2)
            {
                AnalyzePlci(str);
            }
            // The coordinate boxes are reused for the parsed fields. They stay empty until a first
            // sentence parses, because the fields start out null.
            this.textBox_B_X.Text = range;
            this.textBox_L_Y.Text = azi;
            this.textBox_H.Text = ele;

            // Moves the caret to the end so the newest text stays in view.
            this.textBox1.SelectionStart = this.textBox1.Text.Length;
            this.textBox1.ScrollToCaret();
        }

        /// <summary>
        /// Returns 0 on every path; the results go only into range, azi and ele.
        /// </summary>
        public int AnalyzeLa1ka(string strbuf)
        {
            // The prefix check reads the first characters, so anything shorter than seven
            // characters returns at once.
            if (strbuf.Length < 7)
                return (0);
            string strbegin = strbuf.Substring(0, 7);
            if (strbegin == "$PLUA1,")
            {
                //去掉行后面可能带有的一段于GPS无关的数据
                //$PLUA1,154.693,164.321,5.298,91.501,92.279,3.26,1.08,315.83,315.83,0.00*01\r\n18:47:22.71
                int lineEnd = strbuf.IndexOf('\r');
                // A chunk with no carriage return is skipped. Otherwise everything from the first
                // carriage return on is dropped, and the line must still contain '*'.
                if (lineEnd == -1)
                    return (0);
                strbuf = strbuf.Substring(0, lineEnd);
                string[] infos = strbuf.Split('*');
                if (infos.Length < 2)
                {
                    return (0);
                }
                // Tracing the sample above, comma index 1 is "154.693", 3 is "5.298" and 6 is
                // "3.26", so these become range, azi and ele.
                string[] infolst = infos[0].Split(',');
                range = infolst[1];
                azi = infolst[3];
                ele = infolst[6];
            }
            return (0);
        }
        public int AnalyzePlci(string strbuf)
        {
            // Same steps as AnalyzeLa1ka, but with a six-character prefix that has no comma.
            if (strbuf.Length < 6)
                return (0);
            string strbegin = strbuf.Substring(0, 6);
            if (strbegin == "$PLCI1")
            {
                //去掉行后面可能带有的一段于GPS无关的数据
                //$PLCI1,143.485,184.641,4.924,90.983,93.775,3.26,1.14*72\r\n11:49:53.44\r\n
                int lineEnd = strbuf.IndexOf('\r');
                if (lineEnd == -1)
                    return (0);
                strbuf = strbuf.Substring(0, lineEnd);
                string[] infos = strbuf.Split('*');
                if (infos.Length < 2)
                {
                    return (0);
                }
                // For the sample above, range, azi and ele become "143.485", "4.924" and "3.26".
                string[] infolst = infos[0].Split(',');
                range = infolst[1];
                azi = infolst[3];
                ele = infolst[6];
            }
            return (0);
        }
        public int AnalyzePltit(string strbuf)
        {
            // Same steps again, but this sentence takes its fields from other positions.
            if (strbuf.Length < 7)
                return (0);
            string strbegin = strbuf.Substring(0, 7);
            if (strbegin == "$PLTIT1")
            {
                //去掉行后面可能带有的一段于GPS无关的数据
                //$PLTIT1,1.057,1.045,90.000,-0.061,1.081,90.014,-4.48,437,255921,16,0,0*01\r\n18:55:40.73
                int lineEnd = strbuf.IndexOf('\r');
                if (lineEnd == -1)
                    return (0);
                strbuf = strbuf.Substring(0, lineEnd);
                string[] infos = strbuf.Split('*');
                if (infos.Length < 2)
                {
                    return (0);
                }
                string[] infolst = infos[0].Split(',');
                // In the sample above, index 8 is "437", index 4 is "-0.061" and index 6 is
                // "90.014".
                range = infolst[8];
                azi = infolst[4];
                ele = infolst[6];
            }
            return (0);
        }
        /// <summary>
        /// 更新UI
        /// </summary>
        /// <param name="str"></param>
        void UptataUIGetNode(string str)
        {
            // GetBlueToothList posts the Search resource text as an end marker. It resets the
            // button and is never listed.
            if (str == QSurvey.Properties.Resources.RangeSet_Search)
            {
                this.button_Search.Text = QSurvey.Properties.Resources.RangeSet_Search;
                return;
            }
            // Any other text is a device entry and is added only when not already listed. The
            // search thread reposts every match on each poll, so this check keeps the list free of
            // repeats.
            bool isIn = false;
            if (this.listBox_BlueToothList.Items.Count == 0)
            {
                this.listBox_BlueToothList.Items.Add(str);
            }
            for (int i = 0; i < this.listBox_BlueToothList.Items.Count; i++)
            {
                if (str == this.listBox_BlueToothList.Items[i].ToString())
                {
                    isIn = true;
                    break;
                }

            }
            if (!isIn)
            {
                this.listBox_BlueToothList.Items.Add(str);
            }
            isIn = false;

        }
        /// <summary>
        /// 获得蓝牙要连接设备列表
        /// </summary>
        void GetBlueToothList()
        {
            // Runs on m_SearchThread. Stale input is drained and discarded, then "btdevice"
            // requests the device list.
            UpdataUIControl doSomething = new UpdataUIControl(this.UptataUIGetNode);
            m_MReceiveData.Append(gps.Comm.ReadExisting());
            gps.Comm.WriteLine("btdevice");
            m_MReceiveData.Remove(0, m_MReceiveData.Length);
            // tick is updated on each read but never tested, so the loop ends only on the "end"
            // reply or when the thread is aborted.
            int tick = Environment.TickCount;
            while (true)
            {
                System.Threading.Thread.Sleep(600);

                if (gps.Comm.BytesToRead > 0)
                {
                    tick = Environment.TickCount;
                    m_MReceiveData.Append(gps.Comm.ReadExisting());
                    // The pattern runs over the whole accumulated buffer, so devices found earlier
                    // match again on every poll.
                    System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(m_RegBlueList);
                    System.Text.RegularExpressions.MatchCollection mc = reg.Matches(m_MReceiveData.ToString());
                    for (int i = 0; i < mc.Count; i++)
                    {
                        this.BeginInvoke(doSomething, mc[i].Value);
                    }
                    // The end reply posts the Search marker, drains the port and ends the thread.
                    if (m_MReceiveData.ToString().IndexOf("end") > 0)
                    {
                        this.BeginInvoke(doSomething, QSurvey.Properties.Resources.RangeSet_Search);
                        m_MReceiveData.Append(gps.Comm.ReadExisting());
                        m_MReceiveData.Remove(0, m_MReceiveData.Length);
                        break;
                    }
                    else if (m_MReceiveData.ToString().IndexOf("MODE") > 0)
                    {
                        // A MODE reply is answered with "join" after a 1 s pause, and polling goes
                        // on.
                        m_MReceiveData.Append(gps.Comm.ReadExisting());
                        m_MReceiveData.Remove(0, m_MReceiveData.Length);
                        Thread.Sleep(1000);
                        gps.Comm.WriteLine("join");
                    }
                }
            }
        }

        /// <summary>
        /// 使蓝牙设备处于要连接和允许被连接的状态
        /// </summary>
        bool BlueToothComplete()
        {
            // Switches the link to continuous mode, then sends "%%%" with pauses on both sides. It
            // waits up to 5 s for a reply containing "// after" and moves on to the next step
            // whether or not that reply comes.
            gps.CTS.Mode = CommTransStatus.RunMode.Continuous;
            Thread.Sleep(1500);
            gps.Comm.Write("%%%");
            Thread.Sleep(1000);
            int tick = Environment.TickCount;
            //获得请求状态应该对应的数据
            while (true)
            {
                m_MReceiveData.Append(gps.Comm.ReadExisting());
                //从“蓝牙nControl”返回数据

                if (m_MReceiveData.ToString().IndexOf("// after") > 0)
                {
                    Thread.Sleep(800);
                    m_MReceiveData.Append(gps.Comm.ReadExisting());
                    m_MReceiveData.Remove(0, m_MReceiveData.Length);
                    break;
                }

                else
                {
                    if ((Environment.TickCount - tick) > 5000)
                    {
                        Thread.Sleep(800);
                        m_MReceiveData.Append(gps.Comm.ReadExisting());
                        m_MReceiveData.Remove(0, m_MReceiveData.Length);
                        break;
                    }
                }
            }
            // Second step: "btinfo" is sent, and a reply containing normal, update or search
            // counts as ready, which returns true.
            int i = 0;
            m_MReceiveData.Append(gps.Comm.ReadExisting());
            gps.Comm.WriteLine("btinfo");
            tick = Environment.TickCount;
            m_MReceiveData.Remove(0, m_MReceiveData.Length);
            while (true)
            {
                int j = gps.Comm.BytesToRead;
                m_MReceiveData.Append(gps.Comm.ReadExisting());
                //从“使基站BDL820(蓝牙)自动开始发送”的nControl状态返回数据
                if (m_MReceiveData.ToString().IndexOf("normal") > 0 || m_MReceiveData.ToString().IndexOf("update") > 0)
                {
                    Thread.Sleep(800);
                    m_MReceiveData.Append(gps.Comm.ReadExisting());
                    m_MReceiveData.Remove(0, m_MReceiveData.Length);
                    return true;
                }
                else if (m_MReceiveData.ToString().IndexOf("search") > 0)//搜索状态, btstop
                {
                    Thread.Sleep(800);
                    m_MReceiveData.Append(gps.Comm.ReadExisting());
                    m_MReceiveData.Remove(0, m_MReceiveData.Length);
                    return true;
                }
                else if ((Environment.TickCount - tick) >= 5000)
                {
                    // After 5 s tick is never reset, so later passes retry back to back: odd
                    // counts resend "%%%" with 2 s on each side, and even counts send "btstop"
                    // after 1 s. After seven tries (four "%%%", three "btstop", about 19 s of
                    // pauses), false is returned.
                    i++;
                    if (i % 2 == 0)
                    {
                        Thread.Sleep(1000);
                        m_MReceiveData.Append(gps.Comm.ReadExisting());
                        m_MReceiveData.Remove(0, m_MReceiveData.Length);
                        gps.Comm.WriteLine("btstop");
                    }
                    else
                    {
                        Thread.Sleep(2000);
                        gps.Comm.Write("%%%");
                        Thread.Sleep(2000);
                    }
                    if (i > 6)
                    {
                        break;               //如果仍然没有返回正确数据，则通讯失败退出
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 接收数据、连接蓝牙设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Mconnect_Click(object sender, EventArgs e)
        {
            if (this.listBox_BlueToothList.SelectedIndex >= 0)
            {
                // The search button and list stay disabled until pairing succeeds or its first
                // step times out.
                this.button_Search.Enabled = false;
                this.listBox_BlueToothList.Enabled = false;
                //解线程
                try
                {
                    // The search thread is stopped so it no longer reads the port that
                    // BlueToothConnect polls next.
                    m_SearchThread.Abort();
                    m_SearchThread.Join();
                }
                catch
                {
                }
                this.BlueToothConnect();
            }
            else
            {
                MessageBox.Show(QSurvey.Properties.Resources.RangeSet_SltBT);
            }
        }

        /// <summary>
        /// 连接蓝牙设备
        /// </summary>
        void BlueToothConnect()
        {
            // Runs on the UI thread and blocks it, since the later steps wait with no time limit.
            // "btselect" is sent after stale input is drained.
            m_MReceiveData.Append(gps.Comm.ReadExisting());
            gps.Comm.WriteLine("btselect");

            m_MReceiveData.Remove(0, m_MReceiveData.Length);
            int tick = Environment.TickCount;
            // The loop ends when the device answers Selected or btserial_only. With neither
            // within five seconds, pairing stops and the list can be searched again.
            while (true)
            {
                m_MReceiveData.Append(gps.Comm.ReadExisting());

                if (m_MReceiveData.ToString().IndexOf("Selected") > 0)
                {
                    m_MReceiveData.Append(gps.Comm.ReadExisting());
                    m_MReceiveData.Remove(0, m_MReceiveData.Length);
                    this.button_Search.Text = QSurvey.Properties.Resources.RangeSet_Search;
                    break;
                }
                else if (m_MReceiveData.ToString().IndexOf("btserial_only") > 0)
                {
                    m_MReceiveData.Append(gps.Comm.ReadExisting());
                    m_MReceiveData.Remove(0, m_MReceiveData.Length);
                    Thread.Sleep(1000);
                    this.button_Search.Text = QSurvey.Properties.Resources.RangeSet_Search;
                    break;
                }
                else if ((Environment.TickCount - tick) > 5000)
                {
                    MessageBox.Show(QSurvey.Properties.Resources.RangeSet_NoConnect);
                    this.button_Search.Text = QSurvey.Properties.Resources.RangeSet_Search;
                    this.button_Search.Enabled = true;
                    this.listBox_BlueToothList.Enabled = true;
                    return;
                }
            }
            //连接蓝牙
            string[] str = this.listBox_BlueToothList.SelectedItem.ToString().Split(":".ToCharArray());
            // The address is the part of the selected entry before its first ':' with its first
            // nine characters removed. If that part has 13 characters, its last four follow "con
            // ".
            str[0] = str[0].Remove(0, 9);
            string back = "con " + str[0];
            m_MReceiveData.Append(gps.Comm.ReadExisting());
            Thread.Sleep(1200);
            gps.Comm.WriteLine(back);

            m_MReceiveData.Remove(0, m_MReceiveData.Length);
            // Waits for a reply holding "_end". On "_fail" the same con command is resent after 2
            // s; with neither reply, polling continues each second without limit.
            while (true)
            {
                Thread.Sleep(1000);
                m_MReceiveData.Append(gps.Comm.ReadExisting());

                if (m_MReceiveData.ToString().IndexOf("_end") > 0)
                {
                    m_MReceiveData.Append(gps.Comm.ReadExisting());
                    m_MReceiveData.Remove(0, m_MReceiveData.Length);
                    Thread.Sleep(3000);
                    break;
                }
                else if (m_MReceiveData.ToString().IndexOf("_fail") > 0)
                {
                    m_MReceiveData.Append(gps.Comm.ReadExisting());
                    m_MReceiveData.Remove(0, m_MReceiveData.Length);
                    Thread.Sleep(2000);
                    gps.Comm.WriteLine(back);
                }

            }

            m_MReceiveData.Append(gps.Comm.ReadExisting());
            // "btset" follows, with the same resend on "_fail".
            gps.Comm.WriteLine("btset");
            m_MReceiveData.Remove(0, m_MReceiveData.Length);
            while (true)
            {
                Thread.Sleep(1000);
                m_MReceiveData.Append(gps.Comm.ReadExisting());

                // On success the device is sent "DUMP,MESSAGE,ADD,0". m_IsConnectBlue turns on so
                // raw text reaches textBox1, and the form returns to the base panel with the
                // search controls enabled again.
                if (m_MReceiveData.ToString().IndexOf("success") > 0)
                {
                    Thread.Sleep(2000);
                    gps.Comm.WriteLine("DUMP,MESSAGE,ADD,0");
                    m_MReceiveData.Append(gps.Comm.ReadExisting());
                    m_MReceiveData.Remove(0, m_MReceiveData.Length);
                    m_IsConnectBlue = true;
                    this.labelGGA.Text = QSurvey.Properties.Resources.RangeSet_Success;
                    this.listBox_BlueToothList.Items.Clear();
                    this.panel_BlueTooth.Visible = false;
                    this.panel_BaseSet.Visible = true;
                    this.button_Search.Enabled=true;
                    this.listBox_BlueToothList.Enabled=true;
                    break;
                }
                else if (m_MReceiveData.ToString().IndexOf("_fail") > 0)
                {
                    m_MReceiveData.Append(gps.Comm.ReadExisting());
                    m_MReceiveData.Remove(0, m_MReceiveData.Length);
                    Thread.Sleep(2000);
                    gps.Comm.WriteLine("btset");
                }
            }
            // The data thread starts only after btset succeeds.
            m_dataThread = new System.Threading.Thread(new System.Threading.ThreadStart(DataReceive));
            m_dataThread.Start();
        }

        /// <summary>
        /// 蓝牙连接后数据接收
        /// </summary>
        void DataReceive()
        {
            // Runs until aborted. Every second it posts whatever waits on the port, possibly an
            // empty string, to GetDataRec; BeginInvoke does not wait for the UI.
            while (true)
            {
                UpdataUIData doSomeThing = new UpdataUIData(this.GetDataRec);
                this.BeginInvoke(doSomeThing, gps.Comm.ReadExisting());
                Thread.Sleep(1000);
            }
        }
        /// <summary>
        /// 退出不断开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Exit_Click(object sender, EventArgs e)
        {
            // Leaves the device panel without closing the port or stopping any thread, and resets
            // the search button so a later search can start.
            this.panel_BlueTooth.Visible = false;
            this.panel_BaseSet.Visible = true;
            this.button_Search.Enabled = true;
            this.listBox_BlueToothList.Enabled = true;
            this.button_Search.Text = QSurvey.Properties.Resources.RangeSet_Search;
        }
        #endregion

        /// <summary>
        /// 清空数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            // Clears only the log; the parsed fields and boxes keep their values.
            this.textBox1.Text = string.Empty;
        }




        /// <summary>
        /// 处理数据格式选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The new choice applies from the next chunk that GetDataRec handles.
            selectIndex = comboBox1.SelectedIndex;
        }
        /// <summary>
        /// 断开连接退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExit_Click(object sender, EventArgs e)
        {
            //停止接收数据的处理
            try
            {
                // Both threads are stopped before anything is closed, so neither reads gps.Comm
                // during shutdown.
                m_dataThread.Abort();
                m_dataThread.Join();
            }
            catch
            {
            }
            //停止蓝牙搜索
            try
            {
                m_SearchThread.Abort();
                m_SearchThread.Join();
            }
            catch
            {
            }
            if (m_ConnectType == 0)
            {
                // Same Bluetooth shutdown as in the disconnect branch of button_Connect_Click.
                CloseBT();
                System.Threading.Thread.Sleep(1000);
            }
            //断开NControl
            if (gps != null && gps.IsConnected)
            {
                // Handlers are removed, and the link is closed and disposed, only when this form's
                // port is still connected.
                GpsOperate.Instance.RecevieOrginData -= Instance_RecevieOrginData;
                GpsOperate.Instance.ReceivePosition -= Instance_ReceivePosition;
                gps.Close();
                gps.Dispose();
            }
            // The link mode that BlueToothComplete set to continuous is put back to Normal here.
            gps.CTS.Mode = CommTransStatus.RunMode.Normal;
            // The application's shared receiver is then opened, or closed and reopened if it is
            // already open, so it starts fresh once this form's link is closed.
            if (GpsOperate.Instance.Gps != null)
            {
                if (!GpsOperate.Instance.Gps.Comm.IsOpen)
                {
                    GpsOperate.Instance.Gps.Open();
                }
                else
                {
                    GpsOperate.Instance.Gps.Close();
                    GpsOperate.Instance.Gps.Open();
                }
            }
            this.Close();
        }

        private void label2_ParentChanged(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// 暂停显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPause_Click(object sender, EventArgs e)
        {

            // Show means display is paused; GetDataRec checks this text before handling each
            // chunk.
            if (this.btnPause.Text == QSurvey.Properties.Resources.SerialTools_Pause)
            {
                this.btnPause.Text = QSurvey.Properties.Resources.SerialTools_Show;
            }
            else
            {
                this.btnPause.Text = QSurvey.Properties.Resources.SerialTools_Pause;
            }
        }
    }
}
