namespace ZenroLor
{
    /// <summary>
    /// 坐标样式
    /// </summary>
    public enum CoordStyle:byte
    {
        /// <summary>
        /// No member is 0, so a default CoordStyle names neither style.
        /// </summary>
        PrimaryCoord = 0x01,    // 原始坐标
        ScreenCoord = 0x02,     // 屏幕坐标
    }
}
