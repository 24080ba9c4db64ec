/*
 * Drives a settings dialog that edits a server address, port, user ID and password, stores them as
 * one comma-separated line in Cfg.ini, and checks them by opening a TCP connection and running two
 * login exchanges. On Windows CE, OnLoad starts a worker thread (process) that powers the GPRS
 * module, probes the modem over a serial port, and dials out while posting status and progress
 * updates back to the UI thread through BeginInvoke. The four string fields are the shared state:
 * LoadConfig and checkParam write them, UpDateData copies them into the text boxes, and SaveConfig
 * and ConnectToServer read them. btnOk_Click runs checkParam, SaveConfig, ConnectToServer,
 * LoginTest and then LoginRequest, in that order.
 */
#pragma warning disable 649

using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;
using QSurvey;
using QUADATIA.CommunicationLibrary.Properties;
using System.IO.Ports;
using System.Text.RegularExpressions;
using System.Reflection;

namespace QUADATIA.CommunicationLibrary
{
    public partial class FrmGPRSSet : Form
    {

        /// <summary>
        /// Form that is hidden while this dialog is active and shown again at this dialog's
        /// position when it closes.
        /// </summary>
        public Form parentForm;
        /// <summary>
        /// Set on first activation so the parent is hidden only once, not on every later
        /// activation.
        /// </summary>
        private bool isActive;

        /// <summary>
        /// Signature shared by every UI update method the worker thread posts through BeginInvoke.
        /// </summary>
        private delegate void dlgShowMsg(string msg);
        /// <summary>
        /// Target of the worker's next BeginInvoke; process reassigns it between phases, so each
        /// post goes to whichever method was assigned last.
        /// </summary>
        private dlgShowMsg showMsgMethod;
        /// <summary>
        /// Read only in OnLoad; when true the dial-up thread is skipped and the network is shown as
        /// ready.
        /// </summary>
        private bool continueGPRS;
        /// <summary>
        /// Worker running process; it is aborted and joined in ShowLinkStatus and btnCancel_Click.
        /// </summary>
        private Thread linkTestGPRSThread;

        public string IPString = "";
        public string PortString = string.Empty;
        public string UserIDString = string.Empty;
        public string PassWordString = string.Empty;
        /// <summary>
        /// Set by ConnectToServer on each attempt; left open after a successful login so the caller
        /// can use it.
        /// </summary>
        public Socket socket;
        public EndPoint endPoint;
        private string configFilePath = string.Empty;
        /// <summary>
        /// True only when the registry value "support" under the GPRS key equals "yes"; it
        /// lengthens the warm-up wait in process.
        /// </summary>
        private bool isInternalGPRS = false;

