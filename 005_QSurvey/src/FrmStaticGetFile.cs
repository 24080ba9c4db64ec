/*
 * Asks for a static-survey file name in a borderless dialog and returns it through m_Name only
 * after it passes two checks. The constructor builds the controls, maps Escape and Enter to the
 * same handlers as the cancel and OK pictures, and then sets their images. picOK_Click trims the
 * text and rejects an empty name or one that fails CGbParas.MatchFileName with a message, leaving
 * the dialog open; a name that passes is stored and the dialog closes with OK. The name box shows
 * the system input panel while it has focus.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QSurvey.Properties;
using QUADATIA.StaticMethod;

namespace QSurvey
{
    /// <summary>
    /// 静态文件名：FrmStaticWork.btnNewStatic_Click reads m_Name after OK and builds the .HD2 file
    /// name from it.
    /// </summary>
    public class FrmStaticGetFile : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;

        /// <summary>
        /// 输入的静态文件名（OK时有效）
        /// </summary>
        public string m_Name = string.Empty;

        public FrmStaticGetFile()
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
            this.txtName = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(4, 4);
            this.lblTitle.Size = new System.Drawing.Size(180, 20);
            this.lblTitle.Text = Resources.Static_FileName;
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
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(8, 62);
            this.txtName.Size = new System.Drawing.Size(224, 21);
            this.txtName.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtName.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // FrmStaticGetFile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmStaticGetFile";
            this.Text = Resources.Static_FileName;
            this.ResumeLayout(false);
        }

        private void picOK_Click(object sender, EventArgs e)
        {
            // Trimming means "  A1 " is stored as "A1", and an all-space entry becomes empty and
            // is caught by the first check.
            string name = this.txtName.Text.Trim();
            if (name == string.Empty)
            {
                MessageBox.Show(Resources.StaticWork_SetEmpty);
                return;
            }
            if (!CGbParas.MatchFileName(name))
            {
                // The message shown here is the dialog's title text, Static_FileName.
                MessageBox.Show(Resources.Static_FileName);
                return;
            }
            // m_Name is set only on this path, so after Cancel it still holds its previous value,
            // which is empty for a new form.
            m_Name = name;
            this.DialogResult = DialogResult.OK;
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void txt_GotFocus(object sender, EventArgs e)
        {
            // LostFocus hides the panel again, so it is visible only while the name box is
            // focused.
            Win32Wrap.ShowSystemIM(true);
        }

        private void txt_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }
    }
}
