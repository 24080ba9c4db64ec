/*
 * Deletes one point from a point layer's tables. It moves later ids down 4 bytes in the id table
 * and later coordinate records down 24 bytes in the coordinate table. It stores each moved point's
 * new coordinate offset in the entity stream and rewrites the later ids through idWriter. It then
 * removes the entry, decrements RecordCount, rebuilds Bounds from the remaining coordinates and
 * rewrites the header. Entries must be loaded and match RecordCount.
 */
using System;

namespace VectorIndex {
    /// <content>
    /// 点序集删除相关
    /// </content>
    internal partial class ShapeIndex {
        /// <summary>
        /// 删除一个点序集信息对
        /// 只供点图层使用
        /// </summary>
        public void RemoveRecordAt(int index, System.IO.FileStream indexStream, System.IO.FileStream headerStream, System.IO.FileStream coordStream, System.IO.FileStream entityStream, System.IO.BinaryWriter idWriter) {
            System.IO.BinaryWriter indexWriter = new System.IO.BinaryWriter(indexStream);
            System.IO.BinaryWriter headerWriter = new System.IO.BinaryWriter(headerStream);
            System.IO.BinaryReader indexReader = new System.IO.BinaryReader(indexStream);
            System.IO.BinaryWriter coordWriter = new System.IO.BinaryWriter(coordStream);
            System.IO.BinaryReader coordReader = new System.IO.BinaryReader(coordStream);
            System.IO.BinaryWriter entityWriter = new System.IO.BinaryWriter(entityStream);

            // These are the bytes of ids after the removed one. With 5 entries and index 1,
            // (5-1)*4-4 = 12, which is three ids.
            int length = (Entries.Count - index) * 4 - 4;
            //转到这个要素的下一个要素
            indexStream.Seek(IndexOffset + index * 4 + 4, System.IO.SeekOrigin.Begin);
            byte[] buffer = indexReader.ReadBytes(length);
            indexStream.Seek(IndexOffset + index * 4, System.IO.SeekOrigin.Begin);
            indexWriter.Write(buffer);

            // The same count in coordinate records is (5-1)*24-24 = 72 bytes.
            length = (Entries.Count - index) * 24 - 24;
            //转到这个要素的下一个要素
            coordStream.Seek(ExtentTableOffset + (index + 1) * 24, System.IO.SeekOrigin.Begin);
            buffer = coordReader.ReadBytes(length);
            coordStream.Seek(ExtentTableOffset + index * 24, System.IO.SeekOrigin.Begin);
            coordWriter.Write(buffer);

            DataEndOffset -= 24;

            //从这个要素的下一个要素开始
            for (int i = index + 1; i < RecordCount; i++) {
                //修改要素信息表
                entityStream.Position = (int)Entries[i] * 5 + 9;
                // Entry i moves up one slot, so its coordinates now start at ExtentTableOffset +
                // (i-1)*24. That offset is written at position id*5+9 of the entity stream.
                entityWriter.Write((uint)(ExtentTableOffset + (i - 1) * 24));
            }
            //这个要素的下一个要素开始修改程序段标识
            idWriter.BaseStream.Seek(IndexOffset + index * 4, System.IO.SeekOrigin.Begin);
            // This loop and the one above read Entries[i] before RemoveAt, so i still refers to
            // positions before the removal.
            for (int i = index + 1; i < RecordCount; i++) {
                idWriter.Write((int)Entries[i]);
            }

            //清空这一个点序集信息对的链表
            if (Entries.Count != 0) {
                Entries.RemoveAt(index);
            }
            //减小记录数计数器
            RecordCount--;

            coordStream.Seek(ExtentTableOffset, System.IO.SeekOrigin.Begin);
            // RecordCount is already decremented, so only the surviving records are read back for
            // the box.
            buffer = coordReader.ReadBytes(RecordCount * 24);
            //计算外接矩形
            ZenroLor.EdgeBox box;
            box = new ZenroLor.EdgeBox();
            int position = 0;
            double x = 0;
            double y = 0;
            for (int i = 0; i < RecordCount; i++) {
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
