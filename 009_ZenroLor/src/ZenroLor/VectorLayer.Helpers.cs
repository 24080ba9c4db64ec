/*
 * Holds the state that the other parts of VectorLayer share, plus small helpers they call. This
 * covers file paths and flags, entity bookkeeping lists, the current and previous view extents,
 * and a stream and writer for each of the five levels. It also defines worker classes whose Run
 * methods are started on background threads. PreloadAdjacentLevels fills the two neighbouring
 * level sets ahead of a level change, with isBusy showing that it is running. The geometric
 * helpers pass most of their work to XCoord.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Geometry.Edges;

namespace ZenroLor
{
    /// <summary>
    /// 其余各部分共用的字段、别名和辅助方法
    /// </summary>
    public partial class VectorLayer
    {
        private string basePath;                 // 目录+图层名（无扩展名）
        private string fullFilePath;             // 文件全名含路径
        private string baseFileName;             // 图层名
        private bool dirtyFlag;
        private bool isEditable;
        private bool isVisible;
        private bool isOpened;
        private int lastEntityId;                // 选中的实体
        private int lastEntityId2;               // 最后一个实体ID
        private int entityCount2;                // 实体总数（含已删除的）
        /// <summary>
        /// 1024 * 100 = 102400 bytes.
        /// </summary>
        private uint bufferLength = 1024 * 100;  // 一次读入的数据块大小，与WriteLayer的复制块相同
        private EdgeBox cachedBox;               // 图层范围
        private EdgeBox lastBox;                 // 上次的显示范围
        private Rectangle lastViewport;          // 上次的屏幕范围
        private int fileVersion;
        private List<EntityState> entityStates = new List<EntityState>();
        private List<byte> deletedFlags = new List<byte>();
        private List<EdgeBoxState> bufferedChanges = new List<EdgeBoxState>();
        private List<object> newEntityBuffer = new List<object>();
        private string tableName = "";           // 字段名前缀（"al."形式的旧表头），新表为空
        /// <summary>
        /// One stream and one writer for each display level, indices 0 to 4. PreloadAdjacentLevels
        /// keeps to the same range.
        /// </summary>
        private FileStream[] levelStreams = new FileStream[5];
        private BinaryWriter[] levelWriters = new BinaryWriter[5];
        // 各级显示的像素大小：写入时顶点按这些大小分级，读出时按屏幕大小取级（GetScaleLevel）
        private int[] pixelSizes = { 8, 32, 128 };
        private int[] scaleThresholds = { 8, 32, 128 };

        /// <summary>
        /// 按图层类型新建实体列表（其他部分把它转换为List&lt;XArea&gt;等）
        /// </summary>
        private IList NewMyType()
        {
            if (shapeKind == ShapeType.Point)
                return new List<XPoint>();
            if (shapeKind == ShapeType.PolyLine)
                return new List<XLine>();
            if (shapeKind == ShapeType.Polygon)
                return new List<XArea>();
            if (shapeKind == ShapeType.Text)
                return new List<XText>();
            // Any other shape kind gives an untyped list, so callers that cast to a typed list
            // depend on shapeKind being one of the four kinds above.
            return new List<object>();
        }

        /// <summary>
        /// 记录文件头中的版本号（三位数字）
        /// </summary>
        private void ApplyVersion(int version)
        {
            fileVersion = version;
        }

        /// <summary>
        /// 只读图层的预读线程：把当前显示范围在相邻两级的要素先读入，
        /// RefreshView换级时直接使用（细一级放spareTiles，粗一级放cachedTiles）
        /// </summary>
        private void PreloadAdjacentLevels()
        {
            // Set before any work and cleared in finally, so it reads false again whenever the
            // method ends, even after an exception.
            isBusy = true;
            try
            {
                int level = boundHeader.Flags;
                IList finer = NewMyType();
                IList coarser = NewMyType();
                // Both sets are replaced with new empty lists before any loading, so nothing from
                // an earlier read-ahead stays in them.
                spareTiles = finer;
                cachedTiles = coarser;
                // Level 4 is the last of the five levels, so it has no level + 1 to read; likewise
                // level 0 has no level - 1.
                if (level < 4)
                    LoadTileAtLevel(lastBox, level + 1, ref finer);
                if (level > 0)
                    LoadTileAtLevel(lastBox, level - 1, ref coarser);
            }
            catch (Exception)
            {
                // A read-ahead that fails or is stopped leaves its sets part-filled; RefreshView
                // reads what a view still lacks by itself. (An exception left to a thread would
                // end the program.)
            }
            finally
            {
                isBusy = false;
            }
        }

        private static int PtInPolygon(XCoord pt, List<XCoord> polygon)
        {
            return XCoord.PtInPolygon(pt, polygon);
        }

        /// <summary>
        /// 判断点是否在折线上
        /// </summary>
        /// <returns>0 不在线上，i 在第i段上（距离不超过allowError）</returns>
        private static int PtInPolyLine(XCoord pt, List<XCoord> line, double allowError)
        {
            for (int i = 0; i < line.Count - 1; i++)
            {
                double dx = line[i + 1].X - line[i].X;
                double dy = line[i + 1].Y - line[i].Y;
                double len2 = dx * dx + dy * dy;
                // t is where pt projects onto the segment, as a fraction of its length. The next
                // line clamps it to 0..1 so the nearest point stays on the segment. A zero-length
                // segment uses its start point.
                double t = len2 == 0 ? 0 : ((pt.X - line[i].X) * dx + (pt.Y - line[i].Y) * dy) / len2;
                t = Math.Max(0, Math.Min(1, t));
                double ex = line[i].X + t * dx - pt.X;
                double ey = line[i].Y + t * dy - pt.Y;
                // Segment (0,0)-(10,0) and pt (5,1) give t = 0.5, nearest point (5,0) and distance
                // 1, so with allowError 1 the result is 1, the 1-based index of the segment. The
                // first segment within range is returned.
                if (Math.Sqrt(ex * ex + ey * ey) <= allowError)
                    return i + 1;
            }
            // This is also the result for a line with fewer than two points.
            return 0;
        }

        private static XCoord Point_CutPart(XCoord p1, XCoord p2, byte boundSide, EdgeBox cutBox)
        {
            return XCoord.GetLineCrossPoint(p1, p2, boundSide, cutBox);
        }

        /// <summary>
        /// Makes the same call as Point_CutPart.
        /// </summary>
        private static XCoord NewPoint_CutPart(XCoord p1, XCoord p2, byte boundSide, EdgeBox cutBox)
        {
            return XCoord.GetLineCrossPoint(p1, p2, boundSide, cutBox);
        }

        private int SideOfLine(Point p1, Point p2, Point pt)
        {
            // Converts the screen Points to XCoord for XCoord.SideOfLine, so the sign of the
            // result follows that method.
            return XCoord.SideOfLine(new XCoord(p1.X, p1.Y), new XCoord(p2.X, p2.Y), new XCoord(pt.X, pt.Y));
        }

        /// <summary>
        /// 后台读取读写图层的显示范围
        /// </summary>
        private class ReadWorker
        {
            /// <summary>
            /// These fields carry the arguments and are set before Run is started on a thread.
            /// </summary>
            public VectorLayer layer;
            public EdgeBox box;
            public Rectangle viewport;

            public void Run()
            {
                layer.LoadViewport(box, viewport);
            }
        }

        /// <summary>
        /// 后台检索只读图层的显示范围
        /// </summary>
        private class ScanWorker
        {
            public VectorLayer layer;
            public EdgeBox box;
            public Rectangle viewport;

            public void Run()
            {
                layer.RefreshView(box, viewport);
            }
        }

        /// <summary>
        /// 一遍取完之后，在后台去掉离新显示范围较远的实体
        /// </summary>
        private class UpdateWorker
        {
            public VectorLayer layer;
            public EdgeBox box;
            public IList shapes;

            public void Run()
            {
                try
                {
                    layer.FilterByEdgeBox(shapes, box);
                }
                catch (Exception)
                {
                    // An exception left to a thread would end the program; the list then keeps
                    // its far shapes until the next pass.
                }
            }
        }
    }
}
