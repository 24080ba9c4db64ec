using System;
using System.Runtime.InteropServices;
using Microsoft.WindowsCE.Forms;

namespace QSurvey
{
    /// <summary>
    ///  Manager all operations for the RAS component of the Microsoft Windows CE
    ///  operating system. Using this class you can connect and disconnect from
    ///  any available RAS entries.
    /// </summary>
    public class RasManager : MessageWindow
    {
        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static readonly RasManager Instance = new RasManager();

        #region Private non-static variables

        private const int RASCS_PAUSED = 0x1000;
        private const int RASCS_DONE = 0x2000;
        private const int WM_RASDIALEVENT = 0xCCCD;
        private const int RASBASE = 600;
        private const int ERROR_BUFFER_TOO_SMALL = (RASBASE + 3); //603
        private const int ERROR_INVALID_SIZE = (RASBASE + 32);   // 632
        private const int SUCCESS = 0;
        private RASDIALPARAMS rasDialParams;
        private int rasSession;

        #endregion
        /// <summary>
        ///  RASCONNSTATUS struct describes the current status of a specified
        ///  Remote Access Service (RAS) connection.
        ///  http://msdn.microsoft.com/library/en-us/wceras/htm/rasconnstatus_str.asp
        /// </summary>
        private class RASCONNSTATUS : AdvancedMarshaler
        {
            #region Constants

            private const int RAS_MaxDeviceType = 16;
            private const int RAS_MaxDeviceName = 128;

            #endregion

            #region Public variables

            /// <summary>
            ///  Specifies the size, in bytes, of the buffer
            ///  that the application deallocate by using LocalFree.
            /// </summary>
            public uint dwSize;
            /// <summary>
            ///  Specifies the current state of the RAS connection.
            /// </summary>
            public int rasconnstate;
            /// <summary>
            /// Specifies the error code that indicates why a connection operation has failed.
            /// </summary>
            public uint dwError;
            /// <summary>
            /// Specifies the type of device connected to RAS.
            /// </summary>
            [CustomMarshalAs(SizeConst = RAS_MaxDeviceType + 1)]
            public string szDeviceType;
            /// <summary>
            /// Specifies the name of the device connected to RAS.
            /// </summary>
            [CustomMarshalAs(SizeConst = RAS_MaxDeviceName + 1)]
            public string szDeviceName;

            #endregion

            #region Constructor
            public RASCONNSTATUS()
            {
                // dwSize is written into the byte buffer by Serialize. RasGetConnectStatus depends
                // on it to know the layout of the structure.
                dwSize = (uint)GetSize();
                data = new byte[dwSize];
                Serialize();

            }
            #endregion

        }

        /// <summary>
        ///  RASDIALPARAMS data type contains connection information used when establishing a Remote 
        /// Access Service (RAS) connection.
        ///  http://msdn.microsoft.com/library/en-us/wceras/htm/rasdialparams_str.asp?frame=true
        /// </summary>
        private class RASDIALPARAMS : AdvancedMarshaler
        {
            #region Constants

            private const int RAS_MaxEntryName = 20;
            private const int RAS_MaxPhoneNumber = 128;
            private const int RAS_MaxCallbackNumber = 48;
            private const int UNLEN = 256;
            private const int PWLEN = 256;
            private const int DNLEN = 15;
            private const int MAX_PATH = 260;
            private const int RAS_MaxDeviceType = 16;

            #endregion

            #region Public variables

