/*
 * Connects to a network server over TCP, logs in with a user ID and the MD5 text of a password,
 * and then passes incoming data to DataReceived listeners. Settings come either from the
 * FrmGPRSSet dialog in Open or from the DeviceSetting string in OpenNoUI, and both paths end by
 * starting the readData thread. After 50 seconds without data, readData starts reconnect, which
 * stops the reader and starts connect. connect reruns connectServe and, if that fails, shows a
 * message and posts a disconnect window message. Read, Write and the other ICommunication members
 * all act on the one m_Socket, which each reconnect replaces.
 */
using System;


using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using QUADATIA.Win32;
using System.Threading;
using System.Windows.Forms;
using QUADATIA.Data;
using QUADATIA.CommunicationLibrary.Properties;
using QSurvey;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// socket类型连接数据流
    /// </summary>
    public class SocketStream : ICommunication
    {
        private const int m_int_BufferSize = 8192;
        #region 变量
        /// <summary>
        /// IP地址
        /// </summary>
        private string m_str_IpAddress = string.Empty;
        /// <summary>
        /// 端口号
        /// </summary>
        private string m_str_Port = string.Empty;
        /// <summary>
        /// 账户ID
        /// </summary>
        private string m_Userid = string.Empty;
        /// <summary>
        /// 密码
        /// </summary>
        private string m_Password = string.Empty;
        /// <summary>
        /// socket
        /// </summary>
        private Socket m_Socket;
        /// <summary>
        /// 端点
        /// </summary>
        private EndPoint m_endPoint;

        /// <summary>
        /// m_parent and m_preOpen are the owner and callback that the parameterless Open passes to
        /// the settings dialog.
        /// </summary>
        public Form m_parent;

        public EventHandler m_preOpen;

        private DataReceiveEventHandler m_DataReceivedEvent;

        /// <summary>
        /// m_getdata runs reconnect, m_readData runs readData and m_connect runs connect. Close and
        /// reconnect abort and join whichever exist, and the empty catches absorb the error from a
        /// thread field that was never assigned.
        /// </summary>
        private Thread m_getdata;
        private Thread m_readData;
        private Thread m_connect;
        private int m_iSetBufferSize;
        private int m_WriteTimeout;
        private int m_ReadTimeout;
        /// <summary>
        /// 缓存数据
        /// </summary>
        private List<byte> m_cacheBytes = new List<byte>(m_int_BufferSize);


        private string m_str_ConfigPath;
        /// <summary>
        /// Only readData writes this private field, setting it false on a data timeout so that
        /// connectGPS closes the old socket before connecting again. Once false, it stays false for
        /// the life of the object.
        /// </summary>
        private bool m_bl_IsGprs = true;

        /// <summary>
        /// Connects and logs in with the saved DeviceSetting, without the dialog.
        /// </summary>
        public bool OpenNoUI()
        { return connectServe(); }
        #endregion
        #region 公开方法

        /// <summary>
        /// Shows the settings dialog pre-filled from DeviceSetting; preOpen, if given, receives the
        /// dialog as sender before the dialog appears. On OK, the dialog's socket, endpoint and
        /// credential strings replace this object's. Only the reader thread is started here, and
        /// this method sends no login itself.
        /// </summary>
        public bool Open(Form parent, EventHandler preOpen)
        {
            FrmGPRSSet frmNetconnect = new FrmGPRSSet(parent, this.DeviceSetting);

            if (preOpen != null)
                preOpen(frmNetconnect, new EventArgs());

            if (frmNetconnect.ShowDialog() == DialogResult.OK)
            {
                this.m_Socket = frmNetconnect.socket;
                this.m_endPoint = frmNetconnect.endPoint;
                this.m_str_IpAddress = frmNetconnect.IPString;
                this.m_str_Port = frmNetconnect.PortString;
                this.m_Userid = frmNetconnect.UserIDString;
                this.m_Password = frmNetconnect.PassWordString;

                m_readData = new Thread(new ThreadStart(readData));
                m_readData.IsBackground = true;
                m_readData.Start();

                return true;
            }
            return false;
        }
        /// <summary>
        /// 数据接收事件
        /// </summary>
        public event DataReceiveEventHandler DataReceived
        {
            // Changes to the handler list are serialized on this instance by
            // MethodImplOptions.Synchronized.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_DataReceivedEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_DataReceivedEvent -= value;
            }
        }
        /// <summary>
        /// 取得或设置设备连接设置
        /// </summary>
        public string DeviceSetting
        {
            get
            {
                // Joins IP, port, user ID and password in that order with the resource separator;
                // the setter expects exactly this layout back.
                return this.m_str_IpAddress + Resources.SocketStreamSetSpilt + this.m_str_Port + Resources.SocketStreamSetSpilt + this.m_Userid + Resources.SocketStreamSetSpilt + this.m_Password;
            }
            set
            {
                // Split breaks on every character of the separator resource, so no field may
                // contain those characters. Fewer than four parts throws IndexOutOfRangeException,
                // and any parts after the fourth are ignored.
                string[] strSplit = value.Split(Resources.SocketStreamSetSpilt.ToCharArray());
                this.m_str_IpAddress = strSplit[0];
                this.m_str_Port = strSplit[1];
                this.m_Userid = strSplit[2];
                this.m_Password = strSplit[3];
            }
        }

        public int SetBufferSize
        {
            get { return m_iSetBufferSize; }
            set { m_iSetBufferSize = value; }
        }

        public string NewLine
        {
            // This is always the resource line ending, and assignments are ignored.
            get { return Resources.SocketStreamNewLine; }
            set { }
        }

        public int WriteTimeout
        {
            get { return m_WriteTimeout; }
            set { m_WriteTimeout = value; }
        }

        public int ReadTimeout
        {
            get { return m_ReadTimeout; }
            set { m_ReadTimeout = value; }
        }

        public bool IsOpen
        {
            get
            {
                try
                {
                    // Connected reflects the last socket operation. A null socket, before opening
                    // or after CloseConnect, throws here and reads as false.
                    return this.m_Socket.Connected;
                }
                catch { return false; }
            }
        }

        public string ConfigPath
        {
            get { return m_str_ConfigPath; }
            set { m_str_ConfigPath = value; }
        }

        /// <summary>
        /// 打开连接
        /// </summary>
        /// <returns></returns>
        public bool Open()
        {
            return Open(m_parent, m_preOpen);
        }
        /// <summary>
        /// 关闭连接
        /// </summary>
        /// <returns></returns>
        public bool Close()
        {
            // On Windows CE the close also hangs up the RAS dial-up link; on other platforms only
            // the threads and the socket are closed.
            if (Environment.OSVersion.Platform == PlatformID.WinCE)
            {
                return CloseCE();
            }
            else
            {
                return ClosePC();
            }
        }

        public bool ClosePC()
        {
            try
            {
                // The threads are aborted and joined before CloseConnect nulls the socket, so the
                // reader loop has stopped by the time m_Socket becomes null.
                m_readData.Abort();
                m_readData.Join();
            }
            catch { }
            try
            {
                m_connect.Abort();
                m_connect.Join();
            }
            catch { }
            try
            {
                m_getdata.Abort();
                m_getdata.Join();
            }
            catch { }

            CloseConnect();
            return true;
        }

        public bool CloseCE()
        {
            try
            {
                m_readData.Abort();
                m_readData.Join();
            }
            catch { }
            try
            {
                m_connect.Abort();
                m_connect.Join();
            }
            catch { }
            try
            {
                m_getdata.Abort();
                m_getdata.Join();
            }
            catch { }

            CloseConnect();
            // Drops the dial-up link only after the socket is closed.
            RasManager.Instance.HangUp();
            return true;
        }

        /// <summary>
        /// 接收缓存中数据的字节数
        /// </summary>
        public int BytesToRead
        {
            get
            {
                try
                {
                    // Returns 0 when the socket is null or disposed.
                    return this.m_Socket.Available;
                }
                catch { return 0; }
            }
        }
        /// <summary>
        /// 读取接收缓存中所有的数据
        /// </summary>
        /// <returns></returns>
        public string ReadExisting()
        {
            // Gives an empty string when nothing was read, because Read leaves str unchanged on
            // failure.
            string str = string.Empty;
            this.Read(ref str);
            return str;
        }

        #region 一组读写方法
        /// <summary>
        /// 读取到数据字节
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="startPos"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public int Read(byte[] buffer, int startPos, int count)
        {
            try
            {

                // Blocks until data arrives if none is pending. Any exception, including one from
                // a null socket, becomes 0, the same value Receive returns for a closed
                // connection.
                return this.m_Socket.Receive(buffer, startPos, count, SocketFlags.None);
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// 写数据字节
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="startPos"></param>
        /// <param name="count"></param>
        public void Write(byte[] buffer, int startPos, int count)
        {
            try
            {
                // Send errors are swallowed, so callers get no sign that a write failed.
                this.m_Socket.Send(buffer, startPos, count, SocketFlags.None);
            }
            catch { }
        }
        /// <summary>
        /// 读取接收缓存中所有的数据
        /// </summary>
        /// <param name="strRead"></param>
        /// <returns></returns>
        public int Read(ref string strRead)
        {
            // The buffer is sized to the bytes pending at this moment, so one call returns at most
            // that many. They are decoded as ASCII, which turns bytes above 0x7F into '?'.
            byte[] bytes = new byte[BytesToRead];
            try
            {
                int i = this.m_Socket.Receive(bytes);
                strRead = Encoding.ASCII.GetString(bytes, 0, i);
                return i;
            }
            catch
            {
                return 0;
            }

        }
        /// <summary>
        /// 向端口发送一段字符串
        /// </summary>
        /// <param name="strSend"></param>
        public void Write(string strSend)
        {
            try
            {
                this.m_Socket.Send(Encoding.ASCII.GetBytes(strSend));
            }
            catch { }
        }
        /// <summary>
        /// 向端口发送一段字符串，并添加特定换行符
        /// </summary>
        /// <param name="strSend"></param>
        public void WriteLine(string strSend)
        {
            // Adds the fixed resource line ending before sending.
            Write(strSend + this.NewLine);
        }

        public void Clear()
        {
            // Discards pending input by reading it and dropping the result.
            ReadExisting();
        }

        #endregion

        #region 通用

        public void SaveConfig(string path)
        {
            // Stores the whole DeviceSetting string, password included, through the Serial
            // extension.
            DeviceSetting.Serial(path);
        }

        public void LoadConfig(string path)
        {
            // The loaded text goes through the DeviceSetting setter, so it must keep the four-part
            // layout.
            DeviceSetting = path.Deserial<string>();
        }

        #endregion


        #endregion
        #region 私有方法


        /// <summary>
        /// Does nothing for a socket; pending input stays queued.
        /// </summary>
        public void DiscardInBuffer()
        {
        }

        #region 数据线程


        /// <summary>
        /// Polls every 100 ms while idle. Each poll that finds pending bytes raises DataReceived
        /// with the count and resets the idle clock. After more than 50000 ms of silence it marks
        /// the link for a socket close, starts reconnect on a new thread and ends. Any exception,
        /// such as an abort or a null socket, ends the loop quietly.
        /// </summary>
        private void readData()
        {
            try
            {
                int lastReceiveTime = Environment.TickCount;
                while (true)
                {
                    // Environment.TickCount wraps, but subtracting two int ticks in unchecked
                    // arithmetic still gives the right elapsed time across the wrap.
                    if ((Environment.TickCount - lastReceiveTime) > 50000)
                    {
                        m_bl_IsGprs = false;
                        try
                        {
                            // Any earlier reconnect thread is stopped before a new one starts, so
                            // one reconnect runs at a time.
                            m_getdata.Abort();
                            m_getdata.Join();
                        }
                        catch { }
                        m_getdata = new Thread(new ThreadStart(reconnect));
                        m_getdata.IsBackground = true;
                        m_getdata.Start();

                        // The reader must exit here; connectServe starts a fresh one once login
                        // succeeds again.
                        break;
                    }

                    int available = this.m_Socket.Available;
                    if (m_DataReceivedEvent != null && available > 0)
                    {
                        // Available is read a second time, so the count passed on can be larger
                        // than the one tested above if more bytes arrived in between.
                        m_DataReceivedEvent(this, m_Socket.Available);
                    }

                    if (available > 0)
                    {
                        lastReceiveTime = Environment.TickCount;
                    }
                    else
                        Thread.Sleep(100);

                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        #endregion

        #region 重连自动获取数据

        /// <summary>
        /// 断线重连线程
        /// </summary>
        private void reconnect()
        {
            // Stops the reader and any earlier connect attempt, then returns at once, leaving the
            // slow connect and login work to the m_connect thread.
            try
            {
                m_readData.Abort();
                m_readData.Join();
            }
            catch { }
            try
            {
                m_connect.Abort();
                m_connect.Join();
            }
            catch { }

            m_connect = new Thread(new ThreadStart(connect));
            m_connect.IsBackground = true;
            m_connect.Start();
        }
        private void connect()
        {
            if (connectGPS())
                return;

            // Only after every attempt fails does the user see a message. The window registered as
            // Receive<ProtocolGps, GpsData>.MessageHandle then gets the GPS-disconnected message
            // through PostMessage, which does not wait for it to be handled.
            MessageBox.Show(Resources.HCe9sUdmH4());
            Win32API.PostMessage(Receive<ProtocolGps, GpsData>.MessageHandle, (int)QUADATIA.Win32.MessageKind.WmUsergpsDisConnected, 0, 0);
        }

        //连接GPS
        private bool connectGPS()
        {
            // After a data timeout the old socket is closed first. If that close reports failure,
            // no new connection is tried.
            if (!m_bl_IsGprs)
            {
                if (!CloseConnect()) return false;
                if (!connectServe()) return false;
            }
            else
            {
                if (!connectServe()) return false;
            }
            return true;
        }
        /// <summary>
        /// 连接服务器
        /// </summary>
        private bool connectServe()
        {
            bool bl = false;

            if (!bl)
            {
                // Up to four TCP attempts, each after a 1 s sleep: i runs 0 to 3, and the check
                // breaks the loop at i = 4. The worst case is therefore about 4 s plus the connect
                // timeouts.
                int i = 0;
                do
                {
                    if (i > 3)
                        break;
                    Thread.Sleep(1000);
                    bl = isconnect();
                    ++i;
                } while (!bl);
            }


            // login and then loginVerify are sent only after TCP connects, and either one failing
            // returns false.
            if (bl)
            {
                //登入
                if (!login(m_Userid))
                    return false;
                if (!loginVerify(m_Userid, m_Password))
                    return false;
                // A reader left over from Open is aborted, without Join, before the new reader
                // starts; on the reconnect path reconnect has already stopped it.
                if (m_readData != null)
                    m_readData.Abort();
                m_readData = new Thread(new ThreadStart(readData));
                m_readData.IsBackground = true;
                m_readData.Start();

                return true;
            }

            return false;
        }


        private bool isconnect()
        {
            // Accepts a literal IP or a host name; for a name, the first DNS address is used. A
            // DNS failure or an empty address list returns false.
            IPAddress ipad;
            if (!IPAddress.TryParse(m_str_IpAddress, out ipad))
            {
                IPHostEntry entry;
                try
                {
                    entry = Dns.GetHostEntry(m_str_IpAddress);
                }
                catch (SocketException)
                {
                    return false;
                }
                if (entry.AddressList.Length > 0)
                    ipad = entry.AddressList[0];
                else
                    return false;
            }
            else
                ipad = IPAddress.Parse(m_str_IpAddress);
            // int.Parse throws on a non-numeric port rather than returning false.
            m_endPoint = new IPEndPoint(ipad, int.Parse(m_str_Port));

            // Each call builds a new IPv4 TCP socket and stores it in m_Socket, replacing the
            // previous reference.
            m_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            try
            {
                m_Socket.Connect(m_endPoint);
            }
            catch (SocketException)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 登录账认证
        /// </summary>
        private bool login(string UserID)
        {
            // Builds a 41-byte zero-filled payload and places up to nine bytes of the user ID
            // (Encoding.Default) at offset 27; a six-character ASCII ID fills offsets 27 to 32.
            // ConstructCommand then wraps the payload with the UserLogUp command.
            byte[] bytData0 = new byte[41];
            bytData0[25] = 0;
            byte[] bytUserid = Encoding.Default.GetBytes(UserID);
            Array.Copy(bytUserid, 0, bytData0, 27, bytUserid.Length > 9 ? 9 : bytUserid.Length);
            byte[] pokBuf = ProtocolQuadatiaGps.ConstructCommand(Resources.UserLogUp, bytData0);
            try
            {
                m_Socket.Send(pokBuf);
            }
            catch (SocketException ex)
            {
                MessageBox.Show(ex.Message + ex.ErrorCode);
                return false;
            }

            // Checks for up to 10 s, adding each received chunk to lstCache and rescanning from
            // the start for a four-byte reply header. A match needs seven bytes from its start,
            // because the result byte sits at offset 6: 0 there means accepted, and any other
            // value means rejected.
            int time2 = Environment.TickCount;
            byte[] bytUser = null;
            List<byte> lstCache = new List<byte>(64);
            while (true)
            {
                if ((Environment.TickCount - time2) > 10000)
                {
                    return false;
                }

                int available = m_Socket.Available;
                if (available > 0)
                {
                    bytUser = new byte[available];
                    this.m_Socket.Receive(bytUser);
                    lstCache.AddRange(bytUser);

                    for (int i = 0; i < lstCache.Count; i++)
                    {
                        if (lstCache.Count - i < 7)
                            break;

                        if (lstCache[i] == 0x24 && lstCache[i + 1] == 0x24 && lstCache[i + 2] == 0x4E && lstCache[i + 3] == 0x52)
                        {
                            if (lstCache[i + 6] == 0x00)
                            {
                                return true;
                            }
                            else
                                return false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 登录验证
        /// </summary>
        private bool loginVerify(string UserID, string Password)
        {
            // The 42-byte payload holds up to nine user ID bytes at offsets 1 to 9 and the
            // password's MD5 text from offset 10. That leaves room for exactly 32 bytes, and a
            // longer string makes Array.Copy throw.
            byte[] bytTmp = new byte[42];
            byte[] bytUserid = Encoding.Default.GetBytes(UserID);

            Array.Copy(bytUserid, 0, bytTmp, 0 + 1, bytUserid.Length > 9 ? 9 : bytUserid.Length);

            byte[] bytPassword = Encoding.Default.GetBytes(FrmGPRSSet.StrToMD5(Password));
            Array.Copy(bytPassword, 0, bytTmp, 9 + 1, bytPassword.Length);
            byte[] pokBuf = ProtocolQuadatiaGps.ConstructCommand(Resources.UserLogOn, bytTmp);
            try
            {
                m_Socket.Send(pokBuf);
            }
            catch (SocketException ex)
            {
                MessageBox.Show(ex.Message + ex.ErrorCode);
                return false;
            }

            // Uses the same reply scan as login, but waits up to 12 s and expects a header that
            // differs in its fourth byte.
            int time2 = Environment.TickCount;
            byte[] bytUser = null;
            List<byte> lstCache = new List<byte>(512);
            while (true)
            {
                if ((Environment.TickCount - time2) > 12000)
                {
                    return false;
                }

                int available = m_Socket.Available;
                if (available > 0)
                {
                    bytUser = new byte[available];
                    this.m_Socket.Receive(bytUser);
                    lstCache.AddRange(bytUser);

                    for (int i = 0; i < lstCache.Count; i++)
                    {
                        if (lstCache.Count - i < 7)
                            break;

                        if (lstCache[i] == 0x24 && lstCache[i + 1] == 0x24 && lstCache[i + 2] == 0x4E && lstCache[i + 3] == 0x4C)
                        {
                            if (lstCache[i + 6] == 0x00)
                            {
                                return true;
                            }
                            else
                                return false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 接收GPRS数据
        /// </summary>
        public bool ReceiveGprsData(ref byte[] bytData)
        {
            // Blocks until data arrives and fills bytData from its start. On a SocketException it
            // shows the message and replaces the caller's array with a new 8-byte one, which the
            // ref parameter makes visible to the caller. Other exceptions are not caught here.
            try
            {
                m_Socket.Receive(bytData);
                return true;
            }
            catch (SocketException ex)
            {
                MessageBox.Show(Resources.CommFailure + ex.Message);
                bytData = new byte[8];
                return false;
            }
        }

        /// <summary>
        /// 关闭连接
        /// </summary>
        private bool CloseConnect()
        {
            // Shutdown errors are ignored so that Close still runs. With no socket at all, the
            // NullReferenceException reaches the outer catch and the result is false, which
            // connectGPS treats as failure.
            try
            {
                try
                {
                    m_Socket.Shutdown(SocketShutdown.Both);
                }
                catch (SocketException) { }
                m_Socket.Close();
                m_Socket = null;

                return true;
            }
            catch
            {
                m_Socket = null;
                return false;
            }
        }
        #endregion
        #endregion
    }
}
