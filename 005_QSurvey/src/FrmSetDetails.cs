/*
 * A borderless dialog that edits how detail points are named and displayed, using its public m_
 * fields as both input and output. SetParameter fills the fields before the form is shown, and the
 * Load handler copies them into the text boxes and check boxes. picOK_Click writes the edited
 * values back into the same fields only after both numbers parse, so after Cancel the fields still
 * hold what was passed in. Escape and Enter go through CHotKey to the same handlers as the two
 * picture buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QSurvey.Properties;
using QUADATIA.StaticMethod;

namespace QSurvey
{
    /// <summary>
    /// 码图点（碎部点）设置：点名前缀、起始序号、步长、后缀、默认备注，以及在图上显示点、点名和备注。
    /// FrmSetPara hands the values in through SetParameter and reads the m_ fields back after OK.
    /// </summary>
    public class FrmSetDetails : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.Label lblPreName;
        private System.Windows.Forms.TextBox txtPreName;
        private System.Windows.Forms.Label lblFirst;
        private System.Windows.Forms.TextBox txtFirst;
        private System.Windows.Forms.Label lblStep;
        private System.Windows.Forms.TextBox txtStep;
        private System.Windows.Forms.Label lblEndName;
        private System.Windows.Forms.TextBox txtEndName;
        private System.Windows.Forms.Label lblPtMark;
        private System.Windows.Forms.TextBox txtPtMark;
        private System.Windows.Forms.CheckBox chkVisDtl;
        private System.Windows.Forms.CheckBox chkPtName;
        private System.Windows.Forms.CheckBox chkPtMark;
        private System.Windows.Forms.CheckBox chkDtlMark;

        public bool m_DtlMark;
        public int m_FirstPtIndex;
        /// <summary>
        /// These initial values are shown only if SetParameter is never called, because
        /// SetParameter overwrites every one of these fields.
        /// </summary>
        public string m_DtlPreName = "Pts";
        public string m_DtlPtMark = "";
        public bool m_mkPtName;
        /// <summary>
        /// 显示备注（SetData.m_mkNoteMark）
        /// </summary>
        public bool m_mkPtMark;
        public bool m_visDtlPts = true;
        public string m_DtlEndName = string.Empty;
        /// <summary>
        /// 点名序号步长（SetData.m_NameStep）
        /// </summary>
        public int m_DltPtNameStep = 1;

        public FrmSetDetails()
        {
            InitializeComponent();
            // Enter is mapped to picOK_Click, so confirming from the keyboard goes through the
            // same number checks as tapping the OK picture.
            CHotKey hotKey = new CHotKey(this, true);
            hotKey.HotKeyMap.Add(Keys.Escape, new EventHandler(picClose_Click));
            hotKey.HotKeyMap.Add(Keys.Enter, new EventHandler(picOK_Click));
            this.picOK.Image = Resources.OK;
            this.picClose.Image = Resources.cancel;
        }

        /// <summary>
        /// Call before the form loads; FrmSetDetails_Load shows these values.
        /// </summary>
        public void SetParameter(bool dtlMark, int firstPtIndex, string dtlPreName, string dtlPtMark, bool mkPtName,
            bool mkNoteMark, bool visDtlPts, string dtlEndName, int nameStep)
        {
            // The mkNoteMark argument is stored in m_mkPtMark, which drives the Show notes check
            // box.
            m_DtlMark = dtlMark;
            m_FirstPtIndex = firstPtIndex;
            m_DtlPreName = dtlPreName;
            m_DtlPtMark = dtlPtMark;
            m_mkPtName = mkPtName;
            m_mkPtMark = mkNoteMark;
            m_visDtlPts = visDtlPts;
            m_DtlEndName = dtlEndName;
            m_DltPtNameStep = nameStep;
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
            this.lblPreName = new System.Windows.Forms.Label();
            this.txtPreName = new System.Windows.Forms.TextBox();
            this.lblFirst = new System.Windows.Forms.Label();
            this.txtFirst = new System.Windows.Forms.TextBox();
            this.lblStep = new System.Windows.Forms.Label();
            this.txtStep = new System.Windows.Forms.TextBox();
            this.lblEndName = new System.Windows.Forms.Label();
            this.txtEndName = new System.Windows.Forms.TextBox();
            this.lblPtMark = new System.Windows.Forms.Label();
            this.txtPtMark = new System.Windows.Forms.TextBox();
            this.chkVisDtl = new System.Windows.Forms.CheckBox();
            this.chkPtName = new System.Windows.Forms.CheckBox();
            this.chkPtMark = new System.Windows.Forms.CheckBox();
            this.chkDtlMark = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(4, 4);
            this.lblTitle.Size = new System.Drawing.Size(180, 20);
            this.lblTitle.Text = "Details";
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
            // lblPreName
            // 
            this.lblPreName.Location = new System.Drawing.Point(8, 38);
            this.lblPreName.Size = new System.Drawing.Size(90, 20);
            this.lblPreName.Text = "Prefix";
            // 
            // txtPreName
            // 
            this.txtPreName.Location = new System.Drawing.Point(100, 36);
            this.txtPreName.Size = new System.Drawing.Size(130, 21);
            this.txtPreName.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtPreName.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // lblFirst
            // 
            this.lblFirst.Location = new System.Drawing.Point(8, 64);
            this.lblFirst.Size = new System.Drawing.Size(90, 20);
            this.lblFirst.Text = "First number";
            // 
            // txtFirst
            // 
            this.txtFirst.Location = new System.Drawing.Point(100, 62);
            this.txtFirst.Size = new System.Drawing.Size(130, 21);
            this.txtFirst.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtFirst.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // lblStep
            // 
            this.lblStep.Location = new System.Drawing.Point(8, 90);
            this.lblStep.Size = new System.Drawing.Size(90, 20);
            this.lblStep.Text = "Step";
            // 
            // txtStep
            // 
            this.txtStep.Location = new System.Drawing.Point(100, 88);
            this.txtStep.Size = new System.Drawing.Size(130, 21);
            this.txtStep.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtStep.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // lblEndName
            // 
            this.lblEndName.Location = new System.Drawing.Point(8, 116);
            this.lblEndName.Size = new System.Drawing.Size(90, 20);
            this.lblEndName.Text = "Suffix";
            // 
            // txtEndName
            // 
            this.txtEndName.Location = new System.Drawing.Point(100, 114);
            this.txtEndName.Size = new System.Drawing.Size(130, 21);
            this.txtEndName.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtEndName.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // lblPtMark
            // 
            this.lblPtMark.Location = new System.Drawing.Point(8, 142);
            this.lblPtMark.Size = new System.Drawing.Size(90, 20);
            this.lblPtMark.Text = Resources.Stake_Note;
            // 
            // txtPtMark
            // 
            this.txtPtMark.Location = new System.Drawing.Point(100, 140);
            this.txtPtMark.Size = new System.Drawing.Size(130, 21);
            this.txtPtMark.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtPtMark.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // chkVisDtl
            // 
            this.chkVisDtl.Location = new System.Drawing.Point(8, 172);
            this.chkVisDtl.Size = new System.Drawing.Size(220, 20);
            this.chkVisDtl.Text = "Show points";
            // 
            // chkPtName
            // 
            this.chkPtName.Location = new System.Drawing.Point(8, 196);
            this.chkPtName.Size = new System.Drawing.Size(220, 20);
            this.chkPtName.Text = "Show names";
            // 
            // chkPtMark
            // 
            this.chkPtMark.Location = new System.Drawing.Point(8, 220);
            this.chkPtMark.Size = new System.Drawing.Size(220, 20);
            this.chkPtMark.Text = "Show notes";
            // 
            // chkDtlMark
            // 
            this.chkDtlMark.Location = new System.Drawing.Point(8, 244);
            this.chkDtlMark.Size = new System.Drawing.Size(220, 20);
            this.chkDtlMark.Text = "Labels";
            // 
            // FrmSetDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.chkDtlMark);
            this.Controls.Add(this.chkPtMark);
            this.Controls.Add(this.chkPtName);
            this.Controls.Add(this.chkVisDtl);
            this.Controls.Add(this.txtPtMark);
            this.Controls.Add(this.lblPtMark);
            this.Controls.Add(this.txtEndName);
            this.Controls.Add(this.lblEndName);
            this.Controls.Add(this.txtStep);
            this.Controls.Add(this.lblStep);
            this.Controls.Add(this.txtFirst);
            this.Controls.Add(this.lblFirst);
            this.Controls.Add(this.txtPreName);
            this.Controls.Add(this.lblPreName);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmSetDetails";
            this.Text = "Details";
            this.Load += new System.EventHandler(this.FrmSetDetails_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Runs once, when the form is first shown, so SetParameter calls made after that point are
        /// not reflected in the controls.
        /// </summary>
        private void FrmSetDetails_Load(object sender, EventArgs e)
        {
            this.txtPreName.Text = m_DtlPreName;
            // The numbers are written with int.ToString and read back with int.TryParse in
            // picOK_Click, so an unedited value round-trips unchanged.
            this.txtFirst.Text = m_FirstPtIndex.ToString();
            this.txtStep.Text = m_DltPtNameStep.ToString();
            this.txtEndName.Text = m_DtlEndName;
            this.txtPtMark.Text = m_DtlPtMark;
            this.chkVisDtl.Checked = m_visDtlPts;
            this.chkPtName.Checked = m_mkPtName;
            this.chkPtMark.Checked = m_mkPtMark;
            this.chkDtlMark.Checked = m_DtlMark;
        }

        private void picOK_Click(object sender, EventArgs e)
        {
            int first, step;
            // Both numbers must parse before anything is stored. If either fails, a message is
            // shown, no field changes, and the form stays open because DialogResult is not set.
            // For example, "1a" in First number leaves m_FirstPtIndex at its old value. Any int
            // passes, including zero or a negative step.
            if (!int.TryParse(this.txtFirst.Text, out first) || !int.TryParse(this.txtStep.Text, out step))
            {
                MessageBox.Show(Resources.GPRS_CheckInputValues);
                return;
            }
            // The prefix, suffix and note are stored exactly as typed, including empty strings.
            m_DtlPreName = this.txtPreName.Text;
            m_FirstPtIndex = first;
            m_DltPtNameStep = step;
            m_DtlEndName = this.txtEndName.Text;
            m_DtlPtMark = this.txtPtMark.Text;
            m_visDtlPts = this.chkVisDtl.Checked;
            m_mkPtName = this.chkPtName.Checked;
            m_mkPtMark = this.chkPtMark.Checked;
            m_DtlMark = this.chkDtlMark.Checked;
            // Setting DialogResult closes the modal form, and the caller's ShowDialog returns OK.
            this.DialogResult = DialogResult.OK;
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            // Only picOK_Click writes the m_ fields, so cancelling leaves them as SetParameter set
            // them.
            this.DialogResult = DialogResult.Cancel;
        }

        private void txt_GotFocus(object sender, EventArgs e)
        {
            // Shows the system input panel while a text box has focus; txt_LostFocus hides it
            // again.
            Win32Wrap.ShowSystemIM(true);
        }

        private void txt_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }
    }
}
