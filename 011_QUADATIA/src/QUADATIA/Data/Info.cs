using System;

namespace QUADATIA.Data
{
    /// <summary>
    /// 解类型(GpsPositionType 的值)与其说明文字的互换
    /// </summary>
    public static class Info
    {
        /// <summary>
        /// Indexed by the GpsPositionType value, in the words of that enum's own comments.
        /// </summary>
        static readonly string[] explainations = new string[] {
            "单点解", "RTK固定解", "RTK浮动解", "RTD差分解", "广域差分",
            "未知", "测码双差", "未知状态", "PPP浮动解", "PPP固定解" };

        /// <summary>
        /// A value without its own text reads as 未知 (Unknow).
        /// </summary>
        public static string TypeToExplaination(int type)
        {
            if (type < 0 || type >= explainations.Length)
                type = (int)GpsPositionType.Unknow;
            return explainations[type];
        }

        /// <summary>
        /// Text that names no type gives Unknow.
        /// </summary>
        public static int ExplainationToType(string explaination)
        {
            int type = Array.IndexOf(explainations, explaination);
            return type < 0 ? (int)GpsPositionType.Unknow : type;
        }
    }
}