            /// <summary>
            ///  Specifies the size, in bytes, of the buffer
            ///  that the application passes to RasGetEntryDialParams.
            /// </summary>
            public int dwSize;
            /// <summary>
            /// Specifies the name of an entry in the phone-book file.
            /// </summary>
            [CustomMarshalAs(SizeConst = RAS_MaxEntryName + 1)]
            public string szEntryName;
            /// <summary>
            /// Specifies the telephone number to be dialed.
            /// </summary>
            [CustomMarshalAs(SizeConst = RAS_MaxPhoneNumber + 1)]
            public string szPhoneNumber;
            /// <summary>
            /// Not used.
            /// </summary>
            [CustomMarshalAs(SizeConst = RAS_MaxCallbackNumber + 1)]
            public string szCallbackNumber;
            /// <summary>
            /// Specifies the user name associated with the user's account.
            /// </summary>
            [CustomMarshalAs(SizeConst = UNLEN + 1)]
            public string szUserName;
            /// <summary>
            /// Specifies the password associated with the user's account.
            /// </summary>
            [CustomMarshalAs(SizeConst = PWLEN + 1)]
            public string szPassword;
            /// <summary>
            /// Specifies the domain name associated with the user's account
            /// </summary>
            [CustomMarshalAs(SizeConst = DNLEN + 1)]
            public string szDomain;
            /// <summary>
            /// Reserved for future use.
            /// </summary>
            public byte dwSubEntry;

            /// <summary>
            /// Not used.
            /// </summary>
            public byte dwCallbackId;

            #endregion

            #region Constructor

            /// <summary>
            /// This method initializes classes variables.
            /// </summary>
            public RASDIALPARAMS()
            {
                // dwSize is the marshaled size of all fields, and the buffer passed to RAS is
                // allocated to exactly that length.
                dwSize = GetSize();
                //allocate RASDIALPARAMS in 'data' 
                data = new byte[dwSize];
                //fill the RASDIALPARAMS with some default values, OS will yell otherwise.
                Serialize();
            }

            #endregion
        }

        /// <summary>
        ///  RASCONN structure describes an active RAS connection.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct RASCONN
        {
            public int dwSize;
            public IntPtr hrasconn;
            /// <summary>
            /// 21 characters hold an entry name of up to 20 characters plus its terminating null,
            /// the same as RAS_MaxEntryName + 1 in RASDIALPARAMS.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
            public string szEntryName;
        }

        /// <summary>
        ///  RASCONNSTATE enumeration type defines values that represent the current state of a
        ///  RAS connection.
        ///  http://msdn.microsoft.com/library/default.asp?url=/library/en-us/wceras/htm/rasconnstate.asp
        /// </summary>
        public enum RASCONNSTATE
        {
            RASCS_OpenPort = 0,
            RASCS_PortOpened,
            RASCS_ConnectDevice,
            RASCS_DeviceConnected,
            RASCS_AllDevicesConnected,
            RASCS_Authenticate,
            RASCS_AuthNotify,
            RASCS_AuthRetry,
            RASCS_AuthCallback,
            RASCS_AuthChangePassword,
            RASCS_AuthProject,
            RASCS_AuthLinkSpeed,
            RASCS_AuthAck,
            RASCS_ReAuthenticate,
            RASCS_Authenticated,
            RASCS_PrepareForCallback,
            RASCS_WaitForModemReset,
            RASCS_WaitForCallback,
            RASCS_Projected,//, for Windows Mobile 2003 Second Edition and Windows Mobile 5.0-based devices only
            /// <summary>
            /// The states after this one count up from RASCS_PAUSED, so RetryAuthentication is
            /// 0x1001, and so on.
            /// </summary>
            RASCS_Interactive = RASCS_PAUSED,
            RASCS_RetryAuthentication,
            RASCS_CallbackSetByCaller,
            RASCS_PasswordExpired,
            /// <summary>
            /// Disconnected follows as 0x2001.
            /// </summary>
            RASCS_Connected = RASCS_DONE,
            RASCS_Disconnected
        }

        /// <summary>
        /// This delegate is for the OnConnectedEvent and OnDisconnectedEvent events.
        /// </summary>
        public delegate void NotifyEvent();

        public event NotifyEvent OnConnectedEvent;  //server connected
        public event NotifyEvent OnDisconnectedEvent; //server disconnected



        #region Constructor

