using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using QUADATIA.Data;

namespace QUADATIA.CoordLib
{
    /// <summary>
    /// 分带方式: how the central meridian is found.
    /// </summary>
    public enum FenDaiStyle
    {
        /// <summary>不分带: the central meridian L0 as entered</summary>
        BuFenDai = 0,
        /// <summary>3度带: zone Add has its central meridian at 3·Add degrees</summary>
        SanDuDai,
        /// <summary>6度带: zone Add has its central meridian at 6·Add − 3 degrees</summary>
        LiuDuDai
    }

    /// <summary>
    /// 投影参数 of a datum (transverse Mercator).
    /// </summary>
    public class ProjPar
    {
        /// <summary>中央子午线 in degrees, used when FenDai is BuFenDai</summary>
        public double L0 = 0;
        public FenDaiStyle FenDai = FenDaiStyle.BuFenDai;
        /// <summary>带号: the zone number</summary>
        public int Add = 0;
        /// <summary>y carries the zone number in front (Add·1000000 added)</summary>
        public bool bAdd = false;
        /// <summary>比例因子 on the central meridian</summary>
        public double K0 = 1.0;
        public double FalseE = 500000.0;
        public double FalseN = 0.0;
        /// <summary>x grows to the north (false: to the south)</summary>
        public bool North = true;
        /// <summary>y grows to the east (false: to the west)</summary>
        public bool Eath = true;
    }

    /// <summary>
    /// 坐标系统: the project's ellipsoid and projection. Stored as a .dam file (ReadDam, WriteDam).
    /// </summary>
    public class QUADATIADatumPar : ICloneable
    {
        /// <summary>长半轴 in metres</summary>
        public double A = Coord.WGS84_A;
        /// <summary>扁率倒数 1/f</summary>
        public double InvF = Coord.WGS84_InvF;
        /// <summary>投影模型: 0 transverse Mercator</summary>
        public int ProjModel = 0;
        public ProjPar PPs = new ProjPar();

        /// <summary>
        /// The central meridian in radians, from the zone style.
        /// </summary>
        public double CentralMeridian
        {
            get
            {
                double l0 = PPs.L0;
                if (PPs.FenDai == FenDaiStyle.SanDuDai)
                    l0 = 3.0 * PPs.Add;
                else if (PPs.FenDai == FenDaiStyle.LiuDuDai)
                    l0 = 6.0 * PPs.Add - 3.0;
                return l0 * Math.PI / 180.0;
            }
        }

        public object Clone()
        {
            QUADATIADatumPar ret = (QUADATIADatumPar)this.MemberwiseClone();
            ret.PPs = (ProjPar)Copy(this.PPs, new ProjPar());
            return ret;
        }

        /// <summary>
        /// Reads a .dam file: one "key=value" a line, the keys being the field names of
        /// QUADATIADatumPar, ProjPar and QUADATIATempPar; lines starting with ';' are comments.
        /// tempPar is null when the file holds no Dx key.
        /// </summary>
        public static QUADATIADatumPar ReadDam(string path, out QUADATIATempPar tempPar)
        {
            Dictionary<string, string> keys = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(path))
            {
                int i = line.IndexOf('=');
                if (i > 0 && !line.StartsWith(";"))
                    keys[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
            }
            QUADATIADatumPar datum = new QUADATIADatumPar();
            Fill(datum, keys);
            Fill(datum.PPs, keys);
            tempPar = null;
            if (keys.ContainsKey("Dx"))
            {
                tempPar = new QUADATIATempPar();
                Fill(tempPar, keys);
            }
            return datum;
        }

        /// <summary>
        /// Writes this datum and tempPar (left out when null) as a .dam file.
        /// </summary>
        public void WriteDam(string path, QUADATIATempPar tempPar)
        {
            List<string> lines = new List<string>();
            lines.Add("; QSurvey coordinate system: key=value, angles in degrees, lengths in metres");
            Dump(this, lines);
            Dump(this.PPs, lines);
            if (tempPar != null)
            {
                lines.Add("; seven parameters from WGS-84 (rotations in arc-seconds, scale in ppm)");
                Dump(tempPar, lines);
            }
            File.WriteAllLines(path, lines.ToArray());
        }

