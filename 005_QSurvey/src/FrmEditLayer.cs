/*
 * Shows one row per entry of CGbParas.m_LyrStatus (type icon and text, layer name, a visible mark
 * and an editable mark), lets the user change the marks through the column headers and the row
 * order with Up and Down, and on OK writes that order and those marks back into m_LyrStatus. The
 * other buttons act on the focused row's layer: a list dialog, the dictionary dialog, deleting the
 * layer with its table and work files, zooming the map to its bounds, and copying chosen point
 * coordinates to the parent form. lstFeature_SelectedIndexChanged stores the focused layer name in
 * focusFea, which Layer Info, Delete and zoom read. Most actions set CGbParas.m_alterDic so the
 * caller knows layer settings changed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Text;
using System.Globalization;
using QUADATIA.CoordLib;
using QUADATIA.ImageReadCE;
using QUADATIAPublic;
using ZenroLor;

namespace QSurvey
{
    /// <summary>
    /// 图层设置类
    /// </summary>
    public partial class FrmEditLayer : Form
    {
        //字典文件夹
        private string dicPath = string.Empty;
        /// <summary>
        /// 图层当前选中图层符号
        /// </summary>
        private string select = "√";
        /// <summary>
        /// The empty mark. Every mark comparison is against select or noselect, and picOK_Click
        /// treats any text other than select as off.
        /// </summary>
        private string noselect = "";
        /// <summary>
        /// Button captions come from resources and are put on btnUp and btnDown by InitForm, not in
        /// the designer.
        /// </summary>
        private string up = QSurvey.Properties.Resources.Layer_Up;
        private string down = QSurvey.Properties.Resources.Layer_Down;
        /// <summary>
        /// Receives the results of this dialog: m_alterFeaIndex, TempCoor, m_gpsVis, the redraw
        /// flag and the back database. Only the two-argument constructor sets it.
        /// </summary>
        public FrmDiffWork m_Parent = null;
        /// <summary>
        /// Layer name of the focused row, set in lstFeature_SelectedIndexChanged. Layer Info,
        /// Delete and zoom look the layer up by this name and not by the row index.
        /// </summary>
        private string focusFea = string.Empty;
        /// <summary>
        /// Column 0 text (the localised type word) of the focused row, set together with focusFea.
        /// </summary>
        private string focusType = string.Empty;
        /// <summary>
        /// 要素数量
        /// </summary>
        public byte featureNum = 0;
        /// <summary>
        /// 各要素名
        /// </summary>
        public string[] strFea;
        /// <summary>
        /// 各要素类型
        /// </summary>
        public string[] strFeaType;

        /// <summary>
        /// FrmDwList is given this form. When that dialog returns, this flag is checked: if it is
        /// set it is cleared and this form closes as well.
        /// </summary>
        public bool closeThis = false; 

        public FrmEditLayer()
        {
            InitializeComponent();

            // Only the connect button gets a hard-coded English caption; every other caption comes
            // from the localised resources.
            if (CultureInfo.CurrentCulture.CompareInfo.Name != "zh-CN")
                this.btnConnectPoint.Text = "Connect";

            // Enter and Escape act as OK and Cancel, F1 opens the object list and F2 the
            // dictionary, each calling the same handler as its button.
            CHotKey CKey = new CHotKey(this, true);
            CKey.HotKeyMap.Add(Keys.Enter, new EventHandler(this.picOK_Click));
            CKey.HotKeyMap.Add(Keys.Escape, new EventHandler(this.picCancel_Click));
            CKey.HotKeyMap.Add(Keys.F1, new EventHandler(this.btnList_Click));
            CKey.HotKeyMap.Add(Keys.F2, new EventHandler(this.btnLayerInfo_Click));

            this.picCancel.Image = QSurvey.Properties.Resources.cancel;
            this.picOK.Image = QSurvey.Properties.Resources.OK;

            // When CGbParas.m_IsUpGISData is set, the Delete button is hidden and the Layer Info
            // button is disabled.
            if (CGbParas.m_IsUpGISData)
            {
                btnDelete.Visible = false;//删除不可用
                this.btnLayerInfo.Enabled = false; 
            }
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the controls, hotkeys and images exist
        /// before the dictionary path and the parent form are stored.
        /// </summary>
        public FrmEditLayer(string _DicPath,ref FrmDiffWork diff): this()
        {
            this.dicPath = _DicPath;
            m_Parent = diff;
        }

        /// <summary>
        /// Builds the rows in m_LyrStatus order, so row index i matches m_LyrStatus[i] until the
        /// user reorders. Each row holds four texts: type word, name, visible mark, editable mark.
        /// Column click, Up, Down and OK all rely on these positions.
        /// </summary>
        private void InitForm()
        {
            int nCount = CGbParas.m_LyrStatus.Count;
            strFea = new string[nCount];
            strFeaType = new string[nCount];
            this.btnUp.Text = up;
            this.btnDown.Text = down;
            int count = CGbParas.FeaFieldAll.Count;

            for (int i = 0; i < nCount; i++)
            {
                ListViewItem ListItem = new ListViewItem();
                // GPSPoint is not looked up in FeaFieldAll. It always gets the point icon and its
                // strFeaType slot stays null.
                if (CGbParas.m_LyrStatus[i].feaName != "GPSPoint")
                {
                    int num = -1;
                    // Linear search; the first FeaFieldAll entry with the same name decides the
                    // type.
                    for (int j = 0; j < count; j++)
                    {
                        if (CGbParas.FeaFieldAll[j].m_feaName == CGbParas.m_LyrStatus[i].feaName)
                        {
                            num = j;
                            break;
                        }
                    }
                    // A layer whose name is not in FeaFieldAll still adds a row with its name and
                    // marks, but with no icon or type text. Its type slot in strFeaType stays null.
                    if (num >= 0)
                    {
                        strFeaType[i] = CGbParas.FeaFieldAll[num].m_feaType;
                        // Type strings pick icon and word: "ShapePolygon" gives image 0,
                        // "ShapePolygonLine" image 1, and any other type falls through to the
                        // point image 2.
                        if (strFeaType[i] == "ShapePolygon")
                        {
                            ListItem.ImageIndex = 0;
                            ListItem.Text = QSurvey.Properties.Resources.EditLayer_Ply;
                        }
                        else if (strFeaType[i] == "ShapePolygonLine")
                        {
                            ListItem.ImageIndex = 1;
                            ListItem.Text = QSurvey.Properties.Resources.EditLayer_Line;
                        }                       
                        else
                        {
                            ListItem.ImageIndex = 2;
                            ListItem.Text = QSurvey.Properties.Resources.EditLayer_Point;
                        }
                    }
                    // Sub-item 1 is the name that OK, Delete and the other buttons later match
                    // against m_LyrStatus and the vector layers.
                    ListItem.SubItems.Add(CGbParas.m_LyrStatus[i].feaName);
                    if (CGbParas.m_LyrStatus[i].bVis == true)
                    {
                        ListItem.SubItems.Add(select);
                    }
                    else
                    {
                        ListItem.SubItems.Add(noselect);
                    }
                    if (CGbParas.m_LyrStatus[i].bEdt == true)
                    {
                        ListItem.SubItems.Add(select);
                    }
                    else
                    {
                        ListItem.SubItems.Add(noselect);
                    }
                }
                else
                {
                    ListItem.ImageIndex = 2;
                    ListItem.Text = QSurvey.Properties.Resources.EditLayer_Point;
                    ListItem.SubItems.Add("GPSPoint");
                    if (CGbParas.m_LyrStatus[i].bVis == true)
                    {
                        ListItem.SubItems.Add(select);
                    }
                    else
                    {
                        ListItem.SubItems.Add(noselect);
                    }
                    if (CGbParas.m_LyrStatus[i].bEdt == true)
                    {
                        ListItem.SubItems.Add(select);
                    }
                    else
                    {
                        ListItem.SubItems.Add(noselect);
                    }
                }
                lstFeature.Items.Add(ListItem);
            }
            // Focusing the first row gives the handlers that read FocusedItem a row to act on
            // before the user picks one.
            this.lstFeature.Items[0].Focused = true;

            CHotKey CKey = new CHotKey(this, true);
            CKey.HotKeyMap.Add(Keys.Escape, new EventHandler(this.picCancel_Click));
            CKey.HotKeyMap.Add(Keys.Enter, new EventHandler(this.picOK_Click));
        }

        /// <summary>
        /// 加载图层设置界面
        /// </summary>
        private void EditLayer_Load(object sender, EventArgs e)
        {
            InitForm();
        }

        /// <summary>
        /// 列表栏单击事件,执行列表栏中可见项与可编辑项符号的变换
        /// </summary>
        private void lstFeature_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Clicking the header of column 2 (visible) or 3 (editable) toggles that mark on the
            // focused row, not on a clicked row. Other columns do nothing. The four texts are
            // saved, the sub-items rebuilt, and type and name are put back before the marks are
            // set.
            int selected = e.Column;
            ListViewItem item = this.lstFeature.FocusedItem;
            if (item != null)
            {
                if (selected == 2 || selected == 3)
                {
                    string itemf = item.Text;
                    string itemfn = item.SubItems[1].Text;
                    string iteme = item.SubItems[2].Text;
                    string itemvis = item.SubItems[3].Text;
                    item.SubItems.Clear();
                    item.SubItems.Add("");
                    item.SubItems.Add("");
                    item.SubItems.Add("");
                    item.SubItems[0].Text = itemf;
                    item.SubItems[1].Text = itemfn;
                    // Visible: turning it on keeps the edit mark, and turning it off also clears
                    // the edit mark, so a hidden layer is never marked editable. Example: √/√
                    // becomes ""/"".
                    if (selected == 2)
                    {
                        if (iteme == noselect)
                        {
                            item.SubItems[2].Text = select;
                            item.SubItems[3].Text = itemvis;
                        }
                        else
                        {
                            item.SubItems[2].Text = noselect;
                            item.SubItems[3].Text = noselect;
                        }
                    }
                    else if (selected == 3)
                    {               
                        // Editable: a read-only layer keeps its visible mark, loses the edit mark,
                        // and a message is shown. Otherwise a hidden layer stays hidden and not
                        // editable, and a visible layer toggles its edit mark, e.g. √/"" becomes
                        // √/√. If no m_LyrStatus entry has the row's name, columns 2 and 3 stay
                        // blank after the rebuild.
                        foreach(CGbParas.LyrStatus lyrStatus in CGbParas.m_LyrStatus)
                        {
                            if(lyrStatus.feaName == itemfn)
                            {
                                if (lyrStatus.readOnly == true)
                                { 
                                    //从类型看是只读的
                                    item.SubItems[2].Text = iteme;
                                    item.SubItems[3].Text = noselect;

                                    MessageBox.Show(QSurvey.Properties.Resources.DiffWork_NoEdit);
                                }
                                else
                                {
                                    if (iteme == noselect)
                                    {
                                        item.SubItems[2].Text = noselect;
                                        item.SubItems[3].Text = noselect;
                                    }
                                    else
                                    {
                                        item.SubItems[2].Text = select;
                                        if (itemvis == noselect)
                                            item.SubItems[3].Text = select;
                                        else
                                            item.SubItems[3].Text = noselect;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// “列表按钮”事件
        /// </summary>
        private void btnList_Click(object sender, EventArgs e)
        {
            //首先判断当前选中的项的index是否大于等于0
            if (lstFeature.FocusedItem.Index >= 0)
            {
                //获取名称
                string fea = lstFeature.FocusedItem.SubItems[1].Text;
                // The GPSPoint row has no vector layer behind it, so only a message is shown.
                if (fea != "GPSPoint")
                {
                    FrmEditLayer feaLayer = this;
                    FrmDwList fmDwList = new FrmDwList(feaLayer);
                    // The first vector layer whose name matches is handed to the list dialog. If
                    // none matches, the dialog opens without _sltLyr being set here.
                    foreach (VectorLayer lyr in CGbParas.m_VectorLayer)
                    {
                        if (lyr.LayerName == fea)
                        {
                            fmDwList._sltLyr = lyr;
                            fmDwList._objInfo = false;
                            break;
                        }
                    }
                    fmDwList.ShowDialog();
                    // Lets the list dialog close this form too, by setting closeThis before it
                    // returns.
                    if (closeThis)
                    { 
                        closeThis = false;
                        this.Close();
                        return; 
                    }
                }
                else
                {
                    MessageBox.Show(QSurvey.Properties.Resources.EditLayer_NoObjects); //无对象，无法操作！
                }
            }
        }
        /// <summary>
        /// “新建”按钮事件
        /// </summary>
        private void btnNew_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// “上移”按钮事件
        /// </summary>
        private void btnUp_Click(object sender, EventArgs e)
        {
            // Up swaps all display data of the focused row and the row above (type word, icon,
            // name, both marks) instead of moving the ListViewItem objects. Focus and selection
            // then follow the moved row. Example: rows A,B,C with B focused become B,A,C with row
            // 0 focused. m_LyrStatus itself is reordered only by OK.
            if (lstFeature.FocusedItem.Index > 0)
            {
                int indexNow = lstFeature.FocusedItem.Index;
                //上一个item内容
                string[] psA = new string[4];
                psA[0] = lstFeature.Items[indexNow - 1].Text;
                int iconIndex = lstFeature.Items[indexNow - 1].ImageIndex;
                psA[1] = lstFeature.Items[indexNow - 1].SubItems[1].Text;
                psA[2] = lstFeature.Items[indexNow - 1].SubItems[2].Text;
                psA[3] = lstFeature.Items[indexNow - 1].SubItems[3].Text;
                //当前选中item内容
                string[] psB = new string[4];
                psB[0] = lstFeature.Items[indexNow].Text;
                int iconIndex2 = lstFeature.Items[indexNow].ImageIndex;

                psB[1] = lstFeature.Items[indexNow].SubItems[1].Text;
                psB[2] = lstFeature.Items[indexNow].SubItems[2].Text;
                psB[3] = lstFeature.Items[indexNow].SubItems[3].Text;
                //进行交换
                lstFeature.Items[indexNow - 1].Text = psB[0];
                lstFeature.Items[indexNow - 1].ImageIndex = iconIndex2;
                lstFeature.Items[indexNow - 1].SubItems[1].Text = psB[1];
                lstFeature.Items[indexNow - 1].SubItems[2].Text = psB[2];
                lstFeature.Items[indexNow - 1].SubItems[3].Text = psB[3];

                lstFeature.Items[indexNow].Text = psA[0];
                lstFeature.Items[indexNow].ImageIndex = iconIndex;
                lstFeature.Items[indexNow].SubItems[1].Text = psA[1];
                lstFeature.Items[indexNow].SubItems[2].Text = psA[2];
                lstFeature.Items[indexNow].SubItems[3].Text = psA[3];

                lstFeature.Items[indexNow - 1].Focused = true;
                lstFeature.Items[indexNow - 1].Selected = true;
                CGbParas.m_alterDic = true;
            }
        }

        /// <summary>
        /// “下移”按钮事件
        /// </summary>
        private void btnDown_Click(object sender, EventArgs e)
        {
            // Mirror of Up: swaps with the row below, and the last row cannot move. Example: A,B,C
            // with B focused become A,C,B, focus on row 2.
            if (lstFeature.FocusedItem.Index >= 0 && lstFeature.FocusedItem.Index < lstFeature.Items.Count - 1)
            {
                int indexNow = lstFeature.FocusedItem.Index;
                //当前选中item内容
                string[] psA = new string[4];
                psA[0] = lstFeature.Items[indexNow].Text;
                int iconIndex = lstFeature.Items[indexNow].ImageIndex;
                psA[1] = lstFeature.Items[indexNow].SubItems[1].Text;
                psA[2] = lstFeature.Items[indexNow].SubItems[2].Text;
                psA[3] = lstFeature.Items[indexNow].SubItems[3].Text;
                //下一个item内容
                string[] psB = new string[4];
                psB[0] = lstFeature.Items[indexNow + 1].Text;
                int iconIndex2 = lstFeature.Items[indexNow + 1].ImageIndex;

                psB[1] = lstFeature.Items[indexNow + 1].SubItems[1].Text;
                psB[2] = lstFeature.Items[indexNow + 1].SubItems[2].Text;
                psB[3] = lstFeature.Items[indexNow + 1].SubItems[3].Text;
                //进行交换
                lstFeature.Items[indexNow].Text = psB[0];
                lstFeature.Items[indexNow].ImageIndex = iconIndex2;
                lstFeature.Items[indexNow].SubItems[1].Text = psB[1];
                lstFeature.Items[indexNow].SubItems[2].Text = psB[2];
                lstFeature.Items[indexNow].SubItems[3].Text = psB[3];

                lstFeature.Items[indexNow + 1].Text = psA[0];
                lstFeature.Items[indexNow + 1].ImageIndex = iconIndex;
                lstFeature.Items[indexNow + 1].SubItems[1].Text = psA[1];
                lstFeature.Items[indexNow + 1].SubItems[2].Text = psA[2];
                lstFeature.Items[indexNow + 1].SubItems[3].Text = psA[3];

                lstFeature.Items[indexNow + 1].Focused = true;
                lstFeature.Items[indexNow + 1].Selected = true;
                CGbParas.m_alterDic = true;
            }
        }

        /// <summary>
        /// “图层信息”按钮事件
        /// </summary>
        private void btnLayerInfo_Click(object sender, EventArgs e)
        {
            // Looks up focusFea in FeaFieldAll and opens the dictionary dialog at feaSeq - 1, or
            // at 0 when feaSeq is 0 or not found (GPSPoint, no row chosen). Example: feaSeq 3
            // opens at 2.
            Cursor.Current = Cursors.WaitCursor;
            int feaSeq = -1;
            for (int i = 0; i < CGbParas.FeaFieldAll.Count; i++)
            {
                if (CGbParas.FeaFieldAll[i].m_feaName == this.focusFea)
                {
                    feaSeq = i;
                    break;
                }
            }
            FrmDicMain frm;
            if (feaSeq > 0)
            {
                frm = new FrmDicMain(true, feaSeq - 1, CGbParas.m_dicPath);
            }
            else
            {
                frm = new FrmDicMain(true, 0, CGbParas.m_dicPath);
            }
            Cursor.Current = Cursors.Default;
            // Indices of features changed in the dictionary dialog are appended to the parent's
            // list as returned, with no check for duplicates.
            if (frm.ShowDialog() == DialogResult.OK && frm.AlterFeaIndex.Count >= 0)
            {
                for (int i = 0; i < frm.AlterFeaIndex.Count; i++)
                { 
                    m_Parent.m_alterFeaIndex.Add(frm.AlterFeaIndex[i]);
                }
            }
        }

        /// <summary>
        /// “删除”按钮事件
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // The confirmation names focusFea and defaults to No (Button2). On Yes the form closes
            // and m_alterDic is set, even for GPSPoint, where nothing is deleted.
            DialogResult drt;
            int index = this.lstFeature.FocusedItem.Index;
            if (index >= 0)
            {
                //删除并非软件第一次读取的要素类型，该要素层则会相应删除
                drt = MessageBox.Show(QSurvey.Properties.Resources.EditLayer_Remove + this.focusFea + QSurvey.Properties.Resources.EditLayer_Remove2, QSurvey.Properties.Resources.EditLayer_RemoveCap, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2);
                if (drt == DialogResult.Yes)
                {
                    if (this.focusFea != "GPSPoint")  //不能删除GPS矢量层
                    {                        
                        if (CGbParas.m_VectorLayer.Count > 0)
                        {                            
                            for (int i = 0; i < CGbParas.m_VectorLayer.Count; i++)
                            {
                                if (CGbParas.m_VectorLayer[i].LayerName == this.focusFea)
                                {
                                    // The layer currently being recorded cannot be deleted, except
                                    // while a record's coordinates are re-measured. Returning here
                                    // leaves the layer, its table and its files untouched.
                                    if (CGbParas.m_updateType == UpdateCoordType.None && FrmDiffWork.currentFeature == focusFea)
                                    {
                                        MessageBox.Show(QSurvey.Properties.Resources.DiffWork_RecFail); //正在记录，不可修改！
                                        return;
                                    }
                                    // Order matters: the layer is closed before it leaves
                                    // m_VectorLayer, and then its database table is dropped by
                                    // layer name.
                                    CGbParas.m_VectorLayer[i].Close();
                                    CGbParas.m_VectorLayer.RemoveAt(i);

                                    //删除表
                                    m_Parent.BackDBManager.DeleteTabel(this.focusFea);

                                    //删除已记录照片信息文件
                                    string dimKey = "_" + focusFea + "_";
                                    // Recorded photo entries are matched by "_name_" appearing
                                    // inside the file path after position 0. A copy is walked, as
                                    // entries are removed from the list itself.
                                    foreach (string newFile in CGbParas._addNewFiles.ToArray())
                                    {
                                        if (newFile.IndexOf(dimKey) > 0)
                                        {
                                            CGbParas._addNewFiles.Remove(newFile);
                                            if (CGbParas._addNewFiles.Count == 0)
                                                break;
                                        }
                                    }
                                    // Every file in the work folder whose name starts with "name_"
                                    // belongs to this layer and is deleted; a file without an
                                    // underscore (the project file, Temp.dat) belongs to none.
                                    string[] lyrFiles = System.IO.Directory.GetFiles(CGbParas.m_workPath);
                                    foreach (string lyrFile in lyrFiles)
                                    {
                                        string fileName = System.IO.Path.GetFileName(lyrFile);
                                        // Takes the text before the first underscore:
                                        // "Road_12.shp" gives "Road". With no underscore IndexOf
                                        // is -1, Math.Max turns it into 0, and the result ""
                                        // matches no layer.
                                        string fname = fileName.Substring(0, Math.Max(0, fileName.IndexOf("_"))); //文件名
                                        if (fname == this.focusFea)
                                        {
                                            //删除该文件
                                            System.IO.File.Delete(lyrFile);

                                            // In Dam upload mode, each deleted file also sends a
                                            // 20-byte packet: EE 55, the seven-byte ASCII command,
                                            // int 16 and int -1 in BitConverter's machine byte
                                            // order, the layer's FeaFieldAll index as one byte
                                            // (searched in the first m_featureNum entries; -1
                                            // becomes 255 when absent), then CR LF.
                                            if (m_Parent.upGIS == FrmDiffWork.UpGIS.Dam)
                                            {
                                                int num = -1;
                                                for (int j = 0; j < CGbParas.m_featureNum; j++)
                                                {
                                                    if (CGbParas.FeaFieldAll[j].m_feaName == focusFea)
                                                    {
                                                        num = j;
                                                        break;
                                                    }
                                                }

                                                m_Parent.lstBytes.Clear();
                                                //附加首部
                                                m_Parent.lstBytes.Add(0xEE);
                                                m_Parent.lstBytes.Add(0x55);
                                                m_Parent.lstBytes.AddRange(UTF8Encoding.UTF8.GetBytes("P2DPCCC")); //命令
                                                int intLength = 16;
                                                m_Parent.lstBytes.AddRange(BitConverter.GetBytes(intLength));//整数长度为16
                                                m_Parent.lstBytes.Add((byte)num);
                                                m_Parent.lstBytes.AddRange(BitConverter.GetBytes(-1));
                                                m_Parent.lstBytes.Add(13);
                                                m_Parent.lstBytes.Add(10);
                                                CEventFm.DoUpGISData("P2DPCCC", m_Parent.lstBytes.ToArray()); //删除图片
                                            }
                                        }
                                    }
                                    // Only the first vector layer with this name is removed.
                                    break;//中断循环
                                }
                            }
                        }
                        //当前图层未关闭前，无法删除其图层，页面没有刷新
                        m_Parent.m_bForceReDraw = true;
                        m_Parent.myDraw();
                    }
                    CGbParas.m_alterDic = true;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// “缩放至整个图层”按钮事件
        /// </summary>
        private void btnAllLyr_Click(object sender, EventArgs e)
        {
            // Zooms to the focused layer: saves the current view state, sets the edge box to the
            // layer bounds, recomputes the convert parameters for the full screen, then projects
            // the two corners into start and most coordinates. With no focused layer or no match
            // nothing changes and the form stays open.
            try
            {
                if (this.focusFea != string.Empty)
                {
                    if (CGbParas.m_VectorLayer.Count > 0)
                    {
                        for (int i = 0; i < CGbParas.m_VectorLayer.Count; i++)
                        {
                            if (CGbParas.m_VectorLayer[i].LayerName == this.focusFea)
                            {
                                EdgeBox OriginEdgeBox = CGbParas.m_edgeBox;
                                CoordConvertParams OriginConvertPar = CGbParas.m_ConvertParams;
                                double OriStartX = CGbParas.m_startX;
                                double OriStartY = CGbParas.m_startY;
                                double OriMostX = CGbParas.m_mostX;
                                double OriMostY = CGbParas.m_mostY;

                                CGbParas.m_edgeBox.Xmin = CGbParas.m_VectorLayer[i].LayerBound.Xmin;
                                CGbParas.m_edgeBox.Xmax = CGbParas.m_VectorLayer[i].LayerBound.Xmax;
                                CGbParas.m_edgeBox.Ymin = CGbParas.m_VectorLayer[i].LayerBound.Ymin;
                                CGbParas.m_edgeBox.Ymax = CGbParas.m_VectorLayer[i].LayerBound.Ymax;
                                
                                VectorLayer.GetFullCanvasCParams(ref CGbParas.m_ConvertParams, ref CGbParas.m_edgeBox, new Rectangle(0, 0, CGbParas.m_wScreen, CGbParas.m_hScreen));
                                
                                double h = 0.0;
                                Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, CGbParas.m_edgeBox.Xmin, CGbParas.m_edgeBox.Ymin, 0,
                                    ref CGbParas.m_startX, ref CGbParas.m_startY, ref h);
                                Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, CGbParas.m_edgeBox.Xmax, CGbParas.m_edgeBox.Ymax, 0,
                                    ref CGbParas.m_mostX, ref CGbParas.m_mostY, ref h);

                                // The projected Y span is divided by screen width and the X span
                                // by screen height. Example: Y span 900 over width 480 gives
                                // 1.875, X span 600 over height 640 gives 0.9375, and the larger
                                // times 4500 gives a scale of 8437.5.
                                double dx = Math.Abs(CGbParas.m_mostY - CGbParas.m_startY) / CGbParas.m_wScreen;
                                double dy = Math.Abs(CGbParas.m_mostX - CGbParas.m_startX) / CGbParas.m_hScreen;
                                double dScale = Math.Max(dx, dy) * 4500;
                                // A scale of 0.5 or less, as for a layer of one point where both
                                // spans are 0, keeps the previous view: all saved values are
                                // restored. Either way the form closes.
                                if (dScale > 0.5)
                                {
                                    CGbParas.m_dScale = dScale;
                                    CGbParas.m_dCenterX = (CGbParas.m_mostX + CGbParas.m_startX) * 0.5;
                                    CGbParas.m_dCenterY = (CGbParas.m_startY + CGbParas.m_mostY) * 0.5;
                                }
                                else
                                {
                                    CGbParas.m_edgeBox = OriginEdgeBox;
                                    CGbParas.m_ConvertParams = OriginConvertPar;
                                    CGbParas.m_startX = OriStartX;
                                    CGbParas.m_startY = OriStartY;
                                    CGbParas.m_mostX = OriMostX;
                                    CGbParas.m_mostY = OriMostY;
                                }
                                CGbParas.m_alterDic = true;
                                this.Close();
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during the zoom is shown to the user as text rather than passed
                // on.
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// 列表框选中项改变事件
        /// </summary>
        private void lstFeature_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Uses FocusedItem rather than the selection, the same row the buttons act on. Nothing
            // changes when no row has focus.
            try
            {
                int ind = -1;
                if (this.lstFeature.FocusedItem != null)
                {
                    ind = this.lstFeature.FocusedItem.Index;
                }
                if (ind >=0)
                {
                    // focusFea and focusType take the GPSPoint row too, so Delete refuses it and
                    // zooming finds no layer. Until a row is chosen, they are empty.
                    this.focusFea = this.lstFeature.Items[ind].SubItems[1].Text;
                    this.focusType = this.lstFeature.Items[ind].Text;
                }
            }
            catch (Exception ex)
            { MessageBox.Show(ex.ToString()); }
        }

        /// <summary>
        /// “确定”按钮
        /// </summary>
        private void picOK_Click(object sender, EventArgs e)
        {
            // Reorders m_LyrStatus to follow the rows: for row i, the entry with the row's name is
            // removed and a new entry with its type, name and readOnly plus the row's marks is
            // inserted at i. Example: [A,B,C] with rows B,A,C: i=0 moves B to front, giving
            // [B,A,C], and later rows find their entries already in place. The count never
            // changes.
            int feaNum = CGbParas.m_LyrStatus.Count;
            int itemnum = this.lstFeature.Items.Count;
            for (int i = 0; i < itemnum; i++)
            {
                CGbParas.LyrStatus L = new CGbParas.LyrStatus();
                for (int ii = 0; ii < feaNum; ii++)
                {
                    if (CGbParas.m_LyrStatus[ii].feaName == this.lstFeature.Items[i].SubItems[1].Text)
                    {
                        L.feaType = CGbParas.m_LyrStatus[ii].feaType;
                        L.feaName = CGbParas.m_LyrStatus[ii].feaName;
                        L.readOnly = CGbParas.m_LyrStatus[ii].readOnly;
                        if (this.lstFeature.Items[i].SubItems[2].Text == select)
                        {
                            L.bVis = true;
                        }
                        else
                        {
                            L.bVis = false;
                        }
                        if (this.lstFeature.Items[i].SubItems[3].Text == select)
                        {
                            L.bEdt = true;
                        }
                        else
                        {
                            L.bEdt = false;
                        }
                        CGbParas.m_LyrStatus.RemoveAt(ii);
                        CGbParas.m_LyrStatus.Insert(i, L);
                        break;
                    }
                }
                // The GPSPoint row's visible mark is also copied to the parent's m_gpsVis.
                if (L.feaName == "GPSPoint")
                {
                    if (L.bVis)
                    {
                        m_Parent.m_gpsVis = true;
                    }
                    else
                    {
                        m_Parent.m_gpsVis = false;
                    }
                }
            }
            CGbParas.m_alterDic = true;
            // Setting DialogResult closes the modal form and reports OK to the caller.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// “取消”按钮
        /// </summary>
        private void picCancel_Click(object sender, EventArgs e)
        {
            // Rows, marks and order chosen in the list are dropped and m_LyrStatus keeps its
            // values. Deletions, zooms and the m_alterDic set by Up or Down stay in effect.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        ///  节点出入图
        /// </summary>
        private void btnConnectPoint_Click(object sender, EventArgs e)
        {
            //首先判断当前选中的项的index是否大于等于0
            if (lstFeature.FocusedItem.Index >= 0)
            {
                //获取名称
                string fea = lstFeature.FocusedItem.SubItems[1].Text;
                // Works only for a vector layer of point type. The point dialog returns indices
                // into that layer.
                if (fea != "GPSPoint")
                {

                    FrmConnectPoint frmCoonectP = new FrmConnectPoint();

                    foreach (VectorLayer lyr in CGbParas.m_VectorLayer)
                    {
                        if (lyr.LayerName == fea)
                        {
                            //只有点类型图层才执行
                            if (lyr.ShapeType == ShapeType.Point)
                            {
                                frmCoonectP._sltLyr = lyr;
                                // Cancelling the point dialog leaves the loop without adding
                                // coordinates.
                                if (frmCoonectP.ShowDialog() != DialogResult.OK)
                                    break;

                                for (int i = 0; i < frmCoonectP.connectIndex.Count; i++)
                                {
                                    // Each chosen index is read back from the layer, and its X, Y
                                    // and H are appended, in dialog order, to the parent's
                                    // TempCoor as tempB, tempL and tempH. A null coordinate is
                                    // skipped.
                                    XPoint p = (XPoint)lyr.GetCoord(frmCoonectP.connectIndex[i]);
                                    if (p != null)
                                    {
                                        FrmDiffWork.tempCoor _temp = new FrmDiffWork.tempCoor();
                                        _temp.tempB = p.Coord.X;
                                        _temp.tempL = p.Coord.Y;
                                        _temp.tempH = p.Coord.H;
                                        m_Parent.TempCoor.Add(_temp);
                                    }
                                }
                            }
                            else
                            {
                                if (CultureInfo.CurrentCulture.CompareInfo.Name != "zh-CN")
                                    MessageBox.Show("Only the spot layer has option subject to each feature code.");
                                else
                                    MessageBox.Show("只有点图层才有选项符合每个要素编码！");
                            }
                            // Only the first layer with the focused name is handled, whether or
                            // not it was a point layer.
                            break;//中断循环
                        }
                    }
                }
            }
        }
    }
}