        /// <summary>
        /// deviceString must hold at least four comma-separated fields or the indexing below
        /// throws. LoadConfig then replaces these values either with the file's contents or with
        /// built-in defaults.
        /// </summary>
        public FrmGPRSSet(Form pForm, string deviceString)
        {
            this.InitializeComponent();
 
            this.parentForm = pForm;
            string[] fileRedLine = deviceString.Split(",".ToCharArray());

            IPString = fileRedLine[0];
            PortString = fileRedLine[1];
            UserIDString = fileRedLine[2];
            PassWordString = fileRedLine[3];
            // A missing key or any registry error leaves isInternalGPRS false.
            try
            {
                RegistryKey gprs_key = Registry.LocalMachine.OpenSubKey(@"\Software\Navi\GPRS", true);

                if (gprs_key != null)
                {
                    isInternalGPRS = gprs_key.GetValue("support", "").ToString() == "yes";
                }
            }
            catch { }
            // Takes the directory part of the assembly's file URL and turns '/' into '\'.
            configFilePath = Regex.Match(Assembly.GetExecutingAssembly().GetName().CodeBase, @"^file://(.+)/(.+)\.(.+)$").Groups[1].Value.Replace("/", @"\");

            // Climbs until the parent is the root, which leaves a top-level folder; for example
            // "\Data\Apps\Gps" becomes "\Data\Apps", then "\Data", where the parent "\" equals the
            // root and the loop stops.
            while (Path.GetPathRoot(configFilePath) != Path.GetDirectoryName(configFilePath))
            {
                configFilePath = Path.GetDirectoryName(configFilePath);
            }
            configFilePath += @"\Cfg.ini";
            this.LoadConfig();

            // Enter acts as OK and Escape as Cancel through the same click handlers.
            CHotKey hotkey=new CHotKey(this, true);
            hotkey.HotKeyMap.Add(Keys.Return, new EventHandler(btnOk_Click));
            hotkey.HotKeyMap.Add(Keys.Escape, new EventHandler(btnCancel_Click));
        }

        /// <summary>
        /// Does nothing extra without a parent form; otherwise it picks the CE or desktop path and
        /// then matches the parent's position and size.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (this.parentForm != null)
            {
                if (System.Environment.OSVersion.Platform == PlatformID.WinCE)
                {
                    FormBorderStyle = FormBorderStyle.None;
                    ControlBox = false;

                    // When the network is already up, the link test is skipped and only the
                    // network status is shown as ready.
                    if (continueGPRS || IsNetOK())
                    {
                        this.ShowMSG("OK");
                        this.ShowProgress("");
                    }
                    else
                    {
                        this.linkTestGPRSThread = new Thread(new ThreadStart(this.process));
                        this.linkTestGPRSThread.Start();
                    }                    
                }
                else
                {
                    this.ShowMSG("OK");
                    this.ShowProgress("");

                    //≤ªœ‘ æmaximizebox  
                    bool visible = this.Visible;
                    this.Visible = false;
                    this.FormBorderStyle = FormBorderStyle.FixedSingle;
                    this.ControlBox = true;
                    this.MaximizeBox = false;
                    this.MinimizeBox = true;
                    this.Visible = visible;
                }

                this.Location = this.parentForm.Location;
                this.Size = this.parentForm.Size;
            }

            base.OnLoad(e);
        }

        /// <summary>
        /// Asks RasManager whether a network connection is already up.
        /// </summary>
        private bool IsNetOK()
        {
            return RasManager.Instance.CheckNetStatus();
        }
        protected override void OnActivated(EventArgs e)
        {
            if (!this.isActive)
            {
                this.isActive = true;
                this.parentForm.Hide();
            }
            base.OnActivated(e);
        }

        /// <summary>
        /// Puts the parent where this dialog was before showing it again, so the user sees no jump.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (this.parentForm != null)
            {
                parentForm.Location = this.Location;
                this.parentForm.Show();
            }
            base.OnClosing(e);
        }

        public void LoadConfig()
        {
            LoadConfig(this.configFilePath);
        }
        public void LoadConfig(string path)
        {
            if (!File.Exists(path))
            {
                IPString = "NetAssistant.Com.CN";
                PortString = "5001";
                UserIDString = "root";
                PassWordString = "pass";
            }
            else
            {
                StreamReader sr = File.OpenText(path);

                try
                {
                    String content = sr.ReadLine();

                    string[] fileRedLine = content.Split(",".ToCharArray());
                    IPString = fileRedLine[0];
                    PortString = fileRedLine[1];
                    UserIDString = fileRedLine[2];
                    PassWordString = fileRedLine[3];

                    sr.Close();
                }
                catch
                {
                    sr.Close();
                }
            }
            this.UpDateData();
        }
        public void SaveConfig()
        {
            SaveConfig(this.configFilePath);
        }

