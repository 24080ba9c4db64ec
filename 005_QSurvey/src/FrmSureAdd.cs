/*
 * Shows the pending point of a FrmDiffWork for a keep-or-drop decision and reports the choice only
 * through DialogResult. Load reads the parent's temp point and the global CGbParas.m_solType once.
 * It fills a warning label by solution type and fills the coordinate labels. B and L are stored in
 * radians and shown in degrees with eight decimals, H, x, y and h with three decimals, and HDOP
 * with one. The form changes neither the point nor the parent. Built with the parameterless
 * constructor, m_Parent stays null and every label stays blank.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QSurvey.Properties;
using QUADATIA.StaticMethod;

namespace QSurvey
{
    /// <summary>
    /// 逐点确认：FrmDiffWork.addTemp opens it for each manual point while SetData.m_checkCoord is on
    /// and keeps the point (FrmDiffWork.temp) only on OK. It shows the point and warns by its solution
    /// type.
    /// </summary>
    public class FrmSureAdd : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.Label lblSol;
        private System.Windows.Forms.Label lblB;
        private System.Windows.Forms.Label lblL;
        private System.Windows.Forms.Label lblH;
        private System.Windows.Forms.Label lblX;
        private System.Windows.Forms.Label lblY;
        private System.Windows.Forms.Label lblZ;
        private System.Windows.Forms.Label lblHdop;

        /// <summary>
        /// Set only by the FrmDiffWork constructor and read only in Load, so the parent's temp must
        /// be filled before the dialog is shown.
        /// </summary>
        private FrmDiffWork m_Parent;

        public FrmSureAdd()
        {
            InitializeComponent();
            CHotKey hotKey = new CHotKey(this, true);
            hotKey.HotKeyMap.Add(Keys.Escape, new EventHandler(picClose_Click));
            hotKey.HotKeyMap.Add(Keys.Enter, new EventHandler(picOK_Click));
            this.picOK.Image = Resources.OK;
            this.picClose.Image = Resources.cancel;
        }

        /// <summary>
        /// The point shown is the parent's current temp point.
        /// </summary>
        public FrmSureAdd(FrmDiffWork parent)
            : this()
        {
            m_Parent = parent;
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
            this.lblSol = new System.Windows.Forms.Label();
            this.lblB = new System.Windows.Forms.Label();
            this.lblL = new System.Windows.Forms.Label();
            this.lblH = new System.Windows.Forms.Label();
            this.lblX = new System.Windows.Forms.Label();
            this.lblY = new System.Windows.Forms.Label();
            this.lblZ = new System.Windows.Forms.Label();
            this.lblHdop = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(4, 4);
            this.lblTitle.Size = new System.Drawing.Size(180, 20);
            this.lblTitle.Text = Resources.DiffWork_Add;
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
            // lblSol
            // 
            this.lblSol.Location = new System.Drawing.Point(8, 34);
            this.lblSol.Size = new System.Drawing.Size(224, 54);
            // 
            // lblB
            // 
            this.lblB.Location = new System.Drawing.Point(8, 92);
            this.lblB.Size = new System.Drawing.Size(224, 20);
            // 
            // lblL
            // 
            this.lblL.Location = new System.Drawing.Point(8, 114);
            this.lblL.Size = new System.Drawing.Size(224, 20);
            // 
            // lblH
            // 
            this.lblH.Location = new System.Drawing.Point(8, 136);
            this.lblH.Size = new System.Drawing.Size(224, 20);
            // 
            // lblX
            // 
            this.lblX.Location = new System.Drawing.Point(8, 162);
            this.lblX.Size = new System.Drawing.Size(224, 20);
            // 
            // lblY
            // 
            this.lblY.Location = new System.Drawing.Point(8, 184);
            this.lblY.Size = new System.Drawing.Size(224, 20);
            // 
            // lblZ
            // 
            this.lblZ.Location = new System.Drawing.Point(8, 206);
            this.lblZ.Size = new System.Drawing.Size(224, 20);
            // 
            // lblHdop
            // 
            this.lblHdop.Location = new System.Drawing.Point(8, 228);
            this.lblHdop.Size = new System.Drawing.Size(224, 20);
            // 
            // FrmSureAdd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.lblHdop);
            this.Controls.Add(this.lblZ);
            this.Controls.Add(this.lblY);
            this.Controls.Add(this.lblX);
            this.Controls.Add(this.lblH);
            this.Controls.Add(this.lblL);
            this.Controls.Add(this.lblB);
            this.Controls.Add(this.lblSol);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmSureAdd";
            this.Text = Resources.DiffWork_Add;
            this.Load += new System.EventHandler(this.FrmSureAdd_Load);
            this.ResumeLayout(false);
        }

        private void FrmSureAdd_Load(object sender, EventArgs e)
        {
            // With no parent, Load leaves all labels empty, yet OK and Cancel still return their
            // results.
            if (m_Parent == null)
            {
                return;
            }
            // The values are read once here; any change to the parent's temp after Load does not
            // reach the labels.
            FrmDiffWork.tempCoor pt = m_Parent.temp;
            // The warning follows the fix's solution, as the receiver reports it.
            switch (CGbParas.m_solType)
            {
                case SOLType.Init:
                    this.lblSol.Text = Resources.SureAdd_Sol_Init;
                    break;
                case SOLType.Single:
                    this.lblSol.Text = Resources.SureAdd_Sol_Single;
                    break;
                case SOLType.RTD:
                    this.lblSol.Text = Resources.SureAdd_Sol_RTD;
                    break;
                case SOLType.RTKFloat:
                    this.lblSol.Text = Resources.SureAdd_Sol_RTKF;
                    break;
                case SOLType.RTKInt:
                    this.lblSol.Text = Resources.SureAdd_Sol_RTKI;
                    break;
                default:
                    // A solution type without its own text shows the enum member's name as it
                    // stands.
                    this.lblSol.Text = CGbParas.m_solType.ToString();
                    break;
            }
            // Radians times 180/π gives degrees; for example, 0.5 rad becomes 28.64788976 at eight
            // decimals. L is converted the same way on the next line.
            this.lblB.Text = "B: " + (pt.tempB * 180 / Math.PI).ToString("0.00000000");
            this.lblL.Text = "L: " + (pt.tempL * 180 / Math.PI).ToString("0.00000000");
            this.lblH.Text = "H: " + pt.tempH.ToString("0.000");
            this.lblX.Text = "x: " + pt.tempX.ToString("0.000");
            this.lblY.Text = "y: " + pt.tempY.ToString("0.000");
            // tempZ is displayed under the label "h", which is separate from the H shown above.
            this.lblZ.Text = "h: " + pt.tempZ.ToString("0.000");
            this.lblHdop.Text = "HDOP: " + pt.tempHdop.ToString("0.0");
        }

        private void picOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
