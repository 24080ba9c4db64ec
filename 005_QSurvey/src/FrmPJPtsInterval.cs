/*
 * Collects an interval and two end points from the user, then fills the parent FrmDiffWork's
 * TempCoor list with the points between them. The form keeps its settings in static fields of
 * CGbParas (para1, pt1Type, pt2Type, m_piPtNo, m_pjSlt). It works on the parent's PJCoors list,
 * where entries tagged tempPjName 0 and 1 are the two end points. Each end-point button saves the
 * settings, drops that point's existing entry, sets the parent's operation and closes the form.
 * The OK action needs exactly two PJCoors entries and a positive interval before it generates
 * points, redraws the parent and closes.
 */
using System;
using System.Windows.Forms;
using QSurvey.Data;
using System.Drawing;
using System.Globalization;
using QUADATIA.StaticMethod;
using QSurvey;
using QUADATIA.CoordLib;

namespace QSurvey
{
    public class FrmPJPtsInterval : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtInter;
        private System.Windows.Forms.Panel pane1;
        private System.Windows.Forms.Button btnFirst;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblFirst;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.TextBox txty1;
        public System.Windows.Forms.TextBox txtL1;
        public System.Windows.Forms.TextBox txtx1;
        public System.Windows.Forms.TextBox txtB1;
        public System.Windows.Forms.RadioButton rdoGps1;
        public System.Windows.Forms.RadioButton rdoSlt1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnSecond;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        public System.Windows.Forms.TextBox txty2;
        public System.Windows.Forms.RadioButton rdoGps2;
        public System.Windows.Forms.TextBox txtL2;
        public System.Windows.Forms.RadioButton rdoSlt2;
        public System.Windows.Forms.TextBox txtx2;
        public System.Windows.Forms.TextBox txtB2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panRdo4;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtSplit;

