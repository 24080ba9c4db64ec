/*
 * Appends one polyline or polygon record to this node's table of 44-byte records. The first call
 * reserves a 78-byte header slot and a zero-filled 4400-byte table (room for 100 records), and
 * takes the record's box as Bounds. Later calls seek to DataEndOffset and widen Bounds. The record
 * is written as id, data offset, data length and four bound doubles, the order ReadIndex decodes.
 * Then DataEndOffset and RecordCount advance and the header is rewritten.
 */
namespace VectorIndex {
    /// <content>
    /// 折线与多边形相关
    /// </content>
    internal partial class ShapeIndex {
        /// <summary>
        /// 添加一片折线或多边形
        /// </summary>
        public void AddShape(Records.ShapeRecord record, System.IO.BinaryWriter dataWriter, System.IO.BinaryWriter headerWriter) {
            //若这是本要素在此图层的第一次添加
            if (IndexOffset == -1) {
                //为表尾部的偏移量赋值
                HeaderOffset = (int)indexFile.EndOffset;
                if ((indexFile.EndOffset + 78) <= headerWriter.BaseStream.Length) {
                    indexFile.EndOffset = headerWriter.BaseStream.Length;
                } else {
                    indexFile.EndOffset = headerWriter.BaseStream.Length + 78;
                }
                //新建点表，并初始化
                IndexOffset = (int)dataWriter.BaseStream.Length;
                dataWriter.BaseStream.Seek(0, System.IO.SeekOrigin.End);
                dataWriter.Write(new byte[4400]);
                dataWriter.BaseStream.Seek(-4400, System.IO.SeekOrigin.Current);
                //初始化点表外接矩形
                Bounds = record.Bounds;
            } else {
                dataWriter.BaseStream.Seek(DataEndOffset, System.IO.SeekOrigin.Begin);
                // RecordCount 0 with a table already present means earlier records were removed,
                // so the box starts over from this record.
                if (RecordCount == 0) {
                    Bounds = record.Bounds;
                } else {
                    Bounds = Bounds.GetLargeMBR(record.Bounds);
                }
            }
            // RecordOffset is taken before the fields are written, so it marks the record's first
            // byte. RemoveShape uses it to find and shift the record.
            record.RecordOffset = (uint)dataWriter.BaseStream.Position;
            Entries.Add(record);
            dataWriter.Write(record.EntityId);
            dataWriter.Write(record.DataOffset);
            dataWriter.Write(record.DataLength);
            dataWriter.Write(record.Bounds.Xmin);
            dataWriter.Write(record.Bounds.Ymin);
            dataWriter.Write(record.Bounds.Xmax);
            dataWriter.Write(record.Bounds.Ymax);
            //记录点表结束位置
            DataEndOffset = (uint)dataWriter.BaseStream.Position;
            //增加折线的记录数
            RecordCount++;
            //向064文件写入第一行，即数据框
            WriteHeader(HeaderOffset, headerWriter);
        }
    }
}
