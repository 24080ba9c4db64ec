/*
 * Maps survey coordinates to pixel coordinates on a drawing surface and back, using a center, a
 * scale in pixels per survey unit, an optional rotation and optional axis mirroring; survey X
 * points up the screen and Y points right. It also keeps a coarse grid of 5-pixel cells, scaled on
 * WinCE, whose flags record which screen areas a point or its label has already claimed, so a
 * drawing pass can skip overlapping markers. The grid size and flags are static and shared by
 * every instance. Setting scale, a new center or a surface size clears them; otherwise they
 * persist until ArrayReset.
 */
using System;
using System.Windows.Forms;

namespace QUADATIA.Data
{
    /// <summary>
    /// 画面与施测坐标系转换工具
    /// </summary>
    public class ScreenPointConvertor : System.ICloneable
    {

        #region 构造函数

        /// <summary>
        /// 画面与施测坐标系转换工具
        /// </summary>
        /// <param name="w">可转换范围宽度</param>
        /// <param name="h">可转换范围高度</param>
        public ScreenPointConvertor(double w, double h)
        {
            // On WinCE the factor is the screen width over 240, so a 480-pixel-wide screen doubles
            // every pixel measure used here; elsewhere it stays 1.0.
            if (System.Environment.OSVersion.Platform == PlatformID.WinCE)
                this.m_factor = Screen.PrimaryScreen.Bounds.Width / 240d;
            parentWidth = w;
            parentHeight = h;
            // Each grid cell covers 5*m_factor pixels. With factor 1, a 240 by 180 surface gives
            // 48 columns and 36 rows, and a surface smaller than one cell still gets one.
            int iBase = (int)(w / (5 * this.m_factor));
            int jBase = (int)(h / (5 * this.m_factor));
            gridColumns = iBase > 0 ? iBase : 1;
            gridRows = jBase > 0 ? jBase : 1;
            // Replaces the shared static array, so every other instance now sees this size too.
            IsDrawCondition = new bool[gridColumns, gridRows];
            ArrayReset();
        }
        /// <summary>
        /// 画面与施测坐标系转换工具
        /// </summary>
        public ScreenPointConvertor()
        {
            // Leaves scale, center and surface size at zero and does not touch the shared grid;
            // Clone fills those fields in afterwards.
            if (System.Environment.OSVersion.Platform == PlatformID.WinCE)
                this.m_factor = Screen.PrimaryScreen.Bounds.Width / 240d;
        }

        /// <summary>
        /// Static fields initialise in textual order, before IsDrawCondition, so the first array is
        /// 48 by 36. The first index of IsDrawCondition runs over gridColumns and the second over
        /// gridRows.
        /// </summary>
        private static int gridColumns = 48;//列数
        private static int gridRows = 36;//行数

        /// <summary>
        /// Pixel multiplier for every grid measure; 1.0 except on WinCE.
        /// </summary>
        private double m_factor = 1.0;


        /// <summary>
        /// 绘图判断标识
        /// </summary>
        static public bool[,] IsDrawCondition = new bool[gridColumns, gridRows];

        #endregion

        #region 属性
        private double centerX;
        private double centerY;
        private double scale;
        /// <summary>
        /// Used as radians by Math.Sin and Math.Cos; setting Rotate does not clear the grid.
        /// </summary>
        private double rotate;
        private double parentWidth;
        private double parentHeight;
        /// <summary>
        /// 旋转角度
        /// </summary>
        public double Rotate
        {
            get { return rotate; }
            set { rotate = value; }
        }

        /// <summary>
        /// 比例尺
        /// </summary>
        public double Scale
        {
            get { return scale; }
            set
            {
                // Clamped to the range 0 to 93000. The grid is cleared on every set, even when the
                // value is unchanged.
                if (value < 0)
                    scale = 0;
                else if (value > 93000d)
                    scale = 93000d;
                else
                    scale = value;

                ArrayReset();
            }
        }

