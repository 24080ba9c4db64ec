using QUADATIA.Data;

namespace BrabeRo.Data
{
    /// <summary>
    /// HD文件中点的数据
    /// </summary>
    public class TSHDPoint : HDPoint
    {
        /// <summary>
        /// 测量编码
        /// 
        /// 等于PointID+"+"+Code
        /// </summary>
        public string Code = string.Empty;
        /// <summary>
        /// 点位表达式
        /// 在GH中表示水平角下角度
        /// </summary>
        public string Order = string.Empty;
    }
}
