/*
 * Runs a handset's mobile-data link that carries differential correction data between a network
 * server and the GPS receiver. On load it reads saved settings from DiffSet.xml, and if no network
 * is up it powers the modem, checks the SIM and dials on a background thread. It then connects to
 * the server in one of three modes chosen in cboNet: an NTRIP-style HTTP login over TCP, a binary
 * hardware-ID login over TCP, or a UDP exchange of '$'-framed commands. Once connected,
 * HadConnectServe runs on a worker thread and writes received bytes to the receiver port. It also
 * sends back the latest GGA sentence or GIS point data at the track interval. Workers share the
 * socket, m_TcpUDP, m_InitGGA and the static CGbParas flags, and reach the UI only through
 * BeginInvoke or Invoke with UpdataUIControl delegates; GprsDispose stops every thread, closes the
 * socket, hangs up and powers the modem down.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GpsCommon;
using QUADATIA.CommunicationLibrary;
using System.Runtime.InteropServices;
using System.Xml;
using QUADATIA.StaticMethod;
using QSurvey.Properties;
using QUADATIA.MsgBox;

namespace QSurvey
{
    /// <summary>
    /// A borderless form with two stacked panels: panel_StateForm shows progress and the connect
    /// button, and panel_SetForm edits the settings. Exactly one of the two is visible at a time,
    /// and every handler that leaves one panel shows the other.
    /// </summary>
    public class FrmGPRSSet : Form
    {
        #region 变量信息
        /// <summary>
        /// Static, so it applies to every instance; SendGpsPointInfo checks it and skips the
        /// periodic point report when it is false, even while GIS upload is on.
        /// </summary>
        public static bool m_isSendGGAMsg = true;//是否发送GGA的定位消息，便于分析数据显示
        /// <summary>
        /// Every worker-thread status update goes through this signature, so each handler takes a
        /// single string and uses it only to pick a branch.
        /// </summary>
        private delegate void UpdataUIControl(string str);
        /// <summary>
        /// Reassigned between steps in InitConnectGPRS and NetDial, so each BeginInvoke runs
        /// whichever handler was assigned just before it; assigning and posting must stay in that
        /// order.
        /// </summary>
        private UpdataUIControl UpdataUI;
        /// <summary>
        /// Shared by the UI thread and the connect, reconnect and node-list threads. ConnectServer
        /// or UDPTwoConnectServer replace it, and CutConnect sets it to null, after which any
        /// Available read on a worker throws.
        /// </summary>
        public Socket socket = null;
        /// <summary>
        /// Source of the device number that InitForm and the SN buttons turn into m_ENumber.
        /// </summary>
        private CQRegisterData m_Qqr = new CQRegisterData();
        private string m_ENumber = string.Empty;
        private string m_Path = string.Empty;
        /// <summary>
        /// These defaults are used only when DiffSet.xml is missing; otherwise ReadSetFile replaces
        /// each of them.
        /// </summary>
        string m_IP = "192.168.0.255";
        string m_Port = "9000";
        string m_ConnectionName = "";
        string m_NetModel = Resources.GPRS_cboNet_Item_SingleUser;
        /// <summary>
        /// Parsed as an integer by SendGM, SendGH and SendUDP, so a non-numeric value makes those
        /// calls throw FormatException.
        /// </summary>
        string m_UserGroup = "5005";
        string m_WorkGroup = "2031";
        string m_NodeName = "";
        /// <summary>
        /// In the UDP mode this is parsed with Convert.ToUInt32 for every frame, so it must stay
        /// numeric there.
        /// </summary>
        public string m_UserName = "";
        string m_PassWord = "";
        string m_strMode = Resources.DifferentialMode_Item_Network;
        string m_strDWFormat = Resources.Degree_Item_Degree;
        /// <summary>
        /// Runs InitConnectGPRS; UpdateUIProOK aborts it once dialing reports success.
        /// </summary>
        Thread m_StartInitThread;//初始化手机
        /// <summary>
        /// Runs HadConnectServe; each successful connect or reconnect path creates a new one.
        /// </summary>
        Thread m_ConnectThread; //连接服务器，进行数据接收
        /// <summary>
        /// Runs GetNode on a socket opened just for the station list; the connect button aborts it
        /// first because it reads the same socket.
        /// </summary>
        Thread m_GetNodeThread; //获取可用基准站列表
        /// <summary>
        /// Runs ReConnect or CorsReConnect, started by UpdateUIConnectFail.
        /// </summary>
        Thread m_ReConnectThread; //断开后，重新连接
        /// <summary>
        /// ReConnectServer retries ConnectServer only while this is false, and SendHiQTools clears
        /// it on a socket error.
        /// </summary>
        private bool m_bIsConnect = false; //断开服务器连接判断
        public bool m_bIsReConnect = false; //判断是否重新连接，重新连接就不再报警了
        /// <summary>
        /// Drives every send and receive choice: TCP uses Send/Receive on a connected socket, UDP
        /// uses SendTo/ReceiveFrom with endPoint and wraps GGA text in GM frames.
        /// </summary>
        private bool m_TcpUDP = true;//true为TCP模式，false为UDP模式
        /// <summary>
        /// Starts at 9000, is replaced by the port that SendUDP reads from the server's reply, then
        /// becomes both UDPTwoConnectServer's destination port and the two port bytes inside each
        /// SendHexCmd payload.
        /// </summary>
        private short m_UdpPort = 9000; //UDP端口号，这里取手簿本身发送的端口号
        /// <summary>
        /// Created only after SendHiQTools succeeds; HadConnectServe feeds it raw bytes when GIS
        /// upload is on, and a failed AnalyzeData ends the receive loop.
        /// </summary>
        private CAnalyzeData analyData = null;
        /// <summary>
        /// Set to false when the receive loop hears nothing for 90 s, and to true on analysis
        /// failure or a server shutdown notice; ReStartNetWorkConnect closes the socket before
        /// reconnecting only when it is false.
        /// </summary>
        private bool m_bIsCommandMode = true; //是否命令模式
        public bool m_isDialUp=false;//是否拨号,外部使用
        string m_ObjType = string.Empty;
        /// <summary>
        /// Collects every GIS payload passed to CEventFm_upGisData.
        /// </summary>
        List<byte> m_upGisBytes = new List<byte>(1);
        /// <summary>
        /// UDP-mode receive buffer that FindFullDiffData scans for complete frames; HadConnectServe
        /// trims it when it grows past 1000 bytes.
        /// </summary>
        List<byte> _receiveNetData = new List<byte>();//存放收到的数据
        /// <summary>
        /// Refreshed by Instance_RecevieOrginData on each usable fix, saved in the XML, and sent to
        /// the server by the receive loop; while empty the loop sends only a bare CRLF.
        /// </summary>
        private string m_InitGGA = string.Empty;//定位成功后得到的GGA数据，连接服务器后上报
        /// <summary>
        /// Shared frame builder for SendHiQTools and SendCutConnectCommand; both clear it before
        /// building, so a frame is only valid until the next call to either.
        /// </summary>
        List<byte> lstBytes = new List<byte>(1);
        StringBuilder strGGA=new StringBuilder();
        private Regex r =
            new Regex(@"(([a-zA-Z])0+)([1-9]+)", RegexOptions.Compiled);
       //endpoint对象
        public EndPoint endPoint;
        #endregion
        /// <summary>
        /// Native modem power-on; QOpenGprs calls it only for models not excluded there.
        /// </summary>
        [DllImport("ZCore.dll")]
        public extern static int OpenGprs();
        [DllImport("ZCore.dll")]
        public extern static int CloseGprs();
        /// <summary>
        /// Native online check, reached only through QCheckOnLine.
        /// </summary>
        [DllImport("ZCore.dll")]
        public extern static int CheckOnLine();
        /// <summary>
        /// Polled by OpenGprsPower after each power-on attempt to confirm the modem came up.
        /// </summary>
        [DllImport("ZCore.dll")]
        public extern static bool GetGPRSPowerState();

        #region 初始化信息
        /// <summary>
        /// When true, loading skips dialing and QOpenGprs returns 1 without touching the modem.
        /// </summary>
        private bool b_IsWifi = false;
        /// <summary>
        /// Maps Enter to the hide handler and Escape to the exit handler, so the keys act like the
        /// two picture buttons.
        /// </summary>
        public FrmGPRSSet()
        {
            this.InitializeComponent();

            this.pictureBox_EXIT.Image = global::QSurvey.Properties.Resources.cancel;
            this.pictureBox_HIDE.Image = global::QSurvey.Properties.Resources.OK;

            CHotKey chkey = new CHotKey(this, true);
            chkey.HotKeyMap.Add(Keys.Enter, new EventHandler(this.pictureBox_HIDE_Click));
            chkey.HotKeyMap.Add(Keys.Escape, new EventHandler(this.pictureBox_EXIT_Click));
        }

        /// <summary>
        /// InitForm must run first because it loads m_ConnectionName, which NetDial uses when the
        /// dial thread runs.
        /// </summary>
        private void FrmGPRSSet_Load(object sender, EventArgs e)
        {
            this.InitForm();
            // Dials only when RasManager reports no network; otherwise it marks the modem as
            // opened and passes a string that UpdateUIProOK routes to its final branch.
            if (!b_IsWifi && !RasManager.Instance.CheckNetStatus())//如果没有连接则进行拨号连接
            {
                m_StartInitThread = new Thread(new ThreadStart(InitConnectGPRS));
                m_StartInitThread.Start();
            }
            else
            {
                this.UpdateUIOpenGprs(Resources.GPRS_PROCESS_OPENGPRS);
                this.UpdateUIProOK(Resources.GPRS_PROCESS_OPENGPRS_OK);
            }
        }
        /// <summary>
        /// 初始化窗体
        /// </summary>
        private void InitForm()
        {
            #region 初始化显示

            // The form always opens on the status panel; button_Set_Click switches to the settings
            // panel.
            this.panel_SetForm.Hide(); //设置界面隐藏，显示状态界面
            this.panel_StateForm.Show();

            // Builds the hardware number from the device number by dropping its first character
            // and adding "10" in front, e.g. "X12345" becomes "1012345"; SendHiQTools sends it as
            // an Int32.
            this.m_ENumber = this.m_Qqr.GetDeviceNumber();
            this.m_ENumber = this.m_ENumber.Remove(0, 1);
            this.m_ENumber = "10" + this.m_ENumber;

            // These handlers are removed again in pictureBox_EXIT_Click; repeated loads without
            // exiting would stack them.
            CEventFm.sendEvent += new CEventFm.SendMessage(this.EventFm_sendEvent); //订阅定位信息
            CEventFm.upGisData += new CEventFm.UpGISData(this.CEventFm_upGisData); //上报GIS数据
            // The program's folder (CodeBase, a plain path on the Compact Framework, is a file: URI on the desktop, and the assembly may run from a shadow copy).
            string prjPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
            // The same path is written by SaveSetFile, so settings always live next to the
            // program.
            m_Path = prjPath + "\\DiffSet.xml";

            // With no file, the field defaults stay in memory and the controls keep their designer
            // values until the user opens the settings panel.
            if (File.Exists(m_Path))
            {
                // ReadSetFile reads fields by position, so a file written with a different element
                // order fills the wrong fields.
                this.ReadSetFile();
                this.cboIP.Text = m_IP;
                this.cboPort.Text = m_Port;
                this.cboNet.Text = m_NetModel;
                this.cboUser.Text = m_UserGroup;
                this.cboWork.Text = m_WorkGroup;
                this.cboDGPSMode.Text = m_strMode;
                this.cbo_DWFormat.Text = m_strDWFormat;
                this.txtUser.Text = m_UserName;
                this.txtPassWord.Text = this.m_PassWord;
                this.cmbConnectionName.Text = this.m_ConnectionName;
                // cboNode keeps its designer item at index 0; the saved station is appended after
                // it, because cboNode_SelectedIndexChanged treats index 0 as the refresh entry.
                if (m_NodeName != "")
                {
                    this.cboNode.Items.Add(m_NodeName);
                    this.cboNode.Text = this.m_NodeName;
                }
                this.textBox_AENumber.Text = m_UserName;
                // Modes are identified by comparing text with cboNet's three designer items: index
                // 0 and 2 use TCP, index 1 uses UDP. Setting SelectedIndex also fires
                // cboNet_SelectedIndexChanged, which switches the panels.
                if (this.cboNet.Text == this.cboNet.Items[0].ToString())//Trimble兼容RTCM格式
                {
                  
                    m_TcpUDP = true;
                    this.cboNet.SelectedIndex = 0;
                }
                else if (this.cboNet.Text == this.cboNet.Items[1].ToString())//兼容连接z-max双基准站
                {
                    m_TcpUDP = false;
                    this.cboNet.SelectedIndex = 1;
                }
                else if (this.cboNet.Text == this.cboNet.Items[2].ToString())//网络RTK（Trimble兼容RTCM格式）
                {
                    m_TcpUDP = true;
                    this.cboNet.SelectedIndex = 2;
                }
            }
            // Without a saved name the hardware number serves as the user name.
            if (this.m_UserName == "")
            {
                this.m_UserName = this.m_ENumber;
            }
            #endregion
            // SBAS is switched off before the correction port is opened, so the receiver starts
            // from network corrections.
            GpsOperate.Instance.DisableSbas();
            OpenDiffPort();
        }

        /// <summary>
        /// Opens the static GPS port only once; later calls leave an open port alone.
        /// </summary>
        private void OpenDiffPort()
        {
            if (!GpsStaticOperate.Instance.IsOpen)
            {
             
                // Initializes for the configured model before Open, because the model decides how
                // the port is set up.
                GpsStaticOperate.Instance.InitGps(CGbParas.m_QType);
                GpsStaticOperate.Instance.Open();
            }
        }
        /// <summary>
        /// 二种方式开启GPRS电源 1.InitGD32RegServices 2.InitGPRSPower
        /// 命令模式下需要先CloseGprs再OpenGprs，关闭和打开之间需要有延时
        /// </summary>
        /// <returns></returns>
        private bool OpenGprsPower()
        {
            // Power-cycles the modem: close, wait 1 s, then try to open. Trace: attempt 1 and
            // attempt 2 are each followed by a power-state check; after the third QOpenGprs the
            // loop sees i >= 2 and leaves without checking. So there are at most three power-on
            // calls, about 10 s in all, and false after the third.
            this.QCloseGprs();
            Thread.Sleep(1000);
            int i = 0;
            bool bIsOpenOk = false;
            while (true)
            {
                this.QOpenGprs();
                Thread.Sleep(3000);
                if (i >= 2)
                {
                    break;
                }

                // Only the native state reading decides success; the return value of QOpenGprs is
                // not examined.
                if (GetGPRSPowerState())
                {
                    bIsOpenOk = true;
                    break;
                }
                i++;
            }
            return bIsOpenOk;
        }
        /// <summary>
        /// 初始化连接GPRS
        /// </summary>
        private void InitConnectGPRS()
        {
            // Runs on m_StartInitThread. The first handler is UpdateUIOpenGprs, so a power failure
            // is posted to it and reaches its failure branch.
            this.UpdataUI = new UpdataUIControl(UpdateUIOpenGprs);
            if (this.OpenGprsPower())
            {
                this.BeginInvoke(this.UpdataUI, new object[] { Resources.GPRS_PROCESS_OPENGPRS });
                // After the power-on message every following step goes to UpdateUIPro, which
                // advances the progress bar by 20 each time.
                this.UpdataUI = new UpdataUIControl(UpdateUIPro);
                // These models get about 16 s of extra wait, with progress ticks, before the SIM
                // check. Each comparison uses non-short-circuit |, so all of them are evaluated.
                if (CGbParas.m_QType == QType.Q200BII |
                    CGbParas.m_QType == QType.Q200BII2 |
                    CGbParas.m_QType == QType.Q200BII3 |
                    CGbParas.m_QType == QType.Q200BII4 |
                    CGbParas.m_QType == QType.Hiper_Plus |
                    CGbParas.m_QType == QType.Hiper_Plus_Old |
                    CGbParas.m_QType == QType.Q200_m |
                    CGbParas.m_QType == QType.ZMax2 |
                    CGbParas.m_QType == QType.REFGNSS |
                    CGbParas.m_QType == QType.ZTGPS |
                    CGbParas.m_QType == QType.Hiper_lite |
                    CGbParas.m_QType == QType.UnicoreZhongHai
                    )
                {
                    Thread.Sleep(4000);
                    this.BeginInvoke(this.UpdataUI, new object[] { Resources.GPRS_PROCESS_INITMD });

                    Thread.Sleep(4000);
                    this.BeginInvoke(this.UpdataUI, new object[] { Resources.GPRS_PROCESS_INITMDOK });
                    Thread.Sleep(4000);
                    this.BeginInvoke(this.UpdataUI, new object[] { Resources.GPRS_PROCESS_INITMDOK });
                    Thread.Sleep(4000);
                }

                this.BeginInvoke(this.UpdataUI, new object[] { Resources.GPRS_PROCESS_FINDSIM });
                // CheckSIMCard returns false only after repeated explicit no-SIM replies; a silent
                // or unopenable port still leads to dialing.
                if (this.CheckSIMCard())
                {
                    this.NetDial();
                }
                else
                {

                    // Switching to UpdateUIProOK makes the no-dial message land in its middle
                    // branch.
                    this.UpdataUI = new UpdataUIControl(UpdateUIProOK);
                    this.BeginInvoke(this.UpdataUI, new object[] { Resources.GPRS_PROCESS_NODIAL });
                }
            }
            else
            {

                this.BeginInvoke(this.UpdataUI, new object[] { Resources.GPRS_PROCESS_OPENGPRS_FAIL });
            }
        }
        /// <summary>
        /// 拨号
        /// </summary>
        private void NetDial()
        {
            // Dials the saved RAS entry with empty user and password. A result of 2 is reported as
            // a timeout; every other value counts as success and is followed by four timed
            // progress steps.
            try
            {
                byte bytResult = RasManager.Instance.DialUp(this.m_ConnectionName, string.Empty, string.Empty);
                if (bytResult == 2)
                {
                    this.UpdataUI = new UpdataUIControl(UpdateUIProOK);
                    this.BeginInvoke(this.UpdataUI, new object[] { Resources.GPRS_PROCESS_SIM_OUTTIME });
                }
                else
                {
                    this.BeginInvoke(this.UpdataUI, new object[] { Resources.GPRS_PROCESS_FINDSIM_OK });

                    Thread.Sleep(3000);
                    this.BeginInvoke(this.UpdataUI, new object[] { Resources.GPRS_PROCESS_OPENDIAL });

                    Thread.Sleep(3000);
                    this.BeginInvoke(this.UpdataUI, new object[] { Resources.GPRS_PROCESS_OPENDIAL_OK });

                    Thread.Sleep(3000);
                    this.BeginInvoke(this.UpdataUI, new object[] { Resources.GPRS_PROCESS_OPENDIAL_OK });

                    Thread.Sleep(3000);
                    // The last step goes to UpdateUIProOK with the dial-OK string, which enables
                    // the connect button, sets m_isDialUp so GprsDispose hangs up later, and ends
                    // the init thread.
                    this.UpdataUI = new UpdataUIControl(UpdateUIProOK);
                    this.BeginInvoke(this.UpdataUI, new object[] { Resources.GPRS_PROCESS_OPENDIAL_OK });
                }
            }
            catch
            {
                // Any exception during dialing is reported to the user as a missing SIM.
                this.UpdataUI = new UpdataUIControl(UpdateUIProOK);
                this.BeginInvoke(this.UpdataUI, new object[] { Resources.GPRS_PROCESS_NOSIM });
            }

        }
        #endregion 初始化信息
        #region XML文件读写包括生成
        /// <summary>
        /// 保存设置信息文件
        /// 如果存在就修改，如果不存在就创建
        /// </summary>
        private void SaveSetFile()
        {
            // Rewrites the whole file in UTF-16. The order of the elements below must match
            // ReadSetFile's indices 0 to 11 exactly.
            string path = this.m_Path;
            XmlTextWriter xmlWriter = null;
            xmlWriter = new XmlTextWriter(path, Encoding.Unicode);
            xmlWriter.Formatting = System.Xml.Formatting.Indented;
            xmlWriter.WriteStartDocument();
            // The comment is written before the root element, so it is not among SETTING's child
            // nodes and does not shift ReadSetFile's indices.
            xmlWriter.WriteComment("SRTK GPRS Set information");
            xmlWriter.WriteStartElement("SETTING");
            xmlWriter.WriteElementString("IP_ADRESS", this.m_IP);
            xmlWriter.WriteElementString("PORT", this.m_Port);
            xmlWriter.WriteElementString("NET_MODEL", this.m_NetModel);
            xmlWriter.WriteElementString("USER_GROUP", this.m_UserGroup);
            xmlWriter.WriteElementString("WORK_GROUP", this.m_WorkGroup);
            xmlWriter.WriteElementString("USER_NAME", this.m_UserName);
            // Stored exactly as typed.
            xmlWriter.WriteElementString("USER_PASSWORD", this.m_PassWord);
            xmlWriter.WriteElementString("NODE_NAME", this.m_NodeName);
            xmlWriter.WriteElementString("DIFFTRANSFER_MODE", this.m_strMode);
            xmlWriter.WriteElementString("CONNECT_NAME", this.m_ConnectionName);
            xmlWriter.WriteElementString("DEGREES_FORMAT", this.m_strDWFormat);
            xmlWriter.WriteElementString("INITGGA_DATA", this.m_InitGGA);
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndDocument();
            xmlWriter.Flush();
            xmlWriter.Close();
        }
        /// <summary>
        /// 读取配置信息
        /// </summary>
        private void ReadSetFile()
        {
            string path = this.m_Path;
            XmlDocument xmldoc = new XmlDocument();
            // Fields are read by position, not by element name; a file with fewer than twelve
            // children under SETTING, or with no SETTING node, throws here, and InitForm does not
            // catch it.
            xmldoc.Load(path);
            XmlNode xmlnode;
            xmlnode = xmldoc.SelectSingleNode("SETTING");
            this.m_IP = xmlnode.ChildNodes[0].InnerText;
            this.m_Port = xmlnode.ChildNodes[1].InnerText;
            this.m_NetModel = xmlnode.ChildNodes[2].InnerText;
            this.m_UserGroup = xmlnode.ChildNodes[3].InnerText;
            this.m_WorkGroup = xmlnode.ChildNodes[4].InnerText;
            this.m_UserName = xmlnode.ChildNodes[5].InnerText;
            this.m_PassWord = xmlnode.ChildNodes[6].InnerText;
            this.m_NodeName = xmlnode.ChildNodes[7].InnerText;
            this.m_strMode = xmlnode.ChildNodes[8].InnerText;
            this.m_ConnectionName = xmlnode.ChildNodes[9].InnerText;
            this.m_strDWFormat = xmlnode.ChildNodes[10].InnerText;
            this.m_InitGGA = xmlnode.ChildNodes[11].InnerText;
        }
        #endregion XML文件读写包括生成
        #region 判断数据格式
        /// <summary>
        /// 判断输入的IP地址格式是否正确
        /// </summary>
        /// <returns></returns>
        private bool IPAddressCheck(string addressString)
        {
            try
            {
                Regex regex = new Regex(@"^(\d{1,3})(\.(\d{1,3})){3}$");
                string destString;
                destString = addressString;
                destString = destString.Trim();

                Match match = regex.Match(destString);
                if (match.Success)
                {//如果匹配正则表达式
                    char[] separator = new char[] { '.' };//作分割符号
                    int count = 0;
                    foreach (string s in destString.Split(separator))
                    {
                        if (int.Parse(s) > 255)//IP地址中的每一部分都应小于255.
                        {
                            break;
                        }
                        else
                        {
                            count++;
                        }
                    }
                    if (count == 4)//最终结果
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                // Rethrows unchanged, so a parsing exception reaches the caller.
                throw;
            }
        }
        /// <summary>
        /// 判断输入的字符串是否为带小数的数字
        /// </summary>
        /// <param name="strNumber"></param>
        /// <returns></returns>
        private bool IsNumber(string strNumber)
        {
            Regex regex1 = new Regex(@"^[0-9]*[1-9][0-9]*$");//正整数
            Regex regex2 = new Regex(@"^((-\d+)|(0+))$");//非正整数　
            Regex regex3 = new Regex(@"^\d+$");//非负浮点数
            const string REG_DECIMAL = @"\.\d+";
            const string REG_INTEGER = @"(-)?\d+";            
            const string REG_FLOAT = REG_INTEGER + @"(" + REG_DECIMAL + @")?";
            Regex regex4 = new Regex(@"^(-)?(" + REG_DECIMAL + @"|" + REG_FLOAT + @")$");//正点浮点数
 
            return !regex1.IsMatch(strNumber) && !regex2.IsMatch(strNumber) && !regex3.IsMatch(strNumber) && regex4.IsMatch(strNumber);
        }


        /// <summary>
        /// Every part of the pattern is optional, so "", "+" and "." also match.
        /// </summary>
        private static bool IsNumeric(string value)
        {
            return Regex.IsMatch(value, @"^[+-]?\d*[.]?\d*$");
        }


        /// <summary>
        /// Accepts an optional sign with any digits, including an empty string or a lone sign.
        /// </summary>
        private static bool IsInt(string value)
        {
            return Regex.IsMatch(value, @"^[+-]?\d*$");
        }


        /// <summary>
        /// Unsigned decimal form; also matches "" and ".".
        /// </summary>
        private static bool IsUnsign(string value)
        {
            return Regex.IsMatch(value, @"^\d*[.]?\d*$");
        }
        /// <summary>
        /// 是否正整数字符串
        /// </summary>
        /// <param name="value">输入字符串</param>
        /// <returns></returns>
        private static bool IsPositiveInt(string value)
        {
            return Regex.IsMatch(value, @"^[0-9]*[1-9][0-9]*$");
        }
        #endregion 判断数据格式
        #region 输入法显示

        //网络RTK选择模式
        private void comboBox_CommandItems_GotFocus(object sender, EventArgs e)
        {
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(true);
        }

        private void comboBox_CommandItems_LostFocus(object sender, EventArgs e)
        {
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(false);
        }

        //IP地址输入
        private void cboIP_GotFocus(object sender, EventArgs e)
        {
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(true);
        }

        private void cboIP_LostFocus(object sender, EventArgs e)
        {
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(false);
        }

        //端口输入
        private void cboPort_GotFocus(object sender, EventArgs e)
        {
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(true);
        }

        private void cboPort_LostFocus(object sender, EventArgs e)
        {
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(false);
        }

        //ID输入
        private void txtUser_GotFocus(object sender, EventArgs e)
        {
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(true);
        }

        private void txtUser_LostFocus(object sender, EventArgs e)
        {
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(false);
        }

        //密码输入
        private void txtPassWord_GotFocus(object sender, EventArgs e)
        {
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(true);
        }

        private void txtPassWord_LostFocus(object sender, EventArgs e)
        {
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(false);
        }

        //网络RTK
        private void textNET_GotFocus(object sender, EventArgs e)
        {
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(true);
        }

        private void textNET_LostFocus(object sender, EventArgs e)
        {
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(false);
        }

        //基准站ID
        private void cboNode_GotFocus(object sender, EventArgs e)
        {
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(true);
        }

        private void cboNode_LostFocus(object sender, EventArgs e)
        {
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(false);
        }

        //用户ID
        private void cboUser_GotFocus(object sender, EventArgs e)
        {
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(true);
        }

        private void cboUser_LostFocus(object sender, EventArgs e)
        {
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(false);
        }

        //工作组ID
        private void cboWork_GotFocus(object sender, EventArgs e)
        {
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(true);
        }

        private void cboWork_LostFocus(object sender, EventArgs e)
        {
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(false);
        }

        //网络RTK
        private void textBox_AENumber_GotFocus(object sender, EventArgs e)
        {
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(true);
        }

        private void textBox_AENumber_LostFocus(object sender, EventArgs e)
        {
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(false);
        }
        #endregion 输入法显示
        #region 设置界面信息

        #region 拨号界面信息
        /// <summary>
        /// 更新进度条
        /// </summary>
        /// <param name="str"></param>
        private void UpdateUIPro(string str)
        {

            try
            {
                progressBar1.Value += 20;
                if (progressBar1.Value >= 100)
                {
                    progressBar1.Value = 0;
                }
            }
            catch
            {
                progressBar1.Value = 0;
            }
        }
        /// <summary>
        /// 添加基准站
        /// </summary>
        /// <param name="str"></param>
        private void UpdateUIGetNode(string str)
        {
            this.cboNode.Items.Add(str);
        }
        /// <summary>
        /// 更新进度条
        /// </summary>
        /// <param name="str"></param>
        private void UpdateUIConnect(string str)
        {
            try
            {
                if (progressBar1.Value < 100)
                {
                    progressBar1.Value += 20;
                }
                else
                {
                    progressBar1.Value = 0;
                }
             
              
            }
            catch
            {
                progressBar1.Value = 0;
            }
        }
        /// <summary>
        /// 连接超时
        /// </summary>
        /// <param name="str"></param>
        private void UpdateUIConnectFail(string str)
        {
            try
            {
                m_ConnectThread.Abort();
                m_ConnectThread.Join();
            }
            catch
            {
                m_ConnectThread = null;

            }
            try
            {
                m_ReConnectThread.Abort();
                m_ReConnectThread.Join();
            }
            catch
            {
                m_ReConnectThread = null;
            }

            if (this.cboNet.Text == this.cboNet.Items[2].ToString())
            {
                this.m_ReConnectThread = new Thread(new ThreadStart(ReConnect));
                this.m_ReConnectThread.Start();
            }
            else
            {
                this.m_ReConnectThread = new Thread(new ThreadStart(CorsReConnect));
                this.m_ReConnectThread.Start();
            }
        }
        /// <summary>
        /// CORS接收机重新连接数据成功
        /// </summary>
        /// <param name="str"></param>
        private void UpdateUICorsReconnect(string str)
        {
            if (str == Resources.GPRS_CONNECT_OFFLINE)
            {
                return;
            }
            this.picConnectServer.Image = this.imgState.Images[0];
            this.lblConnectServer.Text = Resources.GPRS_ButtonConnect;
            this.picUserPassword.Image = this.imgState.Images[2];
            this.lblUserPassword.Text = Resources.GPRS_OffLine;
            this.label_State.Text = Resources.GPRS_OffLine;
            this.button_ConnectServe.Text = Resources.GPRS_ButtonConnect;
            this.button_ConnectServe.Enabled = true;
            this.cboNode.Enabled = true;
        }
        /// <summary>
        /// 服务器主动关停
        /// </summary>
        /// <param name="str"></param>
        private void UpdateUIServerOff(string str)
        {
            try
            {
                m_ConnectThread.Abort();
                m_ConnectThread.Join();
            }
            catch
            {
            }
            try
            {
                m_ReConnectThread.Abort();
                m_ReConnectThread.Join();
            }
            catch
            {
            }

            CGbParas.m_isReconecting = false;
            CGbParas.m_IsOffLine = true;
            CGbParas.m_IsConnectServer = false;
            this.picConnectServer.Image = this.imgState.Images[0];
            this.lblConnectServer.Text = Resources.GPRS_ButtonConnect;
            this.button_ConnectServe.Text = Resources.GPRS_ButtonConnect;
            this.picUserPassword.Image = this.imgState.Images[2];
            this.lblUserPassword.Text = Resources.GPRSSet_UserGroup_Full;
            this.label_State.Text = Resources.GPRSSet_Server_Check;
            this.button_ConnectServe.Enabled = true;
            this.cboNode.Enabled = true;

            CutConnect();
        }
        /// <summary>
        /// 重新连接不成功
        /// </summary>
        /// <param name="str"></param>
        private void UpdateUIReConnectFail(string str)
        {
            this.picConnectServer.Image = this.imgState.Images[0];
            this.lblConnectServer.Text = Resources.GPRS_ButtonConnect;
            this.picUserPassword.Image = this.imgState.Images[2];
            this.lblUserPassword.Text = Resources.GPRS_OffLine;
            this.label_State.Text = Resources.GPRSSet_Restart_NetSet;
            this.button_ConnectServe.Text = Resources.GPRS_ButtonConnect;
            this.button_ConnectServe.Enabled = false;
            this.cboNode.Enabled = true;
            CutConnect();
            CEventFm.NetOffStatus(0);
        }
        /// <summary>
        /// 拨号成功
        /// </summary>
        /// <param name="str"></param>
        private void UpdateUIProOK(string str)
        {
            if (str == Resources.GPRS_PROCESS_OPENDIAL_OK)
            {
                this.button_ConnectServe.Enabled = true;
                this.cboNode.Enabled = true;
                this.progressBar1.Value = 100;
                this.picSetGprs.Image = this.imgState.Images[1];
                this.lblSetGprs.Text = Resources.GPRS_lblSetGprs_Intial;
                this.label_State.Text = Resources.GPRS_lblSetGprs_Intial;
                m_isDialUp = true;
                try
                {
                    m_StartInitThread.Abort();
                    m_StartInitThread.Join();
                }
                catch
                {

                }
            }
            else if (str == Resources.GPRS_PROCESS_NODIAL) 
            {
                this.label_State.Text = Resources.GPRSSet_NoDail;
            }
            else
            {
                this.label_State.Text = Resources.GPRS_label_NoCard;
            }
        }
        /// <summary>
        /// 打开GPRS电源
        /// </summary>
        /// <param name="str"></param>
        private void UpdateUIOpenGprs(string str)
        {
            if (str == Resources.GPRS_PROCESS_OPENGPRS)
            {
                this.progressBar1.Value = 20;
                this.picOpen.Image = this.imgState.Images[1];
                this.lblOpen.Text = Resources.GPRS_lblOpen_Open;
            }
            else
            {
                this.label_State.Text = Resources.GPRSSet_OpenGprs_Fail;
            }
        }
        #endregion 拨号界面信息

        #region 与服务器连接方式
        /// <summary>
        /// 连接服务器，当用户正确登陆时就不断得更新无线电数据。
        /// </summary>
        private void HadConnectServe()
        {
            try
            {
                int iData = Environment.TickCount;
                int iOfflineTicket = Environment.TickCount;
                int iIntervalTicket = CGbParas.sdata.m_iTrackInterval * 1000;
                bool bisSendGGAOnce = true;//首次进入时先发送一次GGA
                int iReceBytsLen;
                byte[] bytRevData = null;
                UpdataUIControl UpdateUIConnect = new UpdataUIControl(this.UpdateUIConnect);
                while (true)
                {
                    Thread.Sleep(300);
                    if ((Environment.TickCount - iOfflineTicket) > 90000)
                    {
                        m_bIsCommandMode = false;//进入无命令模式，进行网管信息传输
                        UpdataUIControl UpdateUIControl = new UpdataUIControl(this.UpdateUIConnectFail);
                        this.BeginInvoke(UpdateUIControl, new object[] { Resources.Gprs_FailConn9 });
                        break;
                    }
                    // Available is read without blocking, so an empty poll just falls through to
                    // the send step.
                    iReceBytsLen = socket.Available;
                    
                    if (iReceBytsLen > 0)
                    {
                        bytRevData = new byte[iReceBytsLen];
                        // A receive error ends the thread with no UI update.
                        if (!this.ReceiveGprsData(ref bytRevData))
                        {
                            return;
                        }
                        this.BeginInvoke(UpdateUIConnect, new object[] { "0" });

                        #region 上报GIS坐标数据到服务器
                        if (CGbParas.m_IsUpGISData)//可上报GIS数据
                        {
                           
                            // In GIS mode the raw bytes go to the analyzer instead of the
                            // receiver; a failed analysis switches to command mode and starts the
                            // reconnect path.
                            analyData.list_bytRawData.AddRange(bytRevData);
                            
                            bool bisSucce = analyData.AnalyzeData();
                            if (!bisSucce)
                            {
                                m_bIsCommandMode = true;
                                UpdataUIControl UpdateUIControl = new UpdataUIControl(this.UpdateUIConnectFail);
                                this.BeginInvoke(UpdateUIControl, new object[] { Resources.Gprs_FailConn10 });
                                break;
                            }
                        }
                        #endregion
                        else//只下载差分数据
                        {
                            ///连接服务器，向服务器要数据，不断地发送无线电数据给接收机，上次接收机初始化的GGA数据
                            try
                            {
                                // The UDP server wraps data in frames, so they are buffered and
                                // unwrapped first; TCP bytes are written to the receiver
                                // unchanged.
                                if (!m_TcpUDP)
                                {
                                    _receiveNetData.AddRange(bytRevData);
                                    List<byte[]> allDiffData = new List<byte[]>();
                                    if (FindFullDiffData(ref allDiffData))
                                    {
                                        // These models take corrections through the static GPS
                                        // port; all others through the GpsOperate serial port.
                                        if (CGbParas.m_QType == QType.Hiper_Plus |
                                            CGbParas.m_QType == QType.UnicoreZhongHai |
                                            CGbParas.m_QType == QType.Hiper_Plus_Old |
                                            CGbParas.m_QType == QType.Q200_m |
                                            CGbParas.m_QType == QType.ZMax2 |
                                            CGbParas.m_QType == QType.REFGNSS |
                                            CGbParas.m_QType == QType.ZTGPS |
                                            CGbParas.m_QType == QType.Hiper_lite)
                                        {
                                            foreach (byte[] revData in allDiffData)
                                                GpsStaticOperate.Instance.Write(revData);
                                        }
                                        else
                                        {
                                            foreach (byte[] revData in allDiffData)
                                                GpsOperate.Instance.Gps.Comm.Write(revData, 0, revData.Length);
                                        }
                                    }
                                    else {

                                        // When no complete frame is found, the chunk just received
                                        // is written as-is, headers included.
                                        if (CGbParas.m_QType == QType.Hiper_Plus |
                                            CGbParas.m_QType == QType.UnicoreZhongHai |
                                            CGbParas.m_QType == QType.Hiper_Plus_Old |
                                            CGbParas.m_QType == QType.Q200_m |
                                            CGbParas.m_QType == QType.ZMax2 |
                                            CGbParas.m_QType == QType.REFGNSS |
                                            CGbParas.m_QType == QType.ZTGPS |
                                            CGbParas.m_QType == QType.Hiper_lite)
                                            GpsStaticOperate.Instance.Write(bytRevData);
                                        else
                                            GpsOperate.Instance.Gps.Comm.Write(bytRevData, 0, iReceBytsLen);
 
                                    }
                                    // Caps the buffer: above 1000 bytes only the newest 500 are
                                    // kept, e.g. 1200 bytes lose the first 700.
                                    if (_receiveNetData.Count > 1000) {
                                        _receiveNetData.RemoveRange(0, _receiveNetData.Count - 500);
                                    }
                                }
                                else
                                {
                                    if (CGbParas.m_QType == QType.Hiper_Plus |
                                            CGbParas.m_QType == QType.UnicoreZhongHai |
                                            CGbParas.m_QType == QType.Hiper_Plus_Old |
                                            CGbParas.m_QType == QType.Q200_m |
                                            CGbParas.m_QType == QType.ZMax2 |
                                            CGbParas.m_QType == QType.REFGNSS |
                                          CGbParas.m_QType == QType.ZTGPS |
                                            CGbParas.m_QType == QType.Hiper_lite)
                                        GpsStaticOperate.Instance.Write(bytRevData);
                                    else
                                        GpsOperate.Instance.Gps.Comm.Write(bytRevData, 0, iReceBytsLen);
                                }
                            }
                            catch { }
                        }
                        // The silence timer restarts only when bytes actually arrived.
                        iOfflineTicket = Environment.TickCount;
                    }

                    // The GGA sentence is sent once on entry and then at every interval while GIS
                    // upload is off; TCP sends raw ASCII, UDP wraps it in a GM frame.
                    if (bisSendGGAOnce || (CGbParas.m_IsUpGISData == false && (Environment.TickCount - iData) > iIntervalTicket))
                    {
                        if (m_TcpUDP)
                        {
                            SendGprsData(System.Text.Encoding.ASCII.GetBytes(m_InitGGA + "\r\n"));
                        }
                        else
                        {
                            this.SendGM(m_InitGGA + "\r\n");
                        }
                        iData = Environment.TickCount;
                        bisSendGGAOnce = false;
                    }
                    else if (CGbParas.m_IsUpGISData == true)//定位后上报坐标数据
                    {
                        if (Environment.TickCount - iData > iIntervalTicket)
                        {
                            this.SendGpsPointInfo();
                            iData = Environment.TickCount;
                        }
                    }
                }
            }
            catch
            {

            }
        }
        //找到全的RTCM信息格式
        private bool FindFullDiffData(ref List<byte[]> allDiffData)
        {
            try
            {
                bool bIsFind = false;

                int[] indexArray = GetIndexOf(this._receiveNetData.ToArray(), System.Text.Encoding.ASCII.GetBytes("RG"));
                for (int i = 0; i < indexArray.Length; i++)
                {
                    // Markers whose length byte has not arrived yet are skipped and retried after
                    // the next receive.
                    if (this._receiveNetData.Count > indexArray[i] + 11)
                    {
                        int nLength = this._receiveNetData[indexArray[i] + 11];
                        // n below 2 would give an empty or negative payload length, so such
                        // markers are ignored.
                        if (nLength < 2)
                        {
                            continue;
                        }
                        if (i < indexArray.Length - 1)
                        {
                            if (indexArray[i + 1] - indexArray[i] >= nLength + 14)
                            {
                                byte[] newDiffData = GetPartOfBytes(this._receiveNetData.ToArray(), indexArray[i] + 16, nLength - 2);
                                allDiffData.Add(newDiffData);
                                bIsFind = true;
                            }
                        }
                        else
                        {
                            //去掉连续两个@@之间的脏数据
                            if (this._receiveNetData.Count >= indexArray[i] + nLength + 14)
                            {
                                byte[] newDiffData = GetPartOfBytes(this._receiveNetData.ToArray(), indexArray[i] + 16, nLength - 2);
                                allDiffData.Add(newDiffData);
                                this._receiveNetData.RemoveRange(0, indexArray[i] + nLength + 14);
                                bIsFind = true;
                            }
                            else
                            {
                                this._receiveNetData.RemoveRange(0, indexArray[i]);
                            }
                            this._receiveNetData.TrimExcess();
                        }

                    }
                }

                return bIsFind;
            }
            catch (Exception ex)
            {
                // Returns false after showing the message, so the caller writes the raw chunk
                // instead.
                MessageBox.Show(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Naive search that returns every start index in ascending order, overlaps included; e.g.
        /// "xRGRG" with "RG" gives [1, 3], and a pattern longer than the data gives an empty array.
        /// </summary>
        private int[] GetIndexOf(byte[] s, byte[] pattern)
        {
            List<int> lstIndex = new List<int>();
            int sLen = s.Length;
            for (int iSrc = pattern.Length, j = 0; j <= sLen - iSrc; j++)
            {
                bool bIsMatch = true;
                for (int i = 0; i < iSrc; i++)
                {
                    if (s[j + i] != pattern[i])
                    {
                        bIsMatch = false;
                        break;
                    }
                }
                if (bIsMatch)
                {
                    lstIndex.Add(j);
                }
            }
            return lstIndex.ToArray();
        }
        /// <summary>
        /// Copies iLength bytes from iStart; FindFullDiffData's length checks keep the range inside
        /// the buffer.
        /// </summary>
        private byte[] GetPartOfBytes(byte[] bytData, int iStart, int iLength)
        {
            byte[] newData = new byte[iLength];
            for (int i = 0; i < iLength; i++)
            {
                newData[i] = bytData[iStart + i];
            }
            return newData;
        }

        /// <summary>
        /// 连接服务器
        /// </summary>
        private void button_ConnectServe_Click(object sender, EventArgs e)
        {
            try
            {
                m_GetNodeThread.Abort();
                m_GetNodeThread.Join();
            }
            catch { 
            }
            #region 根据不同的连接方式进行连接

            this.button_ConnectServe.Enabled = false;
            this.cboNode.Enabled = false;
            if (this.button_ConnectServe.Text == Resources.GPRS_ButtonConnect)//用户点击连接服务器
            {
                this.picConnectServer.Image = this.imgState.Images[0];
                this.lblConnectServer.Text = Resources.GPRS_ButtonConnect;
                this.picUserPassword.Image = this.imgState.Images[0];
                this.lblUserPassword.Text = Resources.GPRS_lblUserPassword_Normal;
                this.label_State.Text = Resources.GPRS_ButtonConnect;

                // ConnectServer creates a new socket on every click; in UDP mode it always
                // succeeds without network traffic.
                m_bIsConnect = ConnectServer();
                if (m_bIsConnect)
                {
                    if (m_TcpUDP)//Tcp模式
                    {
                        //根据AE号判断是否为AE自动登陆
                        if (this.m_NodeName == "AE")
                        {
                            this.picConnectServer.Image = this.imgState.Images[1];
                            this.lblConnectServer.Text = Resources.GPRS_label_SuccesConnect;
                            this.picUserPassword.Image = this.imgState.Images[1];
                            this.label_State.Text = Resources.GPRS_label_GetData;
                            this.button_ConnectServe.Text = Resources.GPRS_ButtonClose;
                            this.button_ConnectServe.Enabled = true;
                            CGbParas.m_IsConnectServer = true;
                            this.m_ConnectThread = new Thread(new ThreadStart(HadConnectServe));
                            this.m_ConnectThread.Start();
                            return;
                        }
                        else
                        {
                            bool isConnected = false;
                            //发送名字密码验证常规模式下发送
                            byte bytResTemp = 1;
                            // Modes 0 and 1 use the NTRIP-style login; mode 2 sends the binary
                            // hardware-ID login with type 0, the first-connect form.
                            if (this.cboNet.Text != this.cboNet.Items[2].ToString())
                            {
                                isConnected = this.SendVRSNamePassword(out bytResTemp);
                            }
                            else //网络RTK(Trimble兼容RTCM格式)，发送设备序列号验证
                            {
                                isConnected = this.SendHiQTools((byte)0, out bytResTemp);
                            }
                            //发送给服务器设备号和用户名信息
                            if (isConnected)
                            {
                                this.picConnectServer.Image = this.imgState.Images[1];
                                this.lblConnectServer.Text = Resources.GPRS_label_SuccesConnect;
                                this.picUserPassword.Image = this.imgState.Images[1];
                                this.lblUserPassword.Text = Resources.GPRS_lblUserPassword_OK;
                                this.label_State.Text = Resources.GPRS_label_GetData;
                                this.button_ConnectServe.Text = Resources.GPRS_ButtonClose;
                                this.button_ConnectServe.Enabled = true;
                                CGbParas.m_IsConnectServer = true;

                                this.m_ConnectThread = new Thread(new ThreadStart(HadConnectServe));
                                this.m_ConnectThread.Start();
                                //发送一条指令后才能继续使用自动方式
                                if (CGbParas.m_IsUpGISData)//可以上报坐标数据
                                {
                                    m_bIsReConnect = false;
                                    SendGPSCommand();
                                    CEventFm.ResetNetOk();//打开上报数据
                                }
                                return;
                            }
                            else
                            {
                                this.picConnectServer.Image = this.imgState.Images[0];
                                this.lblConnectServer.Text = Resources.GPRS_ButtonConnect;
                                this.picUserPassword.Image = this.imgState.Images[2];
                                // Codes come from the login helpers: 1 wrong password, 2 name in
                                // use, 3 no permission, 4 no response (the button stays disabled
                                // until the later reset), 5 group full.
                                if (bytResTemp == 1)
                                {
                                    this.lblUserPassword.Text = Resources.GPRS_lblUserPassword_Fail;
                                    this.label_State.Text = Resources.GPRSSet_ReEnter_UserName;
                                }
                                else if (bytResTemp == 2)
                                {
                                    this.lblUserPassword.Text = Resources.GPRSSet_UserName_Occupied;
                                    this.label_State.Text = Resources.GPRSSet_Use_AnotherUserName;
                                }
                                else if (bytResTemp == 3)
                                {
                                    this.lblUserPassword.Text = Resources.GPRSSet_UserName_Unauthorized;
                                    this.label_State.Text = Resources.GPRSSet_Check_Authorization;
                                }
                                else if (bytResTemp == 4) //服务器端无响应
                                {
                                    this.button_ConnectServe.Enabled = false; //按钮变灰
                                    this.lblUserPassword.Text = Resources.GPRSSet_NoResponse;
                                    this.label_State.Text = Resources.GPRSSet_Restart_NetSet;
                                }
                                else if (bytResTemp == 5)
                                {
                                    this.lblUserPassword.Text = Resources.GPRSSet_UserGroup_Full;
                                    this.label_State.Text = Resources.GPRSSet_Server_Check;
                                }
                                this.button_ConnectServe.Text = Resources.GPRS_ButtonConnect;
                                this.button_ConnectServe.Enabled = true;
                                this.cboNode.Enabled = true;
                                return;
                            }
                        }
                    }
                    else//UDP模式
                    {
                        bool bisOk = false;
                        // UDP needs three steps: ask the server for a data port over the first
                        // socket, close it, then open a new socket aimed at the returned port.
                        if (SendUDP())//获取UPD端口号
                        {
                            if (CutConnect())
                            {
                                if (UDPTwoConnectServer())
                                {
                                    bisOk = true;
                                    this.progressBar1.Value = 100;
                                    this.picConnectServer.Image = this.imgState.Images[1];
                                    this.picUserPassword.Image = this.imgState.Images[1];
                                    this.lblConnectServer.Text = Resources.GPRS_UDP_ConnectOK;
                                    this.lblUserPassword.Text = Resources.GPRS_UDP_ConnectOK;
                                    this.label_State.Text = Resources.GPRS_label_GetData;
                                    this.button_ConnectServe.Text = Resources.GPRS_ButtonClose;
                                    this.button_ConnectServe.Enabled = true;
                                    CGbParas.m_IsConnectServer = true;

                                    // Removing the handler before adding it keeps exactly one
                                    // subscription across repeated connects.
                                    GpsCommon.GpsOperate.Instance.RecevieOrginData -= Instance_RecevieOrginData;
                                    GpsCommon.GpsOperate.Instance.RecevieOrginData += Instance_RecevieOrginData;

                                    this.m_ConnectThread = new Thread(new ThreadStart(HadConnectServe));
                                    this.m_ConnectThread.Start();
                                }
                                else
                                {
                                    bisOk = false;
                                }
                            }
                            else
                            {
                                bisOk = false;
                            }
                        }
                        else
                        {
                            bisOk = false;
                        }
                        if (!bisOk)
                        {
                            this.progressBar1.Value = 100;
                            this.picConnectServer.Image = this.imgState.Images[2];
                            this.picUserPassword.Image = this.imgState.Images[2];
                            this.lblConnectServer.Text = Resources.GPRS_UDP_ConnectFail;
                            this.lblUserPassword.Text = Resources.GPRS_UDP_ConnectFail;
                            this.label_State.Text = Resources.GPRS_UDP_ConnectFail;
                            this.button_ConnectServe.Text = Resources.GPRS_ButtonConnect;
                            this.button_ConnectServe.Enabled = true;
                            this.cboNode.Enabled = true;
                            return;
                        }
                    }
                }
                else
                {
                    // In mode 2 a failed TCP connect also raises NetOffStatus(0) for the rest of
                    // the program.
                    if (m_TcpUDP)
                    {
                        this.progressBar1.Value = 100;
                        this.picConnectServer.Image = this.imgState.Images[2];
                        this.lblConnectServer.Text = Resources.GPRS_label_FailConnect;
                        this.picUserPassword.Image = this.imgState.Images[0];
                        this.lblUserPassword.Text = Resources.GPRS_lblUserPassword_Normal;
                        this.label_State.Text = Resources.GPRS_label_FailConnect;
                        this.button_ConnectServe.Text = Resources.GPRS_ButtonConnect;
                        this.button_ConnectServe.Enabled = true;
                        this.cboNode.Enabled = true;
                        if (this.cboNet.Text == this.cboNet.Items[2].ToString())
                        {
                            CEventFm.NetOffStatus(0);
                        }
                        return;
                    }
                    else
                    {
                        this.progressBar1.Value = 100;
                        this.picConnectServer.Image = this.imgState.Images[2];
                        this.picUserPassword.Image = this.imgState.Images[2];
                        this.lblConnectServer.Text = Resources.GPRS_UDP_ConnectFail;
                        this.lblUserPassword.Text = Resources.GPRS_UDP_ConnectFail;
                        this.label_State.Text = Resources.GPRS_UDP_ConnectFail;
                        this.button_ConnectServe.Text = Resources.GPRS_ButtonConnect;
                        this.button_ConnectServe.Enabled = true;
                        this.cboNode.Enabled = true;
                        return;
                    }
                }
            }
            else//关闭连接
            {
                #region 关闭连接前向服务器发送关闭命令
                // The server is told of the disconnect only while GIS upload is active, since only
                // the mode-2 login opens that session.
                if (CGbParas.m_IsUpGISData)//可以上报坐标数据
                {
                    SendCutConnectCommand();
                }
                #endregion

                CGbParas.m_IsConnectServer = false;
                this.label_State.Text = Resources.GPRS_label_State_Close;
                try
                {
                    // Worker threads are stopped before CutConnect so they stop reading the socket
                    // that is about to be closed.
                    m_ConnectThread.Abort();
                    m_ConnectThread.Join();
                    Thread.Sleep(200);
                }
                catch
                {
                }
                try
                {
                    m_ReConnectThread.Abort();
                    m_ReConnectThread.Join();
                }
                catch
                {
                }


                // On a clean close all online flags are cleared; a failed close asks the user to
                // restart but still stops the threads.
                if (CutConnect())
                {
                   
                    m_bIsConnect = false;
                    CGbParas.m_IsUpGISData = false;
                    CGbParas.m_isReconecting = false;
                    CGbParas.m_IsOffLine = false;
                    this.button_ConnectServe.Enabled = true;
                    this.cboNode.Enabled = true;
                    this.picConnectServer.Image = this.imgState.Images[0];
                    this.lblConnectServer.Text = Resources.GPRS_ButtonConnect;
                    this.picUserPassword.Image = this.imgState.Images[2];
                    this.lblUserPassword.Text = Resources.GPRS_CutServer;
                    this.label_State.Text = Resources.GPRS_CutServer;
                    this.button_ConnectServe.Text = Resources.GPRS_ButtonConnect;
                    try
                    {
                        m_ConnectThread.Abort();
                        m_ConnectThread.Join();
                    }
                    catch
                    {

                    }
                    try
                    {
                        m_ReConnectThread.Abort();
                        m_ReConnectThread.Join();
                    }
                    catch
                    {
                    }
                }
                else
                {
                    MessageBox.Show(Resources.Gprs_Restart);

                    try
                    {
                        m_ConnectThread.Abort();
                        m_ConnectThread.Join();
                    }
                    catch
                    {

                    }
                    try
                    {
                        m_ReConnectThread.Abort();
                        m_ReConnectThread.Join();
                    }
                    catch
                    {
                    }
                }
            }

            #endregion
        }
        /// <summary>
        /// 连接服务器
        /// </summary>
        /// <returns></returns>
        private bool ConnectServer()
        {
            IPAddress ipAddress = IPAddress.Parse(m_IP);
            //端口代表服务器中的任何一个应用程序，使用端口号来区分各个应用程序
            IPEndPoint point = new IPEndPoint(ipAddress, int.Parse(m_Port));

            // Stored for both modes; SendGprsData needs it for SendTo in UDP mode.
            this.endPoint = point; //UDP用

            if (m_TcpUDP)
            {
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                try
                {
                    Thread.Sleep(500);
                    //Socket放在只能连接一次，所以不能循环使用。
                    socket.Connect(point); //ip,port
                    return true;
                }
                catch (SocketException)
                {
                    return false;
                }
                
            }
            else//UDP
            {
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                return true;
            }
           
        }
        /// <summary>
        /// 中断连接
        /// </summary>
        /// <returns></returns>
        private bool CutConnect()
        {
            try
            {
                socket.Shutdown(SocketShutdown.Both);
                socket.Close();
                socket = null;
                return true;
            }
            catch
            {
                socket = null;
                return false;
            }
        }
        #endregion 与服务器连接方式
        /// <summary>
        /// Reconnect thread for modes 0 and 1. It closes the socket, reconnects and repeats the
        /// mode's login sequence, then posts the outcome and starts a new receive loop on success.
        /// If CutConnect fails nothing is retried.
        /// </summary>
        private void CorsReConnect() //CORS移动站重新连接数据服务器
        {
            bool bisSucce = false;

            byte bytResTemp;
            if (this.CutConnect())
            {
                if (ConnectServer())
                {
                    bytResTemp = 1;
                    if (m_TcpUDP)
                    {
                        bisSucce = this.SendVRSNamePassword(out bytResTemp);
                    }
                    else//UDP
                    {
                        if (this.SendUDP())
                        {
                            if (this.CutConnect())
                            {
                                if (this.UDPTwoConnectServer())
                                {
                                    bisSucce = true;
                                }
                            }
                        }
                    }

                }
            }
            // The UI handler is posted before the new loop starts; the loop itself runs without
            // further UI calls until data arrives.
            UpdataUIControl UpdateUIControl = new UpdataUIControl(this.UpdateUICorsReconnect);
            if (bisSucce)
            {
                this.BeginInvoke(UpdateUIControl, new object[] { Resources.GPRS_CONNECTSERVER_OK });
                this.m_ConnectThread = new Thread(new ThreadStart(HadConnectServe));
                this.m_ConnectThread.Start();

            }
            else
            {

                this.BeginInvoke(UpdateUIControl, new object[] { Resources.GPRS_CONNECT_OFFLINE });
            }
        }
        /// <summary>
        /// 重新发送数据
        /// </summary>
        private void ReConnect()
        {
            if (ReStartNetWorkConnect())
            {
                CGbParas.m_IsConnectServer = true;
                CGbParas.m_IsOffLine = false;
                CGbParas.m_IsUpGISData = true;
                CGbParas.m_isReconecting = false;
                m_bIsReConnect = true;//网络重新连接
                CEventFm.ResetNetOk();//打开上报数据
            }
            else
            {
                CGbParas.m_isReconecting = false;
                CGbParas.m_IsOffLine = true;
                UpdataUIControl UpdateUIReConnectFail = new UpdataUIControl(this.UpdateUIReConnectFail);
                this.BeginInvoke(UpdateUIReConnectFail, new object[] { Resources.GPRS_RECONNECT_FAIL });
            }
        }
        /// <summary>
        /// 发送改变模式指令
        /// </summary>
        private bool ReStartNetWorkConnect()
        {
            //重新连接两种情况
            //1、命令模式重新发送自己集合名字密码验证并和服务器端建立连接
            //2、无命令模式重新关闭端口建立通讯并再次发送改变模式信号改变工作模式
            m_bIsConnect = false;
            CGbParas.m_IsConnectServer = false;
            CGbParas.m_IsUpGISData = false;
            CGbParas.m_isReconecting = true;//重新连接
            if (!m_bIsCommandMode)//无命令模式下是以服务器方式连接，移动站断开数据传输后，又无法向服务器发送连接命令， 所以重新建立通讯连接.
            {
                bool bIsOK = CutConnect();
                if (bIsOK)
                {
                    if (ReConnectServer())
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
            else //命令模式下直接发送当时定位模式信号改变工作模式
            {
                if (ReConnectServer())
                {
                    return true;
                }
                return false;
            }

        }
        /// <summary>
        /// 重新连接服务器
        /// </summary>
        /// <returns></returns>
        private bool ReConnectServer()
        {
            if (!m_bIsConnect)
            {
                int i = 0;
                do
                {
                    if (i > 3)
                    {
                        break;
                    }
                    m_bIsConnect = this.ConnectServer();
                    i++;
                }
                while (!m_bIsConnect);
            }
            if (m_bIsConnect)
            {
                byte bytRes;
                if (this.SendHiQTools((byte)1, out bytRes))
                {
                    this.m_ConnectThread = new Thread(new ThreadStart(HadConnectServe));
                    this.m_ConnectThread.Start();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// 将字符串转成Base64
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private string ToBase64(string str)
        {
            Encoding Ascll = Encoding.ASCII;
            byte[] bs = new byte[Ascll.GetByteCount(str)];
            bs = Ascll.GetBytes(str);
            return Convert.ToBase64String(bs, 0, bs.Length);
        }
        /// <summary>
        /// 发送名字和密码，等待服务器确认
        /// </summary>
        /// <param name="bytResponeData">0为密码验证成功，1为密码验证失败,2为用户名被占用，3为用户名没有权限，4为无响应，5为用户组都已经满</param>
        /// <returns>返回验证是否通过</returns>
        private bool SendVRSNamePassword(out byte bytResponeData)
        {
            StringBuilder receBuilder = new StringBuilder();
            string strLogon = ToBase64(this.m_UserName + ":" + this.m_PassWord);

            string strVRSData = "GET /" + this.m_NodeName + " HTTP/1.0\r\n";//此处服务器选择不同的基准站
            strVRSData += "User-Agent: NTRIP GNSSInternetRadio/1.4.0\r\n";
            strVRSData +="Accept: */*\r\nConnection: close\r\n";//告诉服务器发送后切断连接
            strVRSData += "Authorization: Basic " + strLogon + "\r\n\r\n";
            // One more CRLF follows the blank line that ends the headers.
            strVRSData += "\r\n";

            this.ClearGprsData();
            this.SendGprsData(Encoding.Default.GetBytes(strVRSData));

            int iFirst = 1;
            int iClock = Environment.TickCount;
            byte[] bytRece = null;

            while (true)
            {
                Thread.Sleep(300);
                if ((Environment.TickCount - iClock) > 15000)
                {
                    if (iFirst < 2) //超时后再发送一次
                    {
                        receBuilder.Remove(0, receBuilder.Length);
                        iClock = Environment.TickCount;
                        this.SendGprsData(Encoding.Default.GetBytes(strVRSData));
                        iFirst++;
                    }
                    else
                    {
                        //专业版软件提示没有响应
                        bytResponeData = 4;
                        return false;
                    }
                }
                int iLen = socket.Available;
                if (iLen > 0)
                {
                    bytRece = new byte[iLen];
                    if (!this.ReceiveGprsData(ref bytRece))
                    {
                        //专业版软件提示没有响应
                        bytResponeData = 4;
                        return false;
                    }
                    receBuilder.Append(Encoding.Default.GetString(bytRece, 0, iLen));
                    // The reply text accumulates across reads, so a status line split over two
                    // packets is still found.
                    if (receBuilder.ToString().IndexOf("ICY 200 OK") >= 0)//发送密码成功，然后发送GGA格式
                    {
                        receBuilder.Remove(0, receBuilder.Length);
                        // Success subscribes the GGA builder, which keeps m_InitGGA current for
                        // the receive loop.
                        GpsCommon.GpsOperate.Instance.RecevieOrginData -= Instance_RecevieOrginData;
                        GpsCommon.GpsOperate.Instance.RecevieOrginData += Instance_RecevieOrginData;
                        bytResponeData = 0;
                        return true;//验证通过
                    }
                    if (receBuilder.ToString().IndexOf("HTTP/1.0 401 Unauthorized") >= 0)//密码验证失败
                    {
                        break;
                    }
                }
            }
            receBuilder.Remove(0, receBuilder.Length);
            bytResponeData = 1;
            return false; //密码验证失败
        }
        /// <summary>
        /// 网络RTK(Trimble兼容RTCM格式)  发送硬件标签ID
        /// </summary>
        /// <param name="bytType"></param>
        /// <param name="bytResponeData"></param>
        /// <returns></returns>
        private bool SendHiQTools(byte bytType, out byte bytResponeData)
        {
            try
            {
                 StringBuilder receBuilder = new StringBuilder();
                 lstBytes.Clear();
                //发送帧头
                lstBytes.TrimExcess();
                lstBytes.AddRange(CGbParas.bytHeaderData);
                //操作代码
                int iOperType = 1;
                lstBytes.AddRange(BitConverter.GetBytes(iOperType));
                //UserName
                byte[] bytUserNames = new byte[30];
                Encoding.UTF8.GetBytes(m_UserName).CopyTo(bytUserNames, 0);
                lstBytes.AddRange(bytUserNames);
                //硬件ID
                int iHardwareID;
                try
                {
                    iHardwareID = Convert.ToInt32(this.m_ENumber);
                }
                catch
                {
                    // Used when m_ENumber is not a valid Int32; e.g. an 11-digit value exceeds the
                    // Int32 range and throws OverflowException.
                    iHardwareID = 1091234;
                }
                lstBytes.AddRange(BitConverter.GetBytes(iHardwareID));
                //PassWord
                lstBytes.AddRange(Encoding.UTF8.GetBytes(this.m_PassWord));
                //发送连接类别，分两种
                lstBytes.Add(bytType);

                // Type 1 is the reconnect form: it adds the name of the job's .DB_M file and a
                // hash of the dictionary path, each preceded by its byte length, or a single zero
                // length when no job file is open.
                if (bytType == 1)
                {
                    if (FrmDiffWork.m_bHaveFile)//检查当前打开作业工作文件是否存在
                    {
                        string strFileDirectory = Path.GetDirectoryName(CGbParas.m_workPath);
                        string[] files = Directory.GetFiles(strFileDirectory, "*.DB_M");
                        string strFileName = Path.GetFileName(files[0]);

                        lstBytes.AddRange(BitConverter.GetBytes(Encoding.UTF8.GetByteCount(strFileName)));
                        lstBytes.AddRange(Encoding.UTF8.GetBytes(strFileName));

                        byte[] bytHashCode = CHashCode.ComputeHashForDictionary(CGbParas.m_dicPath);
                        lstBytes.AddRange(BitConverter.GetBytes(bytHashCode.Length));
                        lstBytes.AddRange(bytHashCode);

                    }
                    else
                    {
                        lstBytes.AddRange(BitConverter.GetBytes(0));
                    }
                }

                //发送帧尾
                lstBytes.Add(13);
                lstBytes.Add(10);
                //重新填充总字节长度
                int iLenths = lstBytes.Count + 4;
                lstBytes.InsertRange(8, BitConverter.GetBytes(iLenths));
                this.SendGprsData(lstBytes.ToArray());

                int iFirst = 1;
                byte[] bytRece = null;
                int iClock = Environment.TickCount;
                while (true)
                {
                    Thread.Sleep(300);
                    // Same timing as SendVRSNamePassword: one resend after 15 s, then code 4 after
                    // another 15 s.
                    if ((Environment.TickCount - iClock) > 15000)
                    {
                        if (iFirst < 2) //每几秒发送一次
                        {
                            iClock = Environment.TickCount;
                            this.SendGprsData(lstBytes.ToArray());
                            iFirst++;
                        }
                        else
                        {
                            receBuilder.Remove(0, receBuilder.Length);
                            //软件提示没有响应
                            bytResponeData = 4;
                            return false;
                        }
                    }
                    int iLen = socket.Available;
                    if (iLen > 0)
                    {
                        bytRece = new byte[iLen];
                        if (!this.ReceiveGprsData(ref bytRece))
                        {
                            //软件提示没有响应
                            bytResponeData = 4;
                            return false;
                        }
                        receBuilder.Append(Encoding.ASCII.GetString(bytRece, 0, bytRece.Length));

                        // "Unauthorized" must be tested before "Authorized", because the second
                        // string is contained in the first and would otherwise match a rejection.
                        if (receBuilder.ToString().IndexOf("Unauthorized") >= 0)
                        {
                            receBuilder.Remove(0, receBuilder.Length);
                            bytResponeData = 1;
                            return false;
                        }
                        else if (receBuilder.ToString().IndexOf("Occupied") >= 0)
                        {
                            receBuilder.Remove(0, receBuilder.Length);
                            bytResponeData = 2;
                            return false;
                        }
                        else if (receBuilder.ToString().IndexOf("Normal") >= 0)
                        {
                            receBuilder.Remove(0, receBuilder.Length);
                            bytResponeData = 3;
                            return false;
                        }
                        else if (receBuilder.ToString().IndexOf("AEOUT") >= 0)
                        {
                            receBuilder.Remove(0, receBuilder.Length);
                            bytResponeData = 5;
                            return false;
                        }
                        else if (receBuilder.ToString().IndexOf("Authorized") >= 0)//发送密码成功，然后发送GGA格式
                        {
                            break;
                        }
                    }
                }
                receBuilder.Remove(0, receBuilder.Length);
                //接收机需要三线通讯，然后自动发送TK指令
                analyData = new CAnalyzeData();
                CGbParas.analyGGA = new CGpsPointInfo();
                CGbParas.analyGGA.RegisterGpsDataEvent();
                //绑定定位信息断开连接事件
                CEventFm.netOff += new CEventFm.NetOff(CEventFm_netOff);
                CGbParas.m_IsUpGISData = true;//上报GIS数据
                CGbParas.m_isReconecting = false;
                CGbParas.m_IsOffLine = false;
                bytResponeData = 0;
                return true;//验证通过
            }
            catch (SocketException)
            {
                bytResponeData = 4;
                m_bIsConnect = false;
                return false;
            }
        }
        /// <summary>
        /// 发送命令驱动接收机进行自动差分定位
        /// </summary>
        private void SendGPSCommand()
        {
            #region 自动方式，进行差分定位操作
            //自动调用，使用兼容RTCM格式的Trimble数据方式,自动打开接收机，进行差分定位
            if (m_NetModel == this.cboNet.Items[2].ToString() && m_strMode == this.cboDGPSMode.Items[1].ToString())
            {
                GpsOperate.Instance.EableWaas();
            }
            #endregion
        }
        #region UDP连接
        /// <summary>
        /// Udp方式连接服务器
        /// </summary>
        /// <returns></returns>
        private bool UDPTwoConnectServer()
        {
            try
            {
                //AddressFamily.InterNetwork指IP4协议
                IPAddress ipAddress = IPAddress.Parse(m_IP.Trim());
                //端口代表服务器中的任何一个应用程序，使用端口号来区分各个应用程序
                IPEndPoint point = new IPEndPoint(ipAddress, m_UdpPort);

                this.endPoint = point;//UDP用


                this.socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

                Thread.Sleep(1000);

                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion UDP连接

        #region 与服务器进行数据传输
        /// <summary>
        /// Called on every GPS data event; fixes of type Keep are skipped, so m_InitGGA holds the
        /// last usable position.
        /// </summary>
        void Instance_RecevieOrginData(GpsData m, byte[] commData)
        {
            if (m.Position.Data.PositionType != QUADATIA.GpsPositionType.Keep)
            {
                this.m_InitGGA = CGbParas.BuildGGA(m);//这里不需要发送校验和
            }
        }
        /// <summary>
        /// 上报GIS坐标数据到服务器
        /// </summary>
        /// <param name="ObjType"></param>
        /// <param name="upData"></param>
        private void CEventFm_upGisData(string ObjType, byte[] upData)
        {
            if (CGbParas.m_IsUpGISData) //允许上报
            {
                this.m_ObjType = ObjType;
                this.m_upGisBytes.AddRange(upData);
                SendGprsData(upData);
            }
        }

        /// <summary>
        /// 向服务器发送GPS定位信息
        /// </summary>
        /// <param name="str"></param>
        public void EventFm_sendEvent(string str)
        {
            //指定发送的服务器数据
            if (CGbParas.m_IsConnectServer)
            {
                if (m_TcpUDP)
                {
                    SendGprsData(System.Text.Encoding.Default.GetBytes(str));
                }
                else
                {
                    this.SendGM(str);//发送命令方式
                }
            }
        }

        /// <summary>
        /// 服务器断开错误，进行重新连接状况判断
        /// </summary>
        /// <param name="bytType"></param>
        private void CEventFm_netOff(byte bytType)
        {
            if (bytType == 0)
            {
               
                return;
               

            }
            else if (bytType == 1)
            {
                m_bIsCommandMode = true;
                UpdataUIControl UpdateUIControl = new UpdataUIControl(this.UpdateUIServerOff);
                this.BeginInvoke(UpdateUIControl, new object[] { Resources.GPRS_CONNECT_ERROR });
            }
        }
        /// <summary>
        /// 获取基准站列表
        /// </summary>
        private void cboNode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cboNode.SelectedIndex == 0 && this.button_ConnectServe.Enabled && this.button_ConnectServe.Text == Resources.GPRS_ButtonConnect)
            {
                string strTemp = this.cboNode.Items[0].ToString();
                this.cboNode.Items.Clear();
                this.cboNode.Items.Add(strTemp);
                if (this.ConnectServer())
                {
                    try
                    {
                        m_GetNodeThread.Abort();
                        m_GetNodeThread.Join();
                    }
                    catch { }
                    
                    m_GetNodeThread = new Thread(new ThreadStart(GetNode));
                    m_GetNodeThread.Start();
                }
                else
                {
                    MessageBox.Show(Resources.Gprs_FailConn);
                }
            }
        }
        /// <summary>
        /// 获取基准站列表
        /// </summary>
        private void GetNode()
        {
            try
            {
                StringBuilder receBuilder = new StringBuilder();
                UpdataUIControl UpdateUIGetNode1 = new UpdataUIControl(this.UpdateUIGetNode);//刚进来发送动态数据
                
                ClearGprsData();
                int iLenth;
                byte[] bytDataData = null;
                int iOffLineTimer = Environment.TickCount;
                #region VRS接口更换
                SendVRCommand();
                #endregion 
                while (true)
                {
                    Thread.Sleep(300);
                    if ((Environment.TickCount - iOffLineTimer) > 20000)
                    {
                        break;
                    }
                    iLenth = socket.Available;
                    // Reads of one byte or fewer are skipped and do not reset the 20 s timer.
                    if (iLenth > 1)
                    {
                        iOffLineTimer = Environment.TickCount;
                        bytDataData = new byte[iLenth];
                        if (!this.ReceiveGprsData(ref bytDataData))
                        {
                            return;
                        }
                        //页面到server 有数据
                        receBuilder.Append(Encoding.Default.GetString(bytDataData, 0, bytDataData.Length));
                        #region VRS接口更换
                        Regex r1 = new Regex(@"(STR;)");
                        Regex r2 = new Regex(@"(ENDSOURCETABLE)+");
                        Match m1 = r1.Match(receBuilder.ToString());
                        Match m2 = r2.Match(receBuilder.ToString());
                        if (m1.Success)
                        {
                            if (m2.Success)
                            {
                                int iBufferLen = receBuilder.ToString().Length;
                                string bufferCasting = receBuilder.ToString().Substring(m1.Index, m2.Index - m1.Index);
                                //先把它分为多段数据
                                Regex regEachNode = new Regex(@"(STR;)");//每个基准站记录以STR;开头
                                MatchCollection groupOfNodes = regEachNode.Matches(bufferCasting);
                                for (int i = 0; i < groupOfNodes.Count; i++)
                                {
                                    string oneNode;
                                    if (i < (groupOfNodes.Count - 1))
                                    {
                                        oneNode = bufferCasting.Substring(groupOfNodes[i].Index, (groupOfNodes[i + 1].Index - groupOfNodes[i].Index));
                                    }
                                    else
                                    {
                                        oneNode = bufferCasting.Substring(groupOfNodes[i].Index, (bufferCasting.Length - groupOfNodes[i].Index));
                                    }
                                    //分析一段数据的所有位
                                    string[] dataEachNet = new string[25];
                                    int lenghtOneNet = oneNode.Length;
                                    int pos = 1;
                                    int startPos = 0;
                                    for (int j = pos; j < lenghtOneNet; j++)
                                    {
                                        if (oneNode[j] == ';' || oneNode[j] == '\r')
                                        {
                                            // At most 24 fields are kept; a record with fewer than
                                            // 12 leaves field 11 null, which matches neither
                                            // value.
                                            if (startPos >= 24)
                                            {
                                                break;
                                            }
                                            else
                                            {
                                                dataEachNet[startPos++] = oneNode.Substring(pos - 1, j - pos + 1);
                                                pos = j + 2;
                                            }
                                        }
                                    }
                                    if (dataEachNet[11] == "U" || dataEachNet[11] == "AUTO")
                                    {
                                        // Invoke blocks until the UI thread has added the name.
                                        this.panel_SetForm.Invoke(UpdateUIGetNode1, new object[] { dataEachNet[1] });
                                    }
                                }
                            }
                        }
                        #endregion 
                    }
                    else
                    {
                        continue;
                    }
                }
            } catch { }
         }
        /// <summary>
        /// Requests the server's source table with a bare GET for the root path.
        /// </summary>
        private void SendVRCommand()
        {
            string strSendData = "GET / HTTP/1.1\r\n";
            strSendData += "Ntrip-Version:NTRIP v1.0\r\n";
            strSendData += "User-Agent:NTRIP SRTK\r\n";
            strSendData += "\r\n";

            this.SendGprsData(System.Text.Encoding.Default.GetBytes(strSendData));
        }
        /// <summary>
        /// 发送命令行数据
        /// </summary>
        /// <param name="data"></param>
        private void SendGM(string data)
        {
            byte[] bytSend = this.SendHexCmd("GM", data, System.Text.Encoding.Default.GetBytes(data).Length, Convert.ToUInt32(m_UserName), Convert.ToInt32(m_UserGroup), Convert.ToInt32(m_WorkGroup), this.m_UdpPort);
            SendGprsData(bytSend);
        }
        /// <summary>
        /// 发送心跳数据
        /// </summary>
        private void SendGH()
        {
            byte[] bytSend = this.SendHexCmd("GH", "", 0, Convert.ToUInt32(m_UserName), Convert.ToInt32(m_UserGroup), Convert.ToInt32(m_WorkGroup), this.m_UdpPort);
            SendGprsData(bytSend);
        }
        #endregion 与服务器进行数据传输
        #region UDP连接获取UDP端口
        /// <summary>
        /// 发送UDP数据
        /// </summary>
        /// <returns></returns>
        private bool SendUDP()
        {
            //取得UDP发送端口

            byte[] bytSend = this.SendHexCmd("GF", "MO", 1, Convert.ToUInt32(m_UserName), Convert.ToInt32(m_UserGroup), Convert.ToInt32(m_WorkGroup), 0);
            SendGprsData(bytSend);
            int iLenth = 0;
            int iOffLineTimer = Environment.TickCount;
            byte[] bytRece;
            byte[] bytDatas = new byte[19];
            bool IsComma = false;
            int iCommaCount = 0;
            while (true)
            {
                Thread.Sleep(300);
                if ((Environment.TickCount - iOffLineTimer) > 30000)
                {
                    return false;
                }
                iLenth = socket.Available;
                if (iLenth > 0)
                {
                    bytRece = new byte[iLenth];
                    if (!this.ReceiveGprsData(ref bytRece))
                    {
                        return false;
                    }
                    for (int i = 0; i < bytRece.Length; i++)
                    {
                        if (i + 2 < bytRece.Length && bytRece[i] == 36 && bytRece[i + 1] == 71 && bytRece[i + 2] == 76)//收到$GL头
                        {
                            IsComma = true;
                            iCommaCount = 0;
                        }

                        if (IsComma)
                        {
                            bytDatas[iCommaCount++] = bytRece[i];
                            if (iCommaCount >= 18)
                            {
                                m_UdpPort = Convert.ToInt16(bytDatas[15] + bytDatas[14] * 256);
                                return true;
                            }
                        }
                    }
                }
            }
        }

        #endregion UDP连接获取UDP端口

        #region  服务器数据转换为HEX格式
        /// <summary>
        /// 转换为HEX格式
        /// </summary>
        /// <param name="cmdType">命令类型</param>
        /// <param name="cmdData">具体消息内容</param>
        /// <param name="cmdLen">消息内容长度</param>
        /// <param name="N">AE用户ID</param>
        /// <param name="U">用户组ID</param>
        /// <param name="G">工区组ID</param>
        /// <param name="port">端口</param>
        /// <returns></returns>
        private byte[] SendHexCmd(string cmdType, string cmdData, int cmdLen, uint N, int U, int G, short port)
        {
            byte[] sendBytes;
            //固定字节+协议中的字节长度
            if (cmdLen >= 0)
            {
                sendBytes = new byte[16 + cmdLen + 2];

            }
            else
            {
                sendBytes = new byte[15];
            }

            sendBytes[0] = 36;//$
            sendBytes[1] = Convert.ToByte(cmdType[0]);//Type H, T, M
            sendBytes[2] = Convert.ToByte(cmdType[1]);
            #region 3，4，5，6四位置
            uint uTemp;
            byte[] bytTemp;
            // A zero N leaves bytes 3 to 6 at zero.
            if (N != 0)
            {
                uTemp = Convert.ToUInt32(N);//偏移 3，4，5，6位置
                bytTemp = BitConverter.GetBytes(uTemp);
                Array.Copy(bytTemp, 0, sendBytes, 6, 1);
                Array.Copy(bytTemp, 1, sendBytes, 5, 1);
                Array.Copy(bytTemp, 2, sendBytes, 4, 1);
                Array.Copy(bytTemp, 3, sendBytes, 3, 1);
            }
            #endregion
            #region 7，8，9，10四位置
            ushort usTemp;
            byte[] bytTemp2;
            // Example U=5005: bytes 7 and 8 become 0 and 5, byte 9 becomes 5. A remainder above
            // 255, e.g. U=5300, makes Convert.ToByte throw. The (byte) cast keeps only G's low
            // byte, e.g. 2031 becomes 239.
            if (U != 0)
            {
                usTemp = Convert.ToUInt16(U / 1000);
                bytTemp2 = BitConverter.GetBytes(usTemp);
                Array.Copy(bytTemp2, 0, sendBytes, 8, 1);
                Array.Copy(bytTemp2, 1, sendBytes, 7, 1);
                sendBytes[9] = Convert.ToByte(U % 1000);//偏移 7，8，9，10位置
                sendBytes[10] = (byte)G;
            }
            #endregion

            sendBytes[11] = Convert.ToByte(cmdLen + 2);
            
            //取得sendBuffer[12]字符
            byte chsm = CheckXOR(sendBytes, 0, 12);
            sendBytes[12] = chsm;
            if (cmdLen >= 0)
            {
                byte[] tBuf = new byte[cmdLen + 2];
                //0,1位置放UDP端口
                ASCIIEncoding a = new ASCIIEncoding();
                // The two port bytes are in machine order, unlike the big-endian header fields.
                byte[] b = System.BitConverter.GetBytes(port);
                tBuf[0] = b[0];
                tBuf[1] = b[1];
                if (cmdType == "HB")
                {
                    byte[] tBufT = System.BitConverter.GetBytes(Convert.ToInt16(cmdData));
                    tBuf[2] = tBufT[0];
                }
                else if (cmdType == "FH")
                {
                }
                else if (cmdType == "GF")//发送GF指令，0x476620020040
                {
                    // Only GF copies text into the payload, and only the first cmdLen bytes of it.
                    byte[] tBufT = System.Text.Encoding.Default.GetBytes(cmdData);
                    for (int i = 0; i < cmdLen; i++)
                        tBuf[i + 2] = tBufT[i];
                }
                //取得sendBuffer[13]字符
                byte chsm2 = CheckXOR(tBuf, 0, tBuf.Length);
                sendBytes[13] = chsm2;
                tBuf.CopyTo(sendBytes, 14);
                sendBytes[14 + cmdLen + 2] = 13;
                sendBytes[15 + cmdLen + 2] = 10;
            }
            else
            {
                sendBytes[13] = 0x0d;
                sendBytes[14] = 0x0a;
            }
            return sendBytes;
        }
        /// <summary>
        /// 异或加算
        /// </summary>
        /// <param name="data"></param>
        /// <param name="nstart"></param>
        /// <returns></returns>
        private byte CheckXOR(byte[] data, int nstart, int Len)
        {
            byte chsm = 0;
            for (int i = nstart; i < nstart + Len; i++)
            {
                chsm ^= data[i];
            }
            return chsm;
        }
        #endregion 服务器数据转换为HEX格式
        #endregion 设置界面信息
        #region 窗口事件
        /// <summary>
        /// 隐藏窗口
        /// </summary>
        private void pictureBox_HIDE_Click(object sender, EventArgs e)
        {
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(false);
            this.Visible = false;
        }
        /// <summary>
        /// 进入无线电设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Set_Click(object sender, EventArgs e)
        {
            this.cboIP.Text = m_IP;
            this.cboPort.Text = m_Port;
            this.cboNet.Text = m_NetModel;
            this.cboUser.Text = m_UserGroup;
            this.cboWork.Text = m_WorkGroup;

            this.cboDGPSMode.Text = m_strMode;
            this.cbo_DWFormat.Text = m_strDWFormat;
            this.txtUser.Text = m_UserName;
            this.txtPassWord.Text = this.m_PassWord;
            this.textBox_AENumber.Text = m_UserName;
            /*************加载CGDS连接****************/
             RASENTRYNAME[] rasEntries = RasManager.GetRASEntries();
             if(rasEntries!=null&&this.cmbConnectionName.Items!=null)
             {
                 this.cmbConnectionName.Items.Clear();
                 for(int i=0;i<rasEntries.Length;i++)
                 {
                     if (!rasEntries[i].szEntryName.Contains("2BSCOVER"))
                     {
                         this.cmbConnectionName.Items.Add(rasEntries[i].szEntryName);
                     }
                 }
             }
             this.cmbConnectionName.Text = this.m_ConnectionName;

            if (this.cboNet.Text == this.cboNet.Items[0].ToString())//Trimble兼容RTCM格式
            {
                m_TcpUDP = true;
                this.panTrimble.Show();
                this.panQUADATIA.Hide();
                this.cboNode.Enabled = true;

                this.lblDGPSMode.Hide();
                this.cboDGPSMode.Hide();
            }
            else if (this.cboNet.Text == this.cboNet.Items[1].ToString())//兼容连接z-max双基准站
            {
                m_TcpUDP = false;
                this.panTrimble.Hide();
                this.panQUADATIA.Show();
            }
            else if (this.cboNet.Text == this.cboNet.Items[2].ToString())//网络RTK（Trimble兼容RTCM格式）
            {
                m_TcpUDP = true;
                this.panTrimble.Show();
                this.panQUADATIA.Hide();
                this.cboNode.Enabled = false;

                this.lblDGPSMode.Show();
                this.cboDGPSMode.Show();
            }
            else
            {
                this.cboNet.Text = this.cboNet.Items[0].ToString();
                m_TcpUDP = true;//Trimble兼容RTCM格式
                this.panTrimble.Show();
                this.panQUADATIA.Hide();
                this.cboNode.Enabled = true;
            }
            this.panel_SetForm.Show();
            this.panel_StateForm.Hide();
        }
        /// <summary>
        /// 设置无线电
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSet_Click(object sender, EventArgs e)
        {
           
            if (this.cboIP.Text != "" && this.cboPort.Text != "")
            {
                if (!this.IPAddressCheck(this.cboIP.Text))
                {
                    MessageBox.Show(Resources.GPRSSet_IP_Check);
                    return;
                }
                if (!IsPositiveInt(this.cboPort.Text))
                {
                    MessageBox.Show(Resources.GPRSSet_Port_Check);
                    return;
                }

                if (this.cboNet.Text == this.cboNet.Items[0].ToString())
                {
                    if (this.txtUser.Text != "" && this.txtPassWord.Text != "")
                    {
                        DialogResult iResult = MessageBox.Show(Resources.GPRS_buttonSet_TEXT, Resources.GPRS_buttonSet_CAP, MessageBoxButtons.YesNo
                , MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                        if (iResult == DialogResult.Yes)
                        {
                            this.m_IP = this.cboIP.Text;
                            this.m_Port = this.cboPort.Text;
                            this.m_NetModel = this.cboNet.Text;
                            this.m_UserName = this.txtUser.Text;
                            this.m_ConnectionName=this.cmbConnectionName.Text;
                            // A user name beginning with '0' has that digit replaced by "50", e.g.
                            // "0123" becomes "50123"; the emptiness check above keeps [0] in
                            // range.
                            if (m_UserName[0] == '0')
                            {
                                m_UserName = m_UserName.Remove(0, 1);
                                m_UserName = "50" + m_UserName;
                            }
                            this.m_PassWord = this.txtPassWord.Text;
                            // Choosing the index-0 entry or leaving the box empty saves "AE",
                            // which button_ConnectServe_Click treats as skip-login.
                            if (this.cboNode.Text != this.cboNode.Items[0].ToString() && this.cboNode.Text != "")
                            {
                                this.m_NodeName = this.cboNode.Text;
                            }
                            else
                            {
                                this.m_NodeName = "AE";
                            }
                            this.m_strDWFormat = this.cbo_DWFormat.Text;
                            this.m_TcpUDP = true;
                            this.SaveSetFile();
                            GpsCommon. GpsOperate.Instance.SetGpsWorkMode(m_strDWFormat);
                            this.panel_SetForm.Hide();
                            this.panel_StateForm.Show();
                        }
                        else
                        {
                            this.panel_SetForm.Hide();
                            this.panel_StateForm.Show();
                        }
                    }
                    else
                    {
                        MessageBox.Show(Resources.GPRS_DataNULL);
                        return;
                    }
                }
                else if (this.cboNet.Text == this.cboNet.Items[1].ToString())
                {
                    if (this.cboUser.Text != "" && this.cboWork.Text != "" && this.textBox_AENumber.Text != "")
                    {
                        if (IsPositiveInt(this.cboUser.Text) && IsPositiveInt(this.cboWork.Text) && IsPositiveInt(this.textBox_AENumber.Text))
                        {
                            DialogResult iResult = MessageBox.Show(Resources.GPRS_buttonSet_TEXT, Resources.GPRS_buttonSet_CAP, MessageBoxButtons.YesNo
                    , MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                            if (iResult == DialogResult.Yes)
                            {
                                this.m_IP = this.cboIP.Text;
                                this.m_Port = this.cboPort.Text;
                                this.m_NetModel = this.cboNet.Text;
                                this.m_UserName = this.textBox_AENumber.Text;
                                this.m_ConnectionName = this.cmbConnectionName.Text;
                                if (m_UserName[0] == '0')
                                {
                                    m_UserName = m_UserName.Remove(0, 1);
                                    m_UserName = "50" + m_UserName;
                                }
                                this.m_UserGroup = this.cboUser.Text;
                                this.m_WorkGroup = this.cboWork.Text;
                                this.m_strDWFormat = this.cbo_DWFormat.Text;
                                this.m_TcpUDP = false;
                                this.SaveSetFile();
                                GpsCommon.GpsOperate.Instance.SetGpsWorkMode(m_strDWFormat);
                                this.panel_SetForm.Hide();
                                this.panel_StateForm.Show();
                            }
                            else
                            {
                                this.panel_SetForm.Hide();
                                this.panel_StateForm.Show();
                            }
                        }
                        else
                        {
                            MessageBox.Show(Resources.GPRS_CheckInputValues);
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show(Resources.GPRS_DataNULL);
                        return;
                    }
                }
                else if (this.cboNet.Text == this.cboNet.Items[2].ToString())
                {
                    if (this.cboUser.Text != "" && this.cboWork.Text != "" && this.textBox_AENumber.Text != "")
                    {
                        DialogResult iResult = MessageBox.Show(Resources.GPRS_buttonSet_TEXT, Resources.GPRS_buttonSet_CAP, MessageBoxButtons.YesNo
                , MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                        if (iResult == DialogResult.Yes)
                        {
                            this.m_PassWord = this.txtPassWord.Text;
                            // The six-character password rule is checked only after the user
                            // confirms, and failing it leaves the settings panel open with nothing
                            // saved.
                            if (this.m_PassWord.Length != 6)
                            {
                                MessageBox.Show(Resources.GPRSSet_PassWord_Six);
                                return;
                            }

                            this.m_IP = this.cboIP.Text;
                            this.m_Port = this.cboPort.Text;
                            this.m_NetModel = this.cboNet.Text;
                            this.m_UserName = this.txtUser.Text;
                            // Only this mode saves m_strMode, and this mode does not call
                            // SetGpsWorkMode.
                            this.m_strMode = this.cboDGPSMode.Text;
                            this.m_strDWFormat = this.cbo_DWFormat.Text;
                            this.m_ConnectionName = this.cmbConnectionName.Text;
                            this.m_TcpUDP = true;
                            this.SaveSetFile();
                            this.panel_SetForm.Hide();
                            this.panel_StateForm.Show();
                        }
                        else
                        {
                            this.panel_SetForm.Hide();
                            this.panel_StateForm.Show();
                        }
                    }
                    else
                    {
                        MessageBox.Show(Resources.GPRS_DataNULL);
                        return;
                    }
                }
            }
            else
            {
                MessageBox.Show(Resources.GPRS_IPPortNULL_SHOW);
            }
        }
        /// <summary>
        /// 取消设置信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Cancel_Click(object sender, EventArgs e)
        {
            this.panel_SetForm.Hide();
            this.panel_StateForm.Show();
        }
        /// <summary>
        /// 切换网络模式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cboNet_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cboNet.SelectedIndex == 0)
            {
                this.panTrimble.Show();
                this.panQUADATIA.Hide();
                this.cboNode.Enabled = true;

                this.lblDGPSMode.Hide();
                this.cboDGPSMode.Hide();
                this.cbo_DWFormat.Enabled = true;
            }
            else if (this.cboNet.SelectedIndex == 2)//Trimble兼容RTCM格式
            {
                this.panTrimble.Show();
                this.panQUADATIA.Hide();
                this.m_NodeName = "";
                this.cboNode.Enabled = false;

                this.lblDGPSMode.Show();
                this.cboDGPSMode.Show();

                this.cbo_DWFormat.Enabled = false;
            }
            else//兼容连接z-max双基准站
            {
                this.panTrimble.Hide();
                this.panQUADATIA.Show();
                this.cbo_DWFormat.Enabled = true;
            }
        }
        /// <summary>
        /// 读取AE号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_SN_Click(object sender, EventArgs e)
        {
            if (this.m_ENumber == "1000000000")
            {
                this.m_ENumber = this.m_Qqr.GetDeviceNumber();
                this.m_ENumber = this.m_ENumber.Remove(0, 1);
                this.m_ENumber = "10" + this.m_ENumber;
            }
            this.txtUser.Text = this.m_ENumber;
            this.textBox_AENumber.Text = this.m_ENumber;
        }
        /// <summary>
        /// 读取AE号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_SNZHD_Click(object sender, EventArgs e)
        {
            if (this.m_ENumber == "1000000000")
            {
                this.m_ENumber = this.m_Qqr.GetDeviceNumber();
                this.m_ENumber = this.m_ENumber.Remove(0, 1);
                this.m_ENumber = "10" + this.m_ENumber;
            }
            this.txtUser.Text = this.m_ENumber;
            this.textBox_AENumber.Text = this.m_ENumber;
        }
        /// <summary>
        /// After confirmation it tears down the link, removes the event handlers, clears the online
        /// flags and closes the form. If anything throws, the socket is dropped and the form still
        /// closes.
        /// </summary>
        private void pictureBox_EXIT_Click(object sender, EventArgs e)
        {
            DialogResult resCommand = MessageBox.Show(Resources.GPRS_EXIT_SHOW_TEXT, Resources.GPRS_EXIT_SHOW_CAP, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (resCommand == DialogResult.Yes)
            {
                try
                {
                    this.GprsDispose();
                    CEventFm.netOff -= new CEventFm.NetOff(CEventFm_netOff);

                    CEventFm.sendEvent -= new CEventFm.SendMessage(this.EventFm_sendEvent);
                    //取消上报GIS服务器
                    CEventFm.upGisData -= new CEventFm.UpGISData(CEventFm_upGisData);
                    this.progressBar1.Enabled = false;

                    CGbParas.m_IsUpGISData = false;
                    CGbParas.m_IsOffLine = false;
                    CGbParas.m_IsConnectServer = false;

                    QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(false);
                    this.Close();
                    
                }
                catch
                {
                    socket = null;
                    this.Close();
                }
            }
       }
       /// <summary>
        /// 上报坐标数据到服务器
        /// </summary>
        private void SendGpsPointInfo()
        {
            try
            {
                if (CGbParas.m_IsUpGISData&&m_isSendGGAMsg)
                {
                    SendGprsData(CGpsPointInfo.bytSendGpsData);
                    CGpsPointInfo.bytSendGpsData[60] = 0;

                }
               
            }

            catch (Exception)
            {
            }
        }

        /// <summary>
        /// QOpenGprs
        /// </summary>
        /// <returns></returns>
        private int QOpenGprs()
        {
            try
            {
                if (b_IsWifi)
                {
                    return 1;
                }
                int i = -1;
                if (CGbParas.m_QType == QType.QStarXS || CGbParas.m_QType == QType.QStarXSTypeA || CGbParas.m_QType == QType.eRTK)
                {
                    i = 1;
                    return i;
                }
                i=OpenGprs();
                return i;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// QCloseGprs
        /// </summary>
        /// <returns></returns>
        private int QCloseGprs()
        {
            try
            {
                int i = -1;
                if (CGbParas.m_QType == QType.QStarXS || CGbParas.m_QType == QType.QStarXSTypeA || CGbParas.m_QType == QType.eRTK)
                {
                    i = 1;
                    return i;
                }
                i = CloseGprs();
                return i;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// QCheckOnLine
        /// </summary>
        /// <returns></returns>
        private int QCheckOnLine()
        {
            int i = -1;
            if (CGbParas.m_QType == QType.QStarXS || CGbParas.m_QType == QType.QStarXSTypeA || CGbParas.m_QType == QType.eRTK)
            {
                return i;
            }
            i = CheckOnLine();
            return i;
        }

        /// <summary>
        /// QGetGPRSPowerState
        /// </summary>
        /// <returns></returns>
        private bool QGetGPRSPowerState()
        {
            return GetGPRSPowerState();
        }

        /// <summary>
        /// Queries SIM status over the modem's serial port. Only repeated "NO SIM CARD" replies
        /// give false. Trace for silence: after 2 s each 200 ms pass resends until the count
        /// reaches 3, so no reply returns true after about 2.4 s. An exception, or a port that does
        /// not open, also returns true.
        /// </summary>
        private bool CheckSIMCard() 
        {
            try
            {
                System.IO.Ports.SerialPort sp = new System.IO.Ports.SerialPort();
                if (CGbParas.m_QType == QType.Q200BII | CGbParas.m_QType == QType.Q200BII2
                    | CGbParas.m_QType == QType.Q200BII3 | CGbParas.m_QType == QType.Q200BII4 
                    | CGbParas.m_QType == QType.Q200_m |
                    CGbParas.m_QType == QType.REFGNSS |
                    CGbParas.m_QType == QType.Hiper_lite |
                    CGbParas.m_QType == QType.UnicoreZhongHai)
                {
                    // These models reach the modem on COM6, all others on COM5.
                    sp.PortName = "COM6";
                }
                else {
                    sp.PortName = "COM5";
                }
                sp.BaudRate = 115200;
                sp.RtsEnable = true;
                sp.NewLine = "\r\n";
                sp.Open();
                if (sp.IsOpen)
                {
                    string strRec=string.Empty;
                    int iBeginTime=Environment.TickCount;
                    int iCount = 1;
                    sp.WriteLine("AT+CPIN?");
                    while (true)
                    {
                        Thread.Sleep(200);
                        // iBeginTime is not reset on resend, so once 2 s have passed every
                        // following pass counts as a timeout.
                        if (Environment.TickCount - iBeginTime > 2000)//超过2秒没有响应信息，重新发送命令
                        {
                            if (iCount < 3)//重复发送
                            {
                                iCount++;
                                sp.WriteLine("AT+CPIN?");
                            }
                            else {

                                this.CloseComm(sp);
                                return true;
                            }
                        }
                        if (sp.BytesToRead > 0)
                        {
                            strRec += sp.ReadExisting();

                            if (strRec.ToUpper().IndexOf("+CPIN=READY") >= 0)
                            {
                                this.CloseComm(sp);
                                return true;
                            }
                            else if (strRec.ToUpper().IndexOf("NO SIM CARD") >= 0)
                            {
                                // Each no-SIM reply clears the collected text and resends until
                                // three queries have been answered this way.
                                if (iCount >= 3)
                                {
                                    this.CloseComm(sp);
                                    return false;
                                }
                                else
                                {
                                    iCount++;
                                    strRec = string.Empty;
                                    sp.WriteLine("AT+CPIN?");
                                }
                            }
                        }
                    }
                  
                }
                else 
                {
                    return true;
                }
            }
            catch
            {
                return true;
            }
            
        }
        /// <summary>
        /// 保存调试信息
        /// </summary>
        private void WriteFile(string strData)
        {
            string path = CGbParas.rootPath + "\\GPRSDebugInfo.txt";

            using (StreamWriter sw = System.IO.File.AppendText(path))
            {
                sw.WriteLine(strData);
                sw.Close();
            }
        }
        /// <summary>
        /// Closes and disposes the port only if it is still open.
        /// </summary>
        private void CloseComm(System.IO.Ports.SerialPort sp)
        {
            if (sp.IsOpen)
            {
                sp.Close();
                sp.Dispose();
            }
        }
        #region 基础函数
        /// <summary>
        /// ClearGprsData
        /// </summary>
        public void ClearGprsData()
        {
            int iLen = 0;
            iLen = socket.Available;
            if (iLen > 0)
            {
                byte[] bytReData = new byte[iLen];
                ReceiveGprsData(ref bytReData);
            }
        }

        /// <summary>
        /// SendGprsData
        /// </summary>
        /// <param name="bytData"></param>
        public void SendGprsData(byte[] bytData)
        {
            try
            {
                if (socket != null)
                {
                    if (m_TcpUDP)
                    {
                        socket.Send(bytData);
                    }
                    else
                    {
                        socket.SendTo(bytData, this.endPoint);
                    }
                }
            }
            catch (SocketException)
            {
            }
        }

        /// <summary>
        /// 发送中断连接命令
        /// </summary>
        public void SendCutConnectCommand() 
        {
            #region 发送中断连接命令
            lstBytes.Clear();
            //发送帧头
            lstBytes.TrimExcess();
            lstBytes.AddRange(CGbParas.bytHeaderData);
            int iOperType = 2;
            lstBytes.AddRange(BitConverter.GetBytes(iOperType));
            //发送帧尾
            lstBytes.Add(13);
            lstBytes.Add(10);
            //重新填充总字节长度
            int iLenths = lstBytes.Count + 4;
            lstBytes.InsertRange(8, BitConverter.GetBytes(iLenths));
            byte[] bytHiqCmds = lstBytes.ToArray();
            
            SendGprsData(bytHiqCmds);

            #endregion
        }
        /// <summary>
        /// ReceiveGprsData
        /// </summary>
        /// <param name="bytData"></param>
        public bool ReceiveGprsData(ref byte[] bytData)
        {
            try
            {
                if (m_TcpUDP)
                {
                    socket.Receive(bytData);
                    return true;
                }
                else
                {
                    socket.ReceiveFrom(bytData, ref endPoint);
                    return true;
                }
            }
            catch (SocketException)
            {
                bytData = new byte[8];
                return false;
            }
        }

        /// <summary>
        /// GprsDispose
        /// </summary>
        public void GprsDispose()
        {
            if (CGbParas.m_IsUpGISData)
            {
                if (CGbParas.analyGGA != null)
                {
                    //解除定位信息事件绑定
                    CGbParas.analyGGA.UnregisterGpsDataEvent();
                }
                ///发送中断连接命令
                SendCutConnectCommand();
            }
            else
            {
                SaveSetFile();
                GpsCommon.GpsOperate.Instance.RecevieOrginData -= Instance_RecevieOrginData;
            }
            try
            {
                m_StartInitThread.Abort();
                m_StartInitThread.Join();
            }
            catch
            {

            }
            try
            {
                m_ConnectThread.Abort();
                m_ConnectThread.Join();
            }
            catch
            {
             
            }
            try
            {
                m_ReConnectThread.Abort();
                m_ReConnectThread.Join();
            }
            catch
            {
            }
            try
            {
                m_GetNodeThread.Abort();
                m_GetNodeThread.Join();
            }
            catch { }
            try
            {
                try
                {
                    socket.Shutdown(SocketShutdown.Both);
                    socket.Close();
                    socket = null;

                }
                catch
                {
                    socket = null;
                }
            }
            finally
            {
                if (m_isDialUp)
                {
                    RasManager.Instance.HangUp();
                }
                //关闭GPRS电源
                QCloseGprs();
            }
        }
        #endregion
       

        #endregion

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// Holds components that Dispose releases.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox txtUser;
        private System.Windows.Forms.PictureBox pictureBox_HIDE;
        private System.Windows.Forms.Label label_State;
        private System.Windows.Forms.Panel panMenu;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.PictureBox pictureBox_EXIT;
        private System.Windows.Forms.Button button_Set;
        private System.Windows.Forms.Button button_ConnectServe;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Panel panList;
        private System.Windows.Forms.Label lblUserPassword;
        private System.Windows.Forms.PictureBox picUserPassword;
        private System.Windows.Forms.Label lblConnectServer;
        private System.Windows.Forms.Label lblSetGprs;
        private System.Windows.Forms.PictureBox picConnectServer;
        private System.Windows.Forms.PictureBox picSetGprs;
        private System.Windows.Forms.PictureBox picOpen;
        private System.Windows.Forms.Label lblOpen;
        private System.Windows.Forms.Panel panel_SetForm;
        private System.Windows.Forms.Button buttonSet;
        private System.Windows.Forms.ComboBox cboNet;
        private System.Windows.Forms.ComboBox cboPort;
        private System.Windows.Forms.ComboBox cboIP;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labPort;
        private System.Windows.Forms.Label labIP;
        private System.Windows.Forms.Panel panQUADATIA;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox textBox_AENumber;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cboWork;
        private System.Windows.Forms.ComboBox cboUser;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panTrimble;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        /// <summary>
        /// Public, so other code can read the chosen station.
        /// </summary>
        public System.Windows.Forms.ComboBox cboNode;
        private System.Windows.Forms.TextBox txtPassWord;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ImageList imageList_OKCANCEL;
        /// <summary>
        /// Index 1 is shown on success paths, 2 on failure or offline paths, and 0 as the reset
        /// state.
        /// </summary>
        public System.Windows.Forms.ImageList imgState;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.Button button_SN;
        private System.Windows.Forms.Button button_SNZHD;
        private System.Windows.Forms.Label lblDGPSMode;
        private System.Windows.Forms.ComboBox cboDGPSMode;
        private System.Windows.Forms.ComboBox cbo_DWFormat;
        private System.Windows.Forms.Label label_DWFormat;
        private System.Windows.Forms.Panel panel_StateForm;
        private System.Windows.Forms.ComboBox cmbConnectionName;
        private System.Windows.Forms.Label label4;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout code. The order of cboNet's three items defines the modes, cboNode
        /// starts with the single index-0 item used as the refresh entry, and imgState gets the
        /// three status images in index order.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmGPRSSet));
            this.txtUser = new System.Windows.Forms.TextBox();
            this.pictureBox_HIDE = new System.Windows.Forms.PictureBox();
            this.label_State = new System.Windows.Forms.Label();
            this.panel_SetForm = new System.Windows.Forms.Panel();
            this.cbo_DWFormat = new System.Windows.Forms.ComboBox();
            this.panTrimble = new System.Windows.Forms.Panel();
            this.lblDGPSMode = new System.Windows.Forms.Label();
            this.button_SN = new System.Windows.Forms.Button();
            this.cboDGPSMode = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cboNode = new System.Windows.Forms.ComboBox();
            this.txtPassWord = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.panQUADATIA = new System.Windows.Forms.Panel();
            this.button_SNZHD = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.textBox_AENumber = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cboWork = new System.Windows.Forms.ComboBox();
            this.cboUser = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label_DWFormat = new System.Windows.Forms.Label();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.buttonSet = new System.Windows.Forms.Button();
            this.cboNet = new System.Windows.Forms.ComboBox();
            this.cboPort = new System.Windows.Forms.ComboBox();
            this.cmbConnectionName = new System.Windows.Forms.ComboBox();
            this.cboIP = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.labPort = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.labIP = new System.Windows.Forms.Label();
            this.panel_StateForm = new System.Windows.Forms.Panel();
            this.button_Set = new System.Windows.Forms.Button();
            this.panMenu = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.pictureBox_EXIT = new System.Windows.Forms.PictureBox();
            this.button_ConnectServe = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.panList = new System.Windows.Forms.Panel();
            this.lblUserPassword = new System.Windows.Forms.Label();
            this.picUserPassword = new System.Windows.Forms.PictureBox();
            this.lblConnectServer = new System.Windows.Forms.Label();
            this.lblSetGprs = new System.Windows.Forms.Label();
            this.picConnectServer = new System.Windows.Forms.PictureBox();
            this.picSetGprs = new System.Windows.Forms.PictureBox();
            this.picOpen = new System.Windows.Forms.PictureBox();
            this.lblOpen = new System.Windows.Forms.Label();
            this.imageList_OKCANCEL = new System.Windows.Forms.ImageList();
            this.imgState = new System.Windows.Forms.ImageList();
            this.panel_SetForm.SuspendLayout();
            this.panTrimble.SuspendLayout();
            this.panQUADATIA.SuspendLayout();
            this.panel_StateForm.SuspendLayout();
            this.panMenu.SuspendLayout();
            this.panList.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtUser
            // 
            resources.ApplyResources(this.txtUser, "txtUser");
            this.txtUser.Name = "txtUser";
            this.txtUser.GotFocus += new System.EventHandler(this.txtUser_GotFocus);
            this.txtUser.LostFocus += new System.EventHandler(this.txtUser_LostFocus);
            // 
            // pictureBox_HIDE
            // 
            resources.ApplyResources(this.pictureBox_HIDE, "pictureBox_HIDE");
            this.pictureBox_HIDE.Name = "pictureBox_HIDE";
            this.pictureBox_HIDE.Click += new System.EventHandler(this.pictureBox_HIDE_Click);
            // 
            // label_State
            // 
            this.label_State.ForeColor = System.Drawing.Color.Blue;
            resources.ApplyResources(this.label_State, "label_State");
            this.label_State.Name = "label_State";
            // 
            // panel_SetForm
            // 
            this.panel_SetForm.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.panel_SetForm.Controls.Add(this.cbo_DWFormat);
            this.panel_SetForm.Controls.Add(this.panTrimble);
            this.panel_SetForm.Controls.Add(this.panQUADATIA);
            this.panel_SetForm.Controls.Add(this.label_DWFormat);
            this.panel_SetForm.Controls.Add(this.button_Cancel);
            this.panel_SetForm.Controls.Add(this.buttonSet);
            this.panel_SetForm.Controls.Add(this.cboNet);
            this.panel_SetForm.Controls.Add(this.cboPort);
            this.panel_SetForm.Controls.Add(this.cmbConnectionName);
            this.panel_SetForm.Controls.Add(this.cboIP);
            this.panel_SetForm.Controls.Add(this.label1);
            this.panel_SetForm.Controls.Add(this.labPort);
            this.panel_SetForm.Controls.Add(this.label4);
            this.panel_SetForm.Controls.Add(this.labIP);
            resources.ApplyResources(this.panel_SetForm, "panel_SetForm");
            this.panel_SetForm.Name = "panel_SetForm";
            // 
            // cbo_DWFormat
            // 
            this.cbo_DWFormat.Items.Add(resources.GetString("cbo_DWFormat.Items"));
            this.cbo_DWFormat.Items.Add(resources.GetString("cbo_DWFormat.Items1"));
            this.cbo_DWFormat.Items.Add(resources.GetString("cbo_DWFormat.Items2"));
            this.cbo_DWFormat.Items.Add(resources.GetString("cbo_DWFormat.Items3"));
            this.cbo_DWFormat.Items.Add(resources.GetString("cbo_DWFormat.Items4"));
            resources.ApplyResources(this.cbo_DWFormat, "cbo_DWFormat");
            this.cbo_DWFormat.Name = "cbo_DWFormat";
            // 
            // panTrimble
            // 
            this.panTrimble.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.panTrimble.Controls.Add(this.lblDGPSMode);
            this.panTrimble.Controls.Add(this.button_SN);
            this.panTrimble.Controls.Add(this.txtUser);
            this.panTrimble.Controls.Add(this.cboDGPSMode);
            this.panTrimble.Controls.Add(this.label7);
            this.panTrimble.Controls.Add(this.cboNode);
            this.panTrimble.Controls.Add(this.txtPassWord);
            this.panTrimble.Controls.Add(this.label6);
            this.panTrimble.Controls.Add(this.label8);
            resources.ApplyResources(this.panTrimble, "panTrimble");
            this.panTrimble.Name = "panTrimble";
            // 
            // lblDGPSMode
            // 
            resources.ApplyResources(this.lblDGPSMode, "lblDGPSMode");
            this.lblDGPSMode.Name = "lblDGPSMode";
            // 
            // button_SN
            // 
            this.button_SN.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.button_SN, "button_SN");
            this.button_SN.Name = "button_SN";
            this.button_SN.Click += new System.EventHandler(this.button_SN_Click);
            // 
            // cboDGPSMode
            // 
            this.cboDGPSMode.Items.Add(resources.GetString("cboDGPSMode.Items"));
            this.cboDGPSMode.Items.Add(resources.GetString("cboDGPSMode.Items1"));
            resources.ApplyResources(this.cboDGPSMode, "cboDGPSMode");
            this.cboDGPSMode.Name = "cboDGPSMode";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // cboNode
            // 
            this.cboNode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            resources.ApplyResources(this.cboNode, "cboNode");
            this.cboNode.Items.Add(resources.GetString("cboNode.Items"));
            this.cboNode.Name = "cboNode";
            this.cboNode.LostFocus += new System.EventHandler(this.cboNode_LostFocus);
            this.cboNode.SelectedIndexChanged += new System.EventHandler(this.cboNode_SelectedIndexChanged);
            this.cboNode.GotFocus += new System.EventHandler(this.cboNode_GotFocus);
            // 
            // txtPassWord
            // 
            resources.ApplyResources(this.txtPassWord, "txtPassWord");
            this.txtPassWord.Name = "txtPassWord";
            this.txtPassWord.GotFocus += new System.EventHandler(this.txtPassWord_GotFocus);
            this.txtPassWord.LostFocus += new System.EventHandler(this.txtPassWord_LostFocus);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // panQUADATIA
            // 
            this.panQUADATIA.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.panQUADATIA.Controls.Add(this.button_SNZHD);
            this.panQUADATIA.Controls.Add(this.label10);
            this.panQUADATIA.Controls.Add(this.textBox_AENumber);
            this.panQUADATIA.Controls.Add(this.label3);
            this.panQUADATIA.Controls.Add(this.cboWork);
            this.panQUADATIA.Controls.Add(this.cboUser);
            this.panQUADATIA.Controls.Add(this.label2);
            resources.ApplyResources(this.panQUADATIA, "panQUADATIA");
            this.panQUADATIA.Name = "panQUADATIA";
            // 
            // button_SNZHD
            // 
            this.button_SNZHD.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.button_SNZHD, "button_SNZHD");
            this.button_SNZHD.Name = "button_SNZHD";
            this.button_SNZHD.Click += new System.EventHandler(this.button_SNZHD_Click);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // textBox_AENumber
            // 
            resources.ApplyResources(this.textBox_AENumber, "textBox_AENumber");
            this.textBox_AENumber.Name = "textBox_AENumber";
            this.textBox_AENumber.GotFocus += new System.EventHandler(this.textBox_AENumber_GotFocus);
            this.textBox_AENumber.LostFocus += new System.EventHandler(this.textBox_AENumber_LostFocus);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cboWork
            // 
            this.cboWork.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cboWork.Items.Add(resources.GetString("cboWork.Items"));
            this.cboWork.Items.Add(resources.GetString("cboWork.Items1"));
            this.cboWork.Items.Add(resources.GetString("cboWork.Items2"));
            resources.ApplyResources(this.cboWork, "cboWork");
            this.cboWork.Name = "cboWork";
            this.cboWork.LostFocus += new System.EventHandler(this.cboWork_LostFocus);
            this.cboWork.GotFocus += new System.EventHandler(this.cboWork_GotFocus);
            // 
            // cboUser
            // 
            this.cboUser.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cboUser.Items.Add(resources.GetString("cboUser.Items"));
            this.cboUser.Items.Add(resources.GetString("cboUser.Items1"));
            this.cboUser.Items.Add(resources.GetString("cboUser.Items2"));
            resources.ApplyResources(this.cboUser, "cboUser");
            this.cboUser.Name = "cboUser";
            this.cboUser.LostFocus += new System.EventHandler(this.cboUser_LostFocus);
            this.cboUser.GotFocus += new System.EventHandler(this.cboUser_GotFocus);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label_DWFormat
            // 
            resources.ApplyResources(this.label_DWFormat, "label_DWFormat");
            this.label_DWFormat.Name = "label_DWFormat";
            // 
            // button_Cancel
            // 
            this.button_Cancel.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.button_Cancel, "button_Cancel");
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // buttonSet
            // 
            this.buttonSet.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.buttonSet.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonSet, "buttonSet");
            this.buttonSet.Name = "buttonSet";
            this.buttonSet.Click += new System.EventHandler(this.buttonSet_Click);
            // 
            // cboNet
            // 
            this.cboNet.Items.Add(resources.GetString("cboNet.Items"));
            this.cboNet.Items.Add(resources.GetString("cboNet.Items1"));
            this.cboNet.Items.Add(resources.GetString("cboNet.Items2"));
            resources.ApplyResources(this.cboNet, "cboNet");
            this.cboNet.Name = "cboNet";
            this.cboNet.SelectedIndexChanged += new System.EventHandler(this.cboNet_SelectedIndexChanged);
            // 
            // cboPort
            // 
            this.cboPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cboPort.Items.Add(resources.GetString("cboPort.Items"));
            this.cboPort.Items.Add(resources.GetString("cboPort.Items1"));
            resources.ApplyResources(this.cboPort, "cboPort");
            this.cboPort.Name = "cboPort";
            this.cboPort.LostFocus += new System.EventHandler(this.cboPort_LostFocus);
            this.cboPort.GotFocus += new System.EventHandler(this.cboPort_GotFocus);
            // 
            // cmbConnectionName
            // 
            this.cmbConnectionName.Items.Add(resources.GetString("cmbConnectionName.Items"));
            resources.ApplyResources(this.cmbConnectionName, "cmbConnectionName");
            this.cmbConnectionName.Name = "cmbConnectionName";
            // 
            // cboIP
            // 
            this.cboIP.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cboIP.Items.Add(resources.GetString("cboIP.Items"));
            resources.ApplyResources(this.cboIP, "cboIP");
            this.cboIP.Name = "cboIP";
            this.cboIP.LostFocus += new System.EventHandler(this.cboIP_LostFocus);
            this.cboIP.GotFocus += new System.EventHandler(this.cboIP_GotFocus);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labPort
            // 
            resources.ApplyResources(this.labPort, "labPort");
            this.labPort.Name = "labPort";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // labIP
            // 
            resources.ApplyResources(this.labIP, "labIP");
            this.labIP.Name = "labIP";
            // 
            // panel_StateForm
            // 
            this.panel_StateForm.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.panel_StateForm.Controls.Add(this.button_Set);
            this.panel_StateForm.Controls.Add(this.panMenu);
            this.panel_StateForm.Controls.Add(this.button_ConnectServe);
            this.panel_StateForm.Controls.Add(this.progressBar1);
            this.panel_StateForm.Controls.Add(this.panList);
            resources.ApplyResources(this.panel_StateForm, "panel_StateForm");
            this.panel_StateForm.Name = "panel_StateForm";
            // 
            // button_Set
            // 
            this.button_Set.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.button_Set, "button_Set");
            this.button_Set.Name = "button_Set";
            this.button_Set.Click += new System.EventHandler(this.button_Set_Click);
            // 
            // panMenu
            // 
            this.panMenu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.panMenu.Controls.Add(this.pictureBox_HIDE);
            this.panMenu.Controls.Add(this.label9);
            this.panMenu.Controls.Add(this.pictureBox_EXIT);
            resources.ApplyResources(this.panMenu, "panMenu");
            this.panMenu.Name = "panMenu";
            // 
            // label9
            // 
            this.label9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // pictureBox_EXIT
            // 
            resources.ApplyResources(this.pictureBox_EXIT, "pictureBox_EXIT");
            this.pictureBox_EXIT.Name = "pictureBox_EXIT";
            this.pictureBox_EXIT.Click += new System.EventHandler(this.pictureBox_EXIT_Click);
            // 
            // button_ConnectServe
            // 
            this.button_ConnectServe.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.button_ConnectServe, "button_ConnectServe");
            this.button_ConnectServe.Name = "button_ConnectServe";
            this.button_ConnectServe.Click += new System.EventHandler(this.button_ConnectServe_Click);
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            // 
            // panList
            // 
            this.panList.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.panList.Controls.Add(this.label_State);
            this.panList.Controls.Add(this.lblUserPassword);
            this.panList.Controls.Add(this.picUserPassword);
            this.panList.Controls.Add(this.lblConnectServer);
            this.panList.Controls.Add(this.lblSetGprs);
            this.panList.Controls.Add(this.picConnectServer);
            this.panList.Controls.Add(this.picSetGprs);
            this.panList.Controls.Add(this.picOpen);
            this.panList.Controls.Add(this.lblOpen);
            resources.ApplyResources(this.panList, "panList");
            this.panList.Name = "panList";
            // 
            // lblUserPassword
            // 
            resources.ApplyResources(this.lblUserPassword, "lblUserPassword");
            this.lblUserPassword.Name = "lblUserPassword";
            // 
            // picUserPassword
            // 
            resources.ApplyResources(this.picUserPassword, "picUserPassword");
            this.picUserPassword.Name = "picUserPassword";
            // 
            // lblConnectServer
            // 
            resources.ApplyResources(this.lblConnectServer, "lblConnectServer");
            this.lblConnectServer.Name = "lblConnectServer";
            // 
            // lblSetGprs
            // 
            resources.ApplyResources(this.lblSetGprs, "lblSetGprs");
            this.lblSetGprs.Name = "lblSetGprs";
            // 
            // picConnectServer
            // 
            resources.ApplyResources(this.picConnectServer, "picConnectServer");
            this.picConnectServer.Name = "picConnectServer";
            // 
            // picSetGprs
            // 
            resources.ApplyResources(this.picSetGprs, "picSetGprs");
            this.picSetGprs.Name = "picSetGprs";
            // 
            // picOpen
            // 
            resources.ApplyResources(this.picOpen, "picOpen");
            this.picOpen.Name = "picOpen";
            // 
            // lblOpen
            // 
            resources.ApplyResources(this.lblOpen, "lblOpen");
            this.lblOpen.Name = "lblOpen";
            // 
            // imageList_OKCANCEL
            // 
            resources.ApplyResources(this.imageList_OKCANCEL, "imageList_OKCANCEL");
            this.imageList_OKCANCEL.Images.Clear();
            this.imageList_OKCANCEL.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.imageList_OKCANCEL.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.imageList_OKCANCEL.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            this.imageList_OKCANCEL.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
            // 
            // imgState
            // 
            resources.ApplyResources(this.imgState, "imgState");
            this.imgState.Images.Clear();
            this.imgState.Images.Add(((System.Drawing.Image)(resources.GetObject("resource4"))));
            this.imgState.Images.Add(((System.Drawing.Image)(resources.GetObject("resource5"))));
            this.imgState.Images.Add(((System.Drawing.Image)(resources.GetObject("resource6"))));
            // 
            // FrmGPRSSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.ControlBox = false;
            this.Controls.Add(this.panel_StateForm);
            this.Controls.Add(this.panel_SetForm);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmGPRSSet";
            this.Load += new System.EventHandler(this.FrmGPRSSet_Load);
            this.panel_SetForm.ResumeLayout(false);
            this.panTrimble.ResumeLayout(false);
            this.panQUADATIA.ResumeLayout(false);
            this.panel_StateForm.ResumeLayout(false);
            this.panMenu.ResumeLayout(false);
            this.panList.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
      
    }
}
