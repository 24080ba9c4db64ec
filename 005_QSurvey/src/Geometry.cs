/*
 * Plane geometry for surveying plus stored settings. Geometry's static methods measure distances
 * and azimuths, turn a point into a side and turn angle relative to a directed line and back, and
 * intersect, offset and measure MyLine objects. MyLine keeps each line both as A x + B y + C = 0
 * and as y = K x + D. SetData carries the settings to and from an XML file beside the running
 * assembly, and OpSerial returns a new object rather than filling the one it is called on.
 */
namespace QSurvey
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    public class Geometry
    {
        public static double Distance(double X1, double Y1, double X2, double Y2)
        {
            return Math.Sqrt(((X1 - X2) * (X1 - X2)) + ((Y1 - Y2) * (Y1 - Y2)));
        }

        public static double Distance(MyPoint P1, MyPoint P2)
        {
            return Math.Sqrt(((P1.X - P2.X) * (P1.X - P2.X)) + ((P1.Y - P2.Y) * (P1.Y - P2.Y)));
        }

        /// <summary>
        /// Shifts P3 so P2 is the origin and rotates it by minus the azimuth of P1→P2, so the
        /// onward direction lies along +X. The sign of the rotated Y gives the side: 1 to the left
        /// (counterclockwise), −1 to the right, 0 within 0.0001. Example: P1 (0,0), P2 (1,0), P3
        /// (1,1) gives Y = 1, direction 1.
        /// </summary>
        public static void GetDirectionandAngel(double X1, double Y1, double X2, double Y2, double X3, double Y3, ref int direction, ref double Angel)
        {
            X3 -= X2;
            Y3 -= Y2;
            double rotation = -GetAzimuth(X1, Y1, X2, Y2);
            double oldX = X3;
            double cos = Math.Cos(rotation);
            double sin = Math.Sin(rotation);
            X3 = (oldX * cos) - (Y3 * sin);
            Y3 = (oldX * sin) + (Y3 * cos);
            if (Y3 > 0.0001)
            {
                direction = 1;
            }
            else if (Y3 < -0.0001)
            {
                direction = -1;
            }
            else
            {
                direction = 0;
            }
            // The azimuth of the rotated point is folded into 0..π, so Angel is the unsigned turn
            // from the onward direction and the side is carried only by direction; P3 (1,1) above
            // gives π/2.
            double azimuth = GetAzimuth(0.0, 0.0, X3, Y3);
            if (azimuth > Math.PI)
            {
                azimuth = 6.2831853071795862 - azimuth;
            }
            Angel = azimuth;
        }

        /// <summary>
        /// Angle of P1→P2 counterclockwise from +X, in [0, 2π), built quadrant by quadrant.
        /// Example: (0,0)→(−1,1) takes the second block, π/2 + acos(0.707) = 3π/4. With x ≤ 0 and y
        /// = 0 both middle blocks match and both give π; x &gt; 0 with y = 0 matches none and stays
        /// 0. Coincident points make d zero and the result NaN.
        /// </summary>
        public static double GetAzimuth(double X1, double Y1, double X2, double Y2)
        {
            double x = X2 - X1;
            double y = Y2 - Y1;
            double d = Math.Pow(((x * x) + (y * y)), 0.5);
            double azimuth = 0.0;
            if ((x > 0.0) && (y > 0.0))
            {
                azimuth = Math.Asin(y / d);
            }
            if ((x <= 0.0) && (y >= 0.0))
            {
                azimuth = 1.5707963267948966 + Math.Acos(y / d);
            }
            if ((x <= 0.0) && (y <= 0.0))
            {
                azimuth = 4.71238898038469 - Math.Acos(Math.Abs(y) / d);
            }
            if ((x > 0.0) && (y < 0.0))
            {
                azimuth = 4.71238898038469 + Math.Asin(x / d);
            }
            return azimuth;
        }

        /// <summary>
        /// Signed angle from L1 to L2 in −π/2..π/2, from sin θ = (k2 − k1)/√((1 + k1²)(1 + k2²));
        /// slopes 0 and 1 give asin(1/√2) = π/4.
        /// </summary>
        public static double LineAngle(MyLine L1, MyLine L2)
        {
            return Math.Asin((L2.K - L1.K) / (Math.Sqrt((1.0 + (L1.K * L1.K))) * Math.Sqrt((1.0 + (L2.K * L2.K)))));
        }

        /// <summary>
        /// Cramer's rule on A x + B y = −C for both lines. Below a 1E-13 determinant the point
        /// keeps the (0, 0) that MyPoint() leaves; the bool overload below reports that case
        /// instead.
        /// </summary>
        public static MyPoint LineIntersect(MyLine L1, MyLine L2)
        {
            MyPoint point = new MyPoint();
            double determinant = (L1.A * L2.B) - (L2.A * L1.B);
            if (Math.Abs(determinant) >= 1E-13)
            {
                point.X = ((L2.C * L1.B) - (L1.C * L2.B)) / determinant;
                point.Y = ((L2.A * L1.C) - (L1.A * L2.C)) / determinant;
            }
            return point;
        }

        /// <summary>
        /// Same solution with a 1E-10 threshold; near-parallel lines return false and leave point
        /// untouched. Only point's fields are written, so it must already exist.
        /// </summary>
        public static bool LineIntersect(MyLine L1, MyLine L2, ref MyPoint point)
        {
            double determinant = (L1.A * L2.B) - (L2.A * L1.B);
            if (Math.Abs(determinant) < 1E-10)
            {
                return false;
            }
            point.X = ((L2.C * L1.B) - (L1.C * L2.B)) / determinant;
            point.Y = ((L2.A * L1.C) - (L1.A * L2.C)) / determinant;
            return true;
        }

        /// <summary>
        /// Inverse of GetDirectionandAngel: lays Dist out at Angel from +X, mirrored to 2π − Angel
        /// when direction is −1, rotates by the azimuth of P1→P2 and adds P2. Example: P1 (0,0), P2
        /// (1,0), direction 1, Angel π/2, Dist 2 gives (1, 2); direction −1 gives (1, −2).
        /// </summary>
        public static void GetSidePoint(double X1, double Y1, double X2, double Y2, int direction, double Angel, double Dist, ref double X, ref double Y)
        {
            if (direction == -1)
            {
                Angel = 6.2831853071795862 - Angel;
            }
            X = Dist * Math.Cos(Angel);
            Y = Dist * Math.Sin(Angel);
            double azimuth = GetAzimuth(X1, Y1, X2, Y2);
            double oldX = X;
            double cos = Math.Cos(azimuth);
            double sin = Math.Sin(azimuth);
            X = (oldX * cos) - (Y * sin);
            Y = (oldX * sin) + (Y * cos);
            X += X2;
            Y += Y2;
        }

        /// <summary>
        /// Same construction, but the offset is added to P3 instead of P2.
        /// </summary>
        public static void GetSidePoint(double X1, double Y1, double X2, double Y2, double X3, double Y3, int direction, double Angel, double Dist, ref double X, ref double Y)
        {
            if (direction == -1)
            {
                Angel = 6.2831853071795862 - Angel;
            }
            X = Dist * Math.Cos(Angel);
            Y = Dist * Math.Sin(Angel);
            double azimuth = GetAzimuth(X1, Y1, X2, Y2);
            double oldX = X;
            double cos = Math.Cos(azimuth);
            double sin = Math.Sin(azimuth);
            X = (oldX * cos) - (Y * sin);
            Y = (oldX * sin) + (Y * cos);
            X += X3;
            Y += Y3;
        }

        public static MyLine ParallelLine(MyLine L, MyPoint P)
        {
            return new MyLine(L.K, P.Y - (P.X * L.K));
        }

        /// <summary>
        /// Slope −1/K through P. A horizontal L goes to the two-point constructor with P twice,
        /// which yields the vertical line x = P.X.
        /// </summary>
        public static MyLine PlumbLine(MyLine L, MyPoint P)
        {
            if (L.K != 0.0)
            {
                return new MyLine(-1.0 / L.K, P.Y - (P.X * (-1.0 / L.K)));
            }
            return new MyLine(P, P);
        }

        /// <summary>
        /// Atan(K) lies in −π/2..π/2, so on a non-vertical line flag 1 steps r toward larger X and
        /// any other flag steps back.
        /// </summary>
        public static MyPoint PointOnLine(MyLine L, MyPoint P, double r, int flag)
        {
            MyPoint point = new MyPoint();
            double angle = Math.Atan(L.K);
            if (flag == 1)
            {
                point.X = P.X + (r * Math.Cos(angle));
                point.Y = P.Y + (r * Math.Sin(angle));
                return point;
            }
            point.X = P.X - (r * Math.Cos(angle));
            point.Y = P.Y - (r * Math.Sin(angle));
            return point;
        }

        public static double Point2LineDistance(MyLine L, MyPoint P)
        {
            return (Math.Abs((double) ((((L.A * P.X) + (L.B * P.Y)) + L.C))) / Math.Sqrt(((L.A * L.A) + (L.B * L.B))));
        }

        /// <summary>
        /// Shoelace sum over consecutive vertices, wrapping the last to the first through % length;
        /// Abs makes either winding positive. Unit square (0,0),(1,0),(1,1),(0,1) sums 0 + 1 + 1 +
        /// 0 = 2, area 1. Fewer than three points show a message and give 0.
        /// </summary>
        public static double PolygonArea(MyPoint[] Points)
        {
            double sum = 0.0;
            int length = Points.GetLength(0);
            if (length < 3)
            {
                MessageBox.Show(Properties.Resources.CCOGO_PointNum);
                return 0.0;
            }
            for (int i = 0; i < length; i++)
            {
                sum += (Points[i].X * Points[(i + 1) % length].Y) - (Points[(i + 1) % length].X * Points[i].Y);
            }
            return Math.Abs(sum / 2.0);
        }
    }

    /// <summary>
    /// The point constructors also keep the two points, which GetY uses for horizontal lines.
    /// </summary>
    public class MyLine
    {
        private double _A;
        private double _B;
        private double _C;
        private double _D;
        private double _K;
        private MyPoint P1;
        private MyPoint P2;

        public MyLine()
        {
        }

        /// <summary>
        /// K and D follow by dividing by b, so b = 0 leaves them infinite or NaN.
        /// </summary>
        public MyLine(double a, double b, double c)
        {
            this._A = a;
            this._B = b;
            this._C = c;
            this._K = -a / b;
            this._D = -c / b;
        }

        public MyLine(double k, double d)
        {
            this._K = k;
            this._D = d;
            this._A = k;
            this._B = -1.0;
            this._C = d;
        }

        public MyLine(MyPoint iP1, MyPoint iP2)
        {
            this.P1 = iP1;
            this.P2 = iP2;
            // A vertical pair gives x = P2.X; dividing by B = 0 makes K infinite and D infinite or
            // NaN.
            if (this.P1.X == this.P2.X)
            {
                this._A = 1.0;
                this._B = 0.0;
                this._C = -this.P2.X;
                this._K = -this._A / this._B;
                this._D = -this._C / this._B;
            }
            else if (this.P1.Y == this.P2.Y)
            {
                this._A = 0.0;
                this._B = 1.0;
                this._C = -this.P2.Y;
                this._K = 0.0;
                this._D = this.P1.Y;
            }
            else
            {
                // Two-point form (x − x1)/dx = (y − y1)/dy, giving K = dy/dx and D = y1 −
                // x1·dy/dx; (0,0) and (2,4) give A = 0.5, B = −0.25, C = 0, K = 2, D = 0.
                this._A = 1.0 / (this.P2.X - this.P1.X);
                this._B = -1.0 / (this.P2.Y - this.P1.Y);
                this._C = (this.P1.Y / (this.P2.Y - this.P1.Y)) - (this.P1.X / (this.P2.X - this.P1.X));
                this._K = -this._A / this._B;
                this._D = -this._C / this._B;
            }
        }

        public MyLine(MyPoint P, double k)
        {
            double intercept = P.Y - (k * P.X);
            this._K = k;
            this._D = intercept;
            this._A = k;
            this._B = -1.0;
            this._C = intercept;
        }

        public MyLine(double x1, double y1, double x2, double y2)
        {
            this.P1 = new MyPoint(x1, y1);
            this.P2 = new MyPoint(x2, y2);
            if (this.P1.X == this.P2.X)
            {
                this._A = 1.0;
                this._B = 0.0;
                this._C = -this.P2.X;
                this._K = -this._A / this._B;
                this._D = -this._C / this._B;
            }
            else if (this.P1.Y == this.P2.Y)
            {
                this._A = 0.0;
                this._B = 1.0;
                this._C = -this.P2.Y;
                this._K = 0.0;
                this._D = this.P1.Y;
            }
            else
            {
                this._A = 1.0 / (this.P2.X - this.P1.X);
                this._B = -1.0 / (this.P2.Y - this.P1.Y);
                this._C = (this.P1.Y / (this.P2.Y - this.P1.Y)) - (this.P1.X / (this.P2.X - this.P1.X));
                this._K = -this._A / this._B;
                this._D = -this._C / this._B;
            }
        }

        public double A
        {
            get
            {
                return this._A;
            }
        }

        public double B
        {
            get
            {
                return this._B;
            }
        }

        public double C
        {
            get
            {
                return this._C;
            }
        }

        public double D
        {
            get
            {
                return this._D;
            }
        }

        public double GetY(double x)
        {
            // P1 and P2 are set only by the point constructors, so other lines with K = 0 use
            // the intercept D.
            if ((this.K == 0.0) && (this.P1 != null) && (this.P2 != null))
            {
                return ((this.P1.Y + this.P2.Y) / 2.0);
            }
            return ((this.K * x) + this.D);
        }

        public double K
        {
            get
            {
                return this._K;
            }
        }
    }

    /// <summary>
    /// Field initializers are the defaults; XmlSerializer builds through the parameterless
    /// constructor, so an element missing from the file keeps its default. Public fields, m_Path
    /// included, are written to and read from the file.
    /// </summary>
    public class SetData
    {
        public double m_hrmsLimit = 5.0;
        public int m_ageLimit = 10;
        public bool m_checkCoord = true;
        public bool m_sltDtl = true;
        public bool m_sltPoint = true;
        public bool m_sltLine = true;
        public bool m_sltPoly = true;
        public bool m_visDtlPts = true;
        public string m_DtlPreName = "Pts";
        public string m_DtlPtMark = "";
        public string m_DtlEndName = string.Empty;
        public int m_NameStep = 1;
        public float m_stakePre = 2f;
        public float m_stakeNtPre = 10f;
        public bool m_stakeByESWN = true;
        public double m_Direct = -1.0;
        public string m_pt1 = "pt1";
        public string m_pt2 = "pt2";
        public string m_roadPtListFile = string.Empty;
        /// <summary>
        /// The folder of the running assembly, as a plain path (CodeBase, which the Compact
        /// Framework gives as one, is a file: URI on the desktop).
        /// </summary>
        public string m_Path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\SetData.xml";
        public BLHType _blhtype;
        public byte m_AutoORCustom = 30;
        public int m_strTimeZone = 8;
        public float m_AnteH = 1f;
        public int m_Cutoff = 10;
        public float m_Age = 60f;
        public int m_iTrackInterval = 5;
        public int m_SmoothSum = 5;
        public double m_hdop = 2.0;
        public bool m_soundNote = true;
        public int m_StaNum_1;
        public int m_StaNum_2;
        public int GNSSMode;
        public byte m_solLimit;
        public bool m_useLimit;
        public bool m_autoCenter;
        public bool m_DtlMark;
        public bool m_mkPtName;
        public bool m_mkNoteMark;
        public int m_FirstPtIndex;
        public double m_X;
        public double m_Y;
        public double m_X2;
        public double m_Y2;
        public double m_S;
        public double m_A;
        public double m_K1;
        public double m_K2;
        public double m_LS;
        public byte m_rdoType;

        /// <summary>
        /// With no file the defaults come back, GNSSMode set to 1 for a Rover or 3 for a Base
        /// ShowQType. If reading throws, the message is shown and the defaults built before the
        /// attempt are returned.
        /// </summary>
        public SetData OpSerial()
        {
            SetData obj2 = new SetData();
            try
            {
                if (!File.Exists(obj2.m_Path))
                {
                    if (CGbParas.ShowQType == GpsCommon.QType.Rover)
                    {
                        obj2.GNSSMode = 1;
                        return obj2;
                    }
                    if (CGbParas.ShowQType == GpsCommon.QType.Base)
                    {
                        obj2.GNSSMode = 3;
                    }
                    return obj2;
                }
                XmlSerializer serializer = new XmlSerializer(typeof(SetData));
                TextReader textReader = new StreamReader(obj2.m_Path);
                obj2 = (SetData) serializer.Deserialize(textReader);
                textReader.Close();
            }
            catch (Exception exception)
            {
                MessageBox.Show(Properties.Resources.SetPara_ReadFile_Wrong + exception.ToString());
            }
            return obj2;
        }

        /// <summary>
        /// Writes the given object, not this one, to that object's own m_Path, which a loaded
        /// object takes from the file when it holds one; a failure only shows a message.
        /// </summary>
        public void Serial(SetData systemSetData)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(SetData));
                TextWriter textWriter = new StreamWriter(systemSetData.m_Path);
                serializer.Serialize(textWriter, systemSetData);
                textWriter.Close();
            }
            catch
            {
                MessageBox.Show(Properties.Resources.SetData_WriteWrong);
            }
        }
    }
}
