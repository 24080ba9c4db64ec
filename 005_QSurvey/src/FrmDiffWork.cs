/*
 * Runs a GPS survey work screen. The constructor adjusts the label layout for non-Chinese
 * cultures, binds hotkeys and prepares a white off-screen buffer. It then derives the rover
 * provider ID, archives a large track file and creates the GPS tracker. On load it sets up drawing
 * objects and enables the GPRS menu only in real-time differential mode. It then subscribes to the
 * GPS and network events and calls getFile(0). CloseFile is the one shutdown path: it blocks while
 * temporary points exist, offers to save an open file, and either ends static logging or sends a
 * short upload packet. It then resets the file state and removes the event subscriptions before
 * the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using CSharpAlgorithmLib;
using MP3_Player;
using OpenNETCF.Drawing;
using ScreenSwitch.Functions;
using QUADATIA.ImageReadCE;
using QUADATIA.Win32;
using QUADATIACommLib;
using QUADATIA_VectorDataIO;
using ZenroLor;

namespace QSurvey
{
    public partial class FrmDiffWork : Form
    {
        #region 成员
        public BackDBSManger BackDBManager = new BackDBSManger();
        /// <summary>
        /// Chooses real-time differential work (true) over post-processed static work (false). It
        /// decides whether the GPRS menu is enabled, which branch CloseFile takes and which caption
        /// btnMenu gets back.
        /// </summary>
        public bool m_RealDiff = true;
        public bool m_bDrawScale = true;
        public bool m_gpsVis = true;
        public bool coorSwitch = true;
        public string m_postDiffFl = string.Empty;
        public string calcFeature = string.Empty; //默认全部 
        public string m_libFile = string.Empty;
        public bool m_writeHead = false;
        public bool getCoordParas = false;
        public bool sendAtt = false; //是否需要发送附件	
        public bool calcLineWidth = false;
        public bool m_saveLastRec = false;
        public double m_dX, m_dY, m_dZ, m_dB, m_dL;
        public float m_dH;
        public byte m_solLimitOrd;
        public float m_pdop;
        public int m_date, m_time;
        public List<tempCoor> PJCoors = new List<tempCoor>(1);
        public List<List<tempCoor>> CrossTempCoor = new List<List<tempCoor>>(1);
        /// <summary>
        /// CloseFile refuses to close while this list holds any point, so it must be emptied before
        /// the form can exit.
        /// </summary>
        public List<tempCoor> TempCoor = new List<tempCoor>(1);
        public List<tempCoor> TempCoorSecond = new List<tempCoor>(1);
        public List<selectInfo> SelectInfo = new List<selectInfo>(1);
        public List<byte> m_alterFeaIndex = new List<byte>(1);
        public List<calcTempCoord> CalcTempCoord = new List<calcTempCoord>();
        public List<ZenroLor.XGPSCoord> TempGPSCoord = new List<ZenroLor.XGPSCoord>(3);
        public tempCoor temp = new tempCoor();
        public int m_stkPtIndex;
        public byte m_stkPtType;
        public double m_curtateX, m_curtateY;  //缩距
        public ShareNode shareNode;
        public List<ZenroLor.XGPSInfo> _memgpsInfos;
        bool m_postStaticStart = false;
        bool m_pstStart = true;
        public int m_sltInfoIndex = -1; //选择实体的索引

        string _TempPath = string.Empty;
        string _TempSecondPath = string.Empty;
        /// <summary>
        /// Set in the constructor to the root path plus POSDATA.TXT.
        /// </summary>
        string m_posPath = string.Empty;
        string m_strTime = string.Empty;
        double _autoStep = 1;
        int fileStatus = 30;
        int currentIndex;
        Point m_ptPan0 = new Point();
        Point ptCur = new Point();
        Point m_MouseStartPoint = new Point(), m_MouseEndPoint = new Point();
        double m_dClickPtX, m_dClickPtY;
        bool last_Init = true;
        calcTempCoord calcTemp = new calcTempCoord();
        bool m_IsFullImage = false;
        bool m_cross = false;       //是否绘制十字键
        bool m_searchGoal = false;  //是否找寻目的线
        bool m_stopDraw = false;  //停止绘制	
        CDms dms = new CDms();        //度分秒类
        CDtlOprFuc opr = new CDtlOprFuc(); //细部点操作
        int m_svUsedNum; byte stakeSta; //使用卫星数目,测量元素初始化	
        float m_hDop;
        public List<int> m_lstSltInfoIndex = new List<int>();
        System.Text.StringBuilder strGGa = new System.Text.StringBuilder();
        /// <summary>
        /// Matches any run of whitespace. It is compiled once here so repeated uses do not rebuild
        /// the pattern.
        /// </summary>
        System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("\\s+", System.Text.RegularExpressions.RegexOptions.Compiled);
        Rectangle spanRct = new Rectangle();
        List<Point> calcPt = new List<Point>(1);

        /// <summary>
        /// CloseFile treats 1 as an open file that needs saving. Any other value is closed without
        /// a prompt, and CloseFile resets it to 0 afterwards.
        /// </summary>
        byte fileNum = 0;//是否新建或者打开文件
        List<Point> tempPts = new List<Point>(1);
        byte m_menuselectIndex = 30;
        /// <summary>
        /// Reused buffer in which CloseFile builds the upload packet. It is cleared and trimmed
        /// before each build.
        /// </summary>
        public List<byte> lstBytes = new List<byte>(1);
        int dtlDetla = 0;//细部放样(1角度；2距离)
        int m_timeRec;
        public int m_pageIndex = 1;//默认放样第一页		
        public List<double> m_station = new List<double>(1);//测段起点,中点，终点里程
        public List<double> m_offDis = new List<double>(1);//偏距
        public byte m_LnStk = 1;// 按线放样(0中，1左，2右，3未定义)
        bool m_getPos = false;
        bool m_bGetBoxByFile = false;

        ZenroLor.EdgeBox m_PanXorRect = new ZenroLor.EdgeBox();

        #region
        public MyOperation m_CurrentOperation = MyOperation.None;
        ZenroLor.EdgeBox m_LastShowBox = new ZenroLor.EdgeBox();
        public MyReceivedGPSCoordArg m_MyReceivedGPSCoordArg = new MyReceivedGPSCoordArg();
        #endregion

        double m_age;
        bool _autoRec = false;
        bool autoDis = false;

        bool _autoCenter;
        bool _isDrawLyrs = true;
        bool _externtLine = false;
        bool _demoGPS = false;
        double _dDemoDB, _dDemoDL, _dDemoDH;//demo
        public CDtlLtr m_dtlLyr = new CDtlLtr();

        public ZenroLor.XLine _memLine = new ZenroLor.XLine();
        public ZenroLor.XArea _memArea = new ZenroLor.XArea();
        public List<SharedPoints> _memSharedPoints = new List<SharedPoints>(3);

        private float m_antennaH = 1.5f;
        /// <summary>
        /// Passed as text, together with m_CutoffAng, to BeginStaticSurvey in StartGpsStaticWork.
        /// </summary>
        private float m_captureInter = 1;
        private int m_CutoffAng = 10;

        private double dxrms = 0, dyrms = 0, dhrms = 0, lastm_dX = 0, lastm_dY = 0;

        int lastTime = 0;

        private CPostDiffStatic pdiffStatic;
        private CGPSLayer m_gpsLyr;
        private Image m_ImgTemp;
        /// <summary>
        /// Draws into m_ImgTemp. Both are created in FrmDiffWork_Load at the global screen size.
        /// </summary>
        private Graphics g;
        private ZMPRead m_ZR;
        private Image m_backImage;
        private AutoType autoType;
        private Image zoomTmpImage;
        private Graphics gTemp;
        private System.Drawing.Imaging.ImageAttributes imgattri;
        private CalcMode _calcMode;
        public UpGIS upGIS;
        private CurrentDrawState m_CurrentDarwState;
        public bool m_bForceReDraw;
        private int m_PanX;
        private int m_PanY;
        /// <summary>
        /// Sized to picWork and filled white in the constructor.
        /// </summary>
        private Image m_BufferMapper;
        private bool m_bStakeRemind;
        private bool m_bWriteHead;
        private int m_nPTNameIndex;
        public GISRoverGPS m_GPSTracker;
        public ZenroLor.XGPSInfo m_GPSTrack_GPSInfo;
        public ZenroLor.XGPSCoord m_GPSTrack_Coord;
        public double m_GPSTrackFrequency;
        public double m_GPSTrackDistance;
        public ZenroLor.XCoord m_GPSLastPoint;
        private bool m_haveJudgedOK;
        private bool _isMouseDown;
        private UpdateDop _updateDop;
        /// <summary>
        /// This delegate and _updateDop are bound in the constructor to UpdateUIPosition and
        /// UpdateUIDop.
        /// </summary>
        private UpdatePosition _updatePosition;
        private bool autoOk;
        /// <summary>
        /// When true, CloseFile saves an open project without asking the user.
        /// </summary>
        private bool _isBacking;

        #endregion

        #region 控件
        private IContainer components;
        public Button btnMenu;
        public Label lblHVa;
        public Label lblLVa;
        public Label lblBVa;
        private PictureBox picClose;
        private PictureBox picBattery;
        private PictureBox picLittSat;
        private Label lblSate;
        private ContextMenu contextMenu_File;
        private MenuItem menuFile_New;
        private PictureBox picLyr;
        private PictureBox picHand;
        private Button btnStart;
        private PictureBox picWork;
        private ContextMenu ctmOpr;
        private MenuItem menuItem_ZoomIn;
        private MenuItem menuItem_ZoomOut;
        private MenuItem menuItem_Pan;
        private MenuItem menuItem_All;
        private MenuItem menuItem_Select;
        private MenuItem menuItem_Delet;
        private OpenFileDialog openFileDlg_Dam;
        private PictureBox pic_Sol;
        private PictureBox picZIn;
        private PictureBox picZOut;
        private PictureBox picPan;
        private PictureBox picAllScrn;
        private PictureBox picCurrent;
        private PictureBox picSelect;
        private ContextMenu contextMenu_Menu;
        private MenuItem menuBack;
        private MenuItem menuDetails;
        private MenuItem menuPJ;
        private ContextMenu contextMenu_Select;
        private MenuItem menuList;
        private MenuItem menuDelete;
        private MenuItem menu_Goal;
        private SaveFileDialog sfdDetails;
        private MenuItem menu_Cancel;
        private Label lblAge;
        private Label lblDelx;
        public OpenFileDialog ofdGrid;
        private Panel panelTool;
        private MenuItem menuShare;
        private MenuItem menuSetup;
        private MenuItem menuCalc;
        private MenuItem menuItem1;
        private MenuItem menuItem2;
        private MenuItem menuGPRS;
        private MenuItem menuTool;
        private MenuItem menuGoal;
        private MenuItem menuCoorSwitch;
        public MenuItem menu_PtsDis;
        public MenuItem menu_PtsAng;
        public MenuItem menu_PtsDisSpan;
        private MenuItem menu_Coord;
        private Label lblHdop;
        private Label lblDely;
        private Label label1;
        private Label lblDis;
        private TextBox txtSplitUp;
        private TextBox txtSplitDn;
        private TextBox txtSplitLeft;
        private TextBox txtSplitRight;
        private MenuItem menuItem3;
        private MenuItem menuItemLineStake;
        private MenuItem menuItem4;
        public OpenFileDialog ofdVector;
        public OpenFileDialog ofdReadVector;
        private PictureBox picCross;
        private PictureBox picAuto;
        private PictureBox picSmooth;
        private PictureBox picAdd;
        private PictureBox picRec;
        private PictureBox picUndo;
        private PictureBox picClear;
        private MenuItem menu_PtDisAng;
        private Label lb_Info;
        private MenuItem menuItem_Temp;
        private MenuItem menuItem_SltObjs;
        private MenuItem menu_GetNode;
        public Button btnSltRec;
        private MenuItem menu_OpenFile;
        private MenuItem menu_AllCancel;
        private MenuItem menuItem_ExtentLine;
        private MenuItem menu_Demo;
        private MenuItem menuQuerySegment;
        private MenuItem menu_back;
        private MenuItem menu_CaptureScreen;
        #endregion

        #region 实例化
        /// <summary>
        /// Builds the form in a fixed order: controls, culture layout, hotkeys, blank buffer, then
        /// GPS tracker setup. Failures in the provider ID and tracker steps are swallowed, so
        /// construction always finishes.
        /// </summary>
        public FrmDiffWork()
        {
            InitializeComponent();
            // Outside zh-CN, the coordinate and delta labels are resized, and most are moved. In
            // zh-CN the designer sizes stay.
            if (System.Globalization.CultureInfo.CurrentCulture.CompareInfo.Name != "zh-CN")
            {
                lblHVa.Size = new Size(96, 13);
                lblHVa.Location = new Point(2, 283);

                lblLVa.Size = new Size(116, 16);
                lblLVa.Location = new Point(2, 269);

                lblBVa.Size = new Size(117, 13);
                lblBVa.Location = new Point(2, 256);

                lblDelx.Size = new Size(117, 13);

                lblDely.Size = new Size(122, 13);
                lblDely.Location = new Point(121, 269);

                lblDis.Size = new Size(117, 13);
                lblDis.Location = new Point(121, 282);
            }
            // lblDelx gets this position in every culture; only its size depends on the culture
            // check.
            lblDelx.Location = new Point(121, 256);

            menu_AllCancel.Click += new EventHandler(menu_AllCancel_Click);
            m_posPath = CGbParas.rootPath + "POSDATA.TXT";

            // Escape goes through picClose_Click to CloseFile(true). F2 adds, F1 smooths and
            // Return records, each through the matching toolbar handler.
            CHotKey hk = new CHotKey(this, true);
            //hotkey
            hk.HotKeyMap.Add(Keys.Escape, new EventHandler(picClose_Click));
            hk.HotKeyMap.Add(Keys.F2, new EventHandler(picAdd_Click));
            hk.HotKeyMap.Add(Keys.F1, new EventHandler(picSmooth_Click));
            hk.HotKeyMap.Add(Keys.Return, new EventHandler(picRec_Click));

            picLittSat.Image = Properties.Resources.MiniSatelite;
            picBattery.Image = Properties.Resources.battery_100;
            picClose.Image = Properties.Resources.cancel;

            // The buffer matches picWork's size and starts white. Its Graphics is disposed at once
            // because only this first fill is needed.
            m_BufferMapper = new Bitmap(picWork.Width, picWork.Height);
            Graphics g1 = Graphics.FromImage(m_BufferMapper);
            g1.Clear(Color.White);
            g1.Dispose();

            #region GPS provider
            // Stays 0 if CGbParas.m_Number cannot be converted, because the catch leaves the value
            // unchanged.
            int providerID = 0;
            try
            {
                providerID = Convert.ToInt32(CGbParas.m_Number);
                // Integer division: any value below 1,000,000 gets 1,000,000 added. For example,
                // 25 gives 25/1000000 = 0, so the ID becomes 1000025, while 2000000 gives 2 and is
                // kept.
                if ((providerID / 1000000) < 1)//大于8为数据报文里的ID（小于8为标识server本地个数的index）
                {
                    providerID += 1000000;
                }
            }
            catch (Exception)
            { }

            //备份原始轨迹文件(文件成立5M，进行备份)
            try
            {
                // The track file name is the save path plus the provider ID, with .GSC and .gname
                // companions.
                string TrackPathName = CGbParas.m_strTrackSavePath + providerID.ToString();
                if (File.Exists(TrackPathName + ".GSC"))
                {
                    FileInfo fi = new FileInfo(TrackPathName + ".GSC");

                    // Whole megabytes by integer division. A 5.9 MB file gives 5 and is left
                    // alone; the file is archived only once the quotient reaches 6.
                    long lngth = fi.Length / 1024 / 1024;

                    if (lngth > 5)
                    {
                        // Both files are renamed with a yyyyMMdd suffix. A failure in either move
                        // goes to the catch, which only shows a message, and construction
                        // continues.
                        string newPathNewName = TrackPathName + System.DateTime.Now.ToString("yyyyMMdd");
                        fi.MoveTo(newPathNewName + ".GSC");

                        FileInfo fi2 = new FileInfo(TrackPathName + ".gname");
                        fi2.MoveTo(newPathNewName + ".gname");
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show(Properties.Resources.DiffWork_FailRemoveTrackFile);
            }

            // The static save path is set before the tracker is constructed.
            GISRoverGPS.GPSSavePath = CGbParas.m_strTrackSavePath;
            try
            {
                // Any exception is swallowed, so m_GPSTracker can stay null after construction.
                m_GPSTracker = new GISRoverGPS(providerID);
            }
            catch (Exception)
            { }

            m_GPSTrack_GPSInfo = new ZenroLor.XGPSInfo();
            m_GPSTrack_Coord = new ZenroLor.XGPSCoord();//每一个历元更新一次
            // The received-coordinate argument carries the same provider ID as the tracker.
            m_MyReceivedGPSCoordArg.RoverID = providerID;

            _updateDop = new UpdateDop(UpdateUIDop);
            _updatePosition = new UpdatePosition(UpdateUIPosition);
            #endregion
        }
        #endregion

        /// <summary>
        /// Prepares the drawing surface and mode-dependent menus, then starts listening for events
        /// before opening the file chooser state with getFile(0).
        /// </summary>
        private void FrmDiffWork_Load(object sender, EventArgs e)
        {
            _autoCenter = CGbParas.sdata.m_autoCenter;
            dtlDetla = 0;
            m_gpsLyr = new CGPSLayer();
            temp = new tempCoor();
            // Sized to the global screen dimensions, not to picWork.
            m_ImgTemp = new Bitmap(CGbParas.m_wScreen, CGbParas.m_hScreen);
            g = Graphics.FromImage(m_ImgTemp);
            g.Clear(Color.White);
            #region RTK 设置
            if (!m_RealDiff)
            {
                // GPRS settings apply only in real-time differential mode.
                this.menuGPRS.Enabled = false;
            }
            else
            {
                this.menuGPRS.Enabled = true;
            }
            #endregion

            // Subscriptions come before getFile(0). UnregisterGpsEvents and UnregisterNetEvents in
            // CloseFile are their only counterparts.
            RegisterGpsEvents();
            RegisterNetEvents();
            getFile(0);
        }

        #region register/unregister events

        /// <summary>
        /// Subscribes to time, position and DOP only. The static-data handler is added separately
        /// by StartGpsStaticWork.
        /// </summary>
        private void RegisterGpsEvents()
        {
            //时间
            GpsCommon.GpsOperate.Instance.ReceiveTime += new GpsCommon.GpsOperate.ReceiveTimeEventHandler(Instance_ReceiveTime);
            GpsCommon.GpsOperate.Instance.ReceivePosition += new GpsCommon.GpsOperate.ReceivePositionEventHandler(Instance_ReceivePosition);
            //DOP
            GpsCommon.GpsOperate.Instance.ReceiveDop += new GpsCommon.GpsOperate.ReceiveDopEventHandler(Instance_ReceiveDop);
        }

        /// <summary>
        /// Removes all four GPS handlers, including the static-data one, so one call covers both
        /// survey modes.
        /// </summary>
        private void UnregisterGpsEvents()
        {
            GpsCommon.GpsStaticOperate.Instance.ReceiveStaticData -= new GpsCommon.GpsStaticOperate.ReceiveStaticDataEventHandler(Instance_ReceiveStaticData);
            GpsCommon.GpsOperate.Instance.ReceiveTime -= new GpsCommon.GpsOperate.ReceiveTimeEventHandler(Instance_ReceiveTime);
            GpsCommon.GpsOperate.Instance.ReceivePosition -= new GpsCommon.GpsOperate.ReceivePositionEventHandler(Instance_ReceivePosition);
            GpsCommon.GpsOperate.Instance.ReceiveDop -= new GpsCommon.GpsOperate.ReceiveDopEventHandler(Instance_ReceiveDop);
        }

        /// <summary>
        /// Opens the static receiver only if it is not already open. It then adds one static-data
        /// subscription and starts logging with the capture interval and cutoff angle as strings.
        /// </summary>
        private void StartGpsStaticWork()
        {
            if (!GpsCommon.GpsStaticOperate.Instance.IsOpen)
            {
                GpsCommon.GpsStaticOperate.Instance.InitGps(CGbParas.m_QType);
                GpsCommon.GpsStaticOperate.Instance.Open();
            }

            GpsCommon.GpsStaticOperate.Instance.ReceiveStaticData += new GpsCommon.GpsStaticOperate.ReceiveStaticDataEventHandler(Instance_ReceiveStaticData);
            GpsCommon.GpsOperate.Instance.BeginStaticSurvey(m_captureInter.ToString(), m_CutoffAng.ToString());
        }

        /// <summary>
        /// Stops the static survey, then drops the handler added by StartGpsStaticWork. The static
        /// receiver is not closed here.
        /// </summary>
        private void EndGpsStartWork()
        {
            GpsCommon.GpsOperate.Instance.EndStaticSurvey();
            GpsCommon.GpsStaticOperate.Instance.ReceiveStaticData -= new GpsCommon.GpsStaticOperate.ReceiveStaticDataEventHandler(Instance_ReceiveStaticData);
        }
        #endregion

        #region NET

        /// <summary>
        /// These static CEventFm events are removed by UnregisterNetEvents when CloseFile exits the
        /// form.
        /// </summary>
        private void RegisterNetEvents()
        {
            CEventFm.batEvent += new CEventFm.SendBattery(EventFm_batEvent);
            CEventFm.answerUpGis += new CEventFm.AnswerUpGIS(CEventFm_answerUpGis);
            CEventFm.resetNet += new CEventFm.ResetNet(CEventFm_resetNet);
        }

        private void UnregisterNetEvents()
        {
            CEventFm.batEvent -= new CEventFm.SendBattery(EventFm_batEvent);
            CEventFm.answerUpGis -= new CEventFm.AnswerUpGIS(CEventFm_answerUpGis);
            CEventFm.resetNet -= new CEventFm.ResetNet(CEventFm_resetNet);
        }

        #endregion
        #region 关闭




        /// <summary>
        /// Also reached through the Escape hotkey.
        /// </summary>
        private void picClose_Click(object sender, EventArgs e)
        {
            CloseFile(true);
        }

        /// <summary>
        /// exitForm decides whether the form itself closes after a successful reset. With false,
        /// only the file state is reset.
        /// </summary>
        private void CloseFile(bool exitForm)
        {
            bool flg = false;
            try
            {
                // With temporary points present, a short sound plays for 200 ms and a message is
                // shown. The method then returns with nothing changed; only the finally block
                // still runs.
                if (TempCoor.Count > 0)
                {
                    MySoundPlayer.Play(CGbParas.rootPath + "poff.wav");
                    System.Threading.Thread.Sleep(200);
                    MySoundPlayer.Stop();
                    MessageBox.Show(Properties.Resources.DiffWork_TempData);
                    return;
                }
                if (fileNum == 1)
                {
                    // While backing out, the layers are closed and the project saved without a
                    // prompt. Otherwise the user must answer Yes.
                    if (_isBacking)
                    {
                        foreach (VectorLayer vlayer in CGbParas.m_VectorLayer)
                            vlayer.Close();
                        m_stopDraw = true;
                        savePrj();
                        flg = true;
                    }
                    else
                    {
                        DialogResult dr = MessageBox.Show(Properties.Resources.DiffWork_Exit, Properties.Resources.DiffWork_Exit_Cap,
                          MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (dr == DialogResult.Yes)
                        {
                            foreach (VectorLayer vlayer in CGbParas.m_VectorLayer)
                                vlayer.Close();
                            m_stopDraw = true;
                            savePrj();
                            flg = true;
                        }
                    }
                }
                else
                {
                    // No file is open, so there is nothing to save and the reset goes ahead.
                    flg = true;
                }
                // flg is false only when the user declined, and then the form stays as it is.
                if (flg)
                {
                    closeDemo();

                    // In post-processed mode, static logging is ended and the static file
                    // finalized only if the post-static file exists.
                    if (!m_RealDiff)
                    {
                        if (File.Exists(CGbParas.m_postStaticPath))
                        {
                            EndGpsStartWork();
                            m_writeHead = false;
                            if (pdiffStatic != null)
                            {
                                pdiffStatic.OverFile();
                            }
                        }
                    }
                    else
                    {
                        // The packet is the header bytes, a 4-byte integer 14, then CR LF. A
                        // 4-byte total length is then inserted at offset 8. headLen adds 4 because
                        // the inserted length counts itself: for a header of H bytes the count is
                        // H+6 and headLen is H+10, which is the final array length.
                        lstBytes.Clear(); lstBytes.TrimExcess();
                        lstBytes.AddRange(CGbParas.bytHeaderData);

                        int staticLen = 14;
                        lstBytes.AddRange(System.BitConverter.GetBytes(staticLen));
                        lstBytes.Add(13);
                        lstBytes.Add(10);
                        int headLen = lstBytes.Count + 4;
                        // The header must be at least 8 bytes long. Otherwise InsertRange throws
                        // and the catch below handles it.
                        lstBytes.InsertRange(8, System.BitConverter.GetBytes(headLen));
                        // This local temp hides the temp field within this block.
                        byte[] temp = lstBytes.ToArray();
                        CEventFm.DoUpGISData("UpDataTableName", temp);
                    }
                    menuFile_New.Text = Properties.Resources.DiffWork_NewOrOpenFile;
                    //文件状态（是否开启）
                    fileNum = 0;
                    m_bHaveFile = false;
                    getFile(0);
                    //button显示文字还原
                    if (m_RealDiff)
                    {
                        this.btnMenu.Text = Properties.Resources.DiffWork_Menu;
                    }
                    else
                    {
                        this.btnMenu.Text = Properties.Resources.DiffWork_Menu2;
                    }
                }
                if (exitForm)
                {
                    if (flg)
                    {
                        // Handlers are removed before Close so the shared GPS and CEventFm sources
                        // stop calling into this form.
                        UnregisterGpsEvents();
                        UnregisterNetEvents();
                        this.Close();//主程序退出  
                    }
                }
            }
            catch (Exception exp)
            {
                // The message and stack trace are appended to an error file in the current path.
                // If the error came after flg was set and exitForm is true, the form is still
                // unsubscribed and closed.
                string str = QUADATIA.QUADATIA_IO.CurrentPath + @"\41001_Error_CloseFile1.txt";
                QUADATIA.QUADATIA_IO.AppendStringToFile(str, exp.Message + "\r\n" + exp.StackTrace, true);
                if (exitForm)
                {
                    if (flg)
                    {
                        UnregisterGpsEvents();
                        UnregisterNetEvents();
                        this.Close();//主程序退出  
                    }
                }
            }
            finally
            {
                // Runs on every path, including the early return for temporary points.
                GC.Collect();
            }
        }
        #endregion
        #region 网络
        /// <summary>
        /// Reads CGbParas.bytBat rather than the bat argument. Levels above 75 show full, 51–75
        /// show 75, 26–50 show 50, 11–25 show 25, and 10 or below show empty; for example, 50 shows
        /// battery_50.
        /// </summary>
        private void EventFm_batEvent(byte bat)//30秒检查一次电池电量
        {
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
                picBattery.Image = Properties.Resources.battery_0;
        }
        #endregion
    }
}
