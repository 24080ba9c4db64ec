/*
 * Builds one dictionary feature entry from a trimmed name, a note, a type picked by the three
 * radio buttons and a comma-separated sign. GetTypeSign assembles that sign from the visible
 * panel's controls and the shared _Color and _FillColor. The three-argument constructor sets the
 * owner, the dictionary path and the control defaults. The radio buttons switch between three
 * overlapping panels, and colour picks and width edits repaint the line and area previews. On OK
 * the name is checked against the owner's names, the entry is rewritten in place through
 * CReadDicFile (alter) or appended through CEditDicFile (new), and then the owner reloads its
 * dictionary.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QSurvey.Properties;
using QUADATIA.StaticMethod;

namespace QSurvey
{
    /// <summary>
    /// 编码库特征（码）的新建与修改：名称、说明、类型（点Pot、线Line、面Region）和符号（Sign，以','分隔：
    /// 点为形状,序号,大小,R,G,B，线为线型,线宽,R,G,B，面为线型,线宽,R,G,B,填充,R,G,B）。FrmDicMain opens it
    /// modally to add a feature (NewFeature: OK with feaName set) or modelessly to alter one (AlterData
    /// fills the controls and the _ fields after Show); OK writes the dictionary and reloads the owner.
    /// </summary>
    public class FrmDicFea : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.Label lblName;
        public System.Windows.Forms.TextBox txtFeaName;
        private System.Windows.Forms.Label lblNote;
        public System.Windows.Forms.TextBox txtFeaNote;
        public System.Windows.Forms.RadioButton radioButton1;
        public System.Windows.Forms.RadioButton radioButton2;
        public System.Windows.Forms.RadioButton radioButton3;
        private System.Windows.Forms.Panel panel_Point;
        private System.Windows.Forms.Label lblPicFile;
        public System.Windows.Forms.ComboBox comboBox_PicFile;
        private System.Windows.Forms.Label lblPointSize;
        public System.Windows.Forms.ComboBox comboBox_PointSize;
        private System.Windows.Forms.Label lblPointColor;
        public System.Windows.Forms.Button button_PointColor;
        private System.Windows.Forms.Panel panel_Line;
        private System.Windows.Forms.Label lblLineType;
        public System.Windows.Forms.ComboBox comboBox_LineType;
        private System.Windows.Forms.Label lblLineWidth;
        public System.Windows.Forms.ComboBox comboBox_LineWidth;
        private System.Windows.Forms.Label lblLineColor;
        public System.Windows.Forms.Button button_LineColor;
        public System.Windows.Forms.Panel panel_PreLine;
        private System.Windows.Forms.Panel panel_Area;
        private System.Windows.Forms.Label lblAreaType;
        public System.Windows.Forms.ComboBox comboBox_AreaType;
        public System.Windows.Forms.ComboBox comboBox_AreaWidth;
        private System.Windows.Forms.Label lblAreaColorOut;
        public System.Windows.Forms.Button button_AreaColorOut;
        private System.Windows.Forms.Label lblFillType;
        public System.Windows.Forms.ComboBox comboBox_FillType;
        public System.Windows.Forms.Button button_AreaColorIn;
        public System.Windows.Forms.Panel panel_PreArea;

        /// <summary>
        /// 特征名称、说明和唯一标记属性（OK时有效）
        /// </summary>
        public string feaName;
        public string feaNotes;
        public string feaMarkOne;
        /// <summary>
        /// true 修改第alterIndex个特征，false 新建
        /// </summary>
        public bool isAlter;
        /// <summary>
        /// The index is -1 until the owner sets the entry to alter; picOK_Click passes it to
        /// CReadDicFile only when isAlter is true.
        /// </summary>
        public int alterIndex = -1;
        /// <summary>
        /// 正由已存符号填写控件（此时选择符号不重置序号）
        /// </summary>
        public bool _AlterInSign;
        /// <summary>
        /// _PointType and _PointIndex are the first two parts of a point sign. _Size is the
        /// fallback size when the size box does not hold an integer.
        /// </summary>
        public string _PointType = "Circle";
        public string _OldPointType = "Circle";
        public int _PointIndex;
        public int _Size = 6;
        /// <summary>
        /// _Color is one colour shared by the point, line and outline buttons; _FillColor is used
        /// only for the area fill.
        /// </summary>
        public Color _Color = Color.Red;
        public Color _FillColor = Color.White;
        /// <summary>
        /// 是否画符号预览
        /// </summary>
        public bool _DrawOrNot;

        /// <summary>
        /// m_Parent is set only by the three-argument constructor, and picOK_Click reads it for the
        /// name list and the reload.
        /// </summary>
        private FrmDicMain m_Parent;
        private string m_dicPath;
        /// <summary>
        /// m_edDic appends new features, while an altered feature goes through a fresh CReadDicFile
        /// on m_dicPath.
        /// </summary>
        private CEditDicFile m_edDic;

        public FrmDicFea()
        {
            InitializeComponent();
            CHotKey hotKey = new CHotKey(this, true);
            hotKey.HotKeyMap.Add(Keys.Escape, new EventHandler(picClose_Click));
            hotKey.HotKeyMap.Add(Keys.Enter, new EventHandler(picOK_Click));
            this.picOK.Image = Resources.OK;
            this.picClose.Image = Resources.cancel;
        }

        /// <summary>
        /// With lyrEditAtt (a dictionary opened for a layer) the name and type stay as they are;
        /// only the note and symbol change.
        /// </summary>
        public FrmDicFea(bool lyrEditAtt, ref FrmDicMain dic, string dicPath)
            : this()
        {
            m_Parent = dic;
            m_dicPath = dicPath;
            m_edDic = new CEditDicFile(dicPath);
            if (lyrEditAtt)
            {
                this.txtFeaName.Enabled = false;
                this.radioButton1.Enabled = this.radioButton2.Enabled = this.radioButton3.Enabled = false;
            }
            // Selecting index 0 fires comboBox_PicFile_SelectedIndexChanged with _AlterInSign
            // false, which sets _PointType to Circle and _PointIndex to 0.
            this.comboBox_PicFile.SelectedIndex = 0;
            // The size box starts at _Size, which is 6 and is also one of its listed items.
            this.comboBox_PointSize.Text = _Size.ToString();
            this.comboBox_LineType.SelectedIndex = 0;
            this.comboBox_LineWidth.Text = "1";
            this.comboBox_AreaType.SelectedIndex = 0;
            this.comboBox_AreaWidth.Text = "1";
            this.comboBox_FillType.Text = "0";
            this.button_PointColor.BackColor = this.button_LineColor.BackColor = this.button_AreaColorOut.BackColor = _Color;
            this.button_AreaColorIn.BackColor = _FillColor;
            // radioButton1 was checked in InitializeComponent before its handler was attached, so
            // this call is what first hides the line and area panels.
            radioButton_CheckedChanged(this, EventArgs.Empty);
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
            this.lblName = new System.Windows.Forms.Label();
            this.txtFeaName = new System.Windows.Forms.TextBox();
            this.lblNote = new System.Windows.Forms.Label();
            this.txtFeaNote = new System.Windows.Forms.TextBox();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.panel_Point = new System.Windows.Forms.Panel();
            this.lblPicFile = new System.Windows.Forms.Label();
            this.comboBox_PicFile = new System.Windows.Forms.ComboBox();
            this.lblPointSize = new System.Windows.Forms.Label();
            this.comboBox_PointSize = new System.Windows.Forms.ComboBox();
            this.lblPointColor = new System.Windows.Forms.Label();
            this.button_PointColor = new System.Windows.Forms.Button();
            this.panel_Line = new System.Windows.Forms.Panel();
            this.lblLineType = new System.Windows.Forms.Label();
            this.comboBox_LineType = new System.Windows.Forms.ComboBox();
            this.lblLineWidth = new System.Windows.Forms.Label();
            this.comboBox_LineWidth = new System.Windows.Forms.ComboBox();
            this.lblLineColor = new System.Windows.Forms.Label();
            this.button_LineColor = new System.Windows.Forms.Button();
            this.panel_PreLine = new System.Windows.Forms.Panel();
            this.panel_Area = new System.Windows.Forms.Panel();
            this.lblAreaType = new System.Windows.Forms.Label();
            this.comboBox_AreaType = new System.Windows.Forms.ComboBox();
            this.comboBox_AreaWidth = new System.Windows.Forms.ComboBox();
            this.lblAreaColorOut = new System.Windows.Forms.Label();
            this.button_AreaColorOut = new System.Windows.Forms.Button();
            this.lblFillType = new System.Windows.Forms.Label();
            this.comboBox_FillType = new System.Windows.Forms.ComboBox();
            this.button_AreaColorIn = new System.Windows.Forms.Button();
            this.panel_PreArea = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(4, 4);
            this.lblTitle.Size = new System.Drawing.Size(180, 20);
            this.lblTitle.Text = Resources.DicFea_AttType;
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
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(8, 36);
            this.lblName.Size = new System.Drawing.Size(60, 20);
            this.lblName.Text = "Name";
            // 
            // txtFeaName
            // 
            this.txtFeaName.Location = new System.Drawing.Point(70, 34);
            this.txtFeaName.Size = new System.Drawing.Size(160, 21);
            this.txtFeaName.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtFeaName.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // lblNote
            // 
            this.lblNote.Location = new System.Drawing.Point(8, 62);
            this.lblNote.Size = new System.Drawing.Size(60, 20);
            this.lblNote.Text = "Note";
            // 
            // txtFeaNote
            // 
            this.txtFeaNote.Location = new System.Drawing.Point(70, 60);
            this.txtFeaNote.Size = new System.Drawing.Size(160, 21);
            this.txtFeaNote.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtFeaNote.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // radioButton1
            // 
            this.radioButton1.Checked = true;
            this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            this.radioButton1.Location = new System.Drawing.Point(8, 88);
            this.radioButton1.Size = new System.Drawing.Size(72, 20);
            this.radioButton1.Text = "Point";
            // 
            // radioButton2
            // 
            this.radioButton2.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            this.radioButton2.Location = new System.Drawing.Point(82, 88);
            this.radioButton2.Size = new System.Drawing.Size(72, 20);
            this.radioButton2.Text = "Line";
            // 
            // radioButton3
            // 
            this.radioButton3.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            this.radioButton3.Location = new System.Drawing.Point(156, 88);
            this.radioButton3.Size = new System.Drawing.Size(76, 20);
            this.radioButton3.Text = "Polygon";
            // 
            // panel_Point
            // 
            this.panel_Point.Location = new System.Drawing.Point(0, 112);
            this.panel_Point.Size = new System.Drawing.Size(240, 150);
            this.panel_Point.Controls.Add(this.button_PointColor);
            this.panel_Point.Controls.Add(this.lblPointColor);
            this.panel_Point.Controls.Add(this.comboBox_PointSize);
            this.panel_Point.Controls.Add(this.lblPointSize);
            this.panel_Point.Controls.Add(this.comboBox_PicFile);
            this.panel_Point.Controls.Add(this.lblPicFile);
            // 
            // lblPicFile
            // 
            this.lblPicFile.Location = new System.Drawing.Point(8, 6);
            this.lblPicFile.Size = new System.Drawing.Size(80, 20);
            this.lblPicFile.Text = Resources.DicFea_Sign;
            // 
            // comboBox_PicFile
            // 
            this.comboBox_PicFile.Items.Add("Circle");
            this.comboBox_PicFile.Items.Add("Cross");
            this.comboBox_PicFile.Items.Add("Square");
            this.comboBox_PicFile.Items.Add("XForking");
            this.comboBox_PicFile.Items.Add("Images");
            this.comboBox_PicFile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_PicFile.SelectedIndexChanged += new System.EventHandler(this.comboBox_PicFile_SelectedIndexChanged);
            this.comboBox_PicFile.Location = new System.Drawing.Point(90, 4);
            this.comboBox_PicFile.Size = new System.Drawing.Size(140, 22);
            // 
            // lblPointSize
            // 
            this.lblPointSize.Location = new System.Drawing.Point(8, 34);
            this.lblPointSize.Size = new System.Drawing.Size(80, 20);
            this.lblPointSize.Text = "Size";
            // 
            // comboBox_PointSize
            // 
            this.comboBox_PointSize.Items.Add("4");
            this.comboBox_PointSize.Items.Add("6");
            this.comboBox_PointSize.Items.Add("8");
            this.comboBox_PointSize.Items.Add("10");
            this.comboBox_PointSize.Items.Add("12");
            this.comboBox_PointSize.Location = new System.Drawing.Point(90, 32);
            this.comboBox_PointSize.Size = new System.Drawing.Size(140, 22);
            // 
            // lblPointColor
            // 
            this.lblPointColor.Location = new System.Drawing.Point(8, 62);
            this.lblPointColor.Size = new System.Drawing.Size(80, 20);
            this.lblPointColor.Text = "Colour";
            // 
            // button_PointColor
            // 
            this.button_PointColor.Click += new System.EventHandler(this.button_Color_Click);
            this.button_PointColor.Location = new System.Drawing.Point(90, 60);
            this.button_PointColor.Size = new System.Drawing.Size(140, 22);
            // 
            // panel_Line
            // 
            this.panel_Line.Location = new System.Drawing.Point(0, 112);
            this.panel_Line.Size = new System.Drawing.Size(240, 150);
            this.panel_Line.Controls.Add(this.panel_PreLine);
            this.panel_Line.Controls.Add(this.button_LineColor);
            this.panel_Line.Controls.Add(this.lblLineColor);
            this.panel_Line.Controls.Add(this.comboBox_LineWidth);
            this.panel_Line.Controls.Add(this.lblLineWidth);
            this.panel_Line.Controls.Add(this.comboBox_LineType);
            this.panel_Line.Controls.Add(this.lblLineType);
            // 
            // lblLineType
            // 
            this.lblLineType.Location = new System.Drawing.Point(8, 6);
            this.lblLineType.Size = new System.Drawing.Size(80, 20);
            this.lblLineType.Text = "Type";
            // 
            // comboBox_LineType
            // 
            this.comboBox_LineType.Items.Add("0");
            this.comboBox_LineType.Items.Add("1");
            this.comboBox_LineType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_LineType.Location = new System.Drawing.Point(90, 4);
            this.comboBox_LineType.Size = new System.Drawing.Size(140, 22);
            // 
            // lblLineWidth
            // 
            this.lblLineWidth.Location = new System.Drawing.Point(8, 34);
            this.lblLineWidth.Size = new System.Drawing.Size(80, 20);
            this.lblLineWidth.Text = "Width";
            // 
            // comboBox_LineWidth
            // 
            this.comboBox_LineWidth.Items.Add("1");
            this.comboBox_LineWidth.Items.Add("2");
            this.comboBox_LineWidth.Items.Add("3");
            this.comboBox_LineWidth.Items.Add("4");
            this.comboBox_LineWidth.Items.Add("5");
            this.comboBox_LineWidth.TextChanged += new System.EventHandler(this.Preview_Changed);
            this.comboBox_LineWidth.Location = new System.Drawing.Point(90, 32);
            this.comboBox_LineWidth.Size = new System.Drawing.Size(140, 22);
            // 
            // lblLineColor
            // 
            this.lblLineColor.Location = new System.Drawing.Point(8, 62);
            this.lblLineColor.Size = new System.Drawing.Size(80, 20);
            this.lblLineColor.Text = "Colour";
            // 
            // button_LineColor
            // 
            this.button_LineColor.Click += new System.EventHandler(this.button_Color_Click);
            this.button_LineColor.Location = new System.Drawing.Point(90, 60);
            this.button_LineColor.Size = new System.Drawing.Size(140, 22);
            // 
            // panel_PreLine
            // 
            this.panel_PreLine.BackColor = System.Drawing.Color.White;
            this.panel_PreLine.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_PreLine_Paint);
            this.panel_PreLine.Location = new System.Drawing.Point(8, 90);
            this.panel_PreLine.Size = new System.Drawing.Size(224, 40);
            // 
            // panel_Area
            // 
            this.panel_Area.Location = new System.Drawing.Point(0, 112);
            this.panel_Area.Size = new System.Drawing.Size(240, 150);
            this.panel_Area.Controls.Add(this.panel_PreArea);
            this.panel_Area.Controls.Add(this.button_AreaColorIn);
            this.panel_Area.Controls.Add(this.comboBox_FillType);
            this.panel_Area.Controls.Add(this.lblFillType);
            this.panel_Area.Controls.Add(this.button_AreaColorOut);
            this.panel_Area.Controls.Add(this.lblAreaColorOut);
            this.panel_Area.Controls.Add(this.comboBox_AreaWidth);
            this.panel_Area.Controls.Add(this.comboBox_AreaType);
            this.panel_Area.Controls.Add(this.lblAreaType);
            // 
            // lblAreaType
            // 
            this.lblAreaType.Location = new System.Drawing.Point(8, 6);
            this.lblAreaType.Size = new System.Drawing.Size(80, 20);
            this.lblAreaType.Text = "Type";
            // 
            // comboBox_AreaType
            // 
            this.comboBox_AreaType.Items.Add("0");
            this.comboBox_AreaType.Items.Add("1");
            this.comboBox_AreaType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_AreaType.Location = new System.Drawing.Point(90, 4);
            this.comboBox_AreaType.Size = new System.Drawing.Size(60, 22);
            // 
            // comboBox_AreaWidth
            // 
            this.comboBox_AreaWidth.Items.Add("1");
            this.comboBox_AreaWidth.Items.Add("2");
            this.comboBox_AreaWidth.Items.Add("3");
            this.comboBox_AreaWidth.Items.Add("4");
            this.comboBox_AreaWidth.Items.Add("5");
            this.comboBox_AreaWidth.TextChanged += new System.EventHandler(this.Preview_Changed);
            this.comboBox_AreaWidth.Location = new System.Drawing.Point(170, 4);
            this.comboBox_AreaWidth.Size = new System.Drawing.Size(60, 22);
            // 
            // lblAreaColorOut
            // 
            this.lblAreaColorOut.Location = new System.Drawing.Point(8, 34);
            this.lblAreaColorOut.Size = new System.Drawing.Size(80, 20);
            this.lblAreaColorOut.Text = "Outline";
            // 
            // button_AreaColorOut
            // 
            this.button_AreaColorOut.Click += new System.EventHandler(this.button_Color_Click);
            this.button_AreaColorOut.Location = new System.Drawing.Point(90, 32);
            this.button_AreaColorOut.Size = new System.Drawing.Size(140, 22);
            // 
            // lblFillType
            // 
            this.lblFillType.Location = new System.Drawing.Point(8, 62);
            this.lblFillType.Size = new System.Drawing.Size(80, 20);
            this.lblFillType.Text = "Fill";
            // 
            // comboBox_FillType
            // 
            this.comboBox_FillType.Items.Add("0");
            this.comboBox_FillType.Items.Add("1");
            this.comboBox_FillType.Location = new System.Drawing.Point(90, 60);
            this.comboBox_FillType.Size = new System.Drawing.Size(60, 22);
            // 
            // button_AreaColorIn
            // 
            this.button_AreaColorIn.Click += new System.EventHandler(this.button_Color_Click);
            this.button_AreaColorIn.Location = new System.Drawing.Point(170, 60);
            this.button_AreaColorIn.Size = new System.Drawing.Size(60, 22);
            // 
            // panel_PreArea
            // 
            this.panel_PreArea.BackColor = System.Drawing.Color.White;
            this.panel_PreArea.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_PreArea_Paint);
            this.panel_PreArea.Location = new System.Drawing.Point(8, 90);
            this.panel_PreArea.Size = new System.Drawing.Size(224, 40);
            // 
            // FrmDicFea
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.panel_Area);
            this.Controls.Add(this.panel_Line);
            this.Controls.Add(this.panel_Point);
            this.Controls.Add(this.radioButton3);
            this.Controls.Add(this.radioButton2);
            this.Controls.Add(this.radioButton1);
            this.Controls.Add(this.txtFeaNote);
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.txtFeaName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmDicFea";
            this.Text = Resources.DicFea_AttType;
            this.ResumeLayout(false);
        }

        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            // The three panels share one location and size, so the checked button's panel is the
            // one seen. Each call recomputes all three, and a switch fires this for both the
            // unchecked and the checked button with the same end state.
            this.panel_Point.Visible = this.radioButton1.Checked;
            this.panel_Line.Visible = this.radioButton2.Checked;
            this.panel_Area.Visible = this.radioButton3.Checked;
        }

        /// <summary>
        /// A symbol chosen by hand starts at its first picture; while AlterData fills the controls
        /// (_AlterInSign) the stored index stays.
        /// </summary>
        private void comboBox_PicFile_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when the selection is cleared, and that case changes nothing.
            if (!_AlterInSign && this.comboBox_PicFile.SelectedIndex >= 0)
            {
                _PointType = (string)this.comboBox_PicFile.SelectedItem;
                _PointIndex = 0;
            }
        }

        /// <summary>
        /// The fill colour has its own button; every other colour button sets the symbol colour.
        /// </summary>
        private void button_Color_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            using (ColorDialog dlg = new ColorDialog())
            {
                // The colour dialog opens on the colour that the pressed button stands for.
                dlg.Color = (button == this.button_AreaColorIn) ? _FillColor : _Color;
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    // Cancelling returns before _DrawOrNot is set, so a cancelled pick never turns
                    // the previews on.
                    return;
                }
                if (button == this.button_AreaColorIn)
                {
                    _FillColor = dlg.Color;
                }
                else
                {
                    _Color = dlg.Color;
                    // One _Color backs the point, line and outline symbols, so all three buttons
                    // are repainted with it.
                    this.button_PointColor.BackColor = this.button_LineColor.BackColor = this.button_AreaColorOut.BackColor = _Color;
                }
                button.BackColor = dlg.Color;
            }
            _DrawOrNot = true;
            this.panel_PreLine.Invalidate();
            this.panel_PreArea.Invalidate();
        }

        private void Preview_Changed(object sender, EventArgs e)
        {
            this.panel_PreLine.Invalidate();
            this.panel_PreArea.Invalidate();
        }

        private static int PenWidth(ComboBox box)
        {
            int width;
            // Any text that is not a positive integer gives 1, e.g. "3" gives 3, while "", "0" and
            // "x" give 1. The previews and the sign use the same rule.
            return int.TryParse(box.Text, out width) && width > 0 ? width : 1;
        }

        private void panel_PreLine_Paint(object sender, PaintEventArgs e)
        {
            if (_DrawOrNot)
            {
                using (Pen pen = new Pen(_Color, PenWidth(this.comboBox_LineWidth)))
                {
                    // In the 224 by 40 preview this draws a line from (10, 20) to (214, 20).
                    e.Graphics.DrawLine(pen, 10, this.panel_PreLine.Height / 2, this.panel_PreLine.Width - 10, this.panel_PreLine.Height / 2);
                }
            }
        }

        private void panel_PreArea_Paint(object sender, PaintEventArgs e)
        {
            if (_DrawOrNot)
            {
                Rectangle rect = new Rectangle(10, 6, this.panel_PreArea.Width - 20, this.panel_PreArea.Height - 12);
                using (SolidBrush brush = new SolidBrush(_FillColor))
                {
                    // The fill is painted before the outline so the border stays on top; in the
                    // 224 by 40 panel the rectangle is 204 by 28 at (10, 6).
                    e.Graphics.FillRectangle(brush, rect);
                }
                using (Pen pen = new Pen(_Color, PenWidth(this.comboBox_AreaWidth)))
                {
                    e.Graphics.DrawRectangle(pen, rect);
                }
            }
        }

        private static string Rgb(Color color)
        {
            // Color.Red gives "255,0,0"; the alpha channel is not stored.
            return color.R.ToString() + "," + color.G.ToString() + "," + color.B.ToString();
        }

        /// <summary>
        /// The type and symbol as the dictionary stores them (CReadDicFile and FrmDicMain.AlterData read them).
        /// </summary>
        private void GetTypeSign(out string type, out string sign)
        {
            if (this.radioButton2.Checked)
            {
                type = "Line";
                // Math.Max turns an empty selection (-1) into type 0. With type 0, width "2" and
                // red this gives "0,2,255,0,0".
                sign = Math.Max(0, this.comboBox_LineType.SelectedIndex).ToString() + "," + PenWidth(this.comboBox_LineWidth).ToString() + "," + Rgb(_Color);
            }
            else if (this.radioButton3.Checked)
            {
                type = "Region";
                // A region sign has nine parts: type, width, outline RGB, fill text ("0" when
                // empty) and fill RGB. The defaults give "0,1,255,0,0,0,255,255,255".
                sign = Math.Max(0, this.comboBox_AreaType.SelectedIndex).ToString() + "," + PenWidth(this.comboBox_AreaWidth).ToString() + "," + Rgb(_Color)
                    + "," + (this.comboBox_FillType.Text == string.Empty ? "0" : this.comboBox_FillType.Text) + "," + Rgb(_FillColor);
            }
            else
            {
                type = "Pot";
                int size;
                // A size that is not an integer falls back to _Size, so the defaults give
                // "Circle,0,6,255,0,0".
                if (!int.TryParse(this.comboBox_PointSize.Text, out size))
                {
                    size = _Size;
                }
                sign = _PointType + "," + _PointIndex.ToString() + "," + size.ToString() + "," + Rgb(_Color);
            }
        }

        /// <summary>
        /// A new feature's name must not be one the dictionary has (the owner's FeaName, from
        /// GetAllName; AlterData takes the altered one out of it first).
        /// </summary>
        private void picOK_Click(object sender, EventArgs e)
        {
            string name = this.txtFeaName.Text.Trim();
            // The trimmed name must be non-empty and must not contain ';'. The note is kept
            // exactly as typed.
            if (name == string.Empty || name.IndexOf(';') >= 0)
            {
                MessageBox.Show(Resources.Dic_WrongAttName);
                return;
            }
            // A clash shows a message and leaves the dialog open with nothing written.
            if (m_Parent.FeaName.Contains(name))
            {
                MessageBox.Show(Resources.DicFea_SameFea);
                return;
            }
            string type, sign;
            GetTypeSign(out type, out sign);
            feaName = name;
            feaNotes = this.txtFeaNote.Text;
            if (isAlter)
            {
                CReadDicFile rdDic = new CReadDicFile(m_dicPath);
                // MarkOne and MarkTwo are read from the stored entry and written back as they
                // were, so only the name, notes, type and sign change.
                feaMarkOne = rdDic.FeaInnerTxtByIndex(alterIndex, "MarkOne");
                rdDic.AlterFeaValue(alterIndex, feaName, feaNotes, type, sign, feaMarkOne, rdDic.FeaInnerTxtByIndex(alterIndex, "MarkTwo"));
            }
            else
            {
                feaMarkOne = string.Empty;
                // A new entry starts with both mark attributes empty.
                m_edDic.WriteDicFile(feaName, feaNotes, type, sign, feaMarkOne, string.Empty);
            }
            // The owner reloads after the write, so its list and name set include the change
            // before this dialog closes.
            m_Parent.OpenDictionary();
            this.DialogResult = DialogResult.OK;
            // AlterData shows the dialog without waiting, so it closes itself.
            this.Close();
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            // Cancel writes nothing to the dictionary.
            this.DialogResult = DialogResult.Cancel;
        }

        private void txt_GotFocus(object sender, EventArgs e)
        {
            // Both text boxes switch ShowSystemIM on while focused and off when they leave.
            Win32Wrap.ShowSystemIM(true);
        }

        private void txt_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }
    }
}
