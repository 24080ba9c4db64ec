/*
 * Keeps the attribute records of a vector layer's entities in a SQLite table named al, with one
 * row per entity: ID first, then one column per field, then Length and Area. It can create that
 * table, insert, delete, update and search rows, fill a DataTable, and read field names from the
 * binary data stream. Most methods share the dbConnection, dbCommand and dbReader fields and
 * follow the same steps: reopen the connection if it is Broken or Closed, using a fresh command in
 * that case; attach the command; close any reader still open; then run the new SQL. Field columns
 * are named tableName plus the field name, and CheckTableHeader may clear tableName to an empty
 * string. The read methods close the connection after reading, while the insert, delete, exists
 * and update methods leave it open.
 */
using System;
using ZenroLor;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Data;
using System.Data.SQLite;


namespace ZenroLor
{
    /// <summary>
    ///  本程序用于存储矢量数据
    /// </summary>
    public partial class VectorLayer
    {
        /// <summary>
        /// 将实体记录填入数据表
        /// </summary>
        public DataTable FillDataTable(bool withID,bool withAL,bool isASC)
        {
            // Builds one of three SELECT forms from the flags, and any exception, such as a failed
            // Open or bad SQL, makes the method return null instead of throwing.
            try
            {
                // Reopening replaces dbCommand with a new command that has no connection, so the
                // check below must come after this block to attach one.
                if (dbConnection.State == ConnectionState.Broken ||
                    dbConnection.State == ConnectionState.Closed)
                {
                    dbConnection.Open();
                    dbCommand = new SQLiteCommand();
                }
                if (dbCommand.Connection == null)
                    dbCommand.Connection = dbConnection;

                string sAdd = "";
                sAdd = "";

                // This branch runs when both flags are true, and select * then also returns the
                // Length and Area columns.
                if (withID && withAL != false)
                {
                    if (!isASC)
                        sAdd = "select * from al order by id desc ";
                    else
                        sAdd = "select * from al order by id asc ";
                }
                else if(withID)
                {


                    // Selects the id and then the fields. For example, with an empty tableName and
                    // fields NAME and CODE this gives "select al.id,NAME,CODE from al order by
                    // al.id asc".
                    sAdd = "select al.id";
                    foreach (string fn in this.fieldNames)
                        sAdd = sAdd + "," + tableName + fn;
                    sAdd += " from al order by al.id";


                    if (isASC)
                        sAdd += " asc";
                    else
                        sAdd += " desc";
                }
                else
                {
                    // Starts every name with a comma and trims the leading one afterwards, so
                    // ",NAME,CODE" becomes "select NAME,CODE from al order by al.id  asc". With no
                    // field names the column list is empty, SQLite rejects the text, and the catch
                    // returns null.
                    foreach (string fn in this.fieldNames)
                        sAdd = sAdd + "," + tableName + fn;

                    sAdd = "select " + sAdd.TrimStart(',') + " from al order by al.id ";
                    if (isASC)
                        sAdd += " asc";
                    else
                        sAdd += " desc";

                }


                // A reader left open by an earlier call on the shared command is closed before
                // that command gets new text.
                if (dbReader!=null&&!dbReader.IsClosed)
                    dbReader.Close();
                dbCommand.CommandText = sAdd;
                // The adapter runs dbCommand and takes its column names from the query. The
                // adapter is disposed after filling, but the connection stays open.
                SQLiteDataAdapter pAdapter = new SQLiteDataAdapter(dbCommand);
                DataTable pTable = new DataTable();

                pAdapter.Fill(pTable);
                pAdapter.Dispose();
                return pTable;
            }
            catch(Exception)
            {
                return null;
            }


        }

