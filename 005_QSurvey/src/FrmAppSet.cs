/*
 * Queries a device over its own serial port for a pair of values, shows them, and writes back the
 * one the user picks. The constructor sends two commands on the GPS link, closes it and opens
 * device at 19200 baud; Exit closes device and reopens the GPS, and picClose, btnOK and btnCancel
 * each call it. Replies build up in myData on the serial thread and, while getApp is set,
 * TransDataApp parses them on the UI thread.
 */
namespace QSurvey
{
    using GpsCommon;
    using QSurvey.Properties;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO.Ports;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using QUADATIA.CommunicationLibrary;

    public class FrmAppSet : Form
    {
        private Button btnGetApp;
        private Button btnSetApp;
        private ComboBox cboApp1;
        private IContainer components;
        // COM1 unless the model names another: the port a SerialPort opens by default on Windows
        // (on Mono it is /dev/ttyS0).
        public SerialPort device = new SerialPort("COM1");
        /// <summary>
        /// Fields 1 and 2 of the parsed reply, also listed in cboApp1.
        /// </summary>
        private string[] getAppMode = new string[2];
        /// <summary>
        /// Raised by btnGetApp and cleared once TransDataApp finds a reply; while false, received
        /// data is stored but not parsed.
        /// </summary>
        private bool getApp;
        private Label label1;
        private Label label2;
        private Label labApp;
        private string myData = string.Empty;
        private PictureBox picClose;
        private TextBox txtSplit;

        public FrmAppSet()
        {
            this.InitializeComponent();
            GpsOperate.Instance.Gps.Comm.WriteLine("$PQWM3,001,1,1,19200*63");
            GpsOperate.Instance.Gps.Comm.WriteLine("$PQWM3,FF*54");
            GpsOperate.Instance.CloseGPS();
            if (this.device.IsOpen)
            {
                this.device.Close();
            }
            // COM4 for eGeoGPS3 and eGeoCDMA, COM5 for ePadGPS2; other models keep the port the
            // field was created with.
            if ((CGbParas.m_QType == QType.eGeoGPS3) || (CGbParas.m_QType == QType.eGeoCDMA))
            {
                this.device.PortName = "COM4";
            }
            else if (CGbParas.m_QType == QType.ePadGPS2)
            {
                this.device.PortName = "COM5";
            }
            // 0x4b00 is 19200.
            this.device.BaudRate = 0x4b00;
            this.device.Open();
            SerialDataPump.Start(this.device);
            this.device.NewLine = "\r\n";
            if (this.device.IsOpen)
            {
                this.device.DataReceived += new SerialDataReceivedEventHandler(this.device_OnComm);
            }
            this.picClose.Image = Resources.cancel;
            new CHotKey(this, true).HotKeyMap.Add(Keys.Escape, new EventHandler(this.picClose_Click));
        }