        /// <summary>
        /// Overwrites the file with a single line. Values must not contain commas, because
        /// LoadConfig splits on them and a comma would shift the later fields.
        /// </summary>
        public void SaveConfig(string path)
        {
            StreamWriter file = File.CreateText(path);
            file.WriteLine(IPString + "," + PortString + "," + UserIDString + "," + PassWordString);
            file.Close();
        }
        /// <summary>
        /// Runs on linkTestGPRSThread, so every UI change goes through BeginInvoke to the control's
        /// own thread.
        /// </summary>
        private void process()
        {
            showMsgMethod = new dlgShowMsg(this.ShowMSG);
            if (Environment.OSVersion.Platform == PlatformID.WinCE)
            {
                if (OpenGprsPower())
                {
                    // ShowMSG treats any text other than "OK" alike: it shows image 2 and its own
                    // fixed resource text, not the text passed here.
                    this.BeginInvoke(showMsgMethod, new object[] { Resources.SoFAN01Y6 });

                    showMsgMethod = new dlgShowMsg(this.ShowProgress);

                    // Waits while the module starts: 6 × 3 s = 18 s with internal GPRS, 4 × 2 s =
                    // 8 s otherwise. Each post moves the progress bar 20 points.
                    if (isInternalGPRS)
                    {
                        Thread.Sleep(3000);
                        this.BeginInvoke(showMsgMethod, new object[] { "" });
                        Thread.Sleep(3000);
                        this.BeginInvoke(showMsgMethod, new object[] { "" });
                        Thread.Sleep(3000);
                        this.BeginInvoke(showMsgMethod, new object[] { "" });
                        Thread.Sleep(3000);
                        this.BeginInvoke(showMsgMethod, new object[] { "" });
                        Thread.Sleep(3000);
                        this.BeginInvoke(showMsgMethod, new object[] { "" });
                        Thread.Sleep(3000);
                        this.BeginInvoke(showMsgMethod, new object[] { "" });
                    }
                    else
                    {
                        Thread.Sleep(2000);
                        this.BeginInvoke(showMsgMethod, new object[] { "" });
                        Thread.Sleep(2000);
                        this.BeginInvoke(showMsgMethod, new object[] { "" });
                        Thread.Sleep(2000);
                        this.BeginInvoke(showMsgMethod, new object[] { "" });
                        Thread.Sleep(2000);
                        this.BeginInvoke(showMsgMethod, new object[] { "" });
                    }

                    if (DetectComInternal())
                    {
                        // Any result other than 1 ends the worker here without a link status,
                        // unless RasDialUp already posted one from its catch.
                        if (RasDialUp() != 1)
                        {
                            return;
                        }
                        
                        Thread.Sleep(2000);
                        this.BeginInvoke(showMsgMethod, new object[] { "" });
                        Thread.Sleep(2000);
                        this.BeginInvoke(showMsgMethod, new object[] { "" });
                        Thread.Sleep(2000);
                        this.BeginInvoke(showMsgMethod, new object[] { "" });
                        Thread.Sleep(2000);
                        this.BeginInvoke(showMsgMethod, new object[] { "" });                        

                        showMsgMethod = new dlgShowMsg(this.ShowLinkStatus);
                        // ShowLinkStatus("OK") enables OK and aborts and joins this worker; it is
                        // the last call posted on this path.
                        this.BeginInvoke(showMsgMethod, new object[] { "OK" });
                    }
                    else
                    {
                        showMsgMethod = new dlgShowMsg(this.ShowLinkStatus);
                        this.BeginInvoke(showMsgMethod, new object[] { Resources.nKs1k0Vqz0 });
                    }
                }
                else
                {
                    // At this point showMsgMethod still targets ShowMSG, so the power failure
                    // shows as the network error state.
                    this.BeginInvoke(showMsgMethod, new object[] { Resources.nU8w3v0V0 });
                }
            }
            else
            {
                this.BeginInvoke(showMsgMethod, new object[] { Resources.SoFAN01Y6 });
                // UpDataKeyBoard enables OK only for "OK", so the empty string posted below leaves
                // the button as it is.
                showMsgMethod = new dlgShowMsg(this.UpDataKeyBoard);
                System.Threading.Thread.Sleep(2000);
                this.BeginInvoke(showMsgMethod, new object[] { "" });
            }
        }

