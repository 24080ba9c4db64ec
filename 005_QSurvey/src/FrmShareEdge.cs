/*
 * Collects the vertices of a shared edge from the line or polygon held by the parent FrmDiffWork
 * and appends them to the parent's TempCoor. The dialog works directly on the parent's state.
 * TempGPSCoord slots 0, 1 and 2 hold the first, end and direction picks, and
 * CGbParas.shareNodeIndex records which slot is being picked. A slot counts as picked when it
 * exists and its X or Y is nonzero. OK needs the first and end picks, plus the direction pick for
 * a polygon. It then asks VectorLayer for the vertices between the picks and converts each one to
 * plane coordinates before adding it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QSurvey.Properties;
using QUADATIA.StaticMethod;

namespace QSurvey
{
    /// <summary>
    /// 共边采集：在选中的线或面上点取首点、末点（面还需方向点），把两点之间的节点连同其GPS信息加入
    /// FrmDiffWork的临时点。FrmDiffWork.menu_GetNode_Click opens it after choosing the line or polygon
    /// (_memLine or _memArea, _memgpsInfos) and TempGPSCoord's three slots; choosing a node sets
    /// CGbParas.shareNodeIndex and closes it for the tap, and FrmDiffWork opens it again with the picked
    /// vertex in its slot.
    /// </summary>
    public class FrmShareEdge : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.RadioButton rdoFirst;
        private System.Windows.Forms.Label lblFirst;
        private System.Windows.Forms.RadioButton rdoEnd;
        private System.Windows.Forms.Label lblEnd;
        private System.Windows.Forms.RadioButton rdoDir;
        private System.Windows.Forms.Label lblDir;
        private System.Windows.Forms.Button btnClear;

        /// <summary>
        /// Set only by the ref constructor. Every handler except picClose_Click reads the parent
        /// through this field, so the form must be created with that constructor.
        /// </summary>
        private FrmDiffWork m_Parent;

        public FrmShareEdge()
        {
            InitializeComponent();
            CHotKey hotKey = new CHotKey(this, true);
            hotKey.HotKeyMap.Add(Keys.Escape, new EventHandler(picClose_Click));
            hotKey.HotKeyMap.Add(Keys.Enter, new EventHandler(picOK_Click));
            this.picOK.Image = Resources.OK;
            this.picClose.Image = Resources.cancel;
        }

        /// <summary>
        /// Keeps the parent form so that Load, Clear and OK work on its current fields.
        /// </summary>
        public FrmShareEdge(ref FrmDiffWork diff)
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
            this.rdoFirst = new System.Windows.Forms.RadioButton();
            this.lblFirst = new System.Windows.Forms.Label();
            this.rdoEnd = new System.Windows.Forms.RadioButton();
            this.lblEnd = new System.Windows.Forms.Label();
            this.rdoDir = new System.Windows.Forms.RadioButton();
            this.lblDir = new System.Windows.Forms.Label();
            this.btnClear = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(4, 4);
            this.lblTitle.Size = new System.Drawing.Size(180, 20);
            this.lblTitle.Text = "Shared edge";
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
            // rdoFirst
            // 
            this.rdoFirst.Click += new System.EventHandler(this.rdoNode_Click);
            this.rdoFirst.Location = new System.Drawing.Point(8, 36);
            this.rdoFirst.Size = new System.Drawing.Size(70, 20);
            this.rdoFirst.Text = "First";
            // 
            // lblFirst
            // 
            this.lblFirst.Location = new System.Drawing.Point(80, 38);
            this.lblFirst.Size = new System.Drawing.Size(150, 20);
            // 
            // rdoEnd
            // 
            this.rdoEnd.Click += new System.EventHandler(this.rdoNode_Click);
            this.rdoEnd.Location = new System.Drawing.Point(8, 62);
            this.rdoEnd.Size = new System.Drawing.Size(70, 20);
            this.rdoEnd.Text = "End";
            // 
            // lblEnd
            // 
            this.lblEnd.Location = new System.Drawing.Point(80, 64);
            this.lblEnd.Size = new System.Drawing.Size(150, 20);
            // 
            // rdoDir
            // 
            this.rdoDir.Click += new System.EventHandler(this.rdoNode_Click);
            this.rdoDir.Location = new System.Drawing.Point(8, 88);
            this.rdoDir.Size = new System.Drawing.Size(70, 20);
            this.rdoDir.Text = "Direction";
            // 
            // lblDir
            // 
            this.lblDir.Location = new System.Drawing.Point(80, 90);
            this.lblDir.Size = new System.Drawing.Size(150, 20);
            // 
            // btnClear
            // 
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            this.btnClear.Location = new System.Drawing.Point(8, 122);
            this.btnClear.Size = new System.Drawing.Size(224, 24);
            this.btnClear.Text = Resources.ShareEdge_Clear;
            // 
            // FrmShareEdge
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.lblDir);
            this.Controls.Add(this.rdoDir);
            this.Controls.Add(this.lblEnd);
            this.Controls.Add(this.rdoEnd);
            this.Controls.Add(this.lblFirst);
            this.Controls.Add(this.rdoFirst);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmShareEdge";
            this.Text = "Shared edge";
            this.Load += new System.EventHandler(this.FrmShareEdge_Load);
            this.ResumeLayout(false);
        }

        private void FrmShareEdge_Load(object sender, EventArgs e)
        {
            // The direction point matters for a polygon only: it tells which way round the ring
            // the edge runs.
            this.rdoDir.Enabled = (m_Parent._memLine == null);
            // Each label shows its slot as degrees, or stays blank while the slot is unpicked.
            this.lblFirst.Text = SlotText(0);
            this.lblEnd.Text = SlotText(1);
            this.lblDir.Text = SlotText(2);
            // At most one radio button ends up checked; when shareNodeIndex is None, none is.
            this.rdoFirst.Checked = (CGbParas.shareNodeIndex == ShareNodeIndex.First);
            this.rdoEnd.Checked = (CGbParas.shareNodeIndex == ShareNodeIndex.End);
            this.rdoDir.Checked = (CGbParas.shareNodeIndex == ShareNodeIndex.Direction);
        }

        private bool Picked(int slot)
        {
            // The Count test keeps the index in range. For example, with Count 2, Picked(2) is
            // false. A slot at exactly X = 0 and Y = 0 counts as unpicked, which is the value
            // btnClear_Click writes.
            return m_Parent.TempGPSCoord.Count > slot
                && (m_Parent.TempGPSCoord[slot].X != 0 || m_Parent.TempGPSCoord[slot].Y != 0);
        }

        private string SlotText(int slot)
        {
            if (!Picked(slot))
            {
                return string.Empty;
            }
            ZenroLor.XGPSCoord c = m_Parent.TempGPSCoord[slot];
            // Converts X and Y from radians to degrees with six decimals; for example, X = 0.5
            // gives "28.647890".
            return (c.X * 180 / Math.PI).ToString("0.000000") + ", " + (c.Y * 180 / Math.PI).ToString("0.000000");
        }

        /// <summary>
        /// The node to pick next; the dialog closes so it can be tapped on the map.
        /// </summary>
        private void rdoNode_Click(object sender, EventArgs e)
        {
            // As wired, the only other sender is rdoDir, so every remaining case selects
            // Direction.
            if (sender == this.rdoFirst)
            {
                CGbParas.shareNodeIndex = ShareNodeIndex.First;
            }
            else if (sender == this.rdoEnd)
            {
                CGbParas.shareNodeIndex = ShareNodeIndex.End;
            }
            else
            {
                CGbParas.shareNodeIndex = ShareNodeIndex.Direction;
            }
            // Closes without setting DialogResult, so the chosen slot stays recorded in
            // shareNodeIndex for the map tap.
            this.Close();
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            // The default button is No, so pressing Enter declines the clear.
            if (MessageBox.Show(Resources.ShareEdge_Clear_Cap, Resources.ShareEdge_Clear, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            {
                return;
            }
            // Slots are reset in place rather than removed, so indexes 0 to 2 keep their meaning
            // and Picked reports each one as empty.
            for (int i = 0; i < m_Parent.TempGPSCoord.Count; i++)
            {
                m_Parent.TempGPSCoord[i] = new ZenroLor.XGPSCoord();
            }
            m_Parent._memSharedPoints.Clear();
            // Redraws the map, then reloads the labels and radio buttons from the cleared slots.
            // shareNodeIndex itself is left as it was.
            m_Parent.myDraw();
            FrmShareEdge_Load(this, EventArgs.Empty);
        }

        /// <summary>
        /// The vertices from the first to the end node become temp points, each with its stored
        /// GPS information, as collected on the map.
        /// </summary>
        private void picOK_Click(object sender, EventArgs e)
        {
            bool isLine = (m_Parent._memLine != null);
            // A line ignores slot 2. A polygon needs it to choose which way around the ring to go.
            if (!Picked(0) || !Picked(1) || (!isLine && !Picked(2)))
            {
                MessageBox.Show(Resources.ShareEdge_Null);
                return;
            }
            // Heights are narrowed to float for XCoord.
            ZenroLor.XCoord start = new ZenroLor.XCoord(m_Parent.TempGPSCoord[0].X, m_Parent.TempGPSCoord[0].Y, (float)m_Parent.TempGPSCoord[0].H);
            ZenroLor.XCoord end = new ZenroLor.XCoord(m_Parent.TempGPSCoord[1].X, m_Parent.TempGPSCoord[1].Y, (float)m_Parent.TempGPSCoord[1].H);
            System.Collections.Generic.List<ZenroLor.XGPSCoord> coords;
            if (isLine)
            {
                coords = ZenroLor.VectorLayer.GetCoordsFormPolylineBySelectOrder(ref m_Parent._memLine, ref start, ref end, ref m_Parent._memgpsInfos, CGbParas.m_ConvertParams);
            }
            else
            {
                ZenroLor.XCoord dir = new ZenroLor.XCoord(m_Parent.TempGPSCoord[2].X, m_Parent.TempGPSCoord[2].Y, (float)m_Parent.TempGPSCoord[2].H);
                coords = ZenroLor.VectorLayer.GetCoordsFromPolygonBySelectOrder(ref m_Parent._memArea, ref start, ref dir, ref end, ref m_Parent._memgpsInfos, CGbParas.m_ConvertParams);
            }
            // If no vertices come back, the same message is shown, nothing is added, and the
            // dialog stays open.
            if (coords == null || coords.Count == 0)
            {
                MessageBox.Show(Resources.ShareEdge_Null);
                return;
            }
            foreach (ZenroLor.XGPSCoord c in coords)
            {
                FrmDiffWork.tempCoor coor = new FrmDiffWork.tempCoor();
                // tempB and tempL take X and Y as returned. BLHtoxyh then derives the plane x, y
                // and z from the datum and the current temp parameters.
                coor.tempB = c.X;
                coor.tempL = c.Y;
                coor.tempH = (float)c.H;
                double x = 0, y = 0, z = 0;
                Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, c.X, c.Y, c.H, ref x, ref y, ref z);
                coor.tempX = x;
                coor.tempY = y;
                coor.tempZ = (float)z;
                coor.tempAnteHeight = c.gpsInfo.AntannaHeight;
                coor.tempHdop = c.gpsInfo.HDOP;
                coor.tempSolType = c.gpsInfo.SolType;
                coor.tempCollectType = c.gpsInfo.RecordType;
                coor.tempDate = c.gpsInfo.GPSData;
                coor.tempTime = c.gpsInfo.GPSTime;
                // Appended after any existing temp points, in the order VectorLayer returned them.
                m_Parent.TempCoor.Add(coor);
            }
            // Clears the pending pick, so the next Load starts with no radio button checked.
            CGbParas.shareNodeIndex = ShareNodeIndex.None;
            m_Parent.myDraw();
            this.DialogResult = DialogResult.OK;
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            // Cancelling leaves the slots and TempCoor untouched, so the picks are still there the
            // next time the dialog opens.
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
