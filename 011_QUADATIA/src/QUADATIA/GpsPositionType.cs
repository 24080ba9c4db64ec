namespace QUADATIA
{
    /// <summary>
    /// GPS定位状态
    /// </summary>
    public enum GpsPositionType
    {
        /// <summary>
        /// 单点解
        /// </summary>
        FixPos = 0,
        /// <summary>
        /// RTK固定解
        /// </summary>
        RTKInt = 1,
        /// <summary>
        /// RTK浮动解
        /// </summary>
        RTKFloat = 2,
        /// <summary>
        /// RTD差分解
        /// </summary>
        RTD = 3,
        /// <summary>
        /// 广域差分
        /// </summary>
        WAAS = 4,
        /// <summary>
        /// 未知
        /// </summary>
        Unknow = 5,
        /// <summary>
        /// 测码双差
        /// </summary>
        Single = 6,
        /// <summary>
        /// 未知状态
        /// </summary>
        None = 7,
        /// <summary>
        /// PPP浮动解
        /// </summary>
        PPPF = 8,
        /// <summary>
        /// PPP固定解
        /// </summary>
        PPPI = 9
    }
}