        /// <summary>
        /// This constructor is used by Instance.
        /// </summary>
        public RasManager()
        {
            rasSession = 0;
            // One RASDIALPARAMS buffer is reused for every dial, so each DialUp overwrites the
            // entry name and parameters from the last dial.
            rasDialParams = new RASDIALPARAMS();
        }

        #endregion

        #region Platform Invoke

        [DllImport("coredll.dll", CharSet = CharSet.Auto)]
        private static extern int RasGetEntryDialParams(string lpszPhoneBook, //lpszPhoneBook Reserved. Must be NULL.
                                                         byte[] lpRasDialParams, //lpRasDialParams Long pointer to a RASDIALPARAMS structure
                                                         out uint lpfPassword); //lpfPassword Flag that indicates whether the password member of the structure filled

        [DllImport("coredll.dll", CharSet = CharSet.Auto)]
        private static extern int RasDial(IntPtr pDialExtensions, //pDialExtensions A reserved value. This parameter must be NULL.
                                          string pPhonebook, //pPhonebook A pointer to a Unicode string that specifies the full path to the user's phone book file.
                                                                //Because Remote Access Service (RAS) Manager for Windows CE does not use a phone book,
                                                                //this parameter must point to a NULL string.
                                          byte[] pRasDialParam, //pRasDialParam Pointer to a RASDIALPARAMS structure.
                                          uint pNotifierType, //pNotifierType Reserved. Must be NULL.
                                          IntPtr pHwnd, //pHwnd Handle of the receiving window to which RAS will send notifications. This parameter must be non-NULL.
                                          ref int pRasConn);//pRasConn Handle to a new connection created by the function if the return value indicates success.

        [DllImport("coredll.dll", CharSet = CharSet.Auto)]
        private static extern int RasHangUp(int pSession); //pSession Connection handle of the connection that the application wants to disconnect.

