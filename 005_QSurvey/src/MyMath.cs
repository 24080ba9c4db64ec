/*
 * Static helpers with no shared state, for survey geometry and byte-buffer parsing. GetAzimuth
 * turns the vector between two points into an angle in radians from 0 up to 2π. The FindSuit
 * methods search a byte buffer forward or backward for one byte or a byte sequence, and signal
 * "not found" or "mismatch" with -1, 0 or a 1-based position. GetArea gives a signed polygon area,
 * which PointOrder uses to tell vertex order. MyClipPolyline trims a screen polyline one rectangle
 * edge at a time, asking GetLineCrossPoint for each boundary intersection, and GetPointsRect
 * computes a bounding rectangle of the kind it takes as entityRect.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenroLor;


namespace QSurvey
{
    public class MyMath
    {
        /// <summary>
        /// 方位角从X轴沿顺时针方向记录
        /// </summary>
        /// <returns></returns>
        public static float GetAzimuth(int X1, int Y1, int X2, int Y2)
        {
            int x12 = X2 - X1;
            int y12 = Y2 - Y1;
            // The y12*1.0 makes this a double division, so an x12 of 0 gives infinity or NaN
            // rather than an exception, and the checks below return before that value is used.
            float tanA = (float)Math.Atan(Math.Abs(y12 * 1.0 / x12));

            // When both differences are 0 the y12 >= 0 test picks π/2, so identical points yield
            // π/2 rather than an error.
            if (x12 == 0)
            {
                return (float)(y12 >= 0 ? (Math.PI / 2) : 3 * Math.PI / 2);
            }

            if (y12 == 0)
            {
                return (float)(x12 >= 0 ? (0) : (Math.PI));
            }

            if (x12 > 0 && y12 > 0)
            {
                // The quadrant offsets match a plain atan2 mapped to 0..2π. With x12>0 and y12>0
                // the result is tanA, between 0 and π/2. When x12>0 and y12<0 the code falls
                // through and returns 2π minus tanA.
                return (float)tanA;
            }

            // Example: (0,0) to (-1,1) gives tanA = π/4 and returns 3π/4.
            if (x12 < 0 && y12 > 0)
            {
                return (float)((Math.PI) - tanA);
            }

            if (x12 < 0 && y12 < 0)
            {
                // Example: (0,0) to (-1,-1) gives π + π/4 = 5π/4.
                return (float)((Math.PI) + tanA);
            }

            // Example: (0,0) to (1,-1) gives 2π − π/4 = 7π/4.
            return (float)(2 * Math.PI - tanA);
        }

        /// <summary>
        /// 方位角从X轴沿逆时针方向记录
        /// </summary>
        /// <returns></returns>
        public static float GetAzimuth(double X1, double Y1, double X2, double Y2)
        {
            double x12 = X2 - X1;
            double y12 = Y2 - Y1;
            // Length is the hypotenuse, so y12/length and x12/length are the sine and cosine of
            // the angle and stay within [-1, 1].
            double length = Math.Pow((x12 * x12 + y12 * y12), 0.5);
            // No branch matches x12 > 0 with y12 == 0, so the default 0 is the result for a point
            // straight along +X.
            double retn = 0.0;

            if (x12 > 0 && y12 > 0)
            {
                // Example: (0,0) to (3,4) gives asin(0.8), about 0.927.
                retn = Math.Asin(y12 / length);
            }

            if (x12 <= 0 && y12 >= 0)
            {
                // Covers the second quadrant plus the +Y and −X axes: (0,1) gives π/2 + acos(1) =
                // π/2, and (-1,1) gives π/2 + π/4 = 3π/4.
                retn = (Math.PI / 2) + Math.Acos(y12 / length);
            }

            // On the −X axis this block and the previous one both match, and both give π, so the
            // second assignment leaves the result unchanged.
            if (x12 <= 0 && y12 <= 0)
            {
                // With x12<=0 and y12<=0 this gives between π and 3π/2.
                // If both are zero, length is 0 and the divisions give NaN.
                retn = (3 * Math.PI / 2) - Math.Acos(Math.Abs(y12) / length);
            }

            if (x12 > 0 && y12 < 0)
            {
                // Example: (0,0) to (1,-1) gives 3π/2 + π/4 = 7π/4, the same value the int
                // overload returns.
                retn = (3 * Math.PI / 2) + Math.Asin(x12 / length);
            }

            return (float)retn;

        }

        /// <summary>
        /// Forward search that returns the first index holding targetByte, or -1. A startPos of 0
        /// starts at index 0, but any other startPos is excluded because j is pre-incremented: for
        /// [5,7,5] and target 5, startPos 0 returns 0 and startPos 1 returns 2.
        /// </summary>
        public static int FindSuitByteOrder(ref List<byte> raw_data, byte targetByte, int startPos)
        {
            int j = -1;
            if (startPos != 0)
            {
                j = startPos;
            }
            // The loop stops once j reaches the last index, so an empty list, or a startPos at or
            // past the last index, returns -1 without reading anything.
            while (j < raw_data.Count - 1)
            {
                if (raw_data[++j] == targetByte)
                {
                    return j;
                }
            }
            return -1;
        }

        /// <summary>
        /// Same search over an array, with the same rule that a nonzero startPos is excluded.
        /// </summary>
        public static int FindSuitByteOrder(ref byte[] raw_data, byte targetByte, int startPos)
        {
            int j = -1;
            if (startPos != 0)
            {
                j = startPos;
            }
            while (j < raw_data.Length - 1)
            {
                if (raw_data[++j] == targetByte)
                {
                    return j;
                }
            }
            return -1;
        }

        /// <summary>
        /// Backward search. Unlike the forward version, a nonzero startPos is itself tested: for
        /// [5,7,5] and target 5, startPos 0 returns 2, and startPos 1 checks index 1 and then index
        /// 0, returning 0. An empty list with startPos 0 starts at -1 and returns -1.
        /// </summary>
        public static int FindSuitByteInOrder(ref List<byte> raw_data, byte targetByte, int startPos)
        {
            // A startPos of 0 means start from the end, so index 0 cannot be chosen as a start.
            // The returned value is the matched index; j is post-decremented, so one is added
            // back before return.
            int j = raw_data.Count - 1;
            if (startPos != 0)
            {
                j = startPos;
            }
            while (j >= 0)
            {
                if (raw_data[j--] == targetByte)
                {
                    return j + 1;
                }
            }
            return -1;
        }

        /// <summary>
        /// Compares targetBytes with raw_data starting at rawStart. It returns 0 on a full match,
        /// otherwise the 1-based position in targetBytes of the first mismatched byte.
        /// </summary>
        public static int FindSuitByteArrayOrder(ref List<byte> raw_data, byte[] targetBytes, int rawStart)
        {
            int i = 0;
            try
            {
                for (i = 0; i < targetBytes.Length; )
                {
                    // Running off the end of raw_data also returns 0, so a prefix of targetBytes
                    // at the buffer's end gives the same result as a full match.
                    if (rawStart >= raw_data.Count)
                    {
                        return 0;
                    }
                    // i is incremented before the comparison, which makes the returned value
                    // 1-based: for target [A,B,C] and data A,X, the second comparison fails with i
                    // already 2, so 2 is returned.
                    if (targetBytes[i++] != raw_data[rawStart++])
                    {
                        return i;
                    }
                }
                return 0;
            }
            catch (System.Exception)
            {
                // If indexing throws, the count of target bytes consumed so far is returned, with
                // the same meaning as a mismatch position.
                return i;
            }
        }

        /// <summary>
        /// Array version, with the same return values as the list overload.
        /// </summary>
        public static int FindSuitByteArrayOrder(ref byte[] raw_data, byte[] targetBytes, int rawStart)
        {
            int i = 0;
            try
            {
                for (i = 0; i < targetBytes.Length; )
                {
                    if (rawStart >= raw_data.Length)
                    {
                        return 0;
                    }
                    if (targetBytes[i++] != raw_data[rawStart++])
                    {
                        return i;
                    }
                }
                return 0;
            }
            catch
            {
                return i;
            }
        }

        /// <summary>
        /// There is no try block here, so a rawEnd at or past raw_data.Count throws instead of
        /// returning a position.
        /// </summary>
        public static int FindSuitByteArrayInOrder(ref List<byte> raw_data, byte[] targetBytes, int rawEnd)
        {
            // Compares backwards ending at rawEnd. Reaching rawEnd 0 returns 0 before index 0 is
            // compared. A mismatch returns the 1-based position of the mismatched target byte.
            int i = targetBytes.Length - 1;
            while (i >= 0)
            {
                if (rawEnd == 0)
                {
                    return 0;
                }
                // Example: target [A,B] with raw[rawEnd] = B and raw[rawEnd−1] = X. B matches,
                // then A fails against X with i now −1, so −1 + 2 = 1 is returned, the 1-based
                // position of A.
                if (targetBytes[i--] != raw_data[rawEnd--])
                {
                    return i + 2;
                }
            }
            return 0;
        }

        /// <summary>
        /// 计算多边形的面积
        /// </summary>
        /// <param name="Points"></param>
        /// <returns></returns>
        public static double GetArea(List<XCoord> Points)
        {
            double area = 0;
            double j = 0;
            double d = 0;
            // j and d carry the previous vertex's X and Y. An empty list throws here, and a single
            // point returns 0.
            j = Points[0].X;
            d = Points[0].Y;
            // Trapezoid form of the shoelace sum over consecutive pairs only, so the closing edge
            // counts only when the last point repeats the first. Example:
            // (0,0),(1,0),(1,1),(0,1),(0,0) sums 2, giving area 1, positive for counterclockwise
            // order with Y up.
            for (int i = 1; i < Points.Count; i++)
            {
                area += (j - Points[i].X) * (d + Points[i].Y);
                j = Points[i].X;
                d = Points[i].Y;
            }
            area = area * 0.5;
            return area;
        }

        /// <summary>
        /// Same signed-area sum as the XCoord overload.
        /// </summary>
        public static double GetArea(List<PointD> Points)
        {
            double area = 0;
            double j = 0;
            double d = 0;
            j = Points[0].X;
            d = Points[0].Y;
            for (int i = 1; i < Points.Count; i++)
            {
                area += (j - Points[i].X) * (d + Points[i].Y);
                j = Points[i].X;
                d = Points[i].Y;
            }
            area = area * 0.5;
            return area;
        }


        public static bool PointOrder(List<XCoord> Points)
        {
            // Depends on GetArea's sign: the square example above returns true, and its reverse
            // (area −1) returns false. A zero area counts as true.
            if (GetArea(Points) < 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获得两点间的长度
        /// </summary>
        /// <param name="pd1"></param>
        /// <param name="pd2"></param>
        /// <returns></returns>
        public static double GetLength(PointD pd1, PointD pd2)
        {
            return Math.Sqrt(Math.Pow(pd1.X - pd2.X, 2) + Math.Pow(pd1.Y - pd2.Y, 2));
        }

        public static int SideOfLine(Point p1, Point p2, Point pt)
        {
            // num − num2 equals the cross product of (p2 − p1) and (pt − p1), so its sign tells
            // which side of the line p1→p2 pt lies on. Example: p1 (0,0), p2 (1,0), pt (0,1) gives
            // num 1 and num2 0, so 1 is returned. Collinear points return 0.
            double num = (p2.X - pt.X) * (pt.Y - p1.Y);
            double num2 = (p2.Y - pt.Y) * (pt.X - p1.X);
            if (num > num2)
            {
                return 1;
            }
            if (num < num2)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Clips the polyline to screenRect in four passes: top, right, bottom, left. Each pass
        /// runs only when entityRect straddles that edge, and later passes see the points already
        /// changed by earlier ones.
        /// </summary>
        public static Point[] MyClipPolyline(List<Point> pts, System.Drawing.Rectangle entityRect, System.Drawing.Rectangle screenRect)
        {
            Point P1 = new Point();
            Point P2 = new Point();
            // Works on a copy, so the caller's list is left unchanged.
            List<Point> retnList = new List<Point>(pts.Count);
            retnList.AddRange(pts);

            //求entity与上边界的交点
            if (entityRect.Bottom >= screenRect.Top && entityRect.Top <= screenRect.Top)
            {
                for (int i = 0; i < retnList.Count - 1; i++)
                {
                    P1 = retnList[i];
                    P2 = retnList[i + 1];
                    // A segment entering the screen replaces its outside start point with the
                    // crossing. A segment leaving inserts the crossing after its start. When both
                    // ends are outside, the start point is dropped.
                    if (P1.Y < screenRect.Top && P2.Y > screenRect.Top)
                    {
                        retnList[i] = GetLineCrossPoint(P1, P2, 1, screenRect);
                    }
                    else if (P1.Y > screenRect.Top && P2.Y < screenRect.Top)
                    {
                        // Pre-incrementing i skips past the inserted crossing, so the next pair
                        // starts at that crossing.
                        retnList.Insert(++i, GetLineCrossPoint(P1, P2, 1, screenRect));
                    }
                    else if (P1.Y < screenRect.Top && P2.Y < screenRect.Top)
                    {
                        // Stepping i back lets the loop's i++ re-examine the point that has moved
                        // into index i.
                        retnList.RemoveAt(i--);
                    }
                }

            }

            //求entity与右边界的交点
            if (entityRect.Right >= screenRect.Right && entityRect.Left <= screenRect.Right)
            {
                // Same three cases as the top pass, with X greater than Right counting as outside.
                for (int i = 0; i < retnList.Count - 1; i++)
                {
                    P1 = retnList[i];
                    P2 = retnList[i + 1];
                    if (P1.X > screenRect.Right && P2.X < screenRect.Right)
                    {
                        retnList[i] = GetLineCrossPoint(P1, P2, 2, screenRect);
                    }
                    else if (P1.X < screenRect.Right && P2.X > screenRect.Right)
                    {
                        retnList.Insert(++i, GetLineCrossPoint(P1, P2, 2, screenRect));
                    }
                    else if (P1.X > screenRect.Right && P2.X > screenRect.Right)
                    {
                        retnList.RemoveAt(i--);
                    }
                }
            }

            //求entity与下边界的交点
            if (entityRect.Top <= screenRect.Bottom && entityRect.Bottom >= screenRect.Bottom)
            {
                // For the bottom edge, outside means Y greater than Bottom, so entering and
                // leaving are the mirror image of the top pass.
                for (int i = 0; i < retnList.Count - 1; i++)
                {
                    P1 = retnList[i];
                    P2 = retnList[i + 1];
                    if (P1.Y < screenRect.Bottom && P2.Y > screenRect.Bottom)
                    {
                        retnList.Insert(++i, GetLineCrossPoint(P1, P2, 3, screenRect));
                    }
                    else if (P1.Y > screenRect.Bottom && P2.Y < screenRect.Bottom)
                    {
                        retnList[i] = GetLineCrossPoint(P1, P2, 3, screenRect);
                    }
                    else if (P1.Y > screenRect.Bottom && P2.Y > screenRect.Bottom)
                    {
                        retnList.RemoveAt(i--);
                    }
                }

            }

            //求entity与左边界的交点
            if (entityRect.Right >= screenRect.Left && entityRect.Left <= screenRect.Left)
            {
                // For the left edge, outside means X less than Left.
                for (int i = 0; i < retnList.Count - 1; i++)
                {
                    P1 = retnList[i];
                    P2 = retnList[i + 1];
                    if (P1.X > screenRect.Left && P2.X < screenRect.Left)
                    {
                        retnList.Insert(++i, GetLineCrossPoint(P1, P2, 4, screenRect));
                    }
                    else if (P1.X < screenRect.Left && P2.X > screenRect.Left)
                    {
                        retnList[i] = GetLineCrossPoint(P1, P2, 4, screenRect);
                    }
                    else if (P1.X < screenRect.Left && P2.X < screenRect.Left)
                    {
                        retnList.RemoveAt(i--);
                    }
                }
            }

            // Points exactly on an edge match none of the cases and stay. Only the first point of
            // a pair is ever removed, so the last point is never dropped.
            return retnList.ToArray();
        }

        /// <summary>
        /// 获取线段与边界的交点
        /// </summary>
        /// <param name="P1"></param>
        /// <param name="P2"></param>
        /// <param name="boundSide"></param>
        /// <returns></returns>
        private static Point GetLineCrossPoint(Point P1, Point P2, byte boundSide, System.Drawing.Rectangle screenRect)
        {
            Point returnP = new Point();
            // dx is P1 minus P2 while dy is P2 minus P1. The formulas below rely on that pairing.
            int dx = P1.X - P2.X;
            int dy = P2.Y - P1.Y;
            // Negating both dx and dy leaves the slope ratio unchanged. The swap only makes P1 the
            // point with the smaller Y.
            if (dy < 0)
            {
                dx = -dx;
                dy = -dy;
                Point p = P1;
                P1 = P2;
                P2 = p;
            }
            if (boundSide == 1)
            {
                // Coordinates are ints, so these tolerance tests act as exact equality checks.
                if (Math.Abs(P1.Y - screenRect.Top) <= 0.00000001)
                {
                    return P1;
                }
                else if (Math.Abs(P2.Y - screenRect.Top) <= 0.00000001)
                {
                    return P2;
                }
                else if (Math.Abs(P1.X - P2.X) <= 0.00000001)
                {
                    returnP.Y = screenRect.Top;
                    returnP.X = P1.X;
                    return returnP;
                }
                else
                {
                    returnP.Y = screenRect.Top;
                    // Example: P1 (0,−10), P2 (20,10), Top 0 gives dx −20 and dy 20, so X =
                    // 10·(−20)/20 + 20 = 10. The (int) cast truncates toward zero.
                    returnP.X = (int)((P2.Y - returnP.Y) * dx * 1.0 / dy + P2.X);
                    return returnP;
                }
            }
            else if (boundSide == 2)
            {
                if (Math.Abs(P1.X - screenRect.Right) <= 0.00000001)
                {
                    return P1;
                }
                else if (Math.Abs(P2.X - screenRect.Right) <= 0.00000001)
                {
                    return P2;
                }
                if (Math.Abs(P1.Y - P2.Y) <= 0.00000001)
                {
                    returnP.X = screenRect.Right;
                    returnP.Y = P1.Y;
                    return returnP;
                }
                else
                {
                    returnP.X = screenRect.Right;
                    // Example: P1 (0,0), P2 (20,20), Right 10 gives Y = 20 − (−10)·20/(−20) = 10.
                    returnP.Y = (int)(P2.Y - (returnP.X - P2.X) * dy * 1.0 / dx);
                    return returnP;
                }
            }
            else if (boundSide == 3)
            {
                if (Math.Abs(P1.Y - screenRect.Bottom) <= 0.00000001)
                {
                    return P1;
                }
                else if (Math.Abs(P2.Y - screenRect.Bottom) <= 0.00000001)
                {
                    return P2;
                }
                else if (Math.Abs(dx) <= 0.00000001)
                {
                    returnP.Y = screenRect.Bottom;
                    returnP.X = P1.X;
                    return returnP;
                }
                else
                {
                    returnP.Y = screenRect.Bottom;
                    returnP.X = (int)((P2.Y - returnP.Y) * dx * 1.0 / dy + P2.X);
                    return returnP;
                }
            }
            else if (boundSide == 4)
            {
                if (Math.Abs(P1.X - screenRect.Left) <= 0.00000001)
                {
                    return P1;
                }
                else if (Math.Abs(P2.X - screenRect.Left) <= 0.00000001)
                {
                    return P2;
                }
                if (Math.Abs(P1.Y - P2.Y) <= 0.00000001)
                {
                    returnP.Y = P1.Y;
                    returnP.X = screenRect.Left;
                    return returnP;
                }
                else
                {
                    returnP.X = screenRect.Left;
                    // Same line equation as the right edge, with X fixed at Left.
                    returnP.Y = (int)(P2.Y - (returnP.X - P2.X) * dy * 1.0 / dx);
                    return returnP;
                }
            }
            // Any boundSide other than 1 to 4 returns the default point (0,0).
            return returnP;
        }

        /// <summary>
        /// 获取多个点的外包矩形
        /// </summary>
        /// <param name="thePts"></param>
        /// <returns></returns>
        public static System.Drawing.Rectangle GetPointsRect(List<System.Drawing.Point> thePts)
        {
            int left = 0;
            int right = 0;
            int top = 0;
            int bottom = 0;
            // Seeds the bounds from the first point, so an empty list throws. The foreach visits
            // that point again, which does not change the result.
            left = right = thePts[0].X;
            top = bottom = thePts[0].Y;
            foreach (var pt in thePts)
            {
                left = left < pt.X ? left : pt.X;
                top = top < pt.Y ? top : pt.Y;
                right = right > pt.X ? right : pt.X;
                bottom = bottom > pt.Y ? bottom : pt.Y;
            }
            // Example: points (1,5) and (4,2) give Rectangle(1, 2, 3, 3). A single point gives
            // width and height 0.
            return new Rectangle(left, top, right - left, bottom - top);
        }
    }
}
