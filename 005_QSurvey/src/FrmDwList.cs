/*
 * Shows the entities of one vector layer in a borderless list, ten rows per page, with a column
 * for each attribute field of the matching feature definition and extra columns that depend on
 * whether the layer holds points, lines or polygons. The caller sets _sltLyr, and optionally
 * _objInfo, before the form is shown. When _objInfo is set, the form shows only the entity in
 * _sltRecIndex and paging is turned off. Changing numericUpDown_Page is the usual way the rows get
 * filled: its ValueChanged handler calls load for that page. Each action turns a list row into a
 * position in entityCountsID as row + (page - 1) * 10 and then into a record ID. The static
 * selection fields outlive the form, so the next instance reopens on the same page and row.
 * Attribute edits go back to the layer, to a database manager on a parent form and, when upload is
 * on, into byte messages built in lstBytes and passed to CEventFm.DoUpGISData.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using QUADATIACommLib;
using ZenroLor;
using QSurvey.Properties;

namespace QSurvey
{
    public partial class FrmDwList : Form
    {
        /// <summary>
        /// Layer whose entities are listed. The caller must set it before Load runs; Load and load
        /// return early when it is null or has no entities.
        /// </summary>
        public VectorLayer _sltLyr;//被选中层
        /// <summary>
        /// Feature definition whose m_feaName equals the layer name. Its AttributeValue flags
        /// decide which attribute cells are filled and which are left blank.
        /// </summary>
        private CGbParas.FeaField _sltFeature;
        /// <summary>
        /// Record ID of the current entity, taken from entityCountsID. It is static, so it survives
        /// after the form closes and is seen by every instance.
        /// </summary>
        public static int _sltRecIndex = 0;
        /// <summary>
        /// Position of the selected entity in entityCountsID, across all pages. It is static, and
        /// Load uses it to reopen the page and row that were selected last time; for example, 17
        /// reopens page 2, row 7.
        /// </summary>
        public static int _lstEntityCountsIndex = 0;
        /// <summary>
        /// Position of the current entity inside CGbParas._searchLike. The search navigation
        /// buttons recompute it from entityID, and the counter label shows it as a one-based value.
        /// </summary>
        public static int _lstIndex = 0;
        /// <summary>
        /// Record ID of the current search match. It is -1 until a search succeeds, and Previous
        /// and Next find their place again with IndexOf on this value.
        /// </summary>
        public static int entityID = -1; 
        /// <summary>
        /// Record IDs of the layer's entities, in list order. Page p covers positions (p - 1) * 10
        /// to p * 10 - 1, so list rows map to IDs only through this list.
        /// </summary>
        private List<int> entityCountsID = new List<int>();
        /// <summary>
        /// Whether the on-screen input method is currently shown; picKey_Click flips it.
        /// </summary>
        private bool _keyBoard =false;
        /// <summary>
        /// Number of attribute fields of the matched feature definition. It stays 0 when no
        /// definition matches, and then no attribute columns are built and attribute editing
        /// returns at once.
        /// </summary>
        private int valueCount = 0;
        /// <summary>
        /// Single-entity mode: when true, load shows only _sltRecIndex, paging and search are
        /// disabled, and attribute edits are stored through _differWorkParent.
        /// </summary>
        public bool _objInfo = false;
        /// <summary>
        /// Buffer reused for every outgoing message. It is cleared before each message is built, so
        /// it never carries bytes from an earlier send.
        /// </summary>
        private List<byte> lstBytes = new List<byte>(1);
        /// <summary>
        /// Static flag set by the selection handler: true when the selected record has geometry,
        /// false when GetCoord returned null.
        /// </summary>
        public static bool m_bIsCoord = true;
        #region --Constructed Functions--

        /// <summary>
        /// The base constructor, which both parent-taking constructors chain to. It loads the
        /// icons, binds the hot keys and sets up the list.
        /// </summary>
        public FrmDwList()
        {
            InitializeComponent();

            picCancel.Image = Resources.cancel;
            picKey.Image = Resources.keyboard;

            //实例化热键
            CHotKey ShortCuts = new CHotKey(this, true);
            // Escape acts like the cancel image and F1 like the keyboard image, so both keys run
            // the same handlers as a click.
            ShortCuts.HotKeyMap.Add(Keys.Escape, new EventHandler(picCancel_Click));
            ShortCuts.HotKeyMap.Add(Keys.F1, new EventHandler(picKey_Click));

            lstRecDw.FullRowSelect = true;

            // The upload button is shown only when GIS upload is on; otherwise its visibility is
            // left as the resources set it.
            if (CGbParas.m_IsUpGISData)
            {
                btnUploadEntity.Visible = true;
            }
        }
        /// <summary>
        /// Parent form used in single-entity mode. When it is set, attribute edits are also written
        /// through its BackDBManager.
        /// </summary>
        private FrmDiffWork _differWorkParent=null;
        public FrmDwList(FrmDiffWork parent)
            : this()
        {
           _differWorkParent = parent;
        }
        /// <summary>
        /// Parent used in paged mode for database updates and coordinate editing. Inside this class
        /// the name Parent means this field and hides the inherited Control.Parent.
        /// </summary>
        private FrmEditLayer Parent= null;
        public FrmDwList(FrmEditLayer parent)
            : this()
        {
            Parent = parent;
        }
        #endregion

        #region --Form Load--

        /// <summary>
        /// Builds the column headers, then either fixes the form in single-entity mode or works out
        /// the page count and restores the last selection. The rows themselves come from load,
        /// which runs through numericUpDown_Page's ValueChanged event.
        /// </summary>
        private void FrmDwList_Load(object sender, EventArgs e)
        {
            if (_sltLyr == null) return;
            if (_sltLyr.EntitesCounts < 1)
                return;
            label1.Text = _sltLyr.LayerName;
            List<CGbParas.AttRead> listFeaValue = new List<CGbParas.AttRead> ();
            // Looks up the feature definition with the layer's name, using m_featureNum as the
            // bound. The first match supplies the field list and valueCount; with no match both
            // stay empty.
            for (int i = 0; i < CGbParas.m_featureNum; i++)
            {
                if (CGbParas.FeaFieldAll[i].m_feaName == _sltLyr.LayerName)
                {
                    _sltFeature = CGbParas.FeaFieldAll[i];
                    listFeaValue = CGbParas.FeaFieldAll[i].AttributeValue;
                    valueCount = listFeaValue.Count;
                    break;
                }
            }
            // One 100-pixel column is added per attribute field, in field order, so column j lines
            // up with property value j in load.
            lstRecDw.Columns.Clear();
            for (int i = 0; i < valueCount; i++)
            {
                ColumnHeader ch = new ColumnHeader();
                ch.Text = listFeaValue[i].m_attName;
                ch.TextAlign = HorizontalAlignment.Left;
                ch.Width = 100;
                lstRecDw.Columns.Add(ch);
            }

            #region --添加预览数据头文件--
            // Point layers get six extra columns, filled by load in this order: the two formatted
            // angles, the height, then x, y and h from BLHtoxyh.
            if (_sltLyr.ShapeType == ZenroLor.ShapeType.Point)
            {
                ColumnHeader ch2 = new ColumnHeader();
                ch2.Text = "Z";
                ch2.TextAlign = HorizontalAlignment.Left;
                ch2.Width = 100;
                lstRecDw.Columns.Add(ch2);

                ColumnHeader ch3 = new ColumnHeader();
                ch3.Text = "H(m)";
                ch3.TextAlign = HorizontalAlignment.Left;
                ch3.Width = 100;
                lstRecDw.Columns.Add(ch3);

                ColumnHeader ch4 = new ColumnHeader();
                ch4.Text = "Y";
                ch4.TextAlign = HorizontalAlignment.Left;
                ch4.Width = 100;
                lstRecDw.Columns.Add(ch4);

                // Only the header texts for the last three point columns depend on the culture;
                // the number of columns is the same in both branches.
                if (System.Globalization.CultureInfo.CurrentCulture.CompareInfo.Name == "zh-CN")
                {
                    ColumnHeader ch5 = new ColumnHeader();
                    ch5.Text = "X";
                    ch5.TextAlign = HorizontalAlignment.Left;
                    ch5.Width = 100;
                    lstRecDw.Columns.Add(ch5);

                    ColumnHeader ch6 = new ColumnHeader();
                    ch6.Text = "X-坐标值";
                    ch6.TextAlign = HorizontalAlignment.Left;
                    ch6.Width = 100;
                    lstRecDw.Columns.Add(ch6);

                    ColumnHeader ch7 = new ColumnHeader();
                    ch7.Text = "Y-坐标值";
                    ch7.TextAlign = HorizontalAlignment.Left;
                    ch7.Width = 100;
                    lstRecDw.Columns.Add(ch7);
                }
                else
                {
                    string name = string.Empty;
                    string name2 = string.Empty;
                    // With no m_TempPar the short-circuit picks the geographic names, Lat and
                    // Long. Otherwise the North and Eath flags of m_DatumPar.PPs pick between the
                    // geographic names and the grid names.
                    if (CGbParas.m_TempPar == null || CGbParas.m_DatumPar.PPs.North)
                    {
                        name = "Lat";
                    }
                    else
                    {
                        name = "y_Coord";
                    }
                    if (CGbParas.m_TempPar == null || CGbParas.m_DatumPar.PPs.Eath)
                    {
                        name2 = "Long";
                    }
                    else
                    {
                        name2 = "x_Coord";
                    }
                    ColumnHeader ch5 = new ColumnHeader();
                    ch5.Text = name;
                    ch5.TextAlign = HorizontalAlignment.Left;
                    ch5.Width = 100;
                    lstRecDw.Columns.Add(ch5);

                    ColumnHeader ch6 = new ColumnHeader();
                    ch6.Text = name2;
                    ch6.TextAlign = HorizontalAlignment.Left;
                    ch6.Width = 100;
                    lstRecDw.Columns.Add(ch6);

                    ColumnHeader ch7 = new ColumnHeader();
                    ch7.Text = "X";
                    ch7.TextAlign = HorizontalAlignment.Left;
                    ch7.Width = 100;
                    lstRecDw.Columns.Add(ch7);
                }
            }
            else if (_sltLyr.ShapeType == ZenroLor.ShapeType.PolyLine)
            {
                // Lines get one extra column; load fills it with the second-to-last entry of the
                // property array.
                ColumnHeader ch1 = new ColumnHeader();
                ch1.Text = Resources.DwList_LineLength;
                ch1.TextAlign = HorizontalAlignment.Left;
                ch1.Width = 100;
                lstRecDw.Columns.Add(ch1);
            }
            else if (_sltLyr.ShapeType == ZenroLor.ShapeType.Polygon)
            {
                // Polygons get two extra columns, filled from the last two entries of the property
                // array.
                ColumnHeader ch1 = new ColumnHeader();
                ch1.Text = Resources.DwList_PolygonLength;
                ch1.TextAlign = HorizontalAlignment.Left;
                ch1.Width = 100;
                lstRecDw.Columns.Add(ch1);

                ColumnHeader ch2 = new ColumnHeader();
                ch2.Text = Resources.DwList_PolygonArea;
                ch2.TextAlign = HorizontalAlignment.Left;
                ch2.Width = 100;
                lstRecDw.Columns.Add(ch2);
            }
            #endregion
            #region 查询分页显示
            // In single-entity mode paging and search are disabled. Setting the value to 1 raises
            // ValueChanged when it differs from the current value, and load then shows just the
            // selected entity.
            if (_objInfo)
            {
                btnSearchMode.Enabled = false;
                numericUpDown_Page.Enabled = false;
                numericUpDown_Page.Value = 1;
                btnBigger.Enabled = false;
                btnLess.Enabled = false;
                return;
            }
            try
            {
                // The ID list is fetched before any page is loaded, because load and the selection
                // handler both index into it.
                entityCountsID = _sltLyr.GetExistEntityIDList();
                if (_sltLyr.EntitesCounts > 0)
                {
                    // Ten rows per page, rounded up: 23 entities give ceil(2.3) = 3 pages.
                    int temMaxPage = Convert.ToInt32(Math.Ceiling(_sltLyr.EntitesCounts * 1.0 / 10));

                    numericUpDown_Page.Minimum = 1;
                    numericUpDown_Page.Maximum = temMaxPage;
                    lblPageInfo.Text = Resources.DwList_All + temMaxPage.ToString() + Resources.DwList_Page;
                    // Turns the saved position into a page and a row. For 17, the page is 17 / 10
                    // + 1 = 2.
                    int temMaxPage2 = _lstEntityCountsIndex / 10 + 1;
                    // IEEERemainder rounds the quotient to the nearest integer, so remainders
                    // above 5 come out negative. For 17: 17 - 10 * 2 = -3, and adding 10 gives row
                    // 7.
                    int tem = Convert.ToInt32(Math.IEEERemainder(_lstEntityCountsIndex * 1.0, 10));
                    if (tem < 0)
                    {
                        tem = tem + 10;
                    }
                    // Setting Value raises ValueChanged, which loads that page, so the rows exist
                    // before the saved row is selected.
                    numericUpDown_Page.Value = temMaxPage2;
                    lstRecDw.Items[tem].Selected = true;
                    lstRecDw.Items[tem].Focused = true;
                    // Restores the search counter when a result list is still held, showing
                    // _lstIndex + 1 out of the number of matches.
                    if (CGbParas._searchLike != null && CGbParas._searchLike.Count > 0)
                    {
                        int index = _lstIndex + 1;
                        label_Search.Text = index.ToString() + "/" + CGbParas._searchLike.Count.ToString();
                    }
                    btnSearchMode.Enabled = true;
                    numericUpDown_Page.Enabled = true;
                }
            }
            catch
            {
                // If anything in the restore throws, the same setup runs again but lands on page
                // 1, row 0.
                entityCountsID = _sltLyr.GetExistEntityIDList();
                if (_sltLyr.EntitesCounts > 0)
                {
                    int temMaxPage = Convert.ToInt32(Math.Ceiling(_sltLyr.EntitesCounts * 1.0 / 10));

                    numericUpDown_Page.Minimum = 1;
                    numericUpDown_Page.Maximum = temMaxPage;
                    lblPageInfo.Text = Resources.DwList_All + temMaxPage.ToString() + Resources.DwList_Page;
                    int temMaxPage2 = 1;
                    int count = 0;
                    numericUpDown_Page.Value = temMaxPage2;
                    lstRecDw.Items[count].Selected = true;
                    lstRecDw.Items[count].Focused = true;
                    if (CGbParas._searchLike != null && CGbParas._searchLike.Count > 0)
                    {
                        int index = _lstIndex + 1;
                        label_Search.Text = index.ToString() + "/" + CGbParas._searchLike.Count.ToString();
                    }
                    btnSearchMode.Enabled = true;
                    numericUpDown_Page.Enabled = true;
                }
            }
            #endregion
        }
        #endregion

        #region --Events of Form--
        /// <summary>
        /// Keeps the static selection in step with the focused row and shows whether that record
        /// has geometry. Every exception is swallowed, so a failed lookup leaves the earlier state
        /// unchanged.
        /// </summary>
        private void lstRecDw_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (!_objInfo && lstRecDw.FocusedItem!=null)
                {
                    int focusItem = lstRecDw.FocusedItem.Index;
                    if (focusItem >= 0)
                    {
                        // Turns the row on the current page into a position across all pages: row
                        // 3 on page 2 gives 3 + 1 * 10 = 13.
                        _lstEntityCountsIndex = focusItem + Convert.ToInt32(numericUpDown_Page.Value - 1) * 10;
                        try
                        {
                            // When the position is beyond the ID list, the error is shown and
                            // _sltRecIndex keeps its earlier value, which the geometry check then
                            // uses.
                            _sltRecIndex = entityCountsID[_lstEntityCountsIndex];
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.ToString());
                        }
                        // A null result from GetCoord means the record has no geometry; the status
                        // label and m_bIsCoord report that.
                        object PolygonCoord = _sltLyr.GetCoord(_sltRecIndex);
                        if (PolygonCoord == null)
                        {
                            m_bIsCoord = false;
                            lblDwStatus.Text = Resources.DwList_UnCheck;
                        }
                        else
                        {
                            m_bIsCoord = true;
                            lblDwStatus.Text = Resources.DwList_Check;
                        }
                    }
                }
            }
            catch
            {
            }
        }
        #endregion
        #region --Functions of Myself--

        /// <summary>
        /// 导入数据
        /// </summary>
        private void load(int pageIndex)
        {
            // Refills the list. In single-entity mode it shows one row for _sltRecIndex; otherwise
            // it shows the ten entries of the given page from entityCountsID. The cell order must
            // match the headers built in FrmDwList_Load.
            if (_sltLyr == null)
                return;
            if (_sltLyr.EntitesCounts <= 0)
                return;
            lstRecDw.Items.Clear();
            CDms tem = new CDms();
            // Single-entity mode ignores pageIndex and builds one row for _sltRecIndex, following
            // the same cell rules as the paged branch below.
            if (_objInfo)
            {
                if (_sltLyr.ShapeType == ZenroLor.ShapeType.Point)
                {
                    // Point properties are read with false; lines and polygons use true, and their
                    // trailing entries are read below as the extra columns.
                    string[] pointValue = _sltLyr.GetPropertyFormID(_sltRecIndex, false);//属性
                    ListViewItem item = new ListViewItem();
                    if (pointValue!=null)
                    {
                        // A field whose m_bView is false still gets an empty cell, so later cells
                        // stay under their own headers. The first field goes into item.Text, which
                        // stays empty when it is hidden.
                        if (_sltFeature.AttributeValue[0].m_bView)
                            item.Text = pointValue[0];
                        for (int j = 1; j < valueCount; j++)
                        {
                            if (_sltFeature.AttributeValue[j].m_bView)
                                item.SubItems.Add(pointValue[j]);
                            else
                                item.SubItems.Add("");
                        }
                    }
                    // When the property array is null, the first formatted angle becomes
                    // item.Text, so the angles still lead the row.
                    XPoint pointCoord = (XPoint)_sltLyr.GetCoord(_sltRecIndex);
                    if(pointCoord!=null)
                    {
                        // The coordinate setting picks the angle format: degrees-minutes-seconds
                        // or degrees-decimal-minutes through CDms, or plain decimal degrees. Only
                        // these three settings write the two angle cells.
                        if ((int)CGbParas.sdata._blhtype == (int)BLHType.DDMMSS)
                        {
                            tem.Radian = pointCoord.Coord.X;
                            if (pointValue==null)
                                item.Text = tem.ToString(CDms.StringType.DD_MM_SS, true, true);
                            else
                                item.SubItems.Add(tem.ToString(CDms.StringType.DD_MM_SS, true, true));
                            tem.Radian = pointCoord.Coord.Y;
                            item.SubItems.Add(tem.ToString(CDms.StringType.DD_MM_SS, true, false));
                        }
                        else if (CGbParas.sdata._blhtype == BLHType.DDFF)
                        {
                            tem.Radian = pointCoord.Coord.X;
                            if (pointValue==null)
                                item.Text = tem.ToString(CDms.StringType.DDMM_MM, true, true);
                            else
                                item.SubItems.Add(tem.ToString(CDms.StringType.DDMM_MM, true, true));
                            tem.Radian = pointCoord.Coord.Y;
                            item.SubItems.Add(tem.ToString(CDms.StringType.DDMM_MM, true, false));
                        }
                        else if (CGbParas.sdata._blhtype == BLHType.DD)
                        {
                            // Radians to degrees with nine decimals: 0.5 rad gives 0.5 * 180 / π ≈
                            // 28.647889757.
                            double dg = pointCoord.Coord.X * 180 / Math.PI;
                            if (pointValue == null)
                                item.Text = dg.ToString("F9");
                            else
                                item.SubItems.Add(dg.ToString("F9"));
                            double dt = pointCoord.Coord.Y * 180 / Math.PI;
                            item.SubItems.Add(dt.ToString("F9"));
                        }
                        // Height is written as stored, with three decimals, after the two angle
                        // cells.
                        item.SubItems.Add(pointCoord.Coord.H.ToString("F3"));
                        double x = 0;
                        double y = 0;
                        double h = 0;
                        // Projects the stored X, Y and H using CGbParas.m_DatumPar and m_TempPar;
                        // the results fill the last three point columns with three decimals.
                        QUADATIA.CoordLib.Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, pointCoord.Coord.X, pointCoord.Coord.Y, pointCoord.Coord.H, ref x, ref y, ref h);
                        item.SubItems.Add(x.ToString("F3"));
                        item.SubItems.Add(y.ToString("F3"));
                        item.SubItems.Add(h.ToString("F3"));
                    }
                    lstRecDw.Items.Add(item);
                }
                else if (_sltLyr.ShapeType == ZenroLor.ShapeType.PolyLine)
                {
                    ListViewItem item = new ListViewItem();
                    // Line rows get the attribute cells plus one trailing value, written only when
                    // both geometry and properties exist.
                    string[] lineValue = _sltLyr.GetPropertyFormID(_sltRecIndex, true);//属性
                    if (lineValue!=null)
                    {
                        if (_sltFeature.AttributeValue[0].m_bView)
                            item.Text = lineValue[0];
                        for (int j = 1; j < valueCount; j++)
                        {
                            if (_sltFeature.AttributeValue[j].m_bView)
                                item.SubItems.Add(lineValue[j]);
                            else
                                item.SubItems.Add("");
                        }
                    }
                    XLine lineCoord = (XLine)_sltLyr.GetCoord(_sltRecIndex);
                    if (lineCoord!=null && lineValue!=null)
                    {
                        // For a line the extra cell is the second-to-last property entry, matching
                        // the single column added in FrmDwList_Load.
                        item.SubItems.Add(lineValue[lineValue.Length - 2]);
                    }
                    lstRecDw.Items.Add(item);
                }
                else if (_sltLyr.ShapeType == ZenroLor.ShapeType.Polygon)
                {
                    ListViewItem item = new ListViewItem();
                    string[] polygonValue = _sltLyr.GetPropertyFormID(_sltRecIndex, true);//属性
                    if (polygonValue != null)
                    {
                        if (_sltFeature.AttributeValue[0].m_bView)
                            item.Text = polygonValue[0];
                        for (int j = 1; j < valueCount; j++)
                        {
                            if (_sltFeature.AttributeValue[j].m_bView)
                                item.SubItems.Add(polygonValue[j]);
                            else
                                item.SubItems.Add("");
                        }
                    }
                    // Polygon rows add the second-to-last and last property entries when both
                    // geometry and properties exist.
                    XArea areaCoord = (XArea)_sltLyr.GetCoord(_sltRecIndex);
                    if (areaCoord!=null && polygonValue!=null)
                    {
                        item.SubItems.Add(polygonValue[polygonValue.Length - 2]);
                        item.SubItems.Add(polygonValue[polygonValue.Length - 1]);
                    }
                    lstRecDw.Items.Add(item);
                }
            }
            else
            {
                // Page p covers positions (p - 1) * 10 to p * 10 - 1. For page 3 of 23 entities
                // that is 20 to 29, and the loop stops after position 22.
                int start = (pageIndex - 1) * 10;
                int end = pageIndex * 10;
                for (int i = start; i < end; i++)
                {
                    // Returning here ends the fill on a short last page; rows already added stay
                    // in the list.
                    if (entityCountsID.Count <= i)
                        return;
                    string[] value = null;
                    // The same true/false choice as in single-entity mode, so lines and polygons
                    // get the trailing entries read below.
                    if (_sltLyr.ShapeType == ZenroLor.ShapeType.Point)
                    {
                        value = _sltLyr.GetPropertyFormID(entityCountsID[i], false);
                    }
                    else
                    {
                        value = _sltLyr.GetPropertyFormID(entityCountsID[i], true);
                    }
                    ListViewItem item = new ListViewItem();
                    if (value != null)
                    {
                        if (_sltFeature.AttributeValue[0].m_bView)
                            item.Text = value[0];
                        for (int j = 1; j < valueCount; j++)
                        {
                            if (_sltFeature.AttributeValue[j].m_bView)
                                item.SubItems.Add(value[j]);
                            else
                                item.SubItems.Add("");
                        }
                    }

                    // Point coordinate cells follow the same three formats and the projection used
                    // in single-entity mode.
                    if (_sltLyr.ShapeType == ZenroLor.ShapeType.Point)
                    {
                        XPoint pointCoord = (XPoint)_sltLyr.GetCoord(entityCountsID[i]);
                        if (pointCoord != null)
                        {
                            if ((int)CGbParas.sdata._blhtype == (int)BLHType.DDMMSS)
                            {
                                tem.Radian = pointCoord.Coord.X;
                                if (value == null)
                                    item.Text = tem.ToString(CDms.StringType.DD_MM_SS, true, true);
                                else
                                    item.SubItems.Add(tem.ToString(CDms.StringType.DD_MM_SS, true, true));
                                tem.Radian = pointCoord.Coord.Y;
                                item.SubItems.Add(tem.ToString(CDms.StringType.DD_MM_SS, true, false));
                            }
                            else if (CGbParas.sdata._blhtype == BLHType.DDFF)
                            {
                                tem.Radian = pointCoord.Coord.X;
                                if (value == null)
                                    item.Text = tem.ToString(CDms.StringType.DDMM_MM, true, true);
                                else
                                    item.SubItems.Add(tem.ToString(CDms.StringType.DDMM_MM, true, true));
                                tem.Radian = pointCoord.Coord.Y;
                                item.SubItems.Add(tem.ToString(CDms.StringType.DDMM_MM, true, false));
                            }
                            else if (CGbParas.sdata._blhtype == BLHType.DD)
                            {
                                double dg = pointCoord.Coord.X * 180 / Math.PI;
                                if (value == null)
                                    item.Text = dg.ToString("F9");
                                else
                                    item.SubItems.Add(dg.ToString("F9"));
                                double dt = pointCoord.Coord.Y * 180 / Math.PI;
                                item.SubItems.Add(dt.ToString("F9"));
                            }
                            item.SubItems.Add(pointCoord.Coord.H.ToString("F3"));
                            double x = 0;
                            double y = 0;
                            double h = 0;
                            QUADATIA.CoordLib.Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, pointCoord.Coord.X, pointCoord.Coord.Y, pointCoord.Coord.H, ref x, ref y, ref h);
                            item.SubItems.Add(x.ToString("F3"));
                            item.SubItems.Add(y.ToString("F3"));
                            item.SubItems.Add(h.ToString("F3"));
                        }
                    }
                    else if (_sltLyr.ShapeType == ZenroLor.ShapeType.PolyLine && value != null)
                    {
                        // A line's extra cell is the second-to-last property entry.
                        item.SubItems.Add(value[value.Length - 2]);
                    }
                    else if (_sltLyr.ShapeType == ZenroLor.ShapeType.Polygon && value != null)
                    {
                        // A polygon's two extra cells are the last two property entries, in order.
                        item.SubItems.Add(value[value.Length - 2]);
                        item.SubItems.Add(value[value.Length - 1]);
                    }
                    lstRecDw.Items.Add(item);
                }
            }
        }
        #endregion

        #region --键盘控制--

        /// <summary>
        /// Hides the input method before closing, so it does not stay on screen after the form is
        /// gone, and returns Cancel.
        /// </summary>
        private void picCancel_Click(object sender, EventArgs e)
        {
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(false);
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Each press flips the input method between shown and hidden.
        /// </summary>
        private void picKey_Click(object sender, EventArgs e)
        {
            _keyBoard = !_keyBoard;
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(_keyBoard);
        }
        #region -分页代码

        /// <summary>
        /// Calls load directly because setting Value to 1 raises no event when the value is already
        /// 1. When the value does change, the page is loaded twice.
        /// </summary>
        private void btnLess_Click(object sender, EventArgs e)
        {
            numericUpDown_Page.Value = 1;
            load(1);
        }

        /// <summary>
        /// Loads the last page and then moves the spinner there; the spinner change loads it again
        /// only if the value differs.
        /// </summary>
        private void btnBigger_Click(object sender, EventArgs e)
        {
            load(Convert.ToInt32(numericUpDown_Page.Maximum));
            numericUpDown_Page.Value = numericUpDown_Page.Maximum;
        }

        /// <summary>
        /// Every change of the page number, by the user or by code, reloads the list for that page.
        /// </summary>
        private void numericUpDown_Page_ValueChanged(object sender, EventArgs e)
        {
            int pageIndex = Convert.ToInt32(numericUpDown_Page.Value);
            load(pageIndex);
        }
        #endregion
        /// <summary>
        /// Opens the query dialog for this layer. On OK it jumps to the first match in
        /// CGbParas._searchLike, which it reads at index 0 without checking, and turns navigation
        /// on only when there is more than one match.
        /// </summary>
        private void btnSearchMode_Click(object sender, EventArgs e)
        {
            FrmSqlQuery frm = new FrmSqlQuery();
            frm._sltLyr = _sltLyr;
            if (frm.ShowDialog() == DialogResult.OK)
            {
                label_Search.Text = string.Empty;
                // The first match becomes the navigation anchor that the Previous and Next
                // handlers look up with IndexOf.
                entityID = CGbParas._searchLike[0];
                searchByIndex(entityID);
                int listCount = CGbParas._searchLike.Count;
                // With a single match there is nowhere to move, so all four navigation buttons are
                // disabled and the counter stays blank.
                if (listCount==1)
                {
                    btnStart.Enabled = false;
                    btnPreview.Enabled = false;
                    btnNext.Enabled = false;
                    btnLast.Enabled = false;
                }
                else
                {
                    btnStart.Enabled = true;
                    btnPreview.Enabled = true;
                    btnNext.Enabled = true;
                    btnLast.Enabled = true;
                    int index = _lstIndex + 1;
                    label_Search.Text = index.ToString() + "/" + listCount.ToString();
                }
            }
        }
        #endregion

        #region -编辑属性代码

        /// <summary>
        /// Edits the attributes of the selected entity in a dialog, then writes them to the layer,
        /// to the parent's database manager and, when upload is on, to a GIS property message. It
        /// finishes by reloading the list.
        /// </summary>
        private void btnUpdateAtt_Click(object sender, EventArgs e)
        {
            // With no attribute fields there is nothing to edit, so the static selection is reset
            // and the method returns.
            if (valueCount <= 0)
            {
                _sltRecIndex = 0;
                _lstEntityCountsIndex = 0;
                return;
            }
            if (!_objInfo)
            {
                int focusItem = 0;
                // With no selected row, focusItem stays 0, so the first row of the current page is
                // edited.
                if (lstRecDw.SelectedIndices.Count > 0)
                {
                    focusItem = lstRecDw.SelectedIndices[0];
                }
                if (focusItem >= 0)
                {
                    // Same mapping as the selection handler: row + (page - 1) * 10.
                    _lstEntityCountsIndex = focusItem + Convert.ToInt32(numericUpDown_Page.Value - 1) * 10;
                    try
                    {
                        _sltRecIndex = entityCountsID[_lstEntityCountsIndex];
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                }
                FrmModifyAtt dlg = new FrmModifyAtt();
                dlg._altIndex = _sltRecIndex;
                dlg._sltLyr = _sltLyr;
                // The new array is replaced at once by the layer's property array; only valueCount
                // entries are copied into the dialog.
                string[] value = new string[valueCount];
                value = _sltLyr.GetPropertyFormID(_sltRecIndex, false);
                // Entries that cannot be read, for example when the property array is shorter than
                // valueCount, become empty strings in the dialog.
                for (int i = 0; i < valueCount; i++)
                {
                    try
                    {
                        dlg._dwValue.Add(value[i]);
                    }
                    catch
                    {
                        dlg._dwValue.Add("");
                    }
                }
                // Each edited value is cut at the first '|', so "Road|1" is stored as "Road"; a
                // value that throws in the split is stored unchanged.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    string[] newvalue = dlg._dwValue.ToArray();
                    for (int i = 0; i < valueCount && i < value.Length; i++)
                    {
                        try
                        {
                            // Split always returns at least one piece, so [0] is the text before
                            // the first '|', or the whole text when there is none.
                            value[i] = newvalue[i].Split(new char[] { '|' })[0];
                        }
                        catch
                        {
                            value[i] = newvalue[i];
                        }
                    }
                    List<string> dvalue = new List<string>(valueCount);
                    string strPro = string.Empty;
                    // Builds the tab-joined text sent in the upload message: ["A","B","C"] becomes
                    // "A\tB\tC". It covers the whole array, including entries past valueCount.
                    for (int i = 0; i < value.Length; i++)
                    {
                        dvalue.Add(value[i]);
                        if (i != 0)
                        {
                            strPro += "\t";
                        }
                        strPro += value[i];
                    }
                    // The layer is updated first; the database update and the message below send
                    // the same values again.
                    _sltLyr.UpdataAnProperty(_sltRecIndex, dvalue);
                    // The database is updated only when this form was opened from an edit-layer
                    // parent that has an owning form.
                    if (Parent != null && Parent.m_Parent != null)//在线修改实时更新数据库
                    {
                        Parent.m_Parent.BackDBManager.UpdateProperty(_sltLyr.LayerName, _sltRecIndex, dvalue.ToArray(), _sltLyr.FieldName.ToArray(), _sltLyr.FieldTypes.ToArray());
                    }
                    //******传输所选实体的属性值******
                    int type = 0;
                    // The layer's index in FeaFieldAll is sent as a single byte; it stays 0 when
                    // no definition matches, and indexes above 255 are cut to their low byte.
                    for (int i = 0; i < CGbParas.FeaFieldAll.Count; i++)
                    {
                        if (CGbParas.FeaFieldAll[i].m_feaName == _sltLyr.LayerName)
                        {
                            type = i;
                            break;
                        }
                    }
                    // Messages are built only when GIS upload is on; the shape type picks the
                    // layout.
                    if (CGbParas.m_IsUpGISData)
                    {
                        if (_sltLyr.ShapeType == ZenroLor.ShapeType.Point)
                        {
                            // Point property message: the header bytes, a four-byte 10, the type
                            // byte, two shorts of 1, the record ID, the None state byte, an int 0,
                            // the text length, two uint zeros, the UTF-8 text, then CR LF.
                            byte[] bytName = System.Text.Encoding.UTF8.GetBytes(strPro);
                            lstBytes.Clear();
                            lstBytes.TrimExcess();
                            lstBytes.AddRange(CGbParas.bytHeaderData);
                            int usEntityBufLen = 10;
                            lstBytes.AddRange(BitConverter.GetBytes(usEntityBufLen));
                            lstBytes.Add((byte)type);
                            // Only the point layout writes these two shorts; the line and polygon
                            // layouts go straight from the type byte to the record ID.
                            lstBytes.AddRange(BitConverter.GetBytes((short)1));
                            lstBytes.AddRange(BitConverter.GetBytes((short)1));
                            lstBytes.AddRange(BitConverter.GetBytes((int)_sltRecIndex));
                            // The None state byte followed by zeros fills, in the same order, the
                            // slots where btnUploadEntity_Click writes the size value, GPS data
                            // and GPS time.
                            lstBytes.Add((byte)GpsState.None);
                            lstBytes.AddRange(BitConverter.GetBytes((int)0));
                            // The byte length of the UTF-8 text, not its character count: two
                            // Chinese characters count 6 bytes.
                            lstBytes.AddRange(BitConverter.GetBytes((int)bytName.Length));
                            lstBytes.AddRange(BitConverter.GetBytes((uint)0));
                            lstBytes.AddRange(BitConverter.GetBytes((uint)0));
                            lstBytes.AddRange(System.Text.Encoding.UTF8.GetBytes(strPro));
                            // Carriage return and line feed end every message, after the text.
                            lstBytes.Add((byte)13);
                            lstBytes.Add((byte)10);

                            // The total length includes the four bytes about to be inserted: with
                            // 60 bytes built, len is 64, which equals the final array size.
                            int len = lstBytes.Count + sizeof(Int32);
                            // The length goes in at index 8 after all content is in place, so it
                            // counts every byte; nothing later in this method inserts before it.
                            lstBytes.InsertRange(8, BitConverter.GetBytes(len));
                            CEventFm.DoUpGISData(CEventFm.MapPropertyEvt, lstBytes.ToArray());
                        }
                        else if (_sltLyr.ShapeType == ZenroLor.ShapeType.PolyLine)
                        {
                            // Line property message: the point layout without the two shorts, with
                            // 11 as the leading int value.
                            byte[] bytName = System.Text.Encoding.UTF8.GetBytes(strPro);
                            lstBytes.Clear();
                            lstBytes.TrimExcess();
                            lstBytes.AddRange(CGbParas.bytHeaderData);
                            int usEntityBufLen = 11;
                            lstBytes.AddRange(BitConverter.GetBytes(usEntityBufLen));
                            lstBytes.Add((byte)type);
                            lstBytes.AddRange(BitConverter.GetBytes((int)_sltRecIndex));
                            lstBytes.Add((byte)GpsState.None);
                            lstBytes.AddRange(BitConverter.GetBytes((int)0));
                            lstBytes.AddRange(BitConverter.GetBytes((int)bytName.Length));
                            lstBytes.AddRange(BitConverter.GetBytes((uint)0));
                            lstBytes.AddRange(BitConverter.GetBytes((uint)0));
                            lstBytes.AddRange(System.Text.Encoding.UTF8.GetBytes(strPro));
                            lstBytes.Add((byte)13);
                            lstBytes.Add((byte)10);

                            int len = lstBytes.Count + sizeof(Int32);
                            lstBytes.InsertRange(8, BitConverter.GetBytes(len));
                            CEventFm.DoUpGISData(CEventFm.MapPropertyEvt, lstBytes.ToArray());
                        }
                        else if (_sltLyr.ShapeType == ZenroLor.ShapeType.Polygon)
                        {
                            // Polygon property message: the same layout as the line message, with
                            // 12 as the leading int value.
                            byte[] bytName = System.Text.Encoding.UTF8.GetBytes(strPro);
                            lstBytes.Clear();
                            lstBytes.TrimExcess();
                            lstBytes.AddRange(CGbParas.bytHeaderData);
                            int usEntityBufLen = 12;
                            lstBytes.AddRange(BitConverter.GetBytes(usEntityBufLen));
                            lstBytes.Add((byte)type);
                            lstBytes.AddRange(BitConverter.GetBytes((int)_sltRecIndex));
                            lstBytes.Add((byte)GpsState.None);
                            lstBytes.AddRange(BitConverter.GetBytes((int)0));
                            lstBytes.AddRange(BitConverter.GetBytes((int)bytName.Length));
                            lstBytes.AddRange(BitConverter.GetBytes((uint)0));
                            lstBytes.AddRange(BitConverter.GetBytes((uint)0));
                            lstBytes.AddRange(System.Text.Encoding.UTF8.GetBytes(strPro));
                            lstBytes.Add((byte)13);
                            lstBytes.Add((byte)10);

                            int len = lstBytes.Count + sizeof(Int32);
                            lstBytes.InsertRange(8, BitConverter.GetBytes(len));
                            CEventFm.DoUpGISData(CEventFm.MapPropertyEvt, lstBytes.ToArray());
                        }
                    }
                    // Reloads the current page so the edited values show, then resets the static
                    // selection.
                    int pageIndex = Convert.ToInt32(numericUpDown_Page.Value);
                    load(pageIndex);
                    _sltRecIndex = 0;
                    _lstEntityCountsIndex = 0;
                }
            }
            else
            {
                // Single-entity version of the edit. Values go to the layer and, if a FrmDiffWork
                // parent was given, to its BackDBManager, and the list is refilled with load(1).
                FrmModifyAtt dlg = new FrmModifyAtt();
                dlg._altIndex = _sltRecIndex;
                dlg._sltLyr = _sltLyr;
                string[] value = new string[valueCount];
                value = _sltLyr.GetPropertyFormID(_sltRecIndex, false);
                for (int i = 0; i < valueCount; i++)
                {
                    try
                    {
                        dlg._dwValue.Add(value[i]);
                    }
                    catch
                    {
                        dlg._dwValue.Add("");
                    }
                }
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    string[] newvalue = dlg._dwValue.ToArray();
                    string strPro = string.Empty;
                    // Unlike the paged branch, the tab-joined text is built in this loop and stops
                    // at valueCount, so entries past the field count are stored but not sent.
                    for (int i = 0; i < valueCount && i < value.Length; i++)
                    {
                        try
                        {
                            value[i] = newvalue[i].Split(new char[] { '|' })[0];
                            if (i != 0)
                            {
                                strPro += "\t";
                            }
                            strPro += value[i];
                        }
                        catch
                        {
                            value[i] = newvalue[i];
                            if (i != 0)
                            {
                                strPro += "\t";
                            }
                            strPro += value[i];
                        }
                    }
                    List<string> dvalue = new List<string>(valueCount);
                    foreach (string item in value)
                    {
                        dvalue.Add(item);
                    }
                    // The full array, including entries past valueCount, is written back to the
                    // layer.
                    _sltLyr.UpdataAnProperty(_sltRecIndex, dvalue);
                    // Only the FrmDiffWork parent's database is updated here; the Parent field is
                    // not used in this mode.
                    if (_differWorkParent != null)
                    {
                        _differWorkParent.BackDBManager.UpdateProperty(_sltLyr.LayerName, _sltRecIndex, dvalue.ToArray(), _sltLyr.FieldName.ToArray(), _sltLyr.FieldTypes.ToArray());
                    }
                    {
                        // Same layer-index lookup and messages as the paged branch, except that
                        // line and polygon messages carry extra zero doubles.
                        int type = 0;
                        for (int i = 0; i < CGbParas.FeaFieldAll.Count; i++)
                        {
                            if (CGbParas.FeaFieldAll[i].m_feaName == _sltLyr.LayerName)
                            {
                                type = i;
                                break;
                            }
                        }
                        // Message building is skipped when GIS upload is off; the list is still
                        // reloaded below.
                        if (CGbParas.m_IsUpGISData)
                        {
                            if (_sltLyr.ShapeType == ZenroLor.ShapeType.Point)
                            {
                                byte[] bytName = System.Text.Encoding.UTF8.GetBytes(strPro);
                                lstBytes.Clear();
                                lstBytes.TrimExcess();
                                lstBytes.AddRange(CGbParas.bytHeaderData);
                                int usEntityBufLen = 10;
                                lstBytes.AddRange(BitConverter.GetBytes(usEntityBufLen));
                                lstBytes.Add((byte)type);
                                lstBytes.AddRange(BitConverter.GetBytes((short)1));
                                lstBytes.AddRange(BitConverter.GetBytes((short)1));
                                lstBytes.AddRange(BitConverter.GetBytes((int)_sltRecIndex));
                                lstBytes.Add((byte)GpsState.None);
                                lstBytes.AddRange(BitConverter.GetBytes((int)0));
                                lstBytes.AddRange(BitConverter.GetBytes((int)bytName.Length));
                                lstBytes.AddRange(BitConverter.GetBytes((uint)0));
                                lstBytes.AddRange(BitConverter.GetBytes((uint)0));
                                lstBytes.AddRange(System.Text.Encoding.UTF8.GetBytes(strPro));
                                lstBytes.Add((byte)13);
                                lstBytes.Add((byte)10);

                                int len = lstBytes.Count + sizeof(Int32);
                                lstBytes.InsertRange(8, BitConverter.GetBytes(len));
                                CEventFm.DoUpGISData(CEventFm.MapPropertyEvt, lstBytes.ToArray());
                            }
                            else if (_sltLyr.ShapeType == ZenroLor.ShapeType.PolyLine)
                            {
                                byte[] bytName = System.Text.Encoding.UTF8.GetBytes(strPro);
                                lstBytes.Clear();
                                lstBytes.TrimExcess();
                                lstBytes.AddRange(CGbParas.bytHeaderData);
                                int usEntityBufLen = 11;
                                lstBytes.AddRange(BitConverter.GetBytes(usEntityBufLen));
                                lstBytes.Add((byte)type);
                                lstBytes.AddRange(BitConverter.GetBytes((int)_sltRecIndex));
                                lstBytes.Add((byte)GpsState.None);
                                lstBytes.AddRange(BitConverter.GetBytes((int)0));
                                lstBytes.AddRange(BitConverter.GetBytes((int)bytName.Length));
                                lstBytes.AddRange(BitConverter.GetBytes((uint)0));
                                lstBytes.AddRange(BitConverter.GetBytes((uint)0));
                                // This branch adds one zero double after the two uint zeros, in
                                // the slot where btnUploadEntity_Click writes the line length.
                                lstBytes.AddRange(BitConverter.GetBytes(0.0));
                                lstBytes.AddRange(System.Text.Encoding.UTF8.GetBytes(strPro));
                                lstBytes.Add((byte)13);
                                lstBytes.Add((byte)10);

                                int len = lstBytes.Count + sizeof(Int32);
                                lstBytes.InsertRange(8, BitConverter.GetBytes(len));
                                CEventFm.DoUpGISData(CEventFm.MapPropertyEvt, lstBytes.ToArray());
                            }
                            else if (_sltLyr.ShapeType == ZenroLor.ShapeType.Polygon)
                            {
                                byte[] bytName = System.Text.Encoding.UTF8.GetBytes(strPro);
                                lstBytes.Clear();
                                lstBytes.TrimExcess();
                                lstBytes.AddRange(CGbParas.bytHeaderData);
                                int usEntityBufLen = 12;
                                lstBytes.AddRange(BitConverter.GetBytes(usEntityBufLen));
                                lstBytes.Add((byte)type);
                                lstBytes.AddRange(BitConverter.GetBytes((int)_sltRecIndex));
                                lstBytes.Add((byte)GpsState.None);
                                lstBytes.AddRange(BitConverter.GetBytes((int)0));
                                lstBytes.AddRange(BitConverter.GetBytes((int)bytName.Length));
                                lstBytes.AddRange(BitConverter.GetBytes((uint)0));
                                lstBytes.AddRange(BitConverter.GetBytes((uint)0));
                                // Two zero doubles here, in the slots where btnUploadEntity_Click
                                // writes the polygon's length and area.
                                lstBytes.AddRange(BitConverter.GetBytes(0.0));
                                lstBytes.AddRange(BitConverter.GetBytes(0.0));
                                lstBytes.AddRange(System.Text.Encoding.UTF8.GetBytes(strPro));
                                lstBytes.Add((byte)13);
                                lstBytes.Add((byte)10);

                                int len = lstBytes.Count + sizeof(Int32);
                                lstBytes.InsertRange(8, BitConverter.GetBytes(len));
                                CEventFm.DoUpGISData(CEventFm.MapPropertyEvt, lstBytes.ToArray());
                            }
                        }
                        // In single-entity mode load ignores the page number, so 1 just refreshes
                        // the one row.
                        load(1);
                    }
                }
            }
        }
        #endregion

        #region -上传图元数据代码
        /// <summary>
        /// Sends the selected entity's attributes and full geometry as a GIS entity message. A row
        /// must be selected and GIS upload must be on. The button is disabled while the message is
        /// built.
        /// </summary>
        private void btnUploadEntity_Click(object sender, EventArgs e)
        {
            // Without a selected row there is no entity to send, so the user is asked to pick one.
            if (lstRecDw.SelectedIndices.Count <= 0)
            {
                MessageBox.Show(Resources.DwList_SelectEntity);
                return;
            }
            if (CGbParas.m_IsUpGISData)
            {
                // Disabled while the message is built and sent; it is enabled again only when the
                // branch below finishes without throwing.
                btnUploadEntity.Enabled = false;
                if (valueCount < 0)
                {
                    _sltRecIndex = 0;
                    _lstEntityCountsIndex = 0;
                    return;
                }
                // Paged mode first maps the selected row to a record ID; single-entity mode uses
                // _sltRecIndex as it stands.
                if (!_objInfo)
                {
                    int focusItem = 0;
                    if (lstRecDw.SelectedIndices.Count > 0)
                    {
                        focusItem = lstRecDw.SelectedIndices[0];
                    }
                    if (focusItem >= 0)
                    {
                        _lstEntityCountsIndex = focusItem + Convert.ToInt32(numericUpDown_Page.Value - 1) * 10;
                        try
                        {
                            _sltRecIndex = entityCountsID[_lstEntityCountsIndex];
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.ToString());
                        }
                    }
                    // Reads properties with false for every shape type and joins every entry with
                    // tabs, with no cut at '|'.
                    string[] value = new string[valueCount];
                    value = _sltLyr.GetPropertyFormID(_sltRecIndex, false);
                    string strPro = string.Empty;
                    for (int i = 0; i < value.Length; i++)
                    {
                        if (i != 0)
                        {
                            strPro += "\t";
                        }
                        strPro += value[i];
                    }
                    //*******传输所选实体的属性值******
                    int type = 0;
                    for (int i = 0; i < CGbParas.FeaFieldAll.Count; i++)
                    {
                        if (CGbParas.FeaFieldAll[i].m_feaName == _sltLyr.LayerName)
                        {
                            type = i;
                            break;
                        }
                    }
                    // Point entity message: the header, a four-byte 10, the type byte, two shorts
                    // of 1, the record ID, the Base state byte, 24, the text length, GPS data and
                    // time, X, Y and H as doubles, the text, then CR LF.
                    if (_sltLyr.ShapeType == ZenroLor.ShapeType.Point)
                    {
                        byte[] bytName = System.Text.Encoding.UTF8.GetBytes(strPro);
                        lstBytes.Clear();
                        lstBytes.TrimExcess();
                        lstBytes.AddRange(CGbParas.bytHeaderData);
                        int usEntityBufLen = 10;
                        lstBytes.AddRange(BitConverter.GetBytes(usEntityBufLen));
                        lstBytes.Add((byte)type);
                        lstBytes.AddRange(BitConverter.GetBytes((short)1));
                        lstBytes.AddRange(BitConverter.GetBytes((short)1));
                        lstBytes.AddRange(BitConverter.GetBytes((int)_sltRecIndex));
                        lstBytes.Add((byte)GpsState.Base);
                        // (int)6 * 4 evaluates to 24 and fills the slot where the line and polygon
                        // messages write their computed size value.
                        lstBytes.AddRange(BitConverter.GetBytes((int)6 * 4));
                        XPoint dataTouplostBytes = (XPoint)_sltLyr.GetCoord(_sltRecIndex);
                        // Needs at least one GPS record for the entity, because info[0] is read
                        // without a check.
                        XGPSInfo[] info = _sltLyr.GetGPSInfor(_sltRecIndex).ToArray();
                        lstBytes.AddRange(BitConverter.GetBytes((int)bytName.Length));
                        // The GPS data and time come from the entity's first GPS record only.
                        lstBytes.AddRange(BitConverter.GetBytes(info[0].GPSData));
                        lstBytes.AddRange(BitConverter.GetBytes(info[0].GPSTime));
                        lstBytes.AddRange(BitConverter.GetBytes(dataTouplostBytes.Coord.X));
                        lstBytes.AddRange(BitConverter.GetBytes(dataTouplostBytes.Coord.Y));
                        lstBytes.AddRange(BitConverter.GetBytes(dataTouplostBytes.Coord.H));
                        lstBytes.AddRange(System.Text.Encoding.UTF8.GetBytes(strPro));
                        lstBytes.Add((byte)13);
                        lstBytes.Add((byte)10);

                        int len = lstBytes.Count + sizeof(Int32);
                        lstBytes.InsertRange(8, BitConverter.GetBytes(len));
                        // Entity messages go out with MapEntityEvt, while attribute edits use
                        // MapPropertyEvt.
                        CEventFm.DoUpGISData(CEventFm.MapEntityEvt, lstBytes.ToArray());
                    }
                    else if (_sltLyr.ShapeType == ZenroLor.ShapeType.PolyLine)
                    {
                        // The cast requires the record's geometry to be a line; the parts supply
                        // the coordinates written below.
                        XLine dataTouplostBytes = (XLine)_sltLyr.GetCoord(_sltRecIndex);//获取坐标，用于传输数据给GIS
                        XPart[] part = dataTouplostBytes.Parts.ToArray();
                        XGPSInfo[] info = _sltLyr.GetGPSInfor(_sltRecIndex).ToArray();
                        byte[] bytName = System.Text.Encoding.UTF8.GetBytes(strPro);
                        lstBytes.Clear();
                        lstBytes.TrimExcess();
                        lstBytes.AddRange(CGbParas.bytHeaderData);
                        int usEntityBufLen = 11;
                        lstBytes.AddRange(BitConverter.GetBytes(usEntityBufLen));
                        lstBytes.Add((byte)type);
                        lstBytes.AddRange(BitConverter.GetBytes((int)_sltRecIndex));
                        lstBytes.Add((byte)GpsState.Base);
                        // Size value for a line: points * 20 + parts * 2 + 4. Two parts with 5
                        // points in all give 5 * 20 + 2 * 2 + 4 = 108.
                        lstBytes.AddRange(BitConverter.GetBytes(dataTouplostBytes.GetPoints() * 20 + dataTouplostBytes.Parts.Count * 2 + 4));
                        lstBytes.AddRange(BitConverter.GetBytes((int)bytName.Length));
                        lstBytes.AddRange(BitConverter.GetBytes(info[0].GPSData));
                        lstBytes.AddRange(BitConverter.GetBytes(info[0].GPSTime));
                        double dbLength = 0;
                        double dbArea = 0;
                        // GetArea_Length fills both outputs; a line message sends only the length.
                        _sltLyr.GetArea_Length(_sltRecIndex, ref dbArea, ref dbLength);
                        lstBytes.AddRange(BitConverter.GetBytes(dbLength));
                        // Parts and point counts are written as shorts, so counts above 32767
                        // wrap.
                        short partscount = (short)part.Length;
                        lstBytes.AddRange(BitConverter.GetBytes(partscount));
                        for (short i = 0; i < partscount; i++)
                        {
                            // Each part is written as its point count followed by X, Y and H
                            // doubles per point.
                            XCoord[] XY = part[i].Points.ToArray();
                            short PointCount = (short)XY.Length;
                            lstBytes.AddRange(BitConverter.GetBytes(PointCount));
                            for (short j = 0; j < PointCount; j++)
                            {
                                lstBytes.AddRange(BitConverter.GetBytes(XY[j].X));
                                lstBytes.AddRange(BitConverter.GetBytes(XY[j].Y));
                                lstBytes.AddRange(BitConverter.GetBytes(XY[j].H));
                            }
                        }
                        lstBytes.AddRange(System.Text.Encoding.UTF8.GetBytes(strPro));
                        lstBytes.Add((byte)13);
                        lstBytes.Add((byte)10);

                        int len = lstBytes.Count + sizeof(Int32);
                        lstBytes.InsertRange(8, BitConverter.GetBytes(len));
                        CEventFm.DoUpGISData(CEventFm.MapEntityEvt, lstBytes.ToArray());
                    }
                    else if (_sltLyr.ShapeType == ZenroLor.ShapeType.Polygon)
                    {
                        // The cast requires polygon geometry. Each island has an outer ring and
                        // any number of inner rings.
                        XArea dataTouplostBytes = (XArea)_sltLyr.GetCoord(_sltRecIndex);//获取坐标，用于传输数据给GIS
                        XIsland[] island = dataTouplostBytes.Islands.ToArray();
                        XGPSInfo[] info = _sltLyr.GetGPSInfor(_sltRecIndex).ToArray();
                        byte[] bytName = System.Text.Encoding.UTF8.GetBytes(strPro);
                        short isLandsCount = (short)island.Length;
                        lstBytes.Clear();
                        lstBytes.TrimExcess();
                        lstBytes.AddRange(CGbParas.bytHeaderData);
                        int usEntityBufLen = 12;
                        lstBytes.AddRange(BitConverter.GetBytes(usEntityBufLen));
                        lstBytes.Add((byte)type);
                        lstBytes.AddRange(BitConverter.GetBytes((int)_sltRecIndex));
                        lstBytes.Add((byte)GpsState.Base);
                        // Size value for a polygon, built up while the rings are written: it
                        // starts at 6, adds 2 per island, 2 per ring, and 20 per point.
                        int count = 6;
                        lstBytes.AddRange(BitConverter.GetBytes((int)bytName.Length));
                        lstBytes.AddRange(BitConverter.GetBytes(info[0].GPSData));
                        lstBytes.AddRange(BitConverter.GetBytes(info[0].GPSTime));
                        double dbLength = 0;
                        double dbArea = 0;
                        _sltLyr.GetArea_Length(_sltRecIndex, ref dbArea, ref dbLength);
                        lstBytes.AddRange(BitConverter.GetBytes(dbLength));
                        lstBytes.AddRange(BitConverter.GetBytes(dbArea));
                        lstBytes.AddRange(BitConverter.GetBytes(isLandsCount));
                        // Worked example: one island with a 5-point outer ring and one 4-point
                        // inner ring gives 6 + 2 + 4 + 100 + 80 = 192.
                        count += 2 * isLandsCount;
                        for (short i = 0; i < isLandsCount; i++)
                        {
                            XCoord[] XY = island[i].OutRing.ToArray();
                            XPart[] part = island[i].InRings.ToArray();
                            short innerCount = (short)part.Length;
                            // Ring count per island, including the outer ring, so an island with
                            // no holes writes 1.
                            lstBytes.AddRange(BitConverter.GetBytes((short)(innerCount + 1)));
                            count += (innerCount + 1) * 2;
                            lstBytes.AddRange(BitConverter.GetBytes((short)XY.Length));
                            // The outer ring comes first, as its point count and then X, Y and H
                            // doubles; the inner rings follow, each with its own count.
                            count += 20 * XY.Length;
                            for (short j = 0; j < XY.Length; j++)
                            {
                                lstBytes.AddRange(BitConverter.GetBytes(XY[j].X));
                                lstBytes.AddRange(BitConverter.GetBytes(XY[j].Y));
                                lstBytes.AddRange(BitConverter.GetBytes(XY[j].H));
                            }
                            for (short j = 0; j < innerCount; j++)
                            {
                                XCoord[] InterXY = part[j].Points.ToArray();
                                short InterXYCount = (short)InterXY.Length;
                                lstBytes.AddRange(BitConverter.GetBytes(InterXYCount));
                                count += 20 * InterXYCount;
                                for (short k = 0; k < InterXYCount; k++)
                                {
                                    lstBytes.AddRange(BitConverter.GetBytes(InterXY[k].X));
                                    lstBytes.AddRange(BitConverter.GetBytes(InterXY[k].Y));
                                    lstBytes.AddRange(BitConverter.GetBytes(InterXY[k].H));
                                }
                            }
                        }
                        // The size value is known only after every ring is written, so it is
                        // inserted at index 26 afterwards. The total length goes in at index 8
                        // later, so 26 is an offset in the buffer before that insertion.
                        lstBytes.InsertRange(26, BitConverter.GetBytes(count));

                        lstBytes.AddRange(System.Text.Encoding.UTF8.GetBytes(strPro));
                        lstBytes.Add((byte)13);
                        lstBytes.Add((byte)10);

                        // Computed after the size value is inserted, so the total includes those
                        // four bytes as well as its own four.
                        int len = lstBytes.Count + sizeof(Int32);
                        lstBytes.InsertRange(8, BitConverter.GetBytes(len));
                        CEventFm.DoUpGISData(CEventFm.MapEntityEvt, lstBytes.ToArray());
                    }
                }
                else
                {
                    // Single-entity version of the upload, using _sltRecIndex directly. The text
                    // stops at valueCount; both the try and the catch append the same value.
                    string[] value = new string[valueCount];
                    value = _sltLyr.GetPropertyFormID(_sltRecIndex, false);
                    string strPro = string.Empty;
                    // Joins at most valueCount entries with tabs, so entries past the field count
                    // are not sent.
                    for (int i = 0; i < valueCount && i < value.Length; i++)
                    {
                        try
                        {
                            if (i != 0)
                            {
                                strPro += "\t";
                            }
                            strPro += value[i];
                        }
                        catch
                        {
                            if (i != 0)
                            {
                                strPro += "\t";
                            }
                            strPro += value[i];
                        }
                    }
                    //*******传输所选实体的属性值******
                    int type = 0;
                    for (int i = 0; i < CGbParas.FeaFieldAll.Count; i++)
                    {
                        if (CGbParas.FeaFieldAll[i].m_feaName == _sltLyr.LayerName)
                        {
                            type = i;
                            break;
                        }
                    }
                    // Same point entity layout as in paged mode.
                    if (_sltLyr.ShapeType == ZenroLor.ShapeType.Point)
                    {
                        byte[] bytName = System.Text.Encoding.UTF8.GetBytes(strPro);
                        lstBytes.Clear();
                        lstBytes.TrimExcess();
                        lstBytes.AddRange(CGbParas.bytHeaderData);
                        int usEntityBufLen = 10;
                        lstBytes.AddRange(BitConverter.GetBytes(usEntityBufLen));
                        lstBytes.Add((byte)type);
                        lstBytes.AddRange(BitConverter.GetBytes((short)1));
                        lstBytes.AddRange(BitConverter.GetBytes((short)1));
                        lstBytes.AddRange(BitConverter.GetBytes((int)_sltRecIndex));
                        lstBytes.Add((byte)GpsState.Base);
                        lstBytes.AddRange(BitConverter.GetBytes((int)6 * 4));
                        XPoint dataTouplostBytes = (XPoint)_sltLyr.GetCoord(_sltRecIndex);
                        XGPSInfo[] info = _sltLyr.GetGPSInfor(_sltRecIndex).ToArray();
                        lstBytes.AddRange(BitConverter.GetBytes((int)bytName.Length));
                        lstBytes.AddRange(BitConverter.GetBytes(info[0].GPSData));
                        lstBytes.AddRange(BitConverter.GetBytes(info[0].GPSTime));
                        lstBytes.AddRange(BitConverter.GetBytes(dataTouplostBytes.Coord.X));
                        lstBytes.AddRange(BitConverter.GetBytes(dataTouplostBytes.Coord.Y));
                        lstBytes.AddRange(BitConverter.GetBytes(dataTouplostBytes.Coord.H));
                        lstBytes.AddRange(System.Text.Encoding.UTF8.GetBytes(strPro));
                        lstBytes.Add((byte)13);
                        lstBytes.Add((byte)10);

                        int len = lstBytes.Count + sizeof(Int32);
                        lstBytes.InsertRange(8, BitConverter.GetBytes(len));
                        CEventFm.DoUpGISData(CEventFm.MapEntityEvt, lstBytes.ToArray());
                    }
                    else if (_sltLyr.ShapeType == ZenroLor.ShapeType.PolyLine)
                    {
                        // Same line entity layout and size value as in paged mode.
                        XLine dataTouplostBytes = (XLine)_sltLyr.GetCoord(_sltRecIndex);//获取坐标，用于传输数据给GIS
                        XPart[] part = dataTouplostBytes.Parts.ToArray();
                        XGPSInfo[] info = _sltLyr.GetGPSInfor(_sltRecIndex).ToArray();
                        byte[] bytName = System.Text.Encoding.UTF8.GetBytes(strPro);
                        lstBytes.Clear();
                        lstBytes.TrimExcess();
                        lstBytes.AddRange(CGbParas.bytHeaderData);
                        int usEntityBufLen = 11;
                        lstBytes.AddRange(BitConverter.GetBytes(usEntityBufLen));
                        lstBytes.Add((byte)type);
                        lstBytes.AddRange(BitConverter.GetBytes((int)_sltRecIndex));
                        lstBytes.Add((byte)GpsState.Base);
                        lstBytes.AddRange(BitConverter.GetBytes(dataTouplostBytes.GetPoints() * 20 + dataTouplostBytes.Parts.Count * 2 + 4));
                        lstBytes.AddRange(BitConverter.GetBytes((int)bytName.Length));
                        lstBytes.AddRange(BitConverter.GetBytes(info[0].GPSData));
                        lstBytes.AddRange(BitConverter.GetBytes(info[0].GPSTime));
                        double dbLength = 0;
                        double dbArea = 0;
                        _sltLyr.GetArea_Length(_sltRecIndex, ref dbArea, ref dbLength);
                        lstBytes.AddRange(BitConverter.GetBytes(dbLength));
                        short partscount = (short)part.Length;
                        lstBytes.AddRange(BitConverter.GetBytes(partscount));
                        for (short i = 0; i < partscount; i++)
                        {
                            XCoord[] XY = part[i].Points.ToArray();
                            short PointCount = (short)XY.Length;
                            lstBytes.AddRange(BitConverter.GetBytes(PointCount));
                            for (short j = 0; j < PointCount; j++)
                            {
                                lstBytes.AddRange(BitConverter.GetBytes(XY[j].X));
                                lstBytes.AddRange(BitConverter.GetBytes(XY[j].Y));
                                lstBytes.AddRange(BitConverter.GetBytes(XY[j].H));
                            }
                        }
                        lstBytes.AddRange(System.Text.Encoding.UTF8.GetBytes(strPro));
                        lstBytes.Add((byte)13);
                        lstBytes.Add((byte)10);

                        int len = lstBytes.Count + sizeof(Int32);
                        lstBytes.InsertRange(8, BitConverter.GetBytes(len));
                        CEventFm.DoUpGISData(CEventFm.MapEntityEvt, lstBytes.ToArray());
                    }
                    else if (_sltLyr.ShapeType == ZenroLor.ShapeType.Polygon)
                    {
                        // Same polygon entity layout, with the same late insertion of the size
                        // value at index 26.
                        XArea dataTouplostBytes = (XArea)_sltLyr.GetCoord(_sltRecIndex);//获取坐标，用于传输数据给GIS
                        XIsland[] island = dataTouplostBytes.Islands.ToArray();
                        XGPSInfo[] info = _sltLyr.GetGPSInfor(_sltRecIndex).ToArray();
                        byte[] bytName = System.Text.Encoding.UTF8.GetBytes(strPro);
                        short isLandsCount = (short)island.Length;
                        lstBytes.Clear();
                        lstBytes.TrimExcess();
                        lstBytes.AddRange(CGbParas.bytHeaderData);
                        int usEntityBufLen = 12;
                        lstBytes.AddRange(BitConverter.GetBytes(usEntityBufLen));
                        lstBytes.Add((byte)type);
                        lstBytes.AddRange(BitConverter.GetBytes((int)_sltRecIndex));
                        lstBytes.Add((byte)GpsState.Base);
                        int count = 6;
                        lstBytes.AddRange(BitConverter.GetBytes((int)bytName.Length));
                        lstBytes.AddRange(BitConverter.GetBytes(info[0].GPSData));
                        lstBytes.AddRange(BitConverter.GetBytes(info[0].GPSTime));
                        double dbLength = 0;
                        double dbArea = 0;
                        _sltLyr.GetArea_Length(_sltRecIndex, ref dbArea, ref dbLength);
                        lstBytes.AddRange(BitConverter.GetBytes(dbLength));
                        lstBytes.AddRange(BitConverter.GetBytes(dbArea));
                        lstBytes.AddRange(BitConverter.GetBytes(isLandsCount));
                        count += 2 * isLandsCount;
                        for (short i = 0; i < isLandsCount; i++)
                        {
                            XCoord[] XY = island[i].OutRing.ToArray();
                            XPart[] part = island[i].InRings.ToArray();
                            short innerCount = (short)part.Length;
                            lstBytes.AddRange(BitConverter.GetBytes((short)(innerCount + 1)));
                            count += (innerCount + 1) * 2;
                            lstBytes.AddRange(BitConverter.GetBytes((short)XY.Length));
                            count += 20 * XY.Length;
                            for (short j = 0; j < XY.Length; j++)
                            {
                                lstBytes.AddRange(BitConverter.GetBytes(XY[j].X));
                                lstBytes.AddRange(BitConverter.GetBytes(XY[j].Y));
                                lstBytes.AddRange(BitConverter.GetBytes(XY[j].H));
                            }
                            for (short j = 0; j < innerCount; j++)
                            {
                                XCoord[] InterXY = part[j].Points.ToArray();
                                short InterXYCount = (short)InterXY.Length;
                                lstBytes.AddRange(BitConverter.GetBytes(InterXYCount));
                                count += 20 * InterXYCount;
                                for (short k = 0; k < InterXYCount; k++)
                                {
                                    lstBytes.AddRange(BitConverter.GetBytes(InterXY[k].X));
                                    lstBytes.AddRange(BitConverter.GetBytes(InterXY[k].Y));
                                    lstBytes.AddRange(BitConverter.GetBytes(InterXY[k].H));
                                }
                            }
                        }
                        lstBytes.InsertRange(26, BitConverter.GetBytes(count));

                        lstBytes.AddRange(System.Text.Encoding.UTF8.GetBytes(strPro));
                        lstBytes.Add((byte)13);
                        lstBytes.Add((byte)10);

                        int len = lstBytes.Count + sizeof(Int32);
                        lstBytes.InsertRange(8, BitConverter.GetBytes(len));
                        CEventFm.DoUpGISData(CEventFm.MapEntityEvt, lstBytes.ToArray());
                    }
                }
                // Enabled again only after a send that did not throw.
                btnUploadEntity.Enabled = true;
            }
            else
            {
                // Upload is off, so the user is told instead of a message being built.
                MessageBox.Show(Resources.DwList_NetOff);
            }
        }
        #endregion

        #region 在线查询
        /// <summary>
        /// Shows the page holding record ID and selects its row. The position is found by a linear
        /// scan of entityCountsID, and negative IDs are ignored.
        /// </summary>
        private void searchByIndex(int ID)
        {
            if (ID >= 0)
            {
                int listindex = -1;
                // listindex is counted up before the comparison, so it ends on the match; an ID
                // that is not present leaves it at the last position.
                foreach (int rID in entityCountsID)
                {
                    listindex++;
                    if (rID == ID)
                    {
                        break;
                    }
                }
                // Position 34 is on page 34 / 10 + 1 = 4.
                int IndexPage = listindex / 10 + 1;
                // Same remainder correction as in Load: IEEERemainder(34, 10) is 4, while 37 gives
                // -3, and 10 + (-3) = 7.
                double tem = Math.IEEERemainder(listindex * 1.0, 10);
                int count = 0;
                numericUpDown_Page.Value = IndexPage;
                if (tem < 0)
                {
                    count = Convert.ToInt32(10 + tem);
                }
                else
                {
                    count = Convert.ToInt32(tem);
                }
                // load is called explicitly, because setting the page value raises no event when
                // the page is already shown; the row is selected after the rows exist.
                load(IndexPage);
                lstRecDw.Items[count].Focused = true;
                lstRecDw.Items[count].Selected = true;
            }
        }
        /// <summary>
        /// Jumps to the first match and resets the counter to 1 of the total.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            searchByIndex(CGbParas._searchLike[0]);
            entityID = CGbParas._searchLike[0];
            _lstIndex = 0;
            label_Search.Text = "1/" + CGbParas._searchLike.Count.ToString();
        }

        /// <summary>
        /// Moves one match back from entityID. At the first match, or when entityID is not in the
        /// list, IndexOf minus 1 is negative and the user is told there is no earlier match.
        /// </summary>
        private void btnPreview_Click(object sender, EventArgs e)
        {
            // _lstIndex is recomputed from entityID each time, so a changed result list cannot
            // leave the counter out of step with the shown entity.
            _lstIndex = CGbParas._searchLike.IndexOf(entityID);
            _lstIndex--;
            if (_lstIndex < 0)
            {
                MessageBox.Show( Resources.DwList_First);
                return;
            }
            else
            {
                int temID = CGbParas._searchLike[_lstIndex];
                searchByIndex(temID);
            }
            entityID = CGbParas._searchLike[_lstIndex];
            int index = _lstIndex + 1;
            label_Search.Text = index.ToString() + "/" + CGbParas._searchLike.Count.ToString();
        }

        /// <summary>
        /// Moves one match forward. With matches [4, 9, 15] and entityID 9, IndexOf gives 1, the
        /// next index is 2, ID 15 is shown and the counter reads 3/3.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            _lstIndex = CGbParas._searchLike.IndexOf(entityID);
            _lstIndex++;
            if (_lstIndex < CGbParas._searchLike.Count)
            {
                int temID = CGbParas._searchLike[_lstIndex];
                searchByIndex(temID);
                entityID = CGbParas._searchLike[_lstIndex];
                int index = _lstIndex + 1;
                label_Search.Text = index.ToString() + "/" + CGbParas._searchLike.Count.ToString();
            }
            else
            {
                MessageBox.Show(Resources.DwList_Last);
                return;
            }
        }

        /// <summary>
        /// Jumps to the last match and sets the counter to the total.
        /// </summary>
        private void btnLast_Click(object sender, EventArgs e)
        {
            int temID = CGbParas._searchLike[CGbParas._searchLike.Count-1];
            searchByIndex(temID);
            _lstIndex = CGbParas._searchLike.Count - 1;
            entityID = CGbParas._searchLike[_lstIndex];
            int index = _lstIndex + 1;
            label_Search.Text = index.ToString() + "/" + CGbParas._searchLike.Count.ToString();
        }
        #endregion

        #region 修改坐标
        /// <summary>
        /// Hands the focused entity over for coordinate editing and closes the form. In paged mode
        /// it adds the entity to the owning form's selection list; the editor type is always stored
        /// in CGbParas.m_updateType.
        /// </summary>
        private void btnUpdateCoord_Click(object sender, EventArgs e)
        {
            if (lstRecDw.FocusedItem != null)
            {
                if (!_objInfo)
                {
                    int focusItem = lstRecDw.FocusedItem.Index;
                    if (focusItem >= 0)
                    {
                        // Same row-to-position mapping as elsewhere; the record ID is looked up
                        // inside the try so a bad position is reported.
                        _lstEntityCountsIndex = focusItem + Convert.ToInt32(numericUpDown_Page.Value - 1) * 10;
                        try
                        {
                            // The layer name, a shape word and the record ID make up the selection
                            // entry; any other shape type shows an empty warning and leaves
                            // without closing.
                            FrmDiffWork.selectInfo newOne = new FrmDiffWork.selectInfo();
                            newOne.selectFea = _sltLyr.LayerName;
                            switch (_sltLyr.ShapeType)
                            {
                                case ZenroLor.ShapeType.Point:
                                    newOne.selectType = "Point";
                                    break;
                                case ZenroLor.ShapeType.PolyLine:
                                    newOne.selectType = "Line";
                                    break;
                                case ZenroLor.ShapeType.Polygon:
                                    newOne.selectType = "Area";
                                    break;
                                default:
                                    MessageBox.Show(string.Empty, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                    return;
                            }
                            FrmDiffWork.currentFeature = _sltLyr.LayerName;
                            _sltRecIndex = entityCountsID[_lstEntityCountsIndex];
                            newOne.selectNum = _sltRecIndex;
                            // Only a new entry is added. m_sltInfoIndex is set to the old count,
                            // which is the index the entry takes: with 3 entries it becomes 3.
                            if (!Parent.m_Parent.SelectInfo.Contains(newOne))
                            {
                                Parent.m_Parent.m_sltInfoIndex = Parent.m_Parent.SelectInfo.Count;
                                Parent.m_Parent.SelectInfo.Add(newOne);
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.ToString());
                        }
                    }
                }
                // Stores the edit kind for the coordinate editor in shared settings; any other
                // shape type warns and returns without closing.
                if (_sltLyr.ShapeType == ZenroLor.ShapeType.Point)
                    CGbParas.m_updateType = UpdateCoordType.Point;
                else if (_sltLyr.ShapeType == ZenroLor.ShapeType.PolyLine)
                    CGbParas.m_updateType = UpdateCoordType.PolyLine;
                else if (_sltLyr.ShapeType == ZenroLor.ShapeType.Polygon)
                    CGbParas.m_updateType = UpdateCoordType.Polygon;
                else
                {
                    MessageBox.Show(string.Empty, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    return;
                }
                // Only in paged mode is the edit-layer parent told to close as well; single-entity
                // mode closes just this form.
                if (!_objInfo)
                    Parent.closeThis = true;
                this.Close();
            }
        }
        #endregion
    }
}
