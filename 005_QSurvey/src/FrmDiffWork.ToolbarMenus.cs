/*
 * Handles the map window's toolbar images and start-menu commands. Each picture box works as a
 * pair: MouseDown swaps in a pressed image and puts a hint in lblDis, and MouseUp restores the
 * image and does the action, mostly only when fileNum is 1. Menu handlers set m_CurrentOperation
 * to choose what later map input does, open modal dialogs that get a ref to this form, and read or
 * write the static CGbParas state shared with other forms. The tools command can swap the
 * project's coordinate file, reload the datum, re-project collected detail points and refit the
 * view, with GPS events unregistered while its dialog is open.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Data.SQLite;
using GpsCommon;
using System.IO;
using ZenroLor;
using QUADATIA.CoordLib;
using GisRoverGPS;
using CSharpAlgorithmLib;
using QSurvey.Properties;

namespace QSurvey
{
    public partial class FrmDiffWork : System.Windows.Forms.Form
    {
        #region picHand picAllScrn picCurrent  picSelect picLyr

        /// <summary>
        /// Press feedback only; the full-extent redraw happens on release.
        /// </summary>
        private void picAllScrn_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.picAllScrn.Image = Resources.QP_C;
            this.lblDis.Text = Resources.Diff_AllSrc;
           
        }

        /// <summary>
        /// The hint is cleared on every release, but the normal image and the full redraw happen
        /// only when fileNum is 1.
        /// </summary>
        private void picAllScrn_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.lblDis.Text = string.Empty;
            if (this.fileNum == 1)
            {
                this.picAllScrn.Image = Resources.QP_N;
                this.FullGraphDisplay();
            }
        }

        private void picCurrent_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.picCurrent.Image = Resources.Current_C; 
            this.lblDis.Text = Resources.Diff_GPSCenter;
        }

        /// <summary>
        /// Centres the map on the newest GPS fix. It does nothing when the GPS layer holds no
        /// fixes.
        /// </summary>
        private void picCurrent_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.fileNum == 1)
            {
                this.picCurrent.Image = Resources.Current_N;
                this.lblDis.Text = string.Empty;
                // The last entry in m_dwGps is used as the current position, so num - 1 is the
                // newest fix.
                int num = this.m_gpsLyr.m_dwGps.Count;
                if (num >= 1)
                {
                    // The centre is stored in projected x/y, while the screen position below is
                    // found from the fix's B/L values.
                    CGbParas.m_dCenterX = this.m_gpsLyr.m_dwGps[num - 1].Gpsx;
                    CGbParas.m_dCenterY = this.m_gpsLyr.m_dwGps[num - 1].Gpsy;
                    Point point = VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, this.m_gpsLyr.m_dwGps[num - 1].GpsB, this.m_gpsLyr.m_dwGps[num - 1].GpsL);
                    // The pan offset is the gap between the fixed client point (115, 101) and the
                    // fix's current screen position. For example, a fix drawn at (40, 60) gives x
                    // = 75 and y = 41, and that shift moves the fix onto (115, 101).
                    int x = 115 - point.X;
                    int y = 101 - point.Y;
                    // GetPanParams updates the shared convert parameters and edge box in place for
                    // the whole picWork canvas, so the edge box now describes the panned view.
                    VectorLayer.GetPanParams(ref CGbParas.m_ConvertParams, ref CGbParas.m_edgeBox, x, y, new Rectangle(0, 0, this.picWork.Width, this.picWork.Height));
                    double num2 = 0.0;
                    // The new edge box corners are projected into the start and most extents that
                    // the drawing code reads. The height result num2 is thrown away.
                    Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, CGbParas.m_edgeBox.Xmin, CGbParas.m_edgeBox.Ymin, 0.0, ref CGbParas.m_startX, ref CGbParas.m_startY, ref num2);
                    Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, CGbParas.m_edgeBox.Xmax, CGbParas.m_edgeBox.Ymax, 0.0, ref CGbParas.m_mostX, ref CGbParas.m_mostY, ref num2);
                    // The operation is set before myDraw so that the redraw knows it is a jump to
                    // the current GPS point.
                    this.m_CurrentOperation = MyOperation.ToCurrentGPSPoint;
                    this.myDraw();
                }
            }
        }

        private void picSelect_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.picSelect.Image = Resources.Selec_C;
            this.lblDis.Text = Resources.Diff_Select;
        }

        /// <summary>
        /// Switches map input to entity selection; this needs fileNum to be 1.
        /// </summary>
        private void picSelect_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.fileNum == 1)
            {
                this.m_CurrentOperation = MyOperation.SelectEntity;
                this.picSelect.Image = Resources.Selec_N;
                this.lblDis.Text = string.Empty;
            }
        }

        /// <summary>
        /// The pressed image is shown only in real differential mode, but the hint is always shown.
        /// </summary>
        private void picHand_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.lblDis.Text = Resources.Diff_Hand;
            if (m_RealDiff)
            {
                this.picHand.Image = Resources.SD_C;
            }
        }

        /// <summary>
        /// In real differential mode with fileNum 1, map input switches to hand collection. Outside
        /// that mode the user gets a message and nothing changes.
        /// </summary>
        private void picHand_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.lblDis.Text = string.Empty;
            if (m_RealDiff)
            {
                if (this.fileNum == 1)
                {
                    this.m_CurrentOperation = MyOperation.CollectByHand;
                    this.picHand.Image = Resources.SD_N;
                    return;
                }
            }
            else
            {
                MessageBox.Show(Resources.Diff_NoHand);
            }
        }
        #region 图层操作
        private void picLyr_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.picLyr.Image = Resources.Lyr_C;
            this.lblDis.Text = Resources.Diff_lyr;
        }
        /// <summary>
        /// Opens the layer editor as a modal dialog. After it closes, the handler registers a layer
        /// status for each new feature class that the editor reported in m_alterFeaIndex.
        /// </summary>
        private void picLyr_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.fileNum == 1)
            {
                this.picLyr.Image = Resources.Lyr_N;
                this.lblDis.Text = string.Empty;
                FrmDiffWork curF = this;
                // The editor gets a ref to this form, so it can fill m_alterFeaIndex and set
                // CGbParas.m_alterDic while it is open.
                FrmEditLayer feati = new FrmEditLayer(CGbParas.m_dicPath, ref curF);
                feati.ShowDialog();
                if (CGbParas.m_alterDic)
                {
                    if (this.m_alterFeaIndex.Count >= 0)
                    {
                        this._isDrawLyrs = true;
                        // The feature attributes are re-read from the dictionary file first, so
                        // FeaFieldAll holds the edited entries before the indexes below look them
                        // up.
                        new CReadDicFile(CGbParas.m_dicPath).ReaFeaAtt();
                    }
                    for (int i = 0; i < this.m_alterFeaIndex.Count; i++)
                    {
                        string feaTempName = CGbParas.FeaFieldAll[this.m_alterFeaIndex[i]].m_feaName;
                        string feaTempType = CGbParas.FeaFieldAll[m_alterFeaIndex[i]].m_feaType;
                        // isExist3 stays true only when no vector layer already has this feature
                        // name. Only features without a layer can get a new status entry.
                        bool isExist3 = true;
                        foreach (VectorLayer Var2 in CGbParas.m_VectorLayer)
                        {
                            if (Var2.LayerName == feaTempName)
                            {
                                isExist3 = false;
                                break;
                            }
                        }
                        if (isExist3)
                        {
                            // This second check keeps duplicate names out of m_LyrStatus, so each
                            // feature name is added at most once even when the loop meets it
                            // again.
                            bool isNewStatus = true;
                            foreach (CGbParas.LyrStatus lyrStatus in CGbParas.m_LyrStatus)
                            {
                                if (lyrStatus.feaName == feaTempName)
                                {
                                    isNewStatus = false;
                                    break;
                                }
                            }
                            if (isNewStatus)
                            {
                                // New feature classes start visible and editable.
                                CGbParas.LyrStatus status = default(CGbParas.LyrStatus);
                                status.bEdt = true;
                                status.bVis = true;
                                status.feaName = feaTempName;
                                status.feaType = feaTempType;
                                CGbParas.m_LyrStatus.Add(status);
                            }
                        }
                    }
                    // The index list is emptied once it has been used, so the next editor session
                    // starts with no leftover indexes, and m_alterDic is reset after the forced
                    // redraw.
                    this.m_alterFeaIndex.Clear();
                    this.m_alterFeaIndex.TrimExcess();
                    this.m_bForceReDraw = true;
                    this.myDraw();
                    CGbParas.m_alterDic = false;
                }
                // This redraw runs even when the dictionary did not change, so layer visibility
                // set in the editor takes effect.
                this._isDrawLyrs = true;
                this.myDraw();
                feati.Dispose();
            }
        }
        #endregion
        #endregion

        #region tool menu operactions

        private void btnStart_Click(object sender, System.EventArgs e)
        {
            // The start menu is shown 245 pixels above the button's top-left corner, in the
            // button's client coordinates.
            this.btnStart.ContextMenu.Show(this.btnStart, new Point(0, -245));
        }

        /// <summary>
        /// Opens the settings dialog and, on OK, applies the new settings to this form and to the
        /// shared road and line objects. Any exception ends the handler quietly, and later steps
        /// are skipped.
        /// </summary>
        private void menuSetup_Click(object sender, System.EventArgs e)
        {
            try
            {
                closeDemo();
                if (this.m_GPSTracker != null)
                {
                    // The tracker's recorded time range is copied into the shared query range only
                    // when its start year is after 2000, so the dialog shows the tracker's bounds.
                    DateTime st = this.m_GPSTracker.StartTime;
                    if (st.Year > 2000)
                    {
                        CGbParas.m_TrackTimeFrom = this.m_GPSTracker.StartTime;
                        CGbParas.m_TrackTimeTo = this.m_GPSTracker.EndTime;
                    }
                }
                FrmSetPara fSet = new FrmSetPara();
                if (fSet.ShowDialog() == DialogResult.OK)
                {
                    this._autoCenter = CGbParas.sdata.m_autoCenter;
                    // dtlDetla takes the current detail point count again, as menuDetails_Click
                    // does when collection starts.
                    this.dtlDetla = this.m_dtlLyr.m_dwDtl.Count;
                    // The road section and the reference line are rebuilt from the values just
                    // saved by the dialog, so old geometry does not outlive a settings change.
                    CGbParas.road = new CRoadSection(CGbParas.sdata.m_X, CGbParas.sdata.m_Y, CGbParas.sdata.m_A, CGbParas.sdata.m_K1, CGbParas.sdata.m_K2, CGbParas.sdata.m_LS, CGbParas.sdata.m_Direct, CGbParas.sdata.m_S);
                    MyPoint st = new MyPoint(CGbParas.sdata.m_X, CGbParas.sdata.m_Y);
                    MyPoint ed = new MyPoint(CGbParas.sdata.m_X2, CGbParas.sdata.m_Y2);
                    CGbParas.myLine = new MyLine(st, ed);
                    // When track query is on, the requested range is clamped to the tracker's
                    // start and end. The review starts only when both of those years are after
                    // 2000; otherwise the query is switched off.
                    if (CGbParas.m_bTrackQueryVisible)
                    {
                        DateTime from = CGbParas.m_TrackTimeFrom;
                        DateTime to = CGbParas.m_TrackTimeTo;
                        DateTime s = this.m_GPSTracker.StartTime;
                        if (s.Year > 2000)
                        {
                            if (this.m_GPSTracker.EndTime.Year > 2000)
                            {
                                if (CGbParas.m_TrackTimeFrom < this.m_GPSTracker.StartTime)
                                {
                                    CGbParas.m_TrackTimeFrom = this.m_GPSTracker.StartTime;
                                }
                                if (CGbParas.m_TrackTimeTo > this.m_GPSTracker.EndTime)
                                {
                                    CGbParas.m_TrackTimeTo = this.m_GPSTracker.EndTime;
                                }
                                // Dates and times are packed as decimal integers for StartReview:
                                // year*10000 + month*100 + day, and hour*10000 + minute*100 +
                                // second. For example, 14:05:09 becomes 140509.
                                int ymdf = CGbParas.m_TrackTimeFrom.Year * 10000 + CGbParas.m_TrackTimeFrom.Month * 100 + CGbParas.m_TrackTimeFrom.Day;
                                int hmsf = CGbParas.m_TrackTimeFrom.Hour * 10000 + CGbParas.m_TrackTimeFrom.Minute * 100 + CGbParas.m_TrackTimeFrom.Second;
                                int ymdt = CGbParas.m_TrackTimeTo.Year * 10000 + CGbParas.m_TrackTimeTo.Month * 100 + CGbParas.m_TrackTimeTo.Day;
                                int hmst = CGbParas.m_TrackTimeTo.Hour * 10000 + CGbParas.m_TrackTimeTo.Minute * 100 + CGbParas.m_TrackTimeTo.Second;
                                if (this.m_GPSTracker != null)
                                {
                                    this.m_GPSTracker.StartReview(ymdf, hmsf, ymdt, hmst);
                                }
                                this.btnSltRec.Text = Resources.BtnStop;
                            }
                            else
                            {
                                CGbParas.m_bTrackQueryVisible = false;
                            }
                        }
                        else
                        {
                            CGbParas.m_bTrackQueryVisible = false;
                        }
                    }
                    else
                    {
                        this.btnSltRec.Text = Resources.BtnStart;
                    }
                    // After the track path changes, the tracker is closed and opened again, with a
                    // 100 ms pause between the two calls.
                    if (fSet.m_bChangeTrackPath && m_GPSTracker != null)
                    {
                        this.m_GPSTracker.Close();
                        Thread.Sleep(100);
                        this.m_GPSTracker.Open();
                    }
                }
                // These marker settings are applied whether the dialog returned OK or not.
                this.m_dtlLyr.m_mkMark = CGbParas.sdata.m_mkNoteMark;
                this.m_dtlLyr.m_mkName = CGbParas.sdata.m_mkPtName;
                // The GPRS menu is disabled for the NMEA, no-connection, new-firmware and built-in
                // receiver types; menuGPRS_Click checks the same list.
                if (CGbParas.m_QType == QType.NMEA || CGbParas.m_QType == QType.NoConnect ||
                    CGbParas.m_QType == QType.NewFW_Rcv || CGbParas.m_QType == QType.BuiltIn ||
                    CGbParas.m_QType == QType.NewFW_NMEA)
                {
                    this.menuGPRS.Enabled = false;
                }
                else
                {
                    this.menuGPRS.Enabled = true;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows the single GPRS settings window kept in FrmMainForm.gprsSet. It creates the window
        /// on first use and reuses it while it is still alive.
        /// </summary>
        private void menuGPRS_Click(object sender, EventArgs e)
        {
            if (CGbParas.m_QType == QType.NMEA || CGbParas.m_QType == QType.NoConnect ||
                    CGbParas.m_QType == QType.NewFW_Rcv || CGbParas.m_QType == QType.BuiltIn ||
                    CGbParas.m_QType == QType.NewFW_NMEA)
            {
                MessageBox.Show(Resources.Main_NoGISNet);
                return;
            }
            closeDemo();
            if (FrmMainForm.gprsSet != null)
            {

                // When the existing window is reused, WAAS is disabled before the window is shown.
                GpsCommon.GpsOperate.Instance.DisableWaas();
                FrmMainForm.gprsSet.Visible = true;
            }
            else
            {
                FrmMainForm.gprsSet = new FrmGPRSSet();
                // The Disposed hook lets the next click create a new window once this one is gone.
                FrmMainForm.gprsSet.Disposed += new EventHandler(gprsSet_Disposed);
                FrmMainForm.gprsSet.Show();
            }
        }
        /// <summary>
        /// Unhooks itself and clears the shared reference, so FrmMainForm.gprsSet is null only
        /// after the window has been disposed.
        /// </summary>
        void gprsSet_Disposed(object sender, EventArgs e)
        {
            FrmMainForm.gprsSet.Disposed -= new EventHandler(gprsSet_Disposed);
            FrmMainForm.gprsSet = null;
        }

        private void menuCalc_Click(object sender, System.EventArgs e)
        {
            this.m_CurrentOperation = MyOperation.AdaptArea_Length;
        }

        /// <summary>
        /// Toggles detail point collection. It is refused while sharing is checked or when not in
        /// real differential mode.
        /// </summary>
        private void menuDetails_Click(object sender, System.EventArgs e)
        {
            if (m_RealDiff)
            {
                if( this.menuShare.Checked )
                {
                   MessageBox.Show(Resources.DiffWork_StopShare) ;
                   return;
                }
                // When collection is off, it turns on only if the detail file dialog returns OK.
                // The point count is then saved in dtlDetla.
                if (!this.menuDetails.Checked)
                {
                    FrmDiffWork curF = this;
                    FrmDltFile fdlt = new FrmDltFile(ref curF);
                    if (fdlt.ShowDialog() == DialogResult.OK)
                    {
                        this.m_CurrentOperation = MyOperation.CollectDtlPts;
                        this.menuDetails.Checked = true;
                        this.dtlDetla = this.m_dtlLyr.m_dwDtl.Count;                       
                    }
                    fdlt.Dispose();
                    return;
                }
                // Turning collection off also stops automatic recording and returns map input to
                // no operation.
                this.menuDetails.Checked = false;
                if (this._autoRec)
                {
                    this._autoRec = !this._autoRec;
                }

                this.m_CurrentOperation = MyOperation.None;
            }
            else
            {
               MessageBox.Show(Resources.Diff_NoFun) ;
            }
        }

        /// <summary>
        /// The four projection menus refuse to open while automatic recording runs. Each one sets
        /// CGbParas.m_pjSlt to its own value from 0 to 3 before opening its dialog.
        /// </summary>
        private void menu_PtsDis_Click(object sender, System.EventArgs e)
        {
            if (_autoRec)
            {
                MessageBox.Show(Resources.DiffWork_StopForward) ;
            }
            else
            {
                CGbParas.m_pjSlt = 0;
                FrmDiffWork curF = this;
                FrmPJPtsDis ffrmPD = new FrmPJPtsDis(ref curF);
                ffrmPD.ShowDialog();
                ffrmPD.Dispose();
            }
        }

        /// <summary>
        /// Opens the same dialog as menu_PtsDis_Click; the only difference shown here is m_pjSlt
        /// being 1 instead of 0.
        /// </summary>
        private void menu_PtsAng_Click(object sender, System.EventArgs e)
        {
            if (_autoRec)
            {
                MessageBox.Show(Resources.DiffWork_StopForward);
            }
            else
            {
                CGbParas.m_pjSlt = 1;
                FrmDiffWork curF = this;
                FrmPJPtsDis ffrmPD = new FrmPJPtsDis(ref curF);
                ffrmPD.ShowDialog();
                ffrmPD.Dispose();
            }
        }

        private void menu_PtDisAng_Click_1(object sender, System.EventArgs e)
        {
            if (_autoRec)
            {
                MessageBox.Show(Resources.DiffWork_StopForward);
            }
            else
            {
                CGbParas.m_pjSlt = 2;
                FrmDiffWork curF = this;
                FrmPJPtDisAng ffrmPDA = new FrmPJPtDisAng(ref curF);
                ffrmPDA.ShowDialog();
                ffrmPDA.Dispose();
            }
        }

        private void menu_PtsDisSpan_Click(object sender, System.EventArgs e)
        {
            if (_autoRec)
            {
                MessageBox.Show(Resources.DiffWork_StopForward);
            }
            else
            {
                CGbParas.m_pjSlt = 3;
                FrmDiffWork curF = this;
                FrmPJPtsInterval ffrmPI = new FrmPJPtsInterval(ref curF);
                ffrmPI.ShowDialog();
                ffrmPI.Dispose();
            }
        }

        /// <summary>
        /// Starts or cancels point staking. It is blocked while line staking is checked.
        /// </summary>
        private void menuGoal_Click(object sender, System.EventArgs e)
        {
            if( !this.menuItemLineStake.Checked )
            {
                FrmDiffWork curF = this ;
                FrmStakePoint ffrmGoal = new FrmStakePoint(ref curF);
                // OK turns on goal search and staking mode and clears m_bStakeRemind. Any other
                // result turns off goal search, the check mark and the current operation.
                if (ffrmGoal.ShowDialog() == DialogResult.OK)
                {
                    this.m_searchGoal = true;
                    this.menuGoal.Checked = true;
                    this.m_CurrentOperation = MyOperation.StakePoint;                 
                    this.m_bStakeRemind = false;
                }
                else
                {
                    this.m_searchGoal = false;
                    this.menuGoal.Checked = false;
                    this.m_CurrentOperation = MyOperation.None;
                }
                ffrmGoal.Dispose();
                return;
            }
            MessageBox.Show(Resources.DiffWork_EndLineStake) ;
        }
      
        #endregion
        
        /// <summary>
        /// GPS events are unregistered for as long as the modal tools dialog is open and registered
        /// again at the end, whatever the dialog returned.
        /// </summary>
        private void menuTool_Click(object sender, System.EventArgs e)
        {
            closeDemo();
            this.m_CurrentOperation = MyOperation.UseTool;
            UnregisterGpsEvents();
            FrmTools ft = new FrmTools();
            ft.btnDic.Visible = false;
            ft.btnUpdate.Visible = false;
            if (ft.ShowDialog() == DialogResult.OK)
            {
                // When the tools dialog changed the coordinate system, Yes copies the chosen file
                // over the project's copy and reloads it, No saves the project copy under a new
                // name, and Cancel keeps everything as it is.
                if (ft.isChange)
                {
                    DialogResult result = MessageBox.Show(Resources.DiffWork_AlterPrj, 
                     Resources.DiffWork_AlterPrj_Cap,
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button3);
                    string fileName = System.IO.Path.GetFileName(CGbParas.m_damPath);//前面不带路径
                    if (result == DialogResult.Yes)
                    {
                        string fileSrc = string.Empty;
                        // The source path is coorDirecty plus the file name, with exactly one
                        // backslash between them.
                        if (CGbParas.coorDirecty.EndsWith(@"\"))
                        {
                            fileSrc = CGbParas.coorDirecty + fileName;
                        }
                        else
                        {
                            fileSrc = CGbParas.coorDirecty + @"\" + fileName;
                        }

                        if (File.Exists(CGbParas.m_damPath))
                        {
                            File.Delete(CGbParas.m_damPath);
                        }
                        // File.Copy is called with overwrite on, after the old project copy has
                        // been deleted, so the project's .dam file becomes the one from the
                        // coordinate directory.
                        File.Copy(fileSrc, CGbParas.m_damPath, true);
                        FrmMainForm.css = new FrmCoorSystem();
                        // The datum is loaded by the file name without its extension.
                        string coorName = fileName.Substring(0, fileName.LastIndexOf("."));
                        if (FrmMainForm.css.coordSetCE1.LoadDatum(coorName))
                        {
                            CGbParas.m_DatumPar = FrmMainForm.css.coordSetCE1.datumPar;
                            CGbParas.m_TempPar = FrmMainForm.css.coordSetCE1.tempPar;
                            this.getCoordParas = true;
                        }

                        // Detail points already collected are re-projected only when collection is
                        // on and the user answers Yes; see renewDtl.
                        if (this.menuDetails.Checked)
                        {
                            DialogResult result1 = MessageBox.Show(Resources.DiffWork_AlterDtl,
                                Resources.DiffWork_AlterDtl_Cap,
                                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question,
                                MessageBoxDefaultButton.Button3);
                            this.renewDtl(result1, false);
                        }
                        // The bounds start at ±π/2 and ±π and are passed by ref to findMinMax.
                        // Whatever values it leaves decide the branch below.
                        double tmpXMin = -Math.PI / 2;
                        double tmpYMin = -Math.PI;
                        double tmpXMax = Math.PI / 2;
                        double tmpYMax = Math.PI;
                        findMinMax(ref tmpXMin, ref tmpYMin, ref tmpXMax, ref tmpYMax);
                        if (Math.Abs(tmpXMin - tmpXMax) < 1e-9
                            && Math.Abs(tmpYMin - tmpYMax) < 1e-9)
                        {//没有取到坐标
                            CGbParas.m_dCenterX = tmpXMin;
                            CGbParas.m_dCenterY = tmpYMin;
                            this.extendBox();
                        }
                        else
                        {
                            // The current view is saved first, so it can be restored if the refit
                            // below gives a scale that is too small.
                            EdgeBox oldEdgeBox = CGbParas.m_edgeBox;
                            CoordConvertParams oldCoord = CGbParas.m_ConvertParams;
                            double old_StartX = CGbParas.m_startX;
                            double old_StartY = CGbParas.m_startY;
                            double old_MostX = CGbParas.m_mostX;
                            double old_MostY = CGbParas.m_mostY;

                            // The canvas is reset to the full extent, and then the found bounds
                            // are projected into the start and most extents.
                            VectorLayer.GetFullCanvasCParams(ref CGbParas.m_ConvertParams, ref CGbParas.m_edgeBox, new Rectangle(0, 0, this.picWork.Width, this.picWork.Height));
                            double tmpZ = 0;
                            Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar,
                                tmpXMin, tmpYMin, 0,
                                ref CGbParas.m_startX, ref CGbParas.m_startY, ref tmpZ);
                            Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar,
                                tmpXMax, tmpYMax, 0,
                                ref CGbParas.m_mostX, ref CGbParas.m_mostY, ref tmpZ);

                            // Screen width is matched to the span of Y and screen height to the
                            // span of X. Example: a Y span of 2400 over a width of 240 gives 10,
                            // and an X span of 1500 over a height of 300 gives 5. The larger
                            // value, 10, times 4500 makes a scale of 45000.
                            double newDisOfX = Math.Abs(CGbParas.m_mostY - CGbParas.m_startY) / this.picWork.Width;
                            double newDisOfY = Math.Abs(CGbParas.m_mostX - CGbParas.m_startX) / this.picWork.Height;
                            double newScale = Math.Max(newDisOfX, newDisOfY) * 4500;
                            // A scale of 0.5 or less puts back every saved extent and the convert
                            // parameters. m_dScale and the centre were not changed in that case.
                            if (newScale > 0.5)
                            {
                                CGbParas.m_dScale = newScale;
                                // The new centre is the midpoint of the projected extents.
                                CGbParas.m_dCenterX = (CGbParas.m_startX + CGbParas.m_mostX) * 0.5;
                                CGbParas.m_dCenterY = (CGbParas.m_startY + CGbParas.m_mostY) * 0.5;
                            }
                            else
                            {
                                CGbParas.m_edgeBox = oldEdgeBox;
                                CGbParas.m_ConvertParams = oldCoord;
                                CGbParas.m_startX = old_StartX;
                                CGbParas.m_startY = old_StartY;
                                CGbParas.m_mostX = old_MostX;
                                CGbParas.m_mostY = old_MostY;
                            }
                        }

                    }
                    else if (result == DialogResult.No)
                    {
                        FrmReNewCoordFileName frnName = new FrmReNewCoordFileName();
                        if (frnName.ShowDialog() == DialogResult.OK)
                        {
                            // fileName came from GetFileName, so dirIndex is normally -1 and
                            // pathOldName holds no directory. The new name is then just the text
                            // typed plus ".dam".
                            string OldCoordName = fileName.Substring(0, fileName.LastIndexOf("."));
                            int dirIndex = OldCoordName.LastIndexOf("\\");
                            string pathOldName = OldCoordName.Substring(0, dirIndex + 1);
                            string pathCoorName = pathOldName + frnName.txtNewCoord.Text + ".dam";
                            string newFileName = CGbParas.coorDirecty + @"\" + pathCoorName;
                            // If the new name does not exist yet, the project file is copied under
                            // the new name into the work folder's Coordinate directory, the old
                            // one is deleted, and m_damPath is switched to it. The new file is
                            // then copied into the coordinate directory. If the name is already
                            // taken, no file is moved and the datum is loaded from the existing
                            // file.
                            if (!File.Exists(newFileName))
                            {
                                string newPrjDam = CGbParas.m_workPath + @"\Coordinate\" +
                                    pathOldName + frnName.txtNewCoord.Text + ".dam";
                                File.Copy(CGbParas.m_damPath, newPrjDam);
                                File.Delete(CGbParas.m_damPath);
                                CGbParas.m_damPath = newPrjDam;
                                File.Copy(newPrjDam, newFileName);
                            }
                            FrmMainForm.css = new FrmCoorSystem();
                            if (FrmMainForm.css.coordSetCE1.LoadDatum(pathOldName + frnName.txtNewCoord.Text))
                            {
                                // The datum parameters are cloned, so CGbParas keeps its own copy
                                // apart from the settings form's object.
                                CGbParas.m_DatumPar = (QUADATIA.CoordLib.QUADATIADatumPar)FrmMainForm.css.coordSetCE1.datumPar.Clone();
                                CGbParas.m_TempPar = FrmMainForm.css.coordSetCE1.tempPar;
                            }
                        }
                        frnName.Dispose();
                    }
                }
            }
            ft.btnDic.Visible = true;
            RegisterGpsEvents();
        }

        /// <summary>
        /// With a Yes result, every detail point's B/L/H is projected again with the current datum
        /// and written back to x/y/z, and the detail file is rewritten. Other results leave the
        /// points unchanged.
        /// </summary>
        private void renewDtl(DialogResult result, bool sep)
        {
            try
            {
                if (result == DialogResult.Yes)
                {
                    double tx = 0;
                    double ty = 0;
                    double tz = 0;
                    // tx, ty and tz are reused for each point, so the values written back are the
                    // ones just filled by BLHtoxyh.
                    for (int i = 0; i < this.m_dtlLyr.m_dwDtl.Count; i++)
                    {
                        Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar,
                        this.m_dtlLyr.m_dwDtl[i].dtlB, this.m_dtlLyr.m_dwDtl[i].dtlL,
                        this.m_dtlLyr.m_dwDtl[i].dtlH, ref tx, ref ty, ref tz);
                        this.m_dtlLyr.m_dwDtl[i].dtlx = tx;
                        this.m_dtlLyr.m_dwDtl[i].dtly = ty;
                        // The height is stored as a float, so it can lose precision compared with
                        // the double returned.
                        this.m_dtlLyr.m_dwDtl[i].dtlz = (float)tz;

                    }
                    // The file is rewritten only after the whole loop. An exception part-way
                    // leaves earlier points updated in memory, but the file is not rewritten.
                    this.renewDtlFile();
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
