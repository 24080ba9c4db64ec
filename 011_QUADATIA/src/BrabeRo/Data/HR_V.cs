namespace BrabeRo.Data
{
    /// <summary>
    /// 全站仪角度观测值：水平角与垂直角(弧度)
    /// </summary>
    public struct HR_V
    {
        /// <summary>
        /// 水平角
        /// </summary>
        public double HorAngle;
        /// <summary>
        /// 垂直角
        /// </summary>
        public double VertAngle;

        public HR_V(double horAngle, double vertAngle)
        {
            HorAngle = horAngle;
            VertAngle = vertAngle;
        }
    }
}
