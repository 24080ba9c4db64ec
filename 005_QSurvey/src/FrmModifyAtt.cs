/*
 * Builds an attribute editor for one map feature, with one row for each attribute of the feature
 * class whose name matches the selected layer's name. Each row has a read-only caption and an
 * editor chosen by the attribute's type code: a combo box, a date picker, or a text box, some with
 * a helper button. Before showing the form, the caller sets _sltLyr and fills _dwValue with the
 * current values; Load copies those values into oldAttValue and builds the controls from them.
 * Each editor event copies the control's text into the matching MyControls entry, and OK turns
 * those entries, in attribute order, back into _dwValue.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using QUADATIA.StaticMethod;
using QUADATIA.BlueToothCom;
using System.ComponentModel;

namespace QSurvey
{
    /// <summary>
    /// 此窗体关闭的属性：DialogResult属性
    /// 如果是OK，属性集合：被修改的字段集合_sltLyr,新的属性值集合_dwValue
    /// 如果是Cancel，没有属性集合
    /// </summary>
    public partial class FrmModifyAtt : Form
    {
        /// <summary>
        /// 新的属性值集合，关闭窗体时有效，赋值时开头要清空集合
        /// </summary>
        public List<string> _dwValue = new List<string>(1);
        /// <summary>
        /// Copy of the incoming _dwValue taken in Load; picOK_Click returns these values for
        /// attributes that are not shown.
        /// </summary>
        public List<string> oldAttValue = new List<string>(1);
        /// <summary>
        /// 窗体中控件实体集合，为检查控件内容长度服务
        /// </summary>
        public  List<myControls> MyControls = new List<myControls>(1);
        /// <summary>
        /// 窗体中控件实体
        /// </summary>
        public struct myControls
        {
           /// <summary>
           /// Editor name, "cbo", "dtp" or "Txt" followed by the attribute index; handlers use it
           /// to find the entry that belongs to the control raising an event.
           /// </summary>
           public string ctpName;
           /// <summary>
           /// Last text copied from the control; picOK_Click reads this, not the control itself.
           /// </summary>
           public string ctpText;
           /// <summary>
           /// "l" for combo boxes, "t" for date pickers, otherwise the text-box code C, v, T, B, M
           /// or D that selects validation in txt_TextChanged.
           /// </summary>
           public string ctpType;
           /// <summary>
           /// Maximum length parsed from the attribute's m_attLength; Load throws FormatException
           /// if that string is not an integer.
           /// </summary>
           public int cptLen;
           /// <summary>
           /// When false, picOK_Click rejects an empty ctpText for this attribute.
           /// </summary>
           public bool m_vNull;
        }

        /// <summary>
        /// 查询要素时候为了选择要素修改属性使用此构造
        /// </summary>
        public FrmModifyAtt()
        {
            // Must run first, because the hotkey handlers and image assignments below use the
            // picture boxes it creates.
            InitializeComponent();

            // Maps keys onto the same click handlers as the picture boxes, so Escape cancels,
            // Enter confirms and F1 toggles the input panel.
            CHotKey hotKey = new CHotKey(this, true);
            hotKey.HotKeyMap.Add(Keys.Escape, new EventHandler(picCancel_Click));
            hotKey.HotKeyMap.Add(Keys.Enter, new EventHandler(picOK_Click));
            hotKey.HotKeyMap.Add(Keys.F1, new EventHandler(picKey_Click));

            // The button images are assigned here from the project resources, not in the designer.
            picCancel.Image = QSurvey.Properties.Resources.cancel;
            picOK.Image = QSurvey.Properties.Resources.OK;
            picKey.Image = QSurvey.Properties.Resources.keyboard;
            picEdit.Image = QSurvey.Properties.Resources.C;
        }

        /// <summary>
        /// _keyBoard starts false, so the first press shows the system input panel and the next one
        /// hides it.
        /// </summary>
        private void picKey_Click(object sender, EventArgs e)
        {
            // Flips the flag before passing it, so the call receives the new state.
            _keyBoard = !_keyBoard;
            Win32Wrap.ShowSystemIM(_keyBoard);
        }

        private void picOK_Click(object sender, EventArgs e)
        {
            // Cleared first because _dwValue still holds the incoming values; from here on it is
            // rebuilt as the result list.
            _dwValue.Clear();
            // One index serves both MyControls and _sltFea.AttributeValue, because Load added
            // exactly one entry per attribute, in attribute order.
            int i = 0;
            foreach (myControls me in MyControls)
            {
                // A required field with empty text shows a message naming the attribute and
                // returns; the form stays open and _dwValue is left partly filled.
                if (!me.m_vNull && me.ctpText == string.Empty)
                {
                    MessageBox.Show(_sltFea.AttributeValue[i].m_attName + QSurvey.Properties.Resources.EditAtt_NotNull);
                    return;
                }

                // Visible attributes return their edited text, while hidden ones return the value
                // the caller passed in.
                if (_sltFea.AttributeValue[i].m_bView)
                {
                    _dwValue.Add(me.ctpText);
                }
                else
                {
                    try
                    {
                        // If the caller passed fewer values than there are attributes, the missing
                        // one becomes an empty string.
                        _dwValue.Add(oldAttValue[i]);
                    }
                    catch
                    { _dwValue.Add(string.Empty); }
                  
                }
                i++;
            }
            // Hides the input panel before closing; setting DialogResult closes a form shown with
            // ShowDialog.
            Win32Wrap.ShowSystemIM(false);
            this.DialogResult = DialogResult.OK;
        }

       
        /// <summary>
        /// Closing without setting DialogResult makes a modal ShowDialog return Cancel, and
        /// _dwValue keeps the incoming values.
        /// </summary>
        private void picCancel_Click(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
            this.Close();
        }

        /// <summary>
        /// 匹配设备类型字符串
        /// </summary>
        /// <param name="str">要匹配的字符串</param>
        /// <returns></returns>
        public bool MatchDeviceType(string str)
        {
            // Case-sensitive substring test: "XMC10" returns true and "mc10" returns false, and
            // Regex.Match throws on a null string.
            string pattern = "MC";
            Regex reg = new Regex(pattern);
            Match m = reg.Match(str);
            return m.Success;
        }

        /// <summary>
        /// 选中的图层
        /// </summary>
        public ZenroLor.VectorLayer _sltLyr;
        /// <summary>
        /// 选中的要素
        /// </summary>
        private CGbParas.FeaField _sltFea;
        /// <summary>
        /// 选中的行，用于要素采集完毕的编辑功能
        /// </summary>
        public int _altIndex;
        /// <summary>
        /// Passed through unchanged to FrmEditEasy when picEdit is clicked.
        /// </summary>
        public int selectIndex;
        /// <summary>
        /// Tracks whether picKey_Click last showed or hid the input panel.
        /// </summary>
        private bool _keyBoard;
        /// <summary>
        /// The last focused text box or combo box; each GotFocus handler sets one and clears the
        /// other, so picEdit_Click acts on at most one of them.
        /// </summary>
        private TextBox temp_txt;
        private ComboBox temp_cbo;

        /// <summary>
        ///加载控件并显示属性中要素类型，字段长度，是否可编辑,选择的属性值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmModifyAtt_Load(object sender, EventArgs e)
        {
            // _dwValue must hold one value per attribute, because the editors below read
            // _dwValue[i]; with fewer values, index i throws ArgumentOutOfRangeException.
            oldAttValue.AddRange(_dwValue.ToArray());
            // Linear search over the first m_featureNum feature definitions; the first one whose
            // name equals the layer name is used.
            for (int i = 0; i < CGbParas.m_featureNum; i++)
            {
                if (CGbParas.FeaFieldAll[i].m_feaName == _sltLyr.LayerName)
                {
                    _sltFea = CGbParas.FeaFieldAll[i];
                    break;
                }
            }   

            // Cleared so that entry i in MyControls lines up with attribute i.
            MyControls.Clear();
            int Num = _sltFea.AttributeValue.Count;
            // Caption boxes, one per attribute, placed in the left 80 pixels of each row.
            TextBox[] txtNew = new TextBox[Num];
            for (int i = 0; i < Num; i++)
            {
                txtNew[i] = new TextBox();
                txtNew[i].ReadOnly = true;
                txtNew[i].BorderStyle = BorderStyle.None;
                txtNew[i].Text = _sltFea.AttributeValue[i].m_attName + ":";
                txtNew[i].Size = new Size(80, 20);
                txtNew[i].Name = "txt"+i.ToString();
                // Rows are 20 pixels apart with a 1-pixel offset; for example, attribute 3 sits at
                // y = 61.
                int locationY = i * 20;
                txtNew[i].Location = new Point(0, locationY+1);
                txtNew[i].BackColor = Color.FromArgb(128, 192, 255);
                txtNew[i].Font = this.Font; 
                this.panControl.Controls.Add(txtNew[i]);

                // Type "l" gets an editable drop-down whose items come from the comma-separated
                // m_attDeafult, so "a,b,c" gives three items.
                if (_sltFea.AttributeValue[i].m_attType == "l")
                {
                    ComboBox cboNew = new ComboBox();
                    cboNew.Bounds = new System.Drawing.Rectangle(80, locationY+1, 150, 20);
                    cboNew.DropDownStyle = ComboBoxStyle.DropDown;
                    if (_sltFea.AttributeValue[i].m_attDeafult != null)
                    {
                        string[] attlist = _sltFea.AttributeValue[i].m_attDeafult.Split(',');
                        for (int j = 0; j < attlist.Length; j++)
                        {
                            cboNew.Items.Add(attlist[j]);
                        }
                        // The current value is set even if it is not one of the items, because the
                        // DropDown style accepts free text.
                        cboNew.Text = _dwValue[i];
                    }
                    cboNew.Name = "cbo" + i.ToString();
                    // Starts false; the event handlers set it true once the control is focused or
                    // changed.
                    cboNew.Tag = false;
                    // A hidden combo gets no handlers, so its entry keeps the text recorded at
                    // load time.
                    if (!_sltFea.AttributeValue[i].m_bView)
                    {
                        cboNew.Visible = false;
                        cboNew.Enabled = false;
                    }
                    else
                    {
                        // Both events go to the same handler, so picking an item and typing both
                        // update the stored text.
                        cboNew.SelectedIndexChanged += new EventHandler(cbo_SelectedIndexChanged);
                        cboNew.TextChanged += new EventHandler(cbo_SelectedIndexChanged);
                        cboNew.GotFocus += new EventHandler(cbo_GotFocus);
                        cboNew.Visible = true;
                        if (_sltFea.AttributeValue[i].m_vEdit)
                        {
                            cboNew.Enabled = true;
                        }
                        else
                        {
                            cboNew.Enabled = false;
                        }
                    }
                    // Built after Text is set, so ctpText starts as the current value, or empty
                    // when m_attDeafult is null.
                    myControls mytxt;
                    mytxt.ctpType = "l";
                    mytxt.cptLen = int.Parse(_sltFea.AttributeValue[i].m_attLength);
                    mytxt.ctpName = cboNew.Name;
                    mytxt.ctpText = cboNew.Text;
                    mytxt.m_vNull = _sltFea.AttributeValue[i].m_vNull;
                    MyControls.Add(mytxt);

                    if (!_sltFea.AttributeValue[i].m_bView)
                    {
                        cboNew.Visible = false;
                        cboNew.Enabled = false;
                    }
                    else
                    {
                        cboNew.Visible = true;
                        if (_sltFea.AttributeValue[i].m_vEdit)
                        {
                            cboNew.Enabled = true;
                        }
                        else
                        {
                            cboNew.Enabled = false;
                        }
                    }
                    this.panControl.Controls.Add(cboNew);
                }
                else if (_sltFea.AttributeValue[i].m_attType == "s")
                {
                    // Type "s" gets a date picker recorded under code "t"; unlike the other
                    // branches, it gets no visibility or enabled setting and no GotFocus handler.
                    DateTimePicker dtpnew = new DateTimePicker();
                    dtpnew.Bounds = new System.Drawing.Rectangle(80, locationY+1, 150, 20);
                    dtpnew.Name = "dtp" + i.ToString();
                    dtpnew.Tag = false;
                    dtpnew.Text = _dwValue[i];
                    // Attached after Text is set, so loading the initial value does not run the
                    // length check.
                    dtpnew.TextChanged += new EventHandler(dtp_TextChanged);
                    myControls mytxt;
                    mytxt.ctpType = "t";
                    mytxt.ctpName = dtpnew.Name;
                    mytxt.ctpText = dtpnew.Text;
                    mytxt.cptLen = int.Parse(_sltFea.AttributeValue[i].m_attLength);
                    mytxt.m_vNull = _sltFea.AttributeValue[i].m_vNull;
                    MyControls.Add(mytxt);
                    this.panControl.Controls.Add(dtpnew);
                }  
                else
                {
                    // Every other type gets a text box named "Txt" plus the index; types C, v and
                    // T also get a button at x = 180 with a three-letter prefix and the same
                    // index.
                    TextBox txtval = new TextBox();
                    txtval.BackColor = Color.FromArgb(128, 192, 255);
                    txtval.Font = label1.Font; 
                    myControls me;

                    // Type C narrows the box to 100 pixels and adds a file button handled by
                    // but_Click.
                    if (_sltFea.AttributeValue[i].m_attType == "C")//控制创建的控件是按钮，文本框还是ComboBox
                    {
                        me.ctpType = "C";
                        txtval.Bounds = new System.Drawing.Rectangle(80, locationY + 1, 100, 20);
                        Button but = new Button();
                        but.BackColor = Color.FromArgb(128, 192, 255);
                        but.Font = label1.Font; 
                        but.Bounds = new System.Drawing.Rectangle(180, locationY + 1, 50, 20);
                        but.Text = QSurvey.Properties.Resources.GetFea_File;
                        but.Click += new EventHandler(but_Click);
                        but.Name = "but" + i.ToString();
                        this.panControl.Controls.Add(but);
                        
                    }
                    else if (_sltFea.AttributeValue[i].m_attType == "v")
                    {
                        // Type v adds a Bluetooth button handled by butBlueTooth_Click and is
                        // restricted in txt_TextChanged to a small character set and 15
                        // characters.
                        me.ctpType = "v";
                        txtval.Bounds = new System.Drawing.Rectangle(80, locationY + 1, 100, 20);
                        Button but = new Button();
                        but.BackColor = Color.FromArgb(128, 192, 255);
                        but.Font = label1.Font; 
                        but.Bounds = new System.Drawing.Rectangle(180, locationY + 1, 50, 20);
                        but.Text = QSurvey.Properties.Resources.GetFea_BlueTooth;
                        but.Click += new EventHandler(butBlueTooth_Click);
                        but.Name = "btb" + i.ToString();
                        this.panControl.Controls.Add(but);
                    }
                    else if (_sltFea.AttributeValue[i].m_attType == "T")
                    {
                        // Type T adds a button that fills the box with the current time.
                        me.ctpType = "T";
                        txtval.Bounds = new System.Drawing.Rectangle(80, locationY + 1, 150, 20);
                        Button but = new Button();
                        but.BackColor = Color.FromArgb(128, 192, 255);
                        but.Font = label1.Font; 
                        but.Bounds = new System.Drawing.Rectangle(180, locationY + 1, 50, 23);
                        but.Text = QSurvey.Properties.Resources.EditAtt_BtnTime_Text;
                        but.Click += new EventHandler(btnTime_Click);
                        but.Name = "btn" + i.ToString();
                        this.panControl.Controls.Add(but);
                    }
                    else if (_sltFea.AttributeValue[i].m_attType == "B")
                    {
                        // Type B is restricted in txt_TextChanged to an optional minus sign and
                        // digits, at most 10 characters.
                        me.ctpType = "B";
                        txtval.Bounds = new System.Drawing.Rectangle(80, locationY + 1, 150, 20);
                    }
                    else if (_sltFea.AttributeValue[i].m_attType == "M")
                    {
                        // Type M, like D, is limited only by cptLen.
                        me.ctpType = "M";
                        txtval.Bounds = new System.Drawing.Rectangle(80, locationY + 1, 150, 20);
                    }
                    else
                    {
                        // Any unrecognised type code is stored as "D".
                        me.ctpType = "D";
                        txtval.Bounds = new System.Drawing.Rectangle(80, locationY + 1, 150, 20);
                    }
                    txtval.Name = "Txt" + i.ToString();
                    txtval.Tag = false;
                    // Set before TextChanged is attached, so the initial value is neither trimmed
                    // nor validated.
                    txtval.Text = _dwValue[i];
 
                    txtval.TextChanged += new EventHandler(txt_TextChanged);  
                    // Records this box as the target of picEdit_Click.
                    txtval.GotFocus += new EventHandler(txt_GotFocus);

                    me.ctpName = txtval.Name;
                    me.ctpText = txtval.Text;
                    me.cptLen = int.Parse(_sltFea.AttributeValue[i].m_attLength);
                    me.m_vNull = _sltFea.AttributeValue[i].m_vNull;
                    MyControls.Add(me);
                    // Hidden boxes keep their handlers, but they cannot be focused or typed into,
                    // so their text stays as loaded.
                    if (!_sltFea.AttributeValue[i].m_bView)
                    {
                        txtval.Visible = false;
                        txtval.Enabled = false;
                    }
                    else
                    {
                        txtval.Visible = true;
                        if (_sltFea.AttributeValue[i].m_vEdit)
                        {
                            txtval.Enabled = true;
                        }
                        else
                        {
                            txtval.Enabled = false;
                        }
                    }
                    this.panControl.Controls.Add(txtval);
                }
            }
        }

        private void btnTime_Click(object sender, EventArgs e)
        {
            // Maps the button to its box by replacing the three-letter prefix, so "btn4" becomes
            // "Txt4".
            string ctrz = "Txt" + (sender as Button).Name.Remove(0, 3);
            foreach (Control ctr in panControl.Controls)///遍历容器内的控件
            {
                if (ctr.Name == ctrz)
                {
                    string temp_time = GetGpsTime();
                    // Assigning Text raises the box's TextChanged, and that handler updates
                    // MyControls.
                    ctr.Text = temp_time;
                    break;
                }
            }
        }

        private string GetGpsTime()
        {
            DateTime dt = new System.DateTime();
            // Uses CGbParas.LocalDateTime when its year is above 2000 and the system clock
            // otherwise; the value from new DateTime() is only a starting value and is always
            // overwritten.
            if (CGbParas.LocalDateTime.Year > 2000)
            {
                dt = CGbParas.LocalDateTime;
            }
            else
            { dt = DateTime.Now; }
            // Parts are not zero-padded, so 09:05:03 becomes "9:5:3".
            string strtime = dt.Hour.ToString() + ":" + dt.Minute.ToString() + ":" + dt.Second.ToString();
            return strtime;
        }

        private void dtp_TextChanged(object sender, EventArgs e)
        {
            (sender as DateTimePicker).Tag = true;
            // The loop has no break, but only the entry with this picker's name matches.
            int num = MyControls.Count;
            for (int i = 0; i < num; i++)
            {
                if (MyControls[i].ctpName == (sender as DateTimePicker).Name)
                {
                    string temp_str = (sender as DateTimePicker).Text;
                    int num_length = temp_str.Length;
                    // Only one trailing character is removed per event; for example, with cptLen
                    // 10, an 11-character text becomes 10 characters.
                    if (num_length > MyControls[i].cptLen)
                    {
                        (sender as DateTimePicker).Text = temp_str.Substring(0, temp_str.Length - 1);
                    }
                    int cptLenR = MyControls[i].cptLen;
                    bool b = MyControls[i].m_vNull;
                    // myControls is a struct and the List indexer returns a copy, so the entry is
                    // replaced with a rebuilt one at the same index.
                    MyControls.RemoveAt(i);
                    myControls temp_myctrs = new myControls();
                    temp_myctrs.ctpName = (sender as DateTimePicker).Name;
                    temp_myctrs.ctpText = (sender as DateTimePicker).Text;
                    temp_myctrs.cptLen = cptLenR;
                    temp_myctrs.m_vNull = b;
                    temp_myctrs.ctpType = "t";
                    MyControls.Insert(i, temp_myctrs);
                }
            }
        }

        private void but_Click(object sender, EventArgs e)
        {
            // Hides the input panel before the camera form opens.
            Win32Wrap.ShowSystemIM(false);

            Cursor.Current = Cursors.WaitCursor;
            // The wait cursor covers the construction of FrmCamera.
            FrmCamera insFrmCamera = new FrmCamera();
            Cursor.Current = Cursors.Default;
            foreach (Control ctr in panControl.Controls)
            {
                if (ctr.Name == "Txt" + (sender as Button).Name.Remove(0, 3))
                {
                    string strPath = ctr.Text;
                    // Passes the box's current path to the camera form before it is shown.
                    insFrmCamera.Analysis_FilePath(strPath);
                    break;
                }
            }
            // Only an OK result writes the chosen path back.
            if (insFrmCamera.ShowDialog() == DialogResult.OK)
            {
                foreach (Control ctr in panControl.Controls)
                {
                    if (ctr.Name == "Txt" + (sender as Button).Name.Remove(0, 3))
                    {
                        string sltFile_Path = insFrmCamera.FilePath();
                        // Assigning Text raises txt_TextChanged, which refreshes this box's entry
                        // in MyControls.
                        ctr.Text = sltFile_Path;
                        break;
                    }
                }
                for (int i = 0; i < MyControls.Count; i++)
                {
                    // Looks for an entry named with the button's "but" prefix and, if one is
                    // found, replaces it with the chosen path, carrying over type and length.
                    if (MyControls[i].ctpName == "but" + (sender as Button).Name.Remove(0, 3))
                    {
                        myControls new_myCtrs = new myControls();
                        new_myCtrs.ctpType = MyControls[i].ctpType;
                        new_myCtrs.ctpName = MyControls[i].ctpName;
                        string sltFile_Path2 = insFrmCamera.FilePath();
                        new_myCtrs.ctpText = sltFile_Path2;
                        new_myCtrs.cptLen = MyControls[i].cptLen;
                        MyControls.RemoveAt(i);
                        MyControls.Insert(i, new_myCtrs);
                        break;
                    }
                }
            }
        }

        private void butBlueTooth_Click(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);

            // One Bluetooth form is shared through FrmDiffWork; SetBTContinue is set only when
            // that form is first created.
            if (FrmDiffWork.frmBlueTooth == null)
            {
                FrmDiffWork.frmBlueTooth = new FrmBlueTooth();
                FrmDiffWork.frmBlueTooth.SetBTContinue = true;
            }
            if (FrmDiffWork.frmBlueTooth.ShowDialog() == DialogResult.OK)
            {
                // Device types other than the two handled below leave this empty, and the empty
                // string is still written into the box.
                string showResult = "";
                if (FrmDiffWork.frmBlueTooth.BTRangeType == RangeType.di5000)
                {
                    // Joins resource labels with the i5000 reading's frequency, current, depth,
                    // field strength and phase.
                    showResult = QSurvey.Properties.Resources.BlueTooth_i5000_Freq + FrmDiffWork.frmBlueTooth.Geti5000Data.frequency.ToString()
                        + QSurvey.Properties.Resources.BlueTooth_i5000_Curr + FrmDiffWork.frmBlueTooth.Geti5000Data.current.ToString()
                        + QSurvey.Properties.Resources.BlueTooth_i5000_Depth + FrmDiffWork.frmBlueTooth.Geti5000Data.depth.ToString()
                        + QSurvey.Properties.Resources.BlueTooth_i5000_Field + FrmDiffWork.frmBlueTooth.Geti5000Data.fieldstrength.ToString()
                        + QSurvey.Properties.Resources.BlueTooth_i5000_Phase + FrmDiffWork.frmBlueTooth.Geti5000Data.phase.ToString();

                }
                else if (FrmDiffWork.frmBlueTooth.BTRangeType == RangeType.SanFeng_TP360B)
                {
                    // Joins resource labels with the TP360B reading's HD, AZ, INC and SD values,
                    // each followed by its unit.
                    showResult = QSurvey.Properties.Resources.BlueTooth_TP360B_HD + FrmDiffWork.frmBlueTooth.GetTruPulse360BData.HVData.HDValue.ToString() + (FrmDiffWork.frmBlueTooth.GetTruPulse360BData.HVData.HDUnits).ToString()
                        + QSurvey.Properties.Resources.BlueTooth_TP360B_AZ + FrmDiffWork.frmBlueTooth.GetTruPulse360BData.HVData.AZValue.ToString() + (FrmDiffWork.frmBlueTooth.GetTruPulse360BData.HVData.AZUnits).ToString()
                        + QSurvey.Properties.Resources.BlueTooth_TP360B_INC + FrmDiffWork.frmBlueTooth.GetTruPulse360BData.HVData.INCValue.ToString() + (FrmDiffWork.frmBlueTooth.GetTruPulse360BData.HVData.INCUnits).ToString()
                        + QSurvey.Properties.Resources.BlueTooth_TP360B_SD + FrmDiffWork.frmBlueTooth.GetTruPulse360BData.HVData.SDValue.ToString() + (FrmDiffWork.frmBlueTooth.GetTruPulse360BData.HVData.SDUnits).ToString();
                }
                foreach (Control ctr in panControl.Controls)///遍历容器内的控件
                {
                    if (ctr.Name == "Txt" + (sender as Button).Name.Remove(0, 3))
                    {
                        // Writing the text raises txt_TextChanged, so the type "v" character and
                        // length checks apply to the device text.
                        ctr.Text = showResult;
                        break;
                    }
                }
                for (int i = 0; i < MyControls.Count; i++)
                {
                    // Re-inserts the entry with its own fields; ctpText was already refreshed by
                    // the text box's TextChanged handler.
                    if (MyControls[i].ctpName == "Txt" + (sender as Button).Name.Remove(0, 3))
                    {
                        myControls new_myCtrs = new myControls();
                        new_myCtrs.ctpType = MyControls[i].ctpType;
                        new_myCtrs.ctpName = MyControls[i].ctpName;
                        new_myCtrs.ctpText = MyControls[i].ctpText;
                        new_myCtrs.cptLen = MyControls[i].cptLen;
                        new_myCtrs.m_vNull = MyControls[i].m_vNull;
                        MyControls.RemoveAt(i);
                        MyControls.Insert(i, new_myCtrs);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Validates the edited box by its type code, then stores its text; a rejected edit is
        /// undone by cutting the last character.
        /// </summary>
        private void txt_TextChanged(object sender, EventArgs e)
        {
            (sender as TextBox).Tag = true;
            int num = MyControls.Count;
            for (int i = 0; i < num; i++)
            {
                // Type, length and null flag are read before the name check, so the rebuilt entry
                // can carry them over.
                string itemtype = MyControls[i].ctpType;
                int cptLenR = MyControls[i].cptLen;
                bool b = MyControls[i].m_vNull;
                if (MyControls[i].ctpName == (sender as TextBox).Name)
                {
                    // Types D and M are limited only by length: with cptLen 4, typing "abcde"
                    // becomes "abcd".
                    if (itemtype == "D" || itemtype == "M")
                    {
                        string temp_str1 = (sender as TextBox).Text;//实时获取的TextBox的值
                        if (temp_str1.Length >= 1)
                        {
                            // Assigning the shorter text raises TextChanged again, which re-runs
                            // this check before the outer call stores the result.
                            if (temp_str1.Length > MyControls[i].cptLen)
                            {
                                (sender as TextBox).Text = temp_str1.Substring(0, temp_str1.Length - 1);
                            }
                        }
                        else
                        {
                            (sender as TextBox).Text = temp_str1;
                        }
                    }
                    else if (itemtype == "B")
                    {
                        string temp_str1 = (sender as TextBox).Text;//实时获取的TextBox的值
                        if (temp_str1.Length >= 1)
                        {
                            // Accepts only an optional leading minus sign followed by digits;
                            // "-12" passes, while typing "1.5" loses the period.
                            string pattern = @"^-?[0-9]*$";//整数或者小数
                            Regex reg = new Regex(pattern);
                            Match m = reg.Match(temp_str1);


                            // The 10-character limit applies whatever cptLen is; the last
                            // character is removed on the assumption that it caused the failure.
                            if (!m.Success || temp_str1.Length > 10)
                            {
                                (sender as TextBox).Text = temp_str1.Substring(0, temp_str1.Length - 1);
                            }
                        }
                    }
                    else if (itemtype == "v")
                    {
                        string temp_str1 = (sender as TextBox).Text;//实时获取的TextBox的值
                        if (temp_str1.Length >= 1)
                        {
                            // Accepts only ASCII letters, digits, underscore, parentheses, comma
                            // and period, up to 15 characters.
                            string pattern = @"^[a-zA-Z0-9_()\,.]+$";//只能输入中英文数字下划线和(),.
                            Regex reg = new Regex(pattern);
                            Match m = reg.Match(temp_str1);

                            if (!m.Success || temp_str1.Length > 15)
                            {
                                (sender as TextBox).Text = temp_str1.Substring(0, temp_str1.Length - 1);
                            }
                        }
                    }
                    // Replaces the struct entry at the same index with the possibly trimmed text;
                    // types C and T reach here with no validation.
                    MyControls.RemoveAt(i);
                    myControls temp_myctrs;
                    temp_myctrs.ctpType = itemtype;
                    temp_myctrs.ctpName = (sender as TextBox).Name;
                    temp_myctrs.ctpText = (sender as TextBox).Text;
                    temp_myctrs.cptLen = cptLenR;
                    temp_myctrs.m_vNull = b;
                    MyControls.Insert(i, temp_myctrs);

                    break;
                }
            }
        }

        private void txt_GotFocus(object sender, EventArgs e)
        {
            // Clears the combo target so that picEdit_Click edits only this box.
            temp_cbo = null;
            (sender as TextBox).Tag = true;
            temp_txt = sender as TextBox;
        }

        private void cbo_GotFocus(object sender, EventArgs e)
        {
            // Clears the text box target so that picEdit_Click edits only this combo.
            temp_txt = null;
            (sender as ComboBox).Tag = true;
            temp_cbo = sender as ComboBox;
        }

        private void cbo_SelectedIndexChanged(object sender, EventArgs e)
        {
            (sender as ComboBox).Tag = true;
            // Copies the combo text into its entry without any length or content check.
            int num = MyControls.Count;
            for (int i = 0; i < num; i++)
            {
                if (MyControls[i].ctpName == (sender as ComboBox).Name)
                {
                    string itemtype2 = MyControls[i].ctpType;
                    int cptLenR = MyControls[i].cptLen ;
                    bool b = MyControls[i].m_vNull;
                    MyControls.RemoveAt(i);
                    myControls temp_myctrs = new myControls();
                    temp_myctrs.ctpType = itemtype2;
                    temp_myctrs.ctpName = (sender as ComboBox).Name;
                    temp_myctrs.ctpText = (sender as ComboBox).Text;
                    temp_myctrs.cptLen = cptLenR;
                    temp_myctrs.m_vNull = b;
                    MyControls.Insert(i, temp_myctrs);
                    break;
                }
            }
        }


        /// <summary>
        /// Opens FrmEditEasy for the last focused text box or combo box; if neither has been
        /// focused, it does nothing.
        /// </summary>
        private void picEdit_Click(object sender, EventArgs e)
        {
            if (temp_txt != null)
            {
                int num = MyControls.Count;
                for (int i = 0; i < num; i++)
                {
                    string itemtype2 = MyControls[i].ctpType;
                    int cptLenR = MyControls[i].cptLen;
                    if (MyControls[i].ctpName == temp_txt.Name)
                    {
                        FrmEditEasy frm = new FrmEditEasy();
                        frm.str_FieldValue = temp_txt.Text;
                        frm.selectIndex = selectIndex;
                        // i is both the MyControls index and the attribute index, so it identifies
                        // the field for FrmEditEasy.
                        frm.fieldnameSelect =i;
                        frm.ShowDialog();
                        // The returned value is written back whatever ShowDialog returned, and the
                        // assignment raises the box's TextChanged checks.
                        temp_txt.Text = frm.str_FieldValue;
                        bool vNull = MyControls[i].m_vNull;
                        MyControls.RemoveAt(i);
                        myControls temp_myctrs = new myControls();
                        temp_myctrs.ctpType = itemtype2;
                        temp_myctrs.ctpName = temp_txt.Name;
                        temp_myctrs.ctpText = temp_txt.Text;
                        temp_myctrs.cptLen = cptLenR;
                        temp_myctrs.m_vNull = vNull;
                        // The entry is rebuilt with the edited text, then the editor form is
                        // disposed.
                        MyControls.Insert(i, temp_myctrs); frm.Dispose();
                        break;
                    }
                }
            }
            if (temp_cbo != null)
            {
                int num = MyControls.Count;
                for (int i = 0; i < num; i++)
                {
                    string itemtype3 = MyControls[i].ctpType;
                    int cptLenR = MyControls[i].cptLen;
                    if (MyControls[i].ctpName == temp_cbo.Name)
                    {
                        FrmEditEasy frm = new FrmEditEasy();
                        frm.str_FieldValue = temp_cbo.Text;
                        frm.selectIndex = selectIndex;
                        // The attribute index of the combo, worked out the same way as for text
                        // boxes.
                        frm.fieldnameSelect =i;
                        frm.ShowDialog();
                        // Assigning Text raises cbo_SelectedIndexChanged, and the entry is then
                        // rebuilt here as well.
                        temp_cbo.Text = frm.str_FieldValue;
                        bool vNull = MyControls[i].m_vNull;
                        MyControls.RemoveAt(i);
                        myControls temp_myctrs = new myControls();
                        temp_myctrs.ctpType = itemtype3;
                        temp_myctrs.ctpName = temp_cbo.Name;
                        temp_myctrs.ctpText = temp_cbo.Text;
                        temp_myctrs.cptLen = cptLenR;
                        temp_myctrs.m_vNull = vNull;
                        MyControls.Insert(i, temp_myctrs); frm.Dispose();
                        break;
                    }
                }
            }
        }
    }
}
