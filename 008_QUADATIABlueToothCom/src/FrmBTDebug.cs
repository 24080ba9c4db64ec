/*
 * Debug console over a serial port set up elsewhere. A 200 ms timer on the UI thread polls the
 * port and appends any text that has arrived to the receive box, and Send writes the typed line to
 * the port. The form only borrows the port: closing it stops the timer but leaves the port open
 * for its owner.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using QUADATIA.BlueToothCom.Properties;

namespace QUADATIA.BlueToothCom
{
    /// <summary>
    /// 串口调试：显示蓝牙串口收到的文本，并向它发送一行命令。
    /// </summary>
    public class FrmBTDebug : Form
    {
        /// <summary>
        /// Supplied by the caller and never opened or closed in this form.
        /// </summary>
        private SerialPort m_mySerialPort;

        private TextBox txbReceive;
        private TextBox txbSend;
        private Button btnSend;
        private Button btnClose;
        private Timer timerRead;

        public FrmBTDebug(SerialPort port, BlueToothStatus status)
        {
            m_mySerialPort = port;

            txbReceive = new TextBox();
            txbReceive.Location = new System.Drawing.Point(3, 3);
            txbReceive.Size = new System.Drawing.Size(234, 250);
            txbReceive.Multiline = true;
            txbReceive.ScrollBars = ScrollBars.Vertical;
            txbSend = new TextBox();
            txbSend.Location = new System.Drawing.Point(3, 259);
            txbSend.Size = new System.Drawing.Size(234, 23);
            btnSend = new Button();
            btnSend.Location = new System.Drawing.Point(3, 288);
            btnSend.Size = new System.Drawing.Size(114, 26);
            btnSend.Text = "Send";
            btnSend.Click += new EventHandler(btnSend_Click);
            btnClose = new Button();
            btnClose.Location = new System.Drawing.Point(123, 288);
            btnClose.Size = new System.Drawing.Size(114, 26);
            btnClose.Text = Resources.BlueTooth_Close;
            btnClose.Click += new EventHandler(btnClose_Click);
            timerRead = new Timer();
            timerRead.Interval = 200;
            timerRead.Tick += new EventHandler(timerRead_Tick);
            timerRead.Enabled = true;

            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(txbReceive);
            this.Controls.Add(txbSend);
            this.Controls.Add(btnSend);
            this.Controls.Add(btnClose);
            this.Text = Resources.BlueTooth_BT;
        }

        //显示收到的数据
        private void timerRead_Tick(object sender, EventArgs e)
        {
            // Checking IsOpen first keeps a tick from reading BytesToRead on a port that has been
            // closed elsewhere.
            if (m_mySerialPort.IsOpen && m_mySerialPort.BytesToRead > 0)
            {
                txbReceive.Text += m_mySerialPort.ReadExisting();
                // Moving the caret to the end and scrolling to it keeps the newest text in view.
                txbReceive.SelectionStart = txbReceive.Text.Length;
                txbReceive.ScrollToCaret();
            }
        }

        //发送命令
        private void btnSend_Click(object sender, EventArgs e)
        {
            if (m_mySerialPort.IsOpen)
            {
                // WriteLine adds the port's NewLine setting after the text. Nothing is sent while
                // the port is closed.
                m_mySerialPort.WriteLine(txbSend.Text);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // The timer is stopped before closing, so no later tick reads the port for a form that
            // is going away.
            timerRead.Enabled = false;
            Close();
        }
    }
}
