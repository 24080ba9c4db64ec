/*
 * Shows the names of the files in the dictionary folder CGbParas.dicDirecty and hands one of them
 * to a modal FrmDicMain. An existing file chosen in the list is passed with the second argument
 * true. A new name typed in the box is turned into a .xml path and passed with false. ListDic
 * fills the list on load, and again after a new dictionary's editor closes so that a saved file
 * shows up. CHotKey maps Escape and Enter to the same handlers as the two title-bar pictures.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QSurvey.Properties;
using QUADATIA.StaticMethod;

namespace QSurvey
{
    /// <summary>
    /// 编码库（词典）管理：列出词典目录（CGbParas.dicDirecty）中的词典，新建或打开编辑（FrmDicMain）。
    /// Opened by FrmTools.btnDic_Click.
    /// </summary>
    public class FrmShowDic : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.ListBox lstDic;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Button btnNew;

        public FrmShowDic()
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
            this.lstDic = new System.Windows.Forms.ListBox();
            this.btnOpen = new System.Windows.Forms.Button();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.btnNew = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(4, 4);
            this.lblTitle.Size = new System.Drawing.Size(180, 20);
            this.lblTitle.Text = "Dictionary";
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
            // lstDic
            // 
            this.lstDic.Location = new System.Drawing.Point(8, 34);
            this.lstDic.Size = new System.Drawing.Size(224, 166);
            // 
            // btnOpen
            // 
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            this.btnOpen.Location = new System.Drawing.Point(8, 206);
            this.btnOpen.Size = new System.Drawing.Size(224, 24);
            this.btnOpen.Text = "Open";
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(8, 240);
            this.lblName.Size = new System.Drawing.Size(60, 20);
            this.lblName.Text = "Name";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(70, 238);
            this.txtName.Size = new System.Drawing.Size(162, 21);
            this.txtName.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtName.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // btnNew
            // 
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            this.btnNew.Location = new System.Drawing.Point(8, 264);
            this.btnNew.Size = new System.Drawing.Size(224, 24);
            this.btnNew.Text = "New";
            // 
            // FrmShowDic
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.btnOpen);
            this.Controls.Add(this.lstDic);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmShowDic";
            this.Text = "Dictionary";
            this.Load += new System.EventHandler(this.FrmShowDic_Load);
            this.ResumeLayout(false);
        }

        private void FrmShowDic_Load(object sender, EventArgs e)
        {
            ListDic();
        }

        private void ListDic()
        {
            // Clearing first keeps a refill after btnNew_Click from doubling the entries; a
            // missing folder leaves the list empty instead of throwing.
            this.lstDic.Items.Clear();
            if (System.IO.Directory.Exists(CGbParas.dicDirecty))
            {
                foreach (string file in System.IO.Directory.GetFiles(CGbParas.dicDirecty))
                {
                    // Only the bare name is shown; btnOpen_Click rebuilds the full path by
                    // combining it with the same folder, so both places must use dicDirecty.
                    this.lstDic.Items.Add(System.IO.Path.GetFileName(file));
                }
            }
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            if (this.lstDic.SelectedItem == null)
            {
                MessageBox.Show(Resources.ShowDic_NoFile);
                return;
            }
            string path = System.IO.Path.Combine(CGbParas.dicDirecty, (string)this.lstDic.SelectedItem);
            FrmDicMain dicMain = new FrmDicMain(path, true);
            dicMain.ShowDialog();
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here
            // once the editor returns.
            dicMain.Dispose();
        }

        /// <summary>
        /// A new, empty dictionary (FrmDicMain creates the file) opened for editing.
        /// </summary>
        private void btnNew_Click(object sender, EventArgs e)
        {
            string name = this.txtName.Text.Trim();
            // The name is trimmed first, so a name of only spaces is refused too; e.g. "  roads "
            // becomes roads.xml.
            if (name == string.Empty)
            {
                MessageBox.Show(Resources.ShowDic_EmptyName);
                return;
            }
            if (!System.IO.Directory.Exists(CGbParas.dicDirecty))
            {
                MessageBox.Show(Resources.ShowDic_WrongPath);
                return;
            }
            string path = System.IO.Path.Combine(CGbParas.dicDirecty, name + ".xml");
            // A name that already exists in the folder is never handed to the editor as new; such
            // a file has to be opened from the list instead.
            if (System.IO.File.Exists(path))
            {
                MessageBox.Show(Resources.ShowDic_FileAready);
                return;
            }
            FrmDicMain dicMain = new FrmDicMain(path, false);
            dicMain.ShowDialog();
            dicMain.Dispose();
            ListDic();
        }

        private void picOK_Click(object sender, EventArgs e)
        {
            // OK just closes the window; this form hands nothing back to its caller.
            this.Close();
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// The system input panel shows while the name box has focus and hides again when focus
        /// leaves.
        /// </summary>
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
