/*
 * Renders the map view of the work form. myDraw rebuilds the off-screen buffer m_BufferMapper only
 * when the view extent, a vector layer or a redraw flag calls for it. During a rebuild it
 * refreshes the background through GetGridImage, shifts or clears the old buffer, then draws each
 * visible layer with its style and selection highlights. It then copies the buffer onto the form's
 * Graphics field g and draws the live overlays on top: GPS track or position, detail points,
 * temporary and calculated coordinates, shared points, and the point and line stakeout guides.
 * DrawScale and DrawStatus come last. State is shared through CGbParas static fields and the form
 * fields m_LastShowBox, m_bForceReDraw, _isDrawLyrs and m_PanX/m_PanY.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using QUADATIA.Win32;
using QUADATIA.CoordLib;
using ZenroLor;
using QUADATIACommLib;
using QUADATIA.ImageReadCE;
using Microsoft.WindowsCE.Forms;
using System.Data.SQLite;
using QSurvey.Properties;
using QUADATIA_VectorDataIO;
using CommonType;
using QUADATIA.BlueToothCom;
namespace QSurvey {
    public partial class FrmDiffWork : System.Windows.Forms.Form {

        #region 界面显示
        /// <summary>
        /// Returns without drawing anything when drawing is stopped, when the Graphics field g is
        /// null, or while the draw state is ZoomRectDrawing.
        /// </summary>
        public void myDraw() {
            if (this.m_stopDraw || this.g == null || m_CurrentDarwState == CurrentDrawState.ZoomRectDrawing) {
                return;
            }
            // False whenever CGbParas.m_edgeBox differs from m_LastShowBox, which is saved at the
            // end of every call that gets past the early return.
            bool sizeNoChanged = CGbParas.m_edgeBox.Equals(this.m_LastShowBox);
            bool IsLyrChanged = false;
            // One layer with IsChanged set is enough to force a rebuild, so the loop stops at the
            // first one found. Each flag is cleared further down, and only when that layer's
            // coordinates are recomputed.
            foreach (VectorLayer vecLyr in CGbParas.m_VectorLayer) {
                if (vecLyr.IsChanged) {
                    IsLyrChanged = true;
                    break;
                }
            }
            // When none of these four conditions holds, the previous buffer image is reused as it
            // is, and only the overlays below are drawn over it.
            if (sizeNoChanged == false || IsLyrChanged || this._isDrawLyrs || this.m_bForceReDraw) {
                // lb_Info is brought to the front for the rebuild and sent back again once the
                // layers have been drawn.
                lb_Info.BringToFront();
                //绘制图形层
                Rectangle disRect = picWork.ClientRectangle;
                //获取缓冲区图片的原始图层
                Graphics imgGraphics = Graphics.FromImage(m_BufferMapper);
                // The background must be fetched for the new extent before the code below draws
                // m_backImage into the buffer.
                if (sizeNoChanged == false) {//矢量图绘制范围改变了
                    this.GetGridImage();
                    //重绘背景
                }
                // During a pan the old buffer is not simply cleared. Its pixels are copied,
                // shifted by (m_PanX, m_PanY), onto a new white bitmap that already holds the
                // background, and the layers are then drawn over the result.
                if (this.m_CurrentOperation == MyOperation.Pan) {
                    // This local g hides the form field g. Everything in this branch goes into the
                    // temporary img, which is copied into the buffer and then disposed.
                    Image img = new Bitmap(this.m_BufferMapper.Width, this.m_BufferMapper.Height);
                    Graphics g = Graphics.FromImage(img);
                    g.Clear(Color.White);
                    if (this.m_backImage != null) {
                        g.DrawImage(this.m_backImage, 0, 0);
                    }
                    // The sign of each offset picks the overlapping rectangle so that source and
                    // destination both stay inside the bitmap. Example: width 100, height 80, PanX
                    // -10, PanY 5 takes the branch below, with destination (0, 6, 89, 74) and
                    // source (10, 1, 89, 74).
                    if (this.m_PanX < 0) {
                        if (this.m_PanY < 0) {
                            g.DrawImage(this.m_BufferMapper, new Rectangle(0, 0, this.m_BufferMapper.Width + this.m_PanX - 1, this.m_BufferMapper.Height + this.m_PanY - 1), new Rectangle(-this.m_PanX, -this.m_PanY, this.m_BufferMapper.Width + this.m_PanX - 1, this.m_BufferMapper.Height + this.m_PanY - 1), GraphicsUnit.Pixel);
                        } else {
                            g.DrawImage(this.m_BufferMapper, new Rectangle(0, this.m_PanY + 1, this.m_BufferMapper.Width + this.m_PanX - 1, this.m_BufferMapper.Height - this.m_PanY - 1), new Rectangle(-this.m_PanX, 1, this.m_BufferMapper.Width + this.m_PanX - 1, this.m_BufferMapper.Height - this.m_PanY - 1), GraphicsUnit.Pixel);
                        }
                    } else {
                        if (this.m_PanY < 0) {
                            g.DrawImage(this.m_BufferMapper, new Rectangle(this.m_PanX + 1, 0, this.m_BufferMapper.Width - this.m_PanX - 1, this.m_BufferMapper.Height + this.m_PanY - 1), new Rectangle(1, -this.m_PanY, this.m_BufferMapper.Width - this.m_PanX - 1, this.m_BufferMapper.Height + this.m_PanY - 1), GraphicsUnit.Pixel);
                        } else {
                            g.DrawImage(this.m_BufferMapper, new Rectangle(this.m_PanX + 1, this.m_PanY + 1, this.m_BufferMapper.Width - this.m_PanX - 1, this.m_BufferMapper.Height - this.m_PanY - 1), new Rectangle(1, 1, this.m_BufferMapper.Width - this.m_PanX - 1, this.m_BufferMapper.Height - this.m_PanY - 1), GraphicsUnit.Pixel);
                        }
                    }
                    imgGraphics.DrawImage(img, 0, 0);
                    g.Dispose();
                    img.Dispose();
                    // The pan offsets are used once; resetting them keeps the next rebuild from
                    // shifting again.
                    this.m_PanX = this.m_PanY = 0;
                } else {
                    // Outside a pan the buffer is wiped to white and the background image is drawn
                    // at the origin.
                    imgGraphics.Clear(Color.White);
                    //重绘背景
                    if (this.m_backImage != null) {
                        imgGraphics.DrawImage(this.m_backImage, 0, 0);
                    }
                }
                // Walks m_LyrStatus from last to first, so the entry at index 0 is painted last
                // and sits on top. Entries named "辅助点" and entries whose bVis is not true are
                // skipped.
                for (int i = CGbParas.m_LyrStatus.Count - 1; i > -1; i--) {
                    if (CGbParas.m_LyrStatus[i].feaName == "辅助点" || CGbParas.m_LyrStatus[i].bVis != true) {
                        continue;
                    }
                    // Layers are matched by name. The break at the end stops after the first
                    // VectorLayer whose name matches.
                    foreach (VectorLayer lyr in CGbParas.m_VectorLayer) {
                        if (lyr.LayerName == CGbParas.m_LyrStatus[i].feaName) {
                            // Screen coordinates are recomputed only when the extent changed or
                            // the layer is flagged. An exception is swallowed, and IsChanged then
                            // keeps the value it had.
                            if (sizeNoChanged == false || lyr.IsChanged) {
                                try {
                                    lyr.GetCoord(CGbParas.m_edgeBox, disRect);
                                    lyr.IsChanged = false;
                                } catch (Exception) {
                                }
                            }
                            // Finds the style entry with the same feature name. The inner break
                            // stops at the first match, and a layer with no matching entry is not
                            // drawn.
                            foreach (CGbParas.FeaField l in CGbParas.FeaFieldAll) {
                                if (l.m_feaName == CGbParas.m_LyrStatus[i].feaName) {
                                    // j is the index in AttributeValue of the attribute whose
                                    // m_attName equals m_feaMO. It stays -1 when m_feaMO is empty
                                    // or nothing matches. Example: m_feaMO "Name" with attributes
                                    // [ID, Name] gives j = 1. j is passed to every CEDrawLayer
                                    // constructor below.
                                    bool isflag = l.m_feaMO == string.Empty ? false : true;

                                    int j = -1;
                                    if (isflag) {
                                        for (int k = 0; k < l.AttributeValue.Count; k++) {
                                            if (l.AttributeValue[k].m_attName == l.m_feaMO) {
                                                j = k; break;
                                            }
                                        }
                                    }
                                    // Point layers take the font, string and size style fields.
                                    // Line and polygon layers take weight and type, and polygons
                                    // add bk and flType. Every layer draws onto imgGraphics, so it
                                    // lands in the buffer.
                                    if (lyr.ShapeType == ShapeType.Point) {
                                        CEDrawLayer Ft = new CEDrawLayer(imgGraphics, lyr, l.m_FeaSignSpit.font, l.m_FeaSignSpit.dwString, l.m_FeaSignSpit.size, l.m_FeaSignSpit.fl, j);
                                        // After the layer is drawn, each selection entry of the
                                        // point kind with the same layer name is highlighted by
                                        // its selectNum.
                                        Ft.ptLayerShow(disRect, m_CurrentOperation,this.m_PanXorRect);
                                        if (SelectInfo.Count > 0) {
                                            foreach (selectInfo sinfo in this.SelectInfo) {
                                                if (sinfo.selectType == PointOrDtl.IsPoint && sinfo.selectFea == lyr.LayerName) {
                                                    Ft.ptDrawSelect(sinfo.selectNum);
                                                }
                                            }
                                        }
                                        Ft = null;
                                        //----画点结束----
                                    } else if (lyr.ShapeType == ShapeType.PolyLine) {
                                        //线图层初始化
                                        CEDrawLayer pl = new CEDrawLayer(imgGraphics, lyr, l.m_FeaSignSpit.weight, l.m_FeaSignSpit.type, l.m_FeaSignSpit.fl, j);
                                        // Line selections are recognised by the selectType
                                        // "lnlayer" together with the layer name.
                                        pl.lnLayerShow(disRect, m_CurrentOperation,this.m_PanXorRect);
                                        if (SelectInfo.Count > 0) {
                                            foreach (selectInfo sinfo in this.SelectInfo) {
                                                if (sinfo.selectType == "lnlayer" && sinfo.selectFea == lyr.LayerName) {
                                                    pl.lnDrawSelect(sinfo.selectNum);
                                                }
                                            }
                                        }
                                        pl = null;
                                    } else if (lyr.ShapeType == ShapeType.Polygon) {
                                        //多边形图层初始化
                                        CEDrawLayer al = new CEDrawLayer(imgGraphics, lyr, l.m_FeaSignSpit.weight, l.m_FeaSignSpit.type, l.m_FeaSignSpit.bk, l.m_FeaSignSpit.flType, l.m_FeaSignSpit.fl, j);
                                        // Polygon selections are recognised by the selectType
                                        // "arlayer" together with the layer name.
                                        al.arLayerShow(disRect, m_CurrentOperation,this.m_PanXorRect);
                                        if (SelectInfo.Count > 0) {
                                            foreach (selectInfo sinfo in this.SelectInfo) {
                                                if (sinfo.selectType == "arlayer" && sinfo.selectFea == lyr.LayerName) {
                                                    al.arDrawSelect(sinfo.selectNum);
                                                }
                                            }
                                        }
                                        al = null;
                                    } else {
                                        // Any other shape type leaves the style loop without
                                        // drawing.
                                        break;
                                    }
                                    break;
                                }
                            }
                            break;
                        }
                    }
                }
                // Clearing _isDrawLyrs makes a forced layer redraw happen only once.
                imgGraphics.Dispose();
                this._isDrawLyrs = false;
                lb_Info.SendToBack();
            }
            //将地图缓冲区图片转移到载体中
            g.DrawImage(m_BufferMapper, 0, 0);
            {
                //显示轨迹，gps
                if (CGbParas.m_bTrackQueryVisible) {
                    // While track query is visible, the stored track path is drawn and the live
                    // GPS position is not, because of the else-if.
                    if (m_GPSTracker != null) m_GPSTracker.ShowPath(g, this.picWork.ClientRectangle, CGbParas.m_ConvertParams);
                }
                else if (m_gpsLyr.m_dwGps.Count > 0) {
                    // When m_gpsVis is set, the whole GPS layer draws itself. Otherwise only the
                    // newest fix is drawn, in red, rotated by a heading taken from the last two
                    // fixes.
                    if (m_gpsVis) {
                        m_gpsLyr.Show(g);
                    } else {
                        //计算方位角
                        double affiAngle = 0;
                        // With a single fix affiAngle stays 0 and CGbParas.fAzimuth keeps its old
                        // value. With two or more fixes, the azimuth runs from the second-to-last
                        // fix to the last one and is stored in the shared static.
                        if (m_gpsLyr.m_dwGps.Count > 1) {
                            affiAngle = CGbParas.GetAzimuth(m_gpsLyr.m_dwGps[m_gpsLyr.m_dwGps.Count - 2].Gpsx, m_gpsLyr.m_dwGps[m_gpsLyr.m_dwGps.Count - 2].Gpsy, m_gpsLyr.m_dwGps[m_gpsLyr.m_dwGps.Count - 1].Gpsx, m_gpsLyr.m_dwGps[m_gpsLyr.m_dwGps.Count - 1].Gpsy);
                            CGbParas.fAzimuth = (float)(affiAngle);
                        }
                        Pen p = new Pen(Color.Red);
                        m_gpsLyr.m_dwGps[m_gpsLyr.m_dwGps.Count - 1].Draw(g, affiAngle, p);
                        p.Dispose();
                    }
                }
                //绘制详细信息点
                if (CGbParas.sdata.m_visDtlPts && m_dtlLyr.m_dwDtl.Count > 0) {
                    // Detail points are drawn only when the setting is on and the list is not
                    // empty.
                    m_dtlLyr.Show(g);
                }
                //绘制选中点，菜单中的编辑
                if (this.SelectInfo.Count > 0) {
                    foreach (selectInfo sinfo in this.SelectInfo) {
                        // Each selected detail point is drawn again in red, with selectNum used as
                        // an index into m_dwDtl. The label is ptNote if m_mkMark is set, else
                        // ptName if m_mkName is set, else empty.
                        if (sinfo.selectType == PointOrDtl.IsDetail) {
                            Point ptScr = VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, m_dtlLyr.m_dwDtl[sinfo.selectNum].dtlB, m_dtlLyr.m_dwDtl[sinfo.selectNum].dtlL);
                            Pen p = new Pen(Color.Red);
                            if (m_dtlLyr.m_mkMark) {
                                m_dtlLyr.m_dwDtl[sinfo.selectNum].Draw(g, ptScr.X, ptScr.Y, m_dtlLyr.m_dwDtl[sinfo.selectNum].ptNote, p);
                            } else if (m_dtlLyr.m_mkName) {
                                m_dtlLyr.m_dwDtl[sinfo.selectNum].Draw(g, ptScr.X, ptScr.Y, m_dtlLyr.m_dwDtl[sinfo.selectNum].ptName, p);
                            } else {
                                m_dtlLyr.m_dwDtl[sinfo.selectNum].Draw(g, ptScr.X, ptScr.Y, "", p);
                            }
                            p.Dispose();
                        }
                    }
                }
                if (PJCoors.Count > 0) {
                    // tempPts is one list shared by every overlay block here, so each block clears
                    // it before filling it.
                    tempPts.Clear();
                    foreach (tempCoor temp in PJCoors) {
                        // Only points strictly inside the view box are kept, with tempB compared
                        // against the X bounds and tempL against the Y bounds. A point exactly on
                        // an edge is skipped.
                        if (temp.tempB >= CGbParas.m_edgeBox.Xmax || temp.tempB <= CGbParas.m_edgeBox.Xmin || temp.tempL >= CGbParas.m_edgeBox.Ymax || temp.tempL <= CGbParas.m_edgeBox.Ymin) {
                            continue;
                        }
                        Point ptScr = VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, temp.tempB, temp.tempL);
                        tempPts.Add(ptScr);
                    }
                    Pen p = new Pen(Color.Blue);
                    try {
                        for (int i = 0; i < tempPts.Count; i++) {
                            // Draws a 5x5 blue square around each point. Example: a point at (100,
                            // 50) gives corners (98, 48) and (102, 52).
                            int xl = (tempPts[i].X - 2);
                            int yl = (tempPts[i].Y - 2);
                            int xr = (tempPts[i].X + 2);
                            int yr = (tempPts[i].Y + 2);
                            g.DrawLine(p, xl, yl, xl, yr);
                            g.DrawLine(p, xr, yl, xr, yr);
                            g.DrawLine(p, xr, yl, xl, yl);
                            g.DrawLine(p, xl, yr, xr, yr);
                        }
                    } finally {
                        if (p != null) {
                            p.Dispose();
                        }
                    }
                }
                if (this.TempCoor.Count > 0) {
                    tempPts.Clear();
                    foreach (tempCoor temp in this.TempCoor) {
                        // With no GPS fix yet, every temporary point is drawn whatever the view
                        // box. Once a fix exists, only points strictly inside the box are kept.
                        if (m_gpsLyr.m_dwGps.Count < 1 || !(temp.tempB >= CGbParas.m_edgeBox.Xmax || temp.tempB <= CGbParas.m_edgeBox.Xmin || temp.tempL >= CGbParas.m_edgeBox.Ymax || temp.tempL <= CGbParas.m_edgeBox.Ymin)) {
                            Point p = VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, temp.tempB, temp.tempL);
                            tempPts.Add(new Point(p.X, p.Y));
                        }
                    }
                    Pen p2 = new Pen(Color.Red);
                    try {
                        foreach (Point p in tempPts) {
                            g.DrawEllipse(p2, p.X - 2, p.Y - 2, 4, 4);
                        }
                    } finally {
                        if (p2 != null) {
                            p2.Dispose();
                        }
                    }
                    // Two or more kept points are also joined by a blue polyline, in list order.
                    if (tempPts.Count > 1) {
                        Point[] ptArrary = tempPts.ToArray();
                        Pen p3 = new Pen(Color.Blue);
                        try {
                            g.DrawLines(p3, ptArrary);
                        } finally {
                            if (p3 != null) {
                                p3.Dispose();
                            }
                        }
                    }
                }
                // TempCoorSecond is filtered and drawn exactly like TempCoor: red 4x4 circles and
                // a blue polyline.
                if (this.TempCoorSecond.Count > 0) {
                    tempPts.Clear();
                    foreach (tempCoor temp in this.TempCoorSecond) {
                        if (m_gpsLyr.m_dwGps.Count < 1 || !(temp.tempB >= CGbParas.m_edgeBox.Xmax || temp.tempB <= CGbParas.m_edgeBox.Xmin || temp.tempL >= CGbParas.m_edgeBox.Ymax || temp.tempL <= CGbParas.m_edgeBox.Ymin)) {
                            Point p = VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, temp.tempB, temp.tempL);
                            tempPts.Add(new Point(p.X, p.Y));
                        }
                    }
                    Pen p2 = new Pen(Color.Red);
                    try {
                        foreach (Point p in tempPts) {
                            g.DrawEllipse(p2, p.X - 2, p.Y - 2, 4, 4);
                        }
                    } finally {
                        if (p2 != null) {
                            p2.Dispose();
                        }
                    } 
                    if (tempPts.Count > 1) {
                        Point[] ptArrary = tempPts.ToArray();
                        Pen p3 = new Pen(Color.Blue);
                        try {
                            g.DrawLines(p3, ptArrary);
                        } finally {
                            if (p3 != null) {
                                p3.Dispose();
                            }
                        } 
                    }
                }
                // Shared points are shown only while shareNode is Select. They are not filtered by
                // the view box and are drawn as black circles with a 3-pixel pen.
                if (shareNode == ShareNode.Select && this._memSharedPoints.Count > 0) {
                    tempPts.Clear();
                    foreach (SharedPoints temp in this._memSharedPoints) {
                        Point p = VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, temp.db, temp.dl);
                        tempPts.Add(new Point(p.X, p.Y));
                    }
                    Pen p2 = new Pen(System.Drawing.Color.Black); p2.Width = 3f;
                    foreach (Point p in tempPts) {
                        g.DrawEllipse(p2, p.X - 2, p.Y - 2, 4, 4);
                    }
                    p2.Dispose();
                }
                // Calculated coordinates use the same strict in-box filter as PJCoors. They are
                // drawn as blue circles joined by a blue polyline when there are two or more.
                if (this.CalcTempCoord.Count > 0) {
                    tempPts.Clear();
                    foreach (calcTempCoord temp in this.CalcTempCoord) {
                        if (temp.calcB >= CGbParas.m_edgeBox.Xmax || temp.calcB <= CGbParas.m_edgeBox.Xmin || temp.calcL >= CGbParas.m_edgeBox.Ymax || temp.calcL <= CGbParas.m_edgeBox.Ymin) {
                            continue;
                        }
                        Point p = VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, temp.calcB, temp.calcL);
                        tempPts.Add(p);
                    }
                    Pen p2 = new Pen(Color.Blue);
                    try {
                        foreach (Point p in tempPts) {
                            g.DrawEllipse(p2, p.X - 2, p.Y - 2, 4, 4);
                        }
                    } finally {
                        if (p2 != null) {
                            p2.Dispose();
                        }
                    }
                    if (tempPts.Count > 1) {
                        Point[] ptArrary = tempPts.ToArray();
                        Pen p3 = new Pen(System.Drawing.Color.Blue);
                        try {
                            g.DrawLines(p3, ptArrary);
                        } finally {
                            if (p3 != null) {
                                p3.Dispose();
                            }
                        }
                    }
                }
                //点放样
                if (this.m_searchGoal == true && (CGbParas.m_cursltB != 0 || CGbParas.m_cursltL != 0)) {
                    // Point stakeout runs while m_searchGoal is true and the target
                    // m_cursltB/m_cursltL is not (0, 0). ptCur, taken from m_dB/m_dL, is kept in a
                    // field because the line stakeout block below uses it too.
                    this.ptCur = VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, m_dB, m_dL);
                    Point ptDs = VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, CGbParas.m_cursltB, CGbParas.m_cursltL);
                    Pen p = new Pen(Color.Pink);
                    p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    // A pink dashed line runs from the current position to the target. A red flag
                    // then marks the target: a 10-pixel pole, a 7-pixel top edge, and a slant back
                    // to 4 pixels above the target.
                    g.DrawLine(p, this.ptCur.X, this.ptCur.Y, ptDs.X, ptDs.Y);
                    p.Dispose();
                    p = new Pen(Color.Red);
                    try {
                        g.DrawLine(p, ptDs.X, ptDs.Y, ptDs.X, ptDs.Y - 10);
                        g.DrawLine(p, ptDs.X, ptDs.Y - 10, ptDs.X + 7, ptDs.Y - 10);
                        g.DrawLine(p, ptDs.X + 7, ptDs.Y - 10, ptDs.X, ptDs.Y - 4);
                    } finally {
                        if (p != null) {
                            p.Dispose();
                        }
                    }
                    // When stakeSta is 1, black dashed rings of radius 10, 20 and 30 are drawn
                    // around the target, and m_bStakeRemind is cleared so the sound can play again
                    // the next time state 2 is reached.
                    if (this.stakeSta == 1) {
                        p = new Pen(Color.Black);
                        try {
                            p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                            g.DrawEllipse(p, ptDs.X - 10, ptDs.Y - 10, 20, 20);
                            g.DrawEllipse(p, ptDs.X - 20, ptDs.Y - 20, 40, 40);
                            g.DrawEllipse(p, ptDs.X - 30, ptDs.Y - 30, 60, 60);
                        } finally {
                            if (p != null) {
                                p.Dispose();
                            }
                        }
                        m_bStakeRemind = false;
                    }
                    // When stakeSta is 2, the rings are solid red. m_bStakeRemind lets the sound
                    // play only once per entry into this state.
                    if (this.stakeSta == 2) {
                        p = new Pen(Color.Red);
                        try {
                            g.DrawEllipse(p, ptDs.X - 10, ptDs.Y - 10, 20, 20);
                            g.DrawEllipse(p, ptDs.X - 20, ptDs.Y - 20, 40, 40);
                            g.DrawEllipse(p, ptDs.X - 30, ptDs.Y - 30, 60, 60);
                        } finally {
                            if (p != null) {
                                p.Dispose();
                            }
                        }
                        if (!m_bStakeRemind) {
                            // When the file check passes, the sound plays and Thread.Sleep holds
                            // this thread for 200 ms before it stops, so the whole redraw waits
                            // that long.
                            if (File.Exists(CGbParas.rootPath + "radar.wav")) {
                                MySoundPlayer.Play(CGbParas.rootPath + "Tools/BarGun.wav");
                                Thread.Sleep(200);
                                MySoundPlayer.Stop();
                            }
                            m_bStakeRemind = true;
                        }
                    }
                }
                // The line stakeout guide is drawn when m_LnStk is 0 and fileNum is 1. Four plane
                // points (sdata m_X/m_Y, line start, sdata m_X2/m_Y2, line end) are converted to
                // B/L at height 0, the same kind of values ClientToScreen takes elsewhere.
                if (this.m_LnStk == 0 && this.fileNum == 1) {
                    Point ptCsc = new Point(0, 0);
                    Point ptCsc1 = new Point(0, 0);
                    {
                        double ltB = 0, ltL = 0, ltBH = 0;
                        Coord.xyhtoBLH(CGbParas.m_DatumPar, CGbParas.m_TempPar, CGbParas.sdata.m_X, CGbParas.sdata.m_Y, 0, ref ltB, ref ltL, ref ltBH);
                        double ltB1 = 0, ltL1 = 0, ltBH1 = 0;
                        Coord.xyhtoBLH(CGbParas.m_DatumPar, CGbParas.m_TempPar, CGbParas.m_stLineX, CGbParas.m_stLineY, 0, ref ltB1, ref ltL1, ref ltBH1);
                        double ltB2 = 0, ltL2 = 0, ltBH2 = 0;
                        Coord.xyhtoBLH(CGbParas.m_DatumPar, CGbParas.m_TempPar, CGbParas.sdata.m_X2, CGbParas.sdata.m_Y2, 0, ref ltB2, ref ltL2, ref ltBH2);
                        double ltB3 = 0, ltL3 = 0, ltBH3 = 0;
                        Coord.xyhtoBLH(CGbParas.m_DatumPar, CGbParas.m_TempPar, CGbParas.m_endLineX, CGbParas.m_endLineY, 0, ref ltB3, ref ltL3, ref ltBH3);
                        // A negative station value puts the segment start at the line start if the
                        // target's B or L is below the first sdata point, otherwise at that point.
                        // The segment end is then the second sdata point.
                        if (this.m_station[CGbParas.m_staIndex] < 0) {
                            if (CGbParas.m_cursltB < ltB || CGbParas.m_cursltL < ltL) {
                                ptCsc = VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, ltB1, ltL1);
                            } else {
                                ptCsc = VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, ltB, ltL);
                            }
                            ptCsc1 = VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, ltB2, ltL2);
                        }
                        // A non-negative station value starts the segment at the first sdata
                        // point. It ends at the line end when the target's B or L exceeds the
                        // second sdata point, otherwise at that second point.
                        if (this.m_station[CGbParas.m_staIndex] >= 0) {
                            ptCsc = VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, ltB, ltL);
                            if (CGbParas.m_cursltB > ltB2 || CGbParas.m_cursltL > ltL2) {
                                ptCsc1 = VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, ltB3, ltL3);
                            } else {
                                ptCsc1 = VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, ltB2, ltL2);
                            }
                        }
                        // m_curtateX/m_curtateY go through the same conversion. A blue dashed line
                        // joins ptCur to that point, and black dashed lines join the segment start
                        // to the segment end and to that point. ptCur is the field last set by the
                        // point stakeout block, so it is not refreshed here.
                        double ltBS = 0, ltLS = 0, ltHS = 0;
                        Coord.xyhtoBLH(CGbParas.m_DatumPar, CGbParas.m_TempPar, this.m_curtateX, this.m_curtateY, 0, ref ltBS, ref ltLS, ref ltHS);
                        Point ptCSLT = VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, ltBS, ltLS);
                        Pen pLine1 = new Pen(Color.Blue);
                        pLine1.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                        g.DrawLine(pLine1, this.ptCur.X, this.ptCur.Y, ptCSLT.X, ptCSLT.Y);
                        pLine1.Dispose();
                        Pen pLine2 = new Pen(Color.Black);
                        pLine2.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                        g.DrawLine(pLine2, ptCsc.X, ptCsc.Y, ptCsc1.X, ptCsc1.Y);
                        g.DrawLine(pLine2, ptCsc.X, ptCsc.Y, ptCSLT.X, ptCSLT.Y);
                        pLine2.Dispose();
                        // Whichever branch ran above, the green markers always sit on the two
                        // sdata points. Each is a downward triangle 12 pixels wide and 8 pixels
                        // tall with its apex on the point.
                        ptCsc = VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, ltB, ltL); ;
                        ptCsc1 = VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, ltB2, ltL2);
                        Pen p4 = new Pen(Color.Green);
                        g.DrawLine(p4, ptCsc.X, ptCsc.Y, ptCsc.X - 6, ptCsc.Y - 8);
                        g.DrawLine(p4, ptCsc.X - 6, ptCsc.Y - 8, ptCsc.X + 6, ptCsc.Y - 8);
                        g.DrawLine(p4, ptCsc.X + 6, ptCsc.Y - 8, ptCsc.X, ptCsc.Y);
                        g.DrawLine(p4, ptCsc1.X, ptCsc1.Y, ptCsc1.X - 6, ptCsc1.Y - 8);
                        g.DrawLine(p4, ptCsc1.X - 6, ptCsc1.Y - 8, ptCsc1.X + 6, ptCsc1.Y - 8);
                        g.DrawLine(p4, ptCsc1.X + 6, ptCsc1.Y - 8, ptCsc1.X, ptCsc1.Y);
                        p4.Dispose();
                    }
                }
                // Scale and status text come after every overlay, so they are drawn on top.
                DrawScale();

                DrawStatus();
                // Storing the shown extent drives the sizeNoChanged test on the next call, and
                // clearing m_bForceReDraw makes a forced rebuild happen only once.
                this.picWork.Image = m_ImgTemp;
                this.m_LastShowBox = CGbParas.m_edgeBox;
                this.m_bForceReDraw = false;
             
            }
        }
        /// <summary>
        /// Writes one red status line at the top-left of g. During a GIS upload, upGIS None, Prj
        /// and Dic pick DiffWork_PrjName_Upload, DiffWork_DicFile_Upload and
        /// DiffWork_DamFile_Upload, and any other value picks DiffWork_GisData_Upload. Otherwise
        /// the offline message wins over the reconnecting one, and when neither flag is set nothing
        /// is written.
        /// </summary>
        private void DrawStatus() {
            if (CGbParas.m_IsUpGISData == true) {
                SolidBrush bee = new SolidBrush(Color.Red);
                if (this.upGIS == UpGIS.None) {
                    g.DrawString(Resources.DiffWork_PrjName_Upload, this.Font, bee, 0, 0);
                } else if (this.upGIS == UpGIS.Prj) {
                    g.DrawString(Resources.DiffWork_DicFile_Upload, this.Font, bee, 0, 0);
                } else if (this.upGIS == UpGIS.Dic) {
                    g.DrawString(Resources.DiffWork_DamFile_Upload, this.Font, bee, 0, 0);
                } else {
                    g.DrawString(Resources.DiffWork_GisData_Upload, this.Font, bee, 0, 0);
                }
                bee.Dispose();
            } else {
                SolidBrush bee = new SolidBrush(Color.Red);
                if (CGbParas.m_IsOffLine == true) {
                    g.DrawString(Resources.DiffWork_NetOff, this.Font, bee, 0, 0);
                }
                else if (CGbParas.m_isReconecting == true) {
                    g.DrawString(Resources.DiffWork_ReConnecting, this.Font, bee, 0, 0);
                }
                bee.Dispose();
            }
        }

        /// <summary>
        /// Does nothing when m_ZR is null, which leaves the previous m_backImage in use.
        /// m_IsFullImage acts as a one-shot flag: the first call after it is set calls GetFullImage
        /// at screen size, then clears it. Each call then fetches a screen-sized background for the
        /// current edge box into m_backImage.
        /// </summary>
        private void GetGridImage() {
            if (this.m_ZR != null) {
                if (this.m_IsFullImage) {
                    this.m_IsFullImage = false;
                    m_ZR.GetFullImage((int)CGbParas.m_wScreen, (int)CGbParas.m_hScreen);
                }
                this.m_backImage = m_ZR.GetImage((int)CGbParas.m_wScreen, (int)CGbParas.m_hScreen, CGbParas.m_edgeBox.Xmin, CGbParas.m_edgeBox.Ymin, CGbParas.m_edgeBox.Xmax, CGbParas.m_edgeBox.Ymax, true);
            }
        }
        #endregion


    }
}
