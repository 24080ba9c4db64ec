/*
 * Lets the user pick a file, optionally zips it into a temp folder, and uploads it in numbered
 * packets through CEventFm.DoUpGISData. btnUpload_Click calls FileHeadBlock to open the file and
 * build a header packet. Each reply arrives in CEventFm_answerUpGis, which builds the next packet
 * with FileBlock or ConFileBlock and sends it until m_BlockNum reaches m_BlockSum. Every packet
 * builder refills the shared lstBytes buffer and reads through the shared fs/br pair. A reconnect
 * restarts from the header, a cancel goes out on the next reply after isStopUpload is set, and
 * closing the form unhooks the three CEventFm events hooked on load.
 */
#region

using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using CommonType;
using OpenNETCF.Drawing;
using QSurvey.Properties;

#endregion

namespace QSurvey
{
	public class FrmUpload : Form
	{
		/// <summary>
		/// Reader over fs; every block is read through it, so its position always equals the next
		/// byte to send.
		/// </summary>
		private BinaryReader br;
		/// <summary>
		/// Stream over the file actually sent, which is the ZIP when compression is on and the
		/// chosen file otherwise; FileHeadBlock opens it and the finish, cancel and close paths
		/// close it.
		/// </summary>
		private FileStream fs;
		/// <summary>
		/// 块总数
		/// </summary>
		private short m_BlockSum = -1;
		/// <summary>
		/// 块编号
		/// </summary>
		private short m_BlockNum = -1;
		/// <summary>
		/// 每块的文件长
		/// </summary>
		private int m_FileBlockLength = -1;
		/// <summary>
		/// Stream offset where the last block built by FileBlock began; it is written into that
		/// packet.
		/// </summary>
		private int m_BeginPosition = -1;
		/// <summary>
		/// Size of the file being sent in kilobytes, shown in label_UploadSpeed; for example 10000
		/// bytes gives 9.766.
		/// </summary>
		private float m_FileSize;
		/// <summary>
		/// 是否中断进度条
		/// </summary>
		private bool isStopUpload;
		/// <summary>
		/// 是否压缩文件
		/// </summary>
		private bool isCompressFiles = true;
		/// <summary>
		/// True from the start of an upload until it finishes, is cancelled or the network drops;
		/// picClose_Click only asks for confirmation while it is set.
		/// </summary>
		private bool m_bIsUploading = false;
		/// <summary>
		/// Progress callback type; it is run with BeginInvoke so it executes on the form's thread.
		/// </summary>
		private delegate void SetProccessValueHandle(int state);
		/// <summary>
		/// Points at SetState while blocks are going out, and at UploadOK or UploadCancel when the
		/// upload ends, so the next BeginInvoke resets the controls.
		/// </summary>
		private SetProccessValueHandle SetProccessValue;
		private System.ComponentModel.IContainer components;

		#region //窗体中内容

		private Label label1;
		private TextBox txtSplit;
		private PictureBox picClose;
		private Button btnUpload;
		private Button btnSltFile;
		/// <summary>
		/// Path of the chosen file; it starts as the project directory so the file dialog can open
		/// there.
		/// </summary>
		private string m_loadPath = string.Empty;
		private OpenFileDialog ofdProFile;
		private Label label2;
		private ProgressBar progressBar1;
		private Label label3;
		private ComboBox comboBox1;
		private Label label4;
		private Button btnCancel;
		private TextBox textBox_SendFilePath;
		/// <summary>
		/// Path of the file really read and sent: the ZIP under rootPath\Temp, or m_loadPath itself
		/// when compression is off.
		/// </summary>
		private string m_TemporaryFilePath = string.Empty;
		private Label label_UploadSpeed;
		private Button btnNetView;
		private Label label_NetStatus;
		private CheckBox checkBox_Compress;
		private PictureBox picView;

		#endregion

