namespace BrabeRo.Param
{
    /// <summary>
    /// 垂直角模式
    /// </summary>
    public enum VertAngleMode
    {
        /// <summary>
        /// 垂直方式-90/270
        /// </summary>
        Vertical = 0,
        /// <summary>
        /// 高度-180
        /// </summary>
        Zenith = 1,
        /// <summary>
        /// 高度-0
        /// </summary>
        Upright = 2,
        /// <summary>
        /// 坡度
        /// </summary>
        Gradient = 3
    }
}
