namespace BrabeRo.Data
{
    /// <summary>
    /// 全站仪原始观测值：水平角、垂直角(弧度)与斜距
    /// </summary>
    public class HR_V_SD
    {
        /// <summary>
        /// 水平角
        /// </summary>
        public double HR;
        /// <summary>
        /// 垂直角
        /// </summary>
        public double V;
        /// <summary>
        /// 斜距
        /// </summary>
        public double SlopeDist;
    }
}