        [DllImport("coredll.dll", CharSet = CharSet.Auto)]
        private static extern uint RasGetConnectStatus(int pSession, //pSession Connection handle of the RAS connection to check.
                                                       byte[] lpRasConnStatus);//lpRasConnStatus Pointer to a RASCONNSTATUS structure that receives status information about the connection.
        /// <summary>
        ///  Obtains the active RAS connections
        /// </summary>
        /// <param name="lprasconn">Pointer to an array of RASCONN structures to receive the
        /// information about the current RAS active connections.</param>
        /// <param name="lpcb">On input, pointer to a DWORD value that specifies the size, in bytes,
        /// of the buffer pointed to by lpRasCon. On output, this parameter contains the
        /// number of structures that it requires. To determine the correct required
        /// size, set this value to 0 on the first call to the RasEnumConnections function.</param>
        /// <param name="lpcConnections">The return code. Possible values are listed in the table on Return Values.</param>
        /// <returns>C version: DWORD WINAPI RasEnumConnections(LPRASCON lprasconn,LPDWORD lpcb, LPDWORD lpcConnections);</returns>
        [DllImport("coredll.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern uint RasEnumConnections(
                        [In, Out] RASCONN[] lprasconn, //Pointer to an array of RASCONN structures to receive the information about the current RAS active connections.
                        [In, Out] ref int lpcb, //On input, pointer to a DWORD value that specifies the size, in bytes, of the buffer pointed to by lpRasCon. On output, this parameter contains the number of structures that it requires. To determine the correct required size, set this value to 0 on the first call to the RasEnumConnections function.
                        out int lpcConnections); //The return code. Possible values are listed in the table on Return Values.

        /// <summary>
        /// Retrieves all RAS phone entries contained in the default phone book file.  
        /// </summary>
        /// <param name="reserved">Reserved. Must be NULL.</param>
        /// <param name="lpszPhonebook">Pointer to a Unicode string specifying the full path and file
        /// name of the phone book file. This parameter must include a valid path because
        /// SHGetSpecialFolderPath is not supported under Windows CE, and therefore no default
        /// path can be retrieved. This parameter must not be NULL because, unlike desktop
        /// Remote Access Service (RAS) platforms, Windows CE does not support MODEM.INI or
        /// per-user phone book files. Currently, Windows CE stores only one phone book for
        /// all users.</param>
        /// <param name="lprasentryname">Pointer to an array of RASENTRYNAME structures that receives the
        /// results of the request. On input, the dwSize member of the first RASENTRYNAME
        /// structure in the array must be set to sizeof(RASENTRYNAME) to identify the version
        /// of the structure. If lpRasEntryName is NULL, lpcb is set to zero on output.
        /// For example:
        /// RASENTRYNAME entries[10];
        /// entries[0].dwSize = sizeof(entries[0]); // size of a RASENTRYNAME structure</param>
        /// <param name="lpcb">Pointer to a variable that receives the size, in bytes, of the
        /// buffer at lpRasEntryName. If the buffer is not large enough, the variable receives
        /// the required buffer size.</param>
        /// <param name="lpcEntries">Pointer to a variable that receives the number entries
        /// that will fit into the buffer at lpRasEntryName on output. On input, if lpRasEntryName
        /// is not NULL, this variable must point to a variable set to 0.</param>
        /// <returns>C version: DWORD RasEnumEntries(LPTSTR reserved,LPTSTR lpszPhonebook,
        /// LPRASENTRYNAME lprasentryname,LPDWORD lpcb,LPDWORD lpcEntries);</returns>
        [DllImport("coredll.dll", CharSet = CharSet.Auto)]
        public static extern uint RasEnumEntries(string reserved, string lpszPhonebook,
                                                [In, Out] RASENTRYNAME[] lprasentryname,
                                                ref int lpcb,
                                                out int lpcEntries);
        #endregion


        /// <summary>
        /// Dials a connection for using the parameters which is specified in the
        /// /pEntryName pointer.
        /// </summary>
        /// <param name="pEntryName">A pointer to the phone book entry name.</param>
        /// <param name="pUserName">A pointer to the string of the user name.</param>
        /// <param name="pPassword">A pointer to the string of password.</param>
        /// <returns>
        /// Returns 1 if the dial was started or a connection is already open,
        /// 2 if the entry parameters could not be read, 3 if dialing failed.
        /// </returns>
        public byte DialUp(string pEntryName, string pUserName, string pPassword)
        {
            //result is init to 1
            byte result = 1;
            // A nonzero rasSession is taken to mean a session from an earlier dial may still be
            // open.
            if (rasSession != 0)
            {
                //if there is actually an open ras connection
                RasManager.RASCONNSTATE state = (RasManager.RASCONNSTATE)this.GetStatus();
                // Dialing is skipped only when the open session is in one of these states. Any
                // other state, including Disconnected, goes on to dial again with the same session
                // field.
                if (state == RASCONNSTATE.RASCS_Connected ||
                    state == RASCONNSTATE.RASCS_PortOpened ||
                    state == RASCONNSTATE.RASCS_DeviceConnected ||
                    state == RASCONNSTATE.RASCS_AllDevicesConnected ||
                    state == RASCONNSTATE.RASCS_Authenticate ||
                    state == RASCONNSTATE.RASCS_AuthAck ||
                    state == RASCONNSTATE.RASCS_Authenticated)
                {
                    //we have an opened connection.
                    return result;
                }
            }

            // The entry name has to be written into the byte buffer before RasGetEntryDialParams
            // runs, because that call looks up the entry by this name.
            rasDialParams.szEntryName = pEntryName;
            rasDialParams.Serialize();

            //the parameters will be filled in by RasDial if they need them
            uint blurgh = 0;
            // The phone book must be null on Windows CE. The call fills the rest of the buffer,
            // such as the phone number and stored credentials, for the named entry.
            int status = RasGetEntryDialParams(null, rasDialParams.ByteArray, out blurgh);

            if (status != SUCCESS)
            {
                result = 2;
                return result;
            }


            //fill in the parameters. The param byte[] will recieve everything RasDial will need.
            rasDialParams.Deserialize();

            // Progress is reported as WM_RASDIALEVENT messages to this window's Hwnd, which
            // WndProc handles. A zero return only means the dial started, not that the link is up.
            // On success, the handle is stored in rasSession.
            status = RasDial(IntPtr.Zero,
                                            null,
                            rasDialParams.ByteArray,
                            0xffffffff,//we need 'RasEvent' notifications
                                            Hwnd, //handle of the message window
                            ref rasSession);

            if (status != SUCCESS)
            {
                if (rasSession != 0)
                {
                    RasHangUp(rasSession);
                    rasSession = 0;
                }
                result = 3;
                return result;
            }
            return result;
        }

  

        /// <summary>
        /// Hangups the current session and resets the rasSession variable to 0.
        /// </summary>
        public void HangUp()
        {
            // rasSession is reset only after RasHangUp succeeds. If the call fails, the handle is
            // kept and an exception is thrown.
            if (rasSession != 0)
            {
                //if there is actually an open ras connection
                int hresult = RasHangUp(rasSession);

                if (hresult != SUCCESS)
                {
                    throw new ApplicationException("RasNotifier could not hang up session: '" + rasSession + "' error: " + hresult);
                }
                //mark the connection closed
                rasSession = 0;
            }
            else
            {
                //发送断开连接信号
                OnDisconnected();
            }
        }

        private void OnConnected()
        {
            if (OnConnectedEvent != null)
                OnConnectedEvent();
        }

        private void OnDisconnected()
        {
            if (OnDisconnectedEvent != null)
                OnDisconnectedEvent();
        }



        #region Disconnect and unload methods

        /// <summary>
        /// Only RASCS_Connected and RASCS_Disconnected raise events. Every other state is passed
        /// through without action. All messages, including RAS ones, still reach base.WndProc.
        /// </summary>
        protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message pMsg)
        {
            // WParam carries the RASCONNSTATE value. The paused and done states sit at 0x1000 and
            // 0x2000, so they do not overlap the plain progress values.
            if (pMsg.Msg == WM_RASDIALEVENT)
            {
                switch ((int)pMsg.WParam)
                {
                    case (int)RASCONNSTATE.RASCS_OpenPort:
                        break;
                    case (int)RASCONNSTATE.RASCS_PortOpened:
                        break;
                    case (int)RASCONNSTATE.RASCS_ConnectDevice:
                        break;
                    case (int)RASCONNSTATE.RASCS_DeviceConnected:
                        break;
                    case (int)RASCONNSTATE.RASCS_AllDevicesConnected:
                        break;
                    case (int)RASCONNSTATE.RASCS_Authenticate:
                        break;
                    case (int)RASCONNSTATE.RASCS_AuthNotify:
                        break;
                    case (int)RASCONNSTATE.RASCS_AuthRetry:
                        break;
                    case (int)RASCONNSTATE.RASCS_AuthCallback:
                        break;
                    case (int)RASCONNSTATE.RASCS_AuthChangePassword:
                        break;
                    case (int)RASCONNSTATE.RASCS_AuthProject:
                        break;
                    case (int)RASCONNSTATE.RASCS_AuthLinkSpeed:
                        break;
                    case (int)RASCONNSTATE.RASCS_AuthAck:
                        break;
                    case (int)RASCONNSTATE.RASCS_ReAuthenticate:
                        break;
                    case (int)RASCONNSTATE.RASCS_Authenticated:
                        break;
                    case (int)RASCONNSTATE.RASCS_PrepareForCallback:
                        break;
                    case (int)RASCONNSTATE.RASCS_WaitForModemReset:
                        break;
                    case (int)RASCONNSTATE.RASCS_WaitForCallback:
                        break;
                    case (int)RASCONNSTATE.RASCS_Projected:
                        break;
                    case (int)RASCONNSTATE.RASCS_Interactive:
                        break;
                    case (int)RASCONNSTATE.RASCS_RetryAuthentication:
                        break;
                    case (int)RASCONNSTATE.RASCS_CallbackSetByCaller:
                        break;
                    case (int)RASCONNSTATE.RASCS_PasswordExpired:
                        break;
                    case (int)RASCONNSTATE.RASCS_Connected:
                        OnConnected();
                        break;
                    case (int)RASCONNSTATE.RASCS_Disconnected:
                        OnDisconnected();
                        break;
                }
            }
            base.WndProc(ref pMsg);
        }
        #endregion
        /// <summary>
        /// Gets the status of a connection.
        /// </summary>
        /// <returns>
        /// Returns the value of RASCONNSTATUS.
        /// </returns>
        public int GetStatus()
        {
            // Without a session handle, the state is reported as Disconnected and RAS is not
            // asked.
            if (rasSession == 0)
                return (int)RASCONNSTATE.RASCS_Disconnected;

            // The buffer is created with dwSize already serialized, so RasGetConnectStatus can
            // check which version of the structure it has been given.
            RASCONNSTATUS rasConnStatus = new RASCONNSTATUS();
            uint hresult = RasGetConnectStatus(rasSession,
                                            rasConnStatus.ByteArray);
           

            // The buffer is read back into fields before the result is checked. The fields are
            // only trusted when the call returned SUCCESS.
            rasConnStatus.Deserialize();

            if (hresult == SUCCESS)
            {
                return rasConnStatus.rasconnstate;
            }
            else
                throw new ApplicationException("RasNotifier error during checking status for rasSession: '" + rasSession + "' error: " + hresult);
        }
  

