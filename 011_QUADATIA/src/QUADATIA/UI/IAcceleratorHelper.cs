namespace QUADATIA.UI
{
    /// <summary>
    /// 快捷键帮助接口
    /// </summary>
    public interface IAcceleratorHelper
    {
        /// <summary>
        /// 获取快捷键帮助
        /// </summary>
        /// <returns></returns>
        string GetAcceleratorHelpText();
    }
}
