/*
 * Collects either GPS track recording settings or a time window for querying a recorded track, and
 * reports which of the two the user chose through OperationType. The caller sets the properties
 * before ShowDialog, and Load copies them into the controls. Only the button that closes with OK
 * copies its controls back, so after Cancel every property still holds what the caller set.
 * btnTrack validates interval and path and writes TrackType, TrackFrequency and TrackerSavePath.
 * btnQuery validates the window and writes TimeFrom and TimeTo.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QSurvey.Properties;
using QUADATIA.StaticMethod;

namespace QSurvey
{
    /// <summary>
    /// 轨迹窗口的操作：记录设置或按时间段查询
    /// </summary>
    public enum TrackerOperationType
    {
        Track,
        Query
    }

    /// <summary>
    /// GPS轨迹：记录方式（按时间或距离）、间隔和保存路径，或查询一个时间段内的轨迹。
    /// FrmSetPara sets the properties before ShowDialog and, after OK, reads OperationType and
    /// either the track settings (Track) or the time window (Query).
    /// </summary>
    public class FrmGPSTracker : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.RadioButton rdoTime;
        private System.Windows.Forms.RadioButton rdoDistance;
        private System.Windows.Forms.Label lblFrequency;
        private System.Windows.Forms.TextBox txtFrequency;
        private System.Windows.Forms.Label lblPath;
        private System.Windows.Forms.TextBox txtPath;
        private System.Windows.Forms.Button btnTrack;
        private System.Windows.Forms.TextBox txtSplit2;
        private System.Windows.Forms.Label lblFrom;
        private System.Windows.Forms.DateTimePicker dtpFrom;
        private System.Windows.Forms.Label lblTo;
        private System.Windows.Forms.DateTimePicker dtpTo;
        private System.Windows.Forms.Button btnQuery;

        private GPSTrackType m_TrackType = GPSTrackType.Time;
        /// <summary>
        /// The default interval is 1, which means one second or one metre depending on TrackType.
        /// </summary>
        private double m_dTrackFrequency = 1;
        private string m_strTrackSavePath = string.Empty;
        private DateTime m_TimeFrom;
        private DateTime m_TimeTo;
        /// <summary>
        /// This stays Track unless btnQuery closes the form, so after Cancel it still reads Track.
        /// Check DialogResult.OK before acting on it.
        /// </summary>
        private TrackerOperationType m_OperationType = TrackerOperationType.Track;

        public GPSTrackType TrackType
        {
            get { return m_TrackType; }
            set { m_TrackType = value; }
        }

        /// <summary>
        /// 记录间隔：按时间为秒，按距离为米
        /// </summary>
        public double TrackFrequency
        {
            get { return m_dTrackFrequency; }
            set { m_dTrackFrequency = value; }
        }

        public string TrackerSavePath
        {
            get { return m_strTrackSavePath; }
            set { m_strTrackSavePath = value; }
        }

        public DateTime TimeFrom
        {
            get { return m_TimeFrom; }
            set { m_TimeFrom = value; }
        }

        public DateTime TimeTo
        {
            get { return m_TimeTo; }
            set { m_TimeTo = value; }
        }

        /// <summary>
        /// 关闭时选择的操作（OK时有效）
        /// </summary>
        public TrackerOperationType OperationType
        {
            // Read-only to callers; only btnTrack_Click and btnQuery_Click change it.
            get { return m_OperationType; }
        }

        public FrmGPSTracker()
        {
            InitializeComponent();
            CHotKey hotKey = new CHotKey(this, true);
            hotKey.HotKeyMap.Add(Keys.Escape, new EventHandler(picClose_Click));
            this.picClose.Image = Resources.cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.txtSplit = new System.Windows.Forms.TextBox();
            this.rdoTime = new System.Windows.Forms.RadioButton();
            this.rdoDistance = new System.Windows.Forms.RadioButton();
            this.lblFrequency = new System.Windows.Forms.Label();
            this.txtFrequency = new System.Windows.Forms.TextBox();
            this.lblPath = new System.Windows.Forms.Label();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.btnTrack = new System.Windows.Forms.Button();
            this.txtSplit2 = new System.Windows.Forms.TextBox();
            this.lblFrom = new System.Windows.Forms.Label();
            this.dtpFrom = new System.Windows.Forms.DateTimePicker();
            this.lblTo = new System.Windows.Forms.Label();
            this.dtpTo = new System.Windows.Forms.DateTimePicker();
            this.btnQuery = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(4, 4);
            this.lblTitle.Size = new System.Drawing.Size(200, 20);
            this.lblTitle.Text = "GPS track";
            // 
            // picClose
            // 
            this.picClose.Location = new System.Drawing.Point(216, 0);
            this.picClose.Size = new System.Drawing.Size(24, 24);
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // txtSplit
            // 
            this.txtSplit.BackColor = System.Drawing.Color.Gray;
            this.txtSplit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSplit.Multiline = true;
            this.txtSplit.Location = new System.Drawing.Point(0, 26);
            this.txtSplit.Size = new System.Drawing.Size(240, 2);
            // 
            // rdoTime
            // 
            this.rdoTime.Location = new System.Drawing.Point(8, 34);
            this.rdoTime.Size = new System.Drawing.Size(100, 20);
            this.rdoTime.Text = "Time (s)";
            // 
            // rdoDistance
            // 
            this.rdoDistance.Location = new System.Drawing.Point(120, 34);
            this.rdoDistance.Size = new System.Drawing.Size(110, 20);
            this.rdoDistance.Text = "Distance (m)";
            // 
            // lblFrequency
            // 
            this.lblFrequency.Location = new System.Drawing.Point(8, 62);
            this.lblFrequency.Size = new System.Drawing.Size(80, 20);
            this.lblFrequency.Text = "Interval";
            // 
            // txtFrequency
            // 
            this.txtFrequency.Location = new System.Drawing.Point(90, 60);
            this.txtFrequency.Size = new System.Drawing.Size(140, 21);
            this.txtFrequency.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtFrequency.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // lblPath
            // 
            this.lblPath.Location = new System.Drawing.Point(8, 88);
            this.lblPath.Size = new System.Drawing.Size(80, 20);
            this.lblPath.Text = "Path";
            // 
            // txtPath
            // 
            this.txtPath.Location = new System.Drawing.Point(90, 86);
            this.txtPath.Size = new System.Drawing.Size(140, 21);
            this.txtPath.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtPath.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // btnTrack
            // 
            this.btnTrack.Location = new System.Drawing.Point(130, 114);
            this.btnTrack.Size = new System.Drawing.Size(100, 24);
            this.btnTrack.Text = "Track";
            this.btnTrack.Click += new System.EventHandler(this.btnTrack_Click);
            // 
            // txtSplit2
            // 
            this.txtSplit2.BackColor = System.Drawing.Color.Gray;
            this.txtSplit2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSplit2.Multiline = true;
            this.txtSplit2.Location = new System.Drawing.Point(0, 146);
            this.txtSplit2.Size = new System.Drawing.Size(240, 2);
            // 
            // lblFrom
            // 
            this.lblFrom.Location = new System.Drawing.Point(8, 158);
            this.lblFrom.Size = new System.Drawing.Size(50, 20);
            this.lblFrom.Text = "From";
            // 
            // dtpFrom
            // 
            this.dtpFrom.CustomFormat = "yyyy-MM-dd HH:mm";
            this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpFrom.Location = new System.Drawing.Point(60, 156);
            this.dtpFrom.Size = new System.Drawing.Size(170, 22);
            // 
            // lblTo
            // 
            this.lblTo.Location = new System.Drawing.Point(8, 186);
            this.lblTo.Size = new System.Drawing.Size(50, 20);
            this.lblTo.Text = "To";
            // 
            // dtpTo
            // 
            this.dtpTo.CustomFormat = "yyyy-MM-dd HH:mm";
            this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpTo.Location = new System.Drawing.Point(60, 184);
            this.dtpTo.Size = new System.Drawing.Size(170, 22);
            // 
            // btnQuery
            // 
            this.btnQuery.Location = new System.Drawing.Point(130, 214);
            this.btnQuery.Size = new System.Drawing.Size(100, 24);
            this.btnQuery.Text = "Query";
            this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
            // 
            // FrmGPSTracker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.btnQuery);
            this.Controls.Add(this.dtpTo);
            this.Controls.Add(this.lblTo);
            this.Controls.Add(this.dtpFrom);
            this.Controls.Add(this.lblFrom);
            this.Controls.Add(this.txtSplit2);
            this.Controls.Add(this.btnTrack);
            this.Controls.Add(this.txtPath);
            this.Controls.Add(this.lblPath);
            this.Controls.Add(this.txtFrequency);
            this.Controls.Add(this.lblFrequency);
            this.Controls.Add(this.rdoDistance);
            this.Controls.Add(this.rdoTime);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmGPSTracker";
            this.Text = "GPS track";
            this.Load += new System.EventHandler(this.FrmGPSTracker_Load);
            this.ResumeLayout(false);
        }

        private void FrmGPSTracker_Load(object sender, EventArgs e)
        {
            // A TrackType other than Time or Distance leaves both radios unchecked. btnTrack then
            // records Time, because only a checked rdoDistance selects Distance.
            this.rdoTime.Checked = (m_TrackType == GPSTrackType.Time);
            this.rdoDistance.Checked = (m_TrackType == GPSTrackType.Distance);
            // ToString and the TryParse in btnTrack_Click both use the current culture, so the
            // shown interval parses back unchanged.
            this.txtFrequency.Text = m_dTrackFrequency.ToString();
            this.txtPath.Text = m_strTrackSavePath;
            // A window never set (DateTime's default) opens on today.
            this.dtpFrom.Value = (m_TimeFrom < this.dtpFrom.MinDate) ? DateTime.Today : m_TimeFrom;
            // To falls back to the current time rather than today, so a fresh window runs from
            // midnight to now and usually passes btnQuery's check that From is before To.
            this.dtpTo.Value = (m_TimeTo < this.dtpTo.MinDate) ? DateTime.Now : m_TimeTo;
        }

        private void btnTrack_Click(object sender, EventArgs e)
        {
            double frequency;
            // This rejects text that is not a number, zero and negatives such as "0" or "-5", and
            // a path that is empty or only spaces. The stored values are then left as they were.
            if (!double.TryParse(this.txtFrequency.Text, out frequency) || frequency <= 0 || this.txtPath.Text.Trim() == string.Empty)
            {
                MessageBox.Show(Resources.GPRS_CheckInputValues);
                return;
            }
            m_TrackType = this.rdoDistance.Checked ? GPSTrackType.Distance : GPSTrackType.Time;
            m_dTrackFrequency = frequency;
            // The path is stored trimmed, the same form that the emptiness check tested.
            m_strTrackSavePath = this.txtPath.Text.Trim();
            m_OperationType = TrackerOperationType.Track;
            this.DialogResult = DialogResult.OK;
        }

        private void btnQuery_Click(object sender, EventArgs e)
        {
            // Equal times are refused as well, so the window must have a positive length. For
            // example, From 10:00 To 10:00 fails.
            if (this.dtpFrom.Value >= this.dtpTo.Value)
            {
                MessageBox.Show(Resources.GPSTrackTimeWrong);
                return;
            }
            m_TimeFrom = this.dtpFrom.Value;
            m_TimeTo = this.dtpTo.Value;
            m_OperationType = TrackerOperationType.Query;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Escape also runs this, and nothing is copied back on Cancel.
        /// </summary>
        private void picClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void txt_GotFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(true);
        }

        private void txt_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }
    }
}