        #region Network Info



        public bool CheckNetStatus()
        {
            RasManager.RASCONN[] probe = new RasManager.RASCONN[1];
            RasManager.RASCONN[] connections = probe;
            // dwSize must hold the size of one RASCONN, because RAS uses it to check which version
            // of the structure is passed.
            probe[0].dwSize = Marshal.SizeOf(typeof(RasManager.RASCONN));
            int bufferSize = probe[0].dwSize;
            int connectionCount = 0;
            uint rasResult = RasManager.RasEnumConnections(probe, ref bufferSize, out connectionCount);
            bool result;
            // Error 632 (ERROR_INVALID_SIZE) means the dwSize value was rejected. Here it is
            // reported as no active link instead of an error.
            if (rasResult == ERROR_INVALID_SIZE)
            {
                result = false;
                return result;
            }
            // Error 603 (ERROR_BUFFER_TOO_SMALL) with a nonzero size means more than one
            // connection exists. A second call is made with a buffer large enough for all of them.
            if (rasResult == ERROR_BUFFER_TOO_SMALL && bufferSize != 0)
            {
                // The second call gets an array sized from the byte count reported by the first
                // call, using whole RASCONN structures. For example, a 48-byte reply with a
                // 12-byte RASCONN gives 4 slots. Slot 0 is copied from the probe so that its
                // dwSize stays set, because the size check reads only the first element.
                connections = new RasManager.RASCONN[bufferSize/Marshal.SizeOf(typeof(RasManager.RASCONN))];
                connections[0] = probe[0];
                rasResult = RasManager.RasEnumConnections(connections, ref bufferSize, out connectionCount);
            }
            // This covers errors from either call. Only a result of 0 lets the array be read.
            if (rasResult != SUCCESS)
            {
                result = false;
                return result;
            }
            // A count larger than the array means the results do not fit in the buffer that was
            // filled, so the array cannot be read as a list of connections.
            if (connectionCount > connections.Length)
            {
                result = false;
                return result;
            }
            // With no connections the array is replaced by an empty one. Without this, the probe
            // slot would still count as one element, and the result would wrongly say a link is
            // active.
            if (connectionCount == 0)
            {
                connections = new RasManager.RASCONN[0];
            }
            result =(connections.Length > 0);
            return result;
        }

