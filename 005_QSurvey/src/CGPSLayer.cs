/*
 * Keeps the GPS track and draws it. Each fix except the last is drawn as a plain cross if it is
 * inside the visible window. The last fix is drawn as a red arrow turned to the heading from the
 * second-to-last fix, and a fixed north arrow is drawn near the top-left. The heading is also
 * written to the shared CGbParas.fAzimuth. Show reads the last entry, so the list must hold at
 * least one fix.
 */
using GpsCommon;
using System.Collections.Generic;

namespace QSurvey
{
    /// <summary>
    /// 定位点轨迹图层
    /// </summary>
    public class CGPSLayer
    {
        /// <summary>
        /// 记录定位点列表
        /// </summary>
        public List<CDwGps> m_dwGps = new List<CDwGps>(200);

        /// <summary>
        /// 绘制定位点轨迹
        /// </summary>
        /// <param name="g"></param>
        public virtual void Show(System.Drawing.Graphics g)
        {
            System.Drawing.Pen myPen = new System.Drawing.Pen(System.Drawing.Color.Green);

            // Count-1 leaves out the last fix, which is drawn below with the arrow.
            for (int i = 0; i < m_dwGps.Count-1; i++)
            {//只绘制屏幕显示范围内常规点
                // Visibility is tested on Gaussian Gpsx/Gpsy against the CGbParas window bounds,
                // while drawing places the point from GpsB/GpsL.
                if (m_dwGps[i].Gpsx > CGbParas.m_mostX ||
                    m_dwGps[i].Gpsy > CGbParas.m_mostY ||
                    m_dwGps[i].Gpsx < CGbParas.m_startX ||
                    m_dwGps[i].Gpsy < CGbParas.m_startY)
                    continue;
                m_dwGps[i].DrawPre(g, myPen);
            }

            myPen.Dispose();

            //图键跟随定位点方向旋转
            double nAzimuth = 0.0;
            // With only one fix the azimuth stays 0, so the arrow points up and fAzimuth keeps its
            // earlier value.
            if (this.m_dwGps.Count > 1)
            {
                nAzimuth = CGbParas.GetAzimuth(this.m_dwGps[this.m_dwGps.Count-2].Gpsx, this.m_dwGps[this.m_dwGps.Count-2].Gpsy,
                    this.m_dwGps[this.m_dwGps.Count-1].Gpsx, this.m_dwGps[this.m_dwGps.Count-1].Gpsy);
                CGbParas.fAzimuth =(float) nAzimuth;
            }

            System.Drawing.Pen FindingPen = new System.Drawing.Pen(System.Drawing.Color.Red);
            this.m_dwGps[this.m_dwGps.Count-1].Draw(g, nAzimuth, FindingPen);
            FindingPen.Dispose();

            //绘制不随定位点方向旋转的图键
            System.Drawing.Pen IndicatorPen = new System.Drawing.Pen(System.Drawing.Color.Black);

            //创建箭头形指北标志
            int x0, y0, x2, y2, x3, y3;
            // North arrow in fixed screen pixels: tip (22,160), rear corners (12,185) and
            // (32,185), notch (22,175).
            x0 = 22;
            y0 = 175;
            x2 = 22;
            y2 = 160;
            x3 = 12;
            y3 = 185;
            int x1, y1;
            x1 = 32;
            y1 = 185;

            g.DrawLine(IndicatorPen, x3, y3, x2, y2);
            g.DrawLine(IndicatorPen, x1, y1, x2, y2);
            g.DrawLine(IndicatorPen, x0, y0, x3, y3);
            g.DrawLine(IndicatorPen, x0, y0, x1, y1);

            // Only the left half (tip, left corner, notch) is filled; the right half stays an
            // outline.
            System.Drawing.Point[] points = new System.Drawing.Point[3];
            points[0].X = x2;
            points[0].Y = y2;
            points[1].X = x3;
            points[1].Y = y3;
            points[2].X = x0;
            points[2].Y = y0;

            System.Drawing.SolidBrush myBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);

            g.FillPolygon(myBrush, points);
            myBrush.Dispose();
        }
    }
}
