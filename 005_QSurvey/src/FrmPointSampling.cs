/*
 * Turns a station and a side offset on the current road into a stake-out point for the parent
 * FrmDiffWork. On Load the form shows the road's station range and proposes a station taken from
 * the parent's m_station list. OK checks the input against that range and converts the station to
 * a distance from the road start. It then finds the offset point in grid coordinates and converts
 * it to B/L. Finally, it writes these values and the road's end positions into CGbParas and resets
 * the parent's station list to that one distance.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QSurvey.Properties;
using QUADATIA.StaticMethod;

namespace QSurvey
{
    /// <summary>
    /// 逐桩放样：在道路（CGbParas.road）上按桩号和左右偏距求出放样点。After OK
    /// FrmDiffWork.menuItemLineStake_Click starts line stake-out toward CGbParas.m_cursltB/L/X/Y; the
    /// station along the road goes to the parent's m_station and the road's ends to
    /// CGbParas.m_stLineX/Y and m_endLineX/Y, which its map draws the guide with.
    /// </summary>
    public class FrmPointSampling : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.Label lblStation;
        private System.Windows.Forms.TextBox txtStation;
        private System.Windows.Forms.Label lblOffset;
        private System.Windows.Forms.TextBox txtOffset;
        private System.Windows.Forms.RadioButton rdoLeft;
        private System.Windows.Forms.RadioButton rdoRight;
        private System.Windows.Forms.Label lblRange;

        /// <summary>
        /// Load and OK both read this parent's m_station list, so the form must be built through
        /// the FrmDiffWork constructor.
        /// </summary>
        private FrmDiffWork m_Parent;

        public FrmPointSampling()
        {
            InitializeComponent();
            CHotKey hotKey = new CHotKey(this, true);
            hotKey.HotKeyMap.Add(Keys.Escape, new EventHandler(picClose_Click));
            hotKey.HotKeyMap.Add(Keys.Enter, new EventHandler(picOK_Click));
            this.picOK.Image = Resources.OK;
            this.picClose.Image = Resources.cancel;
        }

        /// <summary>
        /// Opened only while CGbParas.road is set (FrmDiffWork checks it).
        /// </summary>
        public FrmPointSampling(ref FrmDiffWork diff)
            : this()
        {
            // Only the reference is kept; m_station changes made later act on the parent's own
            // list.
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
            this.lblStation = new System.Windows.Forms.Label();
            this.txtStation = new System.Windows.Forms.TextBox();
            this.lblOffset = new System.Windows.Forms.Label();
            this.txtOffset = new System.Windows.Forms.TextBox();
            this.rdoLeft = new System.Windows.Forms.RadioButton();
            this.rdoRight = new System.Windows.Forms.RadioButton();
            this.lblRange = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(4, 4);
            this.lblTitle.Size = new System.Drawing.Size(180, 20);
            this.lblTitle.Text = "Station stake out";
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
            // lblStation
            // 
            this.lblStation.Location = new System.Drawing.Point(8, 38);
            this.lblStation.Size = new System.Drawing.Size(90, 20);
            this.lblStation.Text = Resources.LineStake_Value;
            // 
            // txtStation
            // 
            this.txtStation.Location = new System.Drawing.Point(100, 36);
            this.txtStation.Size = new System.Drawing.Size(130, 21);
            this.txtStation.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtStation.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // lblOffset
            // 
            this.lblOffset.Location = new System.Drawing.Point(8, 66);
            this.lblOffset.Size = new System.Drawing.Size(90, 20);
            this.lblOffset.Text = "Offset (m)";
            // 
            // txtOffset
            // 
            this.txtOffset.Location = new System.Drawing.Point(100, 64);
            this.txtOffset.Size = new System.Drawing.Size(130, 21);
            this.txtOffset.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtOffset.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // rdoLeft
            // 
            this.rdoLeft.Checked = true;
            this.rdoLeft.Location = new System.Drawing.Point(100, 92);
            this.rdoLeft.Size = new System.Drawing.Size(60, 20);
            this.rdoLeft.Text = "Left";
            // 
            // rdoRight
            // 
            this.rdoRight.Location = new System.Drawing.Point(164, 92);
            this.rdoRight.Size = new System.Drawing.Size(66, 20);
            this.rdoRight.Text = "Right";
            // 
            // lblRange
            // 
            this.lblRange.Location = new System.Drawing.Point(8, 124);
            this.lblRange.Size = new System.Drawing.Size(224, 40);
            // 
            // FrmPointSampling
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.lblRange);
            this.Controls.Add(this.rdoRight);
            this.Controls.Add(this.rdoLeft);
            this.Controls.Add(this.txtOffset);
            this.Controls.Add(this.lblOffset);
            this.Controls.Add(this.txtStation);
            this.Controls.Add(this.lblStation);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmPointSampling";
            this.Text = "Station stake out";
            this.Load += new System.EventHandler(this.FrmPointSampling_Load);
            this.ResumeLayout(false);
        }

        private void FrmPointSampling_Load(object sender, EventArgs e)
        {
            CRoadSection road = CGbParas.road;
            // For example, L0 1200 and Length 350.5 show "1200.000 - 1550.500".
            this.lblRange.Text = road.L0.ToString("0.000") + " - " + (road.L0 + road.Length).ToString("0.000");
            // m_station holds distances from the road start, so L0 is added back; when
            // CGbParas.m_staIndex is past the end of the list, the road start itself is proposed.
            double last = (m_Parent.m_station.Count > CGbParas.m_staIndex) ? m_Parent.m_station[CGbParas.m_staIndex] : 0;
            this.txtStation.Text = (road.L0 + last).ToString();
            this.txtOffset.Text = "0";
        }

        private void picOK_Click(object sender, EventArgs e)
        {
            CRoadSection road = CGbParas.road;
            double station, offset;
            // Both range ends are inclusive; with the range above, 1550.5 is accepted and 1550.6
            // is rejected.
            if (!double.TryParse(this.txtStation.Text, out station) || !double.TryParse(this.txtOffset.Text, out offset)
                || station < road.L0 || station > road.L0 + road.Length)
            {
                MessageBox.Show(Resources.StakePoint_FormatError);
                return;
            }
            // For example, station 1300 with L0 1200 gives l = 100.
            double l = station - road.L0;
            double x = 0, y = 0, b = 0, bl = 0, h = 0;
            // GetSidePosAtL moves to the right of the direction of travel for a positive side.
            road.GetSidePosAtL(l, offset, this.rdoLeft.Checked ? -1 : 1, ref x, ref y);
            // Height 0 is used for the inverse projection, and m_cursltH is set to 0 below, so the
            // target carries no height.
            Coord.xyhtoBLH(CGbParas.m_DatumPar, CGbParas.m_TempPar, x, y, 0, ref b, ref bl, ref h);
            CGbParas.m_cursltX = x;
            CGbParas.m_cursltY = y;
            CGbParas.m_cursltB = b;
            CGbParas.m_cursltL = bl;
            CGbParas.m_cursltH = 0;
            // The road ends are at distances 0 and Length; they are rewritten on every accepted
            // OK.
            road.GetPosAtL(0, ref CGbParas.m_stLineX, ref CGbParas.m_stLineY);
            road.GetPosAtL(road.Length, ref CGbParas.m_endLineX, ref CGbParas.m_endLineY);
            // Clearing and then adding leaves exactly one entry, and index 0 points at it; Load
            // reads this entry the next time the form opens.
            m_Parent.m_station.Clear();
            m_Parent.m_station.Add(l);
            CGbParas.m_staIndex = 0;
            this.DialogResult = DialogResult.OK;
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            // Cancel leaves all CGbParas values and the parent's list unchanged.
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
