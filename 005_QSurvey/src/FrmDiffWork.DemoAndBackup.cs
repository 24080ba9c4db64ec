/*
 * Implements three menu actions of the work form and its disposal: switching GPS demo mode on and
 * off, rebuilding a project's point layers from a backup SQLite database, and saving a screenshot.
 * The demo toggle closes the live GPS connection before a demo starts, and closeDemo reopens it
 * when the demo ends. For a restore, menu_back_Click starts a new project, finds the database in
 * the previous work folder, and lets the user pick tables. StartBackUp then writes each chosen
 * table into a layer file under an output folder, whose files are copied back into the work folder
 * before that folder is deleted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Text;
using System.Windows.Forms;

using GpsCommon;
using QUADATIA.BlueToothCom;
using QUADATIA.CommunicationLibrary;
using System.Threading;
using QSurvey.Properties;
using QSurvey.Utilities;

namespace QSurvey
{
	partial class FrmDiffWork

	{
        #region 第一级菜单点击事件

        /// <summary>
        /// The Checked state of menu_Demo is the only record of whether demo mode is on, so each
        /// click either starts a demo through FrmDemoSet or ends it through closeDemo.
        /// </summary>
        private void menu_Demo_Click(object sender, EventArgs e)
        {
            if (!menu_Demo.Checked)
            {
                // The real receiver is closed before the dialog opens, so the cancel branch below
                // has to reconnect it.
                if (GpsOperate.Instance.Gps.IsConnected)
                    GpsOperate.Instance.Gps.Close();
                FrmDemoSet D_set = new FrmDemoSet();
                D_set.dB = _dDemoDB;//30.5;初始坐标
                D_set.dL = _dDemoDL;//114.5;
                D_set.dH = _dDemoDH;//2000;
                if (D_set.ShowDialog() == DialogResult.OK)
                {
                    // The chosen position is kept in the fields that seed the dialog, so the next
                    // demo opens at the last position used.
                    _dDemoDB = D_set.dB;
                    _dDemoDL = D_set.dL;
                    _dDemoDH = D_set.dH;
                    GpsOperate.Instance.Gps.RunDemo(null, _dDemoDB, _dDemoDL, _dDemoDH);
                    menu_Demo.Checked = true;
                }
                else
                {
                    // This runs even if the GPS was not connected before the click, so cancelling
                    // can open a connection that was closed to begin with.
                    if (!GpsOperate.Instance.Gps.IsConnected)
                    {
                        //重连Gps
                        GpsOperate.Instance.Gps.Open();
                    }
                }
            }
            else
            {
                closeDemo();
            }
            // Both counters are reset on every path through this handler, including a cancelled
            // dialog and stopping the demo.
            m_time = lastTime = 0;
        }

        /// <summary>
        /// Does nothing unless demo mode is checked, so it can be called whether or not a demo is
        /// running. It clears the check mark and lblAge whether or not the reconnect branch runs.
        /// </summary>
        private void closeDemo()
        {
            if (menu_Demo.Checked)
            {
                GpsOperate.Instance.Gps.StopDemo();
                // Reopening and requesting data happens only when the receiver reports
                // DisConnected; with any other status, only the demo is stopped.
                if (GpsOperate.Instance.Gps.Status == QuadatiaGps.ConnectStatus.DisConnected)//正式状态要发送打开测量的命令；
                {
                    GpsOperate.Instance.Gps.Open();
                    GpsOperate.Instance.RequestAllGpsData(1);
                }
                menu_Demo.Checked = false;
                // Clears the age shown during the demo so it is not left on screen after real data
                // resumes.
                lblAge.Text = string.Empty;
            }
        }

        private void menu_back_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Resources.Back_SureToRecover,Resources.Back_BackPrj, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.OK)
            {
                // A restore needs an open project, because its work folder is where the backup
                // database is looked for.
                if (m_bHaveFile)
                {
                    // _isBacking stays true until the restore finishes or the early return below.
                    _isBacking = true;
                    //记录路径
                    string m_curpath = CGbParas.m_workPath;
                    // The old work path is captured before this call, because the restore reads
                    // from the project that was open before the new-project step.
                    menuFile_New_Click(sender, e);

                    #region 创建新工程
                    // If a project is still open after menuFile_New_Click, no new project was
                    // created, so the restore stops here and clears the flag.
                    if (m_bHaveFile)
                    {
                        MessageBox.Show(Resources.Back_PrjOn);
                        _isBacking = false;
                        return;
                    }
                    #endregion
                    DirectoryInfo dir = new DirectoryInfo(m_curpath);
                    // Lists candidate files in the old work folder using the search pattern
                    // returned by QUADATIACrypto.Crypto.E9VEmTJ6Q.
                    FileInfo[] fileAll = dir.GetFiles(QUADATIACrypto.Crypto.E9VEmTJ6Q("2dm9^d68"));
                    if (fileAll.Length > 0)
                    {
                        foreach (FileInfo file in fileAll)
                        {
                            // Only a file whose name exactly equals this second decoded name is
                            // opened. If files match the pattern but none has this name, the loop
                            // ends with no message.
                            if (file.Name == QUADATIACrypto.Crypto.E9VEmTJ6Q("2gx+<26^Ig"))
                            {
                                using (SQLiteConnection con = GetSQLConnection(file.FullName))
                                {
                                    // Any exception while opening, listing tables or writing
                                    // layers is caught and ignored here; the finally block still
                                    // closes and disposes the connection.
                                    try
                                    {
                                        con.Open();
                                        string[] _tables = GetTablesFromDB(con).ToArray();
                                        FrmChooseBackLayer choose = new FrmChooseBackLayer(_tables);
                                        if (choose.ShowDialog() == DialogResult.OK)
                                        {
                                            // StartBackUp returns the output folder on success and
                                            // an empty string when its outer try fails.
                                            string _outFilepath = StartBackUp(choose.m_layerChoose, m_curpath, con);
                                            if (_outFilepath != string.Empty)
                                            {
                                                // Every file in the output folder is copied into the
                                                // old work folder, and files with the same name are
                                                // overwritten.
                                                if (Directory.Exists(_outFilepath))
                                                {
                                                    string[] _filesName = Directory.GetFiles(_outFilepath);
                                                    foreach (string name in _filesName)
                                                    {
                                                        FileInfo fi = new FileInfo(name);
                                                        if (fi.Exists)
                                                        {
                                                            fi.CopyTo(m_curpath + "\\" + fi.Name, true);
                                                        }
                                                    }
                                                    //清除旧数据
                                                    try
                                                    {
                                                        // A failed delete is ignored because the copies have
                                                        // already been made.
                                                        Directory.Delete(_outFilepath, true);
                                                    }
                                                    catch (Exception)
                                                    {
                                                    }
                                                    // After the notice, menuFile_New_Click is called
                                                    // again so the restored files can be opened.
                                                    MessageBox.Show(Resources.Back_OKOpenAgain);
                                                    //重新打开该工程
                                                    menuFile_New_Click(sender, e);
                                                }
                                            }
                                            else
                                            {
                                                MessageBox.Show(Resources.Back_WrongOpenAgain);
                                            }
                                            choose.Close();
                                        }
                                        choose.Dispose();
                                        // The loop ends after the first matching file, whether the
                                        // table dialog was confirmed or cancelled.
                                        break;
                                    }
                                    catch (Exception) { }
                                    finally
                                    {
                                        con.Close();
                                        con.Dispose();
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Shown only when no file in the folder matches the search pattern.
                        MessageBox.Show(Resources.Back_BackFileLost);
                    }
                    _isBacking = false;
                }
            }
        }

        /// <summary>操作备份数据库
        /// 
        /// </summary>
        /// <param name="tables"></param>
        /// <param name="prjdatapath"></param>
        /// <param name="test"></param>
        /// <returns></returns>
        string StartBackUp(List<string> tables,string prjdatapath, SQLiteConnection test)
        {
            //输出路径
            string outfilepath = prjdatapath + QUADATIACrypto.Crypto.E9VEmTJ6Q("032z<432x7z:^");
            // For each chosen table, it builds a point layer whose attributes follow the table's
            // field definition, and fills it from the backup rows read through test. For every row
            // it writes, it also runs one SQL command built from table_tmp. An error inside one
            // layer is shown and the next table is tried, so outfilepath is still returned. Only
            // an exception that reaches the outer catch makes the result empty.
            try
            {
                #region 备份图层属性文件

                #region 复制文件
                //读取SN库图层表并写入该工程库
                if (!Directory.Exists(outfilepath))
                {
                    // The output folder is created when missing, so the copy step in
                    // menu_back_Click always has a folder to read.
                    Directory.CreateDirectory(outfilepath);
                }

                #region 备份图层表
                //拷贝
                for (int i = 0; i < tables.Count; i++)
                {
                    // Names that are empty or only whitespace are skipped.
                    if (tables[i].Trim() != string.Empty)
                    {
                        //写入的表
                        string table_tmp = QUADATIACrypto.Crypto.E9VEmTJ6Q("3Ay@") + tables[i] + QUADATIACrypto.Crypto.E9VEmTJ6Q("033|;B3;K7");

                        // Must start false, because getXessentialbyname only ever sets it to true.
                        // A table with no matching definition is skipped entirely.
                        bool hasThisField = false;
                        //读取的查询语句
                        string str_query = QUADATIACrypto.Crypto.E9VEmTJ6Q("3Ay7Ed5") + tables[i] + QUADATIACrypto.Crypto.E9VEmTJ6Q("3Ay7Ed5~<|@278y5C5D`y863917`9C9r72;wE:[@3n0j2i2i4?]r39F7MF59T3S3d7L3c7X357K8AAas;023|r0");
                        #region 写字段定义-初始化
                        CGbParas.FeaField _FeaF = getXessentialbyname(tables[i], ref hasThisField);
                        if (hasThisField)
                        {
                            List<string> attlist = new List<string>();
                            List<ZenroLor.FieldType> att_typelist = new List<ZenroLor.FieldType>();
                            List<int> attleng = new List<int>();
                            // attlist and attleng get one entry per attribute, in definition
                            // order; that order fixes which reader columns are read later.
                            foreach (CGbParas.AttRead att in _FeaF.AttributeValue)
                            {
                                attlist.Add(att.m_attName);
                                // A length that is not an integer throws here, outside the
                                // per-layer try, so it ends the whole backup and the method
                                // returns an empty string.
                                attleng.Add(int.Parse(att.m_attLength));
                                // Type strings are matched by exact comparison in separate if
                                // statements; several different strings map to Double, Text and
                                // Integer.
                                if (att.m_attType == QUADATIACrypto.Crypto.E9VEmTJ6Q("2xrD)<1wLAAAA-Z<-"))
                                {
                                    att_typelist.Add(ZenroLor.FieldType.Double);
                                }
                                if (att.m_attType == QUADATIACrypto.Crypto.E9VEmTJ6Q("2yDD)<1wLAAAA-Z<-"))
                                {
                                    att_typelist.Add(ZenroLor.FieldType.Text);
                                }
                                if (att.m_attType == QUADATIACrypto.Crypto.E9VEmTJ6Q("2nPF+8C"))
                                {
                                    att_typelist.Add(ZenroLor.FieldType.Date);
                                }
                                if (att.m_attType == QUADATIACrypto.Crypto.E9VEmTJ6Q("2gnC*(5"))
                                {
                                    att_typelist.Add(ZenroLor.FieldType.Double);
                                }
                                if (att.m_attType == QUADATIACrypto.Crypto.E9VEmTJ6Q("2qWB+;2d"))
                                {
                                    att_typelist.Add(ZenroLor.FieldType.Integer);
                                }
                                if (att.m_attType == QUADATIACrypto.Crypto.E9VEmTJ6Q("2vcF):1"))
                                {
                                    att_typelist.Add(ZenroLor.FieldType.Text);
                                }
                                if (att.m_attType == QUADATIACrypto.Crypto.E9VEmTJ6Q("2yNB.AD"))
                                {
                                    att_typelist.Add(ZenroLor.FieldType.Integer);
                                }
                                // This is the only type compared against a plain literal.
                                if (att.m_attType == "FIELD_TYPE_INTEGER")
                                {
                                    att_typelist.Add(ZenroLor.FieldType.Integer);
                                }
                            }
                            //写图层
                            ZenroLor.VectorLayer zl = new ZenroLor.VectorLayer();
                            // The layer is created as a read-write point file with an empty
                            // EdgeBox and closed at once, then opened at the path built on the
                            // next step.
                            zl.CreateFile(outfilepath + QUADATIACrypto.Crypto.E9VEmTJ6Q("052/3;;A44`8<597:262r;A5d0:8B6F4w8") + tables[i] + QUADATIACrypto.Crypto.E9VEmTJ6Q("0327|<8xOf5`32`"), ZenroLor.ShapeType.Point, ZenroLor.CoordFileType.ReadWrite, new ZenroLor.EdgeBox(), attlist, att_typelist, attleng);
                            zl.Close();

                            #region 插入属性和点坐标
                            try
                            {
                                zl.OpenFile(outfilepath + QUADATIACrypto.Crypto.E9VEmTJ6Q("04R=6:;z|?r5`67{pzL2r;A5d0:8B6F4w8") + tables[i] + QUADATIACrypto.Crypto.E9VEmTJ6Q("052z1dy082;{7x"));
                                // A single transaction covers every entity of this layer; it is
                                // flushed and ended only after the reader is exhausted.
                                zl.StartTransaction();
                                // Row layout assumed by the loop: column 0 is the entity id,
                                // column 1 goes into the SQL command, columns 2–4 are X, Y and H,
                                // and attributes start at column 5. For example, three attributes
                                // are read from columns 5, 6 and 7. The GPS values are read by
                                // column name.
                                SQLiteDataReader reader = new SQLiteCommand(str_query, test).ExecuteReader();
                                SQLiteCommand command = new SQLiteCommand(test);
                                while (reader.Read())
                                {
                                    // A failure on one row skips only that row; it is neither
                                    // added to the layer nor written by the SQL command.
                                    try
                                    {
                                        ZenroLor.XPoint scoo = new ZenroLor.XPoint();
                                        scoo.Coord = getxcoord(reader[2].ToString(), reader[3].ToString(), reader[4].ToString());
                                        List<string> values = new List<string>();
                                        // A non-integer id throws, and the row is skipped by the
                                        // catch below.
                                        scoo.EntityID = int.Parse(reader[0].ToString());

                                        // The capacity matches the six values getxgpsinfo needs;
                                        // with fewer than six it returns a default record.
                                        List<string> valuecoord = new List<string>(6);
                                        for (int m = 0; m < attlist.Count; m++)
                                        {
                                            values.Add(reader[m + 5].ToString());
                                        }
                                        valuecoord.Add(reader[QUADATIACrypto.Crypto.E9VEmTJ6Q("03nv88z43+|p49")].ToString());
                                        valuecoord.Add(reader[QUADATIACrypto.Crypto.E9VEmTJ6Q("047x}<~<1ut}s~<r91744w")].ToString());
                                        valuecoord.Add(reader[QUADATIACrypto.Crypto.E9VEmTJ6Q("07_xq~<r2{}w528<:1")].ToString());
                                        valuecoord.Add(reader[QUADATIACrypto.Crypto.E9VEmTJ6Q("091xr~<4|436x28=:05")].ToString());
                                        valuecoord.Add(reader[QUADATIACrypto.Crypto.E9VEmTJ6Q("0:59|w0|5=i|266{{{;{")].ToString());
                                        valuecoord.Add(reader[QUADATIACrypto.Crypto.E9VEmTJ6Q("09:9wA52_{A4`:y8<=~")].ToString());

                                        // The six values must stay in this order: HDOP, SolType,
                                        // RecordType, AntannaHeight, GPSData, GPSTime.
                                        ZenroLor.XGPSInfo ginfo = getxgpsinfo(valuecoord);
                                        zl.AddEntity(scoo, ginfo, values);
                                        #region 写图层表
                                        StringBuilder sb = new StringBuilder();
                                        // The command text is built from decoded fragments,
                                        // table_tmp, the new EntityID and reader[1], and it runs
                                        // once per row on the same connection as the reader.
                                        sb.Append(QUADATIACrypto.Crypto.E9VEmTJ6Q("0532|1dz1tszxx07x<64t4tL<z~|9r02u52d}z~<1^") + table_tmp + QUADATIACrypto.Crypto.E9VEmTJ6Q("323-2d~~~<1w|{|@") + scoo.EntityID + QUADATIACrypto.Crypto.E9VEmTJ6Q("g>r") + reader[1]);
                                        command.CommandText = sb.ToString();
                                        command.ExecuteNonQuery();
                                        #endregion
                                    }
                                    catch (Exception) { }
                                }
                                reader.Close();
                                // Order of shutdown: flush the pending entities, end the
                                // transaction, then close the data connection and the file.
                                zl.Flush();
                                zl.EndTransaction();
                                zl.CloseDataConnect();
                                zl.Close();
                                GC.Collect();
                            }
                            catch (Exception er)
                            {
                                // A layer-level error is reported and the loop continues with the
                                // next table.
                                MessageBox.Show(er.Message);
                            }
                            #endregion
                        }
                        #endregion
                    }
                }
                #endregion

                #endregion

                #endregion
            }
            catch (Exception er)
            {
                // Reached only for errors outside the per-layer try, such as folder creation or a
                // bad attribute length; the empty string signals failure to the caller.
                MessageBox.Show(er.Message);
                return string.Empty;
            }

            return outfilepath;
        }

        /// <summary>从表记录中得到坐标类实例
        /// 
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="h"></param>
        /// <returns></returns>
        ZenroLor.XCoord getxcoord(string x, string y, string h)
        {
            // Fields are parsed in order and a failure stops the rest. For example, if x parses
            // and y does not, X is set while Y and H keep their defaults. Parsing uses the current
            // culture.
            ZenroLor.XCoord ncoord = new ZenroLor.XCoord();
            try
            {
                ncoord.X = double.Parse(x);
                ncoord.Y = double.Parse(y);
                ncoord.H = float.Parse(h);
            }
            catch (Exception) { }
            return ncoord;
        }
        /// <summary>通过GPS数据来初始化定义GPS类
        /// 
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        ZenroLor.XGPSInfo getxgpsinfo(List<string> values)
        {
            ZenroLor.XGPSInfo ginfo = new ZenroLor.XGPSInfo();
            // Null or fewer than six values return an all-default record instead of throwing.
            if (values == null || values.Count < 6)
            {
                return ginfo;
            }
            try
            {
                ginfo.HDOP = float.Parse(values[0]);
                // byte.Parse throws for values above 255. For example, "300" leaves SolType and
                // every later field at their defaults.
                ginfo.SolType = byte.Parse(values[1]);
                ginfo.RecordType = byte.Parse(values[2]);
                ginfo.AntannaHeight = float.Parse(values[3]);
                ginfo.GPSData = int.Parse(values[4]);
                ginfo.GPSTime = int.Parse(values[5]);
            }
            catch (Exception) { }
            return ginfo;
        }

        /// <summary>按名称返回图层的字段定义
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        CGbParas.FeaField getXessentialbyname(string name, ref bool hasThisField)
        {
            // Returns the first definition whose name equals the given name and whose type equals
            // the decoded string. With no match it returns a new empty FeaField and leaves
            // hasThisField unchanged.
            if (CGbParas.FeaFieldAll != null && CGbParas.FeaFieldAll.Count > 0)
            {
                foreach (CGbParas.FeaField _FeaF in CGbParas.FeaFieldAll)
                {
                    if (_FeaF.m_feaName == name&&_FeaF.m_feaType==QUADATIACrypto.Crypto.E9VEmTJ6Q("32=w2;@99z2M22{}w2x"))
                    {
                        hasThisField = true;
                        return _FeaF;
                    }
                }
            }
            return new CGbParas.FeaField();
        }

        /// <summary>从数据库表中读取有用表
        /// 
        /// </summary>
        /// <param name="con"></param>
        List<string> GetTablesFromDB(SQLiteConnection con)
        {
            // Reads the first column of the first result table and skips one decoded name. Because
            // SelectData returns an empty DataSet on error, a failed query yields an empty list.
            List<string> tables = new List<string>();
            try
            {

                DataSet _ds = SelectData(QUADATIACrypto.Crypto.E9VEmTJ6Q("3Ay7B52;=x/18;52d2040350x=i@"), con);
                int m_count = _ds.Tables.Count;
                if (m_count > 0)
                {
                    DataTable _tb = _ds.Tables[0];
                    int m_row = _tb.Rows.Count;
                    for (int i = 0; i < m_row; i++)
                    {
                        if (_tb.Rows[i][0].ToString() != QUADATIACrypto.Crypto.E9VEmTJ6Q("2gt|qzczLLA"))
                        {
                            tables.Add(_tb.Rows[i][0].ToString());
                        }
                    }
                }
            }
            catch (Exception) { }
            return tables;
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="m_strSelect">查询sql语句</param>
        DataSet SelectData(string m_strSelect, SQLiteConnection m_con)
        {
            // Fill errors are caught and ignored, so callers get an empty or partly filled DataSet
            // instead of an exception.
            DataSet ds = new DataSet();
            try
            {
                SQLiteDataAdapter dap = new SQLiteDataAdapter(m_strSelect, m_con);
                dap.Fill(ds);
            }
            catch (Exception)
            {
            }
            return ds;

        }

        /// <summary>
        /// 获得数据库连接s
        /// </summary>
        /// <returns></returns>
        static SQLiteConnection GetSQLConnection(string filepath)
        {
            // The connection string is a decoded prefix followed by the file path. The connection
            // is returned unopened; the caller opens and disposes it.
            string str = QUADATIACrypto.Crypto.E9VEmTJ6Q("2g~5yw16Dr1uil22r7~pv}571}0j142{") + filepath;
            SQLiteConnection sql = new SQLiteConnection(str);
            return sql;
        }
        #endregion

        #region 截图topMenu
        private void menu_CaptureScreen_Click(object sender, EventArgs e)
        {
            // Nothing is captured unless the user answers Yes.
            DialogResult result = MessageBox.Show(Resources.DiffWork_ScreenShot,Resources.DiffWork_Tip,  MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (result == DialogResult.Yes)
            {
              
                // Pumping messages and waiting 500 ms lets the closed message box disappear and
                // the form repaint before the screen is captured.
                Application.DoEvents();
                Thread.Sleep(500);

                // The screenshot folder under the root project path is created on first use.
                string dir = CGbParas.rootPrjPath + QUADATIACrypto.Crypto.E9VEmTJ6Q("0;y75r;1y7");
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                // The file name is built from decoded fragments around the current time formatted
                // with a decoded format string.
                string fileName = dir + QUADATIACrypto.Crypto.E9VEmTJ6Q("0<Im") + DateTime.Now.ToString(QUADATIACrypto.Crypto.E9VEmTJ6Q("rf@")) + QUADATIACrypto.Crypto.E9VEmTJ6Q("1z|u0r");
                Capture cap = new Capture();
                cap.Save(fileName);

                MessageBox.Show(Resources.DiffWork_SaveAs + fileName);
            }
        }
        #endregion

        /// <summary>
        /// Standard dispose path; managed resources are released only when disposing is true, then
        /// the base form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // Releases the designer-created components container.
                components.Dispose();
            }
            // 轨迹文件随界面关闭，下次打开作业界面时才能再打开
            if (disposing && m_GPSTracker != null)
            {
                m_GPSTracker.Close();
            }
            base.Dispose(disposing);
        }
    }
}
