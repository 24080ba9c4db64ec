namespace QUADATIA.UI.Drawing
{
    /// <summary>
    /// 自定义边框样式
    /// </summary>
    public enum CustomBorderStyle
    {
        /// <summary>
        /// 标准
        /// </summary>
        Standard = 0,
        /// <summary>
        /// 细
        /// </summary>
        Thin,
        /// <summary>
        /// 单线
        /// </summary>
        SingleLine,
        /// <summary>
        /// 双线
        /// </summary>
        DoubleLine
    }
}
