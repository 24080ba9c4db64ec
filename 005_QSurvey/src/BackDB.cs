/*
 * Holds two separate helpers: planar geometry routines and a SQLite store for survey layers. The
 * geometry class keeps one shared point list, pts: pjPtsItv and pjPtAngleDis empty and refill it,
 * pjPtsDis and pjPtsAngle append to it, and Length and GetArea read it, so a caller reads results
 * from pts after a construction call. The store class owns one connection and one command object
 * that every statement reuses, and OpenDB has to run before the table methods can work. Each table
 * built by CreateTable has a fixed column order that InsertRow fills by position, so the two
 * methods must agree on it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SQLite;
using System.IO;
using ZenroLor;
using System.Windows.Forms;

namespace QSurvey
{
    /// <summary>
    /// The methods mix direction conventions: pjPtsItv measures a direction from the +y axis toward
    /// +x, while pjPtAngleDis takes degrees from the +x axis toward +y.
    /// </summary>
    class CMathCalculateLibrary
    {
        /// <summary>
        /// A value type, so an element of pts cannot be changed in place through the list indexer;
        /// a point has to be rebuilt and stored again.
        /// </summary>
        public struct calcPts
        {
            public double x;
            public double y;
        }

        /// <summary>
        /// Shared input and output of the class; it starts empty, with room for one point.
        /// </summary>
        public List<calcPts> pts = new List<calcPts>(1);

        public CMathCalculateLibrary()
        {
            
        }
         /// <summary>
         /// Sums the straight distances between consecutive points, so it measures an open
         /// polyline, and a closed figure needs its first point repeated at the end. Fewer than two
         /// points give 0. Example: (0,0),(3,4),(3,10) gives 5 + 6 = 11.
         /// </summary>
         public double Length()
        {
            double length = 0;
            double stepLength = 0;
            for (int i = 0; i < pts.Count-1; i++)
            {
                stepLength = ((pts[i + 1].x - pts[i].x) * (pts[i + 1].x - pts[i].x) + (pts[i + 1].y - pts[i].y) * (pts[i + 1].y - pts[i].y));
                stepLength=Math.Sqrt(stepLength);
                length += stepLength;
            }
            return length;
        }
         /// <summary>
         /// Returns the angle between line point1-point2 and line point3-point4 from their slopes.
         /// When both lines have a slope, the result is the acute angle from tan = |(k2 - k1)/(1 +
         /// k1k2)|. Perpendicular slopes make the denominator 0, the division gives infinity, and
         /// Atan returns π/2. Example: slopes 1 and 0 give tan 1, so 45 degrees.
         /// </summary>
         public AngleFormat Angle(calcPts point1,calcPts point2,calcPts point3,calcPts point4)
         {
             double k1 = 0;
             double k2 = 0;
             double Tana = 0;
             double radAngle = 0;
             if (point2.x - point1.x != 0 && point4.x - point3.x != 0)
             {
                 k1 = (point2.y - point1.y) / (point2.x - point1.x);
                 k2 = (point4.y - point3.y) / (point4.x - point3.x);

                 Tana = Math.Abs((k2 - k1) / (1 + k2 * k1));
                 radAngle = Math.Atan(Tana);
                 AngleFormat returnangle = AngleTrance(radAngle);
                 return returnangle;
             }
             else if (point2.x - point1.x == 0 && point4.x - point3.x == 0)
             {
                 // Both lines are vertical, hence parallel.
                 radAngle = 0;
                 AngleFormat returnangle = AngleTrance(radAngle);
                 return returnangle;
             }
             else if (point2.x - point1.x == 0)
             {
                 // Only the first line is vertical, so the angle is π/2 minus the second line's
                 // inclination. It falls in (0, π) and exceeds π/2 for a negative slope: slope -1
                 // gives 135 degrees.
                 k2 = (point4.y - point3.y) / (point4.x - point3.x);
                 k2 = Math.Atan(k2);
                 radAngle = Math.PI/2 - k2;
                 AngleFormat returnangle = AngleTrance(radAngle);
                 return returnangle;
             }
             else
             {
                 // Only the second line is vertical; this mirrors the case above, using the first
                 // line's slope.
                 k1 = (point2.y - point1.y) / (point2.x - point1.x);
                 k1 = Math.Atan(k1);
                 radAngle = Math.PI / 2 - k1;
                 AngleFormat returnangle = AngleTrance(radAngle);
                 return returnangle;
             }
         }
        

         /// <summary>
         /// Trapezoid (shoelace) sum over consecutive points. It is signed and not closed
         /// automatically, so the ring must end on its first point. Example:
         /// (0,0),(1,0),(1,1),(0,1),(0,0) gives -1, so a counterclockwise ring in y-up axes is
         /// negative and a clockwise one is positive.
         /// </summary>
         public double GetArea()
         {
             double area = 0;
             for (int i = 0; i < pts.Count-1; i++)
             {
                 area += (pts[i+1].x - pts[i].x) * (pts[i+1].y + pts[i].y) * 0.5;
             }
             return area;
         }

        /// <summary>
        /// Heron's formula from the three side lengths. Example: sides 3, 4 and 5 give a half
        /// perimeter of 6 and a product of 6*3*2*1 = 36, so the area is 6.
        /// </summary>
        public double GetTriangleArea(calcPts p1, calcPts p2, calcPts p3)
        {
            double length1 =0, length2 = 0, length3 = 0;
             double area = 0;
             length1 = (p1.x - p2.x) * (p1.x - p2.x) + (p1.y - p2.y) * (p1.y - p2.y);
             length1 = Math.Sqrt(length1);
             length2 = (p3.x - p2.x) * (p3.x - p2.x) + (p3.y - p2.y) * (p3.y - p2.y);
             length2 = Math.Sqrt(length2);
             length3 = (p3.x - p1.x) * (p3.x - p1.x) + (p3.y - p1.y) * (p3.y - p1.y);
             length3 = Math.Sqrt(length3);

             double halfperi = (length1 + length2 + length3) / 2;
             area = halfperi * (halfperi - length1) * (halfperi - length2) * (halfperi - length3);
             // For collinear points, rounding can make the product slightly negative. Clamping
             // keeps Sqrt from returning NaN, so such points give 0.
             area = Math.Sqrt(Math.Max(area, 0));

             return area;
        }
        /// <summary>
        /// Converts radians to decimal degrees (Du) and to whole degrees, whole minutes and
        /// fractional seconds. These are joined in DuFengMiao with the 度 and 分 marks and no mark
        /// after the seconds. Example: 0.5 rad is 28.6479°, giving 28, 38 and about 52.4. Because
        /// of Floor, a negative angle splits downward: -0.5° gives degree -1 and minute 30.
        /// </summary>
        public AngleFormat AngleTrance(double angle)
        {
            AngleFormat RtAngle=new AngleFormat();
            RtAngle.radian = angle;
            double du = angle * 360 / (2 * Math.PI);
            RtAngle.Du = du;
            RtAngle.degree = (int)Math.Floor(du);
            RtAngle.minute = (int)Math.Floor((du - RtAngle.degree) * 60);
            RtAngle.second = ((du - RtAngle.degree) * 3600) - RtAngle.minute * 60;
            RtAngle.DuFengMiao = RtAngle.degree.ToString()+"度"+RtAngle.minute.ToString()+"分"+RtAngle.second.ToString();
            return RtAngle;
        }

        /// <summary>
        /// Tests whether two segments cross by checking that each segment's endpoints lie on
        /// opposite sides of the other segment's line. Both tests must pass, and each test returns
        /// false as soon as it fails.
        /// </summary>
        public bool LineCross(double L1_P1_X, double L1_P1_Y, double L1_P2_X, double L1_P2_Y, double L2_P1_X, double L2_P1_Y, double L2_P2_X, double L2_P2_Y)
        {
            bool LineSegmentsCross1 = false;
            bool LineSegmentsCross2 = false;
            double L1K = 0, L1B = 0;
            if (Math.Abs(L1_P1_X - L1_P2_X) < 0.001)
            {
                if ((L2_P1_X - L1_P1_X) * (L2_P2_X - L1_P1_X) < 0)
                    LineSegmentsCross1 = true;
                else
                {
                    LineSegmentsCross1 = false;
                    return false;
                }
            }
            else
            {
                L1K = (L1_P1_Y - L1_P2_Y) / (L1_P2_X - L1_P1_X);
                L1B = L1_P1_Y + L1K * L1_P1_X;
                if ((L2_P1_Y - (L1B - L1K * L2_P1_X)) * (L2_P2_Y - (L1B - L1K * L2_P2_X)) <= 0)
                    LineSegmentsCross1 = true;
                else
                {
                    LineSegmentsCross1 = false;
                    return false;
                }
                if (LineSegmentsCross1 == false)
                    return false;
            }

            // The same test with the roles swapped; here only an exactly equal x counts as
            // vertical, with no tolerance.
            if (L2_P1_X == L2_P2_X)
            {
                if ((L1_P1_X - L2_P1_X) * (L1_P2_X - L2_P1_X) < 0)
                    LineSegmentsCross2 = true;
                else
                {
                    LineSegmentsCross2 = false;
                    return false;
                }
            }
            else
            {
                L1K = (L2_P1_Y - L2_P2_Y) / (L2_P2_X - L2_P1_X);
                L1B = L2_P1_Y + L1K * L2_P1_X;
                if ((L1_P1_Y - (L1B - L1K * L1_P1_X)) * (L1_P2_Y - (L1B - L1K * L1_P2_X)) <= 0)
                    LineSegmentsCross2 = true;
                else
                {
                    LineSegmentsCross2 = false;
                    return false;
                }
            }

            // Both flags are true whenever this line is reached, since every failing test has
            // already returned.
            return (LineSegmentsCross1 & LineSegmentsCross2);
        }
         /// <summary>
         /// The point must first lie in the segment's bounding box, so a point on the line's
         /// extension is rejected.
         /// </summary>
         public bool PtInLine(double L1_P1_x, double L1_P1_y, double L1_P2_x, double L1_P2_y, double curPos_x, double curPos_y)
        {
            if(curPos_x < Math.Min(L1_P1_x, L1_P2_x))
                return false;
            if(curPos_x > Math.Max(L1_P1_x, L1_P2_x))
                return false;
            if (curPos_y < Math.Min(L1_P1_y, L1_P2_y))
                return false;
            if (curPos_y > Math.Max(L1_P1_y, L1_P2_y))
                return false;

            // The two products form the cross product of the vectors from the point to each end,
            // which is 0 when the three points are collinear. The 0.01 limit applies to that
            // product, not to a distance, so the allowed offset shrinks as the segment grows: for
            // a segment of length 10, only points within 0.001 of the line pass.
            double xyTemp = (L1_P2_y - curPos_y) * (L1_P1_x - curPos_x);
            double yxTemp = (L1_P1_y - curPos_y) * (L1_P2_x - curPos_x);
            if (Math.Abs(xyTemp - yxTemp) < 0.01)
                return true;
            else
                return false;
        }


         /// <summary>
         /// Replaces pts with points spaced inter apart from (x1,y1) toward (x2,y2), leaving out
         /// both ends. The count is length/inter rounded to the nearest whole number, with ties
         /// going to even, and it must fit in Int16 or Convert throws. Example: length 10 and inter
         /// 3 give 3.33, rounded to 3, so points at 3 and 6; inter 4 gives 2.5, rounded to 2, so a
         /// single point at 4.
         /// </summary>
         public void pjPtsItv(double x1, double y1, double x2, double y2, double inter)
         {
             pts.Clear();
             pts.TrimExcess();

             double lenth_line = Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));

             double len_div = lenth_line / inter;
             double flr=Math.Round(len_div);
             int len_cnt = Convert.ToInt16(flr);

             double ang_line=0;
             // Atan2 takes dx first, so the angle is measured from the +y axis toward +x, which is
             // why x uses Sin and y uses Cos below.
             if (y2 != y1)
             {
                 ang_line = Math.Atan2(x2 - x1, y2 - y1);
             }
             else
             {
                 // A horizontal line points along +x or -x; two equal points also land here and
                 // give π/2.
                 ang_line = x2 >= x1 ? Math.PI / 2 : -Math.PI / 2;
             }

             // Starting at 1 and stopping before len_cnt skips the start point and the rounded end
             // point.
             for (int i = 1; i < len_cnt; i++)
             {
                 calcPts p11;
                 p11 = new calcPts();

                 p11.x = inter * i * Math.Sin(ang_line) + x1;
                 p11.y = inter * i * Math.Cos(ang_line) + y1;
                 pts.Add(p11);
             }
         }

         /// <summary>
         /// Finds a third point from the base (x1,y1)-(x2,y2) and the angles in degrees at the
         /// first point (ang1) and at the second (ang2). The law of sines gives the distance from
         /// the first point as base*sin(ang2)/sin(ang3) and from the second as
         /// base*sin(ang1)/sin(ang3). Example: base 10 with both angles 60 gives both distances 10.
         /// The point is appended through pjPtsDis, which picks the side.
         /// </summary>
         public void pjPtsAngle(double x1, double y1, double x2, double y2, double ang1, double ang2)
         {
             double ang3 = 180 - ang2 - ang1;
             double line32 = Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
             double dis31 = line32 * Math.Sin(ang2 * Math.PI / 180) / Math.Sin(ang3 * Math.PI / 180);
             double dis32 = line32 * Math.Sin(ang1 * Math.PI / 180) / Math.Sin(ang3 * Math.PI / 180);
             pjPtsDis(x1, y1, x2, y2, dis31, dis32);
         }

         /// <summary>
         /// Appends to pts, without clearing it, the intersection of a circle of radius a1 around
         /// the first point and a circle of radius a2 around the second. z and z1 are the distances
         /// from each point along the base to the foot of the perpendicular (z + z1 = l), and land
         /// is the height above the base.
         /// </summary>
         public void pjPtsDis(double x1, double y1, double x2, double y2, double a1, double a2)
         {
             double l = Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
             double z = (l * l + a1 * a1 - a2 * a2) / (2 * l);
             double z1 = (l * l + a2 * a2 - a1 * a1) / (2 * l);
             double tempval = a1 * a1 - z * z;
             // When the circles only touch or do not meet, tempval is 0 or less and nothing is
             // added. Coincident base points also add nothing, since the division by zero leaves
             // tempval infinite-negative or NaN.
             if (tempval > 0)
             {
                 double land = Math.Sqrt(tempval);
                 double i11 = z1 / l;
                 double i12 = z / l;
                 double flag11 = land / l;

                 calcPts p11;
                 p11 = new calcPts();
                 // The foot is a weighted mix of the two ends, and the offset (y2-y1, x1-x2) is
                 // the base direction turned clockwise. So only the point to the right of
                 // first-to-second (with y up) is produced. Example: (0,0),(5,0) with a1 3 and a2
                 // 4 give z 1.8, height 2.4 and the point (1.8, -2.4).
                 p11.x = (x1 * i11 + x2 * i12 + (y2 - y1) * flag11);
                 p11.y = (y1 * i11 + y2 * i12 + (x1 - x2) * flag11);

                 pts.Add(p11);
             }
         }

         /// <summary>
         /// Replaces pts with one point at distance dis from (x1,y1), in the direction angle given
         /// in degrees from the +x axis toward +y. Example: dis 10 and angle 90 give (x1, y1+10),
         /// up to rounding.
         /// </summary>
         public void pjPtAngleDis(double x1, double y1, double dis, double angle)
         {
             pts.Clear();
             pts.TrimExcess();

             calcPts p11;
             p11 = new calcPts();
             p11.x = dis * Math.Cos(angle * Math.PI / 180) + x1;
             p11.y = dis * Math.Sin(angle * Math.PI / 180) + y1;
             pts.Add(p11);
         }

    
    }
    /// <summary>
    /// Wraps one SQLite file holding one table per layer. Every statement reuses the single command
    /// bound to the connection that OpenDB creates, so methods reset its parameters before building
    /// their own statement.
    /// </summary>
    public class BackDBSManger
    {
        /// <summary>
        /// Set by OpenDB and checked by OpenDB, CloseDB, CreateTable and DeleteRow; the other table
        /// methods do not consult it.
        /// </summary>
        private bool _isOpen;
        private string _dbPath = string.Empty;
        private SQLiteConnection _sqlConnection;
        /// <summary>
        /// Shared by all statements; parameters left on it would be numbered into the next
        /// statement.
        /// </summary>
        private SQLiteCommand _sqlCommand;

        /// <summary>
        /// 创建数据库
        /// </summary>
        /// <param name="path">数据库路径</param>
        public void CreateDB(string path)
        {
            if (File.Exists(path))  //删除原来的数据库
                File.Delete(path);
            //创建新的数据库
            SQLiteConnection.CreateFile(path);
        }

        /// <summary>
        /// 打开数据库
        /// </summary>
        /// <param name="path">数据库路径</param>
        public void OpenDB(string path)
        {
            // Reopening first closes the current connection.
            if (_isOpen)
                CloseDB();
            if (File.Exists(path))
            {
                _sqlConnection = new SQLiteConnection();
                _sqlConnection.ConnectionString = "Data Source=" + path;
                _sqlConnection.Open();
                _sqlCommand = new SQLiteCommand(_sqlConnection);
                _isOpen = true;
                _dbPath = path;
            }
            else
            {
                // A missing file is created empty and the call repeats once; the second pass finds
                // the file and opens it.
                CreateDB(path);
                OpenDB(path);
            }
        }

        /// <summary>
        /// 关闭数据库
        /// </summary>
        public void CloseDB()
        {
            if (_isOpen)
            {
                _sqlConnection.Close();
            }
        }

        /// <summary>
        /// Wraps a table or column name in single quotes and doubles any quote inside it, so a'b
        /// becomes 'a''b' and stays one name; null becomes ''.
        /// </summary>
        private static string QuoteName(string name)
        {
            return "'" + (name ?? string.Empty).Replace("'", "''") + "'";
        }

        private string AddParameter(object value)
        {
            // Parameters are numbered from the current count (@p0, @p1 and so on), so a statement
            // starts at @p0 only after Parameters is cleared. Each value, numbers included, is
            // bound as its string form.
            string name = "@p" + _sqlCommand.Parameters.Count;
            _sqlCommand.Parameters.Add(new SQLiteParameter(name, Convert.ToString(value)));
            return name;
        }

        /// <summary>
        /// 创建表
        /// </summary>
        /// <param name="layerName">表名</param>
        /// <param name="fieldTypes">字段类型</param>
        /// <param name="fieldNames">字段名</param>
        public void CreateTable(string layerName, FieldType[] fieldTypes, string[] fieldNames)
        {
            try
            {
                string newlayerName = QuoteName(layerName);
                if (_isOpen)
                {
                    // After the message the build goes on. The loop follows fieldTypes, so a
                    // shorter fieldNames array throws and the catch shows the exception, while
                    // extra names are ignored.
                    if (fieldTypes.Length != fieldNames.Length)
                    {
                        MessageBox.Show("入参错误！");
                    }
                    StringBuilder strBld = new StringBuilder();
                    //创建新表
                    strBld.Append("create table ");
                    strBld.Append(newlayerName + "(");
                    // The resulting column order is Row, ID, X, Y, Z, the user fields, then the
                    // six GPS columns, and InsertRow fills the table in exactly this order.
                    strBld.Append("Row INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,");
                    strBld.Append("ID INTEGER,");
                    strBld.Append("X DOUBLE, Y DOUBLE, Z DOUBLE,");
                    // Every user field is declared not null. The types are the layer's ZenroLor.FieldType.
                    for (int i = 0; i < fieldTypes.Length; i++)
                    {
                        FieldType fieldType = fieldTypes[i];
                        string strName = QuoteName(fieldNames[i]);

                        if (fieldType == FieldType.Text)
                        {
                            strBld.Append(strName + " varchar(1000) not null,");
                        }
                        else if (fieldType == FieldType.Integer)
                        {
                            strBld.Append(strName + " int(10) not null,");
                        }
                        else if (fieldType == FieldType.Double)
                        {
                            //DOUBLE字段在底层实现上为字符串，是为解决DOUBLE精度问题（转换二进制产生浮点）
                            strBld.Append(strName + " varchar(1000)  not null,");
                        }
                        else
                        {
                            // Any other field type is stored as text as well.
                            strBld.Append(strName + " varchar(1000) not null,");
                        }
                    }

                    strBld.Append("HDOP TEXT,");
                    strBld.Append("SolType int,");
                    strBld.Append("RecordType int,");
                    strBld.Append("AntannaHeight DOUBLE,");
                    strBld.Append("GPSData TEXT,");
                    strBld.Append("GPSTime TEXT");
                    strBld.Append(")");

                    // An existing table with the same name makes this statement fail, and the
                    // catch shows the error.
                    _sqlCommand.CommandText = strBld.ToString();
                    _sqlCommand.ExecuteNonQuery();

                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }

        }

        /// <summary>
        /// 删除一行
        /// </summary>
        public void DeleteRow(int id, string layerName)
        {
            try
            {
                // On a closed store or a missing table, nothing is done and no message appears.
                if (_isOpen && CheckTableExist(layerName))
                {
                    string newLayerName = QuoteName(layerName);
                    StringBuilder strBld = new StringBuilder();
                    // Rows are deleted by the entity's ID, which callers pass. A missing row deletes
                    // nothing and raises no error.
                    strBld.Append("Delete from " + newLayerName + " where ID=" + id);
                    _sqlCommand.CommandText = strBld.ToString();
                    _sqlCommand.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("此行记录不存在！" + e.ToString());
            }
        }

        /// <summary>
        /// 插入一行
        /// </summary>
        public void InsertRow(string layerName, string[] values, XPoint coord, XGPSInfo gpsInfo, FieldType[] valueTypes)
        {
            try
            {
                string newLayerName = QuoteName(layerName);
                // A length mismatch between values and valueTypes writes nothing and reports
                // nothing; valueTypes is used only for this check.
                if (values.Length == valueTypes.Length)
                {
                    _sqlCommand.Parameters.Clear();
                    StringBuilder strBld = new StringBuilder();

                    strBld.Append("insert into " + newLayerName + " ");
                    // null lets SQLite assign the next Row key. The values after it follow
                    // CreateTable's column order, so a table with a different number of user
                    // fields makes the insert fail silently in the empty catch.
                    strBld.Append("values(null,");
                    strBld.Append(AddParameter(coord.EntityID) + ",");
                    strBld.Append(AddParameter(coord.Coord.X) + ",");
                    strBld.Append(AddParameter(coord.Coord.Y) + ",");
                    strBld.Append(AddParameter(coord.Coord.H) + ",");
                    for (int i = 0; i < values.Length; i++)
                    {
                        // An empty string is written as empty text, because a user field is
                        // declared not null.
                        if (values[i] != "")
                        {
                            strBld.Append(AddParameter(values[i]) + ",");
                        }
                        else
                        {
                            strBld.Append("'',");
                        }
                    }
                    strBld.Append(AddParameter(gpsInfo.HDOP) + ",");
                    strBld.Append(AddParameter((int)gpsInfo.SolType) + ",");
                    strBld.Append(AddParameter((int)gpsInfo.RecordType) + ",");
                    strBld.Append(AddParameter(gpsInfo.AntannaHeight) + ",");
                    strBld.Append(AddParameter(gpsInfo.GPSData) + ",");
                    strBld.Append(AddParameter(gpsInfo.GPSTime) + ")");
                    _sqlCommand.CommandText = strBld.ToString();
                    _sqlCommand.ExecuteNonQuery();
                    _sqlCommand.Parameters.Clear();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets the named user fields of the row whose ID equals row; properties is read by the
        /// same index as filedNames. Only the name and type counts are compared, and failures are
        /// swallowed by the empty catch.
        /// </summary>
        public void UpdateProperty(string layerName, int row, string[] properties, string[] filedNames, FieldType[] fieldtypes)
        {
            try
            {
                string newLayerName = QuoteName(layerName);
                //一般属性

                if (fieldtypes.Length == filedNames.Length && fieldtypes.Length == fieldtypes.Length)
                {
                    _sqlCommand.Parameters.Clear();
                    StringBuilder strBld = new StringBuilder();
                    strBld.Append("update " + newLayerName + " set ");
                    if (filedNames.Length > 0)
                    {
                        for (int i = 0; i < filedNames.Length; i++)
                        {
                            string strName = QuoteName(filedNames[i]);
                            if (properties[i] != "")
                            {
                                strBld.Append(strName + "=" + AddParameter(properties[i]));
                            }
                            else
                            {
                                strBld.Append(strName + "=''");
                            }
                            // Commas go between assignments only, never after the last one.
                            if (i < filedNames.Length - 1)
                            {
                                strBld.Append(",");
                            }
                        }
                    }
                    // Rows are matched by the entity's ID column, as callers pass it.
                    strBld.Append(" where ID=" + row);
                    _sqlCommand.CommandText = strBld.ToString();
                    _sqlCommand.ExecuteNonQuery();
                    _sqlCommand.Parameters.Clear();
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Writes a new X, Y and Z to the row whose ID equals row; unlike InsertRow, this method
        /// does not use coord.EntityID.
        /// </summary>
        public void UpdateCoord(string layerName, int row, XPoint coord)
        {
            try
            {
                string newLayerName = QuoteName(layerName);
                _sqlCommand.Parameters.Clear();
                StringBuilder strBld = new StringBuilder();
                strBld.Append("update " + newLayerName + " set ");
                strBld.Append("X=" + AddParameter(coord.Coord.X) + ",");
                strBld.Append("Y=" + AddParameter(coord.Coord.Y) + ",");
                strBld.Append("Z=" + AddParameter(coord.Coord.H));
                strBld.Append(" where ID=" + row);
                _sqlCommand.CommandText = strBld.ToString();
                _sqlCommand.ExecuteNonQuery();
                _sqlCommand.Parameters.Clear();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Deletes all rows but keeps the table. With AUTOINCREMENT, SQLite does not reuse old Row
        /// numbers, so new rows continue above them.
        /// </summary>
        public void ClearTable(string layerName)
        {
            try
            {
                string newLayerName = QuoteName(layerName);
                _sqlCommand.CommandText = "delete from " + newLayerName;
                _sqlCommand.ExecuteNonQuery();
            }
            catch
            {
            }
        }

        public void DeleteTabel(string layerName)
        {
            try
            {
                string newLayerName = QuoteName(layerName);
                // IF EXISTS makes dropping a missing table a no-op rather than an error.
                _sqlCommand.CommandText = "drop table IF EXISTS " + newLayerName;
                _sqlCommand.ExecuteNonQuery();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Looks the name up in sqlite_master as a parameter, so the layer name needs no quoting
        /// here. Any failure, such as a store that was never opened, returns false.
        /// </summary>
        public bool CheckTableExist(string layerName)
        {
            try
            {
                // Cleared first so that this lookup's parameter is @p0, whatever the previous
                // statement left behind.
                _sqlCommand.Parameters.Clear();
                string cmdText = "select count(*) from sqlite_master where type='table' and name=" + AddParameter(layerName);
                _sqlCommand.CommandText = cmdText;
                int count = Convert.ToInt32(_sqlCommand.ExecuteScalar());
                _sqlCommand.Parameters.Clear();
                if (count == 0)
                    return false;
                else
                    return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
