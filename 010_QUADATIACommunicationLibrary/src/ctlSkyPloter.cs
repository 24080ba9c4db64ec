/*
 * Draws a polar sky plot of the satellites in the caller-filled Ephemeris list, with north at the
 * top and elevation rings. The constructor prepares twelve icons in an ImageList, one for each
 * pairing of four colors and three shapes. GetImageIndexBySatInfo picks an icon from a satellite's
 * status or signal-to-noise ratio and its PRN range. Each background paint draws the rings and
 * every visible satellite into an off-screen bitmap through DrawSkyMap, then copies that bitmap to
 * the screen in one step. AzinEle2XY places satellites on the same scale DrawSkyCicle uses for its
 * rings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using QUADATIA.CommunicationLibrary.Properties;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// 显示gps星历信息控件
    /// </summary>
    public class ctlSkyPloter : UserControl
    {
        private ImageList ImageLister = new ImageList();

        public ImageList Images
        {
            get { return ImageLister; }
            private set { ImageLister = value; }
        }

        /// <summary>
        /// Icon size multiplier: 1 on desktops, and screen width divided by 240 on Windows CE.
        /// </summary>
        public double scale = 1.0;

        /// <summary>
        /// Read on every background paint, so changes appear on the next repaint.
        /// </summary>
        public List<satellite> Ephemeris;

        /// <summary>
        /// Elevation only sets the solid red ring. LimitedElevation sets the dashed red ring and
        /// also hides satellites below it.
        /// </summary>
        public int Elevation = 5;
        public int LimitedElevation = 5;

        /// <summary>
        /// Display switches per system, tested by PRN range in GetImageIndexBySatInfo.
        /// </summary>
        public bool IsViewGPS = true;
        public bool IsViewGlonass = true;
        public bool IsViewSBAS = true;
        public bool IsViewBD2 = true;

        private Bitmap GradientFrame;

        private IContainer components;

        public ctlSkyPloter()
        {
            InitializeComponent();

            Ephemeris = new List<satellite>();

            if (Environment.OSVersion.Platform == PlatformID.WinCE)
            {
                // For example, a 480-pixel-wide screen gives scale 2 and 40-pixel icons.
                scale = Screen.PrimaryScreen.Bounds.Width / 240.0;
            }

            createImages();
        }



        #region 图片处理相关
        /// <summary>
        /// 绘制控件要用到的图片
        /// </summary>
        private void createImages()
        {
            //为imagelist设置大小
            Images.ImageSize = new Size((int)(20 * scale), (int)(20 * scale));
            //图片相关大小,radius半径
            int r = Images.ImageSize.Width - 1;

            // Icon i uses color i / 3 and shape i % 3, where shape 0 is a circle, 1 a square and 2
            // a rectangle 0.8 as tall. So index 4 is a Lime square.
            Color[] Colors = { Color.Green, Color.Lime, Color.Orange, Color.Red };
            int tmp = Colors.Length * 3;

            MyCreateImage F_circle = DrawFillCircle;
            MyCreateImage F_rectangle = DrawFillRectangle;
            MyCreateImage functioner;

            Pen pen = new Pen(Color.Black);
            SolidBrush brush = new SolidBrush(Color.Black);

            MyCreateImage[] mfunction = new MyCreateImage[3];
            mfunction[0] = F_circle;
            mfunction[1] = F_rectangle;
            mfunction[2] = F_rectangle;

            // Shapes are drawn at size r, one less than the icon width, so the outline's right and
            // bottom edges stay inside the bitmap.
            for (int i = 0; i < tmp; i++)
            {
                Bitmap bmp = new Bitmap(this.Images.ImageSize.Width, Images.ImageSize.Height);
                Graphics g = Graphics.FromImage(bmp);
                {
                    brush.Color = Colors[i / 3];
                    // The white background is keyed out as transparent later, by DrawImage.
                    g.Clear(Color.White);
                    int n = i % 3;
                    functioner = mfunction[n];
                    if (n != 2)
                        functioner(g, brush, pen, 0, 0, r, r);
                    else
                        functioner(g, brush, pen, 0, 0, r, (int)(r * 0.8));
                }
                this.Images.Images.Add(bmp);
                g.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// Keeps one off-screen bitmap and recreates it only when the control size changes, so a
        /// finished frame is copied in one step. The plot is sized from Width alone, so it fits
        /// only when the control is square.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (GradientFrame != null)
            {
                if (GradientFrame.Width != this.Width || GradientFrame.Height != this.Height)
                {
                    GradientFrame.Dispose();
                    GradientFrame = new Bitmap(this.Width, this.Height);
                }
            }
            else
            {
                GradientFrame = new Bitmap(this.Width, this.Height);
            }

            Graphics g = Graphics.FromImage(GradientFrame);
            g.Clear(this.BackColor);
            // With a null Ephemeris the background is only cleared, and no rings are drawn.
            if (this.Ephemeris != null)
            {
                DrawSkyMap(g, this.Width);
            }
            e.Graphics.DrawImage(GradientFrame, 0, 0);
            g.Dispose();
        }

        #region 公开方法
        /// <summary>
        /// Draws the rings, then each satellite at or above LimitedElevation that gets an icon,
        /// with its PRN centred in white 2 px above the icon centre. An exception stops the
        /// remaining satellites from being drawn and raises no error.
        /// </summary>
        private void DrawSkyMap(Graphics g, int r)
        {
            try
            {
                Pen MyPen = new Pen(Color.Black);
                SolidBrush fontBrush = new SolidBrush(Color.White);
                g.Clear(this.BackColor);
                DrawSkyCicle(r, g, MyPen);

                double x = 0;
                double y = 0;

                satellite sat;
                for (int p = 0; p < this.Ephemeris.Count; p++)
                {
                    sat = Ephemeris[p];
                    if (sat.Elevation >= LimitedElevation)
                    {
                        int imageIndex = GetImageIndexBySatInfo(sat);
                        // -1 means the satellite's system is switched off.
                        if (imageIndex == -1)
                            continue;
                        Bitmap satImage = this.Images.Images[imageIndex] as Bitmap;
                        if (satImage == null)
                            continue;
                        {
                            AzinEle2XY(sat.Azimuth, sat.Elevation, r, ref x, ref y);
                            DrawImage(g, satImage, (int)x, (int)y, Color.White);

                            SizeF size = g.MeasureString(sat.Prn.ToString(), this.Font);

                            g.DrawString(Ephemeris[p].Prn.ToString(), this.Font, fontBrush,
                                (float)x - size.Width / 2,
                                (float)y - size.Height / 2 - 2);//note:显示伪码
                        }
                    }
                }
                fontBrush.Dispose();
                MyPen.Dispose();
            }
            catch { }
        }



        /// <summary>
        /// 方位角仰角转成xy坐标值
        /// </summary>
        /// <param name="Azi">方位角</param>
        /// <param name="Ele">仰角</param>
        /// <param name="W">屏幕宽度</param>
        /// <param name="X">x坐标 </param>
        /// <param name="Y">y坐标</param> 
        public void AzinEle2XY(int Azi, int Ele, int W, ref double X, ref double Y)
        {
            // Azimuth is clockwise from north, so a = 450 - Azi gives a counter-clockwise angle
            // from +x. The radius is 90 - Ele in a 180-unit square centred at (90, 90), and Y is
            // subtracted because screen y grows downward. Example: Azi 90, Ele 30 gives a = 360, X
            // = 150, Y = 90. With W = 360 that scales to (300, 180), east of the centre (180,
            // 180).
            double a = 360 - (Azi - 90);
            double b = a / 180 * Math.PI;//b是弧度

            X = 90 + (90 - Ele) * Math.Cos(b);
            Y = 90 - (90 - Ele) * Math.Sin(b);
            double c = W / 180.0;
            //求出X,Y在屏幕上的比值
            X = X * c;
            Y = Y * c;
        }
        /// <summary>
        /// 画圆
        /// </summary>
        /// <param name="x">圆心x</param>
        /// <param name="y">圆心y</param>
        /// <param name="r">半径r</param>
        /// <param name="g">图形界面</param>
        /// <param name="p">画笔</param>
        public void DrawCircle(int x, int y, int r, Graphics g, Pen p)
        {
            g.DrawEllipse(p, x - r, y - r, 2 * r, 2 * r);
        }
        /// <param name="g"></param>
        /// <param name="image"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="color"></param>
        private void DrawImage(Graphics g, Image image, int x, int y, Color color)
        {
            // A color key with the same low and high color makes only that one color transparent.
            // The image is centred on (x, y).
            ImageAttributes ia1 = new ImageAttributes();
            ia1.SetColorKey(color, color);

            g.DrawImage(image, new Rectangle(x - image.Width / 2, y - image.Height / 2, image.Width, image.Height),
                            0, 0, image.Width, image.Height, GraphicsUnit.Pixel, ia1);
        }
        /// <summary>
        /// 画圆
        /// </summary>
        /// <param name="w">控件宽度</param>
        /// <param name="gskypic">Graphics</param>
        /// <param name="MyPen">画笔</param>
        public void DrawSkyCicle(int w, Graphics gskypic, Pen MyPen)
        {
            //内矩形的边坐标
            //圆心为((Width-1)/2, (Height-1)/2),半径为Width-1)/2
            double k = 0.5 - 1 / (2.0 * Math.Sqrt(2));
            // k = 0.5 - 1/(2√2), about 0.146, puts the ends of the diagonal lines on the outer
            // circle at 45°. For w = 180: r1 = 27, r2 = 153 and r0 = 90.
            int r1 = (int)(w * k) + 1;
            int r2 = w - r1;
            int r0 = w / 2;//r0外部正方形边长，r1内部正方形边宽，r2内部正方形边长
            gskypic.DrawLine(MyPen, r1, r1, r2, r2);
            gskypic.DrawLine(MyPen, r2, r1, r1, r2);

            gskypic.DrawLine(MyPen, 1, r0, w, r0);
            gskypic.DrawLine(MyPen, r0, 1, r0, w);

            DrawCircle(r0, r0, r0 - 1, gskypic, MyPen);
            // Radii w/3 and w/6 match AzinEle2XY's scale for elevations 30 and 60, which the
            // labels show: (90 - 30) * w / 180 = w / 3.
            DrawCircle(r0, r0, w / 3, gskypic, MyPen);
            DrawCircle(r0, r0, w / 6, gskypic, MyPen);

            Pen limitedPen = new Pen(Color.Red);
            limitedPen.DashStyle = DashStyle.Dash;//用红色的虚线表示设定卫星截止角


            // Ring radius is (90 - e) / 90 * r0 - 1; with LimitedElevation 5 and r0 = 90, that is
            // 84 pixels.
            double g = 90 - LimitedElevation;
            g = g / 90.0;

            int r = (int)((g) * r0 - 1);//note:根据仰角计算图上半径

            DrawCircle(w / 2, r0, r, gskypic, limitedPen);
            limitedPen.DashStyle = DashStyle.Solid;//
            g = 90 - Elevation;
            g = g / 90.0;

            r = (int)((g) * r0 - 1);//note:根据仰角计算图上半径

            DrawCircle(r0, r0, r, gskypic, limitedPen);

            limitedPen.Dispose();

            Brush brush = new SolidBrush(Color.Black);
            // Label positions are fixed pixel offsets from the edges and rings, not measured from
            // the font.
            gskypic.DrawString(Resources.SkyPlotNorth, this.Font, brush, (float)(r0 + 2), 2);
            gskypic.DrawString(Resources.SkyPlotEast, this.Font, brush, (float)(w - 10), (float)(r0));
            gskypic.DrawString(Resources.SkyPlotWest, this.Font, brush, 2, (float)(r0));
            gskypic.DrawString(Resources.SkyPlotSouth, this.Font, brush, (float)(r0 + 2), (float)(w - 15));
            gskypic.DrawString(Resources.OutElevation + "30", this.Font, brush, (float)(r0 + w / 3 + 2), (float)(r0));
            gskypic.DrawString(Resources.OutElevation + "60", this.Font, brush, (float)(r0 + w / 6 + 2), (float)(r0));
        }

        /// <summary>
        /// 画卫星图标
        /// </summary>
        /// <param name="g"></param>
        /// <param name="b"></param>
        /// <param name="p"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="r"></param>
        private void DrawFillCircle(Graphics g, Brush b, Pen p, int x, int y, int r, int r2)
        {
            g.FillEllipse(b, x, y, r, r2);
            g.DrawEllipse(p, x, y, r, r2);
        }
        /// <summary>
        /// 画卫星图标
        /// </summary>
        /// <param name="g"></param>
        /// <param name="b"></param>
        /// <param name="p"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="r"></param>
        private void DrawFillRectangle(Graphics g, Brush b, Pen p, int x, int y, int r, int r2)
        {
            g.FillRectangle(b, x, y, r, r2);
            g.DrawRectangle(p, x, y, r, r2);
        }
        /// <summary>
        /// A shared signature lets createImages pick the shape function from an array by i % 3.
        /// </summary>
        private delegate void MyCreateImage(Graphics g, Brush b, Pen p, int x, int y, int z, int z2);

        /// <summary>
        /// 根据卫星状况返回图标索引
        /// </summary>
        /// <param name="sat"></param>
        /// <returns></returns>
        public int GetImageIndexBySatInfo(satellite sat)
        {
            // A nonzero Status is used as the base index as it is. With Status 0, the color row
            // comes from the L1 signal-to-noise ratio by integer division. SNR 45 gives 3 - 24 /
            // 10 = 1, which is index 3 (Lime). SNR 25 or lower gives index 9 (Red), and SNR 51 or
            // higher gives 0 (Green). The PRN range then adds the shape: 0 for the IsViewGPS and
            // IsViewSBAS ranges, 1 for 65 to 96 and 2 for 161 to 197. If that range's switch is
            // off, the result is -1.
            int tmp = (int)sat.Status;
            if (tmp == 0)
            {
                tmp = (Math.Max(0, 3 - Math.Max(0, (sat.SignalToNoiseL1 - 21) / 10))) * 3;
            }
            if ((sat.Prn <= 32 && !IsViewGPS) || ((sat.Prn >= 33 && sat.Prn <= 64) && !this.IsViewSBAS))
            {
                return -1;
            }
            else if (sat.Prn >= 65 && sat.Prn <= 96)
            {
                if (IsViewGlonass) tmp += 1;
                else return -1;
            }
            else if (sat.Prn >= 161 && sat.Prn <= 197)
            {
                if (IsViewBD2) tmp += 2;
                else return -1;
            }
            return tmp;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if(disposing&&components!=null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Name = "ctlSkyPloter";
            this.Size = new Size(188, 180);
            this.ResumeLayout(false);
        }
    }
}
