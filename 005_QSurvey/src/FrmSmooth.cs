/*
 * Collects a run of receiver fixes, converts each to plane x, y and height, and on OK averages
 * them into avex, avey and aveh. btnStart_Click subscribes Instance_ReceivePosition to
 * GpsOperate.Instance.ReceivePosition. Each fix whose solution rank is at least _limitSolType is
 * added to m_Pts and, at the same index, to lstPts, until m_nNum fixes are in and StopReceive
 * unsubscribes. m_bRun is the shared flag that tells start from stop and lets late events be
 * ignored. OK, closing and reaching the count all go through StopReceive, which does nothing when
 * not running, so repeated calls are harmless.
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
    /// 平滑采集：收集接收机的若干个定位结果（解状态不低于_limitSolType），求平均平面坐标avex、avey、
    /// aveh。FrmDiffWork.picSmooth_Click sets _limitSolType from SetData.m_solLimit and, after OK, adds
    /// the averaged point.
    /// </summary>
    public class FrmSmooth : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.Label lblNum;
        private System.Windows.Forms.TextBox txtNum;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.ListBox lstPts;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Label lblCount;

        /// <summary>
        /// 解状态下限（FrmDiffWork的m_solLimitOrd排序）
        /// </summary>
        public byte _limitSolType;
        /// <summary>
        /// 平均后的平面坐标x、y和高程h（OK时有效）
        /// </summary>
        public double avex;
        public double avey;
        public double aveh;

        /// <summary>
        /// True while subscribed to position events; it is set and cleared only together with the
        /// subscription.
        /// </summary>
        private bool m_bRun;
        /// <summary>
        /// Target count taken from txtNum, 1 to 600; collection stops once m_Pts reaches it.
        /// </summary>
        private int m_nNum;
        /// <summary>
        /// Each entry is {x, y, h}, and its index matches the same row in lstPts, which
        /// btnDelete_Click relies on.
        /// </summary>
        private System.Collections.Generic.List<double[]> m_Pts = new System.Collections.Generic.List<double[]>();

        public FrmSmooth()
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
            this.lblNum = new System.Windows.Forms.Label();
            this.txtNum = new System.Windows.Forms.TextBox();
            this.btnStart = new System.Windows.Forms.Button();
            this.lstPts = new System.Windows.Forms.ListBox();
            this.btnDelete = new System.Windows.Forms.Button();
            this.lblCount = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(4, 4);
            this.lblTitle.Size = new System.Drawing.Size(180, 20);
            this.lblTitle.Text = "Smooth";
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
            // lblNum
            // 
            this.lblNum.Location = new System.Drawing.Point(8, 38);
            this.lblNum.Size = new System.Drawing.Size(90, 20);
            this.lblNum.Text = "Epochs";
            // 
            // txtNum
            // 
            this.txtNum.Location = new System.Drawing.Point(100, 36);
            this.txtNum.Size = new System.Drawing.Size(60, 21);
            this.txtNum.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtNum.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // btnStart
            // 
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            this.btnStart.Location = new System.Drawing.Point(166, 35);
            this.btnStart.Size = new System.Drawing.Size(66, 24);
            this.btnStart.Text = "Start";
            // 
            // lstPts
            // 
            this.lstPts.Location = new System.Drawing.Point(8, 66);
            this.lstPts.Size = new System.Drawing.Size(224, 168);
            // 
            // btnDelete
            // 
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            this.btnDelete.Location = new System.Drawing.Point(8, 240);
            this.btnDelete.Size = new System.Drawing.Size(100, 24);
            this.btnDelete.Text = "Delete";
            // 
            // lblCount
            // 
            this.lblCount.Location = new System.Drawing.Point(116, 244);
            this.lblCount.Size = new System.Drawing.Size(116, 20);
            // 
            // FrmSmooth
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.lstPts);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.txtNum);
            this.Controls.Add(this.lblNum);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmSmooth";
            this.Text = "Smooth";
            this.Load += new System.EventHandler(this.FrmSmooth_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmSmooth_FormClosed);
            this.ResumeLayout(false);
        }

        private void FrmSmooth_Load(object sender, EventArgs e)
        {
            // The box starts from the saved smoothing count; it is only parsed when Start is
            // pressed.
            this.txtNum.Text = CGbParas.sdata.m_SmoothSum.ToString();
            this.lblCount.Text = "0";
        }

        /// <summary>
        /// Starts or stops taking fixes; a new start begins a new list.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            if (m_bRun)
            {
                StopReceive();
                return;
            }
            int num;
            if (!int.TryParse(this.txtNum.Text, out num) || num < 1 || num > 600)
            {
                MessageBox.Show(Resources.Smooth_Inputint1To600);
                return;
            }
            m_nNum = num;
            // The lists are cleared here rather than on stop, so fixes stay visible and can still
            // be averaged after a run ends.
            m_Pts.Clear();
            this.lstPts.Items.Clear();
            this.lblCount.Text = "0";
            m_bRun = true;
            this.btnStart.Text = "Stop";
            GpsOperate.Instance.ReceivePosition += new GpsOperate.ReceivePositionEventHandler(Instance_ReceivePosition);
        }

        private void StopReceive()
        {
            if (m_bRun)
            {
                // A new delegate with the same target and method removes the one added at start,
                // because delegate equality compares those two.
                GpsOperate.Instance.ReceivePosition -= new GpsOperate.ReceivePositionEventHandler(Instance_ReceivePosition);
                m_bRun = false;
                this.btnStart.Text = "Start";
            }
        }

        private void Instance_ReceivePosition(GpsPoint m)
        {
            if (this.InvokeRequired)
            {
                // Position events may come from a non-UI thread, so the call is queued to the
                // form's thread and re-enters this method there.
                this.BeginInvoke(new GpsOperate.ReceivePositionEventHandler(Instance_ReceivePosition), m);
                return;
            }
            // A queued call can arrive after StopReceive, so m_bRun is checked again. E.g. with
            // _limitSolType 3, a float fix (3) or a fixed fix (4) is kept and an RTD fix (2) is
            // dropped. An unranked type gives -1 and is dropped under any limit.
            if (!m_bRun || SolOrder(m.PositionType) < _limitSolType)
            {
                return;
            }
            double[] pt = new double[3];
            // Converted with the datum and transform parameters held in CGbParas at the moment the
            // fix arrives.
            Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, m.Blh84.B, m.Blh84.L, m.Blh84.H, ref pt[0], ref pt[1], ref pt[2]);
            m_Pts.Add(pt);
            this.lstPts.Items.Add(pt[0].ToString("0.000") + "  " + pt[1].ToString("0.000") + "  " + pt[2].ToString("0.000"));
            this.lblCount.Text = m_Pts.Count.ToString();
            // The >= test makes the run end at exactly m_nNum fixes; any fix queued after that is
            // dropped by the m_bRun check.
            if (m_Pts.Count >= m_nNum)
            {
                StopReceive();
            }
        }

        /// <summary>
        /// The solution's rank as FrmDiffWork orders it for the limit (m_solLimitOrd): single 0,
        /// WAAS 1, RTD 2, RTK float 3, RTK fixed 4; any other solution ranks below all of them.
        /// </summary>
        private static int SolOrder(QUADATIA.GpsPositionType type)
        {
            switch (type)
            {
                case QUADATIA.GpsPositionType.Single:
                    return 0;
                case QUADATIA.GpsPositionType.WAAS:
                    return 1;
                case QUADATIA.GpsPositionType.RTD:
                    return 2;
                case QUADATIA.GpsPositionType.FloatRTK:
                    return 3;
                case QUADATIA.GpsPositionType.Int:
                    return 4;
            }
            return -1;
        }

        /// <summary>
        /// A stray fix can be taken out of the average.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected; the same index is removed from both
            // lists so that they stay aligned.
            int index = this.lstPts.SelectedIndex;
            if (index >= 0)
            {
                m_Pts.RemoveAt(index);
                this.lstPts.Items.RemoveAt(index);
                this.lblCount.Text = m_Pts.Count.ToString();
            }
        }

        private void picOK_Click(object sender, EventArgs e)
        {
            StopReceive();
            if (m_Pts.Count == 0)
            {
                MessageBox.Show(Resources.Smooth_notRec);
                return;
            }
            // Running sums are divided by the count; e.g. x values 100.000 and 100.004 give avex
            // 100.002. The count is at least 1 here, so there is no division by zero.
            avex = avey = aveh = 0;
            foreach (double[] pt in m_Pts)
            {
                avex += pt[0];
                avey += pt[1];
                aveh += pt[2];
            }
            avex /= m_Pts.Count;
            avey /= m_Pts.Count;
            aveh /= m_Pts.Count;
            this.DialogResult = DialogResult.OK;
        }

        private void FrmSmooth_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing by any route unsubscribes, so no event handler is left pointing at a
            // disposed form.
            StopReceive();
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
