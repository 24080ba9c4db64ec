/*
 * An axis-aligned rectangle in the X-Y plane, with a height range that only the constructors set,
 * used to test and combine extents. The containment, overlap and point tests compare the four
 * planar bounds, some inclusively and some strictly as each method needs. The GetLargeMBR methods
 * return a new box grown to cover another box or a point. Because it is a struct, it is copied on
 * assignment, so Pan changes only the variable it is called on.
 */
using System;

namespace ZenroLor
{
    public struct EdgeBox
    {
        //声明四个变量
        public double Xmin, Ymin, Xmax, Ymax;
        /// <summary>
        /// Every member other than the constructors ignores these, and GetLargeMBR results have
        /// both set to 0.
        /// </summary>
        public float Hmin, Hmax;

        //构造函数
        public EdgeBox(double xmin, double ymin, double xmax, double ymax, float hmin, float hmax)
        {
            Xmin = xmin; Ymin = ymin; Xmax = xmax; Ymax = ymax; Hmin = hmin; Hmax = hmax;
        }
        //构造函数
        public EdgeBox(double xmin, double ymin, double xmax, double ymax)
        {
            Xmin = xmin; Ymin = ymin; Xmax = xmax; Ymax = ymax; Hmax = 0; Hmin = 0;
        }

        /// <summary>
        /// For the box (0,0)–(10,4) the area is 10 × 4 = 40.
        /// </summary>
        public double Area
        { get { return (Xmax - Xmin) * (Ymax - Ymin); } }
        /// <summary>
        /// Width is the Y extent and Height is the X extent (map Y runs across the screen). For the
        /// box (0,0)–(10,4), Width is 4 and Height is 10.
        /// </summary>
        public double Width
        { get { return Ymax - Ymin; } }
        public double Height
        { get { return Xmax - Xmin; } }

        //平移
        public void Pan(double xPan, double yPan)
        {
            Xmin += xPan; Xmax += xPan; Ymin += yPan; Ymax += yPan;
        }

        //判断是否超界
        public bool IsOverFlow(EdgeBox newEdge)
        {
            // True when this box sticks out past any side of newEdge; sharing a side does not
            // count as overflow.
            if (Xmin < newEdge.Xmin || Xmax > newEdge.Xmax || Ymin < newEdge.Ymin || Ymax > newEdge.Ymax)
                return true;
            return false;
        }
        //判断是否越界
        public bool IsBeyond(EdgeBox newEdge)
        {
            // True only when the boxes are disjoint; boxes that merely touch along an edge are not
            // beyond each other.
            if (Xmax < newEdge.Xmin || Xmin > newEdge.Xmax || Ymin > newEdge.Ymax || Ymax < newEdge.Ymin)
                return true;
            return false;
        }

        //判断是否外包
        public bool IsContain(EdgeBox newEdge)
        {
            // The test is inclusive on all four sides, so a box contains itself.
            if (newEdge.Xmin - Xmin >= 0 && Xmax - newEdge.Xmax >= 0 && newEdge.Ymin - Ymin >= 0 && Ymax - newEdge.Ymax >= 0)
                return true;
            return false;
        }
        //判断是否两个框面积交叉
        public bool IsXor(EdgeBox newEdge)
        {
            // The boxes overlap when their X ranges and their Y ranges both overlap.
            // For edge-aligned neighbours the ranges only touch, so this returns false.
            if (Xmin < newEdge.Xmax && newEdge.Xmin < Xmax && Ymin < newEdge.Ymax && newEdge.Ymin < Ymax)
                return true;
            return false;
        }
        //判断点是否在框内
        public bool IsInBox(XCoord point)
        {
            // All four edges count as inside, so a point on the border is in the box; the two
            // overloads below apply the same rule.
            if (point.X >= Xmin
                && point.X <= Xmax
                && point.Y >= Ymin
                && point.Y <= Ymax)
                return true;
            return false;
        }

        public bool IsInBox(PointD point)
        {
            if (point.X >= Xmin
                && point.X <= Xmax
                && point.Y >= Ymin
                && point.Y <= Ymax)
                return true;
            return false;
        }

