/*
 * Shows one vector layer from CGbParas.m_VectorLayer as a tree of features, with each feature's
 * coordinates, attribute values and length or area. Loading the form runs InitForm, which reads
 * the public fields fmLayer, strName, sltIndex and m_Parent, so the caller must set these before
 * the form is shown. With fmLayer 0 the tree lists every existing entity ID, and with 1 it lists
 * only the entity named in the parent's SelectInfo. The tree is filled lazily: each node gets a
 * placeholder "NA" child so it can expand, BeforeExpand swaps that placeholder for real children
 * read from sltLyr, and BeforeCollapse puts it back. InitForm sets sltLyr, strType, attNum and
 * selctDwNum, and the tree handlers read them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.WindowsCE.Forms;
using System.Xml.Serialization;
using QSurvey.Common;
using ZenroLor;
using QUADATIA.StaticMethod;



namespace QSurvey
{
    public class FrmSltDwData : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TreeView treeDwData;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label labFeaDw;
        private System.Windows.Forms.TextBox textBox_Alter;
        private System.Windows.Forms.Button button_Alter;

        /// <summary>
        /// Parent form, whose SelectInfo list InitForm reads when fmLayer is 1, so it must be set
        /// before loading in that mode.
        /// </summary>
        public FrmDiffWork m_Parent;
        /// <summary>
        /// Position in m_Parent.SelectInfo of the entry to show; only read when fmLayer is 1.
        /// </summary>
        public int sltIndex;
       
        /// <summary>
        /// 标识提取的要素所属的图层
        /// </summary>
        private int selctDwNum = -1;

        /// <summary>
        /// 标识具体的图层文件
        /// </summary>
        private  int m_fileIndex=-1;

        /// <summary>
        /// 标识提取具体的层级，0 代表图层下面的点线面，1代表具体的某一个点线面
        /// </summary>
        public byte fmLayer = 3;

        /// <summary>
        /// 点，线，面的数目
        /// </summary>
        private int dwptsNum;

        /// <summary>
        /// 属性数目
        /// </summary>
        private int attNum;

        /// <summary>
        /// 所选择的图层
        /// </summary>
        private  VectorLayer sltLyr;

        /// <summary>
        /// 选择具体图层下的具体要素的类型，如点，线，面
        /// </summary>
        public string strType = string.Empty;
        /// <summary>
        /// Layer name matched against CGbParas.m_VectorLayer by InitForm and shown in the label;
        /// with fmLayer 1 InitForm overwrites it from SelectInfo, otherwise the caller must set it
        /// before loading.
        /// </summary>
        public string strName = string.Empty;

        /// <summary>
        /// Disposes the designer component container when disposing managed resources, then lets
        /// the base Form release the rest.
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
        /// Designer-built layout that also wires the tree's expand, collapse and select events and
        /// the Load handler that starts InitForm.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSltDwData));
            this.treeDwData = new System.Windows.Forms.TreeView();
            this.btnClose = new System.Windows.Forms.Button();
            this.labFeaDw = new System.Windows.Forms.Label();
            this.textBox_Alter = new System.Windows.Forms.TextBox();
            this.button_Alter = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // treeDwData
            // 
            resources.ApplyResources(this.treeDwData, "treeDwData");
            this.treeDwData.Name = "treeDwData";
            this.treeDwData.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeDwData_BeforeExpand);
            this.treeDwData.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeDwData_BeforeCollapse);
            this.treeDwData.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeDwData_AfterSelect);
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // labFeaDw
            // 
            resources.ApplyResources(this.labFeaDw, "labFeaDw");
            this.labFeaDw.Name = "labFeaDw";
            // 
            // textBox_Alter
            // 
            resources.ApplyResources(this.textBox_Alter, "textBox_Alter");
            this.textBox_Alter.Name = "textBox_Alter";
            this.textBox_Alter.GotFocus += new System.EventHandler(this.textBox_Alter_GotFocus);
            this.textBox_Alter.LostFocus += new System.EventHandler(this.textBox_Alter_LostFocus);
            // 
            // button_Alter
            // 
            this.button_Alter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.button_Alter, "button_Alter");
            this.button_Alter.Name = "button_Alter";
            this.button_Alter.Click += new System.EventHandler(this.button_Alter_Click);
            // 
            // FrmSltDwData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.labFeaDw);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.treeDwData);
            this.Controls.Add(this.button_Alter);
            this.Controls.Add(this.textBox_Alter);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmSltDwData";
            this.Load += new System.EventHandler(this.SltDwData_Load);
            this.ResumeLayout(false);
        }

        #region 窗体构造函数
        /// <summary>
        /// Builds the controls only; m_Parent stays null, so this form works only for modes that
        /// never read SelectInfo.
        /// </summary>
        public FrmSltDwData()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 窗体构造函数
        /// </summary>
        /// <param name="frm">qseurvey 的主窗体</param>
        public FrmSltDwData(ref FrmDiffWork frm):this()
        {
            
            // Kept so InitForm can read the parent's SelectInfo in fmLayer 1 mode.
            m_Parent = frm;
           
        }
        #endregion

        #region 窗体加载时，初始化选择的要素数据
        /// <summary>
        /// 初始化窗体，在窗体加载时，按照不同的条件，
        /// 填充选择要素的属性信息
        /// </summary>
        private void InitForm()
        {

            // Mode 1 takes the layer name, shape type and entity number from the parent's
            // selection; other modes rely on strName and strType set by the caller.
            if (fmLayer == 1)
            {
                
                    selctDwNum = m_Parent.SelectInfo[sltIndex].selectNum;
                    strType = m_Parent.SelectInfo[sltIndex].selectType;
                    strName = m_Parent.SelectInfo[sltIndex].selectFea;

                   // The label counts from 1, so entity number 0 appears as "Name:1".
                   int i_showindex=selctDwNum + 1;
                    this.labFeaDw.Text = strName + ":" + i_showindex.ToString();
                   
            }
            else
            {
                this.labFeaDw.Text = strName;
            }
            // Linear search for the first layer whose name equals strName; if none matches, sltLyr
            // stays null and the tree stays empty.
            for (int i = 0; i < CGbParas.m_VectorLayer.Count; i++)
            {
                if (CGbParas.m_VectorLayer[i].LayerName == strName)
                {
                    m_fileIndex = i;
                    sltLyr = CGbParas.m_VectorLayer[i];
                    dwptsNum = 1;
                    // attNum fixes how many field nodes the attribute branch gets, in FieldName
                    // order, which later indexes the property array.
                    attNum = sltLyr.FieldName.Count;


                    if (fmLayer == 0)
                    {
                        // One root per existing entity, labelled with its ID; expanding a root
                        // later parses that label back as the entity number.
                        List<int> lstEntityID = sltLyr.GetExistEntityIDList();

                        int j = 0;
                        foreach (int iEntityID in lstEntityID)
                        {
                            // j equals the count added so far, so Nodes[j] is the root just added;
                            // its child only makes the expand mark appear.
                            treeDwData.Nodes.Add(iEntityID.ToString());
                            treeDwData.Nodes[j].Nodes.Add(iEntityID.ToString());
                            j++;
                        }
                    }
                    else if (fmLayer == 1)
                    {
                        // Mode 1 shows a single root for the selected entity, with the same
                        // placeholder child.
                        treeDwData.Nodes.Add(selctDwNum.ToString());
                        treeDwData.Nodes[0].Nodes.Add(selctDwNum.ToString());
                    }

                    break;
                }
            }
            // Starts every node closed so each branch is built only when the user expands it.
            this.treeDwData.CollapseAll();
        }
        #endregion

        #region 单击树的节点后触发的事件，实现在树节点的双击处可展开
        private void treeDwData_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {

            // Position of the expanding node among its siblings: a root's place in the tree, or 0,
            // 1 or 2 for the coordinate, attribute and length categories.
            int iDwDataType = e.Node.Index;

            // A root is expanding: its placeholder is replaced by the three category nodes, each
            // with its own placeholder.
            if (e.Node.Parent == null)
            {
                TreeNode node;
                node = this.treeDwData.Nodes[iDwDataType];
                // After a collapse a root holds exactly one placeholder, so removing Nodes[0]
                // leaves it empty before the categories are added in the order 0, 1, 2 that
                // BeforeCollapse relies on.
                node.Nodes[0].Remove();
                node.Nodes.Add(Properties.Resources.SltDwData_Coord);
                node.Nodes[0].Nodes.Add("NA");
                node.Nodes.Add(Properties.Resources.SltDwData_Attri);
                node.Nodes[1].Nodes.Add("NA");
                node.Nodes.Add(Properties.Resources.SltDwData_Len);
                node.Nodes[2].Nodes.Add("NA");

            }
             else
            {
                int id;
                if (e.Node.Parent.Parent == null)
                {
                    id = int.Parse(e.Node.Parent.Text);
                }
                else
                {
                    id = int.Parse(e.Node.Parent.Parent.Text);
                }

                // dwptsNum gives the number of numbered items the coordinate category gets: one
                // for a point, otherwise sltLyr.EntitesCounts.
                if (strType == "Point")
                {
                    dwptsNum = 1;
                }
                else
                {
                    dwptsNum = sltLyr.EntitesCounts;
                }

                // For a category node this is its root's index, so the lookups below resolve to
                // e.Node itself.
                int selLayerIndex = e.Node.Parent.Index;

                // Category nodes are matched by their resource label; anything else is treated as
                // an item under a category.
                if (e.Node.Text == Properties.Resources.SltDwData_Coord)
                {
                    // A point gets a single item here, so its values appear one level lower,
                    // via the item branch below.
                    {
                        TreeNode node2 = this.treeDwData.Nodes[selLayerIndex].Nodes[iDwDataType];
                        node2.Nodes.Clear();
                        for (int j = 0; j < dwptsNum; j++)
                        {
                            node2.Nodes.Add(j.ToString());
                            node2.Nodes[j].Nodes.Add("NA");
                        }
                    }
                }

                else if (e.Node.Text == Properties.Resources.SltDwData_Attri)
                {

                    TreeNode nodeAtr = this.treeDwData.Nodes[selLayerIndex].Nodes[iDwDataType];
                    nodeAtr.Nodes.Clear();

                    // Field nodes are added in FieldName order, so a field's node index equals its
                    // position in the property array used later.
                    for (int j = 0; j < attNum; j++)
                    {
                        nodeAtr.Nodes.Add(sltLyr.FieldName[j]);
                        nodeAtr.Nodes[j].Nodes.Add("NA");
                    }

                }
                else if (e.Node.Text == Properties.Resources.SltDwData_Len)
                {
                    TreeNode nodeLen = this.treeDwData.Nodes[selLayerIndex].Nodes[iDwDataType];
                    nodeLen.Nodes.Clear();
                    // Points get no length entries; polylines get one, and polygons also get an
                    // area entry at index 1.
                    if (strType != "Point")
                    {
                        nodeLen.Nodes.Add(Properties.Resources.SltDwData_Leng);
                        nodeLen.Nodes[0].Nodes.Add("NA");
                        if (strType == "Polygon")
                        {
                            nodeLen.Nodes.Add(Properties.Resources.SltDwData_Area);
                            nodeLen.Nodes[1].Nodes.Add("NA");
                        }

                    }
                }
                else
                {

                    // An item under a category is expanding; its parent's label says which kind of
                    // value to load, and its own index picks the field or the length/area entry.
                    string strCaption = e.Node.Parent.Text;
                    int propitem = e.Node.Index;

                    double fArea = 0;
                    double fLength = 0;
       



                    //查询要素坐标
                    CDms dms = new CDms();
                    if (strCaption == Properties.Resources.SltDwData_Coord)
                    {
                        // In mode 0 the entity number is the root's label, e.g. root "12" gives
                        // 12; in mode 1 it was set from SelectInfo in InitForm.
                        if (fmLayer == 0)
                        {
                            selctDwNum = int.Parse(e.Node.Parent.Parent.Text);
                        }
                        if (selctDwNum >= 0)
                        {
                            TreeNode node = e.Node;
                            node.Nodes.Clear();
                            // Only points get coordinate values; for other shapes the item is
                            // cleared and left with no children.
                            if (strType == "Point")
                            {
                                if (selctDwNum >= 0)
                                {
                                    // The stored coordinate holds latitude in X and longitude in
                                    // Y, in radians, as the conversions below assume.
                                    XPoint coord = (XPoint)sltLyr.GetCoord(selctDwNum);

#region  计算坐标值
                                    // The display format comes from the global BLH setting:
                                    // degrees-minutes-seconds, degrees and decimal minutes, or
                                    // decimal degrees.
                                    if (CGbParas.sdata._blhtype == BLHType.DDDD)
                                    {
                                        dms.Radian = coord.Coord.X;
                                        node.Nodes.Add(Properties.Resources.SltDwData_Lat +
                                            dms.ToString(CDms.StringType.DD_MM_SS));
                                        dms.Radian = coord.Coord.Y;
                                        node.Nodes.Add(Properties.Resources.SltDwData_Lon +
                                        dms.ToString(CDms.StringType.DD_MM_SS, false));
                                    }
                                    else if (CGbParas.sdata._blhtype == BLHType.DDFF)
                                    {
                                        dms.Radian = coord.Coord.X;
                                        node.Nodes.Add(Properties.Resources.SltDwData_Lat +
                                          dms.ToString(CDms.StringType.DDMM_MM));
                                        dms.Radian = coord.Coord.Y;
                                        node.Nodes.Add(Properties.Resources.SltDwData_Lon +
                                        dms.ToString(CDms.StringType.DDMM_MM, false));
                                    }
                                    else if (CGbParas.sdata._blhtype == BLHType.DD)
                                    {
                                        // Radians to degrees, e.g. X = 0.5235988 gives 30.0 and
                                        // prints as "0030.00000000".
                                        double a = coord.Coord.X * 180 / Math.PI;
                                        node.Nodes.Add(Properties.Resources.SltDwData_Lat + a.ToString("0000.00000000"));
                                        double b = coord.Coord.Y * 180 / Math.PI;
                                        node.Nodes.Add(Properties.Resources.SltDwData_Lon + b.ToString("0000.00000000"));
                                    }
#endregion  ///    计算坐标值结束

                                    // Height is printed as stored, e.g. 12.34 becomes
                                    // "00012.3400".
                                    node.Nodes.Add("HRMS:" + coord.Coord.H.ToString("00000.0000"));


                                    double x = 0, y = 0, h = 0;
                                    // Converts the geodetic position to plane northing, easting
                                    // and height with the global datum and temporary parameters; x
                                    // is shown as N and y as E.
                                    QUADATIA.CoordLib.Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, coord.Coord.X, coord.Coord.Y, coord.Coord.H, ref x, ref y, ref h);
                                    node.Nodes.Add(Properties.Resources.Cor_DisplayN + x.ToString("f6"));
                                    node.Nodes.Add(Properties.Resources.Cor_DisplayE + y.ToString("f6"));
                                    node.Nodes.Add(Properties.Resources.Cor_DisplayH + h.ToString("f3"));
                                    // Only the first GPS record of the entity is shown.
                                    XGPSInfo[] gps = sltLyr.GetGPSInfor(selctDwNum).ToArray();
                                    if (gps != null && gps.Length > 0)
                                    {
                                        // The record holds no PDOP (ZenroLor.XGPSInfo): its HDOP stands there.
                                        node.Nodes.Add(Properties.Resources.FrameImagelabel_PDOP
                                            + gps[0].HDOP.ToString("00.00"));
                                        node.Nodes.Add(Properties.Resources.FrameImagelabel_HDOP
                                            + gps[0].HDOP.ToString("00.00"));
                                        string strSolType = "";
                                        // Solution codes 0, 1, 2, 4, 5, 7 and 9 map to labels; any
                                        // other code leaves an empty text after the label.
                                        if (gps[0].SolType == 0)
                                        {
                                            strSolType = QSurvey.Properties.Resources.SltDwData_Init;
                                        }
                                        else if (gps[0].SolType == 1)
                                        {
                                            strSolType = QSurvey.Properties.Resources.SltDwData_Single;
                                        }
                                        else if (gps[0].SolType == 9)
                                        {
                                            strSolType = QSurvey.Properties.Resources.StSltDwData_SBAS;
                                        }
                                        else if (gps[0].SolType == 2)
                                        {
                                            strSolType = QSurvey.Properties.Resources.StSltDwData_GPRS;
                                        }
                                        else if (gps[0].SolType == 4)
                                        {
                                            strSolType = QSurvey.Properties.Resources.Sate_SolRTKint;
                                        }
                                        else if (gps[0].SolType == 5)
                                        {
                                            strSolType = QSurvey.Properties.Resources.Sate_SolRTKFloat;
                                        }
                                        else if (gps[0].SolType == 7)
                                        {
                                            strSolType = QSurvey.Properties.Resources.Sate_SolFix;
                                        }

                                        node.Nodes.Add(Properties.Resources.StSltDwData_SolType + strSolType);
                                        string strRecordType = "";
                                        // Record type 0, 1 or 2 maps to a label; other values
                                        // leave it empty.
                                        if (gps[0].RecordType == 0)
                                        {
                                            strRecordType = QSurvey.Properties.Resources.StSltDwData_GPS;
                                        }
                                        else if (gps[0].RecordType == 1)
                                        {
                                            strRecordType = QSurvey.Properties.Resources.StSltDwData_Handle;
                                        }
                                        else if (gps[0].RecordType == 2)
                                        {
                                            strRecordType = QSurvey.Properties.Resources.StSltDwData_PJ;
                                        }
                                        node.Nodes.Add(Properties.Resources.StSltDwData_AddType + strRecordType);
                                        node.Nodes.Add(Properties.Resources.StSltDwData_AnteH + gps[0].AntannaHeight.ToString() + Properties.Resources.Cor_Distance_Unit);
                                        string strtime = gps[0].GPSTime.ToString();
                                        node.Nodes.Add(Properties.Resources.StSltDwData_Time + strtime);
                                        node.Nodes.Add(Properties.Resources.StSltDwData_Date + gps[0].GPSData.ToString());

                                    }
                                }

                            }
                        }

                    }
                    //查询要素的属性
                    if (strCaption == Properties.Resources.SltDwData_Attri)
                    {

                        // Same entity lookup as the coordinate branch.
                        if (fmLayer == 0)
                        {
                            selctDwNum = int.Parse(e.Node.Parent.Parent.Text);
                        }

                        if (selctDwNum >= 0)
                        {
                            TreeNode node = e.Node;
                            // The property array for the entity; propitem picks the value at the
                            // same index as the field node being expanded.
                            string[] strAttTemp = sltLyr.GetPropertyFormID(selctDwNum, true);
                            node.Nodes.Clear();
                            // The last two entries must parse as numbers, area last and length
                            // before it; otherwise double.Parse throws FormatException.
                            fArea = double.Parse(strAttTemp[strAttTemp.Length - 1]);
                            fLength = double.Parse(strAttTemp[strAttTemp.Length - 2]);
                            
                            if (strAttTemp != null)
                            {
                                node.Nodes.Add(strAttTemp[propitem]);
                            }
                        }


                    }
                    //计算要素的面积
                    if (strCaption == Properties.Resources.SltDwData_Len)
                    {
                        if (fmLayer == 0)
                        {
                            selctDwNum = int.Parse(e.Node.Parent.Parent.Text);
                        }

                        if (selctDwNum >= 0)
                        {
                            TreeNode node = e.Node;
                            node.Nodes.Clear();
                            // Length and area are taken from the last two property entries, as in
                            // the attribute branch.
                            CMathCalculateLibrary mathCal = new CMathCalculateLibrary();
                            string[] strAttTemp = sltLyr.GetPropertyFormID(selctDwNum, true);
                            fArea = double.Parse(strAttTemp[strAttTemp.Length - 1]);
                            fLength = double.Parse(strAttTemp[strAttTemp.Length - 2]);
                             // The value shown depends on the layer's ShapeType, while the child
                             // items were chosen from strType, so the two must agree for a value
                             // to appear.
                             if (sltLyr.ShapeType == ShapeType.PolyLine)
                             {

                                 // Three decimals, e.g. a length of 12.3456 shows as "12.346  m".
                                 node.Nodes.Add(fLength.ToString("f3")+"  m");
                             }
                             else if (sltLyr.ShapeType == ShapeType.Polygon)
                             {
                                if (propitem == 0)
                                {
                                    node.Nodes.Add(fLength.ToString("f3") + "  m");
                                }

                                else if (propitem == 1)
                                {
                                     node.Nodes.Add(fArea.ToString("f3") + "  m");
                                }
                             }
                        }
                    }


                }
            }
        }

        /// <summary>
        /// Undoes BeforeExpand, so the next expansion rebuilds from current layer data.
        /// </summary>
        private void treeDwData_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            int iDwDataType = e.Node.Index;
            // A root goes back to a single placeholder, which is the state the root branch of
            // BeforeExpand expects when it removes Nodes[0].
            if (e.Node.Parent == null)
            {
                this.treeDwData.Nodes[iDwDataType].Nodes.Clear();
                this.treeDwData.Nodes[iDwDataType].Nodes.Add("NA");
            }
            else
            {
                // For a category its root is the parent; for an item the root is the grandparent.
                int selLayerIndex=0;
                if (e.Node.Parent.Parent == null)
                {
                    selLayerIndex = e.Node.Parent.Index;
                }
                else
                {
                    selLayerIndex = e.Node.Parent.Parent.Index;
                }
                // For an item node the parent is a category; fixed indices 0, 1 and 2 follow the
                // order BeforeExpand adds categories, so the path resolves to e.Node, whose loaded
                // values are swapped for a placeholder.
                if (e.Node.Parent.Text == Properties.Resources.SltDwData_Coord)
                {
                    this.treeDwData.Nodes[selLayerIndex].Nodes[0].Nodes[iDwDataType].Nodes.Clear();
                    this.treeDwData.Nodes[selLayerIndex].Nodes[0].Nodes[iDwDataType].Nodes.Add("NA");
                }
                else if (e.Node.Parent.Text == Properties.Resources.SltDwData_Attri)
                {
                    this.treeDwData.Nodes[selLayerIndex].Nodes[1].Nodes[iDwDataType].Nodes.Clear();
                    this.treeDwData.Nodes[selLayerIndex].Nodes[1].Nodes[iDwDataType].Nodes.Add("NA");
                }
                else if (e.Node.Parent.Text == Properties.Resources.SltDwData_Len)
                {
                    this.treeDwData.Nodes[selLayerIndex].Nodes[2].Nodes[iDwDataType].Nodes.Clear();
                    this.treeDwData.Nodes[selLayerIndex].Nodes[2].Nodes[iDwDataType].Nodes.Add("NA");
                }

                else
                {
                    // Reached when the parent label is an entity ID, as for a category node; its
                    // children are left in place, and BeforeExpand clears them on the next
                    // expansion anyway.
                    string strCaption = e.Node.Parent.Text;
                    

                    if (strCaption == Properties.Resources.SltDwData_Coord)
                    {
                        this.treeDwData.Nodes[selLayerIndex].Nodes[0].Nodes[iDwDataType].Nodes.Clear();
                        this.treeDwData.Nodes[selLayerIndex].Nodes[0].Nodes[iDwDataType].Nodes.Add("NA");

                    }
                    if (strCaption == Properties.Resources.SltDwData_Attri)
                    {
                        this.treeDwData.Nodes[selLayerIndex].Nodes[1].Nodes[iDwDataType].Nodes.Clear();
                        this.treeDwData.Nodes[selLayerIndex].Nodes[1].Nodes[iDwDataType].Nodes.Add("NA");

                    }
                    if (strCaption == Properties.Resources.SltDwData_Len)
                    {
                        this.treeDwData.Nodes[selLayerIndex].Nodes[2].Nodes[iDwDataType].Nodes.Clear();
                        this.treeDwData.Nodes[selLayerIndex].Nodes[2].Nodes[iDwDataType].Nodes.Add("NA");

                    }
                }
            }
        }
        #endregion

        #region 关闭窗体
        /// <summary>
        /// Setting DialogResult closes a form shown modally and returns OK to the caller.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {

            this.DialogResult = DialogResult.OK;
        }
        #endregion

        private void button_Alter_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Reacts only to nodes with three ancestors, the value lines under a coordinate, attribute
        /// or length item.
        /// </summary>
        private void treeDwData_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (treeDwData.SelectedNode.Parent != null)
            {
                if (treeDwData.SelectedNode.Parent.Parent != null)
                {
                    if (treeDwData.SelectedNode.Parent.Parent.Parent != null)
                    {
                        // Copies the text after the first colon, e.g. "HRMS:00012.3400" gives
                        // "00012.3400"; with no colon IndexOf returns -1, Remove(0, 0) removes
                        // nothing, and the whole text is copied.
                        int iIdex = treeDwData.SelectedNode.Text.IndexOf(Convert.ToChar(":"));
                        textBox_Alter.Text = treeDwData.SelectedNode.Text.Remove(0, iIdex + 1);
                      
                    }
                }
            }



        }

        /// <summary>
        /// Calls Win32Wrap.ShowSystemIM with true when the text box gains focus.
        /// </summary>
        private void textBox_Alter_GotFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(true);
        }

        /// <summary>
        /// Calls it with false when focus leaves the box.
        /// </summary>
        private void textBox_Alter_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }

        /// <summary>
        /// Builds the tree on Load, so any fields the caller sets after the form is shown are not
        /// used.
        /// </summary>
        private void SltDwData_Load(object sender, EventArgs e)
        {
              InitForm();
        }
    }
}
