/*
 * A planar point with a height, plus static geometry helpers that work on point lists: segment
 * intersection, clipping a line or polygon to a box, point-in-polygon and side-of-line tests.
 * CutPart clips in four passes, one per box edge, each feeding its output to the next, and calls
 * GetLineCrossPoint for the crossing on that edge. PtInPolygon calls SideOfLine for each edge and
 * needs the list to repeat its first point to close the ring. Differences and newly computed
 * crossings carry a height of 0.
 */
using System;
using System.Collections.Generic;

namespace ZenroLor
{
    public class XCoord
    {
        /// <summary>
        /// X坐标
        /// </summary>
        public double X;
        /// <summary>
        /// Y坐标
        /// </summary>
        public double Y;
        /// <summary>
        /// 高程 (float: point records are 24 bytes, with a 4-byte height)
        /// </summary>
        public float H;

        /// <summary>
        /// 保留字段
        /// </summary>
        public byte[] Reserve = new byte[8];

        #region 构造函数
        public XCoord() { }
        /// <summary>
        /// Copies X, Y and H only.
        /// </summary>
        public XCoord(XCoord newPoint)
            : this()
        {
            X = newPoint.X;
            Y = newPoint.Y;
            H = newPoint.H;
        }
        public XCoord(double x, double y) : this() { X = x; Y = y; H = 0; }
        public XCoord(double x, double y, float h) : this() { X = x; Y = y; H = h; }
        #endregion

        #region 运算符
        #region 减号
        //重载-符号，计算两个顶点的差
        public static XCoord operator -(XCoord p1, XCoord p2)
        {
            // The height is dropped, so the difference always has H 0.
            return new XCoord(p1.X - p2.X, p1.Y - p2.Y);
        }
        #endregion

        #region 乘号
        //重载*符号，计算两个顶点叉积的符号
        public static int operator *(XCoord p1, XCoord p2)
        {
            // Only the sign of the cross product is kept: (1,0) * (0,1) gives 1, and swapping the
            // operands gives −1.
            return Math.Sign(p1.X * p2.Y - p2.X * p1.Y);
        }
        #endregion
        #endregion

        #region 是否相交
        //判断两条线段是否相交，如果线段正好端相交，跨立实验结果返回为true，否则返回false

        public bool LineCross(XCoord P1, XCoord P2, XCoord Q1, XCoord Q2)
        {
            //同向
            bool _reVal1 = (P1 - Q1) * (Q2 - Q1) * ((Q2 - Q1) * (P2 - Q1)) >= 0;
            // _reVal1 holds when P1 and P2 are not strictly on the same side of line Q1Q2, because
            // the product of the two signs is then 0 or negative. This line tests Q1 and Q2
            // against line P1P2 in the same way, and both must hold. The method reads no instance
            // state.
            bool _reVal2 = (Q1 - P1) * (P2 - P1) * ((P2 - P1) * (Q2 - P1)) >= 0;
            return (_reVal1 && _reVal2) ? true : false;
        }
        #endregion

