/*
 * Asks for a name and creates an empty text file of that name in a GGA folder under the directory
 * that holds CGbParas.rootPath, returning its path in ggaPath with DialogResult OK. The soft input
 * panel is shown while the name box has focus and hidden whenever the dialog closes. Escape
 * cancels and Return confirms through CHotKey.
 */
namespace QSurvey
{
    using QSurvey.Properties;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using QUADATIA.StaticMethod;

    public class FrmGGAtxt : Form
    {
        private IContainer components;
        /// <summary>
        /// Set by picOK_Click once a non-empty name is confirmed.
        /// </summary>
        public string ggaPath = string.Empty;
        private Label label1;
        private Label label2;
        private PictureBox picClose;
        private PictureBox picOK;
        private TextBox txtGGAName;
        private TextBox txtSplit;

        public FrmGGAtxt()
        {
            this.InitializeComponent();
            this.picClose.Image = Resources.cancel;
            this.picOK.Image = Resources.OK;
            CHotKey hotKey = new CHotKey(this, true);
            hotKey.HotKeyMap.Add(Keys.Escape, new EventHandler(this.picClose_Click));
            hotKey.HotKeyMap.Add(Keys.Return, new EventHandler(this.picOK_Click));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void FrmGGAtxt_Load(object sender, EventArgs e)
        {
        }

        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(FrmGGAtxt));
            this.label1 = new Label();
            this.txtSplit = new TextBox();
            this.picOK = new PictureBox();
            this.label2 = new Label();
            this.txtGGAName = new TextBox();
            this.picClose = new PictureBox();
            base.SuspendLayout();
            manager.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            manager.ApplyResources(this.txtSplit, "txtSplit");
            this.txtSplit.BackColor = Color.Gray;
            this.txtSplit.BorderStyle = BorderStyle.None;
            this.txtSplit.Name = "txtSplit";
            manager.ApplyResources(this.picOK, "picOK");
            this.picOK.Name = "picOK";
            this.picOK.Click += new EventHandler(this.picOK_Click);
            manager.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            manager.ApplyResources(this.txtGGAName, "txtGGAName");
            this.txtGGAName.Name = "txtGGAName";
            this.txtGGAName.TextChanged += new EventHandler(this.txtGGAName_TextChanged);
            this.txtGGAName.GotFocus += new EventHandler(this.txtGGAName_GotFocus);
            this.txtGGAName.LostFocus += new EventHandler(this.txtGGAName_LostFocus);
            manager.ApplyResources(this.picClose, "picClose");
            this.picClose.Name = "picClose";
            this.picClose.Click += new EventHandler(this.picClose_Click);
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            manager.ApplyResources(this, "$this");
            this.BackColor = Color.FromArgb(0x80, 0xc0, 0xff);
            base.ControlBox = false;
            base.Controls.Add(this.txtGGAName);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.txtSplit);
            base.Controls.Add(this.picClose);
            base.Controls.Add(this.picOK);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Name = "FrmGGAtxt";
            base.Load += new EventHandler(this.FrmGGAtxt_Load);
            base.ResumeLayout(false);
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
            base.DialogResult = DialogResult.Cancel;
        }

        private void picOK_Click(object sender, EventArgs e)
        {
            if (this.txtGGAName.Text == string.Empty)
            {
                MessageBox.Show(Resources.ShowDic_EmptyName);
            }
            else
            {
                // With rootPath "\A\B\x.db" and name "track1", the folder is "\A\B\GGA" and the
                // file "\A\B\GGA\track1.txt".
                string path = Path.GetDirectoryName(CGbParas.rootPath) + @"\GGA";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                this.ggaPath = Path.GetDirectoryName(CGbParas.rootPath) + @"\GGA\" + this.txtGGAName.Text + ".txt";
                if (File.Exists(this.ggaPath))
                {
                    // Cancel is the default button; choosing it keeps the dialog open with ggaPath
                    // already set to the existing file. OK empties the file by deleting and
                    // recreating it.
                    DialogResult result = MessageBox.Show(Resources.GetFile_SameZgs, Resources.ShowDic_FileAready, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2);
                    if (result == DialogResult.OK)
                    {
                        File.Delete(this.ggaPath);
                        // Close releases the handle from File.Create so the caller can open the
                        // file; setting DialogResult closes the modal dialog.
                        File.Create(this.ggaPath).Close();
                        Win32Wrap.ShowSystemIM(false);
                        base.DialogResult = DialogResult.OK;
                    }
                }
                else
                {
                    File.Create(this.ggaPath).Close();
                    Win32Wrap.ShowSystemIM(false);
                    base.DialogResult = DialogResult.OK;
                }
            }
        }

        private void txtGGAName_GotFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(true);
        }

        private void txtGGAName_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }

        private void txtGGAName_TextChanged(object sender, EventArgs e)
        {
            // On a rejected name the last character is dropped, e.g. "abc" becomes "ab"; setting
            // Text raises TextChanged again, so the check repeats on the shorter text.
            if (!CGbParas.MatchFileName(this.txtGGAName.Text))
            {
                MessageBox.Show(Resources.Static_FileName);
                if (this.txtGGAName.Text.Length >= 1)
                {
                    this.txtGGAName.Text = this.txtGGAName.Text.Remove(this.txtGGAName.Text.Length - 1, 1);
                }
                else
                {
                    this.txtGGAName.Text = string.Empty;
                }
            }
        }
    }
}
