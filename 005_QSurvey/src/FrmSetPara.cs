/*
 * Edits survey settings as a modal form. The constructor loads a working SetData copy through
 * OpSerial, and each category button opens a sub-dialog seeded with the current values, copying
 * the results back only when that dialog returns OK. Confirming serializes the copy, reloads the
 * global CGbParas.sdata from storage, and pushes the cutoff angle and age to the receiver through
 * GpsOperate. The tracker and receiver-type buttons skip SetData and write straight into CGbParas,
 * GISRoverGPS and the GpsSet file, and a tracker query ends by running the OK path itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUADATIACore.ZVWin32;
using CSharpAlgorithmLib;
using System.Threading;
using GpsCommon;
using MP3_Player;

namespace QSurvey
{
    /// <summary>
    /// Opened as a modal dialog: callers read DialogResult, and the tracker handler sets the public
    /// m_bChangeTrackPath flag for them to check.
    /// </summary>
    public class FrmSetPara : System.Windows.Forms.Form
    {
        #region 成员变量
        private IContainer components;
        private SaveFileDialog sfdNewDic;
        private Button btnUnit;
        private Button btnCapture;
        private Button btnDiff;
        private Button btnGps;
        private string m_dic = string.Empty;
        private Button btnSelect;
        private Button btnDetail;
        private Button btnStake;
        private Button btnLineStk;
        private PictureBox picCancel;
        private PictureBox picOK;
        private Label label5;
        private TextBox txtSplit;
        private Button btnGPSTracker;
        /// <summary>
        /// 修改跟踪路径标识位，为true时退出系统要保存此路径
        /// </summary>
        public bool m_bChangeTrackPath;
        private Button btnQTypeSet;
        /// <summary>
        /// Working copy shared by every sub-dialog handler. The initializer exists only so OpSerial
        /// can be called on it in the constructor, which replaces it. Nothing here reaches storage
        /// until picOK_Click serializes it.
        /// </summary>
        private SetData m_SystemSetData = new SetData();
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmSetPara()
        {
            InitializeComponent();
            // Enter and Escape go to the same handlers as the OK and Cancel pictures, so keyboard
            // and tap take one path.
            CHotKey HotKey = new CHotKey(this, true);
            //注册回车键
            HotKey.HotKeyMap.Add(Keys.Return, new EventHandler(this.picOK_Click));
            //注册ESC键
            HotKey.HotKeyMap.Add(Keys.Escape, new EventHandler(this.picCancel_Click));
            //初始化
            m_SystemSetData = m_SystemSetData.OpSerial();

            // Always disabled, which matches its empty click handler.
            this.btnUnit.Enabled = false;
            // Differential settings are offered only for this fixed list of receiver types, read
            // once from the global type when the form is built. Changing the type later through
            // btnQTypeSet does not re-evaluate this while the form stays open.
            if (CGbParas.m_QType == QType.青岛海达 ||
                CGbParas.m_QType == QType.华测g68 || CGbParas.m_QType == QType.华测gps206 ||
                CGbParas.m_QType == QType.华测gps306 || CGbParas.m_QType == QType.华测i30 ||
                CGbParas.m_QType == QType.南方9600 || CGbParas.m_QType == QType.南方s680 ||
                CGbParas.m_QType == QType.南方s82 || CGbParas.m_QType == QType.司南h32 ||
                CGbParas.m_QType == QType.中纬系列机型 || CGbParas.m_QType == QType.中纬z32 ||
                CGbParas.m_QType == QType.拓普康ams || CGbParas.m_QType == QType.拓普康hipX ||
                CGbParas.m_QType == QType.拓普康gr3)
            {
                this.btnDiff.Enabled = true;
            }
            else
            {
                this.btnDiff.Enabled = false;
            }

            //设置跟踪按钮是否可用
            if (FrmDiffWork.m_bHaveFile == false)
            {
                this.btnGPSTracker.Enabled = false;
            }
            else
            {
                this.btnGPSTracker.Enabled = true;
            }
        }
        #endregion

        #region 设置差分
        /// <summary>
        /// 设置差分
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件</param>
        private void btnDiff_Click(object sender, System.EventArgs e)
        {
            // For these receiver types the handler returns without opening any dialog, so their
            // differential settings cannot be changed here.
            if (CGbParas.m_QType == QType.国际海达 || CGbParas.m_QType == QType.海达系列)
            {

                return;
            }
            else if (CGbParas.m_QType == QType.拓普康hipperL)
            {

                return;
            }
            else
            {
                // Seeded with the auto/custom flag, both station numbers and the GNSS mode. The
                // four values are copied back only on OK, and the dialog is disposed either way.
                FrmSBASSet diffSet = new FrmSBASSet();
                //设置参数
                diffSet.SetParameter(m_SystemSetData.m_AutoORCustom, m_SystemSetData.m_StaNum_1,
                    m_SystemSetData.m_StaNum_2, m_SystemSetData.GNSSMode);
                if (diffSet.ShowDialog() == DialogResult.OK)
                {
                    m_SystemSetData.m_AutoORCustom = diffSet.m_AutoORCustom;
                    m_SystemSetData.m_StaNum_1 = diffSet.m_StaNum1;
                    m_SystemSetData.m_StaNum_2 = diffSet.m_StaNum2;

                    m_SystemSetData.GNSSMode = diffSet.GNSSMode;
                }
                diffSet.Dispose();
            }
        }
        #endregion

        #region 设置GPS参数
        /// <summary>
        /// 设置GPS参数
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件</param>
        private void btnGps_Click(object sender, System.EventArgs e)
        {
            // Among these values, cutoff and age are the two that picOK_Click later sends to the
            // receiver, after they have been saved and reloaded.
            FrmGpsSet gpsSet = new FrmGpsSet();
            //设置参数
            gpsSet.SetParameter(m_SystemSetData.m_AnteH, m_SystemSetData.m_Cutoff,
                m_SystemSetData.m_Age, m_SystemSetData.m_autoCenter, m_SystemSetData._blhtype, m_SystemSetData.m_iTrackInterval);
            if (gpsSet.ShowDialog() == DialogResult.OK)
            {
                m_SystemSetData.m_AnteH = gpsSet.m_AnteH;
                m_SystemSetData.m_Cutoff = gpsSet.m_Cutoff;
                m_SystemSetData.m_Age = gpsSet.m_Age;
                m_SystemSetData.m_autoCenter = gpsSet._autoCenter;
                m_SystemSetData._blhtype = gpsSet._blhType;
                m_SystemSetData.m_iTrackInterval = gpsSet.m_iTrackInterval;
            }
            gpsSet.Dispose();
        }
        #endregion

        #region 设置采集参数
        /// <summary>
        /// 设置采集参数
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件</param>
        private void btnCapture_Click(object sender, System.EventArgs e)
        {
            // The receiving side names differ for some pairs (m_hrms goes to m_hrmsLimit, m_age to
            // m_ageLimit). When adding a value, follow the assignments rather than the names.
            FrmCaptureSet captureSet = new FrmCaptureSet();
            //设置参数
            captureSet.SetParameter(m_SystemSetData.m_hdop, m_SystemSetData.m_solLimit,
                                    m_SystemSetData.m_soundNote, m_SystemSetData.m_checkCoord,m_SystemSetData.m_hrmsLimit,
                                    m_SystemSetData.m_ageLimit,m_SystemSetData.m_useLimit);
            if (captureSet.ShowDialog() == DialogResult.OK)
            {
                m_SystemSetData.m_solLimit = captureSet.m_solLimit;
                m_SystemSetData.m_hdop = captureSet.m_hdop;
                m_SystemSetData.m_soundNote = captureSet.m_soundNote;
                m_SystemSetData.m_checkCoord = captureSet.m_checkCoord;
                m_SystemSetData.m_hrmsLimit = captureSet.m_hrms;
                m_SystemSetData.m_ageLimit = captureSet.m_age;
                m_SystemSetData.m_useLimit = captureSet.m_useLimit;
            }
            captureSet.Dispose();
        }
        #endregion

        #region 设置选线
        /// <summary>
        /// 设置选线
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件</param>
        private void btnSelect_Click(object sender, System.EventArgs e)
        {
            FrmSelectSet selectSet = new FrmSelectSet();
            //设置参数
            selectSet.SetParameter(m_SystemSetData.m_sltPoint, m_SystemSetData.m_sltLine,
                m_SystemSetData.m_sltPoly,m_SystemSetData.m_sltDtl);

            if (selectSet.ShowDialog() == DialogResult.OK)
            {
                m_SystemSetData.m_sltPoint = selectSet.m_sltPoint;
                m_SystemSetData.m_sltLine = selectSet.m_sltLine;
                m_SystemSetData.m_sltPoly = selectSet.m_sltPoly;
                m_SystemSetData.m_sltDtl = selectSet.m_sltDtl;
            }
            selectSet.Dispose();
        }
        #endregion

        #region 设置编码
        /// <summary>
        /// 设置编码
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件</param>
        private void btnDetail_Click(object sender, System.EventArgs e)
        {
            // SetParameter takes nine values by position, so their order must match FrmSetDetails.
            // On OK, some results come back under different names (m_mkPtMark into m_mkNoteMark,
            // m_DltPtNameStep into m_NameStep).
            FrmSetDetails DetailsSet = new FrmSetDetails();

            DetailsSet.SetParameter(m_SystemSetData.m_DtlMark, m_SystemSetData.m_FirstPtIndex,m_SystemSetData.m_DtlPreName,
                m_SystemSetData.m_DtlPtMark,m_SystemSetData.m_mkPtName,m_SystemSetData.m_mkNoteMark,m_SystemSetData.m_visDtlPts,
                m_SystemSetData.m_DtlEndName,m_SystemSetData.m_NameStep);

            if (DetailsSet.ShowDialog() == DialogResult.OK)
            {
                m_SystemSetData.m_DtlMark = DetailsSet.m_DtlMark;
                m_SystemSetData.m_mkNoteMark = DetailsSet.m_mkPtMark;
                m_SystemSetData.m_mkPtName = DetailsSet.m_mkPtName;
                m_SystemSetData.m_visDtlPts = DetailsSet.m_visDtlPts;
                m_SystemSetData.m_DtlPreName = DetailsSet.m_DtlPreName;
                m_SystemSetData.m_DtlPtMark = DetailsSet.m_DtlPtMark;
                m_SystemSetData.m_FirstPtIndex = DetailsSet.m_FirstPtIndex;
                m_SystemSetData.m_NameStep = DetailsSet.m_DltPtNameStep;
                m_SystemSetData.m_DtlEndName = DetailsSet.m_DtlEndName;
            }
        }
        #endregion

        #region 设置道路设计放样参数
        private void btnStake_Click(object sender, EventArgs e)
        {
            FrmSetStake stakesetfrm = new FrmSetStake();
            // Passes the two stake prefixes and the ESWN flag. The three are written back only on
            // OK.
            stakesetfrm.SetParameter(m_SystemSetData.m_stakePre,m_SystemSetData.m_stakeNtPre,m_SystemSetData.m_stakeByESWN);
            if (stakesetfrm.ShowDialog() == DialogResult.OK)
            {
                m_SystemSetData.m_stakeNtPre = stakesetfrm.m_stakeNtPre;
                m_SystemSetData.m_stakePre = stakesetfrm.m_stakePre;
                m_SystemSetData.m_stakeByESWN = stakesetfrm.m_stakeByESWN;
            }
        }
        #endregion

        #region 设置逐桩点放样指定路线里程
        private void btnLineStk_Click(object sender, EventArgs e)
        {
            FrmLineStake frmLnStkSet = new FrmLineStake();
            // Fourteen arguments are passed by position, so their order must match
            // FrmLineStake.SetParameter exactly. The point-list file path comes back as
            // m_ptListFile and is stored in m_roadPtListFile.
            frmLnStkSet.SetParameter(m_SystemSetData.m_rdoType, m_SystemSetData.m_pt1, m_SystemSetData.m_pt2,
                m_SystemSetData.m_X,m_SystemSetData.m_Y,m_SystemSetData.m_X2,m_SystemSetData.m_Y2,
                m_SystemSetData.m_S,m_SystemSetData.m_K1,m_SystemSetData.m_K2,m_SystemSetData.m_A,
                m_SystemSetData.m_LS,m_SystemSetData.m_Direct,m_SystemSetData.m_roadPtListFile);
            if (frmLnStkSet.ShowDialog() == DialogResult.OK)
            {
                m_SystemSetData.m_rdoType = frmLnStkSet.m_rdoType;
                m_SystemSetData.m_pt1 = frmLnStkSet.m_pt1;
                m_SystemSetData.m_pt2 = frmLnStkSet.m_pt2;
                m_SystemSetData.m_X = frmLnStkSet.m_X;
                m_SystemSetData.m_Y = frmLnStkSet.m_Y;
                m_SystemSetData.m_X2 = frmLnStkSet.m_X2;
                m_SystemSetData.m_Y2 = frmLnStkSet.m_Y2;
                m_SystemSetData.m_S = frmLnStkSet.m_S;
                m_SystemSetData.m_K1 = frmLnStkSet.m_K1;
                m_SystemSetData.m_K2 = frmLnStkSet.m_K2;
                m_SystemSetData.m_A = frmLnStkSet.m_A;
                m_SystemSetData.m_LS = frmLnStkSet.m_LS;
                m_SystemSetData.m_Direct = frmLnStkSet.m_Direct;
                m_SystemSetData.m_roadPtListFile = frmLnStkSet.m_ptListFile;
            }
        }
        #endregion

        #region 确定按钮
        /// <summary>
        /// 确定按钮
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件</param>
        private void picOK_Click(object sender, System.EventArgs e)
        {
            //写配置文件
            m_SystemSetData.Serial(m_SystemSetData);
            Thread.Sleep(200);
            // The global settings are rebuilt from the stored file rather than assigned from
            // m_SystemSetData. As a result, the receiver calls below use the values that were
            // actually persisted.
            CGbParas.sdata = CGbParas.sdata.OpSerial();
            try
            {
                // Cutoff and age are sent to the receiver as strings and then saved there. If any
                // of these calls throws, the message is shown and the method returns without
                // setting DialogResult, so the form stays open. The settings file and
                // CGbParas.sdata have already been updated by then.
                GpsOperate.Instance.SetSatelliteAngle(CGbParas.sdata.m_Cutoff.ToString());
                GpsOperate.Instance.SetAge(CGbParas.sdata.m_Age.ToString());
                GpsOperate.Instance.SaveConfig();
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message);
                return;
            }
            // Assigning DialogResult on a modal form closes it and hands OK back to ShowDialog's
            // caller.
            this.DialogResult = DialogResult.OK;
        }
        #endregion

        #region 取消按钮
        /// <summary>
        /// 取消按钮
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件</param>
        private void picCancel_Click(object sender, System.EventArgs e)
        {
            // Closing a modal form this way returns Cancel to the caller. Any edits still held
            // only in m_SystemSetData are dropped because they were never serialized.
            this.Close();
        }
        #endregion

        /// <summary>
        /// Layout, text and images come from the form's resources through ApplyResources. Each
        /// button gets the same background color as the form, and each click event is wired to its
        /// handler here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSetPara));
            this.sfdNewDic = new System.Windows.Forms.SaveFileDialog();
            this.btnUnit = new System.Windows.Forms.Button();
            this.btnCapture = new System.Windows.Forms.Button();
            this.btnDiff = new System.Windows.Forms.Button();
            this.btnGps = new System.Windows.Forms.Button();
            this.btnSelect = new System.Windows.Forms.Button();
            this.btnDetail = new System.Windows.Forms.Button();
            this.btnStake = new System.Windows.Forms.Button();
            this.btnLineStk = new System.Windows.Forms.Button();
            this.picCancel = new System.Windows.Forms.PictureBox();
            this.picOK = new System.Windows.Forms.PictureBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtSplit = new System.Windows.Forms.TextBox();
            this.btnGPSTracker = new System.Windows.Forms.Button();
            this.btnQTypeSet = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // sfdNewDic
            // 
            resources.ApplyResources(this.sfdNewDic, "sfdNewDic");
            this.sfdNewDic.FilterIndex = 0;
            // 
            // btnUnit
            // 
            this.btnUnit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnUnit.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnUnit, "btnUnit");
            this.btnUnit.Name = "btnUnit";
            this.btnUnit.Click += new System.EventHandler(this.btnUnit_Click);
            // 
            // btnCapture
            // 
            this.btnCapture.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnCapture.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnCapture, "btnCapture");
            this.btnCapture.Name = "btnCapture";
            this.btnCapture.Click += new System.EventHandler(this.btnCapture_Click);
            // 
            // btnDiff
            // 
            this.btnDiff.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnDiff.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnDiff, "btnDiff");
            this.btnDiff.Name = "btnDiff";
            this.btnDiff.Click += new System.EventHandler(this.btnDiff_Click);
            // 
            // btnGps
            // 
            this.btnGps.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnGps.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnGps, "btnGps");
            this.btnGps.Name = "btnGps";
            this.btnGps.Click += new System.EventHandler(this.btnGps_Click);
            // 
            // btnSelect
            // 
            this.btnSelect.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnSelect.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnSelect, "btnSelect");
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnDetail
            // 
            this.btnDetail.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnDetail.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnDetail, "btnDetail");
            this.btnDetail.Name = "btnDetail";
            this.btnDetail.Click += new System.EventHandler(this.btnDetail_Click);
            // 
            // btnStake
            // 
            this.btnStake.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnStake.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnStake, "btnStake");
            this.btnStake.Name = "btnStake";
            this.btnStake.Click += new System.EventHandler(this.btnStake_Click);
            // 
            // btnLineStk
            // 
            this.btnLineStk.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnLineStk.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnLineStk, "btnLineStk");
            this.btnLineStk.Name = "btnLineStk";
            this.btnLineStk.Click += new System.EventHandler(this.btnLineStk_Click);
            // 
            // picCancel
            // 
            resources.ApplyResources(this.picCancel, "picCancel");
            this.picCancel.Name = "picCancel";
            this.picCancel.Click += new System.EventHandler(this.picCancel_Click);
            // 
            // picOK
            // 
            resources.ApplyResources(this.picOK, "picOK");
            this.picOK.Name = "picOK";
            this.picOK.Click += new System.EventHandler(this.picOK_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // txtSplit
            // 
            this.txtSplit.BackColor = System.Drawing.Color.Gray;
            this.txtSplit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.txtSplit, "txtSplit");
            this.txtSplit.Name = "txtSplit";
            // 
            // btnGPSTracker
            // 
            this.btnGPSTracker.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnGPSTracker.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnGPSTracker, "btnGPSTracker");
            this.btnGPSTracker.Name = "btnGPSTracker";
            this.btnGPSTracker.Click += new System.EventHandler(this.btnGPSTracker_Click);
            // 
            // btnQTypeSet
            // 
            this.btnQTypeSet.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.btnQTypeSet, "btnQTypeSet");
            this.btnQTypeSet.Name = "btnQTypeSet";
            this.btnQTypeSet.Click += new System.EventHandler(this.btnQTypeSet_Click);
            // 
            // FrmSetPara
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.btnQTypeSet);
            this.Controls.Add(this.picCancel);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.btnLineStk);
            this.Controls.Add(this.btnStake);
            this.Controls.Add(this.btnGPSTracker);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.btnUnit);
            this.Controls.Add(this.btnDetail);
            this.Controls.Add(this.btnCapture);
            this.Controls.Add(this.btnDiff);
            this.Controls.Add(this.btnGps);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmSetPara";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Disposes the components container when it is set, then lets the base Form release its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void btnGPSTracker_Click(object sender, EventArgs e)
        {
            // Cleared before the dialog opens, so a cancelled dialog leaves the track query
            // hidden.
            CGbParas.m_bTrackQueryVisible = false;
            FrmGPSTracker frmGPSTracker = new FrmGPSTracker();
            //设置基本参数
            frmGPSTracker.TrackType = CGbParas.m_TrackType;
            frmGPSTracker.TrackFrequency = CGbParas.m_dTrackFrequency;
            frmGPSTracker.TrackerSavePath = CGbParas.m_strTrackSavePath;
            frmGPSTracker.TimeFrom = CGbParas.m_TrackTimeFrom;
            frmGPSTracker.TimeTo = CGbParas.m_TrackTimeTo;
            if (frmGPSTracker.ShowDialog() == DialogResult.OK)
            {
                // Track mode stores type, frequency and save path globally and points GISRoverGPS
                // at the new path. It also raises m_bChangeTrackPath so the caller knows the path
                // should be kept.
                if (frmGPSTracker.OperationType == TrackerOperationType.Track)
                {
                    CGbParas.m_TrackType = frmGPSTracker.TrackType;
                    CGbParas.m_dTrackFrequency = frmGPSTracker.TrackFrequency;
                    CGbParas.m_strTrackSavePath = frmGPSTracker.TrackerSavePath;
                    GISRoverGPS.GPSSavePath = CGbParas.m_strTrackSavePath;
                    CGbParas.m_bTrackQueryVisible = false;
                    m_bChangeTrackPath = true;

                }
                else if (frmGPSTracker.OperationType == TrackerOperationType.Query)
                {
                    // Query mode shows the query view for the chosen time range. It then calls
                    // picOK_Click directly, which saves all settings and closes this form with OK,
                    // unless the receiver calls there throw.
                    CGbParas.m_bTrackQueryVisible = true;
                    m_bChangeTrackPath = false;
                    CGbParas.m_TrackTimeFrom = frmGPSTracker.TimeFrom;
                    CGbParas.m_TrackTimeTo = frmGPSTracker.TimeTo;
                    this.picOK_Click(new object(),new EventArgs());
                }
            }
        }

        /// <summary>
        /// Has no body, and the button is disabled in the constructor, so this is normally not
        /// reached.
        /// </summary>
        private void btnUnit_Click(object sender, EventArgs e)
        {

        }

        private void btnQTypeSet_Click(object sender, EventArgs e)
        {
            // The receiver setting GpsOperate.InitGPS reads (GpsSet, QTypeSet.dat): shown in
            // FrmQTypeSet, saved on OK, and the receiver built and opened again from it.
            GpsSet gpsSet = new GpsSet();
            // Loads the current receiver setting from GpsOperate.SetPath so that the dialog starts
            // from the stored values.
            gpsSet.ReadGpsSet(GpsOperate.SetPath);
            QSurvey.MyWork.MySet.FrmQTypeSet qTypeSet = new QSurvey.MyWork.MySet.FrmQTypeSet();
            // Enum values cross into the dialog as their names. They are parsed back below, so the
            // dialog must return names that exist in each enum.
            qTypeSet.m_QType = CGbParas.m_QType.ToString();
            qTypeSet.m_QUADATIA_Type = gpsSet.QUADATIA_Type.ToString();
            qTypeSet.m_CommType = gpsSet.CommType.ToString();
            qTypeSet.m_OEM_Type = gpsSet.OEM_Type.ToString();
            qTypeSet.m_Port = gpsSet.Port;
            qTypeSet.m_BaudRate = gpsSet.BaudRate;
            if (qTypeSet.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The parses ignore case. An unknown name throws ArgumentException, which is
                    // caught below. Because WriteGpsSet comes after all four parses, a bad name
                    // leaves the stored file untouched, although earlier fields on gpsSet may
                    // already have changed in memory.
                    gpsSet.QType = (QType)Enum.Parse(typeof(QType), qTypeSet.m_QType, true);
                    gpsSet.QUADATIA_Type = (QUADATIA.CommunicationLibrary.GpsCfg.QUADATIA_Type)Enum.Parse(typeof(QUADATIA.CommunicationLibrary.GpsCfg.QUADATIA_Type), qTypeSet.m_QUADATIA_Type, true);
                    gpsSet.CommType = (QUADATIA.CommunicationLibrary.GpsCfg.CommType)Enum.Parse(typeof(QUADATIA.CommunicationLibrary.GpsCfg.CommType), qTypeSet.m_CommType, true);
                    gpsSet.OEM_Type = (QUADATIA.CommunicationLibrary.GpsCfg.OEM_Type)Enum.Parse(typeof(QUADATIA.CommunicationLibrary.GpsCfg.OEM_Type), qTypeSet.m_OEM_Type, true);
                    gpsSet.Port = qTypeSet.m_Port;
                    gpsSet.BaudRate = qTypeSet.m_BaudRate;
                    // The file is written before the receiver is rebuilt, so InitGPS reads the new
                    // setting.
                    gpsSet.WriteGpsSet(GpsOperate.SetPath);
                    // InitGPS gets the global type by ref and may rewrite it. ShowQType is then
                    // copied from whatever value comes back.
                    GpsOperate.Instance.InitGPS(ref CGbParas.m_QType);
                    CGbParas.ShowQType = CGbParas.m_QType;
                    // A failed open only shows a message. The new setting stays on disk and in the
                    // globals.
                    if (!GpsOperate.Instance.OpenGps())
                    {
                        MessageBox.Show(Properties.Resources.GpsSet_FailOpen);
                    }
                }
                catch (Exception e1)
                {
                    MessageBox.Show(e1.Message);
                }
            }
            // Disposed whether the dialog returned OK or not.
            qTypeSet.Dispose();
        }

    }
}
