/*
 * Queries a connected device for downloadable file names and downloads a chosen file. It also
 * lists and opens what has arrived in a local folder. Outgoing packets are handed to the static
 * CEventFm.DoUpGISData, and its answers come back through CEventFm_answerUpGis, which queues every
 * UI change with BeginInvoke. The constructor subscribes to GPS positions, and each fix refreshes
 * m_B and m_L for the query packet. btnQuery subscribes to answers, btnDownLoad toggles
 * m_isDownLoad, and Exit unsubscribes both handlers before closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using GpsCommon;

namespace QSurvey
{
    public class FrmDownLoadFiles : Form
    {
        #region 成员变量

        /// <summary>
        /// True from the moment a file request is sent until a completion answer or a cancel. It
        /// drives the download button's text and whether Exit asks before closing.
        /// </summary>
        bool m_isDownLoad = false;//决定“开始下载”/“停止下载状态”
        /// <summary>
        /// Latest B and L taken from Blh84. They stay 0.0 until a fix arrives, and that value is
        /// what the query packet carries until then.
        /// </summary>
        private double m_B = 0.0;
        private double m_L = 0.0;

        private delegate void UpdateUI(string strData);//定义跨线程委托
        /// <summary>
        /// Reassigned before each BeginInvoke. A queued call keeps the delegate it was given, so
        /// reassigning the field afterwards does not change calls already queued.
        /// </summary>
        UpdateUI m_updateUI;
        #endregion

        #region 界面控件

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.DateTimePicker dateTimePicker1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker dateTimePicker2;
        private System.Windows.Forms.ComboBox cboName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnQuery;
        private System.Windows.Forms.Button btnDownLoad;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.Button btnView;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;

        #endregion

        /// <summary>
        /// If the value names an existing file, it is stored as is. Otherwise CreateDirectory runs
        /// first, which does nothing for a directory that already exists, and then the path is
        /// stored.
        /// </summary>
        public string FilePath
        {
            get { return m_strFilePath; }
            set {
                if (File.Exists(value))
                {
                    this.m_strFilePath = value; 
                }
                else
                {
                    Directory.CreateDirectory(value);
                    this.m_strFilePath = value;
                }
            }
        }
        /// <summary>
        /// Local download folder read by UpdateUIListView, btnView_Click and OpenFile.
        /// </summary>
        private string m_strFilePath = @"\Disk\手簿作业成果\LegalFiles";

        public FrmDownLoadFiles()
        {
            InitializeComponent();

            this.picClose.Image = global::QSurvey.Properties.Resources.cancel;
            this.picOK.Image = global::QSurvey.Properties.Resources.OK;

            // Default query range runs from three days before today to today, both at midnight,
            // replacing the date set in InitializeComponent.
            this.dateTimePicker1.Value = System.DateTime.Now.Date.AddDays(-3);
            this.dateTimePicker2.Value = System.DateTime.Now.Date;

            //事件注册
            GpsCommon.GpsOperate.Instance.ReceivePosition += new GpsCommon.GpsOperate.ReceivePositionEventHandler(Instance_ReceivePosition);
        }

        private void FrmDownLoadFiles_Load(object sender, EventArgs e)
        {
            // Fills the list from the local folder; UpdateUIListView ignores its argument.
            this.UpdateUIListView("");
        }

        /// <summary>
        /// 更新界面进度条
        /// </summary>
        /// <param name="strData">命令字</param>
        private void UpdateUIProgress(string strData)
        {
            // The first start answer shows the bar at 0, and later ones step it by 20 modulo
            // Maximum. With a Maximum of 100 it cycles 20, 40, 60, 80, 0, so it signals activity
            // rather than a real percentage.
            if (strData == "0x090a0023")//开始下载
            {
                if (!this.progressBar1.Visible)
                {
                    this.progressBar1.Value = 0;
                    this.progressBar1.Visible = true;
                }
                else
                {
                    int temp = (this.progressBar1.Value + 20) % this.progressBar1.Maximum;
                    this.progressBar1.Value = temp;
                }
            }
            else//"0x090a0024"下载结束
            {
                // Any other command string counts as finished: the bar is hidden, the button
                // resets, the flag clears and a message is shown.
                this.progressBar1.Value = this.progressBar1.Maximum;
                this.progressBar1.Visible = false;
                this.btnDownLoad.Text = "开始下载";
                this.m_isDownLoad = false;
                System.Windows.Forms.MessageBox.Show("下载完成！");
            }
        }

        /// <summary>
        /// 更新界面文件名下拉框数据
        /// </summary>
        /// <param name="strData">文件名字符串，用逗号隔开</param>
        private void UpdateUIFilesName(string strData)
        {
            // An empty string leaves the combo untouched. Otherwise its items are replaced, for
            // example "a.zip,b.zip" gives two items with "a.zip" selected.
            if (strData != "")
            {
                this.cboName.Items.Clear();
                string[] temp = strData.Split(',');
                for (int i = 0; i < temp.Length; i++)
                {
                    this.cboName.Items.Add(temp[i]);
                }
                this.cboName.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// 更新界面ListView数据
        /// </summary>
        /// <param name="strData">未使用</param>
        private void UpdateUIListView(string strData)
        {
            // If the folder is missing it is created and the list is left as it was, without being
            // cleared.
            if (Directory.Exists(this.m_strFilePath))
            {
                this.listView1.BeginUpdate();
                this.listView1.Items.Clear();
                // Directories come first, then files, each as a name and modification-time pair.
                string[][] strTemp = GetFilesInfo(this.m_strFilePath);
                for (int i = 0; i < strTemp.Length; i++)
                {
                    ListViewItem item = new ListViewItem();
                    item.Text = strTemp[i][0];
                    item.SubItems.Add(strTemp[i][1]);
                    this.listView1.Items.Add(item);
                }
                this.listView1.EndUpdate();
            }
            else
            {
                Directory.CreateDirectory(this.m_strFilePath);
            }
        }

        private void Exit()
        {
            // While downloading, answering No keeps the form open with both subscriptions intact.
            // Answering Yes sends the cancel packet before the handlers are removed and the form
            // closes.
            if (this.m_isDownLoad)
            {
                DialogResult answer = System.Windows.Forms.MessageBox.Show("文件下载中，中断文件下载将取消所有下载文件，后续再下载将从第一个文件开始，确定要中断下载吗？","中断下载", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (answer != DialogResult.Yes)
                {
                    return;
                }
                byte[] bytCancel = this.GetCancelCommand();
                CEventFm.DoUpGISData("中断文件下载", bytCancel);
                this.m_isDownLoad = false;
            }
            //事件释放
            CEventFm.answerUpGis -= new CEventFm.AnswerUpGIS(CEventFm_answerUpGis);
            // Removing the handlers stops the static CEventFm and the GpsOperate singleton from
            // calling into a closed form. A new delegate instance removes the old one because
            // delegate equality compares target and method.
            GpsCommon.GpsOperate.Instance.ReceivePosition -= new GpsCommon.GpsOperate.ReceivePositionEventHandler(Instance_ReceivePosition);

            this.Close();
        }

        #region 控件 响应事件

        /// <summary>
        /// The OK and close icons both go through Exit, so both get the same cancel prompt.
        /// </summary>
        private void picOK_Click(object sender, EventArgs e)
        {
            this.Exit();
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            this.Exit();
        }

        /// <summary>
        /// 按时间查询文件
        /// </summary>
        private void btnQuery_Click(object sender, EventArgs e)
        {
            // Nothing is sent unless CGbParas.m_IsUpGISData is set. Removing the handler before
            // adding it keeps exactly one subscription however often Query is clicked; without
            // that, each answer would be handled once per click.
            if (CGbParas.m_IsUpGISData)
            {
                CEventFm.answerUpGis -= new CEventFm.AnswerUpGIS(CEventFm_answerUpGis);
                CEventFm.answerUpGis += new CEventFm.AnswerUpGIS(CEventFm_answerUpGis);
                byte[] bytData = this.GetFileNameBytes();
                CEventFm.DoUpGISData("查询配合文件名字", bytData);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("UP3000未连接！");
            }
        }

        /// <summary>
        /// 浏览本地文件
        /// </summary>
        private void btnView_Click(object sender, EventArgs e)
        {
            // The focused row's text is joined to the local folder. The row may be a .Zip package
            // or a directory, and OpenFile handles both.
            if (this.listView1.FocusedItem != null)
            {
                int i=this.listView1.FocusedItem.Index;

                string strFile = this.m_strFilePath + @"\" + this.listView1.Items[i].Text;
                this.OpenFile(strFile);
            }
        }

        /// <summary>
        /// DownLoad 按钮
        /// </summary>
        private void btnDownLoad_Click(object sender, EventArgs e)
        {
            if (CGbParas.m_IsUpGISData)
            {
                // One button both starts and stops. An empty combo text blocks the start.
                if (!m_isDownLoad)//“开始下载”
                {
                    if (this.cboName.Text == "")
                    {
                        MessageBox.Show(Properties.Resources.SelectFileName);
                        return;
                    }
                    // The flag and button text flip as soon as the request is sent, not when an
                    // answer arrives.
                    byte[] bytData = this.GetDiffFile();
                    CEventFm.DoUpGISData("文件数据请求", bytData);
                    this.btnDownLoad.Text = "停止下载";
                    this.m_isDownLoad = true;
                }
                else//“停止下载”
                {
                    byte[] bytData = this.GetCancelCommand();
                    CEventFm.DoUpGISData("中断文件下载", bytData);
                    this.btnDownLoad.Text = "开始下载";
                    this.m_isDownLoad = false;
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("UP3000未连接！");
            }
        }

        #endregion
        /// <summary>
        /// FrmUpGISData界面应答数据相应事件
        /// </summary>
        void CEventFm_answerUpGis(string objType, string answer, byte[] answerMsg)
        {
            try
            {
                // The answer begins with a 4-byte integer, and the bytes after it are UTF-8
                // comma-separated names copied from offset 4. A message shorter than 4 bytes makes
                // BitConverter throw, and the catch shows the stack trace.
                if (objType == "查询配合文件名字")
                {
                    //第一步，获取返回的参数值项数
                    int paraLength = BitConverter.ToInt32(answerMsg, 0);

                    //第二步，获取各个参数值填入
                    byte[] bytFileNames = this.GetPartOfBytes(answerMsg, 4, answerMsg.Length - 4);
                    string strFileNames = Encoding.UTF8.GetString(bytFileNames, 0, bytFileNames.Length);
                    this.m_updateUI = this.UpdateUIFilesName;
                    this.BeginInvoke(this.m_updateUI, new object[] { strFileNames });
                }
                else if (objType == "文件数据请求")
                {
                    if (answer == "失败")
                    {
                        MessageBox.Show("文件数据请求应答异常，请重新下载！");
                    }
                }
                else if (objType == "中断文件下载")
                {
                    // One answer text advances the bar, and two others finish it. The last of
                    // those also refreshes the list, since the file is then in the local folder.
                    if (answer == "文件未下载完成，去掉文件的后缀名，然后取消传输")
                    {
                        this.m_updateUI = this.UpdateUIProgress;
                        this.BeginInvoke(this.m_updateUI, new object[] { "0x090a0023" });//开始下载
                    }
                    else if (answer == "数据接收方向主机发送响应")
                    {
                        this.m_updateUI = this.UpdateUIProgress;
                        this.BeginInvoke(this.m_updateUI, new object[] { "0x090a0024" });//下载完成
                    }
                    else if (answer == "接收完成切换到内存盘：如果用户选择中断，那么目录为/Disk/数据时间/原始数据")
                    {
                        this.m_updateUI = this.UpdateUIProgress;
                        this.BeginInvoke(this.m_updateUI, new object[] { "0x090a0024" });//下载完成
                        this.m_updateUI = this.UpdateUIListView;
                        this.BeginInvoke(this.m_updateUI, new object[] { "" });//刷新界面ListView
                    }
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.StackTrace);
            }
        }

        #region 接收GPS 位置信息

        /// <summary>
        /// Fixes whose PositionType is None are ignored, so the previous B and L are kept.
        /// </summary>
        private void Instance_ReceivePosition(QUADATIA.CommunicationLibrary.GpsPoint m)
        {
            if (m.PositionType != QUADATIA.GpsPositionType.None)
            {
                this.m_B = m.Blh84.B;
                this.m_L = m.Blh84.L;
            }
        }
        
        #endregion
        
        /// <summary>
        /// 生成查询文件信息的命令
        /// </summary>
        private byte[] GetFileNameBytes()
        {
            // All three builders share one layout: header, 4-byte command code, payload, CR LF,
            // then a 4-byte total length inserted at byte offset 8. The length counts itself,
            // hence the +4. For example, a cancel packet with an h-byte header has h+4+4+2 bytes
            // before insertion, so it reports h+14.
            List<byte> bytList = new List<byte>();//存储数据的List
            bytList.Clear();
            bytList.TrimExcess();

            //1.添加数据头
            bytList.AddRange(CGbParas.bytHeaderData);

            //2.添加指令码
            int iCodeValue = 0x00010013;
            bytList.AddRange(BitConverter.GetBytes(iCodeValue));

            //3.添加要请求的数据（时间段 经纬度范围）
            DateTime dt1 = this.dateTimePicker1.Value;//开始时间
            // Dates are packed as Year*10000+Month*100+Day, so month 3, day 5 of year Y becomes
            // Y*10000+305.
            int iStartDate = dt1.Year * 10000 + dt1.Month * 100 + dt1.Day;
            bytList.AddRange(BitConverter.GetBytes(iStartDate));
            // The time fields are always 0, so only whole days reach the device.
            int iStartTime = 0;
            bytList.AddRange(BitConverter.GetBytes(iStartTime));

            DateTime dt2 = this.dateTimePicker2.Value;//结束时间
            int iEndDate = dt2.Year * 10000 + dt2.Month * 100 + dt2.Day;
            bytList.AddRange(BitConverter.GetBytes(iEndDate));
            int iEndTime = 0;
            bytList.AddRange(BitConverter.GetBytes(iEndTime));

            // B then L, each as an 8-byte double in machine byte order.
            bytList.AddRange(BitConverter.GetBytes(m_B));
            bytList.AddRange(BitConverter.GetBytes(m_L));

            //4.添加包尾
            bytList.Add(0x0d);
            bytList.Add(0x0a);

            //5.设置整个包的长度
            int iPackageLength = bytList.Count + 4;
            bytList.InsertRange(8, BitConverter.GetBytes(iPackageLength));

            return bytList.ToArray();
        }
        /// <summary>
        /// 生成请求下载文件的命令
        /// </summary>
        private byte[] GetDiffFile()
        {
            List<byte> bytList = new List<byte>();//存储数据的List
            bytList.Clear();
            bytList.TrimExcess();

            //1.添加数据头
            bytList.AddRange(CGbParas.bytHeaderData);

            //2.添加指令码
            int iCodeValue = 0x00010014;
            bytList.AddRange(BitConverter.GetBytes(iCodeValue));

            //3.添加要请求的数据（文件名）
            bytList.AddRange(Encoding.UTF8.GetBytes(this.cboName.Text));

            //4.添加包尾
            bytList.Add(0x0d);
            bytList.Add(0x0a);

            //5.设置整个包的长度
            int iPackageLength = bytList.Count + 4;
            bytList.InsertRange(8, BitConverter.GetBytes(iPackageLength));

            return bytList.ToArray();
        }
        private byte[] GetCancelCommand()
        {
            List<byte> bytList = new List<byte>();//存储数据的List
            bytList.Clear();
            bytList.TrimExcess();

            //1.添加数据头
            bytList.AddRange(CGbParas.bytHeaderData);

            //2.添加指令码
            int iCodeValue = 0x00010006;
            bytList.AddRange(BitConverter.GetBytes(iCodeValue));

            //3.添加要请求的数据
            int iValue = 3;
            bytList.AddRange(BitConverter.GetBytes(iValue));

            //4.添加包尾
            bytList.Add(0x0d);
            bytList.Add(0x0a);

            //5.设置整个包的长度
            int iPackageLength = bytList.Count + 4;
            bytList.InsertRange(8, BitConverter.GetBytes(iPackageLength));

            return bytList.ToArray();
        }

        
        //获取目录信息
        private string[][] GetFilesInfo(string strFilePath)
        {
            // Each row is [name, LastWriteTime as a string], consumed by UpdateUIListView.
            List<string[]> str = new List<string[]>();

            DirectoryInfo dy = new DirectoryInfo(strFilePath);
            DirectoryInfo[] dys = dy.GetDirectories();
            FileInfo[] fis = dy.GetFiles();
            if (dys.Length > 0)
            {
                foreach (DirectoryInfo dyinfo in dys)
                {
                    string[] strNames = new string[2];
                    strNames[0] = dyinfo.Name;
                    strNames[1] = dyinfo.LastWriteTime.ToString();
                    str.Add(strNames);
                }
            }
            if (fis.Length > 0)
            {
                foreach (FileInfo fi in fis)
                {
                    string[] strNames = new string[2];
                    strNames[0] = fi.Name;
                    strNames[1] = fi.LastWriteTime.ToString();
                    str.Add(strNames);
                }
            }
            return str.ToArray();
        }

        /// <summary>
        /// 获取指定段数据
        /// </summary>
        /// <param name="bytData">源数据</param>
        /// <param name="iStart">起始位置</param>
        /// <param name="iLength">长度</param>
        /// <returns>截取的数据</returns>
        private byte[] GetPartOfBytes(byte[] bytData, int iStart, int iLength)
        {
            // Copies iLength bytes starting at iStart. If that range runs past the source, the
            // indexer throws.
            byte[] bytTemp = new byte[iLength];
            for (int i = 0; i < iLength; i++)
            {
                bytTemp[i] = bytData[iStart + i];
            }
            return bytTemp;
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="strPath">文件或目录路径</param>
        private void OpenFile(string strPath)
        {
            try
            {
                string[] strFile;
                // Only an exact ".Zip" extension takes the unzip path; the comparison is
                // case-sensitive. Every other entry is treated as a directory, and any exception
                // in either branch ends in the catch message.
                if (Path.GetExtension(strPath) == ".Zip")
                {
                    // A folder named after the package is created, but UnZip is given the
                    // package's parent directory. Only its returned paths are used afterwards.
                    string strDirectory = Path.GetDirectoryName(strPath) + @"\" + Path.GetFileNameWithoutExtension(strPath);
                    if (!Directory.Exists(strDirectory))
                    {
                        Directory.CreateDirectory(strDirectory);
                    }
                    strFile = ZipClass.UnZip(strPath, Path.GetDirectoryName(strPath));//解压缩文件包
                }
                else
                {
                    strFile = Directory.GetFiles(strPath);
                }
                if (strFile.Length > 0)
                {
                    // Searches the folder of the first returned file for DiffData_* entries. If
                    // any exist, the first opens in ztreader; otherwise that folder opens in
                    // explorer.
                    string[] strFiles = Directory.GetFiles(Path.GetDirectoryName(strFile[0]), "DiffData_*");
                    if (strFiles.Length > 0)
                    {
                        System.Diagnostics.Process.Start(@"\Windows\ztreader.exe", strFiles[0]);
                    }
                    else
                    {
                        System.Diagnostics.Process.Start(@"\windows\explorer.exe", Path.GetDirectoryName(strFile[0]));
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("无下载文件！");
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("请选择正确文件！");
            }
        }

        /// <summary>
        /// Releases designer components only when called with disposing set to true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 界面布局

        /// <summary>
        /// Designer layout. The date stored here for dateTimePicker1 is replaced in the
        /// constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtSplit = new System.Windows.Forms.TextBox();
            this.picOK = new System.Windows.Forms.PictureBox();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.dateTimePicker2 = new System.Windows.Forms.DateTimePicker();
            this.cboName = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnQuery = new System.Windows.Forms.Button();
            this.btnDownLoad = new System.Windows.Forms.Button();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.btnView = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(3, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(136, 16);
            this.label1.Text = "文件下载";
            // 
            // txtSplit
            // 
            this.txtSplit.BackColor = System.Drawing.Color.Gray;
            this.txtSplit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSplit.Location = new System.Drawing.Point(1, 24);
            this.txtSplit.Multiline = true;
            this.txtSplit.Name = "txtSplit";
            this.txtSplit.Size = new System.Drawing.Size(162, 1);
            this.txtSplit.TabIndex = 31;
            // 
            // picOK
            // 
            this.picOK.Location = new System.Drawing.Point(187, 2);
            this.picOK.Name = "picOK";
            this.picOK.Size = new System.Drawing.Size(24, 24);
            this.picOK.Click += new System.EventHandler(this.picOK_Click);
            // 
            // picClose
            // 
            this.picClose.Location = new System.Drawing.Point(213, 2);
            this.picClose.Name = "picClose";
            this.picClose.Size = new System.Drawing.Size(24, 24);
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.dateTimePicker1.Location = new System.Drawing.Point(2, 29);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new System.Drawing.Size(113, 22);
            this.dateTimePicker1.TabIndex = 34;
            this.dateTimePicker1.Value = new System.DateTime(2010, 10, 25, 0, 0, 0, 0);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(115, 28);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(7, 20);
            this.label2.Text = "-";
            // 
            // dateTimePicker2
            // 
            this.dateTimePicker2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.dateTimePicker2.Location = new System.Drawing.Point(125, 29);
            this.dateTimePicker2.Name = "dateTimePicker2";
            this.dateTimePicker2.Size = new System.Drawing.Size(113, 22);
            this.dateTimePicker2.TabIndex = 34;
            // 
            // cboName
            // 
            this.cboName.Location = new System.Drawing.Point(1, 76);
            this.cboName.Name = "cboName";
            this.cboName.Size = new System.Drawing.Size(109, 23);
            this.cboName.TabIndex = 36;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(2, 57);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 15);
            this.label3.Text = "文件名称";
            // 
            // btnQuery
            // 
            this.btnQuery.Location = new System.Drawing.Point(175, 53);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(63, 22);
            this.btnQuery.TabIndex = 38;
            this.btnQuery.Text = "查询";
            this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
            // 
            // btnDownLoad
            // 
            this.btnDownLoad.Location = new System.Drawing.Point(175, 76);
            this.btnDownLoad.Name = "btnDownLoad";
            this.btnDownLoad.Size = new System.Drawing.Size(63, 23);
            this.btnDownLoad.TabIndex = 38;
            this.btnDownLoad.Text = "下载";
            this.btnDownLoad.Click += new System.EventHandler(this.btnDownLoad_Click);
            // 
            // listView1
            // 
            this.listView1.Columns.Add(this.columnHeader1);
            this.listView1.Columns.Add(this.columnHeader2);
            this.listView1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.listView1.Location = new System.Drawing.Point(2, 101);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(236, 195);
            this.listView1.TabIndex = 39;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "文件名称";
            this.columnHeader1.Width = 100;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "修改时间";
            this.columnHeader2.Width = 120;
            // 
            // btnView
            // 
            this.btnView.Location = new System.Drawing.Point(111, 76);
            this.btnView.Name = "btnView";
            this.btnView.Size = new System.Drawing.Size(63, 23);
            this.btnView.TabIndex = 38;
            this.btnView.Text = "浏览";
            this.btnView.Click += new System.EventHandler(this.btnView_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(3, 299);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(234, 20);
            this.progressBar1.Visible = false;
            // 
            // FrmDownLoadFiles
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ClientSize = new System.Drawing.Size(240, 324);
            this.ControlBox = false;
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.btnView);
            this.Controls.Add(this.btnDownLoad);
            this.Controls.Add(this.btnQuery);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cboName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dateTimePicker2);
            this.Controls.Add(this.dateTimePicker1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.picClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmDownLoadFiles";
            this.Text = "文件下载";
            this.Load += new System.EventHandler(this.FrmDownLoadFiles_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
