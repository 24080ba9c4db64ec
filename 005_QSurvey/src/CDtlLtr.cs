/*
 * Draws a layer of detail points onto a Graphics surface, thinning the symbols so that at most one
 * point is drawn per screen cell. Each point's dtlB/dtlL goes through VectorLayer.ClientToScreen
 * with CGbParas.m_ConvertParams, then CDwDtl.manyDraw draws it. One pen, brush and font are
 * created per call, shared by every point and disposed at the end. m_mkMark and m_mkName choose
 * which text is written beside each symbol.
 */
using System;
using System.Collections.Generic;
using GpsCommon;
using ZenroLor;

namespace QSurvey
{
    /// <summary>
    /// 采集到细部点数据文件列表，对应于细部点文件的一行数据
    /// </summary>
    public class CDtlLtr
    {
        /// <summary>
        /// 记录细部点列表
        /// </summary>
        public List<CDwDtl> m_dwDtl = new List<CDwDtl>(1);
        /// <summary>
        /// 绘制点状地物符号[注记点号]
        /// </summary>
        public bool m_mkMark;

        /// <summary>
        /// 绘制点状地物符号[注记名称]
        /// </summary>
        public bool m_mkName;

        /// <summary>
        /// 绘制点状地物符号
        /// </summary>
        /// <param name="g"></param>
        public virtual void Show(System.Drawing.Graphics g)
        {
            System.Drawing.Pen myPen = new System.Drawing.Pen(System.Drawing.Color.Black);

            System.Drawing.SolidBrush MarkBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
            System.Drawing.Font MarkFont = new System.Drawing.Font(
                System.Drawing.FontFamily.GenericMonospace, 10, System.Drawing.FontStyle.Regular);

            // Occupancy grid of 23 by 23 cells, each 10 px wide and 9 px high, covering screen
            // pixels x 0–229 and y 0–206. A cell holds 1 once a point has been drawn in it, and
            // points outside the grid are not drawn.
            byte[,] arrVertexTag = new byte[23, 23];

            for (int i = 0; i < m_dwDtl.Count; i++)
            {
                System.Drawing.Point ptS = VectorLayer.ClientToScreen(
                    CGbParas.m_ConvertParams, this.m_dwDtl[i].dtlB, this.m_dwDtl[i].dtlL);

                // Floor rather than a plain cast keeps negatives negative. X = -3 gives -1 and is
                // skipped, where a cast would give 0. For example, a point at (57, 40) falls in
                // cell (5, 4).
                int disx = (int)Math.Floor(ptS.X * 1.0f / 10);
                int disy = (int)Math.Floor(ptS.Y * 1.0f / 9);

                //判断点是否在自定义范围外，是则跳过
                if ((disx >= 23) || (disx < 0) || (disy >= 23) || (disy < 0))
                    continue;

                //如果对应点的数据不为空，继续遍历后续点
                if (arrVertexTag[disx, disy] != 0)
                    continue;

                // m_mkMark wins over m_mkName. With neither set, the empty note makes manyDraw
                // draw only the symbol.
                if (m_mkMark == true)
                {
                    this.m_dwDtl[i].manyDraw(g, ptS.X, ptS.Y, this.m_dwDtl[i].ptNote, myPen, MarkBrush, MarkFont);
                }
                else
                    if (m_mkName == true)
                    {
                        this.m_dwDtl[i].manyDraw(g, ptS.X, ptS.Y, this.m_dwDtl[i].ptName, myPen, MarkBrush, MarkFont);
                    }
                    else
                    {
                        this.m_dwDtl[i].manyDraw(g, ptS.X, ptS.Y, "", myPen, MarkBrush, MarkFont);
                    }

                // The cell is marked after drawing, so the earliest point in list order keeps a
                // cell and later points there are hidden.
                arrVertexTag[disx, disy] = 1;
            }
            myPen.Dispose();
            MarkFont.Dispose();
            MarkBrush.Dispose();
        }
    }
}
