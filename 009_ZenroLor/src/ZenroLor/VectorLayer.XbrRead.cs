/*
 * Reads a layer's features from its binary data file and manages the layer's SQLite property
 * database. ReadShapes walks the address ranges built from a part index, reads each range into a
 * buffer through dataStream and dataReader, and hands each record to ReadPoint, ReadPolygon or
 * ReadPolyLine. The polygon and polyline readers decode coordinates stored as flagged offsets from
 * an MBR center. The database methods share the dbConnection, dbCommand and dbReader fields: each
 * reopens the connection when it is closed or broken and closes any open reader before reuse.
 * GetTableExceptProTable returns index-aligned lists of tables and CREATE statements in the form
 * AddCustermizeTable takes, and StartTransaction is paired with EndTransaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Drawing;
using System.Collections;
using System.Data;
using System.Data.Common;

using Indexing;
using PartIndexing;

namespace ZenroLor
{
    //该类为矢量文件读取类，读入矢量文件信息（点、线、面）
    public partial class VectorLayer
    {
        //********私有方法*******

        //读取shapefile规格的空间数据文件，根据矢量要素ID和范围参数，从文件中截选要素
        //showIDs：需要取出的矢量要素ID列表，showBox：传入的取图范围，
        //shapes：要素的存储列表；level：【ID、起始位置、字节长度】列表
        void ReadShapes(List<int> showIDs, EdgeBox showBox, ref IList shapes, PartIndexData level)
        {
            // Each triple is used below as a run of stored records: Id is the byte offset to seek
            // to, Row is the ID of the first feature stored there, and Column is the last ID the
            // run covers.
            List<IndexTriple> allKeyIDPositions = BuildAddressRanges(showIDs, level.Indices);
            // Parsed shapes collect here and are copied into shapes only at the end or in the
            // catch block, so a failure partway through still returns what was already decoded.
            IList needList = NewMyType();
            
            try
            {
                byte[] zb = new byte[4];
                // One flag byte per indexed feature, set to 1 for the requested IDs. Every ID in
                // showIDs must be below level.Indices.Count or the write throws.
                byte[] allrecords = new byte[level.Indices.Count];
                
                int keyIndex = 0;
                int i = 0;
                uint recordLength = 0;
                // Only point records consult these flags; polygon and polyline records are
                // filtered by their bounding box alone.
                for (i = 0; i < showIDs.Count; i++) allrecords[showIDs[i]] = 1;

                int id = showIDs[0];
                // level.Id is the total number of bytes still to read, counted from startPosition.
                // Each read takes at most bufferLength bytes of it.
                int needReadLength = level.Id;
                // Start of the first range, kept so the bytes already consumed from level.Id can
                // be worked out from the stream position later on.
                int startPosition = allKeyIDPositions[0].Id;
                int eachIndex = 0;
                bool finished = false;

                // Besides running out of ranges, the loop stops once as many shapes as requested
                // IDs have been collected.
                for (int n = 0; n < allKeyIDPositions.Count && !finished; n++)
                {
                    eachIndex = 0;

                    keyIndex = allKeyIDPositions[n].Id;
                    id = allKeyIDPositions[n].Row;
                    // Each range is read afresh from its own offset, so bytes left in the buffer
                    // from the previous range are discarded.
                    dataStream.Seek(keyIndex, System.IO.SeekOrigin.Begin);
                   
                    // Example: with bufferLength 65536 and 100000 bytes still needed, this read
                    // takes 65536 bytes and leaves 34464 for later ranges.
                    if (needReadLength > bufferLength)
                    {
                        zb = dataReader.ReadBytes(((int)bufferLength));
                        needReadLength = needReadLength - (int)bufferLength;
                    }
                    else
                    {
                        zb = dataReader.ReadBytes(needReadLength);                       
                        needReadLength = 0;
                    }

                    // Parsing goes on only while more than a 4-byte length prefix remains in the
                    // buffer; a shorter tail is left unread.
                    while (zb.Length - eachIndex > 4)
                    {
                        //要素ID超出当前地址段，转入下一段
                        if (id > allKeyIDPositions[n].Column) break;

                        if (this.shapeKind == ZenroLor.ShapeType.Polygon || this.shapeKind == ZenroLor.ShapeType.PolyLine)
                        {
                            // Polygon and polyline records start with a 4-byte unsigned length.
                            // The length includes the prefix itself.
                            recordLength = BitConverter.ToUInt32(zb, eachIndex);

                            //说明内容长度跨越了缓存读取范围，即要素数据有部分在当前读取缓存内，又有部分在下一次缓存当中。
                            if (zb.Length - eachIndex < recordLength)
                            {
                                // A record that does not fit in the rest of the buffer is read
                                // again straight from the file, starting just past its length
                                // prefix at keyIndex + eachIndex + 4. The check ensures the file
                                // holds recordLength bytes from that point.
                                if (recordLength > dataStream.Length - ((long)eachIndex + keyIndex + 4))
                                    throw new InvalidDataException("记录长度超出文件范围");
                                dataStream.Seek(eachIndex + keyIndex + 4, System.IO.SeekOrigin.Begin);
                                dataReader.ReadBytes((int)recordLength);

                                // zb now holds only this record, beginning with its entity ID, so
                                // parsing restarts at offset 0.
                                dataReader.BaseStream.Seek(eachIndex + keyIndex + 4, System.IO.SeekOrigin.Begin);
                                zb = dataReader.ReadBytes((int)recordLength);
                                eachIndex = 0;
                                switch (this.shapeKind)
                                {
                                    case ZenroLor.ShapeType.Polygon:
                                        ReadPolygon(zb, id,
                                            ref eachIndex, showBox, ref needList);
                                        break;
                                    case ZenroLor.ShapeType.PolyLine:
                                        ReadPolyLine(zb, id,
                                            ref eachIndex, showBox, ref needList);
                                        break;
                                } 
                                // The remaining count comes from how far the stream has moved past
                                // startPosition. Example: level.Id 5000, startPosition 1000 and
                                // position 3200 leave 5000 - 2200 = 2800. The break then ends this
                                // range, and the for loop seeks to the next one.
                                needReadLength = (int)(level.Id - (dataStream.Position - startPosition));
                                break;                                                            
                            }

                            // Start of this record, prefix included. A rejected record can then be
                            // skipped by recordLength even though the parser stopped partway
                            // through it.
                            int tmpEachIndex = eachIndex;
                            eachIndex += 4;
                            // id is advanced before parsing, so the ID passed for this record is
                            // id - 1.
                            id++;
                            bool inRange;
                            if (this.shapeKind == ZenroLor.ShapeType.Polygon)
                                inRange = ReadPolygon(zb, id - 1,
                                    ref eachIndex, showBox, ref needList);
                            else
                                inRange = ReadPolyLine(zb, id - 1,
                                    ref eachIndex, showBox, ref needList);
                            // A false result means the record's MBR lies outside showBox and only
                            // its header was read, so eachIndex jumps to the record's end.
                            // Example: a record at 200 with length 180 resumes parsing at 380.
                            if (!inRange)
                            {
                                eachIndex = tmpEachIndex + (int)recordLength;
                                continue;
                            }
                        }
                        else if (this.shapeKind == ZenroLor.ShapeType.Point)
                        {
                            // Point records have a fixed 24 bytes: a 4-byte ID, two 8-byte doubles
                            // and a 4-byte float. An unrequested point is skipped without parsing;
                            // either way id moves on to the next record.
                            if (allrecords[id] == 0)
                            {
                                eachIndex += 24;
                                id++;
                                continue;
                            }
                            else ReadPoint(zb, ref eachIndex, ref needList);
                            id++;
                        }

                        // Completion is judged by count alone: once needList holds as many shapes
                        // as showIDs has entries, both loops end.
                        if (needList.Count == showIDs.Count)
                        {
                            finished = true;
                            break;
                        }
                        // The remaining byte count is taken from the stream position, not from
                        // eachIndex.
                        needReadLength = (int)(level.Id - (dataStream.Position - startPosition));

                    } /*while(..)*/
                } /*for(int n=0...)*/

                // Shapes reach the caller's list only here, after every range has been processed.
                foreach (object obj in needList) shapes.Add(obj);
            }
            catch (System.Exception)
            {
                // Any exception during reading is swallowed. Shapes decoded before it are still
                // added, so the caller gets a partial result and no error.
                if (needList != null)
                    foreach (object obj in needList) shapes.Add(obj);
            }
        }

        //针对点要素，提取出需要的坐标对象
        bool ReadPoint(byte[] data, ref int offset, ref IList shapes)
        {
            // Reads one 24-byte point record at offset and advances offset past it. There is no
            // bounds or showBox check, and the result is always true.
            XPoint p = new XPoint();
            p.EntityID = BitConverter.ToInt32(data, offset);
            offset += 4;
            double dou1 = BitConverter.ToDouble(data, offset);
            offset += 8;
            double dou2 = BitConverter.ToDouble(data, offset);
            offset += 8;
            float f1 = BitConverter.ToSingle(data, offset);
            offset += 4;
            p.Coord = new XCoord(dou1, dou2, f1);
            shapes.Add(p);

            return true;
        }

        //针对面要素，提取出需要的坐标对象
        bool ReadPolygon(byte[] data, int pid, ref int offset, EdgeBox showBox, ref IList shapes)
        {
            // Record layout after the length prefix: a 4-byte entity ID, four doubles for the MBR
            // (Xmin, Ymin, Xmax, Ymax), an Int16 outer-ring point count followed by its points,
            // then an Int16 inner-ring count, each inner ring carrying its own MBR, count and
            // points.
            int EntityID = BitConverter.ToInt32(data, offset);
            offset += 4;
            XArea q = new XArea();
            q.Islands = new List<XIsland>();
            q.EntityID = EntityID;
            q.PID = pid;
            XIsland xIsland = new XIsland();
            q.MBR.Xmin = BitConverter.ToDouble(data, offset);
            offset += 8;
            q.MBR.Ymin = BitConverter.ToDouble(data, offset);
            offset += 8;
            q.MBR.Xmax = BitConverter.ToDouble(data, offset);
            offset += 8;
            q.MBR.Ymax = BitConverter.ToDouble(data, offset);
            offset += 8;
            // Returning here leaves offset 36 bytes into the record, and ReadShapes uses the
            // record length to resume.
            if (showBox.IsBeyond(q.MBR)) return false;
            // The outer ring's compressed coordinates are offsets from this center of the
            // polygon's MBR.
            double xm=(q.MBR.Xmax+q.MBR.Xmin)/2;
            double ym=(q.MBR.Ymax+q.MBR.Ymin)/2;
            byte bti=0;
            int keyLoseL=0,keyLoseN=0;
            xIsland.MBR = q.MBR;
            // Counts are read as signed Int16, so a stored value above 32767 reads as negative and
            // its loop runs no times.
            int pNum = BitConverter.ToInt16(data, offset);
            offset += 2;
            //多岛要素的外环
            for (int n = 0; n < pNum; n++)
            {
                XCoord pCoo = new XCoord();
                // Each point starts with a flag byte. Bits 3–4 (mask 0x18) choose X's encoding and
                // bits 1–2 (mask 0x06) choose Y's: 0 means Int16 and 1 means Int32, each divided
                // by 1e10 and added to the center, while 2 or 3 means an absolute double. Example:
                // flag 0x0A gives code 1 for both, so the point takes 1 + 4 + 4 = 9 bytes.
                bti = data[offset];
                offset += 1;
                keyLoseL = (bti & 0x18) >> 3;
                keyLoseN = (bti & 0x06) >> 1;
                if (keyLoseL == 0)
                {
                    // Example: a stored Int16 of 5000 with center X 300.0 gives 300.0 + 5000 /
                    // 1e10 = 300.0000005.
                    pCoo.X = BitConverter.ToInt16(data, offset) / 10000000000d + xm;
                    offset += 2;
                }
                else if (keyLoseL == 1)
                {
                    pCoo.X = BitConverter.ToInt32(data, offset) / 10000000000d + xm;
                    offset += 4;
                }
                else
                {
                    // Codes 2 and 3 both land here; the value is absolute and the center is not
                    // added.
                    pCoo.X = BitConverter.ToDouble(data, offset);
                    offset += 8;
                }

                if (keyLoseN == 0)
                {
                    pCoo.Y = BitConverter.ToInt16(data, offset) / 10000000000d + ym;
                    offset += 2;
                }
                else if (keyLoseN == 1)
                {
                    pCoo.Y = BitConverter.ToInt32(data, offset) / 10000000000d + ym;
                    offset += 4;
                }
                else
                {
                    pCoo.Y = BitConverter.ToDouble(data, offset);
                    offset += 8;
                }

                xIsland.OutRing.Add(pCoo);
            }
            // Inner rings follow the outer ring directly, and all of them go into the single
            // island created above.
            int iPNum= BitConverter.ToInt16(data, offset);
            offset += 2;
            for (int m = 0; m < iPNum; m++)
            {
                XPart xpart = new XPart();
                xpart.MBR.Xmin = BitConverter.ToDouble(data, offset);
                offset += 8;
                xpart.MBR.Ymin = BitConverter.ToDouble(data, offset);
                offset += 8;
                xpart.MBR.Xmax = BitConverter.ToDouble(data, offset);
                offset += 8;
                xpart.MBR.Ymax = BitConverter.ToDouble(data, offset);
                offset += 8;
                 // Each inner ring's points are relative to the center of that ring's own MBR,
                 // which replaces the polygon's center for the rest of the record.
                 xm=(xpart.MBR.Xmax+xpart.MBR.Xmin)/2;
                 ym=(xpart.MBR.Ymax+xpart.MBR.Ymin)/2;
                pNum = BitConverter.ToInt16(data, offset);
                offset += 2;

                //内环
                for (int n = 0; n < pNum; n++)
                {
                   
                    XCoord pCoo = new XCoord();
                    bti = data[offset];
                    offset += 1; 

                    keyLoseL = (bti & 0x18) >> 3;
                    keyLoseN = (bti & 0x06) >> 1;
                    if (keyLoseL == 0)
                    {
                        pCoo.X = BitConverter.ToInt16(data, offset) / 10000000000d + xm;
                        offset += 2;
                    }
                    else if (keyLoseL == 1)
                    {
                        pCoo.X = BitConverter.ToInt32(data, offset) / 10000000000d + xm;
                        offset += 4;
                    }
                    else
                    {
                        pCoo.X = BitConverter.ToDouble(data, offset);
                        offset += 8;
                    }

                    if (keyLoseN == 0)
                    {
                        pCoo.Y = BitConverter.ToInt16(data, offset) / 10000000000d + ym;
                        offset += 2;
                    }
                    else if (keyLoseN == 1)
                    {
                        pCoo.Y = BitConverter.ToInt32(data, offset) / 10000000000d + ym;
                        offset += 4;
                    }
                    else
                    {
                        pCoo.Y = BitConverter.ToDouble(data, offset);
                        offset += 8;
                    } 

                    xpart.Points.Add(pCoo);
                } 
                
                xIsland.InRings.Add(xpart);
            } 
            
            // The polygon always holds exactly one island, and that island's MBR is the polygon's
            // own.
            q.Islands.Add(xIsland);
            shapes.Add(q);
            return true;
        }
        //计算保存增量坐标信息的区域Xy值（因为矢量文件上保存的坐标压缩过，不是精确存储，第一个坐标位置是绝对坐标，后面的数据存储的是距离第一个坐标偏移值），根据第一坐标值和压缩保存的数据，还原实际坐标
        private void ReadCompressedDouble(byte[] data, ref int offset, ref double value, ref double previous)
        {
            // Unlike the polygon and polyline readers, the whole flag byte is compared here, and
            // integer values are divided by 1e11 rather than 1e10.
            byte fzd = data[offset++];  //取出坐标相对值字节

            // 0xFF carries no payload and repeats previous. A flag of 6 or more reads an Int16,
            // 2–5 an Int32, and 0–1 an 8-byte double. Example: previous 100.0, flag 6 and Int16
            // 500 give 100.0 + 500 / 1e11 = 100.000000005.
            if (fzd == 0xff)
                value = 0d;
            else if (fzd >= 6)
            {
                value = BitConverter.ToInt16(data, offset);
                offset += 2;
                value = value / 100000000000d;
            }
            else if (fzd >= 2)
            {
                value = BitConverter.ToInt32(data, offset);
                offset += 4;
                value = value / 100000000000d;
            }
            else
            {
                value = BitConverter.ToDouble(data, offset);
                offset += 8;
            }
            // Every branch, the double one included, is added to previous, and previous is updated
            // to carry the chain, so calls must follow the stored order.
            value = value + previous;
            previous = value;
        }
        private void ReadCompressedSingle(byte[] data, ref int offset, ref float value, ref float previous)
        {
            // Flag meanings differ from ReadCompressedDouble: 0 stores nothing and repeats
            // previous, 1 reads an Int16 and 2 an Int32 (both divided by 1e11), and any other
            // value reads an 8-byte double narrowed to float.
            byte fzd = data[offset++];  //取出坐标相对值字节

            if (fzd == 0x00)
                value = 0F;
            else if (fzd == 0x01)
            {
                value = BitConverter.ToInt16(data, offset);
                offset += 2;
                value = value / 100000000000F;
            }
            else if (fzd == 0x02)
            {
                value = BitConverter.ToInt32(data, offset);
                offset += 4;
                value = value / 100000000000F;
            }
            else
            {
                value = (float)BitConverter.ToDouble(data, offset);
                offset += 8;
            }
            // As in the double version, the result accumulates onto previous.
            value = value + previous;
            previous = value;
        }
        bool ReadPolyLine(byte[] data, int pid, ref int offset, EdgeBox showBox, ref IList shapes)
        {
            // Same header and point encoding as the polygon's outer ring, with no inner rings:
            // entity ID, MBR, then a point count read as unsigned UInt16 (up to 65535) and flagged
            // points relative to the MBR center.
            int EntityID = BitConverter.ToInt32(data, offset);
            offset += 4;            
            XLine p = new XLine();
            p.Parts = new List<XPart>();
            p.EntityID = EntityID;
            p.PID = pid;
            int xm=0,ym=0;//xm,ym保存坐标的存储方式标记
            double xmStart=0d, ymStart=0d;//xmStart,ymStart保存外框中心的坐标值
            byte byt=0;
            XPart q = new XPart();
            p.MBR.Xmin = BitConverter.ToDouble(data, offset);
            offset += 8;
            p.MBR.Ymin = BitConverter.ToDouble(data, offset);
            offset += 8;
            p.MBR.Xmax = BitConverter.ToDouble(data, offset);
            offset += 8;
            p.MBR.Ymax = BitConverter.ToDouble(data, offset);
            offset += 8;
            // As with polygons, a false return leaves offset 36 bytes into the record.
            if (showBox.IsBeyond(p.MBR)) return false;
            xmStart = (p.MBR.Xmax + p.MBR.Xmin) / 2;
            ymStart = (p.MBR.Ymax + p.MBR.Ymin) / 2;
            q.MBR = p.MBR;
            int numOfP = BitConverter.ToUInt16(data, offset);
            offset += 2;
            //循环开始

            for (int n = 0; n < numOfP; n++)
            {
                byt = data[offset];
                offset += 1;

                xm = (byt & 0x18) >> 3;
                ym = (byt & 0x06) >> 1;
                XCoord tmpCoord = new XCoord();
               
                if (xm == 0)
                {
                    tmpCoord.X = BitConverter.ToInt16(data, offset) / 10000000000d + xmStart;
                    offset += 2;
                }
                else if (xm == 1)
                {
                    tmpCoord.X = BitConverter.ToInt32(data, offset) / 10000000000d + xmStart;
                    offset += 4;
                }
                else
                {
                    tmpCoord.X = BitConverter.ToDouble(data, offset);
                    offset += 8;
                }

                if (ym == 0)
                {
                    tmpCoord.Y = BitConverter.ToInt16(data, offset) / 10000000000d + ymStart;
                    offset += 2;
                }
                else if (ym == 1)
                {
                    tmpCoord.Y = BitConverter.ToInt32(data, offset) / 10000000000d + ymStart;
                    offset += 4;
                }
                else
                {
                    tmpCoord.Y = BitConverter.ToDouble(data, offset);
                    offset += 8;
                }
                q.Points.Add(tmpCoord);
            }


            // The line always has exactly one part, and its MBR is the one read from the record.
            p.Parts.Add(q);
            p.MBR = q.MBR;
            shapes.Add(p);
            return true;
        }

        //针对带高程的点要素，提取出需要的坐标对象
        bool ReadPointWithHeight(byte[] data, ref int offset, EdgeBox showBox, ref IList shapes)
        {
            // Same 24-byte layout as ReadPoint, but X, Y and H are set on p.Coord rather than on a
            // newly built coordinate; always returns true.
            XPoint p = new XPoint();
            p.EntityID = BitConverter.ToInt32(data, offset);
            offset += 4;
            p.Coord.X = BitConverter.ToDouble(data, offset);
            offset += 8;
            p.Coord.Y = BitConverter.ToDouble(data, offset);
            offset += 8;
            p.Coord.H = BitConverter.ToSingle(data, offset);
            offset += 4;
            shapes.Add(p);

            return true;
        }

        //计算图幅框（和所属的公里网对应），为了统一数据库图廓框坐标和屏幕接收图廓坐标
        private byte GetDetailLevel(EdgeBox showBox, Rectangle screenRect)
        {
            //屏幕长宽比
            double hw_bi = screenRect.Width * 1.0 / screenRect.Height;
            double oneP2mm = 0;
            double maxLength = 0;
            // The axis to measure is chosen by comparing showBox's height/width ratio with hw_bi.
            // oneP2mm is then ground units per pixel, and maxLength / oneP2mm is cachedBox's
            // extent in pixels.
            if ((showBox.Ymax - showBox.Ymin) / (showBox.Xmax - showBox.Xmin) > hw_bi)
            {
                oneP2mm = (showBox.Ymax - showBox.Ymin) / screenRect.Width;//保存每个像素代表的m数
                maxLength = cachedBox.Xmax - cachedBox.Xmin;
            }
            else
            {
                oneP2mm = (showBox.Xmax - showBox.Xmin) / screenRect.Height;//保存每个像素代表的m数
                maxLength = cachedBox.Ymax - cachedBox.Ymin;
            }

            // Example: a 2000 × 2000 showBox on a 1000 × 800 screen takes the else branch (1 is
            // not above 1.25), so oneP2mm = 2000 / 800 = 2.5. A cachedBox 10000 tall gives 4000
            // pixels, which is not above 4000 but is above 2500, so the level is 3.
            if (maxLength / oneP2mm > 4000) return 4;
            else if (maxLength / oneP2mm > 2500 && maxLength / oneP2mm <= 4000) return 3;
            else if (maxLength / oneP2mm > 1000 && maxLength / oneP2mm <= 2500) return 2;
            else if (maxLength / oneP2mm > 300 && maxLength / oneP2mm <= 1000) return 1;
            else if (maxLength / oneP2mm <= 300) return 0;

            // Reached only when the ratio is NaN, for example when maxLength and oneP2mm are both
            // zero, since every other value matches one of the branches above.
            return 0;
        }

        //获得DataTable示数据源
        public void GetTableExceptProTable(ref List<DataTable> liTables, ref List<string> liCraetText)
        {
            // Reopening swaps in a fresh command, which has no connection yet; the next line
            // attaches it.
            if (this.dbConnection.State == ConnectionState.Broken || this.dbConnection.State == ConnectionState.Closed)
            {
                this.dbConnection.Open();
                this.dbCommand = new SQLiteCommand();

            }
            if (this.dbCommand.Connection == null) this.dbCommand.Connection = this.dbConnection;
             if(this.dbReader != null && !this.dbReader.IsClosed )this.dbReader.Close();
            // Lists every table in the database in name order; the one named by tableName is left
            // out below.
            this.dbCommand.CommandText = "SELECT name  FROM sqlite_master WHERE type = 'table' ORDER BY name;";
            this.dbReader = this.dbCommand.ExecuteReader();
            string strTemp = "";
            // Both output lists are replaced, not appended to, and stay index-aligned:
            // liCraetText[i] is the CREATE statement of liTables[i].
            liTables = new List<DataTable>();
            liCraetText = new List<string>();
            List<string> liTableNames = new List<string>();
            
                while (dbReader.Read())
                {
                    strTemp = this.dbReader.GetValue(0).ToString();
                    if (strTemp != this.tableName)
                        liTableNames.Add(strTemp);
                }
                // All names are collected and the reader closed before any table is read, because
                // the shared dbCommand and dbReader are reused for each table.
                this.dbReader.Close();
               
               //获得要素数据表
               if (liTableNames.Count != 0)
               {
                    foreach (string tableName in liTableNames)
                   {
                       // Each table is copied whole into a DataTable named after it.
                       SQLiteDataAdapter sqlda = new SQLiteDataAdapter("SELECT * From " + tableName, this.dbConnection);
                       DataTable dt = new DataTable();
                       dt.TableName = tableName;
                       sqlda.Fill(dt);
                       sqlda.Dispose();
                       liTables.Add(dt);
                       //获得要素数据表的创建语句
                       if (this.dbReader != null && !dbReader.IsClosed) dbReader.Close();
                       // The CREATE text comes from sqlite_master's sql column through a bound
                       // parameter. Parameters are cleared afterwards so later uses of the shared
                       // dbCommand start empty, and the connection stays open when the method
                       // ends.
                       string sqlStr = "SELECT sql FROM sqlite_master WHERE tbl_name = @tblName and type = 'table';";
                       this.dbCommand.CommandText = sqlStr;
                       this.dbCommand.Parameters.Clear();
                       this.dbCommand.Parameters.AddWithValue("@tblName", tableName);
                       dbReader = this.dbCommand.ExecuteReader();
                       this.dbReader.Read();
                       string ss = this.dbReader.GetValue(0).ToString();

                       this.dbReader.Close();
                       this.dbCommand.Parameters.Clear();

                       liCraetText.Add(ss);
                   }

               }
        }

        //新建SQLite数据表
        public void AddCustermizeTable(List<DataTable> liDTs, List<string> liCreateText)
        {
            if (this.dbConnection.State == ConnectionState.Broken || this.dbConnection.State == ConnectionState.Closed)
            {
                this.dbConnection.Open();
                this.dbCommand = new SQLiteCommand();
            }
            if (this.dbCommand.Connection == null) this.dbCommand.Connection = this.dbConnection;

            if(this.dbReader!=null && !this.dbReader.IsClosed)this.dbReader.Close();
            string strTemp = "";
            
                //创建sqlite中的表
                for (int i = 0; i < liDTs.Count; i++)
                {
                    // Each table gets its own transaction: its CREATE statement runs, every row is
                    // written, then it commits. liCreateText needs an entry at each DataTable's
                    // index, and a failing statement throws out of the method with that table's
                    // transaction uncommitted.
                    sqlTransaction = this.dbConnection.BeginTransaction();

                    this.dbCommand.CommandText = liCreateText[i];
                    this.dbCommand.ExecuteNonQuery();

                    //插入数据
                    for(int j=0;j<liDTs[i].Rows.Count;j++)
                    {
                        strTemp = "";
                        // One placeholder per column. Example: a three-column table T gives
                        // REPLACE INTO T VALUES(@p0,@p1,@p2); and under REPLACE a row that clashes
                        // with an existing key takes its place.
                        strTemp = "REPLACE INTO " + liDTs[i].TableName + " VALUES(@p0";
                        this.dbCommand.Parameters.Clear();
                        // Column 0 is bound with its original value, while every other column is
                        // bound as its ToString() text.
                        this.dbCommand.Parameters.AddWithValue("@p0", liDTs[i].Rows[j][0]);

                        for (int k = 1; k < liDTs[i].Columns.Count; k++)
                        {
                            strTemp = strTemp + ",@p" + k;
                            this.dbCommand.Parameters.AddWithValue("@p" + k, liDTs[i].Rows[j][k].ToString());
                        }
                        strTemp += ");";

                        this.dbCommand.CommandText = strTemp;
                        this.dbCommand.ExecuteNonQuery();
                    }
                    this.dbCommand.Parameters.Clear();

                    sqlTransaction.Commit();
                   
                }
                // The connection is closed once all tables are written, unlike
                // GetTableExceptProTable, which leaves it open.
                this.dbConnection.Close();

        }
        //读取公里网格的最大图外框
        private void LoadEdgeBoxes()
        { 
            // Loads one EdgeBox per row of serachindex, the table WriteLayer fills in the layer's
            // .prop database. Columns 0–3 are read as Xmin, Ymin, Xmax, Ymax and must hold
            // floating-point values for the double casts to succeed.
            this.edgeBoxes = new List<EdgeBox>(BoundSlotCount);
            if(this.dbCommand == null) this.dbCommand = new SQLiteCommand();
           
            // A connection on basePath + ".prop" is created only when none exists; an existing one
            // is reopened if closed or broken.
            if (this.dbConnection == null)
            {
                this.dbConnection = new SQLiteConnection();
                this.dbConnection.ConnectionString = "Data Source=" + basePath + ".prop; Version=3;New=False;Compress=True;Pooling=True;Max Pool Size=100";
                this.dbConnection.Open();
            }
            if(this.dbConnection.State == ConnectionState.Broken || this.dbConnection.State == ConnectionState.Closed) 
                this.dbConnection.Open();
            if (this.dbCommand.Connection != this.dbConnection) this.dbCommand.Connection = this.dbConnection;
             if(this.dbReader!=null && !this.dbReader.IsClosed)this.dbReader.Close();
            //读取公里网表          
            string sqlStr = "select * from serachindex";
            this.dbCommand.CommandText = sqlStr;
            // A local reader is used here instead of the shared dbReader, and the connection is
            // closed once all rows are read.
            SQLiteDataReader boxReader = this.dbCommand.ExecuteReader();
            EdgeBox eR;
            while (boxReader.Read())
            {
                eR = new EdgeBox();
                eR.Xmin = (double)boxReader.GetValue(0);
                eR.Ymin = (double)boxReader.GetValue(1);
                eR.Xmax = (double)boxReader.GetValue(2);
                eR.Ymax = (double)boxReader.GetValue(3);
                this.edgeBoxes.Add(eR);
            }
            boxReader.Close();

            this.dbConnection.Close();

        }

        /// <summary>
        /// Maps each FieldType to its stored label; any value without a case gets the same label as
        /// Text.
        /// </summary>
        private string FieldTypeToSql(FieldType x)
       {
           if (x == FieldType.Date) return "数据/日期";
           else if (x == FieldType.Double) return "数据/双精度";
           else if (x == FieldType.Integer) return "数据/长整数";
           else if (x == FieldType.Menu) return "字典/菜单";
           else if (x == FieldType.Text) return "数据/字符串";
           else if (x == FieldType.Time) return "数据/时间";
           return "数据/字符串";
       }
        /// <summary>
        /// Reverses FieldTypeToSql. Any unrecognized string yields Text, and Menu's label has no
        /// case here, so Menu reads back as Text.
        /// </summary>
        private FieldType ParseFieldType(string x)
       {
           if(x == "数据/日期") return FieldType.Date;
           else if(x == "数据/双精度") return FieldType.Double;
           else if(x == "数据/长整数") return FieldType.Integer;
           else if(x == "数据/字符串") return FieldType.Text;
           else if(x == "数据/时间") return FieldType.Time;
           return FieldType.Text;
       }

        //启动数据库更新事务
        public void StartTransaction()
        {
            // Makes sure a command and an open connection exist, then begins a transaction and
            // sets inTransaction; EndTransaction commits it.
            if (this.dbCommand == null) this.dbCommand = new SQLiteCommand();

            if (this.dbConnection == null)
            {
                this.dbConnection = new SQLiteConnection();
                this.dbConnection.ConnectionString = "Data Source=" + basePath + "; Version=3;New=False;Compress=True;Pooling=True;Max Pool Size=100";
                this.dbConnection.Open();
            }
            if (this.dbConnection.State == ConnectionState.Broken || this.dbConnection.State == ConnectionState.Closed)
            {
                this.dbConnection.Open();
                this.dbCommand = new SQLiteCommand();

            }
            this.sqlTransaction = this.dbConnection.BeginTransaction();
            this.inTransaction = true;
        }

        //完成数据库的数据更新
        public void EndTransaction()
        {
            try
            {
                // The commit comes first. The connection is closed next, and the header bounds are
                // written only for ReadWrite files. Ending with no transaction open changes
                // nothing. A failed commit is rolled back and its failure goes on to the caller.
                this.sqlTransaction.Commit();
                this.dbConnection.Close();
                if (this.myLayerType == CoordFileType.ReadWrite)
                    this.WriteHeaderBounds();
                 this.inTransaction = false;
            }
            catch
            { 
                if (!this.inTransaction) return;
                this.inTransaction = false;
                if (this.sqlTransaction.Connection != null) this.sqlTransaction.Rollback();
                throw;
            }
        }

        //根据矢量文件ID编号和矢量要素属性信息，拼接出矢量要素的属性
        public void FillDataTableByAppointField(int fileIndex, ref DataTable needFillTable)
        {
            // Every exception is swallowed. On failure needFillTable keeps whatever it held when
            // the error occurred, possibly the new empty table, and the caller gets no sign of the
            // error.
            try
            {
                if (this.dbConnection.State == ConnectionState.Broken || this.dbConnection.State == ConnectionState.Closed)
                {
                    dbConnection.Open();
                    dbCommand = new SQLiteCommand();
                }
                if (this.dbCommand.Connection == null) this.dbCommand.Connection = this.dbConnection;
                string sql = "";
                // The column named by tableName serves as the feature ID and is aliased FID. The
                // table read is fieldNames[fileIndex], so fileIndex must be a valid index into
                // fieldNames.
                sql = "SELECT " + tableName + " as FID,ShowGeo as ShowGeo from "
                    + fieldNames[fileIndex];
                if (this.dbReader != null && !this.dbReader.IsClosed) dbReader.Close();
                this.dbCommand.CommandText = sql;
                SQLiteDataAdapter da = new SQLiteDataAdapter(dbCommand);
                needFillTable = new DataTable();
                da.Fill(needFillTable); 
                dbReader.Close();
                dbConnection.Close();
            }
            catch(System.Exception)
            {
            }
        }

        //根据SQL语句获得数据表信息
        public DataTable FillDataTable(string sql)
        {
            // Failures are handled at two levels. A failing query leaves an empty or partly filled
            // table that is still returned, while errors before the fill, such as opening the
            // connection, return null. The connection is left open.
            try
            {
                if (this.dbConnection.State == ConnectionState.Broken || this.dbConnection.State == ConnectionState.Closed)
                {
                    dbConnection.Open();
                    dbCommand = new SQLiteCommand();
                }
                if (this.dbCommand.Connection == null) this.dbCommand.Connection = this.dbConnection;
                if (this.dbReader != null && !this.dbReader.IsClosed) dbReader.Close();
                this.dbCommand.CommandText = sql;
                SQLiteDataAdapter da = new SQLiteDataAdapter(dbCommand);
                DataTable needFillTable = new DataTable();
                try
                {
                    da.Fill(needFillTable);
                }
                catch
                { }
                da.Dispose();
                return needFillTable;
            }
            catch (System.Exception)
            {
                
            }
            return null;
        }

        //获得相应的数据表信息
        public DataTable FillDataTable(bool withID,bool withAL)
        {
            // Any error, including an empty fieldNames list, returns null.
            try
            {
                if (this.dbConnection.State == ConnectionState.Broken || this.dbConnection.State == ConnectionState.Closed)
                {
                    dbConnection.Open();
                    dbCommand = new SQLiteCommand();
                }
                if (this.dbCommand.Connection == null) this.dbCommand.Connection = this.dbConnection;
                string sql = "";

                sql = "";
                //获得带ShowGeo属性的矢量要素表
                if (withID && withAL != false) sql = "SELECT " + tableName + " as FID, ShowGeo as ShowGeo from "
                    + fieldNames[0];
                else if (withID)//只带ID数据表
                {
                    // Example: with fieldNames {A, B} and tableName id, the query is SELECT id as
                    // FID from A UNION select id from A UNION select id from B order by FID; UNION
                    // drops duplicate IDs, including those from A listed twice.
                    sql = "SELECT " + tableName + " as FID from " + fieldNames[0];
                    foreach (string str in fieldNames)
                    {
                        sql += " UNION select " + tableName + " from " + str;
                    }
                    sql += " order by FID";
                }
                else//不带ID和ShowGeo属性
                {
                    // Example: fieldNames {A, B} give select ShowGeo, id from A UNION select
                    // ShowGeo, id from B order by id, with tableName id.
                    foreach (string str in fieldNames) sql += (sql.Length == 0 ? "" : " UNION ") + "select ShowGeo, " + tableName + " from " + str;
                    sql += " order by " + tableName;
                    // The inner query joins all attribute tables and is wrapped in this outer
                    // SELECT.
                    sql = "SELECT DISTINCT ShowGeo, " + tableName + " from (" + sql + ")";

                }



                if (this.dbReader != null && !this.dbReader.IsClosed) dbReader.Close();
                this.dbCommand.CommandText = sql;
                SQLiteDataAdapter da = new SQLiteDataAdapter(dbCommand);
                DataTable needFillTable = new DataTable();
                da.Fill(needFillTable);
                da.Dispose();

                return needFillTable;
            }
            catch (System.Exception)
            {
                return null;
            }
        }
    }
}
