namespace ZenroLor
{
    /// <summary>
    /// 打开、读取二进制文件的类型
    /// </summary>
    public enum XBRFileMode : byte
    {
        /// <summary>
        /// No member is 0, so an unset mode is neither Read nor Write.
        /// </summary>
        Read = 1,
        Write = 2,
    }
}
