/*
 * Computes a new point from two reference points held by a FrmDiffWork: a distance and an angle
 * turned from the first-to-second direction, measured from the first point. InitForm restores the
 * typed parameters and point sources from CGbParas and shows any reference points found in the
 * parent's PJCoors. Each point button saves that state back to CGbParas, sets CGbParas.m_piPtNo,
 * removes the old point and closes, so the parent can capture it and reopen the dialog. OK needs
 * both points (tempPjName 0 and 1) and two numbers. It then computes a bearing, runs pjPtAngleDis,
 * and AddResult appends the result to TempCoor and resets the parent's mode. State is shared
 * through CGbParas fields and the parent's PJCoors, TempCoor and m_CurrentOperation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QSurvey.Properties;
using QUADATIA.StaticMethod;

namespace QSurvey
{
    /// <summary>
    /// 投影点：距离与角度（CGbParas.m_pjSlt 2）。从第一点出发，以第一点到第二点的方向为起始方向，
    /// 顺时针转过给定角度（度），量取给定距离得到新点，加入FrmDiffWork的临时点。Opened by
    /// FrmDiffWork.menu_PtDisAng_Click_1 and by addTemp once a reference point has been taken.
    /// </summary>
    public class FrmPJPtDisAng : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.Panel pnlFirst;
        private System.Windows.Forms.Panel pnlSecond;
        private System.Windows.Forms.RadioButton rdoGps1;
        private System.Windows.Forms.RadioButton rdoSlt1;
        private System.Windows.Forms.Button btnFirst;
        private System.Windows.Forms.Label lblFirst;
        private System.Windows.Forms.RadioButton rdoGps2;
        private System.Windows.Forms.RadioButton rdoSlt2;
        private System.Windows.Forms.Button btnSecond;
        private System.Windows.Forms.Label lblSecond;
        private System.Windows.Forms.Label lblPara1;
        private System.Windows.Forms.TextBox txtPara1;
        private System.Windows.Forms.Label lblPara2;
        private System.Windows.Forms.TextBox txtPara2;

        /// <summary>
        /// Set only by the ref constructor; the parameterless constructor leaves it null, and every
        /// handler that reads the parent relies on the other constructor.
        /// </summary>
        private FrmDiffWork m_Parent;

        public FrmPJPtDisAng()
        {
            InitializeComponent();
            // Escape runs the close handler with its confirmation and Enter runs the OK
            // computation.
            CHotKey hotKey = new CHotKey(this, true);
            hotKey.HotKeyMap.Add(Keys.Escape, new EventHandler(picClose_Click));
            hotKey.HotKeyMap.Add(Keys.Enter, new EventHandler(picOK_Click));
            this.picOK.Image = Resources.OK;
            this.picClose.Image = Resources.cancel;
        }

        /// <summary>
        /// The parent's PJCoors hold the reference points; the result goes to its TempCoor.
        /// </summary>
        public FrmPJPtDisAng(ref FrmDiffWork diff)
            : this()
        {
            // Assigned before InitForm because InitForm reads the parent's PJCoors.
            m_Parent = diff;
            InitForm();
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
            this.pnlFirst = new System.Windows.Forms.Panel();
            this.pnlSecond = new System.Windows.Forms.Panel();
            this.rdoGps1 = new System.Windows.Forms.RadioButton();
            this.rdoSlt1 = new System.Windows.Forms.RadioButton();
            this.btnFirst = new System.Windows.Forms.Button();
            this.lblFirst = new System.Windows.Forms.Label();
            this.rdoGps2 = new System.Windows.Forms.RadioButton();
            this.rdoSlt2 = new System.Windows.Forms.RadioButton();
            this.btnSecond = new System.Windows.Forms.Button();
            this.lblSecond = new System.Windows.Forms.Label();
            this.lblPara1 = new System.Windows.Forms.Label();
            this.txtPara1 = new System.Windows.Forms.TextBox();
            this.lblPara2 = new System.Windows.Forms.Label();
            this.txtPara2 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(4, 4);
            this.lblTitle.Size = new System.Drawing.Size(180, 20);
            this.lblTitle.Text = Resources.PJPtDisAng_Paras;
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
            // rdoGps1
            // 
            this.rdoGps1.Checked = true;
            this.rdoGps1.CheckedChanged += new System.EventHandler(this.rdo_CheckedChanged);
            this.rdoGps1.Location = new System.Drawing.Point(0, 0);
            this.rdoGps1.Size = new System.Drawing.Size(100, 20);
            this.rdoGps1.Text = "GPS";
            // 
            // rdoSlt1
            // 
            this.rdoSlt1.CheckedChanged += new System.EventHandler(this.rdo_CheckedChanged);
            this.rdoSlt1.Location = new System.Drawing.Point(102, 0);
            this.rdoSlt1.Size = new System.Drawing.Size(120, 20);
            this.rdoSlt1.Text = "Map";
            // 
            // pnlFirst: each point's source is a radio group of its own
            // 
            this.pnlFirst.Location = new System.Drawing.Point(8, 34);
            this.pnlFirst.Size = new System.Drawing.Size(224, 20);
            this.pnlFirst.Controls.Add(this.rdoGps1);
            this.pnlFirst.Controls.Add(this.rdoSlt1);
            // 
            // btnFirst
            // 
            this.btnFirst.Click += new System.EventHandler(this.btnFirst_Click);
            this.btnFirst.Location = new System.Drawing.Point(8, 58);
            this.btnFirst.Size = new System.Drawing.Size(224, 24);
            this.btnFirst.Text = Resources.PJPtsDis_AddFst;
            // 
            // lblFirst
            // 
            this.lblFirst.Location = new System.Drawing.Point(8, 86);
            this.lblFirst.Size = new System.Drawing.Size(224, 20);
            this.lblFirst.Text = "1";
            // 
            // rdoGps2
            // 
            this.rdoGps2.Checked = true;
            this.rdoGps2.CheckedChanged += new System.EventHandler(this.rdo_CheckedChanged);
            this.rdoGps2.Location = new System.Drawing.Point(0, 0);
            this.rdoGps2.Size = new System.Drawing.Size(100, 20);
            this.rdoGps2.Text = "GPS";
            // 
            // rdoSlt2
            // 
            this.rdoSlt2.CheckedChanged += new System.EventHandler(this.rdo_CheckedChanged);
            this.rdoSlt2.Location = new System.Drawing.Point(102, 0);
            this.rdoSlt2.Size = new System.Drawing.Size(120, 20);
            this.rdoSlt2.Text = "Map";
            // 
            // pnlSecond
            // 
            this.pnlSecond.Location = new System.Drawing.Point(8, 112);
            this.pnlSecond.Size = new System.Drawing.Size(224, 20);
            this.pnlSecond.Controls.Add(this.rdoGps2);
            this.pnlSecond.Controls.Add(this.rdoSlt2);
            // 
            // btnSecond
            // 
            this.btnSecond.Click += new System.EventHandler(this.btnSecond_Click);
            this.btnSecond.Location = new System.Drawing.Point(8, 136);
            this.btnSecond.Size = new System.Drawing.Size(224, 24);
            this.btnSecond.Text = Resources.PJPtsDis_AddSnd;
            // 
            // lblSecond
            // 
            this.lblSecond.Location = new System.Drawing.Point(8, 164);
            this.lblSecond.Size = new System.Drawing.Size(224, 20);
            this.lblSecond.Text = "2";
            // 
            // lblPara1
            // 
            this.lblPara1.Location = new System.Drawing.Point(8, 198);
            this.lblPara1.Size = new System.Drawing.Size(110, 20);
            this.lblPara1.Text = "Distance (m)";
            // 
            // txtPara1
            // 
            this.txtPara1.Location = new System.Drawing.Point(120, 196);
            this.txtPara1.Size = new System.Drawing.Size(110, 21);
            this.txtPara1.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtPara1.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // lblPara2
            // 
            this.lblPara2.Location = new System.Drawing.Point(8, 226);
            this.lblPara2.Size = new System.Drawing.Size(110, 20);
            this.lblPara2.Text = "Angle (°)";
            // 
            // txtPara2
            // 
            this.txtPara2.Location = new System.Drawing.Point(120, 224);
            this.txtPara2.Size = new System.Drawing.Size(110, 21);
            this.txtPara2.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtPara2.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // FrmPJPtDisAng
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.txtPara2);
            this.Controls.Add(this.lblPara2);
            this.Controls.Add(this.txtPara1);
            this.Controls.Add(this.lblPara1);
            this.Controls.Add(this.lblSecond);
            this.Controls.Add(this.btnSecond);
            this.Controls.Add(this.pnlSecond);
            this.Controls.Add(this.lblFirst);
            this.Controls.Add(this.btnFirst);
            this.Controls.Add(this.pnlFirst);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmPJPtDisAng";
            this.Text = Resources.PJPtDisAng_Paras;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Restores the parameters and the point sources from CGbParas and shows each captured
        /// reference point (PJCoors, by tempPjName 0 and 1) as plane coordinates.
        /// </summary>
        private void InitForm()
        {
            // Shows the last values saved by DeletePt or picOK_Click.
            this.txtPara1.Text = CGbParas.para1.ToString();
            this.txtPara2.Text = CGbParas.para2.ToString();
            // Source type 1 means a map pick and any other value means GPS; both radios of each
            // pair are set so the pair stays consistent.
            this.rdoSlt1.Checked = (CGbParas.pt1Type == 1);
            this.rdoGps1.Checked = !this.rdoSlt1.Checked;
            this.rdoSlt2.Checked = (CGbParas.pt2Type == 1);
            this.rdoGps2.Checked = !this.rdoSlt2.Checked;
            // Called directly because CheckedChanged fires only on an actual change, so restored
            // sources that match the designer defaults would otherwise leave the captions unset.
            rdo_CheckedChanged(this, EventArgs.Empty);
            // Points with other tempPjName values are ignored, and a missing point leaves its
            // label at "1" or "2"; with duplicates, the last one wins.
            foreach (FrmDiffWork.tempCoor pt in m_Parent.PJCoors)
            {
                // Three decimals: an x of 1234.5 is shown as "1234.500".
                string text = pt.tempX.ToString("0.000") + ", " + pt.tempY.ToString("0.000");
                if (pt.tempPjName == 0)
                {
                    this.lblFirst.Text = text;
                }
                else if (pt.tempPjName == 1)
                {
                    this.lblSecond.Text = text;
                }
            }
        }

        /// <summary>
        /// Each button's caption follows its point's source: add from the receiver or pick on the
        /// map.
        /// </summary>
        private void rdo_CheckedChanged(object sender, EventArgs e)
        {
            // Both captions are recomputed whichever radio raised the event, so one handler serves
            // all four.
            this.btnFirst.Text = this.rdoGps1.Checked ? Resources.PJPtsDis_AddFst : Resources.PJPtsDis_SltFst;
            this.btnSecond.Text = this.rdoGps2.Checked ? Resources.PJPtsDis_AddSnd : Resources.PJPtsDis_SltSnd;
        }

        /// <summary>
        /// The dialog closes so the point can be taken: picking on the map puts the parent into
        /// selection, the receiver needs no operation. m_piPtNo tells the parent which point is
        /// being filled; FrmDiffWork.addTemp opens this dialog again once it has it.
        /// </summary>
        private void btnFirst_Click(object sender, EventArgs e)
        {
            // Map source puts the parent into SelectEntity; GPS leaves it in None.
            m_Parent.m_CurrentOperation = this.rdoSlt1.Checked ? MyOperation.SelectEntity : MyOperation.None;
            // 0 marks the first point and 1 the second, matching the tempPjName values used in
            // PJCoors.
            CGbParas.m_piPtNo = 0;
            // DeletePt runs before Close so the saved values are already in CGbParas when the
            // dialog is reopened.
            DeletePt(0);
            this.Close();
        }

        private void btnSecond_Click(object sender, EventArgs e)
        {
            m_Parent.m_CurrentOperation = this.rdoSlt2.Checked ? MyOperation.SelectEntity : MyOperation.None;
            CGbParas.m_piPtNo = 1;
            DeletePt(1);
            this.Close();
        }

        /// <summary>
        /// Keeps the typed parameters and sources for the reopened dialog and drops the point
        /// about to be taken again.
        /// </summary>
        private void DeletePt(byte num)
        {
            double value;
            // Text that does not parse is stored as 0, so "12a" reopens as 0; picOK_Click still
            // checks the text itself.
            CGbParas.para1 = double.TryParse(this.txtPara1.Text, out value) ? value : 0;
            CGbParas.para2 = double.TryParse(this.txtPara2.Text, out value) ? value : 0;
            // GPS is stored as 0 and map as 1, the values InitForm tests.
            CGbParas.pt1Type = this.rdoGps1.Checked ? (byte)0 : (byte)1;
            CGbParas.pt2Type = this.rdoGps2.Checked ? (byte)0 : (byte)1;
            // Every point carrying this number is removed, and the parent is redrawn only when at
            // least one was.
            if (m_Parent.PJCoors.RemoveAll(delegate(FrmDiffWork.tempCoor pt) { return pt.tempPjName == num; }) > 0)
            {
                m_Parent.myDraw();
            }
        }

        /// <summary>
        /// The computed point joins the parent's temp points like the interval points do:
        /// collect type 2, B and L from its plane coordinates, the first point's date, time and
        /// antenna height.
        /// </summary>
        private void AddResult(CMathCalculateLibrary calc, FrmDiffWork.tempCoor first)
        {
            // Each point that pjPtAngleDis left in calc.pts becomes its own temp point.
            foreach (CMathCalculateLibrary.calcPts p in calc.pts)
            {
                FrmDiffWork.tempCoor coor = new FrmDiffWork.tempCoor();
                coor.tempX = p.x;
                coor.tempY = p.y;
                double b = 0, l = 0, h = 0;
                // Plane x and y, with height 0, are turned back into B and L using the datum
                // parameters; the height that comes back is not used.
                Coord.xyhtoBLH(CGbParas.m_DatumPar, CGbParas.m_TempPar, p.x, p.y, 0, ref b, ref l, ref h);
                coor.tempB = b;
                coor.tempL = l;
                coor.tempDate = first.tempDate;
                coor.tempTime = first.tempTime;
                coor.tempAnteHeight = first.tempAnteHeight;
                coor.tempCollectType = 2;
                m_Parent.TempCoor.Add(coor);
            }
            // After the points are added, the parent leaves projection mode: PJCoors is emptied,
            // m_pjSlt gets the same value picClose_Click sets, the operation returns to None and
            // the parent redraws.
            m_Parent.PJCoors.Clear();
            CGbParas.m_pjSlt = 30;
            m_Parent.m_CurrentOperation = MyOperation.None;
            m_Parent.myDraw();
            this.Close();
        }

        /// <summary>
        /// The reference points as first and second, or false when one is missing.
        /// </summary>
        private bool GetPts(out FrmDiffWork.tempCoor first, out FrmDiffWork.tempCoor second)
        {
            // Both outs start as one new empty tempCoor so they are assigned on every path; found
            // uses bit 1 for the first point and bit 2 for the second, so only the second point
            // gives 2 and returns false.
            first = second = new FrmDiffWork.tempCoor();
            int found = 0;
            foreach (FrmDiffWork.tempCoor pt in m_Parent.PJCoors)
            {
                if (pt.tempPjName == 0)
                {
                    first = pt;
                    found |= 1;
                }
                else if (pt.tempPjName == 1)
                {
                    second = pt;
                    found |= 2;
                }
            }
            return found == 3;
        }

        private void picOK_Click(object sender, EventArgs e)
        {
            FrmDiffWork.tempCoor first, second;
            if (!GetPts(out first, out second))
            {
                MessageBox.Show(Resources.PJPtDisAng_SltPt);
                return;
            }
            double dis, ang;
            // Both fields must parse, but there is no range check, so a negative distance or an
            // angle over 360 goes on to the calculation.
            if (!double.TryParse(this.txtPara1.Text, out dis) || !double.TryParse(this.txtPara2.Text, out ang))
            {
                MessageBox.Show(Resources.GPRS_CheckInputValues);
                return;
            }
            // Saved only after both numbers parse, so a failed attempt keeps the earlier values.
            CGbParas.para1 = dis;
            CGbParas.para2 = ang;
            // pjPtAngleDis measures from +x (north) toward +y (east), so the direction of the
            // second point plus the angle gives the bearing of the new point.
            double bearing = Math.Atan2(second.tempY - first.tempY, second.tempX - first.tempX) * 180 / Math.PI + ang;
            CMathCalculateLibrary calc = new CMathCalculateLibrary();
            // The result is left in calc.pts, which AddResult reads.
            calc.pjPtAngleDis(first.tempX, first.tempY, dis, bearing);
            AddResult(calc, first);
        }


        /// <summary>
        /// After confirmation the reference points are dropped and the parent leaves this mode.
        /// </summary>
        private void picClose_Click(object sender, EventArgs e)
        {
            // The confirmation defaults to No (Button2), so the points are kept unless Yes is
            // chosen.
            if (MessageBox.Show(Resources.Pj_Exit, Resources.Pj_Exit_Cap, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                // Unlike AddResult, no point is added and the parent is not redrawn here.
                m_Parent.PJCoors.Clear();
                CGbParas.m_pjSlt = 30;
                m_Parent.m_CurrentOperation = MyOperation.None;
                this.Close();
            }
        }

        private void txt_GotFocus(object sender, EventArgs e)
        {
            // Both parameter boxes show the system input panel while focused and hide it when they
            // lose focus.
            Win32Wrap.ShowSystemIM(true);
        }

        private void txt_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }
    }
}
