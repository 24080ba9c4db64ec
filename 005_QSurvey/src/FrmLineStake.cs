/*
 * Borderless dialog that defines the reference line for line staking, either from two points or
 * from one point plus an azimuth, along with a value read from textBoxL0 and an optional path for
 * a staking detail file. The caller fills the public fields through SetParameter before showing
 * the form, and LineStake_Load copies them into the controls. getxy edits a point's coordinates
 * through a coordinate-entry dialog, turning geodetic input into plane coordinates. picOK_Click
 * checks the input, writes the results back into the public fields and sets DialogResult; the
 * detail file path is shared with the rest of the program through CGbParas.m_LSdtlFilePath.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QUADATIA.StaticMethod;
using QUADATIA.Win32;
using GpsCommon;
using QUADATIA.Common;

namespace QSurvey
{
    /// <summary>
    /// FrmLineStake 的摘要说明。
    /// </summary>
    public class FrmLineStake : Form
    {        
        private System.ComponentModel.IContainer components;

        //0位二点确认方向（始点移向终点），1位指定方位角
        public double m_X;
        /// <summary>
        /// First point's plane coordinates, set by SetParameter or getxy(1); picOK_Click treats
        /// (0,0) as a point that was never entered.
        /// </summary>
        public double m_Y;
        public double m_X2;
        public double m_Y2;
        /// <summary>
        /// Read from textBoxL0 when OK is pressed; if that text does not parse, it is reset to 0
        /// and the dialog stays open.
        /// </summary>
        public double m_S;
        public double m_A;
        public double m_K1;
        /// <summary>
        /// In two-point mode OK sets m_K1 and m_K2 to 0; in azimuth mode they keep the values
        /// passed to SetParameter.
        /// </summary>
        public double m_K2;
        /// <summary>
        /// In two-point mode OK sets this to the distance between the two points; in azimuth mode
        /// it keeps its incoming value.
        /// </summary>
        public double m_LS;
        /// <summary>
        /// LineStake_Load treats any nonzero value as azimuth mode; OK writes back exactly 0 or 1.
        /// </summary>
        public byte m_rdoType;
        /// <summary>
        /// Two-point mode resets this to -1 on OK; azimuth mode leaves it as passed in.
        /// </summary>
        public double m_Direct = -1;

        private Label label5;
        private TextBox txtSplit;
        private TextBox tbAzi;
        private TextBox textBoxL0;
        private Label lbPt2;
        private Label label1;
        private Label lbAzi;
        private RadioButton rbPtnAzi;
        private RadioButton rb2Point;
        private Label label10;
        private Button btPt2;
        private Button btPt1;
        public TextBox tbPt2Name;
        public TextBox tbPt1Name;
        private Button btnEnter1;
        private Button btnEnter2;
        private PictureBox picOK;
        private PictureBox picClose;
        private PictureBox picInput;
        private CheckBox checkBox1;
        private TextBox textBox1;
        /// <summary>
        /// Point names start as resource strings and are replaced by SetParameter, by getxy and, on
        /// OK, by the name text boxes.
        /// </summary>
        public string m_pt1 = QSurvey.Properties.Resources.PubString_Line1;
        public string m_pt2 = QSurvey.Properties.Resources.PubString_Line2;
        /// <summary>
        /// Passed to the coordinate-entry dialog as its starting coordinate type for point 1 (and
        /// _typeIndex2 for point 2).
        /// </summary>
        private int _typeIndex1;
        private int _typeIndex2;
        private Button button1;
        /// <summary>
        /// Tracks whether the system input panel was last shown; it starts false, so the first
        /// toggle shows the panel.
        /// </summary>
        private bool _bKeyBoard;
        /// <summary>
        /// Passed to the point-list dialog and replaced by that dialog's text when it returns OK.
        /// </summary>
        public string m_ptListFile = string.Empty;
        /// <summary>
        /// Reused by getxy to turn degree-minute-second strings into radians.
        /// </summary>
        private CDms dms = new CDms();

        /// <summary>
        /// Escape, Enter and F1 are routed to the same handlers as the close, OK and input-panel
        /// picture buttons.
        /// </summary>
        public FrmLineStake()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
            CHotKey chotkey=new CHotKey(this ,true);//v4.2.4(0)
            chotkey.HotKeyMap.Add(Keys.Escape ,new EventHandler(picClose_Click));
            chotkey.HotKeyMap.Add(Keys.Enter ,new EventHandler(picOK_Click));
            chotkey.HotKeyMap.Add(Keys.F1 ,new EventHandler(picInput_Click));
        }        

        /// <summary>
        /// Must be called before the form loads, because LineStake_Load reads m_rdoType, the point
        /// names, m_A and m_S to fill the controls; the coordinates are only used by getxy and on
        /// OK.
        /// </summary>
        public void SetParameter(byte rdoType, string pt1, string pt2, double X1, double Y1, double X2, double Y2,
                                double S, double K1, double K2, double A, double LS,double Direct, string fileName)
        {
            this.m_rdoType =rdoType;
            this.m_pt1 =pt1;
            this.m_pt2 =pt2;
            this.m_X = X1;
            this.m_Y = Y1;
            this.m_X2 = X2;
            this.m_Y2 = Y2;
            this.m_S = S;
            this.m_K1 = K1;
            this.m_K2 = K2;
            this.m_A = A;
            this.m_LS = LS;
            this.m_Direct=Direct;
            this.m_ptListFile=fileName;
        }

        /// <summary>
        /// The second point's name box stays disabled in both modes; its text changes only through
        /// Load or getxy.
        /// </summary>
        private void rb2Point_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rb2Point.Checked == true)
            {
                this.tbAzi.Enabled = false;
                this.lbAzi.Enabled = false;

                this.tbPt2Name.Enabled = false;
                this.lbPt2.Enabled = true;
            }
            else
            {
                this.lbAzi.Enabled = true;

                this.lbPt2.Enabled = false;
                this.tbPt2Name.Enabled = false;
                this.tbAzi.Enabled = true;
            }
        }

        /// <summary>
        /// Opens the point list with this form and index 0 for the first point; the point buttons
        /// use 0/1 while getxy uses 1/2.
        /// </summary>
        private void btPt1_Click(object sender, EventArgs e)
        {
            FrmLineStake f = this;
            FrmLnStkPtList fpt1 = new FrmLnStkPtList(ref f, 0);
            fpt1.txtDtl.Text = this.m_ptListFile;
            if (fpt1.ShowDialog() == DialogResult.OK )
            {
                this.m_ptListFile = fpt1.txtDtl.Text;
            }
        }

        private void btPt2_Click(object sender, EventArgs e)
        {
            FrmLineStake f = this;
            FrmLnStkPtList fpt2 = new FrmLnStkPtList(ref f, 1);
            fpt2.txtDtl.Text = this.m_ptListFile;
            if (fpt2.ShowDialog() == DialogResult.OK )
            {
                this.m_ptListFile = fpt2.txtDtl.Text;
            }
        }

        /// <summary>
        /// The radio and enable states set here mirror rb2Point_CheckedChanged, so the form opens
        /// in the mode passed in.
        /// </summary>
        private void LineStake_Load(object sender, EventArgs e)
        {
            if (m_rdoType == 0)
            {
                rb2Point.Checked = true;
                rbPtnAzi.Checked = false;
                tbAzi.Enabled = false;
                lbAzi.Enabled = false;
                tbPt2Name.Enabled = false;
                lbPt2.Enabled = true;
            }
            else
            {
                this.rbPtnAzi.Checked = true;
                this.rb2Point.Checked = false;

                this.lbAzi.Enabled = true;

                this.lbPt2.Enabled = false;
                this.tbPt2Name.Enabled = false;
                this.tbAzi.Enabled = true;
            }
         
            this.tbPt1Name.Text = m_pt1;
            this.tbPt2Name.Text = m_pt2;
            this.tbAzi.Text = m_A.ToString();
            this.textBoxL0.Text = m_S.ToString();
            if (CGbParas.m_LSdtlFilePath == string.Empty)
            {
                // The default path is stored but not shown and the box is left unchecked, so
                // pressing OK with it unchecked clears it again.
                CGbParas.m_LSdtlFilePath = CGbParas.rootPrjPath + "/放样明细表.txt";
            }
            else
            {
                this.textBox1.Text = CGbParas.m_LSdtlFilePath;
                this.checkBox1.Checked = true;
            }
             
        }

        private void btnEnter1_Click(object sender, EventArgs e)
        {
            getxy(1);
        }

        private void btnEnter2_Click(object sender, EventArgs e)
        {
            getxy(2);
        }

        /// <summary>
        /// ptIndex 1 or 2 chooses which stored point fills the dialog and receives the result; any
        /// other value opens an empty dialog and discards its result.
        /// </summary>
        private void getxy(int ptIndex)
        {
            FrmLnStkEtrCoord fcoord = new FrmLnStkEtrCoord();
            if (ptIndex == 1)
            {
                fcoord.txtx.Text = m_X.ToString();
                fcoord.txty.Text = m_Y.ToString();
                fcoord.txtPtName.Text = m_pt1;
                fcoord._typeIndex = this._typeIndex1;
            }
            else if (ptIndex == 2)
            {
                fcoord.txtx.Text = m_X2.ToString();
                fcoord.txty.Text = m_Y2.ToString();
                fcoord.txtPtName.Text = m_pt2;
                fcoord._typeIndex = this._typeIndex2;
            }
            if (fcoord.ShowDialog() == DialogResult.OK)
            {
                double x = 0, y = 0;
                // Geodetic input needs a coordinate system loaded in FrmMainForm; without one a
                // message is shown and the point is left unchanged.
                if (fcoord._typeIndex == 1)//坐标类型为大地坐标
                {
                    if (FrmMainForm.css != null)
                    {
                        double y0 = 0, x0 = 0;
                        if (CGbParas.sdata._blhtype == BLHType.DDMMSSSS)
                        {
                            dms.FromString(fcoord._sxb, CDms.StringType.DD_MM_SS, true);
                            x0 = dms.Radian;
                            dms.FromString(fcoord._syl, CDms.StringType.DD_MM_SS, false);
                            y0 = dms.Radian;
                        }
                        else if (CGbParas.sdata._blhtype == BLHType.DDFF)
                        {
                            dms.FromString(fcoord._sxb, CDms.StringType.DD_MM_SS, true);
                            x0 = dms.Radian;
                            dms.FromString(fcoord._syl, CDms.StringType.DD_MM_SS, false);
                            y0 = dms.Radian;
                        }
                        else if (CGbParas.sdata._blhtype == BLHType.DD)
                        {
                            // Decimal degrees are converted to radians, for example 30 becomes
                            // about 0.5236.
                            x0 = double.Parse(fcoord._sxb) * Math.PI / 180;
                            y0 = double.Parse(fcoord._syl) * Math.PI / 180;
                            //获得WGS84地理坐标(弧度，米)
                        }
                        double h0 = 0;

                        // Latitude and longitude in radians, with height 0, are converted to plane
                        // x and y using the current datum and parameters.
                        QUADATIA.CoordLib.Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, x0, y0, 0, ref x, ref y, ref h0);
                    }
                    else
                    {
                        MessageBox.Show(QSurvey.Properties.Resources.CoorSystem_SltDam);
                        return;
                    }
                }
                else
                {
                    // An empty box gives 0, which OK later rejects as an unset point; non-numeric
                    // text makes double.Parse throw here.
                    x = (fcoord.txtx.Text == string.Empty) ? 0 : double.Parse(fcoord.txtx.Text);
                    y = (fcoord.txty.Text == string.Empty) ? 0 : double.Parse(fcoord.txty.Text);
                }

                string sPtName = fcoord.txtPtName.Text;
                if (ptIndex == 1)
                {
                    m_X = x;
                    m_Y = y;
                    m_pt1 = sPtName;
                    this.tbPt1Name.Text = m_pt1;
                }
                else if (ptIndex == 2)
                {
                    m_X2 = x;
                    m_Y2 = y;
                    m_pt2 = sPtName;
                    this.tbPt2Name.Text = m_pt2;
                }
            }
        }

        /// <summary>
        /// Checks run in a fixed order: detail file path, then the mode-specific values, then
        /// textBoxL0. The first failure shows a message and keeps the dialog open.
        /// </summary>
        private void picOK_Click(object sender, EventArgs e)
        {
            if (checkBox1.Checked)
            {
                if (textBox1.Text == "")
                {
                    MessageBox.Show(QSurvey.Properties.Resources.LineStake_RightFilePath);
                    return;
                }
                // The path needs a backslash, and the part before the last one must be an existing
                // directory; for example "\Storage\a.txt" checks "\Storage".
                int i = textBox1.Text.LastIndexOf("\\");
                if (i < 0)
                {
                    MessageBox.Show(QSurvey.Properties.Resources.LineStake_RightFilePath);
                    return;
                }
                string pathName = textBox1.Text.Substring(0, i);
                if (!System.IO.Directory.Exists(pathName))
                {
                    MessageBox.Show(QSurvey.Properties.Resources.LineStake_RightFilePath);
                    return;
                }
                // ".txt" only has to appear after the first character, not necessarily at the end.
                if (textBox1.Text.LastIndexOf(".txt") <= 0)
                {
                    MessageBox.Show(QSurvey.Properties.Resources.LineStake_RightFilePath);
                    return;
                }
                // The global path is written before the later checks, so it is kept even if a
                // later check rejects the input.
                CGbParas.m_LSdtlFilePath = textBox1.Text;

            }
            else
            {
                CGbParas.m_LSdtlFilePath = string.Empty;
            }
            if (rb2Point.Checked)
            {
                if (tbPt1Name.Text.Length == 0 || tbPt2Name.Text.Length == 0)
                {
                    MessageBox.Show(QSurvey.Properties.Resources.LineStake_Value);
                    return;
                }

                if ((m_X == 0 && m_Y == 0) || (m_X2 == 0 && m_Y2 == 0))
                {
                    MessageBox.Show(QSurvey.Properties.Resources.LineStake_Value);
                    return;
                }
                m_K1 = 0;
                m_K2 = 0;
                m_S = 0;
                // The distance and azimuth are both taken from point 1 toward point 2.
                m_LS = Geometry.Distance(m_X, m_Y, m_X2, m_Y2);
                m_Direct = -1;
                double a = Geometry.GetAzimuth(m_X, m_Y, m_X2, m_Y2);
                m_A = a;
            }
            else
            {
                try
                {
                    m_A = Double.Parse(this.tbAzi.Text);
                }
                catch
                {
                    MessageBox.Show(QSurvey.Properties.Resources.Demo_WrongValue);
                    return;
                }
            }

            // The mode and names are stored before m_S is parsed, so a bad value in textBoxL0
            // still leaves them updated.
            m_rdoType = (rb2Point.Checked == true) ? (byte)0 : (byte)1;
            m_pt1 = this.tbPt1Name.Text;
            m_pt2 = this.tbPt2Name.Text;
            try
            {
                m_S = Double.Parse(this.textBoxL0.Text);
            }
            catch
            {
                MessageBox.Show(QSurvey.Properties.Resources.Demo_WrongValue);
                m_S = 0;
                return;
            }

            //在关闭时隐藏
            Win32Wrap.ShowSystemIM(false);
            // Setting DialogResult ends ShowDialog with OK.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// For a modal dialog, Close returns Cancel, but fields already changed by getxy or the
        /// point list keep their new values.
        /// </summary>
        private void picClose_Click(object sender, EventArgs e)
        {
            //在关闭时隐藏
            Win32Wrap.ShowSystemIM(false);
            this.Close();
        }

        private void picInput_Click(object sender, EventArgs e)
        {
            _bKeyBoard = (_bKeyBoard == true) ? false : true;
            Win32Wrap.ShowSystemIM(_bKeyBoard);
        }

        /// <summary>
        /// Only fills textBox1; checkBox1 must still be checked for OK to use the path.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            saveFileDialog.Filter = QSurvey.Properties.Resources.Form_250_Export_Ti1;
            saveFileDialog.InitialDirectory = CGbParas.rootPrjPath;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // A name without ".txt" after its first character gets the extension added, so
                // "\a\b" becomes "\a\b.txt".
                if (saveFileDialog.FileName.LastIndexOf(".txt") <= 0)
                {                    
                    textBox1.Text = saveFileDialog.FileName + ".txt";
                }
                else
                {
                    textBox1.Text = saveFileDialog.FileName;                    
                }
            }
        }               

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text and layout come from the form's resources; rb2Point starts checked, and the Load
        /// and click handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmLineStake));
            this.label5 = new System.Windows.Forms.Label();
            this.txtSplit = new System.Windows.Forms.TextBox();
            this.tbPt1Name = new System.Windows.Forms.TextBox();
            this.tbPt2Name = new System.Windows.Forms.TextBox();
            this.tbAzi = new System.Windows.Forms.TextBox();
            this.textBoxL0 = new System.Windows.Forms.TextBox();
            this.lbPt2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lbAzi = new System.Windows.Forms.Label();
            this.rbPtnAzi = new System.Windows.Forms.RadioButton();
            this.rb2Point = new System.Windows.Forms.RadioButton();
            this.label10 = new System.Windows.Forms.Label();
            this.btPt2 = new System.Windows.Forms.Button();
            this.btPt1 = new System.Windows.Forms.Button();
            this.btnEnter1 = new System.Windows.Forms.Button();
            this.btnEnter2 = new System.Windows.Forms.Button();
            this.picOK = new System.Windows.Forms.PictureBox();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.picInput = new System.Windows.Forms.PictureBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // txtSplit
            // 
            resources.ApplyResources(this.txtSplit, "txtSplit");
            this.txtSplit.BackColor = System.Drawing.Color.Gray;
            this.txtSplit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSplit.Name = "txtSplit";
            // 
            // tbPt1Name
            // 
            resources.ApplyResources(this.tbPt1Name, "tbPt1Name");
            this.tbPt1Name.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tbPt1Name.Name = "tbPt1Name";
            // 
            // tbPt2Name
            // 
            resources.ApplyResources(this.tbPt2Name, "tbPt2Name");
            this.tbPt2Name.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tbPt2Name.Name = "tbPt2Name";
            // 
            // tbAzi
            // 
            resources.ApplyResources(this.tbAzi, "tbAzi");
            this.tbAzi.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tbAzi.Name = "tbAzi";
            // 
            // textBoxL0
            // 
            resources.ApplyResources(this.textBoxL0, "textBoxL0");
            this.textBoxL0.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.textBoxL0.Name = "textBoxL0";
            // 
            // lbPt2
            // 
            resources.ApplyResources(this.lbPt2, "lbPt2");
            this.lbPt2.Name = "lbPt2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lbAzi
            // 
            resources.ApplyResources(this.lbAzi, "lbAzi");
            this.lbAzi.Name = "lbAzi";
            // 
            // rbPtnAzi
            // 
            resources.ApplyResources(this.rbPtnAzi, "rbPtnAzi");
            this.rbPtnAzi.Name = "rbPtnAzi";
            this.rbPtnAzi.TabStop = false;
            // 
            // rb2Point
            // 
            resources.ApplyResources(this.rb2Point, "rb2Point");
            this.rb2Point.Checked = true;
            this.rb2Point.Name = "rb2Point";
            this.rb2Point.CheckedChanged += new System.EventHandler(this.rb2Point_CheckedChanged);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // btPt2
            // 
            resources.ApplyResources(this.btPt2, "btPt2");
            this.btPt2.Name = "btPt2";
            this.btPt2.Click += new System.EventHandler(this.btPt2_Click);
            // 
            // btPt1
            // 
            resources.ApplyResources(this.btPt1, "btPt1");
            this.btPt1.Name = "btPt1";
            this.btPt1.Click += new System.EventHandler(this.btPt1_Click);
            // 
            // btnEnter1
            // 
            resources.ApplyResources(this.btnEnter1, "btnEnter1");
            this.btnEnter1.Name = "btnEnter1";
            this.btnEnter1.Click += new System.EventHandler(this.btnEnter1_Click);
            // 
            // btnEnter2
            // 
            resources.ApplyResources(this.btnEnter2, "btnEnter2");
            this.btnEnter2.Name = "btnEnter2";
            this.btnEnter2.Click += new System.EventHandler(this.btnEnter2_Click);
            // 
            // picOK
            // 
            resources.ApplyResources(this.picOK, "picOK");
            this.picOK.Name = "picOK";
            this.picOK.Click += new System.EventHandler(this.picOK_Click);
            // 
            // picClose
            // 
            resources.ApplyResources(this.picClose, "picClose");
            this.picClose.Name = "picClose";
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // picInput
            // 
            resources.ApplyResources(this.picInput, "picInput");
            this.picInput.Name = "picInput";
            this.picInput.Click += new System.EventHandler(this.picInput_Click);
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // FrmLineStake
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picInput);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.btnEnter2);
            this.Controls.Add(this.btnEnter1);
            this.Controls.Add(this.tbPt1Name);
            this.Controls.Add(this.tbPt2Name);
            this.Controls.Add(this.tbAzi);
            this.Controls.Add(this.textBoxL0);
            this.Controls.Add(this.lbPt2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbAzi);
            this.Controls.Add(this.rbPtnAzi);
            this.Controls.Add(this.rb2Point);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.btPt2);
            this.Controls.Add(this.btPt1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtSplit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmLineStake";
            this.Load += new System.EventHandler(this.LineStake_Load);
            this.ResumeLayout(false);
        }

    }
}
