/*
 * Asks for a name for the coordinate system and closes with OK only when CGbParas.MatchFileName
 * accepts the typed text. If the text is rejected, a message is shown and the form stays open for
 * another try. The text box is public, so the caller reads the name straight from it after the
 * dialog returns. Escape and Enter map to the cancel and OK handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QSurvey.Properties;
using QUADATIA.StaticMethod;

namespace QSurvey
{
    /// <summary>
    /// 坐标系统另存名称：FrmDiffWork.menuTool_Click reads txtNewCoord.Text after OK and saves the
    /// project's coordinate system (.dam) under that name.
    /// </summary>
    public class FrmReNewCoordFileName : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.Label lblName;
        /// <summary>
        /// Public so that the caller can read the name after OK; this form never reads or stores it
        /// anywhere else.
        /// </summary>
        public System.Windows.Forms.TextBox txtNewCoord;

        public FrmReNewCoordFileName()
        {
            InitializeComponent();
            CHotKey hotKey = new CHotKey(this, true);
            hotKey.HotKeyMap.Add(Keys.Escape, new EventHandler(picClose_Click));
            hotKey.HotKeyMap.Add(Keys.Enter, new EventHandler(picOK_Click));
            this.picOK.Image = Resources.OK;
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
            this.picOK = new System.Windows.Forms.PictureBox();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.txtSplit = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.txtNewCoord = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(4, 4);
            this.lblTitle.Size = new System.Drawing.Size(180, 20);
            this.lblTitle.Text = Resources.ReNewCoordFileName_Rename;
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
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(8, 40);
            this.lblName.Size = new System.Drawing.Size(224, 20);
            this.lblName.Text = "Name";
            // 
            // txtNewCoord
            // 
            this.txtNewCoord.Location = new System.Drawing.Point(8, 62);
            this.txtNewCoord.Size = new System.Drawing.Size(224, 21);
            this.txtNewCoord.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtNewCoord.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // FrmReNewCoordFileName
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.txtNewCoord);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmReNewCoordFileName";
            this.Text = Resources.ReNewCoordFileName_Rename;
            this.ResumeLayout(false);
        }

        private void picOK_Click(object sender, EventArgs e)
        {
            // The name becomes a file name, so it must be one (CGbParas.MatchFileName).
            if (!CGbParas.MatchFileName(this.txtNewCoord.Text))
            {
                // DialogResult is left unset here, so the form stays open with the text still in
                // place.
                MessageBox.Show(Resources.Static_FileName);
                return;
            }
            this.DialogResult = DialogResult.OK;
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            // The caller receives Cancel and reads no name.
            this.DialogResult = DialogResult.Cancel;
        }

        private void txt_GotFocus(object sender, EventArgs e)
        {
            // The system input method is turned on while the name box has focus and off again when
            // focus leaves.
            Win32Wrap.ShowSystemIM(true);
        }

        private void txt_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }
    }
}
