/*
 * Models one road alignment element whose curvature changes linearly from KA at the start to KB at
 * Length, so equal values give a straight line or circular arc and different ones a transition
 * curve. Azimuth at distance l has a closed form, and coordinates come from numerically
 * integrating the cosine and sine of that azimuth through the nested Integral subclasses. Offset
 * points, a bounding box and a view overlap test build on these. GetBoundingBox has to run before
 * IsInView means anything.
 */
using System;
using CSharpAlgorithm.Algorithm;

namespace QSurvey
{
    public class CRoadSection
    {
        private double _xA;
        private double _yA;
        private double _aA;
        private double _l0;

        private double _kA;
        private double _kB;
        /// <summary>
        /// Length of the element; every azimuth term divides by it, so it must be non-zero.
        /// </summary>
        private double _lS;

        /// <summary>
        /// Multiplies the accumulated turn, so its sign sets which way the element bends.
        /// </summary>
        private double _direction;

        private string _Name;
        private double _MinX;
        private double _MinY;
        private double _MaxX;
        private double _MaxY;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public double MinX
        {
            get { return _MinX; }
            set { _MinX = value; }
        }

        public double MinY
        {
            get { return _MinY; }
            set { _MinY = value; }
        }

        public double MaxX
        {
            get { return _MaxX; }
            set { _MaxX = value; }
        }

        public double MaxY
        {
            get { return _MaxY; }
            set { _MaxY = value; }
        }

        public double XA
        {
            get { return _xA; }
            set { _xA = value; }
        }

        public double YA
        {
            get { return _yA; }
            set { _yA = value; }
        }

        public double aA
        {
            get { return _aA; }
            set { _aA = value; }
        }

        public double L0
        {
            get { return _l0; }
            set { _l0 = value; }
        }

        public double KA
        {
            get { return _kA; }
            set { _kA = value; }
        }

        public double KB
        {
            get { return _kB; }
            set { _kB = value; }
        }

        public double Length
        {
            get { return _lS; }
            set { _lS = value; }
        }

        public double Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        public CRoadSection()
        {

        }

        public CRoadSection(double iXA, double iYA, double iaA, double iKA, double iKB, double iLS, double iDirection, double iL0)
        {
            _xA = iXA;
            _yA = iYA;
            _aA = iaA;
            _kA = iKA;
            _kB = iKB;
            _lS = iLS;
            _direction = iDirection;
            _l0 = iL0;
        }

        /// <summary>
        /// Adds the integral of cos(az) for X and of sin(az) for Y over [0, l] to the start point,
        /// with tolerance 0.0000001; e.g. KA = KB = 0 keeps az = aA, giving X = XA + l·cos aA and Y
        /// = YA + l·sin aA.
        /// </summary>
        public void GetPosAtL(double l, ref double X, ref double Y)
        {
            XInteg xInteg = new XInteg(_aA, _kA, _kB, _lS, _direction);
            X = XA + xInteg.GetValueLegdGauss(0, l, 0.0000001);
            YInteg yInteg = new YInteg(_aA, _kA, _kB, _lS, _direction);
            Y = YA + yInteg.GetValueLegdGauss(0, l, 0.0000001);
        }

        public double GetAziAtL(double l)
        {
            double dk = KB - KA;
            // Integrating curvature KA + (KB−KA)·l/Length gives this turn; e.g. KA 0, KB 0.01,
            // Length 100 and l 50 give 0.125 rad.
            double ds2 = KA * l + dk * l * l / 2 / Length;
            double az = aA + Direction * ds2;

            // The cast truncates toward zero, so a positive azimuth ends in [0, 2π) but a negative
            // one in (−2π, 0]; e.g. 7 becomes about 0.717, while −1 stays −1.
            int n = (int)(az / 2 / Math.PI);
            az = az - n * 2 * Math.PI;
            return az;
        }

        //根据位置l，缩放因子、偏距返回坐标
        public void GetSidePosAtL(double l, double D, double BySide, ref double X, ref double Y)
        {
            // The offset is taken at right angles to the azimuth. With x north and y east (azimuth
            // clockwise from north), a positive BySide·D moves right of the direction of travel, a
            // negative one left.
            GetPosAtL(l, ref X, ref Y);
            double az = GetAziAtL(l);
            X = X - BySide * D * Math.Sin(az);
            Y = Y + BySide * D * Math.Cos(az);
        }

        /// <summary>
        /// Only the start point and the point at Length are used, so the box spans the chord and
        /// not the points of a curved element between them.
        /// </summary>
        public void GetBoundingBox()
        {
            double ax = 0;
            double ay = 0;
            double bx = 0;
            double by = 0;
            ax = XA;
            ay = YA;//边的起点坐标
            GetPosAtL(Length, ref bx, ref by);
            MinX = Math.Min(ax, bx);
            MinY = Math.Min(ay, by);
            MaxX = Math.Max(ax, bx);
            MaxY = Math.Max(ay, by);
        }

        public bool IsInView(double minx, double miny, double maxx, double maxy)
        {
            // The boxes overlap unless one lies wholly beyond the other on some axis; shared edges
            // count as in view.
            if (minx > this.MaxX)
            {
                return false;
            }
            if (maxx < this.MinX)
            {
                return false;
            }
            if (maxy < this.MinY)
            {
                return false;
            }
            if (miny > this.MaxY)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Integrand for X: the cosine of the same azimuth formula GetAziAtL uses; YInteg supplies
        /// the sine for Y.
        /// </summary>
        private class XInteg : Integral
        {
            private double aA;
            private double KA;
            private double KB;
            private double LS;
            private double Direction;

            public XInteg(double aa, double ka, double kb, double ls, double direction)
            {
                aA = aa;
                KA = ka;
                KB = kb;
                LS = ls;
                Direction = direction;
            }

            public override double Func(double l)
            {
                double dk = KB - KA;
                double ds2 = KA * l + dk * l * l / 2 / LS;
                double az = aA + Direction * ds2;
                return Math.Cos(az);
            }
        }

        private class YInteg : Integral
        {
            private double aA;
            private double KA;
            private double KB;
            private double LS;
            private double Direction;

            public YInteg(double aa, double ka, double kb, double ls, double direction)
            {
                aA = aa;
                KA = ka;
                KB = kb;
                LS = ls;
                Direction = direction;
            }

            public override double Func(double l)
            {
                double dk = KB - KA;
                double ds2 = KA * l + dk * l * l / 2 / LS;
                double az = aA + Direction * ds2;
                return Math.Sin(az);
            }
        }
    }
}
