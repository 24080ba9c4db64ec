using System.Collections.Generic;
using CSharpAlgorithmLib;

namespace QSurvey
{
    public partial class FrmDiffWork : System.Windows.Forms.Form
    {
        private void picRec_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Pressing shows the hint text, and the matching click handler clears it. The pressed
            // image appears only when fileNum is 1.
            lblDis.Text = QSurvey.Properties.Resources.Diff_Rec;
            if (fileNum == 1)
                picRec.Image = QSurvey.Properties.Resources.Record_MouseDown;
        }


        /// <summary>
        /// 撤销点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void picUndo_Click(object sender, System.EventArgs e)
        {
            // The button image is reset before the guards, so it is restored even when nothing is
            // undone.
            picUndo.Image = QSurvey.Properties.Resources.Undo_Normal;
            if (fileNum == 0)
                return;

            // Nothing is undone while TempCoor is empty, even if the other two lists still hold
            // points.
            if (TempCoor.Count == 0)
                return;

            System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show(QSurvey.Properties.Resources.DiffWork_Undo, QSurvey.Properties.Resources.DiffWork_Undo_Cap, System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button2);
            if (dr == System.Windows.Forms.DialogResult.OK)
            {
                // Undo order: the last calculated temp point goes first, then the second track,
                // and only when both are empty the main track.
                if (CalcTempCoord.Count >= 1)
                    CalcTempCoord.RemoveAt(CalcTempCoord.Count - 1);
                else
                {
                    int PJCount = TempCoorSecond.Count;
                    if (PJCount >= 1)
                    {
                        TempCoorSecond.RemoveAt(PJCount - 1);
                        //取消自动记录
                        if (_autoRec == true)
                        {
                            // Undoing a recorded point always stops automatic recording and resets
                            // its button.
                            _autoRec = false;
                            autoDis = false;
                            autoOk = false;
                            this.picAuto.Image = QSurvey.Properties.Resources.Auto_Start_Normal;
                        }

                        if (System.IO.File.Exists(_TempSecondPath))
                        {
                            System.IO.FileStream fs = new System.IO.FileStream(_TempSecondPath, System.IO.FileMode.Open, System.IO.FileAccess.Write);
                            System.IO.BinaryWriter bw = new System.IO.BinaryWriter(fs, System.Text.Encoding.Default);
                            // Each entry in TempCoorSecond has one 38-byte record in
                            // _TempSecondPath, so cutting the file to (count - 1) * 38 drops
                            // exactly the last point. With 5 points the file is cut to 152 bytes.
                            bw.BaseStream.Position = (PJCount - 1) * 38;
                            bw.BaseStream.SetLength(bw.BaseStream.Position);

                            bw.Close();
                            fs.Close();
                        }
                    }
                    else
                    {
                        int TracksCount = TempCoor.Count;
                        if (TracksCount >= 1)
                        {
                            TempCoor.RemoveAt(TracksCount - 1);
                            //取消自动记录
                            if (_autoRec == true)
                            {
                                _autoRec = false;
                                autoDis = false;
                                autoOk = false;
                                this.picAuto.Image = QSurvey.Properties.Resources.Auto_Start_Normal;
                            }
                            if (System.IO.File.Exists(_TempPath))
                            {
                                System.IO.FileStream fs = new System.IO.FileStream(_TempPath, System.IO.FileMode.Open, System.IO.FileAccess.Write);
                                System.IO.BinaryWriter bw = new System.IO.BinaryWriter(fs, System.Text.Encoding.Default);
                                // Same rule for TempCoor and _TempPath: 3 points leave the file at
                                // 76 bytes. The file and the list must stay in step for a later
                                // readTemp to give the same points.
                                bw.BaseStream.Position = (TracksCount - 1) * 38;
                                bw.BaseStream.SetLength(bw.BaseStream.Position);

                                bw.Close();
                                fs.Close();
                            }
                        }
                    }
                }

                myDraw();
            }
            // Reached on both OK and Cancel, but not after the early returns above.
            lblDis.Text = string.Empty;
        }
        private void picUndo_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            lblDis.Text = QSurvey.Properties.Resources.Diff_Undo;
            if (fileNum == 1)
                this.picUndo.Image = QSurvey.Properties.Resources.Undo_MouseDown;
        }

        private void picClear_Click(object sender, System.EventArgs e)
        {
            if (fileNum == 0)
                return;

            picClear.Image = QSurvey.Properties.Resources.Cancel_Normal;
            if (TempCoor.Count == 0)
                return;

            System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show(QSurvey.Properties.Resources.DiffWork_Clear, QSurvey.Properties.Resources.DiffWork_Clear_Cap, System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button2);
            //清除已记录点
            if (dr == System.Windows.Forms.DialogResult.OK)
            {
                //取消自动记录
                if (_autoRec == true)
                {
                    _autoRec = false;
                    autoDis = false;
                    autoOk = false;
                    picAuto.Image = QSurvey.Properties.Resources.Auto_Start_Normal;
                }

                // Clear drops every recorded list and then deletes both temp files, so nothing is
                // reloaded from disk afterwards.
                TempCoor.Clear();
                tempPts.Clear();
                PJCoors.Clear();
                TempCoorSecond.Clear();
                myDraw();
                // A pending shared-node selection is dropped together with the points it was built
                // on.
                if (shareNode == ShareNode.Select)
                {
                    shareNode = ShareNode.None;
                    btnSltRec.Text = CSharpAlgorithmLib._CSharpClass.FormEncription(0x0374, false); 
                }

                if (System.IO.File.Exists(_TempPath))
                    System.IO.File.Delete(_TempPath);
                if (System.IO.File.Exists(_TempSecondPath))
                    System.IO.File.Delete(_TempSecondPath);
            }

            lblDis.Text = string.Empty;
        }
        private void picClear_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            lblDis.Text = QSurvey.Properties.Resources.Diff_Clear;
            if (fileNum == 1)
                this.picClear.Image = QSurvey.Properties.Resources.Cancel_MouseDown;
        }

        /// <summary>
        /// 捕捉打开或关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSltRec_Click(object sender, System.EventArgs e)
        {
            //如果轨迹查询功能已打开，先关闭
            if (CGbParas.m_bTrackQueryVisible == true)
            {
                CGbParas.m_bTrackQueryVisible = false;
                if (m_GPSTracker != null)
                    m_GPSTracker.FinishedReview();
                this.btnSltRec.Text = CSharpAlgorithmLib._CSharpClass.FormEncription(0x036b, false); ;
                myDraw();
            }
            //外业放样功能
            else if (menuItemLineStake.Checked == true)
            {
                if (CGbParas.m_LSdtlFilePath != string.Empty)
                {
                    //先把之前的文件保存现场
                    string str = CGbParas.m_dtlFile;
                    // The DTL writer is pointed at the stake-out file by swapping the global DTL
                    // path, and the previous path is restored right after the line is written.
                    CGbParas.m_dtlFile = CGbParas.m_LSdtlFilePath;
                    CDtlOprFuc dlOpr = new CDtlOprFuc();
                    // The header is written only once per form. The point index restarts at 0 only
                    // when the header is written.
                    if (m_bWriteHead == false)
                    {
                        dlOpr.writeDtlHead();
                        m_bWriteHead = true;
                        m_nPTNameIndex = 0;
                    }

                    dlOpr.writeDtlLine("" + m_nPTNameIndex.ToString(), m_strTime, m_dB, m_dL, m_dH, m_dX, m_dY, (float)m_dZ, "", CGbParas.m_solType.ToString(), m_hDop);
                    m_nPTNameIndex = m_nPTNameIndex + 1;

                    CGbParas.m_dtlFile = str;
                    
                    //将数据显示在坐标反查界面中
                    CDwDtl _dwDtl = new CDwDtl();
                    _dwDtl.ptName = _CSharpClass.FormEncription(0x036b, false) + m_nPTNameIndex.ToString();
                    _dwDtl.dtlTime = m_strTime;
                    _dwDtl.dtlB = m_dB;
                    _dwDtl.dtlL = m_dL;
                    _dwDtl.dtlH = m_dH;
                    _dwDtl.dtlx = m_dX;
                    _dwDtl.dtly = m_dY;
                    _dwDtl.dtlz = (float)m_dZ;
                    _dwDtl.hdop = m_hDop;
                    _dwDtl.solType = CGbParas.m_solType.ToString();
                    m_dtlLyr.m_dwDtl.Add(_dwDtl);

                }

                menuItemLineStake_Click(menuItemLineStake, e);

            }
            //移除共点模式
            else
            {
                shareNode = ShareNode.None;
                _memSharedPoints.Clear();
                TempGPSCoord.Clear();
                // The list is replaced with a new one of capacity 3 after clearing.
                _memSharedPoints = new List<SharedPoints>(3);
                btnSltRec.Text = QSurvey.Properties.Resources.Diff_Query;
            }
        }
        //计算长度面积
        private void menuItem_Temp_Click(object sender, System.EventArgs e)
        {
            _calcMode = CalcMode.calcTemp;
            // At least two recorded points are needed, so nothing is shown for a single point.
            if (TempCoor.Count > 1)
            {
                CMathCalculateLibrary calc1 = new CMathCalculateLibrary();
                calc1.pts.Clear();
                calc1.pts.TrimExcess();
                for (int i = 0; i < TempCoor.Count; i++)
                {
                    CMathCalculateLibrary.calcPts pt = new CMathCalculateLibrary.calcPts();
                    pt.x = TempCoor[i].tempX;
                    pt.y = TempCoor[i].tempY;
                    calc1.pts.Add(pt);

                }

                // Length runs on the points as recorded. The first point is appended again only
                // afterwards, for the area.
                double lenth = System.Math.Round(calc1.Length(), 3);
                calc1.pts.Add(calc1.pts[0]);
                calc1.pts.TrimExcess();
                // Abs makes the area independent of the order in which the points were taken. Both
                // values are rounded to 3 decimals, so 12.34567 shows as 12.346.
                double area = System.Math.Round(System.Math.Abs(calc1.GetArea()), 3);

                System.Windows.Forms.MessageBox.Show(QSurvey.Properties.Resources.DiffWork_Lenth + lenth.ToString() + QSurvey.Properties.Resources.UnitSet_meter + CSharpAlgorithmLib._CSharpClass.FormEncription(0x037e, false) + QSurvey.Properties.Resources.DiffWork_Area + area.ToString() + QSurvey.Properties.Resources.DiffWork_Squr);
            }
        }

        /// <summary>
        /// 查询计算长度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItem_SltObjs_Click(object sender, System.EventArgs e)
        {
            _calcMode = CalcMode.calcSlt;
            CMathCalculateLibrary calc1 = new CMathCalculateLibrary();
            calc1.pts.Clear();
            calc1.pts.TrimExcess();

            double height = 0f;
            // Selected vector points are converted from B/L/H to plane coordinates. Field record
            // points are taken as already stored plane x/y. Other selection types add nothing.
            foreach (selectInfo sltInfo in SelectInfo)
            {
                if (sltInfo.selectType == _CSharpClass.FormEncription(0x0390, false))
                {
                    foreach (ZenroLor.VectorLayer ve in CGbParas.m_VectorLayer)
                    {
                        // Only the first layer whose name matches is used.
                        if (ve.LayerName == sltInfo.selectFea)
                        {
                            ZenroLor.XPoint _xPoi = (ZenroLor.XPoint)ve.GetCoord(sltInfo.selectNum);
                            CMathCalculateLibrary.calcPts pt = new CMathCalculateLibrary.calcPts();
                            QUADATIA.CoordLib.Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, _xPoi.Coord.X, _xPoi.Coord.Y, (double)_xPoi.Coord.H, ref pt.x, ref pt.y, ref height);
                            calc1.pts.Add(pt);
                            break;
                        }
                    }
                }
                else if (sltInfo.selectType == _CSharpClass.FormEncription(0x0396, false))
                {
                    CMathCalculateLibrary.calcPts pt = new CMathCalculateLibrary.calcPts();
                    pt.x = m_dtlLyr.m_dwDtl[sltInfo.selectNum].dtlx;
                    pt.y = m_dtlLyr.m_dwDtl[sltInfo.selectNum].dtly;
                    calc1.pts.Add(pt);
                }
            }
            // Unlike the temp calculation, a single selected point is enough to show a result.
            if (calc1.pts.Count > 0)
            {
                double lenth = System.Math.Round(calc1.Length(), 3);
                calc1.pts.Add(calc1.pts[0]);
                calc1.pts.TrimExcess();
                double area = System.Math.Round(System.Math.Abs(calc1.GetArea()), 3);

                System.Windows.Forms.MessageBox.Show(QSurvey.Properties.Resources.DiffWork_Lenth + lenth.ToString() + QSurvey.Properties.Resources.UnitSet_meter + _CSharpClass.FormEncription(0x039c, false) + QSurvey.Properties.Resources.DiffWork_Area + area.ToString() + QSurvey.Properties.Resources.DiffWork_Squr);
            }
        }

        /// <summary>
        /// 量算内业菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItem_CalcScale_Click(object sender, System.EventArgs e)
        {
            // Only switches the mode. No calculation runs here.
            _calcMode = CalcMode.calcScale;
        }


        /// <summary>
        /// Appends one fixed 38-byte record per point: B at offset 0 (8 bytes), L at 8 (8), H at 16
        /// (4), solution type at 20 (1), collect type at 21 (1), HDOP at 22 (4), antenna height at
        /// 26 (4), date at 30 (4) and time at 34 (4). readTemp and the undo truncation both depend
        /// on this exact size and order.
        /// </summary>
        private void recordTempData(string path, tempCoor myTemp)
        {
            System.IO.FileStream fs = null;

            if (System.IO.File.Exists(path) == false)
                fs = new System.IO.FileStream(path, System.IO.FileMode.CreateNew, System.IO.FileAccess.Write);
            else
                fs = new System.IO.FileStream(path, System.IO.FileMode.Append, System.IO.FileAccess.Write);

            //二进制流写入
            System.IO.BinaryWriter bw = new System.IO.BinaryWriter(fs, System.Text.Encoding.Default);
            byte[] _temp = System.BitConverter.GetBytes(myTemp.tempB);
            bw.Write(_temp, 0, 8);
            _temp = System.BitConverter.GetBytes(myTemp.tempL);
            bw.Write(_temp, 0, 8);
            _temp = System.BitConverter.GetBytes(myTemp.tempH);
            // Only the first 4 bytes are written and readTemp reads them back with ToSingle, so H
            // must stay a float.
            bw.Write(_temp, 0, 4);
            // readTemp reads the solution type and collect type back as one byte each at offsets
            // 20 and 21, so both fields must stay byte-sized or every later offset shifts.
            bw.Write(myTemp.tempSolType);
            bw.Write(myTemp.tempCollectType);
            _temp = System.BitConverter.GetBytes(myTemp.tempHdop);
            bw.Write(_temp, 0, 4);
            _temp = System.BitConverter.GetBytes(myTemp.tempAnteHeight);
            bw.Write(_temp, 0, 4);
            _temp = System.BitConverter.GetBytes(myTemp.tempDate);
            bw.Write(_temp, 0, 4);
            _temp = System.BitConverter.GetBytes(myTemp.tempTime);
            bw.Write(_temp, 0, 4);

            //关闭
            bw.Close();
            fs.Close();
        }

        /// <summary>
        /// Rebuilds the point list from a temp file: index 0 fills TempCoor, any other value fills
        /// TempCoorSecond. Points are appended to the existing list, not replacing it.
        /// </summary>
        private void readTemp(string path, byte tempfileIndex)
        {
            if (System.IO.File.Exists(path) == false)
                return;

            System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            System.IO.BinaryReader br = new System.IO.BinaryReader(fs, System.Text.Encoding.Default);
            long numBytes = br.BaseStream.Length;
            byte[] _source = br.ReadBytes((int)numBytes);
            br.Close();
            fs.Close();

            // A trailing partial record is ignored. For example, an 80-byte file gives 2 records,
            // and its last 4 bytes are skipped.
            int _cnt = _source.Length / 38;
            tempCoor _temp = new tempCoor();
            for (int ii = 0; ii < _cnt; ii++)
            {
                byte[] _arr = new byte[8];
                //B
                System.Array.Copy(_source, ii * 38, _arr, 0, 8);
                _temp.tempB = System.BitConverter.ToDouble(_arr, 0);
                //L
                System.Array.Copy(_source, 8 + ii * 38, _arr, 0, 8);
                _temp.tempL = System.BitConverter.ToDouble(_arr, 0);
                //H
                _arr = new byte[4];
                System.Array.Copy(_source, 16 + ii * 38, _arr, 0, 4);
                _temp.tempH = System.BitConverter.ToSingle(_arr, 0);
                _temp.tempSolType = _source[20 + ii * 38];
                _temp.tempCollectType = _source[21 + ii * 38];
                //hdop
                System.Array.Copy(_source, 22 + ii * 38, _arr, 0, 4);
                _temp.tempHdop = System.BitConverter.ToSingle(_arr, 0);
                //anteHeight
                System.Array.Copy(_source, 26 + ii * 38, _arr, 0, 4);
                _temp.tempAnteHeight = System.BitConverter.ToSingle(_arr, 0);
                //date
                System.Array.Copy(_source, 30 + ii * 38, _arr, 0, 4);
                _temp.tempDate = System.BitConverter.ToInt32(_arr, 0);
                //time
                System.Array.Copy(_source, 34 + ii * 38, _arr, 0, 4);
                _temp.tempTime = System.BitConverter.ToInt32(_arr, 0);
                // Older temp files hold an undone point as a zeroed record.
                if (_temp.tempB == 0 && _temp.tempL == 0)
                    continue;
                double height = 0;
                // Plane x/y/z are not stored in the file. They are recomputed from B/L/H with the
                // datum and transform parameters current at load time.
                QUADATIA.CoordLib.Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, _temp.tempB, _temp.tempL, (double)_temp.tempH, ref _temp.tempX, ref _temp.tempY, ref height);
                _temp.tempZ = System.Convert.ToSingle(height);

                if (tempfileIndex == 0)
                    TempCoor.Add(_temp);
                else
                    TempCoorSecond.Add(_temp);
            }
        }
        //定下第一个共享点
        private void menu_GetNode_Click(object sender, System.EventArgs e)
        {
            // The mode is set to Select before the type checks. It is reset to None below for
            // field record points.
            shareNode = ShareNode.Select;
            //如果查询到的信息是点
            if (SelectInfo[m_sltInfoIndex].selectType == _CSharpClass.FormEncription(0x0390, false))
            {

                foreach (ZenroLor.VectorLayer ve in CGbParas.m_VectorLayer)
                {
                    if (ve.LayerName == SelectInfo[m_sltInfoIndex].selectFea)
                    {
                        ZenroLor.XPoint _xPoi = (ZenroLor.XPoint)ve.GetCoord(SelectInfo[m_sltInfoIndex].selectNum);
                        tempCoor _coor = new tempCoor();
                        _coor.tempB = _xPoi.Coord.X;
                        _coor.tempL = _xPoi.Coord.Y;
                        _coor.tempH = _xPoi.Coord.H;
                        // Only B/L/H are filled here. The plane x/y of this point stay at their
                        // defaults.
                        TempCoor.Add(_coor);
                        break;
                    }
                }
            }
            else if (SelectInfo[m_sltInfoIndex].selectType == _CSharpClass.FormEncription(0x039a, false))
            {
                foreach (ZenroLor.VectorLayer ve in CGbParas.m_VectorLayer)
                {
                    if (ve.LayerName == SelectInfo[m_sltInfoIndex].selectFea)
                    {
                        _memLine = (ZenroLor.XLine)ve.GetCoord(SelectInfo[m_sltInfoIndex].selectNum);
                        break;
                    }
                }
                // Only one remembered shape is kept: choosing a line drops any area, and choosing
                // an area drops any line.
                _memArea = null;
            }
            else if (SelectInfo[m_sltInfoIndex].selectType == _CSharpClass.FormEncription(0x03a6, false))
            {
                foreach (ZenroLor.VectorLayer ve in CGbParas.m_VectorLayer)
                {
                    if (ve.LayerName == SelectInfo[m_sltInfoIndex].selectFea)
                    {
                        _memArea = (ZenroLor.XArea)ve.GetCoord(SelectInfo[m_sltInfoIndex].selectNum);
                        break;
                    }
                }
                _memLine = null;
            }
            //外业点记录点没有  目标为原始坐标
            if (SelectInfo[m_sltInfoIndex].selectType == _CSharpClass.FormEncription(0x03b2, false))
            {
                shareNode = ShareNode.None;
                return;
            }


            foreach (ZenroLor.VectorLayer ve in CGbParas.m_VectorLayer)
            {
                if (ve.LayerName == SelectInfo[m_sltInfoIndex].selectFea)
                {
                    int num = SelectInfo[m_sltInfoIndex].selectNum;
                    _memgpsInfos = ve.GetGPSInfor(num);
                    break;
                }
            }

            // Three slots are filled for the shared-edge dialog before it opens.
            ZenroLor.XGPSCoord gpsCoord = new ZenroLor.XGPSCoord();
            TempGPSCoord.Add(gpsCoord);
            TempGPSCoord.Add(gpsCoord);
            TempGPSCoord.Add(gpsCoord);

            btnSltRec.Text = CSharpAlgorithmLib._CSharpClass.FormEncription(0x03b6, false);
            FrmDiffWork fs = this;
            FrmShareEdge form = new FrmShareEdge(ref fs);
            // Modal. The dialog receives this form and can change its state before this handler
            // returns.
            form.ShowDialog();
        }
        //打开文件
        private void menu_OpenFile_Click(object sender, System.EventArgs e)
        {
            if (ofdVector.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                //加入信息到信息表中                
                string filename = ofdVector.FileName;
                // The extension is lower-cased, so the format check below ignores case.
                string _filePath = System.IO.Path.GetExtension(filename).ToLower();

                //判断文件名是否已存在
                string _name = System.IO.Path.GetFileName(filename);
                // The layer name is the file name up to its first dot: "a.b.shp" gives "a".
                _name = _name.Substring(0, _name.IndexOf("."));
                // Duplicates are checked by file name, while the new entry below stores the
                // layer's own LayerName.
                foreach (CGbParas.LyrStatus _Lyrs in CGbParas.m_LyrStatus)
                {

                    if (_name == _Lyrs.feaName)
                    {
                        System.Windows.Forms.MessageBox.Show(QSurvey.Properties.Resources.DiffWork_SameLayerFile);
                        return;
                    }
                }
                ZenroLor.VectorLayer _vector = new ZenroLor.VectorLayer();
                _vector.OpenFile(filename);
                CGbParas.LyrStatus _Lyrstatu = new CGbParas.LyrStatus();
                _Lyrstatu.bVis = true;     //图形可见

                _Lyrstatu.feaName = _vector.LayerName;

                // The stored feature type is the shape type minus one.
                int featype = (int)_vector.ShapeType - 1;
                _Lyrstatu.feaType = featype.ToString();
                //文件为SHP格式时
                if (_filePath == _CSharpClass.FormEncription(0x03c4, false))
                {
                    _Lyrstatu.bEdt = false;
                    _Lyrstatu.readOnly = true;    //文件不可编辑
                }
                else
                {
                    _Lyrstatu.bEdt = true;
                    _Lyrstatu.readOnly = false;    //文件可编辑
                }
                CGbParas.m_LyrStatus.Add(_Lyrstatu);


                CGbParas.FeaField _fea = new CGbParas.FeaField();
                _fea.m_feaName = _vector.LayerName;
                _fea.m_feaType = featype.ToString();
                _fea.m_feaNote = string.Empty;
                System.Random rd = new System.Random();
                //default
                _fea.m_FeaSignSpit.bk = System.Drawing.Color.FromArgb(rd.Next(100, 255), rd.Next(100, 255), rd.Next(100, 255));
                _fea.m_FeaSignSpit.fl = System.Drawing.Color.FromArgb(rd.Next(100, 255), rd.Next(100, 255), rd.Next(100, 255));
                _fea.m_FeaSignSpit.flType = 0;
                _fea.m_FeaSignSpit.type = 0;
                _fea.m_FeaSignSpit.size = 28f;
                _fea.m_FeaSignSpit.weight = 1;
                _fea.m_FeaSignSpit.dwString = rd.Next(0, 55).ToString();
                _fea.m_FeaSignSpit.font = _CSharpClass.FormEncription(0x03ca, false);
                //signInfo
                if (_fea.m_feaType == _CSharpClass.FormEncription(0x03f4, false))
                {
                    _fea.m_feaSign = _fea.m_FeaSignSpit.font + _CSharpClass.FormEncription(0x03fa, false) + _fea.m_FeaSignSpit.dwString + _CSharpClass.FormEncription(0x0400, false) + _fea.m_FeaSignSpit.size.ToString() + _CSharpClass.FormEncription(0x0406, false) + _fea.m_FeaSignSpit.bk.R.ToString() + _CSharpClass.FormEncription(0x040c, false) + _fea.m_FeaSignSpit.bk.G.ToString() + _CSharpClass.FormEncription(0x0412, false) + _fea.m_FeaSignSpit.bk.B.ToString();
                }
                else if (_fea.m_feaType == _CSharpClass.FormEncription(0x041a, false))
                {
                    _fea.m_feaSign = _fea.m_FeaSignSpit.type + _CSharpClass.FormEncription(0x0420, false) + _fea.m_FeaSignSpit.weight + _CSharpClass.FormEncription(0x0426, false) + _fea.m_FeaSignSpit.bk.R.ToString() + _CSharpClass.FormEncription(0x042c, false) + _fea.m_FeaSignSpit.bk.G.ToString() + _CSharpClass.FormEncription(0x0432, false) + _fea.m_FeaSignSpit.bk.B.ToString();
                }
                else if (_fea.m_feaType == _CSharpClass.FormEncription(0x0438, false))
                {
                    _fea.m_feaSign = _fea.m_FeaSignSpit.type + _CSharpClass.FormEncription(0x043e, false) + _fea.m_FeaSignSpit.weight + _CSharpClass.FormEncription(0x0444, false) + _fea.m_FeaSignSpit.bk.R.ToString() + _CSharpClass.FormEncription(0x044a, false) + _fea.m_FeaSignSpit.bk.G.ToString() + _CSharpClass.FormEncription(0x0450, false) + _fea.m_FeaSignSpit.bk.B.ToString() + _CSharpClass.FormEncription(0x0456, false) + _fea.m_FeaSignSpit.flType + _CSharpClass.FormEncription(0x045c, false) + _fea.m_FeaSignSpit.fl.R.ToString() + _CSharpClass.FormEncription(0x0462, false) + _fea.m_FeaSignSpit.fl.G.ToString() + _CSharpClass.FormEncription(0x0468, false) + _fea.m_FeaSignSpit.fl.B.ToString();
                }
                //写入字典文件
                CEditDicFile EF = new CEditDicFile(CGbParas.m_dicPath);
                // The dictionary entry is written before the try, so it stays even if the
                // attribute step below fails.
                EF.WriteDicFile(_fea.m_feaName, _fea.m_feaNote, _fea.m_feaType, _fea.m_feaSign, _fea.m_feaMO, _fea.m_feaMT);
                //写入字典表
                try
                {
                    CReadDicFile DR = new CReadDicFile(CGbParas.m_dicPath);
                    int featureIndex = DR.GetFeaIndexbyFeaName(_CSharpClass.FormEncription(0x046e, false), _fea.m_feaName);
                    int attCount = _vector.FieldName.Count;
                    _fea.AttributeValue = new List<CGbParas.AttRead>(1);
                    //fieldName
                    for (int m = 0; m < attCount; m++)
                    {
                        CGbParas.AttRead attRead = new CGbParas.AttRead();
                        attRead.m_attName = _vector.FieldName[m];
                        //fieldTypes
                        if (_vector.FieldTypes[m] == (ZenroLor.FieldType)6)
                            attRead.m_attType = _CSharpClass.FormEncription(0x0476, false);
                        else if (_vector.FieldTypes[m] == (ZenroLor.FieldType)2)
                            attRead.m_attType = _CSharpClass.FormEncription(0x047c, false);
                        else if (_vector.FieldTypes[m] == (ZenroLor.FieldType)5)
                            attRead.m_attType = _CSharpClass.FormEncription(0x0482, false);
                        else if (_vector.FieldTypes[m] == (ZenroLor.FieldType)1)
                            attRead.m_attType = _CSharpClass.FormEncription(0x0488, false);
                        else if (_vector.FieldTypes[m] == (ZenroLor.FieldType)4)
                            attRead.m_attType = _CSharpClass.FormEncription(0x048e, false);
                        else if (_vector.FieldTypes[m] == (ZenroLor.FieldType)3)
                            attRead.m_attType = _CSharpClass.FormEncription(0x0494, false);
                        else if (_vector.FieldTypes[m] == (ZenroLor.FieldType)7)
                            attRead.m_attType = _CSharpClass.FormEncription(0x049a, false);
                        else if (_vector.FieldTypes[m] == (ZenroLor.FieldType)8)
                            attRead.m_attType = _CSharpClass.FormEncription(0x04a0, false);
                        //fieldLens
                        attRead.m_attLength = _vector.FieldLens[m].ToString();               //与fieldlen一致
                        //默认值
                        attRead.m_attDeafult = "";
                        //精确度
                        attRead.m_attPrecision = "";
                        //步长
                        attRead.m_attStep = _CSharpClass.FormEncription(0x04a6, false);
                        _fea.AttributeValue.Add(attRead);
                        // The attribute is written at featureIndex - 1, one below the index
                        // returned by GetFeaIndexbyFeaName.
                        EF.WriteAlterDictAtt(featureIndex - 1, attRead.m_attName, attRead.m_attType, attRead.m_attDeafult, attRead.m_attStep, attRead.m_attLength, attRead.m_attPrecision, "", _CSharpClass.FormEncription(0x04ac, false), _CSharpClass.FormEncription(0x04b2, false));
                    }
                    // Counted only when every attribute was written without an exception.
                    CGbParas.m_featureNum++;
                }
                catch (System.Exception err)
                {
                    // After an error the layer is still added to the lists below.
                    System.Windows.Forms.MessageBox.Show(err.ToString());
                }
                CGbParas.FeaFieldAll.Add(_fea);

                //内存记录当前编辑文件的路径
                CGbParas._addNewFiles.Add(filename);
                // The layer goes into both the full list and the list of newly added layers.
                CGbParas.m_VectorLayer.Add(_vector);
                CGbParas.m_NewVectorLayer.Add(_vector);
            }
        }
        //记录内部线
        private void menuItem_ExtentLine_Click(object sender, System.EventArgs e)
        {
            // Only allowed while no points are recorded. The line's vertices become the whole
            // track.
            if (TempCoor.Count > 0)
            {
                string strMsg = string.Empty;

                if (System.Globalization.CultureInfo.CurrentCulture.CompareInfo.Name == _CSharpClass.FormEncription(0x04b8, false))
                    strMsg = QSurvey.Properties.Resources.DiffWork_ExtentLineWarn;
                else
                    strMsg = _CSharpClass.FormEncription(0x04cc, false);

                System.Windows.Forms.MessageBox.Show(strMsg);
                return;
            }

            selectInfo _slt = SelectInfo[m_sltInfoIndex];
            foreach (ZenroLor.VectorLayer ve in CGbParas.m_VectorLayer)
            {
                if (ve.LayerName == _slt.selectFea)
                {
                    ZenroLor.XLine line = (ZenroLor.XLine)ve.GetCoord(_slt.selectNum);
                    int count = line.Parts.Count;
                    for (int i = 0; i < count; i++)
                    {
                        System.Collections.Generic.List<ZenroLor.XCoord> pts = (line.Parts[i]).Points;
                        foreach (ZenroLor.XCoord pt in pts)
                        {
                            temp.tempB = pt.X;
                            temp.tempL = pt.Y;
                            temp.tempH = pt.H;
                            double height = 0f;
                            // Each vertex gets plane coordinates and is written to the temp file
                            // before being added to TempCoor, so file records and list entries
                            // stay in the same order for undo.
                            QUADATIA.CoordLib.Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, temp.tempB, temp.tempL, (double)temp.tempH, ref temp.tempX, ref temp.tempY, ref height);
                            temp.tempZ = System.Convert.ToSingle(height);
                            recordTempData(_TempPath, temp);
                            TempCoor.Add(temp);
                        }
                    }
                    // There is no break, so every layer with the selected name is scanned.
                    _externtLine = true;
                }
            }
        }
    }
}
