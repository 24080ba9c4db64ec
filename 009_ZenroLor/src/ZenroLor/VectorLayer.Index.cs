/*
 * Builds and reads a five-level grid index for a vector layer. WriteLayer writes the field table
 * to the data file and stores the level boxes in SQLite. It then reserves a 108-byte index header,
 * reorders each level's temporary shape file by a fixed cell order through RewriteLevel, appends
 * the shape data to the data file, and fills the header through WriteLevelAddresses and
 * WriteCellShapeIds. OpenLayer reads the field table back and opens the index; LoadTileState loads
 * one level's address table and cell lists. RefreshView picks a level for the view, rotates three
 * tile lists and collects the shapes whose cells meet the view through CollectTileShapes. The
 * writer numbers levels 4 (one cell) down to 0 (256 cells), while header slots and the reader's
 * Flags count the other way, so slot = 4 - level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZenroLor
{
    /// <summary>
    /// 向量数据IO
    /// </summary>
    public partial class VectorLayer
    {
        #region 私有方法

        /// <summary>
        /// Must run after the level streams, cellAddresses, blockIndexLists and edgeBoxes are
        /// filled, since it consumes and clears them. The index header is 27 uints: bytes 0–59 hold
        /// five 12-byte level slots (address table start, address table length, shape data length),
        /// bytes 60–99 hold five 8-byte cell-list slots (start, length), and bytes 100–107 hold the
        /// start and length of the primary address table.
        /// </summary>
        private void WriteLayer()
        {
            // Field table: entity count, field count, then for each field a space-padded name, its
            // length and its type code; OpenLayer reads the names back with the same 50-byte rule.
            dataWriter.Write(entityCount2);//整数类型-4字节
            dataWriter.Write(fieldNames.Count);//字段总数-4字节
            for (int T = 0; T < fieldNames.Count; T++)
            {
                string fieldname = fieldNames[T];
                // Pads with spaces until the name takes at least 50 bytes in Encoding.Default; a
                // name already that long is written unchanged.
                while (System.Text.Encoding.Default.GetByteCount(fieldname) < 50)
                {
                    fieldname = fieldname + "\x20";
                }
                dataWriter.Write(fieldname.ToCharArray());
                dataWriter.Write(fieldLengths[T]);//整数类型-4
                dataWriter.Write((byte)fieldTypes[T]);
            }
            // A new command is made only when the connection had to be opened; the check below
            // attaches it to the connection in that case, and also when an existing command has
            // none.
            if (dbConnection.State == System.Data.ConnectionState.Broken || dbConnection.State == System.Data.ConnectionState.Closed)
            {
                dbConnection.Open();
                dbCommand = new System.Data.SQLite.SQLiteCommand();
            }
            if (dbCommand.Connection == null)
                dbCommand.Connection = dbConnection;
            if (dbReader != null && dbReader.IsClosed == false)
            {
                dbReader.Close();
            }
            int nn = 0;
            // Reverse works in place, so edgeBoxes stays reversed after this call; conid numbers
            // the rows 0, 1, 2 and on in that reversed order.
            edgeBoxes.Reverse();
            foreach (EdgeBox fh in edgeBoxes)
            {
                dbCommand.CommandText = "insert into serachindex(conid,Xmin,Ymin,Xmax,Ymax) values(@conid,@xmin,@ymin,@xmax,@ymax)";
                dbCommand.Parameters.Clear();
                dbCommand.Parameters.AddWithValue("@conid", nn);
                dbCommand.Parameters.AddWithValue("@xmin", fh.Xmin);
                dbCommand.Parameters.AddWithValue("@ymin", fh.Ymin);
                dbCommand.Parameters.AddWithValue("@xmax", fh.Xmax);
                dbCommand.Parameters.AddWithValue("@ymax", fh.Ymax);
                dbCommand.ExecuteNonQuery();
                nn++;
            }
            // Reserves the 108-byte header as zeros; the loops below, WriteLevelAddresses and
            // WriteCellShapeIds seek back and overwrite these slots.
            indexWriter.Write((uint)0);
            indexWriter.Write((uint)0);
            indexWriter.Write((uint)0);
            indexWriter.Write((uint)0);
            indexWriter.Write((uint)0);
            indexWriter.Write((uint)0);
            indexWriter.Write((uint)0);
            indexWriter.Write((uint)0);
            indexWriter.Write((uint)0);
            indexWriter.Write((uint)0);
            indexWriter.Write((uint)0);
            indexWriter.Write((uint)0);
            indexWriter.Write((uint)0);
            indexWriter.Write((uint)0);
            indexWriter.Write((uint)0);
            indexWriter.Write((uint)0);
            indexWriter.Write((uint)0);
            indexWriter.Write((uint)0);
            indexWriter.Write((uint)0);
            indexWriter.Write((uint)0);
            indexWriter.Write((uint)0);
            indexWriter.Write((uint)0);
            indexWriter.Write((uint)0);
            indexWriter.Write((uint)0);
            indexWriter.Write((uint)0);
            indexWriter.Write((uint)0);
            indexWriter.Write((uint)0);
            // RewriteLevel replaces cellAddresses[level] with a new list, so only the level-0 call
            // returns the old level-0 list, rewritten in place to map each original record id to
            // its offset in the reordered file.
            List<uint> primaryaddress = cellAddresses[0];
            // Levels 4 to 1 are reordered before level 0, so cellAddresses[0] is still the
            // original list when the level-0 call captures it.
            for (int T = 4; T >= 0; T--)
            {
                if (T == 0)//再次排序，排序那一级
                {
                    primaryaddress = RewriteLevel(levelStreams[T], T, blockIndexLists[T]);
                }
                else
                {
                    RewriteLevel(levelStreams[T], T, blockIndexLists[T]);
                }
            }
            for (int T = 4; T >= 0; T--)
            {
                // Slot 4 - T, third uint: the byte length of this level's shape data, which
                // LoadTileState reads back into Id. Example: T = 4 writes at byte 8, T = 0 at byte
                // 56.
                indexStream.Seek(12 * (4 - T) + 8, System.IO.SeekOrigin.Begin);
                indexWriter.Write((uint)levelStreams[T].Length);//写入要素部分长度
                // Offsets in the level stream start at 0, so adding the data file position where
                // this copy begins turns them into data file offsets.
                uint startpoint = (uint)dataWriter.BaseStream.Position;
                //合并要素部分
                levelStreams[T].Seek(0, System.IO.SeekOrigin.Begin);
                System.IO.BinaryReader r = new System.IO.BinaryReader(levelStreams[T]);
                uint n = 0;
                // Copies in chunks of at most 102,400 bytes until the stream is exhausted.
                while ((n = (uint)(r.BaseStream.Length - r.BaseStream.Position)) > 0)
                {
                    if (n >= 1024 * 100)
                        dataWriter.Write(r.ReadBytes(1024 * 100));
                    else
                        dataWriter.Write(r.ReadBytes((int)n));
                }
                for (int i = 0; i < cellAddresses[T].Count; i++)
                {
                    cellAddresses[T][i] = cellAddresses[T][i] + startpoint;
                }
                // The primary list is a separate list from the new cellAddresses[0], so it needs
                // its own shift.
                if (T == 0)
                {
                    for (int i = 0; i < primaryaddress.Count; i++)
                    {
                        primaryaddress[i] = primaryaddress[i] + startpoint;
                    }
                }
                //释放形状存储空间,删除临时形状文件
                string fileName = levelStreams[T].Name;
                // After RewriteLevel, levelStreams[T] is the .tmp file it made, so it is that file
                // which is deleted.
                levelWriters[T].Close();
                r.Close();
                levelStreams[T].Close();
                System.IO.File.Delete(fileName);
            }
            dataWriter.Flush();
            //写入索引
            WriteLevelAddresses(primaryaddress);
            WriteCellShapeIds();
            indexWriter.Flush();
            // Releases the build buffers once everything is written.
            scratchIds = null;
            rawBlocks = null;
            GC.Collect();
        }

        /// <summary>
        /// Copies a level's records into a new .tmp file in the cell order of GetCellOrder, so
        /// records of neighbouring cells end up close together, and builds new cell lists that use
        /// the new record numbers. A record listed in several cells is copied once, the first time
        /// one of its cells is reached; validid counts copied records from 0. On return the .tmp
        /// file replaces levelStreams[level] and levelWriters[level] and the old file is deleted;
        /// the returned list is cellAddresses[0] as it stood on entry.
        /// </summary>
        private List<uint> RewriteLevel(System.IO.FileStream levelStream, int level, List<int>[] groupIndex)
        {
            string tempname1 = levelStream.Name;
            System.IO.BinaryReader levelReader = new System.IO.BinaryReader(levelStream);
            string tempname = levelStream.Name + ".tmp";
            System.IO.FileStream tempStream = new System.IO.FileStream(tempname, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            System.IO.BinaryWriter tempWriter = new System.IO.BinaryWriter(tempStream, Encoding.Default);
            List<int>[] newindex = new List<int>[groupIndex.Length];
            for (int i = 0; i < newindex.Length; i++)
            {
                newindex[i] = new List<int>();
            }
            List<uint> newaddress = new List<uint>();
            List<uint> primaryaddress = cellAddresses[0];
            // Indexed by original record id and sized by the level's address count, so each id in
            // groupIndex must be below that count.
            byte[] copied = new byte[cellAddresses[level].Count];//要素是否已经在新文件里了
            int validid = 0;
            for (int i = 0; i < groupIndex.Length; i++)
            {
                // i walks the cell order; index is the grid cell at that position. Example at
                // level 3 (four cells): i = 2 gives cell 3, i = 3 gives cell 2.
                int index = GetCellOrder(level, i);
                if (groupIndex[index] != null)
                {
                    for (int j = 0; j < groupIndex[index].Count; j++)
                    {
                        int recordid = groupIndex[index][j];
                        if (copied[recordid] == 0)//跳过重复的记录
                        {
                            // Runs before validid is incremented, so every cell holding this
                            // record gets the record's new number.
                            AddShapeToCells(groupIndex, ref newindex, 4 - level, validid, recordid);
                            validid++;
                            levelReader.BaseStream.Seek(cellAddresses[level][recordid], System.IO.SeekOrigin.Begin);
                            newaddress.Add((uint)tempWriter.BaseStream.Position);
                            // Only for level 0 is the original-id to new-offset map updated;
                            // WriteLayer ignores the returned list for the other levels.
                            if (level == 0)
                                primaryaddress[recordid] = (uint)tempWriter.BaseStream.Position;
                            // Line and polygon records begin with a uint length that counts its
                            // own 4 bytes, so length - 4 bytes follow; point records are a fixed
                            // 24 bytes.
                            if (shapeKind != ShapeType.Point)
                            {
                                UInt32 contenLen = levelReader.ReadUInt32();
                                tempWriter.Write(contenLen);
                                tempWriter.Write(levelReader.ReadBytes((int)contenLen - 4));//写入全部属性
                            }
                            else
                                tempWriter.Write(levelReader.ReadBytes(24));
                            copied[recordid] = 1;
                        }
                    }
                }
            }
            // From here cellAddresses[level][k] is the offset of new record k, matching the ids
            // held in newindex.
            cellAddresses[level] = newaddress;
            blockIndexLists[level] = newindex;
            levelReader.Close();
            levelStream.Close();
            System.IO.File.Delete(tempname1);
            tempWriter.Close();
            tempStream.Close();
            // tempStream.Name still holds the .tmp path after Close; the file is reopened
            // read-write so WriteLayer can copy it out and delete it.
            levelStreams[level] = new System.IO.FileStream(tempStream.Name, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite);
            levelWriters[level] = new System.IO.BinaryWriter(levelStreams[level], Encoding.Default);
            return primaryaddress;
        }
        /// <summary>
        /// Scans every cell of the old lists for recorid, so the cost grows with the number of
        /// cells times their lengths. Each cell that holds it receives validid in newIndex at the
        /// position GetInverseCellOrder gives for that cell; nextLevel must be in the reversed
        /// numbering, which RewriteLevel supplies as 4 - level. Null cells are skipped.
        /// </summary>
        private void AddShapeToCells(List<int>[] groupIndex, ref List<int>[] newIndex, int nextLevel, int validid, int recorid)
        {
            for (int i = 0; i < groupIndex.Length; i++)//查找这个新的FID属于原index的i编号
            {
                if (groupIndex[i] == null) continue;
                if (groupIndex[i].Contains(recorid))
                {
                    int tarindex = GetInverseCellOrder(nextLevel, i);
                    newIndex[tarindex].Add(validid);
                }
            }
        }

        /// <summary>
        /// Maps a position in a fixed cell order to a grid cell index, in the writer's level
        /// numbering: level 4 has one cell, 3 has 4, 2 has 16, 1 has 64, and any other value uses
        /// the 256-entry table. id must be below the level's cell count or the array access throws.
        /// Example at level 2: positions 2, 3, 4 give cells 5, 4, 8.
        /// </summary>
        private int GetCellOrder(int currentlevel, int id)
        {
            if (currentlevel == 4) return 0;
            if (currentlevel == 3)
            {
                byte[] level3 = new byte[] { 0, 1, 3, 2 };
                return level3[id];
            }
            if (currentlevel == 2)
            {
                byte[] level2 = new byte[] { 0, 1, 5, 4, 8, 12, 13, 9, 10, 14, 15, 11, 7, 6, 2, 3 };
                return level2[id];
            }
            if (currentlevel == 1)
            {
                byte[] level1 = new byte[]
                {
                0, 1, 9, 8, 16, 24, 25, 17, 18, 26, 27, 19, 11, 10, 2,
                3, 4, 12, 13, 5, 6, 7, 15, 14, 22, 23, 31, 30, 29, 21, 20, 28,
                36, 44, 45, 37, 38, 39, 47, 46, 54, 55, 63, 62, 61, 53, 52,
                60, 59, 58, 50, 51, 43, 35, 34, 42, 41, 33, 32, 40, 48,
                49, 57, 56
                };
                return level1[id];
            }
            else
            {
                byte[] level0 = new byte[]{
                0, 1, 17, 16, 32, 48, 49, 33, 34, 50, 51, 35, 19, 18, 2,
                3,
                4, 20, 21, 5, 6, 7, 23, 22, 38, 39, 55, 54, 53, 37, 36,
                52,
                68, 84, 85, 69, 70, 71, 87, 86, 102, 103, 119, 118,
                117, 101, 100, 116, 115, 114, 98, 99, 83, 67, 66,
                82,
                81, 65, 64, 80, 96, 97, 113, 112, 128, 144, 145,
                129, 130, 131, 147, 146, 162, 163, 179, 178,
                177, 161, 160, 176, 192, 193, 209, 208, 224, 240,
                241, 225, 226, 242, 243, 227, 211, 210, 194, 195,
                196, 197, 213, 212, 228, 244, 245, 229, 230, 246,
                247, 231, 215, 214, 198, 199, 183, 167, 166, 182,
                181, 180, 164, 165, 149, 148, 132, 133, 134, 150,
                151, 135, 136, 152, 153, 137, 138, 139, 155, 154,
                170, 171, 187, 186, 185, 169, 168, 184, 200, 201, 217,
                216,
                232, 248, 249, 233, 234, 250, 251, 235, 219, 218,
                202, 203, 204, 205, 221, 220, 236, 252, 253, 237,
                238, 254, 255, 239, 223, 222, 206, 207, 191, 175,
                174, 190, 189, 188, 172, 173, 157, 156, 140, 141,
                142, 158, 159, 143, 127, 126, 110, 111, 95, 79,
                78, 94, 93, 77, 76, 92, 108, 109, 125, 124, 123,
                107, 106, 122, 121, 120, 104, 105, 89, 88, 72,
                73, 74, 90, 91, 75, 59, 43, 42, 58, 57, 56, 40,
                41, 25, 24, 8, 9, 10, 26, 27, 11, 12, 13, 29, 28,
                44, 60, 61, 45, 46, 62, 63, 47, 31, 30, 14, 15
                };
                return level0[id];
            }
        }

        /// <summary>
        /// Maps in the opposite direction to GetCellOrder, but uses reversed level numbering: 0 is
        /// the single cell and 4 has 256 entries. Callers must pass the level in that numbering.
        /// Each table is the exact inverse of GetCellOrder's, so every cell has its own slot.
        /// </summary>
        private int GetInverseCellOrder(int currentlevel, int id)
        {
            if (currentlevel == 0) return 0;
            if (currentlevel == 1)
            {
                byte[] level1 = new byte[] { 0, 1, 3, 2 };
                return level1[id];
            }
            if (currentlevel == 2)
            {
                // Example: grid cell 6 maps to slot 13, and GetCellOrder at level 2 maps position
                // 13 back to cell 6.
                byte[] level2 = new byte[] { 0, 1, 14, 15, 3, 2, 13, 12, 4, 7, 8, 11, 5, 6, 9, 10 };
                return level2[id];
            }
            if (currentlevel == 3)
            {
                byte[] level3 = new byte[]
                {
                0, 1, 14, 15, 16, 19, 20, 21, 3, 2, 13, 12, 17, 18, 23,
                22, 4, 7, 8, 11, 30, 29, 24, 25, 5, 6, 9, 10, 31, 28, 27,
                26, 58, 57, 54, 53, 32, 35, 36, 37, 59, 56, 55, 52, 33,
                34, 39, 38, 60, 61, 50, 51, 46, 45, 40, 41, 63, 62,
                49, 48, 47, 44, 43, 42
                };
                return level3[id];
            }
            else
            {
                byte[] level4 = new byte[]
                {0, 1, 14, 15, 16, 19, 20, 21, 234, 235, 236, 239, 240, 241, 254,
                255, 3, 2, 13, 12, 17, 18, 23, 22, 233, 232, 237, 238,
                243, 242, 253, 252, 4, 7, 8, 11, 30, 29, 24, 25, 230,
                231, 226, 225, 244, 247, 248, 251, 5, 6, 9, 10, 31, 28,
                27, 26, 229, 228, 227, 224, 245, 246, 249, 250, 58, 57,
                54, 53, 32, 35, 36, 37, 218, 219, 220, 223, 202, 201,
                198, 197, 59, 56, 55, 52, 33, 34, 39, 38, 217, 216, 221,
                222, 203, 200, 199, 196, 60, 61, 50, 51, 46, 45, 40,
                41, 214, 215, 210, 209, 204, 205, 194, 195, 63, 62, 49,
                48, 47, 44, 43, 42, 213, 212, 211, 208, 207, 206, 193, 192,
                64, 67, 68, 69, 122, 123, 124, 127, 128, 131, 132, 133,
                186, 187, 188, 191, 65, 66, 71, 70, 121, 120, 125, 126,
                129, 130, 135, 134, 185, 184, 189, 190, 78, 77, 72, 73,
                118, 119, 114, 113, 142, 141, 136, 137, 182, 183, 178,
                177, 79, 76, 75, 74, 117, 116, 115, 112, 143, 140, 139,
                138, 181, 180, 179, 176, 80, 81, 94, 95, 96, 97, 110,
                111, 144, 145, 158, 159, 160, 161, 174, 175, 83, 82,
                93, 92, 99, 98, 109, 108, 147, 146, 157, 156, 163, 162,
                173, 172, 84, 87, 88, 91, 100, 103, 104, 107, 148, 151,
                152, 155, 164, 167, 168, 171, 85, 86, 89, 90, 101, 102,
                105, 106, 149, 150, 153, 154, 165, 166, 169, 170 };
                return level4[id];
            }
        }
        /// <summary>
        /// 写入各级要素地址表，以及第一级排序后的记录地址
        /// </summary>
        /// <param name="primaryAddress"></param>
        private void WriteLevelAddresses(List<uint> primaryAddress)
        {
            indexStream.Seek(0, System.IO.SeekOrigin.End);
            uint con_startpoi = (uint)indexStream.Length;
            int levelcount = cellAddresses.Count;
            for (int i = levelcount - 1; i >= 0; i--)
            {
                indexWriter.Write(cellAddresses[i].Count);
                for (int j = 0; j < cellAddresses[i].Count; j++)
                {
                    uint m = cellAddresses[i][j];
                    indexWriter.Write(m);
                }
                // Patching the header moves the position, so the stream is sent back to its end
                // before the next block is appended.
                indexStream.Seek(12 * (levelcount - 1 - i), System.IO.SeekOrigin.Begin);
                indexWriter.Write(con_startpoi);//写入当前层信息
                indexWriter.Write((uint)(indexStream.Length - con_startpoi));
                indexStream.Seek(0, System.IO.SeekOrigin.End);
                con_startpoi = (uint)indexStream.Length;
            }
            // cellAddresses is emptied here, so this runs once, after WriteLayer has shifted the
            // addresses to data file offsets.
            cellAddresses.Clear();
            long dd = indexStream.Position;
            foreach (uint m in primaryAddress)
            {
                indexWriter.Write(m);
            }
            indexStream.Seek(100, System.IO.SeekOrigin.Begin);
            indexWriter.Write((uint)dd);//写一级位置
            indexWriter.Write((uint)(indexStream.Length - dd));//写一级长度
            indexStream.Seek(0, System.IO.SeekOrigin.End);
        }

        /// <summary>
        /// Appends each level's cell lists as the cell count, then for each cell its id count and
        /// ids, which are the new record numbers from RewriteLevel. The start and length go into
        /// the 8-byte slot at levelcount * 12 + 8 * (levelcount - 1 - i); with five levels, level 4
        /// lands at byte 60 and level 0 at byte 92, matching LoadTileState's 60 + Flags * 8. A null
        /// cell is written as an empty list.
        /// </summary>
        private void WriteCellShapeIds()
        {
            int levelcount = blockIndexLists.Count;
            for (int i = levelcount - 1; i >= 0; i--)
            {
                uint startPos = (uint)indexStream.Position;
                indexWriter.Write(blockIndexLists[i].Length);
                for (int j = 0; j < blockIndexLists[i].Length; j++)
                {
                    if (blockIndexLists[i][j] == null) blockIndexLists[i][j] = new List<int>();
                    int count = blockIndexLists[i][j].Count;
                    indexWriter.Write(count);
                    for (int k = 0; k < count; k++)
                        indexWriter.Write(blockIndexLists[i][j][k]);
                }
                indexStream.Seek(levelcount * 12 + 2 * (levelcount - 1 - i) * 4, System.IO.SeekOrigin.Begin);//跳到网格结束处
                indexWriter.Write(startPos);//写入当前层网格映射开始处
                indexWriter.Write((uint)(indexStream.Length - startPos));//写入当前层网格映射字节数
                indexStream.Seek(0, System.IO.SeekOrigin.End);//跳到文件末尾
            }
            blockIndexLists.Clear();
        }
        /// <summary>
        /// Opens a layer read-only; the index is the file with the same name and the extension dbf,
        /// which must exist. The last three characters of Path are replaced, so x.abc becomes
        /// x.dbf. Byte 3 of the data header gives the shape kind (1 point, 2 line, 3 polygon; any
        /// other value leaves shapeKind as it was). Bytes 4 and 8 give the entity and field counts,
        /// and the field table follows.
        /// </summary>
        private void OpenLayer(string Path)
        {
            //打开属性，用于创建属性要素部分
            string dbfpath = Path.Remove(Path.Length - 3, 3) + "dbf";
            if (System.IO.File.Exists(dbfpath) == false) throw new Exception("属性数据不存在！");
            myLayerType = CoordFileType.ReadOnly;
            // 255 is outside the slots 0 to 4 the header holds, so the first RefreshView to get a
            // real level sees a change, takes the branch that makes all three tile lists new, and
            // loads the tile state.
            boundHeader.Flags = 255;
            dataStream = new System.IO.FileStream(Path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            dataReader = new System.IO.BinaryReader(dataStream, System.Text.Encoding.Default);
            baseFileName = System.IO.Path.GetFileNameWithoutExtension(Path);
            byte[] header = dataReader.ReadBytes(12);
            if (header[3] == 1) shapeKind = ShapeType.Point;
            else if (header[3] == 2) shapeKind = ShapeType.PolyLine;
            else if (header[3] == 3) shapeKind = ShapeType.Polygon;
            entityCount2 = BitConverter.ToInt32(header, 4);
            int fieldNums = BitConverter.ToInt32(header, 8);
            String fieldName = "";
            byte FieldType1 = 0;
            for (int T = 0; T < fieldNums; T++)//整数类型-4字节
            {
                fieldName = "";
                // Reads one char at a time until the name takes at least 50 bytes, mirroring the
                // padding WriteLayer applies; trailing spaces are trimmed afterwards.
                while (System.Text.Encoding.Default.GetByteCount(fieldName) < 50)  //为每个名字分配空间字符串长度固定50，读完方案基于字符串长度
                {
                    fieldName += dataReader.ReadChar();                            //读字符串
                }
                fieldNames.Add(fieldName.Trim('\x20'));
                fieldLengths.Add(dataReader.ReadInt32());                                 //读字段长度-4字节
                FieldType1 = dataReader.ReadByte();
                // Type codes outside 1 to 8 add no entry, which leaves fieldTypes shorter than
                // fieldNames.
                // WriteLayer stores (byte)FieldType, so the code is the FieldType itself.
                if (FieldType1 >= 1 && FieldType1 <= 8) fieldTypes.Add((FieldType)FieldType1);
            }
            LoadEdgeBoxes();
            // WriteLayer stores the level boxes from level 4 down, so the last row is level 0: the
            // layer box the grid cells were cut from.
            cachedBox = edgeBoxes[4];
            indexStream = new System.IO.FileStream(dbfpath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            indexReader = new System.IO.BinaryReader(indexStream, System.Text.Encoding.Default);
        }
        /// <summary>
        /// 读索引文件设置开始读(此时读未来的数据)的位置
        /// </summary>
        /// <param name="level"></param>
        private void LoadTileState(ref PartIndexing.PartIndexData level)
        {
            indexReader.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
            byte[] data = indexReader.ReadBytes(100);
            int D0 = 12 * level.Flags;
            int index = 0;
            uint a1address = BitConverter.ToUInt32(data, D0);
            uint a1lenth = BitConverter.ToUInt32(data, D0 + 4);
            level.Id = (int)BitConverter.ToUInt32(data, D0 + 8);
            uint gridstartaddress = BitConverter.ToUInt32(data, 60 + level.Flags * 8);
            uint gridlenth = BitConverter.ToUInt32(data, 60 + level.Flags * 8 + 4);
            data = ReadIndexBlock(a1address, a1lenth);
            int count = BitConverter.ToInt32(data, index);
            index += 4;
            // Indices[k] becomes the data file offset of record k at this level, the numbering the
            // cell lists use.
            CheckIndexCount(count, data.Length - index);
            level.Indices = new List<uint>();
            for (int i = 0; i < count; i++)
            {
                level.Indices.Add(BitConverter.ToUInt32(data, index));//存储源文件的形状位置 
                index += 4;
            }
            data = ReadIndexBlock(gridstartaddress, gridlenth);
            level.Rows = new List<int[]>();
            index = 0;
            int count2 = BitConverter.ToInt32(data, index);
            index += 4;
            CheckIndexCount(count2, data.Length - index);
            for (int i = 0; i < count2; i++)
            {
                int count3 = BitConverter.ToInt32(data, index);
                index += 4;
                CheckIndexCount(count3, data.Length - index);
                // Rows is in slot order, the order GetInverseCellOrder maps grid cells to.
                level.Rows.Add(new int[count3]);
                for (int j = 0; j < count3; j++)
                {
                    int shapeId = BitConverter.ToInt32(data, index);
                    // Ids are record numbers and must index Indices, so each must be below its
                    // count.
                    if (shapeId < 0 || shapeId >= count) throw new System.IO.InvalidDataException("索引文件已损坏！");
                    level.Rows[i][j] = shapeId;
                    index += 4;
                }
            }
        }

        /// <summary>
        /// The sum is taken as long, so a large address plus length cannot wrap around uint and
        /// pass the bound check.
        /// </summary>
        private byte[] ReadIndexBlock(uint address, uint length)
        {
            if (length > int.MaxValue || (long)address + length > indexStream.Length)
                throw new System.IO.InvalidDataException("索引文件已损坏！");
            indexStream.Seek(address, System.IO.SeekOrigin.Begin);
            return indexReader.ReadBytes((int)length);
        }

        /// <summary>
        /// Counts entries of 4 bytes each; throws when negative or when the remaining bytes cannot
        /// hold that many, e.g. 10 remaining bytes allow at most 2.
        /// </summary>
        private static void CheckIndexCount(int count, int remainingBytes)
        {
            if (count < 0 || count > remainingBytes / 4)
                throw new System.IO.InvalidDataException("索引文件已损坏！");
        }
        /// <summary>
        /// Works with three tile lists, currentTiles, spareTiles and cachedTiles. When the detail
        /// level moves by one or two, lists that already hold shapes are moved between these roles
        /// rather than reloaded; other moves start all three empty. Then the shapes meeting the
        /// view are collected into currentTiles and a background load is started.
        /// </summary>
        private void RefreshView(EdgeBox ex, System.Drawing.Rectangle rect)
        {
            // A view wholly outside the layer box only records the box; an unchanged box returns
            // early once tiles exist.
            if (ex.IsBeyond(cachedBox)) { lastBox = ex; return; }//超出范围了，直接返回
            else if (lastBox.Equals(ex) && currentTiles != null) { lastBox = ex; return; }//就在同一个area中，直接返回
            // Any running preload thread is aborted before the lists are swapped; an exception
            // from Abort is ignored.
            try { if (isBusy) loadThread2.Abort(); } catch { }
            byte lastlevel = boundHeader.Flags;
            boundHeader.Flags = GetDetailLevel(ex, rect);
            if (lastlevel != boundHeader.Flags)
            {
                // One level finer: the spare list becomes current, a new spare list is made, and
                // cachedTiles is kept as it was.
                if (boundHeader.Flags - lastlevel == 1)
                {
                    if (isBusy) loadThread2.Abort();
                    currentTiles = spareTiles;
                    spareTiles = NewMyType();
                }
                else if (lastlevel - boundHeader.Flags == 1)
                {
                    // One level coarser: the current list moves to spare, the cached list becomes
                    // current, and a new cached list is made.
                    spareTiles = currentTiles;
                    currentTiles = cachedTiles;
                    cachedTiles = NewMyType();
                }
                else if (boundHeader.Flags - lastlevel == 2)
                {
                    // Two levels finer: the old spare list moves to cached, while current and
                    // spare start empty.
                    currentTiles = NewMyType();
                    cachedTiles = spareTiles;
                    spareTiles = NewMyType();
                }
                else if (lastlevel - boundHeader.Flags == 2)
                {
                    // Two levels coarser: the old cached list moves to spare, while current and
                    // cached start empty.
                    currentTiles = NewMyType();
                    spareTiles = cachedTiles;
                    cachedTiles = NewMyType();
                }
                else
                {
                    // Any other change, including the first call after OpenLayer, starts all three
                    // lists empty.
                    currentTiles = NewMyType();
                    cachedTiles = NewMyType();
                    spareTiles = NewMyType();
                }
                // Reloads the address table and cell lists for the new slot before collecting.
                LoadTileState(ref boundHeader);
            }
            else
            {
                // Same level: when lastBox.IsContain(ex) holds, no new shapes are read.
                if (lastBox.IsContain(ex)) { lastBox = ex; return; }//就在同一个area中，直接返回
            }
            // Adds the shapes of the cells that meet ex to currentTiles.
            CollectTileShapes(boundHeader, ref currentTiles, ex, lastlevel);
            lastBox = ex;//正好，可用，则替代原来的子块
            //释放内存
            GC.Collect();
            //进行绘制
            if (shapeKind == ShapeType.Point) pointEntities = (List<XPoint>)currentTiles;
            // RefreshView aborts this thread on the next call while isBusy is set.
            StartLoadThread();
        }

        /// <summary>
        /// Finds a shape by its original record id through the primary table: the uint at byte 100
        /// of the index is the table start, and entry id holds the record's data file offset.
        /// Example: a table at 5000 and id 3 read the offset from byte 5012. Line and polygon
        /// records are checked against the data file length before reading; the first parsed shape
        /// is returned, or null if none was parsed.
        /// </summary>
        private object GetShape(int id)
        {
            indexStream.Seek(100, System.IO.SeekOrigin.Begin);//跳至一级位置
            uint c = indexReader.ReadUInt32();
            indexStream.Seek(c + id * 4, System.IO.SeekOrigin.Begin);//跳至记录的bipos
            uint recordPos = indexReader.ReadUInt32();
            dataStream.Seek(recordPos, System.IO.SeekOrigin.Begin);
            byte[] data = new byte[1];
            int offset = 0;
            System.Collections.IList shapes = NewMyType();
            if (shapeKind != ShapeType.Point)
            {
                uint length = dataReader.ReadUInt32();
                if (length < 4 || length - 4 > dataStream.Length - dataStream.Position)
                    throw new System.IO.InvalidDataException("要素数据已损坏！");
                data = dataReader.ReadBytes((int)length - 4);
                if (shapeKind == ShapeType.PolyLine)
                    ReadPolyLine(data, id, ref offset, cachedBox, ref shapes);
                else if (shapeKind == ShapeType.Polygon)
                    ReadPolygon(data, id, ref offset, cachedBox, ref shapes);
            }
            else
            {
                data = dataReader.ReadBytes(24);
                ReadPoint(data, ref offset, ref shapes);
            }
            return shapes == null || shapes.Count == 0 ? null : shapes[0];
        }
        private void StartLoadThread()
        {
            loadThread2 = new System.Threading.Thread(new System.Threading.ThreadStart(PreloadAdjacentLevels));
            loadThread2.Start();
        }
        /// <summary>
        /// 读索引信息，检索到范围ex内的要素
        /// </summary>
        /// <param name="le">当前层级的索引</param>
        /// <param name="iretrn">存放检索到的要素</param>
        /// <param name="ex">检索范围</param>
        /// <param name="Lastlevel">上一层级</param>
        private void CollectTileShapes(PartIndexing.PartIndexData le, ref System.Collections.IList iretrn, EdgeBox ex, int Lastlevel)
        {
            List<int> rt = new List<int>();//最级级格网ID
            List<int> fId = new List<int>();//要素id
            if (le.Flags == 0) rt.Add(0);
            else
            {
                ushort length1 = Convert.ToUInt16(Math.Pow(2, le.Flags));//长度
                ushort height1 = length1;
                this.cellWidth = (cachedBox.Xmax - cachedBox.Xmin) / length1;//起始计算起始点x坐标和end结束点横坐标
                this.cellHeight = (cachedBox.Ymax - cachedBox.Ymin) / height1;//y也是如此（左下角）
                int startX = 0;//并不是x、y坐标，而是网格的坐标
                int startY = 0;
                int endX = 0;
                int endY = 0;
                // Starts truncate toward zero and ends round up, then both are clamped to 0..side.
                // Example: layer x 0 to 160 at Flags 2 gives side 4 and cellWidth 40; view x 50 to
                // 130 gives startX 1 and endX ceil(3.25) = 4, so columns 1 to 3.
                startX = (int)((ex.Xmin - cachedBox.Xmin) / this.cellWidth);//计算要素位于起始点
                startY = (int)((ex.Ymin - cachedBox.Ymin) / this.cellHeight);
                endX = (int)Math.Ceiling((ex.Xmax - cachedBox.Xmin) / this.cellWidth);//end结束点
                endY = (int)Math.Ceiling((ex.Ymax - cachedBox.Ymin) / this.cellHeight);
                startX = startX >= 0 ? startX : 0;
                startY = startY >= 0 ? startY : 0;
                endX = endX <= length1 ? endX : length1;
                endY = endY <= height1 ? endY : height1;
                for (int T = startX; T < endX; T++)
                {
                    for (int i = startY; i < endY; i++)
                    {
                        // Cell index is column * side + row. Example at Flags 2: column 1, row 2
                        // gives 6, which GetInverseCellOrder maps to slot 13.
                        int cellId = i + 1 + (T) * height1 - 1;//公式转换
                        rt.Add(cellId);
                    }
                }
            }
            // One flag per record at this level, indexed by the record numbers the cell lists
            // hold; a record in several cells is marked once.
            byte[] selected = new byte[le.Indices.Count];//存放是否在里面
            for (int i = 0; i < rt.Count; i++)
            {
                int slot = GetInverseCellOrder(le.Flags, rt[i]);
                if (slot >= le.Rows.Count) throw new System.IO.InvalidDataException("索引文件已损坏！");
                int[] ids = le.Rows[slot];
                for (int j = 0; j < ids.Length; j++)
                    selected[ids[j]] = 1;//选中的要素
            }
            // Only runs when a list is passed in; each area's PID is used as its record number at
            // this level.
            if (iretrn != null && shapeKind == ShapeType.Polygon)//去除被包含的地块，节省空间
            {
                List<XArea> area1 = (List<XArea>)iretrn;
                for (int i = 0; i < area1.Count; i++)
                {
                    // Already loaded and marked again: clearing the flag keeps it from being read
                    // a second time.
                    if (selected[area1[i].PID] == 0)//之前被选过，现在没选到
                    {
                        PointD ponit = GetBoxGap(area1[i].MBR, ex);
                        if (ponit.Y >= ex.Ymax - ex.Ymin && ponit.X >= ex.Xmax - ex.Xmin)
                        {
                            area1.RemoveAt(i);
                            i--;
                        }
                    }
                    else selected[area1[i].PID] = 0;//保证下次不会被重复处理
                }
            }
            for (int i = 0; i < selected.Length; i++)
                if (selected[i] == 1)
                    fId.Add(i);
            // With nothing new to read, returns without calling ReadShapes.
            if (fId.Count == 0) return;
            ReadShapes(fId, ex, ref iretrn, le);
        }
        /// <summary>
        /// Loads a level's index into a fresh PartIndexData with nextLevel as the slot, then
        /// collects the shapes for ex into iretrn; boundHeader is not touched.
        /// </summary>
        private void LoadTileAtLevel(EdgeBox ex, int nextLevel, ref System.Collections.IList iretrn)//存储每一级格网结构
        {
            PartIndexing.PartIndexData le;
            le = new PartIndexing.PartIndexData();
            le.Flags = (byte)nextLevel;
            LoadTileState(ref le);
            CollectTileShapes(le, ref iretrn, ex, nextLevel - 1);
        }
        /// <summary>
        /// 获取分组选中的ID
        /// </summary>
        /// <param name="showIDs"></param>
        /// <param name="address"></param>
        /// <returns></returns>
        private List<Indexing.IndexTriple> BuildAddressRanges(List<int> showIDs, List<uint> address)
        {
            List<Indexing.IndexTriple> rt = new List<Indexing.IndexTriple>();
            int startPos = (int)address[showIDs[0]];
            int startID = showIDs[0];
            int length = 1;
            for (; length < showIDs.Count; length++)
            {
                // The distance is measured from the run's first address, not from the previous
                // id's.
                if (address[showIDs[length]] - startPos > bufferLength)//断连了
                {
                    rt.Add(new Indexing.IndexTriple(startPos, startID, showIDs[length - 1]));
                    startID = showIDs[length];
                    startPos = (int)address[showIDs[length]];
                }
            }
            rt.Add(new Indexing.IndexTriple(startPos, startID, showIDs[length - 1]));
            return rt;
        }
        #endregion
    }
}
