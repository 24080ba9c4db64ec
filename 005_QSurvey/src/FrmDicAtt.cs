/*
 * Builds a modal dialog that defines one attribute of a code-library layer or edits an existing
 * one. The user picks one of eight types in cboType. cboType_SelectedIndexChanged shows the
 * matching editor panel. On confirm, selectType turns the chosen index and the panel's inputs into
 * a type code, a default value, a length (_AL) and a number of decimal places (_AP), all kept as
 * strings. btnOK_Click confirms every type except the menu type; button_OK_Click confirms the menu
 * type, whose entries are built in listBox1. In add mode the results are left in the public
 * fields. In alter mode they are written through rdDic.AlterAttValue and the parent then reloads.
 * WriteEMark keeps the layer's single EMARK value in step with checkBox_Mark.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QSurvey.Code;
using QUADATIA.StaticMethod;
using QSurvey.Properties;

namespace QSurvey
{
    public partial class FrmDicAtt : Form
    {
        
        /// <summary>
        /// _AName, _ANotes, _Default, _AutoStepLength, _AL and _AP hold the attribute being built.
        /// In alter mode they are passed in that order to rdDic.AlterAttValue, with lengths and
        /// decimal places carried as text such as "27".
        /// </summary>
        public string _AName;
        public string _ANotes;
        public string _Default;
        public string _AutoStepLength;
        /// <summary>
        /// Starts empty. The add-mode constructor sets it to "27", and selectType overwrites it for
        /// each type. The menu path then raises it to the length of the longest entry.
        /// </summary>
        public string _AL = "";
        /// <summary>
        /// Type code set only by selectType; both OK handlers copy it into _ANotes right after
        /// calling selectType.
        /// </summary>
        string strType = "";
        public string _AP;
        /// <summary>
        /// Picks the branch in both OK handlers. False builds a new attribute and only fills
        /// fields. True writes the change into the library at once. The add-mode constructor forces
        /// it to false.
        /// </summary>
        public bool _AlterValue;
        /// <summary>
        /// Attribute position passed as the second argument to AlterAttValue, after
        /// attIndexofFeaIndex.
        /// </summary>
        public int _AlterIndex;
        public string _AlterPath;
        /// <summary>
        /// WriteEMark compares this with the feature's current EMARK value to tell whether the
        /// attribute being edited is the one that holds the mark.
        /// </summary>
        public String _AlterMarkName;
        private bool _MenuAddOrAlter = true;	//菜单属性增加或者修改状态：true增加，false修改
        private string _MarkOne = "";	//当前标记的唯一属性
        private bool _InMenuDefault = false;	//正在改写菜单默认项
        public int attIndexofFeaIndex = -1;	//修改属性时属性所在层FeaIndex下的属性索引值

        private FrmDicMain m_Parent;	//编码库主窗体
        private Code.CReadDicFile rdDic;	//编码库操作对象
        Code.CEditDicFile edDic;  //编码库操作对象

        /// <summary>
        /// When lyrEditAtt is true, the controls that fix an attribute's identity and storage are
        /// disabled (delete, type, name, numeric default, data length, decimal places, text
        /// length), and the public fields keep whatever values they already have. When it is false,
        /// the dialog prepares a blank numeric attribute with length 27 and 3 decimal places.
        /// </summary>
        public FrmDicAtt(bool lyrEditAtt, ref FrmDicMain dic, string dicPath)
        {
            InitializeComponent();
            // In the shown code, rdDic serves both reads and writes, through FeaInnerTxtByIndex,
            // AlterAttValue and AlterValueSelectSingle.
            rdDic = new Code.CReadDicFile(dicPath);
            edDic = new Code.CEditDicFile(dicPath);
            m_Parent = dic;

            //判断可否编辑属性
            if (lyrEditAtt)
            {
                this.button_Delete.Enabled = false;
                this.cboType.Enabled = false;
                this.textBox_AName.Enabled = false;
                this.textBox_Data.Enabled = false;
                this.textBox_dataLength.Enabled = false;
                this.textBox_DataPre.Enabled = false;
                this.textBox_TextLength.Enabled = false;
            }
            else
            {
                this._AName = "";
                this._ANotes = "";
                this._Default = "";
                this._AutoStepLength = "";
                this._AL = "27";
                this._AP = "";
                this._AlterValue = false;

                // Panels are set here directly and then again when SelectedIndex becomes 1 below.
                // That change raises cboType_SelectedIndexChanged, which also hides panel_File.
                this.panel_Date.Hide();
                this.panel_Time.Hide();
                this.panel_Text.Hide();
                this.panel_Menu.Hide();
                this.panel_Data.Show();
                this.panel_ButtonOkCancel.Show();

                //打开新建属性类型页时，默认选数值型
                this.cboType.SelectedIndex = 1;
                this.textBox_dataLength.Text = "27";
                this.textBox_DataPre.Text = "3";
                this.textBox_TextLength.Text = "27";
                // Setting Checked to false raises no CheckStateChanged when it is already false,
                // so the unchecked look of the step box is applied by hand on the next lines.
                this.checkBox1.Checked = false;
                this.textBox_DataStep.Enabled = false;
                this.textBox_DataStep.Text = "";
                this.textBox_DataStep.BackColor = Color.FromArgb(128, 192, 255);
            }
            // InitializeComponent gives button_OK DialogResult.Yes, which would end a modal dialog
            // on every click. None leaves closing to button_OK_Click, which returns early when the
            // name is bad.
            this.button_OK.DialogResult = DialogResult.None;
        }

        /// <summary>
        /// 选择type
        /// </summary>
        private void selectType()
        {
            // Maps the combo index to a type code and fills _Default, _AL and _AP from the visible
            // panel. Cases 1 and 2 leave _AutoStepLength alone and all other cases clear it, so a
            // step set before this call survives only for the two numeric types. Case 3 does not
            // touch _Default; the menu list is appended to it afterwards.
            int index = this.cboType.SelectedIndex;
            switch (index)
            {
                case 0:
                    strType = "T_1";
                    _Default = this.textBox_text.Text;
                    _AutoStepLength = "";

                    _AL = this.textBox_TextLength.Text; 
                    // An empty length box is stored as "0" rather than as empty text.
                    if (_AL == "")
                    {
                        _AL = "0";                    
                    }
                    _AP = "";
                    break;
                case 1:
                    strType = "N_8_3";
                    _Default = this.textBox_Data.Text;
                    _AL = "27";//总长27
                    _AP = "3";//小数位数为3
                    break;
                case 2:
                    strType = "N_8_x";
                    _Default = this.textBox_Data.Text;
                    _AL = "27";//总长27
                    // Decimal places come straight from textBox_DataPre, whose TextChanged handler
                    // keeps it to text that passes MatchNuberInt. An empty box gives an empty _AP.
                    _AP = this.textBox_DataPre.Text;//小数位数可调整
                    break;
                case 3:
                    strType = "M";
                    _AutoStepLength = "";
                    _AL = "27";//总长27
                    _AP = "0";//菜单属性小数位数为0
                       
                    break;
                case 4:
                    strType = "D_DATE";
                    // The date is taken from the picker's displayed Text, so its format follows
                    // the picker's own format, not a fixed pattern.
                    _Default = this.dateTimePicker_Date.Text;
                    _AutoStepLength = "";
                    _AL = "11";//总长11
                    _AP = "0";//小数位数为0
                    break;
                case 5:
                    strType = "T_TIME";
                    // The parts are joined without zero padding: the start values 12, 30 and 30
                    // give "12:30:30", while 9, 5 and 0 give "9:5:0". The up-down maxima are 24,
                    // 60 and 60.
                    _Default = this.numericUpDown_Hour.Value.ToString() + ":" + this.numericUpDown_Min.Value.ToString() + ":" + this.numericUpDown_secend.Value.ToString();
                    _AutoStepLength = "";
                    _AL = "8";//总长8
                    _AP = "0";//小数位数为0
                    break;
                case 6:
                    strType = "T_FILE";
                    _Default = this.textBox_FilePath.Text;
                    _AutoStepLength = "";
                    // The file length comes from its own box, and an empty box maps to "0" as it
                    // does for the text types.
                    _AL = this.textBox_FilePathLength.Text;
                    if (_AL == "") _AL = "0";
                    _AP = "0";//小数位数为0
                    break;
                case 7:
                    // Index 7 fills the same fields from the same text panel as index 0; only the
                    // type code differs.
                    strType = "T_2";
                    _Default = this.textBox_text.Text;
                    _AutoStepLength = "";

                    _AL = this.textBox_TextLength.Text;
                    if (_AL == "")
                    {
                        _AL = "0";
                    }
                    _AP = "";
                    break;
            }
        }

        /// <summary>
        /// cboType选择框类型发生改变时发生
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cboType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each index shows exactly one editor panel and hides the others, and indexes 1 and 2
            // share panel_Data. The menu index (3) also hides the OK/Cancel panel because
            // panel_Menu has its own buttons. It keeps the entry input sub-panel hidden until Add
            // or Alter is pressed.
            if (cboType.SelectedIndex == 3)
            {
                this.panel_Date.Hide();
                this.panel_Time.Hide();
                this.panel_Text.Hide();
                this.panel_Data.Hide();
                this.panel_ButtonOkCancel.Hide();
                this.panel_Menu.Show();
                this.panel_menuInputT.Hide();
                this.panel_File.Hide();
            }
            else if (cboType.SelectedIndex == 2)
            {
                this.panel_Date.Hide();
                this.panel_Time.Hide();
                this.panel_Text.Hide();
                this.panel_Menu.Hide();
                this.panel_Data.Show();
                this.panel_ButtonOkCancel.Show();
                this.panel_File.Hide();
            }
            else if (cboType.SelectedIndex == 1)
            {
                this.panel_Date.Hide();
                this.panel_Time.Hide();
                this.panel_Text.Hide();
                this.panel_Menu.Hide();
                this.panel_Data.Show();
                this.panel_ButtonOkCancel.Show();
                this.panel_File.Hide();
            }
            else if (cboType.SelectedIndex == 0)
            {
                this.panel_Date.Hide();
                this.panel_Time.Hide();
                this.panel_Menu.Hide();
                this.panel_Data.Hide();
                // Switching to a text type resets the length box to "27" each time, so any length
                // typed earlier is lost.
                this.textBox_TextLength.Text = "27";
                this.panel_Text.Show();
                this.panel_ButtonOkCancel.Show();
                this.panel_File.Hide();
            }
            else if (cboType.SelectedIndex == 7)
            {
                this.panel_Date.Hide();
                this.panel_Time.Hide();
                this.panel_Menu.Hide();
                this.panel_Data.Hide();
                this.textBox_TextLength.Text = "27";
                this.panel_Text.Show();
                this.panel_ButtonOkCancel.Show();
                this.panel_File.Hide();
            }
            else if (cboType.SelectedIndex == 4)
            {
                this.panel_Text.Hide();
                this.panel_Time.Hide();
                this.panel_Menu.Hide();
                this.panel_Data.Hide();
                this.panel_Date.Show();
                this.panel_ButtonOkCancel.Show();
                this.panel_File.Hide();
            }
            else if (cboType.SelectedIndex == 5)
            {
                this.panel_Date.Hide();
                this.panel_Text.Hide();
                this.panel_Menu.Hide();
                this.panel_Data.Hide();
                this.panel_Time.Show();
                this.panel_ButtonOkCancel.Show();
                this.panel_File.Hide();
            }
            else if (cboType.SelectedIndex == 6)
            {
                this.panel_Date.Hide();
                this.panel_Text.Hide();
                this.panel_Menu.Hide();
                this.panel_Data.Hide();
                this.panel_Time.Hide();
                this.panel_File.Show();
                this.panel_ButtonOkCancel.Show();
            }
        }

        private void button_Add_Click(object sender, EventArgs e)
        {
            // Opens the input sub-panel in add mode. Alter stays disabled until
            // button_Menu_InputOK_Click adds a non-empty entry.
            this.panel_menuInputT.Show();
            this._MenuAddOrAlter = true;
            this.button_Alter.Enabled = false;
        }

        private void button_Alter_Click(object sender, EventArgs e)
        {
            // Editing needs a selected entry, because button_Menu_InputOK_Click writes to
            // Items[SelectedIndex]. Add and Delete are disabled so the list cannot change while
            // the replacement text is pending.
            if (listBox1.SelectedIndex != -1)
            {
                this.panel_menuInputT.Show();
                this._MenuAddOrAlter = false;
                this.button_Add.Enabled = false;
                this.button_Delete.Enabled = false;
            }
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            // InitializeComponent wires this to button_Delete. It removes the selected entry and
            // does nothing when no entry is selected.
            if (listBox1.SelectedIndex != -1)
            {
                listBox1.Items.Remove(listBox1.SelectedItem);
            }
        }
        /// <summary>
        /// 确定按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_OK_Click(object sender, EventArgs e)
        {
            // Confirm for the menu page. In add mode the name must pass MatchFileName and must not
            // already be in m_Parent.AttName. An empty name returns with no message.
            if (_AlterValue == false)
            {
                _AName = this.textBox_AName.Text;
                
                if (_AName != null && _AName != "")
                {
                    _AName = this.textBox_AName.Text;
                    if (CGbParas.MatchFileName(_AName) == false)
                    {
                        MessageBox.Show(Resources.Dic_WrongAttName);
                        return;
                    }
                    // The duplicate test is exact, case-sensitive string equality against each
                    // name in the parent's list.
                    for (int i = 0; i < m_Parent.AttName.Count; i++)
                    {
                        if (_AName == m_Parent.AttName[i])
                        {
                            MessageBox.Show(Resources.DicAtt_AttExist);
                            return;
                        }
                    }

                    // selectType runs before the list is merged, so for a menu _AL starts at "27"
                    // and _Default still holds its earlier value.
                    selectType();
                    _ANotes = strType;

                    // Entries are joined with ";" and _AL is raised to the longest entry. For
                    // example, "Red" and "Green" with an empty _Default give "Red;Green", and _AL
                    // stays "27"; a 30-character entry would lift it to "30". An entry that
                    // carries the default marker counts the marker text in its length.
                    for (int i = 0; i < listBox1.Items.Count; i++)
                    {
                        if (Convert.ToInt32(_AL) < ((string)listBox1.Items[i]).Length)
                        {
                            _AL = Convert.ToString(((string)listBox1.Items[i]).Length);
                        }
                        _Default = _Default + ((string)listBox1.Items[i]);
                        if (i != listBox1.Items.Count - 1)
                        {
                            _Default = _Default + ";";
                        }
                    }
                    // The step is read after selectType here, so unlike in btnOK_Click it is kept
                    // for every type.
                    if (checkBox1.Checked)
                    {
                        _AutoStepLength = this.textBox_DataStep.Text;
                    }
                    else
                    {
                        _AutoStepLength = "";
                    }
                    
                        //加字段编辑标记
                        WriteEMark();
                   
                    // Setting DialogResult ends a modal ShowDialog. In add mode the attribute
                    // stays in the public fields, and only the EMARK mark is written to the
                    // library.
                    this.DialogResult = DialogResult.OK;
                }
            }
            // Alter mode skips the name-pattern and duplicate checks. It writes the attribute
            // through AlterAttValue, updates the mark, then calls m_Parent.OpenDictionary after
            // both writes. An empty name shows a message instead.
            if (_AlterValue)
            {
                _AName = this.textBox_AName.Text;

                if (_AName != null && _AName != "")
                {
                    _AName = this.textBox_AName.Text;

                    selectType();
                    _ANotes = strType;

                    for (int i = 0; i < listBox1.Items.Count; i++)
                    {
                        if (Convert.ToInt32(_AL) < ((string)listBox1.Items[i]).Length)
                        {
                            _AL = Convert.ToString(((string)listBox1.Items[i]).Length);
                        }
                        _Default = _Default + ((string)listBox1.Items[i]);
                        if (i != listBox1.Items.Count - 1)
                        {
                            _Default = _Default + ";";
                        }
                    }
                    if (checkBox1.Checked)
                    {
                        _AutoStepLength = this.textBox_DataStep.Text;
                    }
                    else
                    {
                        _AutoStepLength = "";
                    }
                    //加属性编辑标记
                    rdDic.AlterAttValue(this.attIndexofFeaIndex, _AlterIndex, _AName, _ANotes, _Default, _AutoStepLength, _AL, _AP);
                    WriteEMark();
                    m_Parent.OpenDictionary();
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    MessageBox.Show(Resources.DicAttributeForm_NoAtt);
                }
            }
                
        }

        private void listBox1_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            // _InMenuDefault blocks re-entry. Assigning to listBox1.Items below can raise this
            // event again, and the guard makes those nested calls do nothing.
            if (listBox1.SelectedIndex != -1 && !_InMenuDefault)
            {
                this.textBox_menuInput.Text = (string)listBox1.SelectedItem;

                if (checkBox_menuDefault.Checked)
                {
                    _InMenuDefault = true;
                    for (int i = 0; i < listBox1.Items.Count; i++)
                    {
                        string str = (string)listBox1.Items[i];
                        // Every existing default marker is stripped first, so afterwards only the
                        // selected entry carries one. The cut ends one character before the
                        // marker: in "Red <marker> " the marker starts at index 4, and
                        // Substring(0, 3) gives back "Red".
                        if (str.IndexOf(Resources.DicAttributeForm_Default) >= 0)
                        {
                            listBox1.Items[i] = str.Substring(0, str.LastIndexOf(Resources.DicAttributeForm_Default) - 1);
                        }
                    }
                    // The selected entry gets a space, the marker and a trailing space appended,
                    // which is the exact shape the stripping loop above expects.
                    listBox1.Items[listBox1.SelectedIndex] = (string)listBox1.SelectedItem + " " + Resources.DicAttributeForm_Default + " ";
                    _InMenuDefault = false;
                }
                
            }
        }

        private void button_MenuCancel_Click(object sender, EventArgs e)
        {
            // Closes the whole dialog, not just the menu page.
            this.Close();
        }

        private void button_Menu_InputOK_Click(object sender, EventArgs e)
        {
            // Empty input is ignored in both modes, but the input sub-panel is hidden either way.
            // Add mode appends at the end and re-enables Alter. Alter mode replaces the selected
            // entry in place and re-enables Add and Delete.
            if (_MenuAddOrAlter == true && this.textBox_menuInput.Text != "")
            {
                listBox1.Items.Add(this.textBox_menuInput.Text);
                this.button_Alter.Enabled = true;
            }
            if (_MenuAddOrAlter == false && this.textBox_menuInput.Text != "")
            {
                listBox1.Items[listBox1.SelectedIndex] = this.textBox_menuInput.Text;
                this.button_Add.Enabled = true;
                this.button_Delete.Enabled = true;
            }
            this.panel_menuInputT.Hide();
        }

        //panel绘制黑边
        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            Point[] PointArray = new Point[4];
            PointArray[0] = new Point(0, 0);
            // The corners sit at Width-1 and Height-1 because a one-pixel pen drawn at Width would
            // fall just outside the panel. A 200 by 100 panel gets corners (0,0), (199,0),
            // (199,99) and (0,99).
            PointArray[1] = new Point(panel1.Width - 1, 0);
            PointArray[2] = new Point(panel1.Width - 1, panel1.Height - 1);
            PointArray[3] = new Point(0, panel1.Height - 1);
            // Each Paint call creates a new pen and disposes it after drawing.
            Pen pp = new Pen(Color.Black);
            e.Graphics.DrawPolygon(pp, PointArray);
            pp.Dispose();
        }

        private void panel_Menu_Paint(object sender, PaintEventArgs e)
        {
            // Same border as panel1_Paint, sized from panel_Menu.
            Point[] PointArray = new Point[4];
            PointArray[0] = new Point(0, 0);
            PointArray[1] = new Point(panel_Menu.Width - 1, 0);
            PointArray[2] = new Point(panel_Menu.Width - 1, panel_Menu.Height - 1);
            PointArray[3] = new Point(0, panel_Menu.Height - 1);
            Pen pp = new Pen(Color.Black);
            e.Graphics.DrawPolygon(pp, PointArray);
            pp.Dispose();
        }

        private void panel_ButtonOkCancel_Paint(object sender, PaintEventArgs e)
        {
            Point[] PointArray = new Point[4];
            PointArray[0] = new Point(0, 0);
            PointArray[1] = new Point(panel_ButtonOkCancel.Width - 1, 0);
            PointArray[2] = new Point(panel_ButtonOkCancel.Width - 1, panel_ButtonOkCancel.Height - 1);
            PointArray[3] = new Point(0, panel_ButtonOkCancel.Height - 1);
            Pen pp = new Pen(Color.Black);
            e.Graphics.DrawPolygon(pp, PointArray);
            pp.Dispose();
        }

        private void panel_Data_Paint(object sender, PaintEventArgs e)
        {
            Point[] PointArray = new Point[4];
            PointArray[0] = new Point(0, 0);
            PointArray[1] = new Point(panel_Data.Width - 1, 0);
            PointArray[2] = new Point(panel_Data.Width - 1, panel_Data.Height - 1);
            PointArray[3] = new Point(0, panel_Data.Height - 1);
            Pen pp = new Pen(Color.Black);
            e.Graphics.DrawPolygon(pp, PointArray);
            pp.Dispose();
        }

        private void panel_Date_Paint(object sender, PaintEventArgs e)
        {
            Point[] PointArray = new Point[4];
            PointArray[0] = new Point(0, 0);
            PointArray[1] = new Point(panel_Date.Width - 1, 0);
            PointArray[2] = new Point(panel_Date.Width - 1, panel_Date.Height - 1);
            PointArray[3] = new Point(0, panel_Date.Height - 1);
            Pen pp = new Pen(Color.Black);
            e.Graphics.DrawPolygon(pp, PointArray);
            pp.Dispose();
        }

        private void panel_Time_Paint(object sender, PaintEventArgs e)
        {
            Point[] PointArray = new Point[4];
            PointArray[0] = new Point(0, 0);
            PointArray[1] = new Point(panel_Time.Width - 1, 0);
            PointArray[2] = new Point(panel_Time.Width - 1, panel_Time.Height - 1);
            PointArray[3] = new Point(0, panel_Time.Height - 1);
            Pen pp = new Pen(Color.Black);
            e.Graphics.DrawPolygon(pp, PointArray);
            pp.Dispose();
        }

        private void panel_Text_Paint(object sender, PaintEventArgs e)
        {
            Point[] PointArray = new Point[4];
            PointArray[0] = new Point(0, 0);
            PointArray[1] = new Point(panel_Text.Width - 1, 0);
            PointArray[2] = new Point(panel_Text.Width - 1, panel_Text.Height - 1);
            PointArray[3] = new Point(0, panel_Text.Height - 1);
            Pen pp = new Pen(Color.Black);
            e.Graphics.DrawPolygon(pp, PointArray);
            pp.Dispose();
        }

        private void panel_File_Paint(object sender, PaintEventArgs e)
        {
            Point[] PointArray = new Point[4];
            PointArray[0] = new Point(0, 0);
            PointArray[1] = new Point(panel_File.Width - 1, 0);
            PointArray[2] = new Point(panel_File.Width - 1, panel_File.Height - 1);
            PointArray[3] = new Point(0, panel_File.Height - 1);
            Pen pp = new Pen(Color.Black);
            e.Graphics.DrawPolygon(pp, PointArray);
            pp.Dispose();
        }

        private void panel_menuInputT_Paint(object sender, PaintEventArgs e)
        {
            // Same border for the entry input sub-panel, sized from its own width and height.
            Point[] PointArray = new Point[4];
            PointArray[0] = new Point(0, 0);
            PointArray[1] = new Point(panel_menuInputT.Width - 1, 0);
            PointArray[2] = new Point(panel_menuInputT.Width - 1, panel_menuInputT.Height - 1);
            PointArray[3] = new Point(0, panel_menuInputT.Height - 1);
            Pen pp = new Pen(Color.Black);
            e.Graphics.DrawPolygon(pp, PointArray);
            pp.Dispose();
        }

        /// <summary>
        /// 写属性编辑标记
        /// </summary>
        private void WriteEMark()
        {
            // EMARK is one value per feature at attIndexofFeaIndex that names the marked
            // attribute. This method keeps it in step with checkBox_Mark in three passes. The flag
            // records that the first pass already moved the mark, so the second pass does not ask
            // about it.
            bool _IsReplaceMarkOne = false;
            // First pass: in alter mode, if the edited attribute held the mark and the box is
            // still checked, EMARK is rewritten to the possibly new name, so a rename carries the
            // mark with it.
            if (this.checkBox_Mark.Checked && this._AlterValue && this.rdDic.FeaInnerTxtByIndex(attIndexofFeaIndex, "EMARK") == this._AlterMarkName)
            {
                //将当前唯一属性填写EMark
                this.rdDic.AlterValueSelectSingle(this.attIndexofFeaIndex, "EMARK", this._AName);
                _IsReplaceMarkOne = true;
            }
            //生成唯一属性
            //写之前要检查该属性是否已存在
            this._MarkOne = this.rdDic.FeaInnerTxtByIndex(attIndexofFeaIndex, "EMARK");
            // Second pass, run on a fresh read of EMARK: an empty EMARK simply takes this
            // attribute's name. If EMARK is already set, a Yes/No box defaulting to No (Button2)
            // appears, and only Yes overwrites it. An empty _AName writes nothing.
            if (this.checkBox_Mark.Checked && !_IsReplaceMarkOne)
            {
                if (this._MarkOne == "" && this._AName != "")
                {
                    this._MarkOne = this._AName;
                    this.rdDic.AlterValueSelectSingle(this.attIndexofFeaIndex, "EMARK", this._MarkOne);
                }
                else
                {
                    if (this._AName != "")
                    {
                        DialogResult dr = MessageBox.Show(Resources.DicAttributeForm_AreadyMark, Resources.DicAttributeForm_Mark, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2);
                        if (dr == DialogResult.Yes)
                        {
                            this._MarkOne = this._AName;
                            this.rdDic.AlterValueSelectSingle(this.attIndexofFeaIndex, "EMARK", this._MarkOne);
                        }
                    }

                }
            }
            //清空已存在当前图层的属性中的唯一属性（如果已存在）
            if (this.checkBox_Mark.Checked == false && this._AlterValue && this.rdDic.FeaInnerTxtByIndex(attIndexofFeaIndex, "EMARK") == this._AlterMarkName)
            {
                // Third pass: unchecking the box on the attribute that held the mark clears EMARK
                // to an empty value.
                this.rdDic.AlterValueSelectSingle(this.attIndexofFeaIndex, "EMARK", "");
            }
        }
        /// <summary>
        /// 赋值时判断是否为全数字
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_Data_TextChanged(object sender, EventArgs e)
        {
            // Checks the whole text after each change. On a mismatch it shows a message and drops
            // the final character. That assignment raises TextChanged again, so the shorter text
            // is checked in turn. Index 1 uses MatchNuberIntHaveFu and every other index uses
            // MatchNuber.
            if (this.textBox_Data.Text.Length != 0)
            {
                if (this.cboType.SelectedIndex == 1)
                {
                    if (CGbParas.MatchNuberIntHaveFu(this.textBox_Data.Text) == false)
                    {
                        MessageBox.Show(Resources.PointSampling_Numeric);
                        this.textBox_Data.Text = this.textBox_Data.Text.Remove(this.textBox_Data.Text.Length - 1, 1);
                    }
                }
                else
                {
                    if (CGbParas.MatchNuber(this.textBox_Data.Text) == false)
                    {
                        MessageBox.Show(Resources.PointSampling_Numeric);
                        this.textBox_Data.Text = this.textBox_Data.Text.Remove(this.textBox_Data.Text.Length - 1, 1);
                    }
                }
            }
        }

        /// <summary>
        /// 步长改变时判断属否为全数字
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_DataStep_TextChanged(object sender, EventArgs e)
        {
            // The step follows the same rule: MatchNuberIntHaveFu only when the type index is 1,
            // MatchNuber otherwise, with each failure trimming the last character.
            if (this.textBox_DataStep.Text.Length != 0 && this.cboType.SelectedIndex == 1)
            {
                if (CGbParas.MatchNuberIntHaveFu(this.textBox_DataStep.Text) == false)
                {
                    MessageBox.Show(Resources.DicAttributeForm_Numeric);
                    this.textBox_DataStep.Text = this.textBox_DataStep.Text.Remove(this.textBox_DataStep.Text.Length - 1, 1);
                }
            }
            else if (this.textBox_DataStep.Text.Length != 0)
            {
                if (CGbParas.MatchNuber(this.textBox_DataStep.Text) == false)
                {
                    MessageBox.Show(Resources.PointSampling_Numeric);
                    this.textBox_DataStep.Text = this.textBox_DataStep.Text.Remove(this.textBox_DataStep.Text.Length - 1, 1);
                }
            }
        }

        private void textBox_TextLength_TextChanged(object sender, EventArgs e)
        {
            // Accepts only text that passes MatchNuberInt. An empty box is allowed here and
            // becomes "0" in selectType for the two text types.
            if (this.textBox_TextLength.Text.Length != 0 && CGbParas.MatchNuberInt(this.textBox_TextLength.Text) == false)
            {
                MessageBox.Show(Resources.DicAttributeForm_Numeric);
                this.textBox_TextLength.Text = this.textBox_TextLength.Text.Remove(this.textBox_TextLength.Text.Length - 1, 1);
            }
        }

        private void textBox_dataLength_TextChanged(object sender, EventArgs e)
        {
            if (this.textBox_dataLength.Text.Length != 0 && CGbParas.MatchNuberInt(this.textBox_dataLength.Text) == false)
            {
                MessageBox.Show(Resources.DicAttributeForm_Numeric);
                this.textBox_dataLength.Text = this.textBox_dataLength.Text.Remove(this.textBox_dataLength.Text.Length - 1, 1);
            }
        }

        private void textBox_DataPre_TextChanged(object sender, EventArgs e)
        {
            // Decimal places pass the same integer check; selectType reads this box only for index
            // 2.
            if (this.textBox_DataPre.Text.Length != 0 && CGbParas.MatchNuberInt(this.textBox_DataPre.Text) == false)
            {
                MessageBox.Show(Resources.DicAttributeForm_Numeric);
                this.textBox_DataPre.Text = this.textBox_DataPre.Text.Remove(this.textBox_DataPre.Text.Length - 1, 1);
            }
        }

        private void textBox_FilePathLength_TextChanged(object sender, EventArgs e)
        {
            // The file length uses the same integer check, and selectType maps an empty box to
            // "0".
            if (this.textBox_FilePathLength.Text.Length != 0 && CGbParas.MatchNuberInt(this.textBox_FilePathLength.Text) == false)
            {
                MessageBox.Show(Resources.DicAttributeForm_Numeric);
                this.textBox_FilePathLength.Text = this.textBox_FilePathLength.Text.Remove(this.textBox_FilePathLength.Text.Length - 1, 1);
            }
        }

        private void checkBox1_CheckStateChanged(object sender, EventArgs e)
        {
            // Unchecked clears and disables the step box and paints it in the panel colour (128,
            // 192, 255). Checked enables it with a white background; it starts empty because
            // unchecking cleared it.
            if (this.checkBox1.Checked == false)
            {
                this.textBox_DataStep.Enabled = false;
                this.textBox_DataStep.Text = "";
                this.textBox_DataStep.BackColor = Color.FromArgb(128, 192, 255);
            }
            else if (this.checkBox1.Checked)
            {
                this.textBox_DataStep.Enabled = true;
                this.textBox_DataStep.BackColor = Color.White;
            }
        }

        private void textBox_text_TextChanged(object sender, EventArgs e)
        {
            if (this.textBox_TextLength.Text != string.Empty)
            { }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Confirm for every type except the menu, whose panel hides this button. The name must
            // be non-empty, pass MatchFileName and be absent from m_Parent.AttName. That last
            // check runs before the mode branch, so it also applies in alter mode.
            bool _IsAttrExisted = false;

            if (this.textBox_AName.Text != string.Empty)
            {
                if (CGbParas.MatchFileName(this.textBox_AName.Text) == false)
                {
                    MessageBox.Show(Resources.Dic_WrongAttName);
                    return;
                }

                //判断属性名称是否存在
                for (int i = 0; i < m_Parent.AttName.Count; i++)//对属性名称进行判断
                {
                    if (this.textBox_AName.Text == m_Parent.AttName[i])
                    {
                        _IsAttrExisted = true;
                        break;
                    }
                }

                if (!_IsAttrExisted)
                {
                    if (!_AlterValue)
                    {
                        _AName = this.textBox_AName.Text;
                        // The step is stored before selectType, which clears it for every index
                        // except 1 and 2. A date attribute with a step of 5 typed in therefore
                        // ends with an empty _AutoStepLength.
                        if (checkBox1.Checked == true)
                        {
                            _AutoStepLength = this.textBox_DataStep.Text;
                        }
                        else
                        {
                            _AutoStepLength = "";
                        }
                        selectType();
                        _ANotes = strType;
                        WriteEMark();
                        // In add mode only the EMARK mark is written to the library; the attribute
                        // itself stays in the public fields.
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                    }
                    else
                    {
                        _AName = this.textBox_AName.Text;
                        if (checkBox1.Checked == true)
                        {
                            _AutoStepLength = this.textBox_DataStep.Text;
                        }
                        else
                        {
                            _AutoStepLength = "";
                        }
                        selectType();
                        _ANotes = strType;
                        // The attribute is written first, then the mark, and the parent reloads
                        // last so that it reads both changes.
                        rdDic.AlterAttValue(attIndexofFeaIndex, _AlterIndex, _AName, _ANotes, _Default, _AutoStepLength, _AL, _AP);
                        WriteEMark();
                        m_Parent.OpenDictionary();
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                    }
                }
                else
                {
                    MessageBox.Show(Resources.DicAtt_AttExist);
                }
            }
            else
            {
                MessageBox.Show(Resources.DicAtt_NoAtt);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // btnCancel also carries DialogResult.Cancel from InitializeComponent; Close ends the
            // dialog without writing anything.
            this.Close();
        }

        private void textBox_AName_GotFocus(object sender, EventArgs e)
        {
            // Each text box calls Win32Wrap.ShowSystemIM with true when it gets focus and with
            // false when it loses focus. Every GotFocus handler below has a matching LostFocus
            // handler.
            Win32Wrap.ShowSystemIM(true);
        }

        private void textBox_AName_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }

        private void textBox_Data_GotFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(true);
        }

        private void textBox_Data_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }

        private void textBox_DataStep_GotFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(true);
        }

        private void textBox_DataStep_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }

        private void textBox_dataLength_GotFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(true);
        }

        private void textBox_dataLength_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }

        private void textBox_DataPre_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }

        private void textBox_DataPre_GotFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(true);
        }

        private void textBox_FilePath_GotFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(true);
        }

        private void textBox_FilePath_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }

        private void textBox_menuInput_GotFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(true);
        }

        private void textBox_menuInput_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }

        private void textBox_text_GotFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(true);
        }

        private void textBox_text_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }

        private void textBox_TextLength_GotFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(true);
        }

        private void textBox_TextLength_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }

        private void textBox_FilePathLength_GotFocus(object sender, EventArgs e)
        {
            // The file length box is paired the same way, which completes the ten focus pairs
            // wired in InitializeComponent.
            Win32Wrap.ShowSystemIM(true);
        }

        private void textBox_FilePathLength_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }

    }
}
