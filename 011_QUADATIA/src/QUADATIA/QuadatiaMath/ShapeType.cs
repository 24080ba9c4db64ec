namespace QUADATIA.QuadatiaMath
{
    /// <summary>
    /// 图元类型
    /// </summary>
    public enum ShapeType : byte
    {
        /// <summary>
        /// 无图元
        /// </summary>
        None = 0,
        /// <summary>
        /// 点图元
        /// </summary>
        Point = 1,
        /// <summary>
        /// 折线图元
        /// </summary>
        PolyLine = 2,
        /// <summary>
        /// 多边形
        /// </summary>
        Polygon = 3,
        /// <summary>
        /// 文本
        /// </summary>
        Text = 4
    }
}