        /// <summary>
        /// 原始坐标系下的中心坐标：X
        /// </summary>
        public double CenterX
        {
            get { return centerX; }
            set
            {
                // An unchanged value returns early, so repeated sets keep the current pass's
                // flags.
                if (centerX == value)
                    return;

                centerX = value;

                ArrayReset();
            }
        }

        /// <summary>
        /// 原始坐标系下的中心坐标：Y
        /// </summary>
        public double CenterY
        {
            get { return centerY; }
            set
            {
                if (centerY == value)
                    return;

                centerY = value;

                ArrayReset();
            }
        }

        public double ParentWidth
        {
            get
            {
                return parentWidth;
            }
            set
            {
                parentWidth = value;
                // Recomputes only the column count and reallocates the shared array with the
                // current row count.
                int iBase = (int)(parentWidth / (5 * this.m_factor));
                gridColumns = iBase > 0 ? iBase : 1;
                IsDrawCondition = new bool[gridColumns, gridRows];
                ArrayReset();
            }
        }

        public double ParentHeight
        {
            get
            {
                return parentHeight;
            }
            set
            {
                parentHeight = value;
                // Recomputes only the row count and reallocates the shared array with the current
                // column count.
                int jBase = (int)(parentHeight / (5 * this.m_factor));
                gridRows = jBase > 0 ? jBase : 1;
                IsDrawCondition = new bool[gridColumns, gridRows];
                ArrayReset();
            }
        }
        #endregion

        #region 成员方法

        #region 坐标转换
        /// <summary>
        /// 从原始坐标系到控件坐标系的转换
        /// </summary>
        public void ToClientPoint(double X, double Y, ref double outx, ref double outy)
        {
            // Mirroring happens before the center is subtracted, so centerX and centerY are values
            // in the mirrored frame; ToSurveyPoint undoes the steps in the opposite order.
            if (!this.IsNorthX)
                X = -X;
            if (!this.IsEastY)
                Y = -Y;

            try
            {
                //移动中心到坐标原点
                double sX = (Y - this.centerY) * this.scale;
                double sY = (this.centerX - X) * this.scale;


                if (rotate == 0)
                {

                    //移动坐标原点到控件中心
                    outx = sX + this.parentWidth * 0.5;
                    outy = sY + this.parentHeight * 0.5;

                }
                else
                {
                    //有旋转角度时先旋转

                    double sin = Math.Sin(-rotate), cos = Math.Cos(-rotate);

                    outx = sY * sin + sX * cos + this.parentWidth * 0.5;
                    outy = sY * cos - sX * sin + this.parentHeight * 0.5;
                }


            }
            catch
            {
                // On any exception the point is placed at the surface's top-left corner.
                outx = outy = 0;
            }
        }

        /// <summary>
        /// 从原始坐标系到控件坐标系的转换
        /// </summary>
        public void ToClientPoint(double X,
            double Y, ref int outx, ref int outy)
        {
            double x = 0, y = 0;
            ToClientPoint(X, Y, ref x, ref y);
            // The cast truncates toward zero rather than rounding, so 130.7 becomes 130 and -0.6
            // becomes 0.
            outx = (int)x;
            outy = (int)y;
        }

        /// <summary>
        /// 从控件坐标系到原始坐标系的转换
        /// </summary>
        /// <param name="x0"></param>
        /// <param name="y0"></param>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        public void ToSurveyPoint(int x0, int y0, ref double X, ref double Y)
        {
            try
            {
                // Exact inverse of the double overload of ToClientPoint. The pixel offset from the
                // surface center is divided by scale, rotated back by the same angle, and the
                // center is added. A scale of 0 makes these double divisions give infinity or NaN
                // rather than throwing.
                double sY = (parentHeight * 0.5 - y0) / this.scale;
                double sX = (x0 - this.parentWidth * 0.5) / this.scale;


                if (rotate == 0)
                {
                    X = sY + this.centerX;
                    Y = sX + this.centerY;
                }
                else
                {
                    double sin = Math.Sin(-rotate), cos = Math.Cos(-rotate);
                    X = sY * cos - sX * sin + this.centerX;
                    Y = sY * sin + sX * cos + this.centerY;
                }
            }
            catch
            {
                X = Y = 0;
            }

            // Mirroring last also mirrors the center, matching the forward transform, where
            // mirroring came first.
            if (!this.IsNorthX)
                X = -X;
            if (!this.IsEastY)
                Y = -Y;
        }
        #endregion

