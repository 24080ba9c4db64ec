namespace QUADATIA.Data
{
    /// <summary>
    /// 经纬高坐标
    /// </summary>
    public struct BLH
    {
        /// <summary>
        /// 纬度
        /// </summary>
        public double B;
        /// <summary>
        /// 经度
        /// </summary>
        public double L;
        /// <summary>
        /// 大地高
        /// </summary>
        public double H;
    }
}