        /// <summary>
        /// 获取彼此字段的值
        /// </summary>
        /// <param name="fieldIndex">字段索引号</param>
        /// <param name="entityID">实体ID</param>
        /// <returns>字段值</returns>
        public string SearchFieldValue(int fieldIndex, int entityID)
        {
            // Declared outside the try so that the catch can append the SQL text to its message.
            string strSql = "";

            try
            {

                if (dbConnection.State == ConnectionState.Broken ||
                    dbConnection.State == ConnectionState.Closed)
                {
                    dbConnection.Open();
                    dbCommand = new SQLiteCommand();
                }
                if (dbCommand.Connection == null)
                    dbCommand.Connection = dbConnection;

                // fieldIndex must be a valid index into fieldNames. The entity ID is joined into
                // the text as a plain integer.
                strSql = strSql + "select " + tableName + fieldNames[fieldIndex] +
                      " from al where id=" + "" + entityID;// 2.取值

                if (dbReader!=null&& !dbReader.IsClosed)
                    dbReader.Close();
                dbCommand.CommandText = strSql;
                dbReader = dbCommand.ExecuteReader();

                // A missing row returns an empty string. A NULL column also gives an empty string,
                // because DBNull.ToString() returns one, so callers cannot tell the two cases
                // apart.
                if (!dbReader.Read())
                {
                    dbReader.Close();
                    dbConnection.Close();
                    return "";
                }


                // Only the first column of the first row is read.
                string strt = dbReader.GetValue(0).ToString();

                dbReader.Close();
                dbConnection.Close();
                return strt;

            }
            catch (System.Exception err)
            {
                // The new exception carries the stack trace and the SQL text as its message, and
                // it does not keep the original exception as its inner exception.
                throw new System.Exception(err.StackTrace + "\r\n constr = " + strSql);
            }

        }

        /// <summary>
        /// 获取图层字段
        /// </summary>
        private void CheckTableHeader()
        {
            // Reads the CREATE statement that SQLite stores for table al and checks whether the
            // field columns carry a quoted "al." prefix.
            try
            {
                if (dbConnection.State == ConnectionState.Broken ||
                    dbConnection.State == ConnectionState.Closed)
                {
                    dbConnection.Open();
                    dbCommand = new SQLiteCommand();
                }
                if (dbCommand.Connection == null)
                    dbCommand.Connection = dbConnection;
                if (dbReader!= null && !dbReader.IsClosed)
                    dbReader.Close();
                string strSql = "";



                // SQLite's LIKE ignores ASCII case by default, so this also finds the table
                // created as [AL].
                strSql = "select sql from sqlite_master where type='table' and name like 'al';";

                dbCommand.CommandText = strSql;
                dbReader = dbCommand.ExecuteReader();


                // The result of Read is not checked. If no such table exists, the exception raised
                // here is caught below and the method returns with tableName unchanged.
                dbReader.Read();
                string str = dbReader.GetValue(0).ToString();
                // Drops everything up to and including the first '(' and splits the rest on
                // commas. Entry 0 is the ID column and the last two entries are Length and Area,
                // so the loop checks only the field entries. For example, four entries mean only
                // index 1 is checked.
                str = str.Substring(str.IndexOf('(') + 1);
                string[] strs = str.Split(',');

                for (int i = 1; i < strs.Length - 2; i++)
                    if (!strs[i].StartsWith("\"al."))
                    {
                        // An entry must begin exactly with a double quote followed by al. (with no
                        // leading space). The first entry that does not clears the prefix, and
                        // this loop never sets a non-empty one.
                        tableName = "";
                        break;
                    }



                dbReader.Close();
                dbConnection.Close();
            }
            catch (System.Exception)
            {
                return;
            }
        }
        /// <summary>
        ///  根据指定的字段值查找特定的实体序号
        /// </summary>
        /// <param name="fieldIndex">字段索引号</param>
        /// <param name="fieldValue">字段值</param>
        /// <returns>实体序号，未找到返回-1</returns>
        public int SearchField(int fieldIndex, string fieldValue)
        {

            // Unlike the methods above, this one has no try block, so exceptions from opening or
            // querying reach the caller.
            if (dbConnection.State == ConnectionState.Broken ||
                dbConnection.State == ConnectionState.Closed)
            {
                dbConnection.Open();
                dbCommand = new SQLiteCommand();
            }
            if (dbCommand.Connection == null)
                dbCommand.Connection = dbConnection;



            string strSql = "";

            // Selects al.* so that column 0 is the ID. The value is bound as a parameter, and null
            // is sent as an empty string.
            strSql = strSql + "select al.* from al where " + tableName + fieldNames[fieldIndex] +
                "=@value";// 2.取值

            if (dbReader!=null&& !dbReader.IsClosed)
                dbReader.Close();
            dbCommand.CommandText = strSql;
            dbCommand.Parameters.Clear();
            dbCommand.Parameters.AddWithValue("@value", fieldValue ?? "");
            dbReader = dbCommand.ExecuteReader();

            // Returns -1 when nothing matches. When several rows match, only the ID of the first
            // row returned is given back.
            if (!dbReader.Read())
            {
                dbReader.Close();
                dbConnection.Close();
                
                return -1;
            }


            int nt = Convert.ToInt32(dbReader.GetValue(0));


            dbReader.Close();
            dbConnection.Close();
            return nt;


        }