		public FrmUpload()
		{
			//
			// Required for Windows Form Designer support
            //
            InitializeComponent();
            // Escape is mapped to the same handler as the close picture, so it follows the same
            // confirm-and-unhook path.
            CHotKey hotKey = new CHotKey(this, true);
            hotKey.HotKeyMap.Add(System.Windows.Forms.Keys.Escape, new EventHandler(this.picClose_Click)); 
            picClose.Image = Resources.cancel;
			comboBox1.SelectedIndex = 1;
			// Default block payload length, 2029 bytes; this matches what comboBox1_TextChanged
			// computes for an entry of 2.
			m_FileBlockLength = 2048 - 19;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region //主要函数

		private void FrmUpload_Load(object sender, EventArgs e)
		{
			comboBox1.Enabled = true;
			btnSltFile.Enabled = true;
			checkBox_Compress.Enabled = true;
			progressBar1.Visible = false;
			label_UploadSpeed.Visible = false;
			// These three subscriptions are removed again in every branch of picClose_Click.
			CEventFm.answerUpGis += CEventFm_answerUpGis;
			CEventFm.resetNet += CEventFm_resetNet;
			CEventFm.netOff += CEventFm_netOff;
			// The upload button is only enabled when GIS data upload is switched on.
			if (CGbParas.m_IsUpGISData)
			{
				btnUpload.Enabled = true;
			}
			m_loadPath = CGbParas.diffPrjDirecty;
		}

		private void picClose_Click(object sender, EventArgs e)
		{
			// All branches do the same cleanup: re-enable GGA sending, unhook the events, close
			// the stream and reader, and close the form. Only an upload in progress asks the user
			// first, and Cancel in that dialog leaves the form open.
			if (CGbParas.m_IsUpGISData)
			{
				if (m_bIsUploading) //正在上传
				{
					DialogResult result = MessageBox.Show(Resources.Upload_File_Exit,
														  Resources.DiffWork_Upload,
														  MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (result == DialogResult.OK)
					{
						FrmGPRSSet.m_isSendGGAMsg = true;
						CEventFm.answerUpGis -= CEventFm_answerUpGis;
						CEventFm.resetNet -= CEventFm_resetNet;
						CEventFm.netOff -= CEventFm_netOff;
						if (fs != null) fs.Close();
						if (br != null) br.Close();
						CFileOperations fileOperation = new CFileOperations();
						string logMsg = Resources.Log_UploadFile_Fail;
					    Close();
					}
				}
				else //已经上传完毕
				{
					FrmGPRSSet.m_isSendGGAMsg = true;
					CEventFm.answerUpGis -= CEventFm_answerUpGis;
					CEventFm.resetNet -= CEventFm_resetNet;
					CEventFm.netOff -= CEventFm_netOff;
					if (fs != null) fs.Close();
					if (br != null) br.Close();
					Close();
				}
			}
			else
			{
				FrmGPRSSet.m_isSendGGAMsg = true;
				CEventFm.answerUpGis -= CEventFm_answerUpGis;
				CEventFm.resetNet -= CEventFm_resetNet;
				CEventFm.netOff -= CEventFm_netOff;
				if (fs != null) fs.Close();
				if (br != null) br.Close();
				Close();
			}
		}

		#endregion

		private void btnSltFile_Click(object sender, EventArgs e)
		{
			try
			{
				// m_loadPath may be a directory or a file here; GetDirectoryName takes its parent
				// folder either way.
				ofdProFile.InitialDirectory = System.IO.Path.GetDirectoryName(m_loadPath);
				if (ofdProFile.ShowDialog() == DialogResult.OK)
				{
					m_loadPath = ofdProFile.FileName;
					textBox_SendFilePath.Text = ofdProFile.FileName;
					textBox_SendFilePath.SelectionStart = m_loadPath.Length;

					// Loads the file as a preview; a file that is not a readable image throws, and
					// the catch shows the logo instead.
					picView.Image = new Bitmap(m_loadPath);
					picView.Refresh();
				}
			}
			catch
			{
				picView.Image = Resources.logo1;
				picView.Refresh();
			}
		}

		private void checkBox_Compress_CheckStateChanged(object sender, EventArgs e)
		{
			isCompressFiles = checkBox_Compress.Checked;
		}

		private void btnUpload_Click(object sender, EventArgs e)
		{
			// The existence check uses the text box while later steps use m_loadPath;
			// btnSltFile_Click sets both to the same name.
			if (!System.IO.File.Exists(textBox_SendFilePath.Text))
			{
				System.Windows.Forms.MessageBox.Show(Resources.SelectFileForUpload);
				return;
			}
			SetProccessValue = SetState;
			if (m_loadPath != string.Empty)
			{
				// A path with no dot is ignored silently.
				if (m_loadPath.IndexOf('.') < 0) return;
				if (CGbParas.m_IsUpGISData)
				{
					// FileHeadBlock leaves the header packet in lstBytes; it is only sent when the
					// file could be prepared and opened.
					if (FileHeadBlock())
					{
						Invoke(new EventHandler(delegate
						{
							m_bIsUploading = true;
							btnUpload.Enabled = false;
							comboBox1.Enabled = false;
							btnSltFile.Enabled = false;
							checkBox_Compress.Enabled = false;
							progressBar1.Value = 0;
							progressBar1.Visible = true;
							label_UploadSpeed.Visible = true;
							label_UploadSpeed.Text = "0/" + m_FileSize.ToString("0.00") + "KB";
						}));

						// GGA messages are paused for the length of the upload; every finish,
						// cancel and close path sets this back to true.
						FrmGPRSSet.m_isSendGGAMsg = false;
						CEventFm.DoUpGISData("QSUGIS", lstBytes.ToArray());
						CFileOperations fileOperation = new CFileOperations();
						string logMsg = string.Empty; ;
						if (System.Globalization.CultureInfo.CurrentCulture.CompareInfo.Name == "zh-CN")
						{
							logMsg = Resources.Log_UploadFile_Start + " \"" + m_loadPath + "\",大小：" + m_FileSize.ToString("0.000") + "KB。";
						}
						else
						{
							logMsg = Resources.Log_UploadFile_Start + " \"" + m_loadPath + "\",file size：" + m_FileSize.ToString("0.000") + "KB。";
						}
					}
				}
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// Only raises the stop flag; the cancel command itself goes out from
			// CEventFm_answerUpGis when the next reply arrives, and the UI is reset on the "QK"
			// acknowledgement.
			if (CGbParas.m_IsUpGISData)//
			{
				Invoke(new EventHandler(delegate
															{
																btnCancel.Enabled = false;
																isStopUpload = true;
															}));
			}
			else
			{
				// Only swaps the callback; the controls are reset the next time a BeginInvoke runs
				// it.
				SetProccessValue = UploadOK;
				FrmGPRSSet.m_isSendGGAMsg = true;
			}
		}

		private void btnNetView_Click(object sender, EventArgs e)
		{
			if (FrmMainForm.gprsSet != null)
			{
				FrmMainForm.gprsSet.Show();
			}
			else
			{
				FrmMainForm.gprsSet = new FrmGPRSSet();
				// The handler clears the shared reference when the window is disposed, so the next
				// click creates a new one.
				FrmMainForm.gprsSet.Disposed += gprsSet_Disposed;
				FrmMainForm.gprsSet.Show();
			}
		}

		private void gprsSet_Disposed(object sender, EventArgs e)
		{
			FrmMainForm.gprsSet.Disposed -= gprsSet_Disposed;
			FrmMainForm.gprsSet = null;
		}

		private void comboBox1_TextChanged(object sender, EventArgs e)
		{
			string s_countNo = comboBox1.Text;
			// The entry must be a whole number of kilobytes; Int32.Parse throws on anything else.
			// For "4" the payload becomes 4 * 1024 - 19 = 4077 bytes.
			int s_count = Int32.Parse(s_countNo);
			m_FileBlockLength = s_count * 1024 - 19;
		}

		#region //属性操作

		private void SetState(int state)
		{
			// Values above the bar's maximum are ignored instead of being assigned.
			if (state <= progressBar1.Maximum)
				progressBar1.Value = state;
		}

		/// <summary>
		/// Ends a finished upload: clears the busy flag and makes the controls usable again; the
		/// int argument is not used.
		/// </summary>
		private void UploadOK(int tmp)//初始化
		{
			m_bIsUploading = false;
			if (CGbParas.m_IsUpGISData)
			{
				btnUpload.Enabled = true;
			}
			comboBox1.Enabled = true;
			btnSltFile.Enabled = true;
			checkBox_Compress.Enabled = true;
			progressBar1.Visible = false;
			label_UploadSpeed.Visible = false;
			btnUpload.Text = Resources.Upload_Upload;
		}

		/// <summary>
		/// Same reset as UploadOK, and it also re-enables btnCancel, which btnCancel_Click
		/// disabled.
		/// </summary>
		private void UploadCancel(int tmp)//初始化
		{
			m_bIsUploading = false;
			if (CGbParas.m_IsUpGISData)
			{
				btnUpload.Enabled = true;
			}
			comboBox1.Enabled = true;
			btnSltFile.Enabled = true;
			checkBox_Compress.Enabled = true;
			progressBar1.Visible = false;
			label_UploadSpeed.Visible = false;
			btnCancel.Enabled = true;
			btnUpload.Text = Resources.Upload_Upload;
		}

		#endregion

		#region //感应事件

		private void CEventFm_answerUpGis(string objType, string answer, byte[] answerMsg)
		{
			// A pending stop is turned into a cancel command on any reply, before the reply itself
			// is handled.
			if (isStopUpload)
			{
				SendCancelCommand();
			}
			if (objType == "QF")//发送文件,答案是2位:第1位是'Q'。第2位为'G'表明成功收到；'F'表明没有收到。
			{
				if (answer == "QG")//表明成功
				{
					// The request id sits at byte offset 5 of this answer and at offset 6 of the
					// "QP" answer; it is removed from the shared id list once acknowledged.
					int requestID = BitConverter.ToInt32(answerMsg, 5);
					CGbParas.list_iRequestID.Remove(requestID);
					// The header was accepted, so m_BlockNum goes from 0 to 1 and the first data
					// block is read from the start of the stream.
					m_BlockNum += 1;
					FileBlock();
					CEventFm.DoUpGISData("QC", lstBytes.ToArray());
				}
				else if (answer == "QP")
				{
					int requestID = BitConverter.ToInt32(answerMsg, 6);
					CGbParas.list_iRequestID.Remove(requestID);
					// lstBytes still holds the last packet built, so the same bytes are sent
					// again.
					CEventFm.DoUpGISData("QR", lstBytes.ToArray());
				}
				else if (answer == "QJ")//这是由后台返回的续传信息
				{
					// Offset the server already holds; equal to the file length means nothing
					// remains, so the upload is finished.
					int m_Position = BitConverter.ToInt32(answerMsg, 10);
					if (m_Position == fs.Length)
					{
						fs.Close();
						br.Close();
						Invoke(new EventHandler(delegate
						{
							label_UploadSpeed.Text = m_FileSize.ToString("0.000") + "/" + m_FileSize.ToString("0.000") + "KB";
						}));
						SetProccessValue = UploadOK;
						BeginInvoke(SetProccessValue, new object[] { 100 });
						FrmGPRSSet.m_isSendGGAMsg = true;
						MessageBox.Show(Resources.Upload_File_Ok);
						CFileOperations fileOperation = new CFileOperations();
						string logMsg = Resources.Log_UploadFile_End;
						if (isCompressFiles)
						{
							System.IO.File.Delete(m_TemporaryFilePath);
						}
						GC.Collect();
					}
					else
					{
						// Resumes on a block boundary. With 2029-byte blocks and an offset of
						// 5000: m_BlockNum = 5000 / 2029 + 1 = 3, and m_Sum = 2029 - 5000 % 2029 =
						// 2029 - 942 = 1087, so the block covers 5000 to 6087, which is the end of
						// block 3 (3 * 2029).
						m_BlockNum = (short)(m_Position / m_FileBlockLength + 1);
						int m_Sum = m_FileBlockLength - m_Position % m_FileBlockLength;
						ConFileBlock(m_Position, m_Sum);
						CEventFm.DoUpGISData("QS", lstBytes.ToArray());
						Invoke(new EventHandler(delegate
						{
							label_UploadSpeed.Text = ((m_BlockNum - 1) * m_FileBlockLength / 1024f).ToString("0.000") + "/" + m_FileSize.ToString("0.000") + "KB";
						}));
						// Progress is the block number as a percentage of m_BlockSum, for example
						// 3 of 6 gives 50.
						BeginInvoke(SetProccessValue, new object[] { (int)(m_BlockNum * 100.0 / m_BlockSum) });
					}
				}
			}
			else if (objType == "QB")//文件数据块
			{
				if (answer == "QG")
				{
					m_BlockNum += 1;
					// Each acknowledged block advances the count; with a 10000-byte file and
					// 2029-byte blocks, m_BlockSum is 6, data goes out at counts 1 to 5, and the
					// acknowledgement that reaches 6 ends the upload.
					if (m_BlockNum < m_BlockSum)
					{
						FileBlock();
						CEventFm.DoUpGISData("QC", lstBytes.ToArray());
						Invoke(new EventHandler(delegate
						{
							label_UploadSpeed.Text = ((m_BlockNum - 1) * m_FileBlockLength / 1024f).ToString("0.000") + "/" + m_FileSize.ToString("0.000") + "KB";
						}));
						BeginInvoke(SetProccessValue, new object[] { (int)(m_BlockNum * 100.0 / m_BlockSum) });
					}
					else
					{
						fs.Close();
						br.Close();
						Invoke(new EventHandler(delegate
						{
							label_UploadSpeed.Text = m_FileSize.ToString("0.000") + "/" + m_FileSize.ToString("0.000") + "KB";
						}));
						SetProccessValue = UploadOK;
						BeginInvoke(SetProccessValue, new object[] { 100 });
						FrmGPRSSet.m_isSendGGAMsg = true;
						MessageBox.Show(Resources.Upload_File_Ok);
						if (isCompressFiles)
						{
							System.IO.File.Delete(m_TemporaryFilePath);
						}
						GC.Collect();
					}
				}
				else if (answer == "QF")
				{
					// The block was not received, so lstBytes, still holding it, is sent again
					// unchanged.
					CEventFm.DoUpGISData("QV", lstBytes.ToArray());
				}
			}
			else if (objType == "QE")
			{
				if (answer == "QG")
				{
					DialogResult result = MessageBox.Show(Resources.Upload_File_Fail, Resources.DiffWork_Upload,
							MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (result == DialogResult.OK)
					{
						// On OK the whole upload restarts from a new header packet; on Cancel the
						// stream is closed and the controls are reset.
						if (FileHeadBlock())
						{
							CEventFm.DoUpGISData("QF", lstBytes.ToArray());
						}
					}
					else
					{
						br.Close();
						fs.Close();
						FrmGPRSSet.m_isSendGGAMsg = true;
						SetProccessValue = UploadOK;
						BeginInvoke(SetProccessValue, new object[] { 100 });
					}
				}
			}
			else if (objType == "QK")
			{
				if (answer == "QG")
				{
					// Cleanup only runs if this form asked to stop; isStopUpload is cleared so the
					// next upload is not cancelled at once.
					if (isStopUpload)
					{
						fs.Close();
						br.Close();
						isStopUpload = false;
						FrmGPRSSet.m_isSendGGAMsg = true;
						SetProccessValue = UploadCancel;
						BeginInvoke(SetProccessValue, new object[] { 100 });
						CFileOperations fileOperation = new CFileOperations();
						string logMsg = Resources.Log_UploadFile_Cancel;
						if (isCompressFiles)
						{
							// The ZIP only exists in the temp folder when compression is on, so
							// only then is it removed.
							System.IO.File.Delete(m_TemporaryFilePath);
						}
					}
				}
			}
		}

		private void CEventFm_resetNet()
		{
			if (CGbParas.m_IsUpGISData)
			{
				Invoke(new EventHandler(delegate
				{
					label_NetStatus.Visible = false;

				}));
				// A reconnect restarts an unfinished upload from the header; FileHeadBlock closes
				// the old stream first and rebuilds the ZIP.
				if (m_BlockNum < m_BlockSum)//当m_BlockNum==m_BlockSum表明文件已经上传完毕
				{
					if (FileHeadBlock())//如果GIS断网或者重新连接，那么从头开始上传文件
					{
						CEventFm.DoUpGISData("QF", lstBytes.ToArray());
					}
				}
			}
		}

		private void CEventFm_netOff(byte bytType)
		{
			// Makes the controls usable again and shows the network-off notice; the open stream is
			// left for FileHeadBlock or the close path to close.
			Invoke(new EventHandler(delegate
																{
																	m_bIsUploading = false;
																	if (CGbParas.m_IsUpGISData)
																	{
																		btnUpload.Enabled = true;
																	}
																	comboBox1.Enabled = true;
																	btnSltFile.Enabled = true;
																	checkBox_Compress.Enabled = true;
																	label_NetStatus.Visible = true;
																	label_NetStatus.Text = Resources.Upload_Net_Off;
																	btnUpload.Text = Resources.Upload_Upload;

																	CFileOperations fileOperation = new CFileOperations();
																	string logMsg = Resources.Upload_Net_Off;
																}));
		}

		#endregion

		#region //组包

		/// <summary>
		/// 传输内容和内容长度
		/// </summary>
		public System.Collections.Generic.List<byte> lstBytes = new System.Collections.Generic.List<byte>(1);

		/// <summary>
		/// 发送GIS中断命令
		/// </summary>
		private void SendCancelCommand()
		{
			// Every builder follows the same layout: header bytes, the int 6, a function id, the
			// payload, then CR LF. The total length is inserted last at byte offset 8, and the + 4
			// counts those four inserted bytes. For a header of H bytes this packet holds H + 10
			// bytes before the insert, so the length written is H + 14.
			lstBytes.Clear();
			lstBytes.TrimExcess();
			lstBytes.AddRange(CGbParas.bytHeaderData);//添加包头
			int initMsgLength = 6;//这个长度是包总长的前面内容长度用来描述包的总长度的
			lstBytes.AddRange(BitConverter.GetBytes(initMsgLength));
			int funcID = 3;//3: 中断命令
			lstBytes.AddRange(BitConverter.GetBytes(funcID));
			lstBytes.Add(0x0D); lstBytes.Add(0x0A);
			int s_totalLength = lstBytes.Count + 4;
			lstBytes.InsertRange(8, BitConverter.GetBytes(s_totalLength));
			CEventFm.DoUpGISData("QK", lstBytes.ToArray());
		}

		/// <summary>
		/// 将当前日期的数据变成String，用于打包发送
		/// </summary>
		/// <returns></returns>
		private long DateTimeToString(DateTime dt)
		{
			int iYear = dt.Year;//获取系统的年份
			int Month = dt.Month;//获取系统的月份
			int Day = dt.Day;//获取系统的天数
			int Hour = dt.Hour;//获取系统的小时
			int Minute = dt.Minute;//获取系统的分钟
			int Second = dt.Second;//获取系算的秒数
			// Joins the date parts as decimal digits without zero padding, so a one-digit month or
			// hour adds one digit, and parses the result as a long.
			string datestring = iYear.ToString() + Month.ToString() + Day.ToString() + Hour.ToString() + Minute.ToString() + Second.ToString();
			long result = long.Parse(datestring);
			return result;
		}

		private bool FileHeadBlock()
		{
			try
			{
				// Resets the block count to 0 so replies count from the header again; this is also
				// the path taken on retry and reconnect.
				m_BlockNum = 0;
				lstBytes.Clear();
				lstBytes.TrimExcess();
				// On a restart the previous reader and stream are closed before the file is
				// rebuilt or reopened, so the file is never held open twice.
				if (fs != null)
				{
					br.Close();
					fs.Close();
					br = null;
					fs = null;
				}
				// Any earlier ZIP of the same name is deleted, so the zip step always runs and the
				// file is compressed again on each call.
				if (isCompressFiles)
				{
					m_TemporaryFilePath = CGbParas.rootPath +
								"\\Temp\\" +
								System.IO.Path.GetFileNameWithoutExtension(m_loadPath) +
								".ZIP";
					// The ZIP is built afresh in the program's temp folder on every upload.
					Directory.CreateDirectory(CGbParas.rootPath + "\\Temp");
					if (File.Exists(m_TemporaryFilePath))
					{
						File.Delete(m_TemporaryFilePath);
					}
					if (!File.Exists(m_TemporaryFilePath))
					{
						btnUpload.Text = Resources.Upload_Compressing;
						ZipClass z = new ZipClass();
						z.ZipFiles(new string[] { m_loadPath }, m_TemporaryFilePath, 2048);
						btnUpload.Text = Resources.Upload_Upload;
					}
				}
				else
				{
					m_TemporaryFilePath = m_loadPath;
				}
				//文件名包含后缀
				string fileName = System.IO.Path.GetFileName(m_TemporaryFilePath);
				//项目名
				string projectName = System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(m_loadPath)))));
				string workPrjPath = CGbParas.m_workPath;
				string workPrjName = string.Empty;
				// The current work name is the folder holding m_workPath; it stays empty when no
				// work path is set.
				if (CGbParas.m_workPath != null && CGbParas.m_workPath != "")
				{
					workPrjName = System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetDirectoryName(workPrjPath));//获取当前作业的名称
				}

				fs = new FileStream(m_TemporaryFilePath, FileMode.Open);
				br = new BinaryReader(fs);
				int fileSize = (int)fs.Length;
				m_FileSize = fileSize / 1024f;
				// The count is file length divided by block length plus 2: 10000 bytes with
				// 2029-byte blocks gives 4 + 2 = 6. The cast to short limits it to 32767.
				m_BlockSum = (short)(fileSize / m_FileBlockLength + 2);
				lstBytes.Clear();
				lstBytes.TrimExcess();
				lstBytes.AddRange(CGbParas.bytHeaderData);
				int initMsgLength = 6;//这个长度是包总长的前面内容长度用来描述包的总长度的
				lstBytes.AddRange(BitConverter.GetBytes(initMsgLength));
				int funcID = 1;//来描述包的功能ID:1: 上传文件
				lstBytes.AddRange(BitConverter.GetBytes(funcID));
				//产生一个本次上传的编号
				Random r = new Random();
				int number;
				// Draws random ids until one is not already in the shared list, then records it so
				// later uploads cannot reuse it while it is pending.
				do
				{
					number = r.Next();
				} while (CGbParas.list_iRequestID.IndexOf(number) >= 0);
				CGbParas.list_iRequestID.Add(number);
				lstBytes.AddRange(BitConverter.GetBytes(number));
				int fileLength = (int)fs.Length;
				lstBytes.AddRange(BitConverter.GetBytes(fileLength));
				short projNameLength = -1;
				short fileNameLength = (short)Encoding.UTF8.GetByteCount(fileName);
				// The project name is only sent when it matches the current work; otherwise an
				// empty name with length 0 is sent.
				if (workPrjName == projectName)
				{
					projNameLength = (short)Encoding.UTF8.GetByteCount(projectName);
				}
				else
				{
					projectName = "";
					projNameLength = 0;
				}
				lstBytes.AddRange(BitConverter.GetBytes(projNameLength));
				lstBytes.AddRange(Encoding.UTF8.GetBytes(projectName));
				lstBytes.AddRange(BitConverter.GetBytes(fileNameLength));
				lstBytes.AddRange(Encoding.UTF8.GetBytes(fileName));
				// The date comes from the chosen file, not from the ZIP that is actually sent.
				FileInfo fileinfo = new FileInfo(m_loadPath);//获取文件的最后修改时间，也可以做一次文件的版本校验
				DateTime date = fileinfo.LastWriteTime;
				long filedate = DateTimeToString(date);
				lstBytes.AddRange(BitConverter.GetBytes(filedate));
				lstBytes.Add(0x0D);
				lstBytes.Add(0x0A);
				int s_totalLength = lstBytes.Count + 4;
				lstBytes.InsertRange(8, BitConverter.GetBytes(s_totalLength));
				return true;
			}
			catch
			{
				MessageBox.Show(Resources.Upload_FileOpen_Fail);
				return false;
			}
		}

