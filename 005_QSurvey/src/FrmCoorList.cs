/*
 * Borderless dialog that lists the detail points of the parent FrmDiffWork's m_dtlLyr in a details
 * ListView. On load it shows only the point at selectIndex and the file name. Pressing OK while
 * exactly one row is shown replaces that row with every point. Latitude and longitude are
 * formatted according to CGbParas.sdata._blhtype, and outside the zh-CN culture the x, y and z
 * headers are relabelled. The form must be built with the FrmDiffWork constructor because rdPts
 * reads m_Parent.
 */
using GpsCommon;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QSurvey
{
    public class FrmCoorList : Form
    {
        /// <summary>
        /// Designer container, disposed with the form when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView lstCoorLib;
        private System.Windows.Forms.ColumnHeader clhB;
        private System.Windows.Forms.ColumnHeader clhL;
        private System.Windows.Forms.ColumnHeader clhName;
        private System.Windows.Forms.ColumnHeader clhH;
        private System.Windows.Forms.Label lblCoorFile;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ColumnHeader clhx;
        private System.Windows.Forms.ColumnHeader clhy;
        private System.Windows.Forms.ColumnHeader clhz;
        private System.Windows.Forms.ColumnHeader clhNote;
        private System.Windows.Forms.ColumnHeader clhSol;
        private System.Windows.Forms.ColumnHeader clhHdop;
        private System.Windows.Forms.ColumnHeader clhTime;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Columns are added as name, B, L, H, x, y, z, note, solution, HDOP and time (indices
        /// 0–10). rdPts must add subitems in this order, and CoorList_Load relabels indices 4–6 by
        /// position. Text, sizes and placement come from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCoorList));
            this.lstCoorLib = new System.Windows.Forms.ListView();
            this.clhName = new System.Windows.Forms.ColumnHeader();
            this.clhB = new System.Windows.Forms.ColumnHeader();
            this.clhL = new System.Windows.Forms.ColumnHeader();
            this.clhH = new System.Windows.Forms.ColumnHeader();
            this.clhx = new System.Windows.Forms.ColumnHeader();
            this.clhy = new System.Windows.Forms.ColumnHeader();
            this.clhz = new System.Windows.Forms.ColumnHeader();
            this.clhNote = new System.Windows.Forms.ColumnHeader();
            this.clhSol = new System.Windows.Forms.ColumnHeader();
            this.clhHdop = new System.Windows.Forms.ColumnHeader();
            this.clhTime = new System.Windows.Forms.ColumnHeader();
            this.lblCoorFile = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // lstCoorLib
            resources.ApplyResources(this.lstCoorLib, "lstCoorLib");
            this.lstCoorLib.Columns.Add(this.clhName);
            this.lstCoorLib.Columns.Add(this.clhB);
            this.lstCoorLib.Columns.Add(this.clhL);
            this.lstCoorLib.Columns.Add(this.clhH);
            this.lstCoorLib.Columns.Add(this.clhx);
            this.lstCoorLib.Columns.Add(this.clhy);
            this.lstCoorLib.Columns.Add(this.clhz);
            this.lstCoorLib.Columns.Add(this.clhNote);
            this.lstCoorLib.Columns.Add(this.clhSol);
            this.lstCoorLib.Columns.Add(this.clhHdop);
            this.lstCoorLib.Columns.Add(this.clhTime);
            this.lstCoorLib.FullRowSelect = true;
            this.lstCoorLib.Name = "lstCoorLib";
            this.lstCoorLib.View = System.Windows.Forms.View.Details;
            // clhName
            resources.ApplyResources(this.clhName, "clhName");
            // clhB
            resources.ApplyResources(this.clhB, "clhB");
            // clhL
            resources.ApplyResources(this.clhL, "clhL");
            // clhH
            resources.ApplyResources(this.clhH, "clhH");
            // clhx
            resources.ApplyResources(this.clhx, "clhx");
            // clhy
            resources.ApplyResources(this.clhy, "clhy");
            // clhz
            resources.ApplyResources(this.clhz, "clhz");
            // clhNote
            resources.ApplyResources(this.clhNote, "clhNote");
            // clhSol
            resources.ApplyResources(this.clhSol, "clhSol");
            // clhHdop
            resources.ApplyResources(this.clhHdop, "clhHdop");
            // clhTime
            resources.ApplyResources(this.clhTime, "clhTime");
            // lblCoorFile
            resources.ApplyResources(this.lblCoorFile, "lblCoorFile");
            this.lblCoorFile.Name = "lblCoorFile";
            // btnOK
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // btnCancel
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // FrmCoorList
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblCoorFile);
            this.Controls.Add(this.lstCoorLib);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmCoorList";
            this.Load += new System.EventHandler(this.CoorList_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shown in lblCoorFile when the form loads.
        /// </summary>
        public String file = String.Empty;
        /// <summary>
        /// Index into m_dtlLyr.m_dwDtl of the single point listed at load; it must be a valid index
        /// when the form is shown.
        /// </summary>
        public int selectIndex;
        private FrmDiffWork m_Parent;

        /// <summary>
        /// Escape and Enter run the Cancel and OK handlers through the CHotKey map.
        /// </summary>
        public FrmCoorList()
        {
            this.InitializeComponent();

            //创建热键类
            CHotKey hk = new CHotKey(this, true);
            hk.HotKeyMap.Add(Keys.Escape, new EventHandler(this.btnCancel_Click));
            hk.HotKeyMap.Add(Keys.Enter, new EventHandler(this.btnOK_Click));
        }

        /// <summary>
        /// Chains to the parameterless constructor so the controls and hot keys exist before the
        /// parent is stored.
        /// </summary>
        public FrmCoorList(ref FrmDiffWork diff)
            : this()
        {
            this.m_Parent = diff;
        }

        private void CoorList_Load(object sender, EventArgs e)
        {
            // Rows are loaded first; the relabelling below touches only header text.
            this.rdPts(selectIndex);
            this.lblCoorFile.Text = file;

            //根据不同语言更改标题
            if (System.Globalization.CultureInfo.CurrentCulture.CompareInfo.Name != "zh-CN")
            {
                string cPara0 = string.Empty;
                string cPara1 = string.Empty;
                // The label is "Ha" when CGbParas.m_TempPar is null or m_DatumPar.PPs.North is
                // true, otherwise "Da". The || stops before m_DatumPar is read when m_TempPar is
                // null. Column 5 follows the same rule with PPs.Eath.
                if (CGbParas.m_TempPar == null || CGbParas.m_DatumPar.PPs.North == true)
                {
                    cPara0 = "Ha";
                }
                else
                {
                    cPara0 = "Da";
                }
                if (CGbParas.m_TempPar == null || CGbParas.m_DatumPar.PPs.Eath == true)
                {
                    cPara1 = "Ha";
                }
                else
                {
                    cPara1 = "Da";
                }

                this.lstCoorLib.Columns[4].Text = cPara0;
                this.lstCoorLib.Columns[5].Text = cPara1;
                // Column 6, the z height, gets a fixed label.
                this.lstCoorLib.Columns[6].Text = "Ea";
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Acts only when exactly one row is shown. The first press swaps the single point for
            // the full list, and later presses with several rows do nothing. With a one-point
            // layer, each press reloads that same row. The form stays open.
            if (this.lstCoorLib.Items.Count == 1)
            {
                this.lstCoorLib.Items.Clear();
                this.rdPts(-1);
            }
        }

        /// <summary>
        /// Adds rows to lstCoorLib without clearing it. n = -1 adds every point of the parent
        /// layer; any other n adds only point n. Each row follows the column order set in
        /// InitializeComponent.
        /// </summary>
        private void rdPts(int n)
        {
            // Declared outside the loop, so if _blhtype matches none of the three formats a row
            // reuses the previous row's strings, or empty strings for the first row.
            string stB = "";
            string stL = "";
            // One CDms instance is reused for every angle: setting Radian and then calling
            // ToString gives the text for that angle.
            CDms md = new CDms();
            if (n == -1)
            {
                for (int i = 0; i < this.m_Parent.m_dtlLyr.m_dwDtl.Count; i++)
                {
                    System.Windows.Forms.ListViewItem lvi = new System.Windows.Forms.ListViewItem();
                    lvi.Text = this.m_Parent.m_dtlLyr.m_dwDtl[i].ptName;
                    // DMS gives degrees-minutes-seconds text and DDFF gives degrees with decimal
                    // minutes; the last argument is true for B and false for L.
                    if (CGbParas.sdata._blhtype == BLHType.DMS)
                    {
                        md.Radian = this.m_Parent.m_dtlLyr.m_dwDtl[i].dtlB;
                        stB = md.ToString(CDms.StringType.DD_MM_SS, true, true);
                        md.Radian = this.m_Parent.m_dtlLyr.m_dwDtl[i].dtlL;
                        stL = md.ToString(CDms.StringType.DD_MM_SS, true, false);
                    }
                    else if (CGbParas.sdata._blhtype == BLHType.DDFF)
                    {
                        md.Radian = this.m_Parent.m_dtlLyr.m_dwDtl[i].dtlB;
                        stB = md.ToString(CDms.StringType.DDMM_MM, true, true);
                        md.Radian = this.m_Parent.m_dtlLyr.m_dwDtl[i].dtlL;
                        stL = md.ToString(CDms.StringType.DDMM_MM, true, false);
                    }
                    else if (CGbParas.sdata._blhtype == BLHType.DD)
                    {
                        // Decimal degrees: π/6 radians becomes 30. The format prints up to 14
                        // decimals and drops trailing zeros.
                        double b = (this.m_Parent.m_dtlLyr.m_dwDtl[i].dtlB) * 180 / Math.PI;
                        stB = b.ToString("0.##############");
                        double l = (this.m_Parent.m_dtlLyr.m_dwDtl[i].dtlL) * 180 / Math.PI;
                        stL = l.ToString("0.##############");
                    }
                    lvi.SubItems.Add(stB);
                    lvi.SubItems.Add(stL);
                    lvi.SubItems.Add(this.m_Parent.m_dtlLyr.m_dwDtl[i].dtlH.ToString());
                    lvi.SubItems.Add(this.m_Parent.m_dtlLyr.m_dwDtl[i].dtlx.ToString());
                    lvi.SubItems.Add(this.m_Parent.m_dtlLyr.m_dwDtl[i].dtly.ToString());
                    lvi.SubItems.Add(this.m_Parent.m_dtlLyr.m_dwDtl[i].dtlz.ToString());
                    lvi.SubItems.Add(this.m_Parent.m_dtlLyr.m_dwDtl[i].ptNote);
                    lvi.SubItems.Add(this.m_Parent.m_dtlLyr.m_dwDtl[i].solType);
                    lvi.SubItems.Add(this.m_Parent.m_dtlLyr.m_dwDtl[i].hdop.ToString());
                    lvi.SubItems.Add(this.m_Parent.m_dtlLyr.m_dwDtl[i].dtlTime.ToString());
                    this.lstCoorLib.Items.Add(lvi);
                }
            }
            else
            {
                // Single-row branch with the same layout as the loop above; n must index an
                // existing point.
                System.Windows.Forms.ListViewItem lvi = new System.Windows.Forms.ListViewItem();
                lvi.Text = this.m_Parent.m_dtlLyr.m_dwDtl[n].ptName;
                if (CGbParas.sdata._blhtype == BLHType.DMS)
                {
                    md.Radian = this.m_Parent.m_dtlLyr.m_dwDtl[n].dtlB;
                    stB = md.ToString(CDms.StringType.DD_MM_SS, true, true);
                    md.Radian = this.m_Parent.m_dtlLyr.m_dwDtl[n].dtlL;
                    stL = md.ToString(CDms.StringType.DD_MM_SS, true, false);
                }
                else if (CGbParas.sdata._blhtype == BLHType.DDFF)
                {
                    md.Radian = this.m_Parent.m_dtlLyr.m_dwDtl[n].dtlB;
                    stB = md.ToString(CDms.StringType.DDMM_MM, true, true);
                    md.Radian = this.m_Parent.m_dtlLyr.m_dwDtl[n].dtlL;
                    stL = md.ToString(CDms.StringType.DDMM_MM, true, false);
                }
                else if (CGbParas.sdata._blhtype == BLHType.DD)
                {
                    double b = (this.m_Parent.m_dtlLyr.m_dwDtl[n].dtlB) * 180 / Math.PI;
                    stB = b.ToString("0.##############");
                    double l = (this.m_Parent.m_dtlLyr.m_dwDtl[n].dtlL) * 180 / Math.PI;
                    stL = l.ToString("0.##############");
                }
                lvi.SubItems.Add(stB);
                lvi.SubItems.Add(stL);
                lvi.SubItems.Add(this.m_Parent.m_dtlLyr.m_dwDtl[n].dtlH.ToString());
                lvi.SubItems.Add(this.m_Parent.m_dtlLyr.m_dwDtl[n].dtlx.ToString());
                lvi.SubItems.Add(this.m_Parent.m_dtlLyr.m_dwDtl[n].dtly.ToString());
                lvi.SubItems.Add(this.m_Parent.m_dtlLyr.m_dwDtl[n].dtlz.ToString());
                lvi.SubItems.Add(this.m_Parent.m_dtlLyr.m_dwDtl[n].ptNote);
                lvi.SubItems.Add(this.m_Parent.m_dtlLyr.m_dwDtl[n].solType);
                lvi.SubItems.Add(this.m_Parent.m_dtlLyr.m_dwDtl[n].hdop.ToString());
                lvi.SubItems.Add(this.m_Parent.m_dtlLyr.m_dwDtl[n].dtlTime.ToString());
                this.lstCoorLib.Items.Add(lvi);
            }
        }

        /// <summary>
        /// Also reached by the Escape hot key.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
