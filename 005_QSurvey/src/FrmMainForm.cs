/*
 * Start screen that prepares shared state for the whole program and then launches the chosen work
 * form modally. The constructor's order matters. It fixes the application and project directories
 * in CGbParas, reads the device number, initialises the receiver (which sets CGbParas.m_QType),
 * loads settings, opens the receiver and creates the shared coordinate-system window. Each work
 * button shows its form with ShowDialog and disposes it on return, so only one work form runs at a
 * time. Post-processed and static work are refused for receiver types without a board, and Exit
 * closes the receiver before closing the form.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GpsCommon;
using QSurvey.Properties;

namespace QSurvey
{
    /// <summary>
    /// 启动界面：设置程序与工程的路径，读取SetData.xml，打开共用的接收机，再选择作业：
    /// 网络RTK（FrmDiffWork，实时差分）、后处理（FrmDiffWork，记录静态数据）、静态（FrmStaticWork）、基础设置（FrmSetPara）。
    /// 各作业界面共用的网络设置窗口和坐标系统窗口放在这里。
    /// </summary>
    public class FrmMainForm : Form
    {
        /// <summary>
        /// 共用的网络（GPRS/GIS服务器）窗口，FrmDiffWork.menuGPRS_Click或FrmUpload第一次打开时建立
        /// </summary>
        public static FrmGPRSSet gprsSet;
        /// <summary>
        /// 共用的坐标系统窗口，工程打开时由它读取坐标系统
        /// </summary>
        public static FrmCoorSystem css;

        private Label lblTitle;
        private Button btnNet;
        private Button btnPost;
        private Button btnStatic;
        private Button btnOption;
        private Button btnExit;

        public FrmMainForm()
        {
            InitializeComponent();

            #region 路径
            // CGbParas中由rootPath、rootPrjPath算出的目录在它们还是空的时候就算好了，这里重算
            CGbParas.rootPath = AppDomain.CurrentDomain.BaseDirectory;
            // The project root ends in a separator, so a folder name can be appended directly, as
            // DiffData is on the next line.
            CGbParas.rootPrjPath = Path.Combine(CGbParas.rootPath, "Project") + Path.DirectorySeparatorChar;
            CGbParas.diffPrjDirecty = CGbParas.rootPrjPath + @"DiffData";
            CGbParas.postDiffPrjDirecty = CGbParas.rootPrjPath + @"\PostDiffData";
            CGbParas.staticPrjDirecty = CGbParas.rootPrjPath + @"\StaticData";
            CGbParas.dicDirecty = CGbParas.rootPath + @"\dic";
            CGbParas.coorDirecty = CGbParas.rootPath + @"\coor";
            CoordSetCE.CoordSetCE.DamFolder = CGbParas.coorDirecty;

            // 工程：工程目录下的Default，词典在词典目录下，坐标系统是坐标系统库里第一个.dam在工程中的副本
            CGbParas.m_workPath = Path.Combine(CGbParas.rootPrjPath, "Default") + Path.DirectorySeparatorChar;
            CGbParas.m_dicPath = Path.Combine(CGbParas.dicDirecty, "Dictionary.xml");
            // A missing coor directory, or one with no .dam files, gives an empty list, and the
            // project then points at Default.dam.
            string[] dams = Directory.Exists(CGbParas.coorDirecty) ? Directory.GetFiles(CGbParas.coorDirecty, "*.dam") : new string[0];
            // Only the file name is reused under the project's Coordinate folder. For example,
            // coor\A.dam becomes Project\Default\Coordinate\A.dam.
            CGbParas.m_damPath = Path.Combine(Path.Combine(CGbParas.m_workPath, "Coordinate"), dams.Length > 0 ? Path.GetFileName(dams[0]) : "Default.dam");
            #endregion

            // 手簿编号(AE号)：照片、录音的文件名和静态文件头用它
            CGbParas.m_Number = new CQRegisterData().GetDeviceNumber();

            // 共用的接收机：按接收机设置文件建立并打开
            GpsOperate.Instance.InitGPS(ref CGbParas.m_QType);
            CGbParas.ShowQType = CGbParas.m_QType;

            // 设置：没有设置文件或读不出时用缺省值
            if (!File.Exists(CGbParas.sdata.m_Path))
            {
                // The warning only informs. OpSerial still runs and its result replaces sdata
                // either way.
                MessageBox.Show(Resources.MainForm_ReadSettingFile_Wrong);
            }
            CGbParas.sdata = CGbParas.sdata.OpSerial();

            // A failed open is reported but startup continues, so the work forms can still be
            // reached.
            if (!GpsOperate.Instance.OpenGps())
            {
                MessageBox.Show(Resources.GpsSet_FailOpen);
            }
            // The coordinate-system window is created last, after paths and settings are in place.
            css = new FrmCoorSystem();
        }

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.btnNet = new Button();
            this.btnPost = new Button();
            this.btnStatic = new Button();
            this.btnOption = new Button();
            this.btnExit = new Button();
            this.SuspendLayout();
            // lblTitle
            this.lblTitle.Location = new Point(10, 20);
            this.lblTitle.Size = new Size(220, 30);
            this.lblTitle.Font = new Font(this.Font.FontFamily, 11f, FontStyle.Bold);
            this.lblTitle.TextAlign = ContentAlignment.MiddleCenter;
            this.lblTitle.Text = Resources.StartFace_Text;
            this.lblTitle.Name = "lblTitle";
            // btnNet
            this.btnNet.Location = new Point(40, 70);
            this.btnNet.Size = new Size(160, 32);
            this.btnNet.Text = "Network RTK";
            this.btnNet.Name = "btnNet";
            this.btnNet.Click += new EventHandler(this.btnNet_Click);
            // btnPost
            this.btnPost.Location = new Point(40, 112);
            this.btnPost.Size = new Size(160, 32);
            this.btnPost.Text = "Post-processed";
            this.btnPost.Name = "btnPost";
            this.btnPost.Click += new EventHandler(this.btnPost_Click);
            // btnStatic
            this.btnStatic.Location = new Point(40, 154);
            this.btnStatic.Size = new Size(160, 32);
            this.btnStatic.Text = "Static";
            this.btnStatic.Name = "btnStatic";
            this.btnStatic.Click += new EventHandler(this.btnStatic_Click);
            // btnOption
            this.btnOption.Location = new Point(40, 196);
            this.btnOption.Size = new Size(160, 32);
            this.btnOption.Text = Resources.Main_Option;
            this.btnOption.Name = "btnOption";
            this.btnOption.Click += new EventHandler(this.btnOption_Click);
            // btnExit
            this.btnExit.Location = new Point(40, 254);
            this.btnExit.Size = new Size(160, 32);
            this.btnExit.Text = Resources.Form1_Exit_Caption;
            this.btnExit.Name = "btnExit";
            this.btnExit.Click += new EventHandler(this.btnExit_Click);
            // FrmMainForm
            this.ClientSize = new Size(240, 320);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.btnNet);
            this.Controls.Add(this.btnPost);
            this.Controls.Add(this.btnStatic);
            this.Controls.Add(this.btnOption);
            this.Controls.Add(this.btnExit);
            this.Icon = Resources.Hi_Q;
            this.Text = Resources.StartFace_Text;
            this.Name = "FrmMainForm";
            this.Shown += new EventHandler(this.FrmMainForm_Shown);
            this.ResumeLayout(false);
        }

        private void FrmMainForm_Shown(object sender, EventArgs e)
        {
            Notifications.StartupNotice.ShowNoticeOnce();
        }

        /// <summary>
        /// 只出NMEA或不连接板卡的接收机没有原始数据与差分链路（与FrmDiffWork.menuGPRS_Click同一判断）
        /// </summary>
        private bool ReceiverHasBoard()
        {
            return !(CGbParas.m_QType == QType.NMEA || CGbParas.m_QType == QType.NoConnect ||
                    CGbParas.m_QType == QType.NewFW_Rcv || CGbParas.m_QType == QType.BuiltIn ||
                    CGbParas.m_QType == QType.NewFW_NMEA);
        }

        private void OpenDiffWork(bool realDiff)
        {
            // One form serves both modes. m_RealDiff set to true means real-time differential
            // work, and false means logging static data.
            FrmDiffWork fdw = new FrmDiffWork();
            fdw.m_RealDiff = realDiff;
            fdw.ShowDialog();
            // Disposed once the modal dialog returns, so each click builds a fresh work form.
            fdw.Dispose();
        }

        private void btnNet_Click(object sender, EventArgs e)
        {
            OpenDiffWork(true);
        }

        /// <summary>
        /// 后处理：静态数据记在后处理目录下以开始时间命名的文件里
        /// </summary>
        private void btnPost_Click(object sender, EventArgs e)
        {
            if (!ReceiverHasBoard())
            {
                MessageBox.Show(Resources.Main_NoGISPost);
                return;
            }
            // CreateDirectory does nothing if the folder already exists, so repeated starts are
            // fine.
            Directory.CreateDirectory(CGbParas.postDiffPrjDirecty);
            // The file name is fourteen digits, year down to second, followed by .HD2. Two starts
            // within the same second produce the same path. The path is set before OpenDiffWork so
            // the work form can use it.
            CGbParas.m_postStaticPath = Path.Combine(CGbParas.postDiffPrjDirecty, DateTime.Now.ToString("yyyyMMddHHmmss") + ".HD2");
            OpenDiffWork(false);
        }

        private void btnStatic_Click(object sender, EventArgs e)
        {
            if (!ReceiverHasBoard())
            {
                MessageBox.Show(Resources.Main_NoGISStatic);
                return;
            }
            // Static work uses its own form and creates no file here.
            FrmStaticWork fsw = new FrmStaticWork();
            fsw.ShowDialog();
            fsw.Dispose();
        }

        private void btnOption_Click(object sender, EventArgs e)
        {
            FrmSetPara fsp = new FrmSetPara();
            fsp.ShowDialog();
            fsp.Dispose();
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            // The shared receiver is closed before the main form closes.
            GpsOperate.Instance.CloseGPS();
            this.Close();
        }
    }
}
