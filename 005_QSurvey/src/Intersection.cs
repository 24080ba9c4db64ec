/*
 * Locates C from known points A and B and its distances a1 from A and a2 from B, as the meeting of
 * two circles.
 */
namespace QSurvey
{
    using System;

    public class Intersection
    {
        public static void GetIntersection(double XA, double YA, double XB, double YB, double a1, double a2, ref double XC, ref double YC)
        {
            double num = Math.Sqrt(((XA - XB) * (XA - XB)) + ((YA - YB) * (YA - YB)));
            double num2 = (((num * num) + (a1 * a1)) - (a2 * a2)) / (2.0 * num);
            double num3 = (((num * num) + (a2 * a2)) - (a1 * a1)) / (2.0 * num);
            // num2 is C's foot along AB from A, num4 its offset; A (0,0), B (2,0), a1 = a2 = √2
            // give (1, −1), right of A→B.
            double num4 = Math.Sqrt((a1 * a1) - (num2 * num2));
            double num5 = num3 / num;
            double num6 = num2 / num;
            double num7 = num4 / num;
            XC = ((XA * num5) + (XB * num6)) + ((YB - YA) * num7);
            YC = ((YA * num5) + (YB * num6)) + ((XA - XB) * num7);
        }
    }
}
