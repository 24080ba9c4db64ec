/*
 * Solves a triangle from angle-side-angle, side-angle-side or three sides, with each side opposite
 * its same-letter angle, angles in radians, and gets area S by Heron's formula. Check only decides
 * whether a message appears; the computed values stay either way.
 */
namespace QSurvey
{
    using System;
    using System.Windows.Forms;

    public class Triangle
    {
        public double a;
        public double A;
        public double b;
        public double B;
        public double c;
        public double C;
        public double S;

        public Triangle()
        {
        }

        public void AngleSideAngle(double iB, double ia, double iC)
        {
            this.a = ia;
            this.B = iB;
            this.C = iC;
            // The third angle closes the sum to π; the law of sines then scales a to b and c.
            this.A = Math.PI - (this.B + this.C);
            this.b = (this.a * Math.Sin(this.B)) / Math.Sin(this.A);
            this.c = (this.a * Math.Sin(this.C)) / Math.Sin(this.A);
            if (!this.Check())
            {
                MessageBox.Show(Properties.Resources.CCOGO_Triangle);
            }
            double num = ((this.a + this.b) + this.c) / 2.0;
            this.S = Math.Sqrt((((num * (num - this.a)) * (num - this.b)) * (num - this.c)));
        }

        /// <summary>
        /// True when all six values are nonzero and each side is at most the sum of the other two.
        /// </summary>
        private bool Check()
        {
            if ((((this.a != 0.0) && (this.b != 0.0)) && ((this.c != 0.0) && (this.A != 0.0))) && ((this.B != 0.0) && (this.C != 0.0)))
            {
                if (((this.a + this.b) < this.c) || ((this.a + this.c) < this.b))
                {
                    return false;
                }
                if ((this.c + this.b) >= this.a)
                {
                    return true;
                }
            }
            return false;
        }

        public void SideAngleSide(double ia, double iC, double ib)
        {
            this.a = ia;
            this.b = ib;
            this.C = iC;
            // Law of cosines across the included angle C.
            this.c = Math.Sqrt(((this.a * this.a) + (this.b * this.b)) - (((2.0 * this.a) * this.b) * Math.Cos(this.C)));
            // Atan2 returns angles up to pi, so an obtuse angle opposite a or b is kept as it is.
            this.A = Math.Atan2(this.a * Math.Sin(this.C), this.b - (this.a * Math.Cos(this.C)));
            this.B = Math.Atan2(this.b * Math.Sin(this.C), this.a - (this.b * Math.Cos(this.C)));
            if (!this.Check())
            {
                MessageBox.Show(Properties.Resources.CCOGO_Triangle);
            }
            double num = ((this.a + this.b) + this.c) / 2.0;
            this.S = Math.Sqrt((((num * (num - this.a)) * (num - this.b)) * (num - this.c)));
        }

        public void SideSideSide(double ia, double ib, double ic)
        {
            this.a = ia;
            this.b = ib;
            this.c = ic;
            // Each angle by the law of cosines; 3, 4, 5 gives C = acos(0) = π/2 and, with num = 6,
            // S = √(6·3·2·1) = 6. Sides breaking the triangle inequality can push the Acos
            // argument past ±1, giving NaN.
            this.A = Math.Acos((((this.b * this.b) + (this.c * this.c)) - (this.a * this.a)) / ((2.0 * this.b) * this.c));
            this.B = Math.Acos((((this.c * this.c) + (this.a * this.a)) - (this.b * this.b)) / ((2.0 * this.c) * this.a));
            this.C = Math.Acos((((this.a * this.a) + (this.b * this.b)) - (this.c * this.c)) / ((2.0 * this.a) * this.b));
            if (!this.Check())
            {
                MessageBox.Show(Properties.Resources.CCOGO_Triangle);
            }
            double num = ((this.a + this.b) + this.c) / 2.0;
            this.S = Math.Sqrt((((num * (num - this.a)) * (num - this.b)) * (num - this.c)));
        }
    }
}
