/*
 * Converts colours between sRGB and CIE L*a*b* against the D65 white. FromRGB removes the sRGB
 * gamma from each channel, maps linear RGB to XYZ, divides by the white point and applies F. ToRGB
 * runs those steps backwards with InverseF and the inverse matrix, and ToByte reapplies the gamma.
 */
using System;
using System.Drawing;

namespace QUADATIA.UI.Drawing
{
    /// <summary>
    /// CIE L*a*b* 颜色(D65 白点)，与 sRGB 互换。L 为 0..100 的明度。
    /// </summary>
    public struct LabColor
    {
        public double L;
        public double A;
        public double B;

        // D65 reference white
        const double Xn = 0.95047, Yn = 1.0, Zn = 1.08883;

        public LabColor(double l, double a, double b)
        {
            L = l;
            A = a;
            B = b;
        }

        public static LabColor FromLAB(double l, double a, double b)
        {
            return new LabColor(l, a, b);
        }

        public static LabColor FromRGB(Color color)
        {
            double r = ToLinear(color.R), g = ToLinear(color.G), b = ToLinear(color.B);
            double x = (0.4124 * r + 0.3576 * g + 0.1805 * b) / Xn;
            double y = (0.2126 * r + 0.7152 * g + 0.0722 * b) / Yn;
            double z = (0.0193 * r + 0.1192 * g + 0.9505 * b) / Zn;
            double fx = F(x), fy = F(y), fz = F(z);
            // White (255,255,255) gives linear 1, so y = 1, F(1) = 1 and L = 116 - 16 = 100, with
            // A and B near 0. Black gives F(0) = 16/116 and L = 0.
            return new LabColor(116 * fy - 16, 500 * (fx - fy), 200 * (fy - fz));
        }

        public static Color ToRGB(LabColor lab)
        {
            return ToRGB(lab.L, lab.A, lab.B);
        }

        /// <summary>
        /// Colours outside the sRGB gamut are clipped channel by channel.
        /// </summary>
        public static Color ToRGB(double l, double a, double b)
        {
            double fy = (l + 16) / 116, fx = fy + a / 500, fz = fy - b / 200;
            double x = Xn * InverseF(fx), y = Yn * InverseF(fy), z = Zn * InverseF(fz);
            double r = 3.2406 * x - 1.5372 * y - 0.4986 * z;
            double g = -0.9689 * x + 1.8758 * y + 0.0415 * z;
            double bl = 0.0557 * x - 0.2040 * y + 1.0570 * z;
            return Color.FromArgb(ToByte(r), ToByte(g), ToByte(bl));
        }

        static double ToLinear(byte c)
        {
            double v = c / 255.0;
            return v <= 0.04045 ? v / 12.92 : Math.Pow((v + 0.055) / 1.055, 2.4);
        }

        static int ToByte(double linear)
        {
            double v = linear <= 0.0031308 ? 12.92 * linear : 1.055 * Math.Pow(linear, 1 / 2.4) - 0.055;
            // Channels outside 0..1 after the gamma are clipped: a negative linear value becomes 0
            // and one above 1 becomes 255.
            return (int)Math.Round(Math.Max(0, Math.Min(1, v)) * 255);
        }

        static double F(double t)
        {
            // 216/24389 is (6/29)^3, the point where the cube root meets the linear segment.
            // InverseF uses the matching bound 6/29, so the two functions undo each other.
            return t > 216.0 / 24389 ? Math.Pow(t, 1.0 / 3) : (24389.0 / 27 * t + 16) / 116;
        }

        static double InverseF(double t)
        {
            return t > 6.0 / 29 ? t * t * t : (116 * t - 16) * 27 / 24389.0;
        }
    }
}
