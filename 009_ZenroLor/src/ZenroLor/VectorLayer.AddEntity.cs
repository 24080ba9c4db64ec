/*
 * Keeps a vector layer of points, lines or areas in a set of files and reads and appends to them:
 * a geometry data file with a 52-byte header, a separate stream holding GPS data, a fixed-record
 * index file, a spatial index and an SQLite attribute database. OpenLayer2 opens every stream,
 * reads the header and index counts, and sets up the in-memory state lists. The AddEntity
 * overloads then append geometry to the data file, add a record to the index file, write GPS data
 * and attributes, and widen the cached bounds. DeleteEntity reverses this by flagging the index
 * record, removing the entity from the spatial index and in-memory lists, and recomputing the
 * bounds. The index record sizes (5 bytes for points, 53 bytes otherwise) and the header offsets
 * used here must stay in step with each other across all these methods.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Data.SQLite;
using a;
using Storage;
using Records;
using fktTVd25njXnrDVhs7;
using ResourceStrings;


namespace ZenroLor {
    /// <summary>
    /// 基于文件的点、线、区矢量数据读写类
    /// </summary>
    public partial class VectorLayer {
        #region 构造函数
        /// <summary>
        /// 打开已有的图层文件
        /// </summary>
        /// <param name="fileName">lib文件名称</param>
        void OpenLayer2(string fileName) {
            // 打开图层
            //
            dataStream = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite);
            // The reader and writer share one FileStream, so they share its position, and every
            // read or seek moves where the next write lands.
            dataReader = new BinaryReader(dataStream);
            dataWriter = new BinaryWriter(dataStream);
            baseFileName = Path.GetFileNameWithoutExtension(fileName);
            string path = Path.GetDirectoryName(fileName) + StringTable.Get(4684) + baseFileName;
            basePath = path;
            // Header layout read here: bytes 0–2 version digits, byte 3 shape code, 4–35 four
            // double bounds, 36–43 two float heights, 48–51 field count. Bytes 44–47 are not read.
            byte[] header = dataReader.ReadBytes(52);
            // The first three header bytes are ASCII digits combined into a number; for example
            // the bytes '1','2','3' give 1*100 + 2*10 + 3 = 123. A byte that is not a digit makes
            // int.Parse throw.
            int version = int.Parse(((char)header[0]).ToString()) * 100;
            version += int.Parse(((char)header[1]).ToString()) * 10;
            version += int.Parse(((char)header[2]).ToString());
            // Shape codes 1, 2 and 3 select point, line and polygon. Any other code leaves
            // shapeKind unchanged.
            if (header[3] == 1)
            {
                shapeKind = ShapeType.Point;
            }
            else
            {
                if (header[3] == 2)
                {
                    shapeKind = ShapeType.PolyLine;
                }
                else
                {
                    if (header[3] == 3)
                    {
                        shapeKind = ShapeType.Polygon;
                    }
                }
            }
            // These four doubles at offsets 4, 12, 20 and 28 are the same slots that ExtendBounds
            // and WriteHeaderBounds rewrite.
            cachedBox.Xmin = BitConverter.ToDouble(header, 4);
            cachedBox.Ymin = BitConverter.ToDouble(header, 12);
            cachedBox.Xmax = BitConverter.ToDouble(header, 20);
            cachedBox.Ymax = BitConverter.ToDouble(header, 28);
            cachedBox.Hmin = BitConverter.ToSingle(header, 36);
            cachedBox.Hmax = BitConverter.ToSingle(header, 40);
            // Each field descriptor is 50 bytes of name text, followed by an int32 length and a
            // one-byte type code.
            int fieldCount = BitConverter.ToInt32(header, 48);
            string str = "";
            byte typeCode;
            for (int i = 0; i < fieldCount; i++)
            {
                str = "";
                // Characters are read until the name measures 50 bytes in Encoding.Default, so the
                // number of characters consumed depends on the encoding. Multi-byte characters
                // shorten the loop.
                while (Encoding.Default.GetByteCount(str) < 50)
                {
                    str += dataReader.ReadChar();
                }
                // CreateLayerFiles pads names with NUL, so NUL is trimmed as well as space.
                fieldNames.Add(str.Trim(new char[2]
				{
					' ', '\0'
				}));
                fieldLengths.Add(dataReader.ReadInt32());
                typeCode = dataReader.ReadByte();
                // An unknown type code adds no entry, so fieldTypes can then be shorter than
                // fieldNames and the lists fall out of step.
                // The writer stores (byte)FieldType, so the code is the FieldType itself.
                if (typeCode >= 1 && typeCode <= 8)
                {
                    fieldTypes.Add((FieldType)typeCode);
                }
            }
            // Moving to the end makes later data writes append after existing geometry instead of
            // overwriting the header.
            dataWriter.BaseStream.Seek(0L, SeekOrigin.End);
            // 打开内部坐标文件
            //
            attributeStream = new FileStream(path + StringTable.Get(4690), FileMode.Open, FileAccess.ReadWrite);
            attributeReader = new BinaryReader(attributeStream);
            attributeWriter = new BinaryWriter(attributeStream);
            // 连接数据库
            //
            dbConnection = new SQLiteConnection();
            dbConnection.ConnectionString = StringTable.Get(4702) + path + StringTable.Get(4730);
            dbConnection.Open();
            dbCommand = new SQLiteCommand();
            dbCommand.Connection = dbConnection;
            // 打开图层索引文件
            indexStream = new FileStream(path + StringTable.Get(4742), FileMode.Open, FileAccess.ReadWrite);
            indexReader = new BinaryReader(indexStream);
            indexWriter = new BinaryWriter(indexStream);
            // 初始化图元容量
            entityCount2 = indexReader.ReadInt32();
            deletedCount = indexReader.ReadInt32();
            LoadEntityCountFromDb();
            // The stored total is overwritten with the database's live count plus the deleted
            // count, so the database decides the total. For example, 10 live and 2 deleted gives
            // 12.
            entityCount2 = entityCount + deletedCount;
            // 初始化图元标记数组和图元数组
            //
            if (shapeKind == ShapeType.Polygon || shapeKind == ShapeType.PolyLine)
            {
                // Lines and areas get one EntityState per record, indexed by entity number, all
                // starting as (false, false).
                entityStates = new List<EntityState>(entityCount2);
                for (int i = 0; i < entityCount2; i++)
                {
                    entityStates.Add(new EntityState(false, false));
                }
            }
            else
            {
                // 点数组总量一直等于总记录数
                pointEntities = new List<XPoint>(entityCount2);
                // Points get one flag byte per record, all starting at 0. pointEntities only
                // reserves capacity here and gains items as points are added.
                deletedFlags = new List<byte>(entityCount2);
                for (int i = 0; i < entityCount2; i++)
                {
                    deletedFlags.Add(0);
                }
            }
            // 初始化效率较高的空间存取类
            shapeIndex = new SpatialIndexFile(shapeKind, path, FileMode.Open, FileAccess.ReadWrite);
            ApplyVersion(version);
            // A header with empty bounds is filled from the spatial index, but only when at least
            // one record is live. The result is then persisted so the next open finds it.
            if (cachedBox.IsEmpty())
            {
                // lib文件中没有写入几何范围，重新计算几何范围
                if (entityCount2 - deletedCount > 0)
                {
                    cachedBox = shapeIndex.GetBounds();
                    WriteHeaderBounds();
                }
            }
            if (shapeKind == ShapeType.Point)
            {
                // The last id is derived from the index file size: subtract the 8-byte header and
                // divide by the record size. For example, a point index of 28 bytes gives
                // (28-8)/5-1 = 3, and a line index of 8+3*53 = 167 bytes gives 159/53-1 = 2.
                lastEntityId2 = (int)(indexStream.Length - 8) / 5 - 1;
            }
            else
            {
                lastEntityId2 = (int)(indexStream.Length - 8) / 53 - 1;
            }
        }
        // 从嵌入式数据库中读取有效图元数量
        //
        void LoadEntityCountFromDb() {
            // Rebuilds whatever earlier code released; SaveText can close the connection and null
            // the command, so this method has to recreate both before querying.
            if (dbCommand == null) { dbCommand = new SQLiteCommand(); }
            if (dbConnection == null) {
                // 重新连接数据库
                dbConnection = new SQLiteConnection();
                dbConnection.ConnectionString = StringTable.Get(4754) + basePath + StringTable.Get(4782);
                dbConnection.Open();
            }
            // A connection left in the Broken or Closed state is reopened before the query runs.
            if (dbConnection.State == System.Data.ConnectionState.Broken || dbConnection.State == System.Data.ConnectionState.Closed) {
                dbConnection.Open();
            }
            if (dbCommand.Connection != dbConnection) {
                dbCommand.Connection = dbConnection;
            }
            // A reader still open from an earlier query is closed before the command runs again.
            if (dbReader != null && !dbReader.IsClosed) {
                dbReader.Close();
            }
            string commandText = StringTable.Get(4794);
            dbCommand.CommandText = commandText;
            dbReader = dbCommand.ExecuteReader();
            // Only the first column of the first row is used. With no row, entityCount keeps its
            // previous value.
            if (dbReader.Read()) {
                entityCount = Convert.ToInt32(dbReader.GetValue(0));
            }
            dbReader.Close();
        }
        #endregion
        #region 外部调用方法（增、删、改、查、数据管理等操作）
        #region 增
        /// <summary>
        /// 增加一个注记图形实体
        /// </summary>
        /// <param name="text">保存的图形数据结构</param>
        /// <param name="gpsInfo">GPS数据结构</param>
        /// <param name="liProperties">属性</param>
        void SaveText(XText text, XGPSInfo gpsInfo, List<string> liProperties) {
            // The text entity takes the current total count as its id, and entityCount2 is
            // incremented only at the end of this method.
            text.EntityID = entityCount2;
            // The data length is captured before writing, so the difference from the final
            // position (num2) is the byte size of this entity's record.
            uint num = (uint)dataStream.Length;
            long indexLength = indexStream.Length;
            EdgeBox range ; 
            range = new EdgeBox(text.Center.X, text.Center.Y, text.Center.X, text.Center.Y);
            ExtendBounds(range);
            long attributeStart = attributeStream.Position;
            // 写入图元坐标
            dataWriter.Write(BitConverter.GetBytes(text.Center.X), 0, 8);
            dataWriter.Write(BitConverter.GetBytes(text.Center.Y), 0, 8);
            dataWriter.Write(BitConverter.GetBytes(text.Center.H), 0, 4);
            dataWriter.Write(text.Center.Reserve);
            // 写入GPS信息
            AppendGpsInfo(gpsInfo);
            long attributeEnd = attributeStream.Position;
            uint num2 = (uint)dataWriter.BaseStream.Position - num;
            // 写入空间索引
            indexStream.Seek(0L, SeekOrigin.End);
            // Only the record's byte size is appended to the index, with no flag byte or offset,
            // unlike the point and shape records.
            indexWriter.Write(num2);
            dataWriter.Flush();
            indexWriter.Flush();
            // Attributes are written only when at least one value is supplied.
            if (liProperties.Count > 0)
            {
                // 写入属性
                InsertRecord(text.EntityID, liProperties, 0.0, 0.0);
            }
            // Outside a transaction the connection is closed and the command dropped.
            // LoadEntityCountFromDb recreates them the next time it runs.
            if (sqlTransaction == null)
            {
                dbConnection.Close();
                dbCommand = null;
            }
            entityCount2++;
        }
        /// <summary>
        /// 增加一个点状图形实体
        /// </summary>
        /// <param name="savePoint">保存的图形数据结构</param>
        /// <param name="gpsInfo">GPS数据结构</param>
        /// <param name="liProperties">属性</param>
        public void AddEntity(XPoint savePoint, XGPSInfo gpsInfo, List<string> liProperties) {
            // The live count, last id and total count all move forward before any write happens,
            // so the new point's id is the previous last id plus one.
            entityCount++;
            lastEntityId2++;
            entityCount2++;
            isExporting = true;
            dirtyFlag = true;

            if (entityCount2 == -1)
            {
                entityCount2 = 0;
            }
            savePoint.EntityID = lastEntityId2;
            // Locking on dataStream keeps the header rewrite, the index append and the dataOffset
            // use together in a single step.
            lock (dataStream)
            {
                long dataLength = dataStream.Length;
                // 点状对象放到内存中
                if (!savePoint.IsEmpty)
                {
                    // During a file import the point is not kept in memory. It still reaches the
                    // files and the spatial index.
                    if (!bImportFile)
                    {
                        pointEntities.Add(savePoint);
                        deletedFlags.Add(1);
                    }
                    ExtendBounds(new EdgeBox(savePoint.Coord.X, savePoint.Coord.Y, savePoint.Coord.X, savePoint.Coord.Y));
                    // The total count at index offset 0 is rewritten before the record is
                    // appended. The deleted count at offset 4 is left unchanged here.
                    indexStream.Seek(0L, SeekOrigin.Begin);
                    indexWriter.Write(entityCount2);
                    indexStream.Seek(0L, SeekOrigin.End);
                    // The spatial index receives this layer and the data writer. dataOffset, which
                    // WriteXRWPointCoord sets to the point's data position, is written right
                    // after, so it must hold this point's position at that moment.
                    shapeIndex.InsertPoint(savePoint, dataWriter, this);
                    // A point index record is one live flag byte (1) plus a 4-byte data offset,
                    // which makes the 5 bytes that OpenLayer2 and DeleteEntity assume.
                    indexWriter.Write((byte)1);
                    indexWriter.Write(dataOffset);
                }
                else
                {
                    indexStream.Seek(0L, SeekOrigin.Begin);
                    indexWriter.Write(entityCount2);
                    indexStream.Seek(0L, SeekOrigin.End);
                    indexWriter.Write((byte)1);
                    // An empty point still gets a 5-byte record, with data offset 0, so that
                    // record positions stay equal to entity ids.
                    indexWriter.Write(0);
                }
                // 写入GPS信息
                AppendGpsInfo(gpsInfo);
                // 写入属性
                InsertRecord(savePoint.EntityID, liProperties, 0.0, 0.0);
                dataWriter.Flush();
                indexWriter.Flush();
                isExporting = false;
            }
        }
        /// <summary>
        /// 写入点坐标，并记录写入地址
        /// </summary>
        /// <param name="newPoint"></param>
        public void WriteXRWPointCoord(XPoint newPoint) {
            // The offset is recorded before writing, so it points at the start of this 24-byte
            // record: an int32 id, two doubles and a float height.
            dataOffset = (uint)dataWriter.BaseStream.Position;
            dataWriter.Write(newPoint.EntityID);
            dataWriter.Write(newPoint.Coord.X);
            dataWriter.Write(newPoint.Coord.Y);
            dataWriter.Write(newPoint.Coord.H);
        }

        /// <summary>
        /// 取多个点坐标
        /// </summary>
        /// <param name="address"></param>
        /// <param name="counts"></param>
        /// <returns></returns>
        public List<XPoint> GetPointCoord(long address, int counts) {
            List<XPoint> list = new List<XPoint>(counts);
            dataStream.Position = address;
            // Points are read as a block of counts*24 bytes; for example, 3 points read 72 bytes.
            // If the stream ends early, ReadBytes returns fewer bytes and BitConverter throws when
            // it runs out.
            byte[] array = dataReader.ReadBytes(counts * 24);
            int num = 0;
            XPoint item;
            for (int i = 0; i < counts; i++) {
                item = new XPoint();
                item.EntityID = BitConverter.ToInt32(array, num);
                num += 4;
                item.Coord.X = BitConverter.ToDouble(array, num);
                num += 8;
                item.Coord.Y = BitConverter.ToDouble(array, num);
                num += 8;
                item.Coord.H = BitConverter.ToSingle(array, num);
                num += 4;
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// 增加一个线状图形实体
        /// </summary>
        /// <param name="saveLine"></param>
        /// <param name="liGPSInfo"></param>
        /// <param name="liProperties"></param>
        /// <param name="length"></param>
        public void AddEntity(XLine saveLine, List<XGPSInfo> liGPSInfo, List<string> liProperties, double length)
        {
            entityCount++;
            lastEntityId2++;
            entityCount2++;
            isExporting = true;
            // A missing MBR is computed so that the bounds extension and the spatial index both
            // see real extents.
            if (saveLine.MBR.IsEmpty())
            {
                saveLine.GetMBR();
            }
            dirtyFlag = true;
            if (entityCount2 == -1) { entityCount2 = 0; }
            saveLine.EntityID = lastEntityId2;
            // Outside an import, the line is appended to currentTiles with a fresh EntityState, so
            // that list grows in step with the entity numbers.
            if (!bImportFile) {
                if (currentTiles == null) { currentTiles = NewMyType(); }

                entityStates.Add(new EntityState(false, false));
                currentTiles.Add(saveLine);
            }
            lock (this) {
                uint num2 = (uint)indexStream.Length;
                // The layer bounds are widened by the line's own MBR before writing.
                // WriteLineParts later produces the bounds of the rounded coordinates for the
                // index.
                if (!saveLine.MBR.IsEmpty()) { ExtendBounds(saveLine.MBR); }
                // 获取准备写入的值
                uint gpsStart = (uint)attributeStream.Position;
                uint gpsEnd = 0u;
                if (liGPSInfo != null && liGPSInfo.Count > 0) { AppendGpsInfos(liGPSInfo); }
                gpsEnd = (uint)attributeStream.Position;

                // Attributes go to the database before the geometry is written, with length passed
                // as the fourth argument.
                InsertRecord(saveLine.EntityID, liProperties, 0.0, length);
                uint dataStart = (uint)dataStream.Length;
                dataStream.Seek(0L, SeekOrigin.End);
                // 写入二进制图形数据
                EdgeBox bounds = default(EdgeBox);
                bounds = WriteLineParts(ref saveLine);
                // The byte size is taken from the writer position after WriteLineParts, which
                // begins writing at the end of the file.
                uint dataLength = (uint)dataWriter.BaseStream.Position - dataStart;

                ShapeRecord record = new ShapeRecord();
                record.EntityId = saveLine.EntityID;
                record.DataOffset = dataStart;
                record.DataLength = dataLength;
                record.Bounds = bounds;
                // Line additions rewrite both header counts, the total at offset 0 and the deleted
                // count at offset 4.
                indexStream.Seek(0L, SeekOrigin.Begin);
                indexWriter.Write(entityCount2);
                indexWriter.Write(deletedCount);
                indexStream.Seek(0L, SeekOrigin.End);
                // A line record is 1 flag byte + 4 id + 4 offset + 4 length + 32 bytes of bounds +
                // 4 GPS start + 4 GPS end = 53 bytes, the size OpenLayer2 divides by.
                indexWriter.Write((byte)1);
                indexWriter.Write(record.EntityId);
                indexWriter.Write(record.DataOffset);
                indexWriter.Write(record.DataLength);
                indexWriter.Write(record.Bounds.Xmin);
                indexWriter.Write(record.Bounds.Ymin);
                indexWriter.Write(record.Bounds.Xmax);
                indexWriter.Write(record.Bounds.Ymax);
                indexWriter.Write(gpsStart);
                indexWriter.Write(gpsEnd);
                // Only geometry with non-empty bounds is inserted into the spatial index. Its
                // index record is still written either way.
                if (!record.Bounds.IsEmpty()) {
                    shapeIndex.InsertRecord(record);
                }
                dataWriter.Flush();
                indexWriter.Flush();
                isExporting = false;
            }
        }
        /// <summary>
        /// 写进二进制存储格式
        /// </summary>
        /// <param name="line">图元</param>
        /// <returns></returns>
        EdgeBox WriteLineParts(ref XLine line) {
            EdgeBox result = default(EdgeBox);
            bool first = true;
            CoordConvertParams coordConvertParams = default(CoordConvertParams);
            // One distance per pixel size. WriteRingPoints uses them to assign each vertex a
            // detail level.
            PointD[] pixelDistances = new PointD[pixelSizes.Length];
            // The part count is stored as a 16-bit value.
            dataWriter.Write((short)line.Parts.Count);
            foreach (XPart part in line.Parts) {
                // Each part is written from a copy whose coordinates are rounded to 10 decimal
                // places, so the stored data and the returned bounds come from the rounded values.
                XPart xPart = RoundPart(part);
                // 计算各级像素大小对应的距离
                for (int i = 0; i < pixelDistances.Length; i++) {
                    // The distances depend only on the whole line's MBR and pixelSizes, so every
                    // part gets the same values.
                    coordConvertParams = GetConvertParams(line.MBR, new EdgeBox(0.0, 0.0, (double)pixelSizes[i], (double)pixelSizes[i]));
                    pixelDistances[i] = OnePixelDistance(coordConvertParams);
                }
                if (first) {
                    first = false;
                    result = xPart.MBR;
                } else result = result.GetLargeMBR(xPart.MBR);
                // Per-part bounds are stored only when there are two or more parts. A reader must
                // use the part count to tell whether the four doubles are there.
                if (line.Parts.Count > 1) {
                    dataWriter.Write(xPart.MBR.Xmin);
                    dataWriter.Write(xPart.MBR.Ymin);
                    dataWriter.Write(xPart.MBR.Xmax);
                    dataWriter.Write(xPart.MBR.Ymax);
                }
                dataWriter.Write((short)xPart.Points.Count);
                // Points are written as offsets from the centre of the rounded part's MBR.
                WriteRingPoints(xPart.Points, pixelDistances, (xPart.MBR.Xmax + xPart.MBR.Xmin) / 2d, (xPart.MBR.Ymax + xPart.MBR.Ymin) / 2d);
            }
            return result;
        }
        XPart RoundPart(XPart part) {
            XPart result = new XPart();
            result.Points = new List<XCoord>(part.Points.Count);
            foreach (XCoord current in part.Points) {
                XCoord xCoord = new XCoord();
                xCoord.X = Math.Round(current.X, 10);
                xCoord.Y = Math.Round(current.Y, 10);
                xCoord.H = current.H;
                result.Points.Add(xCoord);
            }
            // The rounded part's MBR is computed from the rounded points, so bounds match what is
            // written.
            result.GetMBR();
            return result;
        }
        XIsland RoundIsland(XIsland island) {
            XIsland result = new XIsland();
            foreach (XCoord current in island.OutRing) {
                XCoord xCoord = new XCoord();
                xCoord.X = Math.Round(current.X, 10);
                xCoord.Y = Math.Round(current.Y, 10);
                xCoord.H = current.H;
                result.OutRing.Add(xCoord);
            }
            foreach (XPart current2 in island.InRings) {
                XPart xPart = new XPart();
                foreach (XCoord current3 in current2.Points) {
                    XCoord xCoord2 = new XCoord();
                    xCoord2.X = Math.Round(current3.X, 10);
                    xCoord2.Y = Math.Round(current3.Y, 10);
                    xCoord2.H = current3.H;
                    xPart.Points.Add(xCoord2);
                }
                // Each inner ring gets its own MBR, because WriteAreaIslands writes that MBR ahead
                // of the ring's points.
                xPart.GetMBR();
                result.InRings.Add(xPart);
            }
            result.GetMBR();
            return result;
        }
        void WriteRingPoints(List<XCoord> liCoords, PointD[] pixelDistances, double centerX, double centerY) {
            List<LeveledCoord> list = new List<LeveledCoord>(liCoords.Count);
            foreach (XCoord current in liCoords) {
                // Every vertex starts at the coarsest level, the last index. With 3 pixel sizes
                // that level is 2.
                list.Add(new LeveledCoord(current.X, current.Y, current.H, (byte)(pixelDistances.Length - 1)));
            }
            // The first vertex is the starting reference. The reference is not reset between
            // levels, so each pass continues from the last vertex picked before it.
            LeveledCoord reference = list[0];
            // Passes run from the second-coarsest level down to 0, and each later pass can
            // overwrite a level set by an earlier one. For example, with X distances 1 (level 1)
            // and 3 (level 0) and vertices at x=0, 0.5, 2, the level-1 pass marks x=2. The level-0
            // pass marks nothing, because x=0.5 is only 1.5 from the reference.
            for (int i = pixelDistances.Length - 2; i >= 0; i--) {
                for (int j = 1; j < list.Count; j++) {
                    // A vertex is kept at level i when it moves at least one pixel distance from
                    // the reference in X or in Y.
                    if (Math.Abs(list[j].X - reference.X) >= pixelDistances[i].X || Math.Abs(list[j].Y - reference.Y) >= pixelDistances[i].Y) {
                        list[j].Kind = (byte)i;
                        reference = list[j];
                    }
                }
            }
            // The endpoints are always forced to level 0. An empty list fails earlier, at list[0].
            list[0].Kind = 0;
            list[list.Count - 1].Kind = 0;
            foreach (LeveledCoord current2 in list) {
                WriteCompressedPoint(current2, centerX, centerY);
            }
            list.Clear();
        }
        void WriteCompressedPoint(LeveledCoord point, double centerX, double centerY) {
            byte flag = 0;
            // The level goes into bits 5–7, so levels 0 to 7 fit. The lower bits record how X and
            // Y are stored.
            flag = (byte)(point.Kind << 5);
            // X and Y are stored as offsets from the ring centre, held in these two fields while
            // the point is being written.
            minimumLength = point.X - centerX;
            minimumArea = point.Y - centerY;
            readFlagByte = (byte)GetDecimalZeroCount(minimumLength);
            writeFlagByte = (byte)GetDecimalZeroCount(minimumArea);
            // X encoding: a count above 6 stores a 16-bit value with no flag bit, above 1 stores a
            // 32-bit value with bit 3 (8), and otherwise the absolute double with bit 4 (16).
            if (readFlagByte > 6) { }
            else if (readFlagByte > 1) flag += 8; else flag += 16;
            // Y uses the same three tiers with bit 1 (2) for 32-bit and bit 2 (4) for double. For
            // example, level 2 with 32-bit X and double Y gives 64+8+4 = 76.
            if (writeFlagByte > 6) { }
            else if (writeFlagByte > 1) flag += 2; else flag += 4;
            dataWriter.Write(flag);
            // Offsets are scaled by 1e10 before the integer casts. A 16-bit value therefore holds
            // offsets up to about ±3.3e-6, and a 32-bit value up to about ±0.21.
            minimumLength *= 10000000000.0;
            minimumArea *= 10000000000.0;
            // In the double tier the absolute coordinate is written, not the scaled offset.
            if (readFlagByte > 6) dataWriter.Write((short)minimumLength); else if (readFlagByte > 1) dataWriter.Write((int)minimumLength); else dataWriter.Write(point.X);
            if (writeFlagByte > 6) dataWriter.Write((short)minimumArea); else if (writeFlagByte > 1) dataWriter.Write((int)minimumArea); else dataWriter.Write(point.Y);
            dataWriter.Write(point.Z);
        }
        /// <summary>
        /// 增加一个区状图形实体
        /// </summary>
        /// <param name="saveArea"></param>
        /// <param name="liGPSInfo"></param>
        /// <param name="liProperties"></param>
        /// <param name="area"></param>
        /// <param name="length"></param>
        public void AddEntity(XArea saveArea, List<XGPSInfo> liGPSInfo, List<string> liProperties, double area, double length) {
            entityCount++;
            lastEntityId2++;
            entityCount2++;
            isExporting = true;
            // A missing MBR is computed first. Unlike the line overload, the layer bounds are
            // widened only after the index write, from the rounded bounds.
            if (saveArea.MBR.IsEmpty()) {
                saveArea.GetMBR();
            }
            dirtyFlag = true;
            saveArea.EntityID = lastEntityId2;
            if (!bImportFile) {
                if (currentTiles == null) { currentTiles = NewMyType(); }

                // Outside an import, the area is appended to currentTiles with a fresh
                // EntityState, so that list grows in step with the entity numbers.
                entityStates.Add(new EntityState(false, false));
                currentTiles.Add(saveArea);
            }
            lock (this) {
                uint num2 = (uint)indexStream.Length;
                // gpsStart and gpsEnd bracket this entity's GPS bytes in attributeStream.
                uint gpsStart = (uint)attributeStream.Position;
                uint gpsEnd = 0u;
                if (liGPSInfo != null && liGPSInfo.Count > 0) AppendGpsInfos(liGPSInfo);
                gpsEnd = (uint)attributeStream.Position;
                // The area and length values both go to the attribute record.
                InsertRecord(saveArea.EntityID, liProperties, area, length);
                uint dataStart = (uint)dataStream.Length;
                dataStream.Seek(0L, SeekOrigin.End);
                // 写入二进制图形数据
                EdgeBox bounds = default(EdgeBox);
                bounds = WriteAreaIslands(ref saveArea);
                uint dataLength = (uint)dataWriter.BaseStream.Position - dataStart;

                ShapeRecord record = new ShapeRecord();
                record.EntityId = saveArea.EntityID;
                record.DataOffset = dataStart;
                record.DataLength = dataLength;
                record.Bounds = bounds;
                indexStream.Seek(0L, SeekOrigin.Begin);
                // Only the total count at offset 0 is rewritten here. The deleted count is left as
                // it is.
                indexWriter.Write(entityCount2);
                indexStream.Seek(0L, SeekOrigin.End);
                // The area record has the same 53-byte layout as a line record.
                indexWriter.Write((byte)1);
                indexWriter.Write(record.EntityId);
                indexWriter.Write(record.DataOffset);
                indexWriter.Write(record.DataLength);
                indexWriter.Write(record.Bounds.Xmin);
                indexWriter.Write(record.Bounds.Ymin);
                indexWriter.Write(record.Bounds.Xmax);
                indexWriter.Write(record.Bounds.Ymax);
                indexWriter.Write(gpsStart);
                indexWriter.Write(gpsEnd);
                // Bounds are widened only when they are non-empty, together with the spatial index
                // insert.
                if (!record.Bounds.IsEmpty()) {
                    shapeIndex.InsertRecord(record);
                    ExtendBounds(record.Bounds);
                }
                dataWriter.Flush();
                indexWriter.Flush();
                isExporting = false;
            }
        }
        /// <summary>
        /// 写进二进制存储格式
        /// </summary>
        /// <param name="area"></param>
        /// <returns></returns>
        EdgeBox WriteAreaIslands(ref XArea area) {
            bool first = true;
            EdgeBox result = default(EdgeBox);
            CoordConvertParams coordConvertParams = default(CoordConvertParams);
            PointD[] pixelDistances = new PointD[pixelSizes.Length];
            // The island count is stored as a 16-bit value.
            dataWriter.Write((short)area.Islands.Count);
            foreach (XIsland current in area.Islands) {
                XIsland xIsland = RoundIsland(current);
                for (int i = 0; i < pixelDistances.Length; i++) {
                    // Pixel distances come from each rounded island's MBR and are shared by its
                    // outer ring and all its inner rings.
                    coordConvertParams = GetConvertParams(xIsland.MBR, new EdgeBox(0.0, 0.0, (double)pixelSizes[i], (double)pixelSizes[i]));
                    pixelDistances[i] = OnePixelDistance(coordConvertParams);
                }
                if (first) {
                    first = false;
                    result = xIsland.MBR;
                }
                else result = result.GetLargeMBR(xIsland.MBR);
                // Island bounds are stored only when there are two or more islands, the same rule
                // used for line parts.
                if (area.Islands.Count > 1) {
                    dataWriter.Write(xIsland.MBR.Xmin);
                    dataWriter.Write(xIsland.MBR.Ymin);
                    dataWriter.Write(xIsland.MBR.Xmax);
                    dataWriter.Write(xIsland.MBR.Ymax);
                }
                dataWriter.Write((short)xIsland.OutRing.Count);
                WriteRingPoints(xIsland.OutRing, pixelDistances, (xIsland.MBR.Xmax + xIsland.MBR.Xmin) / 2d, (xIsland.MBR.Ymax + xIsland.MBR.Ymin) / 2d);
                dataWriter.Write((short)xIsland.InRings.Count);
                foreach (XPart current2 in xIsland.InRings) {
                    // Each inner ring always has its own bounds stored, whatever the island count,
                    // followed by its point count and points centred on its own MBR.
                    dataWriter.Write(current2.MBR.Xmin);
                    dataWriter.Write(current2.MBR.Ymin);
                    dataWriter.Write(current2.MBR.Xmax);
                    dataWriter.Write(current2.MBR.Ymax);
                    dataWriter.Write((short)current2.Points.Count);
                    WriteRingPoints(current2.Points, pixelDistances, (current2.MBR.Xmax + current2.MBR.Xmin) / 2d, (current2.MBR.Ymax + current2.MBR.Ymin) / 2d);
                }
            }
            return result;
        }

        #endregion
        #region 空间范围修改
        /// <summary>
        /// 修改空间范围，可以比较范围，修改最大范围
        /// </summary>
        /// <param name="newMbr"></param>
        void ExtendBounds(EdgeBox newMbr) {
            // An empty cached box is replaced outright. Otherwise the X and Y limits are widened;
            // the height limits are never touched.
            if (cachedBox.IsEmpty()) {
                cachedBox = newMbr;
            }
            else {
                cachedBox.Xmin = Math.Min(cachedBox.Xmin, newMbr.Xmin);
                cachedBox.Xmax = Math.Max(cachedBox.Xmax, newMbr.Xmax);
                cachedBox.Ymax = Math.Max(cachedBox.Ymax, newMbr.Ymax);
                cachedBox.Ymin = Math.Min(cachedBox.Ymin, newMbr.Ymin);
            }
            // During a transaction only the in-memory box changes, and the header is written
            // later.
            if (!inTransaction) {
                // The writer returns to the file end after rewriting header offsets 4–35, so the
                // next append continues after the existing data.
                uint position = (uint)dataStream.Length;
                dataWriter.BaseStream.Seek(4L, SeekOrigin.Begin);
                dataWriter.Write(cachedBox.Xmin);
                dataWriter.Write(cachedBox.Ymin);
                dataWriter.Write(cachedBox.Xmax);
                dataWriter.Write(cachedBox.Ymax);
                dataWriter.BaseStream.Seek(position, SeekOrigin.Begin);
            }
        }
        /// <summary>
        /// Writes the four bounds at the same header offsets as ExtendBounds but without the
        /// transaction check, then seeks back to the end of the file.
        /// </summary>
        void WriteHeaderBounds() {
            uint position = (uint)dataStream.Length;
            dataWriter.BaseStream.Seek(4L, SeekOrigin.Begin);
            dataWriter.Write(cachedBox.Xmin);
            dataWriter.Write(cachedBox.Ymin);
            dataWriter.Write(cachedBox.Xmax);
            dataWriter.Write(cachedBox.Ymax);
            dataWriter.BaseStream.Seek((long)position, SeekOrigin.Begin);
        }
        #endregion
        #region 删
        /// <summary>
        /// 删除图元（将已删除标志置为0，下次压缩图幅和查询图元时自动跳过）
        /// </summary>
        /// <param name="entityID"></param>
        public void DeleteEntity(int entityID) {
            if (myLayerType == CoordFileType.ReadOnly) return;
            // Ids above the total count, read-only layers and entities that EntityExists rejects
            // are all ignored without any change.
            if (entityID > entityCount2) return;
            if (!EntityExists(entityID)) return;
            dirtyFlag = true;
            deletedCount++;
            entityCount--;
            // 修改无效实体数
            indexStream.Seek(4L, SeekOrigin.Begin);
            indexWriter.Write(deletedCount);
            if (shapeKind == ShapeType.Polygon || shapeKind == ShapeType.PolyLine) {
                // 修改已删除标志
                indexStream.Seek((long)(entityID * 53 + 8), SeekOrigin.Begin);
                indexWriter.Write((byte)0);
            }
            else {
                // 修改已删除标志
                indexStream.Seek((long)(entityID * 5 + 8), SeekOrigin.Begin);
                indexWriter.Write((byte)0);
            }
            // 修改空间索引
            if (shapeKind == ShapeType.Polygon || shapeKind == ShapeType.PolyLine) {
                shapeIndex.RemoveRecord(entityID);
            } else {
                // Points are removed with the data and index streams passed along, while lines and
                // areas are removed by id alone.
                shapeIndex.RemovePoint(entityID, dataStream, indexStream, indexWriter);
            }
            // 修改内存空间属性数据
            if (shapeKind == ShapeType.Polygon) {
                int i;
                if (currentTiles != null) {
                    // Only the first entry with a matching id is removed from each in-memory list.
                    for (i = 0; i < currentTiles.Count; i++) {
                        if (((XArea)currentTiles[i]).EntityID == entityID) {
                            currentTiles.RemoveAt(i);
                            break;
                        }
                    }
                }
                if (backupShapes != null) {
                    for (i = 0; i < backupShapes.Count; i++) {
                        if (((XArea)backupShapes[i]).EntityID == entityID) {
                            backupShapes.RemoveAt(i);
                            break;
                        }
                    }
                }
                if (archivedShapes != null) {
                    for (i = 0; i < archivedShapes.Count; i++) {
                        if (((XArea)archivedShapes[i]).EntityID == entityID) {
                            archivedShapes.RemoveAt(i);
                            break;
                        }
                    }
                }
            } 
            else if (shapeKind == ShapeType.PolyLine) {
                int i;
                if (currentTiles != null) {
                    for (i = 0; i < currentTiles.Count; i++) {
                        if (((XLine)currentTiles[i]).EntityID == entityID) {
                            currentTiles.RemoveAt(i);
                            break;
                        }
                    }
                }
                if (backupShapes != null) {
                    for (i = 0; i < backupShapes.Count; i++) {
                        if (((XLine)backupShapes[i]).EntityID == entityID) {
                            backupShapes.RemoveAt(i);
                            break;
                        }
                    }
                }
                if (archivedShapes != null) {
                    for (i = 0; i < archivedShapes.Count; i++) {
                        if (((XLine)archivedShapes[i]).EntityID == entityID) {
                            archivedShapes.RemoveAt(i);
                            break;
                        }
                    }
                }
            } else if (shapeKind == ShapeType.Point) {
                if (pointEntities != null) {
                    for (int i = 0; i < pointEntities.Count; i++) {
                        if (pointEntities[i].EntityID == entityID) {
                            pointEntities.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
            // 修改空间图幅范围
            cachedBox = shapeIndex.GetBounds();
            WriteHeaderBounds();
            // 修改属性数据
            DeleteEntity2(entityID);
        }
        #endregion
        #endregion
    }
}
