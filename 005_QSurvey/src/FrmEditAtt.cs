/*
 * Builds a borderless dialog for entering one feature's attribute values. On Load, InitForm adds a
 * label and an input row to panControl for each attribute of CGbParas.FeaFieldAll[selectIndex].
 * Each row is pre-filled from the layer's newest feature, the field defaults, or the record being
 * updated. Every input's text is mirrored into MyControls, and each change, helper button or
 * editor dialog replaces the matching entry by control name. On OK, AddMyControlFun checks the
 * entries and copies their texts into attValue, and the form closes with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using QUADATIA.StaticMethod;
using QUADATIA.BlueToothCom;
using QSurvey.Properties;

namespace QSurvey
{
    public partial class FrmEditAtt : Form
    {
        /// <summary>
        /// One record per attribute row: the input control's name, its current text, a type tag
        /// that picks the checks in txt_TextChanged and AddMyControlFun, the maximum length taken
        /// from the field definition, and whether an empty value is allowed. It is a struct held in
        /// a List, so an entry cannot be changed in place. Every handler therefore removes the
        /// entry and inserts a rebuilt copy at the same index.
        /// </summary>
        public struct myControls
        {
            /// <summary>
            /// Key used to find the entry: "txt", "combox" or "dtp" followed by the attribute
            /// index.
            /// </summary>
            public string ctpName;
            public string ctpText;
            /// <summary>
            /// Type tags assigned in this class are "cbo", "time", "split", "textbox", "memo",
            /// "bluetooth1" and "num".
            /// </summary>
            public string ctpType;
            /// <summary>
            /// Filled with int.Parse from the field's m_attLength, so that text must be an integer
            /// or building the row throws.
            /// </summary>
            public int cptLen;
            public bool m_vNull; 
        }
        /// <summary>
        /// Index into CGbParas.FeaFieldAll. InitForm reads it without a range check, so it must be
        /// valid before the form loads; AddMyControlFun refuses to save when it is negative.
        /// </summary>
        public int selectIndex = 0;                                  //选中要素的索引
        /// <summary>
        /// Result of the last validation: picOK_Click sets it to true before each check, and any
        /// failed rule in AddMyControlFun clears it, which keeps the form open.
        /// </summary>
        private bool addMyControls = true;
        /// <summary>
        /// Filled only by InitForm, one entry per attribute in attribute order, so entry j belongs
        /// to attribute j. AddMyControlFun and picEdit_Click rely on this when they use the entry
        /// position as an attribute index.
        /// </summary>
        public List<myControls> MyControls = new List<myControls>(1);//初始化按钮组
        /// <summary>
        /// When true, picOK_Click skips validation and attValue keeps whatever it held before.
        /// </summary>
        public bool readMyCtlData = false;                           //是否只读要素数据
        public bool disCalcWidth = false;                            //是否不计算多线偏移
        /// <summary>
        /// Result of the dialog: after a successful OK it holds each entry's text in attribute
        /// order.
        /// </summary>
        public List<string> attValue = new List<string>(1);          
        public string getCalcWidth = "0";                        //当面计算线宽的值
        /// <summary>
        /// Handle of the handwriting program started by AddHand; it stays null until a start
        /// succeeds.
        /// </summary>
        private Process process;
        public string calcFeature = string.Empty;                    //是否是计算要素
        /// <summary>
        /// Layer whose newest feature seeds the rows; when null, field defaults are used and the
        /// lookup of the record being updated is skipped.
        /// </summary>
        public ZenroLor.VectorLayer fealyr;
        public byte b_IsSIM = 0;									 //是否调用系统输入法，0：调用  1：不调用
       
        /// <summary>
        /// Last text box that gained focus, which picEdit_Click opens in the larger editor. The two
        /// focus handlers keep at most one of temp_txt and temp_cbo non-null.
        /// </summary>
        private TextBox temp_txt = null;        
        /// <summary>
        /// Supplies m_date for date fields in InitDateTime; only the constructor that takes the
        /// parent form sets it.
        /// </summary>
        private FrmDiffWork m_Parent;
        private ComboBox temp_cbo = null;        
        public FrmEditAtt() 
        {        
            InitializeComponent();
            picClose.Image = Resources.cancel;
            picOK.Image = Resources.OK;
            picAdd.Image = Resources.keyboard;
            picEdit.Image = Resources.C;
            // Registers keyboard shortcuts that reuse the picture buttons' handlers: Return acts
            // as OK, Escape as close and F2 as the input-method toggle.
            CHotKey m_hotKey = new CHotKey(this, true);
            Keys hotKey = Keys.Return;
            m_hotKey.HotKeyMap.Add(hotKey, new EventHandler(picOK_Click));
            hotKey = Keys.Escape;   
            m_hotKey.HotKeyMap.Add(hotKey, new EventHandler(picClose_Click));
            hotKey = Keys.F2;
            m_hotKey.HotKeyMap.Add(hotKey, new EventHandler(picAdd_Click));
        }
        /// <summary>
        /// Chains to the parameterless constructor first, so the images and shortcuts are in place
        /// before the parent form is stored.
        /// </summary>
        public FrmEditAtt(ref FrmDiffWork diff) 
            :this()
        {
            
            m_Parent = diff; 
           
        }
        /// <summary>
        /// 初始化窗口
        /// </summary>
        private void InitForm()
        {          
              //添加按钮 
              int yDelta;             
              // Number of attribute rows. The arrays below are sized by it, and each pass of the
              // loop adds exactly one MyControls entry.
              int MtCtlCount = CGbParas.FeaFieldAll[selectIndex].AttributeValue.Count;            
              string[] getLastFeaAtts = null;
              // Stays -1 when there is no layer or the layer has no features; only a value of 0 or
              // more lets InitStepValue add the field's step to the last values.
              int selectAtt = -1;
              if (fealyr != null)
              {
                  // Afterwards getLastFeaAtts holds the newest feature's values, or the layer's
                  // empty values if reading failed; with no features it stays null.
                  GetLastAtts(ref selectAtt, ref getLastFeaAtts);           //获取最后一个要素属性
              }
              TextBox[] txt = new TextBox[MtCtlCount];
              // Starts with null entries. When m_updateType is not None, the inputs below are
              // filled from this array instead of from strValue, so a failed read leaves those
              // null entries in place.
              string[] getUpdateDwProperty = new string[MtCtlCount];
              if (CGbParas.m_updateType != UpdateCoordType.None && fealyr != null)
              {               
                  GetUpadateCoordAtts(ref getUpdateDwProperty);
              }
              // Rows are stacked 20 pixels apart, with inputs at x 80 beside the 80-pixel label.
              // For example, attribute 2 gets yDelta 40, its label at y 44 and its input at y 41.
              for (int att = 0; att < MtCtlCount; att++)
              {           
                  // The label is a read-only, borderless text box named "num" plus the index. That
                  // name never matches the "txt" names the handlers search for.
                  txt[att] = new TextBox();            
                  txt[att].BorderStyle = BorderStyle.None;                                                     
                  txt[att].ReadOnly = true;                                                    
                  txt[att].Text = CGbParas.FeaFieldAll[selectIndex].AttributeValue[att].m_attName + ":";                                                      
                  txt[att].Size = new Size(80, 20);                                                      
                  txt[att].Name = "num" + att.ToString();                                                    
                  yDelta = att * 20;                                                      
                  txt[att].Location = new System.Drawing.Point(0, yDelta + 4);                                                     
                  txt[att].BackColor = Color.FromArgb(128, 192, 255);                                                        
                  txt[att].Font = this.Font;                                                  
                  panControl.Controls.Add(txt[att]);                                                  

                  string strValue = string.Empty;
                  // Seed value: the newest feature's value for this attribute when one was read,
                  // otherwise the field's default text.
                  if (fealyr != null && getLastFeaAtts != null)
                  {
                      strValue = getLastFeaAtts[att];
                  }
                  else
                  {
                      strValue = CGbParas.FeaFieldAll[selectIndex].AttributeValue[att].m_attDeafult;
                  }
                  //当字段类型为日期或时间的才会调用
                  InitDateTime(att,ref strValue);
                  //当自段类型为文本或数字的时候才会调用
                  if (selectAtt >= 0)
                  {
                      // Runs only when the layer holds at least one feature, so numeric rows start
                      // from the last feature's value plus the field's step. With an empty layer
                      // the default passes through unchanged.
                      InitStepValue(att,ref strValue);
                  }
                  // The type text picks the input: a drop-down list, a date picker, or a text box
                  // with a tag and, for some types, a helper button.
                  string attype = CGbParas.FeaFieldAll[selectIndex].AttributeValue[att].m_attType;               
                  if (attype == Resources.DicAttributeForm_Combox) 
                  {                    
                      SetCombox(yDelta,att,strValue, getUpdateDwProperty);
                  }
                  else if (attype == Resources.TableName_DATE_TYPE) 
                  {                    
                      SetDateTime(yDelta, att,strValue, getUpdateDwProperty);
                  }
                  else
                  {
                     
                      // Text-box branch. Each sub-case below sets the tag, bounds and starting
                      // text, and the shared code after them names the box, wires its handlers and
                      // adds its entry.
                      TextBox mytext = new TextBox();                    
                      mytext.BackColor = Color.FromArgb(128, 192, 255);                      
                      mytext.Font = label1.Font;                                              
                      
                      myControls mycontrols = new myControls();                    
                      // File field: a 100-pixel box plus a file button at x 180, with an empty
                      // path for a new feature.
                      if (attype == Resources.AttributeForm_SplitPicture)   //如果字段类型为多媒体图片，选择图片路径
                      {
                          mycontrols.ctpType = "split";                       
                          // The tag is set on the line above, before the call, because the struct
                          // is passed by value and an assignment inside SetFileText only changes
                          // its copy.
                          SetFileText(yDelta, att, getUpdateDwProperty, mytext, mycontrols);
                       }
                      else if (attype == "SIM卡")
                      {
                          // Starts empty for a new feature and gets a button that fills the box
                          // from a Bluetooth device. The button is named "but" plus the index so
                          // butBlueTooth_Click can find this box.
                          mycontrols.ctpType = "textbox";
                          mytext.Bounds = new Rectangle(80, yDelta + 1, 100, 20);                           
                          if (CGbParas.m_updateType == UpdateCoordType.None)
                          {
                              mytext.Text = "";
                          }
                          else
                          {
                              mytext.Text = getUpdateDwProperty[att];
                          }
                          Button butBlue = new Button();
                          butBlue.BackColor = Color.FromArgb(128, 192, 255);
                          butBlue.Font = label1.Font;
                          butBlue.Bounds = new Rectangle(180, yDelta + 1, 50, 23);
                          butBlue.Text = Resources.GetFea_BlueTooth;
                          butBlue.Click += new EventHandler(butBlueTooth_Click);
                          butBlue.Name = "but" + att.ToString();                           
                          panControl.Controls.Add(butBlue);
                      }
                      else if (attype == Resources.TableName_TIME_TYPE)            //如果字段类型为时间，添加一个“GPS时间”按钮
                      {
                          // Time field: the box shows the time prepared by InitDateTime, and the
                          // button named "btp" plus the index refreshes it with the current time.
                          mycontrols.ctpType = "time";
                          mytext.Bounds = new Rectangle(80, yDelta + 1, 100, 20);                           
                          if (CGbParas.m_updateType == UpdateCoordType.None)
                          {
                              mytext.Text = strValue;
                          }
                          else
                          {
                              mytext.Text = getUpdateDwProperty[att];
                          }
                          Button butTime = new Button();
                          butTime.BackColor = Color.FromArgb(128, 192, 255);
                          butTime.Font = label1.Font;
                          butTime.Bounds = new Rectangle(180, yDelta + 1, 50, 23);
                          butTime.Text = Resources.EditAtt_BtnTime_Text;
                          butTime.Click += new EventHandler(btnTime_Click);
                          butTime.Name = "btp" + att.ToString();                        
                          panControl.Controls.Add(butTime);
                      }
                      else if (attype == Resources.TableName_Memo_TYPE)           //如果字段类型为备注 ，多行文本框
                      {
                          // Memo field: a plain 150-pixel box whose typing is limited by the
                          // "memo" tag in txt_TextChanged.
                          mycontrols.ctpType = "memo";
                          mytext.Bounds = new Rectangle(80, yDelta + 1, 150, 20);
                          if (CGbParas.m_updateType == UpdateCoordType.None)
                          {
                              mytext.Text = strValue;
                          }
                          else
                          {
                              mytext.Text = getUpdateDwProperty[att];
                          }
                      }
                      else if (attype == "SIM卡(可输入)")
                      {
                          // Laid out like a plain text box, but tagged "bluetooth1".
                          // txt_TextChanged and AddMyControlFun do not single out that tag, so
                          // only the empty-value rule applies to it.
                          mycontrols.ctpType = "bluetooth1";
                          mytext.Bounds = new Rectangle(80, yDelta + 1, 150, 20);
                          if (CGbParas.m_updateType == UpdateCoordType.None)
                          {
                              mytext.Text = strValue;
                          }
                          else
                          {
                              mytext.Text = getUpdateDwProperty[att];
                          }
                      }
                      else
                      {
                          // Integer fields get the "num" tag, which limits typing to an optional
                          // minus sign and digits; every other type is a free "textbox".
                          mycontrols.ctpType = attype == Resources.TableName_LONG_TYPE ? "num" : "textbox";
                          mytext.Bounds = new Rectangle(80, yDelta + 1, 150, 20);
                          if (CGbParas.m_updateType == UpdateCoordType.None)
                          {
                              mytext.Text = strValue;
                          }
                          else
                          {
                              mytext.Text = getUpdateDwProperty[att];
                          }
                      }
                      // The index suffix ties the box to its label row, its helper button and its
                      // MyControls entry.
                      mytext.Name = "txt" + att.ToString();
                      // Tag starts false and becomes true once the box is focused or changed.
                      mytext.Tag = false;
                      // Handlers are wired after the starting text is set, so filling the box here
                      // does not run txt_TextChanged.
                      mytext.TextChanged += new EventHandler(txt_TextChanged);
                      mytext.GotFocus += new EventHandler(txt_GotFocus);
                      mycontrols.ctpName = mytext.Name;
                      // Snapshot of the starting text; from here on txt_TextChanged keeps it
                      // current.
                      mycontrols.ctpText = mytext.Text;
                      mycontrols.cptLen = int.Parse(CGbParas.FeaFieldAll[selectIndex].AttributeValue[att].m_attLength);
                      mycontrols.m_vNull = CGbParas.FeaFieldAll[selectIndex].AttributeValue[att].m_vNull;
                      MyControls.Add(mycontrols);                    
                      // For text-box fields, a hidden field is also disabled, and a visible one is
                      // editable only when m_vEdit is set. Either way its entry still takes part
                      // in validation and in attValue.
                      if (!CGbParas.FeaFieldAll[selectIndex].AttributeValue[att].m_bView)
                     {
                          mytext.Visible = false;
                          mytext.Enabled = false;
                      }
                      else
                      {
                          mytext.Visible = true;
                          if (CGbParas.FeaFieldAll[selectIndex].AttributeValue[att].m_vEdit)
                          {
                              mytext.Enabled = true;
                          }
                          else
                          {
                              mytext.Enabled = false;
                          }
                      }
                      panControl.Controls.Add(mytext);                    
                  }
              }          
        }
        /// <summary>
        /// 设置自段类型相应的控件
        /// </summary>
        /// <param name="yDelta"></param>
        /// <param name="att"></param>
        /// <param name="txt"></param>
        /// <param name="myc"></param>
        private void SetFileText(int yDelta, int att, string[] getUpdateDwProperty, TextBox txt, myControls myc)
        {
            myc.ctpType = "split";
            // Same 100-pixel box and 50-pixel button layout as the time and Bluetooth rows. A new
            // feature's path starts empty, and an updated record shows its stored path.
            txt.Bounds = new Rectangle(80, yDelta + 1, 100, 20);      
            if (CGbParas.m_updateType == UpdateCoordType.None)
            {
                txt.Text = "";
            }
            else
            {
                txt.Text = getUpdateDwProperty[att];
            }
            Button but = new Button();
            but.BackColor = Color.FromArgb(128, 192, 255);
            but.Font = label1.Font;
            but.Bounds = new Rectangle(180, yDelta + 1, 50, 23);
            but.Text = Resources.GetFea_File;
            // but_Click finds this row's box by dropping the three-character "but" prefix from the
            // button name.
            but.Click += new EventHandler(but_Click);
            but.Name = "but" + att.ToString();
            panControl.Controls.Add(but);  //添加文件按钮
        }
        /// <summary>
        /// 设置自段类型为下拉菜单时相应的控件
        /// </summary>
        /// <param name="yDelta"></param>
        /// <param name="att"></param>
        /// <param name="strValue"></param>
        /// <param name="getUpdateDwProperty"></param>
        private void SetCombox(int yDelta, int att, string strValue, string[] getUpdateDwProperty)
        {           
            // DropDownList style limits the user to choosing one of the listed items.
            ComboBox cbo = new ComboBox();
            cbo.Bounds = new Rectangle(80, yDelta + 1, 150, 20);        
            cbo.DropDownStyle = ComboBoxStyle.DropDownList;            
            if (CGbParas.m_updateType == UpdateCoordType.None)
            {
               if (CGbParas.FeaFieldAll[selectIndex].AttributeValue[att].m_attDeafult != null)
                {
                    // The field's default text holds the item list as comma-separated values, so
                    // "A,B,C" gives three items.
                    string[] str_Combox = CGbParas.FeaFieldAll[selectIndex].AttributeValue[att].m_attDeafult.Split(',');
                    for (int attValue = 0 ;attValue < str_Combox.Length;attValue ++)
                    {
                        cbo.Items.Add(str_Combox[attValue]);            
                    }
                    // With a layer that already has features, the last feature's value is shown;
                    // with an empty layer the first item is selected.
                    if(fealyr != null)
                    {
                        if (fealyr.GetExistEntityIDList().Count>0)
                        {
                            cbo.Text = strValue.ToString(); 
                        }
                         else
                        {
                            cbo.SelectedIndex =0;
                        }
                    }
                    else
                    {
                        // Without a layer, a marked item is shown: an item whose default marker
                        // appears after position 0 is cut at its last "|". For example, "Road|"
                        // followed by the marker gives "Road". If several items are marked, the
                        // last one wins.
                        for (int attValue = 0; attValue < str_Combox.Length;attValue ++)
                        {
                            if (str_Combox[attValue].IndexOf(Resources.DicAttributeForm_Default) > 0)
                            {
                                int phasherIndex = str_Combox[attValue].LastIndexOf("|");
                                string str_PhasherValue = str_Combox[attValue].Substring(0,phasherIndex);
                                cbo.Text = str_PhasherValue;
                            }
                        }
                    }
                }
            }
            else
            {
                // When updating a record, the stored value is shown and no items are added.
                cbo.Text = getUpdateDwProperty[att];        
            }           
            cbo.Name = "combox" + att.ToString();                              
            cbo.Tag = false;
            // Handlers are added after the starting text, so the initial selection does not run
            // cbo_TextChanged.
            cbo.TextChanged += new EventHandler(cbo_TextChanged); 
            cbo.GotFocus +=new EventHandler(cbo_GotFocus);                     
            myControls mycontrols = new myControls();                
            // The "cbo" tag falls through to the empty-value rule in AddMyControlFun.
            mycontrols.ctpType = "cbo";
            mycontrols.m_vNull = CGbParas.FeaFieldAll[selectIndex].AttributeValue[att].m_vNull;
            mycontrols.cptLen = int.Parse(CGbParas.FeaFieldAll[selectIndex].AttributeValue[att].m_attLength);                
            mycontrols.ctpName = cbo.Name;                
            mycontrols.ctpText = cbo.Text;               
            MyControls.Add(mycontrols);                
            panControl.Controls.Add(cbo);
        }
        /// <summary>
        /// 设置字段类型为日期或时间时相应的控件
        /// </summary>
        /// <param name="yDelta"></param>
        /// <param name="att"></param>
        /// <param name="strValue"></param>
        /// <param name="getUpdateDwProperty"></param>
        private void SetDateTime(int yDelta, int att, string strValue, string[] getUpdateDwProperty)
        {
            DateTimePicker dtp = new DateTimePicker();                
            dtp.Bounds = new Rectangle(80, yDelta + 1, 150, 20);                                
            dtp.Name = "dtp" + att.ToString();
            dtp.Tag = false;
            if (CGbParas.m_updateType == UpdateCoordType.None)
            {
                if (strValue != null && strValue != "")
                {
                    // Applies only under the de-DE culture and only when the value has no space. A
                    // bare eight-digit yyyyMMdd value, with no year, month or day marker and no
                    // dot after position 0, is rewritten as yyyy.MM.dd so the conversion below can
                    // parse it.
                    if (System.Globalization.CultureInfo.CurrentCulture.CompareInfo.Name == "de-DE" && strValue.IndexOf(" ") < 0)
                    {
                        try
                        {
                            if (strValue.IndexOf(Resources.Base_Year) <= 0 && strValue.IndexOf(Resources.Base_Month) <= 0 &&
                                     strValue.IndexOf(Resources.Base_Day) <= 0 && strValue.IndexOf(".") <= 0)
                            {
                                strValue = strValue.Substring(0, 4) + "." + strValue.Substring(4, 2) + "." + strValue.Substring(6, 2);
                            }
                        }
                        catch
                        {
                            // A value shorter than eight characters makes Substring throw, and a
                            // fixed fallback date is used instead.
                            strValue = "2010.01.01";
                        }
                    }
                    DateTime dt;
                    try
                    {
                        // Text that Convert.ToDateTime cannot parse under the current culture
                        // falls back to the same fixed date, so in this branch the picker always
                        // receives a value.
                        dt = Convert.ToDateTime(strValue);
                    }
                    catch
                    {
                        dt = Convert.ToDateTime("2010.01.01");
                    }
                    dtp.Value = dt;
                }
                else
                {
                    // Null or empty value: the picker's text is assigned directly and its Value is
                    // not set.
                    dtp.Text = strValue;
                }
            }
            else
            {
                dtp.Text = getUpdateDwProperty[att];                    
            }           
            // Wired after the starting value, so setting it does not fire dtp_TextChanged.
            dtp.TextChanged += new EventHandler(dtp_TextChanged);
            myControls mycontrols = new myControls();
            // Stored with the same "time" tag as time-of-day text boxes, so validation applies
            // only the empty-value rule to it.
            mycontrols.ctpType = "time";
            mycontrols.ctpName = dtp.Name;
            mycontrols.ctpText = dtp.Text;
            mycontrols.cptLen = int.Parse(CGbParas.FeaFieldAll[selectIndex].AttributeValue[att].m_attLength); 
            mycontrols.m_vNull = CGbParas.FeaFieldAll[selectIndex].AttributeValue[att].m_vNull;
            MyControls.Add(mycontrols);
            panControl.Controls.Add(dtp);
        }
        /// <summary>
        /// 获取最后一个要素属性
        /// </summary>
        /// <param name="getValue"></param>
        private void GetLastAtts(ref int index, ref string[] getValue)
        {

            List<int> entityIDList = null;
            entityIDList = fealyr.GetExistEntityIDList();
            // Position of the newest entity in the ID list. With no entities it is -1, and
            // getValue is left untouched.
            index = fealyr.EntitesCounts - 1;
            if (index >= 0)
            {
                // If the ID list is shorter than EntitesCounts or the read fails, the layer's
                // empty field values are used instead.
                try
                {
                    int entityID = entityIDList[index];
                    getValue = fealyr.GetPropertyFormID(entityID, false);
                }
                catch
                {
                    getValue = fealyr.CreateEmptyFieldValues().ToArray();
                }
               
            }
        }
        /// <summary>
        /// 获取更新要素属性
        /// </summary>
        /// <param name="getUpdateDwProperty"></param>
        private void GetUpadateCoordAtts(ref string[] getUpdateDwProperty)
        {
            try
            {
                // Reads the record selected in FrmDwList; on failure the caller's array keeps its
                // null entries.
                getUpdateDwProperty = fealyr.GetPropertyFormID(FrmDwList._sltRecIndex, false);
            }
            catch
            {
            }
        }
        /// <summary>
        /// 处理当字段类型为日期或时间是的值
        /// </summary>
        /// <param name="att"></param>
        /// <param name="strValue"></param>
        private void InitDateTime(int att, ref string strValue)
        {
            // Runs for every row before its input is built, and rewrites the value only for date
            // and time fields.
            if (CGbParas.FeaFieldAll[selectIndex].AttributeValue[att].m_attType == Resources.TableName_DATE_TYPE)
            {
                // m_Parent.m_date is read as an eight-digit yyyyMMdd number, and values below the
                // threshold leave the seed value alone. Characters 0–3 give the year, 4–5 the
                // month and 6–7 the day, each followed by its localized marker.
                if (m_Parent.m_date >= 20080101)
                {
                    string date = m_Parent.m_date.ToString();
                    string str_Day = date.Substring(6, 2);
                    string str_Month = date.Substring(4, 2);
                    string str_Year = date.Substring(0, 4);
                    strValue = str_Year + Resources.Base_Year + str_Month + Resources.Base_Month + str_Day + Resources.Base_Day;
                }
            }
            else if (CGbParas.FeaFieldAll[selectIndex].AttributeValue[att].m_attType == Resources.TableName_TIME_TYPE)
            {
                // A time field starts from the current time rather than from the last-feature or
                // default value.
                strValue = GetGpsTime();
            }
        }
        /// <summary>
        /// 获取Gps时间戳（时、分、秒）
        /// </summary>
        /// <returns></returns>
        private string GetGpsTime()
        {
            DateTime dt;
            dt = new DateTime();
            // The GPS clock in CGbParas.LocalDateTime is used only when its year is after 2000;
            // otherwise the device time is used.
            if (CGbParas.LocalDateTime.Year > 2000)
            {
                dt = CGbParas.LocalDateTime;
            }
            else
            {
                dt = DateTime.Now;
            }
            // Parts are not zero-padded, so 9 h 5 min 7 s gives "9:5:7".
            return dt.Hour.ToString() + ":" + dt.Minute.ToString() + ":" + dt.Second.ToString();
        }
        /// <summary>
        /// 初始化细算步长数据
        /// </summary>
        /// <param name="att"></param>
        /// <param name="strValue"></param>
        private void InitStepValue(int att, ref string strValue)
        {
            try
            {
                // Integer field: step "1" and last value "41" give "42". An empty step counts as
                // 0, and an empty last value stays empty.
                if (CGbParas.FeaFieldAll[selectIndex].AttributeValue[att].m_attType == Resources.TableName_LONG_TYPE)
                {
                    int intValue = CGbParas.FeaFieldAll[selectIndex].AttributeValue[att].m_attStep == "" ?
                        0 : int.Parse(CGbParas.FeaFieldAll[selectIndex].AttributeValue[att].m_attStep);                     
                    if (strValue != string.Empty)
                    {
                        intValue = intValue + int.Parse(strValue);                        
                        strValue = intValue.ToString();
                    }                    
                }
                else if (CGbParas.FeaFieldAll[selectIndex].AttributeValue[att].m_attType == Resources.TableName_DOUB_TYPE)
                {
                    // Double field: the step is added the same way, but an empty last value
                    // becomes the step itself. With step "0.5", "" becomes "0.5" and "2" becomes
                    // "2.5".
                    double douValue = CGbParas.FeaFieldAll[selectIndex].AttributeValue[att].m_attStep == "" ? 0 :
                        Convert.ToDouble(CGbParas.FeaFieldAll[selectIndex].AttributeValue[att].m_attStep);                     
                    if (strValue != string.Empty)
                    {
                        douValue = douValue + double.Parse(strValue);                        
                    }                    
                    strValue = douValue.ToString();
                }
            }
            catch (Exception ex)
            {
                // A parse failure, such as a last value "abc" in an integer field, shows the full
                // exception text, and the value stays as it was.
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// 判断字符串是否为数字
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private bool MatchNumber(string str)
        {
            // Accepts an optional leading minus, then digits with at most one dot between digits:
            // "-0.25" and "7" match, while "--1", "1.2.3" and "" do not.
            Regex r = new Regex("^[-]?([0-9]+[.]?[0-9]+|[0-9]+)$");
            Match m = r.Match(str);
            return m.Success;
        }
        /// <summary>
        /// 蓝牙手簿按键响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butBlueTooth_Click(object sender, EventArgs e)
        {
            // Hides the system input panel before the device dialog opens.
            Win32Wrap.ShowSystemIM(false);
            // One Bluetooth form is shared through FrmDiffWork and created on first use, so later
            // clicks reuse the same instance and its state.
            if (FrmDiffWork.frmBlueTooth == null)
            {
                FrmDiffWork.frmBlueTooth = new FrmBlueTooth();
                FrmDiffWork.frmBlueTooth.SetBTContinue = true;
            }
            if (FrmDiffWork.frmBlueTooth.ShowDialog() == DialogResult.OK)
            {
                string GetBlueToothData = "";
                // Only the two listed device types produce text; for any other type the field is
                // set to an empty string.
                if (FrmDiffWork.frmBlueTooth.BTRangeType == RangeType.Laser_i5000)
                {
                    // i5000 readings are joined as label-value pairs in this order: frequency,
                    // current, depth, field strength and phase.
                    GetBlueToothData = Resources.BlueTooth_i5000_Freq + FrmDiffWork.frmBlueTooth.Geti5000Data.frequency
                                                      + Resources.BlueTooth_i5000_Curr + FrmDiffWork.frmBlueTooth.Geti5000Data.current
                                                      + Resources.BlueTooth_i5000_Depth + FrmDiffWork.frmBlueTooth.Geti5000Data.depth
                                                      + Resources.BlueTooth_i5000_Field + FrmDiffWork.frmBlueTooth.Geti5000Data.fieldstrength
                                                      + Resources.BlueTooth_i5000_Phase + FrmDiffWork.frmBlueTooth.Geti5000Data.phase;
                }
                else if (FrmDiffWork.frmBlueTooth.BTRangeType == RangeType.Laser_TP360B)
                {
                    // TP360B readings: HD, AZ, INC and SD, each value preceded by its localized
                    // label and followed by its unit.
                    GetBlueToothData = Resources.BlueTooth_TP360B_HD + FrmDiffWork.frmBlueTooth.GetTruPulse360BData.HVData.HDValue
                        + FrmDiffWork.frmBlueTooth.GetTruPulse360BData.HVData.HDUnits + Resources.BlueTooth_TP360B_AZ
                        + FrmDiffWork.frmBlueTooth.GetTruPulse360BData.HVData.AZValue
                        + FrmDiffWork.frmBlueTooth.GetTruPulse360BData.HVData.AZUnits + Resources.BlueTooth_TP360B_INC
                        + FrmDiffWork.frmBlueTooth.GetTruPulse360BData.HVData.INCValue
                        + FrmDiffWork.frmBlueTooth.GetTruPulse360BData.HVData.INCUnits + Resources.BlueTooth_TP360B_SD
                        + FrmDiffWork.frmBlueTooth.GetTruPulse360BData.HVData.SDValue
                        + FrmDiffWork.frmBlueTooth.GetTruPulse360BData.HVData.SDUnits;
                }
                // The field index is the name with its three-character prefix removed, so a button
                // named "but3" targets the text box "txt3".
                string blueTooth = "txt" + ((sender as Button).Name).Remove(0, 3);
                // Setting the box's text also runs txt_TextChanged for that box.
                foreach (Control temp in panControl.Controls)
                {
                    if (temp.Name == blueTooth)
                    {
                        temp.Text = GetBlueToothData;
                        break;
                    }
                }
                // The entry is then rebuilt with the device text, keeping its tag, length and
                // empty-value flag.
                for (int i = 0; i < MyControls.Count; i++)
                {
                    if (MyControls[i].ctpName == blueTooth)
                    {
                        myControls mycontrols = new myControls();
                        mycontrols.ctpType = MyControls[i].ctpType;
                        mycontrols.ctpName = MyControls[i].ctpName;
                        mycontrols.ctpText = GetBlueToothData;
                        mycontrols.cptLen = MyControls[i].cptLen;
                        mycontrols.m_vNull = MyControls[i].m_vNull;
                        MyControls.RemoveAt(i);
                        MyControls.Insert(i, mycontrols);
                        return;
                    }
                }
            }
        }	
        /// <summary>
        /// 时间键按键响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTime_Click(object sender, EventArgs e)
        {
            int i = 0;
            // Same naming rule: the field's text box, "txt" plus the index taken from the button's name.
            string btnTime = "txt" + ((sender as Button).Name).Remove(0, 3);
            // Writes the current GPS or device time into the row's box, and txt_TextChanged copies
            // it into the entry.
            foreach (Control temp in panControl.Controls)
            {
                if (temp.Name == btnTime)
                {
                    string strValue=GetGpsTime();
                    temp.Text = strValue;
                    break;
                }
                i++;
            }
        }
        /// <summary>
        /// 时间控件文本更改响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dtp_TextChanged(object sender, EventArgs e)
        {
            (sender as DateTimePicker).Tag = true;
            // The count is read once before the loop. Removing and inserting at j keeps the list
            // length the same, so the bound stays correct.
            for (int i = MyControls.Count, j = 0; j < i; j++)
            {
                if (MyControls[j].ctpName == (sender as DateTimePicker).Name)
                {
                    string strValue = (sender as DateTimePicker).Text;
                    // A picker's text is a date and cannot be cut, so the value kept for the
                    // field is cut to its length.
                    if (strValue.Length > MyControls[j].cptLen)
                    {
                        strValue = strValue.Substring(0, MyControls[j].cptLen);
                    }                    
                    // Removing and inserting at the same index keeps the entry tied to its
                    // attribute position.
                    MyControls.RemoveAt(j);
                    myControls mycontrols = new myControls();
                    mycontrols.ctpName = (sender as DateTimePicker).Name;
                    mycontrols.ctpText = strValue;
                    mycontrols.cptLen = 30;
                    mycontrols.ctpType = "time";
                    MyControls.Insert(j, mycontrols);
                }
            }
        }
        /// <summary>
        /// 文件路径按键响应事件,调用手机摄像头
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void but_Click(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
            // The wait cursor covers only the construction of the camera form.
            Cursor.Current = Cursors.WaitCursor;
            FrmCamera GetFea_Camera = new FrmCamera();
            Cursor.Current = Cursors.Default;
            // Same naming rule as the Bluetooth button, with "txt" plus the field index.
            string butPath = "txt" + ((sender as Button).Name).Remove(0, 3);
            // The row's current path is passed to Analysis_FilePath before the dialog opens.
            foreach (Control temp in panControl.Controls)
            {
                if (temp.Name == butPath)
                {
                    string picturePath = temp.Text;
                    GetFea_Camera.Analysis_FilePath(picturePath);
                    break;
                }
            }
            // Only OK changes anything; otherwise the box and its entry stay as they were.
            if (GetFea_Camera.ShowDialog() == DialogResult.OK)
            {
                foreach (Control temp in panControl.Controls)
                {
                    if (temp.Name == butPath)
                    {
                        string strFilePath = GetFea_Camera.FilePath();
                        temp.Text = strFilePath;
                        break;
                    }
                }
                // The text assignment above already ran txt_TextChanged; this loop stores
                // FilePath() directly in the entry as well.
                for (int i = 0; i < MyControls.Count; i++)
                {
                    if (MyControls[i].ctpName == butPath)
                    {
                        myControls mycontrols = new myControls();
                        mycontrols.ctpType = MyControls[i].ctpType;
                        mycontrols.ctpName = MyControls[i].ctpName;
                        string strText = GetFea_Camera.FilePath();
                        mycontrols.ctpText = strText;
                        mycontrols.cptLen = MyControls[i].cptLen;
                        mycontrols.m_vNull = MyControls[i].m_vNull;
                        MyControls.RemoveAt(i);
                        MyControls.Insert(i, mycontrols);
                        break;
                    }
                }
            }            
        }
        /// <summary>
        /// 文本框文本更改响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_TextChanged(object sender, EventArgs e)
        {
            (sender as TextBox).Tag = true;
            // Finds the entry named like the sender, applies the typing limit for its tag, then
            // replaces the entry with the box's current text.
            for (int j = 0; j < MyControls.Count; j++)
            {
                String attType = MyControls[j].ctpType;
                int attLen = MyControls[j].cptLen;
                bool attNull = MyControls[j].m_vNull;
                if (MyControls[j].ctpName == (sender as TextBox).Name)
                {
                    // The limit works by dropping the last character. Each assignment fires this
                    // handler again with the shorter text, so with cptLen 10 a 13-character paste
                    // is cut three times, down to 10.
                    if (attType == "split" || attType == "bluetooth")
                    {
                        string strValue = (sender as TextBox).Text;
                        if (strValue.Length >= 1)
                        {
                            if (strValue.Length > MyControls[j].cptLen)
                            {
                                (sender as TextBox).Text = strValue.Substring(0, strValue.Length - 1);
                            }
                        }
                        else
                        {
                            (sender as TextBox).Text = strValue;
                        }
                    }
                    else if (attType == "num")
                    {
                        string strValue = (sender as TextBox).Text;
                        if (strValue.Length >= 1)
                        {
                            Regex rx;
                            Match matc;
                            // Integer typing: "12a" fails the pattern and becomes "12". An 11th
                            // character is also dropped, so at most 10 characters remain, for
                            // example "-123456789".
                            rx = new Regex("^[-]?[0-9]*$");                    //判断是否整型的
                            matc = rx.Match(strValue);
                            if (!matc.Success || strValue.Length > 10)
                            {
                                (sender as TextBox).Text = strValue.Substring(0, strValue.Length - 1);
                            }
                        }
                    }
                    else if (attType == "memo")
                    {
                        string strValue = (sender as TextBox).Text;
                        if (strValue.Length >= 1)
                        {
                            Regex rx;
                            Match matc;
                            rx = new Regex("^[-]?[0-9]*[.]?[0-9]*$");     //判断是否数字
                            matc = rx.Match(strValue);
                            if (!matc.Success || strValue.Length > 15)
                            {
                                (sender as TextBox).Text = strValue.Substring(0, strValue.Length - 1);
                            }
                        }
                    }
                    // Runs for every tag, including those with no typing rule, so after each
                    // change the entry holds the box's latest text.
                    MyControls.RemoveAt(j);
                    myControls mycontrols = new myControls();
                    mycontrols.ctpType = attType;
                    mycontrols.ctpName = (sender as TextBox).Name;
                    mycontrols.ctpText = (sender as TextBox).Text;
                    mycontrols.m_vNull = attNull;
                    mycontrols.cptLen = attLen;
                    MyControls.Insert(j, mycontrols);
                    return;
                }
            }
        }
        /// <summary>
        /// 获得文本框焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_GotFocus(object sender, EventArgs e)
        {
            // Clearing temp_cbo keeps picEdit_Click aimed at whichever control had focus last.
            temp_cbo = null;
            (sender as TextBox).Tag = true;
            temp_txt = (sender as TextBox);
        }
        /// <summary>
        /// 获得下拉菜单焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbo_GotFocus(object sender, EventArgs e)
        {
            // Clearing temp_txt keeps picEdit_Click aimed at this combo box.
            temp_txt = null;
            (sender as ComboBox).Tag = true;
            temp_cbo = (sender as ComboBox);
        }
        /// <summary>
        /// 下拉菜单文本更改响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbo_TextChanged(object sender, EventArgs e)
        {
            (sender as ComboBox).Tag = true;
            // Copies the selected text into the entry, keeping its tag, length and empty-value
            // flag; drop-down values get no length check.
            for (int i = MyControls.Count, j = 0; j < i; j++)
            {
                if (MyControls[j].ctpName == (sender as ComboBox).Name)
                {
                    string attType = MyControls[j].ctpType;
                    int attLen = MyControls[j].cptLen;
                    bool attNull = MyControls[j].m_vNull;
                    MyControls.RemoveAt(j);
                    myControls mycontrols = new myControls();
                    mycontrols.ctpType = attType;
                    mycontrols.ctpName = (sender as ComboBox).Name;
                    mycontrols.ctpText = (sender as ComboBox).Text;
                    mycontrols.cptLen = attLen;
                    mycontrols.m_vNull = attNull;
                    MyControls.Insert(j, mycontrols);
                    return;
                }
            }
        }
        /// <summary>
        /// 检查是否运行要素
        /// </summary>
        private void AddMyControlFun()
        {
            // Checks the entries in order and stops at the first failure, showing one message and
            // clearing addMyControls. attValue is rebuilt only when every entry passes.
            if (selectIndex >= 0)
            {
                int i = MyControls.Count;                           //循环属性结构字段
                for (int j = 0; j < i; j++)
                {
                    if (MyControls[j].ctpType == "num")             //属性类型为整型
                    {
                        if (!MyControls[j].m_vNull && MyControls[j].ctpText == "")
                        {
                            // The message names the attribute at the entry's index; that works
                            // because InitForm adds one entry per attribute, in order.
                            MessageBox.Show(CGbParas.FeaFieldAll[selectIndex].AttributeValue[j].m_attName + Resources.EditAtt_NotNull);
                            addMyControls = false;
                            break;
                        }
                        // Accepts "12", "-3" and "1.5". It rejects "1." and ".5"; an optional
                        // field left empty passes.
                        System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("^[-]?([0-9]+[.]?[0-9]+|[0-9]+)$");
                        System.Text.RegularExpressions.Match m = r.Match(MyControls[j].ctpText);
                        if (!m.Success && MyControls[j].ctpText != "")
                        {
                            MessageBox.Show(Resources.GetFeature_RTimeF);
                            addMyControls = false;
                            break;
                        }
                    }
                    else if (MyControls[j].ctpType == "double")     //属性类型为浮点型
                    {
                        if (!MyControls[j].m_vNull && MyControls[j].ctpText == "")
                        {
                            MessageBox.Show(CGbParas.FeaFieldAll[selectIndex].AttributeValue[j].m_attName + Resources.EditAtt_NotNull);
                            addMyControls = false;
                            break;
                        }
                        // Texts of 10 or more characters are refused before parsing, so int.Parse
                        // sees at most 9 characters and cannot overflow. Values above 400000000
                        // are also refused.
                        if (MyControls[j].ctpText.Length < 10)
                        {
                            int intValue = MyControls[j].ctpText == "" ?
                                0 : int.Parse(MyControls[j].ctpText);
                            if (intValue >= 0)
                            {
                                if (intValue > 400000000)
                                {
                                    MessageBox.Show(Resources.GetFeature_OutlimitIntLarge);
                                    addMyControls = false;
                                    break;
                                }
                            }
                            else if (intValue <= int.MinValue)
                            {
                                MessageBox.Show(Resources.GetFeature_OutlimitIntSmall);
                                addMyControls = false;
                                break;
                            }
                        }
                        else
                        {
                            MessageBox.Show(Resources.GetFeature_OutlimitIntLarge);
                            addMyControls = false;
                            break;
                        }
                    }
                    else if (MyControls[j].ctpType == "memo")
                    {                      
                        if (!MyControls[j].m_vNull && MyControls[j].ctpText == "")
                        {
                            MessageBox.Show(CGbParas.FeaFieldAll[selectIndex].AttributeValue[j].m_attName + Resources.EditAtt_NotNull);
                            addMyControls = false;
                            break;
                        }
                        // Typing in a memo box allows up to 15 characters, but 15 or more is
                        // refused here, so at most 14 pass.
                        if (MyControls[j].ctpText.Length >= 15)
                        {
                            MessageBox.Show(Resources.GetFeature_OutlimitDUseful);
                            addMyControls = false;
                            break;
                        }
                    }                   
                    else     //蓝牙和自定义类型
                    {
                        // Every other tag, including "cbo", "time", "split", "textbox" and
                        // "bluetooth1", is checked only for emptiness.
                        if (!MyControls[j].m_vNull && MyControls[j].ctpText == "")
                        {
                            MessageBox.Show(CGbParas.FeaFieldAll[selectIndex].AttributeValue[j].m_attName + Resources.EditAtt_NotNull);
                            addMyControls = false;
                            break;
                        }
                    }
                    if (!MyControls[j].m_vNull && MyControls[j].ctpText == string.Empty)
                    {
                        MessageBox.Show(CGbParas.FeaFieldAll[selectIndex].AttributeValue[j].m_attName + Resources.EditAtt_NotNull);
                        addMyControls = false;
                        break;
                    }
                }
                if (addMyControls)
                {
                    // Values are copied in entry order, which is attribute order, so attValue[k]
                    // belongs to attribute k.
                    attValue.Clear();
                    for (int j = 0; j < i; j++)
                    {
                        attValue.Add(MyControls[j].ctpText);
                    }
                }
            }
            else
            {
                // A negative selectIndex means no feature type is selected, and saving is refused.
                MessageBox.Show(Resources.GetFeature_NoFea);
                addMyControls = false;
            }
            GC.Collect();
        }
        /// <summary>
        /// 鼠标点击弹出手写输入框
        /// </summary>
        private void AddHand()
        {
            string fileName = Resources.EditAtt_ShoHan_FN;
            try
            {
                // Starts the program named in the resources with no arguments. A failed start is
                // ignored, and process keeps its previous value.
                process = Process.Start(fileName,string.Empty);
            }
            catch
            {
            }
        }
        /// <summary>
        /// 手写输入框存在的方法
        /// </summary>
        private void ExistHand()
        {
            // Needs process to have been set by a successful AddHand call, and tells the user when
            // that program has exited.
            if (process.HasExited)
            {
                MessageBox.Show(Resources.EditAtt_CloseThirdSf);
            }
        }
        /// <summary>
        /// 窗口加载响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmEditAtt_Load(object sender, EventArgs e)
        {
            // Rows are built on Load, so selectIndex, fealyr and the update settings must be set
            // between construction and showing the form.
            InitForm();
         }    
        /// <summary>
        /// 输入法按键响应事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void picAdd_Click(object sender, EventArgs e)
        {
            // Each click flips b_IsSIM between 0 and 1. From 0 the first click gives 1, starts the
            // handwriting program and hides the system panel; the next click returns to 0 and
            // shows the panel again.
            b_IsSIM += 1;
            b_IsSIM %= 2;
            if (b_IsSIM == 0)
            {
                Win32Wrap.ShowSystemIM(true);
            }
            else if (b_IsSIM == 1)
            {
                AddHand();
                Win32Wrap.ShowSystemIM(false);
            }            
        }
        /// <summary>
        /// 确定按钮按下时响应的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void picOK_Click(object sender, EventArgs e)
        {
            // Reset first, so a failure from an earlier click does not block this one.
            addMyControls = true;
            if (!readMyCtlData)
            {
                AddMyControlFun();
            }
            // With readMyCtlData set, the form closes with OK without touching attValue.
            if (addMyControls)
            {
                Win32Wrap.ShowSystemIM(false);
                DialogResult = DialogResult.OK;
                Close();
            }               
        }
        //关闭按钮按下时响应的事件
        private void picClose_Click(object sender, EventArgs e)
        {
            // Cancel also hides the input panel and leaves MyControls and attValue as they are.
            Win32Wrap.ShowSystemIM(false);
            DialogResult = DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// 手簿上大文本编辑窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void picEdit_Click(object sender, EventArgs e)
        {
            // Opens the last focused text box or combo box in the larger FrmEditEasy dialog; if
            // neither has had focus, nothing happens.
            if (temp_txt != null)
            {
                //读取属性
                for (int i = 0; i < MyControls.Count; i++)
                {
                    String attType = MyControls[i].ctpType;
                    int attLen = MyControls[i].cptLen;
                    bool attNull = MyControls[i].m_vNull;
                    if (MyControls[i].ctpName == temp_txt.Name)
                    {
                        FrmEditEasy frmEditEasy = new FrmEditEasy();
                        frmEditEasy.str_FieldValue = temp_txt.Text;
                        frmEditEasy.selectIndex = selectIndex;
                        // The entry position is passed as the attribute index, which matches
                        // because entries follow attribute order.
                        frmEditEasy.fieldnameSelect = i;
                        frmEditEasy.ShowDialog();
                        // Writing the result back runs txt_TextChanged with its typing limits, and
                        // the entry is then replaced with the box's resulting text.
                        temp_txt.Text = frmEditEasy.str_FieldValue;
                        MyControls.RemoveAt(i);
                        myControls mycontrols = new myControls();
                        mycontrols.ctpType = attType;
                        mycontrols.ctpName = temp_txt.Name;
                        mycontrols.ctpText = temp_txt.Text;
                        mycontrols.cptLen = attLen;
                        mycontrols.m_vNull = attNull;
                        MyControls.Insert(i, mycontrols);
                        // The editor is disposed only after its value has been read back.
                        frmEditEasy.Dispose();
                        return;
                    }
                }
            }
            if (temp_cbo != null)
            {
                //读取属性
                for (int i = 0; i < MyControls.Count; i++)
                {
                    String attType = MyControls[i].ctpType;
                    int attLen = MyControls[i].cptLen;
                    bool attNull = MyControls[i].m_vNull;
                    if (MyControls[i].ctpName == temp_cbo.Name)
                    {
                        FrmEditEasy frmEditEasy = new FrmEditEasy();
                        frmEditEasy.str_FieldValue = temp_cbo.Text;
                        frmEditEasy.selectIndex = selectIndex;
                        frmEditEasy.fieldnameSelect = i;
                        frmEditEasy.ShowDialog();
                        // The returned text is written to the combo box, and the entry stores
                        // whatever text the combo box then reports.
                        temp_cbo.Text = frmEditEasy.str_FieldValue;
                        MyControls.RemoveAt(i);
                        myControls mycontrols = new myControls();
                        mycontrols.ctpType = attType;
                        mycontrols.ctpName = temp_cbo.Name;
                        mycontrols.ctpText = temp_cbo.Text;
                        mycontrols.cptLen = attLen;
                        mycontrols.m_vNull = attNull;
                        MyControls.Insert(i, mycontrols);
                        frmEditEasy.Dispose();
                        return;
                    }
                }
            }
        }

    }
}
