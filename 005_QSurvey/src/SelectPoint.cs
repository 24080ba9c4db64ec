/*
 * A named point holding two sets of numbers, x, y, h and B, L, H.
 */
namespace QSurvey
{
    public class SelectPoint
    {
        public double B;
        public double H;
        public double h;
        public double L;
        public string pName;
        public double x;
        public double y;

        public SelectPoint(double ix, double iy, double ih, double ib, double il, double iH, string pname)
        {
            this.x = ix;
            this.y = iy;
            this.h = ih;
            this.B = ib;
            this.L = il;
            this.H = iH;
            this.pName = pname;
        }

        public SelectPoint()
        {
        }

        /// <summary>
        /// Exact equality of all six numbers, ignoring pName. As an overload, not an override of
        /// object.Equals, object-based comparisons don't call it.
        /// </summary>
        public bool Equals(SelectPoint point)
        {
            if ((((this.x == point.x) && (this.y == point.y)) && ((this.h == point.h) && (this.B == point.B))) && ((this.L == point.L) && (this.H == point.H)))
            {
                return true;
            }
            return false;
        }
    }
}
