/*
 * A borderless dialog for choosing a device model and its linked settings (type, comm type, OEM
 * type, port and baud rate). The caller fills the public m_ fields before showing it. On Load,
 * InitForm fills four combo boxes from text files beside the executable, then copies the m_ fields
 * into all six combos. Choosing a model in cboQType overwrites the other five combos with fixed
 * presets. OK copies the combo texts back into the m_ fields and sets DialogResult to OK, while
 * Close leaves those fields untouched.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Text;
using QSurvey;

namespace QSurvey.MyWork.MySet
{
    public class FrmQTypeSet : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.PictureBox picKeyBoard;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.ComboBox cboOEM_Type;
        private System.Windows.Forms.ComboBox cboCommType;
        private System.Windows.Forms.Label lblCommType;
        private System.Windows.Forms.Label lblOEM_Type;
        private System.Windows.Forms.Label lblQUADATIA_Type;
        private System.Windows.Forms.Label lblQType;
        private System.Windows.Forms.ComboBox cboQType;
        private System.Windows.Forms.ComboBox cboQUADATIA_Type;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.ComboBox cboPort;
        private System.Windows.Forms.Label lblBaudRate;
        private System.Windows.Forms.ComboBox cboBaudRate;

        /// <summary>
        /// These fields are both input and output. InitForm reads them once during Load, and only
        /// picOK_Click writes them, so values assigned after the form has loaded are not shown.
        /// </summary>
        public string m_QType = string.Empty;
        public string m_QUADATIA_Type = string.Empty;
        public string m_OEM_Type = string.Empty;
        public string m_CommType = string.Empty;
        public string m_Port = string.Empty;
        public string m_BaudRate = string.Empty;

        public FrmQTypeSet()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closes without copying the combo texts, so the m_ fields keep the caller's values. On a
        /// modal dialog, Close without a DialogResult of OK is read by the caller as a cancel.
        /// </summary>
        private void picClose_Click(object sender, EventArgs e)
        {
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(false);
            this.Close();
        }

        /// <summary>
        /// Mirrors the last state this form requested from ShowSystemIM. It starts false and is not
        /// reset when OK or Close call ShowSystemIM(false), so it can drift from the real panel
        /// state.
        /// </summary>
        bool _bKeyBoard = false;

        /// <summary>
        /// Each click flips the flag and passes the new value, so the first click shows the input
        /// panel and the second hides it.
        /// </summary>
        private void picKeyBoard_Click(object sender, EventArgs e)
        {
            _bKeyBoard = !_bKeyBoard;
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(_bKeyBoard);
        }

        /// <summary>
        /// There is no validation, so blank or hand-typed text is stored as-is. Setting
        /// DialogResult on a modal form also closes it, so no explicit Close is needed.
        /// </summary>
        private void picOK_Click(object sender, EventArgs e)
        {
            this.m_QType = this.cboQType.Text;
            this.m_QUADATIA_Type = this.cboQUADATIA_Type.Text;
            this.m_CommType = this.cboCommType.Text;
            this.m_OEM_Type = this.cboOEM_Type.Text;
            this.m_Port = this.cboPort.Text;
            this.m_BaudRate = this.cboBaudRate.Text;
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(false);
            this.DialogResult = DialogResult.OK;
        }

        private void FrmQTypeSet_Load(object sender, EventArgs e)
        {
            InitForm();
        }

        private void InitForm()
        {

            // CodeBase (a file: URI on the desktop, taken as a local path) gives the path of the running
            // assembly, so the list files are looked up next to the executable and not in the working
            // directory.
            string _strFile = System.IO.Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath) + @"\Q_Type.txt";

            // If a list file is missing, that combo simply gets no items and no error is raised.
            if (System.IO.File.Exists(_strFile))
            {
                using (StreamReader sr = new StreamReader(_strFile))
                {
                    string _s = sr.ReadLine();
                    // Reading stops at the first empty line as well as at end of file. For lines
                    // "A", "", "B" only "A" is added. Lines are not trimmed, so trailing spaces
                    // stay in the item text.
                    while (_s != string.Empty && _s != null)
                    {
                        this.cboQType.Items.Add(_s);
                        _s = sr.ReadLine();
                    }
                }
            }

            // Same read pattern as above, for the second list file.
            string _strFile1 = System.IO.Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath) + @"\QUADATIA_Type.txt";
            if (System.IO.File.Exists(_strFile1))
            {
                using (StreamReader sr = new StreamReader(_strFile1))
                {
                    string _s = sr.ReadLine();
                    while (_s != string.Empty && _s != null)
                    {
                        this.cboQUADATIA_Type.Items.Add(_s);
                        _s = sr.ReadLine();
                    }
                }
            }
            // Same read pattern as above, for the third list file.
            string _strFile2 = System.IO.Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath) + @"\OEM.txt";
            if (System.IO.File.Exists(_strFile2))
            {
                using (StreamReader sr = new StreamReader(_strFile2))
                {
                    string _s = sr.ReadLine();
                    while (_s != string.Empty && _s != null)
                    {
                        this.cboOEM_Type.Items.Add(_s);
                        _s = sr.ReadLine();
                    }
                }
            }
            // Same read pattern as above, for the fourth list file.
            string _strFile3 = System.IO.Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath) + @"\Comm_Type.txt";
            if (System.IO.File.Exists(_strFile3))
            {
                using (StreamReader sr = new StreamReader(_strFile3))
                {
                    string _s = sr.ReadLine();
                    while (_s != string.Empty && _s != null)
                    {
                        this.cboCommType.Items.Add(_s);
                        _s = sr.ReadLine();
                    }
                }
            }

            // cboQType is assigned first because a text that matches a list item can change the
            // selection and fire cboQType_SelectedIndexChanged, which overwrites the other combos.
            // The assignments that follow then put the caller's saved values back.
            cboQType.Text = m_QType;
            cboQUADATIA_Type.Text = m_QUADATIA_Type;
            cboCommType.Text = m_CommType;
            cboOEM_Type.Text = m_OEM_Type;
            cboPort.Text = m_Port;
            cboBaudRate.Text = m_BaudRate;
        }

        /// <summary>
        /// The match uses the trimmed Text, and model names must match a case exactly. Any model
        /// not listed leaves the other combos unchanged. For example, "CHC -I86(C)" gives type and
        /// comm "Indoor BX516 9999", OEM "UNICORE", port "COM16" and baud "921600". The presets are
        /// assigned as Text, so they need not appear in the lists loaded from files.
        /// </summary>
        private void cboQType_SelectedIndexChanged(object sender, EventArgs e)
        {
            string _sqType = cboQType.Text.Trim();
            switch (_sqType)
            {
                // This is the only preset using MTK6260 and a baud rate of 2000000; all other
                // cases use 921600.
                case "CHC -I80":
                    cboQUADATIA_Type.Text = "Indoor BX502 9999";
                    cboCommType.Text = "Indoor BX502 9999";
                    cboOEM_Type.Text = "MTK6260";
                    cboPort.Text = "COM16";
                    cboBaudRate.Text = "2000000";
                    break;
                case "CHC -I80(A)":
                case "CHC -I80(B)":
                    cboQUADATIA_Type.Text = "Indoor BX502 9999";
                    cboCommType.Text = "Indoor BX502 9999";
                    cboOEM_Type.Text = "UNICORE";
                    cboPort.Text = "COM16";
                    cboBaudRate.Text = "921600";
                    break;
                case "CHC -I83":
                case "CHC -I83(A)":
                    cboQUADATIA_Type.Text = "Indoor BX510 9999";
                    cboCommType.Text = "Indoor BX510 9999";
                    cboOEM_Type.Text = "UNICORE";
                    cboPort.Text = "COM16";
                    cboBaudRate.Text = "921600";
                    break;
                case "CHC -I86":
                case "CHC -I86(A)":
                case "CHC -I86(B)":
                case "CHC -I86(C)":
                case "CHC -I86(D)":
                case "CHC -I86(E)":
                case "CHC -I86(F)":
                    cboQUADATIA_Type.Text = "Indoor BX516 9999";
                    cboCommType.Text = "Indoor BX516 9999";
                    cboOEM_Type.Text = "UNICORE";
                    cboPort.Text = "COM16";
                    cboBaudRate.Text = "921600";
                    break;
                case "CHC -I90":
                    cboQUADATIA_Type.Text = "Indoor BX982 9999";
                    cboCommType.Text = "Indoor BX982 9999";
                    cboOEM_Type.Text = "UNICORE";
                    cboPort.Text = "COM16";
                    cboBaudRate.Text = "921600";
                    break;
                case "CHC -I90(A)":
                    cboQUADATIA_Type.Text = "Indoor BX462 9999";
                    cboCommType.Text = "Indoor BX462 9999";
                    cboOEM_Type.Text = "MTK7923";
                    cboPort.Text = "COM16";
                    cboBaudRate.Text = "921600";
                    break;
                case "CHC -I91":
                case "CHC -I91(A)":
                case "CHC -I91(B)":
                    cboQUADATIA_Type.Text = "Indoor BX982 9999";
                    cboCommType.Text = "Indoor BX982 9999";
                    cboOEM_Type.Text = "UNICORE";
                    cboPort.Text = "COM16";
                    cboBaudRate.Text = "921600";
                    break;
                case "CHC -I91(C)":
                    cboQUADATIA_Type.Text = "Indoor BX482 9999";
                    cboCommType.Text = "Indoor BX482 9999";
                    cboOEM_Type.Text = "UNICORE";
                    cboPort.Text = "COM16";
                    cboBaudRate.Text = "921600";
                    break;
                // This is the one case where the comm type differs from the type string, since it
                // adds "(SINGLE)".
                case "CHC -I91(D)":
                    cboQUADATIA_Type.Text = "Indoor ATK460II 9999";
                    cboCommType.Text = "Indoor ATK460II(SINGLE) 9999";
                    cboOEM_Type.Text = "ATK460";
                    cboPort.Text = "COM16";
                    cboBaudRate.Text = "921600";
                    break;
            }
        }

        /// <summary>
        /// Disposes the designer container only when called from Dispose(), not from the finalizer,
        /// and then lets the base form release its controls.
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
        /// Builds the controls and takes their layout and text from the form's resources, including
        /// the fixed port and baud rate item lists. It also wires the Load, click and selection
        /// handlers. ControlBox is false and there is no border, so the picture boxes are the only
        /// way to close the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmQTypeSet));
            this.picClose = new System.Windows.Forms.PictureBox();
            this.picKeyBoard = new System.Windows.Forms.PictureBox();
            this.picOK = new System.Windows.Forms.PictureBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtSplit = new System.Windows.Forms.TextBox();
            this.cboOEM_Type = new System.Windows.Forms.ComboBox();
            this.cboCommType = new System.Windows.Forms.ComboBox();
            this.lblCommType = new System.Windows.Forms.Label();
            this.lblOEM_Type = new System.Windows.Forms.Label();
            this.lblQUADATIA_Type = new System.Windows.Forms.Label();
            this.lblQType = new System.Windows.Forms.Label();
            this.cboQType = new System.Windows.Forms.ComboBox();
            this.cboQUADATIA_Type = new System.Windows.Forms.ComboBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.cboPort = new System.Windows.Forms.ComboBox();
            this.lblBaudRate = new System.Windows.Forms.Label();
            this.cboBaudRate = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // picClose
            // 
            resources.ApplyResources(this.picClose, "picClose");
            this.picClose.Name = "picClose";
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // picKeyBoard
            // 
            resources.ApplyResources(this.picKeyBoard, "picKeyBoard");
            this.picKeyBoard.Name = "picKeyBoard";
            this.picKeyBoard.Click += new System.EventHandler(this.picKeyBoard_Click);
            // 
            // picOK
            // 
            resources.ApplyResources(this.picOK, "picOK");
            this.picOK.Name = "picOK";
            this.picOK.Click += new System.EventHandler(this.picOK_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // txtSplit
            // 
            this.txtSplit.BackColor = System.Drawing.Color.Gray;
            this.txtSplit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.txtSplit, "txtSplit");
            this.txtSplit.Name = "txtSplit";
            // 
            // cboOEM_Type
            // 
            resources.ApplyResources(this.cboOEM_Type, "cboOEM_Type");
            this.cboOEM_Type.Name = "cboOEM_Type";
            // 
            // cboCommType
            // 
            resources.ApplyResources(this.cboCommType, "cboCommType");
            this.cboCommType.Name = "cboCommType";
            // 
            // lblCommType
            // 
            resources.ApplyResources(this.lblCommType, "lblCommType");
            this.lblCommType.Name = "lblCommType";
            // 
            // lblOEM_Type
            // 
            resources.ApplyResources(this.lblOEM_Type, "lblOEM_Type");
            this.lblOEM_Type.Name = "lblOEM_Type";
            // 
            // lblQUADATIA_Type
            // 
            resources.ApplyResources(this.lblQUADATIA_Type, "lblQUADATIA_Type");
            this.lblQUADATIA_Type.Name = "lblQUADATIA_Type";
            // 
            // lblQType
            // 
            resources.ApplyResources(this.lblQType, "lblQType");
            this.lblQType.Name = "lblQType";
            // 
            // cboQType
            // 
            resources.ApplyResources(this.cboQType, "cboQType");
            this.cboQType.Name = "cboQType";
            this.cboQType.SelectedIndexChanged += new System.EventHandler(this.cboQType_SelectedIndexChanged);
            // 
            // cboQUADATIA_Type
            // 
            resources.ApplyResources(this.cboQUADATIA_Type, "cboQUADATIA_Type");
            this.cboQUADATIA_Type.Name = "cboQUADATIA_Type";
            // 
            // lblPort
            // 
            resources.ApplyResources(this.lblPort, "lblPort");
            this.lblPort.Name = "lblPort";
            // 
            // cboPort
            // 
            this.cboPort.Items.Add(resources.GetString("cboPort.Items"));
            this.cboPort.Items.Add(resources.GetString("cboPort.Items1"));
            this.cboPort.Items.Add(resources.GetString("cboPort.Items2"));
            this.cboPort.Items.Add(resources.GetString("cboPort.Items3"));
            this.cboPort.Items.Add(resources.GetString("cboPort.Items4"));
            this.cboPort.Items.Add(resources.GetString("cboPort.Items5"));
            this.cboPort.Items.Add(resources.GetString("cboPort.Items6"));
            this.cboPort.Items.Add(resources.GetString("cboPort.Items7"));
            this.cboPort.Items.Add(resources.GetString("cboPort.Items8"));
            this.cboPort.Items.Add(resources.GetString("cboPort.Items9"));
            resources.ApplyResources(this.cboPort, "cboPort");
            this.cboPort.Name = "cboPort";
            // 
            // lblBaudRate
            // 
            resources.ApplyResources(this.lblBaudRate, "lblBaudRate");
            this.lblBaudRate.Name = "lblBaudRate";
            // 
            // cboBaudRate
            // 
            this.cboBaudRate.Items.Add(resources.GetString("cboBaudRate.Items"));
            this.cboBaudRate.Items.Add(resources.GetString("cboBaudRate.Items1"));
            this.cboBaudRate.Items.Add(resources.GetString("cboBaudRate.Items2"));
            this.cboBaudRate.Items.Add(resources.GetString("cboBaudRate.Items3"));
            this.cboBaudRate.Items.Add(resources.GetString("cboBaudRate.Items4"));
            resources.ApplyResources(this.cboBaudRate, "cboBaudRate");
            this.cboBaudRate.Name = "cboBaudRate";
            // 
            // FrmQTypeSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.ControlBox = false;
            this.Controls.Add(this.cboQUADATIA_Type);
            this.Controls.Add(this.cboBaudRate);
            this.Controls.Add(this.cboPort);
            this.Controls.Add(this.cboOEM_Type);
            this.Controls.Add(this.cboQType);
            this.Controls.Add(this.cboCommType);
            this.Controls.Add(this.lblQType);
            this.Controls.Add(this.lblQUADATIA_Type);
            this.Controls.Add(this.lblCommType);
            this.Controls.Add(this.lblBaudRate);
            this.Controls.Add(this.lblPort);
            this.Controls.Add(this.lblOEM_Type);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picKeyBoard);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtSplit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmQTypeSet";
            this.Load += new System.EventHandler(this.FrmQTypeSet_Load);
            this.ResumeLayout(false);

        }
    }
}
