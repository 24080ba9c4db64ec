/*
 * Two borderless dialogs share program-wide state through static fields on CGbParas and
 * FrmDiffWork. FrmTools is a tool menu: most buttons open another modal dialog, one starts a
 * separate executable and exits, and the parameter-calculation result is passed back through
 * isChange. FrmSaveFiles lists the paths in CGbParas._addNewFiles with checkboxes. On confirm, it
 * removes the layer status and dictionary entry for each unchecked file and copies each checked
 * file's sibling files into the work path. Escape closes both forms, and F2 confirms FrmSaveFiles.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;
using GpsCommon;

namespace QSurvey
{
    /// <summary>
    /// Tool menu whose buttons mostly open one modal dialog each, reading and writing shared
    /// settings in CGbParas.
    /// </summary>
    public class FrmTools : System.Windows.Forms.Form
    {
        /// <summary>
        /// Copied from the parameter-calculation dialog only when it returns OK, and reset to false
        /// if showing that dialog throws; callers read it after this form closes.
        /// </summary>
        public bool isChange = false;
        public bool isRealTime = false;

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.Button btnSerial;
        private System.Windows.Forms.Button button_ParCal;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.Button btnDic;
        public System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Button btnApp;
        private System.Windows.Forms.Button button_Amusement;
        public System.Windows.Forms.Button btn_coordConvert;
        private System.Windows.Forms.Button btnRangeFinder;
        public System.Windows.Forms.Button btnPointCheck;
        public System.Windows.Forms.Button btnUpload;
        public System.Windows.Forms.Button btnDownLoad;
        public FrmTools()
        {
            this.InitializeComponent();
            // Escape is routed to the same handler as the close picture, so it also closes with
            // DialogResult OK.
            CHotKey ht = new CHotKey(this, true);
            ht.HotKeyMap.Add(Keys.Escape, new EventHandler(this.picClose_Click));
            this.picClose.Image = QSurvey.Properties.Resources.cancel;

            // The upload button is enabled here only when the GIS upload flag is set; otherwise it
            // keeps the state applied from resources.
            if (CGbParas.m_IsUpGISData)
            {
                this.btnUpload.Enabled = true;
            }
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            // Closing always reports OK, so callers cannot tell Escape from the close picture.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void btnSerial_Click(object sender, EventArgs e)
        {
            FrmSerialTool mFrmSerialTool = new FrmSerialTool();
            mFrmSerialTool.ShowDialog();
            // Modal, so Dispose runs only after the serial tool window is closed.
            mFrmSerialTool.Dispose();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            double a=0, b=0, c=0;
            // Converts a fixed input triple with the current datum and transform parameters and
            // shows the three outputs separated by spaces.
            QUADATIA.CoordLib.Coord.BLHtoxyh(CGbParas.m_DatumPar,CGbParas.m_TempPar, 0.56607798,  2.00061745, 0, ref a, ref b, ref c);
            MessageBox.Show(a.ToString() + " " + b.ToString() + " " + c.ToString());
        }

        private void button2_Click(object sender, EventArgs e)
        {
            double a = 0, b = 0, c = 0;

            // Inverse of the conversion above: a fixed plane coordinate triple is converted back
            // with the same parameter sets.
            QUADATIA.CoordLib.Coord.xyhtoBLH(CGbParas.m_DatumPar, CGbParas.m_TempPar, 3590138.54, 558961.0093 , 0, ref a, ref b, ref c);
            MessageBox.Show(a.ToString() + " " + b.ToString() + " " + c.ToString());
        }

        private void btnDic_Click(object sender, EventArgs e)
        {
            FrmShowDic mFrmShowDic = new FrmShowDic();
            mFrmShowDic.ShowDialog();
            mFrmShowDic.Dispose();
        }
        private void btnBlueTooth_Click(object sender, EventArgs e)
        {
        }
        private void button_ParCal_Click(object sender, EventArgs e)
        {
           FrmParameterCalculate mFrmParameterCalculate = new FrmParameterCalculate();
           try
           {
               // isChange is left unchanged when the dialog returns anything other than OK.
               if (mFrmParameterCalculate.ShowDialog() == DialogResult.OK)
               {
                   this.isChange = mFrmParameterCalculate.isChange;
               }
           }
           catch
           {
               this.isChange = false;
           }


        }

        private void btn_coordConvert_Click(object sender, EventArgs e)
        {
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // CodeBase gives the location of the running assembly, from which the folder of the
            // program is taken.
            string path = System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase;
            // Off Windows CE the code base is a file URI: its local path, with the separators looked
            // for below; the program is started by the platform's own path.
            path = new Uri(path).LocalPath.Replace(Path.DirectorySeparatorChar, '\\');
            // Cuts at the last backslash to drop the file name, e.g. "\Program
            // Files\QSurvey\QSurvey.exe" becomes "\Program Files\QSurvey".
            path = path.Substring(0, path.LastIndexOf("\\"));

            // The target executable is expected in the same folder as this assembly.
            path += "\\QxGL.exe";
            // Turns the backslashes back into the platform separator before starting the process.
            path = path.Replace('\\', Path.DirectorySeparatorChar);
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            process.StartInfo.FileName = path;
            process.StartInfo.UseShellExecute = true; 
            process.Start();
            // The application exits only after Start returns; if Start throws, the exception
            // propagates and this line is not reached.
            Application.Exit();
        }
        
        private void btnApp_Click(object sender, EventArgs e)
        {
            FrmAppSet mFrmAppSet = new FrmAppSet();
            
            
            mFrmAppSet.ShowDialog();

        }

        private void FrmTools_Load(object sender, EventArgs e)
        {
            // The app-settings button is enabled for exactly these three device types and disabled
            // for every other one.
            if (CGbParas.m_QType == QType.QS2008 || CGbParas.m_QType == QType.QS2008s || CGbParas.m_QType == QType.STD2008)
            {
                this.btnApp.Enabled = true;
            }
            else
            {
                this.btnApp.Enabled = false;
            }
        }

        private void button_Amusement_Click_1(object sender, EventArgs e)
        {
            // The wait cursor covers only the construction of the form and is reset before the
            // dialog is shown.
            Cursor.Current = Cursors.WaitCursor;
            FrmAmusement mFrmAmusement = new FrmAmusement();
            Cursor.Current = Cursors.Default;
            mFrmAmusement.ShowDialog();
            
        }

        private void btnRangeFinder_Click(object sender, EventArgs e)
        {
            // The Bluetooth form is kept in a static field on FrmDiffWork, created once and
            // reused; SetBTContinue is set only when it is first created.
            if (FrmDiffWork.frmBlueTooth == null)
            {
                FrmDiffWork.frmBlueTooth = new QUADATIA.BlueToothCom.FrmBlueTooth();
                FrmDiffWork.frmBlueTooth.SetBTContinue = true;
            }
            FrmDiffWork.frmBlueTooth.ShowDialog();

            // After the Bluetooth dialog closes, the GPS transfer state is reset to its initial
            // run mode.
            GpsOperate.Instance.Gps.CTS.Mode = QUADATIA.CommunicationLibrary.CommTransStatus.RunMode.init_RUNMODE;
        }

        private void btnPointCheck_Click(object sender, EventArgs e)
        {
            FrmPointCheck mFrmPointCheck = new FrmPointCheck();
            mFrmPointCheck.ShowDialog();
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {
            FrmUpload mFrmUpload = new FrmUpload();
            mFrmUpload.ShowDialog();
        }

        private void btnDownLoad_Click(object sender, EventArgs e)
        {
            string filePath = CGbParas.rootPrjPath;
            // With a file open, the path is the project root, "//", the work path's directory and
            // a resource suffix; otherwise the root plus a different resource string.
            if (FrmDiffWork.m_bHaveFile)
            {
                filePath = filePath + "//" + Path.GetDirectoryName(CGbParas.m_workPath) + Properties.Resources.FromSvr;
            }
            else
            {
                filePath += Properties.Resources.FromSvrHint;
            }
            
            FrmDownLoadFiles mFrmDownLoadFiles = new FrmDownLoadFiles();
            mFrmDownLoadFiles.FilePath = filePath;
            mFrmDownLoadFiles.ShowDialog();
        }



        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Control text, position and size come from the resource file; this method adds the event
        /// wiring and the colours.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmTools));
            this.picClose = new System.Windows.Forms.PictureBox();
            this.txtSplit = new System.Windows.Forms.TextBox();
            this.btnSerial = new System.Windows.Forms.Button();
            this.btnDic = new System.Windows.Forms.Button();
            this.button_ParCal = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnApp = new System.Windows.Forms.Button();
            this.button_Amusement = new System.Windows.Forms.Button();
            this.btn_coordConvert = new System.Windows.Forms.Button();
            this.btnRangeFinder = new System.Windows.Forms.Button();
            this.btnPointCheck = new System.Windows.Forms.Button();
            this.btnUpload = new System.Windows.Forms.Button();
            this.btnDownLoad = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // picClose
            // 
            resources.ApplyResources(this.picClose, "picClose");
            this.picClose.Name = "picClose";
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // txtSplit
            // 
            this.txtSplit.BackColor = System.Drawing.Color.Gray;
            this.txtSplit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.txtSplit, "txtSplit");
            this.txtSplit.Name = "txtSplit";
            // 
            // btnSerial
            // 
            resources.ApplyResources(this.btnSerial, "btnSerial");
            this.btnSerial.Name = "btnSerial";
            this.btnSerial.Click += new System.EventHandler(this.btnSerial_Click);
            // 
            // btnDic
            // 
            resources.ApplyResources(this.btnDic, "btnDic");
            this.btnDic.Name = "btnDic";
            this.btnDic.Click += new System.EventHandler(this.btnDic_Click);
            // 
            // button_ParCal
            // 
            resources.ApplyResources(this.button_ParCal, "button_ParCal");
            this.button_ParCal.Name = "button_ParCal";
            this.button_ParCal.Click += new System.EventHandler(this.button_ParCal_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnUpdate
            // 
            resources.ApplyResources(this.btnUpdate, "btnUpdate");
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);

            // 
            // btnApp
            // 
            resources.ApplyResources(this.btnApp, "btnApp");
            this.btnApp.Name = "btnApp";
            this.btnApp.Click += new System.EventHandler(this.btnApp_Click);
            // 
            // button_Amusement
            // 
            resources.ApplyResources(this.button_Amusement, "button_Amusement");
            this.button_Amusement.Name = "button_Amusement";
            this.button_Amusement.Click += new System.EventHandler(this.button_Amusement_Click_1);
            // 
            // btn_coordConvert
            // 
            resources.ApplyResources(this.btn_coordConvert, "btn_coordConvert");
            this.btn_coordConvert.Name = "btn_coordConvert";
            this.btn_coordConvert.Click += new System.EventHandler(this.btn_coordConvert_Click);
            // 
            // btnRangeFinder
            // 
            resources.ApplyResources(this.btnRangeFinder, "btnRangeFinder");
            this.btnRangeFinder.Name = "btnRangeFinder";
            this.btnRangeFinder.Click += new System.EventHandler(this.btnRangeFinder_Click);
            // 
            // btnPointCheck
            // 
            resources.ApplyResources(this.btnPointCheck, "btnPointCheck");
            this.btnPointCheck.Name = "btnPointCheck";
            this.btnPointCheck.Click += new System.EventHandler(this.btnPointCheck_Click);
            // 
            // btnUpload
            // 
            resources.ApplyResources(this.btnUpload, "btnUpload");
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
            // 
            // btnDownLoad
            // 
            resources.ApplyResources(this.btnDownLoad, "btnDownLoad");
            this.btnDownLoad.Name = "btnDownLoad";
            this.btnDownLoad.Click += new System.EventHandler(this.btnDownLoad_Click);
            // 
            // FrmTools
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.btnRangeFinder);
            this.Controls.Add(this.button_Amusement);
            this.Controls.Add(this.btnApp);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button_ParCal);
            this.Controls.Add(this.btnDic);
            this.Controls.Add(this.btnPointCheck);
            this.Controls.Add(this.btn_coordConvert);
            this.Controls.Add(this.btnUpload);
            this.Controls.Add(this.btnDownLoad);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.btnSerial);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.picClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimizeBox = false;
            this.Name = "FrmTools";
            this.Load += new System.EventHandler(this.FrmTools_Load);
            this.ResumeLayout(false);

        }
    }


    /// <summary>
    /// Dialog that asks which newly added files to keep; DialogResult is OK only after the save
    /// pass has run.
    /// </summary>
    public class FrmSaveFiles : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private TextBox txtSplit;
        private PictureBox picClose;
        private PictureBox picOK;
        /// <summary>
        /// Each item's text is a full file path, and its checkbox marks the file to keep.
        /// </summary>
        public ListView lstNewFile;
        private ColumnHeader clhSave;
        /// <summary>
        /// Checking or clearing this box sets every list item to the same state.
        /// </summary>
        private CheckBox clhAllSlt;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSaveFiles));
            this.label1 = new System.Windows.Forms.Label();
            this.txtSplit = new System.Windows.Forms.TextBox();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.picOK = new System.Windows.Forms.PictureBox();
            this.lstNewFile = new System.Windows.Forms.ListView();
            this.clhSave = new System.Windows.Forms.ColumnHeader();
            this.clhAllSlt = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtSplit
            // 
            resources.ApplyResources(this.txtSplit, "txtSplit");
            this.txtSplit.BackColor = System.Drawing.Color.Gray;
            this.txtSplit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSplit.Name = "txtSplit";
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
            // lstNewFile
            // 
            resources.ApplyResources(this.lstNewFile, "lstNewFile");
            this.lstNewFile.CheckBoxes = true;
            this.lstNewFile.Columns.Add(this.clhSave);
            this.lstNewFile.Name = "lstNewFile";
            this.lstNewFile.View = System.Windows.Forms.View.Details;
            // 
            // clhSave
            // 
            resources.ApplyResources(this.clhSave, "clhSave");
            // 
            // clhAllSlt
            // 
            resources.ApplyResources(this.clhAllSlt, "clhAllSlt");
            this.clhAllSlt.Name = "clhAllSlt";
            this.clhAllSlt.CheckStateChanged += new System.EventHandler(this.clhAllSlt_CheckStateChanged);
            // 
            // FrmSaveFiles
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.clhAllSlt);
            this.Controls.Add(this.lstNewFile);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.picClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmSaveFiles";
            this.Load += new System.EventHandler(this.FrmSaveFiles_Load);
            this.ResumeLayout(false);

        }

        public FrmSaveFiles()
        {
            InitializeComponent();
            this.picClose.Image = QSurvey.Properties.Resources.cancel;
            this.picOK.Image = QSurvey.Properties.Resources.OK;
            CHotKey ht = new CHotKey(this, true);
            ht.HotKeyMap.Add(Keys.Escape, new EventHandler(this.picClose_Click));
            ht.HotKeyMap.Add(Keys.F2, new EventHandler(this.picOK_Click));
        }
        
        private void picOK_Click(object sender, EventArgs e)
        { 
            
            // Button2 (Cancel) is the default; choosing Cancel returns with nothing changed and
            // the form still open.
            DialogResult dir = MessageBox.Show(QSurvey.Properties.Resources. SaveFile_SaveInPrj, QSurvey.Properties.Resources.SaveFile_Cap, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2);
            if (dir == DialogResult.Cancel)
            {
                return;
            }
            // The reader finds feature indices and the editor deletes entries, both in the same
            // dictionary file.
            CReadDicFile mCReadDicFile = new CReadDicFile(CGbParas.m_dicPath);
            CEditDicFile mCEditDicFile = new CEditDicFile(CGbParas.m_dicPath);
            for (int i = 0; i < lstNewFile.Items.Count; i++)
            {
                string fileTitle = Path.GetFileName(lstNewFile.Items[i].Text);
                // Each listed name must contain "_QS_"; the title is the text before it, e.g.
                // "Roads_QS_1.shp" gives "Roads".
                fileTitle=fileTitle.Substring(0,fileTitle.IndexOf("_QS_"));
                if (!lstNewFile.Items[i].Checked)//不保存，删除点、线、面
                {
                    // Only the first layer status whose feature name matches is removed, and the
                    // break is needed because removing inside foreach would invalidate the
                    // enumerator.
                    foreach (CGbParas.LyrStatus lyr in CGbParas.m_LyrStatus)
                    {
                        if (lyr.feaName == fileTitle)
                        {
                            CGbParas.m_LyrStatus.Remove(lyr);
                            // The dictionary index is looked up by feature name in CGbParas.LyrSet
                            // before that entry is deleted.
                            int mFeaIndex = mCReadDicFile.GetFeaIndexbyFeaName(CGbParas.LyrSet, fileTitle);
                            mCEditDicFile.DeleteDictionItem(mFeaIndex);
                            break;
                        }
                    }
                }
                else//保存
                {
                    string fileDir = Path.GetDirectoryName(lstNewFile.Items[i].Text);
                    string fileAdd = fileTitle + "_QS_";
                    // Every file in the same folder whose name contains title plus "_QS_" is
                    // copied, e.g. both "Roads_QS_1.shp" and "Roads_QS_1.dbf".
                    string[] filelist = Directory.GetFiles(fileDir);
                    string fileName = string.Empty;
                    string nFile = string.Empty;
                    foreach (var file in filelist)
                    {
                        fileName = Path.GetFileName(file);
                        if (fileName.IndexOf(fileAdd) >= 0)
                        {
                            // The file keeps its name and is placed under the work path, joined
                            // with "//".
                            nFile = CGbParas.m_workPath + "//" + fileName;
                            File.Copy(file, nFile);
                        }
                      
                       
                    }
                }
            }
            // Setting DialogResult closes the modal form and reports OK once every item has been
            // handled.
            this.DialogResult = DialogResult.OK;
        }
        private void picClose_Click(object sender, EventArgs e)
        {
            // Closing a modal form this way leaves DialogResult as Cancel.
            this.Close();
        }
    
        private void FrmSaveFiles_Load(object sender, EventArgs e)
        {
            lstNewFile.Items.Clear();
            // The list is rebuilt from the shared new-file list each time the form loads, with
            // every item unchecked.
            foreach (var file in CGbParas._addNewFiles)
            {
                ListViewItem lItem = new ListViewItem();
                lItem.Text = file;
                lstNewFile.Items.Add(lItem); 
            }
        }

        private void clhAllSlt_CheckStateChanged(object sender, EventArgs e)
        {
            int count=lstNewFile.Items.Count;
            // Only the select-all box drives the items; checking items one by one does not update
            // the box.
            if(this.clhAllSlt.Checked)
            {
                for (int i = 0; i < count; i++)
                {
                    lstNewFile.Items[i].Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    lstNewFile.Items[i].Checked = false;
                }
            }

        }
    }
}
