/*
 * Converts between map coordinates and screen pixels, reshapes the view box for full-extent
 * display, zoom and pan, and searches, selects and clips the layer's point, line, polygon and text
 * features. GetConvertParams is the core of the view math: the full-canvas and zoom helpers resize
 * an EdgeBox and pass it in, and ClientToScreen, ScreenToClient, OnePixelDistance and GetPanParams
 * use the scale and two offsets it returns. Map X runs up the screen and map Y runs across it, so
 * the screen column comes from Y and the screen row from negated X. The instance search methods
 * read shared layer state: shapeKind picks the branch, pointEntities or currentTiles holds the
 * features, myLayerType decides whether entries sharing an EntityID are merged, and lastEntityId
 * records a hit. ClipArea and ClipLine send each ring or part that is not wholly inside the cut
 * box to NewCutPart, which trims it one box side at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using MyPoint = QSurvey.MyPoint;

namespace ZenroLor
{
    /// <summary>
    /// SuperMap矢量数据读写文件类
    /// </summary>
    public partial class VectorLayer
    {

        /// <summary>
        /// 计算长度
        /// </summary>
        /// <param name="liPts"></param>
        /// <param name="beZone"></param>
        /// <param name="zone"></param>
        /// <param name="prjModel"></param>
        /// <returns></returns>
        public static double GetLength(ref List<XCoord> liPts, bool beZone, int zone, int prjModel)
        {
            // Sums the straight-line distance between each consecutive pair of points, so a list
            // with zero or one point gives 0. Example: (0,0), (3,4), (3,10) gives 5 + 6 = 11. The
            // list is passed by ref but is not changed here.
            double length = 0.0;
            double dx = 0.0;
            double dy = 0.0;

            int orig = zone * 1000000;
            for (int ii = 0; ii < liPts.Count - 1; ii++)
            {
                dx = liPts[ii + 1].X - liPts[ii].X;
                if (beZone && prjModel < 2)
                {
                    dy = liPts[ii + 1].Y - orig - (liPts[ii].Y - orig);
                }
                else dy = liPts[ii + 1].Y - liPts[ii].Y;
                length += Math.Sqrt(dx * dx + dy * dy);
            }

            return length;
        }


        /// <summary>
        /// 按给定区域和给定大小设置全屏坐标转换参数
        /// </summary>
        /// <param name="cParams"></param>坐标转换参数
        /// <param name="bounds"></param>给定区域
        /// <param name="screenBound"></param>屏幕大小
        public static void GetFullCanvasCParams(ref CoordConvertParams cParams, ref EdgeBox bounds, Rectangle screenBound)
        {
            // Stretches bounds so its shape matches the screen's width-to-height ratio while
            // keeping its centre, then fits it to the canvas. Map Y spans the screen width and map
            // X its height, so the test compares Y extent over X extent with width over height.
            double deltaScale = (double)screenBound.Width / screenBound.Height;
            if ((bounds.Ymax - bounds.Ymin) / (bounds.Xmax - bounds.Xmin) >= deltaScale)
            {
                // Y extent decides, so the X extent grows to Yextent * height / width, split
                // evenly on both sides. Example: Y 0..400, X 0..100 on a 400x200 screen gives
                // ratio 2 and Y/X = 4, so width = 200 and X becomes -50..150.
                double width = (bounds.Ymax - bounds.Ymin) / deltaScale;
                bounds.Xmin = bounds.Xmin - (width - (bounds.Xmax - bounds.Xmin)) / 2;
                bounds.Xmax = bounds.Xmin + width;
            }
            else
            {
                // Otherwise the Y extent grows to Xextent * width / height; with X 0..100, Y
                // 0..100 and a 400x200 screen, height = 200 and Y becomes -50..150.
                double height = (bounds.Xmax - bounds.Xmin) * deltaScale;
                bounds.Ymin = bounds.Ymin - (height - (bounds.Ymax - bounds.Ymin)) / 2;
                bounds.Ymax = bounds.Ymin + height;
            }
            // bounds is passed by ref, so the caller keeps the widened box, which now matches
            // exactly what is drawn on a canvas box from 0 to the screen width and height.
            cParams = GetConvertParams(bounds, new EdgeBox(0, 0, screenBound.Width, screenBound.Height));
        }


        /// <summary>
        /// 计算缩放级别参数
        /// </summary>
        /// <param name="cParams"></param>
        /// <param name="currentEdgeBox"></param>
        /// <param name="scale"></param>
        /// <param name="screenBound"></param>
        public static void GetZoomParams(ref CoordConvertParams cParams, ref EdgeBox currentEdgeBox, double scale, Rectangle screenBound)
        {
            double deltaY = 0.0;
            double deltaX = 0.0;
            // Both branches resize the box about its centre to scale times its size: scale below 1
            // shrinks it, so less area is shown, and scale of 1 or more grows it. Width sets the Y
            // margins and Height the X margins. Example: Width 100, Height 60 and scale 0.5 take
            // 25 off each Y side and 15 off each X side.
            if (scale - 1 < 0)//缩小
            {
                deltaY = currentEdgeBox.Width * scale;
                deltaX = currentEdgeBox.Height * scale;
                deltaY = (currentEdgeBox.Width - deltaY) / 2;
                deltaX = (currentEdgeBox.Height - deltaX) / 2;
                currentEdgeBox.Xmin = currentEdgeBox.Xmin + deltaX;
                currentEdgeBox.Ymin = currentEdgeBox.Ymin + deltaY;

                currentEdgeBox.Xmax = currentEdgeBox.Xmax - deltaX;
                currentEdgeBox.Ymax = currentEdgeBox.Ymax - deltaY;
            }
            else
            {
                // Here the margins are added instead: Width 100 and scale 2 give deltaY = (200 -
                // 100) / 2 = 50 on each Y side.
                deltaY = currentEdgeBox.Width * scale;
                deltaX = currentEdgeBox.Height * scale;
                deltaY = (deltaY - currentEdgeBox.Width) / 2;
                deltaX = (deltaX - currentEdgeBox.Height) / 2;
                currentEdgeBox.Xmin = currentEdgeBox.Xmin - deltaX;
                currentEdgeBox.Ymin = currentEdgeBox.Ymin - deltaY;

                currentEdgeBox.Xmax = currentEdgeBox.Xmax + deltaX;
                currentEdgeBox.Ymax = currentEdgeBox.Ymax + deltaY;
            }
            // The resized box is refitted to the screen, so the resulting scale also reflects the
            // screen's aspect ratio.
            cParams = GetConvertParams(currentEdgeBox, new EdgeBox(0, 0, screenBound.Width, screenBound.Height));
        }


        /// <summary>
        /// 计算漫游参数
        /// </summary>
        /// <param name="cParams"></param>
        /// <param name="currentEdgeBox"></param>
        /// <param name="xPan"></param>
        /// <param name="yPan"></param>
        /// <param name="screenBound"></param>
        public static void GetPanParams(ref CoordConvertParams cParams, ref EdgeBox currentEdgeBox, int xPan, int yPan, Rectangle screenBound)
        {
            // Converts pixels (0,0) and (1,1) to map coordinates to get the map size of one pixel
            // step; by the convert formulas dxClient is -1/scale and dyClient is 1/scale. This
            // must run before the offsets below change, and cParams must describe the view
            // currentEdgeBox shows.
            PointD tempPnt1 = ScreenToClient(cParams, 0, 0);
            PointD tempPnt2 = ScreenToClient(cParams, 1, 1);

            double dxClient = tempPnt2.X - tempPnt1.X;
            double dyClient = tempPnt2.Y - tempPnt1.Y;

            // A pan of xPan pixels across shifts the column offset and yPan pixels down shifts the
            // row offset, because the screen column comes from map Y and the row from map X.
            cParams.DeltaY += xPan;
            cParams.DeltaX += yPan;

            // The view box moves opposite to the drawing so box and offsets stay in step: with
            // scale 2 and xPan 10, DeltaY grows by 10 and Ymin and Ymax drop by 5; with yPan 10,
            // Xmin and Xmax grow by 5. The box size is unchanged.
            currentEdgeBox.Xmin = currentEdgeBox.Xmin - dxClient * yPan;
            currentEdgeBox.Ymin = currentEdgeBox.Ymin - dyClient * xPan;
            currentEdgeBox.Xmax = currentEdgeBox.Xmax - dxClient * yPan;
            currentEdgeBox.Ymax = currentEdgeBox.Ymax - dyClient * xPan;
        }

        /// <summary>
        /// 获取表类型
        /// </summary>
        /// <param name="tp"></param>
        /// <returns></returns>
        private string GetFieldTypeName(FieldType tp)
        {
            // Maps a field type to a column type name: integers and doubles keep their kind, the
            // six listed text-like kinds become TEXT, and any other value falls back to INTEGER.
            if (tp == FieldType.Integer)
                return "INTEGER";
            else if (tp == FieldType.Double)
                return "DOUBLE";
            else if (tp == FieldType.Menu || tp == FieldType.Text || tp == FieldType.File
                || tp == FieldType.Date || tp == FieldType.Time || tp == FieldType.BlueTooth)
                return "TEXT";
            return "INTEGER";
        }

        /// <summary>
        /// 计算一个Box分别在另一个的上下左右的位移
        /// </summary>
        /// <param name="dBox"></param>依次为上下左右的坐标
        /// <param name="sBox"></param>
        /// <returns></returns>
        private PointD GetBoxGap(EdgeBox dBox, EdgeBox sBox)
        {
            // Y and X are worked out separately. On each axis the result is the positive gap when
            // the boxes are apart on either side and a negative value when they overlap. Example:
            // sBox Y 0..10 with dBox Y 12..20 gives 12 - 10 = 2; dBox Y 5..20 gives 5 - 10 = -5.
            PointD p;
            p.X = 0;
            p.Y = 0;
            if (dBox.Ymax <= sBox.Ymin)
                p.Y = sBox.Ymin - dBox.Ymax;
            else
                p.Y = dBox.Ymin - sBox.Ymax;
            if (dBox.Xmin >= sBox.Xmax)
                p.X = dBox.Xmin - sBox.Xmax;
            else
                p.X = sBox.Xmin - dBox.Xmax;
            return p;
        }


        /// <summary>
        /// 根据SuperMap的字段值get到相应的要素类型
        /// </summary>
        /// <param name="gtype">数据定义--字段类型</param>
        /// <returns>图形类型--IDB所定义</returns>
        private GeoShape ToGeoShape(byte gtype)
        {
            // Only codes 1 to 5 have a shape; any other byte, including 0, yields GeoShape.None.
            switch (gtype)
            {
                case 1: return GeoShape.PolyLine;
                case 2: return GeoShape.Arc;
                case 3: return GeoShape.Ellipse;
                case 4: return GeoShape.Rectangle;
                case 5: return GeoShape.Polygon;
                default: return GeoShape.None;
            }
        }

        #region IVectorLayer 成员
        /// <summary>
        /// 是否选中图元
        /// </summary>
        /// <param name="entityCoord">要素对象</param>
        /// <param name="shapetype">要素类型</param>
        /// <param name="cursorCoord">光标地理坐标</param>
        /// <param name="allowError">像素级容错</param>
        /// <returns></returns>
        public static bool CheckSelectedEntity(object entityCoord, ShapeType shapetype, XCoord cursorCoord, double allowError)
        {
            // A null entity never matches. entityCoord must be the XPoint, XArea or XLine that
            // shapetype names, or the cast throws; any other shape type returns false.
            if (entityCoord == null)
                return false;
            if (shapetype == ShapeType.Point)
            {
                // A zero tolerance is raised to 1e-10 so an exact hit still passes. The test is a
                // square window: both the X and the Y difference must be within allowError, so
                // diagonal reach is larger than straight reach.
                if (Math.Abs(allowError - 0.0) <= 1e-10) allowError = 1e-10;
                XCoord xCoord = ((XPoint)entityCoord).Coord;
                if (Math.Abs(xCoord.X - cursorCoord.X) <= allowError && Math.Abs(xCoord.Y - cursorCoord.Y) <= allowError)
                    return true;
                return false;
            }
            else if (shapetype == ShapeType.Polygon)
            {
                // The bounding-box test uses no tolerance. The cursor counts as inside an island
                // when PtInPolygon on the outer ring returns anything but -1; lying in any hole of
                // that island returns false at once, without trying later islands.
                XArea xArea = (XArea)entityCoord;
                if (!xArea.MBR.IsInBox(cursorCoord))
                    return false;
                for (int i = 0; i < xArea.Islands.Count; i++)
                {
                    if (PtInPolygon(cursorCoord, xArea.Islands[i].OutRing) != -1)
                    {
                        for (int j = 0; j < xArea.Islands[i].InRings.Count; j++)
                        {
                            if (PtInPolygon(cursorCoord, xArea.Islands[i].InRings[j].Points) != -1)
                                return false;
                        }
                        return true;
                    }
                }
                return false;
            }
            else if (shapetype == ShapeType.PolyLine)
            {
                // As with polygons, the cursor must lie inside the line's bounding box with no
                // tolerance; after that, any part for which PtInPolyLine returns non-zero within
                // allowError makes a hit.
                XLine xLine = (XLine)entityCoord;
                if (!xLine.MBR.IsInBox(cursorCoord))
                    return false;
                for (int i = 0; i < xLine.Parts.Count; i++)
                {
                    if (PtInPolyLine(cursorCoord, xLine.Parts[i].Points, allowError) != 0)
                        return true;
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// 内部实现坐标转换参数
        /// </summary>
        /// <param name="edgeBox"></param>
        /// <param name="screenRect"></param>
        /// <returns></returns>
        public static CoordConvertParams GetConvertParams(EdgeBox edgeBox, EdgeBox screenRect)
        {
            // Builds a scale and two offsets so the centre of edgeBox lands on the centre of
            // screenRect and the whole box fits. Screen width ii pairs with the map Y extent and
            // height tmph with the map X extent.
            CoordConvertParams tempConvertParams = new CoordConvertParams();
            int ii = (int)(screenRect.Xmax - screenRect.Xmin);
            int tmph = (int)(screenRect.Ymax - screenRect.Ymin);
            PointD tmpi = new PointD(((edgeBox.Xmax - edgeBox.Xmin) / 2.0 + edgeBox.Xmin), ((edgeBox.Ymax - edgeBox.Ymin) / 2.0 + edgeBox.Ymin));
            PointD tmpm = new PointD((ii * 1.0 / 2.0), tmph * 1.0 / 2.0);
            double padpect = (ii * 1.0) / (tmph * 1.0);

            // Degenerate boxes: with a near-zero X extent the scale comes from the Y extent alone,
            // and with both extents near zero it is 1 so a single point still draws; with only the
            // Y extent near zero the scale comes from the X extent.
            if (Math.Abs(edgeBox.Xmax - edgeBox.Xmin) <= 0.0000001)
            {
                if (Math.Abs(edgeBox.Ymax - edgeBox.Ymin) <= 0.000000001)
                {
                    tempConvertParams.FileToCanvasScale = 1;
                }
                else tempConvertParams.FileToCanvasScale = (ii) / (edgeBox.Ymax - edgeBox.Ymin);
            }
            else if (Math.Abs(edgeBox.Ymax - edgeBox.Ymin) <= 0.0000000001)
            {
                if (Math.Abs(edgeBox.Xmax - edgeBox.Xmin) <= 0.0000001)
                    tempConvertParams.FileToCanvasScale = 1;
                else
                    tempConvertParams.FileToCanvasScale = tmph / (edgeBox.Xmax - edgeBox.Xmin);
            }
            else if (((edgeBox.Ymax - edgeBox.Ymin) / (edgeBox.Xmax - edgeBox.Xmin)) > padpect)
            {
                // A box relatively wider than the screen is limited by the width: scale = width /
                // Y extent.
                tempConvertParams.FileToCanvasScale = ii / (edgeBox.Ymax - edgeBox.Ymin);
            }
            else
            {
                // Otherwise the height limits it. Example: X 0..100, Y 0..200 on a 400x200 screen
                // gives a ratio of 2, which is not above 2, so scale = 200 / 100 = 2.
                tempConvertParams.FileToCanvasScale = tmph / (edgeBox.Xmax - edgeBox.Xmin);
            }
            // The centre is scaled so the offsets below put it at the screen centre. Continuing
            // the example, centre (50,100) becomes (100,200), DeltaY = 200 - 200 = 0 and DeltaX =
            // -(100 - 100) + 200 = 200; ClientToScreen then maps (0,0) to pixel (0,200) and
            // (100,200) to (400,0).
            tmpi.X *= tempConvertParams.FileToCanvasScale;
            tmpi.Y *= tempConvertParams.FileToCanvasScale;
            tempConvertParams.DeltaY = tmpm.X - tmpi.Y;
            // DeltaX equals half the height plus the scaled centre X, so -x * scale + DeltaX gives
            // half the height at the centre and larger map X moves up the screen.
            tempConvertParams.DeltaX = -(tmpm.Y - tmpi.X) + tmph;

            return tempConvertParams;
        }
        /// <summary>
        /// 地理坐标转换为屏幕坐标
        /// </summary>
        /// <param name="cParams"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static Point ClientToScreen(CoordConvertParams cParams, double x, double y)
        {
            Point sceen = new Point();
            // Map Y gives the column and map X the row, negated so X grows upward; the int cast
            // truncates toward zero rather than rounding.
            sceen.X = (int)(y * cParams.FileToCanvasScale + cParams.DeltaY);
            sceen.Y = (int)(-x * cParams.FileToCanvasScale + cParams.DeltaX);
            return sceen;
        }
        /// <summary>
        /// 地理坐标转换为屏幕坐标
        /// </summary>
        /// <param name="cParams"></param>
        /// <param name="x">地理x坐标</param>
        /// <param name="y">地理y坐标</param>
        /// <param name="mp">返回屏幕坐标</param>
        public static void ClientToScreen(CoordConvertParams cParams, double x, double y, ref MyPoint mp)
        {
            // Same formula as the Point overload, written into the caller's MyPoint.
            mp.X = (int)(y * cParams.FileToCanvasScale + cParams.DeltaY);
            mp.Y = (int)(-x * cParams.FileToCanvasScale + cParams.DeltaX);
        }

        /// <summary>
        /// 屏幕坐标转换为地理坐标
        /// </summary>
        /// <param name="cParams"></param>
        /// <param name="screenCoordX"></param>
        /// <param name="screenCoordY"></param>
        /// <returns></returns>
        public static PointD ScreenToClient(CoordConvertParams cParams, int screenCoordX, int screenCoordY)
        {
            PointD point = new PointD();
            // Inverse of ClientToScreen: solves the row formula for X and the column formula for
            // Y, so FileToCanvasScale must be non-zero. Because ClientToScreen truncates, a round
            // trip can differ by up to one pixel's map distance.
            point.X = ((double)cParams.DeltaX - screenCoordY) / cParams.FileToCanvasScale;
            point.Y = ((double)screenCoordX - cParams.DeltaY) / cParams.FileToCanvasScale;
            return point;
        }

        /// <summary>
        /// 计算屏幕上一个像素代表的地图距离
        /// </summary>
        /// <param name="cParams"></param>
        /// <returns></returns>
        public static PointD OnePixelDistance(CoordConvertParams cParams)
        {
            // Each component is the map distance of one pixel step, which by the convert formulas
            // is 1 / FileToCanvasScale for both; scale 2 gives (0.5, 0.5).
            PointD pnt1 = VectorLayer.ScreenToClient(cParams, 0, 0);
            PointD pnt2 = VectorLayer.ScreenToClient(cParams, 1, 1);
            return new PointD(Math.Abs(pnt2.X - pnt1.X), Math.Abs(pnt2.Y - pnt1.Y));
        }

        /// <summary>
        /// 通过某个区间内查找要素
        /// </summary>
        /// <param name="searchBox">区间</param>
        /// <returns>要素对象集，比如多边形时候的多个Area</returns>
        public IList SearchByLocation(EdgeBox searchBox)
        {
            return new List<object>();
        }

        /// <summary>
        /// 查找某个点是否包含在要素之中
        /// </summary>
        /// <param name="searchPoint">坐标点坐标</param>
        /// <param name="allowError">允许误差</param>
        /// <returns>要素对象</returns>
        public object SearchByLocation(XCoord searchPoint, double allowError)
        {
            // Returns the first feature of the layer's shapeKind that contains the point, or null
            // when none does or the feature list is null. currentTiles must hold a list of the
            // element type the branch casts to, or the cast throws.
            if (shapeKind == ShapeType.Point)
            {
                if (pointEntities == null)
                    return null;
                // Same square-window test as CheckSelectedEntity; the first match in list order
                // wins and its EntityID is stored in lastEntityId.
                if (Math.Abs(allowError - 0.0) <= 1e-10) allowError = 1e-10;
                foreach (XPoint p in pointEntities)
                {
                    if (Math.Abs(p.Coord.X - searchPoint.X) <= allowError && Math.Abs(p.Coord.Y - searchPoint.Y) <=
                        allowError)
                    {
                        lastEntityId = p.EntityID;
                        return p;
                    }
                }
            }
            else if (shapeKind == ShapeType.Polygon)
            {
                if (currentTiles == null)
                    return null;
                List<XArea> xArea = (List<XArea>)currentTiles;
                // Entries are tried in list order; the bounding-box test has no tolerance.
                for (int i = 0; i < xArea.Count; i++)
                {
                    if (xArea[i].MBR.IsInBox(searchPoint))
                    {
                        for (int j = 0; j < xArea[i].Islands.Count; j++)
                        {
                            // A point in an island's outer ring but inside one of its holes moves
                            // on to the next island instead of matching.
                            if (PtInPolygon(searchPoint, xArea[i].Islands[j].OutRing) != -1)
                            {
                                bool inRing = false;
                                for (int k = 0; k < xArea[i].Islands[j].InRings.Count; k++)
                                {
                                    if (PtInPolygon(searchPoint, xArea[i].Islands[j].InRings[k].Points) != -1)
                                    {
                                        inRing = true;
                                        break;
                                    }
                                }
                                if (inRing)
                                    continue;
                                // For a read-only layer several list entries can share one
                                // EntityID; their islands are gathered into a new XArea that
                                // carries only Islands and EntityID, and lastEntityId is set.
                                // Otherwise the matching entry itself is returned and lastEntityId
                                // is left as it was.
                                if (myLayerType == CoordFileType.ReadOnly)
                                {
                                    XArea tempArea = new XArea();
                                    tempArea.Islands = new List<XIsland>();
                                    lastEntityId = xArea[i].EntityID;
                                    foreach (XArea py1_area in xArea)
                                    {
                                        if (py1_area.EntityID == xArea[i].EntityID)
                                        {
                                            foreach (XIsland aIsland in py1_area.Islands)
                                            {
                                                tempArea.Islands.Add(aIsland);
                                            }
                                        }
                                    }
                                    tempArea.EntityID = xArea[i].EntityID;
                                    return tempArea;
                                }
                                else
                                {
                                    return xArea[i];
                                }
                            }
                        }
                    }
                }
            }
            else if (shapeKind == ShapeType.PolyLine)
            {
                if (currentTiles == null)
                    return null;
                List<XLine> xLine = (List<XLine>)currentTiles;
                for (int i = 0; i < xLine.Count; i++)
                {
                    // A vertical or horizontal line has a zero-width MBR, which the IsInBox test
                    // may miss. Such a line matches when the cursor is within allowError of that
                    // coordinate and of the line's extent. These checks return before the per-part test.
                    if (Math.Abs(xLine[i].MBR.Xmin - xLine[i].MBR.Xmax) <= 1e-10
                        && Math.Abs(searchPoint.X - xLine[i].MBR.Xmax) <= allowError
                        && searchPoint.Y >= xLine[i].MBR.Ymin - allowError && searchPoint.Y <= xLine[i].MBR.Ymax + allowError)
                        return xLine[i];
                    // The horizontal case mirrors the vertical one with X and Y swapped; both
                    // return the entry itself, without the read-only merge and without setting
                    // lastEntityId.
                    if (Math.Abs(xLine[i].MBR.Ymin - xLine[i].MBR.Ymax) <= 1e-10
                        && Math.Abs(searchPoint.Y - xLine[i].MBR.Ymax) <= allowError
                        && searchPoint.X >= xLine[i].MBR.Xmin - allowError && searchPoint.X <= xLine[i].MBR.Xmax + allowError)
                        return xLine[i];
                    // After the straight-line cases, the bounding box must contain the point
                    // exactly, and then each part is tested with allowError.
                    if (xLine[i].MBR.IsInBox(searchPoint))
                    {
                        for (int j = 0; j < xLine[i].Parts.Count; j++)
                        {
                            if (PtInPolyLine(searchPoint, xLine[i].Parts[j].Points, allowError) != 0)
                            {
                                // Read-only merging mirrors the polygon branch: every entry with
                                // the same EntityID adds its parts to a new XLine, and
                                // lastEntityId is set.
                                if (myLayerType == CoordFileType.ReadOnly)
                                {
                                    XLine tempLine = new XLine();
                                    tempLine.Parts = new List<XPart>();
                                    lastEntityId = xLine[i].EntityID;
                                    foreach (XLine py1_line in xLine)
                                    {
                                        if (py1_line.EntityID == xLine[i].EntityID)
                                        {
                                            foreach (XPart aPart in py1_line.Parts)
                                            {
                                                tempLine.Parts.Add(aPart);
                                            }
                                        }
                                    }
                                    tempLine.EntityID = xLine[i].EntityID;
                                    return tempLine;
                                }
                                else
                                {
                                    return xLine[i];
                                }
                            }
                        }
                    }
                }
            }
            else if (shapeKind == ShapeType.Text)
            {
                if (currentTiles == null)
                    return null;
                List<XText> xText = (List<XText>)currentTiles;
                // Text matches on its Center within a square window, with a zero tolerance raised
                // to 1e-10.
                if (Math.Abs(allowError - 0.0) <= 1e-10) allowError = 1e-10;
                for (int i = 0; i < xText.Count; i++)
                {
                    if (Math.Abs(xText[i].Center.X - searchPoint.X) <= allowError &&
                        Math.Abs(xText[i].Center.Y - searchPoint.Y) <= allowError)
                    {
                        lastEntityId = xText[i].EntityID;
                        return xText[i];
                    }
                }
            }
            // Reached when no branch matched, including shape kinds other than the four handled.
            return null;
        }
        /// <summary>
        /// 查找坐标点包含在要素中的所有ID集
        /// </summary>
        /// <param name="searchPoint"></param>坐标点坐标
        /// <param name="allowError"></param>允许误差
        /// <returns></returns>要素对象ID集
        public List<Int32> SearchIDsByLocation(XCoord searchPoint, double allowError)
        {
            try
            {
                // Uses the same hit tests as SearchByLocation but collects the EntityID of every
                // match instead of returning the first. Any exception, such as a failed cast of
                // currentTiles, yields null, as does a null feature list; no match yields an empty
                // list, and text layers always give an empty list.
                List<Int32> sIds = new List<Int32>();
                if (shapeKind == ShapeType.Point)
                {
                    if (pointEntities == null)
                        return null;
                    if (Math.Abs(allowError - 0.0) <= 1e-10) allowError = 1e-10;
                    foreach (XPoint p in pointEntities)
                    {
                        if (Math.Abs(p.Coord.X - searchPoint.X) <= allowError && Math.Abs(p.Coord.Y - searchPoint.Y) <=
                            allowError)
                        {
                            sIds.Add(p.EntityID);
                        }
                    }
                }
                else if (shapeKind == ShapeType.Polygon)
                {
                    if (currentTiles == null)
                        return null;
                    List<XArea> xArea = (List<XArea>)currentTiles;
                    for (int i = 0; i < xArea.Count; i++)
                    {
                        if (xArea[i].MBR.IsInBox(searchPoint))
                        {
                            for (int j = 0; j < xArea[i].Islands.Count; j++)
                            {
                                // An ID is added for each containing island that is not in a hole,
                                // and IDs are not de-duplicated across entries that share an
                                // EntityID.
                                if (PtInPolygon(searchPoint, xArea[i].Islands[j].OutRing) != -1)
                                {
                                    bool inRing = false;
                                    for (int k = 0; k < xArea[i].Islands[j].InRings.Count; k++)
                                    {
                                        if (PtInPolygon(searchPoint, xArea[i].Islands[j].InRings[k].Points) != -1)
                                        {
                                            inRing = true;
                                            break;
                                        }
                                    }
                                    if (!inRing)
                                        sIds.Add(xArea[i].EntityID);
                                }
                            }
                        }
                    }
                }
                else if (shapeKind == ShapeType.PolyLine)
                {
                    if (currentTiles == null)
                        return null;
                    List<XLine> xLine = (List<XLine>)currentTiles;
                    for (int i = 0; i < xLine.Count; i++)
                    {
                        // The else-if chain and the break after the first matching part add each
                        // entry's ID at most once.
                        if (Math.Abs(xLine[i].MBR.Xmin - xLine[i].MBR.Xmax) <= 1e-10
                            && Math.Abs(searchPoint.X - xLine[i].MBR.Xmax) <= allowError
                            && searchPoint.Y >= xLine[i].MBR.Ymin - allowError && searchPoint.Y <= xLine[i].MBR.Ymax + allowError)
                            sIds.Add(xLine[i].EntityID);
                        else if (Math.Abs(xLine[i].MBR.Ymin - xLine[i].MBR.Ymax) <= 1e-10
                            && Math.Abs(searchPoint.Y - xLine[i].MBR.Ymax) <= allowError
                            && searchPoint.X >= xLine[i].MBR.Xmin - allowError && searchPoint.X <= xLine[i].MBR.Xmax + allowError)
                            sIds.Add(xLine[i].EntityID);
                        else if (xLine[i].MBR.IsInBox(searchPoint))
                        {
                            for (int j = 0; j < xLine[i].Parts.Count; j++)
                            {
                                if (PtInPolyLine(searchPoint, xLine[i].Parts[j].Points, allowError) != 0)
                                {
                                    sIds.Add(xLine[i].EntityID);
                                    break;
                                }
                            }
                        }
                    }
                }
                return sIds;
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// 通过矩形范围屏幕查找要素对象
        /// </summary>
        /// <param name="searchBox"></param>查找矩形范围
        /// <param name="isContain"></param>是否包含
        /// <returns></returns>要素对象ID集
        public List<Int32> SearchByRect(EdgeBox searchBox, bool isContain)
        {
            // Points are selected when inside searchBox. Polygons and lines are selected only when
            // isContain is true and their whole bounding box lies inside searchBox; with isContain
            // false they give an empty list, as do other shape kinds. A null feature list returns
            // null.
            List<Int32> result = new List<Int32>();
            switch (shapeKind)
            {
                case ShapeType.Point:
                    {
                        if (pointEntities == null)
                            return null;
                        foreach (XPoint xpt in pointEntities)
                        {
                            if (searchBox.IsInBox(xpt.Coord))
                                result.Add(xpt.EntityID);
                        }
                        break;
                    }
                case ShapeType.Polygon:
                    {
                        if (currentTiles == null)
                            return null;
                        List<XArea> xArea = (List<XArea>)currentTiles;
                        if (isContain)
                            for (int i = 0; i < xArea.Count; i++)
                            {
                                if (searchBox.IsContain(xArea[i].MBR))
                                    result.Add(xArea[i].EntityID);
                            }
                        break;
                    }
                case ShapeType.PolyLine:
                    {
                        if (currentTiles == null)
                            return null;
                        List<XLine> xLine = (List<XLine>)currentTiles;
                        if (isContain)
                            for (int i = 0; i < xLine.Count; i++)
                            {
                                if (searchBox.IsContain(xLine[i].MBR))
                                    result.Add(xLine[i].EntityID);
                            }
                        break;
                    }
                default:
                    break;
            }
            return result;
        }
        /// <summary>
        /// 通过对象属性搜索要素对象（暂时不用）
        /// </summary>
        /// <param name="property"></param>属性
        /// <param name="proType"></param>属性类型
        /// <param name="result"></param>返回要素对象
        /// <returns></returns>
        public bool SearchByProperty(object property, Type proType, ref object result)
        {
            return false;
        }
        /// <summary>
        /// 裁剪要素
        /// </summary>
        /// <param name="theArea"></param>要裁剪的要素
        /// <param name="cutBox"></param>裁剪边界
        /// <returns></returns>返回裁剪之后的要素
        private XArea ClipArea(XArea theArea, EdgeBox cutBox)
        {
            // A fully contained area is returned as the same instance. Otherwise a new XArea keeps
            // PID, EntityID and the original MBR, and each island wholly inside cutBox is shared
            // rather than copied.
            if (cutBox.IsContain(theArea.MBR))
                return theArea;
            XArea tmpMap = new XArea();
            tmpMap.PID = theArea.PID;
            tmpMap.EntityID = theArea.EntityID;
            tmpMap.Islands = new List<XIsland>();
            try
            {
                for (int j = 0; j < theArea.Islands.Count; j++)
                {
                    if (cutBox.IsContain(theArea.Islands[j].MBR))
                    {
                        tmpMap.Islands.Add(theArea.Islands[j]);
                        continue;
                    }
                    // Other islands get their outer ring trimmed by NewCutPart; the island keeps
                    // its original MBR and is added even if the ring comes back empty.
                    XIsland island = theArea.Islands[j];
                    XIsland tmp_Island = new XIsland();

                    //裁剪外环
                    tmp_Island.OutRing = new List<XCoord>();
                    tmp_Island.InRings = new List<XPart>();
                    tmp_Island.OutRing = NewCutPart(island.OutRing, island.MBR, cutBox, ShapeType.Polygon);

                    if (island.InRings.Count != 0)
                        tmp_Island.InRings = new List<XPart>(island.InRings.Count);

                    // Holes inside cutBox are shared; other holes are trimmed, dropped when
                    // nothing remains, and otherwise get a copy of their first point appended and
                    // keep their original MBR.
                    for (int pi = 0; pi < island.InRings.Count; pi++)
                    {
                        if (cutBox.IsContain(island.InRings[pi].MBR))
                        {
                            tmp_Island.InRings.Add(island.InRings[pi]);
                        }
                        else
                        {
                            XPart tmp = new XPart();
                            tmp.Points = NewCutPart(island.InRings[pi].Points, island.InRings[pi].MBR, cutBox, ShapeType.Polygon);
                            if (tmp.Points.Count == 0)
                                tmp.Points = new List<XCoord>();
                            else
                            {
                                tmp.Points.Add(tmp.Points[0]);
                                tmp.MBR = island.InRings[pi].MBR;
                                tmp_Island.InRings.Add(tmp);
                            }
                        }
                    }
                    tmp_Island.MBR = theArea.Islands[j].MBR;
                    tmpMap.Islands.Add(tmp_Island);
                }
            }
            catch
            {
            }
            // An exception inside the loop is swallowed, so the result holds only the islands
            // built before it.
            tmpMap.MBR = theArea.MBR;
            return tmpMap;
        }

        /// <summary>
        /// 裁剪要素
        /// </summary>
        /// <param name="theLine"></param>要裁剪的要素
        /// <param name="cutBox"></param>裁剪边界
        /// <returns></returns>返回裁剪之后的要素
        private XLine ClipLine(XLine theLine, EdgeBox cutBox)
        {
            // Same pattern as ClipArea for lines: a contained line is returned as is, parts inside
            // cutBox are shared, and other parts are trimmed by NewCutPart and dropped when empty.
            // The new line keeps the original MBR and EntityID, and an exception leaves only the
            // parts added before it.
            if (cutBox.IsContain(theLine.MBR))
                return theLine;
            XLine tempLine = new XLine();
            try
            {
                for (int i = 0; i < theLine.Parts.Count; i++)
                {
                    if (cutBox.IsContain(theLine.Parts[i].MBR))
                    {
                        tempLine.Parts.Add(theLine.Parts[i]);
                    }
                    else
                    {
                        XPart tempVect = new XPart();
                        tempVect.Points = NewCutPart(theLine.Parts[i].Points, theLine.Parts[i].MBR, cutBox,
                            ShapeType.PolyLine);
                        if (tempVect.Points.Count == 0)
                            tempVect.Points = new List<XCoord>();

                        else
                        {
                            tempVect.MBR = theLine.Parts[i].MBR;
                            tempLine.Parts.Add(tempVect);
                        }
                    }

                }
            }
            catch
            {
            }
            tempLine.MBR = theLine.MBR;
            tempLine.EntityID = theLine.EntityID;
            return tempLine;
        }
        /// <summary>
        /// 裁剪图形
        /// </summary>
        /// <param name="thePart"></param>图形坐标
        /// <param name="partBox"></param>图形边界
        /// <param name="cutBox"></param>需要裁剪的边界
        /// <param name="shapeType"></param>图形类型
        /// <returns></returns>裁剪之后的图形坐标
        public static List<XCoord> CutPart(List<XCoord> thePart, EdgeBox partBox, EdgeBox cutBox, ShapeType shapeType)
        {
            try
            {
                // Clips a ring or line against the sides of cutBox in turn: Xmax (edge code 1),
                // Ymax (2), Xmin (3) and Ymin (4), each only when partBox straddles that side.
                // Unless partBox is empty, a part beyond cutBox returns an empty list and a
                // contained one returns the same list.
                if (cutBox.IsBeyond(partBox) && !partBox.IsEmpty())
                    return new List<XCoord>();
                if (cutBox.IsContain(partBox) && !partBox.IsEmpty())
                    return thePart;
                List<XCoord> parts = new List<XCoord>();
                XCoord p1 = new XCoord();
                XCoord p2 = new XCoord();

                // For each segment the start point is kept when strictly inside, and when the
                // segment crosses the side the point Point_CutPart returns for that edge code is
                // added. Example: (0,0) to (10,0) with Xmax 5 keeps (0,0), adds the crossing, and
                // drops (10,0).
                if (partBox.Xmin <= cutBox.Xmax && partBox.Xmax >= cutBox.Xmax)
                {
                    int i = 0;
                    for (; i < thePart.Count - 1; i++)
                    {
                        p1 = thePart[i]; p2 = thePart[i + 1];
                        if (p1.X < cutBox.Xmax)
                            parts.Add(p1);
                        if (p1.X > cutBox.Xmax && cutBox.Xmax >= p2.X || p2.X >= cutBox.Xmax && cutBox.Xmax > p1.X)
                            parts.Add(Point_CutPart(p1, p2, 1, cutBox));
                    }
                    if (thePart[i].X <= cutBox.Xmax)
                        parts.Add(thePart[i]);
                    // No point inside means nothing is left, so the method stops; a polygon gets
                    // its first point appended to close the ring again.
                    if (parts.Count == 0)
                        return parts;
                    if (shapeType == ShapeType.Polygon)
                        parts.Add(parts[0]);
                }
                if (partBox.Ymin <= cutBox.Ymax && partBox.Ymax >= cutBox.Ymax)
                {
                    // Later sides read the previous side's output; when no earlier side ran, parts
                    // is empty and thePart is still the input.
                    if (parts.Count != 0)
                    {
                        thePart = parts;
                        parts = new List<XCoord>();
                    }
                    int j = 0;
                    for (; j < thePart.Count - 1; j++)
                    {
                        p1 = thePart[j]; p2 = thePart[j + 1];
                        if (p1.Y < cutBox.Ymax)
                            parts.Add(p1);
                        if (p1.Y > cutBox.Ymax && cutBox.Ymax >= p2.Y || p2.Y >= cutBox.Ymax && cutBox.Ymax > p1.Y)
                            parts.Add(Point_CutPart(p1, p2, 2, cutBox));
                    }
                    // Here the last point must lie strictly below Ymax, while the Xmax side
                    // accepts a last point on the side.
                    if (thePart[j].Y < cutBox.Ymax)
                        parts.Add(thePart[j]);
                    if (parts.Count == 0)
                        return parts;
                    if (shapeType == ShapeType.Polygon)
                        parts.Add(parts[0]);
                }
                if (partBox.Xmin <= cutBox.Xmin && partBox.Xmax >= cutBox.Xmin)
                {
                    if (parts.Count != 0)
                    {
                        thePart = parts;
                        parts = new List<XCoord>();
                    }
                    int k = 0;
                    for (; k < thePart.Count - 1; k++)
                    {
                        p1 = thePart[k]; p2 = thePart[k + 1];
                        if (p1.X > cutBox.Xmin)
                            parts.Add(p1);
                        if (p1.X > cutBox.Xmin && cutBox.Xmin >= p2.X || p2.X >= cutBox.Xmin && cutBox.Xmin > p1.X)
                            parts.Add(Point_CutPart(p1, p2, 3, cutBox));
                    }
                    if (thePart[k].X > cutBox.Xmin)
                        parts.Add(thePart[k]);
                    if (parts.Count == 0)
                        return parts;
                    if (shapeType == ShapeType.Polygon)
                        parts.Add(parts[0]);
                }
                if (partBox.Ymin <= cutBox.Ymin && partBox.Ymax >= cutBox.Ymin)
                {
                    if (parts.Count != 0)
                    {
                        thePart = parts;
                        parts = new List<XCoord>();
                    }
                    int g = 0;
                    for (; g < thePart.Count - 1; g++)
                    {
                        p1 = thePart[g]; p2 = thePart[g + 1];
                        if (p1.Y > cutBox.Ymin)
                            parts.Add(p1);
                        if (p1.Y > cutBox.Ymin && cutBox.Ymin >= p2.Y || p2.Y >= cutBox.Ymin && cutBox.Ymin > p1.Y)
                            parts.Add(Point_CutPart(p1, p2, 4, cutBox));
                    }
                    if (thePart[g].Y > cutBox.Ymin)
                        parts.Add(thePart[g]);
                    if (parts.Count == 0)
                        return parts;
                    if (shapeType == ShapeType.Polygon)
                        parts.Add(parts[0]);
                }
                return parts;
            }
            catch
            {
                // Any exception yields an empty list.
                return new List<XCoord>();
            }
        }
        /// <summary>
        /// 新的裁剪图形方法
        /// </summary>
        /// <param name="thePart"></param>图形坐标
        /// <param name="partBox"></param>图形边界
        /// <param name="cutBox"></param>需要裁剪的边界
        /// <param name="shapeType"></param>图形类型
        /// <returns></returns>
        public static List<XCoord> NewCutPart(List<XCoord> thePart, EdgeBox partBox, EdgeBox cutBox, ShapeType shapeType)
        {
            // Trims a copy of the points in place, side by side in the same order as CutPart:
            // Xmax, Ymax, Xmin, Ymin, each only when partBox straddles it. The same early exits
            // apply: an empty list when cutBox is beyond partBox, and the input list itself when
            // cutBox contains it.
            try
            {
                if (cutBox.IsBeyond(partBox) && !partBox.IsEmpty())
                    return new List<XCoord>();
                if (cutBox.IsContain(partBox) && !partBox.IsEmpty())
                    return thePart;
                // Spare capacity leaves room for inserted crossing points; the caller's list is
                // not modified.
                List<XCoord> parts = new List<XCoord>(thePart.Count + 10);
                parts.AddRange(thePart);
                XCoord p1;
                XCoord p2;
                if (partBox.Xmin <= cutBox.Xmax && partBox.Xmax >= cutBox.Xmax)
                {
                    // Per segment: inside to outside inserts the crossing after p1 and steps over
                    // it; outside to inside replaces p1 with the crossing; outside to outside
                    // removes p1 and rechecks the same index. Points lying exactly on the side are
                    // left unchanged.
                    for (int i = 0; i < parts.Count - 1; i++)
                    {
                        p1 = parts[i]; p2 = parts[i + 1];
                        // Example: a line (0,0), (10,0), (20,0) with Xmax 5 gets the crossing C
                        // inserted after (0,0), then (10,0) is removed as outside to outside, and
                        // the trailing (20,0) goes at the tail check, leaving (0,0), C.
                        if (p1.X < cutBox.Xmax && p2.X > cutBox.Xmax)
                        {
                            parts.Insert(++i, NewPoint_CutPart(p1, p2, 1, cutBox));
                        }
                        else if (p1.X > cutBox.Xmax && p2.X < cutBox.Xmax)
                        {
                            parts[i] = NewPoint_CutPart(p1, p2, 1, cutBox);
                        }
                        else if (p1.X > cutBox.Xmax && p2.X > cutBox.Xmax)
                        {
                            parts.RemoveAt(i--);
                        }
                    }
                }
                // A polygon is reclosed by copying the first point over the last; a polyline drops
                // its last point if it is still outside, since the loop never removes a final
                // point.
                if (shapeType == ShapeType.Polygon)
                    parts[parts.Count - 1] = parts[0];
                if (shapeType == ShapeType.PolyLine && parts[parts.Count - 1].X > cutBox.Xmax)
                    parts.RemoveAt(parts.Count - 1);
                // The Ymax side uses the same three cases on Y; the first two tests are listed in
                // the other order, with the same effect.
                if (partBox.Ymin <= cutBox.Ymax && partBox.Ymax >= cutBox.Ymax)
                {
                    for (int i = 0; i < parts.Count - 1; i++)
                    {
                        p1 = parts[i]; p2 = parts[i + 1];
                        if (p1.Y > cutBox.Ymax && p2.Y < cutBox.Ymax)
                        {
                            parts[i] = NewPoint_CutPart(p1, p2, 2, cutBox);
                        }
                        else if (p1.Y < cutBox.Ymax && p2.Y > cutBox.Ymax)
                        {
                            parts.Insert(++i, NewPoint_CutPart(p1, p2, 2, cutBox));
                        }
                        else if (p1.Y > cutBox.Ymax && p2.Y > cutBox.Ymax)
                        {
                            parts.RemoveAt(i--);
                        }
                    }
                }
                if (shapeType == ShapeType.Polygon)
                    parts[parts.Count - 1] = parts[0];
                if (shapeType == ShapeType.PolyLine && parts[parts.Count - 1].Y > cutBox.Ymax)
                    parts.RemoveAt(parts.Count - 1);
                // For the Xmin and Ymin sides, inside means greater than the bound, so every
                // comparison is reversed.
                if (partBox.Xmin <= cutBox.Xmin && partBox.Xmax >= cutBox.Xmin)
                {
                    for (int i = 0; i < parts.Count - 1; i++)
                    {
                        p1 = parts[i]; p2 = parts[i + 1];
                        if (p1.X > cutBox.Xmin && p2.X < cutBox.Xmin)
                        {
                            parts.Insert(++i, NewPoint_CutPart(p1, p2, 3, cutBox));
                        }
                        else if (p1.X < cutBox.Xmin && p2.X > cutBox.Xmin)
                        {
                            parts[i] = NewPoint_CutPart(p1, p2, 3, cutBox);
                        }
                        else if (p1.X < cutBox.Xmin && p2.X < cutBox.Xmin)
                        {
                            parts.RemoveAt(i--);
                        }
                    }
                }
                if (shapeType == ShapeType.Polygon)
                    parts[parts.Count - 1] = parts[0];
                if (shapeType == ShapeType.PolyLine && parts[parts.Count - 1].X < cutBox.Xmin)
                    parts.RemoveAt(parts.Count - 1);
                if (partBox.Ymin <= cutBox.Ymin && partBox.Ymax >= cutBox.Ymin)
                {
                    for (int i = 0; i < parts.Count - 1; i++)
                    {
                        p1 = parts[i]; p2 = parts[i + 1];
                        if (p1.Y > cutBox.Ymin && p2.Y < cutBox.Ymin)
                        {
                            parts.Insert(++i, NewPoint_CutPart(p1, p2, 4, cutBox));
                        }
                        else if (p1.Y < cutBox.Ymin && p2.Y > cutBox.Ymin)
                        {
                            parts[i] = NewPoint_CutPart(p1, p2, 4, cutBox);
                        }
                        else if (p1.Y < cutBox.Ymin && p2.Y < cutBox.Ymin)
                        {
                            parts.RemoveAt(i--);
                        }
                    }
                }
                if (shapeType == ShapeType.Polygon)
                    parts[parts.Count - 1] = parts[0];
                if (shapeType == ShapeType.PolyLine && parts[parts.Count - 1].Y < cutBox.Ymin)
                    parts.RemoveAt(parts.Count - 1);
                return parts;
            }
            catch
            {
                // If removals empty the list, the next index at parts.Count - 1 throws, and this
                // catch turns that into an empty list.
                return new List<XCoord>();
            }
        }

        /// <summary>
        /// 判断两个线段是否相交
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="p3"></param>
        /// <param name="p4"></param>
        /// <returns></returns>
        private bool SegmentsCross(XCoord p1, XCoord p2, XCoord p3, XCoord p4)
        {
            //二维坐标叉乘
            //向量P3P1叉乘向量P3P4,向量P3P2叉乘向量P3P4,如果同向，则说明P1和P2这两个坐标在P3P4的线段的同一边方向,
            //则不相交,否则是在另外一个方向上,则相交
            bool b1 = ((p1 - p3) * (p4 - p3) * ((p4 - p3) * (p2 - p3))) >= 0;
            //向量P1P3叉乘向量P1P2,向量P1P4叉乘向量P1P2,如果同向，则说明P3和P4这两个坐标在P1P2的线段的同一边,则不相交,否则是在另外一个方向上,则相交
            bool b2 = ((p3 - p1) * (p2 - p1) * ((p2 - p1) * (p4 - p1))) >= 0;
            //如果上面计算的同时为真，则表示相交
            return b1 && b2;
        }
        #endregion



    }
}
