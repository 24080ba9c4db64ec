/*
 * Three spatial Cartesian coordinates, in a struct copied by value on assignment.
 */
namespace QUADATIA.Data
{
    /// <summary>
    /// 空间直角坐标
    /// </summary>
    public struct XYZ
    {
        public double X;
        public double Y;
        public double Z;
    }
}
