namespace BrabeRo.Param
{
    /// <summary>
    /// 目标类型
    /// </summary>
    public enum TargetType
    {
        /// <summary>
        /// 不指定
        /// </summary>
        None = 0,
        /// <summary>
        /// 单棱镜
        /// </summary>
        Prism = 1,
        /// <summary>
        /// 免棱镜
        /// </summary>
        Reflector = 2
    }
}
