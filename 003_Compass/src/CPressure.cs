/*
 * A control that shows air pressure and height read from a CShc9003 in two disabled, borderless
 * text boxes over an optional skin. The constructor starts a background thread that loops forever.
 * On each pass it reads both values on that thread and hands them to the UI thread through Invoke;
 * a pass takes about 700 ms when the waits inside the loop and in GetHeight are counted. The skin
 * set through SkinImage is cached as a control-sized bitmap and painted in OnPaintBackground with
 * black treated as transparent. Disposal aborts the loop thread before releasing the device
 * wrapper.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.Drawing.Imaging;
using System.ComponentModel;
namespace Compass
{
    public class CPressure:Control,IDisposable
    {
        #region IDisposable 成员
        /// <summary>
        /// Created without polling, so within this class the device is read only by the explicit
        /// calls below.
        /// </summary>
        CShc9003 shc = new CShc9003();
        ImageAttributes atts = new ImageAttributes();
        private Image im = null;
        private Font textFont = new Font("新宋体", 16, FontStyle.Bold);
        private TextBox txtPressure = new TextBox();
        private TextBox txtHeight = new TextBox();
        public CPressure()
        {
            InitializeComponent();
            txtPressure.Location = new Point(50, 85);
            txtPressure.Size = new Size(120, 20);
            txtPressure.BorderStyle = BorderStyle.None;
            txtPressure.Multiline = true;
            txtPressure.Enabled = false;
            txtPressure.Font = new Font("新宋体", 11, FontStyle.Bold);
            txtPressure.TextAlign = HorizontalAlignment.Right;
            txtHeight.Location = new Point(50, 105);
            txtHeight.Size = new Size(120, 20);
            txtHeight.BorderStyle = BorderStyle.None;
            txtHeight.Multiline = true;
            txtHeight.Enabled = false;
            txtHeight.Font = new Font("新宋体", 11, FontStyle.Bold);
            txtHeight.TextAlign = HorizontalAlignment.Right;
            this.Controls.Add(txtPressure);
            this.Controls.Add(txtHeight);
            shc.GetAirPressure();
            th = new Thread(GetPressure);
            th.IsBackground = true;
            th.Start();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        public Image SkinImage
        {
            set
            {
                im = value;
                Init();
            }
        }
        Image gxOnImage;
        Thread th;
        /// <summary>
        /// Written by the loop thread just before the Invoke that reads them, so the UI shows
        /// values from the same pass.
        /// </summary>
        private float pressure;
        float height;
        /// <summary>
        /// Needs the control's final size, because the cached bitmap is built at the current width
        /// and height and OnPaintBackground only stretches it to later sizes.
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
            atts.SetColorKey(Color.Black, Color.Black);
            gxOnImage = new Bitmap(this.Width, this.Height);
            using (Graphics gc = Graphics.FromImage(gxOnImage))
            {
                gc.DrawImage(im, new Rectangle(0, 0, this.Width, this.Height), 0, 0, im.Width, im.Height, GraphicsUnit.Pixel, atts);
            }
        }
        private void GetPressure()
        {
            while (true)
            {
                try
                {
                    // Both reads run on this thread; both text updates run inside one Invoke on the
                    // UI thread. A failing Invoke is swallowed and the loop continues after 500 ms.
                    if (shc != null)
                    {
                        // Raw readings are scaled by the divisors below: a raw pressure of 101325
                        // shows as 1013.25 hPa, and a raw height of 523 shows as 52.3 m. The 100
                        // ms sleep here plus the one inside GetHeight separate the two device
                        // calls.
                        pressure = (float)(shc.GetAirPressure() / 100d);
                        System.Threading.Thread.Sleep(100);
                        height = (float)(shc.GetHeight() / 10d);
                        this.Invoke(new EventHandler(delegate
                        {
                            txtPressure.Text = pressure.ToString("F2") + " hPa";
                            txtHeight.Text = height.ToString("F1") + " m";
                        }));
                    }
                }
                catch { }
                Thread.Sleep(500);
            }
        }
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (gxOnImage != null)
            {
                e.Graphics.DrawImage(gxOnImage, new Rectangle(0, 0, this.Width, this.Height), 0, 0, gxOnImage.Width, gxOnImage.Height, GraphicsUnit.Pixel, atts);
            }
        }
        /// <summary>
        /// Because the class lists IDisposable again, this method, not Component.Dispose, backs
        /// IDisposable.Dispose as well as calls made through a CPressure reference; calls through a
        /// Control reference reach Dispose(bool) directly. It takes ownership of the skin image and
        /// disposes it. It also nulls each field, so the Dispose(true) call that follows skips the
        /// thread and device already released.
        /// </summary>
        public void Dispose()
        {
            if (th != null)
            {
                try
                {
                    th.Abort();
                    th.Join();
                    th = null;
                }
                catch { }
            }
            if (im != null)
            {
                im.Dispose();
                im = null;
            }
            if (shc != null)
            {
                shc.Dispose();
                shc = null;
            }
            if (textFont != null)
            {
                textFont.Dispose();
                textFont = null;
            }
            this.Dispose(true);
        }
        #endregion
        #region IDisposable 成员
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Stops the loop thread and the device wrapper only on explicit disposal; fields already
        /// nulled by Dispose() are skipped.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (th != null)
                {
                    try
                    {
                        th.Abort();
                        th.Join();
                        th = null;
                    }
                    catch { }
                }
                if (shc != null)
                {
                    shc.Dispose();
                    shc = null;
                }
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
