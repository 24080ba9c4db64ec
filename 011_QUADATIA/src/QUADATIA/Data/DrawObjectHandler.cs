using System.Drawing;

namespace QUADATIA.Data
{
    /// <summary>
    /// 自绘对象
    /// </summary>
    /// <param name="g"></param>
    /// <param name="convertor"></param>
    public delegate void DrawObjectHandler(System.Drawing.Graphics g, ScreenPointConvertor convertor);
}
