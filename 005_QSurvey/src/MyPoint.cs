/*
 * A plain X, Y point; Print2GDI draws it as a 5×5 circle whose top-left corner is at the truncated
 * coordinates.
 */
namespace QSurvey
{
    using System.Drawing;

    public class MyPoint
    {
        public double X;
        public double Y;

        public MyPoint(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }

        public MyPoint()
        {
        }

        public void Print2GDI(Graphics g, Color color)
        {
            Pen pen = new Pen(color, -1f);
            g.DrawEllipse(pen, (int) ((int) this.X), (int) ((int) this.Y), 5, 5);
        }
    }
}
