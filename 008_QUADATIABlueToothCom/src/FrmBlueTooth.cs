/*
 * Hosts a serial-port reading screen for several distance, angle and locator instruments. Text
 * from the port arrives on the port's event thread, is marshalled to the UI thread, and is parsed
 * according to the instrument chosen in cmbDataModel. The parsed values go into fields that
 * callers read through public getters. On OK the form either closes with OK (when SetBTContinue is
 * true) or hides behind a tray icon with the port closed; clicking the icon reopens the port and
 * resubscribes. The connection state in m_BTStatus is shared by the match dialog, GetDataRec and
 * CloseBlueTooth.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;
using QUADATIA.STAnalysis;
using System.Threading;
using Microsoft.WindowsCE;
using NotifyClient;
using NotifyIcon = NotifyClient.NotifyIcon;
using QUADATIA.StaticMethod;
using QUADATIA.BlueToothCom.Properties;


namespace QUADATIA.BlueToothCom
{
    public class FrmBlueTooth : Form
    {
        #region BT数据接收事件
        /// <summary>
        /// Signature of BTDataReceived; the argument is one raw text chunk exactly as read from the
        /// port.
        /// </summary>
        public delegate void BTDataReceivedHandler(string strOutMessage);
        /// <summary>
        /// Raised on the UI thread by GetDataRec for every non-empty chunk, before the pause check,
        /// so subscribers still get data while the display is paused.
        /// </summary>
        public event BTDataReceivedHandler BTDataReceived;
        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnPause;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.TextBox txbAllData;
        private System.Windows.Forms.Panel pnlBaseSet;
        private System.Windows.Forms.ComboBox cmbDataModel;
        private System.Windows.Forms.ComboBox cmbComSet;
        private System.Windows.Forms.Label lblDataModel;
        private System.Windows.Forms.Label lblComSet;
        private System.Windows.Forms.Panel pnlData;
        private System.Windows.Forms.Label lbl_L_Y;
        private System.Windows.Forms.TextBox txb_L_Y;
        private System.Windows.Forms.TextBox txb_H;
        private System.Windows.Forms.Label lbl_H;
        private System.Windows.Forms.TextBox txb_B_X;
        private System.Windows.Forms.Label lbl_B_X;
        private System.Windows.Forms.Panel pnli5000;
        private System.Windows.Forms.Label pnli5000_lblPhase;
        private System.Windows.Forms.Label pnli5000_lblField;
        private System.Windows.Forms.Label pnli5000_lblDepth;
        private System.Windows.Forms.Label pnli5000_lblCurr;
        private System.Windows.Forms.Label pnli5000_lblFreq;
        private System.Windows.Forms.TextBox pnli5000_txbPhase;
        private System.Windows.Forms.TextBox pnli5000_txbField;
        private System.Windows.Forms.TextBox pnli5000_txbDepth;
        private System.Windows.Forms.TextBox pnli5000_txbCurr;
        private System.Windows.Forms.TextBox pnli5000_txbFreq;
        private System.Windows.Forms.Panel pnlTP360B;
        private System.Windows.Forms.Label pnlTP360B_lblSD;
        private System.Windows.Forms.Label pnlTP360B_lblINC;
        private System.Windows.Forms.Label pnlTP360B_lblAZ;
        private System.Windows.Forms.Label pnlTP360B_lblHD;
        private System.Windows.Forms.TextBox pnlTP360B_txbSD;
        private System.Windows.Forms.TextBox pnlTP360B_txbINC;
        private System.Windows.Forms.TextBox pnlTP360B_txbAZ;
        private System.Windows.Forms.TextBox pnlTP360B_txbHD;
        private System.Windows.Forms.Button btnMatchBT;
        private System.Windows.Forms.PictureBox picCancel;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picKey;
        private System.Windows.Forms.Label lblFormTitle;
        private System.Windows.Forms.TextBox txtSplit;

        /// <summary>
        /// The single port instance; it is shared with FrmBTMatch and FrmBTDebug, which receive
        /// this same object.
        /// </summary>
        private SerialPort m_mySerialPort = new SerialPort();
        /// <summary>
        /// Accumulates i5000 chunks until one contains '#'; no other instrument type uses it.
        /// </summary>
        private StringBuilder m_sbReceiveData = new StringBuilder();
        /// <summary>
        /// Current soft-keyboard state, flipped on every picKey click.
        /// </summary>
        private bool m_bKeyBoard = false;

        /// <summary>
        /// Selected instrument; it decides how GetDataRec parses data. Callers can set it through
        /// BTRangeType before Load to preselect the combo entry.
        /// </summary>
        private RangeType m_RangeType = RangeType.Unknown;
        private i5000Data m_i5000Data;
        private LeicaDISTOData m_LeicaDISTOData;
        private TruPulse360BData m_TruPulse360BData;
        private int m_ConnectType = 0;

        /// <summary>
        /// When true, Load creates no tray icon, OK closes the form with DialogResult.OK, and
        /// Cancel skips the confirmation prompt.
        /// </summary>
        private bool m_bBTContinue = false;
        /// <summary>
        /// Passed by ref to Win32Wrap.SetFullScreen when the form leaves and re-enters full screen;
        /// it starts as a 240x320 rectangle.
        /// </summary>
        private System.Drawing.Rectangle oldRect = new System.Drawing.Rectangle(0, 0, 240, 320);

        /// <summary>
        /// Connection state; it is replaced by the match dialog's result, set to Open when the
        /// connect-success text arrives, and reset to Close by CloseBlueTooth.
        /// </summary>
        private BlueToothStatus m_BTStatus = BlueToothStatus.Close;

        private delegate void UpdateUIControl(string str);
        /// <summary>
        /// Points to GetDataRec once Load has run; the DataReceived handler posts every chunk
        /// through it.
        /// </summary>
        private UpdateUIControl m_UpdateUIData;

        /// <summary>
        /// Last parsed slope distance, azimuth and elevation strings. They start empty and keep
        /// their values until a later message of a matching format overwrites them.
        /// </summary>
        private string m_Range = "";
        private string m_Azimuth = "";
        private string m_Ele = "";
        /// <summary>
        /// Private alias over m_BTStatus, so reads and writes through either name see the same
        /// value.
        /// </summary>
        private BlueToothStatus m_BlueToothStatus { get { return m_BTStatus; } set { m_BTStatus = value; } }

        private NotifyIcon m_Notifyicon = null;

        //定义接收数据是否完成标志
        private bool m_bReceiving = false;

        protected override void Dispose(bool disposing)
        {
            // Releases designer components only on an explicit dispose, then lets the base Form
            // dispose the controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls that always exist and applies their localized text and layout from
        /// the form's resources. The TruPulse panel is not built here; InitTP360BDataPanel creates
        /// it on demand.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmBlueTooth));
            this.btnPause = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.txbAllData = new System.Windows.Forms.TextBox();
            this.pnlBaseSet = new System.Windows.Forms.Panel();
            this.btnMatchBT = new System.Windows.Forms.Button();
            this.cmbDataModel = new System.Windows.Forms.ComboBox();
            this.cmbComSet = new System.Windows.Forms.ComboBox();
            this.lblDataModel = new System.Windows.Forms.Label();
            this.lblComSet = new System.Windows.Forms.Label();
            this.pnlData = new System.Windows.Forms.Panel();
            this.txb_B_X = new System.Windows.Forms.TextBox();
            this.txb_H = new System.Windows.Forms.TextBox();
            this.txb_L_Y = new System.Windows.Forms.TextBox();
            this.lbl_B_X = new System.Windows.Forms.Label();
            this.lbl_H = new System.Windows.Forms.Label();
            this.lbl_L_Y = new System.Windows.Forms.Label();
            this.pnli5000 = new System.Windows.Forms.Panel();
            this.pnli5000_txbPhase = new System.Windows.Forms.TextBox();
            this.pnli5000_txbField = new System.Windows.Forms.TextBox();
            this.pnli5000_txbDepth = new System.Windows.Forms.TextBox();
            this.pnli5000_txbCurr = new System.Windows.Forms.TextBox();
            this.pnli5000_txbFreq = new System.Windows.Forms.TextBox();
            this.pnli5000_lblPhase = new System.Windows.Forms.Label();
            this.pnli5000_lblField = new System.Windows.Forms.Label();
            this.pnli5000_lblDepth = new System.Windows.Forms.Label();
            this.pnli5000_lblCurr = new System.Windows.Forms.Label();
            this.pnli5000_lblFreq = new System.Windows.Forms.Label();
            this.picCancel = new System.Windows.Forms.PictureBox();
            this.picOK = new System.Windows.Forms.PictureBox();
            this.picKey = new System.Windows.Forms.PictureBox();
            this.lblFormTitle = new System.Windows.Forms.Label();
            this.txtSplit = new System.Windows.Forms.TextBox();
            this.pnlBaseSet.SuspendLayout();
            this.pnlData.SuspendLayout();
            this.pnli5000.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnPause
            // 
            resources.ApplyResources(this.btnPause, "btnPause");
            this.btnPause.Name = "btnPause";
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // btnClear
            // 
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // txbAllData
            // 
            resources.ApplyResources(this.txbAllData, "txbAllData");
            this.txbAllData.Name = "txbAllData";
            // 
            // pnlBaseSet
            // 
            this.pnlBaseSet.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.pnlBaseSet.Controls.Add(this.btnMatchBT);
            this.pnlBaseSet.Controls.Add(this.cmbDataModel);
            this.pnlBaseSet.Controls.Add(this.cmbComSet);
            this.pnlBaseSet.Controls.Add(this.lblDataModel);
            this.pnlBaseSet.Controls.Add(this.lblComSet);
            this.pnlBaseSet.Controls.Add(this.pnlData);
            this.pnlBaseSet.Controls.Add(this.txbAllData);
            this.pnlBaseSet.Controls.Add(this.btnClear);
            this.pnlBaseSet.Controls.Add(this.btnPause);
            this.pnlBaseSet.Controls.Add(this.pnli5000);
            resources.ApplyResources(this.pnlBaseSet, "pnlBaseSet");
            this.pnlBaseSet.Name = "pnlBaseSet";
            // 
            // btnMatchBT
            // 
            resources.ApplyResources(this.btnMatchBT, "btnMatchBT");
            this.btnMatchBT.Name = "btnMatchBT";
            this.btnMatchBT.Click += new System.EventHandler(this.btnMatchBT_Click);
            // 
            // cmbDataModel
            // 
            resources.ApplyResources(this.cmbDataModel, "cmbDataModel");
            this.cmbDataModel.Name = "cmbDataModel";
            this.cmbDataModel.SelectedIndexChanged += new System.EventHandler(this.cmbDataModel_SelectedIndexChanged);
            // 
            // cmbComSet
            // 
            resources.ApplyResources(this.cmbComSet, "cmbComSet");
            this.cmbComSet.Name = "cmbComSet";
            this.cmbComSet.SelectedIndexChanged += new System.EventHandler(this.cmbComSet_SelectedIndexChanged);
            // 
            // lblDataModel
            // 
            resources.ApplyResources(this.lblDataModel, "lblDataModel");
            this.lblDataModel.Name = "lblDataModel";
            // 
            // lblComSet
            // 
            resources.ApplyResources(this.lblComSet, "lblComSet");
            this.lblComSet.Name = "lblComSet";
            // 
            // pnlData
            // 
            this.pnlData.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.pnlData.Controls.Add(this.txb_B_X);
            this.pnlData.Controls.Add(this.txb_H);
            this.pnlData.Controls.Add(this.txb_L_Y);
            this.pnlData.Controls.Add(this.lbl_B_X);
            this.pnlData.Controls.Add(this.lbl_H);
            this.pnlData.Controls.Add(this.lbl_L_Y);
            resources.ApplyResources(this.pnlData, "pnlData");
            this.pnlData.Name = "pnlData";
            // 
            // txb_B_X
            // 
            resources.ApplyResources(this.txb_B_X, "txb_B_X");
            this.txb_B_X.Name = "txb_B_X";
            // 
            // txb_H
            // 
            resources.ApplyResources(this.txb_H, "txb_H");
            this.txb_H.Name = "txb_H";
            // 
            // txb_L_Y
            // 
            resources.ApplyResources(this.txb_L_Y, "txb_L_Y");
            this.txb_L_Y.Name = "txb_L_Y";
            // 
            // lbl_B_X
            // 
            resources.ApplyResources(this.lbl_B_X, "lbl_B_X");
            this.lbl_B_X.Name = "lbl_B_X";
            // 
            // lbl_H
            // 
            resources.ApplyResources(this.lbl_H, "lbl_H");
            this.lbl_H.Name = "lbl_H";
            // 
            // lbl_L_Y
            // 
            resources.ApplyResources(this.lbl_L_Y, "lbl_L_Y");
            this.lbl_L_Y.Name = "lbl_L_Y";
            // 
            // pnli5000
            // 
            this.pnli5000.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.pnli5000.Controls.Add(this.pnli5000_txbPhase);
            this.pnli5000.Controls.Add(this.pnli5000_txbField);
            this.pnli5000.Controls.Add(this.pnli5000_txbDepth);
            this.pnli5000.Controls.Add(this.pnli5000_txbCurr);
            this.pnli5000.Controls.Add(this.pnli5000_txbFreq);
            this.pnli5000.Controls.Add(this.pnli5000_lblPhase);
            this.pnli5000.Controls.Add(this.pnli5000_lblField);
            this.pnli5000.Controls.Add(this.pnli5000_lblDepth);
            this.pnli5000.Controls.Add(this.pnli5000_lblCurr);
            this.pnli5000.Controls.Add(this.pnli5000_lblFreq);
            resources.ApplyResources(this.pnli5000, "pnli5000");
            this.pnli5000.Name = "pnli5000";
            // 
            // pnli5000_txbPhase
            // 
            resources.ApplyResources(this.pnli5000_txbPhase, "pnli5000_txbPhase");
            this.pnli5000_txbPhase.Name = "pnli5000_txbPhase";
            // 
            // pnli5000_txbField
            // 
            resources.ApplyResources(this.pnli5000_txbField, "pnli5000_txbField");
            this.pnli5000_txbField.Name = "pnli5000_txbField";
            // 
            // pnli5000_txbDepth
            // 
            resources.ApplyResources(this.pnli5000_txbDepth, "pnli5000_txbDepth");
            this.pnli5000_txbDepth.Name = "pnli5000_txbDepth";
            // 
            // pnli5000_txbCurr
            // 
            resources.ApplyResources(this.pnli5000_txbCurr, "pnli5000_txbCurr");
            this.pnli5000_txbCurr.Name = "pnli5000_txbCurr";
            // 
            // pnli5000_txbFreq
            // 
            resources.ApplyResources(this.pnli5000_txbFreq, "pnli5000_txbFreq");
            this.pnli5000_txbFreq.Name = "pnli5000_txbFreq";
            // 
            // pnli5000_lblPhase
            // 
            resources.ApplyResources(this.pnli5000_lblPhase, "pnli5000_lblPhase");
            this.pnli5000_lblPhase.Name = "pnli5000_lblPhase";
            // 
            // pnli5000_lblField
            // 
            resources.ApplyResources(this.pnli5000_lblField, "pnli5000_lblField");
            this.pnli5000_lblField.Name = "pnli5000_lblField";
            // 
            // pnli5000_lblDepth
            // 
            resources.ApplyResources(this.pnli5000_lblDepth, "pnli5000_lblDepth");
            this.pnli5000_lblDepth.Name = "pnli5000_lblDepth";
            // 
            // pnli5000_lblCurr
            // 
            resources.ApplyResources(this.pnli5000_lblCurr, "pnli5000_lblCurr");
            this.pnli5000_lblCurr.Name = "pnli5000_lblCurr";
            // 
            // pnli5000_lblFreq
            // 
            resources.ApplyResources(this.pnli5000_lblFreq, "pnli5000_lblFreq");
            this.pnli5000_lblFreq.Name = "pnli5000_lblFreq";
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
            // picKey
            // 
            resources.ApplyResources(this.picKey, "picKey");
            this.picKey.Name = "picKey";
            this.picKey.Click += new System.EventHandler(this.picKey_Click);
            // 
            // lblFormTitle
            // 
            resources.ApplyResources(this.lblFormTitle, "lblFormTitle");
            this.lblFormTitle.Name = "lblFormTitle";
            // 
            // txtSplit
            // 
            this.txtSplit.BackColor = System.Drawing.Color.Gray;
            this.txtSplit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.txtSplit, "txtSplit");
            this.txtSplit.Name = "txtSplit";
            // 
            // FrmBlueTooth
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.picCancel);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.picKey);
            this.Controls.Add(this.lblFormTitle);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.pnlBaseSet);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmBlueTooth";
            this.Load += new System.EventHandler(this.FrmBlueTooth_Load);
            this.pnlBaseSet.ResumeLayout(false);
            this.pnlData.ResumeLayout(false);
            this.pnli5000.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        //创建TruPulse360B数据面板
        private void InitTP360BDataPanel()
        {
            // Called only from cmbDataModel_SelectedIndexChanged, the first time index 5 is
            // chosen, so pnlTP360B and its boxes stay null until then.
            this.pnlTP360B = new System.Windows.Forms.Panel();
            this.pnlTP360B_txbSD = new System.Windows.Forms.TextBox();
            this.pnlTP360B_txbINC = new System.Windows.Forms.TextBox();
            this.pnlTP360B_txbAZ = new System.Windows.Forms.TextBox();
            this.pnlTP360B_txbHD = new System.Windows.Forms.TextBox();
            this.pnlTP360B_lblSD = new System.Windows.Forms.Label();
            this.pnlTP360B_lblINC = new System.Windows.Forms.Label();
            this.pnlTP360B_lblAZ = new System.Windows.Forms.Label();
            this.pnlTP360B_lblHD = new System.Windows.Forms.Label();
            this.pnlTP360B.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTP360B
            // 
            this.pnlTP360B.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.pnlTP360B.Controls.Add(this.pnlTP360B_txbSD);
            this.pnlTP360B.Controls.Add(this.pnlTP360B_txbINC);
            this.pnlTP360B.Controls.Add(this.pnlTP360B_txbAZ);
            this.pnlTP360B.Controls.Add(this.pnlTP360B_txbHD);
            this.pnlTP360B.Controls.Add(this.pnlTP360B_lblSD);
            this.pnlTP360B.Controls.Add(this.pnlTP360B_lblINC);
            this.pnlTP360B.Controls.Add(this.pnlTP360B_lblAZ);
            this.pnlTP360B.Controls.Add(this.pnlTP360B_lblHD);
            // Same location (3,55) that the constructor gives pnlData and pnli5000, so the three
            // panels sit on top of each other and visibility decides which one shows.
            this.pnlTP360B.Location = new System.Drawing.Point(3, 55);
            this.pnlTP360B.Name = "pnlTP360B";
            this.pnlTP360B.Size = new System.Drawing.Size(232, 81);
            // 
            // pnlTP360B_txbSD
            // 
            this.pnlTP360B_txbSD.Location = new System.Drawing.Point(165, 44);
            this.pnlTP360B_txbSD.Name = "pnlTP360B_txbSD";
            this.pnlTP360B_txbSD.Size = new System.Drawing.Size(61, 23);
            this.pnlTP360B_txbSD.TabIndex = 2;
            // 
            // pnlTP360B_txbINC
            // 
            this.pnlTP360B_txbINC.Location = new System.Drawing.Point(165, 10);
            this.pnlTP360B_txbINC.Name = "pnlTP360B_txbINC";
            this.pnlTP360B_txbINC.Size = new System.Drawing.Size(61, 23);
            this.pnlTP360B_txbINC.TabIndex = 2;
            // 
            // pnlTP360B_txbAZ
            // 
            this.pnlTP360B_txbAZ.Location = new System.Drawing.Point(52, 44);
            this.pnlTP360B_txbAZ.Name = "pnlTP360B_txbAZ";
            this.pnlTP360B_txbAZ.Size = new System.Drawing.Size(61, 23);
            this.pnlTP360B_txbAZ.TabIndex = 2;
            // 
            // pnlTP360B_txbHD
            // 
            this.pnlTP360B_txbHD.Location = new System.Drawing.Point(52, 10);
            this.pnlTP360B_txbHD.Name = "pnlTP360B_txbHD";
            this.pnlTP360B_txbHD.Size = new System.Drawing.Size(61, 23);
            this.pnlTP360B_txbHD.TabIndex = 2;
            // 
            // pnlTP360B_lblSD
            // 
            this.pnlTP360B_lblSD.Location = new System.Drawing.Point(127, 51);
            this.pnlTP360B_lblSD.Name = "pnlTP360B_lblSD";
            this.pnlTP360B_lblSD.Size = new System.Drawing.Size(38, 20);
            // Labels take their text from the resource strings, so they follow the active culture.
            this.pnlTP360B_lblSD.Text = Resources.BlueTooth_TP360B_SD;
            this.pnlTP360B_lblSD.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pnlTP360B_lblINC
            // 
            this.pnlTP360B_lblINC.Font = new System.Drawing.Font(this.pnlTP360B_lblINC.Font.FontFamily, 9F, System.Drawing.FontStyle.Regular);
            this.pnlTP360B_lblINC.Location = new System.Drawing.Point(117, 17);
            this.pnlTP360B_lblINC.Name = "pnlTP360B_lblINC";
            this.pnlTP360B_lblINC.Size = new System.Drawing.Size(57, 16);
            this.pnlTP360B_lblINC.Text = Resources.BlueTooth_TP360B_INC;
            this.pnlTP360B_lblINC.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pnlTP360B_lblAZ
            // 
            this.pnlTP360B_lblAZ.Location = new System.Drawing.Point(5, 51);
            this.pnlTP360B_lblAZ.Name = "pnlTP360B_lblAZ";
            this.pnlTP360B_lblAZ.Size = new System.Drawing.Size(51, 16);
            this.pnlTP360B_lblAZ.Text = Resources.BlueTooth_TP360B_AZ;
            this.pnlTP360B_lblAZ.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pnlTP360B_lblHD
            // 
            this.pnlTP360B_lblHD.Location = new System.Drawing.Point(10, 17);
            this.pnlTP360B_lblHD.Name = "pnlTP360B_lblHD";
            this.pnlTP360B_lblHD.Size = new System.Drawing.Size(40, 20);
            this.pnlTP360B_lblHD.Text = Resources.BlueTooth_TP360B_HD;
            this.pnlTP360B_lblHD.TextAlign = System.Drawing.ContentAlignment.TopCenter;

            // Added under pnlBaseSet like the other data panels, so it moves and hides together
            // with them.
            this.pnlBaseSet.Controls.Add(this.pnlTP360B);
            this.pnlBaseSet.ResumeLayout(false);
            this.pnlTP360B.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        //构造函数
        public FrmBlueTooth()
        {
            // Stacks pnlData and pnli5000 at the same point and hides the i5000 panel, leaving the
            // generic range/azimuth/elevation panel visible until an instrument is chosen.
            InitializeComponent();
            pnlData.Location = new System.Drawing.Point(3, 55);
            pnli5000.Location = new System.Drawing.Point(3, 55);
            pnli5000.Visible = false;
            Width = 240;
        }

        //程序窗口加载
        private void FrmBlueTooth_Load(object sender, EventArgs e)
        {
            // In continue mode the form is closed rather than hidden, so no tray icon is needed.
            if (!m_bBTContinue)
            {
                m_Notifyicon = new NotifyIcon();
                m_Notifyicon.Click  += new EventHandler(notifyicon_Click);
                m_Notifyicon.Icon = Resources.BT; 
            }

            lblFormTitle.Text = Resources.BlueTooth_BT;
            // The button's text doubles as its state: btnMatchBT_Click compares it with the Match
            // and Disconnect resource strings to decide what to do.
            if (m_BlueToothStatus == BlueToothStatus.Connect)
            {
                btnMatchBT.Text = Resources.BlueTooth_Disconnect;
            }
            else if (m_BlueToothStatus == BlueToothStatus.Close)
            {
                btnMatchBT.Text = Resources.BlueTooth_Match;
            }
            else if (m_BlueToothStatus == BlueToothStatus.Open)
            {
                btnMatchBT.Text = Resources.BlueTooth_Match;
            }

            // Items are filled only on the first load; setting SelectedIndex fires
            // cmbComSet_SelectedIndexChanged, which stores 0 in m_ConnectType.
            if (cmbComSet.Items.Count <= 0)
            {
                cmbComSet.Items.Add(Resources.BlueTooth_BT); 
                cmbComSet.Items.Add(Resources.BlueTooth_Cable);
                cmbComSet.SelectedIndex = 0;  
            }
            
            // Saved first because setting SelectedIndex = 0 below fires
            // cmbDataModel_SelectedIndexChanged, which overwrites m_RangeType with Unknown.
            // Example: a caller sets BTRangeType to TruPulse360B; the fill resets the field to
            // Unknown, and the switch then selects index 5 from the saved copy, which restores
            // TruPulse360B and builds its panel.
            RangeType initialRangeType = m_RangeType;
            if (cmbDataModel.Items.Count <= 0)
            {
                cmbDataModel.Items.Add(RangeType.Unknown);
                cmbDataModel.SelectedIndex = 0;
                cmbDataModel.Items.Add(RangeType.i5000);
                cmbDataModel.Items.Add(RangeType.LaserCraftPlci);
                cmbDataModel.Items.Add(RangeType.LeiKaPltit);
                cmbDataModel.Items.Add(RangeType.TrimbleLa1ka);
                cmbDataModel.Items.Add(RangeType.TruPulse360B);
                //分步式仪器
                cmbDataModel.Items.Add(RangeType.V8.ToString() + "-1.0");
                cmbDataModel.Items.Add(RangeType.LeicaDISTO);
            }
           
         
            // Selects the combo entry whose index matches the order of the items added above;
            // Unknown has no case and keeps index 0.
            switch (initialRangeType)
            {                                                                                             
                case RangeType.i5000:
                    cmbDataModel.SelectedIndex = 1;
                    break;
                case RangeType.LaserCraftPlci:
                    cmbDataModel.SelectedIndex = 2;
                    break;
                case RangeType.LeiKaPltit:
                    cmbDataModel.SelectedIndex = 3;
                    break;
                case RangeType.TrimbleLa1ka:
                    cmbDataModel.SelectedIndex = 4;
                    break;
                case RangeType.TruPulse360B:
                    cmbDataModel.SelectedIndex = 5;
                    break;
                case RangeType.V8:
                    cmbDataModel.SelectedIndex = 6;
                    break;
                case RangeType.LeicaDISTO:
                    cmbDataModel.SelectedIndex = 7;
                    break;

            }
            // Assigned here, and the DataReceived handler is only attached later by
            // btnMatchBT_Click or notifyicon_Click, so the handler always finds this delegate set.
            m_UpdateUIData = new UpdateUIControl(GetDataRec);

        }

        //软键盘点击
        private void picKey_Click(object sender, EventArgs e)
        {
            // Passes the new state to Win32Wrap.ShowSystemIM, so each click alternately shows and
            // hides the input panel.
            m_bKeyBoard = !m_bKeyBoard;
            Win32Wrap.ShowSystemIM(m_bKeyBoard);
        }

        //OK按钮
        private void picOK_Click(object sender, EventArgs e)
        {
            // Continue mode hands the parsed values to the caller through the getters and ends the
            // dialog.
            if (m_bBTContinue)
            {
                DialogResult = DialogResult.OK;

                this.Close();
            }
            else
            {
                if (m_mySerialPort.IsOpen)
                {
                    // Discards pending input and detaches the handler so no new chunk gets posted.
                    // Removing with a new delegate instance works because delegates compare by
                    // target and method.
                    m_mySerialPort.ReadExisting();
                    m_mySerialPort.DataReceived -= new SerialDataReceivedEventHandler(m_mySerialPort_DataReceived);
                    int t = Environment.TickCount;
                    // Pumps messages for at most two seconds while a read is in progress, so the
                    // handler can finish and its posted GetDataRec call can run before the port
                    // closes. Subtracting tick counts stays correct across the wrap of
                    // Environment.TickCount.
                    while (m_bReceiving && Environment.TickCount - t < 2000)
                    {
                        Application.DoEvents();
                    }
                    m_mySerialPort.Close();
                }

                // The icon may be missing because Load skips it in continue mode; it is created
                // here so the hidden form can always be restored.
                if (m_Notifyicon == null)
                {
                    m_Notifyicon = new NotifyIcon();
                    m_Notifyicon.Click += new EventHandler(notifyicon_Click);
                    m_Notifyicon.Icon = Resources.BT;
                }

                // Hides the form instead of closing it; notifyicon_Click later reopens the port
                // and shows the form again.
                m_Notifyicon.Add();
                Visible = false;
                Win32Wrap.SetFullScreen(false, ref oldRect);
            }

        }

        //Cancel按钮
        private void picCancel_Click(object sender, EventArgs e)
        {

            // Asks for confirmation only when a live port would be torn down; in continue mode, or
            // with the port closed, the form closes at once.
            if (!m_bBTContinue && m_mySerialPort.IsOpen)
            {
                DialogResult dr = MessageBox.Show(Resources.BlueTooth_Exit, Resources.BlueTooth_Remind, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (dr == DialogResult.Yes)
                {
                    // Shuts down the radio before draining, detaching and closing the port, in the
                    // same order and with the same two-second wait as picOK_Click.
                    CloseBlueTooth();
                    m_mySerialPort.ReadExisting();
                    m_mySerialPort.DataReceived -= new SerialDataReceivedEventHandler(m_mySerialPort_DataReceived);
                    int t = Environment.TickCount;
                    while (m_bReceiving && Environment.TickCount - t < 2000)
                    {
                        Application.DoEvents();
                    }
                    m_mySerialPort.Close();
                }
                else
                {
                    // Answering No leaves the form open with the port and subscription unchanged.
                    return;
                }
            }

            if (m_Notifyicon != null)
            {
                // Removes the tray icon so nothing remains that could reopen this closed form.
                m_Notifyicon.Remove();
            }
            DialogResult = DialogResult.Cancel;
            Close();
        }

        //进行蓝牙匹配
        private void btnMatchBT_Click(object sender, EventArgs e)
        {
            // With the Match text, the port is handed to FrmBTMatch. The handler is always
            // detached first, so repeated presses never leave it subscribed twice.
            if (btnMatchBT.Text == Resources.BlueTooth_Match)
            {
                if (m_mySerialPort.IsOpen)
                {
                    m_mySerialPort.ReadExisting();
                    m_mySerialPort.DataReceived -= new SerialDataReceivedEventHandler(m_mySerialPort_DataReceived);
                }
                else
                {
                    m_mySerialPort.DataReceived -= new SerialDataReceivedEventHandler(m_mySerialPort_DataReceived);
                }

                FrmBTMatch frm = new FrmBTMatch(m_mySerialPort, m_BTStatus);
                frm.SetRangeType = m_RangeType;
                frm.ShowDialog();

                // The match dialog reports the new connection state, which replaces the local one.
                m_BTStatus = frm.GetBTStatus;

                // Data is received only when the port is open and the dialog reported Connect;
                // otherwise the form stays unsubscribed.
                if (m_mySerialPort.IsOpen && m_BTStatus == BlueToothStatus.Connect)
                {
                    m_mySerialPort.DataReceived += new SerialDataReceivedEventHandler(m_mySerialPort_DataReceived);
                }

            }
            else if (btnMatchBT.Text == Resources.BlueTooth_Disconnect)
            {
                // DisconnectBlueTooth only reports a bool based on m_BlueToothStatus; its result
                // is not used here.
                DisconnectBlueTooth();
            }
        }

        //暂停显示数据
        private void btnPause_Click(object sender, EventArgs e)
        {
            // The button text is the pause flag: GetDataRec compares it with the Show string and,
            // while it matches, drops chunks before display and parsing.
            if (btnPause.Text == Resources.BlueTooth_Pause)
            {
                btnPause.Text = Resources.BlueTooth_Show;
            }
            else
            {
                btnPause.Text = Resources.BlueTooth_Pause;
            }
        }

        //清空蓝牙信息
        private void btnClear_Click(object sender, EventArgs e)
        {
            // Clearing happens only while the button shows the Clear resource text.
            if (btnClear.Text == Resources.BlueTooth_Clear)
            {
                txbAllData.Text = string.Empty;
            }
        }

        //通信方式
        private void cmbComSet_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_ConnectType = cmbComSet.SelectedIndex;
        }

        //设备类型
        private void cmbDataModel_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Cases follow the item order built in Load. Each case records the instrument type and
            // shows exactly one data panel. pnlTP360B may still be null because it is created
            // lazily, so each case checks it before use.
            switch (cmbDataModel.SelectedIndex)
            {
                case 0:
                    m_RangeType = RangeType.Unknown;//未知设备
                    if (pnli5000 != null)
                    {
                        pnli5000.Visible = false;
                    }

                    if (pnlTP360B != null)
                    {
                        pnlTP360B.Visible = false;
                    }

                    pnlData.Visible = true;
                    break;
                case 1:
                    m_RangeType = RangeType.i5000;//i5000盲井粗测仪
                    // A fresh i5000Data is created on each selection, so values from a previous
                    // session are not shown as current.
                    m_i5000Data = new i5000Data();

                    if (pnlTP360B != null)
                    {
                        pnlTP360B.Visible = false;
                    }

                    pnli5000.Visible = true;
                    pnli5000.BringToFront();
                    pnlData.Visible = false;
                    break;
                case 2:
                    m_RangeType = RangeType.LaserCraftPlci;//LaserCraftPlci
                    if (pnli5000 != null)
                    {
                        pnli5000.Visible = false;
                    }

                    if (pnlTP360B != null)
                    {
                        pnlTP360B.Visible = false;
                    }

                    pnlData.Visible = true;
                    break;
                case 3:
                    m_RangeType = RangeType.LeiKaPltit;//LeiKaPltit
                    if (pnli5000 != null)
                    {
                        pnli5000.Visible = false;
                    }

                    if (pnlTP360B != null)
                    {
                        pnlTP360B.Visible = false;
                    }

                    pnlData.Visible = true;
                    break;
                case 4:
                    m_RangeType = RangeType.TrimbleLa1ka;//Trimble la1ka
                    if (pnli5000 != null)
                    {
                        pnli5000.Visible = false;
                    }

                    if (pnlTP360B != null)
                    {
                        pnlTP360B.Visible = false;
                    }

                    pnlData.Visible = true;
                    break;
                case 5:
                    m_RangeType = RangeType.TruPulse360B;//TruPulse360B
                    // Reset on every selection, like the i5000 data above.
                    m_TruPulse360BData = new TruPulse360BData();
                    if (this.pnlTP360B == null)
                    {
                        // First use builds the panel and adds it to pnlBaseSet; later selections
                        // reuse it.
                        this.InitTP360BDataPanel();
                    }

                    if (pnli5000 != null)
                    {
                        pnli5000.Visible = false;
                    }

                    pnlTP360B.Visible = true;
                    pnlTP360B.BringToFront();
                    pnlData.Visible = false;
                    break;
                case 6:
                    m_RangeType = RangeType.V8;//V8
                    if (pnli5000 != null)
                    {
                        pnli5000.Visible = false;
                    }

                    if (pnlTP360B != null)
                    {
                        pnlTP360B.Visible = false;
                    }

                    pnlData.Visible = true;
                    break;
                case 7:
                    m_RangeType = RangeType.LeicaDISTO;//LeicaDISTO
                    if (pnli5000 != null)
                    {
                        pnli5000.Visible = false;
                    }

                    if (pnlTP360B != null)
                    {
                        pnlTP360B.Visible = false;
                    }

                    pnlData.Visible = true;
                    break;
            }
        }

        //串口调试界面
        private void btnBTSet_Click(object sender, EventArgs e)
        {
            FrmBTDebug frmDlg = new FrmBTDebug(m_mySerialPort, BlueToothStatus.Close);
            frmDlg.ShowDialog();
        }

        //获取数据
        private void m_mySerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Runs on the port's event thread. The 300 ms sleep lets more bytes arrive, so
            // ReadExisting returns one larger chunk instead of many fragments.
            m_bReceiving = true;
            Thread.Sleep(300);
            // ReadExisting runs on this thread, and only the resulting string is posted to the UI
            // thread; BeginInvoke returns without waiting for GetDataRec.
            this.BeginInvoke(m_UpdateUIData, m_mySerialPort.ReadExisting());
            // Cleared as soon as the call is queued, which ends the wait loops in picOK_Click and
            // picCancel_Click.
            m_bReceiving = false;
        }

        //获取数据
        private void GetDataRec(string strData)
        {
             
            // Empty chunks are ignored entirely, including for event subscribers.
            if (strData==null || strData == "")
            {
                return;
            }

            if (BTDataReceived != null)
            {
                BTDataReceived(strData);
            }

            // The connect-success text is a status message, not measurement data. It unpauses the
            // display, marks the link Open, and is neither shown nor parsed.
            if (strData.IndexOf(Resources.BlueTooth_ConnectSuccess) >= 0)
            {
                btnPause.Text = Resources.BlueTooth_Pause;
                m_BTStatus = BlueToothStatus.Open;
                return;
            }

            if (btnPause.Text == Resources.BlueTooth_Show)
            {
                return;
            }

            // Keeps the log box small: once it holds more than 4096 characters it is emptied
            // before the new chunk is appended.
            if (txbAllData.Text.Length>4096)
            {
                txbAllData.Text = string.Empty;
            }
            txbAllData.Text += strData;

            switch (m_RangeType)
            {
                case RangeType.i5000:
                    {
                        
                        // i5000 output may span several chunks. Chunks are concatenated until one
                        // contains '#'; then the whole buffer is converted and emptied. Example:
                        // "12,3" then "4#" are converted together as "12,34#". Returning early
                        // also skips the generic box update and scrolling below.
                        m_sbReceiveData.Append(strData);
                        if (strData.IndexOf("#") < 0)
                        {
                            return;
                        }

                        m_i5000Data = QUADATIA_Convert.Toi5000Data(m_sbReceiveData.ToString());

                        m_sbReceiveData.Remove(0, m_sbReceiveData.Length);

                        if (pnli5000 != null)
                        {
                            pnli5000_txbCurr.Text = m_i5000Data.current.ToString();
                            pnli5000_txbDepth.Text = m_i5000Data.depth.ToString();
                            pnli5000_txbField.Text = m_i5000Data.fieldstrength.ToString();
                            pnli5000_txbFreq.Text = m_i5000Data.frequency.ToString();
                            pnli5000_txbPhase.Text = m_i5000Data.phase.ToString();
                        }
                    }
                    break;
                case RangeType.LaserCraftPlci:
                    {
                        AnalyzeLaserCraftPlci(strData);
                    }
                    break;
                case RangeType.LeiKaPltit:
                    {
                        AnalyzeLeiKaPltit(strData);
                    }
                    break;
                case RangeType.TrimbleLa1ka:
                    {
                        AnalyzeTrimbleLa1ka(strData);
                    }
                    break;
                case RangeType.TruPulse360B:
                    {
                        // Each TruPulse chunk is converted on its own, with no buffering across
                        // reads.
                        m_TruPulse360BData = QUADATIA_Convert.ToTruPulse360BData(strData);

                        if (pnlTP360B != null)
                        {
                            pnlTP360B_txbHD.Text = m_TruPulse360BData.HVData.HDValue.ToString();
                            pnlTP360B_txbAZ.Text = m_TruPulse360BData.HVData.AZValue.ToString();
                            pnlTP360B_txbINC.Text = m_TruPulse360BData.HVData.INCValue.ToString();
                            pnlTP360B_txbSD.Text = m_TruPulse360BData.HVData.SDValue.ToString();
                        }
                    }
                    break;
                case RangeType.LeicaDISTO:
                    // LeicaDISTO values go both into the struct returned by GetLeicaDISTOData and
                    // into the three strings; the elevation string receives HoriDis.
                    m_LeicaDISTOData = QUADATIA_Convert.ToLeicaDISTOData(strData);
                    m_Range = m_LeicaDISTOData.SlopeDis.ToString();
                    m_Azimuth = m_LeicaDISTOData.Angle.ToString();
                    m_Ele = m_LeicaDISTOData.HoriDis.ToString();
                    break;

                case RangeType.Unknown:
                    break;

            }
            
            // Runs for every parsed type. For i5000 and TruPulse360B these boxes sit on a hidden
            // panel and just show the last values from the string fields.
            txb_B_X.Text = m_Range;
            txb_L_Y.Text = m_Azimuth;
            txb_H.Text = m_Ele;

            // Moves the caret to the end and scrolls there, so the newest text stays in view.
            txbAllData.SelectionStart = txbAllData.Text.Length;
            
            txbAllData.ScrollToCaret();
        }

        //恢复窗口
        private void notifyicon_Click(object sender, EventArgs e)
        {
            // Shows the form in full screen again, then reopens the port if picOK_Click closed it.
            Visible = true;


            Win32Wrap.SetFullScreen(true, ref oldRect);
            if (!m_mySerialPort.IsOpen)
            {
                try
                {
                    m_mySerialPort.Open();
                    // The handler is attached only after Open and SerialDataPump.Start succeed. If
                    // either throws, the catch shows the no-port message and the form stays
                    // unsubscribed.
                    SerialDataPump.Start(m_mySerialPort);
                    m_mySerialPort.DataReceived += new SerialDataReceivedEventHandler(m_mySerialPort_DataReceived);
                }
                catch
                {
                    MessageBox.Show(Resources.BlueTooth_NoComPort,Resources.BlueTooth_Remind);
                }
            }
        }
        //分析trimble la1ka格式数据
        private bool AnalyzeTrimbleLa1ka(string strData)
        {
            // Parses only text that starts with "$PTNL,"; any other text returns true and leaves
            // the three fields unchanged.
            if (strData.Length < 6)
            {
                return false;
            }
            string str = strData.Substring(0, 6);
            if (str == "$PTNL,")
            {
                int nEndIndex;
                // The sentence ends at the first carriage return; a chunk with no '\r' is treated
                // as incomplete and returns false.
                nEndIndex = strData.IndexOf('\r');
                if (nEndIndex == -1)
                {
                    return false;
                }
                strData = strData.Substring(0, nEndIndex);

                char[] cSpilt = { '*' };
                // A '*' must be present (at least two parts); only the text before it is used.
                string[] SpiltData = strData.Split(cSpilt);

                if (SpiltData.Length < 2)
                {
                    return false;
                }

                char[] cSpilt2 = { ',' };
                // Comma fields 1, 3 and 6 become range, azimuth and elevation. Example:
                // "$PTNL,a,b,c,d,e,f*x\r" gives range "a", azimuth "c", elevation "f". A sentence
                // with fewer than seven fields throws IndexOutOfRangeException.
                string[] SpiltData2 = SpiltData[0].Split(cSpilt2);

                m_Range = SpiltData2[1];
                m_Azimuth = SpiltData2[3];
                m_Ele = SpiltData2[6];
            }

            return true;
        }

        //分析CraftPlci格式数据
        private bool AnalyzeLaserCraftPlci(string strData)
        {
            if (strData.Length < 6)
            {
                return false;
            }
            // Compares a five-character prefix, then follows the same carriage-return, '*' and
            // comma steps as AnalyzeTrimbleLa1ka, reading fields 1, 3 and 6.
            string str = strData.Substring(0, 5);
            if (str == "D,PL,")
            {
                int nEndIndex;
                nEndIndex = strData.IndexOf('\r');
                if (nEndIndex == -1)
                {
                    return false;
                }
                strData = strData.Substring(0, nEndIndex);

                char[] cSpilt = { '*' };
                string[] SpiltData = strData.Split(cSpilt);

                if (SpiltData.Length < 2)
                {
                    return false;
                }

                char[] cSpilt2 = { ',' };
                string[] SpiltData2 = SpiltData[0].Split(cSpilt2);

                m_Range = SpiltData2[1];
                m_Azimuth = SpiltData2[3];
                m_Ele = SpiltData2[6];
            }
            return true;
        }

        //分析LeiKaPltit格式数据
        private bool AnalyzeLeiKaPltit(string strData)
        {
            if (strData.Length < 6)
            {
                return false;
            }
            // Follows the same steps with a "DIST_A" prefix, but reads range from field 8, azimuth
            // from field 4 and elevation from field 6, so at least nine comma fields are needed.
            string str = strData.Substring(0, 6);
            if (str == "DIST_A")
            {
                int nEndIndex;
                nEndIndex = strData.IndexOf('\r');
                if (nEndIndex == -1)
                {
                    return false;
                }
                strData = strData.Substring(0, nEndIndex);

                char[] cSpilt = { '*' };
                string[] SpiltData = strData.Split(cSpilt);

                if (SpiltData.Length < 2)
                {
                    return false;
                }

                char[] cSpilt2 = { ',' };
                string[] SpiltData2 = SpiltData[0].Split(cSpilt2);

                m_Range = SpiltData2[8];
                m_Azimuth = SpiltData2[4];
                m_Ele = SpiltData2[6];
            }
            return true;
        }
        //斜距
        public string GetRange
        {
            // Last slope-distance string from the active parser, or empty if none has matched yet.
            get
            {
                return m_Range;
            }
        }

        //获取LeicaDISTO数据
        public LeicaDISTOData GetLeicaDISTOData
        {
            // Only the LeicaDISTO path assigns this; it keeps its default until that type receives
            // data.
            get
            {
                return m_LeicaDISTOData;
            }
        }
        //方位
        public string GetAzimuth
        {
            get
            {
                return m_Azimuth ;
            }
        }
        //高度角
        public string GetEle
        {
            get
            {
                return m_Ele ;
            }
        }

        //获取i5000测斜数据
        public i5000Data Geti5000Data
        {
            // Holds the last converted i5000 reading, or the fresh empty instance created when
            // i5000 was selected.
            get
            {
                return m_i5000Data;
            }
        }

        //获取TruPulse360B数据
        public TruPulse360BData GetTruPulse360BData
        {
            // Filled by GetDataRec on every TruPulse chunk; before that it holds the instance
            // created at selection.
            get
            {
                return m_TruPulse360BData;
            }
        }

        //获取收到的数据
        private string GetAllReceiveData
        {
            get
            {
                return "";
            }
        }

        public bool SetBTContinue
        {
            // Read by Load, picOK_Click and picCancel_Click; set it before the form is shown.
            get
            {
                return m_bBTContinue;
            }
            set
            {
                m_bBTContinue = value;
            }
        }

        public BlueToothStatus GetBlueToothStatus
        {
            get
            {
                // Reflects m_BTStatus as updated by the match dialog, the connect-success message
                // and CloseBlueTooth.
                return m_BlueToothStatus;
            }
        }

        public RangeType BTRangeType
        {
            get
            {
                return m_RangeType;
            }
            // Setting this before Load preselects the combo entry, because Load reads it before
            // filling the list.
            set
            {
                m_RangeType = value;
            }
        }
        //断开蓝牙
        private bool DisconnectBlueTooth()
        {
            // Returns false while connected and true in any other state; it changes no state.
            if (m_BlueToothStatus == BlueToothStatus.Connect)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        //断开蓝牙
        public bool CloseBlueTooth()
        {
            // Returns true only when the state was already Close. In Connect or Open it calls
            // Power.CloseBT, waits one second, marks the state Close and returns false.
            if (m_BlueToothStatus == BlueToothStatus.Close)
            {
                return true;
            }
            else if (m_BlueToothStatus == BlueToothStatus.Connect)
            {
                Power.CloseBT();
                Thread.Sleep(1000);
                m_BlueToothStatus = BlueToothStatus.Close;
                return false;
            }
            else if (m_BlueToothStatus == BlueToothStatus.Open)
            {
                Power.CloseBT();
                Thread.Sleep(1000);
                m_BlueToothStatus = BlueToothStatus.Close;
                return false;
            }

            return false;
        }
    }
}