        public static RasManager.RASCONN[] GetAllConnections()
        {
            RasManager.RASCONN[] probe = new RasManager.RASCONN[1];
            RasManager.RASCONN[] connections = probe;
            probe[0].dwSize = Marshal.SizeOf(typeof(RasManager.RASCONN));
            int bufferSize = probe[0].dwSize;
            int connectionCount = 0;
            uint rasResult = RasManager.RasEnumConnections(probe, ref bufferSize, out connectionCount);
            if (rasResult == ERROR_INVALID_SIZE)
            {
                throw new Exception("The dwSize member of the RASCON structure passed to the function is incorrectly initialized.");
            }
            if (rasResult == ERROR_BUFFER_TOO_SMALL && bufferSize != 0)
            {
                // The array is rebuilt to hold the byte count the first call asked for, divided by
                // the size of one RASCONN. The probe is copied into slot 0 so that the dwSize
                // already set there is passed on to the second call.
                connections = new RasManager.RASCONN[bufferSize/Marshal.SizeOf(typeof(RasManager.RASCONN))];
                connections[0] = probe[0];
                rasResult = RasManager.RasEnumConnections(connections, ref bufferSize, out connectionCount);
            }
            if (rasResult != SUCCESS)
            {
                throw new Exception("RasEnumConnections failed with Ras error: " + rasResult);
            }
            if (connectionCount > connections.Length)
            {
                throw new Exception("Unexpcted error enumerating connections");
            }
            // An empty array is returned when nothing is active, so callers never see the unfilled
            // probe element as a connection.
            if (connectionCount == 0)
            {
                connections = new RasManager.RASCONN[0];
            }
            return connections;
        }

