/*
 * Dialog for the point capture limits and the capture options. It shows the values given to
 * SetParameter when it loads, and copies them back into the public m_ fields only when OK is
 * pressed and every number parses. Cancel leaves the fields as they were given. The limit controls
 * are enabled only while the limits check box is checked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QSurvey.Properties;
using QUADATIA.StaticMethod;

namespace QSurvey
{
    /// <summary>
    /// 采集参数设置：点位限差（解状态、HDOP、平面精度、差分龄期）、逐点确认与提示音。
    /// FrmSetPara hands the values in through SetParameter and reads the m_ fields back after OK.
    /// </summary>
    public class FrmCaptureSet : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.CheckBox chkUseLimit;
        private System.Windows.Forms.Label lblSol;
        private System.Windows.Forms.ComboBox cboSol;
        private System.Windows.Forms.Label lblHdop;
        private System.Windows.Forms.TextBox txtHdop;
        private System.Windows.Forms.Label lblHrms;
        private System.Windows.Forms.TextBox txtHrms;
        private System.Windows.Forms.Label lblAge;
        private System.Windows.Forms.TextBox txtAge;
        private System.Windows.Forms.CheckBox chkCheckCoord;
        private System.Windows.Forms.CheckBox chkSound;

        /// <summary>
        /// 解状态下限：0单点、1 WAAS、2 RTD、3 RTK浮动、4 RTK固定（FrmDiffWork的m_solLimitOrd）
        /// </summary>
        public byte m_solLimit;
        /// <summary>
        /// These defaults apply only when SetParameter is not called before the form is shown.
        /// </summary>
        public double m_hdop = 2.0;
        public bool m_soundNote = true;
        public bool m_checkCoord = true;
        public double m_hrms = 5.0;
        public int m_age = 10;
        public bool m_useLimit;

        public FrmCaptureSet()
        {
            InitializeComponent();
            // Escape and Enter run the same handlers as the close and OK pictures.
            CHotKey hotKey = new CHotKey(this, true);
            hotKey.HotKeyMap.Add(Keys.Escape, new EventHandler(picClose_Click));
            hotKey.HotKeyMap.Add(Keys.Enter, new EventHandler(picOK_Click));
            this.picOK.Image = Resources.OK;
            this.picClose.Image = Resources.cancel;
        }

        /// <summary>
        /// Call before the form loads; FrmCaptureSet_Load shows these values.
        /// </summary>
        public void SetParameter(double hdop, byte solLimit, bool soundNote, bool checkCoord, double hrms, int age, bool useLimit)
        {
            m_hdop = hdop;
            m_solLimit = solLimit;
            m_soundNote = soundNote;
            m_checkCoord = checkCoord;
            m_hrms = hrms;
            m_age = age;
            m_useLimit = useLimit;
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
            this.picOK = new System.Windows.Forms.PictureBox();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.txtSplit = new System.Windows.Forms.TextBox();
            this.chkUseLimit = new System.Windows.Forms.CheckBox();
            this.lblSol = new System.Windows.Forms.Label();
            this.cboSol = new System.Windows.Forms.ComboBox();
            this.lblHdop = new System.Windows.Forms.Label();
            this.txtHdop = new System.Windows.Forms.TextBox();
            this.lblHrms = new System.Windows.Forms.Label();
            this.txtHrms = new System.Windows.Forms.TextBox();
            this.lblAge = new System.Windows.Forms.Label();
            this.txtAge = new System.Windows.Forms.TextBox();
            this.chkCheckCoord = new System.Windows.Forms.CheckBox();
            this.chkSound = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(4, 4);
            this.lblTitle.Size = new System.Drawing.Size(180, 20);
            this.lblTitle.Text = "Capture";
            // 
            // picOK
            // 
            this.picOK.Location = new System.Drawing.Point(190, 0);
            this.picOK.Size = new System.Drawing.Size(24, 24);
            this.picOK.Click += new System.EventHandler(this.picOK_Click);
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
            // chkUseLimit
            // 
            this.chkUseLimit.Location = new System.Drawing.Point(8, 36);
            this.chkUseLimit.Size = new System.Drawing.Size(220, 20);
            this.chkUseLimit.Text = "Limits";
            this.chkUseLimit.CheckedChanged += new System.EventHandler(this.chkUseLimit_CheckedChanged);
            // 
            // lblSol
            // 
            this.lblSol.Location = new System.Drawing.Point(8, 64);
            this.lblSol.Size = new System.Drawing.Size(90, 20);
            this.lblSol.Text = "Solution";
            // 
            // cboSol
            // 
            this.cboSol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSol.Items.Add(Resources.STATUS_Single);
            this.cboSol.Items.Add(Resources.STATUS_WAAS);
            this.cboSol.Items.Add(Resources.STATUS_PSRDif);
            this.cboSol.Items.Add(Resources.STATUS_RTKFloat);
            this.cboSol.Items.Add(Resources.STATUS_RTKInt);
            this.cboSol.Location = new System.Drawing.Point(100, 62);
            this.cboSol.Size = new System.Drawing.Size(130, 22);
            // 
            // lblHdop
            // 
            this.lblHdop.Location = new System.Drawing.Point(8, 92);
            this.lblHdop.Size = new System.Drawing.Size(90, 20);
            this.lblHdop.Text = "HDOP";
            // 
            // txtHdop
            // 
            this.txtHdop.Location = new System.Drawing.Point(100, 90);
            this.txtHdop.Size = new System.Drawing.Size(130, 21);
            this.txtHdop.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtHdop.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // lblHrms
            // 
            this.lblHrms.Location = new System.Drawing.Point(8, 120);
            this.lblHrms.Size = new System.Drawing.Size(90, 20);
            this.lblHrms.Text = "HRMS (m)";
            // 
            // txtHrms
            // 
            this.txtHrms.Location = new System.Drawing.Point(100, 118);
            this.txtHrms.Size = new System.Drawing.Size(130, 21);
            this.txtHrms.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtHrms.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // lblAge
            // 
            this.lblAge.Location = new System.Drawing.Point(8, 148);
            this.lblAge.Size = new System.Drawing.Size(90, 20);
            this.lblAge.Text = "Age (s)";
            // 
            // txtAge
            // 
            this.txtAge.Location = new System.Drawing.Point(100, 146);
            this.txtAge.Size = new System.Drawing.Size(130, 21);
            this.txtAge.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtAge.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // chkCheckCoord
            // 
            this.chkCheckCoord.Location = new System.Drawing.Point(8, 180);
            this.chkCheckCoord.Size = new System.Drawing.Size(220, 20);
            this.chkCheckCoord.Text = "Confirm each point";
            // 
            // chkSound
            // 
            this.chkSound.Location = new System.Drawing.Point(8, 206);
            this.chkSound.Size = new System.Drawing.Size(220, 20);
            this.chkSound.Text = "Sound";
            // 
            // FrmCaptureSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.chkSound);
            this.Controls.Add(this.chkCheckCoord);
            this.Controls.Add(this.txtAge);
            this.Controls.Add(this.lblAge);
            this.Controls.Add(this.txtHrms);
            this.Controls.Add(this.lblHrms);
            this.Controls.Add(this.txtHdop);
            this.Controls.Add(this.lblHdop);
            this.Controls.Add(this.cboSol);
            this.Controls.Add(this.lblSol);
            this.Controls.Add(this.chkUseLimit);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmCaptureSet";
            this.Text = "Capture";
            this.Load += new System.EventHandler(this.FrmCaptureSet_Load);
            this.ResumeLayout(false);
        }

        private void FrmCaptureSet_Load(object sender, EventArgs e)
        {
            this.chkUseLimit.Checked = m_useLimit;
            // An index outside the list shows as the first entry, so a stored 7 appears as single
            // point.
            this.cboSol.SelectedIndex = (m_solLimit < this.cboSol.Items.Count) ? m_solLimit : 0;
            // Both ToString here and TryParse on OK use the current culture, so the text shown
            // parses back as the same number.
            this.txtHdop.Text = m_hdop.ToString();
            this.txtHrms.Text = m_hrms.ToString();
            this.txtAge.Text = m_age.ToString();
            this.chkCheckCoord.Checked = m_checkCoord;
            this.chkSound.Checked = m_soundNote;
            // Setting Checked to the value it already has raises no CheckedChanged, so the handler
            // is called directly to set the enabled state.
            chkUseLimit_CheckedChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The limit values apply only while limits are on, so their boxes follow the check box.
        /// </summary>
        private void chkUseLimit_CheckedChanged(object sender, EventArgs e)
        {
            this.cboSol.Enabled = this.txtHdop.Enabled = this.txtHrms.Enabled = this.txtAge.Enabled = this.chkUseLimit.Checked;
        }

        private void picOK_Click(object sender, EventArgs e)
        {
            double hdop, hrms;
            int age;
            // All three boxes are checked even while they are disabled. Any text that does not
            // parse keeps the form open and changes none of the fields.
            if (!double.TryParse(this.txtHdop.Text, out hdop) || !double.TryParse(this.txtHrms.Text, out hrms)
                || !int.TryParse(this.txtAge.Text, out age))
            {
                MessageBox.Show(Resources.GPRS_CheckInputValues);
                return;
            }
            m_useLimit = this.chkUseLimit.Checked;
            // SelectedIndex is -1 when nothing is chosen, and Max turns that into 0.
            m_solLimit = (byte)Math.Max(0, this.cboSol.SelectedIndex);
            m_hdop = hdop;
            m_hrms = hrms;
            m_age = age;
            m_checkCoord = this.chkCheckCoord.Checked;
            m_soundNote = this.chkSound.Checked;
            // Setting DialogResult closes a form that was shown with ShowDialog.
            this.DialogResult = DialogResult.OK;
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void txt_GotFocus(object sender, EventArgs e)
        {
            // Shows the system input panel while a number box has focus, and hides it again on
            // LostFocus.
            Win32Wrap.ShowSystemIM(true);
        }

        private void txt_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }
    }
}