        private void btnGetApp_Click(object sender, EventArgs e)
        {
            if (this.device.IsOpen)
            {
                this.device.WriteLine("$#AMODER*2A");
                this.getApp = true;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Exit();
            base.DialogResult = DialogResult.OK;
        }

        private void btnSetApp_Click(object sender, EventArgs e)
        {
            // Sends only a non-empty choice that differs from the value labApp shows.
            if ((this.cboApp1.Text != string.Empty) && (this.cboApp1.Text != this.labApp.Text))
            {
                this.device.WriteLine("$#AMODEW," + this.cboApp1.Text + ",0*32");
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Exit();
            base.DialogResult = DialogResult.Cancel;
        }

        private void device_OnComm(object sender, SerialDataReceivedEventArgs e)
        {
            // DataReceived runs on a worker thread; the 200 ms pause lets more of a reply arrive
            // before it is read.
            Thread.Sleep(200);
            try
            {
                int bytesToRead = this.device.BytesToRead;
                if (bytesToRead >= 0)
                {
                    byte[] buffer = new byte[bytesToRead];
                    this.device.Read(buffer, 0, bytesToRead);
                    this.myData = this.myData + Encoding.ASCII.GetString(buffer, 0, buffer.Length);
                    // Controls may only be touched on the UI thread, so parsing goes through
                    // Invoke, which blocks until it is done; errors are swallowed by the catch.
                    base.Invoke(new System.EventHandler((object Sender, EventArgs eve) => {
                            if (this.getApp) this.TransDataApp(myData);
                        }));
                }
            }
            catch
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void Exit()
        {
            if (this.device.IsOpen)
            {
                this.device.DataReceived -= new SerialDataReceivedEventHandler(this.device_OnComm);
                // After unhooking, messages are pumped for 500 ms before Close so Invoke calls
                // already queued by device_OnComm can finish.
                long tickCount = Environment.TickCount;
                while ((Environment.TickCount - tickCount) < 500L)
                {
                    Application.DoEvents();
                }
                this.device.Close();
            }
            // Reopens the GPS that the constructor closed, even when device was never open.
            GpsOperate.Instance.InitGPS(ref CGbParas.m_QType);
            GpsOperate.Instance.OpenGps();
        }

        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(FrmAppSet));
            this.label1 = new Label();
            this.txtSplit = new TextBox();
            this.btnGetApp = new Button();
            this.labApp = new Label();
            this.cboApp1 = new ComboBox();
            this.btnSetApp = new Button();
            this.picClose = new PictureBox();
            this.label2 = new Label();
            base.SuspendLayout();
            manager.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            manager.ApplyResources(this.txtSplit, "txtSplit");
            this.txtSplit.BackColor = Color.Gray;
            this.txtSplit.BorderStyle = BorderStyle.None;
            this.txtSplit.Name = "txtSplit";
            manager.ApplyResources(this.btnGetApp, "btnGetApp");
            this.btnGetApp.Name = "btnGetApp";
            this.btnGetApp.Click += new EventHandler(this.btnGetApp_Click);
            manager.ApplyResources(this.labApp, "labApp");
            this.labApp.Name = "labApp";
            manager.ApplyResources(this.cboApp1, "cboApp1");
            this.cboApp1.Name = "cboApp1";
            manager.ApplyResources(this.btnSetApp, "btnSetApp");
            this.btnSetApp.Name = "btnSetApp";
            this.btnSetApp.Click += new EventHandler(this.btnSetApp_Click);
            manager.ApplyResources(this.picClose, "picClose");
            this.picClose.Name = "picClose";
            this.picClose.Click += new EventHandler(this.picClose_Click);
            manager.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            manager.ApplyResources(this, "$this");
            this.BackColor = Color.FromArgb(0x80, 0xc0, 0xff);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.picClose);
            base.Controls.Add(this.cboApp1);
            base.Controls.Add(this.labApp);
            base.Controls.Add(this.btnSetApp);
            base.Controls.Add(this.btnGetApp);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.txtSplit);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Name = "FrmAppSet";
            base.ResumeLayout(false);
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            this.Exit();
            base.Close();
        }

        private void TransDataApp(string appMode)
        {
            try
            {
                // One piece per sentence, newest first: "$#AMODER,X,Y,Z\r\n" gives "\n",
                // "#AMODER,X,Y,Z", ""; the first is too short, so the second yields X and Y.
                string[] array = appMode.Split(new char[] { '$', '\r' });
                Array.Reverse(array, 0, array.Length);
                // The check covers the whole buffer, so the piece taken is simply the newest one
                // longer than 6 characters containing a comma.
                if (appMode.IndexOf("#AMODER") >= 0)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        if (((array[i] != string.Empty) && (array[i].Length > 6)) && (array[i].IndexOf(",") >= 0))
                        {
                            string str = array[i];
                            // A piece with fewer than three fields throws at field 2, after labApp
                            // is set; the catch ends the call and getApp stays raised.
                            string[] strArray2 = str.Split(new char[] { ',' });
                            this.labApp.Text = strArray2[1];
                            this.getAppMode[0] = strArray2[1];
                            this.getAppMode[1] = strArray2[2];
                            this.cboApp1.Items.Clear();
                            this.cboApp1.Items.Add(this.getAppMode[0]);
                            this.cboApp1.Items.Add(this.getAppMode[1]);
                            this.getApp = false;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
