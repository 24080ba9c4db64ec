/*
 * Draws bevelled borders whose light and dark shades come from shifting the base colour's Lab
 * lightness while keeping its A and B components. The rectangle overload draws a two-pixel frame,
 * raised or sunken depending on the flag, and FillShadowBorder adds a solid interior inside that
 * frame. The polygon overload shades each edge by its direction through GetColor, so edges facing
 * one diagonal are lightened and the opposite edges darkened.
 */
using System;
using System.Drawing;

namespace QUADATIA.UI.Drawing
{
    public static class Border
    {
        public static void DrawShadowBorder(Graphics g, Point point, Size size, Color baseColor, bool drawOuterBorder)
        {
            // One is subtracted so that x + w and y + h are the last pixels inside the given size.
            int x = point.X, y = point.Y, w = size.Width - 1, h = size.Height - 1;
            LabColor labcolor = LabColor.FromRGB(baseColor);
            // With L 50 the three pens get lightness of about 85.4 (upper), 32.3 (left) and 14.6
            // (right); A and B are unchanged.
            Pen upper = new Pen(LabColor.ToRGB(
                labcolor.L + (100 - labcolor.L) * 0.707, labcolor.A, labcolor.B));
            Pen left = new Pen(LabColor.ToRGB(
                labcolor.L - labcolor.L * 0.3536, labcolor.A, labcolor.B));
            Pen right = new Pen(LabColor.ToRGB(
                labcolor.L - labcolor.L * 0.707, labcolor.A, labcolor.B));
            // Outer mode puts the lightest lines on the top and left and the darkest on the
            // outermost bottom and right, with the middle shade one pixel inside them. The other
            // mode swaps the lightest and darkest lines and moves the middle shade inside the top
            // and left.
            if (drawOuterBorder)
            {
                g.DrawLine(upper, x, y, x, h + y);
                g.DrawLine(upper, x, y, w + x, y);
                g.DrawLine(left, w + x - 1, y + 1, w + x - 1, h + y);
                g.DrawLine(left, x + 1, h + y - 1, w + x, h + y - 1);
                g.DrawLine(right, w + x, y, w + x, h + y);
                g.DrawLine(right, x, h + y, w + x, h + y);
            }
            else
            {
                g.DrawLine(right, x, y, x, h + y);
                g.DrawLine(right, x, y, w + x, y);
                g.DrawLine(left, x + 1, y + 1, x + 1, h + y - 1);
                g.DrawLine(left, x + 1, y + 1, w + x - 1, y + 1);
                g.DrawLine(upper, w + x, y, w + x, h + y);
                g.DrawLine(upper, x, h + y, w + x, h + y);
            }
        }

        static double GetColor(int x, int y, int xx, int yy, bool outer,
            LabColor labc, out Color col, out Color lcol)
        {
            double radian = Math.Atan2(yy - y, xx - x);
            // The angle is measured from the 45° diagonal, and the sign flips in inner mode so
            // that the same edge shades the other way.
            double sin = Math.Sin(radian - Math.PI / 4) * (outer == true ? 1 : (-1));
            int sign = Math.Sign(sin);
            double dl;
            if (sign != 0)
            {
                // A positive sin lightens toward 100 by (100 − L) × sin, and a negative one
                // darkens toward 0 by L × sin. With L 40 and sin 1, dl is 60, so col gets L 100
                // and lcol gets L 70.
                dl = ((50 - labc.L) * sign + 50) * sin;
            }
            else
            {
                dl = 0;
            }

            // lcol gets half the shift and is used for the offset line of the edge.
            lcol = LabColor.ToRGB(labc.L + dl / 2, labc.A, labc.B);
            col = LabColor.ToRGB(labc.L + dl, labc.A, labc.B);
            return radian;
        }

        public static void DrawShadowBorder(Graphics g, Point[] points, Color baseColor, bool drawOuterBorder)
        {
            LabColor labcolor = LabColor.FromRGB(baseColor);

            if (points == null)
            {
                throw new ArgumentNullException();
            }
            if (points.Length < 3)
            {
                throw new ArgumentException();
            }

            Color color, lcolor; double r1, r2;
            int x, y, xx, yy;
            
            for (int i = 0; i < points.Length; i++)
            {
                x = points[i].X;
                y = points[i].Y;
                // Wraps around to the first point so that the last edge closes the polygon.
                int ii = i + 1;
                if (ii == points.Length) ii = 0;
                xx = points[ii].X;
                yy = points[ii].Y;
                double radian = GetColor(x, y, xx, yy,
                    drawOuterBorder, labcolor, out color, out lcolor);

                r1 = Math.Cos(radian);
                r2 = Math.Sin(radian);

                // A quarter turn from the edge direction gives the one-unit sideways offset for
                // the half-shaded line; both lines start one unit along the edge from the vertex.
                radian -= Math.PI / 2.0;
                double cos = Math.Cos(radian);
                double sin = Math.Sin(radian);
                using (Pen pen = new Pen(lcolor))
                {
                    g.DrawLine(pen, (int)Math.Round(x + cos + r1), (int)Math.Round(y + sin + r2), (int)Math.Round(xx + cos), (int)Math.Round(yy + sin));
                    pen.Color = color;
                    g.DrawLine(pen, (int)Math.Round(x + r1), (int)Math.Round(y + r2), xx, yy);
                }
            }
        }

        public static void FillShadowBorder(Graphics g, Color bgColor, Point point, Size size, bool fillOuterborder)
        {
            using (SolidBrush brush = new SolidBrush(bgColor))
            {
                DrawShadowBorder(g, point, size, bgColor, fillOuterborder);
                // The fill is inset by two pixels on every side, so the two-pixel frame just drawn
                // stays visible.
                g.FillRectangle(brush, point.X + 2, point.Y + 2, size.Width - 4, size.Height - 4);
            }
        }
    }
}
