/*
 * Serializes a node header and rebuilds the in-memory id list. WriteHeader writes the count, three
 * offsets, Region and Bounds at the given offset, then flushes. LoadIndex reads RecordCount
 * coordinate records of 24 bytes from ExtentTableOffset and takes each record's leading int32 as
 * an entity id. It refills Entries with those ids and writes them back, in order, to the id table
 * at IndexOffset.
 */
using System;

namespace VectorIndex {
    /// <content>
    /// 输出相关
    /// </content>
    internal partial class ShapeIndex {
        /// <summary>
        /// 将064头信息写入064文件
        /// </summary>
        public void WriteHeader(long offset, System.IO.BinaryWriter binaryWriter) {
            // The header is 2+4+4+4 bytes of counts and offsets plus eight doubles, 78 bytes in
            // all, written in this fixed order.
            binaryWriter.BaseStream.Seek(offset, System.IO.SeekOrigin.Begin);

            // RecordCount is a short and takes 2 bytes. The next three fields take 4 bytes each,
            // and DataEndOffset is unsigned.
            binaryWriter.Write(RecordCount);
            binaryWriter.Write(IndexOffset);
            binaryWriter.Write(ExtentTableOffset);

            binaryWriter.Write(DataEndOffset);

            binaryWriter.Write(Region.Xmin);
            binaryWriter.Write(Region.Ymin);
            binaryWriter.Write(Region.Xmax);
            binaryWriter.Write(Region.Ymax);

            binaryWriter.Write(Bounds.Xmin);
            binaryWriter.Write(Bounds.Ymin);
            binaryWriter.Write(Bounds.Xmax);
            binaryWriter.Write(Bounds.Ymax);

            // Flush so the header bytes reach the stream before this returns.
            binaryWriter.Flush();
        }

        /// <summary>
        /// 写入一个表中的数据
        /// </summary>
        public void LoadIndex(System.IO.FileStream dataStream, System.IO.BinaryWriter indexWriter, System.IO.FileStream coordStream) {
            //转到某图层点集的第一个点
            coordStream.Position = ExtentTableOffset;

            //将所有点坐标读入一个数组
            byte[] buffer = new byte[RecordCount * 24];
            coordStream.Read(buffer, 0, buffer.Length);

            System.Collections.Generic.List<int> ids = new System.Collections.Generic.List<int>((int)RecordCount);

            //清空标头链表
            Entries.Clear();

            for (int i = 0; i < RecordCount; i++) {
                // Each id is the first four bytes of its 24-byte record; for example, record 2's
                // id starts at byte 48.
                ids.Add(BitConverter.ToInt32(buffer, i * 24));
                Entries.Add(ids[i]);
            }

            //将064相关数据写到064文件
            indexWriter.BaseStream.Position = IndexOffset;
            for (int i = 0; i < ids.Count; i++) {
                indexWriter.Write(ids[i]);
            }
        }
    }
}
