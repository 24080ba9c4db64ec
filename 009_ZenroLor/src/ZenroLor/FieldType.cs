using System;

namespace ZenroLor
{
    /// <summary>
    /// 属性字段类型枚举
    /// </summary>
    public enum FieldType : byte
    {
        /// <summary>
        /// No member is 0, so a default FieldType matches none of the listed field types.
        /// </summary>
        Integer = 1,		// 整数
        Double = 2,			// 小数
        Text = 3,			// 长文本
        Menu = 4,			// 选择菜单
        File = 5,			// 外部文件
        Date = 6,			// 日期格式
        Time = 7,			// 时间格式
        BlueTooth = 8,      // 蓝牙键入数据（PocketGPR用）
    }
}
