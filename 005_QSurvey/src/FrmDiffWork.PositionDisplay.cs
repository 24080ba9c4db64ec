/*
 * Turns one GPS fix into on-screen status, track records, stake-out guidance and map drawing for
 * the survey form. The fix's solution type is written to the shared CGbParas settings. When
 * coordinate parameters are loaded, the fix is projected to plane x/y/h and checked by
 * judgeFlypoint. That result decides whether epoch track points are recorded and whether the
 * drawing section runs at all. Most state lives in CGbParas static fields and form fields, such as
 * the track accumulator, the 200-sample GPS buffer, the view extent and the auto-record counters.
 * Those fields carry over from one call to the next, so the order of fixes matters.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using ZenroLor;
using CSharpAlgorithmLib;
using Microsoft.WindowsCE.Forms;
using QUADATIA.Tilt;
using System.IO;

namespace QSurvey
{
    public partial class FrmDiffWork : Form
    {
        /// <summary>
        /// Runs once per received fix. The sections always run in the same order: solution type,
        /// projection and judgement, track recording, label refresh, solution icon and correction
        /// age, then drawing. Any exception in any section is caught and dropped, so a failing fix
        /// leaves the remaining labels and drawing of that call unchanged.
        /// </summary>
        private void UpdateUIPosition(QUADATIA.CommunicationLibrary.GpsPoint m)
        {
            try
            {
                // Defaults to true, so when no coordinate parameters are loaded the judgement is
                // skipped and track recording still runs.
                bool gpsUsedForJudge = true;

                #region  基本SSSS

                // Only the first element of TrackNum is shown as the satellite count.
                m_svUsedNum = m.TrackNum[0];
                lblSate.Text = m_svUsedNum.ToString();

                #region 接收机级别

                // Maps the receiver position type onto the shared solution type before the track
                // section reads it. Float is mapped to Init, so it is treated like no solution.
                // The same mapping is repeated further down together with the icon update.
                if (m.PositionType == QUADATIA.GpsPositionType.Init)
                {
                    CGbParas.m_solType = SOLType.Init;
                }

                if (m.PositionType == QUADATIA.GpsPositionType.Single)
                {
                    CGbParas.m_solType = SOLType.Single;
                }

                if (m.PositionType == QUADATIA.GpsPositionType.RTD)
                {
                    CGbParas.m_solType = SOLType.RTD;
                }

                // Exactly one branch can match because PositionType holds a single value, so
                // mixing separate ifs with an else-if chain still gives a one-to-one mapping.
                if (m.PositionType == QUADATIA.GpsPositionType.FloatRTK)
                {
                    CGbParas.m_solType = SOLType.RTKFloat;
                }
                else if (m.PositionType == QUADATIA.GpsPositionType.WAAS)
                {
                    CGbParas.m_solType = SOLType.WAAS;
                }
                else if (m.PositionType == QUADATIA.GpsPositionType.Int)
                {
                    CGbParas.m_solType = SOLType.RTKInt;
                }
                else if (m.PositionType == QUADATIA.GpsPositionType.Fix)
                {
                    CGbParas.m_solType = SOLType.FixPos;
                }
                else if (m.PositionType == QUADATIA.GpsPositionType.Float)
                {
                    CGbParas.m_solType = SOLType.Init;
                }
                #endregion

                // getCoordParas gates every plane-coordinate use. When it is false, m_dX, m_dY and
                // m_dZ keep their values from an earlier fix, and the drawing section further down
                // is skipped.
                if (getCoordParas)
                {
                    // Projects with the receiver height as given, before the antenna-height
                    // subtraction that is applied later to m_dH.
                    QUADATIA.CoordLib.Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, m.Blh84.B, m.Blh84.L, m.Blh84.H, ref m_dX, ref m_dY, ref m_dZ);

                    // Stores the judgement in m_haveJudgedOK so the drawing section can read it.
                    // It is cleared again at the end of that section, so every fix needs a fresh
                    // judgement.
                    gpsUsedForJudge = m_haveJudgedOK = judgeFlypoint();
                }
                #endregion

                #region 记录点

                // Track recording needs both a layer list and a fix that passed the judgement.
                if (CGbParas.m_LyrStatus != null) {
                    if (gpsUsedForJudge)    {
                        for (int k = 0; k < CGbParas.m_LyrStatus.Count; k++) {
                            // Only the first layer whose feature name matches the epoch-point mark
                            // is handled. The loop breaks after it whether or not that layer is
                            // editable.
                            if (CGbParas.m_LyrStatus[k].feaName == QSurvey.Properties.Resources.epochPntMark)	{
                                if (!CGbParas.m_LyrStatus[k].bEdt)	{
                                    break;
                                }
                                // Time-based tracking is delegated to GpsTrackByTime.
                                // Distance-based tracking also requires m_bHaveFile.
                                if (CGbParas.m_TrackType == GPSTrackType.Time) {
                                    GpsTrackByTime();
                                } else if (CGbParas.m_TrackType == GPSTrackType.Distance && m_bHaveFile) {
                                    // The first fix only seeds the reference point and adds no
                                    // distance, so one fix is always needed before anything
                                    // accumulates.
                                    if (m_GPSLastPoint == null) {
                                        m_GPSLastPoint = new XCoord();
                                        m_GPSLastPoint.X = m.Blh84.B;
                                        m_GPSLastPoint.Y = m.Blh84.L;
                                        m_GPSLastPoint.H = Convert.ToSingle(m.Blh84.H) - CGbParas.sdata.m_AnteH;
                                    } else    {
                                        // Both the current and the previous point are projected
                                        // with the antenna height removed. Only their horizontal
                                        // separation counts toward the track distance.
                                        double x1 = 0, y1 = 0, z1 = 0;
                                        double x2 = 0, y2 = 0, z2 = 0;
                                        QUADATIA.CoordLib.Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, m.Blh84.B, m.Blh84.L, m.Blh84.H-CGbParas.sdata.m_AnteH, ref x1, ref y1, ref z1);
                                        QUADATIA.CoordLib.Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, m_GPSLastPoint.X, m_GPSLastPoint.Y, m_GPSLastPoint.H, ref x2, ref y2, ref z2);
                                        // Squared planar distance. For example, offsets of 3 and 4
                                        // metres give 25 here and add 5 to the running total.
                                        double dis = (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2);
                                        m_GPSTrackDistance += Math.Sqrt(dis);
                                        m_GPSLastPoint.X = m.Blh84.B;
                                        m_GPSLastPoint.Y = m.Blh84.L;
                                        m_GPSLastPoint.H = Convert.ToSingle(m.Blh84.H) - CGbParas.sdata.m_AnteH;
                                        // Distance accumulates across fixes until it reaches the
                                        // configured spacing. With a spacing of 5 and steps of 2
                                        // m, the totals are 2, 4 and 6, and the point is recorded
                                        // on the third step.
                                        if (m_GPSTrackDistance >= CGbParas.m_dTrackFrequency)
                                        {
                                            // The accumulator is reset to zero rather than reduced
                                            // by the spacing, so any overshoot is dropped. In the
                                            // example above, 1 m is lost.
                                            m_GPSTrackDistance = 0;
                                            m_GPSLastPoint.X = m.Blh84.B;
                                            m_GPSLastPoint.Y = m.Blh84.L;
                                            m_GPSLastPoint.H = Convert.ToSingle(m.Blh84.H) - CGbParas.sdata.m_AnteH;

                                            // Date and time come from the form fields m_date and
                                            // m_time, not from the fix passed in.
                                            m_GPSTrack_GPSInfo.GPSData = m_date;
                                            m_GPSTrack_GPSInfo.GPSTime = m_time;

                                            // Numeric codes stored with the track point. Init and
                                            // Float share code 0.
                                            switch (m.PositionType) {
                                                case (QUADATIA.GpsPositionType.Init):
                                                    m_GPSTrack_GPSInfo.SolType = 0;
                                                    break;
                                                case (QUADATIA.GpsPositionType.Single):
                                                    m_GPSTrack_GPSInfo.SolType = 1;
                                                    break;
                                                case (QUADATIA.GpsPositionType.RTD):
                                                    m_GPSTrack_GPSInfo.SolType = 2;
                                                    break;
                                                case (QUADATIA.GpsPositionType.Int):
                                                    m_GPSTrack_GPSInfo.SolType = 3;
                                                    break;
                                                case (QUADATIA.GpsPositionType.FloatRTK):
                                                    m_GPSTrack_GPSInfo.SolType = 4;
                                                    break;
                                                case (QUADATIA.GpsPositionType.Fix):
                                                    m_GPSTrack_GPSInfo.SolType = 5;
                                                    break;
                                                case (QUADATIA.GpsPositionType.WAAS):
                                                    m_GPSTrack_GPSInfo.SolType = 6;
                                                    break;
                                                case (QUADATIA.GpsPositionType.Float):
                                                    m_GPSTrack_GPSInfo.SolType = 0;
                                                    break;
                                            }
                                            // Code 0 (Init or Float) suppresses the track point,
                                            // although the distance accumulator was already reset
                                            // above.
                                            if (m_GPSTrack_GPSInfo.SolType != 0)
                                            {
                                                m_GPSTrack_Coord.X = m.Blh84.B;
                                                m_GPSTrack_Coord.Y = m.Blh84.L;
                                                m_GPSTrack_Coord.H = Convert.ToSingle(m.Blh84.H) - CGbParas.sdata.m_AnteH;
                                                m_GPSTrack_Coord.gpsInfo = m_GPSTrack_GPSInfo;

                                                // Project name is the folder that holds the work
                                                // path. For example, root/proj/A/work.dat gives "A".
                                                m_MyReceivedGPSCoordArg.PrjName = Path.GetFileNameWithoutExtension(Path.GetDirectoryName(CGbParas.m_workPath));
                                                
                                                // A user name is attached only when GIS data upload
                                                // is switched on; otherwise it is empty.
                                                if (CGbParas.m_IsUpGISData)    {
                                                    m_MyReceivedGPSCoordArg.UserName = FrmMainForm.gprsSet.m_UserName;
                                                } else   {
                                                    m_MyReceivedGPSCoordArg.UserName = "";
                                                }
                                                m_MyReceivedGPSCoordArg.gpsCoord = m_GPSTrack_Coord;
                                                m_GPSTracker.AddGPSCoord(m_MyReceivedGPSCoordArg);                                                
                                            }
                                        }
                                    }
                                }
                                // Stops at the first matching layer after handling it.
                                break;
                            }
                        }
                    }
                }
                #endregion

                #region 基本

                // Geodetic position used by the label refresh and the auto-centre test. The height
                // is reduced by the antenna height.
                m_dB = m.Blh84.B;
                m_dL = m.Blh84.L;
                // Height goes through a single-precision conversion before the antenna height is
                // subtracted, so it carries float precision.
                m_dH = Convert.ToSingle(m.Blh84.H) - CGbParas.sdata.m_AnteH;
                dxrms=m.XRms  ;
	            dyrms=m.YRms  ;
	            dhrms=m.HRms  ;

                // Geodetic values are shown unless plane coordinates are switched on and a file is
                // loaded. In that case the drawing section writes x/y/h into the same labels
                // instead.
                if (!coorSwitch || fileNum == 0)
                {
                    if (CGbParas.sdata._blhtype == BLHType.DDMMSS)
                    {
                        dms.Radian = m_dB;
                        lblBVa.Text = dms.ToString(CDms.StringType.DD_MM_SS, true, true);
                        dms.Radian = m_dL;
                        lblLVa.Text = dms.ToString(CDms.StringType.DD_MM_SS, true, false);

                    }
                    else if (CGbParas.sdata._blhtype == BLHType.DDFF)
                    {
                        dms.Radian = m_dB;
                        lblBVa.Text = dms.ToString(CDms.StringType.DDMM_MM, true, true);
                        dms.Radian = m_dL;
                        lblLVa.Text = dms.ToString(CDms.StringType.DDMM_MM, true, false);

                    }
                    else if (CGbParas.sdata._blhtype == BLHType.DD)
                    {
                        // Radians to decimal degrees with eight decimals. For example, 0.5 rad
                        // gives 28.64788976.
                        double B_DD = m_dB * 180.0 / Math.PI;
                        lblBVa.Text = B_DD.ToString("0.00000000");
                        
                        double L_DD = m_dL * 180.0 / Math.PI;
                        lblLVa.Text = L_DD.ToString("0.00000000");
                    }

                    lblHVa.Text = m_dH.ToString();            
                    // The prefix text depends on the culture name. The E/N/H RMS values are
                    // formatted with three decimals either way.
                    if (System.Globalization.CultureInfo.CurrentCulture.CompareInfo.Name == "zh-CN")
                    {
                        lblDis.Text = "精度:H" + dhrms.ToString("0.000");
                        lblDelx.Text = "E" + dxrms.ToString("0.000");
                        lblDely.Text = "N" + dyrms.ToString("0.000");
                    }
                    else
                    {
                        lblDis.Text = "RMS:H" + dhrms.ToString("0.000");
                        lblDelx.Text = "E" + dxrms.ToString("0.000");
                        lblDely.Text = "N" + dyrms.ToString("0.000");
                    }
                }

                #region
                // Sets the solution type a second time and also updates the solution icon and
                // m_solLimitOrd. The ranks are Single 0, WAAS 1, RTD 2, RTK float 3 and RTK int 4.
                // Init, Fix and Float leave m_solLimitOrd unchanged.
                if (m.PositionType == QUADATIA.GpsPositionType.Init)
                {
                    CGbParas.m_solType = SOLType.Init;
                    pic_Sol.Image = global::QSurvey.Properties.Resources.solInit;
                }

                if (m.PositionType == QUADATIA.GpsPositionType.Single)
                {
                    CGbParas.m_solType = SOLType.Single;
                    m_solLimitOrd = 0;
                    pic_Sol.Image = global::QSurvey.Properties.Resources.solSingle;
                }

                if (m.PositionType == QUADATIA.GpsPositionType.RTD)
                {
                    CGbParas.m_solType = SOLType.RTD;
                    m_solLimitOrd = 2;
                    pic_Sol.Image = global::QSurvey.Properties.Resources.solRTD;
                }

                if (m.PositionType == QUADATIA.GpsPositionType.FloatRTK)
                {
                    CGbParas.m_solType = SOLType.RTKFloat;
                    m_solLimitOrd = 3;
                    pic_Sol.Image = global::QSurvey.Properties.Resources.solRtkFloat;
                }
                else if (m.PositionType == QUADATIA.GpsPositionType.WAAS)
                {
                    CGbParas.m_solType = SOLType.WAAS;
                    m_solLimitOrd = 1;
                    pic_Sol.Image = global::QSurvey.Properties.Resources.solWAAS;
                }
                else if (m.PositionType == QUADATIA.GpsPositionType.Int)
                {
                    pic_Sol.Image = global::QSurvey.Properties.Resources.solRtkInt;
                    CGbParas.m_solType = SOLType.RTKInt;
                    m_solLimitOrd = 4;
                }
                else if (m.PositionType == QUADATIA.GpsPositionType.Fix)
                {
                    pic_Sol.Image = global::QSurvey.Properties.Resources.solFix;
                    CGbParas.m_solType = SOLType.FixPos;
                }
                else if (m.PositionType == QUADATIA.GpsPositionType.Float)
                {
                    CGbParas.m_solType = SOLType.Init;
                    pic_Sol.Image = global::QSurvey.Properties.Resources.solInit;
                }
                #endregion

                // Correction age comes from the fix's log field. Below 11 it is shown in black,
                // from 11 up to 100 in red, and from 100 upward as "****". For example, 12.34 is
                // shown as "12.3" in red.
                m_age = m.log;
                if (m_age < 100)
                {
                    if (m_age < 11)
                    {
                        this.lblAge.ForeColor = Color.Black;
                    }
                    else
                    {
                        this.lblAge.ForeColor = Color.Red;
                    }
                    lblAge.Text = m_age.ToString("0.0");
                }
                else
                    lblAge.Text = "****";

                #endregion

                #region 写图

                // Every drawing step needs coordinate parameters and a fix that passed the
                // judgement in this same call.
                if (getCoordParas)
                {
                    if (m_haveJudgedOK)
                    {
                        #region 写坐标

                        // Plane coordinates are rounded to millimetres for display.
                        if (coorSwitch)
                        {
                            double x = Math.Round(m_dX, 3);
                            double y = Math.Round(m_dY, 3);
                            double h = Math.Round(m_dZ, 3);
                            if (System.Globalization.CultureInfo.CurrentCulture.CompareInfo.Name == "zh-CN")
                            {
                                this.lblBVa.Text = "X:" + x.ToString();
                                this.lblLVa.Text = "Y:" + y.ToString();
                                this.lblHVa.Text = "H:" + h.ToString();
                            }
                            else
                            {
                                string strN = string.Empty;
                                string strE = string.Empty;
                                // Outside the Chinese culture, the axis prefixes swap with the
                                // datum's North and Eath flags. If m_TempPar is null, the first
                                // label gets "E:" and the second "N:".
                                if (CGbParas.m_TempPar == null || CGbParas.m_DatumPar.PPs.North)
                                {
                                    strN = "E:";
                                }
                                else
                                {
                                    strN = "N:";
                                }
                                if (CGbParas.m_TempPar == null || CGbParas.m_DatumPar.PPs.Eath)
                                {
                                    strE = "N:";
                                }
                                else
                                {
                                    strE = "E:";
                                }
                                this.lblBVa.Text = strN + x.ToString();
                                this.lblLVa.Text = strE + y.ToString();
                                this.lblHVa.Text = "H:" + h.ToString();
                            }
                        }

                        #endregion

                        #region 得到放样点的时候给出文字提示

                        // A fixed-position solution only loads the box from the position file,
                        // once, and skips the live-sample, stake-out and file-writing steps.
                        if (CGbParas.m_solType == SOLType.FixPos)    {
                            // Requires exactly one loaded file, a view not yet set, and an
                            // existing position file. m_bGetBoxByFile makes getBoxbyFile run at
                            // most once.
                            if (fileNum == 1 && !CGbParas.getCurent && File.Exists(m_posPath)) {
                                if (!m_bGetBoxByFile)  {
                                    getBoxbyFile();
                                    m_bGetBoxByFile = true;
                                }
                                CGbParas.getCurent = true;
                            }
                        }
                        else {
                            // Live sample holding both geodetic and plane coordinates for the GPS
                            // layer.
                            CDwGps sampleGPS = new CDwGps();
                            sampleGPS.GpsB = m_dB;
                            sampleGPS.GpsL = m_dL;
                            sampleGPS.GpsH = m_dH;
                            sampleGPS.Gpsx = m_dX;
                            sampleGPS.Gpsy = m_dY;
                            sampleGPS.Gpsh = Convert.ToSingle(m_dZ);

                            // Keeps a rolling buffer: once a 201st sample is added the oldest is
                            // dropped, so at most 200 remain.
                            m_gpsLyr.m_dwGps.Add(sampleGPS);
                            if (m_gpsLyr.m_dwGps.Count > 200)  {
                                m_gpsLyr.m_dwGps.RemoveAt(0);
                            }

                            #region

                            // The view extent is built once, until getCurent is cleared elsewhere.
                            // It is centred on the oldest buffered sample, which on the first pass
                            // is the current one.
                            if (!CGbParas.getCurent)   {
                                CGbParas.m_dCenterX = m_gpsLyr.m_dwGps[0].Gpsx;
                                CGbParas.m_dCenterY = m_gpsLyr.m_dwGps[0].Gpsy;

                                #region

                                // Half-extent per pixel from the map scale. For example, a scale
                                // of 1000 gives about 0.1111, so a 300-pixel-high picture spans
                                // about 33.3 units on each side of the centre along x.
                                double dScale = CGbParas.m_dScale * 0.00022222222222222223 * 0.5;
                                CGbParas.m_startX = CGbParas.m_dCenterX - dScale * picWork.Height;
                                CGbParas.m_startY = CGbParas.m_dCenterY - dScale * picWork.Width;
                                // Reflecting the start corner through the centre gives the
                                // opposite corner, so the box is symmetric around the centre.
                                CGbParas.m_mostX = 2.0 * CGbParas.m_dCenterX - CGbParas.m_startX;
                                CGbParas.m_mostY = 2.0 * CGbParas.m_dCenterY - CGbParas.m_startY;
                                #endregion

                                double xmin = 0;
                                double xmax = 0;
                                double ymin = 0;
                                double ymax = 0;

                                double hNull = 0 ;
                                // Both corners are converted back to geodetic because the edge box
                                // and the auto-centre test work in B/L.
                                QUADATIA.CoordLib.Coord.xyhtoBLH(CGbParas.m_DatumPar, CGbParas.m_TempPar,
                                    CGbParas.m_startX, CGbParas.m_startY, 0, ref xmin, ref ymin, ref hNull);
                                QUADATIA.CoordLib.Coord.xyhtoBLH(CGbParas.m_DatumPar, CGbParas.m_TempPar,
                                    CGbParas.m_mostX, CGbParas.m_mostY, 0, ref xmax, ref ymax, ref hNull);

                                // Clamp limits in radians: latitude to plus or minus half pi and
                                // longitude to plus or minus pi.
                                double high_xmin = -0.5 * Math.PI;
                                double high_ymin = -Math.PI;
                                double high_xmax = -high_xmin;
                                double high_ymax = -high_ymin;

                                // Keeps the geodetic box inside valid latitude and longitude
                                // ranges before it is mapped to the picture.
                                CGbParas.m_edgeBox.Xmin = Math.Max(high_xmin, xmin);
                                if (xmax > high_xmax) {
                                    CGbParas.m_edgeBox.Xmax = high_xmax;
                                }
                                else {
                                    CGbParas.m_edgeBox.Xmax = xmax;
                                }
                                CGbParas.m_edgeBox.Ymin = Math.Max(high_ymin, ymin);
                                if (ymax > high_ymax)  {
                                    CGbParas.m_edgeBox.Ymax = high_ymax;
                                }
                                else   {
                                    CGbParas.m_edgeBox.Ymax = ymax;
                                }

                                // Derives the transform from the geodetic box to picture pixels
                                // that later drawing relies on.
                                CGbParas.m_ConvertParams = VectorLayer.GetConvertParams(CGbParas.m_edgeBox,
                                    new EdgeBox((double)0, (double)0, (double)picWork.Width, (double)picWork.Height));

                                // Marks the view as set so later fixes keep this extent.
                                CGbParas.getCurent = true;
                            }
                            #endregion

                            #region 放样点实时点之间
                            // Stake-out guidance runs when any of the three goal or line-stake
                            // menus is checked.
                            if (menuGoal.Checked || menu_Goal.Checked || this.menuItemLineStake.Checked) {
                                // A target with zero B or L counts as not set, and the guidance
                                // labels are cleared in that case.
                                if (Math.Abs(CGbParas.m_cursltB) > 1e-12 && Math.Abs(CGbParas.m_cursltL) > 1e-12) {
                                    double cursltDx = m_dX - CGbParas.m_cursltX;
                                    double cursltDy = m_dY - CGbParas.m_cursltY;

                                    double cursltDis = Math.Sqrt(cursltDx * cursltDx + cursltDy * cursltDy);
                                    // Closeness levels for stake-out: 2 below the stake precision,
                                    // 1 below the near-precision distance, and 0 otherwise. With
                                    // 0.05 and 1.0, a distance of 0.3 gives 1.
                                    if (cursltDis < CGbParas.sdata.m_stakeNtPre)  {
                                        if (cursltDis < CGbParas.sdata.m_stakePre)   {
                                            stakeSta = 2;
                                        }
                                        else   {
                                            stakeSta = 1;
                                        }
                                    }
                                    else  {
                                        stakeSta = 0;
                                    }

                                    // Math.Round rounds halves to even by default, so 0.25 becomes
                                    // 0.2.
                                    cursltDis = Math.Round(cursltDis, 1);

                                    // m_LnStk 1 means point stake-out: the distance to the target
                                    // is shown, plus the north/south and east/west offsets, each
                                    // rounded to 0.1.
                                    if (m_LnStk == 1)  {
                                        lblDis.Text = QSurvey.Properties.Resources.DiffWork_Goal + cursltDis.ToString();

                                        // The sign of the offset (current minus target) picks the
                                        // direction text and only the magnitude is shown. For
                                        // example, -1.26 selects the North text with 1.3.
                                        if (cursltDx < 0) {
                                            cursltDx = Math.Abs(cursltDx);
                                            cursltDx = Math.Round(cursltDx, 1);
                                            lblDelx.Text = QSurvey.Properties.Resources.DiffWork_North + cursltDx.ToString();
                                        }
                                        else  {
                                            cursltDx = Math.Round(cursltDx, 1);
                                            lblDelx.Text = QSurvey.Properties.Resources.DiffWork_South + cursltDx.ToString();
                                        }
                                        if (cursltDy < 0) {
                                            cursltDy = Math.Abs(cursltDy);
                                            cursltDy = Math.Round(cursltDy, 1);
                                            lblDely.Text = QSurvey.Properties.Resources.DiffWork_East + cursltDy.ToString();
                                        }
                                        else {
                                            cursltDy = Math.Round(cursltDy, 1);
                                            lblDely.Text = QSurvey.Properties.Resources.DiffWork_West + cursltDy.ToString();
                                        }
                                    }
                                    else if (m_LnStk == 0) {
                                        // Perpendicular distance from the current point to the
                                        // stake line, rounded to centimetres.
                                        double lnDis = Geometry.Point2LineDistance(CGbParas.myLine, new MyPoint(m_dX, m_dY));
                                        lnDis = Math.Round(lnDis, 2);
                                        
                                        // With direction-by-compass set, the line distance is
                                        // shown together with the N/S and E/W offsets to the
                                        // target.
                                        if (CGbParas.sdata.m_stakeByESWN) {
                                            lblDis.Text = QSurvey.Properties.Resources.DiffWork_Distance + lnDis.ToString();

                                            if (cursltDx < 0) {
                                                cursltDx = Math.Abs(cursltDx);
                                                cursltDx = Math.Round(cursltDx, 1);
                                                lblDelx.Text = QSurvey.Properties.Resources.DiffWork_North + cursltDx.ToString();
                                            }
                                            else {
                                                cursltDx = Math.Round(cursltDx, 1);
                                                lblDelx.Text = QSurvey.Properties.Resources.DiffWork_South + cursltDx.ToString();
                                            }
                                            if (cursltDy < 0) {
                                                cursltDy = Math.Abs(cursltDy);
                                                cursltDy = Math.Round(cursltDy, 1);
                                                lblDely.Text = QSurvey.Properties.Resources.DiffWork_East + cursltDy.ToString();
                                            }
                                            else  {
                                                cursltDy = Math.Round(cursltDy, 1);
                                                lblDely.Text = QSurvey.Properties.Resources.DiffWork_West + cursltDy.ToString();
                                            }
                                        }
                                        else {
                                            // Otherwise only the side of the line is shown: 0
                                            // means on the line, 1 left and -1 right. Any other
                                            // return value leaves the label unchanged.
                                            int stsWk1 = SideOfLine(CGbParas.sdata.m_X, CGbParas.sdata.m_Y, CGbParas.sdata.m_X2, CGbParas.sdata.m_Y2, m_dX, m_dY);
                                            if (stsWk1 == 0) {
                                                lblDelx.Text = QSurvey.Properties.Resources.DiffWork_OnLine;
                                            }
                                            else if (stsWk1 == 1) {
                                                lblDelx.Text = QSurvey.Properties.Resources.DiffWork_GoLeft + lnDis.ToString();
                                            }
                                            else if (stsWk1 == -1) {
                                                lblDelx.Text = QSurvey.Properties.Resources.DiffWork_ToRight + lnDis.ToString();
                                            }
                                        }
                                    }

                                    if (m_LnStk == 0) {
                                        // Builds the perpendicular through the current point and
                                        // intersects it with the stake line to get the foot point.
                                        CGbParas.myVerLine = Geometry.PlumbLine(CGbParas.myLine, new MyPoint(m_dX, m_dY));

                                        // The foot point is stored in form fields so it stays
                                        // available after this call.
                                        MyPoint Curtate = Geometry.LineIntersect(CGbParas.myLine, CGbParas.myVerLine);	//列上的垂点
                                        m_curtateX = Curtate.X;
                                        m_curtateY = Curtate.Y;

                                        // Without compass mode, the along-line guidance shows the
                                        // distance from the target to the foot point. The label
                                        // text is Backward or Forward depending on whether the
                                        // current point or the foot point is farther from (m_X2,
                                        // m_Y2).
                                        if (!CGbParas.sdata.m_stakeByESWN) {
                                            double Curtatecurdz = CGbParas.m_cursltX - m_curtateX;
                                            double Curtatecurdx = CGbParas.m_cursltY - m_curtateY;
                                            double cursltDiss = Math.Sqrt(Curtatecurdz * Curtatecurdz + Curtatecurdx * Curtatecurdx);
                                            cursltDiss = Math.Round(cursltDiss, 1);

                                            //垂点与起点距离
                                            double Curtatecurdz1 = CGbParas.sdata.m_X2 - m_curtateX;
                                            double Curtatecurdx1 = CGbParas.sdata.m_Y2 - m_curtateY;
                                            double cursltDiss1 = Math.Sqrt(Curtatecurdz1 * Curtatecurdz1 + Curtatecurdx1 * Curtatecurdx1);

                                            //实测点与起点距离
                                            double Curtatecurdz2 = CGbParas.sdata.m_X2 - m_dX;
                                            double Curtatecurdx2 = CGbParas.sdata.m_Y2 - m_dY;
                                            double cursltDiss2 = Math.Sqrt(Curtatecurdz2 * Curtatecurdz2 + Curtatecurdx2 * Curtatecurdx2);
                                            if (cursltDiss2 > cursltDiss1)
                                            {
                                                lblDely.Text = QSurvey.Properties.Resources.DiffWork_Backward + cursltDiss.ToString();
                                            }
                                            else
                                            {
                                                lblDely.Text = QSurvey.Properties.Resources.DiffWork_Forward + cursltDiss.ToString();
                                            }
                                            // The distance label is cleared in this mode because
                                            // the guidance is carried by lblDelx and lblDely.
                                            lblDis.Text = "";
                                        }
                                    }
                                }
                                else  {
                                    // A target that is not set clears all three guidance labels.
                                    lblDelx.Text = "";
                                    lblDely.Text = "";
                                    lblDis.Text = "";
                                }
                            }
                            #endregion

                            #region 碎部、停止放样
                            else if (CGbParas.m_QType == GpsCommon.QType.Detail || CGbParas.m_QType == GpsCommon.QType.KeepRecordPoint)
                            {
                                // Detail or record-point modes show the last clicked point's
                                // coordinates. For example, 7 is shown as "7.0" and 12.3 as
                                // "12.3".
                                lblDelx.Text = m_dClickPtX.ToString("0.0#");
                                lblDely.Text = m_dClickPtY.ToString("0.0#");
                                lblDis.Text = "";
                            }
                            else
                            {

                                // In all other modes, the labels fall back to the RMS precision
                                // display.
                                if (System.Globalization.CultureInfo.CurrentCulture.CompareInfo.Name == "zh-CN")
                                {
                                    lblDis.Text = "精度:H" + dhrms.ToString("0.000");
                                    lblDelx.Text = "E" + dxrms.ToString("0.000");
                                    lblDely.Text = "N" + dyrms.ToString("0.000");
                                }
                                else
                                {
                                    lblDis.Text = "RMS:H" + dhrms.ToString("0.000");
                                    lblDelx.Text = "E" + dxrms.ToString("0.000");
                                    lblDely.Text = "N" + dyrms.ToString("0.000");
                                }
                            }
                            #endregion

                            #region 记和画

                            // The current B,L is written once to the position file, overwriting
                            // its contents, and m_getPos blocks later writes.
                            if (m_getPos == false)
                            {
                                if (!File.Exists(m_posPath))
                                {
                                    FileStream fs = File.Create(m_posPath);
                                    fs.Close();
                                }

                                // The file holds a single "B,L" line, encoded with the system
                                // default code page.
                                using (StreamWriter sw = new StreamWriter(m_posPath, false, Encoding.Default))
                                {
                                    sw.WriteLine(m_dB.ToString() + "," + m_dL.ToString());
                                    m_getPos = true;
                                }
                            }

                            #endregion
                        }
                        #endregion

                        // Auto-recording needs both flags set and works by distance or by time.
                        if (_autoRec && autoOk)   {
                            if (autoType == AutoType.autoDis)	{
                                if (autoDis)  {
                                    // A fixed-position solution returns here, before
                                    // auto-centring, myDraw and the reset of m_haveJudgedOK.
                                    if (CGbParas.m_solType == SOLType.FixPos)  {
                                        return;
                                    }
                                    double curentdz = 0;
                                    double curentdx = 0;
                                    double curentDiss = 0;
                                    int n = 0;

                                    // The reference point is the last temporary coordinate, or the
                                    // last detail point when the details menu is checked. With an
                                    // empty list the distance stays 0, so a point is added only if
                                    // the step is 0 or less.
                                    if (!menuDetails.Checked)   {
                                        n = TempCoor.Count;
                                        if (n > 0) {
                                            curentdz = TempCoor[n - 1].tempX - m_dX;
                                            curentdx = TempCoor[n - 1].tempY - m_dY;
                                            curentDiss = Math.Sqrt(curentdz * curentdz + curentdx * curentdx);
                                        }
                                    }
                                    else {
                                        n = m_dtlLyr.m_dwDtl.Count;
                                        if (n > 0) {
                                            curentdz = m_dtlLyr.m_dwDtl[n - 1].dtlx - m_dX;
                                            curentdx = m_dtlLyr.m_dwDtl[n - 1].dtly - m_dY;
                                            curentDiss = Math.Sqrt(curentdz * curentdz + curentdx * curentdx);
                                        }
                                    }
                                    // For example, a step of 2 with the last point at (100, 200)
                                    // and the current one at (101.2, 201.6) gives a distance of
                                    // 2.0, so a point is added.
                                    if (curentDiss >= _autoStep)	{
                                        gpsAddTemp(1);
                                    }
                                }
                            }
                            else if (autoType == AutoType.autoTime)	{
                                // Time mode also skips fixed-position solutions before the counter
                                // moves.
                                if (CGbParas.m_solType == SOLType.FixPos)	{
                                    return;
                                }
                                // Counts judged fixes, not seconds, so the interval depends on the
                                // fix rate.
                                m_timeRec++;
                                // The step is truncated. For example, 5.7 gives 5, so every fifth
                                // counted fix adds a point and the counter is reset.
                                int stepTime = Convert.ToInt32(Math.Floor(_autoStep));
                                if (m_timeRec == stepTime)	{
                                    gpsAddTemp(1);
                                    m_timeRec = 0;
                                }
                            }
                        }

                        // Auto-centre compares the geodetic position with the geodetic edge box
                        // built above.
                        if (CGbParas.sdata.m_autoCenter)
                        {
		                    if (m_dB < CGbParas.m_edgeBox.Xmin || m_dB > CGbParas.m_edgeBox.Xmax || 
                                m_dL < CGbParas.m_edgeBox.Ymin || m_dL > CGbParas.m_edgeBox.Ymax)
                            {
                                // Leaving the box triggers the same handler as a left click on the
                                // current-position button, with a synthetic event.
                                picCurrent_MouseUp(picCurrent, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 1));
                            }
	                    }

                        // Redraws after all state for this fix has been updated.
                        myDraw();
                    }
                    // Cleared so the next fix must pass judgeFlypoint again before it can draw.
                    m_haveJudgedOK = false;
                }

                #endregion
            }
            catch(Exception ex)
            {

            }
        }
    }
}
