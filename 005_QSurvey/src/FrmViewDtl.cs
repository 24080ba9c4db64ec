/*
 * Shows one detail point before it is kept. The caller fills the public text boxes and, after OK,
 * reads the name and note back from them directly. Only the name and note boxes are editable, and
 * they show the system input panel while focused; the B, L, H, x, y and h boxes are read-only. OK
 * and Cancel, including their Enter and Escape keys, only set DialogResult, and the form does no
 * parsing or checking of its own.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QSurvey.Properties;
using QUADATIA.StaticMethod;

namespace QSurvey
{
    /// <summary>
    /// 码图点确认：FrmDiffWork.gpsAddTemp fills the name, note and the point's B, L, H, x, y, h, and
    /// after OK takes the name and note from txtPtName and txtPtMark; Cancel drops the point.
    /// </summary>
    public class FrmViewDtl : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.Label lblPtName;
        /// <summary>
        /// Public so the caller can write the initial name and read the edited one; the form never
        /// reads this box itself.
        /// </summary>
        public System.Windows.Forms.TextBox txtPtName;
        private System.Windows.Forms.Label lblPtMark;
        public System.Windows.Forms.TextBox txtPtMark;
        private System.Windows.Forms.Label lblB;
        /// <summary>
        /// Read-only, like txtL through txtheight: the caller writes the coordinate text and the
        /// user cannot change it.
        /// </summary>
        public System.Windows.Forms.TextBox txtB;
        private System.Windows.Forms.Label lblL;
        public System.Windows.Forms.TextBox txtL;
        private System.Windows.Forms.Label lblH;
        public System.Windows.Forms.TextBox txtH;
        private System.Windows.Forms.Label lblX;
        public System.Windows.Forms.TextBox txtX;
        private System.Windows.Forms.Label lblY;
        public System.Windows.Forms.TextBox txtY;
        private System.Windows.Forms.Label lblheight;
        public System.Windows.Forms.TextBox txtheight;

        public FrmViewDtl()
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
            this.lblPtName = new System.Windows.Forms.Label();
            this.txtPtName = new System.Windows.Forms.TextBox();
            this.lblPtMark = new System.Windows.Forms.Label();
            this.txtPtMark = new System.Windows.Forms.TextBox();
            this.lblB = new System.Windows.Forms.Label();
            this.txtB = new System.Windows.Forms.TextBox();
            this.lblL = new System.Windows.Forms.Label();
            this.txtL = new System.Windows.Forms.TextBox();
            this.lblH = new System.Windows.Forms.Label();
            this.txtH = new System.Windows.Forms.TextBox();
            this.lblX = new System.Windows.Forms.Label();
            this.txtX = new System.Windows.Forms.TextBox();
            this.lblY = new System.Windows.Forms.Label();
            this.txtY = new System.Windows.Forms.TextBox();
            this.lblheight = new System.Windows.Forms.Label();
            this.txtheight = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(4, 4);
            this.lblTitle.Size = new System.Drawing.Size(180, 20);
            this.lblTitle.Text = "Detail point";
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
            // lblPtName
            // 
            this.lblPtName.Location = new System.Drawing.Point(8, 38);
            this.lblPtName.Size = new System.Drawing.Size(60, 20);
            this.lblPtName.Text = "Name";
            // 
            // txtPtName
            // 
            this.txtPtName.Location = new System.Drawing.Point(70, 36);
            this.txtPtName.Size = new System.Drawing.Size(160, 21);
            this.txtPtName.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtPtName.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // lblPtMark
            // 
            this.lblPtMark.Location = new System.Drawing.Point(8, 66);
            this.lblPtMark.Size = new System.Drawing.Size(60, 20);
            this.lblPtMark.Text = Resources.Stake_Note;
            // 
            // txtPtMark
            // 
            this.txtPtMark.Location = new System.Drawing.Point(70, 64);
            this.txtPtMark.Size = new System.Drawing.Size(160, 21);
            this.txtPtMark.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtPtMark.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // lblB
            // 
            this.lblB.Location = new System.Drawing.Point(8, 94);
            this.lblB.Size = new System.Drawing.Size(60, 20);
            this.lblB.Text = "B";
            // 
            // txtB
            // 
            this.txtB.ReadOnly = true;
            this.txtB.Location = new System.Drawing.Point(70, 92);
            this.txtB.Size = new System.Drawing.Size(160, 21);
            // 
            // lblL
            // 
            this.lblL.Location = new System.Drawing.Point(8, 122);
            this.lblL.Size = new System.Drawing.Size(60, 20);
            this.lblL.Text = "L";
            // 
            // txtL
            // 
            this.txtL.ReadOnly = true;
            this.txtL.Location = new System.Drawing.Point(70, 120);
            this.txtL.Size = new System.Drawing.Size(160, 21);
            // 
            // lblH
            // 
            this.lblH.Location = new System.Drawing.Point(8, 150);
            this.lblH.Size = new System.Drawing.Size(60, 20);
            this.lblH.Text = "H";
            // 
            // txtH
            // 
            this.txtH.ReadOnly = true;
            this.txtH.Location = new System.Drawing.Point(70, 148);
            this.txtH.Size = new System.Drawing.Size(160, 21);
            // 
            // lblX
            // 
            this.lblX.Location = new System.Drawing.Point(8, 178);
            this.lblX.Size = new System.Drawing.Size(60, 20);
            this.lblX.Text = "x";
            // 
            // txtX
            // 
            this.txtX.ReadOnly = true;
            this.txtX.Location = new System.Drawing.Point(70, 176);
            this.txtX.Size = new System.Drawing.Size(160, 21);
            // 
            // lblY
            // 
            this.lblY.Location = new System.Drawing.Point(8, 206);
            this.lblY.Size = new System.Drawing.Size(60, 20);
            this.lblY.Text = "y";
            // 
            // txtY
            // 
            this.txtY.ReadOnly = true;
            this.txtY.Location = new System.Drawing.Point(70, 204);
            this.txtY.Size = new System.Drawing.Size(160, 21);
            // 
            // lblheight
            // 
            this.lblheight.Location = new System.Drawing.Point(8, 234);
            this.lblheight.Size = new System.Drawing.Size(60, 20);
            this.lblheight.Text = "h";
            // 
            // txtheight
            // 
            this.txtheight.ReadOnly = true;
            this.txtheight.Location = new System.Drawing.Point(70, 232);
            this.txtheight.Size = new System.Drawing.Size(160, 21);
            // 
            // FrmViewDtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.txtheight);
            this.Controls.Add(this.lblheight);
            this.Controls.Add(this.txtY);
            this.Controls.Add(this.lblY);
            this.Controls.Add(this.txtX);
            this.Controls.Add(this.lblX);
            this.Controls.Add(this.txtH);
            this.Controls.Add(this.lblH);
            this.Controls.Add(this.txtL);
            this.Controls.Add(this.lblL);
            this.Controls.Add(this.txtB);
            this.Controls.Add(this.lblB);
            this.Controls.Add(this.txtPtMark);
            this.Controls.Add(this.lblPtMark);
            this.Controls.Add(this.txtPtName);
            this.Controls.Add(this.lblPtName);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmViewDtl";
            this.Text = "Detail point";
            this.ResumeLayout(false);
        }

        private void picOK_Click(object sender, EventArgs e)
        {
            // Nothing is checked here, so an empty name or note is returned with OK exactly as
            // typed.
            this.DialogResult = DialogResult.OK;
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void txt_GotFocus(object sender, EventArgs e)
        {
            // Shared by the name and note boxes; the LostFocus handler hides the panel when focus
            // leaves either box.
            Win32Wrap.ShowSystemIM(true);
        }

        private void txt_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }
    }
}