        public bool IsInBox(System.Drawing.Point point)
        {
            if (point.X >= Xmin
                && point.X <= Xmax
                && point.Y >= Ymin
                && point.Y <= Ymax)
                return true;
            return false;
        }
        //判断两个框是否相等
        public bool Equals(EdgeBox dctBox)
        {
            // Only the four planar bounds are compared, each within 1e-8; Hmin and Hmax play no
            // part.
            if (Math.Abs(Xmin - dctBox.Xmin) <= 1e-8 && Math.Abs(Ymin - dctBox.Ymin) <= 1e-8
                && Math.Abs(Xmax - dctBox.Xmax) <= 1e-8 && Math.Abs(Ymax - dctBox.Ymax) <= 1e-8)
                return true;

            return false;
        }
        //是否为空
        public bool IsEmpty()
        {
            // A box is empty when all four bounds lie within 1e-8 of zero, as for new EdgeBox(); a
            // zero-size box anywhere else is not empty. CutPart skips its whole-box shortcuts for
            // an empty part box.
            if (Math.Abs(Xmax - 0) <= 1e-8 && Math.Abs(Xmin - 0) <= 1e-8 && Math.Abs(Ymax - 0) <= 1e-8 && Math.Abs(Ymin - 0) <= 1e-8)
                return true;
            return false;
        }

        //取大框
        public EdgeBox GetLargeMBR(EdgeBox otherMBR)
        {
            // Union of the two boxes: (0,0)–(2,2) and (1,1)–(5,3) give (0,0)–(5,3).
            EdgeBox newMBR = new EdgeBox();
            newMBR.Xmin = Math.Min(this.Xmin, otherMBR.Xmin);
            newMBR.Ymin = Math.Min(this.Ymin, otherMBR.Ymin);
            newMBR.Xmax = Math.Max(this.Xmax, otherMBR.Xmax);
            newMBR.Ymax = Math.Max(this.Ymax, otherMBR.Ymax);

            return newMBR;
        }

        //取大框
        public EdgeBox GetLargeMBR(XCoord newCoord)
        {
            // Grows the box to take in the point. Starting from an empty box at the origin, the
            // origin stays inside, so the point (3,4) gives (0,0)–(3,4).
            EdgeBox newMBR = new EdgeBox();
            newMBR.Xmin = Math.Min(this.Xmin, newCoord.X);
            newMBR.Ymin = Math.Min(this.Ymin, newCoord.Y);
            newMBR.Xmax = Math.Max(this.Xmax, newCoord.X);
            newMBR.Ymax = Math.Max(this.Ymax, newCoord.Y);

            return newMBR;
        }

        //获取间距
        public double MessureDistance(EdgeBox otherMBR)
        {
            // Each axis gap is negative when the boxes overlap on that axis, and the larger gap
            // is returned. It is a rough separation, not a Euclidean distance.
            double distance1 = 0;
            double distance2 = 0;

            if (otherMBR.Ymin > this.Ymax)
            {
                distance2 = otherMBR.Ymin - this.Ymax;
            }
            else
            {
                distance2 = this.Ymin - otherMBR.Ymax;
            }

            if (otherMBR.Xmin > this.Xmax)
            {
                distance1 = otherMBR.Xmin - this.Xmax;
            }
            else
            {
                distance1 = this.Xmin - otherMBR.Xmax;
            }

            // For this (0,0)–(4,2) and other (6,1)–(8,3), the X gap is 6 − 4 = 2 and the Y gap is
            // 0 − 3 = −3, so 2 is returned.
            return Math.Max(distance1, distance2);
        }

        //获取框到节点的X方向距离
        public double MessureXDistance(XCoord theCoord)
        {
            // A point left of Xmin gives its distance to Xmin; any other point, even one inside
            // the box, gives its distance to Xmax. For X from 0 to 10 and a point at X 4, the
            // result is 6.
            if (theCoord.X < this.Xmin)
            {
                return Math.Abs(this.Xmin - theCoord.X);
            }
            else
            {
                return Math.Abs(this.Xmax - theCoord.X);
            }
        }

        //获取框到节点的Y方向距离
        public double MessureYDistance(XCoord theCoord)
        {
            // Same rule on the Y axis: a point below Ymin measures to Ymin, and any other point
            // measures to Ymax.
            if (theCoord.Y < this.Ymin)
            {
                return Math.Abs(this.Ymin - theCoord.Y);
            }
            else
            {
                return Math.Abs(this.Ymax - theCoord.Y);
            }
        }
    }
}
