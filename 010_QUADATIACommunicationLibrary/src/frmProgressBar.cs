/*
 * Two cooperating pieces live here: a borderless busy form whose row of label cells fills one by
 * one on a timer, and a generic receiver that owns one communication link and feeds its bytes to a
 * protocol parser. The receiver opens the link according to a connection type, then attaches
 * exactly one of two DataReceived handlers. The inline handler reads, buffers and parses at once,
 * while the message-mode handler only buffers and posts a window message so parsing can happen
 * later in Dispatch. Both handlers append to the shared _bzBuffer and raise OnData with the
 * parser's current Msg. CTS mode and status let Close wait for a read in progress, and
 * postDataEvent serialises buffering against Dispatch.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace QUADATIA.CommunicationLibrary
{
	/// <summary>
	/// Borderless form without a control box; label0 carries the caption passed to the constructor
	/// and label1 to label10 are the cells painted blue in turn.
	/// </summary>
	public class frmProgressBar : System.Windows.Forms.Form
	{
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmProgressBar)) ;
			this.label0 = new System.Windows.Forms.Label() ;
			this.label1 = new System.Windows.Forms.Label() ;
			this.label2 = new System.Windows.Forms.Label() ;
			this.label3 = new System.Windows.Forms.Label() ;
			this.label4 = new System.Windows.Forms.Label() ;
			this.label5 = new System.Windows.Forms.Label() ;
			this.label6 = new System.Windows.Forms.Label() ;
			this.label7 = new System.Windows.Forms.Label() ;
			this.label8 = new System.Windows.Forms.Label() ;
			this.label9 = new System.Windows.Forms.Label() ;
			this.label10 = new System.Windows.Forms.Label() ;
			this.SuspendLayout() ;
			// 
			// label0
			// 
			resources.ApplyResources(this.label0, "label0") ;
			this.label0.Name = "label0" ;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1") ;
			this.label1.BackColor = System.Drawing.Color.White ;
			this.label1.Name = "label1" ;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2") ;
			this.label2.BackColor = System.Drawing.Color.White ;
			this.label2.Name = "label2" ;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3") ;
			this.label3.BackColor = System.Drawing.Color.White ;
			this.label3.Name = "label3" ;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4") ;
			this.label4.BackColor = System.Drawing.Color.White ;
			this.label4.Name = "label4" ;
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5") ;
			this.label5.BackColor = System.Drawing.Color.White ;
			this.label5.Name = "label5" ;
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6") ;
			this.label6.BackColor = System.Drawing.Color.White ;
			this.label6.Name = "label6" ;
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7") ;
			this.label7.BackColor = System.Drawing.Color.White ;
			this.label7.Name = "label7" ;
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8") ;
			this.label8.BackColor = System.Drawing.Color.White ;
			this.label8.Name = "label8" ;
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9") ;
			this.label9.BackColor = System.Drawing.Color.White ;
			this.label9.Name = "label9" ;
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10") ;
			this.label10.BackColor = System.Drawing.Color.White ;
			this.label10.Name = "label10" ;
			// 
			// frmProgressBar
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F) ;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi ;
			resources.ApplyResources(this, "$this") ;
			this.BackColor = System.Drawing.SystemColors.AppWorkspace ;
			this.ControlBox = false ;
			this.Controls.Add(this.label0) ;
			this.Controls.Add(this.label1) ;
			this.Controls.Add(this.label2) ;
			this.Controls.Add(this.label3) ;
			this.Controls.Add(this.label4) ;
			this.Controls.Add(this.label5) ;
			this.Controls.Add(this.label6) ;
			this.Controls.Add(this.label7) ;
			this.Controls.Add(this.label8) ;
			this.Controls.Add(this.label9) ;
			this.Controls.Add(this.label10) ;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None ;
			this.Name = "frmProgressBar" ;
			this.Load += new System.EventHandler(this.frmProgressBar_Load) ;
			this.ResumeLayout(false) ;
		}
		#endregion

		private System.ComponentModel.IContainer components ;
		private System.Windows.Forms.Label label0 ;
		private System.Windows.Forms.Label label1 ;
		private System.Windows.Forms.Label label2 ;
		private System.Windows.Forms.Label label3 ;
		private System.Windows.Forms.Label label4 ;
		private System.Windows.Forms.Label label5 ;
		private System.Windows.Forms.Label label6 ;
		private System.Windows.Forms.Label label7 ;
		private System.Windows.Forms.Label label8 ;
		private System.Windows.Forms.Label label9 ;
		private System.Windows.Forms.Label label10 ;
		/// <summary>
		/// Created stopped; its callback runs on a thread-pool thread, which is why
		/// StatusChange(object) marshals to the form with Invoke.
		/// </summary>
		private System.Threading.Timer WatCtrlTimer ;
		/// <summary>
		/// Next cell position, 0 to 10; the value 10 means every cell is filled and the next tick
		/// clears them.
		/// </summary>
		private byte indexVal ;
		private bool RunningVal ;
		public frmProgressBar(string text)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent() ;

			this.label0.Text = text ;

			WatCtrlTimer = new System.Threading.Timer(new System.Threading.TimerCallback(StatusChange), null, Timeout.Infinite, Timeout.Infinite) ;

			// The order in this array, not the label numbers, is the order in which cells turn
			// blue: label10 first, then label9, label7 and so on.
			Label[] labels = new Label[] {label10, label9, label7, label5, label8, label6, label4, label3, label2, label1} ;
			labelList.AddRange(labels) ;
			// The first tick comes at once and marshals to the window, which must exist by then.
			this.CreateHandle() ;
			// Starts the animation at once, with due time 0.
			Running = true ;

		}
		#region 属性

		public bool Running
		{
			get { return RunningVal ; }
			set
			{
				RunningVal = value ;
				if (value)
				{
					// Restarting always begins from the first cell; the timer then ticks now and
					// every 800 ms.
					this.Index = 0 ;
					this.WatCtrlTimer.Change(0, 800) ;
				}
				else
				{
					// Stopping disables the timer, lets queued window messages run, keeps the last
					// frame visible for one second and then closes the form, so a stopped form
					// cannot be restarted.
					this.WatCtrlTimer.Change(-1, -1) ;
					System.Windows.Forms.Application.DoEvents() ;
					System.Threading.Thread.Sleep(1000) ;
					this.Close() ;
				}
			}
		}
		public byte Index
		{
			get { return indexVal ; }
			set
			{
				indexVal = value ;
				// Values up to labelList.Count (10) are kept and only 11 wraps to 0. Trace: the
				// tick at Index 10 clears all cells, Index++ gives 11, which is stored as 0, so
				// the next tick paints the first cell again.
				if (this.Index > labelList.Count)
					indexVal = 0 ;
			}
		}
		#endregion

		#region 字段
		List<System.Windows.Forms.Label> labelList = new List<Label>() ;
		#endregion
		private void frmProgressBar_Load(object sender, System.EventArgs e)
		{
			// Fixed size set on load, overriding whatever size the resources applied.
			this.Height = 51 ;
			this.Width = 229 ;
		}

		/// <summary>
		/// Timer callback: wraps the UI-thread overload in an EventHandler and runs it
		/// synchronously on the form's thread; any exception from Invoke, such as when the window
		/// no longer exists, is shown in a message box instead of ending the timer thread.
		/// </summary>
		public void StatusChange(object data)
		{
			System.EventHandler eventHandler = new EventHandler(StatusChange) ;
			try
			{
				this.Invoke(eventHandler) ;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message) ;
			}
		}

		private void StatusChange(object sender, System.EventArgs e)
		{
			// Index 10 is one past the last cell, so the full row is reset to white instead of
			// indexing past the list.
			if (this.Index == 10)
			{
				foreach (Label lb in labelList)
				{
					lb.BackColor = Color.White ;
				}
			}
			else
			{
				labelList[this.Index].BackColor = Color.Blue ;
			}
			this.Index++ ;
		}
	}
	/// <summary>
	/// Generic receiver bound to one ICommunication link and one protocol parser whose Msg type is
	/// MsgDataType.
	/// </summary>
	public class Receive<ProtocolType, MsgDataType> : IDisposable
			where ProtocolType : Protocol<MsgDataType>
			where MsgDataType : IDataType, new()
	{
		#region 变量
		public delegate void DataDispatched(MsgDataType m, byte[] commData) ;
		#endregion
		#region 字段
		protected const int MAXBLOCK = 4096 ;

		protected ICommunication m_comm = null ;
		protected ProtocolType _mainProtocol = null ;
		private DataDispatched m_DataDispatched ;
		public bool blMessageBigDataMode ;
		public bool blOverDay ;
		protected List<byte> _bzBuffer = new List<byte>(MAXBLOCK) ;
		private Boolean tempUsingAnalyzer = true ;

		private List<DataDispatched> BindEventList = new List<DataDispatched>() ;
		private int _MessageHandle = -1 ;
		private string BlueToothName = string.Empty ;


		#endregion

		#region 属性

		#region ICommunication defined.
		public event DataDispatched OnData
		{
			// Subscriptions go into m_DataDispatched, the delegate that RaiseEventOnData walks and
			// ClearAllEventHandler empties.
			add
			{
				m_DataDispatched = (DataDispatched)System.Delegate.Combine(m_DataDispatched, value) ;
			}
			remove
			{
				m_DataDispatched = (DataDispatched)System.Delegate.Remove(m_DataDispatched, value) ;
			}
		}
		#endregion
		protected GpsCfg.CommType _communicationBy = GpsCfg.CommType.Serial ;
		public int nMessageHandle
		{
			get { return _MessageHandle ; }
			// Also writes the static MessageHandle of the closed type Receive<ProtocolGps,
			// GpsData>; statics are separate for each closed generic type, so other
			// instantiations' static keeps its own value.
			set { _MessageHandle = value ; Receive<ProtocolGps, GpsData>.MessageHandle = value ; }
		}
		public string HpcName = string.Empty ;
		public static int MessageHandle = -1 ;
		public volatile CommTransStatus CTS = new CommTransStatus() ;
		#endregion
		#region 构造函数

		public Receive(ICommunication comm, ProtocolType mp)
		{
			m_comm = comm ;
			// Open later sets NewLine to "" and repeats these timeouts, so these values hold only
			// until the first Open.
			m_comm.NewLine = "\r\n" ;
			m_comm.WriteTimeout = 1000 ;
			m_comm.ReadTimeout = 3000 ;
			_mainProtocol = mp ;
		}
		#endregion

		#region IDisposable Members

		public virtual void Dispose()
		{
			// Disposing only closes the link through Close.
			Close() ;
		}

		#endregion

		// Inline parsing by default: nothing sets a window handle for the message mode, which
		// throws the bytes away without one.
		private bool isMessageMode = false ;
		private System.Threading.AutoResetEvent postDataEvent = new AutoResetEvent(false) ;
		public ICommunication Comm
		{
			get { return m_comm ; }
		}
		public bool IsMessageMode
		{
			get
			{
				return isMessageMode ;
			}
			set
			{
				isMessageMode = value ;
				// When the link is closed the flag is just stored and Open attaches the matching
				// handler later.
				if (m_comm != null)
				{
					if (!m_comm.IsOpen)
						return ;
					// Both handlers are removed first; removing one that is not attached does
					// nothing, so exactly one handler remains after the switch.
					m_comm.DataReceived -= new DataReceiveEventHandler(serialPort1_MessageDataReceived) ;
					m_comm.DataReceived -= new DataReceiveEventHandler(serialPort1_DataReceived) ;
					if (IsMessageMode)
					{
						m_comm.DataReceived += new DataReceiveEventHandler(serialPort1_MessageDataReceived) ;
						// Signals the gate so the first message-mode read does not wait out its
						// 500 ms timeout.
						postDataEvent.Set() ;
					}
					else
						m_comm.DataReceived += new DataReceiveEventHandler(serialPort1_DataReceived) ;
				}
			}
		}
		#region Communication Settings
		public int CommPort
		{
			// Takes the number after the three-letter prefix of the first field, for example
			// "COM3,9600,N,8,1" gives 3.
			get
			{ return int.Parse(DeviceSetting.Split(',')[0].Substring(3)) ; }
			// The setting is "COMn,baud,..." as the serial links write it: replaces only "COMn"
			// and rejoins the remaining ',' fields unchanged.
			set
			{
				// Trace with "COM3,9600,N,8,1" and value 5: strs[0] becomes "COM5", the loop
				// builds "9600,N,8," and appending the last field gives "COM5,9600,N,8,1".
				string[] strs = DeviceSetting.Split(',') ;
				strs[0] = "COM" + value.ToString() ;
				string strTmp = string.Empty ;
				for (int i = 1 ; i < strs.Length - 1 ; i++)
				{
					strTmp = strTmp + strs[i].ToString() + "," ;
				}
				strTmp += strs[strs.Length - 1].ToString() ;
				DeviceSetting = string.Format("{0},{1}", strs[0], strTmp) ;
			}
		}

		public int Baudrate
		{
			get
			{ return int.Parse(DeviceSetting.Split(',')[1]) ; }
			set
			{
				// Replaces only the second field and rejoins all fields, so "COM3,9600,N,8,1" with
				// 115200 becomes "COM3,115200,N,8,1"; at least two fields are required.
				string[] strs = DeviceSetting.Split(',') ;
				strs[1] = value.ToString() ;
				string strTmp = string.Empty ;
				for (int i = 0 ; i < strs.Length - 1 ; i++)
				{
					strTmp = strTmp + strs[i].ToString() + "," ;
				}
				DeviceSetting = strTmp + strs[strs.Length - 1].ToString() ;
			}
		}

		public string DeviceSetting
		{
			get
			{
				return Comm.DeviceSetting ;
			}
			set
			{
				Comm.DeviceSetting = value ;
			}
		}
		#endregion

		#region Analyze Data
		/// <summary>
		/// 数据解析处理对象
		/// </summary>
		public ProtocolType DataAnalyzer
		{
			get { return _mainProtocol ; }
			protected set
			{
				_mainProtocol = value ;
				// The parser is given this receiver's CTS so both see the same mode and status.
				_mainProtocol.CTS = CTS ;
			}
		}
		public bool UsingAnalyzer
		{
			get { return tempUsingAnalyzer ; }
			set { tempUsingAnalyzer = value ; }
		}



		#endregion
		/// <summary>
		/// 连接方式
		/// </summary>
		public GpsCfg.CommType CommunicationBy
		{
			get { return _communicationBy ; }
			set { _communicationBy = value ; }
		}
		#region Read Data
		/// <summary>
		///接收消息方式,阻塞,不断等待应用程序方式解析数据
		/// </summary>
		private void serialPort1_MessageDataReceived(ICommunication sender, int byteLength)
		{
			if (this.blOverDay)
				return ;
			if (!this.Comm.IsOpen)
				return ;
			if (CTS.Mode != CommTransStatus.RunMode.Data)
				return ;
			// Without a window handle there is nobody to post to, so pending input is thrown away.
			if (nMessageHandle == -1)
			{
				this.Comm.DiscardInBuffer() ;
				return ;
			}
			// postDataEvent is shared with Dispatch; if Dispatch holds it longer than 500 ms this
			// event returns and the bytes stay in the driver for the next event.
			if (!postDataEvent.WaitOne(500, false))
				return ;
			try
			{
				// Reading status makes Close wait and makes the inline handler skip.
				CTS.Status = CommTransStatus.RunStatus.Reading ;
				// Bounds the buffer: more than 3500 unparsed bytes are dropped before new data is
				// added.
				if (_bzBuffer.Count > 3500)
				{
					_bzBuffer.Clear() ;
				}
				// Drains everything available, pausing 30 ms between reads so bytes still arriving
				// are collected in the same pass; switching CTS to Closing ends the loop.
				while (Comm.IsOpen && Comm.BytesToRead > 0 && CTS.Mode == CommTransStatus.RunMode.Data)
				{
					int length = Comm.BytesToRead ;
					byte[] commData = new byte[length] ;
					Comm.Read(commData, 0, length) ;

					// Subscribers get each raw chunk before it is buffered, while Msg still holds
					// the result of the previous Dispatch.
					RaiseEventOnData(commData) ;
					_bzBuffer.AddRange(commData) ;
					System.Threading.Thread.Sleep(30) ;
				}

				// Posts message number 1280 with zero parameters to the stored handle; Dispatch is
				// the method that parses what this loop buffered.
				QUADATIA.Win32.Win32API.PostMessage(nMessageHandle, 1280, 0, 0) ;
			}
			finally
			{
				CTS.Status = CommTransStatus.RunStatus.Idle ;
				postDataEvent.Set() ;
			}
		}
		public void Dispatch()
		{
			if (this.blOverDay)
				return ;
			if (postDataEvent.WaitOne(500, false))
			{
				try
				{
					// Parses the shared buffer on the caller's thread while holding the gate, so
					// the handler cannot append meanwhile; a 500 ms timeout skips this round.
					DataAnalyzer.SearchOne(_bzBuffer) ;
					DataAnalyzer.Analyze() ;
				}
				finally
				{
					postDataEvent.Set() ;
				}
			}
		}
		/// <summary>
		/// 顺序等待数据进行解析处理
		/// </summary>
		private void serialPort1_DataReceived(ICommunication sender, int byteLength)
		{
			if (this.blOverDay)
				return ;
			if (!this.Comm.IsOpen)
				return;
			// A second event during a read returns at once; its bytes remain unread until a later
			// event.
			if (CTS.Status == CommTransStatus.RunStatus.Reading)
				return ;
			if (CTS.Mode != CommTransStatus.RunMode.Data)
				return ;
			try
			{
				CTS.Status = CommTransStatus.RunStatus.Reading ;
				int length = m_comm.BytesToRead ;
				byte[] commData = new byte[length] ;
				m_comm.Read(commData, 0, length) ;
				if (UsingAnalyzer)
				{
					// The int count is compared with 3276.8, so the buffer is cleared once it
					// holds 3277 bytes or more.
					if (_bzBuffer.Count > 3276.8)
					{
						_bzBuffer.Clear() ;
					}
					_bzBuffer.AddRange(commData) ;
					_mainProtocol.SearchOne(_bzBuffer) ;
					_mainProtocol.Analyze() ;
				}
				// Raised after parsing, so subscribers see Msg already updated by this chunk.
				this.RaiseEventOnData(commData) ;
				commData = null ;
			}
			catch (Exception ex)
			{
				// Exceptions are appended as text to CommunicationException.txt in
				// WinceMethod.CurrentPath instead of reaching the link's event thread.
				QUADATIA.WinceCommon.WinceMethod.AppendStringToFile(QUADATIA.WinceCommon.WinceMethod.CurrentPath + "\\CommunicationException.txt", "ErrorMsg：" + ex.Message + "\nTrace:" + ex.StackTrace + "\n", false) ;
			}
			finally
			{
				CTS.Status = CommTransStatus.RunStatus.Idle ;
			}
		}
		#endregion

		#region Bind Events

		public void ClearAllEventHandler()
		{
			if (m_DataDispatched == null)
				return ;
			// GetInvocationList returns a separate array, so removing delegates inside the loop
			// does not disturb the iteration.
			foreach (System.Delegate del in m_DataDispatched.GetInvocationList())
			{
				DataDispatched au = (DataDispatched)del ;
				m_DataDispatched -= au ;
			}
		}
		#endregion
		protected void RaiseEventOnData(byte[] commData)
		{
			// Calls each subscriber on its own with the parser's current Msg and the raw bytes;
			// any exception other than InvalidOperationException propagates to the calling
			// handler.
			if (m_DataDispatched != null)
			{
				BindEventList.Clear() ;
				foreach (System.Delegate del in m_DataDispatched.GetInvocationList())
				{
					DataDispatched eventData = (DataDispatched)del ; //receive event handers on-by-one
					try
					{
						eventData(_mainProtocol.Msg, commData) ;
					}
					catch (System.InvalidOperationException)
					{
						// A subscriber throwing InvalidOperationException is recorded and
						// unsubscribed after the loop, so it is not called again.
						BindEventList.Add(eventData) ;
					}
				}
				//Remove disable event handers
				foreach (DataDispatched eventData in BindEventList)
				{
					m_DataDispatched -= eventData ;
				}
			}
		}
		#region Methods
		public bool GetConfig()
		{
			// The ini file lives next to the assembly: its first line must name one of the two
			// accepted Bluetooth types, the second gives the device name, and ",N,8,1" is appended
			// to the third, for example "COM4,9600" becomes "COM4,9600,N,8,1".
			string exePath = System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase ;
			exePath = exePath.Substring(0, exePath.LastIndexOf('\\') + 1) ;
			if (!System.IO.File.Exists(exePath + "ReceiverBound.ini"))
				return false ;

			using (System.IO.StreamReader sr = new System.IO.StreamReader(exePath + "ReceiverBound.ini"))
			{
				string data = sr.ReadLine() ;
				if (data == "BlueTooth_IC")
				{
					CommunicationBy = QUADATIA.CommunicationLibrary.GpsCfg.CommType.BlueTooth_IC ;
				}
				else if (data == "BlueTooth_Stollmann")
				{
					CommunicationBy = QUADATIA.CommunicationLibrary.GpsCfg.CommType.BlueTooth_Stollmann ;
				}
				else
				{
					return false ;
				}
				BlueToothName = sr.ReadLine() ;
				string setting = sr.ReadLine() ;
				this.m_comm.DeviceSetting = setting + ",N,8,1" ;
			}
			return true ;
		}

		#endregion
		public bool ConnectLastGPS ;
		#region Open Methods

		public virtual bool Open(Form parent, EventHandler preOpen)
		{
			// Closes first, then reopens with the current setting and connection type.
			Close() ;
			return this.Open(parent, preOpen, this.DeviceSetting, this.CommunicationBy) ;
		}
		public virtual bool Open(Form parent, EventHandler preOpen, string setting, GpsCfg.CommType ct)
		{
			// Clears the flag that makes every handler and Dispatch return early.
			blOverDay = false ;
			m_comm.NewLine = "" ;
			m_comm.WriteTimeout = 1000 ;
			m_comm.ReadTimeout = 3000 ;
			DataAnalyzer.CTS = CTS ;
			try
			{
				bool IsOpen = false ;
				this.DeviceSetting = setting ;
				this.CommunicationBy = ct ;
				//先移掉，防止在访问GPRS的时候通讯库先响应相关的事件，而此事件直到连接上GPRS后才进行Initialize，
				//因此为了避免此异常，强制移掉事件响应。
				this.m_comm.DataReceived -= new DataReceiveEventHandler(serialPort1_DataReceived) ;
				// Each -= removes one occurrence, so repeating it also detaches a handler that had
				// been attached twice.
				this.m_comm.DataReceived -= new DataReceiveEventHandler(serialPort1_DataReceived) ;
				//响应消息将导致之前进行的close操作导致异常
				this.m_comm.DataReceived -= new DataReceiveEventHandler(serialPort1_MessageDataReceived) ;
				this.m_comm.DataReceived -= new DataReceiveEventHandler(serialPort1_MessageDataReceived) ;
				// When set, the connection type comes from the ini file through GetConfig instead
				// of ct, and the variants that open without user interface are used.
				if (ConnectLastGPS)
				{
					if (!GetConfig())
					{
						this.Close() ;
						return false ;
					}
					switch (CommunicationBy)
					{
						case QUADATIA.CommunicationLibrary.GpsCfg.CommType.BlueTooth_Stollmann:
							IsOpen = QUADATIA.CommunicationLibrary.BTSerialNoUI.Open_STM_BT(m_comm, CTS, BlueToothName) ;
							break ;
						case QUADATIA.CommunicationLibrary.GpsCfg.CommType.BlueTooth_Q5:
							IsOpen = QUADATIA.CommunicationLibrary.BTSerialNoUI.Open_Q5(m_comm, CTS) ;
							break ;
						case QUADATIA.CommunicationLibrary.GpsCfg.CommType.BlueTooth_IC:
							IsOpen = QUADATIA.CommunicationLibrary.BTSerialNoUI.Open_IC(m_comm, CTS, BlueToothName) ;
							break ;
						case QUADATIA.CommunicationLibrary.GpsCfg.CommType.BlueTooth_CF://增加CF蓝牙操作
							IsOpen = QUADATIA.CommunicationLibrary.BTSerialNoUI.Open_CF(m_comm) ;
							break ;
						case QUADATIA.CommunicationLibrary.GpsCfg.CommType.Serial_Q_Inner:
						case QUADATIA.CommunicationLibrary.GpsCfg.CommType.Serial:
							if (!m_comm.IsOpen)
								m_comm.Open() ;
							IsOpen = m_comm.IsOpen ;
							break ;
						case QUADATIA.CommunicationLibrary.GpsCfg.CommType.GPRS:
							IsOpen = ((QUADATIA.CommunicationLibrary.SocketStream)m_comm).OpenNoUI() ;
							break ;
					}
				}
				else
				{
					// A connection type with no case here leaves IsOpen false, so the link is
					// closed below.
					switch (ct)
					{
						case QUADATIA.CommunicationLibrary.GpsCfg.CommType.BlueTooth_Stollmann:
							IsOpen = QUADATIA.CommunicationLibrary.BTSerial.Open_STM_BT(m_comm, CTS) ;
							break ;
						case QUADATIA.CommunicationLibrary.GpsCfg.CommType.BlueTooth_Q5:
							IsOpen = QUADATIA.CommunicationLibrary.BTSerial.Open_Q5(m_comm, CTS) ;
							break ;
						case QUADATIA.CommunicationLibrary.GpsCfg.CommType.BlueTooth_IC:
							IsOpen = QUADATIA.CommunicationLibrary.BTSerial.Open_IC(m_comm, CTS) ;
							break ;
						case QUADATIA.CommunicationLibrary.GpsCfg.CommType.BlueTooth_CF://增加CF蓝牙操作
							IsOpen = QUADATIA.CommunicationLibrary.BTSerial.Open_CF(m_comm) ;
							break ;
						case QUADATIA.CommunicationLibrary.GpsCfg.CommType.Serial_Q_Inner:
						case QUADATIA.CommunicationLibrary.GpsCfg.CommType.Serial:
							m_comm.Open() ;
							IsOpen = m_comm.IsOpen ;
							break ;
						case QUADATIA.CommunicationLibrary.GpsCfg.CommType.GPRS:
							((QUADATIA.CommunicationLibrary.SocketStream)m_comm).m_parent = parent ;
							((QUADATIA.CommunicationLibrary.SocketStream)m_comm).m_preOpen = preOpen ;
							// The GPRS link receives the parent form and preOpen callback before
							// it opens.
							IsOpen = m_comm.Open() ;
							break ;
					}
				}

				if (!IsOpen)
				{
					Close() ;
				}
				else
				{
					// Attaches exactly one handler for the current mode; message mode also opens
					// the gate so the first read can proceed.
					if (IsMessageMode)
					{
						m_comm.DataReceived += new DataReceiveEventHandler(serialPort1_MessageDataReceived) ;

						postDataEvent.Set() ;
					}
					else
						m_comm.DataReceived += new DataReceiveEventHandler(serialPort1_DataReceived) ;
				}
				// The parser is reset and initialised whether or not the link opened; the return
				// value is the link's state, not the local flag.
				DataAnalyzer.Msg.Reset() ;
				DataAnalyzer.Initialize() ;
				return m_comm.IsOpen ;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message) ;
				try
				{
					Close() ;
				}
				catch
				{
				}
				// After an exception the link object is replaced with a new serial port instance
				// from CommLibGlobal, which later calls then use.
				m_comm = CommLibGlobal.CreateSerialPortInstance() ;
				return false ;
			}
		}
		#endregion
		#region Close
		public virtual bool Close()
		{
			if (m_comm.IsOpen)
			{
				// Closing mode makes both handlers stop; the DoEvents loop keeps the UI responsive
				// until a running read sets Idle.
				CTS.Mode = CommTransStatus.RunMode.Closing ;
				while (CTS.Status == CommTransStatus.RunStatus.Reading)
				{
					System.Windows.Forms.Application.DoEvents() ;
				}
				switch (CommunicationBy)
				{
					case QUADATIA.CommunicationLibrary.GpsCfg.CommType.BlueTooth_Q5:
						if (ConnectLastGPS)
							QUADATIA.CommunicationLibrary.BTSerialNoUI.Close_Q5() ;
						else
							QUADATIA.CommunicationLibrary.BTSerial.Close_Q5() ;
						m_comm.Close() ;
						break ;
					case QUADATIA.CommunicationLibrary.GpsCfg.CommType.BlueTooth_Stollmann:
						QUADATIA.CommunicationLibrary.BTSerial.Close_STM_BT(m_comm, CTS) ;
						m_comm.Close() ;
						break ;
					case QUADATIA.CommunicationLibrary.GpsCfg.CommType.GPRS:
						m_comm.Close() ;
						QUADATIA.CommunicationLibrary.BTSerial.CloseGPRS() ;
						break ;
					default:
						m_comm.Close() ;
						break ;
				}
				// Mode returns to Data so the handlers accept input after the next Open.
				CTS.Mode = CommTransStatus.RunMode.Data ;
			}
			DataAnalyzer.Msg.Reset() ;
			// Returns true when the link is still open after the teardown.
			return m_comm.IsOpen ;
		}
		#endregion

		#region About Other Tools
		private double ParseDoubleData(string data)
		{
			// Null, empty or unparseable text gives 0 instead of an exception; double.Parse uses
			// the current culture's number format.
			if (data == null || data == string.Empty)
				return 0 ;
			try
			{
				return double.Parse(data) ;
			}
			catch
			{
				return 0 ;
			}
		}
		#endregion
	}
}
