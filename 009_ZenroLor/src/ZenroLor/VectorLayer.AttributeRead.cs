/*
 * Keeps a layer's attributes in a SQLite table named al and writes the layer's binary data,
 * attribute and index files. The database methods share one connection, one command and one
 * reader. Most of them first make sure the connection is open, and every one closes any reader
 * still open before running its statement, so only one result set is live at a time.
 * StartReadProperties or StartReadAPPointPropertiesWithSQL opens a reader that GetNextProperties
 * walks row by row until EndReadProperties closes it; any other query in between closes that
 * reader. Field columns are addressed as tableName followed by the field name, with fieldLengths
 * and fieldTypes at the same indexes as fieldNames.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data.SQLite;

namespace ZenroLor
{
    public partial class VectorLayer
    { 
        /// <summary>
        /// Update the value of the attribute by the entity ID
        /// </summary>
        /// <param name="entityID">The entity id of the attribute</param>
        /// <param name="updateValue">The Values of all the fileds</param>
        public bool UpdataAnProperty(int entityID, List<string> updateValue)
        {
            string sql = "";
            try
            {
                // IDs above entityCount2 are refused without touching the database;
                // CreateLayerFiles resets entityCount2 to 0.
                if (entityID > entityCount2) return false;

                // After a reopen a fresh command is made, and the next step attaches it to the
                // connection, since a new SQLiteCommand has none.
                if (this.dbConnection.State == System.Data.ConnectionState.Broken || this.dbConnection.State == System.Data.ConnectionState.Closed)
                {
                    this.dbConnection.Open();
                    this.dbCommand = new SQLiteCommand();
                }
                if (this.dbCommand.Connection == null) this.dbCommand.Connection = this.dbConnection;

                // The command is shared, so parameters left over from an earlier call are cleared
                // before this statement adds its own.
                this.dbCommand.Parameters.Clear();
                // Each field gets a numbered parameter rather than its text in the SQL. Example:
                // with tableName "t_", fields A and B and entityID 7, the statement becomes update
                // al set t_A=@value0, t_B=@value1 where ID=7. updateValue must hold at least
                // fieldNames.Count items; fewer items, or an empty fieldNames, throws here and the
                // method returns false.
                sql = "update al set " + tableName + fieldNames[0] + "=@value0";
                // Each value is passed through TruncateToBytes with the length declared for that
                // field before it is bound.
                this.dbCommand.Parameters.AddWithValue("@value0", TruncateToBytes(updateValue[0], fieldLengths[0]));
                for (int i = 1; i < fieldNames.Count; i++)
                {
                    sql += ", " + tableName + fieldNames[i] + "=@value" + i;
                    this.dbCommand.Parameters.AddWithValue("@value" + i, TruncateToBytes(updateValue[i], fieldLengths[i]));
                }
                // The ID is an int, so it is appended directly and needs no quoting.
                sql += " where ID=" + entityID;
                // A reader still open from an earlier query is closed before the shared command
                // runs a new statement.
                if (this.dbReader != null && !this.dbReader.IsClosed) this.dbReader.Close();
                this.dbCommand.CommandText = sql;
                this.dbCommand.ExecuteNonQuery();
                // Cleared again so the bound values do not carry into the next statement run on
                // the shared command.
                this.dbCommand.Parameters.Clear();

                return true;
            }
            catch
            {
            }
            // Any exception, whether from opening, binding or executing, ends here and is reported
            // only as false.
            return false;
        }

        /// <summary>
        /// Writes newX into the Area column and newY into the Length column of the existing row
        /// with this ID; it updates and never inserts. Nothing is caught, so failures propagate,
        /// and it returns true whenever it completes.
        /// </summary>
        private bool InsertEntityCoord(int id, double newX, double newY)
        {
            if (this.dbConnection.State == System.Data.ConnectionState.Broken || this.dbConnection.State == System.Data.ConnectionState.Closed)
            {
                this.dbConnection.Open();
                this.dbCommand = new SQLiteCommand();
            }
            if (this.dbCommand.Connection == null) this.dbCommand.Connection = this.dbConnection;

            this.dbCommand.Parameters.Clear();
            string sql = "update al set Area=@x,Length=@y";
            this.dbCommand.Parameters.AddWithValue("@x", newX);
            this.dbCommand.Parameters.AddWithValue("@y", newY);
            sql += " where ID =" + id;
            
            if (this.dbReader != null && !this.dbReader.IsClosed) this.dbReader.Close();
            this.dbCommand.CommandText = sql;
            this.dbCommand.ExecuteNonQuery();
            this.dbCommand.Parameters.Clear();

            return true;
        }

        /// <summary>
        /// Delete the attribute by the ID
        /// </summary>
        /// <param name="entityId">The entity id of the attribute</param>
        /// <returns>True: Successful; False: Failed.</returns>
        private bool DeleteEntity3(int entityId)
        {
            try
            {
                // This method does not create or reopen the connection or command; it relies on an
                // earlier call having set them up, and a null command throws into the catch, which
                // returns false.
                if (this.dbReader != null && !this.dbReader.IsClosed) this.dbReader.Close();

                string sql = "delete from al where ID=" + entityId;
                this.dbCommand.CommandText = sql;
                this.dbCommand.ExecuteNonQuery();
            }
            catch
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Start to read all the attributes from the first attribute
        /// </summary>
        public void StartReadProperties()
        {
            // Command and connection are made lazily; the SQLite data source is basePath, the
            // layer path without extension.
            if (this.dbCommand == null) this.dbCommand = new SQLiteCommand();
            if (this.dbConnection == null)
            {
                this.dbConnection = new SQLiteConnection();
                this.dbConnection.ConnectionString = "Data Source=" + basePath + ";Version=3;";
                this.dbConnection.Open();
            }
            // A connection closed by CloseDataConnect or GetArea_Length is reopened here.
            if (this.dbConnection.State == System.Data.ConnectionState.Broken || this.dbConnection.State == System.Data.ConnectionState.Closed) this.dbConnection.Open();
            if (this.dbCommand.Connection != this.dbConnection) this.dbCommand.Connection = this.dbConnection;
            if (this.dbReader != null && !this.dbReader.IsClosed) this.dbReader.Close();

            string sql = "select * from ";
            dbCommand.CommandText = sql;
            // The flag is set before the reader opens and cleared by EndReadProperties; the reader
            // left in dbReader is the one GetNextProperties reads from.
            this.bStartReadProperties = true;
            this.dbReader = this.dbCommand.ExecuteReader();
        }

        /// <summary>
        /// Prepares the shared connection and command the same way the query methods do, without
        /// running anything. DeleteEntity3 and GetFieldValue do no setup of their own and depend on
        /// a connection prepared like this.
        /// </summary>
        public void OpenDataConnect()
        {
            if (this.dbCommand == null) this.dbCommand = new SQLiteCommand();
            if (this.dbConnection == null)
            {
                this.dbConnection = new SQLiteConnection();
                this.dbConnection.ConnectionString = "Data Source=" + basePath + ";Version=3;";
                this.dbConnection.Open();
            }
            if (this.dbConnection.State == System.Data.ConnectionState.Broken || this.dbConnection.State == System.Data.ConnectionState.Closed) this.dbConnection.Open();
            if (this.dbCommand.Connection != this.dbConnection) this.dbCommand.Connection = this.dbConnection;
        }

        /// <summary>
        /// Closes the reader and the connection but keeps both objects, so later calls reopen the
        /// same connection; it throws if no connection was ever created.
        /// </summary>
        public void CloseDataConnect()
        {
            if (this.dbReader != null) this.dbReader.Close(); 
            this.dbConnection.Close();
        }

        /// <summary>
        /// 按sql来读属性
        /// </summary>
        public void StartReadAPPointPropertiesWithSQL(string sql, bool need_return_Area_Length)
        {
            // The caller's SQL runs exactly as given, with no parameters, and the reader it opens
            // is then walked with GetNextProperties. Unlike StartReadProperties, this does not set
            // bStartReadProperties.
            if (this.dbCommand == null) this.dbCommand = new SQLiteCommand();
            if (this.dbConnection == null)
            {
                this.dbConnection = new SQLiteConnection();
                this.dbConnection.ConnectionString = "Data Source=" + basePath + ";Version=3;";
                this.dbConnection.Open();
            }
            if (this.dbConnection.State == System.Data.ConnectionState.Broken || this.dbConnection.State == System.Data.ConnectionState.Closed) this.dbConnection.Open();
            if (this.dbCommand.Connection != this.dbConnection) this.dbCommand.Connection = this.dbConnection;
            if (this.dbReader != null && !this.dbReader.IsClosed) this.dbReader.Close();

            dbCommand.CommandText = sql;
            this.dbReader = this.dbCommand.ExecuteReader();
        }

        /// <summary>
        /// Get the properties of the next attribute
        /// </summary>
        /// <returns>The next attribute array</returns>
        public string[] GetNextProperties(bool needReadAreaLength)
        {
            // Returns null when the connection is not open, for example after GetArea_Length or
            // CloseDataConnect has closed it. dbReader must already exist, because the next call
            // uses it unchecked.
            if (this.dbConnection.State != System.Data.ConnectionState.Open) return null;

            // Reaching the end of the rows closes the reader here, so a null result means the
            // cursor is finished; EndReadProperties can still be called afterwards.
            if (!this.dbReader.Read())
            {
                this.dbReader.Close();
                return null;
            }

            // The capacity is only a hint; the list grows to however many columns the query
            // returned.
            List<string> results = new List<string>(fieldNames.Count + 3);

            // Every column is kept, including the first one, which GetPropertyFormID drops and
            // this method does not.
            for (int fieldIndex = 0; fieldIndex < this.dbReader.FieldCount; fieldIndex++)
                results.Add(this.dbReader.GetValue(fieldIndex).ToString());
            // When area and length are not wanted, the last two columns are removed; a result with
            // fewer than two columns would throw here.
            if (!needReadAreaLength)
            {
                results.RemoveAt(results.Count - 1);
                results.RemoveAt(results.Count - 1);
            }

            return results.ToArray();
        }

        /// <summary>
        /// Stop reading the attributes through the next
        /// </summary>
        public void EndReadProperties()
        {
            this.bStartReadProperties = false;
            if (this.dbReader != null) this.dbReader.Close();
        }

        /// <summary>
        /// Get the attributes by the entity ID
        /// </summary>
        /// <param name="entityID">The entity id of the attribute</param>
        /// <returns>The array of the attribute</returns>
        public string[] GetPropertyFormID(int entityID, bool needGetArea_Length)
        {
            try
            {
                // With no fields and no area or length wanted there is nothing to return, so no
                // query is run.
                if (fieldNames.Count == 0 && !needGetArea_Length) return null;

                if (this.dbCommand == null) this.dbCommand = new SQLiteCommand();

                if (this.dbConnection == null)
                {
                    this.dbConnection = new SQLiteConnection();
                    this.dbConnection.ConnectionString = "Data Source=" + basePath + ";Version=3;";
                    this.dbConnection.Open();
                }
                if (this.dbConnection.State == System.Data.ConnectionState.Broken || this.dbConnection.State == System.Data.ConnectionState.Closed) this.dbConnection.Open();
                if (this.dbCommand.Connection != this.dbConnection) this.dbCommand.Connection = this.dbConnection;
                if (this.dbReader != null && !this.dbReader.IsClosed) this.dbReader.Close();

                string sql = "select * from al where ID=" + entityID;
                dbCommand.CommandText = sql;
                this.dbReader = this.dbCommand.ExecuteReader();

                // A missing row is not final. If GetCoord finds geometry for this ID, a row of
                // empty field values is inserted with 0 area and length, and those same values are
                // returned, with "0","0" appended when area and length are wanted. Without
                // geometry the result is null.
                if (!this.dbReader.Read())
                {
                    this.dbReader.Close();
                    if (GetCoord(entityID) != null)
                    {
                        List<string> rs_Empty = CreateEmptyFieldValues();
                        InsertRecord(entityID, rs_Empty, 0, 0);
                        if (needGetArea_Length)
                        {
                            rs_Empty.Add("0");
                            rs_Empty.Add("0");
                        }
                        return rs_Empty.ToArray();
                    }
                    else
                        return null;
                }

                List<string> results = new List<string>(fieldNames.Count + 3);

                for (int fieldIndex = 0; fieldIndex < this.dbReader.FieldCount; fieldIndex++)
                    results.Add(this.dbReader.GetValue(fieldIndex).ToString());
                // The last two columns are dropped when not wanted, then the first column is
                // dropped. Example: a row of 5 columns (ID, two fields, two trailing columns)
                // becomes 3 values with needGetArea_Length false and then 2 after the first is
                // dropped, one per field; with it true, the result is 4 values.
                if (!needGetArea_Length)
                {
                    results.RemoveAt(results.Count - 1);
                    results.RemoveAt(results.Count - 1);
                }
                results.RemoveAt(0);

                this.dbReader.Close();
                return results.ToArray();
            }
            catch
            {
                // Any failure closes the reader and returns null, the same result as an ID with no
                // row and no geometry.
                if (this.dbReader != null && !this.dbReader.IsClosed) this.dbReader.Close();
                return null;
            }
        }

        /// <summary>
        /// Points and text get 0 for both values without a query. For other shapes the row's values
        /// are parsed into area and length; if the ID has no row, both refs keep whatever the
        /// caller passed in. Either way the connection is closed before returning, so
        /// GetNextProperties returns null until something reopens it.
        /// </summary>
        public void GetArea_Length(int entityID, ref double area, ref double length)
        {
            if (shapeKind == ZenroLor.ShapeType.Point
                || shapeKind == ZenroLor.ShapeType.Text)
            {
                area = length = 0;
                return;
            }

            if (this.dbCommand == null) this.dbCommand = new SQLiteCommand();
            if (this.dbConnection == null)
            {
                this.dbConnection = new SQLiteConnection();
                this.dbConnection.ConnectionString = "Data Source=" + basePath + ";Version=3;";
                this.dbConnection.Open();
            }
            if (this.dbConnection.State == System.Data.ConnectionState.Broken || this.dbConnection.State == System.Data.ConnectionState.Closed) this.dbConnection.Open();
            if (this.dbCommand.Connection != this.dbConnection) this.dbCommand.Connection = this.dbConnection;
            if (this.dbReader != null && !this.dbReader.IsClosed) this.dbReader.Close();

            string sql = "select Length,Area from al where ID=" + entityID;
            dbCommand.CommandText = sql;
            this.dbReader = this.dbCommand.ExecuteReader();

            if (!this.dbReader.Read())
            {
                this.dbReader.Close();
                this.dbConnection.Close();
                return;
            }

            // Column 1 is read as area and column 0 as length, in the order the query names
            // them. double.Parse throws on a non-numeric value, and
            // nothing here catches it.
            area = double.Parse(this.dbReader.GetValue(1).ToString());
            length = double.Parse(this.dbReader.GetValue(0).ToString());
            this.dbReader.Close();
            this.dbConnection.Close();
        }

        /// <summary>
        /// Get the list of the matchd attribute Id through values
        /// </summary>
        /// <param name="fieldName">The field name</param>
        /// <param name="fieldValue">The values</param>
        /// <returns>The matched list of the attribute Ids</returns>
        public List<int> GetIDFormProperty(string fieldName, string fieldValue, bool bLike)
        {
            try
            {
                if (this.dbCommand == null) this.dbCommand = new SQLiteCommand();
                if (this.dbConnection == null)
                {
                    this.dbConnection = new SQLiteConnection();
                    this.dbConnection.ConnectionString = "Data Source=" + basePath + ";Version=3;";
                    this.dbConnection.Open();
                }
                if (this.dbConnection.State == System.Data.ConnectionState.Broken || this.dbConnection.State == System.Data.ConnectionState.Closed) this.dbConnection.Open();
                if (this.dbCommand.Connection != this.dbConnection) this.dbCommand.Connection = this.dbConnection;

                string sql = "";
                this.dbCommand.Parameters.Clear();
                // Only the value is a parameter; the column name is joined into the SQL text.
                // bLike selects a LIKE comparison, and fieldValue goes in unchanged, so any % or _
                // wildcards must come from the caller. A null value is matched as the empty
                // string.
                if (!bLike)
                    sql = "select * from al where " + tableName + fieldName + " = @fieldValue";
                else
                    sql = "select * from al where " + tableName + fieldName + " like @fieldValue";
                this.dbCommand.Parameters.AddWithValue("@fieldValue", fieldValue ?? "");
                if (this.dbReader != null && !this.dbReader.IsClosed) this.dbReader.Close();
                this.dbCommand.CommandText = sql;
                this.dbReader = this.dbCommand.ExecuteReader();

                List<int> ids = new List<int>();
                // The first column of every matching row is converted to int and collected; no
                // match gives an empty list, not null.
                while (dbReader.Read())
                    ids.Add(Convert.ToInt32(dbReader.GetValue(0)));

                this.dbReader.Close();
                this.dbCommand.Parameters.Clear();

                return ids;
            }
            catch (Exception ex)
            {
                // The reader is closed before the exception is rethrown to the caller, whereas
                // GetPropertyFormID returns null on failure.
                if (this.dbReader != null && !this.dbReader.IsClosed) this.dbReader.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Get the field value for the entity
        /// </summary>
        /// <param name="fieldIndex">The index of the field</param>
        /// <param name="entityID">The entity id of the attribute</param>
        /// <returns>The value of the attribute for the entity</returns>
        public string GetFieldValue(int fieldIndex, int entityID)
        {
            // No connection setup is done here, so the command must already be attached.
            // fieldIndex indexes fieldNames and throws when it is out of range.
            if (this.dbReader != null && !this.dbReader.IsClosed) this.dbReader.Close();
            string sql = "select " + tableName + fieldNames[fieldIndex] + " from al where ID=" + entityID;
            this.dbCommand.CommandText = sql;
            this.dbReader = this.dbCommand.ExecuteReader();
            // No matching row yields an empty string. The reader is not closed on either branch;
            // the next method that uses the command closes it.
            if (this.dbReader.Read())
                return this.dbReader.GetValue(0).ToString();
            else
                return "";
        }

        /// <summary>
        /// Appends one GPS record at the end of the attribute stream and flushes. The record holds
        /// the six members in a fixed order, which anything reading the stream back must follow.
        /// </summary>
        private void AppendGpsInfo(XGPSInfo gpsInfo)
        {
            this.attributeWriter.BaseStream.Seek(0, SeekOrigin.End);
            this.attributeWriter.Write(gpsInfo.AntannaHeight);
            this.attributeWriter.Write(gpsInfo.GPSData);
            this.attributeWriter.Write(gpsInfo.GPSTime);
            this.attributeWriter.Write(gpsInfo.HDOP);
            this.attributeWriter.Write(gpsInfo.RecordType);
            this.attributeWriter.Write(gpsInfo.SolType);
            this.attributeWriter.Flush();
        }

        private void AppendGpsInfos(List<XGPSInfo> gpsInfos)
        {
            // A null list writes nothing; an empty list only seeks and flushes.
            if (gpsInfos == null) return;
            this.attributeWriter.BaseStream.Seek(0, SeekOrigin.End);
            // Records are written in list order with the same member order as AppendGpsInfo, and
            // the stream is flushed once after the last one.
            foreach (XGPSInfo xgpsInfo in gpsInfos) 
            {
                this.attributeWriter.Write(xgpsInfo.AntannaHeight);
                this.attributeWriter.Write(xgpsInfo.GPSData);
                this.attributeWriter.Write(xgpsInfo.GPSTime);
                this.attributeWriter.Write(xgpsInfo.HDOP);
                this.attributeWriter.Write(xgpsInfo.RecordType);
                this.attributeWriter.Write(xgpsInfo.SolType);
            }
            this.attributeWriter.Flush();
        }

        private void WriteGpsInfoAt(uint EntityID, XGPSInfo gpsInfo)
        {
            // Seeking from the current position by EntityID minus that position lands at absolute
            // offset EntityID, so the ID is used as a byte offset. Example: at position 120 with
            // EntityID 40 the offset is -80, ending at 40. Nothing is flushed here.
            this.attributeWriter.BaseStream.Seek(EntityID - attributeWriter.BaseStream.Position, SeekOrigin.Current);
            this.attributeWriter.Write(gpsInfo.AntannaHeight);
            this.attributeWriter.Write(gpsInfo.GPSData);
            this.attributeWriter.Write(gpsInfo.GPSTime);
            this.attributeWriter.Write(gpsInfo.HDOP);
            this.attributeWriter.Write(gpsInfo.RecordType);
            this.attributeWriter.Write(gpsInfo.SolType);
        }

        /// <summary>
        /// Removes entries lying far outside the box from the list in place and marks their entity
        /// states invisible and unlocked. The list must have the element type that matches
        /// shapeKind, or the cast throws; lists for other shape kinds are left unchanged.
        /// </summary>
        private void FilterByEdgeBox(System.Collections.IList coords, EdgeBox ebBox)
        {
            if (coords == null) return;

            // The box width serves as the tolerance. Example: with a width of 100, a polygon whose
            // MBR lies outside the box at a measured distance of 150 is removed, and one at 60 is
            // kept.
            double edge = ebBox.Width;

            if (shapeKind == ZenroLor.ShapeType.Polygon)
            {
                List<XArea> areaList = (List<XArea>)coords;
                for (int i = 0; i < areaList.Count; i++)
                {
                    if (ebBox.IsBeyond(areaList[i].MBR) && ebBox.MessureDistance(areaList[i].MBR) > edge)
                    {
                        entityStates[areaList[i].EntityID].bIsVisible = false;
                        entityStates[areaList[i].EntityID].bBeLocked = false;
                        // Decrementing i after RemoveAt makes the loop revisit the index that the
                        // next element has shifted into, so no entry is skipped.
                        coords.RemoveAt(i--);
                    }
                }
            }
            else if (shapeKind == ZenroLor.ShapeType.PolyLine)
            {
                List<XLine> lineList = (List<XLine>)coords;
                for (int i = 0; i < lineList.Count; i++)
                {
                    if (ebBox.IsBeyond(lineList[i].MBR) && ebBox.MessureDistance(lineList[i].MBR) > edge)
                    {
                        entityStates[lineList[i].EntityID].bIsVisible = false;
                        entityStates[lineList[i].EntityID].bBeLocked = false;
                        coords.RemoveAt(i--);
                    }
                }
            }
            else if (shapeKind == ZenroLor.ShapeType.Point)
            {
                List<XPoint> pointList = (List<XPoint>)coords;
                for (int i = 0; i < pointList.Count; i++)
                {
                    // A point inside the box is always kept. A point outside it is removed when
                    // its X distance exceeds the box height or its Y distance exceeds the width.
                    if (ebBox.IsInBox(pointList[i].Coord) == false)
                        if (ebBox.MessureXDistance(pointList[i].Coord) > ebBox.Height || ebBox.MessureYDistance(pointList[i].Coord) > edge)
                        {
                            entityStates[pointList[i].EntityID].bIsVisible = false;
                            entityStates[pointList[i].EntityID].bBeLocked = false;
                            coords.RemoveAt(i--);
                        }
                }
            }
        }

        /// <summary>
        /// Create a new file during the initialization
        /// </summary>
        /// <param name="fileName">The Layer path and the layer name without the extension</param>
        /// <param name="shape">The Geometry type</param>
        private void CreateLayerFiles(string fileName, ShapeType shape)
        {
            // baseFileName drops the extension, and basePath joins the directory with that name;
            // basePath is also the SQLite data source for the query methods and the stem of the
            // .vdb file.
            this.baseFileName = Path.GetFileNameWithoutExtension(fileName);

            this.shapeKind = shape;

            basePath = Path.GetDirectoryName(fileName) + @"\" + baseFileName;
            // The other files are named as OpenLayer2 opens them: the data file is the .vdb that
            // OpenFile takes, the rest come from the same path and names.
            string path = Path.GetDirectoryName(fileName) + ResourceStrings.StringTable.Get(4684) + baseFileName;

            this.shapeIndex = new Storage.SpatialIndexFile(shape, path, FileMode.Create, FileAccess.ReadWrite);

            this.dataStream = new FileStream(basePath + ".vdb", FileMode.Create, FileAccess.ReadWrite);
            this.dataReader = new BinaryReader(dataStream);
            // Field names are written in the default encoding that pads and reads them.
            this.dataWriter = new BinaryWriter(dataStream, System.Text.Encoding.Default);

            // The header holds three marker characters, the shape byte, four bounds doubles and
            // three int counters, all zero at creation, followed by the field count.
            this.dataWriter.Write('1');
            this.dataWriter.Write('0');
            this.dataWriter.Write('1');
            this.dataWriter.Write((byte)shape);

            this.dataWriter.Write(0.0);  //xMin
            this.dataWriter.Write(0.0);  //xMax
            this.dataWriter.Write(0.0);  //YMin
            this.dataWriter.Write(0.0);  //YMax
            this.dataWriter.Write(0);    //ID Max
            this.dataWriter.Write(0);    //Part Size
            this.dataWriter.Write(0);    //FCount
            this.dataWriter.Write(fieldNames.Count);
            for (int i = 0; i < fieldNames.Count; i++)//field information
            {
                string name = fieldNames[i];
                // Names are padded with '\0' until their byte count in the default encoding
                // reaches 50. Example: "Name" is 4 bytes, gets 46 nulls and is written as 50
                // bytes. A name already 50 bytes or longer is written at its full length. Each
                // name is followed by its length and its type as a byte.
                while (System.Text.Encoding.Default.GetByteCount(name) < 50)
                    name += '\0';

                this.dataWriter.Write(name.ToCharArray());
                this.dataWriter.Write(fieldLengths[i]);
                this.dataWriter.Write((byte)fieldTypes[i]);
            }

            // Only point layers get an entity list, with room for 64; other shape kinds allocate
            // nothing here.
            switch (shape)
            {
                case ZenroLor.ShapeType.Polygon:
                case ZenroLor.ShapeType.PolyLine:
                    break;
                case ZenroLor.ShapeType.Point:
                    pointEntities = new List<XPoint>(64);
                    break;
               
            }

            // The attribute stream receives the GPS records written by AppendGpsInfo,
            // AppendGpsInfos and WriteGpsInfoAt.
            this.attributeStream = new FileStream(path + ResourceStrings.StringTable.Get(4690), FileMode.Create, FileAccess.ReadWrite);
            this.attributeReader = new BinaryReader(attributeStream);
            this.attributeWriter = new BinaryWriter(attributeStream);

            // The index file starts with two ints, -1 then 0, forming an 8-byte header;
            // FinishWrite reads the 5-byte entries that follow it.
            this.indexStream = new FileStream(path + ResourceStrings.StringTable.Get(4742), FileMode.Create, FileAccess.ReadWrite);
            this.indexReader = new BinaryReader(indexStream);
            this.indexWriter = new BinaryWriter(indexStream);
            this.indexWriter.Write(-1);
            this.indexWriter.Write(0);

            // entityCount2 bounds the IDs that UpdataAnProperty accepts and the loop in
            // FinishWrite.
            entityCount2 = 0;
        }

        private void FinishWrite(int curSumFeatures)
        {
            // Acts only when curSumFeatures is exactly 100; any other value does nothing.
            if (curSumFeatures == 100)
            {
                // For point layers with deletions, the spatial index nodes are saved into the data
                // file, and each index entry's stored offset is checked against the offset the
                // spatial index now reports.
                if (shapeKind == ZenroLor.ShapeType.Point && deletedCount > 0)
                {
                    this.shapeIndex.SaveNodes(dataStream);

                    byte isPoint = 0;
                    long oldOffset = 0;
                    long oldOffset2 = 0;
                    for (int i = 0; i < entityCount2; i++)
                    {
                        // Entries are 5 bytes after the 8-byte header: a flag byte, then a uint
                        // offset. Example: entity 3 has its flag at byte 23 and its offset at
                        // bytes 24 to 27.
                        indexStream.Seek(i * 5 + 8, SeekOrigin.Begin);
                        isPoint = indexReader.ReadByte();
                        if (isPoint != 0)
                        {
                            // ReadByte left the position on the offset, so it is read directly;
                            // entries whose flag is 0 are skipped.
                            oldOffset2 = indexReader.ReadUInt32();
                            oldOffset = this.shapeIndex.FindOffset(i, dataReader);
                            if (oldOffset != oldOffset2)
                            {
                                // Reading moved the position past the offset, so it is set back
                                // before the new offset overwrites the old one.
                                indexStream.Position = i * 5 + 9;
                                indexWriter.Write((uint)oldOffset);
                            }
                        }
                    }
                }

                // This runs for every shape kind once curSumFeatures is 100, even when no offsets
                // changed.
                this.dataStream.Position = 0;
                // Rewrites the header marker at the start of the data file.
                this.dataWriter.Write('1');
                this.dataWriter.Write('0');
                this.dataWriter.Write('1');
            }
        }
    }
}