        private static void Dump(object o, List<string> lines)
        {
            foreach (FieldInfo f in o.GetType().GetFields())
                if (f.FieldType != typeof(ProjPar))
                    lines.Add(f.Name + "=" + Convert.ToString(f.GetValue(o), CultureInfo.InvariantCulture));
        }

        private static void Fill(object o, Dictionary<string, string> keys)
        {
            foreach (FieldInfo f in o.GetType().GetFields())
            {
                string v;
                if (!keys.TryGetValue(f.Name, out v))
                    continue;
                if (f.FieldType.IsEnum)
                    f.SetValue(o, Enum.Parse(f.FieldType, v));
                else
                    f.SetValue(o, Convert.ChangeType(v, f.FieldType, CultureInfo.InvariantCulture));
            }
        }

        private static object Copy(object from, object to)
        {
            foreach (FieldInfo f in from.GetType().GetFields())
                f.SetValue(to, f.GetValue(from));
            return to;
        }
    }

    /// <summary>
    /// 转换参数: the seven parameters (position vector, Bursa-Wolf) that carry earth-centred
    /// WGS-84 coordinates onto the datum's ellipsoid.
    /// </summary>
    public class QUADATIATempPar
    {
        /// <summary>平移 in metres</summary>
        public double Dx, Dy, Dz;
        /// <summary>旋转 in arc-seconds</summary>
        public double Rx, Ry, Rz;
        /// <summary>尺度 in ppm</summary>
        public double Scale;

        private double[,] Matrix()
        {
            double k = Math.PI / 180.0 / 3600.0, s = 1 + Scale * 1e-6;
            double rx = Rx * k, ry = Ry * k, rz = Rz * k;
            return new double[,] { { s, -s * rz, s * ry }, { s * rz, s, -s * rx }, { -s * ry, s * rx, s } };
        }

        /// <summary>WGS-84 to the datum's ellipsoid.</summary>
        public XYZ Forward(XYZ p)
        {
            double[,] m = Matrix();
            XYZ r;
            r.X = Dx + m[0, 0] * p.X + m[0, 1] * p.Y + m[0, 2] * p.Z;
            r.Y = Dy + m[1, 0] * p.X + m[1, 1] * p.Y + m[1, 2] * p.Z;
            r.Z = Dz + m[2, 0] * p.X + m[2, 1] * p.Y + m[2, 2] * p.Z;
            return r;
        }

        /// <summary>The datum's ellipsoid back to WGS-84: the exact inverse of Forward.</summary>
        public XYZ Backward(XYZ p)
        {
            double[,] m = Matrix();
            double x = p.X - Dx, y = p.Y - Dy, z = p.Z - Dz;
            // Cramer's rule on m·r = (x, y, z)
            double det = Det(m[0, 0], m[0, 1], m[0, 2], m[1, 0], m[1, 1], m[1, 2], m[2, 0], m[2, 1], m[2, 2]);
            XYZ r;
            r.X = Det(x, m[0, 1], m[0, 2], y, m[1, 1], m[1, 2], z, m[2, 1], m[2, 2]) / det;
            r.Y = Det(m[0, 0], x, m[0, 2], m[1, 0], y, m[1, 2], m[2, 0], z, m[2, 2]) / det;
            r.Z = Det(m[0, 0], m[0, 1], x, m[1, 0], m[1, 1], y, m[2, 0], m[2, 1], z) / det;
            return r;
        }

        private static double Det(double a, double b, double c, double d, double e, double f, double g, double h, double i)
        {
            return a * (e * i - f * h) - b * (d * i - f * g) + c * (d * h - e * g);
        }
    }
}
