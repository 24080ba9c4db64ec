namespace QUADATIA.Data
{
    /// <summary>
    /// 角度类型
    /// </summary>
    public enum AngleType
    {
        /// <summary>
        /// 弧度
        /// </summary>
        Radian = 0,
        /// <summary>
        /// 度
        /// </summary>
        Degree,
        /// <summary>
        /// 点分秒
        /// </summary>
        DDMMSS,
        /// <summary>
        /// 度分(浮点)
        /// </summary>
        DDMM,
        /// <summary>
        /// 度分秒
        /// </summary>
        DMS,
        /// <summary>
        /// 度分秒(秒浮点)
        /// </summary>
        DpMS,
        /// <summary>
        /// 度分(分浮点)
        /// </summary>
        DpM
    }
}
