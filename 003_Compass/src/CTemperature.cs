/*
 * A control that shows a temperature from a CShc9003 in one disabled, borderless text box over an
 * optional skin painted with black keyed out. A background thread started in the constructor wakes
 * every two seconds and uses Invoke, so the device read and the text update both run on the UI
 * thread. Disposal aborts that thread before releasing the device wrapper, and the skin image
 * passed in is disposed with the control.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.Drawing.Imaging;
using System.ComponentModel;

namespace Compass
{
    public class CTemperature:Control,IDisposable
    {
        #region IDisposable 成员
        CShc9003 shc = new CShc9003();
        ImageAttributes atts = new ImageAttributes();
        private Image im = null;
        private Font textFont = new Font("新宋体", 16, FontStyle.Bold);
        private TextBox txtTemperature = new TextBox();
        public CTemperature()
        {
            InitializeComponent();
            txtTemperature.Location = new Point(80, 95);
            txtTemperature.Size = new Size(60, 25);
            txtTemperature.BorderStyle = BorderStyle.None;
            txtTemperature.Multiline = true;
            txtTemperature.Enabled = false;
            txtTemperature.Font = new Font("新宋体", 16, FontStyle.Bold);
            txtTemperature.TextAlign = HorizontalAlignment.Right;
            this.Controls.Add(txtTemperature);
            th = new Thread(GetTemperature);
            th.IsBackground = true;
            th.Start();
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
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        /// <summary>
        /// Written and read only inside the UI-thread delegate in GetTemperature.
        /// </summary>
        private double temperature;
        /// <summary>
        /// Builds the cached skin bitmap at the control's current size; OnPaintBackground stretches
        /// it to the current size and keys out black again.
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
        /// <summary>
        /// Invoke throws until the control's handle exists; the exception is swallowed and the next
        /// attempt comes two seconds later. The raw reading is divided by 10 and then reduced by 7,
        /// so a raw 285 shows as 21.5, with no unit appended.
        /// </summary>
        private void GetTemperature()
        {
            while (true)
            {
                try
                {
                    this.Invoke(new EventHandler(delegate
                    {
                        if (shc != null)
                        {
                            temperature = (double)shc.GetTemperature() / 10;
                            temperature -= 7;
                            txtTemperature.Text = temperature.ToString("F1");
                        }
                    }));
                }
                catch { }
                Thread.Sleep(2000);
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
        /// Backs IDisposable.Dispose because the class lists the interface again; a Control-typed
        /// call goes to Dispose(bool) instead. Fields are nulled as they are released, so the
        /// Dispose(true) call at the end skips the thread and device.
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
        /// The thread and device are released only when disposing; the finalizer path touches
        /// neither.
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
