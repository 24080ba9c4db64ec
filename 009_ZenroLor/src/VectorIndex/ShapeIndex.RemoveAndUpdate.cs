/*
 * Edits a node's tables in place. RemoveShape deletes one 44-byte shape record by moving the
 * following records down over it, renumbers each remaining RecordOffset, rebuilds Bounds from the
 * remaining entries and rewrites the header. UpdatePoint overwrites one point's 24-byte coordinate
 * slot. If the new coordinate lies outside Bounds, it rescans all coordinate records to rebuild
 * the box and rewrites the header.
 */
using System;

namespace VectorIndex {
    /// <content>
    /// 修改和保存相关
    /// </content>
    internal partial class ShapeIndex {
        /// <summary>
        /// 删除一条记录
        /// 只供折线、多边形图层使用
        /// </summary>
        public void RemoveShape(int index, System.IO.FileStream dataStream, System.IO.FileStream headerStream) {
            // The reader and writers wrap the same FileStream, so each Seek on dataStream
            // positions both.
            System.IO.BinaryWriter dataWriter = new System.IO.BinaryWriter(dataStream);
            System.IO.BinaryWriter headerWriter = new System.IO.BinaryWriter(headerStream);
            System.IO.BinaryReader dataReader = new System.IO.BinaryReader(dataStream);

            // This counts the bytes of records after the removed one. For example, with
            // IndexOffset 1000, three records (DataEndOffset 1132) and index 0 at 1000, it is
            // 1132-1000-44 = 88. Entries must hold ShapeRecord objects for the cast.
            int remaining = (int)(DataEndOffset - ((Records.ShapeRecord)Entries[index]).RecordOffset) - RecordSize;

            //如果这一段记录后有其它记录
            if (remaining != 0) {
                //转到这一段记录的结束处
                dataStream.Seek(((Records.ShapeRecord)Entries[index]).RecordOffset + RecordSize, System.IO.SeekOrigin.Begin);
                byte[] tail = dataReader.ReadBytes(remaining);

                //写到这一段记录的起始处
                dataStream.Seek(((Records.ShapeRecord)Entries[index]).RecordOffset, System.IO.SeekOrigin.Begin);
                // The tail is written over the removed record, so each later record moves down 44
                // bytes. The old last 44 bytes remain in the file beyond DataEndOffset.
                dataWriter.Write(tail);
            }
            DataEndOffset -= RecordSize;

            //清空这一个坐标对的链表
            if (Entries.Count != 0) {
                Entries.RemoveAt(index);
            }
            //减小记录数计数器
            RecordCount--;

            //计算外接矩形
            ZenroLor.EdgeBox box;
            box = new ZenroLor.EdgeBox();
            bool isFirst = true;
            for (int i = 0; i < Entries.Count; i++) {
                //改变记录的偏移量
                ((Records.ShapeRecord)Entries[i]).RecordOffset = (uint)(IndexOffset + RecordSize * i);
                if (isFirst) {
                    isFirst = false;
                    // The box starts from the first remaining record. With no records left, Bounds
                    // becomes a default EdgeBox.
                    box = ((Records.ShapeRecord)Entries[i]).Bounds;
                } else {
                    box = box.GetLargeMBR(((Records.ShapeRecord)Entries[i]).Bounds);
                }
            }
            Bounds = box;

            WriteHeader(HeaderOffset, headerWriter);
        }
        /// <summary>
        /// 修改一个坐标对
        /// </summary>
        public void UpdatePoint(ZenroLor.XPoint point, int index, System.IO.FileStream coordStream, ZenroLor.VectorLayer layer, System.IO.BinaryWriter headerWriter) {
            System.IO.BinaryReader coordReader = new System.IO.BinaryReader(coordStream);
            System.IO.BinaryWriter coordWriter = new System.IO.BinaryWriter(coordStream);
            //改变点坐标
            coordStream.Seek(ExtentTableOffset + index * 24, System.IO.SeekOrigin.Begin);
            layer.WriteXRWPointCoord(point);

            //重新计算表外接矩形
            if (!Bounds.IsInBox(point.Coord)) {
                ZenroLor.EdgeBox box;
                box = new ZenroLor.EdgeBox();
                coordStream.Seek(ExtentTableOffset, System.IO.SeekOrigin.Begin);
                byte[] buffer = coordReader.ReadBytes(RecordCount * 24);
                int position = 0;
                double x = 0;
                double y = 0;
                for (int i = 0; i < RecordCount; i++) {
                    // Each 24-byte record has the id in bytes 0-3, x at 4 and y at 12, and the
                    // final +12 skips to the next record. For example, record 1 has x at 28 and y
                    // at 36, and the next record starts at 48.
                    position += 4;
                    x = BitConverter.ToDouble(buffer, position);
                    position += 8;
                    y = BitConverter.ToDouble(buffer, position);
                    position += 12;

                    if (i == 0) {
                        box = new ZenroLor.EdgeBox(x, y, x, y);
                    } else {
                        box = box.GetLargeMBR(new ZenroLor.XCoord(x, y));
                    }
                }
                //写界
                Bounds = box;
                WriteHeader(HeaderOffset, headerWriter);
            }
        }
    }
}