        /// <summary>
        /// Set only by the constructor that takes a FrmDiffWork; InitForm, both point buttons, OK
        /// and close all dereference it.
        /// </summary>
        private FrmDiffWork m_Parent;
        /// <summary>
        /// Builds only the controls; the constructor taking the parent form chains here before it
        /// loads any values.
        /// </summary>
        public FrmPJPtsInterval()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Texts, sizes and positions come from the form's resource file through ApplyResources.
        /// The code here sets colours, puts the first point's controls in pane1 and the second's in
        /// panel1, nests both inside panRdo4 with the interval box, and wires the focus, click and
        /// radio handlers. Both GPS radios start checked.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPJPtsInterval));
            this.label2 = new System.Windows.Forms.Label();
            this.txtInter = new System.Windows.Forms.TextBox();
            this.pane1 = new System.Windows.Forms.Panel();
            this.btnFirst = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.lblFirst = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txty1 = new System.Windows.Forms.TextBox();
            this.txtL1 = new System.Windows.Forms.TextBox();
            this.txtx1 = new System.Windows.Forms.TextBox();
            this.txtB1 = new System.Windows.Forms.TextBox();
            this.rdoGps1 = new System.Windows.Forms.RadioButton();
            this.rdoSlt1 = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnSecond = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.txty2 = new System.Windows.Forms.TextBox();
            this.rdoGps2 = new System.Windows.Forms.RadioButton();
            this.txtL2 = new System.Windows.Forms.TextBox();
            this.rdoSlt2 = new System.Windows.Forms.RadioButton();
            this.txtx2 = new System.Windows.Forms.TextBox();
            this.txtB2 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.panRdo4 = new System.Windows.Forms.Panel();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.picOK = new System.Windows.Forms.PictureBox();
            this.label12 = new System.Windows.Forms.Label();
            this.txtSplit = new System.Windows.Forms.TextBox();
            this.pane1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panRdo4.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // txtInter
            // 
            resources.ApplyResources(this.txtInter, "txtInter");
            this.txtInter.Name = "txtInter";
            this.txtInter.GotFocus += new System.EventHandler(this.txtInter_GotFocus);
            this.txtInter.LostFocus += new System.EventHandler(this.txtInter_LostFocus);
            // 
            // pane1
            // 
            this.pane1.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.pane1.Controls.Add(this.btnFirst);
            this.pane1.Controls.Add(this.label7);
            this.pane1.Controls.Add(this.lblFirst);
            this.pane1.Controls.Add(this.label6);
            this.pane1.Controls.Add(this.label5);
            this.pane1.Controls.Add(this.label4);
            this.pane1.Controls.Add(this.txty1);
            this.pane1.Controls.Add(this.txtL1);
            this.pane1.Controls.Add(this.txtx1);
            this.pane1.Controls.Add(this.txtB1);
            this.pane1.Controls.Add(this.rdoGps1);
            this.pane1.Controls.Add(this.rdoSlt1);
            resources.ApplyResources(this.pane1, "pane1");
            this.pane1.Name = "pane1";
            // 
            // btnFirst
            // 
            resources.ApplyResources(this.btnFirst, "btnFirst");
            this.btnFirst.Name = "btnFirst";
            this.btnFirst.Click += new System.EventHandler(this.btnFirst_Click);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // lblFirst
            // 
            resources.ApplyResources(this.lblFirst, "lblFirst");
            this.lblFirst.Name = "lblFirst";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // txty1
            // 
            resources.ApplyResources(this.txty1, "txty1");
            this.txty1.Name = "txty1";
            this.txty1.GotFocus += new System.EventHandler(this.txty1_GotFocus);
            this.txty1.LostFocus += new System.EventHandler(this.txty1_LostFocus);
            // 
            // txtL1
            // 
            resources.ApplyResources(this.txtL1, "txtL1");
            this.txtL1.Name = "txtL1";
            this.txtL1.GotFocus += new System.EventHandler(this.txtL1_GotFocus);
            this.txtL1.LostFocus += new System.EventHandler(this.txtL1_LostFocus);
            // 
            // txtx1
            // 
            resources.ApplyResources(this.txtx1, "txtx1");
            this.txtx1.Name = "txtx1";
            this.txtx1.GotFocus += new System.EventHandler(this.txtx1_GotFocus);
            this.txtx1.LostFocus += new System.EventHandler(this.txtx1_LostFocus);
            // 
            // txtB1
            // 
            resources.ApplyResources(this.txtB1, "txtB1");
            this.txtB1.Name = "txtB1";
            this.txtB1.GotFocus += new System.EventHandler(this.txtB1_GotFocus);
            this.txtB1.LostFocus += new System.EventHandler(this.txtB1_LostFocus);
            // 
            // rdoGps1
            // 
            this.rdoGps1.Checked = true;
            resources.ApplyResources(this.rdoGps1, "rdoGps1");
            this.rdoGps1.Name = "rdoGps1";
            this.rdoGps1.CheckedChanged += new System.EventHandler(this.rdoGps1_CheckedChanged);
            // 
            // rdoSlt1
            // 
            resources.ApplyResources(this.rdoSlt1, "rdoSlt1");
            this.rdoSlt1.Name = "rdoSlt1";
            this.rdoSlt1.TabStop = false;
            this.rdoSlt1.CheckedChanged += new System.EventHandler(this.rdoSlt1_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.panel1.Controls.Add(this.btnSecond);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.label9);
            this.panel1.Controls.Add(this.label10);
            this.panel1.Controls.Add(this.label11);
            this.panel1.Controls.Add(this.txty2);
            this.panel1.Controls.Add(this.rdoGps2);
            this.panel1.Controls.Add(this.txtL2);
            this.panel1.Controls.Add(this.rdoSlt2);
            this.panel1.Controls.Add(this.txtx2);
            this.panel1.Controls.Add(this.txtB2);
            this.panel1.Controls.Add(this.label1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnSecond
            // 
            resources.ApplyResources(this.btnSecond, "btnSecond");
            this.btnSecond.Name = "btnSecond";
            this.btnSecond.Click += new System.EventHandler(this.btnSecond_Click);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // txty2
            // 
            resources.ApplyResources(this.txty2, "txty2");
            this.txty2.Name = "txty2";
            this.txty2.GotFocus += new System.EventHandler(this.txty2_GotFocus);
            this.txty2.LostFocus += new System.EventHandler(this.txty2_LostFocus);
            // 
            // rdoGps2
            // 
            this.rdoGps2.Checked = true;
            resources.ApplyResources(this.rdoGps2, "rdoGps2");
            this.rdoGps2.Name = "rdoGps2";
            this.rdoGps2.CheckedChanged += new System.EventHandler(this.rdoGps2_CheckedChanged);
            // 
            // txtL2
            // 
            resources.ApplyResources(this.txtL2, "txtL2");
            this.txtL2.Name = "txtL2";
            this.txtL2.GotFocus += new System.EventHandler(this.txtL2_GotFocus);
            this.txtL2.LostFocus += new System.EventHandler(this.txtL2_LostFocus);
            // 
            // rdoSlt2
            // 
            resources.ApplyResources(this.rdoSlt2, "rdoSlt2");
            this.rdoSlt2.Name = "rdoSlt2";
            this.rdoSlt2.TabStop = false;
            this.rdoSlt2.CheckedChanged += new System.EventHandler(this.rdoSlt2_CheckedChanged);
            // 
            // txtx2
            // 
            resources.ApplyResources(this.txtx2, "txtx2");
            this.txtx2.Name = "txtx2";
            this.txtx2.GotFocus += new System.EventHandler(this.txtx2_GotFocus);
            this.txtx2.LostFocus += new System.EventHandler(this.txtx2_LostFocus);
            // 
            // txtB2
            // 
            resources.ApplyResources(this.txtB2, "txtB2");
            this.txtB2.Name = "txtB2";
            this.txtB2.GotFocus += new System.EventHandler(this.txtB2_GotFocus);
            this.txtB2.LostFocus += new System.EventHandler(this.txtB2_LostFocus);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // panRdo4
            // 
            this.panRdo4.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.panRdo4.Controls.Add(this.label3);
            this.panRdo4.Controls.Add(this.panel1);
            this.panRdo4.Controls.Add(this.pane1);
            this.panRdo4.Controls.Add(this.txtInter);
            this.panRdo4.Controls.Add(this.label2);
            resources.ApplyResources(this.panRdo4, "panRdo4");
            this.panRdo4.Name = "panRdo4";
            // 
            // picClose
            // 
            resources.ApplyResources(this.picClose, "picClose");
            this.picClose.Name = "picClose";
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // picOK
            // 
            resources.ApplyResources(this.picOK, "picOK");
            this.picOK.Name = "picOK";
            this.picOK.Click += new System.EventHandler(this.picOK_Click);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // txtSplit
            // 
            this.txtSplit.BackColor = System.Drawing.Color.Gray;
            this.txtSplit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.txtSplit, "txtSplit");
            this.txtSplit.Name = "txtSplit";
            // 
            // FrmPJPtsInterval
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.panRdo4);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmPJPtsInterval";
            this.Load += new System.EventHandler(this.FrmPJPtsInterval_Load);
            this.pane1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panRdo4.ResumeLayout(false);
            this.ResumeLayout(false);
        }


        /// <summary>
        /// Outside a zh-CN culture, the coordinate captions of both points are relabelled: N or X
        /// for the first axis and E or Y for the second.
        /// </summary>
        private void FrmPJPtsInterval_Load(object sender, EventArgs e)
        {
            if (System.Globalization.CultureInfo.CurrentCulture.CompareInfo.Name != "zh-CN")
            {
                string pt1Name = string.Empty;
                string pt2Name = string.Empty;
                // A null m_TempPar forces N and E; otherwise the datum's PPs.North and PPs.Eath
                // flags choose the letter, e.g. North false gives X.
                if (CGbParas.m_TempPar == null || CGbParas.m_DatumPar.PPs.North)
                {
                    pt1Name = "N";
                }
                else
                {
                    pt1Name = "X";
                }
                if (CGbParas.m_TempPar == null || CGbParas.m_DatumPar.PPs.Eath)
                {
                    pt2Name = "E";
                }
                else
                {
                    pt2Name = "Y";
                }
                label6.Text = label9.Text = pt1Name;
                label7.Text = label8.Text = pt2Name;
            }
        }

        /// <summary>
        /// InitForm must run after m_Parent is assigned, because it reads the parent's PJCoors.
        /// CHotKey routes Esc to the close action and Enter to OK.
        /// </summary>
        public FrmPJPtsInterval(ref FrmDiffWork diff)
            : this()
        {
            this.m_Parent = diff;
            InitForm();
            CHotKey hotKey = new CHotKey(this, true);
            hotKey.HotKeyMap.Add(Keys.Escape, new EventHandler(this.picClose_Click));
            hotKey.HotKeyMap.Add(Keys.Enter, new EventHandler(this.picOK_Click));
            this.picClose.Image = QSurvey.Properties.Resources.cancel;
            this.picOK.Image = QSurvey.Properties.Resources.OK;
        }
        /// <summary>
        /// Restores the interval and point sources saved by an earlier visit, and shows any end
        /// points already captured.
        /// </summary>
        private void InitForm()
        {
            this.txtInter.Text = CGbParas.para1.ToString();
            this.rdoGps1.Checked = (CGbParas.pt1Type == 0) ? true : false;
            this.rdoGps2.Checked = (CGbParas.pt2Type == 0) ? true : false;
            // Setting a radio to false doesn't check its partner, so the select radio is checked
            // explicitly; its CheckedChanged handler then switches the button caption.
            if (!rdoGps1.Checked)
            {
                rdoSlt1.Checked = true;
            }
            if (!rdoGps2.Checked)
            {
                rdoSlt2.Checked = true;
            }
            CDms tempDms = new CDms();

            // Entries tagged 0 fill the first point's boxes and entries tagged 1 the second's. If
            // several entries share a tag, the last one wins. A point with no entry keeps its
            // designer text.
            for (int i = 0, count = m_Parent.PJCoors.Count; i < count; i++)
            {
                if (m_Parent.PJCoors[i].tempPjName == 0)
                {
                    // B and L are stored in radians and shown in the format named by
                    // CGbParas.sdata._blhtype; any other type leaves the B and L boxes unchanged.
                    if (CGbParas.sdata._blhtype == BLHType.DMS)
                    {
                        tempDms.Radian = m_Parent.PJCoors[i].tempB;
                        this.txtB1.Text = tempDms.ToString(CDms.StringType.DD_MM_SS, true, true);

                        tempDms.Radian = m_Parent.PJCoors[i].tempL;
                        this.txtL1.Text = tempDms.ToString(CDms.StringType.DD_MM_SS, true, false);
                    }
                    else if (CGbParas.sdata._blhtype == BLHType.DDFF)
                    {
                        tempDms.Radian = m_Parent.PJCoors[i].tempB;
                        this.txtB1.Text = tempDms.ToString(CDms.StringType.DDMM_MM, true, true);

                        tempDms.Radian = m_Parent.PJCoors[i].tempL;
                        this.txtL1.Text = tempDms.ToString(CDms.StringType.DDMM_MM, true, false);
                    }
                    else if (CGbParas.sdata._blhtype == BLHType.DD)
                    {
                        // Decimal degrees with eight places, e.g. 0.5 rad gives 0.5 × 180 / π =
                        // 28.64788976.
                        double buf = m_Parent.PJCoors[i].tempB * 180 / Math.PI;
                        txtB1.Text = buf.ToString("0.00000000");
                        double buf1 = m_Parent.PJCoors[i].tempL * 180 / Math.PI;
                        txtL1.Text = buf1.ToString("0.00000000");
                    }
                    // X and Y use the default number format of the current culture.
                    this.txtx1.Text = m_Parent.PJCoors[i].tempX.ToString();
                    this.txty1.Text = m_Parent.PJCoors[i].tempY.ToString();
                }
                if (m_Parent.PJCoors[i].tempPjName == 1)
                {
                    if (CGbParas.sdata._blhtype == BLHType.DMS)
                    {
                        tempDms.Radian = m_Parent.PJCoors[i].tempB;
                        this.txtB2.Text = tempDms.ToString(CDms.StringType.DD_MM_SS, true, true);

                        tempDms.Radian = m_Parent.PJCoors[i].tempL;
                        this.txtL2.Text = tempDms.ToString(CDms.StringType.DD_MM_SS, true, false);
                    }
                    else if (CGbParas.sdata._blhtype == BLHType.DDFF)
                    {
                        tempDms.Radian = m_Parent.PJCoors[i].tempB;
                        this.txtB2.Text = tempDms.ToString(CDms.StringType.DDMM_MM, true, true);

                        tempDms.Radian = m_Parent.PJCoors[i].tempL;
                        this.txtL2.Text = tempDms.ToString(CDms.StringType.DDMM_MM, true, false);
                    }
                    else if (CGbParas.sdata._blhtype == BLHType.DD)
                    {
                        double buf = m_Parent.PJCoors[i].tempB * 180 / Math.PI;
                        txtB2.Text = buf.ToString("0.00000000");
                        double buf1 = m_Parent.PJCoors[i].tempL * 180 / Math.PI;
                        txtL2.Text = buf1.ToString("0.00000000");
                    }
                    this.txtx2.Text = m_Parent.PJCoors[i].tempX.ToString();
                    this.txty2.Text = m_Parent.PJCoors[i].tempY.ToString();
                }
            }
        }
        /// <summary>
        /// Puts the parent into entity selection when the select radio is checked, otherwise into
        /// no operation. It marks point 0 as the one to capture through m_piPtNo and discards the
        /// old point 0 before closing.
        /// </summary>
        private void btnFirst_Click(object sender, EventArgs e)
        {
            m_Parent.m_CurrentOperation = (rdoSlt1.Checked) ? MyOperation.SelectEntity : MyOperation.None;
            CGbParas.m_piPtNo = 0;
            delePt(0);
            this.Close();
        }
        /// <summary>
        /// Saves the dialog's settings to CGbParas, so InitForm restores them next time, and
        /// removes the PJCoors entries tagged num so that point can be captured again. The parent
        /// redraws only when an entry was removed.
        /// </summary>
        private void delePt(byte num)
        {
            // A text that is not a number is saved as 0, as a blank one is.
            double value;
            CGbParas.para1 = double.TryParse(txtInter.Text, out value) ? value : 0;
            CGbParas.pt1Type = (rdoGps1.Checked) ? (byte)0 : (byte)1;
            CGbParas.pt2Type = (rdoGps2.Checked) ? (byte)0 : (byte)1;

            if (m_Parent.PJCoors.Count > 0)
            {
                bool isClear = false;
                for (int i = 0; i < m_Parent.PJCoors.Count; i++)
                {
                    if (m_Parent.PJCoors[i].tempPjName == num)
                    {
                        m_Parent.PJCoors.RemoveAt(i);
                        isClear = true;
                    }
                }
                if (isClear)
                {
                    m_Parent.myDraw();
                }
            }
        }

        /// <summary>
        /// Same steps as btnFirst_Click, applied to point 1.
        /// </summary>
        private void btnSecond_Click(object sender, EventArgs e)
        {
            m_Parent.m_CurrentOperation = (rdoSlt2.Checked) ? MyOperation.SelectEntity : MyOperation.None;
            CGbParas.m_piPtNo = 1;
            delePt(1);
            this.Close();
        }

        /// <summary>
        /// Each radio handler acts only when its radio becomes checked, putting the matching add or
        /// select caption from resources on that point's button.
        /// </summary>
        private void rdoGps1_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoGps1.Checked)
            {
                this.btnFirst.Text = (QSurvey.Properties.Resources.PJPtsDis_AddFst);
            }
        }
        private void rdoSlt1_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoSlt1.Checked)
            {
                this.btnFirst.Text = (QSurvey.Properties.Resources.PJPtsDis_SltFst);
            }
        }
        private void rdoGps2_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoGps2.Checked)
            {
                this.btnSecond.Text = (QSurvey.Properties.Resources.PJPtsDis_AddSnd);
            }
        }
        private void rdoSlt2_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoSlt2.Checked)
            {
                this.btnSecond.Text = (QSurvey.Properties.Resources.PJPtsDis_SltSnd);
            }
        }

        #region 显示或隐藏输入法
        /// <summary>
        /// Each text box shows the system input method while it has focus and hides it on leaving,
        /// through Win32Wrap.ShowSystemIM.
        /// </summary>
        private void txtB1_GotFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(true);
        }
    
        private void txtL1_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }

        private void txtB1_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }

        private void txtL1_GotFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(true);
        }

        private void txtInter_GotFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(true);
        }

        private void txtInter_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }

        private void txtx2_GotFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(true);
        }

        private void txtx2_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }

        private void txty2_GotFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(true);
        }

        private void txty2_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }

        private void txtB2_GotFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(true);
        }

        private void txtB2_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }

        private void txtL2_GotFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(true);
        }

        private void txtL2_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }

        private void txtx1_GotFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(true);
        }

        private void txtx1_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }

        private void txty1_GotFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(true);
        }

        private void txty1_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }
        #endregion

        /// <summary>
        /// Generates the points between the two end points and appends them to the parent's
        /// TempCoor list.
        /// </summary>
        private void picOK_Click(object sender, EventArgs e)
        {
            // An empty box counts as 0, which the check below rejects. Text that double.Parse
            // can't read shows a message in the UI language and returns, leaving para1 and the
            // point types unchanged.
            try
            {
                CGbParas.para1 = (this.txtInter.Text != "") ? double.Parse(txtInter.Text) : 0;
            }
            catch
            {
                string str = string.Empty;
                if (System.Globalization.CultureInfo.CurrentCulture.CompareInfo.Name == "zh-CN")
                {
                    str = "请填写正确的加密间距数据（单位：米）！";
                }
                else
                {
                    str = "Please fill out the correct point encryption interval!";
                }
                MessageBox.Show(str);
                return;
            }
            // The point types are saved before validation, so the radio choices persist even when
            // a later check fails.
            CGbParas.pt1Type = (rdoGps1.Checked) ? (byte)0 : (byte)1;
            CGbParas.pt2Type = (rdoGps2.Checked) ? (byte)0 : (byte)1;
            // An interval of 0 or less shows PJPtsInterval_Interval, and any end-point count other
            // than two shows PJPtsInterval_Add; in both cases the form stays open.
            if (CGbParas.para1 > 0)
            {
                if (m_Parent.PJCoors.Count == 2)
                {
                    CMathCalculateLibrary Calculate = new CMathCalculateLibrary();
                    // The end points are taken by list position 0 and 1, not by tag. pjPtsItv gets
                    // both points' X and Y plus the interval, and its pts list is read afterwards.
                    Calculate.pjPtsItv(m_Parent.PJCoors[0].tempX, m_Parent.PJCoors[0].tempY, m_Parent.PJCoors[1].tempX, m_Parent.PJCoors[1].tempY, CGbParas.para1);
                    // TempCoor receives the first end point (only when its GPS radio is checked),
                    // then the generated points in pts order, then the second end point (only when
                    // its GPS radio is checked).
                    if(rdoGps1.Checked)
                        m_Parent.TempCoor.Add(m_Parent.PJCoors[0]);
                    for (int i = 0; i < Calculate.pts.Count; i++)
                    {
                        // Z, H and HDOP are set to zero, solution type to 0 and collect type to 2.
                        // Date, time and antenna height are copied from the first end point.
                        FrmDiffWork.tempCoor coor = new FrmDiffWork.tempCoor();
                        coor.tempX = Calculate.pts[i].x;
                        coor.tempY = Calculate.pts[i].y;
                        coor.tempZ = (float)0;
                        double buf1, buf2, buf3;
                        buf1 = buf2 = buf3 = 0;
                        // X and Y are converted at zero height with the datum and temporary
                        // parameters; only B and L are kept, and the third output is discarded.
                        Coord.xyhtoBLH(CGbParas.m_DatumPar, CGbParas.m_TempPar, (double)coor.tempX, (double)coor.tempY, (double)0, ref buf1, ref buf2, ref buf3);
                        coor.tempB = buf1;
                        coor.tempL = buf2;
                        coor.tempH = (float)0;
                        coor.tempDate = m_Parent.PJCoors[0].tempDate;
                        coor.tempTime = m_Parent.PJCoors[0].tempTime;
                        coor.tempAnteHeight = m_Parent.PJCoors[0].tempAnteHeight;
                        coor.tempHdop = (float)0;
                        coor.tempSolType = 0;
                        coor.tempCollectType = 2;
                        m_Parent.TempCoor.Add(coor);
                    }
                    if (rdoGps2.Checked)
                        m_Parent.TempCoor.Add(m_Parent.PJCoors[1]);
                    // Resets m_pjSlt to 30, takes the parent out of any pick mode and redraws
                    // before closing; PJCoors is left as it is.
                    CGbParas.m_pjSlt = 30;
                    m_Parent.m_CurrentOperation = MyOperation.None;
                    m_Parent.myDraw();
                    this.Close();
                }
                else
                {
                    MessageBox.Show(QSurvey.Properties.Resources.PJPtsInterval_Add);
                }
            }
            else
            {
                MessageBox.Show(QSurvey.Properties.Resources.PJPtsInterval_Interval);

            }
        }

        /// <summary>
        /// Asks for confirmation, with No as the default button. Yes discards both end points,
        /// resets m_pjSlt to 30 and closes; No leaves the form open and changes nothing.
        /// </summary>
        private void picClose_Click(object sender, EventArgs e)
        {
            DialogResult resultBox = MessageBox.Show(QSurvey.Properties.Resources.Pj_Exit, QSurvey.Properties.Resources.Pj_Exit_Cap, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2);
            if (resultBox == DialogResult.Yes)
            {
                m_Parent.PJCoors.Clear();
                m_Parent.PJCoors.TrimExcess();
                CGbParas.m_pjSlt = 30;
                this.Close();
            }
        }
    }
}