        #region 裁剪部分
        /// <summary>
        /// 根据裁剪边界 起始控制点 要素类型 返回线段或者多边形的一部分。
        /// ps:边界判断的端点舍去 防止裁剪框画多余的图形
        /// </summary>
        /// <param name="thePart">裁剪的部分</param>
        /// <param name="partBox">需要裁剪部分的框</param>
        /// <param name="cutBox">裁剪边界</param>
        /// <param name="shapeType">要素类型</param>
        /// <returns>返回需要裁剪的框内部分</returns>
        public static List<XCoord> CutPart(List<XCoord> thePart, EdgeBox partBox, EdgeBox cutBox, ShapeType shapeType)
        {
            #region 因为比列表判断框左右下上 所以 必须有一个框里 另一个框外
            // Both shortcuts are skipped when partBox has all bounds at zero. A part fully outside
            // gives an empty list, and one fully inside comes back as the same list instance, not
            // a copy.
            if (cutBox.IsBeyond(partBox) && !partBox.IsEmpty())
            {
                //若裁剪要素全部在裁剪边界框之外 返回空线条
                return new List<XCoord>();
            }
            if (cutBox.IsContain(partBox) && !partBox.IsEmpty())
            {
                return thePart;
            }
            #endregion

            #region 四条判断语句 分别判断要素左右下上与裁剪边界框的关系
            List<XCoord> result = new List<XCoord>();
            XCoord P1 = new XCoord(), P2 = new XCoord();
            //部分右侧要素在裁剪边界右侧 裁剪边界角度为 左下右上
            //要素部分要素在左侧 裁剪部分取左侧
            //要素部分要素在右侧 裁剪部分取右侧
            //生成新要素赋值为result
            if (partBox.Xmin <= cutBox.Xmax && partBox.Xmax >= cutBox.Xmax)
            {
                int i = 0;
                for (; i < thePart.Count - 1; i++)
                {
                    P1 = thePart[i];
                    P2 = thePart[i + 1];
                    if (P1.X < cutBox.Xmax)
                    {
                        result.Add(P1);
                    }
                    if (P1.X > cutBox.Xmax && cutBox.Xmax >= P2.X ||
                        P2.X >= cutBox.Xmax && cutBox.Xmax > P1.X)
                    {
                        result.Add(GetLineCrossPoint(P1, P2, 1, cutBox));
                    }
                }
                // The final point is checked after the loop, because the loop visits only segment
                // starts; thePart must hold at least one point here.
                if (thePart[i].X <= cutBox.Xmax)
                {
                    result.Add(thePart[i]);
                }
                // If nothing is left on the inner side, clipping stops and the empty list is
                // returned without running the later passes.
                if (result.Count == 0)
                {
                    return result;
                }
                // Polygons are closed again by repeating the first kept point, because the closing
                // vertex may have been clipped away.
                if (shapeType == ShapeType.Polygon)
                {
                    result.Add(result[0]);
                }
            }
            //部分下侧要素在裁剪边界下侧 角度为 左上右下
            //要素部分要素在下侧 裁剪部分取下侧
            //要素部分要素在左侧 裁剪部分取左侧
            //生成新要素赋值为result
            if (partBox.Ymin <= cutBox.Ymax && partBox.Ymax >= cutBox.Ymax)
            {
                // A later pass works on the previous pass's output when there is one, and
                // otherwise on the input list.
                if (result.Count != 0)
                {
                    thePart = result;
                    result = new List<XCoord>();
                }
                int i = 0;
                for (; i < thePart.Count - 1; i++)
                {
                    P1 = thePart[i];
                    P2 = thePart[i + 1];
                    // Same scheme on Ymax: points with Y below Ymax are kept, and
                    // GetLineCrossPoint with side 2 supplies the crossing.
                    if (P1.Y < cutBox.Ymax)
                    {
                        result.Add(P1);
                    }
                    if (P1.Y > cutBox.Ymax && cutBox.Ymax >= P2.Y ||
                        P2.Y >= cutBox.Ymax && cutBox.Ymax > P1.Y)
                    {
                        result.Add(GetLineCrossPoint(P1, P2, 2, cutBox));
                    }
                }
                if (thePart[i].Y < cutBox.Ymax)
                {
                    result.Add(thePart[i]);
                }
                if (result.Count == 0)
                {
                    return result;
                }
                if (shapeType == ShapeType.Polygon)
                {
                    result.Add(result[0]);
                }
            }
            //部分左侧要素在裁剪边界左侧 角度为 右上左下
            //要素部分要素在右侧 裁剪部分取右侧
            //要素部分要素在下侧 裁剪部分取下侧
            //生成新要素赋值为result
            if (partBox.Xmin <= cutBox.Xmin && partBox.Xmax >= cutBox.Xmin)
            {
                if (result.Count != 0)
                {
                    thePart = result;
                    result = new List<XCoord>();
                }
                int i = 0;
                for (; i < thePart.Count - 1; i++)
                {
                    P1 = thePart[i];
                    P2 = thePart[i + 1];
                    // For the lower bounds the inner side lies above the edge, so points with X
                    // greater than Xmin are kept.
                    if (P1.X > cutBox.Xmin)
                    {
                        result.Add(P1);
                    }
                    if (P1.X > cutBox.Xmin && cutBox.Xmin >= P2.X ||
                        P2.X >= cutBox.Xmin && cutBox.Xmin > P1.X)
                    {
                        result.Add(GetLineCrossPoint(P1, P2, 3, cutBox));
                    }
                }
                if (thePart[i].X > cutBox.Xmin)
                {
                    result.Add(thePart[i]);
                }
                if (result.Count == 0)
                {
                    return result;
                }
                if (shapeType == ShapeType.Polygon)
                {
                    result.Add(result[0]);
                }
            }
            //部分上侧要素在裁剪边界上侧 角度为 右下左上
            //要素部分要素在上侧 裁剪部分取上侧
            //要素部分要素在右侧 裁剪部分取右侧
            //生成新要素赋值为result
            if (partBox.Ymin <= cutBox.Ymin && partBox.Ymax >= cutBox.Ymin)
            {
                if (result.Count != 0)
                {
                    thePart = result;
                    result = new List<XCoord>();
                }
                int i = 0;
                for (; i < thePart.Count - 1; i++)
                {
                    P1 = thePart[i];
                    P2 = thePart[i + 1];
                    // Last pass, on Ymin; its output, closed again for polygons, is the final
                    // result.
                    if (P1.Y > cutBox.Ymin)
                    {
                        result.Add(P1);
                    }
                    if (P1.Y > cutBox.Ymin && cutBox.Ymin >= P2.Y ||
                        P2.Y >= cutBox.Ymin && cutBox.Ymin > P1.Y)
                    {
                        result.Add(GetLineCrossPoint(P1, P2, 4, cutBox));
                    }
                }
                if (thePart[i].Y > cutBox.Ymin)
                {
                    result.Add(thePart[i]);
                }
                if (result.Count == 0)
                {
                    return result;
                }
                if (shapeType == ShapeType.Polygon)
                {
                    result.Add(result[0]);
                }
            }
            #endregion
            return result;
        }

