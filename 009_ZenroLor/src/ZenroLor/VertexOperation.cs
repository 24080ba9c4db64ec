namespace ZenroLor
{
    /// <summary>
    /// 记录对编辑线的按顶点级撤销或闪回的标志定义
    /// </summary>
    public enum VertexOperation:byte
    {
        /// <summary>
        /// Numbering starts at 1, so a zero value matches no operation.
        /// </summary>
        New    = 1,		// 创建新线段
        Insert = 2,		// 在指定位置插入顶点
        Delect = 3,		// 删除顶点
        Edit   = 4,		// 修改顶点
    }
}
