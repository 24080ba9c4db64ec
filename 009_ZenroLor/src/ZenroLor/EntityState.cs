namespace ZenroLor
{
    /// <summary>
    /// 实体状态：一个实体在当前视图中的装载和标记情况，按实体ID存放在列表中
    /// </summary>
    public class EntityState
    {
        public bool IsVisited;      // 本次检索已取到（CollectRecords跳过已取到的）
        public bool IsDeleted;      // 已删除
        public bool IsChecked;
        public bool IsDrawn;
        public bool bIsVisible;
        public bool bBeLocked;

        /// <summary>
        /// 已在内存中：LoadViewport marks the shapes it keeps so that CollectRecords, which skips
        /// visited entities, does not read them again. It is the same flag as IsVisited.
        /// </summary>
        public bool IsLoaded
        {
            get { return IsVisited; }
            set { IsVisited = value; }
        }

        public EntityState() { }

        public EntityState(bool visible, bool locked)
        {
            bIsVisible = visible;
            bBeLocked = locked;
        }
    }
}