        /// <summary>
        ///  根据指定的字段值查找特定的实体序号
        /// </summary>
        /// <param name="fieldIndex">字段索引号</param>
        /// <param name="fieldValue">字段值</param>
        /// <returns>实体序号，未找到返回null</returns>
        public List<int> SearchFieldLike(int fieldIndex, string fieldValue)
        {

            if (dbConnection.State == ConnectionState.Broken ||
                dbConnection.State == ConnectionState.Closed)
            {
                dbConnection.Open();
                dbCommand = new SQLiteCommand();
            }
            if (dbCommand.Connection == null)
                dbCommand.Connection = dbConnection;



            string strSql = "";

            strSql = strSql + "select al.* from al where " + tableName + fieldNames[fieldIndex] +
                " like @value";// like

            if (dbReader != null && !dbReader.IsClosed)
                dbReader.Close();
            dbCommand.CommandText = strSql;
            dbCommand.Parameters.Clear();
            // Wraps the value in % to find substrings. A null value joins as empty, giving "%%",
            // which matches every non-NULL value. Any % or _ inside the value also acts as a
            // wildcard.
            dbCommand.Parameters.AddWithValue("@value", "%" + fieldValue + "%");
            dbReader = dbCommand.ExecuteReader();

            // No match returns null rather than an empty list, so callers must check for null.
            if (!dbReader.Read())
            {
                dbReader.Close();
                dbConnection.Close();
                return null;
            }

            // The first row was already read by the check above, so it is added before the loop
            // reads the rest. 256 is only the starting capacity.
            List<int> lt = new List<int>(256);
            lt.Add(Convert.ToInt32(dbReader.GetValue(0)));
            while(dbReader.Read())
            lt.Add(Convert.ToInt32(dbReader.GetValue(0)));


            dbReader.Close();
            dbConnection.Close();
            return lt;


        }

        /// <summary>
        /// 根据组合查询条件，获取实体序号
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public List<int> SearchCombineIndex(string sql)
        {
            // Runs the caller's SQL text exactly as given and converts column 0 of each row to an
            // int, so the query must put the ID first. Like SearchFieldLike, it returns null when
            // there are no rows.
            if (dbConnection.State == ConnectionState.Broken ||
                dbConnection.State == ConnectionState.Closed)
            {
                dbConnection.Open();
                dbCommand = new SQLiteCommand();
            }
            if (dbCommand.Connection == null)
                dbCommand.Connection = dbConnection;
            if (dbReader != null && !dbReader.IsClosed)
                dbReader.Close();
            dbCommand.CommandText = sql;
            dbReader = dbCommand.ExecuteReader();

            if (!dbReader.Read())
            {
                dbReader.Close();
                dbConnection.Close();
                return null;
            }

            List<int> lt = new List<int>(256);
            lt.Add(Convert.ToInt32(dbReader.GetValue(0)));
            while (dbReader.Read())
                lt.Add(Convert.ToInt32(dbReader.GetValue(0)));


            dbReader.Close();
            dbConnection.Close();
            return lt;
        }

