/*
 * Holds one GPS fix in geodetic and Gaussian coordinates and draws it on the map. DrawPre draws
 * only a small cross at the fix. Draw adds an arrowhead rotated by the given azimuth. Both place
 * the fix through VectorLayer.ClientToScreen from GpsB/GpsL.
 */
using GpsCommon;
using System;
using ZenroLor;

namespace QSurvey
{
    /// <summary>
    /// 定位点类
    /// </summary>
    public class CDwGps
    {
        #region 大地坐标实例
        public double GpsB;
        public double GpsL;
        public float GpsH;
        #endregion

        #region 高斯坐标实例
        public double Gpsx;
        public double Gpsy;
        public float Gpsh;
        #endregion

        #region 平面图上定位点符号
        public void Draw(System.Drawing.Graphics g, double azi, System.Drawing.Pen myPen)
        {
            System.Drawing.Point ptS = VectorLayer.ClientToScreen(
                CGbParas.m_ConvertParams, this.GpsB, this.GpsL);

            // A 4 px cross centred on the fix.
            g.DrawLine(myPen, ptS.X - 2, ptS.Y, ptS.X + 2, ptS.Y);
            g.DrawLine(myPen, ptS.X, ptS.Y - 2, ptS.X, ptS.Y + 2);

            double x0, y0, x1, y1, x2, y2, x3, y3;
            // Arrowhead in a local frame pointing along +x: tip at (20, 0), wings at (-7, ±7), and
            // a notch at (-5, 0) that dents the back inward.
            x0 = 20.0f;
            y0 = 0.0f;
            x1 = -7.0f;
            y1 = -7.0f;
            x2 = -7.0f;
            y2 = 7.0f;
            x3 = -5.0f;
            y3 = 0.0f;

            double ang1, temp;
            // Rotating by azi - π/2 makes azimuth 0 point up the screen. The tip (20, 0) goes to
            // (0, -20), 20 px above the fix, because screen Y grows downward. With azi = π/2 the
            // arrow points right.
            ang1 = azi - Math.PI / 2.0; ;

            double cosa = Math.Cos(ang1);
            double sina = Math.Sin(ang1);
            // temp holds the old x because x is overwritten before y is computed from it.
            temp = x0;
            x0 = temp * cosa - y0 * sina;
            y0 = temp * sina + y0 * cosa;
            temp = x1;
            x1 = temp * cosa - y1 * sina;
            y1 = temp * sina + y1 * cosa;
            temp = x2;
            x2 = temp * cosa - y2 * sina;
            y2 = temp * sina + y2 * cosa;
            temp = x3;
            x3 = temp * cosa - y3 * sina;
            y3 = temp * sina + y3 * cosa;

            // Shifts the points from the fix-centred frame to screen pixels.
            x0 += ptS.X;
            y0 += ptS.Y;
            x1 += ptS.X;
            y1 += ptS.Y;
            x2 += ptS.X;
            y2 += ptS.Y;
            x3 += ptS.X;
            y3 += ptS.Y;

            // Draws wing-to-tip on both sides, then wing-to-notch; the int casts truncate toward
            // zero.
            g.DrawLine(myPen, (int)x1, (int)y1, (int)x0, (int)y0);
            g.DrawLine(myPen, (int)x2, (int)y2, (int)x0, (int)y0);
            g.DrawLine(myPen, (int)x1, (int)y1, (int)x3, (int)y3);
            g.DrawLine(myPen, (int)x2, (int)y2, (int)x3, (int)y3);
        }

        public void DrawPre(System.Drawing.Graphics g, System.Drawing.Pen myPen)
        {
            System.Drawing.Point ptS = VectorLayer.ClientToScreen(
                CGbParas.m_ConvertParams, this.GpsB, this.GpsL);

            g.DrawLine(myPen, ptS.X - 2, ptS.Y, ptS.X + 2, ptS.Y);
            g.DrawLine(myPen, ptS.X, ptS.Y - 2, ptS.X, ptS.Y + 2);
        }
        #endregion
    }
}
