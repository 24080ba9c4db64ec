namespace BrabeRo.Param
{
    /// <summary>
    /// 补偿测量方式
    /// </summary>
    public enum CompensationMode
    {
        /// <summary>
        /// 关闭
        /// </summary>
        Closed = 0,
        /// <summary>
        /// 单轴补偿
        /// </summary>
        Single_Axle = 1,
        /// <summary>
        /// 双轴补偿
        /// </summary>
        Dual_Axle = 2,
    }
}
