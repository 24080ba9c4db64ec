using System.Collections.Generic;

namespace QUADATIA.Data
{
    /// <summary>
    /// 自定义导入格式接口
    /// </summary>
    public interface ICustomImport
    {
        /// <summary>
        /// 待选字段列表
        /// </summary>
        List<string> StringList { get; }
        /// <summary>
        /// 导入
        /// </summary>
        List<int> ImportList { get; set; }
        /// <summary>
        /// 标记
        /// </summary>
        string TagString { get; }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="items"></param>
        /// <param name="OutPutList"></param>
        /// <param name="agType"></param>
        /// <returns></returns>
        bool Initial(string[] items,List<string> OutPutList, AngleType agType);
    }
}
