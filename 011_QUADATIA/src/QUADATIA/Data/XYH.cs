namespace QUADATIA.Data
{
    /// <summary>
    /// 平面坐标
    /// </summary>
    public struct XYH
    {
        /// <summary>
        /// X坐标
        /// </summary>
        public double x;
        /// <summary>
        /// Y坐标
        /// </summary>
        public double y;
        /// <summary>
        /// 高程
        /// </summary>
        public double h;
    }
}