        /// <summary>
        ///  创建SQLite数据库，并设置字段信息
        /// </summary>
        /// <param name="dbFilePath"></param>
        /// <param name="fieldNames"></param>
        /// <param name="fieldTypes"></param>
        /// <param name="lens"></param>
        private void CreateTable(string dbFilePath, List<string> fieldNames,
            List<FieldType> fieldTypes, List<int> lens)
        {


            // Any existing file at this path is deleted, so its records are lost before a fresh
            // database file is created.
            if (File.Exists(dbFilePath))
                File.Delete(dbFilePath);

            dbConnection = new SQLiteConnection();
            SQLiteConnection.CreateFile(dbFilePath);
            this.dbConnection.ConnectionString = "Data Source=" + dbFilePath;
            dbConnection.Open();

            // Columns: ID, the fields, then Length and Area, the order InsertRecord writes and
            // GetPropertyFormID reads back.
            string sql = @"CREATE TABLE IF NOT EXISTS [AL] (
	[ID] INTEGER PRIMARY KEY AUTOINCREMENT" ;





            // Each field becomes tableName plus its name, typed INTEGER or DOUBLE, or otherwise
            // the name from GetFieldTypeName with lens[i] in parentheses. fieldTypes and lens need
            // at least as many entries as fieldNames.
            for (int i = 0; i < fieldNames.Count; i++)
            {
                sql += ",";
                sql = sql + tableName + fieldNames[i];
                if (fieldTypes[i] == FieldType.Integer)
                    sql += " INTEGER ";
                else if (fieldTypes[i] == FieldType.Double)
                    sql += " DOUBLE ";
                else
                    sql = sql + " " + GetFieldTypeName(fieldTypes[i]) + "(" + lens[i] + ") ";
            }


            // Closes the table with Length and Area and adds a unique index on ID. Both statements
            // run in the single ExecuteNonQuery below.
            sql += @",[Length] DOUBLE,[Area] DOUBLE);
CREATE UNIQUE INDEX [AL_INDEX] ON [AL]([ID] ASC);";

            // These replacements apply to the whole script, field names included, so a field "A-B"
            // becomes column "A_B" and "?" becomes a space.
            sql = sql.Replace('?', ' ');
            sql = sql.Replace('-', '_');

            // A new command is created and bound here, and the connection is closed once the table
            // exists.
            dbCommand = new SQLiteCommand();
            if (dbReader != null && !dbReader.IsClosed)
                dbReader.Close();
            dbCommand.CommandText = sql;
            dbCommand.Connection = dbConnection;

            dbCommand.ExecuteNonQuery();

            dbConnection.Close();
        }


        /// <summary>
        /// 读取字段名
        /// </summary>
        private void ReadFieldNames()
        {
            // Saves the stream position and restores it at the end, so callers reading the stream
            // elsewhere keep their place.
            long pos = dataStream.Position;

            // Offset 48 holds an Int32 count. After it come that many names of 50 bytes each,
            // decoded with Encoding.Default.
            dataStream.Seek(48, SeekOrigin.Begin);

            int nFieldCounts = this.dataReader.ReadInt32();

            for (int i = 0; i < nFieldCounts; i++)
            {
                // Names are appended without clearing fieldNames first, so a second call adds them
                // again. Only spaces are trimmed.
                this.fieldNames.Add(Encoding.Default.GetString(dataReader.ReadBytes(50), 0, 50).Trim(' '));

            }
            dataStream.Seek(pos, SeekOrigin.Begin);

        }


        /// <summary>
        /// 读取SHP数据库中数据实体,返回实体CID集合
        /// </summary>
        /// <returns></returns>
        private List<int> GetEntityIds()  
        {

            List<int> dataID;

            // A negative entityCount2 returns null. EntitesCounts sets the starting capacity and
            // must not be negative, or the List constructor throws.
            if (entityCount2 < 0)
                return null;

            dataID = new List<int>(EntitesCounts);

            //读实体关键字

            if(dbCommand==null)
                dbCommand = new SQLiteCommand();
            // Unlike the other methods, this one copes with a null connection by building one on
            // basePath. It also rebinds the command whenever the command points at a different
            // connection.
            if (dbConnection==null )
            {
                dbConnection = new SQLiteConnection();
                this.dbConnection.ConnectionString = "Data Source=" + this.basePath + ";Version=3;";
                dbConnection.Open();
            }
            if (dbConnection.State == ConnectionState.Broken ||
                dbConnection.State == ConnectionState.Closed)
                dbConnection.Open();
            if (dbCommand.Connection != dbConnection)
                dbCommand.Connection = dbConnection;
            if (dbReader != null && !dbReader.IsClosed)
                dbReader.Close();
            string strSql = "";

            // There is no ORDER BY, so the IDs come back in whatever order SQLite returns them.
            strSql = "select id from al;";// 2.取值
            
            dbCommand.CommandText = strSql;
            dbReader = dbCommand.ExecuteReader();
            while (dbReader.Read())
                dataID.Add(int.Parse(dbReader.GetValue(0).ToString()));

            dbReader.Close();
            dbConnection.Close();

            return dataID;
        }

