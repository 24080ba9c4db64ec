/*
 * Applies small corrections to one horizontal and vertical angle pair held in HR_V and returns the
 * result through a ref parameter. Each Adjust method rejects corrections above 10 and scales the
 * accepted ones by rho. CommonAdjust and DoubleAdjust also use VToU to turn the vertical reading
 * into the angle that drives their tangent or secant terms. The remaining static helpers convert
 * between angle forms, compute a gradient and wrap an angle into 0..2π.
 */
using System;
using BrabeRo.Data;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// 全站仪误差补偿
    /// </summary>
    public class TSErrorAdjust
    {
        /// <summary>
        /// 常量
        /// </summary>
        static double rho = 4.84813681109536E-06;

        /// <summary>
        /// 全站仪测量数据横向误差、纵向误差、指向误差的补偿
        /// </summary>
        /// <param name="ori"></param>
        /// <param name="C"></param>
        /// <param name="H"></param>
        /// <param name="i"></param>
        /// <param name="adjust"></param>
        /// <returns></returns>
        public static bool CommonAdjust(HR_V ori, double C, double H, double i, ref HR_V adjust)
        {
            // Any correction above 10 returns false and leaves adjust unchanged; negative values
            // are not bounded. After scaling, C = 10 becomes about 4.85E-05.
            if (H > 10 || C > 10 || i > 10) return false;
            double _CorX = ori.HorAngle;
            double _CorY = ori.VertAngle;
            double _Vu = VToU(_CorY);
            H *= rho; C *= rho; i *= rho;
            // The horizontal angle gains C / cos(u) plus H · tan(u). At u = 0 that is just C, and
            // as u nears ±π/2 both terms grow without bound.
            double _Adjx = _CorX + Sec(_Vu, C) + Tan(_Vu, H);
            // The vertical angle gains only i, with no dependence on u.
            double _Adjy = _CorY + i;
            adjust.HorAngle = _Adjx;
            adjust.VertAngle = _Adjy;
            return true;
        }

        /// <summary>
        /// 全站仪测量数据单轴误差的补偿，一般为竖直轴误差的补偿
        /// </summary>
        /// <param name="ori"></param>
        /// <param name="Vy"></param>
        /// <param name="adjust"></param>
        /// <returns></returns>
        public static bool SingleAdjust(HR_V ori, double Vy, ref HR_V adjust)
        {
            if (Vy > 10) return false;
            double _CorX = ori.HorAngle;
            double _CorY = ori.VertAngle;
            double _Vu = VToU(_CorY);
            Vy *= rho;
            // Only the vertical angle changes; the horizontal angle is copied through unchanged.
            adjust.HorAngle = _CorX;
            adjust.VertAngle = _CorY + Vy;
            return true;
        }

        /// <summary>
        /// 全站仪测量数据横向误差和纵向误差的补偿
        /// </summary>
        /// <param name="ori"></param>
        /// <param name="Vx"></param>
        /// <param name="Vy"></param>
        /// <param name="adjust"></param>
        /// <returns></returns>
        public static bool DoubleAdjust(HR_V ori, double Vx, double Vy, ref HR_V adjust)
        {
            if (Vx > 10 || Vy > 10) return false;
            double _CorX = ori.HorAngle;
            double _CorY = ori.VertAngle;
            double _Vu = VToU(_CorY);
            Vy *= rho; Vx *= rho;
            // The horizontal gain is Vx · tan(u), so at u = π/4 it equals Vx.
            adjust.HorAngle = _CorX + Vx * Math.Tan(_Vu);
            adjust.VertAngle = _CorY + Vy;
            return true;
        }
        #region

        /// <summary>
        /// Returns double.MaxValue when cos(b) is exactly zero instead of dividing by zero.
        /// </summary>
        static double Sec(double b, double c)
        {
            double s = Math.Cos(b);
            if (s == 0)
                return double.MaxValue;
            else
                return c / s;
        }

        static double Tan(double b, double c)
        {
            return c * Math.Tan(b);
        }

        #endregion

        #region 天顶距与竖直角的计算公式
        /// <summary>
        /// 根据天顶距计算垂直角
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public static double VToU(double v)
        {
            // Picks a formula by range: v = 1.0 gives -1.0, v = 2.0 gives 2.0 - π ≈ -1.142, and v
            // = 5.0 gives 2π - 5.0 ≈ 1.283.
            if (v > 3 * Math.PI / 2)
                return -v + 2 * Math.PI;
            else if (v < Math.PI / 2)
                return -v;
            else
                return v - Math.PI;
        }

        /// <summary>
        /// 根据垂直角计算天顶距（这里直接采用坐标系)
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public static double VToZ(double v)
        {
            // v = π gives π/2, and v = 3π/2 gives 0.
            return Math.Abs(v - 3 * Math.PI / 2);
        }

        /// <summary>
        /// 求坡度
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public static double VToG(double v)
        {
            // Gradient in percent: v = π/4 gives 100.
            return Math.Tan(v) * 100;
        }

        #endregion

        /// <summary>
        /// 调整角度使得角度在0-2PI
        /// </summary>
        /// <param name="angle"></param>
        public static void CheckAngle(ref double angle)
        {
            // Subtracts or adds 2π until the angle is in range: 7.0 becomes about 0.717 and -1.0
            // about 5.283. Exactly 2π is left as it is because the test is strict.
            while (angle > 2 * Math.PI)
                angle = angle - 2 * Math.PI;
            while (angle < 0)
                angle = angle + 2 * Math.PI;
        }
    }
}
