/*
 * Collects a start latitude, longitude and height for the simulator. The caller's dB, dL and dH
 * fill the text boxes when the form loads. They are written back only when all three values parse
 * and lie in range. Cancel, by picture or Escape, leaves the fields as the caller set them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QSurvey.Properties;
using QUADATIA.StaticMethod;

namespace QSurvey
{
    /// <summary>
    /// 演示（模拟GPS）的起始位置：FrmDiffWork.menu_Demo_Click sets dB, dL (degrees) and dH (metres),
    /// and after OK reads them back to start the simulator there.
    /// </summary>
    public class FrmDemoSet : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.Label lblB;
        private System.Windows.Forms.TextBox txtB;
        private System.Windows.Forms.Label lblL;
        private System.Windows.Forms.TextBox txtL;
        private System.Windows.Forms.Label lblH;
        private System.Windows.Forms.TextBox txtH;

        /// <summary>
        /// 纬度、经度（度）和高程（米）
        /// </summary>
        public double dB;
        public double dL;
        public double dH;

        public FrmDemoSet()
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
            this.lblB = new System.Windows.Forms.Label();
            this.txtB = new System.Windows.Forms.TextBox();
            this.lblL = new System.Windows.Forms.Label();
            this.txtL = new System.Windows.Forms.TextBox();
            this.lblH = new System.Windows.Forms.Label();
            this.txtH = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(4, 4);
            this.lblTitle.Size = new System.Drawing.Size(180, 20);
            this.lblTitle.Text = "Demo";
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
            // lblB
            // 
            this.lblB.Location = new System.Drawing.Point(8, 42);
            this.lblB.Size = new System.Drawing.Size(60, 20);
            this.lblB.Text = "B (°)";
            // 
            // txtB
            // 
            this.txtB.Location = new System.Drawing.Point(70, 40);
            this.txtB.Size = new System.Drawing.Size(160, 21);
            this.txtB.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtB.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // lblL
            // 
            this.lblL.Location = new System.Drawing.Point(8, 70);
            this.lblL.Size = new System.Drawing.Size(60, 20);
            this.lblL.Text = "L (°)";
            // 
            // txtL
            // 
            this.txtL.Location = new System.Drawing.Point(70, 68);
            this.txtL.Size = new System.Drawing.Size(160, 21);
            this.txtL.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtL.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // lblH
            // 
            this.lblH.Location = new System.Drawing.Point(8, 98);
            this.lblH.Size = new System.Drawing.Size(60, 20);
            this.lblH.Text = "H (m)";
            // 
            // txtH
            // 
            this.txtH.Location = new System.Drawing.Point(70, 96);
            this.txtH.Size = new System.Drawing.Size(160, 21);
            this.txtH.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtH.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // FrmDemoSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.txtH);
            this.Controls.Add(this.lblH);
            this.Controls.Add(this.txtL);
            this.Controls.Add(this.lblL);
            this.Controls.Add(this.txtB);
            this.Controls.Add(this.lblB);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmDemoSet";
            this.Text = "Demo";
            this.Load += new System.EventHandler(this.FrmDemoSet_Load);
            this.ResumeLayout(false);
        }

        private void FrmDemoSet_Load(object sender, EventArgs e)
        {
            // ToString here and TryParse in picOK_Click both use the current culture, so values
            // shown unchanged read back unchanged.
            this.txtB.Text = dB.ToString();
            this.txtL.Text = dL.ToString();
            this.txtH.Text = dH.ToString();
        }

        private void picOK_Click(object sender, EventArgs e)
        {
            double b, l, h;
            // Every value must parse, and then B is held to -90..90 and L to -180..180 with the
            // bounds included, e.g. 90 passes and 90.5 is refused. H has no range check.
            if (!double.TryParse(this.txtB.Text, out b) || !double.TryParse(this.txtL.Text, out l)
                || !double.TryParse(this.txtH.Text, out h) || Math.Abs(b) > 90 || Math.Abs(l) > 180)
            {
                MessageBox.Show(Resources.GPRS_CheckInputValues);
                return;
            }
            // The fields change only after every check passes, so a refused input keeps the
            // previous values for the caller.
            dB = b;
            dL = l;
            dH = h;
            this.DialogResult = DialogResult.OK;
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void txt_GotFocus(object sender, EventArgs e)
        {
            // Every text box switches ShowSystemIM on when it takes focus and off when it leaves.
            Win32Wrap.ShowSystemIM(true);
        }

        private void txt_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }
    }
}
