/*
 * Loads this node's entries from its table on disk. For polylines and polygons it reads one
 * 4400-byte block and decodes records of 44 bytes in the order AddShape writes them. For other
 * types it reads a 400-byte block of int32 ids. Both loops stop once Entries holds RecordCount
 * items or the block runs out, so at most 100 entries come from one call.
 */
using System;
using ZenroLor;

namespace VectorIndex {
    /// <content>
    /// 读取相关
    /// </content>
    internal partial class ShapeIndex {
        /// <summary>
        /// 从点表起始位置开始读取点序集数据
        /// </summary>
        public void ReadIndex(ShapeType shapeType, System.IO.BinaryReader reader) {
            //如果指针无意义
            if (IndexOffset < 0 || RecordCount == 0) {
                // An IndexOffset of -1 means no table was ever allocated, and with zero records
                // there is nothing to read.
                return;
            }
            //跳转到指定位置
            reader.BaseStream.Seek(IndexOffset, System.IO.SeekOrigin.Begin);
            int numRead = 0;
            byte[] dB = null;
            Records.ShapeRecord o = null;
            if (shapeType == ShapeType.Polygon || shapeType == ShapeType.PolyLine) {
                // ReadBytes can return fewer bytes near the end of the stream. The numRead bound
                // keeps decoding within what was actually read.
                dB = reader.ReadBytes(4400);
                // Entries is appended to, not cleared, so entries already present count toward
                // RecordCount.
                while (Entries.Count < RecordCount && numRead < dB.Length) {
                    o = new Records.ShapeRecord();
                    // This is the record's absolute file position; for example, the third record
                    // with IndexOffset 1000 is at 1088.
                    o.RecordOffset = (uint)(IndexOffset + numRead);
                    o.EntityId = BitConverter.ToInt32(dB, numRead);
                    numRead += 4;
                    o.DataOffset = BitConverter.ToUInt32(dB, numRead);
                    numRead += 4;
                    o.DataLength = BitConverter.ToUInt32(dB, numRead);
                    numRead += 4;
                    o.Bounds.Xmin = BitConverter.ToDouble(dB, numRead);
                    numRead += 8;
                    o.Bounds.Ymin = BitConverter.ToDouble(dB, numRead);
                    numRead += 8;
                    o.Bounds.Xmax = BitConverter.ToDouble(dB, numRead);
                    numRead += 8;
                    o.Bounds.Ymax = BitConverter.ToDouble(dB, numRead);
                    numRead += 8;
                    Entries.Add(o);
                }
            } else {
                byte[] buffer = reader.ReadBytes(400);
                int id;
                while (Entries.Count < RecordCount && numRead < buffer.Length) {
                    id = BitConverter.ToInt32(buffer, numRead);
                    numRead += 4;
                    Entries.Add(id);
                }
            }
        }
    }
}