        #region object 成员

        /// <summary>
        /// 克隆当前对象
        /// </summary>
        /// <returns>cloned object</returns>
        public object Clone()
        {
            // The copy shares the static grid with the original, and the parameterless constructor
            // does not reset it.
            ScreenPointConvertor o = new ScreenPointConvertor();
            o.centerX = centerX;
            o.centerY = centerY;
            o.scale = scale;
            o.rotate = rotate;
            o.parentWidth = parentWidth;
            o.parentHeight = parentHeight;
            o.IsEastY = IsEastY;
            o.IsNorthX = IsNorthX;
            return o;
        }

        #endregion

        #region 临时绘制交叉信息
        /// <summary>
        /// 是否需要绘制网格线
        /// </summary>
        /// <param name="x">要绘制的线的起点</param>
        /// <param name="y"></param>
        /// <returns></returns>
        public bool IsNeedDraw(double x, double y)
        {
            // distance is the width of one 5-pixel cell in survey units; with factor 1 and scale 2
            // it is 2.5.
            double distance = 5 * this.m_factor / scale;
            // Cells are counted outward from the view center, which sits at the middle index.
            // Example with 36 rows: an offset of 3 units at distance 2.5 gives ceil(1.2) + 18 - 1
            // = 19.
            int rowindex = (int)Math.Ceiling((x - this.CenterX) / distance) + gridRows / 2 - 1;
            int colindex = (int)Math.Ceiling((y - this.CenterY) / distance) + gridColumns / 2 - 1;
            // A point outside the grid, or in a claimed cell, is not drawn. Otherwise this call
            // claims the cell, so the first caller in a pass wins it.
            if (colindex < 0 || colindex >= gridColumns || rowindex < 0 || rowindex >= gridRows)
                return false;
            if (IsDrawCondition[colindex, rowindex])
                return false;
            else
                IsDrawCondition[colindex, rowindex] = true;
            return true;
        }
        /// <summary>
        /// 是否需要绘制网格线
        /// </summary>
        /// <param name="x">要绘制的线的起点</param>
        /// <param name="y"></param>
        /// <param name="minx">图像最小坐标值x坐标</param>
        /// <param name="miny">图像最小坐标值y坐标</param>
        /// <returns></returns>
        public bool IsNeedDraw(double x, double y, double minx, double miny)
        {
            double distance = 5 * this.m_factor / scale;
            // Cells are counted from the given minimum corner instead of the view center, so index
            // 0 begins at minx, miny.
            int rowindex = (int)Math.Ceiling((x - minx) / distance);
            int colindex = (int)Math.Ceiling((y - miny) / distance);
            if (colindex < 0 || colindex >= gridColumns || rowindex < 0 || rowindex >= gridRows)
                return false;
            if (IsDrawCondition[colindex, rowindex])
                return false;
            else
                IsDrawCondition[colindex, rowindex] = true;
            return true;
        }

