/*
 * Lists the plan length of every segment in a line's parts or an area's rings, and the sum of
 * these lengths. Each constructor walks its geometry in order and passes every vertex list to
 * AddPart, numbering parts from 1. AddPart projects the vertices with the current datum
 * parameters, adds one list entry for each consecutive pair, and adds each length to m_Total.
 * ShowTotal writes the label once, so it runs only after all parts are added. The two buttons only
 * set DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QSurvey.Properties;
using QUADATIA.StaticMethod;

namespace QSurvey
{
    /// <summary>
    /// 分段距离查询：选中的线或面的每段边长（平面距离，按当前坐标系统）及总长。Opened by
    /// FrmDiffWork.menuQuerySegment_Click with the selected XLine or XArea.
    /// </summary>
    public class FrmQueryDistance : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.ListBox lstSegment;
        private System.Windows.Forms.Label lblTotal;

        /// <summary>
        /// Running sum in grid units over all parts; each new form starts at 0.
        /// </summary>
        private double m_Total;

        public FrmQueryDistance()
        {
            InitializeComponent();
            CHotKey hotKey = new CHotKey(this, true);
            hotKey.HotKeyMap.Add(Keys.Escape, new EventHandler(picClose_Click));
            hotKey.HotKeyMap.Add(Keys.Enter, new EventHandler(picOK_Click));
            this.picOK.Image = Resources.OK;
            this.picClose.Image = Resources.cancel;
        }

        public FrmQueryDistance(ZenroLor.XLine line)
            : this()
        {
            // Parts are numbered from 1 in the order line.Parts gives them.
            int partNo = 1;
            foreach (ZenroLor.XPart part in line.Parts)
            {
                AddPart(partNo++, part.Points);
            }
            ShowTotal();
        }

        /// <summary>
        /// A ring is stored closed, so its last segment returns to the first vertex.
        /// </summary>
        public FrmQueryDistance(ZenroLor.XArea area)
            : this()
        {
            int partNo = 1;
            foreach (ZenroLor.XIsland island in area.Islands)
            {
                // Each outer ring comes before its inner rings, and numbering runs on across
                // islands; for example, one island with two holes uses parts 1 to 3, and the next
                // island starts at 4.
                AddPart(partNo++, island.OutRing);
                // When InRings is null, only the outer ring is measured.
                if (island.InRings != null)
                {
                    foreach (ZenroLor.XPart ring in island.InRings)
                    {
                        AddPart(partNo++, ring.Points);
                    }
                }
            }
            ShowTotal();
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
            this.lstSegment = new System.Windows.Forms.ListBox();
            this.lblTotal = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(4, 4);
            this.lblTitle.Size = new System.Drawing.Size(180, 20);
            this.lblTitle.Text = "Segments";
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
            // lstSegment
            // 
            this.lstSegment.Location = new System.Drawing.Point(8, 34);
            this.lstSegment.Size = new System.Drawing.Size(224, 226);
            // 
            // lblTotal
            // 
            this.lblTotal.Location = new System.Drawing.Point(8, 266);
            this.lblTotal.Size = new System.Drawing.Size(224, 20);
            // 
            // FrmQueryDistance
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.lblTotal);
            this.Controls.Add(this.lstSegment);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmQueryDistance";
            this.Text = "Segments";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Each ring or part in turn, its vertices (B, L in radians) projected to the grid; a
        /// segment is listed as "part: from-to  length".
        /// </summary>
        private void AddPart(int partNo, System.Collections.Generic.List<ZenroLor.XCoord> points)
        {
            double lastX = 0, lastY = 0, x = 0, y = 0, z = 0;
            for (int i = 0; i < points.Count; i++)
            {
                // The projected height z is not used; only x and y enter the length.
                Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, points[i].X, points[i].Y, points[i].H, ref x, ref y, ref z);
                // The first vertex only sets the start, so n vertices give n - 1 segments, and a
                // part with one vertex or none adds nothing.
                if (i > 0)
                {
                    double dis = Math.Sqrt((x - lastX) * (x - lastX) + (y - lastY) * (y - lastY));
                    m_Total += dis;
                    // Vertex numbers are 1-based; for example, i = 3 in part 2 lists "2: 3-4
                    // 12.345".
                    this.lstSegment.Items.Add(partNo.ToString() + ": " + i.ToString() + "-" + (i + 1).ToString() + "  " + dis.ToString("0.000"));
                }
                lastX = x;
                lastY = y;
            }
        }

        private void ShowTotal()
        {
            // Three decimals; for example, segments 10.0004 and 5.0003 give "Total: 15.001".
            this.lblTotal.Text = "Total: " + m_Total.ToString("0.000");
        }

        private void picOK_Click(object sender, EventArgs e)
        {
            // Nothing is returned to the caller; OK and Cancel differ only in DialogResult.
            this.DialogResult = DialogResult.OK;
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