		private void FileBlock()
		{
			lstBytes.Clear();
			lstBytes.TrimExcess();

			lstBytes.AddRange(CGbParas.bytHeaderData);
			int initMsgLength = 6;//这个长度是包总长的前面内容长度用来描述包的总长度的
			lstBytes.AddRange(BitConverter.GetBytes(initMsgLength));
			int funcID = 2;//来描述包的功能ID:2: 传输数据
			lstBytes.AddRange(BitConverter.GetBytes(funcID));
			// The offset is taken before reading, so it marks where this block's bytes start in
			// the file.
			m_BeginPosition = (int)fs.Position;
			lstBytes.AddRange(BitConverter.GetBytes(m_BeginPosition));
			int fileLength = (int)fs.Length;
			// The size test is on the whole file, not on what remains; at the end of the stream
			// ReadBytes returns only the bytes left.
			if (fileLength >= m_FileBlockLength)
				lstBytes.AddRange(br.ReadBytes(m_FileBlockLength));
			else
				lstBytes.AddRange(br.ReadBytes(fileLength));

			lstBytes.Add(0x0D);
			lstBytes.Add(0x0A);
			int s_totalLength = lstBytes.Count + 4;
			lstBytes.InsertRange(8, BitConverter.GetBytes(s_totalLength));
		}