        /// <summary>
        /// Returns false only when the modem answers "OK" without having sent "Revision". A
        /// "Revision" reply, no answer within 2.5 s, a port that does not open, or any exception
        /// all return true.
        /// </summary>
        private bool DetectComInternal()
        {
            try
            {
                SerialPort port = new SerialPort();
                // The serial port depends on the device series: COM7 for A8 and QSeries, COM4 for
                // all others.
                if (ZCore.Instance.QSeriesType == ZCore.QType.A8
                    || ZCore.Instance.QSeriesType == ZCore.QType.QSeries)
                {
                    port.PortName = "COM7";
                }
                else
                {
                    port.PortName = "COM4";
                }
                port.BaudRate = 19200;
                port.RtsEnable = true;
                // With NewLine set to "\r", WriteLine ends each AT command with a carriage return.
                port.NewLine = "\r";

                port.Open();
                if (port.IsOpen)
                {
                    string text = String.Empty;
                    int tick = System.Environment.TickCount;
                    int cnt = 0;
                    port.WriteLine(@"AT+GMR");
                    System.Threading.Thread.Sleep(200);
                    while (true)
                    {
                        // On the first pass beyond 2500 ms, cnt is still 0, so the port is closed
                        // and the method returns true.
                        if (System.Environment.TickCount - tick > 2500)
                        {
                            if (cnt > 0)
                            {
                                port.WriteLine(@"AT+GMR");
                                System.Threading.Thread.Sleep(200);
                            }
                            else
                            {
                                cnt++;
                                if (port.IsOpen)
                                {
                                    port.Close();
                                    port.Dispose();
                                }

                                return true;
                            }
                        }
                        if (port.BytesToRead > 0)
                        {
                            // Replies are accumulated, so a marker split across two reads is still
                            // found. "Revision" is checked before "OK", so a chunk holding both
                            // returns true.
                            text += port.ReadExisting();

                            if (text.IndexOf("Revision") >= 0)
                            {
                                if (port.IsOpen)
                                {
                                    port.Close();
                                    port.Dispose();
                                }
                                return true;
                            }
                            if (text.IndexOf(@"OK") >= 0)
                            {
                                break;
                            }
                        }
                    }
                    if (port.IsOpen)
                    {
                        port.Close();
                        port.Dispose();
                    }
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Turns the module on only if it reports itself off; any exception from the power calls
        /// gives false.
        /// </summary>
        public bool OpenGprsPower()
        {
            try
            {
                if (!ZCore.GetGPRSPowerState())
                {
                    ZCore.OpenGprs();
                }

                return (true);
            }
            catch
            {
                return (false);
            }
        }

        /// <summary>
        /// process treats a return of 1 as success. On an exception the failure text is posted to
        /// the link status and 0 is returned.
        /// </summary>
        private byte RasDialUp()
        {
            try
            {
                return RasManager.Instance.DialUp("", string.Empty, string.Empty);
            }
            catch
            {
                dlgShowMsg linkStatusMethod = new dlgShowMsg(this.ShowLinkStatus);
                this.BeginInvoke(linkStatusMethod, new object[] { Resources.ecDqDY3fGu });
                return 0;
            }
        }

        /// <summary>
        /// Returns false on a failed DNS lookup, a malformed IP, a port that int.Parse rejects, or
        /// a refused connection. No exception leaves this method.
        /// </summary>
        private bool ConnectToServer()
        {
            try
            {
                IPAddress ip;
                if (IPString.ToUpper().StartsWith("HTTP://"))
                {
                    IPHostEntry ipe = Dns.GetHostEntry(IPString.Substring("HTTP://".Length));
                    if (ipe.AddressList.Length > 0)
                    {
                        ip = ipe.AddressList[0];
                    }
                    else
                    {
                        return false;
                    }

                }
                else
                {
                    ip = IPAddress.Parse(this.IPString);
                }

                endPoint = new IPEndPoint(ip, int.Parse(this.PortString));

                // A new socket is created on each attempt and replaces any earlier one stored in
                // the field.
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                try
                {
                    socket.Connect(endPoint);

                    System.Threading.Thread.Sleep(1000);

                    return (true);
                }
                catch (SocketException)
                {
                    return (false);
                }
            }
            catch
            {
                return (false);
            }
        }

        /// <summary>
        /// Sends a 41-byte payload with the user ID at offset 27, truncated to 9 bytes. It waits up
        /// to 10 s for a reply holding the marker bytes 0x24 0x24 0x4E 0x52 and succeeds when the
        /// byte 6 past the marker start is 0.
        /// </summary>
        private bool LoginTest(String userID)
        {
            try
            {
                byte[] data = new byte[41];
                data[25] = 0;

                byte[] byteuserid = System.Text.Encoding.Default.GetBytes(userID);
                Array.Copy(byteuserid, 0, data, 27, byteuserid.Length > 9 ? 9 : byteuserid.Length);

                byte[] dataToSend = ProtocolQuadatiaGps.ConstructCommand(DevCmd.GprsCmd, data);

                this.socket.Send(dataToSend);

                int begin = System.Environment.TickCount;

                byte[] data2 = null;

                List<byte> back = new List<byte>(64);
                while (true)
                {
                    if (System.Environment.TickCount - begin > 10000)
                    {
                        return (false);
                    }

                    int available = this.socket.Available;

                    if (available > 0)
                    {
                        data2 = new byte[available];
                        this.socket.Receive(data2);

                        back.AddRange(data2);

                        // Each new read rescans the whole buffer from index 0. A marker with fewer
                        // than 7 bytes after its start stops the scan until more data arrives. For
                        // example, with 12 bytes buffered and the marker at index 3, back[9]
                        // decides the result.
                        for (int i = 0; i < back.Count; i++)
                        {
                            if (back.Count - i < 7)
                            {
                                break;
                            }
                            if (back[i] == 0x24 && back[i + 1] == 0x24 && back[i + 2] == 0x4E && back[i + 3] == 0x52)
                            {
                                if (back[i + 6] == 0x00)
                                {
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            catch (SocketException)
            {
                return (false);
            }
        }

        /// <summary>
        /// error is 1 on success, 0 when the server answers with a non-zero status byte, -1 after
        /// 12 s without a matching reply, and -2 on a SocketException. btnOk_Click shows different
        /// text for 0 than for the negative codes.
        /// </summary>
        private bool LoginRequest(String userID, String password, ref int error)
        {
            try
            {
                byte[] dataToSend = new byte[42];

                byte[] byteuserid = System.Text.Encoding.Default.GetBytes(userID);
                // Layout of the 42-byte payload: user ID from offset 1, at most 9 bytes. The
                // password's MD5 hex string is 32 ASCII characters at offsets 10 to 41, which fill
                // the buffer exactly.
                Array.Copy(byteuserid, 0, dataToSend, 1, byteuserid.Length > 9 ? 9 : byteuserid.Length);

                byte[] passwordArrary = System.Text.Encoding.Default.GetBytes(StrToMD5(password));
                Array.Copy(passwordArrary, 0, dataToSend, 10, passwordArrary.Length);

                byte[] data = ProtocolQuadatiaGps.ConstructCommand(DevCmd.GprsCmd, dataToSend);

                this.socket.Send(data);

                int begin = System.Environment.TickCount;

                byte[] data2 = null;

                List<byte> back = new List<byte>(1024);

                while (true)
                {
                    if (System.Environment.TickCount - begin > 12000)
                    {
                        error = -1;
                        return (false);
                    }

                    int available = this.socket.Available;

                    if (available > 0)
                    {
                        data2 = new byte[available];
                        this.socket.Receive(data2);

                        back.AddRange(data2);

                        for (int i = 0; i < back.Count; i++)
                        {
                            if (back.Count - i < 7)
                            {
                                break;
                            }
                            // Same scan as LoginTest, but the fourth marker byte is 0x4C instead
                            // of 0x52.
                            if (back[i] == 0x24 && back[i + 1] == 0x24 && back[i + 2] == 0x4E && back[i + 3] == 0x4C)
                            {
                                if (back[i + 6] == 0x00)
                                {
                                    error = 1;
                                    return true;
                                }
                                else
                                {
                                    error = 0;
                                    return false;
                                }
                            }
                        }
                    }                    
                }
            }
            catch (SocketException)
            {
                error = -2;
                return false;
            }
        }

        /// <summary>
        /// Discards whatever bytes are waiting on the socket at this moment. Errors, including a
        /// socket that was never created, are swallowed.
        /// </summary>
        public void ClearGprsData()
        {
            int availableLen = 0;
            try
            {
                availableLen = this.socket.Available;
                if (availableLen > 0)
                {
                    byte[] tmp = new byte[availableLen];
                    this.socket.Receive(tmp);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// ªÒµ√936±‡¬Î∏Ò Ω
        /// </summary>
        public static System.Text.Encoding GetEncoding()
        {
            // Falls back to the system default encoding when code page 936 is not available on the
            // device.
            try
            {
                return System.Text.Encoding.GetEncoding(936);
            }
            catch
            {
                return System.Text.Encoding.Default;
            }
        }

        /// <summary>
        /// Hashes the string's code-page-936 bytes and returns 32 lowercase hex characters, two per
        /// hash byte; for example a byte 0x0A becomes "0a".
        /// </summary>
        public static string StrToMD5(string str)
        {
            byte[] strByte = GetEncoding().GetBytes(str);
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] fileByte = md5.ComputeHash(strByte);
            string md5Str = "";
            for (int i = 0; i < fileByte.Length; i++)
            {
                md5Str += fileByte[i].ToString("x2");
            }
            return md5Str;
        }

        public void UpDateData()
        {
            this.txtEditMon1.Text = this.IPString;
            this.txtEditMon2.Text = this.PortString;
            this.txtEditMon3.Text = this.UserIDString;
            this.txtEditMon4.Text = this.PassWordString;
        }

 

        /// <summary>
        /// Posts a failure link status; safe to call from the worker thread because the update is
        /// marshalled.
        /// </summary>
        private void ShowFail()
        {
            dlgShowMsg linkStatusMethod = new dlgShowMsg(this.ShowLinkStatus);
            this.BeginInvoke(linkStatusMethod, new object[] { Resources.FeVzjbui3 });
        }

        private void ShowSuccess()
        {
            dlgShowMsg linkStatusMethod = new dlgShowMsg(this.ShowLinkStatus);
            this.BeginInvoke(linkStatusMethod, new object[] { Resources.OKa });
        }

        /// <summary>
        /// Ignores its argument. Each call adds 20 and wraps to 0 on reaching 100 (0, 20, 40, 60,
        /// 80, then 100 becomes 0). If the setter rejects the value, the catch also resets to 0.
        /// </summary>
        private void ShowProgress(string txt)
        {
            try
            {
                this.progressBar2.Value += 20;
                if (this.progressBar2.Value >= 100)
                {
                    this.progressBar2.Value = 0;
                }
            }
            catch
            {
                this.progressBar2.Value = 0;
            }
        }

        /// <summary>
        /// Only the exact text "OK" counts as success, which also sets the progress bar to 20; any
        /// other text shows image 2 with a fixed resource string.
        /// </summary>
        private void ShowMSG(String txt)
        {
            if (txt == "OK")
            {
                this.progressBar2.Value = 20;
                this.pictureBox1.Image = imgState.Images[1];
                this.lbNetStatus.Text = Resources.EwPpl1rwm;
                return;
            }
            this.pictureBox1.Image = imgState.Images[2];
            this.lbNetStatus.Text = Resources.Zy6AntrWs;
        }

        /// <summary>
        /// On "OK" the worker is stopped; the catch absorbs an exception from Abort or Join, such
        /// as when no worker was started.
        /// </summary>
        private void ShowLinkStatus(String txt)
        {
            if (txt == "OK")
            {
                this.btnOk.Enabled = true;
                this.pictureBox2.Image = imgState.Images[1];
                this.lbLinkStatus.Text = Resources.wbhNm3FYZ;
                try
                {
                    this.linkTestGPRSThread.Abort();
                    this.linkTestGPRSThread.Join();
                }
                catch{ }
            }
            else
            {
                this.pictureBox2.Image = imgState.Images[2];
                this.lbLinkStatus.Text = Resources.nypBlvLGe;
            }
        }

        private void UpDataKeyBoard(String txt)
        {
            if (txt == "OK")
            {
                this.btnOk.Enabled = true;
            }
        }

        private bool checkParam()
        {
            if (this.txtEditMon1.Text.Length == 0 || this.txtEditMon2.Text.Length == 0 || this.txtEditMon3.Text.Length == 0 || this.txtEditMon4.Text.Length == 0)
            {
                System.Windows.Forms.MessageBox.Show(Resources.gJ29VvHLPD);
                return false;
            }
            if (!this.txtEditMon1.Text.ToUpper().StartsWith("HTTP://"))
            {
                try
                {
                    System.Net.IPAddress ip = System.Net.IPAddress.Parse(this.txtEditMon1.Text);
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show(Resources.gJ29VvHLPD);
                    return false;
                }
            }
            IPString = this.txtEditMon1.Text;
            PortString = this.txtEditMon2.Text;
            UserIDString = this.txtEditMon3.Text;
            PassWordString = this.txtEditMon4.Text;

            return true;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (!this.checkParam()) return;

            // Saves before connecting, so the entered values persist even if the connection or
            // login fails.
            this.SaveConfig();

            this.pictureBox3.Image = imgState.Images[0];
            this.lbConnectStatusTitle.Text = Resources.qVkwY9ysW;
            this.pictureBoxL8.Image = imgState.Images[0];
            this.lbLoginStatusTitle.Text = Resources.kQwGem51o;

            // The whole sequence runs on the UI thread; DoEvents lets the pending status images
            // paint before the blocking calls.
            Application.DoEvents();
            Cursor.Current = Cursors.WaitCursor;
            bool connectOk=false;
            int tryCount = 0;
            // At most four attempts are made (tryCount 0 to 3), and only the first is preceded by
            // a 2 s pause; when tryCount reaches 4 the loop exits.
            do
            {
                if (tryCount > 3)
                {
                    break;
                }
                if (tryCount == 0)
                {
                    System.Threading.Thread.Sleep(2000);
                }
                connectOk = this.ConnectToServer();
                tryCount++;
            } while (!connectOk);
            
            if (connectOk)
            {
                this.pictureBox3.Image = imgState.Images[1];
                this.lbConnectStatusTitle.Text = Resources.aUcgTESAe;

                Application.DoEvents();
                if (this.LoginTest(this.UserIDString))
                {
                    int error = 0;
                    if (this.LoginRequest(this.UserIDString, this.PassWordString,ref error))
                    {
                        Cursor.Current = Cursors.Default;
                        // Setting DialogResult closes the modal dialog and leaves the connected
                        // socket open for the caller.
                        this.DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        Cursor.Current = Cursors.Default;
                        this.pictureBoxL8.Image = imgState.Images[2];
                        if (error==0)
                        {
                            this.lbLoginStatusTitle.Text = Resources.gb;
                        }
                        else
                        {
                            this.lbLoginStatusTitle.Text = Resources.FfGLxjvn8;
                        }
                        this.btnOk.Text = Resources.pOiJFBeTT;
                        this.btnOk.Enabled = true;

                        // After a failed login the socket is shut down and closed, so the next OK
                        // press starts with a new one.
                        if (this.socket.Connected)
                        {
                            try
                            {
                                this.socket.Shutdown(System.Net.Sockets.SocketShutdown.Both);
                            }
                            catch { }
                            
                            this.socket.Close();
                        }
                    }
                }
                else
                {
                    Cursor.Current = Cursors.Default;
                    this.pictureBoxL8.Image = imgState.Images[2];
                    this.lbLoginStatusTitle.Text = Resources.QP69F11gFv;
                    this.btnOk.Text = Resources.pOiJFBeTT;
                    this.btnOk.Enabled = true;

                    if (this.socket.Connected)
                    {
                        try
                        {
                            this.socket.Shutdown(System.Net.Sockets.SocketShutdown.Both);
                        }
                        catch { }

                        this.socket.Close();
                    }
                }
            }
            else
            {
                Cursor.Current = Cursors.Default;
                this.pictureBox3.Image = imgState.Images[2];
                this.lbConnectStatusTitle.Text =Resources.ga; 
                this.btnOk.Text = Resources.pOiJFBeTT;
                this.btnOk.Enabled = true;
            }
        }

        /// <summary>
        /// CloseGprs and the thread stop share one try, so if CloseGprs throws the worker is not
        /// aborted; all exceptions are swallowed before the dialog returns Cancel.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                ZCore.CloseGprs();
                this.linkTestGPRSThread.Abort();
                this.linkTestGPRSThread.Join();
            }
            catch { }
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Shared by all four text boxes: the system input panel opens only on devices whose name
        /// is not in the HpcWithKeyboard list.
        /// </summary>
        private void txtEditMon1_GotFocus(object sender, EventArgs e)
        {
            if (!((System.Collections.IList)GpsCfg.HpcWithKeyboard).Contains(QuadatiaGps.s_HpcName))
            {
                ShowKeyBoard.ShowSystemIM(true);
            }
        }

        private void txtEditMon1_LostFocus(object sender, EventArgs e)
        {
            if (!((System.Collections.IList)GpsCfg.HpcWithKeyboard).Contains(QuadatiaGps.s_HpcName))
            {
                ShowKeyBoard.ShowSystemIM(false);
            }
        }

        /// <summary>
        /// The check box controls only the address and port boxes; the user ID and password boxes
        /// stay as they are.
        /// </summary>
        private void chkManual_CheckStateChanged(object sender, EventArgs e)
        {
            this.txtEditMon1.Enabled = this.txtEditMon2.Enabled = this.chkManual.Checked;
        }
    }
}
