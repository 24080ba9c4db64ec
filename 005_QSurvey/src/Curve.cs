/*
 * Solves a circular curve from any two of radius R, central angle a in radians, arc L and chord C,
 * then fills every field through initCurve_R_a with L = R a, C = 2R sin(a/2) and h = R(1 −
 * cos(a/2)). Each other initializer first derives R or a and then hands both to it. The
 * chord-and-arc case has no closed form, so the nested FindR supplies the equation solved for R.
 */
namespace QSurvey
{
    using CSharpAlgorithm.Algorithm;
    using System;

    public class Curve
    {
        public double C;
        public double h;
        public double L;
        public double R;
        public double a;

        public Curve()
        {
        }

        public void initCurve_a_C(double ia, double iC)
        {
            // From C = 2R sin(a/2); for a = π/3 and C = 10, R = 5 / 0.5 = 10.
            this.R = 0.5 * iC / Math.Sin(0.5 * ia);
            this.initCurve_R_a(this.R, ia);
        }

        public void initCurve_a_L(double ia, double iL)
        {
            this.R = iL / ia;
            this.initCurve_R_a(this.R, ia);
        }

        public void initCurve_C_L(double iC, double iL)
        {
            FindR r = new FindR(iL, iC);
            // R is the ref argument and 100 its starting guess; a is then taken from whatever R
            // holds after the call.
            this.R = 100.0;
            r.GetRootNewton(ref this.R, 60, 0.001);
            this.a = iL / this.R;
            this.initCurve_R_a(this.R, this.a);
        }

        public void initCurve_R_a(double iR, double ia)
        {
            this.R = iR;
            this.a = ia;
            this.L = this.R * this.a;
            this.C = 2.0 * this.R * Math.Sin(this.a / 2.0);
            this.h = this.R * (1.0 - Math.Cos(this.a / 2.0));
        }

        public void initCurve_R_C(double iR, double iC)
        {
            // Half the chord over R gives the sine of a/2 (C = 2R sin(a/2)).
            this.a = 2.0 * Math.Asin((0.5 * iC) / iR);
            this.initCurve_R_a(iR, this.a);
        }

        public void initCurve_R_L(double iR, double iL)
        {
            this.a = iL / iR;
            this.initCurve_R_a(iR, this.a);
        }

        private class FindR : NLEquations
        {
            private double C;
            private double L;

            public FindR(double iL, double iC)
            {
                this.L = iL;
                this.C = iC;
            }

            protected override void Func(double x, double[] y)
            {
                // Root of this residual is the R whose chord for arc L equals C, from R
                // sin(L/(2R)) = C/2; y[1] is its derivative in R.
                y[0] = x * Math.Sin(this.L / (2 * x)) - (this.C / 2.0);
                y[1] = Math.Sin(this.L / (2.0 * x)) - ((this.L / (2.0 * x)) * Math.Cos(this.L / (2.0 * x)));
            }
        }
    }
}
