/*
 * Holds the state of one spatial node. That is a 78-byte header in the header stream plus either a
 * table of int32 point ids with a 24-byte coordinate table, or a table of 44-byte shape records.
 * IndexOffset -1 marks a node whose tables are not yet allocated, and the add methods allocate
 * them on first use. Entries mirrors the table in memory and has to stay in step with RecordCount.
 */
namespace VectorIndex {
    internal partial class ShapeIndex {
        /// <summary>
        /// The record is a 4-byte id, a 4-byte data offset, a 4-byte data length and four 8-byte
        /// bounds.
        /// </summary>
        private const byte RecordSize = 44;

        private Storage.SpatialIndexFile indexFile;

        public ZenroLor.EdgeBox Region; //图层点数集整体大小（本节点的区域，SpatialIndexFile按此分区）
        public ZenroLor.EdgeBox Bounds; //目前已装载的点集的大小
        public System.Collections.IList Entries; //指针List
        public short RecordCount;
        public int HeaderOffset; //写到064文件，给内存指针赋值时为表尾部的偏移量

        /// <summary>
        /// HeaderOffset under the name SpatialIndexFile uses.
        /// </summary>
        public long NodeOffset {
            get { return HeaderOffset; }
            // The setter truncates the value to int.
            set { HeaderOffset = (int)value; }
        }

        public int IndexOffset = -1; //064文件中的点表新建就赋值
        public int ExtentTableOffset = -1; //064文件中点集信息表起始处，文件无原始数据时，新建此表就赋值
        public uint DataEndOffset; //064文件中位置指针

        public bool Dirty;

        /// <summary>
        /// 点图层构造函数
        /// </summary>
        public ShapeIndex(Storage.SpatialIndexFile file) {
            // Region defaults to ±2^64 on both axes. This constructor leaves Entries unassigned.
            Region = new ZenroLor.EdgeBox(-1 * System.Math.Pow(2, 64), -1 * System.Math.Pow(2, 64), System.Math.Pow(2, 64), System.Math.Pow(2, 64));
            indexFile = file;
        }

        /// <summary>
        /// 折线与多边形图层用的构造函数
        /// </summary>
        public ShapeIndex(ZenroLor.ShapeType shapeType, Storage.SpatialIndexFile file) {
            Region = new ZenroLor.EdgeBox(-1 * System.Math.Pow(2, 64), -1 * System.Math.Pow(2, 64), System.Math.Pow(2, 64), System.Math.Pow(2, 64));
            // Shape layers keep ShapeRecord objects, and every other type keeps bare int ids.
            if (shapeType == ZenroLor.ShapeType.Polygon || shapeType == ZenroLor.ShapeType.PolyLine) {
                Entries = new System.Collections.Generic.List<Records.ShapeRecord>();
            } else {
                Entries = new System.Collections.Generic.List<int>();
            }

            indexFile = file;
        }
    }
}
