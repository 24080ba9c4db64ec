namespace BrabeRo.Param
{
    /// <summary>
    /// 激光对中
    /// </summary>
    public enum LaserAlignment
    {
        /// <summary>
        /// 关闭
        /// </summary>
        Close = 0,
        /// <summary>
        /// 开启
        /// </summary>
        Open = 1
    }
}
