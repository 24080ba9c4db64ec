/*
 * Holds one surveyed detail point (geodetic and Gaussian coordinates, heights, note, name, time,
 * solution type and HDOP) and draws its symbol at a given screen position. Draw builds and
 * disposes its own brush and font from the pen colour. manyDraw takes the brush and font from the
 * caller so a whole layer can share them, as CDtlLtr.Show does.
 */
using GpsCommon;
using ZenroLor;

namespace QSurvey
{
    /// <summary>
    /// 细部点类
    /// </summary>
    public class CDwDtl
    {
        #region 大地坐标实例
        /// <summary>
        /// Radians: CDtlLtr.Show passes them to VectorLayer.ClientToScreen, and FrmCoorList
        /// converts them with 180/π or through CDms.Radian.
        /// </summary>
        public double dtlB;
        public double dtlL;
        #endregion

        #region 高斯坐标实例
        /// <summary>
        /// FrmCoorList shows these in columns 4 and 5, with dtlH in column 3.
        /// </summary>
        public double dtlx;
        public double dtly;
        public float dtlH;
        #endregion

        #region 采集到的高程实例
        /// <summary>
        /// FrmCoorList shows this in column 6.
        /// </summary>
        public float dtlz;
        #endregion

        #region 采集到的特征点注记实例
        /// <summary>
        /// Written beside the symbol when CDtlLtr.m_mkMark is set.
        /// </summary>
        public string ptNote;
        #endregion

        #region 采集到的特征点名称 对应于所绑定的图层关键字
        /// <summary>
        /// Used as the row text in FrmCoorList, and as the label when CDtlLtr.m_mkName is set and
        /// m_mkMark is not.
        /// </summary>
        public string  ptName;
        #endregion

        #region 采集到的特征点采集时间
        public string dtlTime;
        #endregion

        #region 采集到的特征点采集时解类型
        public string solType;
        #endregion

        #region 采集到的特征点采集时hdop数值
        public float hdop;
        #endregion

        #region 平面图上采集的细部点符号
        /// <summary>
        /// 在平面图中绘制采集的细部点
        /// </summary>
        /// <param name="g"></param>
        /// <param name="ptx"></param>
        /// <param name="pty"></param>
        public void Draw(System.Drawing.Graphics g, int ptx, int pty,
            string note, System.Drawing.Pen myPen)
        {
            //绘制图标
            g.DrawLine(myPen, ptx, pty - 2, ptx - 2, pty + 2);
            // Together with the line above, these form a triangle about 4 px across, with its apex
            // 2 px above the point and its base 2 px below, split by a vertical centre line.
            g.DrawLine(myPen, ptx, pty - 2, ptx, pty + 2);
            g.DrawLine(myPen, ptx - 2, pty + 2, ptx + 2, pty + 2);
            g.DrawLine(myPen, ptx, pty - 2, ptx + 2, pty + 2);

            //绘制文本 - 采集的特征点细部数据的注记信息
            if (note != string.Empty)
            {
                // The brush takes the pen's colour so the text matches the symbol; brush and font
                // last only for this call.
                System.Drawing.SolidBrush mBrush = new System.Drawing.SolidBrush(myPen.Color);
                System.Drawing.Font ft = new System.Drawing.Font(
                    System.Drawing.FontFamily.GenericMonospace, 10, System.Drawing.FontStyle.Regular);
                int sl = note.Length;

                // The text starts 7 px right of and below the point, clear of the symbol's 2 px
                // reach.
                g.DrawString(note, ft, mBrush, ptx + 7, pty + 7);

                ft.Dispose();
                mBrush.Dispose();
            }
        }

        /// <summary>
        /// Draws the same symbol as Draw, but the caller owns the brush and font and disposes them.
        /// An empty note draws only the symbol.
        /// </summary>
        public void manyDraw(System.Drawing.Graphics g, int ptx, int pty,
            string note, System.Drawing.Pen myPen, System.Drawing.SolidBrush myBrush, System.Drawing.Font ft)
        {
            //绘制图标
            g.DrawLine(myPen, ptx, pty - 2, ptx - 2, pty + 2);
            g.DrawLine(myPen, ptx, pty - 2, ptx, pty + 2);
            g.DrawLine(myPen, ptx - 2, pty + 2, ptx + 2, pty + 2);
            g.DrawLine(myPen, ptx, pty - 2, ptx + 2, pty + 2);

            //绘制文本 - 采集的特征点细部数据的注记信息
            if (note != string.Empty)
            {
                int sl = note.Length;
                g.DrawString(note, ft, myBrush, ptx + 7, pty + 7);
            }
        }
        #endregion
    }
}
