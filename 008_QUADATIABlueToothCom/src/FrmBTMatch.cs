/*
 * Connection dialog for a Bluetooth virtual serial port. The combo box lists the port names the
 * system reports and starts on the caller's current port name. Connect closes the shared
 * SerialPort if it is open, sets the new name, opens the port and passes it to SerialDataPump. It
 * records the outcome in m_BTStatus, which the caller reads through GetBTStatus once the dialog
 * returns.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using QUADATIA.BlueToothCom.Properties;

namespace QUADATIA.BlueToothCom
{
    /// <summary>
    /// 蓝牙配对：选择蓝牙虚拟串口并打开它。The paired instrument or handheld is reached
    /// through the serial port the Bluetooth stack gives it; Connect opens that port on the
    /// caller's SerialPort and reports Connect, Cancel leaves the port and status as they were.
    /// </summary>
    public class FrmBTMatch : Form
    {
        private SerialPort m_mySerialPort;
        /// <summary>
        /// Starts as the status passed in, and only the Connect handler changes it.
        /// </summary>
        private BlueToothStatus m_BTStatus;
        private RangeType m_RangeType = RangeType.Unknown;
        private bool m_bSubBT = false;

        private Label lblPort;
        private ComboBox cmbPort;
        private Button btnConnect;
        private Button btnCancel;

        public FrmBTMatch(SerialPort port, BlueToothStatus status)
        {
            m_mySerialPort = port;
            m_BTStatus = status;

            lblPort = new Label();
            lblPort.Location = new System.Drawing.Point(5, 12);
            lblPort.Size = new System.Drawing.Size(40, 20);
            lblPort.Text = "Port";
            cmbPort = new ComboBox();
            cmbPort.Location = new System.Drawing.Point(48, 9);
            cmbPort.Size = new System.Drawing.Size(185, 22);
            // The box is editable, so a typed name that is not in this list is also tried.
            cmbPort.Items.AddRange(SerialPort.GetPortNames());
            cmbPort.Text = port.PortName;
            btnConnect = new Button();
            btnConnect.Location = new System.Drawing.Point(5, 40);
            btnConnect.Size = new System.Drawing.Size(110, 26);
            btnConnect.Text = Resources.BlueTooth_Connect;
            btnConnect.Click += new EventHandler(btnConnect_Click);
            btnCancel = new Button();
            btnCancel.Location = new System.Drawing.Point(123, 40);
            btnCancel.Size = new System.Drawing.Size(110, 26);
            btnCancel.Text = Resources.BlueTooth_Canncel;
            btnCancel.Click += new EventHandler(btnCancel_Click);

            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ClientSize = new System.Drawing.Size(240, 76);
            this.Controls.Add(lblPort);
            this.Controls.Add(cmbPort);
            this.Controls.Add(btnConnect);
            this.Controls.Add(btnCancel);
            this.Text = Resources.BlueTooth_Match;
        }

        //连接：打开蓝牙串口
        private void btnConnect_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_mySerialPort.IsOpen)
                {
                    // PortName cannot be changed on an open SerialPort, so the port is closed
                    // first.
                    m_mySerialPort.Close();
                }
                m_mySerialPort.PortName = cmbPort.Text;
                m_mySerialPort.Open();
                // Started only after Open has succeeded.
                SerialDataPump.Start(m_mySerialPort);
                m_BTStatus = BlueToothStatus.Connect;
                // Setting DialogResult ends a modal ShowDialog with OK, and Close also ends a form
                // shown without ShowDialog.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception)
            {
                // Any failure, whether a bad or busy port name or an error in the open itself,
                // keeps the form open for another try with status Close.
                m_BTStatus = BlueToothStatus.Close;
                MessageBox.Show(Resources.BlueTooth_FailOpen, Resources.BlueTooth_Remind);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// 测距仪类型
        /// </summary>
        public RangeType SetRangeType
        {
            set
            {
                m_RangeType = value;
            }
        }

        /// <summary>
        /// 是否作为从设备（接收文件的一方等待对方连接）
        /// </summary>
        public bool IsSubBT
        {
            set
            {
                m_bSubBT = value;
            }
        }

        /// <summary>
        /// Read after the dialog closes to learn whether the connection succeeded.
        /// </summary>
        public BlueToothStatus GetBTStatus
        {
            get
            {
                return m_BTStatus;
            }
        }
    }
}
