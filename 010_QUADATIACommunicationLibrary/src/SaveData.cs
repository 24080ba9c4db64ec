namespace QUADATIA.Bussiness
{
    /// <summary>
    /// 设置页：确定时保存设置，把结果交给调用者。
    /// </summary>
    public interface SaveData
    {
        /// <summary>
        /// 保存设置。
        /// </summary>
        /// <param name="ob">接收保存的结果(如新建的接收机)；返回false时不变。</param>
        /// <returns>设置可用时返回true。</returns>
        bool SaveData(ref object ob);
    }
}
