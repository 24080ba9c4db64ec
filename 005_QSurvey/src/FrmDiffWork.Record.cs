/*
 * Saves the positions buffered in TempCoor as a point, line or polygon feature when the record
 * button is clicked. The click first gets attribute values, either from an FrmEditFeature dialog
 * for a new feature or from the stored record FrmDwList._sltRecIndex when CGbParas.m_updateType
 * asks for an update. It then finds or creates the VectorLayer for the chosen feature. It adds or
 * updates the entity there, and for points also in BackDBManager. When upGIS is UpGIS.Dam, it
 * packs the saved geometry and attributes into a length-prefixed byte packet for
 * CEventFm.DoUpGISData. Afterwards the shared buffers are cleared, the map is redrawn through
 * myDraw and the temporary point files are deleted.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ZHDGPSAlgorithmLib;
using ZenroLor;
using QSurvey.Properties;
using System.Data.SQLite;
using QUADATIA_FourSurvey.FrmCommon;
using QUADATIA_FourSurvey.GISFormDialogCE;

namespace QSurvey
{
    public partial class FrmDiffWork : Form
    {
        /// <summary>
        /// Click handler for the record button. It shares a lot of state with the rest of
        /// FrmDiffWork: TempCoor and TempCoorSecond (captured outer and inner ring points),
        /// tempPts, PJCoors, SelectInfo, lstBytes and currentFeature/currentIndex. It also uses the
        /// globals in CGbParas and FrmDwList. Early returns inside the handler skip the final
        /// redraw and the temp file deletion, so the captured points stay available for another
        /// try.
        /// </summary>
        private void picRec_Click(object sender, EventArgs e)
        {
            #region 点击采集按钮
            // One try block covers the whole handler. Any exception, for example from int.Parse on
            // a field length or from a layer call, ends the click and shows only its stack trace.
            try
            {
                // The distance label is cleared on every click, even when nothing gets recorded.
                lblDis.Text = string.Empty;
                // While fileNum is zero the handler stops here, before touching the button image,
                // the buffers or the map.
                if (fileNum == 0)
                {
                    return;
                }

                // Puts the record button back to its normal image before any checks run.
                picRec.Image = Resources.Record_Normal;

                #region 检测注册限位
                // The registration check runs only on Windows CE. On other platforms recording is
                // never blocked by it.
                if (Environment.OSVersion.Platform == PlatformID.WinCE)
                {
                    // An unregistered device gets the "please register" message. A registered one
                    // is blocked only when regiteDay is earlier than m_date.
                    if (CGbParas.regite == true)
                    {
                        if (CGbParas.regiteDay < m_date)
                        {
                            MessageBox.Show(Resources.DiffWork_SHOW_RegisterOut);
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show(Resources.DiffWork_SHOW_PleaseRegister);
                        return;
                    }
                }
                #endregion

                #region 存储数据

                // With an empty TempCoor nothing is stored, but execution still falls through to
                // myDraw and the temp file cleanup at the end.
                if (TempCoor.Count > 0)
                {
                    // Any running automatic recording is stopped before a manual record, and its
                    // button image is reset.
                    _autoRec = false;
                    autoOk = false;
                    picAuto.Image = Resources.Auto_Start_Normal;

                    // attLen is never changed before it is used below, so the width handed to the
                    // dialog is always "0".
                    double attLen = 0;

                    // attValue holds the attribute values, one per feature field, in the same
                    // order as CGbParas.FeaFieldAll[currentIndex].AttributeValue. The point branch
                    // relies on that order when it steps numeric fields.
                    List<string> attValue = new List<string>(1);
                    // bIsOK becomes true only when attribute values were obtained. It gates the
                    // whole saving section.
                    bool bIsOK = false; ;


                    #region 采集数据
                    // With no pending coordinate update, the user picks the feature and fills its
                    // attributes in FrmEditFeature. In the update modes the attributes come from
                    // the existing record instead.
                    if (CGbParas.m_updateType == UpdateCoordType.None)
                    {
                        FrmDiffWork _frmWork = this;
                        // The dialog gets a reference to this form so it can work with the form
                        // while it is open.
                        FrmEditFeature _frmEdit = new FrmEditFeature(ref _frmWork);
                        // When a width calculation is pending, the dialog is told to show and
                        // prefill a width value along with calcFeature.
                        if (calcLineWidth)
                        {
                            _frmEdit.getCalcWidth = attLen.ToString();
                            _frmEdit.calcFeature = calcFeature;//库长线
                            _frmEdit.disCalcWidth = true;
                        }
                        // If the dialog is cancelled, bIsOK stays false. Nothing is saved, but the
                        // map is still redrawn and the temp files deleted.
                        if (_frmEdit.ShowDialog() == DialogResult.OK)
                        {
                            currentFeature = _frmEdit.m_feaName;
                            // Finds the definition whose m_feaName equals the chosen feature. If
                            // none matches, currentIndex keeps its previous value.
                            for (int i = 0; i < CGbParas.FeaFieldAll.Count; i++)
                            {
                                if (CGbParas.FeaFieldAll[i].m_feaName == currentFeature)
                                {
                                    currentIndex = i;
                                    break;
                                }
                            }
                            attValue = _frmEdit.attValue;

                            bIsOK = true;

                            // Leaving share mode on a successful dialog drops the current
                            // selection and resets the operation to MyOperation.None.
                            if (menuShare.Checked)
                            {
                                menuShare.Checked = false;
                                SelectInfo.Clear();
                                SelectInfo.TrimExcess();
                                m_CurrentOperation = MyOperation.None;
                            }
                            // The projection helper points are discarded, and calcLineWidth is
                            // turned off so the next capture does not show the width field again.
                            PJCoors.Clear();
                            PJCoors.TrimExcess();
                            _frmEdit.disCalcWidth = false;
                            _frmEdit.getCalcWidth = string.Empty;
                            calcLineWidth = false;
                        }
                    }
                    else if (CGbParas.m_updateType != UpdateCoordType.None)
                    {

                        // In update mode, confirmation is asked only when FrmDwList.m_bIsCoord is
                        // set. Otherwise the update goes ahead without a question.
                        bool bIsUpdate = true;
                        if (FrmDwList.m_bIsCoord == true)
                        {
                            // The No button is the default. Answering No returns at once, so
                            // TempCoor, the map and the temp files are left untouched.
                            DialogResult result = MessageBox.Show(Resources.DiffWork_UpDate_Coordinates, Resources.DiffWork_Update,
                              MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                            if (result == DialogResult.Yes)
                            {
                                bIsUpdate = true;
                            }
                            else
                            {
                                bIsUpdate = false;
                            }
                        }
                        else
                        {
                            bIsUpdate = true;
                        }

                        if (bIsUpdate == false)
                        {
                            return;
                        }

                        // Reads the stored attribute values of record FrmDwList._sltRecIndex from
                        // the layer named currentFeature, so an update keeps the record's existing
                        // attributes.
                        foreach (var _m_vLayer in CGbParas.m_VectorLayer)
                        {
                            if (_m_vLayer.LayerName == currentFeature)
                            {
                                string[] _attV = _m_vLayer.GetPropertyFormID(FrmDwList._sltRecIndex, false);
                                // When the record has no properties, attValue stays empty. The
                                // save below then runs with no attribute values.
                                if (_attV == null)//20190423
                                {
                                    break;
                                }
                                int _numAtt = _attV.GetLength(0);
                                for (int i = 0; i < _numAtt; i++)
                                {
                                    attValue.Add(_attV[i]);
                                }
                                break;
                            }
                        }
                        // Same name lookup as in the dialog branch, so currentIndex points at the
                        // definition of the feature being updated.
                        for (int i = 0; i < CGbParas.FeaFieldAll.Count; i++)
                        {
                            if (CGbParas.FeaFieldAll[i].m_feaName == currentFeature)
                            {
                                currentIndex = i;
                                break;
                            }
                        }
                        // A list count is never negative, so every update path reaches this point
                        // with bIsOK set to true.
                        if (attValue.Count >= 0)
                        {
                            bIsOK = true;
                        }
                    }
                    #endregion


                    #region MyRegion
                    if (bIsOK)
                    {
                        // _mlayer ends up as the existing layer named currentFeature, or as a
                        // newly created one when none is loaded.
                        VectorLayer _mlayer = null;

                        bool IsExit = false;
                        foreach (VectorLayer layer in CGbParas.m_VectorLayer)
                        {
                            if (layer.LayerName == currentFeature)
                            {
                                IsExit = true;
                                _mlayer = layer;
                                break;
                            }
                        }
                        // The layer is created only the first time a feature is recorded in this
                        // session. It is then added to CGbParas.m_VectorLayer, so later clicks
                        // find it in the loop above.
                        if (!IsExit)
                        {
                            _mlayer = new VectorLayer();

                            ShapeType _ShapeType = ShapeType.None;
                            // The feature type strings map to shape types. Any other type leaves
                            // None.
                            if (CGbParas.FeaFieldAll[currentIndex].m_feaType == "Pot")
                            {
                                _ShapeType = ShapeType.Point;
                            }
                            else if (CGbParas.FeaFieldAll[currentIndex].m_feaType == "Line")
                            {
                                _ShapeType = ShapeType.PolyLine;
                            }
                            else if (CGbParas.FeaFieldAll[currentIndex].m_feaType == "Region")
                            {
                                _ShapeType = ShapeType.Polygon;
                            }
                            else if (CGbParas.FeaFieldAll[currentIndex].m_feaType == "多点")
                            {
                                _ShapeType = ShapeType.Point;
                            }

                            // Builds three parallel lists, name, type and length, one entry per
                            // attribute definition, in definition order. The layer file is created
                            // from these lists.
                            List<string> vName = new List<string>(1);
                            List<FieldType> vType = new List<FieldType>(1);
                            List<int> vFdlen = new List<int>(1);
                            for (int i = 0; i < CGbParas.FeaFieldAll[currentIndex].AttributeValue.Count; i++)
                            {
                                vName.Add(CGbParas.FeaFieldAll[currentIndex].AttributeValue[i].m_attName);

                                // Text is the default. 图片 and 语音 map to File, and so does an empty
                                // type string. Any type string not listed here stays Text.
                                FieldType _vFieldType = FieldType.Text;
                                if (CGbParas.FeaFieldAll[currentIndex].AttributeValue[i].m_attType == "文本")
                                {
                                    _vFieldType = FieldType.Text;
                                }
                                else if (CGbParas.FeaFieldAll[currentIndex].AttributeValue[i].m_attType == "整数")
                                {
                                    _vFieldType = FieldType.Integer;
                                }
                                else if (CGbParas.FeaFieldAll[currentIndex].AttributeValue[i].m_attType == "小数")
                                {
                                    _vFieldType = FieldType.Double;
                                }
                                else if (CGbParas.FeaFieldAll[currentIndex].AttributeValue[i].m_attType == "图片")
                                {
                                    _vFieldType = FieldType.File;
                                }
                                else if (CGbParas.FeaFieldAll[currentIndex].AttributeValue[i].m_attType == "语音")
                                {
                                    _vFieldType = FieldType.File;
                                }
                                else if (CGbParas.FeaFieldAll[currentIndex].AttributeValue[i].m_attType == "日期")
                                {
                                    _vFieldType = FieldType.Date;
                                }
                                else if (CGbParas.FeaFieldAll[currentIndex].AttributeValue[i].m_attType == "")
                                {
                                    _vFieldType = FieldType.File;
                                }
                                vType.Add(_vFieldType);

                                // m_attLength must be a whole number. A non-numeric length throws
                                // here and the click ends in the catch block, with no layer file
                                // created.
                                vFdlen.Add(int.Parse(CGbParas.FeaFieldAll[currentIndex].AttributeValue[i].m_attLength));
                            }

                            // The layer file goes into the 专题图层 folder under CGbParas.m_workPath,
                            // named after the feature, opened read-write and starting with an
                            // empty EdgeBox.
                            _mlayer.CreateFile(CGbParas.m_workPath + "专题图层/" + CGbParas.FeaFieldAll[currentIndex].m_feaName,
                                                _ShapeType, CoordFileType.ReadWrite, new EdgeBox(), vName, vType, vFdlen);

                            // Only point layers get a matching BackDBManager table. This fits the
                            // point branch, the only one that writes to BackDBManager.
                            if (_ShapeType == ShapeType.Point)
                            {
                                BackDBManager.CreateTable(_mlayer.LayerName, _mlayer.FieldTypes.ToArray(), _mlayer.FieldName.ToArray());
                            }

                            CGbParas.m_VectorLayer.Add(_mlayer);
                        }

                        //设置图层属性
                        foreach (CGbParas.LyrStatus lyrStatus in CGbParas.m_LyrStatus)
                        {
                            // Visibility and editability are copied from the first status entry
                            // with the same feature name. Without such an entry the layer keeps
                            // its own flags.
                            if (lyrStatus.feaName == currentFeature)
                            {
                                _mlayer.Visiable = lyrStatus.bVis;
                                _mlayer.Editable = lyrStatus.bEdt;
                                break;
                            }
                        }

                        //采集
                        if (CGbParas.FeaFieldAll[currentIndex].m_feaType == "Pot")
                        {
                            // A layer that is not editable stops the click here, keeping the
                            // captured points.
                            if (_mlayer.Editable == false)
                            {
                                MessageBox.Show(Resources.DiffWork_SHOW_CannotEdit);
                                return;
                            }
                            //点有多点采集功能，其他属性类型不用
                            //2020.01.13增多点采集功能
                            int _iShowRecPts = 1;
                            // When m_saveLastRec is off and more than one point is buffered, the
                            // user chooses whether to save every buffered point as its own
                            // feature. Only Yes saves them. No and Cancel save nothing, and No
                            // also shows a hint message.
                            if (m_saveLastRec == false && TempCoor.Count > 1)
                            {
                                DialogResult _rcPts = MessageBox.Show(TempCoor.Count.ToString() + Resources.DiffWork_RecPts + _mlayer.LayerName + Resources.DiffWork_RecPtsFea, Resources.DiffWork_RecPts_Record,
                                     MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2);

                                if (_rcPts == DialogResult.Yes)
                                {
                                    _iShowRecPts = 2;
                                }
                                else if (_rcPts == DialogResult.Cancel)
                                {
                                    _iShowRecPts = 0;
                                }
                                else if (_rcPts == DialogResult.No)
                                {
                                    _iShowRecPts = 0;
                                    MessageBox.Show(Resources.DiffWork_RecPts_Select);
                                }
                            }
                            // Operation code for the upload packet: 0 for an added point, 1 for an
                            // updated one.
                            byte _byOperate = 0;
                            if (_iShowRecPts > 0)
                            {
                                // All points of this click go to the layer inside one transaction.
                                // EndTransaction after the loop is reached whether or not any
                                // point was written.
                                _mlayer.StartTransaction();
                                int _lstCount = TempCoor.Count;
                                int _lastIndex = _lstCount - 1;
                                // With m_saveLastRec off, _bIsOut stays true and every buffered
                                // point is saved. With it on, only the last index passes. For 4
                                // points, only i = 3 is written.
                                bool _bIsOut = true;

                                for (int i = 0; i < _lstCount; i++)
                                {//2020.01.13增多点采集功能
                                    if (m_saveLastRec)
                                    {//保存最后一个点
                                        if (i < _lastIndex)
                                        {
                                            _bIsOut = false;
                                        }
                                        else
                                        {
                                            _bIsOut = true;
                                        }
                                    }
                                    if (_bIsOut)
                                    {
                                        #region 设置点
                                        // B, L and H of the buffered point become X, Y and H of
                                        // the new XPoint. The GPS metadata of that same point goes
                                        // into the XGPSInfo.
                                        XPoint _xPoint = new XPoint();
                                        _xPoint.Coord.X = TempCoor[i].tempB;
                                        _xPoint.Coord.Y = TempCoor[i].tempL;
                                        _xPoint.Coord.H = TempCoor[i].tempH;

                                        XGPSInfo _gpsInfo = new XGPSInfo();
                                        _gpsInfo.AntannaHeight = TempCoor[i].tempAnteHeight;
                                        _gpsInfo.GPSData = TempCoor[i].tempDate;
                                        _gpsInfo.GPSTime = TempCoor[i].tempTime;
                                        _gpsInfo.HDOP = TempCoor[i].tempHdop;
                                        _gpsInfo.RecordType = TempCoor[i].tempCollectType;
                                        _gpsInfo.SolType = TempCoor[i].tempSolType;


                                        // feaValues is the list handed to the layer and database.
                                        // feaValAll is the same values joined with "||||" for the
                                        // upload packet.
                                        List<string> feaValues = new List<string>(1);
                                        string feaValAll = string.Empty;
                                        for (int m = 0; m < attValue.Count; m++)
                                        {
                                            // From the second point on, 小数 and 整数 attributes are
                                            // advanced by their m_attStep. Because attValue[m] is
                                            // overwritten each time, the steps add up. A start
                                            // value "10" with step "2" gives 10, 12, 14 for three
                                            // points. An empty value starts from the step itself,
                                            // and an empty step adds 0.
                                            if (i > 0)
                                            {
                                                if (CGbParas.FeaFieldAll[currentIndex].AttributeValue[m].m_attType == "小数")
                                                {
                                                    // A non-numeric step or value throws a
                                                    // FormatException here. The exception is caught by
                                                    // the outer handler.
                                                    double attV = CGbParas.FeaFieldAll[currentIndex].AttributeValue[m].m_attStep == "" ? 0 : Convert.ToDouble(CGbParas.FeaFieldAll[currentIndex].AttributeValue[m].m_attStep);
                                                    if (attValue[m] != string.Empty)
                                                    {
                                                        attV += double.Parse(attValue[m]);
                                                    }
                                                    attValue[m] = attV.ToString();
                                                }
                                                else if (CGbParas.FeaFieldAll[currentIndex].AttributeValue[m].m_attType == "整数")
                                                {
                                                    int attN = CGbParas.FeaFieldAll[currentIndex].AttributeValue[m].m_attStep == "" ? 0 : Convert.ToInt32(CGbParas.FeaFieldAll[currentIndex].AttributeValue[m].m_attStep);
                                                    if (attValue[m] != string.Empty)
                                                    {
                                                        attN += int.Parse(attValue[m]);
                                                    }
                                                    attValue[m] = attN.ToString();
                                                }
                                            }
                                            // The value is added after any stepping, so both
                                            // feaValues and feaValAll hold the stepped value for
                                            // this point.
                                            feaValues.Add(attValue[m]);

                                            // A separator is placed only between values. Values
                                            // "a" and "b" join to "a||||b", and a single value
                                            // gets no separator.
                                            if (m != 0)
                                            {
                                                feaValAll += "||||";
                                            }
                                            feaValAll += attValue[m];
                                        }
                                        #endregion

                                        // In point update mode the point takes over the selected
                                        // record's EntityID. Its coordinates, and non-empty
                                        // attributes, are written to both the layer and
                                        // BackDBManager.
                                        if (CGbParas.m_updateType == UpdateCoordType.Point)//编辑
                                        {
                                            _xPoint.EntityID = FrmDwList._sltRecIndex;

                                            _mlayer.UpdateEntityCoord(ref _xPoint, _gpsInfo);
                                            BackDBManager.UpdateCoord(_mlayer.LayerName, _xPoint.EntityID, _xPoint);
                                            if (feaValues.Count > 0)
                                            {
                                                _mlayer.UpdataAnProperty(_xPoint.EntityID, feaValues);
                                                BackDBManager.UpdateProperty(_mlayer.LayerName, _xPoint.EntityID, feaValues.ToArray(),
                                                    _mlayer.FieldName.ToArray(), _mlayer.FieldTypes.ToArray());
                                            }

                                            // Ends the edit: clears the selection, sets the update
                                            // type back to None and zeroes the FrmDwList record
                                            // indexes. Because m_updateType is now None, any later
                                            // iteration of this loop goes into the add branch.
                                            m_menuselectIndex = 30;
                                            SelectInfo.Clear();
                                            SelectInfo.TrimExcess();
                                            CGbParas.m_updateType = UpdateCoordType.None;

                                            //受影响的记录
                                            FrmDwList._lstEntityCountsIndex = 0;
                                            FrmDwList._sltRecIndex = 0;

                                            // myDraw runs inside the loop only after an update, so
                                            // the edited point is shown at once.
                                            _byOperate = 1;
                                            myDraw();
                                        }
                                        else if (CGbParas.m_updateType == UpdateCoordType.None)//添加
                                        {
                                            // A new point is added to the layer, and a row with
                                            // the same values, point and GPS info is inserted into
                                            // BackDBManager.
                                            _mlayer.AddEntity(_xPoint, _gpsInfo, feaValues);
                                            BackDBManager.InsertRow(_mlayer.LayerName, feaValues.ToArray(), _xPoint, _gpsInfo, _mlayer.FieldTypes.ToArray());
                                            _byOperate = 0;
                                        }

                                        // The point packet is built only in UpGIS.Dam mode.
                                        // lstBytes is cleared first because it is a shared field
                                        // that earlier packets have filled.
                                        if (upGIS == UpGIS.Dam)
                                        {
                                            // feaValBys is used only for its length prefix. The
                                            // same string is encoded again further down, so the
                                            // prefix matches the bytes appended.
                                            byte[] feaValBys = Encoding.UTF8.GetBytes(feaValAll);
                                            //更新CE   
                                            lstBytes.Clear();
                                            lstBytes.TrimExcess();
                                            // The packet starts with the shared header bytes
                                            // CGbParas.bytHeaderData, followed by the message kind
                                            // as a four-byte int: 10 for points, 11 for lines, 12
                                            // for polygons.
                                            lstBytes.AddRange(CGbParas.bytHeaderData);//包头                                        
                                            int iMsgLen = 10;
                                            lstBytes.AddRange(BitConverter.GetBytes(iMsgLen));
                                            // Only the low byte of currentIndex is sent as the
                                            // feature category.
                                            lstBytes.Add((byte)currentIndex);//分类
                                                                             //2020.01.13增多点采集功能
                                            lstBytes.AddRange(BitConverter.GetBytes((short)_lstCount));
                                            lstBytes.AddRange(BitConverter.GetBytes((short)(i + 1)));//当前点数
                                            // Then come the EntityID, the operation byte and the
                                            // constant 20 written as a four-byte int.
                                            lstBytes.AddRange(BitConverter.GetBytes(_xPoint.EntityID));
                                            lstBytes.Add(_byOperate);
                                            lstBytes.AddRange(BitConverter.GetBytes(20));
                                            // Byte length of the UTF-8 attribute text, followed by
                                            // the GPS date, the GPS time and the X, Y and H
                                            // coordinates, all written with BitConverter in the
                                            // platform's byte order.
                                            lstBytes.AddRange(BitConverter.GetBytes(feaValBys.Length));
                                            lstBytes.AddRange(BitConverter.GetBytes(_gpsInfo.GPSData));
                                            lstBytes.AddRange(BitConverter.GetBytes(_gpsInfo.GPSTime));
                                            lstBytes.AddRange(BitConverter.GetBytes(_xPoint.Coord.X));
                                            lstBytes.AddRange(BitConverter.GetBytes(_xPoint.Coord.Y));
                                            lstBytes.AddRange(BitConverter.GetBytes(_xPoint.Coord.H));
                                            // The attribute text is followed by CR (13) and LF
                                            // (10).
                                            lstBytes.AddRange(Encoding.UTF8.GetBytes(feaValAll));
                                            lstBytes.Add(13);//含回车换行
                                            lstBytes.Add(10);
                                            // The total length includes its own four bytes. A
                                            // packet of 100 bytes at this point gets 104 inserted
                                            // at byte offset 8, which shifts everything after that
                                            // offset.
                                            int iMsgLenAll = lstBytes.Count + 4;//四字节的总长度
                                            lstBytes.InsertRange(8, BitConverter.GetBytes(iMsgLenAll));

                                            // One packet is sent per saved point.
                                            CEventFm.DoUpGISData("添加点", lstBytes.ToArray());
                                        }
                                    }
                                }
                            }
                            // Closes the transaction opened above, even when the user chose not to
                            // save.
                            _mlayer.EndTransaction();

                            // The buffer is emptied only after a save in the m_saveLastRec-off
                            // mode. With m_saveLastRec on, or after No or Cancel, the captured
                            // points stay for the next click.
                            if (m_saveLastRec == false && _iShowRecPts > 0)
                            {//保存最后一个点
                                TempCoor.Clear();
                                tempPts.Clear();
                            }

                            TempCoor.TrimExcess();
                            tempPts.TrimExcess();

                            // Projection helper points are always dropped after a point save, and
                            // m_pjSlt is set to 30, as in the line and polygon branches.
                            PJCoors.Clear();
                            PJCoors.TrimExcess();
                            CGbParas.m_pjSlt = 30;
                        }
                        else if (CGbParas.FeaFieldAll[currentIndex].m_feaType == "Line")
                        {
                            // Lines need an editable layer and at least two buffered points.
                            // Otherwise the click ends and keeps the buffer.
                            if (_mlayer.Editable == false)
                            {
                                MessageBox.Show(Resources.DiffWork_SHOW_CannotEdit);
                                return;
                            }
                            if (TempCoor.Count <= 1)
                            {
                                MessageBox.Show(Resources.DiffWork_SHOW_PointEnough);
                                return;
                            }

                            XLine _xLine = new XLine();

                            XPart _xpart = new XPart();
                            int _ipCount = TempCoor.Count;

                            // The part's point list is sized for every buffered point plus one
                            // spare slot.
                            _xpart.Points = new List<XCoord>(_ipCount + 1);

                            // When _externtLine is set, the first selected entity on this layer is
                            // taken over. Its EntityID and stored attributes are kept, and its
                            // geometry is replaced by the buffered points. If nothing on this
                            // layer is selected, the code falls through to the add or update path
                            // below.
                            bool _bIsHavLine = false;
                            if (_externtLine)
                            {
                                foreach (selectInfo _slectItem in SelectInfo)
                                {
                                    if (_mlayer.LayerName == _slectItem.selectFea)
                                    {
                                        _bIsHavLine = true;
                                        // selectNum is passed to GetCoord to fetch the selected
                                        // line, and the result is cast straight to XLine.
                                        XLine _xOldLine = (XLine)_mlayer.GetCoord(_slectItem.selectNum);
                                        _xLine.EntityID = _xOldLine.EntityID;

                                        #region 设置属性
                                        List<string> feaValues = new List<string>(1);

                                        // The stored attributes are joined with "____" for the
                                        // upload packet. The layer itself gets no attribute update
                                        // in this path, only new coordinates.
                                        string[] feaTemp = _mlayer.GetPropertyFormID(_xOldLine.EntityID, false);
                                        int feaLen = feaTemp.Length;

                                        string feaValAll = string.Empty;
                                        for (int m = 0; m < feaLen; m++)
                                        {
                                            feaValues.Add(feaTemp[m]);

                                            if (m != 0)
                                            {
                                                feaValAll += "____";
                                            }
                                            feaValAll += feaTemp[m];
                                        }
                                        #endregion

                                        // Coordinates and GPS metadata are collected in step, one
                                        // XGPSInfo per vertex.
                                        List<XGPSInfo> gpsTemp = new List<XGPSInfo>(TempCoor.Count + 1);
                                        for (int p = 0; p < _ipCount; p++)
                                        {
                                            _xpart.Points.Add(new XCoord(TempCoor[p].tempB, TempCoor[p].tempL, TempCoor[p].tempH));

                                            XGPSInfo _gp = new XGPSInfo();
                                            _gp.AntannaHeight = TempCoor[p].tempAnteHeight;
                                            _gp.GPSData = TempCoor[p].tempDate;
                                            _gp.GPSTime = TempCoor[p].tempTime;
                                            _gp.HDOP = TempCoor[p].tempHdop;
                                            _gp.RecordType = TempCoor[p].tempCollectType;
                                            _gp.SolType = TempCoor[p].tempSolType;

                                            gpsTemp.Add(_gp);
                                        }
                                        // The bounding rectangle of the part is computed before
                                        // the part is added, then the line's own rectangle is
                                        // built from its parts.
                                        _xpart.GetMBR();
                                        _xLine.Parts.Add(_xpart);
                                        _xLine.GetMBR();

                                        // The line length passed to the layer is computed from the
                                        // new vertices with the datum and temp parameters in
                                        // CGbParas.
                                        _mlayer.UpdateEntityCoord(ref _xLine, gpsTemp, GetPolylineLength(ref _xLine, CGbParas.m_DatumPar, CGbParas.m_TempPar));

                                        SelectInfo.Clear();
                                        SelectInfo.TrimExcess();
                                        // Clearing the flag and the selection means the next line
                                        // is recorded as a new or updated line, not extended
                                        // again.
                                        _externtLine = false;

                                        // The line packet uses message kind 11 and always
                                        // operation 1 here, because this path changes an existing
                                        // line.
                                        if (upGIS == UpGIS.Dam)
                                        {
                                            byte[] feaValBys = Encoding.UTF8.GetBytes(feaValAll);
                                            lstBytes.Clear();
                                            lstBytes.TrimExcess();
                                            lstBytes.AddRange(CGbParas.bytHeaderData);//包头
                                            int iMsgLen = 11;
                                            lstBytes.AddRange(BitConverter.GetBytes(iMsgLen));
                                            lstBytes.Add((byte)currentIndex);//分类
                                                                             //2020.01.13增多点采集功能
                                            lstBytes.AddRange(BitConverter.GetBytes(_xLine.EntityID));
                                            lstBytes.Add(1);//操作类型0：添加点（保存后直接生成）；3：删除点；1：更新点
                                            // Attribute block length is 20 bytes per vertex plus
                                            // 4. Three vertices give 3 × 20 + 4 = 64.
                                            int _lenAV = TempCoor.Count * 20 + 4;
                                            lstBytes.AddRange(BitConverter.GetBytes(_lenAV));
                                            lstBytes.AddRange(BitConverter.GetBytes(feaValBys.Length));
                                            // Date and time are taken from the first vertex only.
                                            // The line length is computed again for the packet.
                                            lstBytes.AddRange(BitConverter.GetBytes(gpsTemp[0].GPSData));
                                            lstBytes.AddRange(BitConverter.GetBytes(gpsTemp[0].GPSTime));
                                            double _length = GetPolylineLength(ref _xLine, CGbParas.m_DatumPar, CGbParas.m_TempPar);
                                            lstBytes.AddRange(BitConverter.GetBytes(_length));
                                            // Two shorts follow: the number of parts, which is one
                                            // here, and the vertex count of the first part. Then
                                            // B, L and H of each buffered point.
                                            lstBytes.AddRange(BitConverter.GetBytes((short)_xLine.Parts.Count));//组建的个数
                                            lstBytes.AddRange(BitConverter.GetBytes((short)_xLine.Parts[0].Points.Count));
                                            foreach (tempCoor _temp in TempCoor)
                                            {
                                                lstBytes.AddRange(BitConverter.GetBytes(_temp.tempB));
                                                lstBytes.AddRange(BitConverter.GetBytes(_temp.tempL));
                                                lstBytes.AddRange(BitConverter.GetBytes(_temp.tempH));
                                            }
                                            // The attribute text and CR LF close the body, then
                                            // the total length is inserted at offset 8, as for
                                            // points.
                                            lstBytes.AddRange(Encoding.UTF8.GetBytes(feaValAll));
                                            lstBytes.Add(13);//含回车换行
                                            lstBytes.Add(10);
                                            int iMsgLenAll = lstBytes.Count + 4;//四字节的总长度
                                            lstBytes.InsertRange(8, BitConverter.GetBytes(iMsgLenAll));
                                            CEventFm.DoUpGISData("更新线", lstBytes.ToArray());
                                        }

                                        break;
                                    }
                                }
                            }
                            // New line, or a line picked for editing through FrmDwList. The
                            // geometry is built from every buffered point, in capture order.
                            if (!_bIsHavLine)
                            {
                                //点
                                List<XGPSInfo> gpsTemp = new List<XGPSInfo>(TempCoor.Count + 1);
                                for (int i = 0; i < TempCoor.Count; i++)
                                {
                                    _xpart.Points.Add(new XCoord(TempCoor[i].tempB,
                                                                 TempCoor[i].tempL,
                                                                 TempCoor[i].tempH));

                                    XGPSInfo _gp = new XGPSInfo();
                                    _gp.AntannaHeight = TempCoor[i].tempAnteHeight;
                                    _gp.GPSData = TempCoor[i].tempDate;
                                    _gp.GPSTime = TempCoor[i].tempTime;
                                    _gp.HDOP = TempCoor[i].tempHdop;
                                    _gp.RecordType = TempCoor[i].tempCollectType;
                                    _gp.SolType = TempCoor[i].tempSolType;

                                    gpsTemp.Add(_gp);
                                }
                                _xpart.GetMBR();



                                #region 设置属性
                                // Attribute values for lines are joined with "----" for the upload
                                // packet.
                                List<string> feaValues = new List<string>(1);
                                string feaValAll = string.Empty;
                                for (int m = 0; m < attValue.Count; m++)
                                {
                                    feaValues.Add(attValue[m]);

                                    if (m != 0)
                                    {
                                        feaValAll += "----";
                                    }
                                    feaValAll += attValue[m];
                                }
                                #endregion

                                _xLine.Parts.Add(_xpart);

                                byte _byOperate = 0;

                                // PolyLine update mode writes the new geometry and length under
                                // the selected record's EntityID. Attributes are replaced only
                                // when there are values.
                                if (CGbParas.m_updateType == UpdateCoordType.PolyLine)//编辑
                                {
                                    _xLine.EntityID = FrmDwList._sltRecIndex;
                                    _mlayer.UpdateEntityCoord(ref _xLine, gpsTemp, GetPolylineLength(ref _xLine, CGbParas.m_DatumPar, CGbParas.m_TempPar));
                                    if (feaValues.Count > 0)
                                    {
                                        _mlayer.UpdataAnProperty(_xLine.EntityID, feaValues);
                                    }

                                    m_menuselectIndex = 30;
                                    SelectInfo.Clear();
                                    SelectInfo.TrimExcess();
                                    // Ends the edit the same way as the point update: update type
                                    // None, record indexes zeroed, operation code 1.
                                    CGbParas.m_updateType = UpdateCoordType.None;

                                    //受影响的记录
                                    FrmDwList._lstEntityCountsIndex = 0;
                                    FrmDwList._sltRecIndex = 0;

                                    _byOperate = 1;
                                }
                                else if (CGbParas.m_updateType == UpdateCoordType.None)//添加
                                {
                                    // A new line is added together with its per-vertex GPS info,
                                    // its attributes and its computed length.
                                    _mlayer.AddEntity(_xLine, gpsTemp, feaValues, GetPolylineLength(ref _xLine, CGbParas.m_DatumPar, CGbParas.m_TempPar));
                                    _byOperate = 0;//操作类型（添加）
                                }
                                // The packet has the same layout as the extend-line packet, except
                                // that the operation byte reflects whether the line was added (0)
                                // or updated (1).
                                if (upGIS == UpGIS.Dam)
                                {
                                    byte[] feaValBys = Encoding.UTF8.GetBytes(feaValAll);
                                    lstBytes.Clear();
                                    lstBytes.TrimExcess();
                                    lstBytes.AddRange(CGbParas.bytHeaderData);//包头
                                    int iMsgLen = 11;
                                    lstBytes.AddRange(BitConverter.GetBytes(iMsgLen));
                                    lstBytes.Add((byte)currentIndex);//分类
                                                                     //2020.01.13增多点采集功能
                                    lstBytes.AddRange(BitConverter.GetBytes(_xLine.EntityID));
                                    lstBytes.Add(_byOperate);//操作类型0：添加点（保存后直接生成）；3：删除点；1：更新点
                                    int _lenAV = TempCoor.Count * 20 + 4;
                                    lstBytes.AddRange(BitConverter.GetBytes(_lenAV));
                                    lstBytes.AddRange(BitConverter.GetBytes(feaValBys.Length));
                                    lstBytes.AddRange(BitConverter.GetBytes(gpsTemp[0].GPSData));
                                    lstBytes.AddRange(BitConverter.GetBytes(gpsTemp[0].GPSTime));
                                    double _length = GetPolylineLength(ref _xLine, CGbParas.m_DatumPar, CGbParas.m_TempPar);
                                    lstBytes.AddRange(BitConverter.GetBytes(_length));
                                    lstBytes.AddRange(BitConverter.GetBytes((short)_xLine.Parts.Count));//组建的个数
                                    lstBytes.AddRange(BitConverter.GetBytes((short)_xLine.Parts[0].Points.Count));
                                    foreach (tempCoor _temp in TempCoor)
                                    {
                                        lstBytes.AddRange(BitConverter.GetBytes(_temp.tempB));
                                        lstBytes.AddRange(BitConverter.GetBytes(_temp.tempL));
                                        lstBytes.AddRange(BitConverter.GetBytes(_temp.tempH));
                                    }
                                    lstBytes.AddRange(Encoding.UTF8.GetBytes(feaValAll));
                                    lstBytes.Add(13);
                                    lstBytes.Add(10);
                                    int iMsgLenAll = lstBytes.Count + 4;//四字节的总长度
                                    lstBytes.InsertRange(8, BitConverter.GetBytes(iMsgLenAll));
                                    CEventFm.DoUpGISData("添加线", lstBytes.ToArray());
                                }
                            }
                            // The line branch always clears the point buffers after saving,
                            // whatever m_saveLastRec is set to.
                            TempCoor.Clear();
                            tempPts.Clear();
                            CGbParas.m_pjSlt = 30;
                        }
                        else if (CGbParas.FeaFieldAll[currentIndex].m_feaType == "Region")
                        {
                            // Polygons need an editable layer and at least three buffered points.
                            if (_mlayer.Editable == false)
                            {
                                MessageBox.Show(Resources.DiffWork_SHOW_CannotEdit);
                                return;
                            }
                            if (TempCoor.Count <= 2)
                            {
                                MessageBox.Show(Resources.DiffWork_SHOW_PointEnoughA);
                                return;
                            }

                            // One polygon with a single island. The outer ring comes from
                            // TempCoor, and at most one inner ring comes from TempCoorSecond.
                            XArea _xPoly = new XArea();
                            XIsland _XIsland = new XIsland();

                            #region 提取外环

                            // There is one GPS entry per captured point. The closing vertex added
                            // below has none, so four captured points give five ring coordinates
                            // and four GPS entries.
                            List<XGPSInfo> _xGPSInfo = new List<XGPSInfo>(TempCoor.Count + 1);
                            _XIsland.OutRing = new List<XCoord>(TempCoor.Count + 1);

                            int _pCount = TempCoor.Count;
                            for (int i = 0; i < _pCount; i++)
                            {
                                _XIsland.OutRing.Add(new XCoord(TempCoor[i].tempB, TempCoor[i].tempL, TempCoor[i].tempH));

                                XGPSInfo _gp = new XGPSInfo();
                                _gp.AntannaHeight = TempCoor[i].tempAnteHeight;
                                _gp.GPSData = TempCoor[i].tempDate;
                                _gp.GPSTime = TempCoor[i].tempTime;
                                _gp.HDOP = TempCoor[i].tempHdop;
                                _gp.RecordType = TempCoor[i].tempCollectType;
                                _gp.SolType = TempCoor[i].tempSolType;

                                _xGPSInfo.Add(_gp);
                            }
                            // Repeating the first point closes the ring, so its first and last
                            // coordinates are equal.
                            _XIsland.OutRing.Add(new XCoord(TempCoor[0].tempB, TempCoor[0].tempL, TempCoor[0].tempH));//添加第一个点使形成闭合面
                            #endregion

                            #region 提取内环
                            // A single captured inner point is enough to create an inner ring. It
                            // is closed the same way as the outer ring.
                            if (TempCoorSecond.Count >= 1)
                            {
                                int _pCountIn = TempCoorSecond.Count;
                                _XIsland.InRings = new List<XPart>(1);

                                XPart _XInRing = new XPart();
                                _XInRing.Points = new List<XCoord>(TempCoorSecond.Count + 1);
                                for (int i = 0; i < _pCountIn; i++)
                                {
                                    _XInRing.Points.Add(new XCoord(TempCoorSecond[i].tempB, TempCoorSecond[i].tempL, TempCoorSecond[i].tempH));
                                }
                                _XInRing.Points.Add(new XCoord(TempCoorSecond[0].tempB, TempCoorSecond[0].tempL, TempCoorSecond[0].tempH));//添加第一个点使形成闭合面
                                _XInRing.GetMBR();
                                _XIsland.InRings.Add(_XInRing);
                            }
                            #endregion
                            // The polygon's bounding rectangle is taken from the island, which is
                            // computed after any inner ring has been added.
                            _XIsland.GetMBR();
                            _xPoly.MBR = _XIsland.MBR;

                            _xPoly.Islands.Add(_XIsland);

                            #region 设置属性
                            // Polygon attribute values are joined with "||||", as for points.
                            List<string> feaValues = new List<string>(1);
                            string feaValAll = string.Empty;
                            for (int m = 0; m < attValue.Count; m++)
                            {
                                feaValues.Add(attValue[m]);

                                if (m != 0)
                                {
                                    feaValAll += "||||";
                                }
                                feaValAll += attValue[m];
                            }
                            #endregion

                            byte _byOperate = 0;//操作类型0：添加点（保存后直接生成）；3：删除点；1：更新点
                            // In Polygon update mode the geometry, area and perimeter replace
                            // those of the selected record. Attributes are replaced when values
                            // exist, and the update state is reset.
                            if (CGbParas.m_updateType == UpdateCoordType.Polygon)//编辑
                            {
                                _xPoly.EntityID = FrmDwList._sltRecIndex;
                                _mlayer.UpdateEntityCoord(ref _xPoly, _xGPSInfo, GetPolygonArea(ref _xPoly, CGbParas.m_DatumPar, CGbParas.m_TempPar),
                                    GetPolygonLength(ref _xPoly, CGbParas.m_DatumPar, CGbParas.m_TempPar));
                                if (feaValues.Count > 0)
                                {
                                    _mlayer.UpdataAnProperty(_xPoly.EntityID, feaValues);
                                }
                                CGbParas.m_updateType = UpdateCoordType.None;

                                //受影响的记录
                                FrmDwList._lstEntityCountsIndex = 0;
                                FrmDwList._sltRecIndex = 0;

                                _byOperate = 1;
                            }
                            else if (CGbParas.m_updateType == UpdateCoordType.None)//添加
                            {
                                // A new polygon is stored with its GPS info, attributes, area and
                                // perimeter, all computed with the CGbParas datum and temp
                                // parameters.
                                _mlayer.AddEntity(_xPoly, _xGPSInfo, feaValues, GetPolygonArea(ref _xPoly, CGbParas.m_DatumPar, CGbParas.m_TempPar),
                                    GetPolygonLength(ref _xPoly, CGbParas.m_DatumPar, CGbParas.m_TempPar));
                                _byOperate = 0;
                            }


                            if (upGIS == UpGIS.Dam)
                            {
                                //[协议内容]层号1byte+20byte+属性长度4byte+属性+13+10
                                //协议内容：属性长度+属性值
                                //面添加点信息内容：
                                //  1:2byte数量+20byte[GPSData GPSTime 周长 面积]
                                //  2:2byte数量+[XYH]该点下各子面以及各内环点的情况，有几个子面写几次
                                //	（1）2byte环个数：var1+1 单位 2byte
                                //	（2）2byte外环点个数：var2
                                //		点：var2*3*8个字节
                                //	（3）2byte第一个内环个数
                                //		点：点数*3*8个字节

                                byte[] feaValBys = Encoding.UTF8.GetBytes(feaValAll);
                                // Only the first island is written in detail below, and this
                                // polygon always has exactly one.
                                int _subCount = _xPoly.Islands.Count;
                                short _inRingCount = (short)_xPoly.Islands[0].InRings.Count;

                                lstBytes.Clear();
                                lstBytes.TrimExcess();
                                lstBytes.AddRange(CGbParas.bytHeaderData);//包头
                                int iMsgLen = 12;
                                lstBytes.AddRange(BitConverter.GetBytes(iMsgLen));
                                lstBytes.Add((byte)currentIndex);//分类

                                lstBytes.AddRange(BitConverter.GetBytes(_xPoly.EntityID));
                                lstBytes.Add(_byOperate);//操作类型0：添加点（保存后直接生成）；3：删除点；1：更新点


                                // ptSum starts at 4 plus the outer ring size and adds every inner
                                // ring point. A closed outer ring of 5 points with no inner ring
                                // gives 9, and _lenAV = 9 × 20 + 2 + 2 × 1 = 184.
                                int ptSum = 4 + _xPoly.Islands[0].OutRing.Count;
                                for (int i = 0; i < _inRingCount; i++)
                                {
                                    ptSum += _xPoly.Islands[0].InRings[i].Points.Count;
                                }

                                int _lenAV = ptSum * 20 + 2 + 2 * (_xPoly.Islands[0].InRings.Count + 1);
                                lstBytes.AddRange(BitConverter.GetBytes(_lenAV));

                                lstBytes.AddRange(BitConverter.GetBytes(feaValBys.Length));
                                lstBytes.AddRange(BitConverter.GetBytes(_xGPSInfo[0].GPSData));
                                lstBytes.AddRange(BitConverter.GetBytes(_xGPSInfo[0].GPSTime));
                                double _length = GetPolygonLength(ref _xPoly, CGbParas.m_DatumPar, CGbParas.m_TempPar);
                                lstBytes.AddRange(BitConverter.GetBytes(_length));
                                double _area = GetPolygonArea(ref _xPoly, CGbParas.m_DatumPar, CGbParas.m_TempPar);
                                lstBytes.AddRange(BitConverter.GetBytes(_area));

                                // Island count, then the ring count (inner rings plus the outer
                                // one), then the outer ring point count and its X, Y and H values.
                                lstBytes.AddRange(BitConverter.GetBytes((short)_xPoly.Islands.Count));
                                short RingCountOut = (short)(_xPoly.Islands[0].InRings.Count + 1);
                                lstBytes.AddRange(BitConverter.GetBytes(RingCountOut));

                                short ptCountOut = (short)_xPoly.Islands[0].OutRing.Count;
                                lstBytes.AddRange(BitConverter.GetBytes(ptCountOut));
                                foreach (XCoord _xcd in _xPoly.Islands[0].OutRing)
                                {
                                    lstBytes.AddRange(BitConverter.GetBytes(_xcd.X));
                                    lstBytes.AddRange(BitConverter.GetBytes(_xcd.Y));
                                    lstBytes.AddRange(BitConverter.GetBytes(_xcd.H));
                                }
                                // Each inner ring is written as a two-byte point count followed by
                                // its coordinates, including the closing point.
                                for (int i1 = 0; i1 < _inRingCount; i1++)
                                {
                                    int _ptNum = _xPoly.Islands[0].InRings[i1].Points.Count;

                                    lstBytes.AddRange(BitConverter.GetBytes((short)_ptNum));

                                    for (int i2 = 0; i2 < _xPoly.Islands[0].InRings[i1].Points.Count; i2++)
                                    {
                                        lstBytes.AddRange(BitConverter.GetBytes(_xPoly.Islands[0].InRings[i1].Points[i2].X));
                                        lstBytes.AddRange(BitConverter.GetBytes(_xPoly.Islands[0].InRings[i1].Points[i2].Y));
                                        lstBytes.AddRange(BitConverter.GetBytes(_xPoly.Islands[0].InRings[i1].Points[i2].H));
                                    }
                                }

                                // The attribute text, CR LF and the total length inserted at
                                // offset 8 finish the polygon packet, as for the other shapes.
                                lstBytes.AddRange(Encoding.UTF8.GetBytes(feaValAll));
                                lstBytes.Add(13);
                                lstBytes.Add(10);
                                int iMsgLenAll = lstBytes.Count + 4;//四字节的总长度
                                lstBytes.InsertRange(8, BitConverter.GetBytes(iMsgLenAll));
                                CEventFm.DoUpGISData("添加面", lstBytes.ToArray());
                            }



                            // After a polygon save, both rings' buffers and tempPts are emptied.
                            TempCoor.Clear();
                            tempPts.Clear();
                            TempCoorSecond.Clear();
                            CGbParas.m_pjSlt = 30;
                        }
                    }

                    #endregion

                    #endregion
                }

                // Redraws the map on every path that gets this far, including cancelled dialogs
                // and an empty buffer.
                myDraw();
                #region 处理数据...垃圾

                // Both temporary point files are deleted whenever the handler gets this far,
                // including after a cancelled dialog or when nothing was buffered.
                if (File.Exists(_TempPath))
                {
                    File.Delete(_TempPath);
                }
                if (File.Exists(_TempSecondPath))
                {
                    File.Delete(_TempSecondPath);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Only the stack trace is shown, without the exception message. The handler then
                // ends without redrawing or deleting the temp files.
                MessageBox.Show(ex.StackTrace);
            }
            #endregion   
        }
    }
}
