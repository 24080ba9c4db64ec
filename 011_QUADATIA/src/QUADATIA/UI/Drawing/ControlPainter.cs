/*
 * Draws control borders with a raised or sunken look by changing only the lightness of the base
 * color in Lab space and keeping its A and B channels. DrawStandardBorder turns a rectangle into
 * four corner points, and DrawBorder walks each edge, asking GetBorderColors for two shades chosen
 * by the edge's direction. When raised, top and left edges come out lighter and bottom and right
 * edges darker. DrawThinBorder uses GetShadeColors with fixed lightness 90 and 10, and
 * DrawSingleLineBorder draws one flat rectangle inside the given bounds.
 */
using System;
using System.Drawing;

namespace QUADATIA.UI.Drawing
{
    public sealed class ControlPainter
    {
        // Constants
        private const double ALPHA = 0.70710678;

        private enum ShadeMode
        {
            Normal = 0,
            Dark = 1,
            Light = 2,
            Contrast = 3
        }

        public ControlPainter()
        {
        }

        public static void DrawStandardBorder(Graphics g, Point point, Size size, bool drawOuterBorder, Color baseColor)
        {
            // Corners are inclusive, hence size minus 1. The order bottom-left, bottom-right,
            // top-right, top-left makes each edge run in a fixed direction, which GetBorderColors
            // uses to pick its shade.
            Point[] points = new Point[] { new Point(point.X, point.Y + (size.Height - 1)), new Point(point.X + (size.Width - 1), point.Y + (size.Height - 1)), new Point(point.X + (size.Width - 1), point.Y), point };
            DrawBorder(g, points, drawOuterBorder, baseColor);
        }

        private static void DrawBorder(Graphics g, Point[] p, bool raised, Color baseColor)
        {
            LabColor centerColor = LabColor.FromRGB(baseColor);

            if (p == null)
                throw new ArgumentNullException();
            // A closed outline needs at least three points.
            if (p.Length < 3)
                throw new ArgumentException();

            for (int i = 0; i < p.Length; i++)
            {
                int startX = p[i].X;
                int startY = p[i].Y;
                int j = i + 1;
                // Wraps the last point back to the first to close the outline.
                if (j == p.Length) j = 0;
                int endX = p[j].X;
                int endY = p[j].Y;

                Color darkColor;
                Color lightColor;


                double angel = GetBorderColors(startX, startY, endX, endY, centerColor, out lightColor, out darkColor, raised);

                double cos1 = Math.Cos(angel);
                double sin1 = Math.Sin(angel);
                // Subtracting π/2 gives the direction perpendicular to the edge. For a bottom edge
                // drawn left to right, this is one pixel up, toward the inside.
                angel -= 1.5707963267948966192313216916398;
                double cos2 = Math.Cos(angel);
                double sin2 = Math.Sin(angel);

                using (Pen pen = new Pen(darkColor))
                {
                    // The dark line runs one pixel inside the edge. Both lines start one pixel
                    // along the edge from its start point.
                    g.DrawLine(pen,
                        (int)Math.Round(startX + (cos2 + cos1)),
                        (int)Math.Round(startY + (sin2 + sin1)),
                        (int)Math.Round(endX + cos2),
                        (int)Math.Round(endY + sin2));

                    pen.Color = lightColor;
                    g.DrawLine(pen,
                        (int)Math.Round(startX + cos1),
                        (int)Math.Round(startY + sin1),
                        endX, endY);
                }
            }
        }

