using System;
using QUADATIA.Data;

namespace QUADATIA.CoordLib
{
    /// <summary>
    /// 坐标转换: WGS-84 latitude/longitude/height (radians, metres) to the project's grid x/y/h
    /// and back. The temp parameters (none when null) first carry the WGS-84 point onto the
    /// datum's ellipsoid; the datum's transverse Mercator then gives x (northing) and y (easting).
    /// </summary>
    public static class Coord
    {
        /// <summary>
        /// The date of the last GPS fix, set by the work screens when the receiver reports it.
        /// </summary>
        public static int Now_Year;
        public static int Now_Month;
        public static int Now_Day;

        /// <summary>
        /// WGS-84 B, L (radians) and H (metres) to grid x (north), y (east) and h.
        /// </summary>
        public static void BLHtoxyh(QUADATIADatumPar datumPar, QUADATIATempPar tempPar, double B, double L, double H, ref double x, ref double y, ref double h)
        {
            if (tempPar != null)
            {
                XYZ xyz = BLHtoXYZ(WGS84_A, WGS84_InvF, B, L, H);
                XYZtoBLH(datumPar.A, datumPar.InvF, tempPar.Forward(xyz), out B, out L, out H);
            }
            ProjPar p = datumPar.PPs;
            double n, e;
            TMForward(datumPar.A, datumPar.InvF, B, L - datumPar.CentralMeridian, out n, out e);
            x = p.FalseN + p.K0 * (p.North ? n : -n);
            y = p.FalseE + p.K0 * (p.Eath ? e : -e);
            if (p.bAdd)
            {
                y += p.Add * 1000000.0;
            }
            h = H;
        }

        /// <summary>
        /// Grid x (north), y (east) and h to WGS-84 B, L (radians) and H (metres).
        /// </summary>
        public static void xyhtoBLH(QUADATIADatumPar datumPar, QUADATIATempPar tempPar, double x, double y, double h, ref double B, ref double L, ref double H)
        {
            ProjPar p = datumPar.PPs;
            if (p.bAdd)
            {
                y -= p.Add * 1000000.0;
            }
            double n = (x - p.FalseN) / p.K0, e = (y - p.FalseE) / p.K0;
            double b, dl;
            TMInverse(datumPar.A, datumPar.InvF, p.North ? n : -n, p.Eath ? e : -e, out b, out dl);
            B = b;
            L = dl + datumPar.CentralMeridian;
            H = h;
            if (tempPar != null)
            {
                XYZ xyz = BLHtoXYZ(datumPar.A, datumPar.InvF, B, L, H);
                XYZtoBLH(WGS84_A, WGS84_InvF, tempPar.Backward(xyz), out B, out L, out H);
            }
            if (L > Math.PI) L -= 2 * Math.PI;
            if (L < -Math.PI) L += 2 * Math.PI;
        }

        internal const double WGS84_A = 6378137.0;
        internal const double WGS84_InvF = 298.257223563;

        /// <summary>
        /// Krüger's series in the third flattening n (to n³, well under a millimetre within a
        /// zone), scale 1, no false origin: n is north, e east of the central meridian.
        /// </summary>
        private static void TMForward(double a, double invF, double b, double dl, out double n, out double e)
        {
            double nn, A;
            double[] alpha, beta;
            Series(a, invF, out nn, out A, out alpha, out beta);
            double ecc = 2 * Math.Sqrt(nn) / (1 + nn);
            double sinB = Math.Sin(b);
            double t = Math.Sinh(Atanh(sinB) - ecc * Atanh(ecc * sinB));
            double xi = Math.Atan2(t, Math.Cos(dl));
            double eta = Atanh(Math.Sin(dl) / Math.Sqrt(1 + t * t));
            double sx = xi, se = eta;
            for (int j = 1; j <= 3; j++)
            {
                sx += alpha[j] * Math.Sin(2 * j * xi) * Math.Cosh(2 * j * eta);
                se += alpha[j] * Math.Cos(2 * j * xi) * Math.Sinh(2 * j * eta);
            }
            n = A * sx;
            e = A * se;
        }

        private static void TMInverse(double a, double invF, double n, double e, out double b, out double dl)
        {
            double nn, A;
            double[] alpha, beta;
            Series(a, invF, out nn, out A, out alpha, out beta);
            double xi = n / A, eta = e / A;
            double xi1 = xi, eta1 = eta;
            for (int j = 1; j <= 3; j++)
            {
                xi1 -= beta[j] * Math.Sin(2 * j * xi) * Math.Cosh(2 * j * eta);
                eta1 -= beta[j] * Math.Cos(2 * j * xi) * Math.Sinh(2 * j * eta);
            }
            double chi = Math.Asin(Math.Sin(xi1) / Math.Cosh(eta1));
            double n2 = nn * nn, n3 = n2 * nn;
            b = chi + (2 * nn - 2 * n2 / 3 - 2 * n3) * Math.Sin(2 * chi)
                    + (7 * n2 / 3 - 8 * n3 / 5) * Math.Sin(4 * chi)
                    + (56 * n3 / 15) * Math.Sin(6 * chi);
            dl = Math.Atan2(Math.Sinh(eta1), Math.Cos(xi1));
        }

        private static void Series(double a, double invF, out double n, out double A, out double[] alpha, out double[] beta)
        {
            double f = 1 / invF;
            n = f / (2 - f);
            double n2 = n * n, n3 = n2 * n;
            A = a / (1 + n) * (1 + n2 / 4 + n2 * n2 / 64);
            alpha = new double[] { 0, n / 2 - 2 * n2 / 3 + 5 * n3 / 16, 13 * n2 / 48 - 3 * n3 / 5, 61 * n3 / 240 };
            beta = new double[] { 0, n / 2 - 2 * n2 / 3 + 37 * n3 / 96, n2 / 48 + n3 / 15, 17 * n3 / 480 };
        }

        private static double Atanh(double v)
        {
            return 0.5 * Math.Log((1 + v) / (1 - v));
        }

        /// <summary>
        /// Geodetic B, L, H on the ellipsoid (a, 1/f) to earth-centred X, Y, Z.
        /// </summary>
        internal static XYZ BLHtoXYZ(double a, double invF, double B, double L, double H)
        {
            double e2 = (2 - 1 / invF) / invF;
            double N = a / Math.Sqrt(1 - e2 * Math.Sin(B) * Math.Sin(B));
            XYZ r;
            r.X = (N + H) * Math.Cos(B) * Math.Cos(L);
            r.Y = (N + H) * Math.Cos(B) * Math.Sin(L);
            r.Z = (N * (1 - e2) + H) * Math.Sin(B);
            return r;
        }

        internal static void XYZtoBLH(double a, double invF, XYZ r, out double B, out double L, out double H)
        {
            double e2 = (2 - 1 / invF) / invF;
            double p = Math.Sqrt(r.X * r.X + r.Y * r.Y);
            L = Math.Atan2(r.Y, r.X);
            B = Math.Atan2(r.Z, p * (1 - e2));
            double N = a;
            for (int i = 0; i < 10; i++)
            {
                N = a / Math.Sqrt(1 - e2 * Math.Sin(B) * Math.Sin(B));
                B = Math.Atan2(r.Z + e2 * N * Math.Sin(B), p);
            }
            H = p / Math.Cos(B) - N;
        }
    }
}
