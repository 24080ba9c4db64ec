/*
 * Declares a drawing callback type and four plain structs of three doubles each; none holds logic,
 * and as value types every field starts at zero.
 */
using System.Drawing;
namespace QUADATIA.CommonType
{
    /// <summary>
    /// Each handler is passed a Graphics object and a ScreenPointConvertor.
    /// </summary>
    public delegate void DrawObjectHandler(Graphics g,ScreenPointConvertor convertor);
   public struct Position
    {
        public double X;
        public double Y;
        public double Z;
    }
    public struct GeodeticPoint
    {
        public double Latitude;
        public double Longitude;
        public double Height;
    }
    public struct XYZ
    {
        public double X;
        public double Y;
        public double Z;
    }
    public struct ProjectedPoint
    {
        public double PlanarX;
        public double PlanarY;
        public double Height;
    }
}
