/*
 * Sets the target for point stake-out in one of three ways: typed as plane x, y, typed as latitude
 * and longitude in the survey's angle format, or left to a later map pick. On OK the typed pair is
 * converted to the other form with height 0, and CGbParas.m_cursltB, L, H, X and Y are all
 * written. The parent's m_stkPtType is then set to 0 for x, y, 1 for B, L or 2 for map. That same
 * field picks the checked radio button on load, and rdo_CheckedChanged refills both boxes from the
 * current target whenever the choice changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QSurvey.Properties;
using QUADATIA.StaticMethod;

namespace QSurvey
{
    /// <summary>
    /// 点放样目标：输入平面坐标x、y，或大地坐标B、L（按CGbParas.sdata._blhtype），或在图上点取。
    /// After OK FrmDiffWork.menuGoal_Click starts point stake-out toward CGbParas.m_cursltB/L/X/Y, which
    /// this dialog sets; with "map" (m_stkPtType 2) the target is taken from the next tap on the map.
    /// </summary>
    public class FrmStakePoint : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.RadioButton rdoXY;
        private System.Windows.Forms.RadioButton rdoBL;
        private System.Windows.Forms.RadioButton rdoMap;
        private System.Windows.Forms.Label lbl1;
        private System.Windows.Forms.TextBox txt1;
        private System.Windows.Forms.Label lbl2;
        private System.Windows.Forms.TextBox txt2;

        /// <summary>
        /// Set only by the ref constructor; the load and OK handlers read and write m_stkPtType
        /// through it, so this form needs that constructor.
        /// </summary>
        private FrmDiffWork m_Parent;

        public FrmStakePoint()
        {
            InitializeComponent();
            CHotKey hotKey = new CHotKey(this, true);
            hotKey.HotKeyMap.Add(Keys.Escape, new EventHandler(picClose_Click));
            hotKey.HotKeyMap.Add(Keys.Enter, new EventHandler(picOK_Click));
            this.picOK.Image = Resources.OK;
            this.picClose.Image = Resources.cancel;
        }

        /// <summary>
        /// The parent keeps the kind of target (m_stkPtType) for its map tap.
        /// </summary>
        public FrmStakePoint(ref FrmDiffWork diff)
            : this()
        {
            m_Parent = diff;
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
            this.rdoXY = new System.Windows.Forms.RadioButton();
            this.rdoBL = new System.Windows.Forms.RadioButton();
            this.rdoMap = new System.Windows.Forms.RadioButton();
            this.lbl1 = new System.Windows.Forms.Label();
            this.txt1 = new System.Windows.Forms.TextBox();
            this.lbl2 = new System.Windows.Forms.Label();
            this.txt2 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(4, 4);
            this.lblTitle.Size = new System.Drawing.Size(180, 20);
            this.lblTitle.Text = "Stake out point";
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
            // rdoXY
            // 
            this.rdoXY.CheckedChanged += new System.EventHandler(this.rdo_CheckedChanged);
            this.rdoXY.Location = new System.Drawing.Point(8, 34);
            this.rdoXY.Size = new System.Drawing.Size(70, 20);
            this.rdoXY.Text = "x, y";
            // 
            // rdoBL
            // 
            this.rdoBL.CheckedChanged += new System.EventHandler(this.rdo_CheckedChanged);
            this.rdoBL.Location = new System.Drawing.Point(80, 34);
            this.rdoBL.Size = new System.Drawing.Size(70, 20);
            this.rdoBL.Text = "B, L";
            // 
            // rdoMap
            // 
            this.rdoMap.CheckedChanged += new System.EventHandler(this.rdo_CheckedChanged);
            this.rdoMap.Location = new System.Drawing.Point(152, 34);
            this.rdoMap.Size = new System.Drawing.Size(80, 20);
            this.rdoMap.Text = "Map";
            // 
            // lbl1
            // 
            this.lbl1.Location = new System.Drawing.Point(8, 66);
            this.lbl1.Size = new System.Drawing.Size(40, 20);
            this.lbl1.Text = "x";
            // 
            // txt1
            // 
            this.txt1.Location = new System.Drawing.Point(50, 64);
            this.txt1.Size = new System.Drawing.Size(180, 21);
            this.txt1.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txt1.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // lbl2
            // 
            this.lbl2.Location = new System.Drawing.Point(8, 94);
            this.lbl2.Size = new System.Drawing.Size(40, 20);
            this.lbl2.Text = "y";
            // 
            // txt2
            // 
            this.txt2.Location = new System.Drawing.Point(50, 92);
            this.txt2.Size = new System.Drawing.Size(180, 21);
            this.txt2.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txt2.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // FrmStakePoint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.txt2);
            this.Controls.Add(this.lbl2);
            this.Controls.Add(this.txt1);
            this.Controls.Add(this.lbl1);
            this.Controls.Add(this.rdoMap);
            this.Controls.Add(this.rdoBL);
            this.Controls.Add(this.rdoXY);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmStakePoint";
            this.Text = "Stake out point";
            this.Load += new System.EventHandler(this.FrmStakePoint_Load);
            this.ResumeLayout(false);
        }

        private void FrmStakePoint_Load(object sender, EventArgs e)
        {
            // Any m_stkPtType value other than 1 or 2 falls back to x, y.
            this.rdoBL.Checked = (m_Parent.m_stkPtType == 1);
            this.rdoMap.Checked = (m_Parent.m_stkPtType == 2);
            this.rdoXY.Checked = !this.rdoBL.Checked && !this.rdoMap.Checked;
            // Called directly because setting Checked to the value it already has raises no event,
            // and the boxes must be filled either way.
            rdo_CheckedChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The boxes show the current target in the chosen form; a map pick needs none.
        /// </summary>
        private void rdo_CheckedChanged(object sender, EventArgs e)
        {
            // No target is taken to exist while both B and L are within 1e-12 of zero; in that
            // case the boxes are left empty instead of showing 0.
            bool hasTarget = Math.Abs(CGbParas.m_cursltB) > 1e-12 || Math.Abs(CGbParas.m_cursltL) > 1e-12;
            // The map choice also takes the else branch, so its disabled boxes show x and y.
            this.txt1.Enabled = this.txt2.Enabled = !this.rdoMap.Checked;
            if (this.rdoBL.Checked)
            {
                this.lbl1.Text = "B";
                this.lbl2.Text = "L";
                this.txt1.Text = hasTarget ? AngleText(CGbParas.m_cursltB, true) : string.Empty;
                this.txt2.Text = hasTarget ? AngleText(CGbParas.m_cursltL, false) : string.Empty;
            }
            else
            {
                this.lbl1.Text = "x";
                this.lbl2.Text = "y";
                this.txt1.Text = hasTarget ? CGbParas.m_cursltX.ToString("0.000") : string.Empty;
                this.txt2.Text = hasTarget ? CGbParas.m_cursltY.ToString("0.000") : string.Empty;
            }
        }

        private void picOK_Click(object sender, EventArgs e)
        {
            if (this.rdoMap.Checked)
            {
                // The m_curslt values are left untouched on this path.
                m_Parent.m_stkPtType = 2;
                this.DialogResult = DialogResult.OK;
                return;
            }
            double b = 0, l = 0, h = 0, x = 0, y = 0;
            bool ok;
            if (this.rdoBL.Checked)
            {
                // The && operator skips the second parse when the first one fails, so ok is false
                // and one format message covers either box.
                ok = ParseAngle(this.txt1.Text, true, out b) && ParseAngle(this.txt2.Text, false, out l);
                if (ok)
                {
                    // Height is taken as 0 for the conversion, and m_cursltH is set to 0 below to
                    // match.
                    Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, b, l, 0, ref x, ref y, ref h);
                }
            }
            else
            {
                ok = double.TryParse(this.txt1.Text, out x) && double.TryParse(this.txt2.Text, out y);
                if (ok)
                {
                    Coord.xyhtoBLH(CGbParas.m_DatumPar, CGbParas.m_TempPar, x, y, 0, ref b, ref l, ref h);
                }
            }
            if (!ok)
            {
                MessageBox.Show(Resources.StakePoint_FormatError);
                return;
            }
            // All five values are written only after a successful parse, so a format error leaves
            // the previous target unchanged.
            CGbParas.m_cursltB = b;
            CGbParas.m_cursltL = l;
            CGbParas.m_cursltH = 0;
            CGbParas.m_cursltX = x;
            CGbParas.m_cursltY = y;
            m_Parent.m_stkPtType = this.rdoBL.Checked ? (byte)1 : (byte)0;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Radians to text in the survey's angle format.
        /// </summary>
        private static string AngleText(double radian, bool isLat)
        {
            if (CGbParas.sdata._blhtype == BLHType.DD)
            {
                // E.g. 0.5 rad gives "28.64788976" in decimal degrees.
                return (radian * 180 / Math.PI).ToString("0.00000000");
            }
            CDms dms = new CDms();
            dms.Radian = radian;
            // DDFF uses degree-minute text; any other type that is not DD uses
            // degree-minute-second text.
            if (CGbParas.sdata._blhtype == BLHType.DDFF)
            {
                return dms.ToString(CDms.StringType.DDMM_MM, true, isLat);
            }
            return dms.ToString(CDms.StringType.DD_MM_SS, true, isLat);
        }

        /// <summary>
        /// Text in the survey's angle format to radians.
        /// </summary>
        private static bool ParseAngle(string text, bool isLat, out double radian)
        {
            radian = 0;
            if (CGbParas.sdata._blhtype == BLHType.DD)
            {
                double d;
                if (!double.TryParse(text, out d))
                {
                    return false;
                }
                // E.g. "30" gives 30 × π / 180 ≈ 0.5236 rad.
                radian = d * Math.PI / 180;
                return true;
            }
            CDms dms = new CDms();
            // Mirrors the format choice in AngleText, so text that method shows parses back with
            // the same type.
            CDms.StringType type = (CGbParas.sdata._blhtype == BLHType.DDFF) ? CDms.StringType.DDMM_MM : CDms.StringType.DD_MM_SS;
            if (!dms.FromString(text, type, isLat))
            {
                return false;
            }
            radian = dms.Radian;
            return true;
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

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
