/*
 * Appends one point to this node's tables. The first call reserves a 78-byte header slot, a
 * zero-filled 400-byte id table (100 four-byte ids) and a 2400-byte coordinate table (100 records
 * of 24 bytes), and starts Bounds at the point. Later calls seek the coordinate stream to
 * DataEndOffset and widen Bounds instead. Each call then stores the id, has the layer write the
 * coordinate, takes DataEndOffset from coordWriter's position, bumps RecordCount and rewrites the
 * header.
 */
namespace VectorIndex {
    /// <content>
    /// 点相关
    /// </content>
    internal partial class ShapeIndex {
        /// <summary>
        /// 添加一点
        /// </summary>
        public void AddPoint(ZenroLor.XPoint point, System.IO.BinaryWriter indexWriter, System.IO.BinaryWriter headerWriter, System.IO.BinaryWriter coordWriter, ZenroLor.VectorLayer layer) {
            Dirty = true;
            //如果这是本图层内的第一条数据
            if (IndexOffset == -1) {
                //为表尾部的偏移量赋值
                HeaderOffset = (int)indexFile.EndOffset;
                // EndOffset moves past the reserved header slot. For example, EndOffset 156 with a
                // 300-byte stream gives 300, while EndOffset 100 with a 100-byte stream gives 178,
                // one header length past the end.
                if ((indexFile.EndOffset + 78) <= headerWriter.BaseStream.Length) {
                    indexFile.EndOffset = headerWriter.BaseStream.Length;
                } else {
                    indexFile.EndOffset = headerWriter.BaseStream.Length + 78;
                }
                //为点集的起始偏移量计算对应的坐标起始点序号
                ExtentTableOffset = (int)coordWriter.BaseStream.Length;
                //新建点表，并初始化
                IndexOffset = (int)indexWriter.BaseStream.Length;
                // Zero-fill the new id table at the end of the stream, then step back 400 bytes so
                // the stream sits at its start.
                indexWriter.BaseStream.Seek(0, System.IO.SeekOrigin.End);
                indexWriter.Write(new byte[400]);
                indexWriter.BaseStream.Seek(-400, System.IO.SeekOrigin.Current);

                //新建坐标表并初始化
                coordWriter.BaseStream.Seek(0, System.IO.SeekOrigin.End);
                coordWriter.Write(new byte[2400]);
                coordWriter.BaseStream.Seek(-2400, System.IO.SeekOrigin.Current);
                //初始化点表外接矩形
                Bounds = new ZenroLor.EdgeBox(point.Coord.X, point.Coord.Y, point.Coord.X, point.Coord.Y);
            } else {
                //如果本次不是第一次新加，那么指针的位置跳转到本表的末尾等待写数据
                coordWriter.BaseStream.Seek(DataEndOffset, System.IO.SeekOrigin.Begin);
                //同时，计算外接矩形
                if (RecordCount == 0) {
                    // The table exists but removals emptied it, so the box restarts from this
                    // point rather than growing the stale one.
                    Bounds = new ZenroLor.EdgeBox(point.Coord.X, point.Coord.Y, point.Coord.X, point.Coord.Y);
                } else {
                    Bounds = Bounds.GetLargeMBR(point.Coord);
                }
            }
            //先改变数组的值
            Entries.Add(point.EntityID);
            //再改变流的位置指针
            indexWriter.BaseStream.Seek(IndexOffset + RecordCount * 4, System.IO.SeekOrigin.Begin);
            // The id goes into slot RecordCount of the id table, so with IndexOffset 1000 and 3
            // records it lands at 1012. Entries was appended just before, so both keep the same
            // order.
            indexWriter.Write(point.EntityID);
            //向064文件添加信息
            layer.WriteXRWPointCoord(point);
            //记录点结束位置
            DataEndOffset = (uint)coordWriter.BaseStream.Position;
            //增加点的记录数
            RecordCount++;
            //向064文件写入第一行，即数据框
            WriteHeader(HeaderOffset, headerWriter);
        }
    }
}
