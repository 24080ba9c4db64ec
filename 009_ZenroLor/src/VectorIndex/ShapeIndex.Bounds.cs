/*
 * Rebuilds Bounds from the in-memory entries and rewrites the header. If RecordCount is nonzero
 * but no entries are loaded, they are first read from the file through ReadIndex. Only polyline
 * and polygon entries contribute; for any other shape type, Bounds ends as a default EdgeBox.
 */
namespace VectorIndex {
    /// <content>
    /// 外接矩形相关
    /// </content>
    internal partial class ShapeIndex {
        /// <summary>
        /// 重新计算此点序集的数据框
        /// </summary>
        public void RecomputeBounds(ZenroLor.ShapeType shapeType, System.IO.BinaryReader reader, System.IO.BinaryWriter headerWriter) {
            //如果此点序集中不包含点，此直接将外接矩形完全初始化
            if (RecordCount == 0) {
                Bounds = new ZenroLor.EdgeBox();
            } else if (Entries.Count == 0) {
                ReadIndex(shapeType, reader);
            }
            Bounds = new ZenroLor.EdgeBox();
            if (shapeType == ZenroLor.ShapeType.Polygon || shapeType == ZenroLor.ShapeType.PolyLine) {
                bool isFirst = true;
                foreach (Records.ShapeRecord record in Entries) {
                    if (isFirst) {
                        // The first record's box is copied whole, including Hmin and Hmax.
                        Bounds = new ZenroLor.EdgeBox(
                            record.Bounds.Xmin,
                            record.Bounds.Ymin,
                            record.Bounds.Xmax,
                            record.Bounds.Ymax,
                            record.Bounds.Hmin,
                            record.Bounds.Hmax
                            );
                        isFirst = false;
                    } else {
                        // Only records after the first are checked; those with an empty box are
                        // skipped rather than merged.
                        if (record.Bounds.IsEmpty()) {
                            continue;
                        }
                        Bounds = Bounds.GetLargeMBR(record.Bounds);
                    }
                }
            }
            WriteHeader(HeaderOffset, headerWriter);
        }
    }
}