        //根据裁剪边角和线条上的两点求取边界与线条的交点 
        //边角标示 1:xmax 2:ymax 3:xmin 4:ymin
        public static XCoord GetLineCrossPoint(XCoord P1, XCoord P2, byte boundSide, EdgeBox cutBox)
        {
            // When boundSide is not 1 to 4, this new point at (0,0) is returned unchanged.
            XCoord result = new XCoord();
            if (boundSide == 1)
            {
                // An endpoint within 1e-8 of the edge is returned as the same instance, so the
                // result can share a point object with the input.
                if (Math.Abs(P1.X - cutBox.Xmax) <= 1e-8)
                    return P1;
                if (Math.Abs(P2.X - cutBox.Xmax) <= 1e-8)
                    return P2;
                // A horizontal segment keeps P1's Y, which also avoids dividing by P2.Y − P1.Y
                // below.
                if (Math.Abs(P1.Y - P2.Y) <= 1e-8)
                {
                    result.X = cutBox.Xmax;
                    result.Y = P1.Y;
                }
                else
                {
                    result.X = cutBox.Xmax;
                    // Linear interpolation: from (8,1) to (12,3) with Xmax 10, Y = (10 − 8) / (4 /
                    // 2) + 1 = 2.
                    result.Y = (cutBox.Xmax - P1.X) / ((P2.X - P1.X) / (P2.Y - P1.Y)) + P1.Y;
                }
            }
            else if (boundSide == 2)
            {
                if (Math.Abs(P1.Y - cutBox.Ymax) <= 1e-8)
                    return P1;
                if (Math.Abs(P2.Y - cutBox.Ymax) <= 1e-8)
                    return P2;
                if (Math.Abs(P1.X - P2.X) <= 1e-8)
                {
                    result.X = P1.X;
                    result.Y = cutBox.Ymax;
                }
                else
                {
                    // From (1,8) to (3,12) with Ymax 10: X = (10 − 8) × 2 / 4 + 1 = 2.
                    result.X = (cutBox.Ymax - P1.Y) * (P2.X - P1.X) / (P2.Y - P1.Y) + P1.X;
                    result.Y = cutBox.Ymax;
                }
            }
            else if (boundSide == 3)
            {
                // The Xmin and Ymin sides mirror the two branches above, using the lower bound in
                // place of the upper.
                if (Math.Abs(P1.X - cutBox.Xmin) <= 1e-8)
                    return P1;
                if (Math.Abs(P2.X - cutBox.Xmin) <= 1e-8)
                    return P2;
                if (Math.Abs(P1.Y - P2.Y) <= 1e-8)
                {
                    result.X = cutBox.Xmin;
                    result.Y = P1.Y;
                }
                else
                {
                    result.X = cutBox.Xmin;
                    result.Y = (cutBox.Xmin - P1.X) / ((P2.X - P1.X) / (P2.Y - P1.Y)) + P1.Y;
                }
            }
            else if (boundSide == 4)
            {
                if (Math.Abs(P1.Y - cutBox.Ymin) <= 1e-8)
                    return P1;
                if (Math.Abs(P2.Y - cutBox.Ymin) <= 1e-8)
                    return P2;
                if (Math.Abs(P1.X - P2.X) <= 1e-8)
                {
                    result.X = P1.X;
                    result.Y = cutBox.Ymin;
                }
                else
                {
                    result.X = (cutBox.Ymin - P1.Y) * (P2.X - P1.X) / (P2.Y - P1.Y) + P1.X;
                    result.Y = cutBox.Ymin;
                }
            }
            return result;
        }