        /// <summary>
        /// 是否需要绘制网格线
        /// </summary>
        /// <param name="x">要绘制的线的起点</param>
        /// <param name="y"></param>
        /// <param name="isdrawstring">是否绘制标注</param>
        /// <param name="pointname">标注内容</param>
        /// <returns></returns>
        public bool IsNeedDraw(double x, double y, bool isdrawstring, string pointname)
        {
            // Written to the field directly, so a zero scale is raised to 1E-9 for good. Unlike
            // the Scale setter, this does not clear the grid.
            if (scale <= 1E-9)
                scale = 1E-9;
            bool returnvalue = IsNeedDraw(x, y);
            if (isdrawstring)
            {
                if (returnvalue)
                {
                    // The label box spans 2 to 15 pixel units from the point in one direction and
                    // 2 to 2 + 7 per character in the other; a three-character name gives 2 to 23.
                    // Each end becomes a cell index the same way the point does.
                    double distance = 5 * this.m_factor / scale;
                    double offset = 15 * this.m_factor / scale;
                    double offsety = 2 * this.m_factor / scale;
                    int startcol = (int)Math.Ceiling((x + offset - this.CenterX) / distance) + gridRows / 2 - 1;
                    int startrow = (int)Math.Ceiling((y + offsety - this.CenterY) / distance) + gridColumns / 2 - 1;
                    offset -= 13 * this.m_factor / scale;
                    // pointname.Length is read only when isdrawstring is true and the point's cell
                    // was free, and then pointname must not be null. An empty name shrinks this
                    // span to its 2-unit start.
                    offsety += 7 * this.m_factor / scale * pointname.Length;
                    int endcol = (int)Math.Ceiling((x + offset - this.CenterX) / distance) + gridRows / 2 - 1;
                    int endrow = (int)Math.Ceiling((y + offsety - this.CenterY) / distance) + gridColumns / 2 - 1;
                    // Each index is clamped into the array, the first against gridColumns and the
                    // second against gridRows, so a label partly off the grid still claims its
                    // visible cells.
                    if (startrow < 0)
                        startrow = 0;
                    if (startrow >= gridColumns)
                        startrow = gridColumns - 1;
                    if (endrow < 0)
                        endrow = 0;
                    if (endrow >= gridColumns)
                        endrow = gridColumns - 1;
                    if (endcol < 0)
                        endcol = 0;
                    if (endcol >= gridRows)
                        endcol = gridRows - 1;
                    if (startcol < 0)
                        startcol = 0;
                    if (startcol >= gridRows)
                        startcol = gridRows - 1;
                    for (int i = startrow; i <= endrow; i++)
                    {
                        // endcol comes from the smaller offset (2 rather than 15), so the loop
                        // runs upward from it to startcol.
                        for (int j = endcol; j <= startcol; j++)
                        {
                            IsDrawCondition[i, j] = true;
                        }

                    }
                }
            }
            return returnvalue;
        }

        /// <summary>
        /// 是否需要绘制网格线
        /// </summary>
        /// <param name="x">要绘制的线的起点</param>
        /// <param name="y"></param>
        /// <param name="minx">图像最小坐标值x坐标</param>
        /// <param name="miny">图像最小坐标值y坐标</param>
        /// <param name="isdrawstring">是否绘制标注</param>
        /// <param name="pointname">标注内容</param>
        /// <returns></returns>
        public bool IsNeedDraw(double x, double y, double minx, double miny, bool isdrawstring, string pointname)
        {
            // Same label marking as the center-based overload, but cells are counted from minx,
            // miny.
            if (scale <= 1E-9)
                scale = 1E-9;
            bool returnvalue = IsNeedDraw(x, y, minx, miny);
            if (isdrawstring)
            {
                if (returnvalue)
                {
                    double distance = 5 * this.m_factor / scale;
                    double offset = 15 * this.m_factor / scale;
                    double offsety = 2 * this.m_factor / scale;
                    int startcol = (int)Math.Ceiling((x + offset - minx) / distance);
                    int startrow = (int)Math.Ceiling((y + offsety - miny) / distance);
                    offset -= 13 * this.m_factor / scale;
                    offsety += 7 * this.m_factor / scale * pointname.Length;
                    int endcol = (int)Math.Ceiling((x + offset - minx) / distance);
                    int endrow = (int)Math.Ceiling((y + offsety - miny) / distance);
                    if (startrow < 0)
                        startrow = 0;
                    if (startrow >= gridColumns)
                        startrow = gridColumns - 1;
                    if (endrow < 0)
                        endrow = 0;
                    if (endrow >= gridColumns)
                        endrow = gridColumns - 1;
                    if (endcol < 0)
                        endcol = 0;
                    if (endcol >= gridRows)
                        endcol = gridRows - 1;
                    if (startcol < 0)
                        startcol = 0;
                    if (startcol >= gridRows)
                        startcol = gridRows - 1;
                    for (int i = startrow; i <= endrow; i++)
                    {
                        for (int j = endcol; j <= startcol; j++)
                        {
                            IsDrawCondition[i, j] = true;
                        }

                    }
                }
            }
            return returnvalue;
        }

