/*
 * A borderless stake-out settings dialog that shows two float distances and a guide mode at load,
 * and writes them back on OK. Load sets the two radio buttons as opposites, so exactly one of them
 * starts checked. Only picOK_Click stores the values, and only after both distances parse. Escape
 * and Enter route through CHotKey to cancel and confirm.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QSurvey.Properties;
using QUADATIA.StaticMethod;

namespace QSurvey
{
    /// <summary>
    /// 放样设置：到达限差、接近提示距离，以及按东南西北或按前后左右指引。
    /// FrmSetPara hands the values in through SetParameter and reads the m_ fields back after OK.
    /// </summary>
    public class FrmSetStake : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.Label lblPre;
        private System.Windows.Forms.TextBox txtPre;
        private System.Windows.Forms.Label lblNtPre;
        private System.Windows.Forms.TextBox txtNtPre;
        private System.Windows.Forms.RadioButton rdoESWN;
        private System.Windows.Forms.RadioButton rdoLine;

        /// <summary>
        /// 到达限差（米）：离目标小于此值即到达
        /// </summary>
        public float m_stakePre = 2f;
        /// <summary>
        /// 接近提示距离（米）
        /// </summary>
        public float m_stakeNtPre = 10f;
        /// <summary>
        /// true 按北东指引，false 按前后左右指引
        /// </summary>
        public bool m_stakeByESWN = true;

        public FrmSetStake()
        {
            InitializeComponent();
            CHotKey hotKey = new CHotKey(this, true);
            hotKey.HotKeyMap.Add(Keys.Escape, new EventHandler(picClose_Click));
            hotKey.HotKeyMap.Add(Keys.Enter, new EventHandler(picOK_Click));
            this.picOK.Image = Resources.OK;
            this.picClose.Image = Resources.cancel;
        }

        /// <summary>
        /// Call before the form loads; FrmSetStake_Load shows these values.
        /// </summary>
        public void SetParameter(float stakePre, float stakeNtPre, bool stakeByESWN)
        {
            // No checks are made here; the values are stored as given and appear when the form
            // loads.
            m_stakePre = stakePre;
            m_stakeNtPre = stakeNtPre;
            m_stakeByESWN = stakeByESWN;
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
            this.lblPre = new System.Windows.Forms.Label();
            this.txtPre = new System.Windows.Forms.TextBox();
            this.lblNtPre = new System.Windows.Forms.Label();
            this.txtNtPre = new System.Windows.Forms.TextBox();
            this.rdoESWN = new System.Windows.Forms.RadioButton();
            this.rdoLine = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(4, 4);
            this.lblTitle.Size = new System.Drawing.Size(180, 20);
            this.lblTitle.Text = "Stake out";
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
            // lblPre
            // 
            this.lblPre.Location = new System.Drawing.Point(8, 40);
            this.lblPre.Size = new System.Drawing.Size(110, 20);
            this.lblPre.Text = "Reached (m)";
            // 
            // txtPre
            // 
            this.txtPre.Location = new System.Drawing.Point(120, 38);
            this.txtPre.Size = new System.Drawing.Size(110, 21);
            this.txtPre.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtPre.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // lblNtPre
            // 
            this.lblNtPre.Location = new System.Drawing.Point(8, 68);
            this.lblNtPre.Size = new System.Drawing.Size(110, 20);
            this.lblNtPre.Text = "Near (m)";
            // 
            // txtNtPre
            // 
            this.txtNtPre.Location = new System.Drawing.Point(120, 66);
            this.txtNtPre.Size = new System.Drawing.Size(110, 21);
            this.txtNtPre.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtNtPre.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // rdoESWN
            // 
            this.rdoESWN.Location = new System.Drawing.Point(8, 100);
            this.rdoESWN.Size = new System.Drawing.Size(220, 20);
            this.rdoESWN.Text = "North / East";
            // 
            // rdoLine
            // 
            this.rdoLine.Location = new System.Drawing.Point(8, 124);
            this.rdoLine.Size = new System.Drawing.Size(220, 20);
            this.rdoLine.Text = "Forward / Left / Right";
            // 
            // FrmSetStake
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.rdoLine);
            this.Controls.Add(this.rdoESWN);
            this.Controls.Add(this.txtNtPre);
            this.Controls.Add(this.lblNtPre);
            this.Controls.Add(this.txtPre);
            this.Controls.Add(this.lblPre);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmSetStake";
            this.Text = "Stake out";
            this.Load += new System.EventHandler(this.FrmSetStake_Load);
            this.ResumeLayout(false);
        }

        private void FrmSetStake_Load(object sender, EventArgs e)
        {
            // float.ToString and float.TryParse both use the current culture, so 2.5 may appear as
            // "2.5" or "2,5" and still read back correctly.
            this.txtPre.Text = m_stakePre.ToString();
            this.txtNtPre.Text = m_stakeNtPre.ToString();
            this.rdoESWN.Checked = m_stakeByESWN;
            this.rdoLine.Checked = !m_stakeByESWN;
        }

        private void picOK_Click(object sender, EventArgs e)
        {
            float pre, ntPre;
            // If either distance fails to parse, a message is shown, nothing is stored, and the
            // dialog stays open. The two distances are not compared, so a near distance smaller
            // than the reach tolerance is stored as entered.
            if (!float.TryParse(this.txtPre.Text, out pre) || !float.TryParse(this.txtNtPre.Text, out ntPre))
            {
                MessageBox.Show(Resources.GPRS_CheckInputValues);
                return;
            }
            m_stakePre = pre;
            m_stakeNtPre = ntPre;
            // Only rdoESWN is read; when it is unchecked, the Forward/Left/Right mode is stored.
            m_stakeByESWN = this.rdoESWN.Checked;
            this.DialogResult = DialogResult.OK;
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            // Cancelling keeps the values that SetParameter supplied.
            this.DialogResult = DialogResult.Cancel;
        }

        private void txt_GotFocus(object sender, EventArgs e)
        {
            // Shows the system input panel while a distance box has focus.
            Win32Wrap.ShowSystemIM(true);
        }

        private void txt_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }
    }
}
