namespace ZenroLor
{
    /// <summary>
    /// 记录坐标转换参数的结构
    /// </summary>
    public struct CoordConvertParams
    {
        /// <summary>
        /// Value struct, so assigning it copies all three fields; changing a copy leaves the
        /// original unchanged.
        /// </summary>
        public double DeltaX;                 // X偏移量
        public double DeltaY;                 // Y偏移量
        public double FileToCanvasScale;      // 缩放比（文件数据到界面绘图的比值）
    }
}
