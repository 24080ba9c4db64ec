/*
 * Lets the user either name a new .dtl file or pick an existing one, then either writes a fresh
 * file head or loads the file's point records into the parent FrmDiffWork's m_dtlLyr.m_dwDtl list.
 * rdoNew starts checked, and the radio handlers and DltFile_Load decide which inputs are shown for
 * each mode. The chosen path is handed on through the shared CGbParas.m_dtlFile. The dialog
 * returns DialogResult.OK only after a successful create or load; a declined overwrite or a parse
 * failure leaves it open.
 */
using System;
using System.IO;
using System.Windows.Forms;
using QUADATIA.StaticMethod;
using CSharpAlgorithmLib;
using QSurvey.Properties;


namespace QSurvey
{
    public class FrmDltFile : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RadioButton rdoNew;
        private System.Windows.Forms.RadioButton rdoOpen;
        private System.Windows.Forms.Button btnMore;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picCancel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.TextBox txtFile;
        private System.Windows.Forms.TextBox txtNew;
        private System.Windows.Forms.PictureBox picInput;

        public FrmDltFile()
        {
            InitializeComponent();
                    // Enter and Escape act as the OK and Cancel images. F1 and F2 only re-run the
                    // visibility handlers, so they change nothing unless their radio button is
                    // already checked.
                    CHotKey ch = new CHotKey(this, true);
                    ch.HotKeyMap.Add(System.Windows.Forms.Keys.Enter, new EventHandler(this.picOK_Click));
                    ch.HotKeyMap.Add(System.Windows.Forms.Keys.Escape, new EventHandler(this.picCancel_Click));
                    ch.HotKeyMap.Add(System.Windows.Forms.Keys.F1, new EventHandler(this.rdoNew_CheckedChanged));
                    ch.HotKeyMap.Add(System.Windows.Forms.Keys.F2, new EventHandler(this.rdoOpen_CheckedChanged));


        }
        /// <summary>
        /// Tracks whether picInput last showed the system input panel; it starts false, so the
        /// first click shows the panel.
        /// </summary>
        private bool _bKeyBoaard;
        private FrmDiffWork m_Parent;
        /// <summary>
        /// txtNew_GotFocus and the open branch of picOK_Click read m_Parent, so those paths need a
        /// form built through this constructor. All four inputs start hidden, and DltFile_Load
        /// shows txtNew again while rdoNew is checked.
        /// </summary>
        public FrmDltFile(ref FrmDiffWork diff)
            :this()
        {
            m_Parent = diff;
            txtNew.Visible = false;
            txtFile.Visible = false;
            btnMore.Visible = false;
            btnOpen.Visible = false;
        }
        /// <summary>
        /// One converter is reused for every line read: each FromString call overwrites its value,
        /// and Radian is read straight after it.
        /// </summary>
        CDms dms = new CDms();
        /// <summary>
        /// Shows the input panel and makes sure the project folder exists. m_RealDiff picks between
        /// the diff folder and the post-diff folder.
        /// </summary>
        private void txtNew_GotFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(true);
            if (m_Parent.m_RealDiff)
            {
                if (!Directory.Exists(CGbParas.diffPrjDirecty))
                {
                    Directory.CreateDirectory(CGbParas.diffPrjDirecty);
                }                
            }
            else if (!Directory.Exists(CGbParas.postDiffPrjDirecty))
            {
                Directory.CreateDirectory(CGbParas.postDiffPrjDirecty);
            }
        }

        private void txtNew_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }

        private void rdoNew_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoNew.Checked == true)
            {
                rdoOpen.Checked = false;
                btnOpen.Visible = false;
                btnMore.Visible = false;
                txtNew.Visible = true;
                btnMore.Visible = false;
                txtFile.Visible = false;
            }
        }

        private void rdoOpen_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoOpen.Checked == true)
            {
                rdoNew.Checked = false;
                btnMore.Visible = true;
                btnOpen.Visible = true;
                txtNew.Visible = false;
                btnMore.Visible = true;
                txtFile.Visible = true;
            }
        }


        private void DltFile_Load(object sender, EventArgs e)
        {
            if (rdoNew.Checked == true)
            {
                txtNew.Visible = true;
                btnOpen.Visible = false;
                btnMore.Visible = false;
                txtNew.Visible = true;
                btnMore.Visible = false;
            }
        }

        /// <summary>
        /// Opens the editor as a modal dialog on the chosen file; a path that doesn't exist is
        /// silently ignored.
        /// </summary>
        private void btnMore_Click(object sender, EventArgs e)
        {
            if (File.Exists(txtFile.Text))
            {
                FrmEditDtlLib frmEdit = new FrmEditDtlLib(txtFile.Text);
                frmEdit.ShowDialog();
            }
        }

        /// <summary>
        /// New mode validates the name, builds the path under m_workPath\DatLib and writes a head
        /// through CDtlOprFuc. Open mode parses the chosen file into the parent's list. An empty
        /// name, or a file path that doesn't exist, does nothing.
        /// </summary>
        private void picOK_Click(object sender, EventArgs e)
        {
            if (rdoNew.Checked == true)
            {
                if (txtNew.Text != string.Empty)
                {

                    if (!CGbParas.MatchFileName(txtNew.Text))
                    {
                        MessageBox.Show(Resources.Static_FileName);
                        return;
                    }
                    // m_dtlFile is assigned before the overwrite prompt, so it keeps this path
                    // even when the user answers No.
                    CGbParas.m_dtlFile = CGbParas.m_workPath + @"\DatLib\" + txtNew.Text + ".dtl";
                    bool bok = true;
                    if (File.Exists(CGbParas.m_dtlFile))
                    {
                        if (MessageBox.Show(Resources.DtlFile_SameDtl, Resources.DtlFile_SameDtl_Cap, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2)
                            == DialogResult.Yes)
                        {
                            File.Delete(CGbParas.m_dtlFile);
                        }
                        else
                        {
                            bok = false;
                        }
                    }
                    // After a No answer, bok is false and the file still exists, so nothing is
                    // written and the dialog stays open. After Yes, the file has just been deleted
                    // and a fresh head is written.
                    if (bok || !File.Exists(CGbParas.m_dtlFile))
                    {
                        CDtlOprFuc dtlFile = new CDtlOprFuc();
                        dtlFile.writeDtlHead();
                        Win32Wrap.ShowSystemIM(false);
                        this.DialogResult = DialogResult.OK;
                    }
                }
            }
            else if (File.Exists(txtFile.Text))
            {
                CGbParas.m_dtlFile = txtFile.Text;
                try
                {
                    // The list is cleared before reading, so a format error part-way through
                    // leaves only the records parsed before it.
                    this.m_Parent.m_dtlLyr.m_dwDtl.Clear();
                    using (StreamReader sr = new StreamReader(CGbParas.m_dtlFile))
                    {
                        // The first line is a header and is skipped.
                        sr.ReadLine();
                        while (sr.Peek() >= 0)
                        {
                            string str1 = sr.ReadLine();
                            // Only lines where "N:" appears after the first character count as
                            // point records. Fields are tab-separated: name, time, B, L, H, x, y,
                            // z, note, solution type, hdop.
                            if (str1 != "" && str1.IndexOf("N:") > 0)
                            {
                                string[] str2 = str1.Split('\t');
                                CDwDtl dwDtl = new CDwDtl();
                                dwDtl.ptName = str2[0];
                                dwDtl.dtlTime = str2[1];
                                // B and L are stored in radians, and _blhtype picks the text
                                // format. For example, with BLHType.DD a B of 30.5 becomes 30.5 *
                                // π / 180 ≈ 0.5323.
                                if (CGbParas.sdata._blhtype == 0)
                                {
                                    dms.FromString(str2[2], CDms.StringType.DD_MM_SS, true);
                                    dwDtl.dtlB = dms.Radian;
                                    dms.FromString(str2[3], CDms.StringType.DD_MM_SS, false);
                                    dwDtl.dtlL = dms.Radian;
                                }
                                else if (CGbParas.sdata._blhtype == BLHType.DDFF)
                                {
                                    dms.FromString(str2[2], CDms.StringType.DDMM_MM, true);
                                    dwDtl.dtlB = dms.Radian;
                                    dms.FromString(str2[3], CDms.StringType.DDMM_MM, false);
                                    dwDtl.dtlL = dms.Radian;
                                }
                                else if (CGbParas.sdata._blhtype == BLHType.DD)
                                {
                                    dwDtl.dtlB = double.Parse(str2[2]) * Math.PI / 180;
                                    dwDtl.dtlL = double.Parse(str2[3]) * Math.PI / 180;
                                }
                                dwDtl.dtlH = float.Parse(str2[4]);
                                dwDtl.dtlx = double.Parse(str2[5]);
                                dwDtl.dtly = double.Parse(str2[6]);
                                dwDtl.dtlz = float.Parse(str2[7]);
                                double h = 0;
                                // A record that has only plane coordinates (B zero, x non-zero)
                                // gets B, L and H derived from x, y, z. One with only geodetic
                                // coordinates (x zero, B non-zero) gets x, y, z from B, L, H. Both
                                // conversions use the global datum and temp parameters.
                                if (dwDtl.dtlB == 0 && dwDtl.dtlx != 0)
                                {
                                    QUADATIA.CoordLib.Coord.xyhtoBLH(CGbParas.m_DatumPar, CGbParas.m_TempPar,
                                        dwDtl.dtlx, dwDtl.dtly, dwDtl.dtlz, ref dwDtl.dtlB, ref dwDtl.dtlL, ref h);
                                    dwDtl.dtlH = (float)h;
                                }
                                else if (dwDtl.dtlx == 0 && dwDtl.dtlB != 0)
                                {
                                    QUADATIA.CoordLib.Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar,
                                       dwDtl.dtlB, dwDtl.dtlL, dwDtl.dtlH, ref dwDtl.dtlx, ref dwDtl.dtly, ref h);
                                    dwDtl.dtlz = (float)h;
                                }
                                dwDtl.ptNote = str2[8];
                                dwDtl.solType = str2[9];
                                // An empty hdop field is read as 0 rather than failing the parse.
                                dwDtl.hdop = str2[10] == string.Empty ? 0 :float.Parse(str2[10]);
                                m_Parent.m_dtlLyr.m_dwDtl.Add(dwDtl);
                            }
                        }
                    }
                    Win32Wrap.ShowSystemIM(false);
                    this.DialogResult = DialogResult.OK;
                }
                catch
                {
                    MessageBox.Show(Resources.Dtl_WrongFormat);
                }
           }
        }

        private void picCancel_Click(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
            this.Close();
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            // The file dialog always starts in the diff project folder, whatever m_RealDiff is.
            openFileDialog1.InitialDirectory = CGbParas.diffPrjDirecty;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                txtFile.Text = openFileDialog1.FileName;
            }
        }

        private void picInput_Click(object sender, EventArgs e)
        {
            // Each click flips the stored state and shows or hides the input panel to match.
            _bKeyBoaard = !_bKeyBoaard;
            Win32Wrap.ShowSystemIM(_bKeyBoaard);
        }

        /// <summary>
        /// Disposes the designer's component container when disposing from code, then lets the base
        /// Form release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires their events. rdoNew.Checked = true here is what makes
        /// new-file mode the starting state, and layout and text come from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDltFile));
            this.rdoNew = new System.Windows.Forms.RadioButton();
            this.rdoOpen = new System.Windows.Forms.RadioButton();
            this.btnMore = new System.Windows.Forms.Button();
            this.picOK = new System.Windows.Forms.PictureBox();
            this.picCancel = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtSplit = new System.Windows.Forms.TextBox();
            this.btnOpen = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.txtFile = new System.Windows.Forms.TextBox();
            this.txtNew = new System.Windows.Forms.TextBox();
            this.picInput = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // rdoNew
            // 
            this.rdoNew.Checked = true;
            resources.ApplyResources(this.rdoNew, "rdoNew");
            this.rdoNew.Name = "rdoNew";
            this.rdoNew.CheckedChanged += new System.EventHandler(this.rdoNew_CheckedChanged);
            // 
            // rdoOpen
            // 
            resources.ApplyResources(this.rdoOpen, "rdoOpen");
            this.rdoOpen.Name = "rdoOpen";
            this.rdoOpen.TabStop = false;
            this.rdoOpen.CheckedChanged += new System.EventHandler(this.rdoOpen_CheckedChanged);
            // 
            // btnMore
            // 
            this.btnMore.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.btnMore, "btnMore");
            this.btnMore.Name = "btnMore";
            this.btnMore.Click += new System.EventHandler(this.btnMore_Click);
            // 
            // picOK
            // 
            resources.ApplyResources(this.picOK, "picOK");
            this.picOK.Name = "picOK";
            this.picOK.Click += new System.EventHandler(this.picOK_Click);
            // 
            // picCancel
            // 
            resources.ApplyResources(this.picCancel, "picCancel");
            this.picCancel.Name = "picCancel";
            this.picCancel.Click += new System.EventHandler(this.picCancel_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // txtSplit
            // 
            this.txtSplit.BackColor = System.Drawing.Color.Gray;
            this.txtSplit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.txtSplit, "txtSplit");
            this.txtSplit.Name = "txtSplit";
            // 
            // btnOpen
            // 
            this.btnOpen.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.btnOpen, "btnOpen");
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            this.openFileDialog1.FilterIndex = 0;
            // 
            // txtFile
            // 
            resources.ApplyResources(this.txtFile, "txtFile");
            this.txtFile.Name = "txtFile";
            // 
            // txtNew
            // 
            resources.ApplyResources(this.txtNew, "txtNew");
            this.txtNew.Name = "txtNew";
            // 
            // picInput
            // 
            resources.ApplyResources(this.picInput, "picInput");
            this.picInput.Name = "picInput";
            this.picInput.Click += new System.EventHandler(this.picInput_Click);
            // 
            // FrmDltFile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.picInput);
            this.Controls.Add(this.txtNew);
            this.Controls.Add(this.txtFile);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnOpen);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.picCancel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.btnMore);
            this.Controls.Add(this.rdoOpen);
            this.Controls.Add(this.rdoNew);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmDltFile";
            this.Load += new System.EventHandler(this.DltFile_Load);
            this.ResumeLayout(false);
        }
    }
}
