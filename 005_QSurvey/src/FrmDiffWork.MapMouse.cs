/*
 * Finishes whatever the current map tool started when the mouse button is released over the map
 * picture box: a click or rubber-band zoom, a drag pan, a point or rectangle selection, hand
 * collection, stake-point targeting, or picking a shared node. Zoom and pan rewrite the view state
 * held in CGbParas (edge box, conversion parameters, plane extents, center and scale) and then
 * redraw through myDraw. Selection walks the detail layer and the visible vector layers, records
 * hits in SelectInfo and m_lstSltInfoIndex, and then either adds a temporary point or shows
 * contextMenu_Select. The zoom and selection cases treat m_MouseStartPoint, and the pan case
 * m_ptPan0, as the press point of the gesture being finished. The toolbar picture-box handlers
 * swap pressed and normal images and choose the tool only when fileNum is 1.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace QSurvey
{
    public partial class FrmDiffWork : System.Windows.Forms.Form
    {
        /// <summary>
        /// Works in two stages. The first switch handles ZoomIn, ZoomOut, Pan and SelectEntity.
        /// After it, independent checks run for hand collection, stake-point goal picking, share
        /// mode and shared-node selection. Those later checks are not tied to the first switch, so
        /// the menuShare and shareNode blocks run whatever the current operation is. Exceptions
        /// inside the first three cases are swallowed by empty catches, so a failure there just
        /// ends that case.
        /// </summary>
        private void picWork_MouseUp(object sender, MouseEventArgs e)
        {
            // The drag flag is cleared before any branch runs, so it is reset even when a case
            // throws or returns early.
            _isMouseDown = false;
            // Each case ends with break. An early break inside a try, such as a zero-length pan,
            // leaves the switch but still reaches the checks that follow it.
            switch (m_CurrentOperation)
            {
                //条带放大
                case MyOperation.ZoomIn:
                    {
                        try
                        {
                            // Zoom-in is accepted only while the current scale is at least 0.5.
                            // Below that, a release does nothing, which puts a floor on how far
                            // the view can be magnified.
                            if (CGbParas.m_dScale >= 0.5)
                            {
                                // These locals receive the normalised rectangle: MouseStartPoint
                                // becomes the top-left screen corner and MouseEndPoint the
                                // bottom-right, whatever direction the user dragged in.
                                Point MouseStartPoint = new Point();
                                Point MouseEndPoint = new Point();
                                m_MouseEndPoint.X = e.X;
                                m_MouseEndPoint.Y = e.Y;
                                int xdis = m_MouseEndPoint.X - m_MouseStartPoint.X;
                                int ydis = m_MouseEndPoint.Y - m_MouseStartPoint.Y;
                                // Movement under 5 pixels on both axes counts as a click, and
                                // zoom(0.5) is called instead of fitting a box. Example: press
                                // (100,100), release (103,98) gives xdis 3 and ydis -2, so this is
                                // a click.
                                if ((Math.Abs(xdis) < 5) && (Math.Abs(ydis) < 5))
                                {
                                    zoom(0.5);
                                }
                                else
                                {
                                    // The four branches reorder the corners by drag direction.
                                    // Example: press (200,50), release (120,140) gives xdis -80
                                    // and ydis 90, so Start becomes (120,50) and End becomes
                                    // (200,140). When xdis or ydis is exactly 0 and the other
                                    // exceeds 5, no branch assigns anything and both corners keep
                                    // their default (0,0).
                                    if (xdis > 0)
                                    {
                                        if (ydis > 0)
                                        {
                                            MouseStartPoint = m_MouseStartPoint;
                                            MouseEndPoint = m_MouseEndPoint;
                                        }
                                        else if (ydis < 0)
                                        {
                                            MouseStartPoint.X = m_MouseStartPoint.X;
                                            MouseStartPoint.Y = m_MouseEndPoint.Y;
                                            MouseEndPoint.X = m_MouseEndPoint.X;
                                            MouseEndPoint.Y = m_MouseStartPoint.Y;
                                        }
                                    }
                                    else if (xdis < 0)
                                    {
                                        if (ydis > 0)
                                        {
                                            MouseStartPoint.X = m_MouseEndPoint.X;
                                            MouseStartPoint.Y = m_MouseStartPoint.Y;
                                            MouseEndPoint.X = m_MouseStartPoint.X;
                                            MouseEndPoint.Y = m_MouseEndPoint.Y;
                                        }
                                        else
                                        {
                                            MouseStartPoint = m_MouseEndPoint;
                                            MouseEndPoint = m_MouseStartPoint;
                                        }
                                    }
                                    // The left x is paired with the bottom screen y for the first
                                    // corner, and the right x with the top screen y for the
                                    // second. These are passed to EdgeBox in the same (Xmin, Ymin,
                                    // Xmax, Ymax) order used for tempBox, so leftTop becomes the
                                    // minimum corner of the new box.
                                    ZenroLor.PointD leftTop = ZenroLor.VectorLayer.ScreenToClient(CGbParas.m_ConvertParams, MouseStartPoint.X, MouseEndPoint.Y);
                                    ZenroLor.PointD rightBottom = ZenroLor.VectorLayer.ScreenToClient(CGbParas.m_ConvertParams, MouseEndPoint.X, MouseStartPoint.Y);

                                    // Snapshot of the edge box, conversion parameters and plane
                                    // extents. The else branch below puts them back if the
                                    // requested box would zoom in too far.
                                    ZenroLor.EdgeBox tempBox = new ZenroLor.EdgeBox(CGbParas.m_edgeBox.Xmin, CGbParas.m_edgeBox.Ymin, CGbParas.m_edgeBox.Xmax, CGbParas.m_edgeBox.Ymax);
                                    ZenroLor.CoordConvertParams tempConvertParams = CGbParas.m_ConvertParams;
                                    double tempStartX = CGbParas.m_startX, tempStartY = CGbParas.m_startY, tempMostX = CGbParas.m_mostX, tempMostY = CGbParas.m_mostY;
                                    ZenroLor.EdgeBox newBox = new ZenroLor.EdgeBox(leftTop.X, leftTop.Y, rightBottom.X, rightBottom.Y);
                                    CGbParas.m_edgeBox = newBox;
                                    // Refits the conversion parameters, and through ref possibly
                                    // the edge box, so the new box fills the whole picture box.
                                    // Everything below reads the values written here.
                                    ZenroLor.VectorLayer.GetFullCanvasCParams(ref CGbParas.m_ConvertParams, ref CGbParas.m_edgeBox, new Rectangle(0, 0, picWork.Width, picWork.Height));

                                    double H = 0;
                                    // Converts the box corners from geodetic B/L to plane
                                    // coordinates with the current datum and transform parameters.
                                    // The edge box X carries B and Y carries L, so plane x pairs
                                    // with latitude. H receives a height that is not used
                                    // afterwards.
                                    QUADATIA.CoordLib.Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, CGbParas.m_edgeBox.Xmin, CGbParas.m_edgeBox.Ymin, 0, ref CGbParas.m_startX, ref CGbParas.m_startY, ref H);
                                    QUADATIA.CoordLib.Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, CGbParas.m_edgeBox.Xmax, CGbParas.m_edgeBox.Ymax, 0, ref CGbParas.m_mostX, ref CGbParas.m_mostY, ref H);

                                    // Plane units per pixel: the plane Y span runs across the
                                    // width and the plane X span runs down the height. Example: a
                                    // Y span of 900 over 600 px gives 1.5, an X span of 400 over
                                    // 400 px gives 1.0, and zoomScale = 1.5 × 4500 = 6750.
                                    double dx = Math.Abs(CGbParas.m_mostY - CGbParas.m_startY) / picWork.Width;
                                    double dy = Math.Abs(CGbParas.m_mostX - CGbParas.m_startX) / picWork.Height;
                                    double zoomScale = Math.Max(dx, dy) * 4500;
                                    // The new view is kept only when its scale is above 0.5. This
                                    // matches the entry guard, so a box that would pass the zoom
                                    // floor is rolled back to the saved state.
                                    if (zoomScale > 0.5)
                                    {
                                        CGbParas.m_dScale = zoomScale;
                                        // The view center is the midpoint of the plane extents
                                        // just computed.
                                        CGbParas.m_dCenterX = (CGbParas.m_mostX + CGbParas.m_startX) / 2;
                                        CGbParas.m_dCenterY = (CGbParas.m_startY + CGbParas.m_mostY) / 2;
                                    }
                                    else
                                    {
                                        CGbParas.m_edgeBox = tempBox;
                                        CGbParas.m_ConvertParams = tempConvertParams;
                                        CGbParas.m_startX = tempStartX;
                                        CGbParas.m_startY = tempStartY;
                                        CGbParas.m_mostX = tempMostX;
                                        CGbParas.m_mostY = tempMostY;
                                    }
                                    // Redraws in both outcomes, either the new box or the restored
                                    // one.
                                    myDraw();
                                }
                            }
                        }
                        catch (System.Exception)
                        {
                        }
                        // An exception in any of the conversions above lands in the empty catch,
                        // and fields already assigned before the throw keep their new values.
                        break;
                    }
                //条带缩小
                case MyOperation.ZoomOut:
                    {
                        // Zoom-out ignores the drag shape. Every release calls zoom with factor 2.
                        zoom(2);
                        break;
                    }
                //漫游
                case MyOperation.Pan:
                    {
                        try
                        {
                            // Pan offset in pixels, from the press point stored in m_ptPan0 to the
                            // release point.
                            int DY = e.Y - m_ptPan0.Y;
                            int DX = e.X - m_ptPan0.X;
                            // A release with no movement skips the view update and redraw
                            // entirely.
                            if ((DY == 0) && (DX == 0))
                            {
                                break;
                            }
                            // The pixel offset is kept in fields as well as being passed to
                            // GetPanParams.
                            m_PanX = DX;
                            m_PanY = DY;
                            //获取漫游后的坐标参数系数
                            ZenroLor.VectorLayer.GetPanParams(ref CGbParas.m_ConvertParams, ref CGbParas.m_edgeBox, DX, DY, new Rectangle(0, 0, picWork.Width, picWork.Height));
                            // Map-unit size of one screen pixel along X and along Y. It is used to
                            // pull edges of the previous box in by one pixel.
                            ZenroLor.PointD PixPot = ZenroLor.VectorLayer.OnePixelDistance(CGbParas.m_ConvertParams);
                            //一个像素高与宽对应漫游范围外的坐标范围
                            if (m_PanX < 0)
                            {
                                if (m_PanY < 0)
                                {
                                    m_PanXorRect.Xmin = m_LastShowBox.Xmin + PixPot.X;
                                    m_PanXorRect.Ymin = CGbParas.m_edgeBox.Ymin;
                                    m_PanXorRect.Xmax = CGbParas.m_edgeBox.Xmax;
                                    m_PanXorRect.Ymax = m_LastShowBox.Ymax - PixPot.Y;
                                }
                                else//m_PanY>0
                                {
                                    m_PanXorRect.Xmin = CGbParas.m_edgeBox.Xmin;
                                    m_PanXorRect.Ymin = CGbParas.m_edgeBox.Ymin;
                                    m_PanXorRect.Xmax = m_LastShowBox.Xmax - PixPot.X;
                                    m_PanXorRect.Ymax = m_LastShowBox.Ymax - PixPot.Y;
                                }
                            }
                            else//m_PanX>0
                            {
                                if (m_PanY < 0)
                                {
                                    m_PanXorRect.Xmin = m_LastShowBox.Xmin + PixPot.Y;
                                    m_PanXorRect.Ymin = m_LastShowBox.Ymin + PixPot.Y;
                                    m_PanXorRect.Xmax = CGbParas.m_edgeBox.Xmax;
                                    m_PanXorRect.Ymax = CGbParas.m_edgeBox.Ymax;
                                }
                                else//m_PanY>0
                                {
                                    m_PanXorRect.Xmin = CGbParas.m_edgeBox.Xmin;
                                    m_PanXorRect.Ymin = m_LastShowBox.Ymin + PixPot.Y;
                                    m_PanXorRect.Xmax = m_LastShowBox.Xmax - PixPot.X;
                                    m_PanXorRect.Ymax = CGbParas.m_edgeBox.Ymax;
                                }
                            }

                            double H = 0;//无效变量，没有实际意义
                            // Recomputes the plane extents and center from the shifted edge box,
                            // the same way the zoom case does, so scale-dependent drawing sees the
                            // new position. The scale itself is left unchanged by a pan.
                            QUADATIA.CoordLib.Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, CGbParas.m_edgeBox.Xmin, CGbParas.m_edgeBox.Ymin, 0, ref CGbParas.m_startX, ref CGbParas.m_startY, ref H);
                            QUADATIA.CoordLib.Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, CGbParas.m_edgeBox.Xmax, CGbParas.m_edgeBox.Ymax, 0, ref CGbParas.m_mostX, ref CGbParas.m_mostY, ref H);

                            CGbParas.m_dCenterX = 0.5 * (CGbParas.m_startX + CGbParas.m_mostX);
                            CGbParas.m_dCenterY = 0.5 * (CGbParas.m_startY + CGbParas.m_mostY);
                            // Redraws only after every shared view field has been updated.
                            myDraw();
                        }
                        catch (System.Exception)
                        {
                        }
                        break;
                    }
                case MyOperation.SelectEntity:
                    {

                        try
                        {
                            // Normal selection runs only outside share mode and only when no
                            // shared-node pick is in progress. Those two modes are handled by the
                            // blocks after the switch.
                            if (menuShare.Checked == false && shareNode == ShareNode.None)
                            {
                                m_MouseEndPoint.X = e.X;
                                m_MouseEndPoint.Y = e.Y;
                                // Search box in map coordinates, filled either as a square around
                                // a click or as the dragged rectangle.
                                ZenroLor.EdgeBox selectRect = new ZenroLor.EdgeBox();
                                int selectCount = 0;
                                // Only the list of indices for this release is reset. SelectInfo
                                // keeps earlier selections, and new brabero are appended to it.
                                if (m_lstSltInfoIndex.Count > 0)
                                {
                                    m_lstSltInfoIndex.Clear();
                                }
                                SelectType st = SelectType.None;
                                // A single SelectionInfo is overwritten by every hit. After the
                                // loops it holds the last hit, and that is what the single-hit
                                // handling further down reads.
                                SelectionInfo stif = new SelectionInfo();

                                #region 确定选择方式
                                // The release point converted to map coordinates. It serves as the
                                // click position and as one corner of a dragged rectangle.
                                ZenroLor.PointD selectPoint = ZenroLor.VectorLayer.ScreenToClient(CGbParas.m_ConvertParams, m_MouseEndPoint.X, m_MouseEndPoint.Y);
                                double selectBuffer = 0;
                                int dx = System.Math.Abs(m_MouseStartPoint.X - m_MouseEndPoint.X);
                                int dy = System.Math.Abs(m_MouseStartPoint.Y - m_MouseEndPoint.Y);
                                // Movement of at most 2 pixels counts as a point click. The
                                // tolerance is five pixels' worth of map X distance, applied on
                                // both axes. Example: one pixel = 0.0001 gives a buffer of 0.0005,
                                // so the box is 0.001 wide around the click.
                                if ((dx <= 2) && (dy <= 2))
                                {
                                    selectBuffer = ZenroLor.VectorLayer.OnePixelDistance(CGbParas.m_ConvertParams).X * 5;
                                    st = SelectType.Point;
                                    selectRect.Xmin = selectPoint.X - selectBuffer;
                                    selectRect.Xmax = selectPoint.X + selectBuffer;
                                    selectRect.Ymin = selectPoint.Y - selectBuffer;
                                    selectRect.Ymax = selectPoint.Y + selectBuffer;
                                }
                                else
                                {
                                    // For a drag, both corners are converted and sorted so that
                                    // Xmin ≤ Xmax and Ymin ≤ Ymax, whatever the drag direction.
                                    st = SelectType.Rectangle;

                                    ZenroLor.PointD tempPoint = ZenroLor.VectorLayer.ScreenToClient(CGbParas.m_ConvertParams, m_MouseStartPoint.X, m_MouseStartPoint.Y);
                                    if (tempPoint.X < selectPoint.X)
                                    {
                                        selectRect.Xmin = tempPoint.X;
                                        selectRect.Xmax = selectPoint.X;
                                    }
                                    else
                                    {
                                        selectRect.Xmin = selectPoint.X;
                                        selectRect.Xmax = tempPoint.X;
                                    }

                                    if (tempPoint.Y < selectPoint.Y)
                                    {
                                        selectRect.Ymin = tempPoint.Y;
                                        selectRect.Ymax = selectPoint.Y;
                                    }
                                    else
                                    {
                                        selectRect.Ymin = selectPoint.Y;
                                        selectRect.Ymax = tempPoint.Y;
                                    }
                                }
                                #endregion
                                #region 选择图层
                                // Detail points are searched only when detail selection is
                                // switched on, and before any vector layer, so their hits count
                                // first.
                                if (CGbParas.sdata.m_sltDtl == true)
                                {
                                    if (m_dtlLyr.m_dwDtl.Count > 0)
                                    {
                                        for (int i = 0; i < m_dtlLyr.m_dwDtl.Count; i++)
                                        {
                                            double ptB = m_dtlLyr.m_dwDtl[i].dtlB;
                                            double ptL = m_dtlLyr.m_dwDtl[i].dtlL;

                                            // Inclusive containment test: B is checked against the
                                            // box X bounds and L against the Y bounds, matching
                                            // the B/L order used for the edge box.
                                            if (!(ptB > selectRect.Xmax || ptB < selectRect.Xmin || ptL > selectRect.Ymax || ptL < selectRect.Ymin))
                                            {
                                                bool isExist = false;
                                                selectCount++;
                                                // The layer name is cut from the detail file path
                                                // between the last occurrences of two markers. If a
                                                // marker is missing or they come in the wrong order,
                                                // Substring throws and the outer catch ends the
                                                // whole selection.
                                                int index1 = CGbParas.m_dtlFile.LastIndexOf(QSurvey.Security.AS("N")) + 1;
                                                int index2 = CGbParas.m_dtlFile.LastIndexOf(QSurvey.Security.AS("O"));
                                                string selectName = CGbParas.m_dtlFile.Substring(index1, index2 - index1);
                                                stif.LayerName = selectName;
                                                stif.EntityIndex = i;
                                                stif.EntityType = EntityType.Detail;
                                                stif.WGS_B = m_dtlLyr.m_dwDtl[i].dtlB;
                                                stif.WGS_L = m_dtlLyr.m_dwDtl[i].dtlL;
                                                stif.WGS_H = m_dtlLyr.m_dwDtl[i].dtlH;
                                                stif.Plane_X = m_dtlLyr.m_dwDtl[i].dtlx;
                                                stif.Plane_Y = m_dtlLyr.m_dwDtl[i].dtly;
                                                stif.Plane_Z = m_dtlLyr.m_dwDtl[i].dtlz;
                                                // Looks for an existing record with the same layer
                                                // name and entity index. A repeated selection reuses
                                                // that entry instead of adding a duplicate, and it
                                                // still counts as a hit.
                                                for (int j = 0; j < SelectInfo.Count; j++)
                                                {
                                                    if (SelectInfo[j].selectFea == selectName && SelectInfo[j].selectNum == i)
                                                    {
                                                        m_sltInfoIndex = j;
                                                        m_lstSltInfoIndex.Add(j);
                                                        isExist = true;
                                                        break;
                                                    }
                                                }
                                                if (!isExist)
                                                {
                                                    // New record: its index is taken from Count before
                                                    // Add, so it equals the position the entry will
                                                    // occupy. Example: with 3 entries, 3 is recorded and
                                                    // the new entry becomes SelectInfo[3].
                                                    selectInfo fea = new selectInfo();
                                                    fea.selectFea = selectName;
                                                    fea.selectType = QSurvey.Security.AS("P");
                                                    fea.selectNum = i;
                                                    m_sltInfoIndex = SelectInfo.Count;
                                                    m_lstSltInfoIndex.Add(SelectInfo.Count);
                                                    SelectInfo.Add(fea);
                                                    // Newly selected detail points are highlighted at
                                                    // once by drawing them in red on g. When marking is
                                                    // on, the point name takes precedence over the note
                                                    // as the label.
                                                    Point screenPt = ZenroLor.VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, m_dtlLyr.m_dwDtl[i].dtlB, m_dtlLyr.m_dwDtl[i].dtlL);
                                                    Pen p = new Pen(Color.Red);
                                                    if (CGbParas.sdata.m_DtlMark == true)
                                                    {
                                                        string str = string.Empty;
                                                        if (CGbParas.sdata.m_mkPtName == true)
                                                        {
                                                            str = m_dtlLyr.m_dwDtl[i].ptName;
                                                        }
                                                        else if (CGbParas.sdata.m_mkNoteMark == true)
                                                        {
                                                            str = m_dtlLyr.m_dwDtl[i].ptNote;
                                                        }
                                                        this.m_dtlLyr.m_dwDtl[i].Draw(g, screenPt.X, screenPt.Y, str, p);
                                                    }
                                                    else
                                                    {
                                                        this.m_dtlLyr.m_dwDtl[i].Draw(g, screenPt.X, screenPt.Y, "", p);
                                                    }
                                                    // The pen is created for each drawn point and
                                                    // disposed right after use.
                                                    p.Dispose();
                                                }

                                            }
                                            else
                                            {
                                                continue;
                                            }

                                        }
                                    }
                                }

                                // layerIndex is incremented before any filtering, so layerIndex -
                                // 1 is always the layer's position in m_VectorLayer. The
                                // context-menu code later indexes m_VectorLayer with that value.
                                int layerIndex = 0;
                                foreach (ZenroLor.VectorLayer vlayer in CGbParas.m_VectorLayer)
                                {
                                    layerIndex++;
                                    if (this.m_CurrentOperation == MyOperation.SelectEntity)
                                    {
                                        // Hidden layers are skipped, and each shape type is
                                        // searched only while its selection flag in sdata is set.
                                        if (vlayer.Visiable == false)
                                        {
                                            continue;
                                        }
                                        if (vlayer.ShapeType == ZenroLor.ShapeType.Point)
                                        {
                                            if (!CGbParas.sdata.m_sltPoint)
                                            {
                                                continue;
                                            }
                                        }
                                        else if (vlayer.ShapeType == ZenroLor.ShapeType.PolyLine)
                                        {
                                            if (!CGbParas.sdata.m_sltLine)
                                            {
                                                continue;
                                            }
                                        }
                                        else if (vlayer.ShapeType == ZenroLor.ShapeType.Polygon)
                                        {
                                            if (!CGbParas.sdata.m_sltPoly)
                                            {
                                                continue;
                                            }
                                        }

                                        IList<int> SltEntitiesIndex = new List<int>();
                                        if (st == SelectType.Point)
                                        {
                                            // A point search returns at most one entity, or null
                                            // to move to the next layer. Its id is read through
                                            // the cast that matches the layer's shape type.
                                            object selectEntity = vlayer.SearchByLocation(new ZenroLor.XCoord(selectPoint.X, selectPoint.Y), selectBuffer);
                                            if (selectEntity == null)
                                            {
                                                continue;
                                            }
                                            if (vlayer.ShapeType == ZenroLor.ShapeType.Point)
                                            {
                                                SltEntitiesIndex.Add(((ZenroLor.XPoint)selectEntity).EntityID);
                                            }
                                            else if (vlayer.ShapeType == ZenroLor.ShapeType.PolyLine)
                                            {
                                                SltEntitiesIndex.Add(((ZenroLor.XLine)selectEntity).EntityID);
                                            }
                                            else if (vlayer.ShapeType == ZenroLor.ShapeType.Polygon)
                                            {
                                                SltEntitiesIndex.Add(((ZenroLor.XArea)selectEntity).EntityID);
                                            }
                                        }
                                        else
                                        {
                                            // A rectangle search can return several ids, or null,
                                            // which is checked below.
                                            SltEntitiesIndex = vlayer.SearchByRect(selectRect, true);
                                        }
                                        if (SltEntitiesIndex != null && SltEntitiesIndex.Count > 0)
                                        {
                                            for (int i = 0; i < SltEntitiesIndex.Count; i++)
                                            {
                                                // Every returned id counts as a hit, including ones
                                                // already in SelectInfo. The count is reduced again
                                                // only when a point's coordinates cannot be fetched.
                                                selectCount++;
                                                if (vlayer.ShapeType == ZenroLor.ShapeType.Point)
                                                {
                                                    try
                                                    {
                                                        int j = SltEntitiesIndex[i];
                                                        stif.EntityType = EntityType.Point;
                                                        stif.LayerName = vlayer.LayerName;
                                                        stif.LayerIndex = layerIndex - 1;
                                                        stif.EntityIndex = j;
                                                        // Only point entities have their coordinates read.
                                                        // Their plane x/y/z are computed from B/L/H with the
                                                        // current datum so that the single-hit handling has
                                                        // both sets.
                                                        ZenroLor.XPoint selectPt = (ZenroLor.XPoint)vlayer.GetCoord(j);
                                                        if (selectPt == null)
                                                        {
                                                            selectCount--;
                                                            continue;
                                                        }

                                                        stif.WGS_B = selectPt.Coord.X;
                                                        stif.WGS_L = selectPt.Coord.Y;
                                                        stif.WGS_H = selectPt.Coord.H;
                                                        QUADATIA.CoordLib.Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, stif.WGS_B, stif.WGS_L, stif.WGS_H,
                                                            ref stif.Plane_X, ref stif.Plane_Y, ref stif.Plane_Z);

                                                        // Same de-duplication rule as for detail points:
                                                        // layer name plus entity index.
                                                        bool isExist = false;
                                                        for (int k = 0; k < SelectInfo.Count; k++)
                                                        {
                                                            if (SelectInfo[k].selectFea == vlayer.LayerName && SelectInfo[k].selectNum == j)
                                                            {
                                                                m_sltInfoIndex = k;
                                                                m_lstSltInfoIndex.Add(k);
                                                                isExist = true;
                                                                break;
                                                            }
                                                        }
                                                        if (!isExist)
                                                        {
                                                            selectInfo fea = new selectInfo();
                                                            fea.selectFea = vlayer.LayerName;
                                                            // The selectType code stored here differs per entity
                                                            // kind. The shared-node block compares the stored
                                                            // codes against its own to choose between line and
                                                            // area handling.
                                                            fea.selectType = QSurvey.Security.AS("Q");
                                                            fea.selectNum = j;
                                                            m_sltInfoIndex = SelectInfo.Count;
                                                            m_lstSltInfoIndex.Add(SelectInfo.Count);
                                                            SelectInfo.Add(fea);
                                                        }
                                                    }
                                                    catch (System.Exception)
                                                    {
                                                    }
                                                }
                                                else if (vlayer.ShapeType == ZenroLor.ShapeType.PolyLine)
                                                {
                                                    // Line hits record only layer, index and type.
                                                    // Coordinates in stif are not filled for lines.
                                                    try
                                                    {
                                                        int j = SltEntitiesIndex[i];
                                                        stif.EntityType = EntityType.Line;
                                                        stif.LayerName = vlayer.LayerName;
                                                        stif.LayerIndex = layerIndex - 1;
                                                        stif.EntityIndex = j;
                                                        bool isExist = false;
                                                        for (int k = 0; k < SelectInfo.Count; k++)
                                                        {
                                                            if (SelectInfo[k].selectFea == vlayer.LayerName && SelectInfo[k].selectNum == j)
                                                            {
                                                                m_sltInfoIndex = k;
                                                                m_lstSltInfoIndex.Add(k);
                                                                isExist = true;
                                                                break;
                                                            }
                                                        }
                                                        if (!isExist)
                                                        {
                                                            selectInfo fea = new selectInfo();
                                                            fea.selectNum = j;
                                                            fea.selectFea = vlayer.LayerName;
                                                            fea.selectType = QSurvey.Security.AS("R");
                                                            m_sltInfoIndex = SelectInfo.Count;
                                                            m_lstSltInfoIndex.Add(SelectInfo.Count);
                                                            SelectInfo.Add(fea);
                                                        }
                                                    }
                                                    catch (System.Exception)
                                                    {
                                                    }
                                                }
                                                else if (vlayer.ShapeType == ZenroLor.ShapeType.Polygon)
                                                {
                                                    // Area hits follow the same pattern as lines, with
                                                    // their own selectType code.
                                                    try
                                                    {
                                                        int j = SltEntitiesIndex[i];
                                                        stif.EntityType = EntityType.Area;
                                                        stif.LayerName = vlayer.LayerName;
                                                        stif.LayerIndex = layerIndex - 1;
                                                        stif.EntityIndex = j;
                                                        bool isExist = false;
                                                        for (int k = 0; k < SelectInfo.Count; k++)
                                                        {
                                                            if (SelectInfo[k].selectFea == vlayer.LayerName && SelectInfo[k].selectNum == j)
                                                            {
                                                                m_sltInfoIndex = k;
                                                                m_lstSltInfoIndex.Add(k);
                                                                isExist = true;
                                                                break;
                                                            }
                                                        }
                                                        if (!isExist)
                                                        {
                                                            selectInfo fea = new selectInfo();
                                                            fea.selectNum = j;
                                                            fea.selectFea = vlayer.LayerName;
                                                            fea.selectType = QSurvey.Security.AS("S");
                                                            m_sltInfoIndex = SelectInfo.Count;
                                                            m_lstSltInfoIndex.Add(SelectInfo.Count);
                                                            SelectInfo.Add(fea);
                                                        }
                                                    }
                                                    catch (System.Exception)
                                                    {
                                                    }
                                                }
                                            }
                                            // In point mode the layer loop stops at the first
                                            // layer that produced a hit, so earlier layers in
                                            // m_VectorLayer take priority over later ones.
                                            if (st == SelectType.Point)
                                            {
                                                break;
                                            }

                                        }
                                    }
                                }
                                #endregion
                                #region 选中实体信息的处理和显示
                                // Exactly one hit either becomes a temporary point or opens the
                                // context menu, depending on m_pjSlt. Zero brabero do nothing.
                                if (selectCount == 1)
                                {
                                    // With exactly one hit, any m_pjSlt value other than 30 turns
                                    // the hit into a temporary point. With 30, the layers are
                                    // redrawn and the context menu opens for that entity.
                                    if (CGbParas.m_pjSlt != 30)
                                    {
                                        // Heights are narrowed to float for the temp record, and
                                        // the point name comes from m_piPtNo.
                                        temp.tempB = stif.WGS_B;
                                        temp.tempL = stif.WGS_L;
                                        temp.tempH = (float)stif.WGS_H;
                                        temp.tempX = stif.Plane_X;
                                        temp.tempY = stif.Plane_Y;
                                        temp.tempZ = (float)stif.Plane_Z;
                                        temp.tempPjName = CGbParas.m_piPtNo;
                                        addTemp(2);
                                    }
                                    else
                                    {
                                        // The layers are redrawn first. The hit's coordinates are
                                        // then copied into the m_curslt fields, which the
                                        // stake-point branch also writes.
                                        this._isDrawLyrs = true;
                                        myDraw();
                                        CGbParas.m_cursltB = stif.WGS_B;
                                        CGbParas.m_cursltL = stif.WGS_L;
                                        CGbParas.m_cursltH = stif.WGS_H;
                                        CGbParas.m_cursltX = stif.Plane_X;
                                        CGbParas.m_cursltY = stif.Plane_Y;
                                        switch (stif.EntityType)
                                        {
                                            // For a detail point, Get Node is disabled only while
                                            // the menu is up. The contextMenu Show call returns
                                            // after the menu closes, and the item is enabled again
                                            // right after.
                                            case EntityType.Detail:
                                                menu_GetNode.Enabled = false;
                                                menu_Goal.Enabled = true;
                                                menuQuerySegment.Enabled = false;
                                                this.contextMenu_Select.Show(this.picWork, new Point(m_MouseEndPoint.X, m_MouseEndPoint.Y));
                                                menu_GetNode.Enabled = true;
                                                break;
                                            // For a layer point, Delete follows whether the layer
                                            // is read-only, goal searching is reset and unchecked,
                                            // and Extend Line is off.
                                            case EntityType.Point:
                                                menu_Goal.Enabled = true;
                                                menuQuerySegment.Enabled = false;
                                                // Items on read-only layers cannot be deleted
                                                // from this menu.
                                                if (CGbParas.m_VectorLayer[stif.LayerIndex].LayerType == ZenroLor.CoordFileType.ReadOnly)
                                                {
                                                    this.menuDelete.Enabled = false;
                                                
                                                }
                                                else
                                                {
                                                    menuDelete.Enabled = true;
                                                }
                                                m_searchGoal = false;
                                                this.menu_Goal.Checked = false;
                                                this.menuItem_ExtentLine.Enabled = false;
                                                this.contextMenu_Select.Show(this.picWork, new Point(m_MouseEndPoint.X, m_MouseEndPoint.Y));
                                                break;
                                            // For a line, Goal is off and segment query on. Delete
                                            // and Extend Line are both enabled only on writable
                                            // layers.
                                            case EntityType.Line:
                                                menu_Goal.Enabled = false;
                                                menuQuerySegment.Enabled = true;
                                                if (CGbParas.m_VectorLayer[stif.LayerIndex].LayerType == ZenroLor.CoordFileType.ReadOnly)
                                                {
                                                    this.menuDelete.Enabled = false;
                                                    this.menuItem_ExtentLine.Enabled = false;
                                                }
                                                else
                                                {
                                                    menuDelete.Enabled = true;
                                                    this.menuItem_ExtentLine.Enabled = true;
                                                }
                                                this.contextMenu_Select.Show(this.picWork, new Point(m_MouseEndPoint.X, m_MouseEndPoint.Y));
                                                break;
                                            // For an area, Delete follows the layer's read-only
                                            // state and Extend Line is always off.
                                            case EntityType.Area:
                                                menu_Goal.Enabled = false;
                                                menuQuerySegment.Enabled = true;
                                                if (CGbParas.m_VectorLayer[stif.LayerIndex].LayerType == ZenroLor.CoordFileType.ReadOnly)
                                                {
                                                    this.menuDelete.Enabled = false;            
                                                }
                                                else
                                                {
                                                    menuDelete.Enabled = true;
                                                }
                                                this.menuItem_ExtentLine.Enabled = false;
                                                this.contextMenu_Select.Show(this.picWork, new Point(m_MouseEndPoint.X, m_MouseEndPoint.Y));
                                                break;
                                        }
                                    }
                                }
                                else if (selectCount > 1)
                                {
                                    // With several brabero, items that act on a single entity are
                                    // disabled only while the menu is shown. All of them are
                                    // enabled again once Show returns.
                                    this._isDrawLyrs = true;
                                    myDraw();
                                    // Delete is disabled during the menu only when m_IsUpGISData
                                    // is set. After Show returns it is enabled again
                                    // unconditionally.
                                    if (CGbParas.m_IsUpGISData == true)
                                    {
                                        menuDelete.Enabled = false;
                                    }
                                    menu_GetNode.Enabled = false;
                                    menu_Goal.Enabled = false;
                                    menu_AllCancel.Enabled = true;
                                    menu_Cancel.Enabled = false;
                                    menuList.Enabled = false;
                                    this.menuItem_ExtentLine.Enabled = false;
                                    this.contextMenu_Select.Show(this.picWork, new Point(m_MouseEndPoint.X, m_MouseEndPoint.Y));
                                    menuDelete.Enabled = true;
                                    menu_GetNode.Enabled = true;
                                    menu_Goal.Enabled = true;
                                    menu_AllCancel.Enabled = true;
                                    menu_Cancel.Enabled = true;
                                    menuList.Enabled = true;
                                    menuItem_ExtentLine.Enabled = true;

                                }
                                #endregion
                            }
                        }
                        catch (System.Exception)
                        {
                        }
                        break;
                    }
            }
            // Hand collection is handled outside the first switch. The clicked pixel is passed to
            // handAddTemp, and the view is redrawn.
            switch (m_CurrentOperation)
            {
                case MyOperation.CollectByHand:
                    handAddTemp(e.X, e.Y);
                    myDraw();
                    break;
            
            }
            // In stake-point mode with goal search on and m_stkPtType 2, the clicked map position
            // becomes the current selection. Its plane x/y are computed with a height of 0.
            if (m_CurrentOperation == MyOperation.StakePoint && m_searchGoal == true && m_stkPtType == 2)
            {
                ZenroLor.PointD scrPt = ZenroLor.VectorLayer.ScreenToClient(CGbParas.m_ConvertParams, e.X, e.Y);
                CGbParas.m_cursltB = scrPt.X;
                CGbParas.m_cursltL = scrPt.Y;
                double dH = 0;
                QUADATIA.CoordLib.Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, CGbParas.m_cursltB, CGbParas.m_cursltL, 0,
                            ref CGbParas.m_cursltX, ref CGbParas.m_cursltY, ref dH);
            }
            
            // In share mode, each selected record is matched to the layer with the same name, and
            // that layer is searched around the click with a five-pixel buffer. Only the first
            // matching layer is examined for each record. The outer loop continues over every
            // record, so several points can be appended to TempCoor from one click.
            if (menuShare.Checked == true)
            {
                int x = e.X;
                int y = e.Y;
                ZenroLor.PointD scrPt = ZenroLor.VectorLayer.ScreenToClient(CGbParas.m_ConvertParams, x, y);
                double Buffer = ZenroLor.VectorLayer.OnePixelDistance(CGbParas.m_ConvertParams).X * 5;
                int neededReplaceIndex = -1;
                foreach (selectInfo sif in SelectInfo)//遍历选中实体信息
                {
                    foreach (ZenroLor.VectorLayer vl in CGbParas.m_VectorLayer)
                    {
                        if (sif.selectFea == vl.LayerName)
                        {
                            // The search only decides whether the click is near something in that
                            // layer. The values copied below come from the selected entity,
                            // sif.selectNum, not from the entity found here.
                            object gpsEntity = vl.SearchByLocation(new ZenroLor.XCoord(scrPt.X, scrPt.Y), Buffer);
                            if (gpsEntity == null)
                            {
                                break;
                            }
                            int entityCount = vl.EntitesCounts;
                            if (vl.ShapeType == ZenroLor.ShapeType.Point)//判断是否为点图层
                            {
                                // Coordinates and the first GPS record of the selected point
                                // entity are copied into temp, which is then appended to TempCoor.
                                ZenroLor.XPoint xpt = (ZenroLor.XPoint)vl.GetCoord(sif.selectNum);//获取选中的点实体坐标
                                temp.tempB = xpt.Coord.X;
                                temp.tempL = xpt.Coord.Y;
                                temp.tempH = xpt.Coord.H;
                                ZenroLor.XGPSInfo[] xgpsInfo = vl.GetGPSInfor(sif.selectNum).ToArray();//获取选中实体的信息
                                temp.tempAnteHeight = xgpsInfo[0].AntannaHeight;
                                temp.tempCollectType = xgpsInfo[0].RecordType;
                                temp.tempDate = xgpsInfo[0].GPSData;
                                temp.tempHdop = xgpsInfo[0].HDOP;
                                temp.tempSolType = xgpsInfo[0].SolType;
                                temp.tempTime = xgpsInfo[0].GPSTime;
                                TempCoor.Add(temp);
                                // Any value other than -1 marks that a point was taken from an
                                // existing entity, so handAddTemp is skipped.
                                neededReplaceIndex = sif.selectNum;
                                break;
                            }
                            break;
                        }
                    }
                }
                // When no selected point layer had anything under the click, the click is
                // collected as a new hand-entered point instead.
                if (neededReplaceIndex == -1)
                {
                    this.handAddTemp(e.X, e.Y);
                }

                myDraw();

            }
            // Shared-node picking reads the record at m_sltInfoIndex, the last entry touched by
            // selection, and compares its selectType code to decide whether to query the cached
            // line or the cached area.
            if (shareNode == ShareNode.Select)
            {
                ZenroLor.PointD scrPt = ZenroLor.VectorLayer.ScreenToClient(CGbParas.m_ConvertParams, e.X, e.Y);
                ZenroLor.XCoord coord=new ZenroLor.XCoord(scrPt.X,scrPt.Y);
                ZenroLor.XGPSCoord xGpsCoord = null;
                if (SelectInfo[m_sltInfoIndex].selectType == QSurvey.Security.AS("T"))
                {
                    // The cached geometry and its GPS infos are passed by ref to the helper, which
                    // returns the coordinate matching the click, or null.
                    xGpsCoord = ZenroLor.VectorLayer.GetCoordFromPolylineBySelectOrder(ref _memLine, coord, CGbParas.m_ConvertParams, ref _memgpsInfos);
                }
                else if (SelectInfo[m_sltInfoIndex].selectType == QSurvey.Security.AS("U"))
                {
                    xGpsCoord = ZenroLor.VectorLayer.GetCoordFromPolygonBySelectOrder(ref _memArea, coord, CGbParas.m_ConvertParams, ref _memgpsInfos);
                }
                // When neither shape type matched, or the helper found no coordinate, the release
                // ends here and nothing is recorded.
                if (xGpsCoord == null)
                {
                    return;
                }

                // TempGPSCoord holds the first, end and direction nodes in slots 0, 1 and 2. The
                // picked coordinate replaces the slot named by shareNodeIndex in place, so that
                // slot must already exist.
                if (CGbParas.shareNodeIndex == ShareNodeIndex.First)
                {
                    TempGPSCoord.RemoveAt(0);
                    TempGPSCoord.Insert(0, xGpsCoord);
                }
                else if (CGbParas.shareNodeIndex == ShareNodeIndex.End)
                {
                    TempGPSCoord.RemoveAt(1);
                    TempGPSCoord.Insert(1, xGpsCoord);
                }
                else if (CGbParas.shareNodeIndex == ShareNodeIndex.Direction)
                {
                    TempGPSCoord.RemoveAt(2);
                    TempGPSCoord.Insert(2, xGpsCoord);
                }
                // The picked B/L are also appended to _memSharedPoints before the dialog opens.
                SharedPoints p = new SharedPoints();
                p.db = xGpsCoord.X;
                p.dl = xGpsCoord.Y;
                _memSharedPoints.Add(p);
                // A local copy is needed because this cannot be passed by ref. The share-edge
                // dialog then runs modally against this form.
                FrmDiffWork diffwork = this;
                FrmShareEdge frmShareEdge = new FrmShareEdge(ref diffwork);
                frmShareEdge.ShowDialog();
            }
            
        }
        /// <summary>
        /// Opens the button's own context menu 20 pixels below its top-left corner, so it appears
        /// just under the button.
        /// </summary>
        private void btnMenu_Click(object sender, EventArgs e)
        {
            this.btnMenu.ContextMenu.Show((System.Windows.Forms.Control)this.btnMenu, new System.Drawing.Point(0, 20));
        }
        
        /// <summary>
        /// Shows the pressed image while the zoom-in button is held down.
        /// </summary>
        private void picZIn_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.picZIn.Image = QSurvey.Properties.Resources.ZIn_C;
        }
        /// <summary>
        /// The normal image is restored and the tool switched only when fileNum is 1. Otherwise the
        /// pressed image stays and the operation is unchanged.
        /// </summary>
        private void picZIn_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.fileNum == 1)
            {
                this.picZIn.Image = QSurvey.Properties.Resources.ZIn_N;
                this.m_CurrentOperation = MyOperation.ZoomIn;
            }
        }
        /// <summary>
        /// Pressed-state image for the zoom-out button.
        /// </summary>
        private void picZOut_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.picZOut.Image = QSurvey.Properties.Resources.ZOut_C;
        }
        /// <summary>
        /// Same fileNum guard as zoom-in. The next map release then runs the ZoomOut case.
        /// </summary>
        private void picZOut_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.fileNum == 1)
            {
                this.picZOut.Image = QSurvey.Properties.Resources.ZOut_N;
                this.m_CurrentOperation = MyOperation.ZoomOut;
            }
        }
        /// <summary>
        /// Pressed-state image for the pan button.
        /// </summary>
        private void picPan_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.picPan.Image = QSurvey.Properties.Resources.Pan_C;
        }
        /// <summary>
        /// Pan becomes active only when fileNum is 1. The order of the two assignments does not
        /// matter.
        /// </summary>
        private void picPan_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.fileNum == 1)
            {
                this.m_CurrentOperation = MyOperation.Pan;
                this.picPan.Image = QSurvey.Properties.Resources.Pan_N;
            }
        }
    }
}