        /// <summary>
        /// 按屏幕坐标判断是否需要绘制网格
        /// </summary>
        /// <param name="px">要绘制的线的起点</param>
        /// <param name="py"></param>
        /// <returns></returns>
        public bool IsNeedDrawByPixel(int px, int py)
        {
            // Pixel cells start at the surface's top-left. With factor 1, px 12 gives ceil(2.4) =
            // 3, and any px from -4 to 0 rounds up to column 0.
            int colindex = (int)Math.Ceiling(px / (5 * this.m_factor));
            int rowindex = (int)Math.Ceiling(py / (5 * this.m_factor));
            if (colindex < 0 || colindex >= gridColumns || rowindex < 0 || rowindex >= gridRows)
                return false;
            if (IsDrawCondition[colindex, rowindex])
                return false;
            else
                IsDrawCondition[colindex, rowindex] = true;
            return true;
        }

        /// <summary>
        /// 按屏幕坐标判断是否需要绘制网格
        /// </summary>
        /// <param name="px">要绘制的线的起点</param>
        /// <param name="py"></param>
        /// <param name="isdrawstring">是否绘制标注</param>
        /// <param name="pointname">标注内容</param>
        /// <returns></returns>
        public bool IsNeedDrawByPixel(int px, int py, bool isdrawstring, string pointname)
        {
            bool returnvalue = IsNeedDrawByPixel(px, py);
            if (isdrawstring)
            {
                if (returnvalue)
                {
                    // The label box sits right of and above the point: from 2 to 2 + 7 per
                    // character pixels to the right, and from 15 to 2 pixels up. Example with
                    // factor 1, point (100, 50) and name "A1": columns 21 to 24 and rows 7 to 10
                    // are claimed.
                    int startcol = (int)Math.Ceiling((px + 2 * this.m_factor) / (5 * this.m_factor));
                    int startrow = (int)Math.Ceiling((py - 15 * this.m_factor) / (5 * this.m_factor));
                    int endcol = (int)Math.Ceiling((px + 2 * this.m_factor + 7 * this.m_factor * pointname.Length) / (5 * this.m_factor));
                    int endrow = (int)Math.Ceiling((py - 2 * this.m_factor) / (5 * this.m_factor));
                    // Here columns clamp against gridColumns and rows against gridRows, matching
                    // the [column, row] indexing.
                    if (startcol < 0)
                        startcol = 0;
                    if (startcol >= gridColumns)
                        startcol = gridColumns - 1;
                    if (endcol < 0)
                        endcol = 0;
                    if (endcol >= gridColumns)
                        endcol = gridColumns - 1;
                    if (endrow < 0)
                        endrow = 0;
                    if (endrow >= gridRows)
                        endrow = gridRows - 1;
                    if (startrow < 0)
                        startrow = 0;
                    if (startrow >= gridRows)
                        startrow = gridRows - 1;
                    for (int i = startcol; i <= endcol; i++)
                    {
                        for (int j = startrow; j <= endrow; j++)
                        {
                            IsDrawCondition[i, j] = true;
                        }
                    }
                }
            }
            return returnvalue;
        }

        /// <summary>
        /// 重置绘图判断标识
        /// </summary>
        public void ArrayReset()
        {
            // Sets every flag back to false, which starts a new drawing pass. The Scale, CenterX,
            // CenterY, ParentWidth and ParentHeight setters and the sizing constructor call this.
            Array.Clear(IsDrawCondition, 0, IsDrawCondition.Length);
        }

        #endregion
        /// <summary>
        /// When false, survey X is negated in both conversions; IsEastY does the same for Y. Clone
        /// copies both.
        /// </summary>
        public bool IsNorthX = true;
        public bool IsEastY = true;
        #endregion
    }
}