		private void ConFileBlock(int m_Position, int sum)
		{
			lstBytes.Clear();
			lstBytes.TrimExcess();

			lstBytes.AddRange(CGbParas.bytHeaderData);
			int initMsgLength = 6;//这个长度是包总长的前面内容长度用来描述包的总长度的
			lstBytes.AddRange(BitConverter.GetBytes(initMsgLength));
			int funcID = 2;//来描述包的功能ID:2: 传输数据
			lstBytes.AddRange(BitConverter.GetBytes(funcID));
			// Seeks to the offset the server reported, so the reads that follow resume from there.
			fs.Position = m_Position;
			lstBytes.AddRange(BitConverter.GetBytes(m_Position));
			// Reads sum bytes, or only what remains after the offset when that is less.
			int fileLength = (int)fs.Length - m_Position;
			if (fileLength >= sum)
				lstBytes.AddRange(br.ReadBytes(sum));
			else
				lstBytes.AddRange(br.ReadBytes(fileLength));

			lstBytes.Add(0x0D);
			lstBytes.Add(0x0A);
			int s_totalLength = lstBytes.Count + 4;
			lstBytes.InsertRange(8, BitConverter.GetBytes(s_totalLength));
		}

		#endregion

		#region //作业包处理

		private void WriteFile(string strData)
		{
			//匹配路径和文件名
			string filename = CGbParas.rootPath + "\\Temp\\GisUpload.xml";
			if (File.Exists(filename))
			{
				File.Delete(filename);
			}
			//检测XML文件，如果不存在则创建  
			using (StreamWriter sw = File.AppendText(filename))
			{
				sw.WriteLine(strData);
				sw.Close();
			}
		}

