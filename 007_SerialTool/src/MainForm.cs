/*
 * A Windows Forms serial terminal that opens a port, shows incoming bytes as hex or ASCII text,
 * and sends either typed text or a framed binary packet built from comma-separated hex pairs.
 * Bytes arrive on the SerialPort event thread, are read there, and are handed to the UI thread
 * through Invoke. The listening and closing flags coordinate that callback with every path that
 * closes the port. A test pane builds a repeated character pattern and can send it on a timer,
 * while running RX and TX counters track traffic. On Windows CE, extra P/Invoke calls toggle the
 * input panel and inject a periodic keyboard event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;

using System.Runtime.InteropServices;
using System.Security.Permissions;
namespace SerialTool
{
	public class MainForm : System.Windows.Forms.Form
	{
      private System.ComponentModel.IContainer components;
      private System.Windows.Forms.TextBox rxText;
      private System.IO.Ports.SerialPort serial;
      private System.Windows.Forms.Panel panel2;
      private System.Windows.Forms.Panel panel1;
      private System.Windows.Forms.RadioButton rxStyleAscii;
      private System.Windows.Forms.RadioButton rxStyleHex;
      private System.Windows.Forms.ComboBox portCombo;
      private System.Windows.Forms.ComboBox baudRateCombo;
      private System.Windows.Forms.Label label1;
      private System.Windows.Forms.Label label2;
      private System.Windows.Forms.Label label4;
      private System.Windows.Forms.Panel panel3;
      private System.Windows.Forms.ComboBox txText;
      private System.Windows.Forms.Panel panel5;
      private System.Windows.Forms.Panel panel4;
      private System.Windows.Forms.Button QuitBtn;
      private System.Windows.Forms.Button SendBtn;
      private System.Windows.Forms.Button ConnectBtn;
      private System.Windows.Forms.CheckBox crlfCheckBox;
      private System.Windows.Forms.Label label3;
      private System.Windows.Forms.RadioButton radioBoard;
      private System.Windows.Forms.RadioButton radioQUADATIA;
      private System.Windows.Forms.Button buttonShowIM;
      private System.Windows.Forms.Timer timer1;
      private System.Windows.Forms.Button btn_add_data;
      private System.Windows.Forms.Button btn_sub_data;
      private System.Windows.Forms.CheckBox checkAutosend;
      private System.Windows.Forms.TextBox txInterval;
      private System.Windows.Forms.TextBox txSendcount;
      private System.Windows.Forms.Button btn_add_interval;
      private System.Windows.Forms.Button btn_sub_interval;
      private System.Windows.Forms.Button buttonSendtest;
      private System.Windows.Forms.Button buttonRule;
      private System.Windows.Forms.ContextMenu contextMenu1;
      private System.Windows.Forms.MenuItem mi_wordlow;
      private System.Windows.Forms.MenuItem mi_wordup;
      private System.Windows.Forms.MenuItem mi_number;
      private System.Windows.Forms.MenuItem mi_symbol;
      private System.Windows.Forms.Timer timer2;
      private System.Windows.Forms.Button buttonCls;
      private System.Windows.Forms.Panel panel6;
      private System.Windows.Forms.Button buttonReset;
      private System.Windows.Forms.Label lbRxCount;
      private System.Windows.Forms.Label label5;
      private System.Windows.Forms.Label lbTxCount;
      private System.Windows.Forms.Label label6;
      /// <summary>
      /// listening is set while the receive callback runs. closing tells that callback to stay out
      /// of the port during a disconnect, Quit or the form's closing.
      /// </summary>
      bool listening = false;
      bool closing = false;
      /// <summary>
      /// Total bytes received since the last reset; only changed inside the Invoke block, so only
      /// on the UI thread.
      /// </summary>
      long i64RxCount;

      /// <summary>
      /// Reused for every hex conversion and emptied after each use, so text never carries over
      /// between reads.
      /// </summary>
      System.Text.StringBuilder hex_builder = new System.Text.StringBuilder();
        /// <summary>
        /// The test pattern that Send Test writes; rebuilt by update_send_template whenever repeat
        /// or a rule item changes.
        /// </summary>
        String sendtemplate = String.Empty;
        /// <summary>
        /// How many copies of the pattern block go into sendtemplate, kept between 1 and 14000 by
        /// the +/- buttons.
        /// </summary>
        int repeat = 1;
		public MainForm()
		{
         InitializeComponent();
		}

      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Builds the layout and wires every event handler; the serial port defaults set here (19200
      /// baud, 200 ms timeouts, RTS on) apply until Connect overrides the name and baud rate.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         this.rxText = new System.Windows.Forms.TextBox();
         this.serial = new System.IO.Ports.SerialPort(this.components);
         this.panel2 = new System.Windows.Forms.Panel();
         this.buttonShowIM = new System.Windows.Forms.Button();
         this.panel1 = new System.Windows.Forms.Panel();
         this.rxStyleAscii = new System.Windows.Forms.RadioButton();
         this.rxStyleHex = new System.Windows.Forms.RadioButton();
         this.portCombo = new System.Windows.Forms.ComboBox();
         this.baudRateCombo = new System.Windows.Forms.ComboBox();
         this.label1 = new System.Windows.Forms.Label();
         this.label2 = new System.Windows.Forms.Label();
         this.label4 = new System.Windows.Forms.Label();
         this.panel3 = new System.Windows.Forms.Panel();
         this.panel6 = new System.Windows.Forms.Panel();
         this.buttonReset = new System.Windows.Forms.Button();
         this.lbRxCount = new System.Windows.Forms.Label();
         this.label5 = new System.Windows.Forms.Label();
         this.buttonSendtest = new System.Windows.Forms.Button();
         this.buttonRule = new System.Windows.Forms.Button();
         this.checkAutosend = new System.Windows.Forms.CheckBox();
         this.btn_sub_data = new System.Windows.Forms.Button();
         this.txInterval = new System.Windows.Forms.TextBox();
         this.btn_sub_interval = new System.Windows.Forms.Button();
         this.txSendcount = new System.Windows.Forms.TextBox();
         this.btn_add_data = new System.Windows.Forms.Button();
         this.btn_add_interval = new System.Windows.Forms.Button();
         this.panel4 = new System.Windows.Forms.Panel();
         this.buttonCls = new System.Windows.Forms.Button();
         this.SendBtn = new System.Windows.Forms.Button();
         this.QuitBtn = new System.Windows.Forms.Button();
         this.ConnectBtn = new System.Windows.Forms.Button();
         this.txText = new System.Windows.Forms.ComboBox();
         this.panel5 = new System.Windows.Forms.Panel();
         this.crlfCheckBox = new System.Windows.Forms.CheckBox();
         this.label3 = new System.Windows.Forms.Label();
         this.radioBoard = new System.Windows.Forms.RadioButton();
         this.radioQUADATIA = new System.Windows.Forms.RadioButton();
         this.timer1 = new System.Windows.Forms.Timer();
         this.contextMenu1 = new System.Windows.Forms.ContextMenu();
         this.mi_wordlow = new System.Windows.Forms.MenuItem();
         this.mi_wordup = new System.Windows.Forms.MenuItem();
         this.mi_number = new System.Windows.Forms.MenuItem();
         this.mi_symbol = new System.Windows.Forms.MenuItem();
         this.timer2 = new System.Windows.Forms.Timer();
         this.label6 = new System.Windows.Forms.Label();
         this.lbTxCount = new System.Windows.Forms.Label();
         this.panel2.SuspendLayout();
         this.panel1.SuspendLayout();
         this.panel3.SuspendLayout();
         this.panel6.SuspendLayout();
         this.panel4.SuspendLayout();
         this.panel5.SuspendLayout();
         this.SuspendLayout();
         // 
         // rxText
         // 
         this.rxText.Dock = System.Windows.Forms.DockStyle.Fill;
         this.rxText.Location = new System.Drawing.Point(0, 132);
         this.rxText.Multiline = true;
         this.rxText.Name = "rxText";
         this.rxText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
         this.rxText.Size = new System.Drawing.Size(240, 90);
         this.rxText.TabIndex = 5;
         // 
         // serial
         // 
         this.serial.BaudRate = 19200;
         this.serial.ReadTimeout = 200;
         this.serial.RtsEnable = true;
         this.serial.WriteTimeout = 200;
         this.serial.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(this.serial_DataReceived);
         // 
         // panel2
         // 
         this.panel2.Controls.Add(this.buttonShowIM);
         this.panel2.Controls.Add(this.panel1);
         this.panel2.Controls.Add(this.portCombo);
         this.panel2.Controls.Add(this.baudRateCombo);
         this.panel2.Controls.Add(this.label1);
         this.panel2.Controls.Add(this.label2);
         this.panel2.Controls.Add(this.label4);
         this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
         this.panel2.Location = new System.Drawing.Point(0, 0);
         this.panel2.Name = "panel2";
         this.panel2.Size = new System.Drawing.Size(240, 49);
         // 
         // buttonShowIM
         // 
         this.buttonShowIM.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
         this.buttonShowIM.Location = new System.Drawing.Point(80, 26);
         this.buttonShowIM.Name = "buttonShowIM";
         this.buttonShowIM.Size = new System.Drawing.Size(34, 20);
         this.buttonShowIM.TabIndex = 34;
         this.buttonShowIM.Text = "IM";
         this.buttonShowIM.Click += new System.EventHandler(this.buttonShowIM_Click);
         // 
         // panel1
         // 
         this.panel1.Controls.Add(this.rxStyleAscii);
         this.panel1.Controls.Add(this.rxStyleHex);
         this.panel1.Location = new System.Drawing.Point(117, 25);
         this.panel1.Name = "panel1";
         this.panel1.Size = new System.Drawing.Size(123, 20);
         // 
         // rxStyleAscii
         // 
         this.rxStyleAscii.Location = new System.Drawing.Point(7, 3);
         this.rxStyleAscii.Name = "rxStyleAscii";
         this.rxStyleAscii.Size = new System.Drawing.Size(54, 17);
         this.rxStyleAscii.TabIndex = 13;
         this.rxStyleAscii.TabStop = false;
         this.rxStyleAscii.Text = "ASCII";
         // 
         // rxStyleHex
         // 
         this.rxStyleHex.Checked = true;
         this.rxStyleHex.Location = new System.Drawing.Point(70, 3);
         this.rxStyleHex.Name = "rxStyleHex";
         this.rxStyleHex.Size = new System.Drawing.Size(45, 17);
         this.rxStyleHex.TabIndex = 12;
         this.rxStyleHex.Text = "Hex";
         // 
         // portCombo
         // 
         this.portCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
         this.portCombo.Location = new System.Drawing.Point(35, 2);
         this.portCombo.Name = "portCombo";
         this.portCombo.Size = new System.Drawing.Size(61, 23);
         this.portCombo.TabIndex = 8;
         this.portCombo.Text = "COM1";
         // 
         // baudRateCombo
         // 
         this.baudRateCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
         this.baudRateCombo.Items.Add("115200");
         this.baudRateCombo.Items.Add("57600");
         this.baudRateCombo.Items.Add("38400");
         this.baudRateCombo.Items.Add("19200");
         this.baudRateCombo.Items.Add("9600");
         this.baudRateCombo.Items.Add("4800");
         this.baudRateCombo.Location = new System.Drawing.Point(175, 1);
         this.baudRateCombo.Name = "baudRateCombo";
         this.baudRateCombo.Size = new System.Drawing.Size(63, 23);
         this.baudRateCombo.TabIndex = 7;
         this.baudRateCombo.Text = "19200";
         // 
         // label1
         // 
         this.label1.Location = new System.Drawing.Point(0, 5);
         this.label1.Name = "label1";
         this.label1.Size = new System.Drawing.Size(39, 17);
         this.label1.Text = "Port";
         // 
         // label2
         // 
         this.label2.Location = new System.Drawing.Point(0, 26);
         this.label2.Name = "label2";
         this.label2.Size = new System.Drawing.Size(86, 21);
         this.label2.Text = "Receive Mode";
         // 
         // label4
         // 
         this.label4.Location = new System.Drawing.Point(117, 5);
         this.label4.Name = "label4";
         this.label4.Size = new System.Drawing.Size(79, 16);
         this.label4.Text = "BaudRate";
         // 
         // panel3
         // 
         this.panel3.Controls.Add(this.rxText);
         this.panel3.Controls.Add(this.panel6);
         this.panel3.Controls.Add(this.panel4);
         this.panel3.Controls.Add(this.txText);
         this.panel3.Controls.Add(this.panel5);
         this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
         this.panel3.Location = new System.Drawing.Point(0, 49);
         this.panel3.Name = "panel3";
         this.panel3.Size = new System.Drawing.Size(240, 222);
         // 
         // panel6
         // 
         this.panel6.Controls.Add(this.buttonReset);
         this.panel6.Controls.Add(this.lbTxCount);
         this.panel6.Controls.Add(this.label6);
         this.panel6.Controls.Add(this.lbRxCount);
         this.panel6.Controls.Add(this.label5);
         this.panel6.Controls.Add(this.buttonSendtest);
         this.panel6.Controls.Add(this.buttonRule);
         this.panel6.Controls.Add(this.checkAutosend);
         this.panel6.Controls.Add(this.btn_sub_data);
         this.panel6.Controls.Add(this.txInterval);
         this.panel6.Controls.Add(this.btn_sub_interval);
         this.panel6.Controls.Add(this.txSendcount);
         this.panel6.Controls.Add(this.btn_add_data);
         this.panel6.Controls.Add(this.btn_add_interval);
         this.panel6.Dock = System.Windows.Forms.DockStyle.Top;
         this.panel6.Location = new System.Drawing.Point(0, 66);
         this.panel6.Name = "panel6";
         this.panel6.Size = new System.Drawing.Size(240, 66);
         // 
         // buttonReset
         // 
         this.buttonReset.Location = new System.Drawing.Point(160, 45);
         this.buttonReset.Name = "buttonReset";
         this.buttonReset.Size = new System.Drawing.Size(80, 20);
         this.buttonReset.TabIndex = 42;
         this.buttonReset.Text = "Reset";
         this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
         // 
         // lbRxCount
         // 
         this.lbRxCount.Location = new System.Drawing.Point(30, 45);
         this.lbRxCount.Name = "lbRxCount";
         this.lbRxCount.Size = new System.Drawing.Size(51, 20);
         this.lbRxCount.Text = "0";
         // 
         // label5
         // 
         this.label5.Location = new System.Drawing.Point(0, 45);
         this.label5.Name = "label5";
         this.label5.Size = new System.Drawing.Size(26, 20);
         this.label5.Text = "RX:";
         // 
         // buttonSendtest
         // 
         this.buttonSendtest.Enabled = false;
         this.buttonSendtest.Location = new System.Drawing.Point(160, 0);
         this.buttonSendtest.Name = "buttonSendtest";
         this.buttonSendtest.Size = new System.Drawing.Size(80, 46);
         this.buttonSendtest.TabIndex = 38;
         this.buttonSendtest.Text = "Send Test";
         this.buttonSendtest.Click += new System.EventHandler(this.buttonSendtest_Click);
         // 
         // buttonRule
         // 
         this.buttonRule.Location = new System.Drawing.Point(0, 0);
         this.buttonRule.Name = "buttonRule";
         this.buttonRule.Size = new System.Drawing.Size(60, 24);
         this.buttonRule.TabIndex = 39;
         this.buttonRule.Text = "Rules...";
         this.buttonRule.Click += new System.EventHandler(this.buttonRule_Click);
         // 
         // checkAutosend
         // 
         this.checkAutosend.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
         this.checkAutosend.Location = new System.Drawing.Point(3, 25);
         this.checkAutosend.Name = "checkAutosend";
         this.checkAutosend.Size = new System.Drawing.Size(56, 20);
         this.checkAutosend.TabIndex = 37;
         this.checkAutosend.Text = "Auto";
         this.checkAutosend.CheckStateChanged += new System.EventHandler(this.checkAutosend_CheckStateChanged);
         // 
         // btn_sub_data
         // 
         this.btn_sub_data.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
         this.btn_sub_data.Location = new System.Drawing.Point(139, 0);
         this.btn_sub_data.Name = "btn_sub_data";
         this.btn_sub_data.Size = new System.Drawing.Size(21, 24);
         this.btn_sub_data.TabIndex = 35;
         this.btn_sub_data.Text = "-";
         this.btn_sub_data.Click += new System.EventHandler(this.btn_sub_data_Click);
         // 
         // txInterval
         // 
         this.txInterval.Location = new System.Drawing.Point(81, 23);
         this.txInterval.Name = "txInterval";
         this.txInterval.ReadOnly = true;
         this.txInterval.Size = new System.Drawing.Size(59, 23);
         this.txInterval.TabIndex = 36;
         this.txInterval.Text = "500ms";
         // 
         // btn_sub_interval
         // 
         this.btn_sub_interval.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
         this.btn_sub_interval.Location = new System.Drawing.Point(139, 23);
         this.btn_sub_interval.Name = "btn_sub_interval";
         this.btn_sub_interval.Size = new System.Drawing.Size(21, 23);
         this.btn_sub_interval.TabIndex = 35;
         this.btn_sub_interval.Text = "-";
         this.btn_sub_interval.Click += new System.EventHandler(this.btn_sub_interval_Click);
         // 
         // txSendcount
         // 
         this.txSendcount.Location = new System.Drawing.Point(81, 0);
         this.txSendcount.Name = "txSendcount";
         this.txSendcount.ReadOnly = true;
         this.txSendcount.Size = new System.Drawing.Size(59, 23);
         this.txSendcount.TabIndex = 36;
         this.txSendcount.Text = "0Byte";
         // 
         // btn_add_data
         // 
         this.btn_add_data.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
         this.btn_add_data.Location = new System.Drawing.Point(60, 0);
         this.btn_add_data.Name = "btn_add_data";
         this.btn_add_data.Size = new System.Drawing.Size(21, 24);
         this.btn_add_data.TabIndex = 35;
         this.btn_add_data.Text = "+";
         this.btn_add_data.Click += new System.EventHandler(this.btn_add_data_Click);
         // 
         // btn_add_interval
         // 
         this.btn_add_interval.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
         this.btn_add_interval.Location = new System.Drawing.Point(59, 23);
         this.btn_add_interval.Name = "btn_add_interval";
         this.btn_add_interval.Size = new System.Drawing.Size(22, 23);
         this.btn_add_interval.TabIndex = 35;
         this.btn_add_interval.Text = "+";
         this.btn_add_interval.Click += new System.EventHandler(this.btn_add_interval_Click);
         // 
         // panel4
         // 
         this.panel4.Controls.Add(this.buttonCls);
         this.panel4.Controls.Add(this.SendBtn);
         this.panel4.Controls.Add(this.QuitBtn);
         this.panel4.Controls.Add(this.ConnectBtn);
         this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
         this.panel4.Location = new System.Drawing.Point(0, 40);
         this.panel4.Name = "panel4";
         this.panel4.Size = new System.Drawing.Size(240, 26);
         // 
         // buttonCls
         // 
         this.buttonCls.Location = new System.Drawing.Point(120, 2);
         this.buttonCls.Name = "buttonCls";
         this.buttonCls.Size = new System.Drawing.Size(60, 24);
         this.buttonCls.TabIndex = 32;
         this.buttonCls.Text = "Clr";
         this.buttonCls.Click += new System.EventHandler(this.buttonCls_Click);
         // 
         // SendBtn
         // 
         this.SendBtn.Enabled = false;
         this.SendBtn.Location = new System.Drawing.Point(60, 2);
         this.SendBtn.Name = "SendBtn";
         this.SendBtn.Size = new System.Drawing.Size(60, 24);
         this.SendBtn.TabIndex = 32;
         this.SendBtn.Text = "Send";
         this.SendBtn.Click += new System.EventHandler(this.SendBtn_Click);
         // 
         // QuitBtn
         // 
         this.QuitBtn.Location = new System.Drawing.Point(180, 2);
         this.QuitBtn.Name = "QuitBtn";
         this.QuitBtn.Size = new System.Drawing.Size(60, 24);
         this.QuitBtn.TabIndex = 31;
         this.QuitBtn.Text = "Quit";
         this.QuitBtn.Click += new System.EventHandler(this.QuitBtn_Click);
         // 
         // ConnectBtn
         // 
         this.ConnectBtn.Location = new System.Drawing.Point(0, 2);
         this.ConnectBtn.Name = "ConnectBtn";
         this.ConnectBtn.Size = new System.Drawing.Size(60, 24);
         this.ConnectBtn.TabIndex = 33;
         this.ConnectBtn.Text = "Connect";
         this.ConnectBtn.Click += new System.EventHandler(this.ConnectBtn_Click);
         // 
         // txText
         // 
         this.txText.Dock = System.Windows.Forms.DockStyle.Top;
         this.txText.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
         this.txText.Items.Add("Br1000");
         this.txText.Items.Add("Br2000");
         this.txText.Items.Add("Br5000");
         this.txText.Items.Add("Br9600");
         this.txText.Items.Add("Br0");
         this.txText.Items.Add("Br19200");
         this.txText.Items.Add("cls");
         this.txText.Items.Add("Br38400");
         this.txText.Items.Add("Br");
         this.txText.Items.Add("Br57600");
         this.txText.Location = new System.Drawing.Point(0, 17);
         this.txText.Name = "txText";
         this.txText.Size = new System.Drawing.Size(240, 23);
         this.txText.TabIndex = 32;
         // 
         // panel5
         // 
         this.panel5.Controls.Add(this.crlfCheckBox);
         this.panel5.Controls.Add(this.label3);
         this.panel5.Controls.Add(this.radioBoard);
         this.panel5.Controls.Add(this.radioQUADATIA);
         this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
         this.panel5.Location = new System.Drawing.Point(0, 0);
         this.panel5.Name = "panel5";
         this.panel5.Size = new System.Drawing.Size(240, 17);
         // 
         // crlfCheckBox
         // 
         this.crlfCheckBox.Checked = true;
         this.crlfCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
         this.crlfCheckBox.Location = new System.Drawing.Point(70, 1);
         this.crlfCheckBox.Name = "crlfCheckBox";
         this.crlfCheckBox.Size = new System.Drawing.Size(60, 17);
         this.crlfCheckBox.TabIndex = 35;
         this.crlfCheckBox.Text = "CR/LF";
         // 
         // label3
         // 
         this.label3.Location = new System.Drawing.Point(5, 1);
         this.label3.Name = "label3";
         this.label3.Size = new System.Drawing.Size(68, 14);
         this.label3.Text = "Send Mode";
         // 
         // radioBoard
         // 
         this.radioBoard.Checked = true;
         this.radioBoard.Location = new System.Drawing.Point(182, 2);
         this.radioBoard.Name = "radioBoard";
         this.radioBoard.Size = new System.Drawing.Size(54, 16);
         this.radioBoard.TabIndex = 38;
         this.radioBoard.Text = "Board";
         // 
         // radioQUADATIA
         // 
         this.radioQUADATIA.Location = new System.Drawing.Point(131, 2);
         this.radioQUADATIA.Name = "radioQUADATIA";
         this.radioQUADATIA.Size = new System.Drawing.Size(54, 16);
         this.radioQUADATIA.TabIndex = 37;
         this.radioQUADATIA.TabStop = false;
         this.radioQUADATIA.Text = "QUADATIA";
         // 
         // timer1
         // 
         this.timer1.Enabled = true;
         this.timer1.Interval = 5000;
         this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
         // 
         // contextMenu1
         // 
         this.contextMenu1.MenuItems.Add(this.mi_wordlow);
         this.contextMenu1.MenuItems.Add(this.mi_wordup);
         this.contextMenu1.MenuItems.Add(this.mi_number);
         this.contextMenu1.MenuItems.Add(this.mi_symbol);
         // 
         // mi_wordlow
         // 
         this.mi_wordlow.Checked = true;
         this.mi_wordlow.Text = "a-z";
         this.mi_wordlow.Click += new System.EventHandler(this.menuitem_sendrule_clicked);
         // 
         // mi_wordup
         // 
         this.mi_wordup.Checked = true;
         this.mi_wordup.Text = "A-Z";
         this.mi_wordup.Click += new System.EventHandler(this.menuitem_sendrule_clicked);
         // 
         // mi_number
         // 
         this.mi_number.Checked = true;
         this.mi_number.Text = "0-9";
         this.mi_number.Click += new System.EventHandler(this.menuitem_sendrule_clicked);
         // 
         // mi_symbol
         // 
         this.mi_symbol.Checked = true;
         this.mi_symbol.Text = "!-/";
         this.mi_symbol.Click += new System.EventHandler(this.menuitem_sendrule_clicked);
         // 
         // timer2
         // 
         this.timer2.Interval = 500;
         this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
         // 
         // label6
         // 
         this.label6.Location = new System.Drawing.Point(79, 45);
         this.label6.Name = "label6";
         this.label6.Size = new System.Drawing.Size(26, 20);
         this.label6.Text = "TX:";
         // 
         // lbTxCount
         // 
         this.lbTxCount.Location = new System.Drawing.Point(109, 45);
         this.lbTxCount.Name = "lbTxCount";
         this.lbTxCount.Size = new System.Drawing.Size(51, 20);
         this.lbTxCount.Text = "0";
         // 
         // MainForm
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
         this.AutoScroll = true;
         this.ClientSize = new System.Drawing.Size(240, 271);
         this.Controls.Add(this.panel3);
         this.Controls.Add(this.panel2);
         this.Name = "MainForm";
         this.Text = "Serial Tool";
         this.Load += new System.EventHandler(this.MainForm_Load);
         this.Closed += new System.EventHandler(this.MainForm_Closed);
         this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
         this.panel2.ResumeLayout(false);
         this.panel1.ResumeLayout(false);
         this.panel3.ResumeLayout(false);
         this.panel6.ResumeLayout(false);
         this.panel4.ResumeLayout(false);
         this.panel5.ResumeLayout(false);
         this.ResumeLayout(false);
      }

		/// <summary>
		/// The button text doubles as the state flag: "Connect" opens the port, any other text
		/// closes it.
		/// </summary>
		private void ConnectBtn_Click(object sender, System.EventArgs e)
		{
         try
         {
            if (ConnectBtn.Text == "Connect")
            {
               closing = false;
               serial.RtsEnable = true;
               serial.PortName = portCombo.Text;
               // A non-numeric baud text throws here, before Open, and the catch below shows the
               // message with the port still closed.
               serial.BaudRate = int.Parse(baudRateCombo.Text);
               serial.Open();
               SerialDataPump.Start(serial);
               ConnectBtn.Text = "Disconnect";
            }
            else
            {
               // Pumping messages while waiting lets a callback blocked in Invoke finish; a plain
               // wait would leave the UI thread and the callback waiting on each other.
               closing = true;
               while (listening) Application.DoEvents();
               serial.Close();
               ConnectBtn.Text = "Connect";
               closing = false;
            }
            // Controls follow IsOpen rather than the branch taken, so they match the port's real
            // state after either path.
            portCombo.Enabled = !serial.IsOpen;
            baudRateCombo.Enabled = !serial.IsOpen;
            SendBtn.Enabled = serial.IsOpen;
            buttonSendtest.Enabled = serial.IsOpen;
         }
         catch(Exception err)
         {
            MessageBox.Show(err.Message);
         }
		}

      /// <summary>
      /// Raised on a SerialPort worker thread, so the port is read here and all control updates are
      /// marshalled through Invoke.
      /// </summary>
      private void serial_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
      {
         // Checked before listening is set, so a close already in progress is never made to wait
         // on a new callback.
         if (closing) return;
         try
         {
            listening = true;

            // Reads exactly what is buffered now; more bytes arriving later raise the event again.
            int count = serial.BytesToRead;
            if (count <= 0) return;

            byte[] Buffer = new byte[count];
            serial.Read(Buffer, 0, count);

            // Invoke blocks until the UI thread runs the block, which keeps listening true until
            // the display update is done.
            this.Invoke(new EventHandler(delegate
            {
               i64RxCount += count;
               lbRxCount.Text = i64RxCount.ToString();
               String strbuf = String.Empty;
               rxText.SuspendLayout();
               if (rxStyleHex.Checked)
               {
                  foreach (byte b in Buffer)
                  {
                     // Each byte becomes two uppercase hex digits and a space, so 0x0A shows as
                     // "0A ".
                     hex_builder.Append(b.ToString("X2") + " ");
                  }
                  strbuf = hex_builder.ToString();
                  hex_builder.Remove(0, hex_builder.Length);
               }
               else
               {
                  strbuf = System.Text.Encoding.ASCII.GetString(Buffer, 0, Buffer.Length);
               }
               // Once the box holds more than 2048 characters it is replaced by the new chunk
               // instead of growing further.
               if (rxText.Text.Length > 2048)
                  rxText.Text = strbuf;
               else
                  rxText.Text += strbuf;
               // Moving the caret to the end and scrolling keeps the newest data in view.
               rxText.SelectionStart = rxText.Text.Length;
               rxText.ScrollToCaret();
               rxText.ResumeLayout();
            }));
         }
         catch (System.IO.IOException err) { MessageBox.Show(err.Message); }
         finally { listening = false; }
      }

      private void SendBtn_Click(object sender, EventArgs e)
      {
         try
         {
            if (!serial.IsOpen) return;
            // Typing "cls" in any letter case clears both boxes locally and sends nothing.
            if (String.Compare(txText.Text, "cls", true) == 0)
            {
               rxText.Text = "";
               txText.Text = "";
               return;
            }

            if (radioQUADATIA.Checked)
            {
               // Packet text is two command characters, the decimal payload length up to the first
               // comma, then comma-separated hex bytes: "AB3,01,02,03" gives length 3.
               int len_start = txText.Text.IndexOf(',');
               UInt32 packet_len = UInt32.Parse(txText.Text.Substring(2, len_start - 2));
               // Six header bytes, the payload, then checksum, CR and LF; for "AB3,01,02,03" that
               // is 9 + 3 = 12 bytes.
               byte[] buf = new byte[9 + packet_len];
               buf[0] = 0x24;
               buf[1] = 0x24;
               buf[2] = (byte)(txText.Text[0]);
               buf[3] = (byte)txText.Text[1];
               // The length goes out low byte first in two bytes: 3 becomes 03 00.
               buf[4] = (byte)(packet_len);
               buf[5] = (byte)(packet_len >> 8);
               int nTotal = txText.Text.Length;
               int pos = 6;
               // Steps two characters at a time. A pair is parsed; a comma steps back one, so the
               // next pair starts right after it. The number of pairs must equal the declared
               // length so that the checksum, CR and LF land in the last three slots.
               for (int i = len_start + 1; i < nTotal; i += 2)
               {
                  if (i > nTotal)
                  {
                     MessageBox.Show("Trim the last ',' please");
                     break;
                  }
                  if (txText.Text[i] != ',')
                     buf[pos++] = Convert.ToByte(txText.Text.Substring(i, 2), 16);
                  else
                     i--;
               }
               // Tracing "AB3,01,02,03": pairs at indexes 4, 7 and 10 fill slots 6 to 8, pos ends
               // at 9, and slots 9 to 11 take the checksum, 0x0D and 0x0A.
               buf[pos] = GetChecksum(buf);
               buf[pos + 1] = 0x0D;
               buf[pos + 2] = 0x0A;

               serial.Write(buf, 0, buf.Length);
               i64TxCount += buf.Length;
            }
            else if (radioBoard.Checked)
            {
               // The TX count adds characters written, plus 2 for the CR/LF pair when it is
               // appended.
               if (crlfCheckBox.Checked)
               {
                  serial.Write(txText.Text+"\r\n");
                  i64TxCount += txText.Text.Length +2;
               }
               else
               {
                  serial.Write(txText.Text);
                  i64TxCount += txText.Text.Length;
               }
            }
         }
         catch (System.TimeoutException)
         {
            // A write timeout drops the connection and returns the controls to their disconnected
            // state.
            serial.Close();
            ConnectBtn.Text = "Connect";
            portCombo.Enabled = !serial.IsOpen;
            baudRateCombo.Enabled = !serial.IsOpen;
            SendBtn.Enabled = serial.IsOpen;
         }
         // A packet with no comma, a length that is no number or a pair that is no hex byte.
         catch (FormatException err) { MessageBox.Show(err.Message); }
         catch (ArgumentOutOfRangeException err) { MessageBox.Show(err.Message); }
      }

		/// <summary>
		/// XORs every byte from the first command character up to the one before the checksum slot,
		/// so the two 0x24 lead bytes are left out.
		/// </summary>
		byte GetChecksum(byte[] bzBuf)
		{
			// GetLen returns payload length + 7, so subtracting 1 gives payload + 6, the checksum
			// slot's index; for a 3-byte payload the loop covers indexes 2 to 8.
			int nLen = GetLen(bzBuf)-1;
			byte byte_check = 0;

			for (int i = 2; i < nLen; i++)
			{
				byte_check ^= bzBuf[i];
			}
			return byte_check;
		}

		int GetLen(byte[] bzBuf)
		{
			// Rebuilds the 16-bit payload length from bytes 4 (low) and 5 (high), then adds 7.
			int len = bzBuf[4] + (bzBuf[5] * 256) + 7;
			return len;
		}

      /// <summary>
      /// Quitting closes the terminal, which ends the program when it runs on its own and returns to
      /// the caller when QSurvey opens it as its serial tool (FrmSerialTool).
      /// </summary>
      private void QuitBtn_Click(object sender, EventArgs e)
      {
         // As on Disconnect, a running receive callback is let finish its Invoke before Close.
         closing = true;
         while (listening) Application.DoEvents();
         if (serial.IsOpen) serial.Close();
         Close();
      }

      private void txText_KeyDown(object sender, KeyEventArgs e)
      {
         if (e.KeyCode == Keys.Return)
            SendBtn_Click(null, null);
      }

      private void menuItem1_Click(object sender, EventArgs e)
      {
         txText.Text = "CM,66,30,30,30,30,30,30,31,30,30,32,30,30,33,30,30,1B,25,2D,31,32,33,34,35,1B,5C,0D,0A";
      }

      private void menuItem5_Click(object sender, EventArgs e)
      {
         txText.Text = "SS,84,30,30,31,30,30,32,30,30,30,30,30,30,30,30,30,30,31,30,30,30,30,30,30,30,30,30,30,31,30,30,32,30,30,31,30,30,30,30,30,30,30,30,30,30,30,30,30,32,30,30,30,30,30,30,30,30,33,30,30,30,30,30,30,30,31,30,30,32,33,30,30,30,31,31,36,30,30,30,30,30,30,30,30";
      }

      private void menuItem3_Click(object sender, EventArgs e)
      {
         txText.Text = "SR,14,31,31,30,30,32,30,30,30,30,30,30,30,30,30,30,30,42";
      }

      private void menuItem4_Click(object sender, EventArgs e)
      {
         txText.Text = "SF,18,32,34,30,30,30,31,30,30,30,30,30,30,30,31,30,32,30,30,30,30,46,36";
      }

      private void menuItem2_Click(object sender, EventArgs e)
      {
         txText.Text = "Br1000\r\n";
      }

      /// <summary>
      /// A list file next to the application, if present, replaces the built-in send presets with
      /// one item per line.
      /// </summary>
      private void MainForm_Load(object sender, EventArgs e)
      {
         String save_Apath = Program.ApplicationPath + @"\xd_list.txt";
         if (System.IO.File.Exists(save_Apath))
         {
            System.IO.StreamReader sr = System.IO.File.OpenText(save_Apath);
            String strbuf=sr.ReadToEnd();
            sr.Close();
            txText.Items.Clear();
            // Dropping CR before splitting on LF treats CRLF and LF-only files alike.
            strbuf = strbuf.Replace("\r", "");
            String[] strlines = strbuf.Split('\n');
            foreach (String line in strlines)
            {
               txText.Items.Add(line);
            }
         }
         // On Windows CE the window is maximised unless Program.testmode is set, which keeps a
         // fixed bordered normal window.
         if (System.Environment.OSVersion.Platform == PlatformID.WinCE)
         {
             if (Program.testmode)
            {
               this.FormBorderStyle = FormBorderStyle.Fixed3D;
               this.WindowState = FormWindowState.Normal;
            }
            else
            {
               this.WindowState = FormWindowState.Maximized;
            }
            this.MinimizeBox = false;
         }

         {
            // Port names are sorted as strings, so "COM10" lists before "COM2".
            String[] ports = SerialPort.GetPortNames();
            Array.Sort(ports);
            foreach (String s in ports)
            {
               portCombo.Items.Add(s);
            }
            update_send_template();
            // The test pane is built up front but only shown in test mode.
            panel6.Visible = Program.testmode;
         }
      }

       bool useIM = false;
       /// <summary>
       /// Each click flips the stored state and asks for the input panel to be shown or hidden to
       /// match.
       /// </summary>
       private void buttonShowIM_Click(object sender, EventArgs e)
       {
           useIM = !useIM;
           SipShowIM(useIM ? SipShowStatus.SIPF_ON : SipShowStatus.SIPF_OFF);
       }

       /// <summary>
       /// Calls the native coredll function only on Windows CE and returns -1 elsewhere without
       /// touching native code.
       /// </summary>
       public static int SipShowIM(SipShowStatus dwFlag)
       {
           if (System.Environment.OSVersion.Platform == PlatformID.WinCE)
           {
               return SipShowIMCE(dwFlag);
           }
           return -1; //method is not supported on this version of Windows

       }
       public enum SipShowStatus : ulong { SIPF_OFF = 0x00, SIPF_ON = 0x01 };
       [DllImport("coredll.dll", EntryPoint = "SipShowIM")]
       public static extern int SipShowIMCE(SipShowStatus dwFlag);

       /// <summary>
       /// Runs every 5 seconds on Windows CE and injects one silent keyboard event with key code
       /// VK_NONAME; on any other platform the first tick turns the timer off.
       /// </summary>
       private void timer1_Tick(object sender, EventArgs e)
       {
           if (System.Environment.OSVersion.Platform != PlatformID.WinCE)
           {
               timer1.Enabled = false;
               return;
           }
           // The INPUT and KEYBDINPUT layouts below are sequential so they can be passed by
           // reference to the native SendInput.
           INPUT input = new INPUT();
           KEYBDINPUT keybd_input = new KEYBDINPUT();
           keybd_input.wVk = VK_NONAME;// vk -> VIRTUAL-KEY CODE
           keybd_input.dwFlags = KEYEVENTF_SILENT;// flag -> FLAG BITS
           input.type = INPUT_KEYBOARD;
           input.ki = keybd_input;
           SendInput(1, ref input, 28);
       }

       [DllImport("coredll.dll")]
       public static extern uint SendInput(uint nInputs, ref INPUT pInputs, int cbSize);

       [StructLayout(LayoutKind.Sequential)]
       public struct INPUT
       {
           public ulong type;
           public KEYBDINPUT ki;
       }

       [StructLayout(LayoutKind.Sequential)]
       public struct KEYBDINPUT
       {
           public ushort wVk;
           public ushort wScan;
           public ulong dwFlags;
           public ulong time;
           public ulong dwExtraInfo;
       }

       public const int VK_NONAME = 0xfc;
       public const int KEYEVENTF_SILENT = 0x0004;
       public const int INPUT_KEYBOARD = 1;

       private void MainForm_Closed(object sender, EventArgs e)
       {
           // Closing the main form ends Application.Run by itself; exiting the application here
           // would also close QSurvey, which opens this form as its serial tool.
       }

       /// <summary>
       /// Uses the same wait-then-close order as Disconnect, so closing the window mid-receive does
       /// not race the callback.
       /// </summary>
       private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
       {
           closing = true;
           while (listening) Application.DoEvents();
           serial.Close();
       }

       private void buttonRule_Click(object sender, EventArgs e)
       {
           // Opens the rule menu just below the Rules button, in its parent's coordinates.
           contextMenu1.Show(buttonRule.Parent, new Point(buttonRule.Left, buttonRule.Bottom));
       }

       /// <summary>
       /// Each repeat appends the checked ranges in fixed order plus CR/LF; with all four checked a
       /// block is 26 + 26 + 10 + 15 + 2 = 79 characters.
       /// </summary>
       private void update_send_template()
       {
           sendtemplate = String.Empty;
           for (int j = 0; j < repeat; j++)
           {

               if (mi_wordlow.Checked)
               {
                   for (char i = 'a'; i <= 'z'; i++)
                   {
                       sendtemplate += i;
                   }
               }
               if (mi_wordup.Checked)
               {
                   for (char i = 'A'; i <= 'Z'; i++)
                   {
                       sendtemplate += i;
                   }
               }
               if (mi_number.Checked)
               {
                   for (char i = '0'; i <= '9'; i++)
                   {
                       sendtemplate += i;
                   }
               }
               if (mi_symbol.Checked)
               {
                   for (char i = '!'; i <= '/'; i++)
                   {
                       sendtemplate += i;
                   }
               }
               // The CR/LF pair is added even when no range is checked, so the template is never
               // empty.
               sendtemplate += "\r\n";
           }

           // Sizes are shown in 1024 steps: 14 repeats of 79 give 1106 characters, shown as
           // "1.08KB", and 14000 repeats give 1106000, shown as "1.055MB".
           if (sendtemplate.Length < (1024))
           {
               txSendcount.Text = sendtemplate.Length.ToString() + "Byte";
           }
           else if (sendtemplate.Length < ((1024) * (1024)))
           {
               txSendcount.Text = ((double)sendtemplate.Length / 1024).ToString("0.##") + "KB";
           }
           else if (sendtemplate.Length < ((1024.0) * (1024) * (1024)))
           {
               txSendcount.Text = ((double)sendtemplate.Length / 1048576).ToString("0.###") + "MB";
           }
       }

       /// <summary>
       /// Turning the sub button back on whenever repeat rises means it is never left disabled
       /// above the minimum.
       /// </summary>
       private void btn_add_data_Click(object sender, EventArgs e)
       {
           repeat++;
           btn_sub_data.Enabled = true;
           // At the 14000 cap the add button turns off and the size text goes red.
           if (repeat > 1000 * 14)
           {
               repeat = 1000 * 14;
               btn_add_data.Enabled = false;
               txSendcount.ForeColor = Color.Red;
           }
           update_send_template();
       }

       /// <summary>
       /// At the minimum of 1 the sub button turns off and the size text goes blue.
       /// </summary>
       private void btn_sub_data_Click(object sender, EventArgs e)
       {
           repeat--;
           btn_add_data.Enabled = true;
           if (repeat < 1)
           {
               repeat = 1;
               btn_sub_data.Enabled = false;
               txSendcount.ForeColor = Color.Blue;
           }
           update_send_template();
       }
        /// <summary>
        /// Rebuilds the template first so the rule menu's current state is what gets sent; a write
        /// timeout is shown and leaves the port open.
        /// </summary>
        private void buttonSendtest_Click(object sender, EventArgs e)
        {
            update_send_template();
            try
            {
                serial.Write(sendtemplate);
                i64TxCount += sendtemplate.Length;
            }
            catch (TimeoutException err) { MessageBox.Show(err.Message); }
        }

        /// <summary>
        /// Shared by all four rule items; each click flips only the item that raised it.
        /// </summary>
        private void menuitem_sendrule_clicked(object sender, EventArgs e)
        {
            MenuItem it = sender as MenuItem;
            if (it == null) return;
            it.Checked = !it.Checked;
            update_send_template();
        }

        /// <summary>
        /// The checkbox alone starts and stops timed sending; timer2_Tick also stops itself when
        /// the port is closed.
        /// </summary>
        private void checkAutosend_CheckStateChanged(object sender, EventArgs e)
        {
            timer2.Enabled = checkAutosend.Checked;
        }

        /// <summary>
        /// Steps by 100 ms below one second and by 1000 ms from one second up: 900 becomes 1000,
        /// and 1000 becomes 2000, capped at 15000.
        /// </summary>
        private void btn_add_interval_Click(object sender, EventArgs e)
        {
            timer2.Interval += (timer2.Interval >= 1000) ? 1000 : 100;
            btn_sub_interval.Enabled = true;
            if (timer2.Interval >= 1000 * 15)
            {
                timer2.Interval = 1000 * 15;
                btn_add_interval.Enabled = false;
                txInterval.ForeColor = Color.Red;
            }
            update_send_interval();
        }

        /// <summary>
        /// Below 100 ms nothing changes; above one second it steps down by 1000, otherwise by 100,
        /// so 1000 becomes 900 and 2000 becomes 1000.
        /// </summary>
        private void btn_sub_interval_Click(object sender, EventArgs e)
        {
            if (timer2.Interval <= 100)
                return;
            timer2.Interval -= (timer2.Interval > 1000) ? 1000 : 100;
            btn_add_interval.Enabled = true;
            if (timer2.Interval < 100)
            {
                repeat = 100;
                btn_sub_interval.Enabled = false;
                txInterval.ForeColor = Color.Blue;
            }
            update_send_interval();
        }

        /// <summary>
        /// Whole seconds come from integer division, which matches the 1000 ms steps used above one
        /// second.
        /// </summary>
        private void update_send_interval()
        {
            if (timer2.Interval < 1000)
            {
                txInterval.Text = timer2.Interval.ToString() + "ms";
            }
            else if (timer2.Interval < (1000 * 60))
            {
                txInterval.Text = (timer2.Interval / 1000).ToString() + "sec";
            }
        }

        /// <summary>
        /// Stops its own timer once the port is closed, so a disconnect also ends automatic
        /// sending.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            if (!serial.IsOpen)
            {
                timer2.Enabled = false;
                return;
            }
            {
                try
                {
                    // Reuses the Send Test handler; any exception it lets through is swallowed so
                    // one failed tick does not stop later ticks.
                    buttonSendtest_Click(buttonSendtest, new EventArgs());
                }
                catch
                {
                    return;
                }
            }
        }

        private void buttonCls_Click(object sender, EventArgs e)
        {
            rxText.Text = String.Empty;
        }
        /// <summary>
        /// Every assignment also refreshes the TX label, so all send paths update the display
        /// simply by adding to this property.
        /// </summary>
        long i64TxCount { get { return _i64TxCount; }
            set { _i64TxCount = value;
            // The label is written through Invoke when the setter runs off the UI thread, and
            // directly otherwise.
            if (this.InvokeRequired)
                this.Invoke(new EventHandler(delegate
                {
                    lbTxCount.Text = _i64TxCount.ToString();
                }));
            else
                lbTxCount.Text = _i64TxCount.ToString();
            }
        }
        long _i64TxCount;

        /// <summary>
        /// Zeroes both counters; the TX setter already updates its label, and both labels are then
        /// written again directly.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            i64RxCount = 0;
            i64TxCount = 0;
            lbRxCount.Text = i64RxCount.ToString();
            lbTxCount.Text = i64TxCount.ToString();
        }
	}
}
