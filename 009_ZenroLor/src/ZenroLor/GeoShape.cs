namespace ZenroLor
{
    /// <summary>
    /// Both GeoShape and ShapeType have PolyLine and Polygon, but with different numbers (1 and 5
    /// here, 2 and 3 there). Never cast one enum to the other.
    /// </summary>
    public enum GeoShape : byte
    {
        /// <summary>
        /// 未知图元
        /// </summary>
        None = 0,

        /// <summary>
        /// 多段线
        /// </summary>
        PolyLine = 1,

        /// <summary>
        /// 圆弧
        /// </summary>
        Arc = 2,

        /// <summary>
        /// 椭圆
        /// </summary>
        Ellipse = 3,

        /// <summary>
        /// 矩形
        /// </summary>
        Rectangle = 4,

        /// <summary>
        /// 封闭区域
        /// </summary>
        Polygon = 5,
    }
}
