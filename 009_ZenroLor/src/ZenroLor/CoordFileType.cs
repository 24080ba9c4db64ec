namespace ZenroLor
{
    /// <summary>
    /// 坐标索引文件访问类型枚举
    /// </summary>
    public enum CoordFileType : byte
    {
        /// <summary>
        /// 不操作
        /// </summary>
        None = 0,
        /// <summary>
        /// 只读方式
        /// </summary>
        ReadOnly = 1,
        /// <summary>
        /// 读写方式
        /// </summary>
        ReadWrite = 2,
    }
}
