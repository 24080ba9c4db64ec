/*
 * Collects survey points for the working form, either from the current satellite fix held in m_dB,
 * m_dL, m_dX, m_dY and m_dZ or from taps on the map picture, and measures the area and length of
 * polygons and lines. The button handlers picAdd_Click, picSmooth_Click and picAuto_Click call
 * gpsAddTemp. That method either records a detail point, appending it to m_dtlLyr and to a
 * tab-separated file, or fills the shared temp record and passes it to addTemp, which stores it in
 * TempCoor or PJCoors. handAddTemp does the same for screen positions, converting them through
 * m_ConvertParams. extendBox and zoom keep the shared view state in CGbParas consistent: extendBox
 * derives the edge box from centre and scale, and zoom derives centre and scale from the edge box.
 * The measuring helpers project geographic B, L, H in radians onto plane x, y before measuring.
 */
namespace QSurvey
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using CSharpAlgorithmLib.SmoothFilter;
    using CSharpAlgorithmLib.SmoothFilter.Alogrithm;
    using QUADATIA.CoordLib;
    using QUADATIA.Win32;
    using ZenroLor;

    public partial class FrmDiffWork : Form
    {
        /// <summary>
        /// Rebuilds the visible area from m_dScale and the centre. It derives the plane corners
        /// start and most, converts both to latitude and longitude, and clamps them into m_edgeBox.
        /// It then rebuilds m_ConvertParams, which maps that box onto the picture's pixel
        /// rectangle. Drawing and handAddTemp read m_ConvertParams, so this must run again after
        /// the scale, the centre or the picture size changes.
        /// </summary>
        private void extendBox()
        {
            // 0.00022222222222222223 is 1/4500, the inverse of the 4500 factor zoom() uses to
            // derive m_dScale, so both functions agree on scale.
            // Half the ground span per pixel. With m_dScale 4500 this is 4500 * (1/4500) * 0.5 =
            // 0.5, so a 320-pixel-wide picture box spans 160 units either side of the centre.
            double halfSpanPerPixel = (CGbParas.m_dScale * 0.00022222222222222223) * 0.5;
            // X is spread over the picture's height and Y over its width, the same pairing zoom
            // uses to derive the scale. With a half span of 0.5 per pixel and a height of 240,
            // startX = centerX - 120.
            CGbParas.m_startX = CGbParas.m_dCenterX - (halfSpanPerPixel * this.picWork.Height);
            CGbParas.m_startY = CGbParas.m_dCenterY - (halfSpanPerPixel * this.picWork.Width);
            // The far corner is the start corner mirrored through the centre, most = 2 * center -
            // start. For example, a centre of 1000 and a start of 880 give 1120.
            CGbParas.m_mostX = (2.0 * CGbParas.m_dCenterX) - CGbParas.m_startX;
            CGbParas.m_mostY = (2.0 * CGbParas.m_dCenterY) - CGbParas.m_startY;
            double startB = 0.0;
            double mostB = 0.0;
            double startL = 0.0;
            double mostL = 0.0;
            double height = 0.0;
            // Both corners are converted at zero height into B and L in radians. The shared height
            // output is discarded.
            Coord.xyhtoBLH(CGbParas.m_DatumPar, CGbParas.m_TempPar, CGbParas.m_startX, CGbParas.m_startY, 0.0, ref startB, ref startL, ref height);
            Coord.xyhtoBLH(CGbParas.m_DatumPar, CGbParas.m_TempPar, CGbParas.m_mostX, CGbParas.m_mostY, 0.0, ref mostB, ref mostL, ref height);
            // The limits are plus or minus pi/2 for latitude and plus or minus pi for longitude. B
            // goes into Xmin and Xmax, and L goes into Ymin and Ymax.
            double minB = -1.5707963267948966; double minL = -Math.PI;
            double maxB = 1.5707963267948966; double maxL = Math.PI;
            // Lower bounds are raised to the limit and upper bounds lowered to it. A view that
            // would reach past a pole or past longitude pi is therefore cut at the limit.
            CGbParas.m_edgeBox.Xmin = Math.Max(minB, startB);
            if (mostB > maxB) CGbParas.m_edgeBox.Xmax = maxB; else CGbParas.m_edgeBox.Xmax = mostB;

            CGbParas.m_edgeBox.Ymin = Math.Max(minL, startL);
            if (mostL > maxL) CGbParas.m_edgeBox.Ymax = maxL; else CGbParas.m_edgeBox.Ymax = mostL;

            // The target rectangle starts at pixel 0,0 and spans the picture's full width and
            // height.
            CGbParas.m_ConvertParams = VectorLayer.GetConvertParams(CGbParas.m_edgeBox, new EdgeBox(0.0, 0.0, this.picWork.Width, this.picWork.Height));
        }

        /// <summary>
        /// Computes the net area of a multi-island polygon. For each island, the outer ring is
        /// projected from B, L, H to plane x, y and its absolute area is added. Then the absolute
        /// area of each inner ring is subtracted as a hole. Taking absolute values makes the result
        /// independent of ring winding. Example: an outer ring of 100.0 with one hole of 20.0 gives
        /// 80.0. No islands gives 0. The result is rounded to 3 decimals.
        /// </summary>
        public static double GetPolygonArea(ref XArea theArea, QUADATIADatumPar datumPar, QUADATIATempPar tempPar)
        {
            // num accumulates the area. num2, num3 and num5 receive x, y and height from each
            // projection call and are reused for every point.
            double num = 0.0;
            double num2 = 0.0;
            double num3 = 0.0;
            double num5 = 0.0;
            foreach (XIsland island in theArea.Islands)
            {
                List<XCoord> points = new List<XCoord>(island.OutRing.Count);
                foreach (XCoord coord in island.OutRing)
                {
                    // The stored X and Y go in as B and L.
                    Coord.BLHtoxyh(datumPar, tempPar, coord.X, coord.Y, (double)coord.H, ref num2, ref num3, ref num5);
                    // The projected height is narrowed to float to fit the H field of XCoord.
                    points.Add(new XCoord(num2, num3, (float)num5));
                }
                // The ring-area call takes its projection options from the global
                // CGbParas.m_DatumPar, while the coordinates were projected with the datumPar
                // argument.
                num += Math.Abs(VectorLayer.GetRingArea(ref points, CGbParas.m_DatumPar.PPs.bAdd, CGbParas.m_DatumPar.PPs.Add, CGbParas.m_DatumPar.ProjModel));
                foreach (XPart part in island.InRings)
                {
                    points = new List<XCoord>(part.Points.Count);
                    foreach (XCoord coord3 in part.Points)
                    {
                        Coord.BLHtoxyh(datumPar, tempPar, coord3.X, coord3.Y, (double)coord3.H, ref num2, ref num3, ref num5);
                        points.Add(new XCoord(num2, num3, (float)num5));
                    }
                    // Holes reduce the area, again by absolute value, so a hole listed in either
                    // winding direction is subtracted.
                    num -= Math.Abs(VectorLayer.GetRingArea(ref points, CGbParas.m_DatumPar.PPs.bAdd, CGbParas.m_DatumPar.PPs.Add, CGbParas.m_DatumPar.ProjModel));
                }
            }
            // Rounded to 3 decimals, for example 80.12349 becomes 80.123.
            return Math.Round(num, 3);
        }

        /// <summary>
        /// Returns the area of the ring of points collected so far. Mode 0 reads TempCoor and any
        /// other mode reads TempCoorSecond. These points already hold plane x, y, z, so no
        /// projection is done here. The ring is closed, measured, and returned as an absolute value
        /// rounded to 3 decimals. An empty list returns 0.
        /// </summary>
        private double GetTempArea(byte mode, QUADATIADatumPar datumPar, QUADATIATempPar tempPar)
        {
            double num = 0.0;
            // The extra slot of capacity leaves room for the closing point appended below.
            List<XCoord> points = new List<XCoord>(this.TempCoor.Count + 1);

            if (mode == 0)
            {
                if (this.TempCoor.Count == 0)
                    return 0.0;
                foreach (tempCoor coord in this.TempCoor)
                {
                    points.Add(new XCoord(coord.tempX, coord.tempY, coord.tempZ));
                }
            }
            else
            {
                if (this.TempCoorSecond.Count == 0)
                    return 0.0;
                foreach (tempCoor coord2 in this.TempCoorSecond)
                {
                    points.Add(new XCoord(coord2.tempX, coord2.tempY, coord2.tempZ));
                }
            }
            // Repeating the first point closes the ring. For example, collected points A, B, C
            // become A, B, C, A before measuring.
            points.Add(points[0]);
            num = VectorLayer.GetRingArea(ref points, CGbParas.m_DatumPar.PPs.bAdd, CGbParas.m_DatumPar.PPs.Add, CGbParas.m_DatumPar.ProjModel);
            return Math.Round(Math.Abs(num), 3);
        }

        /// <summary>
        /// Computes the perimeter of a multi-island polygon as the projected length of every outer
        /// ring plus that of every inner ring. The points are passed to GetLength as stored, and no
        /// closing point is appended here. No islands gives 0. The result is rounded to 3 decimals.
        /// </summary>
        public static double GetPolygonLength(ref XArea theArea, QUADATIADatumPar datumPar, QUADATIATempPar tempPar)
        {
            double num = 0.0;
            double num3 = 0.0;
            double num4 = 0.0;
            double num6 = 0.0;
            foreach (XIsland island in theArea.Islands)
            {
                List<XCoord> points = new List<XCoord>(island.OutRing.Count);
                foreach (XCoord coord in island.OutRing)
                {
                    Coord.BLHtoxyh(datumPar, tempPar, coord.X, coord.Y, (double)coord.H, ref num3, ref num4, ref num6);
                    points.Add(new XCoord(num3, num4, (float)num6));
                }
                num += VectorLayer.GetLength(ref points, CGbParas.m_DatumPar.PPs.bAdd, CGbParas.m_DatumPar.PPs.Add, CGbParas.m_DatumPar.ProjModel);
                foreach (XPart part in island.InRings)
                {
                    points = new List<XCoord>(part.Points.Count);
                    foreach (XCoord coord3 in part.Points)
                    {
                        Coord.BLHtoxyh(datumPar, tempPar, coord3.X, coord3.Y, (double)coord3.H, ref num3, ref num4, ref num6);
                        points.Add(new XCoord(num3, num4, (float)num6));
                    }
                    // Inner-ring lengths are added, not subtracted, because a hole's boundary
                    // still counts toward the total edge length.
                    num += VectorLayer.GetLength(ref points, CGbParas.m_DatumPar.PPs.bAdd, CGbParas.m_DatumPar.PPs.Add, CGbParas.m_DatumPar.ProjModel);
                }
            }
            return Math.Round(num, 3);
        }

        /// <summary>
        /// Sums the projected length of each part of a line. Each part is measured separately, so
        /// the gap between the end of one part and the start of the next is not counted. No parts
        /// gives 0. The result is rounded to 3 decimals.
        /// </summary>
        public static double GetPolylineLength(ref XLine theLine, QUADATIADatumPar datumPar, QUADATIATempPar tempPar)
        {
            double num = 0.0;
            double num3 = 0.0;
            double num4 = 0.0;
            double num5 = 0.0;
            foreach (XPart part in theLine.Parts)
            {
                List<XCoord> points = new List<XCoord>(part.Points.Count);
                foreach (XCoord coord in part.Points)
                {
                    Coord.BLHtoxyh(datumPar, tempPar, coord.X, coord.Y, (double)coord.H, ref num3, ref num4, ref num5);
                    points.Add(new XCoord(num3, num4, (float)num5));
                }
                num += VectorLayer.GetLength(ref points, CGbParas.m_DatumPar.PPs.bAdd, CGbParas.m_DatumPar.PPs.Add, CGbParas.m_DatumPar.ProjModel);
            }
            return Math.Round(num, 3);
        }

        /// <summary>
        /// Checks the current fix against the quality limits in settings. It returns true whenever
        /// m_useLimit is off. Otherwise the fix must pass five checks: solution ordinal, HDOP, x
        /// RMS, y RMS and correction age. The first failed check returns false. A value equal to
        /// its limit passes, so with an HDOP limit of 2.0 an HDOP of 2.0 passes and 2.1 fails.
        /// </summary>
        private bool CheckCoordLimit()
        {
            if (CGbParas.sdata.m_useLimit)
            {
                // A solution ordinal lower than the configured minimum fails.
                if (this.m_solLimitOrd < CGbParas.sdata.m_solLimit)
                    return false;
                if (this.m_hDop > CGbParas.sdata.m_hdop)
                    return false;
                if (this.dxrms > CGbParas.sdata.m_hrmsLimit)
                    return false;
                if (this.dyrms > CGbParas.sdata.m_hrmsLimit)
                    return false;
                if (this.m_age > CGbParas.sdata.m_ageLimit)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Records the current fix as one point. With addType 0, the manual path, a fix that fails
        /// CheckCoordLimit needs the user to confirm. Any other addType, such as the 1 passed by
        /// picAuto_Click, skips that prompt and the naming dialog. When menuDetails is checked, the
        /// point becomes a detail point in m_dtlLyr and the detail file. Otherwise it goes through
        /// the shared temp record to addTemp. picAuto_Click uses the return value to decide whether
        /// auto recording starts.
        /// </summary>
        private bool gpsAddTemp(byte addType)
        {
            if ((addType == 0) && !this.CheckCoordLimit())
            {
                // Button2, No, is the default, so pressing Enter rejects the point. Only No
                // returns early, and Yes goes on to record.
                switch (MessageBox.Show(QSurvey.Properties.Resources.DiffWork_AddLimit, QSurvey.Properties.Resources.DiffWork_Add, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2))
                {
                    case DialogResult.No:
                        return false;
                }
            }
            // Latitude or longitude with a magnitude below 0.01 rad is treated as no position yet.
            // The unset value is zero.
            if ((Math.Abs(this.m_dB) < 0.01) || (Math.Abs(this.m_dL) < 0.01))
            {
                MessageBox.Show(QSurvey.Properties.Resources.DiffWork_NoAdd, QSurvey.Properties.Resources.Base_Tip, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return false;
            }
            // Detail recording requires CGbParas.regite to be set and regiteDay to be no earlier
            // than the fix date m_date. Failing either shows a message and returns false.
            if (this.menuDetails.Checked)
            {
                if (CGbParas.regite)
                {
                    if (CGbParas.regiteDay >= this.m_date)
                    {
                        // When m_visDtlPts is off, nothing is recorded, yet the method returns
                        // true.
                        if (CGbParas.sdata.m_visDtlPts)
                        {
                            bool accepted = false;
                            CDwDtl w = new CDwDtl();
                            w.dtlTime = this.m_strTime;
                            w.dtlB = this.m_dB;
                            w.dtlL = this.m_dL;
                            w.dtlH = this.m_dH;
                            w.dtlx = this.m_dX;
                            w.dtly = this.m_dY;
                            w.dtlz = (float)this.m_dZ;
                            w.hdop = this.m_hDop;
                            // The solution type is mapped to a display string. A type not listed
                            // here leaves solType unset.
                            if (CGbParas.m_solType == SOLType.Single)
                            {
                                w.solType = QSurvey.Properties.Resources.STATUS_Single;
                            }
                            else if (CGbParas.m_solType == SOLType.RTD)
                            {
                                w.solType = QSurvey.Properties.Resources.STATUS_PSRDif;
                            }
                            else if (CGbParas.m_solType == SOLType.RTKInt)
                            {
                                w.solType = QSurvey.Properties.Resources.STATUS_RTKInt;
                            }
                            else if (CGbParas.m_solType == SOLType.RTKFloat)
                            {
                                w.solType = QSurvey.Properties.Resources.STATUS_RTKFloat;
                            }
                            else if (CGbParas.m_solType == SOLType.FixPos)
                            {
                                w.solType = QSurvey.Properties.Resources.STATUS_FixPos;
                            }
                            else if (CGbParas.m_solType == SOLType.WAAS)
                            {
                                w.solType = QSurvey.Properties.Resources.STATUS_WAAS;
                            }
                            if (addType == 0)
                            {
                                FrmViewDtl dtl = new FrmViewDtl();
                                // Suggested name number = first index + (count - dtlDetla) * step.
                                // With first index 1, five existing points, dtlDetla 0 and step 2,
                                // this gives 1 + 5 * 2 = 11, so a prefix of P and an empty suffix
                                // give P11.
                                int nameNumber = CGbParas.sdata.m_FirstPtIndex + ((this.m_dtlLyr.m_dwDtl.Count - this.dtlDetla) * CGbParas.sdata.m_NameStep);
                                dtl.txtPtName.Text = CGbParas.sdata.m_DtlPreName + nameNumber.ToString() + CGbParas.sdata.m_DtlEndName;
                                // The first point takes the default mark from settings. Each later
                                // point offers the previous point's note, so a run of similar
                                // points keeps its note.
                                if (this.m_dtlLyr.m_dwDtl.Count == 0)
                                {
                                    dtl.txtPtMark.Text = CGbParas.sdata.m_DtlPtMark;
                                }
                                else
                                {
                                    dtl.txtPtMark.Text = this.m_dtlLyr.m_dwDtl[this.m_dtlLyr.m_dwDtl.Count - 1].ptNote;
                                }
                                // The dialog shows B and L in the configured format. The last
                                // argument of CDms.ToString is true for B and false for L.
                                if (CGbParas.sdata._blhtype == QUADATIA.CoordLib.BLHType.DMS)
                                {
                                    this.dms.Radian = w.dtlB;
                                    dtl.txtB.Text = this.dms.ToString(CDms.StringType.DD_MM_SS, true, true);
                                    this.dms.Radian = w.dtlL;
                                    dtl.txtL.Text = this.dms.ToString(CDms.StringType.DD_MM_SS, true, false);
                                }
                                else if (CGbParas.sdata._blhtype == QUADATIA.CoordLib.BLHType.DDFF)
                                {
                                    this.dms.Radian = w.dtlB;
                                    dtl.txtB.Text = this.dms.ToString(CDms.StringType.DDMM_MM, true, true);
                                    this.dms.Radian = w.dtlL;
                                    dtl.txtL.Text = this.dms.ToString(CDms.StringType.DDMM_MM, true, false);
                                }
                                else if (CGbParas.sdata._blhtype == QUADATIA.CoordLib.BLHType.DD)
                                {
                                    // The DD format converts radians to degrees with 8 decimals.
                                    // For example, 0.5 rad shows as 28.64788976.
                                    dtl.txtB.Text = ((w.dtlB * 180.0) / Math.PI).ToString("0.00000000");
                                    dtl.txtL.Text = ((w.dtlL * 180.0) / Math.PI).ToString("0.00000000");
                                }
                                dtl.txtH.Text = w.dtlH.ToString();
                                dtl.txtX.Text = w.dtlx.ToString();
                                dtl.txtY.Text = w.dtly.ToString();
                                dtl.txtheight.Text = w.dtlz.ToString();
                                // Cancelling the dialog leaves accepted false. The point is dropped,
                                // yet the method still returns true.
                                if (dtl.ShowDialog() == DialogResult.OK)
                                {
                                    w.ptNote = dtl.txtPtMark.Text;
                                    w.ptName = dtl.txtPtName.Text;
                                    accepted = true;
                                    this.m_bForceReDraw = true;
                                }
                            }
                            else
                            {
                                // Automatic naming steps by 1 and adds no suffix, unlike the
                                // manual path. With first index 1 and five existing points it
                                // gives prefix + 6.
                                int nameNumber = CGbParas.sdata.m_FirstPtIndex + (this.m_dtlLyr.m_dwDtl.Count - this.dtlDetla);
                                w.ptName = CGbParas.sdata.m_DtlPreName + nameNumber.ToString();
                                w.ptNote = CGbParas.sdata.m_DtlPtMark;
                                accepted = true;
                            }
                            if (accepted)
                            {
                                if (this.m_dtlLyr == null)
                                {
                                    return false;
                                }
                                // The point joins the layer before the file is written. A
                                // formatting exception or a missing file then returns false with
                                // the point already in the layer.
                                this.m_dtlLyr.m_dwDtl.Add(w);
                                string bText = string.Empty;
                                string lText = string.Empty;
                                // The coordinate text is rebuilt for the file record in the same
                                // configured format the dialog used.
                                try
                                {
                                    if (CGbParas.sdata._blhtype == QUADATIA.CoordLib.BLHType.DMS)
                                    {
                                        this.dms.Radian = w.dtlB;
                                        bText = this.dms.ToString(CDms.StringType.DD_MM_SS, true, true);
                                        this.dms.Radian = w.dtlL;
                                        lText = this.dms.ToString(CDms.StringType.DD_MM_SS, true, false);
                                    }
                                    else if (CGbParas.sdata._blhtype == QUADATIA.CoordLib.BLHType.DDFF)
                                    {
                                        this.dms.Radian = w.dtlB;
                                        bText = this.dms.ToString(CDms.StringType.DDMM_MM, true, true);
                                        this.dms.Radian = w.dtlL;
                                        lText = this.dms.ToString(CDms.StringType.DDMM_MM, true, false);
                                    }
                                    else if (CGbParas.sdata._blhtype == QUADATIA.CoordLib.BLHType.DD)
                                    {
                                        bText = ((w.dtlB * 180.0) / Math.PI).ToString("0.00000000");
                                        lText = ((w.dtlL * 180.0) / Math.PI).ToString("0.00000000");
                                    }
                                }
                                catch (Exception)
                                {
                                    return false;
                                }
                                // Each point becomes one tab-separated line: name, time, B, L, H,
                                // x, y, z, note, solution type, HDOP.
                                string record = w.ptName + "\t" + w.dtlTime + "\t" + bText + "\t" + lText + "\t" + w.dtlH.ToString() + "\t" + w.dtlx.ToString() + "\t" + w.dtly.ToString() + "\t" + w.dtlz.ToString() + "\t" + w.ptNote + "\t" + w.solType + "\t" + w.hdop.ToString();
                                // Records are only appended to an existing file. The file is not
                                // created here, and when it is missing the method returns false.
                                if (System.IO.File.Exists(CGbParas.m_dtlFile))
                                {
                                    using (StreamWriter writer = new StreamWriter(CGbParas.m_dtlFile, true))
                                    {
                                        writer.WriteLine(record);
                                    }
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            return true;
                        }
                        return true;
                    }
                    MessageBox.Show(QSurvey.Properties.Resources.DiffWork_SHOW_RegisterOut);
                    return false;
                }
                MessageBox.Show(QSurvey.Properties.Resources.DiffWork_SHOW_PleaseRegister);
                return false;
            }
            // Outside detail mode, the fix is copied into the shared temp record that addTemp
            // stores. Antenna height comes from settings, and the solution type is stored as a
            // byte.
            this.temp.tempB = this.m_dB;
            this.temp.tempL = this.m_dL;
            this.temp.tempH = this.m_dH;
            this.temp.tempX = this.m_dX;
            this.temp.tempY = this.m_dY;
            this.temp.tempZ = (float)this.m_dZ;
            this.temp.tempHdop = this.m_hDop;
            this.temp.tempAnteHeight = CGbParas.sdata.m_AnteH;
            this.temp.tempSolType = (byte)CGbParas.m_solType;
            this.temp.tempTime = this.m_time;
            this.temp.tempDate = this.m_date;
            this.temp.tempPjName = CGbParas.m_piPtNo;
            // With m_pjSlt at 30 the point is stored with collect type 0 in TempCoor. Any other
            // value sends it as type 2 to PJCoors, together with a follow-up dialog.
            if (CGbParas.m_pjSlt == 30)
            {
                this.addTemp(0);
            }
            else
            {
                this.addTemp(2);
            }
            return true;
        }

        /// <summary>
        /// Adds a point from a tap at pixel xx, yy. The pixel is kept in tempPts and converted to B
        /// and L through m_ConvertParams, which extendBox and zoom maintain. In normal mode, temp
        /// is built with zero height, zero HDOP and solution type 0, then handed to addTemp: type 1
        /// when m_pjSlt is 30, type 2 otherwise. In calcLineWidth mode, the position is appended to
        /// CalcTempCoord instead.
        /// </summary>
        private void handAddTemp(int xx, int yy)
        {
            double height;
            this.tempPts.Add(new Point(xx, yy));
            // The returned X is B and Y is L, in radians, matching the axes of m_edgeBox.
            PointD zd = VectorLayer.ScreenToClient(CGbParas.m_ConvertParams, xx, yy);
            if (!this.calcLineWidth)
            {
                this.temp.tempB = zd.X;
                this.temp.tempL = zd.Y;
                this.temp.tempH = 0f;
                height = 0.0;
                // The projection writes x and y straight into the temp fields by ref. Height goes
                // through a local because tempZ is a float.
                Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, this.temp.tempB, this.temp.tempL, this.temp.tempH, ref this.temp.tempX, ref this.temp.tempY, ref height);
                this.temp.tempZ = (float)height;
                this.temp.tempDate = this.m_date;
                this.temp.tempTime = this.m_time;
                this.temp.tempAnteHeight = CGbParas.sdata.m_AnteH;
                this.temp.tempHdop = 0f;
                this.temp.tempSolType = 0;
                this.temp.tempPjName = CGbParas.m_piPtNo;
                if (CGbParas.m_pjSlt != 30)
                {
                    this.addTemp(2);
                }
                else
                {
                    this.addTemp(1);
                }
            }
            else
            {
                double calcX = 0.0;
                double calcY = 0.0;
                double calcH = 0.0;
                // In line-width mode, both the geographic and the projected coordinates of the tap
                // are stored in calcTemp.
                Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, zd.X, zd.Y, 0.0, ref calcX, ref calcY, ref calcH);
                this.calcTemp.calcB = zd.X;
                this.calcTemp.calcL = zd.Y;
                this.calcTemp.calcx = calcX;
                this.calcTemp.calcy = calcY;
                this.CalcTempCoord.Add(this.calcTemp);
            }
        }

        /// <summary>
        /// Stores the shared temp record. Types 0 and 1 go to TempCoor and are written through
        /// recordTempData. During auto recording this happens without asking; otherwise FrmSureAdd
        /// must return OK when m_checkCoord is set. Type 2 goes to PJCoors and opens the dialog
        /// chosen by m_pjSlt: 3, then 0 or 1, then 2. Any other m_pjSlt value opens none.
        /// </summary>
        private void addTemp(byte colletType)
        {
            // The sound is played only when the file exists, so missing media just skips it.
            if (CGbParas.sdata.m_soundNote && File.Exists(CGbParas.rootPath + "media\\sound\\getpoint1.mp3"))
            {
                MySoundPlayer.Play(CGbParas.rootPath + "media\\sound\\getpoint1.mp3");
            }
            if (colletType != 2)
            {
                // The callers pass 0 for fixes taken from the receiver and 1 for screen taps, so
                // the collect type records where the point came from.
                this.temp.tempCollectType = colletType;
                if (this._autoRec)
                {
                    this.TempCoor.Add(this.temp);
                    this.recordTempData(this._TempPath, this.temp);
                    if (CGbParas.sdata.m_soundNote)
                    {
                        MySoundPlayer.Stop();
                    }
                }
                else
                {
                    // With m_checkCoord on, any result from FrmSureAdd other than OK discards the
                    // point. The sound is stopped before the dialog opens.
                    if (CGbParas.sdata.m_checkCoord)
                    {
                        if (CGbParas.sdata.m_soundNote)
                        {
                            MySoundPlayer.Stop();
                        }
                        FrmSureAdd add = new FrmSureAdd(this);
                        if (add.ShowDialog() == DialogResult.OK)
                        {
                            this.TempCoor.Add(this.temp);
                            this.recordTempData(this._TempPath, this.temp);
                        }
                    }
                    else
                    {
                        this.TempCoor.Add(this.temp);
                        this.recordTempData(this._TempPath, this.temp);
                        if (CGbParas.sdata.m_soundNote)
                        {
                            MySoundPlayer.Stop();
                        }
                    }
                }
            }
            else
            {
                this.temp.tempCollectType = 2;
                this.temp.tempPjName = CGbParas.m_piPtNo;
                this.PJCoors.Add(this.temp);
                if (CGbParas.sdata.m_soundNote)
                {
                    MySoundPlayer.Stop();
                }
                // The dialogs take the form by ref through a local, because C# does not allow
                // passing this by ref in a class.
                FrmDiffWork work2 = this;
                if (CGbParas.m_pjSlt == 3)
                {
                    new FrmPJPtsInterval(ref work2).ShowDialog();
                }
                else if ((CGbParas.m_pjSlt == 0) || (CGbParas.m_pjSlt == 1))
                {
                    new FrmPJPtsDis(ref work2).ShowDialog();
                }
                else if (CGbParas.m_pjSlt == 2)
                {
                    new FrmPJPtDisAng(ref work2).ShowDialog();
                }
            }
        }

        /// <summary>
        /// Handles the manual add button. It does nothing when fileNum is 0, and shows a message
        /// when there is no fix (SOLType.Null). Otherwise it records the fix through gpsAddTemp(0),
        /// or in line-width mode appends it to CalcTempCoord, then redraws. Any exception shows its
        /// stack trace.
        /// </summary>
        private void picAdd_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.fileNum != 0)
                {
                    // Restores the normal image after the pressed image set in picAdd_MouseDown.
                    this.picAdd.Image = QSurvey.Properties.Resources.Manual_Normal;
                    if (CGbParas.m_solType == QUADATIA.CoordLib.SOLType.Null)
                    {
                        MessageBox.Show(QSurvey.Properties.Resources.DiffWork_SHOW_NoPosition);
                    }
                    else
                    {
                        if (!this.calcLineWidth)
                        {
                            this.gpsAddTemp(0);
                        }
                        else
                        {
                            this.calcTemp.calcx = this.m_dX;
                            this.calcTemp.calcy = this.m_dY;
                            this.calcTemp.calcB = this.m_dB;
                            this.calcTemp.calcL = this.m_dL;
                            this.CalcTempCoord.Add(this.calcTemp);
                        }
                        this.myDraw();
                        this.lblDis.Text = string.Empty;
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.StackTrace);
            }
        }

        /// <summary>
        /// On press, shows the hint text and, only when fileNum is 1, the pressed image.
        /// picAdd_Click restores the image afterwards.
        /// </summary>
        private void picAdd_MouseDown(object sender, MouseEventArgs e)
        {
            this.lblDis.Text = QSurvey.Properties.Resources.Diff_AddGPS;
            if (this.fileNum == 1)
            {
                this.picAdd.Image = QSurvey.Properties.Resources.Manual_MouseDown;
            }
        }

        /// <summary>
        /// Handles the smoothing button. It opens FrmSmooth with the solution limit from settings.
        /// On OK, the averaged plane coordinates replace the current fix, are converted back to B,
        /// L, H so all position fields agree, and are recorded through gpsAddTemp(0), which still
        /// applies the quality prompt.
        /// </summary>
        private void picSmooth_Click(object sender, EventArgs e)
        {
            this.picSmooth.Image = QSurvey.Properties.Resources.Multi_Normal;
            if (this.fileNum != 0)
            {
                if (CGbParas.m_solType == QUADATIA.CoordLib.SOLType.Null)
                {
                    MessageBox.Show(QSurvey.Properties.Resources.Diff_SmoothNoType);
                }
                else
                {
                    FrmSmooth smooth = new FrmSmooth();
                    smooth._limitSolType = CGbParas.sdata.m_solLimit;
                    if (smooth.ShowDialog() == DialogResult.OK)
                    {
                        this.m_dX = smooth.avex;
                        this.m_dY = smooth.avey;
                        this.m_dZ = smooth.aveh;
                        double num = 0.0;
                        // The height is converted as a double, then narrowed to float for m_dH.
                        Coord.xyhtoBLH(CGbParas.m_DatumPar, CGbParas.m_TempPar, this.m_dX, this.m_dY, this.m_dZ, ref this.m_dB, ref this.m_dL, ref num);
                        this.m_dH = Convert.ToSingle(num);
                        this.gpsAddTemp(0);
                    }
                    this.lblDis.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Shows the smoothing hint on press, and the pressed image only when fileNum is 1.
        /// </summary>
        private void picSmooth_MouseDown(object sender, MouseEventArgs e)
        {
            this.lblDis.Text = QSurvey.Properties.Resources.Diff_Smooth;
            if (this.fileNum == 1)
            {
                this.picSmooth.Image = QSurvey.Properties.Resources.Multi_MouseDown;
            }
        }

        /// <summary>
        /// Shows the auto-recording hint on press, and the pressed image only when fileNum is 1.
        /// </summary>
        private void picAuto_MouseDown(object sender, MouseEventArgs e)
        {
            this.lblDis.Text = QSurvey.Properties.Resources.Diff_Auto;
            if (this.fileNum == 1)
            {
                this.picAuto.Image = QSurvey.Properties.Resources.Auto_Start_MouseDown;
            }
        }

        /// <summary>
        /// Toggles auto recording. Switching on requires a fix and opens FrmAutoSet, pre-filled
        /// with the current mode (distance in m or time in s) and the step. On OK, the mode and
        /// step are stored and the first point is recorded with gpsAddTemp(1). If that returns
        /// false, auto recording stays off. Cancelling clears the auto state, and switching off
        /// clears autoOk.
        /// </summary>
        private void picAuto_Click(object sender, EventArgs e)
        {
            this.lblDis.Text = string.Empty;
            if (this.fileNum != 0) // 有文件
            {
                this._autoRec = !this._autoRec; // 记录反转

                if (this._autoRec) // 自动记录
                {
                    if (CGbParas.m_solType == QUADATIA.CoordLib.SOLType.Null)
                    {
                        MessageBox.Show(QSurvey.Properties.Resources.Diff_NoAuto);
                        this._autoRec = false;
                        this.picAuto.Image = QSurvey.Properties.Resources.Auto_Start_Normal;
                    }
                    else
                    {
                        FrmAutoSet set = new FrmAutoSet();
                        if (this.autoType == AutoType.autoDis)
                        {
                            set.rdoTime.Checked = false;
                            set.rdoDis.Checked = true;
                            set.lblIntervalUnit.Text = "m";
                        }
                        else
                        {
                            set.rdoTime.Checked = true;
                            set.rdoDis.Checked = false;
                            set.lblIntervalUnit.Text = "s";
                        }
                        set.txtInter.Text = this._autoStep.ToString();
                        if (set.ShowDialog() == DialogResult.OK)
                        {
                            if (set.rdoDis.Checked)
                            {
                                this.autoType = AutoType.autoDis;
                            }
                            else
                            {
                                this.autoType = AutoType.autoTime;
                            }
                            // An empty box gives a step of 1.0. Other text is parsed with
                            // double.Parse under the current culture.
                            this._autoStep = set.txtInter.Text == string.Empty ? 1.0 : double.Parse(set.txtInter.Text);
                            this.autoOk = true;
                        }
                        else
                        {
                            this.autoDis = false;
                            this.autoType = AutoType.None;
                            this._autoRec = false;
                            this.picAuto.Image = QSurvey.Properties.Resources.Auto_Start_Normal;
                        }
                        set.Dispose();
                        // The first point is recorded immediately. gpsAddTemp(1) skips the quality
                        // prompt and, in detail mode, names the point automatically.
                        if (this.autoOk)
                        {
                            if (this.autoType == AutoType.autoDis)
                            {
                                if (this.gpsAddTemp(1))
                                {
                                    this.picAuto.Image = QSurvey.Properties.Resources.Auto_Stop_Normal;
                                    // autoDis is set only after the first distance-mode point is
                                    // accepted.
                                    this.autoDis = true;
                                }
                                else
                                {
                                    this._autoRec = false;
                                    this.picAuto.Image = QSurvey.Properties.Resources.Auto_Start_Normal;
                                }
                            }
                            else if (this.autoType == AutoType.autoTime)
                            {
                                if (this.gpsAddTemp(1))
                                {
                                    this.picAuto.Image = QSurvey.Properties.Resources.Auto_Stop_Normal;
                                    // m_timeRec is restarted from 0 when time-based recording
                                    // begins.
                                    this.m_timeRec = 0;
                                }
                                else
                                {
                                    this._autoRec = false;
                                    this.picAuto.Image = QSurvey.Properties.Resources.Auto_Start_Normal;
                                }
                            }
                        }
                        else
                        {
                            this.picAuto.Image = QSurvey.Properties.Resources.Auto_Start_Normal;
                        }
                    }
                }
                else
                {
                    this.autoOk = false;
                    this.picAuto.Image = QSurvey.Properties.Resources.Auto_Start_Normal;
                }
            }
        }

        /// <summary>
        /// Zooms by zoomscale. VectorLayer.GetZoomParams updates m_ConvertParams and m_edgeBox in
        /// place. A zoom whose box is wider than 2 pi radians is undone. Otherwise the box corners
        /// are projected to plane start and most, m_dScale becomes the larger per-pixel span times
        /// 4500 (the factor extendBox divides by), and the centre moves to the box middle. A scale
        /// of 0.5 or less is refused and all previous values are put back. Exceptions are ignored,
        /// and the picture is always redrawn.
        /// </summary>
        private void zoom(double zoomscale)
        {
            try
            {
                // The previous view values are kept so that a refused zoom can put them back.
                EdgeBox ebox = CGbParas.m_edgeBox;
                CoordConvertParams oldParams = CGbParas.m_ConvertParams;
                double oldStartX = CGbParas.m_startX;
                double oldStartY = CGbParas.m_startY;
                double oldMostX = CGbParas.m_mostX;
                double oldMostY = CGbParas.m_mostY;
                VectorLayer.GetZoomParams(ref CGbParas.m_ConvertParams, ref CGbParas.m_edgeBox, zoomscale, this.picWork.ClientRectangle);
                // A box wider than 2 pi radians would cover more than one full turn of longitude,
                // so the zoom-out is undone.
                if (CGbParas.m_edgeBox.Width > 6.2831853071795862)
                {
                    CGbParas.m_edgeBox = ebox;
                    CGbParas.m_ConvertParams = oldParams;
                    return;
                }
                else
                {
                    double height = 0.0;
                    Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, CGbParas.m_edgeBox.Xmin, CGbParas.m_edgeBox.Ymin, 0.0, ref CGbParas.m_startX, ref CGbParas.m_startY, ref height);
                    Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, CGbParas.m_edgeBox.Xmax, CGbParas.m_edgeBox.Ymax, 0.0, ref CGbParas.m_mostX, ref CGbParas.m_mostY, ref height);
                    double yPerPixel = Math.Abs(CGbParas.m_mostY - CGbParas.m_startY) / this.picWork.Width;
                    double xPerPixel = Math.Abs(CGbParas.m_mostX - CGbParas.m_startX) / this.picWork.Height;
                    // Example: 2000 units of Y over a 320-pixel width is 6.25 per pixel, and 1500
                    // of X over 240 pixels is also 6.25, so m_dScale = 6.25 * 4500 = 28125.
                    // extendBox then gives 28125 / 4500 * 0.5 = 3.125 per pixel, times 320 = 1000
                    // either side, which matches the 2000 span.
                    double newScale = Math.Max(yPerPixel, xPerPixel) * 4500.0;
                    // 0.5 corresponds to 0.5 / 4500 units per pixel, the closest zoom allowed.
                    // Anything below is refused and every saved value is put back.
                    if (newScale > 0.5)
                    {
                        CGbParas.m_dScale = newScale;
                        CGbParas.m_dCenterX = (CGbParas.m_mostX + CGbParas.m_startX) * 0.5;
                        CGbParas.m_dCenterY = (CGbParas.m_startY + CGbParas.m_mostY) * 0.5;
                    }
                    else
                    {
                        CGbParas.m_edgeBox = ebox;
                        CGbParas.m_ConvertParams = oldParams;
                        CGbParas.m_startX = oldStartX;
                        CGbParas.m_startY = oldStartY;
                        CGbParas.m_mostX = oldMostX;
                        CGbParas.m_mostY = oldMostY;
                    }
                }
            }
            catch (Exception)
            {
            }
            // Redraws with whatever view state is now in place, whether the zoom was applied,
            // refused or interrupted by an exception.
            this.myDraw();
        }
    }
}