        public static void DrawThinBorder(Graphics g, Point point, Size size, bool drawOuterBorder, Color baseColor)
        {
            Color c, d;
            GetShadeColors(baseColor, ShadeMode.Contrast, out c, out d);
            // With drawOuterBorder, the top and left lines get the light shade and the bottom and
            // right lines the dark one; otherwise the shades swap.
            Pen pen1 = new Pen(drawOuterBorder ? c : d);
            Pen pen2 = new Pen(drawOuterBorder ? d : c);
            g.DrawLine(pen1, point.X + 1, point.Y + 1, point.X + size.Width - 2, point.Y + 1);
            g.DrawLine(pen1, point.X + 1, point.Y + 1, point.X + 1, point.Y + size.Height - 2);
            g.DrawLine(pen2, point.X + size.Width - 1, point.Y + 1, point.X + size.Width - 1, point.Y + size.Height - 1);
            g.DrawLine(pen2, point.X + 1, point.Y + size.Height - 1, point.X + size.Width - 1, point.Y + size.Height - 1);
        }


        public static void DrawSingleLineBorder(Graphics g, Point point, Size size, int borderWidth, Color baseColor)
        {
            using (Pen pen = new Pen(baseColor, borderWidth))
            {
                // Halved after the pen is created, so the pen keeps the full width. A stroke is
                // centered on its path, so a 3-pixel border is inset by 1 and shrunk by 3 to stay
                // within the bounds.
                borderWidth = borderWidth / 2;
                g.DrawRectangle(pen, point.X + borderWidth, point.Y + borderWidth, size.Width - (int)pen.Width, size.Height - (int)pen.Width);
            }
        }

        private static double GetBorderColors(int startX, int startY, int endX, int endY, LabColor mixedColor, out Color lightColor, out Color darkColor, bool raised)
        {

            //calculate the angle of the border
            double segmentAngle = Math.Atan2(endY - startY, endX - startX);

            //find out where this falls in our reflected light model
            double angleFactor = Math.Sin(segmentAngle - 0.7853981633974483 ) * ((raised) ? 1 : -1);
            // Example for raised edges with base lightness 60: a bottom edge (angle 0) has a
            // factor of about -0.71, so v is about -42 and the edge darkens. A top edge drawn
            // right to left has a factor of about +0.71, so v is (100 - 60) * 0.71, about 28, and
            // the edge lightens. Scaling by L or by 100 - L keeps L + v within 0 to 100. An edge
            // at exactly 45 degrees gets v = 0, and raised false flips the sign.
            int sign = Math.Sign(angleFactor);
            double v = (sign == 0) ? 0 : (((50 - mixedColor.L) * sign) + 50) * angleFactor;

            // darkColor moves half as far from the base as lightColor, so on a shaded edge
            // lightColor is the darker of the two.
            darkColor = LabColor.ToRGB(mixedColor.L + v / 2, mixedColor.A, mixedColor.B);
            lightColor = LabColor.ToRGB(mixedColor.L + v, mixedColor.A, mixedColor.B);

            return segmentAngle;

        }


        private static void GetShadeColors(Color baseColor, ShadeMode mode, out Color lightColor, out Color darkColor)
        {
            double l1 = 0, l2 = 0;

            LabColor colorSpace = LabColor.FromRGB(baseColor);

            // Worked for L = 50: Normal gives 85.4 and 14.6, Dark gives 35.4 and 17.7, Light gives
            // 79.3 and 64.6, and Contrast always gives 90 and 10.
            switch (mode)
            {
                case ShadeMode.Normal:
                    l1 = colorSpace.L + (100 - colorSpace.L) * ALPHA;
                    l2 = colorSpace.L - (colorSpace.L) * ALPHA;
                    break;

                case ShadeMode.Dark:
                    l1 = colorSpace.L * ALPHA;
                    l2 = l1 / 2;
                    break;

                case ShadeMode.Light:
                    l2 = (100 - colorSpace.L) * (1 - ALPHA);
                    l1 = l2 * 2;
                    l2 += colorSpace.L;
                    l1 += colorSpace.L;
                    break;

                case ShadeMode.Contrast:
                    l2 = 10;
                    l1 = 90;
                    break;
            }
            lightColor = LabColor.ToRGB(LabColor.FromLAB(l1, colorSpace.A, colorSpace.B));
            darkColor = LabColor.ToRGB(LabColor.FromLAB(l2, colorSpace.A, colorSpace.B));
        }
    }
}
