/*
 * Sends or receives one file over a serial port reached through Bluetooth, one packet at a time:
 * each packet waits for a short text reply from the peer before the next is sent. On the sending
 * side btnTransmit_Click can zip the file first, then SendFileHead writes a header packet.
 * m_mySerialPort_DataReceived reacts to each reply by sending the next block through
 * SendFileBlock, or by resending the packet still held in lstByts. On the receiving side the same
 * handler adds the incoming bytes to m_ReceivedBuffers, and AnalyseReceiveBuffer cuts out whole
 * packets, writes the file through RecieveFileHead and RecieveFileBlock, and replies with success,
 * failure or completion text. The port event runs off the UI thread, so screen changes and
 * end-of-transfer cleanup are posted through BeginInvoke to UpdateUI and SetProcessStatus, which
 * reset the shared counters and the temporary zip path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using System.IO;
using System.IO.Ports;
using System.Threading;

using QUADATIA.Win32;
using System.Reflection;

namespace QUADATIA.BlueToothCom
{
    /// <summary>
    /// One form serves both roles; m_nWorkType picks which branch of the data handler runs, and the
    /// port is opened by the pairing dialog shown from btnBTSet_Click, not by this class.
    /// </summary>
    public class FrmBTTransmit : Form
    {
        //串口用于发送文件
        private SerialPort m_mySerialPort = new SerialPort();
        /// <summary>
        /// On the sending side, the path of the file to send; on the receiving side, the target
        /// folder, which RecieveFileHead extends to the full path of the file being written.
        /// </summary>
        private string m_strFilePath;
        private BinaryReader m_BRFile;
        private FileStream m_FSFile;
        /// <summary>
        /// Size of the sent file in KiB, set by SendFileHead from the stream length divided by
        /// 1024.
        /// </summary>
        private float m_FileSize;
        /// <summary>
        /// Receive-side byte queue that persists across DataReceived calls, so a packet split over
        /// several reads is put back together before parsing.
        /// </summary>
        private List<byte> m_ReceivedBuffers = new List<byte>(1);
        private string m_strZipTempPath = String.Empty;
        /// <summary>
        /// The packet most recently built by SendFileHead or SendFileBlock; it is kept after the
        /// write so a failure reply can resend it byte for byte.
        /// </summary>
        private List<byte> lstByts = new List<byte>(1);

        //文件传输分块
        private int m_FileBlockLength = 4077;
        /// <summary>
        /// Total packet count for the transfer, header included; sender and receiver both use it as
        /// the divisor for progress, so the handler tests it against zero first.
        /// </summary>
        private short m_BlockSum = -1;
        /// <summary>
        /// Index of the current packet; reset to -1 after a transfer ends or is cancelled, and set
        /// to 0 once a header has been sent or accepted.
        /// </summary>
        private short m_BlockNum = -1;

        //界面更新变量
        private delegate void UpdateUIControl(string str);//分析处理接收到的消息
        /// <summary>
        /// Both delegates are invoked through BeginInvoke from the serial port event thread, so the
        /// label and progress bar are only touched on the UI thread.
        /// </summary>
        private delegate void UpdateProcess(int nProcess);//更新进度信息
        private UpdateUIControl m_UpdateUICon;
        private UpdateProcess m_UpdateProcessStatus;

        //主要工作类型
        private int m_nWorkType = 1;//0:接收 1:发送
        //软键盘
        private bool m_bKeyBoard = false;
        /// <summary>
        /// Connection state as returned by FrmBTMatch or set by UpdateUI; btnCancel_Click sends
        /// nothing unless this is Connect.
        /// </summary>
        private BlueToothStatus m_BTStatus;
        //记录接收到的串口数据
        private StringBuilder m_sbRecieveData=new StringBuilder();

        //记录应答发送成功消息
        private string m_strAnsSend=string.Empty;
        /// <summary>
        /// Tells the receive path whether the next packet to parse is a header or a data block; it
        /// is cleared on header failure and on a malformed packet so that parsing starts again from
        /// a header.
        /// </summary>
        private bool m_bHaveRecFHead = false;

        /// <summary>
        /// 蓝牙文件传送状态
        /// </summary>
        private enum TransmitStatus
        {
            SendHead = 0,
            SendBlock = 1,
            ReceiveHead = 2,
            ReceiveBlock = 3,
            Unknow = 4
        };

        /// <summary>
        /// Set true for the length of each DataReceived call; the close handlers wait on it for up
        /// to two seconds before closing the port.
        /// </summary>
        private bool m_bReceiving = false;

        public FrmBTTransmit()
        {
            InitializeComponent();
        }

        private void FrmBTTransmit_Load(object sender, EventArgs e)
        {
            //设置热键
            CHotKey h = new CHotKey(this, true);
            h.HotKeyMap.Add(Keys.Return, new EventHandler(picOK_Click));
            h.HotKeyMap.Add(Keys.Escape, new EventHandler(picCancel_Click));

            // Sets the text encoding used by ReadExisting and WriteLine, which carry the text
            // replies; packets are written as raw bytes.
            m_mySerialPort.Encoding = Encoding.UTF8;
            // 4096 matches the largest data packet: 4077 data bytes plus 17 header bytes plus CR
            // LF.
            m_mySerialPort.ReadBufferSize = 4096;

            rdbFile.Checked = rdbSend.Checked = true;

            // The transfer button stays disabled until btnBTSet_Click finds the port open after
            // the pairing dialog.
            if (m_mySerialPort.IsOpen == false)
            {
                btnStartTransmit.Enabled = false;
            }

            m_UpdateUICon = new UpdateUIControl(UpdateUI);

            m_strFilePath = txbSendFilePath.Text;
        }

        private void cBlockAnalyzer_evReceivedFileFinished(string filePath)
        {
            lblTranStatus.Text = Properties.Resources.BlueTooth_Tran_CompleteTran;
        }

        /// <summary>
        /// Opens the pairing dialog, which works on the same port object, while this form's handler
        /// is detached so it does not take the dialog's data. On return, if the port is open, it
        /// copies the connection state, enables the transfer button and attaches the handler again.
        /// </summary>
        private void btnBTSet_Click(object sender, EventArgs e)
        {
            //如果正在进行文件蓝牙传输，则退出，否则线程冲突
            if (lblTranStatus.Text.IndexOf(Properties.Resources.BlueTooth_Tran_Doing) >= 0)
                return;
            //关闭数据到达激发事件
            if (m_mySerialPort.IsOpen == true)
            {
                // Throws away bytes already waiting so they are not read as the start of a packet
                // later.
                m_mySerialPort.ReadExisting();
                m_mySerialPort.DataReceived -= new SerialDataReceivedEventHandler(m_mySerialPort_DataReceived);
            }
            else
                m_mySerialPort.DataReceived -= new SerialDataReceivedEventHandler(m_mySerialPort_DataReceived);
            // IsSubBT follows the receive radio button, so the dialog knows which role this side
            // takes.
            FrmBTMatch BTMatch = new FrmBTMatch(m_mySerialPort, m_BTStatus);
            if (rdbRecieve.Checked == true)
                BTMatch.IsSubBT = true;
            else
                BTMatch.IsSubBT = false;
            BTMatch.ShowDialog();
            if (m_mySerialPort.IsOpen == true)
            {
                m_BTStatus = BTMatch.GetBTStatus;
                if (m_BTStatus == BlueToothStatus.Connect)
                {
                    lblBTStatus.Text = Properties.Resources.BlueTooth_Tran_Connected;
                }
                else
                {
                    lblBTStatus.Text = Properties.Resources.BlueTooth_Tran_Unconnected;
                }
                btnStartTransmit.Enabled = true;
                m_mySerialPort.DataReceived += new SerialDataReceivedEventHandler(m_mySerialPort_DataReceived);
            }
        }

        /// <summary>
        /// rdbSend carries the only CheckedChanged handler for the role choice; because a radio
        /// button also raises CheckedChanged when it becomes unchecked, picking rdbRecieve lands
        /// here with Checked false and sets receive mode (0).
        /// </summary>
        private void rdbSend_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbSend.Checked == true)
            {
                chkCompress.Visible = true;
                rdbFile.Enabled = true;
                rdbFileInfo.Enabled = true;
                m_nWorkType = 1;
            }
            else
            {
                chkCompress.Visible = false;
                rdbFile.Enabled = false;
                rdbFileInfo.Enabled = false;
                m_nWorkType = 0;
            }
        }

        private void rdbFile_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Ignored while a transfer is running; otherwise the chosen path goes into both the field
        /// and the text box, and the cancel and completion paths later copy it back from the text
        /// box.
        /// </summary>
        private void btnSltFile_Click(object sender, EventArgs e)
        {
            if (lblTranStatus.Text.IndexOf(Properties.Resources.BlueTooth_Tran_Doing) >= 0)
                return;
            FolderBrowserDialog fbd = new FolderBrowserDialog();

            if (fbd.ShowDialog() == DialogResult.OK)
            {
                m_strFilePath = fbd.fullPath;
                txbSendFilePath.Text = fbd.fullPath;
            }
        }

        /// <summary>
        /// Starts a transfer after checking that the port is open, no transfer is running, a path
        /// is set and the status label does not show the unconnected text. Sending then writes the
        /// header at once; receiving only attaches the handler and waits for the peer's header.
        /// </summary>
        private void btnTransmit_Click(object sender, EventArgs e)
        {
            if (m_mySerialPort == null || m_mySerialPort.IsOpen == false)
                return;
            if (lblTranStatus.Text.IndexOf(Properties.Resources.BlueTooth_Tran_Doing) >= 0)
                return;
            //检验
            if (m_strFilePath == null || m_strFilePath == "")
            {
                MessageBox.Show(Properties.Resources.BlueTooth_Tran_SelectFile, Properties.Resources.BlueTooth_Remind);
                return;
            }
            if (lblBTStatus.Text.IndexOf(Properties.Resources.BlueTooth_Tran_Unconnected) >= 0)
            {
                MessageBox.Show(Properties.Resources.BlueTooth_Tran_Unconnected, Properties.Resources.BlueTooth_Remind);
                return;
            }

            //获取更新进度的委托
            if (m_UpdateProcessStatus == null)
            {
                // Assigned on first use because the receive parser posts progress through this
                // delegate and skips the update while it is null.
                m_UpdateProcessStatus = SetProcessStatus;
            }
            //发送过程，需要读取文件
            if (rdbSend.Checked == true)
            {
                // In send mode the path must name an existing file; in receive mode, further down,
                // it must name an existing folder.
                if (File.Exists(m_strFilePath) == false)
                {
                    MessageBox.Show(Properties.Resources.BlueTooth_Tran_UnExistFile, Properties.Resources.BlueTooth_Remind);
                    return;
                }

                //改变鼠标显示
                Cursor.Current = Cursors.WaitCursor;

                //打开文件数据到达激发事件
                m_mySerialPort.DataReceived += new SerialDataReceivedEventHandler(m_mySerialPort_DataReceived);

                //如果需要压缩，则压缩文件
                if (chkCompress.Checked == true)
                {
                    // The zip goes next to the source file with the same base name. When that zip
                    // already exists, the temporary path is cleared, the original file is sent
                    // uncompressed and the existing zip is left alone.
                    lblTranStatus.Text = Properties.Resources.BlueTooth_Tran_Compressing;
                    //压缩路径
                    m_strZipTempPath = Path.GetDirectoryName(m_strFilePath) + @"\" + Path.GetFileNameWithoutExtension(m_strFilePath) + ".zip";

                    if (File.Exists(m_strZipTempPath) == false)
                    {
                        ZipClass zip = new ZipClass();
                        zip.ZipFiles(new string[] { m_strFilePath }, m_strZipTempPath, 2048);
                    }
                    else
                        m_strZipTempPath = String.Empty;
                }

                lblTranStatus.Text = Properties.Resources.BlueTooth_Tran_Transmiting;
                //发送文件头
                SendFileHead();
                // Shows half a packet as progress before any reply; for example, with m_BlockSum
                // 4, 0.5 / 4 × 100 = 12.5, stored as 12.
                SetProcessStatus((int)((0.5 / m_BlockSum) * 100));
            }
            else if (rdbRecieve.Checked == true)
            {
                // In receive mode the path is a target folder, so Directory.Exists is used instead
                // of File.Exists.
                if (Directory.Exists(m_strFilePath) == false)
                {
                    MessageBox.Show(Properties.Resources.BlueTooth_Tran_UnExistFile, Properties.Resources.BlueTooth_Remind);
                    return;
                }

                m_mySerialPort.DataReceived += new SerialDataReceivedEventHandler(m_mySerialPort_DataReceived);

                lblTranStatus.Text = Properties.Resources.BlueTooth_Tran_Waiting;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (m_mySerialPort == null || m_mySerialPort.IsOpen == false)
                return;
            // Writes the cancel command that matches this side's role: a receiver writes
            // %%CancelTran, which the sender's text check looks for, and a sender writes the
            // command that the receiver's byte scan in AnalyseReceiveBuffer looks for. The handler
            // is then detached so no late reply is handled during cleanup.
            if (m_BTStatus != BlueToothStatus.Connect)
                return;
            //改变鼠标显示
            Cursor.Current = Cursors.WaitCursor;
            //发送取消传输命令
            m_mySerialPort.WriteLine(m_nWorkType == 1 ? "??FilCan\r\n" : "%%CancelTran\r\n");
            m_mySerialPort.DataReceived -= new SerialDataReceivedEventHandler(m_mySerialPort_DataReceived);

            //重置读写变量
            if (m_FSFile != null)
            {
                m_FSFile.Close();
                m_FSFile = null;
            }
            if (m_BRFile != null)
            {
                m_BRFile.Close();
                m_BRFile = null;
            }
            //发送:取消发送
            if (m_nWorkType == 1)
            {
                lblTranStatus.Text = Properties.Resources.BlueTooth_Tran_CancelTran;
                //删除临时压缩文件
                if (m_strZipTempPath != "" && File.Exists(m_strZipTempPath) == true)
                {
                    File.Delete(m_strZipTempPath);
                    m_strZipTempPath = String.Empty;
                }
            }
            else
            {
                m_strZipTempPath = String.Empty;
                lblTranStatus.Text = Properties.Resources.BlueTooth_Tran_CancelRec;
            }
            // Same reset as the CancelTran branch of UpdateUI, with m_bHaveRecFHead also cleared,
            // so the next transfer parses a header first.
            m_ReceivedBuffers.Clear();
            lstByts.Clear();
            m_BlockSum = 0;
            m_BlockNum = -1;
            m_bHaveRecFHead = false;
            m_strFilePath = txbSendFilePath.Text;
            m_strAnsSend = String.Empty;
            SetProcessStatus(0);
            //改变鼠标显示
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Closes the form after the user confirms. Before closing the port it calls Power.CloseBT,
        /// waits a second, drains pending input and detaches the handler.
        /// </summary>
        private void picOK_Click(object sender, EventArgs e)
        {
            DialogResult dlgRes = MessageBox.Show(Properties.Resources.BlueTooth_Tran_SureCancel, Properties.Resources.BlueTooth_Remind, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (dlgRes == DialogResult.No)
                return;
            if (m_mySerialPort != null && m_mySerialPort.IsOpen == true)
            {
                //关闭蓝牙电源
                Power.CloseBT();
                Thread.Sleep(1000);
                m_mySerialPort.ReadExisting();
                m_mySerialPort.DataReceived -= new SerialDataReceivedEventHandler(m_mySerialPort_DataReceived);
                // Pumps messages for up to 2000 ms while a DataReceived call is still running, so
                // its posted BeginInvoke work can run before the port closes.
                int tickCount = Environment.TickCount;
                while (m_bReceiving && Environment.TickCount - tickCount < 2000)
                {
                    Application.DoEvents();
                }
                m_mySerialPort.Close();
            }
            Close();
        }

        /// <summary>
        /// Same shutdown as picOK_Click, except the handler is detached before Power.CloseBT and
        /// the one-second wait rather than after them.
        /// </summary>
        private void picCancel_Click(object sender, EventArgs e)
        {
            DialogResult dlgRes = MessageBox.Show(Properties.Resources.BlueTooth_Tran_SureCancel, Properties.Resources.BlueTooth_Remind, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (dlgRes == DialogResult.No)
                return;
            if (m_mySerialPort != null && m_mySerialPort.IsOpen == true)
            {
                m_mySerialPort.DataReceived -= new SerialDataReceivedEventHandler(m_mySerialPort_DataReceived);

                //关闭蓝牙电源
                Power.CloseBT();
                Thread.Sleep(1000);

                m_mySerialPort.ReadExisting();
                int tickCount = Environment.TickCount;
                while (m_bReceiving && Environment.TickCount - tickCount < 2000)
                {
                    Application.DoEvents();
                }
                m_mySerialPort.Close();
            }
            Close();
        }

        /// <summary>
        /// Raised by SerialPort on a worker thread. In send mode it handles the receiver's text
        /// replies; in receive mode it queues raw bytes and parses them. SendFileBlock and the
        /// resends run directly on this thread, while UI changes are posted through BeginInvoke.
        /// </summary>
        private void m_mySerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            m_bReceiving = true;
            //发送文件
            if (m_nWorkType == 1)
            {
                // Replies can arrive in pieces, so text piles up in m_strAnsSend until one of the
                // tokens below is found. The tokens are tested in order, and the buffer is cleared
                // once one is handled.
                m_strAnsSend += m_mySerialPort.ReadExisting();
                if (m_strAnsSend.IndexOf("%%CancelTran") >= 0)
                {
                    m_strAnsSend = String.Empty;

                    this.BeginInvoke(m_UpdateUICon, "%%CancelTran");
                }
                else if (m_strAnsSend.IndexOf("%%RecFhSuccess") >= 0)//文件头应答，马上发送文件块
                {
                    // The header reply moves the counter from 0 to 1, so the first data block is
                    // packet 1 of m_BlockSum.
                    m_BlockNum++;

                    //避免除0
                    if (m_BlockSum == 0)
                        return;
                    // Progress is integer percent; for example, packet 1 of 4 gives 100 / 4 = 25.
                    this.BeginInvoke(m_UpdateProcessStatus, new object[] { (m_BlockNum * 100) / m_BlockSum });
                    //发送文件
                    SendFileBlock();

                    m_strAnsSend = string.Empty;
                }
                else if (m_strAnsSend.IndexOf("%%RecFhFailue") >= 0)
                {
                    m_strAnsSend = String.Empty;

                    // A failure reply resends lstByts unchanged; it still holds the last header or
                    // block built, so the stream position does not move.
                    byte[] byts = lstByts.ToArray();
                    m_mySerialPort.Write(byts, 0, byts.Length);
                }
                else if (m_strAnsSend.IndexOf("%%RecFbSuccess") >= 0)//文件块应答，发送下一个文件
                {
                    m_strAnsSend = String.Empty;

                    m_BlockNum++;
                    //避免除0
                    if (m_BlockSum == 0)
                        return;
                    // Example with m_BlockSum 4: replies to blocks 1 and 2 raise the counter to 2
                    // and then 3, and each time the next block goes out. A reply that brings it to
                    // 4 takes the else branch.
                    if (m_BlockNum < m_BlockSum)
                    {
                        this.BeginInvoke(m_UpdateProcessStatus, new object[] { (m_BlockNum * 100) / m_BlockSum });
                        //发送文件
                        SendFileBlock();
                    }
                    //发送完成
                    else
                    {
                        this.BeginInvoke(m_UpdateProcessStatus, new object[] { (m_BlockNum * 100) / m_BlockSum });
                        this.BeginInvoke(m_UpdateUICon, "%%SendComplete");
                    }
                }
                else if (m_strAnsSend.IndexOf("%%RecFbFailue") >= 0)
                {
                    m_strAnsSend = String.Empty;

                    byte[] byts = lstByts.ToArray();
                    m_mySerialPort.Write(byts, 0, byts.Length);
                }
                else if (m_strAnsSend.IndexOf("%%COMPLETETRAN_") >= 0)
                {
                    // The receiver sends this token in place of RecFbSuccess when it has counted
                    // its last packet, and the UI then runs the completion cleanup.
                    m_strAnsSend = String.Empty;

                    this.BeginInvoke(m_UpdateUICon, "%%CompleteTran");
                }
            }
            //接收文件
            else if (m_nWorkType == 0)
            {
                // Reads only the bytes available now; the parser works on everything collected so
                // far, not on this read alone.
                int byteCount = m_mySerialPort.BytesToRead;
                byte[] bytesRecieved = new byte[byteCount];
                m_mySerialPort.Read(bytesRecieved, 0, byteCount);
                // Whether the queue is parsed as a header or a block depends on m_bHaveRecFHead,
                // which AnalyseReceiveBuffer sets after it accepts a header.
                m_ReceivedBuffers.AddRange(bytesRecieved);
                bytesRecieved = null;
                //解析读取的字节流
                if (m_bHaveRecFHead == false)
                    AnalyseReceiveBuffer("??Fh");
                else
                    AnalyseReceiveBuffer("??Fb");
            }

            // Cleared on the normal path; the early returns in the send branch leave it true.
            m_bReceiving = false;
        }

        /// <summary>
        /// Runs on the UI thread through BeginInvoke and branches on the token it is given;
        /// CompleteTran and CancelTran close the file streams and reset the shared counters in both
        /// roles.
        /// </summary>
        private void UpdateUI(string strData)
        {
            if (strData == null || strData == "")
                return;
            if (strData.IndexOf("%%BindBT") >= 0)
            {
                lblBTStatus.Text = Properties.Resources.BlueTooth_Tran_Connected;
                m_BTStatus = BlueToothStatus.Connect;
            }
            else if (strData.IndexOf("%%UnbindBT") >= 0)
            {
                lblBTStatus.Text = Properties.Resources.BlueTooth_Tran_Unconnected;
            }
            else if (strData.IndexOf("%%CompleteTran") >= 0)
            {
                // The streams are closed before any unzip or delete, because the received file or
                // the temporary zip may still be open through m_FSFile.
                if (m_FSFile != null)
                {
                    m_FSFile.Close();
                    m_FSFile = null;
                }
                if (m_BRFile != null)
                {
                    m_BRFile.Close();
                    m_BRFile = null;
                }
                //接收：文件传输完成
                if (m_nWorkType == 0)
                {
                    // On the receiving side m_strZipTempPath is non-empty only when the received
                    // name ended in .zip; it then holds the folder, which is passed to UnZip. The
                    // received zip is deleted only when UnZip returns non-null.
                    if (m_strZipTempPath != "")
                    {
                        ZipClass zip = new ZipClass();
                        string[] files = zip.UnZip(m_strFilePath, m_strZipTempPath);
                        if (files == null)
                            MessageBox.Show(Properties.Resources.BlueTooth_Tran_FailCompress, Properties.Resources.BlueTooth_Remind);
                        else
                        {
                            if (File.Exists(m_strFilePath))
                                File.Delete(m_strFilePath);
                        }
                        m_strZipTempPath = string.Empty;
                    }
                    lblTranStatus.Text = Properties.Resources.BlueTooth_Tran_CompleteRec;
                }
                //发送：文件传输完成
                else if (m_nWorkType == 1)
                {
                    //删除临时压缩文件
                    if (m_strZipTempPath != "" && File.Exists(m_strZipTempPath) == true)
                    {
                        File.Delete(m_strZipTempPath);
                        m_strZipTempPath = String.Empty;
                    }

                    lblTranStatus.Text = Properties.Resources.BlueTooth_Tran_CompleteTran;
                }
                // Resets the state to what a new transfer expects; m_strFilePath goes back to the
                // text box value because RecieveFileHead had appended a file name to it.
                m_ReceivedBuffers.Clear();
                lstByts.Clear();
                m_BlockSum = 0;
                m_BlockNum = -1;
                m_bHaveRecFHead = false;
                m_strFilePath = txbSendFilePath.Text;
                m_strAnsSend = String.Empty;
                //回收对象
                GC.Collect();

                //改变鼠标显示
                Cursor.Current = Cursors.Default;

                //播放预定的声音
                string strSound = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase) + "\\SoundsTip\\收发文件完毕提示.wav";                                
                // The sound plays only when the file exists next to the executing assembly; the
                // two-second Sleep blocks the UI thread until Stop is called.
                if (File.Exists(strSound) == true)
                {
                    MySoundPlayer.Play(strSound);
                    Thread.Sleep(2000);
                    MySoundPlayer.Stop();
                }
            }
            else if (strData.IndexOf("%%CancelTran") >= 0)
            {
                //重置读写变量
                if (m_FSFile != null)
                {
                    m_FSFile.Close();
                    m_FSFile = null;
                }
                if (m_BRFile != null)
                {
                    m_BRFile.Close();
                    m_BRFile = null;
                }
                //发送:取消发送
                if (m_nWorkType == 1)
                {
                    lblTranStatus.Text = Properties.Resources.BlueTooth_Tran_CancelTran;

                    //删除临时压缩文件
                    if (m_strZipTempPath != "" && File.Exists(m_strZipTempPath) == true)
                    {
                        File.Delete(m_strZipTempPath);
                        m_strZipTempPath = "";
                    }
                }
                else
                {
                    m_strZipTempPath = String.Empty;
                    lblTranStatus.Text = Properties.Resources.BlueTooth_Tran_CancelRec;
                }
                m_ReceivedBuffers.Clear();
                lstByts.Clear();
                m_BlockSum = 0;
                m_BlockNum = -1;
                m_strAnsSend = String.Empty;
                m_strFilePath = txbSendFilePath.Text;
                SetProcessStatus(0);
            }
            else if (strData.IndexOf("%%SendComplete") >= 0)
            {
                lblTranStatus.Text = Properties.Resources.BlueTooth_Tran_Receiving;
            }
        }

        /// <summary>
        /// Opens the file to send (the temporary zip when there is one) and writes the header
        /// packet. The stream stays open, and SendFileBlock reads each later block from it.
        /// </summary>
        private void SendFileHead()
        {
            // Closes a stream left over from an earlier transfer before a new one is opened on the
            // same fields.
            if (m_FSFile != null)
            {
                m_FSFile.Close();
                m_BRFile.Close();
            }
            if (m_strZipTempPath != "")
                m_FSFile = new FileStream(m_strZipTempPath, FileMode.Open);
            else
                m_FSFile = new FileStream(m_strFilePath, FileMode.Open);
            m_BRFile = new BinaryReader(m_FSFile);
            //初始化变量
            m_BlockNum = 0;
            // Clears the resend copy so it holds only this header.
            lstByts.Clear();
            lstByts.TrimExcess();

            //发送文件
            int iFileLength = (int)m_FSFile.Length;
            // The cast to int limits the file length to int range.
            m_FileSize = (float)iFileLength / 1024;
            // Packets in total = whole blocks + 2, counting the header; for example, a 10000-byte
            // file gives 10000 / 4077 = 2, plus 2 = 4, so the header and three blocks. A short
            // holds this only while length / 4077 stays at or below 32765, which is files below
            // about 133 MB.
            m_BlockSum = (short)(iFileLength / m_FileBlockLength + 2);//总块数加上文件头1块

            //文件头（31位+文件名+时间（14位））
            lstByts.AddRange(Encoding.UTF8.GetBytes("??"));//头标志
            // Final header layout, after the length is inserted at index 5: marker 0–4, total
            // length 5–8, reserved 9–16, block count 17–18, file length 19–22, reserved 23–24,
            // block mark 25–26, name length 27–28, name from 29, then 14 time digits and CR LF.
            // RecieveFileHead reads offsets 17, 27 and 29.
            lstByts.AddRange(Encoding.UTF8.GetBytes("Bls"));//文件头
            lstByts.AddRange(new byte[8]);//保留字
            lstByts.AddRange(BitConverter.GetBytes(m_BlockSum));//总块数
            lstByts.AddRange(BitConverter.GetBytes(iFileLength));//文件长度

            //打包出现一些问题:保留3次添加两个字节位置，在打包完成后再转换到0位置，打包更正确点
            lstByts.AddRange(new byte[2]);//保留字

            //正式文件头

            //文件块标记
            lstByts.AddRange(new byte[2]);//文件块标记
            //文件名
            string FileName;
            if (m_strZipTempPath != "")
                FileName = Path.GetFileName(m_strZipTempPath);
            else
                FileName = Path.GetFileName(m_strFilePath);
            // The length is counted in UTF-8 bytes, not characters, because the receiver reads
            // that many bytes from offset 29.
            short iFileNameLength = (short)Encoding.UTF8.GetByteCount(FileName);//文件名长度
            lstByts.AddRange(BitConverter.GetBytes(iFileNameLength));
            lstByts.AddRange(Encoding.UTF8.GetBytes(FileName));//文件名

            //文件修改时间
            FileInfo fi = new FileInfo(m_strFilePath);
            // The timestamp comes from the original file even when the zip is what gets sent.
            DateTime dateTime = fi.LastWriteTime;
            string strLastModifyTime = DateTimeToString(dateTime);
            lstByts.AddRange(Encoding.UTF8.GetBytes(strLastModifyTime));//文件修改时间

            //文件块长度
            int iOffset = lstByts.Count + 6;
            // Count + 6 is the final packet size, counting the 4 bytes being inserted and the
            // 2-byte CR LF added next. Example with a 5-byte name: 44 bytes so far, so the value
            // written is 50, which equals 44 + 4 + 2.
            lstByts.InsertRange(5, BitConverter.GetBytes(iOffset));

            //加换行符
            lstByts.Add(13);//回车
            lstByts.Add(10);//换行

            // BitConverter uses the machine's byte order; the receiver reads the same fields back
            // with BitConverter.
            byte[] byts = lstByts.ToArray();
            m_mySerialPort.Write(byts, 0, byts.Length);
        }

        /// <summary>
        /// Builds and writes the next data packet from the open stream. It is called from the
        /// DataReceived thread after each success reply, and the packet stays in lstByts for a
        /// possible resend.
        /// </summary>
        private void SendFileBlock()
        {
            //文件体（df文件块标志+2位数据长度+正式数据）
            lstByts.Clear();
            lstByts.TrimExcess();

            // A 13-byte prefix; after the length is inserted at index 5, the data starts at offset
            // 17, which is where RecieveFileBlock begins writing.
            lstByts.AddRange(Encoding.UTF8.GetBytes("??"));//头标志
            lstByts.AddRange(Encoding.UTF8.GetBytes("Blk"));//文件头
            lstByts.AddRange(new byte[8]);//保留字

            // When there is no open stream, lstByts is left holding just the prefix and nothing is
            // written.
            if (m_FSFile == null)
                return;

            //正式数据
            int iLeftDataLength = (int)m_FSFile.Length;
            // The test uses the whole stream length, not the bytes left. For files of at least one
            // block, every read asks for 4077 bytes, and BinaryReader.ReadBytes returns fewer at
            // the end of the stream, so the last packet is shorter.
            if (iLeftDataLength >= m_FileBlockLength)
            {
                lstByts.AddRange(m_BRFile.ReadBytes(m_FileBlockLength));
            }
            else
            {
                lstByts.AddRange(m_BRFile.ReadBytes(iLeftDataLength));
            }

            //添加数据包长度
            int iOffset = lstByts.Count + 6;
            // Example for a full block: 13 + 4077 = 4090 bytes, plus 6 gives 4096, the length of
            // the finished packet.
            lstByts.InsertRange(5, BitConverter.GetBytes(iOffset));

            //加换行符
            lstByts.Add(13);//回车
            lstByts.Add(10);//换行

            byte[] byts = lstByts.ToArray();
            m_mySerialPort.Write(byts, 0, byts.Length);
        }

        /// <summary>
        /// 接收文件头
        /// </summary>
        /// <param name="strFileHead"></param>
        private bool RecieveFileHead(string strFileHead)
        {
            //写入文件
            byte[] byts = Encoding.UTF8.GetBytes(strFileHead);

            // Text version of the header parser: it turns the string back into UTF-8 bytes and
            // reads the same offsets the byte-list version uses.
            m_BlockSum = BitConverter.ToInt16(byts, 17);//获取总块数
            short iFileNameLength = BitConverter.ToInt16(byts, 27);//文件名长度
            // Path.GetFileName keeps only the last part of the sent name, so the file is created
            // directly inside the target folder; an empty name, "." or ".." is refused.
            string FileName = Path.GetFileName(Encoding.UTF8.GetString(byts, 29, iFileNameLength));//文件名
            if (FileName == null || FileName.Length == 0 || FileName == "." || FileName == "..")
                return false;

            if (m_strFilePath.EndsWith("\\") == true)
                m_strFilePath += FileName;
            else
                m_strFilePath = m_strFilePath + "\\" + FileName;

            if (File.Exists(m_strFilePath) == true)
            {
                DialogResult dlgRes = MessageBox.Show(Properties.Resources.BlueTooth_Tran_ExistedFile, Properties.Resources.BlueTooth_Remind, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (dlgRes == DialogResult.Yes)
                {
                    File.Delete(m_strFilePath);
                }
                else
                    return false;
            }

            //存在压缩状态下
            if (m_strFilePath.EndsWith(".zip") == true)
                m_strZipTempPath = Path.GetDirectoryName(m_strFilePath);

            // FileMode.Create makes a new file or truncates an old one; the BinaryReader only
            // wraps the stream so both are closed through the same fields.
            m_FSFile = new FileStream(m_strFilePath, FileMode.Create);
            m_BRFile = new BinaryReader(m_FSFile);
            return true;
        }

        /// <summary>
        /// Byte version used by AnalyseReceiveBuffer. A false return makes the caller send
        /// %%RecFhFailue, which includes the case where the user declines to overwrite an existing
        /// file.
        /// </summary>
        private bool RecieveFileHead(List<byte> pListByte)
        {
            //写入文件
            byte[] byts = pListByte.ToArray();

            // Offsets 17, 27 and 29 match the layout written by SendFileHead after the length is
            // inserted.
            m_BlockSum = BitConverter.ToInt16(byts, 17);//获取总块数
            short iFileNameLength = BitConverter.ToInt16(byts, 27);//文件名长度
            string FileName = Path.GetFileName(Encoding.UTF8.GetString(byts, 29, iFileNameLength));//文件名
            if (FileName == null || FileName.Length == 0 || FileName == "." || FileName == "..")
                return false;

            // When the path already points at an existing file, it is cut back to that file's
            // folder before the new name is added.
            if (File.Exists(m_strFilePath) == true)
                m_strFilePath = Path.GetDirectoryName(m_strFilePath);
            if (m_strFilePath.EndsWith("\\") == true)
                m_strFilePath += FileName;
            else
                m_strFilePath = m_strFilePath + "\\" + FileName;

            // The overwrite question is shown from the serial port event thread, and the transfer
            // waits until it is answered.
            if (File.Exists(m_strFilePath) == true)
            {
                DialogResult dlgRes = MessageBox.Show(Properties.Resources.BlueTooth_Tran_ExistedFile, Properties.Resources.BlueTooth_Remind, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (dlgRes == DialogResult.Yes)
                {
                    File.Delete(m_strFilePath);
                }
                else
                    return false;
            }

            //存在压缩状态下
            if (m_strFilePath.EndsWith(".zip") == true)
                m_strZipTempPath = Path.GetDirectoryName(m_strFilePath);

            // A received .zip name has already set m_strZipTempPath to the folder, which the
            // completion branch of UpdateUI uses for the unzip.
            m_FSFile = new FileStream(m_strFilePath, FileMode.Create);
            m_BRFile = new BinaryReader(m_FSFile);
            return true;
        }

        /// <summary>
        /// 接收文件块
        /// </summary>
        /// <param name="strFileBlock"></param>
        private bool RecieveFileBlock(string strFileBlock)
        {
            //写入文件
            byte[] byts = Encoding.UTF8.GetBytes(strFileBlock);

            // Writes everything from offset 17 except the last two bytes, which are taken to be CR
            // LF.
            m_FSFile.Write(byts, 17, byts.GetLength(0) - 19);
            m_FSFile.Flush();
            return true;
        }

        /// <summary>
        /// Checks the declared length at offset 5 against the bytes actually held: it is accepted
        /// when they are equal, or when the length is one more and the last byte is the CR before
        /// the missing LF. It then writes the data bytes.
        /// </summary>
        private bool RecieveFileBlock(List<byte> pListByte)
        {
            //写入文件
            byte[] byts = pListByte.ToArray();

            //读取数据头标记
            int iPacketLength = BitConverter.ToInt32(byts, 5);
            int iByteLength = byts.GetLength(0);
            if (iPacketLength < iByteLength - 1)
                return false;
            else if(iPacketLength==iByteLength - 1&&byts[iByteLength -1]!=13)
                return false;

            // Data size = declared length − 19 (17 prefix bytes + CR LF); for example, 4096 − 19 =
            // 4077.
            m_FSFile.Write(byts, 17, iPacketLength - 19);
            m_FSFile.Flush();
            return true;
        }
        /// <summary>
        /// 分析处理接收到的消息
        /// </summary>
        private void AnalyseReceiveBuffer(string strType)
        {
            // Picks the fifth marker byte: the header and block packets share their first four
            // marker bytes, and "??Fh" or "??Fb" selects the last one. When no marker is found,
            // the buffer is instead scanned for the eight-byte cancel sequence, which posts
            // CancelTran.
            byte b=0;
            if (strType == "??Fh")
                b = (byte)115;
            else if(strType=="??Fb")
                b=(byte)107;
            else
                return;

            // Fewer than 10 bytes cannot yet hold a marker and the length field, so parsing waits
            // for the next read.
            if (m_ReceivedBuffers.Count < 10)
                return;
            //查找消息头标记
            int iPos = -1;
            // When no marker is found, the loop ends with iPos equal to Count − 4, which fails the
            // range test below and leads to the cancel scan.
            for (iPos = 0; iPos < m_ReceivedBuffers.Count - 4; iPos++)
            {
                if (m_ReceivedBuffers[iPos] == 63 && m_ReceivedBuffers[iPos + 1] == 63 && m_ReceivedBuffers[iPos + 2] == 66 && m_ReceivedBuffers[iPos + 3] == 108 && m_ReceivedBuffers[iPos + 4] == b)
                {
                    break;
                }
            }
            //截取包长部分，包长部分已经到达，开始解析并接收文件
            if (iPos >= 0 && iPos < m_ReceivedBuffers.Count - 4)
            {
                // Any block marker found tells the UI a block is coming in; after that, the bytes
                // before the marker are dropped so that offsets 5 and 17 line up with the packet
                // layout.
                if (strType == "??Fb")
                {
                    this.BeginInvoke(m_UpdateUICon, "%%Receiving");
                }
                //从标记开始，将前面的数据删除
                m_ReceivedBuffers.RemoveRange(0, iPos);
                //查找消息包结束标记：\r\n
                iPos = -1;
                // Looks for the end of the packet: a CR LF whose end matches the declared length
                // at offset 5. A buffer that ends on a CR is handled on its own, and with neither
                // case the buffer is kept as it is for the next read.
                bool bEnd = false;
                for (iPos = 5; iPos < m_ReceivedBuffers.Count; iPos++)
                {
                    // For example, with a declared length of 4096, a CR at index 4094 and LF at
                    // 4095 give 4094 + 2 = 4096, so the packet is complete.
                    if (m_ReceivedBuffers[iPos] == 13 && iPos + 1 < m_ReceivedBuffers.Count && m_ReceivedBuffers[iPos + 1] == 10 && iPos + 2 == BitConverter.ToInt32(m_ReceivedBuffers.ToArray(), 5))
                    {
                        bEnd = true;
                    }
                    else if (m_ReceivedBuffers[iPos] == 13 && iPos + 1 == m_ReceivedBuffers.Count)//内容正文最末尾是\r
                    {
                        // The buffer ends on a CR with the LF not yet here: equal to Count + 1
                        // means only the LF is missing, and greater means more data is due.
                        byte[] bytes = m_ReceivedBuffers.ToArray();
                        int llength = BitConverter.ToInt32(bytes, 5);

                        // Counts as complete without the LF; RecieveFileBlock accepts this case
                        // when its last byte is CR.
                        if (llength == m_ReceivedBuffers.Count + 1)
                        {
                            bEnd = true;
                            break;
                        }
                        else if (llength > m_ReceivedBuffers.Count + 1)
                        {
                            // Returns with the buffer untouched so the next DataReceived call can
                            // add the rest.
                            return;
                        }
                        else
                        {
                            // A declared length shorter than what has arrived means the packet is
                            // damaged. The reply text becomes %%RecFhFailue or %%RecFbFailue,
                            // which makes the sender resend lstByts, and the header flag is
                            // cleared.
                            m_ReceivedBuffers.Clear();
                            //告诉发送方重新发送
                            m_mySerialPort.WriteLine("%%Rec" + strType.Substring(2) + "Failue\r\n");
                            //表示还为收到文件头
                            m_bHaveRecFHead = false;
                            return;
                        }
                    }
                }
                //检测到包的结束
                if (bEnd == true)
                {
                    //文件头:接收成功
                    if (strType == "??Fh")
                    {
                        // On success the count is set to 0 and the sender is told to start blocks;
                        // on failure the sender resends the header.
                        if (RecieveFileHead(m_ReceivedBuffers) == true)
                        {
                            m_BlockNum = 0;
                            if (m_UpdateProcessStatus != null && m_BlockSum != 0)
                                this.BeginInvoke(m_UpdateProcessStatus, new object[] { (m_BlockNum + 1) * 100 / m_BlockSum });
                            m_ReceivedBuffers.Clear();
                            m_mySerialPort.WriteLine("%%RecFhSuccess\r\n");
                            m_bHaveRecFHead = true;
                        }
                        else
                        {
                            m_ReceivedBuffers.Clear();
                            m_mySerialPort.WriteLine("%%RecFhFailue\r\n");
                            m_bHaveRecFHead = false;
                        }
                    }
                    //文件块:接收成功
                    else if (strType == "??Fb")
                    {
                        // The receiver counts blocks from 1. When count + 1 reaches m_BlockSum,
                        // the header plus all blocks have arrived: with m_BlockSum 4, the third
                        // block makes 3 + 1 = 4, so %%COMPLETETRAN_ goes out in place of a success
                        // reply and the local UI finishes too.
                        if (RecieveFileBlock(m_ReceivedBuffers) == true)
                        {
                            //发送一个文件块完成
                            m_BlockNum++;
                            if (m_UpdateProcessStatus != null && m_BlockSum != 0)
                                this.BeginInvoke(m_UpdateProcessStatus, new object[] { (m_BlockNum + 1) * 100 / m_BlockSum });
                            m_ReceivedBuffers.Clear();
                            m_mySerialPort.WriteLine(m_BlockNum + 1 >= m_BlockSum ? "%%COMPLETETRAN_\r\n" : "%%RecFbSuccess\r\n");

                            //传输完成，通知显示控件更新
                            if (m_BlockNum + 1 >= m_BlockSum)
                            {
                                this.BeginInvoke(m_UpdateUICon, "%%CompleteTran");
                            }
                        }
                        else
                        {
                            m_ReceivedBuffers.Clear();
                            m_mySerialPort.WriteLine("%%RecFbFailue\r\n");
                        }
                    }
                }
            }
            else
            {
                //截取蓝牙取消传输信息（??FilCan）
                for (iPos = 0; iPos < m_ReceivedBuffers.Count - 7; iPos++)
                {
                    //检测到取消传输信息
                    if (m_ReceivedBuffers[iPos] == 63 && m_ReceivedBuffers[iPos + 1] == 63 && m_ReceivedBuffers[iPos + 2] == 70 && m_ReceivedBuffers[iPos + 3] == 105 && m_ReceivedBuffers[iPos + 4] == 108 && m_ReceivedBuffers[iPos + 5] == 67 && m_ReceivedBuffers[iPos + 6] == 97 && m_ReceivedBuffers[iPos + 7] == 110)
                    {
                        //取消传输
                        this.BeginInvoke(m_UpdateUICon, "%%CancelTran");
                    }
                }
            }

        }

        /// <summary>
        /// Formats the time as 14 digits: a four-digit year, then month, day, hour, minute and
        /// second as two digits each. This is the fixed-width time field that SendFileHead puts
        /// after the file name.
        /// </summary>
        private string DateTimeToString(DateTime dt)
        {
            int y = dt.Year;
            int M = dt.Month;
            int d = dt.Day;
            int h = dt.Hour;
            int m = dt.Minute;
            int s = dt.Second;
            string strDateTime;
            strDateTime = y.ToString("0000") + M.ToString("00") + d.ToString("00") + h.ToString("00") + m.ToString("00") + s.ToString("00");

            return strDateTime;
        }

        private void pnlWorkType_Paint(object sender, PaintEventArgs e)
        {
            // Using Width − 1 and Height − 1 keeps the right and bottom edges of the one-pixel
            // border inside the panel's client area.
            Point[] pts = new Point[]{new Point(0,0), new Point(pnlWorkType.Width - 1, 0),
            new Point(pnlWorkType.Width - 1, pnlWorkType.Height - 1),new Point(0, pnlWorkType.Height - 1)};
            Pen pen = new Pen(Color.Black);

            e.Graphics.DrawPolygon(pen, pts);

            pen.Dispose();
        }

        /// <summary>
        /// Same one-pixel black border as pnlWorkType_Paint, drawn for the file type panel.
        /// </summary>
        private void pnlFileType_Paint(object sender, PaintEventArgs e)
        {
            Point[] pts = new Point[]{new Point(0,0), new Point(pnlFileType.Width - 1, 0),
            new Point(pnlFileType.Width - 1, pnlFileType.Height - 1),new Point(0, pnlFileType.Height - 1)};
            Pen pen = new Pen(Color.Black);

            e.Graphics.DrawPolygon(pen, pts);

            pen.Dispose();
        }

        /// <summary>
        /// Flips the stored keyboard flag and passes the new value to ShowSystemIM.
        /// </summary>
        private void picKey_Click(object sender, EventArgs e)
        {
            m_bKeyBoard = !m_bKeyBoard;

            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(m_bKeyBoard);
        }

        /// <summary>
        /// Runs on the UI thread, called directly or through BeginInvoke. label2 shows the raw
        /// packet counter, and values above the progress bar's Maximum are skipped rather than set.
        /// </summary>
        private void SetProcessStatus(int nProcess)
        {
            label2.Text = m_BlockNum.ToString();
            if (nProcess <= pgbStatus.Maximum)
                pgbStatus.Value = nProcess;
        }

        /// <summary>
        /// Copies a preset path from the list into the text box and the working path field.
        /// </summary>
        private void cmbSelectPath_SelectedIndexChanged(object sender, EventArgs e)
        {
            txbSendFilePath.Text = cmbSelectPath.SelectedItem.ToString();

            m_strFilePath = txbSendFilePath.Text;
        }

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container; the serial port and file streams are closed by the
            // close and cancel handlers, not here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// Designer setup: chkCompress and rdbFile start checked, and rdbRecieve has no handler of
        /// its own, so role changes reach rdbSend_CheckedChanged.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmBTTransmit));
            this.picCancel = new System.Windows.Forms.PictureBox();
            this.picOK = new System.Windows.Forms.PictureBox();
            this.picKey = new System.Windows.Forms.PictureBox();
            this.lblFormTitle = new System.Windows.Forms.Label();
            this.txtSplit = new System.Windows.Forms.TextBox();
            this.chkCompress = new System.Windows.Forms.CheckBox();
            this.txbSendFilePath = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnSltFile = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnStartTransmit = new System.Windows.Forms.Button();
            this.rdbSend = new System.Windows.Forms.RadioButton();
            this.rdbFile = new System.Windows.Forms.RadioButton();
            this.rdbRecieve = new System.Windows.Forms.RadioButton();
            this.rdbFileInfo = new System.Windows.Forms.RadioButton();
            this.btnBTSet = new System.Windows.Forms.Button();
            this.lblBTStatus = new System.Windows.Forms.Label();
            this.pnlWorkType = new System.Windows.Forms.Panel();
            this.pnlFileType = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.lblTranStatus = new System.Windows.Forms.Label();
            this.pgbStatus = new System.Windows.Forms.ProgressBar();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbSelectPath = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.pnlWorkType.SuspendLayout();
            this.pnlFileType.SuspendLayout();
            this.SuspendLayout();
            // 
            // picCancel
            // 
            resources.ApplyResources(this.picCancel, "picCancel");
            this.picCancel.Name = "picCancel";
            this.picCancel.Click += new System.EventHandler(this.picCancel_Click);
            // 
            // picOK
            // 
            resources.ApplyResources(this.picOK, "picOK");
            this.picOK.Name = "picOK";
            this.picOK.Click += new System.EventHandler(this.picOK_Click);
            // 
            // picKey
            // 
            resources.ApplyResources(this.picKey, "picKey");
            this.picKey.Name = "picKey";
            this.picKey.Click += new System.EventHandler(this.picKey_Click);
            // 
            // lblFormTitle
            // 
            resources.ApplyResources(this.lblFormTitle, "lblFormTitle");
            this.lblFormTitle.Name = "lblFormTitle";
            // 
            // txtSplit
            // 
            this.txtSplit.BackColor = System.Drawing.Color.Gray;
            this.txtSplit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.txtSplit, "txtSplit");
            this.txtSplit.Name = "txtSplit";
            // 
            // chkCompress
            // 
            this.chkCompress.Checked = true;
            this.chkCompress.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.chkCompress, "chkCompress");
            this.chkCompress.Name = "chkCompress";
            // 
            // txbSendFilePath
            // 
            resources.ApplyResources(this.txbSendFilePath, "txbSendFilePath");
            this.txbSendFilePath.Name = "txbSendFilePath";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // btnSltFile
            // 
            resources.ApplyResources(this.btnSltFile, "btnSltFile");
            this.btnSltFile.Name = "btnSltFile";
            this.btnSltFile.Click += new System.EventHandler(this.btnSltFile_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnStartTransmit
            // 
            resources.ApplyResources(this.btnStartTransmit, "btnStartTransmit");
            this.btnStartTransmit.Name = "btnStartTransmit";
            this.btnStartTransmit.Click += new System.EventHandler(this.btnTransmit_Click);
            // 
            // rdbSend
            // 
            resources.ApplyResources(this.rdbSend, "rdbSend");
            this.rdbSend.Name = "rdbSend";
            this.rdbSend.CheckedChanged += new System.EventHandler(this.rdbSend_CheckedChanged);
            // 
            // rdbFile
            // 
            this.rdbFile.Checked = true;
            resources.ApplyResources(this.rdbFile, "rdbFile");
            this.rdbFile.Name = "rdbFile";
            this.rdbFile.CheckedChanged += new System.EventHandler(this.rdbFile_CheckedChanged);
            // 
            // rdbRecieve
            // 
            resources.ApplyResources(this.rdbRecieve, "rdbRecieve");
            this.rdbRecieve.Name = "rdbRecieve";
            this.rdbRecieve.TabStop = false;
            // 
            // rdbFileInfo
            // 
            resources.ApplyResources(this.rdbFileInfo, "rdbFileInfo");
            this.rdbFileInfo.Name = "rdbFileInfo";
            this.rdbFileInfo.TabStop = false;
            // 
            // btnBTSet
            // 
            resources.ApplyResources(this.btnBTSet, "btnBTSet");
            this.btnBTSet.Name = "btnBTSet";
            this.btnBTSet.Click += new System.EventHandler(this.btnBTSet_Click);
            // 
            // lblBTStatus
            // 
            resources.ApplyResources(this.lblBTStatus, "lblBTStatus");
            this.lblBTStatus.Name = "lblBTStatus";
            // 
            // pnlWorkType
            // 
            this.pnlWorkType.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.pnlWorkType.Controls.Add(this.rdbRecieve);
            this.pnlWorkType.Controls.Add(this.rdbSend);
            resources.ApplyResources(this.pnlWorkType, "pnlWorkType");
            this.pnlWorkType.Name = "pnlWorkType";
            this.pnlWorkType.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlWorkType_Paint);
            // 
            // pnlFileType
            // 
            this.pnlFileType.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.pnlFileType.Controls.Add(this.rdbFileInfo);
            this.pnlFileType.Controls.Add(this.rdbFile);
            resources.ApplyResources(this.pnlFileType, "pnlFileType");
            this.pnlFileType.Name = "pnlFileType";
            this.pnlFileType.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlFileType_Paint);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblTranStatus
            // 
            resources.ApplyResources(this.lblTranStatus, "lblTranStatus");
            this.lblTranStatus.Name = "lblTranStatus";
            // 
            // pgbStatus
            // 
            resources.ApplyResources(this.pgbStatus, "pgbStatus");
            this.pgbStatus.Name = "pgbStatus";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cmbSelectPath
            // 
            this.cmbSelectPath.Items.Add(resources.GetString("cmbSelectPath.Items"));
            this.cmbSelectPath.Items.Add(resources.GetString("cmbSelectPath.Items1"));
            this.cmbSelectPath.Items.Add(resources.GetString("cmbSelectPath.Items2"));
            this.cmbSelectPath.Items.Add(resources.GetString("cmbSelectPath.Items3"));
            this.cmbSelectPath.Items.Add(resources.GetString("cmbSelectPath.Items4"));
            resources.ApplyResources(this.cmbSelectPath, "cmbSelectPath");
            this.cmbSelectPath.Name = "cmbSelectPath";
            this.cmbSelectPath.SelectedIndexChanged += new System.EventHandler(this.cmbSelectPath_SelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // FrmBTTransmit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ControlBox = false;
            this.Controls.Add(this.lblBTStatus);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txbSendFilePath);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pgbStatus);
            this.Controls.Add(this.lblTranStatus);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pnlFileType);
            this.Controls.Add(this.pnlWorkType);
            this.Controls.Add(this.btnBTSet);
            this.Controls.Add(this.chkCompress);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.btnSltFile);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnStartTransmit);
            this.Controls.Add(this.picCancel);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.picKey);
            this.Controls.Add(this.lblFormTitle);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.cmbSelectPath);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmBTTransmit";
            this.Load += new System.EventHandler(this.FrmBTTransmit_Load);
            this.pnlWorkType.ResumeLayout(false);
            this.pnlFileType.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.PictureBox picCancel;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picKey;
        private System.Windows.Forms.Label lblFormTitle;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.CheckBox chkCompress;
        private System.Windows.Forms.TextBox txbSendFilePath;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnSltFile;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnStartTransmit;
        private System.Windows.Forms.RadioButton rdbSend;
        private System.Windows.Forms.RadioButton rdbFile;
        private System.Windows.Forms.RadioButton rdbRecieve;
        private System.Windows.Forms.RadioButton rdbFileInfo;
        private System.Windows.Forms.Button btnBTSet;
        private System.Windows.Forms.Label lblBTStatus;
        private System.Windows.Forms.Panel pnlWorkType;
        private System.Windows.Forms.Panel pnlFileType;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblTranStatus;
        private System.Windows.Forms.ProgressBar pgbStatus;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cmbSelectPath;
        private System.Windows.Forms.Label label3;
    }
}
