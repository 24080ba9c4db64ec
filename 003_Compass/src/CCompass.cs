/*
 * Shows a square compass dial: a skin image is the background, and four direction labels with a
 * triangular needle are painted over it at the current heading. A CShc9003 created with polling on
 * reports headings from its own thread. shc_OnDirectionChange moves each heading onto the UI
 * thread, stores it and invalidates, and OnPaint redraws the overlay from the stored value.
 * Setting BackImage builds a bitmap at the control's current size, with red keyed out, and assigns
 * it to Image.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.ComponentModel;

namespace Compass
{
    public class CCompass:PictureBox,IComPassOut
    {
        public delegate void DirectionChange(int direction);
        public event DirectionChange OnDirectionChange;
        private CShc9003 shc;
        /// <summary>
        /// Heading in degrees, written on the UI thread and read by OnPaint; reset to 0 whenever
        /// the background is rebuilt.
        /// </summary>
        private int direction=0;

        public int CompassDirection
        {
            get
            {
                return direction;
            }
        }
        Pen pen = new Pen(Color.Red, 1);
        private Brush blackBrush = new SolidBrush(Color.Red);
        ImageAttributes atts = new ImageAttributes();
        private Image im;
        public Image BackImage
        {
            set
            {
                im = value;
                Init();
            }
        }
        Image gxOnImage;
        int zj;
        int innerDiameter;
        public CCompass()
            : base()
        {
            InitializeComponent();
            this.Width = this.Height;
            shc = new CShc9003(true);
            this.SizeMode = PictureBoxSizeMode.StretchImage;
            shc.OnDirectionChange += new CShc9003.DirectionChange(shc_OnDirectionChange);
        }
        /// <summary>
        /// Stops polling by disposing shc. Disposing the control later disposes shc again, which
        /// returns at once because the thread flag is already clear.
        /// </summary>
        public void Stop()
        {
            shc.Dispose();
        }
        /// <summary>
        /// Polling stops before adjust mode starts and StopCompassAdjMode restarts it, so the two
        /// calls must alternate.
        /// </summary>
        public bool StartCompassAdjMode()
        {
            return shc.StartCompassAdj();
        }
        public bool StopCompassAdjMode()
        {
           return  shc.StopAdj();
        }
        /// <summary>
        /// Does nothing without an image. Otherwise it replaces the cached bitmap with one of the
        /// control's current size; later resizes only stretch it through StretchImage.
        /// </summary>
        private void Init()
        {
            if (im == null)
            {
                return;
            }
            if (gxOnImage != null)
            {
                gxOnImage.Dispose();
                gxOnImage = null;
            }
            atts.SetColorKey(Color.Red, Color.Red);
            gxOnImage = new Bitmap(this.Width, this.Height);
            using (Graphics gc = Graphics.FromImage(gxOnImage))
            {
                gc.DrawImage(im, new Rectangle(0, 0, this.Width, this.Height), 0, 0, im.Width, im.Height, GraphicsUnit.Pixel, atts);
                DrawBackGround();
            }

        }
        /// <summary>
        /// Keeps the control square and derives two sizes from the width. Width 200 gives zj 180
        /// and innerDiameter 120, and labels sit at radius innerDiameter/2 = 60.
        /// </summary>
        protected override void OnResize(EventArgs eventg)
        {

            base.OnResize(eventg);
            this.Height = this.Width;
            zj = this.Width - 20;
            innerDiameter = this.Width - 80;

        }
        /// <summary>
        /// Zeroes the heading, so the needle shows 0 until shc reports a changed heading. It then
        /// redraws the skin over the cached bitmap and publishes it as Image, which triggers a
        /// repaint.
        /// </summary>
        private void DrawBackGround()
        {
            direction = 0;
            if (im == null)
            {
                return;
            }
            using (Graphics gc = Graphics.FromImage(gxOnImage))
            {
                atts.SetColorKey(Color.FromArgb(255, 0, 0), Color.FromArgb(255, 0, 0));
                gc.DrawImage(im, new Rectangle(0, 0, this.gxOnImage.Width, this.gxOnImage.Height), 0, 0, im.Width, im.Height, GraphicsUnit.Pixel, atts);
                this.Image = gxOnImage;
            }
        }
        /// <summary>
        /// Runs on the polling thread. Invoke blocks it until the UI thread has stored the heading,
        /// invalidated and raised OnDirectionChange. Any exception, including one thrown by a
        /// subscriber, is swallowed here.
        /// </summary>
        private void shc_OnDirectionChange(int _direction)
        {
            try
            {
                this.Invoke(new EventHandler(delegate
                {
                    direction = _direction;
                    this.Invalidate();
                    if (OnDirectionChange != null)
                    {
                        OnDirectionChange(_direction);
                    }
                }));
            }
            catch { }
        }
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawDirection(e.Graphics, Width, direction);
        }
        /// <summary>
        /// At dir 0, 东 is drawn at the top, 南 right, 西 bottom and 北 left, and a larger dir turns
        /// them all counter-clockwise. The needle tip points toward 北. At width 300,
        /// innerDiameter is 220, the tip radius is 95 and the base radius is 48.
        /// </summary>
        private void DrawDirection(Graphics gc, int w, double dir)
        {
            Point cp = new Point(w / 2, w / 2);
            Point p1 = GetDirPoint(-270 - dir, cp, innerDiameter / 2);
            Point p2 = GetDirPoint(-180 - dir, cp, innerDiameter / 2);
            Point p3 = GetDirPoint(-90 - dir, cp, innerDiameter / 2);
            Point p4 = GetDirPoint(-dir, cp, innerDiameter / 2);
            // DrawString anchors text at its top-left corner, so labels on the right and lower
            // sides are pulled about 15 px toward the centre.
            ShiftLabel(-270 - dir, ref p1);
            ShiftLabel(-180 - dir, ref p2);
            ShiftLabel(-90 - dir, ref p3);
            ShiftLabel(-dir, ref p4);
            gc.DrawString("东", new Font("新宋体", 10, FontStyle.Bold), blackBrush, p4.X, p4.Y);
            gc.DrawString("南", new Font("新宋体", 10, FontStyle.Bold), blackBrush, p1.X, p1.Y);
            gc.DrawString("西", new Font("新宋体", 10, FontStyle.Bold), blackBrush, p2.X, p2.Y);
            gc.DrawString("北", new Font("新宋体", 10, FontStyle.Bold), blackBrush, p3.X, p3.Y);
            // Needle: the tip points at the 北 label on the longer radius, and the two base corners
            // point at 西 and 东 on the shorter one.
            Point[] ps = new Point[3];
            p3 = GetDirPoint(-90d - dir, cp, (innerDiameter - 30) / 2);
            ps[0] = p3;
            p3 = GetDirPoint(-180 - dir, cp, (innerDiameter - 124) / 2);
            ps[1] = p3;
            p3 = GetDirPoint(-dir, cp, (innerDiameter - 124) / 2);
            ps[2] = p3;
            gc.DrawPolygon(pen, ps);
            gc.FillPolygon(blackBrush, ps);
        }
        /// <summary>
        /// Converts a bearing in degrees, measured clockwise from straight up, into a point at
        /// distance w from cp. Adding 720 keeps the modulo non-negative; for dir 0 to 360 the
        /// lowest input, -630, becomes 90. Example: bearing 90, cp (150,150) and w 110 give
        /// (260,150).
        /// </summary>
        private Point GetDirPoint(double dir, Point cp, int w)
        {
            dir = (dir + 720) % 360;
            double a1 = dir / 180 * Math.PI;
            double x1 = cp.X + w * Math.Sin(a1);
            double y1 = cp.Y - w * Math.Cos(a1);
            double x = Math.Round(x1);
            double y = Math.Round(y1);
            Point p1 = new Point((int)x, (int)y);
            return p1;
        }
        /// <summary>
        /// Up to 90 degrees, X moves left by 15·sin. Up to 180, X moves left and Y moves up by
        /// 15·|cos|. Up to 270, only Y moves up, and past 270 nothing moves. Example: bearing 180
        /// (bottom) keeps X and lifts Y by 15.
        /// </summary>
        private void ShiftLabel(double dir, ref Point p)
        {
            dir = (dir + 720) % 360;
            double a1 = dir / 180 * Math.PI;
            double x1 = p.X;
            double y1 = p.Y;
            if (dir <= 90)
            {
                x1 = p.X - 15 * Math.Sin(a1);
            }
            else if (dir <= 180)
            {
                x1 = p.X - 15 * Math.Sin(a1);
                y1 = p.Y + 15 * Math.Cos(a1);
            }
            else if (dir <= 270)
            {
                y1 = p.Y + 15 * Math.Cos(a1);
            }
            p.X = (int)Math.Round(x1);
            p.Y = (int)Math.Round(y1);
        }
        #region IDisposable 成员
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Stops shc's polling thread on explicit disposal; that wait pumps messages and gives up
        /// after about two seconds.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && shc != null)
            {
                shc.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region IDisposable 成员

        #endregion
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }



    }

}