        /// <summary>
        /// 向SQLite中添加实体
        /// </summary>
        /// <param name="CID"></param>
        /// <param name="values"></param>
        private void InsertRecord(int CID, List<string> values,double Area,double Length)
        {


            // A null values list is replaced by CreateEmptyFieldValues, which keeps the column
            // count right for the insert.
            if (values == null)
                values = CreateEmptyFieldValues();

            if (dbConnection.State == ConnectionState.Broken||
                dbConnection.State == ConnectionState.Closed)
            {
                dbConnection.Open();
                dbCommand = new SQLiteCommand();
            }
            if (dbCommand.Connection == null)
                dbCommand.Connection = dbConnection;



            string strSql = "";

            // The CID is written as the ID instead of letting AUTOINCREMENT pick one, so reusing
            // an existing CID violates the primary key and ExecuteNonQuery throws.
            strSql = strSql + "insert into al values (" + CID;
            dbCommand.Parameters.Clear();

            for (int i = 0; i < values.Count; i++)
            {
                // Numeric values are bound as parameters, and an empty string or "NULL" in any
                // case becomes DBNull. For example, values "" and "3.5" with types Integer and
                // Double give "(7,@v0,@v1" with @v0 NULL and @v1 "3.5".
                if (this.fieldTypes[i] == FieldType.Integer ||
                    this.fieldTypes[i] == FieldType.Double)
                {
                    if (values[i] == "")
                        values[i] = "NULL";
                    string paramName = "@v" + i;
                    strSql = strSql + "," + paramName;
                    if (values[i] == null || string.Equals(values[i], "NULL", StringComparison.OrdinalIgnoreCase))
                        dbCommand.Parameters.AddWithValue(paramName, DBNull.Value);
                    else
                        dbCommand.Parameters.AddWithValue(paramName, values[i]);
                }
                else if (this.fieldTypes[i] == FieldType.Date)
                {
                    // Dates are quoted with any single quotes doubled, and they get no length
                    // limit.
                    strSql = strSql + "," + "'" + (values[i] ?? "").Replace("'", "''") + "'"; 
                }
                else
                    strSql = strSql + "," + "'" + TruncateToBytes(values[i],fieldLengths[i]) + "'";
            }

            // Length is written before Area even though the parameters are listed the other way
            // round, because this matches the column order. The invariant culture keeps 12.5 as
            // "12.5" rather than "12,5".
            strSql = strSql + "," + Length.ToString(System.Globalization.CultureInfo.InvariantCulture);
            strSql = strSql + "," + Area.ToString(System.Globalization.CultureInfo.InvariantCulture);


            strSql = strSql + ")";
            if (dbReader != null && !dbReader.IsClosed)
                dbReader.Close();
            dbCommand.CommandText = strSql;
            dbCommand.ExecuteNonQuery();
            

        }

    
        /// <summary>
        /// Keeps characters while the Encoding.Default byte count stays within len. For example,
        /// "abcdef" with len 4 in a one-byte encoding gives "abcd". Quotes are doubled after the
        /// cut, so the result can be longer than len.
        /// </summary>
        private string TruncateToBytes(string val,int len)
        {
            string val1 = val;
            if (Encoding.Default.GetByteCount(val) > len)
            {
                val = val1;
                val1 = "";
                for (int i = 0; i < val.Length; i++)
                {
                    if (Encoding.Default.GetByteCount(val1 + val[i]) > len)
                    {
                        break;
                    }
                    else val1 = val1 + val[i];
                }
            }
            return val1.Replace("'", "''");
        }

        /// <summary>
        /// 删除与CID值有关的SQlite记录
        /// </summary>
        /// <param name="CID">实体CID</param>
        private void DeleteEntity2(int CID)
        {
            // Deletes by ID without checking that the row exists. A missing ID affects no rows,
            // and the connection is left open.
            if (dbConnection.State == ConnectionState.Broken ||
                dbConnection.State == ConnectionState.Closed)
            {
                dbConnection.Open();
                dbCommand = new SQLiteCommand();
            }
            if (dbCommand.Connection == null)
                dbCommand.Connection = dbConnection;
            if (dbReader != null && !dbReader.IsClosed)
                dbReader.Close();
            
            string strSql = "";

            strSql = strSql + "delete from al where id=" + CID;
           dbCommand.CommandText = strSql;
           dbCommand.ExecuteNonQuery();


        }

