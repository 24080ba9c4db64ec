/*
 * Menu and tap handlers for the survey work form, plus two helpers: one rewrites the
 * collected-point text file from the in-memory point list, and one fits the whole drawing into the
 * work picture box. Most handlers act on the current selection, SelectInfo[m_sltInfoIndex], so
 * they expect a selection to exist before they run. They change shared state such as
 * m_CurrentOperation, m_searchGoal and the static CGbParas fields, then redraw through myDraw.
 * Forced redraws set m_bForceReDraw to true just around the myDraw call. Deletion can also send a
 * delete packet through CEventFm when the upload scheme is Dam.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using QUADATIA.ImageReadCE;
using QUADATIA.CommunicationLibrary;
using QUADATIA.CommunicationLibrary.Aces;
using QUADATIA.WinceCommon;
using ZenroLor;
using GpsCommon;
using BlueToothLib;
using QUADATIA.CoordLib;
using QUADATIA.BlueToothCom;
using QUADATIA.CoordLib.Locations;
using QSurvey.Properties;

namespace QSurvey
{
    public partial class FrmDiffWork : Form
    {
        #region ////////Method///////////

        /// <summary>
        /// 刷新采点offectTxt.txt
        /// </summary>
        private void renewDtlFile()
        {

#region 配置采点OffsetTxt文件头
            // The file is deleted first, so the header and rows written below rebuild it from
            // m_dtlLyr instead of adding to whatever it held before.
            if (System.IO.File.Exists(CGbParas.m_dtlFile))
            {
                System.IO.File.Delete(CGbParas.m_dtlFile);
            }
            //采点点名|采点时间|纬度|经度|高程|北方坐标|东方坐标|相应的地心坐标|备注

            if (System.Globalization.CultureInfo.CurrentCulture.CompareInfo.Name == "ja-JP")//111009
            {
                //  日文输出
                WinceMethod.AppendStringToFile(CGbParas.m_dtlFile, (Resources.DltFile_Name +
                                                                   "," + Resources.DltFile_Time +
                                                                   "," + Resources.DltFile_Lat +
                                                                   "," + Resources.DltFile_Longi +
                                                                   "," + Resources.DltFile_Height +
                                                                   "," + Resources.DltFile_x +
                                                                   "," + Resources.DltFile_y +
                                                                   "," + Resources.DltFile_h +
                                                                   "," + Resources.DltFile_Mark +
                                                                   ",CoordinateInfo" +
                                                                   "," + "HRMS" +
                                                                   "," + "LevelCount" +
                                                                   "," + "Valid" +
                                                                   "," + "VRMS"), true);
            }
            else
            {
                // Outside the Japanese culture, the header has two extra columns between height
                // and the x/y/h columns, chosen from the datum's projection flags.
                string localText, localLongi;

                // TX is used when m_TempPar is null or the datum's North flag is true, and TN
                // otherwise. The || short-circuits, so m_DatumPar.PPs is not read when m_TempPar
                // is null.
                if (CGbParas.m_TempPar == null || CGbParas.m_DatumPar.PPs.North == true)//==true当前中央子午线
                {
                    localText = "TX";
                }
                else
                {
                    localText = "TN";//==false当地中央子午线
                }

                // Same pattern as the north column: OX when m_TempPar is null or the Eath flag is
                // true, and ON otherwise.
                if (CGbParas.m_TempPar == null || CGbParas.m_DatumPar.PPs.Eath == true)//当前投影带
                {
                    localLongi = "OX";
                }
                else
                {
                    localLongi = "ON";//当地投影带
                }


                // Header columns in order: name, time, latitude, longitude, height, the two flag
                // columns, x, y, h, note, then the fixed CoordinateInfo, HRMS, LevelCount, Valid
                // and VRMS titles.
                WinceMethod.AppendStringToFile(CGbParas.m_dtlFile, (Resources.DltFile_Name +
                                                               "," + Resources.DltFile_Time +
                                                               "," + Resources.DltFile_Lat +
                                                               "," + Resources.DltFile_Longi +
                                                               "," + Resources.DltFile_Height +
                                                               "," + localText +
                                                               "," + localLongi +
                                                               "," + Resources.DltFile_x +
                                                               "," + Resources.DltFile_y +
                                                               "," + Resources.DltFile_h +
                                                               "," + Resources.DltFile_Mark +
                                                               ",CoordinateInfo"+
                                                               "," + "HRMS"+
                                                               "," + "LevelCount"+
                                                               "," + "Valid"+
                                                               "," + "VRMS"), true);
            }
            #endregion
            // Scratch values reused for every row of the loop below.
            string dtlText;
            string cLati, cLongi;
            double cLa, cLo;

            // One row is written per collected point, in list order. An empty list leaves a file
            // that holds only the header.
            foreach (CDwDtl myDtl in m_dtlLyr.m_dwDtl)
            {
                // The latitude and longitude are reset for each point, so a BLH type that matches
                // none of the three branches writes empty fields.
                cLati = string.Empty;
                cLongi = string.Empty;

#region 格式转换
                // The shared dms object is loaded with a radian value and then formatted. The
                // third ToString argument is true for latitude and false for longitude.
                if (CGbParas.sdata._blhtype == BLHType.DMS)
                {
                    dms.Radian = myDtl.dtlB;
                    cLati = dms.ToString(CDms.StringType.DD_MM_SS, true, true);
                    dms.Radian = myDtl.dtlL;
                    cLongi = dms.ToString(CDms.StringType.DD_MM_SS, true, false);
                }
                else if (CGbParas.sdata._blhtype == BLHType.DDFF)
                {
                    dms.Radian = myDtl.dtlB;
                    cLati = dms.ToString(CDms.StringType.DDMM_MM, true, true);
                    dms.Radian = myDtl.dtlL;
                    cLongi = dms.ToString(CDms.StringType.DDMM_MM, true, false);
                }
                else if (CGbParas.sdata._blhtype == BLHType.DD)
                {
                    // Decimal-degree output converts radians to degrees with 14 decimals. For
                    // example, 0.5 rad × 180/π gives 28.64788975654116.
                    cLa = myDtl.dtlB * 180.0 / Math.PI;
                    cLati = cLa.ToString("0.00000000000000");
                    cLo = myDtl.dtlL * 180.0 / Math.PI;
                    cLongi = cLo.ToString("0.00000000000000");
                }
#endregion

                //采点项：采点点名|采点时间|纬度|经度|高程|北方坐标|东方坐标|相应的地心坐标|备注|solType|HDOP
                dtlText =
                     myDtl.ptName + "," +//点名
                     myDtl.dtlTime + "," +//时间
                     cLati + "," +//纬度
                     cLongi + "," +//经度
                     myDtl.dtlH + "," +//高程
                     myDtl.dtlx + "," + //大地坐标
                     myDtl.dtly + "," +//大地坐标
                     myDtl.dtlz + "," +//大地坐标
                     myDtl.ptNote + "," +//备注
                     myDtl.solType + "," +
                     myDtl.hdop;

                // Each row goes to the file as soon as it is built, so the file follows the list's
                // order.
                WinceMethod.AppendStringToFile(CGbParas.m_dtlFile, dtlText, true);
            }
        }
        #endregion


        #region///菜单方法///
        /// <summary>
        /// 选择显示模式
        /// </summary>
        private void menuCoorSwitch_Click(object sender, EventArgs e)
        {
            // The check mark is the inverse of coorSwitch: when coorSwitch is true the item is
            // unchecked, and when it is false the item is checked.
            coorSwitch = !coorSwitch;
            if (coorSwitch)
                menuCoorSwitch.Checked = false;
            else
                menuCoorSwitch.Checked = true;
        }

        /// <summary>
        /// 对选择的同名点共用坐标进行操作
        /// </summary>
        private void menuShare_Click(object sender, EventArgs e)
        {
            //有选择同名点的情况
            if (SelectInfo.Count > 0)
            {
                // Sharing cannot start while the details view is checked. The method returns
                // before the share check or the operation changes.
                if (menuDetails.Checked == true)
                {
                    MessageBox.Show(Resources.DiffWork_StopDetail);
                    return;
                }
                // The check flips, but both directions clear TempCoor and set the operation to
                // CollectSamePts.
                menuShare.Checked = (!menuShare.Checked);

                // TrimExcess after Clear also releases the list's spare capacity.
                TempCoor.Clear();
                TempCoor.TrimExcess();

                m_CurrentOperation = MyOperation.CollectSamePts;
            }
            else
            {
                // With nothing selected, the item is forced back to unchecked whatever its
                // previous state was.
                menuShare.Checked = false;
                MessageBox.Show(Resources.DiffWork_SelCommun);
            }

        }

        /// <summary>
        /// 坐标系统设置
        /// </summary>
        private void menu_Coord_Click(object sender, EventArgs e)
        {
            // The coordinate dialog is refused while _autoRec is true.
            if (_autoRec == true)
            {
                MessageBox.Show(Resources.DiffWork_StopForward);
                return;
            }
            //调用坐标系统设置界面；如已设置坐标基准则默认设置
            FrmMainForm.css.isView = true;
            // The shared css dialog owned by FrmMainForm is put into view mode on existing
            // settings before it is shown.
            FrmMainForm.css.isNew = false;
            FrmMainForm.css.load = true;

            // This takes the datum file name without its folder or extension. For
            // "\\Data\\site.dam", the last backslash and the last dot bracket "site". A path with
            // no backslash starts at index 0. A path with no dot gives a negative length, and
            // Substring throws.
            int startIndex = CGbParas.m_damPath.LastIndexOf("\\");
            int endIndex = CGbParas.m_damPath.LastIndexOf(".");
            FrmMainForm.css.strDam = CGbParas.m_damPath.Substring(startIndex + 1, endIndex - startIndex - 1);

            // The close picture is hidden only while the modal dialog is up and is made visible
            // again afterwards.
            FrmMainForm.css.picClose.Visible = false;
            FrmMainForm.css.ShowDialog();
            // After the dialog closes, the datum is reloaded by name. Only a successful load sets
            // getCoordParas.
            if (FrmMainForm.css.coordSetCE1.LoadDatum(FrmMainForm.css.strDam))//读取 
            {
                this.getCoordParas = true;
            }
            FrmMainForm.css.picClose.Visible = true;
        }

        /// <summary>
        /// 断点放样
        /// </summary>
        private void menuItemLineStake_Click(object sender, EventArgs e)
        {
            // Line staking runs only when feature-point staking (menuGoal) is off and a road model
            // exists. Otherwise the user gets the matching message.
            if (menuGoal.Checked == false)//判断是否进入特征点放样
            {
                if (CGbParas.road != null)//判断是否存在道路模型
                {
                    // The form passes itself by ref, so FrmPointSampling can work on this form
                    // while it is open.
                    FrmDiffWork fd = this;
                    FrmPointSampling PtS = new FrmPointSampling(ref fd);
                    if (PtS.ShowDialog() == DialogResult.OK)
                    {
                        // OK starts line staking: goal search on, m_LnStk 0, operation StakeLine
                        // and the stake reminder off.
                        menuItemLineStake.Checked = true;
                        m_searchGoal = true;
                        m_LnStk = 0;
                        m_CurrentOperation = MyOperation.StakeLine;
                        m_bStakeRemind = false;
                    }
                    else
                    {
                        // Any other dialog result undoes all four settings: m_LnStk back to 1,
                        // operation None and the reminder on.
                        menuItemLineStake.Checked = false;
                        m_searchGoal = false;
                        m_LnStk = 1;
                        m_CurrentOperation = MyOperation.None;
                        m_bStakeRemind = true;
                    }
                }
                else
                {
                    MessageBox.Show(Resources.DiffWork_SetRoad);
                }
            }
            else
            {
                MessageBox.Show(Resources.DiffWork_PointStatke);
            }
        }

        /// <summary>
        /// 打开星历图
        /// </summary>
        private void picLittSat_Click(object sender, EventArgs e)
        {
            // closeDemo runs before the satellite view opens.
            closeDemo();

            // GPS events are unregistered while the satellite view is open and registered again
            // when it closes with the port still open.
            if (((Receive<ProtocolGps, GpsData>)GpsOperate.Instance.Gps).Comm.IsOpen)
                UnregisterGpsEvents();
            // The view is modal, so events stay unregistered for as long as it is open.
            FrmSate fs = new FrmSate();
            fs.ShowDialog();
            // The port state is checked again after the view closes. If the port is closed by
            // then, events stay unregistered. The form is disposed only after this step.
            if (((Receive<ProtocolGps, GpsData>)GpsOperate.Instance.Gps).Comm.IsOpen)//恢复数据状态
            {
                RegisterGpsEvents();
            }
            fs.Dispose();
        }

        /// <summary>
        /// 采点清屏
        /// </summary>
        private void menu_AllCancel_Click(object sender, EventArgs e)
        {
            // The Japanese culture gets a fixed prompt, and other cultures get the resource
            // strings. Both default to OK.
            DialogResult s;
            if (System.Globalization.CultureInfo.CurrentCulture.CompareInfo.Name == "ja-JP")//111009
            {
                s = MessageBox.Show("原信から残された残留物を清潔にしますか？", "",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk,
                    MessageBoxDefaultButton.Button1);
            }
            else
            {
                s = MessageBox.Show(Resources.DiffWork_CleanBuj, Resources.DiffWork_Clean,
                     MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk,
                     MessageBoxDefaultButton.Button1);
            }

            // OK clears the whole selection list, not just the current entry, then redraws.
            if (s == DialogResult.OK)
            {
                SelectInfo.Clear();
                SelectInfo.TrimExcess();
                // The forced-redraw flag is raised only for this single draw.
                this.m_bForceReDraw = true;
                this.myDraw();
                this.m_bForceReDraw = false;
            }
        }

        /// <summary>
        /// 列表方法
        /// </summary>
        private void menuList_Click(object sender, EventArgs e)
        {
            //每次选中标志位置0
            m_menuselectIndex = 0;

            // The form is passed by ref to FrmCoorList, so a local copy of this is needed.
            FrmDiffWork fd = this;

            // The current selection must exist, or indexing SelectInfo throws. Point selections
            // open the coordinate list, and all other types open the feature record list.
            if (SelectInfo[m_sltInfoIndex].selectType == PointOrDtl.IsPoint)
            {
                FrmCoorList FrmInf = new FrmCoorList(ref fd);
                FrmInf.file = SelectInfo[m_sltInfoIndex].selectFea;
                FrmInf.selectIndex = SelectInfo[m_sltInfoIndex].selectNum;
                FrmInf.ShowDialog();
                FrmInf.Dispose();
            }
            else//判断是否为线、板块
            {
                // FrmDwList._sltRecIndex is accessed through the type. menuDelete reads it
                // together with currentFeature to spot the record that is open for editing.
                FrmDwList FrmDList = new FrmDwList((FrmDiffWork)this);
                //记录当前操作记录索引
                FrmDwList._sltRecIndex = SelectInfo[this.m_sltInfoIndex].selectNum;
                // The first layer whose name matches is used, and it also becomes currentFeature.
                // If no layer matches, the list opens with no layer set.
                foreach (VectorLayer lyr in CGbParas.m_VectorLayer)
                {
                    if (lyr.LayerName == this.SelectInfo[this.m_sltInfoIndex].selectFea)
                    {
                        FrmDList._sltLyr = lyr;
                        FrmDList._objInfo = true;
                        currentFeature = lyr.LayerName;
                        break;
                    }
                }
                FrmDList.ShowDialog();
            }
        }

        /// <summary>
        /// 长度查询
        /// </summary>
        private void menuQuerySegment_Click(object sender, EventArgs e)
        {
            // Detail (collected-point) selections have no length, so only feature selections are
            // queried.
            if (SelectInfo[m_sltInfoIndex].selectType != PointOrDtl.IsDetail)
            {
                VectorLayer selsctLayer = null;
                foreach (VectorLayer lyr in CGbParas.m_VectorLayer)
                {
                    if (lyr.LayerName == SelectInfo[m_sltInfoIndex].selectFea)
                    {
                        selsctLayer = lyr;
                        break;
                    }
                }

                // A selection whose layer name matches no loaded layer is ignored without a
                // message.
                if (selsctLayer == null)
                {
                    return;
                }

                //如果点，则返回
                if (selsctLayer.ShapeType == ShapeType.Point)
                    return;

                // Polylines open the distance dialog with an XLine, and polygons with an XArea. A
                // null geometry returns without a dialog.
                if (selsctLayer.ShapeType == ShapeType.PolyLine)//如果线
                {
                    XLine line = (XLine)selsctLayer.GetCoord(SelectInfo[m_sltInfoIndex].selectNum);
                    if (line == null)
                        return;
                    FrmQueryDistance FrmQueryDis = new FrmQueryDistance(line);
                    FrmQueryDis.ShowDialog();
                    FrmQueryDis.Dispose();
                }
                else if (selsctLayer.ShapeType == ShapeType.Polygon)//如果为面
                {
                    XArea region = (XArea)selsctLayer.GetCoord(SelectInfo[m_sltInfoIndex].selectNum);
                    if (region == null)
                        return;
                    FrmQueryDistance FrmQueryDis = new FrmQueryDistance(region);
                    FrmQueryDis.ShowDialog();
                    FrmQueryDis.Dispose();
                }

            }
        }

        /// <summary>
        /// 删除已选择的采点
        /// </summary>
        private void menuDelete_Click(object sender, EventArgs e)
        {
            // Indexes are sorted ascending and processed from last to first, so each RemoveAt on
            // SelectInfo leaves the lower indexes still to be handled in place. With selections
            // [1, 4], entry 4 is removed first. Removing 1 first would shift 4 to 3.
            this.m_lstSltInfoIndex.Sort();
            // With an empty index list, num is -1, but the do-while still runs once on the current
            // m_sltInfoIndex.
            int num = this.m_lstSltInfoIndex.Count - 1;
            // Set after the first confirmation, so a multi-item delete asks only once.
            bool _MsgRemind = false;//111125 删除记录后再次删除选中多条记录无提示更改编辑记录与异常关闭
            bool triggerMsg = false;

            do
            {
                // Only indexes from the sorted list replace the current selection index.
                if (num >= 0)
                    m_sltInfoIndex = this.m_lstSltInfoIndex[num];

                // For features, recNum is the record number inside the layer. For collected
                // points, it is the index into m_dwDtl.
                int recNum = this.SelectInfo[this.m_sltInfoIndex].selectNum;
                if (SelectInfo[this.m_sltInfoIndex].selectType != PointOrDtl.IsDetail)
                {
                    //查找到要操作的图层
                    foreach (VectorLayer lyr in CGbParas.m_VectorLayer)
                    {
                        if (lyr.LayerName == this.SelectInfo[this.m_sltInfoIndex].selectFea)
                        {
                            //onlyRec等于0时候采集
                            if (CGbParas.m_updateType != 0)
                            {
                                // In update mode, meeting the record currently open in FrmDwList
                                // stops the whole deletion with a failure message. Items already
                                // removed stay removed, and the rest stay selected.
                                if (currentFeature == lyr.LayerName  && FrmDwList._sltRecIndex == recNum)
                                {
                                    if (triggerMsg == false)
                                    {
                                        MessageBox.Show(Resources.DiffWork_RecFail);
                                        return;
                                    }
                                }
                                else//111125 删除记录后再次删除选中多条记录无提示更改编辑记录
                                {
                                    if (_MsgRemind == false)
                                    {
                                        // The default button is No (Button2). Answering No stops
                                        // the deletion at this item, and earlier items stay
                                        // deleted.
                                        if (MessageBox.Show(Resources.DiffWork_SureDel_TEXT, Resources.DiffWork_SureDel_Cap,
                             MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk,
                             MessageBoxDefaultButton.Button2) == DialogResult.No)
                                        {
                                            return;
                                        }
                                        _MsgRemind = true;
                                    }
                                    
                                }
                            }
                            else if (CGbParas.m_updateType == 0)
                            {
                                // Collection mode (m_updateType 0) asks the same one-time
                                // confirmation, with no check for an open record.
                                if (_MsgRemind == false)
                                {
                                    if (MessageBox.Show(Resources.DiffWork_SureDel_TEXT, Resources.DiffWork_SureDel_Cap,
                                 MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk,
                                 MessageBoxDefaultButton.Button2) == DialogResult.No)
                                    {
                                        return;
                                    }
                                    _MsgRemind = true;
                                }
                                    
                            }

                            try
                            {
                                // Point features are also removed from the backing database before
                                // the layer entity is deleted. An exception only shows its stack
                                // trace, and the selection is still removed below.
                                if (lyr.ShapeType == ShapeType.Point)//如果是点，则从数据库中删除
                                {
                                    BackDBManager.DeleteRow(recNum, lyr.LayerName);
                                }
                                lyr.DeleteEntity(recNum);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.StackTrace);
                            }

                            // The delete is also sent upstream only under the Dam upload scheme.
                            if (this.upGIS == UpGIS.Dam)//如果通信方案是Dam，则开始上传删除的数据
                            {
                                // FeaID is the index of the layer among the first m_featureNum
                                // feature definitions. It stays -1 when none matches, which
                                // becomes 255 when cast to byte.
                                int FeaID = -1;
                                for (int k = 0; k < CGbParas.m_featureNum; k++)
                                {
                                    if (CGbParas.FeaFieldAll[k].m_feaName == lyr.LayerName)
                                    {
                                        FeaID = k;
                                        break;
                                    }
                                }
                                // Packet layout: header bytes, a 4-byte operation code 13, a
                                // 1-byte feature index, a 4-byte record number and CR LF, all in
                                // BitConverter's machine byte order.
                                lstBytes.Clear();
                                lstBytes.TrimExcess();
                                lstBytes.AddRange(CGbParas.bytHeaderData);
                                int op = 13;
                                lstBytes.AddRange(BitConverter.GetBytes(op));
                                lstBytes.Add((byte)FeaID);
                                lstBytes.AddRange(BitConverter.GetBytes(recNum));
                                lstBytes.Add((byte)13);
                                lstBytes.Add((byte)10);
                                // The length counts the 4 length bytes inserted at offset 8. For
                                // example, a 10-byte header gives 10+4+1+4+2 = 21 bytes, so the
                                // length is 25. The header must hold at least 8 bytes for
                                // InsertRange.
                                int Len = lstBytes.Count + 4;
                                lstBytes.InsertRange(8, BitConverter.GetBytes(Len));
                                CEventFm.DoUpGISData("DtlLyr_EntUpdate", lstBytes.ToArray());
                            }

                            // The selection entry is dropped and the view redrawn. break stops at
                            // the first layer with the matching name.
                            this.SelectInfo.RemoveAt(this.m_sltInfoIndex);
                            this.SelectInfo.TrimExcess();

                            this.myDraw();
                            break;
                        }
                    }
                }
                else if (SelectInfo[this.m_sltInfoIndex].selectType == PointOrDtl.IsDetail)
                {
                    // Removing a collected point rewrites its whole file through CDtlOprFuc, with
                    // a header and then one line per remaining point.
                    m_dtlLyr.m_dwDtl.RemoveAt(recNum);
                    if (System.IO.File.Exists(CGbParas.m_dtlFile))
                    {
                        System.IO.File.Delete(CGbParas.m_dtlFile);
                    }
                    CDtlOprFuc fun = new CDtlOprFuc();
                    fun.writeDtlHead();
                    for (int j = 0; j < m_dtlLyr.m_dwDtl.Count; j++)
                    {
                        fun.writeDtlLine(m_dtlLyr.m_dwDtl[j].ptName, m_dtlLyr.m_dwDtl[j].dtlTime, m_dtlLyr.m_dwDtl[j].dtlB, m_dtlLyr.m_dwDtl[j].dtlL, m_dtlLyr.m_dwDtl[j].dtlH, m_dtlLyr.m_dwDtl[j].dtlx, m_dtlLyr.m_dwDtl[j].dtly, m_dtlLyr.m_dwDtl[j].dtlz, m_dtlLyr.m_dwDtl[j].ptNote, m_dtlLyr.m_dwDtl[j].solType, m_dtlLyr.m_dwDtl[j].hdop);
                    }
                    // The selection entry for the removed point is dropped, then the view is
                    // redrawn.
                    SelectInfo.RemoveAt(m_sltInfoIndex);
                    SelectInfo.TrimExcess();

                    this.myDraw();
                }
                ////从主到副菜单触发清空此次被选中的状态
                m_menuselectIndex = 1;
                //被选中列表减1
                num--;

            } while (num >= 0);
        }

        /// <summary>
        /// 特征点放样（放样目标）
        /// </summary>
        private void menu_Goal_Click(object sender, EventArgs e)
        {
            // This toggles feature-point staking. Only the off direction resets the current
            // operation.
            m_menuselectIndex = 6;
            m_searchGoal = !m_searchGoal;

            if (m_searchGoal)//放样目标选中
            {
                // The target is the selected point's layer geometry. Coord.X is used as B and
                // Coord.Y as L, then both are converted to work coordinates at height 0. The
                // converted height is discarded.
                menu_Goal.Checked = true;
                foreach (VectorLayer lyr in CGbParas.m_VectorLayer)
                {
                    if (lyr.LayerName == SelectInfo[m_sltInfoIndex].selectFea)
                    {
                        XPoint coor = (XPoint)lyr.GetCoord(SelectInfo[m_sltInfoIndex].selectNum);
                        if (coor == null)
                            break;
                        CGbParas.m_cursltB = coor.Coord.X;
                        CGbParas.m_cursltL = coor.Coord.Y;
                        double m_cursltH = 0;
                        Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, CGbParas.m_cursltB, CGbParas.m_cursltL, 0, ref CGbParas.m_cursltX, ref CGbParas.m_cursltY, ref m_cursltH);//转换为工作坐标
                        break;
                    }
                }
            }
            else//放样目标没有选中
            {
                // Turning staking off leaves the stored target coordinates as they are.
                menu_Goal.Checked = false;
                this.m_CurrentOperation = MyOperation.None;
            }

        }

        /// <summary>
        /// Drops only the current selection entry and forces one redraw. Any exception from the
        /// removal or the redraw is caught and ignored, so the menu does nothing in that case.
        /// </summary>
        private void menu_Cancel_Click(object sender, EventArgs e)
        {
            m_menuselectIndex = 7;
            if (SelectInfo.Count > 0)
            {
                try
                {
                    SelectInfo.RemoveAt(m_sltInfoIndex);
                    SelectInfo.TrimExcess();
                    this.m_bForceReDraw = true;
                    this.myDraw();
                    this.m_bForceReDraw = false;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// 背景导入（2012.12.15）
        /// </summary>
        private void menuBack_Click(object sender, EventArgs e)//zmp文件在背景
        {
            // m_ZR being null means no background is open. The same item then imports one, and
            // otherwise closes it, with its text swapped to match.
            if (m_ZR == null)
            {
                // Only .ZMP files are offered as background files.
                ofdGrid.Filter = "ZHD背景文件(*.ZMP)|*.ZMP";//打开ZMP背景文件
                if (ofdGrid.ShowDialog() == DialogResult.OK)
                {
                    if (File.Exists(ofdGrid.FileName))
                    {
                        // m_ZR is kept even when the checks below fail, so the next click takes
                        // the close branch and disposes it.
                        m_ZR = new ZMPRead(ofdGrid.FileName, 1);
                        if (m_ZR.JudgeFile() == true)//判断ZMP是否可读
                        {
                            if (m_ZR.GetMark() == true)//判断是否存在背景
                            {
                                // The image is requested at screen size for the current edge box.
                                // A null image makes the view switch to full extent, and no image
                                // is requested again here.
                                m_backImage = m_ZR.GetImage(CGbParas.m_wScreen, CGbParas.m_hScreen, CGbParas.m_edgeBox.Xmin, CGbParas.m_edgeBox.Ymin, CGbParas.m_edgeBox.Xmax, CGbParas.m_edgeBox.Ymax, true);//背景图像大小与屏幕图像大小一致 
                                if (m_backImage==null)
                                {
                                    FullGraphDisplay();//显示全图
                                }
                                menuBack.Text = Resources.DiffWork_CloseBack;
                                this.m_bForceReDraw = true;
                                this.myDraw();
                            }
                            else
                            {
                                MessageBox.Show(Resources.DiffWork_Fix);
                            }
                        }
                        else
                        {
                            MessageBox.Show(Resources.DiffWork_Error);
                        }
                    }
                }
            }
            else//关闭背景
            {
                // Closing disposes the reader and any image, restores the import text and redraws
                // without a background.
                m_ZR.Dispose();
                m_ZR = null;

                if (m_backImage != null)
                {
                    m_backImage.Dispose();
                    m_backImage = null;
                }

                menuBack.Text = Resources.DiffWork_Import;
                this.m_bForceReDraw = true;
                this.myDraw();
            }

        }

        /// <summary>
        /// 全图显示
        /// </summary>
        private void FullGraphDisplay()
        {
            // The bounds start inverted in radians (latitude ±π/2, longitude ±π) so that
            // findMinMax can only narrow them.
            double minDB = Math.PI / 2, minDL = Math.PI, maxDB = -Math.PI / 2, maxDL = -Math.PI;
            findMinMax(ref minDB,ref minDL,ref maxDB,ref maxDL);
            // When both spans are under 1e-9 rad, the data is treated as a single spot. The view
            // centres on it and extendBox builds the box.
            if (Math.Abs(minDB - maxDB) < 0.000000001 && Math.Abs(minDL - maxDL) < 0.000000001)//当配置文件和采点点位置重合时，将假设这些点为一个地带处理
            {
                CGbParas.m_dCenterX = minDB;//以配置文件为中心(用于防止只有配置点时，计算出来的偏心距很大的情况)
                CGbParas.m_dCenterY = minDL;
                extendBox();
            }
            else//当配置文件和采点点位置不重合时
            {
                #region 保存数据
                // The current box, convert parameters and corner coordinates are kept so they can
                // be restored if the new scale is rejected.
                EdgeBox tempBox = CGbParas.m_edgeBox;
                ZenroLor.CoordConvertParams tempConvertParams = CGbParas.m_ConvertParams;

                double startX = CGbParas.m_startX;
                double startY = CGbParas.m_startY;
                double mostX = CGbParas.m_mostX;
                double mostY = CGbParas.m_mostY;
                #endregion

                // New convert parameters and an edge box are computed to fit the full data into
                // the picture box's pixel size.
                VectorLayer.GetFullCanvasCParams(ref CGbParas.m_ConvertParams, ref CGbParas.m_edgeBox,  new System.Drawing.Rectangle(0, 0, this.picWork.Width, this.picWork.Height));

                double _startH = 0,_mostH= 0;
                // Both box corners are converted to plane coordinates at height 0. Only x and y
                // are kept.
                Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, CGbParas.m_edgeBox.Xmin, CGbParas.m_edgeBox.Ymin, 0, ref CGbParas.m_startX, ref CGbParas.m_startY,ref _startH);
                Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, CGbParas.m_edgeBox.Xmax, CGbParas.m_edgeBox.Ymax, 0, ref CGbParas.m_mostX, ref CGbParas.m_mostY,ref _mostH);

                // Y spans are divided by the width and X spans by the height, so Y runs across the
                // screen. For example, a Y span of 900 over 240 px gives 3.75 and an X span of 600
                // over 320 px gives 1.875. The larger, ×4500, gives a scale of 16875.
                double xScopeRatio = Math.Abs(CGbParas.m_mostY - CGbParas.m_startY) / this.picWork.Width;
                double yScopeRatio = Math.Abs(CGbParas.m_mostX - CGbParas.m_startX) / this.picWork.Height;

                double metalScale = Math.Max(xScopeRatio, yScopeRatio) * 4500.0;

                // A scale of 0.5 or less restores every saved value and returns without redrawing.
                if (metalScale > 0.5)
                {
                    CGbParas.m_dScale = metalScale;
                    // The new centre is the midpoint of the converted corners.
                    CGbParas.m_dCenterX = (CGbParas.m_mostX + CGbParas.m_startX) * 0.5;
                    CGbParas.m_dCenterY = (CGbParas.m_startY + CGbParas.m_mostY) * 0.5;
                }
                else//算出来的比例尺过小时则返回
                {
                    CGbParas.m_edgeBox = tempBox;
                    CGbParas.m_ConvertParams = tempConvertParams;
                    CGbParas.m_startX = startX;
                    CGbParas.m_startY = startY;
                    CGbParas.m_mostX = mostX;
                    CGbParas.m_mostY = mostY;
                    return;
                }
            }
            // The operation is switched to FullCanvas only for this draw and then put back, so the
            // user's current mode continues.
            m_IsFullImage = true;
            this.m_bForceReDraw = true;
            MyOperation temp = m_CurrentOperation;
            this.m_CurrentOperation = MyOperation.FullCanvas;
            this.myDraw();
            this.m_CurrentOperation = temp;
        }
        #endregion
    }
}