        #endregion

        /// <summary>
        /// 判断点是否在区域内
        /// </summary>
        ///<param name="pt">点</param>
        ///<param name="polygon">区域</param>
        ///<returns>
        /// -1 不在区域内
        /// 0 在区域内
        /// i 在边界上</returns>
        public static int PtInPolygon(XCoord pt, List<XCoord> polygon)
        {
            //没有点 返回错误
            if (polygon.Count == 0)
            {
                return -1;
            }

            // Sg is the previous vertex's side of pt's Y level (1 above, 0 level, −1 below), Y1 is
            // its change at the current vertex, and S is the running crossing sum.
            int X = 0, Y = 0, Sg = 0;
            int Y1 = 0, Sg1 = 0;

            int S = 0;

            Sg = (polygon[0].Y > pt.Y) ? 1 : ((polygon[0].Y == pt.Y) ? 0 : -1);
            // Edges run only between neighbouring list entries; the edge from the last point back
            // to the first is tested only when the list repeats the first point at the end, as
            // CutPart's polygon output does.
            for (X = 1; X < polygon.Count; X++)
            {
                Sg1 = (polygon[X].Y > pt.Y) ? 1 : ((polygon[X].Y < pt.Y) ? -1 : 0);

                Y1 = Sg1 - Sg;
                Sg = Sg1;

                // Y is pt's side of the edge. A value of 0 means collinear, and pt then lies on
                // the edge only if it is within the edge's X and Y ranges.
                Y = SideOfLine(polygon[X - 1], polygon[X], pt);
                if (Y == 0)
                {
                    if (((polygon[X - 1].X) <= (pt.X)) && ((pt.X) <= (polygon[X].X)) ||
                        ((polygon[X - 1].X) >= (pt.X)) && ((pt.X) >= (polygon[X].X)))
                    {
                        if (((polygon[X - 1].Y) <= (pt.Y)) && ((pt.Y) <= (polygon[X].Y)) ||
                            ((polygon[X - 1].Y) >= (pt.Y)) && ((pt.Y) >= (polygon[X].Y)))
                        {
                            // Returns the index of the edge's end vertex, which is at least 1, so
                            // it never clashes with 0 or −1.
                            return X;	//在边界上
                        }
                    }
                }
                // A crossing counts only when the edge passes pt's level with pt on the matching
                // side. A vertex exactly at pt's level splits a crossing into two steps of 1, so
                // passing straight through it still adds 2, the same as a single step from −1 to
                // 1.
                if ((Y1 > 0 && Y == 1) || (Y1 < 0 && Y == (-1)))
                {
                    S += Y1;
                }
            }
            // A nonzero sum means inside, since crossings in opposite directions cancel.
            if (S != 0)
            {
                return 0;
            }

            return -1;
        }

        /// <summary>
        /// 外积，计算三点的位置
        /// </summary>
        /// <returns>1 右侧 -1 左侧 0 共线 </returns>
        public static int SideOfLine(XCoord p1, XCoord p2, XCoord pt)
        {
            double S, T;

            // S − T is the cross product of p2 − pt and pt − p1. For p1 (0,0) and p2 (10,0), pt
            // (5,1) gives S 5 and T −5, so 1 is returned; pt (5,−1) gives −1, and pt (5,0) gives
            // 0.
            S = (p2.X - pt.X) * (pt.Y - p1.Y);
            T = (p2.Y - pt.Y) * (pt.X - p1.X);

            if (S > T)
                return (1);
            if (S < T)
                return (-1);

            return 0;
        }
    }
}