        /// <summary>
        /// 执行指定记录CID确实存在指定图斑记录
        /// </summary>
        /// <param name="CID"></param>
        /// <returns></returns>
        private bool EntityExists(int CID)
        {
            // Any error returns false, so a failed query looks the same as a missing entity.
            try
            {
                if (dbConnection.State == ConnectionState.Broken ||
                dbConnection.State == ConnectionState.Closed)
                {
                    dbConnection.Open();
                    dbCommand = new SQLiteCommand();
                }
                if (dbCommand.Connection == null)
                    dbCommand.Connection = dbConnection;
                if (dbReader != null && !dbReader.IsClosed)
                    dbReader.Close();

                string strSql = "";
                strSql = "select 1 from al where id=" + CID;

                dbCommand.CommandText = strSql; 
                dbReader = dbCommand.ExecuteReader();

                // Read is true only if a row with that ID exists. The reader is closed, but the
                // connection stays open.
                bool bret= dbReader.Read();

                dbReader.Close();

                return bret;
            }
            catch
            {
                return false;
            }


        }

        /// <summary>
        /// 修改实体中指定字段的值
        /// </summary>
        /// <param name="entityID">实体序号</param>
        /// <param name="fieldIndex">字段索引号</param>
        /// <param name="fieldValue">字段值</param>
        public bool UpdateAnProperty(int entityID, int fieldIndex, object fieldValue)
        {
            try
            {
                // Only the upper bound is checked, and an ID past entityCount2 returns false
                // without touching the database.
                if (entityID > entityCount2)
                    return false;

                if (dbConnection.State == ConnectionState.Broken ||
                    dbConnection.State == ConnectionState.Closed)
                {
                    dbConnection.Open();
                    dbCommand = new SQLiteCommand();
                }
                if (dbCommand.Connection == null)
                    dbCommand.Connection = dbConnection;
                if (dbReader != null && !dbReader.IsClosed)
                    dbReader.Close();
                // The column is chosen by fieldIndex and the value is bound as text. SQLite's
                // column affinity then stores numeric text in INTEGER or DOUBLE columns as
                // numbers.
                dbCommand.CommandText = "update al set " +
                    tableName + fieldNames[fieldIndex] + "=@value" +
                    " where id=" + entityID;
                dbCommand.Parameters.Clear();
                dbCommand.Parameters.AddWithValue("@value", fieldValue.ToString());


                dbCommand.ExecuteNonQuery(); ;

                // Returns true even when no row has that ID, because the affected count is not
                // checked. A null fieldValue throws on ToString and returns false.
                return true;

            }
            catch (System.Exception)
            {

                return false;

            }
        }


        /// <summary>
        /// 修改实体中指定字段名的值
        /// </summary>
        /// <param name="entityID">实体序号</param>
        /// <param name="fieldName">字段名</param>
        /// <param name="fieldValue">字段值</param>
        public bool UpdateAnProperty(int entityID, string fieldName, object fieldValue) 
        {
            try
            {
                // An out-of-range ID throws here instead of returning false as the index overload
                // does.
                if (entityID > entityCount2)
                    throw  new System.Exception("实体索引号不合法");
                if (dbConnection.State == ConnectionState.Broken ||
                    dbConnection.State == ConnectionState.Closed)
                {
                    dbConnection.Open();
                    dbCommand = new SQLiteCommand();
                }
                if (dbCommand.Connection == null)
                    dbCommand.Connection = dbConnection;
                if (dbReader != null && !dbReader.IsClosed)
                    dbReader.Close();

                // The name is used as given after tableName, without any lookup in fieldNames.
                dbCommand.CommandText = "update al set " +
                    tableName + fieldName + "=@value" +
                    " where al.id=" + entityID;
                dbCommand.Parameters.Clear();
                dbCommand.Parameters.AddWithValue("@value", fieldValue.ToString());

                dbCommand.ExecuteNonQuery(); 

                // The catch below rethrows with throw err, so the stack trace starts again at this
                // method.
                return true;

            }
            catch (System.Exception err)
            {

                // 异常处理
                throw err ;

            }
        }
    }
}