		private string ReadFile()
		{
			string filename = CGbParas.rootPath + "\\Temp\\GisUpload.xml";
			StreamReader sr = new StreamReader(filename);
			// Returns only the first line, which is all WriteFile writes; the file must already
			// exist or the reader throws.
			string strData = sr.ReadLine();
			sr.Close();
			return strData;
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmUpload));
			this.label1 = new System.Windows.Forms.Label();
			this.txtSplit = new System.Windows.Forms.TextBox();
			this.picClose = new System.Windows.Forms.PictureBox();
			this.btnUpload = new System.Windows.Forms.Button();
			this.btnSltFile = new System.Windows.Forms.Button();
			this.ofdProFile = new System.Windows.Forms.OpenFileDialog();
			this.label2 = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.label3 = new System.Windows.Forms.Label();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.textBox_SendFilePath = new System.Windows.Forms.TextBox();
			this.label_UploadSpeed = new System.Windows.Forms.Label();
			this.btnNetView = new System.Windows.Forms.Button();
			this.label_NetStatus = new System.Windows.Forms.Label();
			this.checkBox_Compress = new System.Windows.Forms.CheckBox();
			this.picView = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// txtSplit
			// 
			this.txtSplit.BackColor = System.Drawing.Color.Gray;
			this.txtSplit.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.txtSplit, "txtSplit");
			this.txtSplit.Name = "txtSplit";
			// 
			// picClose
			// 
			resources.ApplyResources(this.picClose, "picClose");
			this.picClose.Name = "picClose";
			this.picClose.Click += new System.EventHandler(this.picClose_Click);
			// 
			// btnUpload
			// 
			resources.ApplyResources(this.btnUpload, "btnUpload");
			this.btnUpload.Name = "btnUpload";
			this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
			// 
			// btnSltFile
			// 
			resources.ApplyResources(this.btnSltFile, "btnSltFile");
			this.btnSltFile.Name = "btnSltFile";
			this.btnSltFile.Click += new System.EventHandler(this.btnSltFile_Click);
			// 
			// ofdProFile
			// 
			this.ofdProFile.FileName = "*.QZP";
			resources.ApplyResources(this.ofdProFile, "ofdProFile");
			this.ofdProFile.FilterIndex = 3;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// progressBar1
			// 
			resources.ApplyResources(this.progressBar1, "progressBar1");
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Value = 10;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// comboBox1
			// 
			this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox1.Items.Add(((System.Resources.ResourceManager)(resources)).GetString("comboBox1.Items"));
			this.comboBox1.Items.Add(((System.Resources.ResourceManager)(resources)).GetString("comboBox1.Items1"));
			this.comboBox1.Items.Add(((System.Resources.ResourceManager)(resources)).GetString("comboBox1.Items2"));
			this.comboBox1.Items.Add(((System.Resources.ResourceManager)(resources)).GetString("comboBox1.Items3"));
			this.comboBox1.Items.Add(((System.Resources.ResourceManager)(resources)).GetString("comboBox1.Items4"));
			this.comboBox1.Items.Add(((System.Resources.ResourceManager)(resources)).GetString("comboBox1.Items5"));
			this.comboBox1.Items.Add(((System.Resources.ResourceManager)(resources)).GetString("comboBox1.Items6"));
			this.comboBox1.Items.Add(((System.Resources.ResourceManager)(resources)).GetString("comboBox1.Items7"));
			resources.ApplyResources(this.comboBox1, "comboBox1");
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.TextChanged += new System.EventHandler(this.comboBox1_TextChanged);
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// textBox_SendFilePath
			// 
			resources.ApplyResources(this.textBox_SendFilePath, "textBox_SendFilePath");
			this.textBox_SendFilePath.Name = "textBox_SendFilePath";
			this.textBox_SendFilePath.ReadOnly = true;
			// 
			// label_UploadSpeed
			// 
			resources.ApplyResources(this.label_UploadSpeed, "label_UploadSpeed");
			this.label_UploadSpeed.Name = "label_UploadSpeed";
			// 
			// btnNetView
			// 
			resources.ApplyResources(this.btnNetView, "btnNetView");
			this.btnNetView.Name = "btnNetView";
			this.btnNetView.Click += new System.EventHandler(this.btnNetView_Click);
			// 
			// label_NetStatus
			// 
			this.label_NetStatus.ForeColor = System.Drawing.Color.Red;
			resources.ApplyResources(this.label_NetStatus, "label_NetStatus");
			this.label_NetStatus.Name = "label_NetStatus";
			// 
			// checkBox_Compress
			// 
			this.checkBox_Compress.Checked = true;
			this.checkBox_Compress.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.checkBox_Compress, "checkBox_Compress");
			this.checkBox_Compress.Name = "checkBox_Compress";
			this.checkBox_Compress.CheckStateChanged += new System.EventHandler(this.checkBox_Compress_CheckStateChanged);
			// 
			// picView
			// 
			this.picView.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.picView, "picView");
			this.picView.Name = "picView";
			// 
			// FrmUpload
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
			this.ControlBox = false;
			this.Controls.Add(this.picView);
			this.Controls.Add(this.checkBox_Compress);
			this.Controls.Add(this.label_NetStatus);
			this.Controls.Add(this.label_UploadSpeed);
			this.Controls.Add(this.textBox_SendFilePath);
			this.Controls.Add(this.comboBox1);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.btnNetView);
			this.Controls.Add(this.btnSltFile);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnUpload);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtSplit);
			this.Controls.Add(this.picClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "FrmUpload";
			this.Load += new System.EventHandler(this.FrmUpload_Load);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