        public static RASENTRYNAME[] GetRASEntries()
        {
            RASENTRYNAME[] entries = new RASENTRYNAME[1];
            // CreateStruct is expected to set the size member, and bufferSize starts as the size
            // of that one structure.
            int bufferSize = Convert.ToInt32(Marshal.SizeOf(entries[0] = RASENTRYNAME.CreateStruct()));
            int entryCount = 0;
            try
            {
                // A null phone book is passed for both the reserved and phone book arguments.
                uint rasResult = RasManager.RasEnumEntries(null, null, entries, ref bufferSize, out entryCount);
                // Any nonzero result, not only a too-small buffer, leads to one retry with a
                // larger array. If the retry also fails, an exception is thrown.
                if (rasResult != SUCCESS)
                {
                    RASENTRYNAME template = RASENTRYNAME.CreateStruct();
                    // The first call reports the buffer size it needs in bufferSize. The array is
                    // rebuilt to hold that many whole RASENTRYNAME structures. Only slot 0 is
                    // filled from CreateStruct, since its size member is the one the call checks.
                    entries = new RASENTRYNAME[bufferSize/Marshal.SizeOf(typeof(RASENTRYNAME))];
                    entries[0] = template;
                    // bufferSize is set to the full byte length of the new array, so the call is
                    // told exactly how much room it has. For example, 3 entries of 100 bytes each
                    // give 300.
                    bufferSize = Convert.ToInt32(Marshal.SizeOf(template) * entries.Length);
                    rasResult = RasManager.RasEnumEntries(null, null, entries, ref bufferSize, out entryCount);
                    if (rasResult != SUCCESS)
                    {
                        throw new Exception(string.Format("RasEnumEntries returned errorcode {0}", rasResult));
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            if (entryCount < entries.Length)
            {
                RASENTRYNAME[] trimmed = new RASENTRYNAME[entryCount];
                Array.Copy(entries, trimmed, entryCount);
                entries = trimmed;
            }
            return entries;
        }

       
        #endregion

    }
}
