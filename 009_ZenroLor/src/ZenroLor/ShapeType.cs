namespace ZenroLor
{
    /// <summary>
    /// 实体图形类型
    /// </summary>
    public enum ShapeType:byte
    {
        /// <summary>
        /// None is 0, so a default ShapeType means no shape.
        /// </summary>
        None = 0x00,        // 没有
        Point = 0x01,       // 点
        PolyLine = 0x02,    // 线段
        Polygon = 0x03,     // 面（封闭）
        Text = 0x04,        // 文本
        GPSPoint = 0x05,    // GPS坐标点
    }
}
