using System.Collections.Generic;

namespace QUADATIA.Data
{
    /// <summary>
    /// 自定义输出格式接口
    /// </summary>
    public interface ICustomOutPut
    {
        /// <summary>
        /// 获取待选IO列表
        /// </summary>
        /// <returns></returns>
        List<string> InitialInPutList();
        /// <summary>
        /// 输出数据方法
        /// </summary>
        /// <param name="index"></param>
        /// <param name="precision"></param>
        /// <param name="agType"></param>
        /// <param name="isCSV"></param>
        /// <returns></returns>
        string GetString(int index, string precision, AngleType agType,bool isCSV);
        /// <summary>
        /// 选择输出列
        /// </summary>
        List<int> IndexList { get; set; }
        /// <summary>
        /// 标记
        /// </summary>
        string TagString { get; }
    }
}
