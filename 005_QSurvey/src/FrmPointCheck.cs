/*
 * Shows, for each receiver fix, its projected grid position and how far it lies from a known point
 * typed into the form. The handler is attached to GpsOperate.Instance.ReceivePosition on Load and
 * detached on FormClosed, so fixes reach the form only in between. Each fix is moved to the UI
 * thread, its height is reduced by the antenna height, and it is projected with the current datum
 * and transformation parameters. The result is then compared with the typed x, y and optional h.
 * Enter closes the form and Escape sets DialogResult to Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QSurvey.Properties;
using QUADATIA.StaticMethod;
using GpsCommon;
using QUADATIA.CommunicationLibrary;

namespace QSurvey
{
    /// <summary>
    /// 点校核：输入已知点平面坐标，与接收机当前定位（按当前坐标系统）比较，显示差值。
    /// Opened by FrmTools.btnPointCheck_Click.
    /// </summary>
    public class FrmPointCheck : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.Label lblX;
        private System.Windows.Forms.TextBox txtX;
        private System.Windows.Forms.Label lblY;
        private System.Windows.Forms.TextBox txtY;
        private System.Windows.Forms.Label lblH;
        private System.Windows.Forms.TextBox txtH;
        private System.Windows.Forms.Label lblCur;
        private System.Windows.Forms.Label lblDx;
        private System.Windows.Forms.Label lblDy;
        private System.Windows.Forms.Label lblDh;
        private System.Windows.Forms.Label lblDis;

        public FrmPointCheck()
        {
            InitializeComponent();
            // The hot keys send Escape and Enter to the same handlers as the two picture buttons.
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
            this.lblX = new System.Windows.Forms.Label();
            this.txtX = new System.Windows.Forms.TextBox();
            this.lblY = new System.Windows.Forms.Label();
            this.txtY = new System.Windows.Forms.TextBox();
            this.lblH = new System.Windows.Forms.Label();
            this.txtH = new System.Windows.Forms.TextBox();
            this.lblCur = new System.Windows.Forms.Label();
            this.lblDx = new System.Windows.Forms.Label();
            this.lblDy = new System.Windows.Forms.Label();
            this.lblDh = new System.Windows.Forms.Label();
            this.lblDis = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(4, 4);
            this.lblTitle.Size = new System.Drawing.Size(180, 20);
            this.lblTitle.Text = "Point check";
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
            // lblX
            // 
            this.lblX.Location = new System.Drawing.Point(8, 38);
            this.lblX.Size = new System.Drawing.Size(40, 20);
            this.lblX.Text = "x";
            // 
            // txtX
            // 
            this.txtX.Location = new System.Drawing.Point(50, 36);
            this.txtX.Size = new System.Drawing.Size(180, 21);
            this.txtX.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtX.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // lblY
            // 
            this.lblY.Location = new System.Drawing.Point(8, 66);
            this.lblY.Size = new System.Drawing.Size(40, 20);
            this.lblY.Text = "y";
            // 
            // txtY
            // 
            this.txtY.Location = new System.Drawing.Point(50, 64);
            this.txtY.Size = new System.Drawing.Size(180, 21);
            this.txtY.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtY.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // lblH
            // 
            this.lblH.Location = new System.Drawing.Point(8, 94);
            this.lblH.Size = new System.Drawing.Size(40, 20);
            this.lblH.Text = "h";
            // 
            // txtH
            // 
            this.txtH.Location = new System.Drawing.Point(50, 92);
            this.txtH.Size = new System.Drawing.Size(180, 21);
            this.txtH.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtH.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // lblCur
            // 
            this.lblCur.Location = new System.Drawing.Point(8, 126);
            this.lblCur.Size = new System.Drawing.Size(224, 40);
            // 
            // lblDx
            // 
            this.lblDx.Location = new System.Drawing.Point(8, 170);
            this.lblDx.Size = new System.Drawing.Size(224, 20);
            // 
            // lblDy
            // 
            this.lblDy.Location = new System.Drawing.Point(8, 192);
            this.lblDy.Size = new System.Drawing.Size(224, 20);
            // 
            // lblDh
            // 
            this.lblDh.Location = new System.Drawing.Point(8, 214);
            this.lblDh.Size = new System.Drawing.Size(224, 20);
            // 
            // lblDis
            // 
            this.lblDis.Location = new System.Drawing.Point(8, 236);
            this.lblDis.Size = new System.Drawing.Size(224, 20);
            // 
            // FrmPointCheck
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.lblDis);
            this.Controls.Add(this.lblDh);
            this.Controls.Add(this.lblDy);
            this.Controls.Add(this.lblDx);
            this.Controls.Add(this.lblCur);
            this.Controls.Add(this.txtH);
            this.Controls.Add(this.lblH);
            this.Controls.Add(this.txtY);
            this.Controls.Add(this.lblY);
            this.Controls.Add(this.txtX);
            this.Controls.Add(this.lblX);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmPointCheck";
            this.Text = "Point check";
            this.Load += new System.EventHandler(this.FrmPointCheck_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmPointCheck_FormClosed);
            this.ResumeLayout(false);
        }

        private void FrmPointCheck_Load(object sender, EventArgs e)
        {
            // The event holds a delegate to this form, so the matching removal in
            // FrmPointCheck_FormClosed is needed to stop a closed form from still being called.
            GpsOperate.Instance.ReceivePosition += new GpsOperate.ReceivePositionEventHandler(Instance_ReceivePosition);
        }

        private void FrmPointCheck_FormClosed(object sender, FormClosedEventArgs e)
        {
            // A new delegate with the same target and method compares equal to the one added, so
            // this removes it.
            GpsOperate.Instance.ReceivePosition -= new GpsOperate.ReceivePositionEventHandler(Instance_ReceivePosition);
        }

        /// <summary>
        /// Each fix is projected and compared with the known point typed in, as measured minus
        /// known.
        /// </summary>
        private void Instance_ReceivePosition(GpsPoint m)
        {
            // Fixes can arrive off the UI thread; BeginInvoke queues the same handler with the
            // same point on the UI thread and returns, so labels are written only there.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new GpsOperate.ReceivePositionEventHandler(Instance_ReceivePosition), m);
                return;
            }
            double x = 0, y = 0, h = 0;
            // The height is reduced by CGbParas.sdata.m_AnteH before projection; for example, H
            // 52.300 with an antenna height of 1.800 is projected with 50.500.
            Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, m.Blh84.B, m.Blh84.L, m.Blh84.H - CGbParas.sdata.m_AnteH, ref x, ref y, ref h);
            this.lblCur.Text = x.ToString("0.000") + "  " + y.ToString("0.000") + "  " + h.ToString("0.000");
            double kx, ky, kh;
            // If x or y does not parse, the difference labels keep the text from the last fix in
            // which both parsed, or stay empty.
            if (double.TryParse(this.txtX.Text, out kx) && double.TryParse(this.txtY.Text, out ky))
            {
                this.lblDx.Text = "dx: " + (x - kx).ToString("0.000");
                this.lblDy.Text = "dy: " + (y - ky).ToString("0.000");
                // Plan distance from dx and dy; for example, dx 0.030 and dy -0.040 give d 0.050.
                this.lblDis.Text = "d: " + Math.Sqrt((x - kx) * (x - kx) + (y - ky) * (y - ky)).ToString("0.000");
                // A blank or non-numeric h clears dh, while dx, dy and d are still shown.
                this.lblDh.Text = double.TryParse(this.txtH.Text, out kh) ? "dh: " + (h - kh).ToString("0.000") : string.Empty;
            }
        }

        private void picOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void txt_GotFocus(object sender, EventArgs e)
        {
            // Each text box turns the system input method on while it has focus and off when focus
            // leaves.
            Win32Wrap.ShowSystemIM(true);
        }

        private void txt_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }
    }
}
