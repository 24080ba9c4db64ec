// Stand-in for the numerical-methods library CSharpAlgorithm (namespace CSharpAlgorithm.Algorithm)
// that 005's road and curve classes derive from: CRoadSection integrates the position along a
// transition curve with Integral.GetValueLegdGauss, Curve solves for the radius with
// NLEquations.GetRootNewton. Only those two members, written from their callers.
using System;

namespace CSharpAlgorithm.Algorithm
{
	/// <summary>
	/// Definite integral of Func over [a, b].
	/// </summary>
	public abstract class Integral
	{
		public abstract double Func(double x);

		/// <summary>
		/// Gauss-Legendre integration with 5 nodes on each of n equal parts of [a, b]; n doubles
		/// until two results differ by less than eps.
		/// </summary>
		public double GetValueLegdGauss(double a, double b, double eps)
		{
			double[] t = { -0.9061798459386640, -0.5384693101056831, 0.0, 0.5384693101056831, 0.9061798459386640 };
			double[] w = { 0.2369268850561891, 0.4786286704993665, 0.5688888888888889, 0.4786286704993665, 0.2369268850561891 };
			double last = 0;
			for (int n = 1; n <= (1 << 16); n *= 2)
			{
				double h = (b - a) / n;
				double sum = 0;
				for (int i = 0; i < n; i++)
				{
					double mid = a + (i + 0.5) * h;
					for (int k = 0; k < t.Length; k++)
					{
						sum += w[k] * Func(mid + t[k] * h / 2);
					}
				}
				sum *= h / 2;
				if (n > 1 && Math.Abs(sum - last) < eps)
				{
					return sum;
				}
				last = sum;
			}
			return last;
		}
	}

	/// <summary>
	/// Root of a non-linear equation f(x) = 0.
	/// </summary>
	public abstract class NLEquations
	{
		/// <summary>
		/// Sets y[0] = f(x) and y[1] = f'(x).
		/// </summary>
		protected abstract void Func(double x, double[] y);

		/// <summary>
		/// Newton's method from the start value x, at most nMaxIt steps, until a step and |f| are
		/// both under eps. x holds the last value; false when it did not converge or f' was 0.
		/// </summary>
		public bool GetRootNewton(ref double x, int nMaxIt, double eps)
		{
			double[] y = new double[2];
			for (int i = 0; i < nMaxIt; i++)
			{
				Func(x, y);
				if (y[1] == 0)
				{
					return false;
				}
				double step = y[0] / y[1];
				x -= step;
				if (Math.Abs(step) < eps && Math.Abs(y[0]) < eps)
				{
					return true;
				}
			}
			return false;
		}
	}
}
