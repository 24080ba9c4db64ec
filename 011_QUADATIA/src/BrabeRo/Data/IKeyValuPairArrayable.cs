using System.Collections.Generic;

namespace BrabeRo.Data
{
    /// <summary>
    /// 可转换为哈希表对象
    /// </summary>
    public interface IKeyValuPairArrayable
    {
        /// <summary>
        /// 转换为哈希表对象
        /// </summary>
        KeyValuePair<string, object>[] ToKeyValuePairArray();
    }
}
