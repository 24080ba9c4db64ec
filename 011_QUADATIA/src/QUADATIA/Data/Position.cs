namespace QUADATIA.Data
{
    /// <summary>
    /// 平面坐标
    /// </summary>
    public struct Position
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
        /// 高程
        /// </summary>
        public double Z;
    }
}
