namespace QUADATIA.BlueToothCom.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("QUADATIA.BlueToothCom.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon BT {
            get {
                object obj = ResourceManager.GetObject("BT", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {BT(&amp;BT).
        /// </summary>
        internal static string BlueTooth_BT {
            get {
                return ResourceManager.GetString("BlueTooth_BT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {TP360B数据线接收(Data Line Received (TP360B).
        /// </summary>
        internal static string BlueTooth_Cable {
            get {
                return ResourceManager.GetString("BlueTooth_Cable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {取消智能配对(&amp;N).
        /// </summary>
        internal static string BlueTooth_Canncel {
            get {
                return ResourceManager.GetString("BlueTooth_Canncel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {清除(&amp;E)}Clear&gt;&gt;.
        /// </summary>
        internal static string BlueTooth_Clear {
            get {
                return ResourceManager.GetString("BlueTooth_Clear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {&amp;关闭(&amp;C)}Close&gt;&gt;.
        /// </summary>
        internal static string BlueTooth_Close {
            get {
                return ResourceManager.GetString("BlueTooth_Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {&amp;连接(&amp;t)}Connect&gt;&gt;.
        /// </summary>
        internal static string BlueTooth_Connect {
            get {
                return ResourceManager.GetString("BlueTooth_Connect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bluetooth connected.
        /// </summary>
        internal static string BlueTooth_ConnectSuccess {
            get {
                return ResourceManager.GetString("BlueTooth_ConnectSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {断开(&amp;t)}Disconnect&gt;&gt;.
        /// </summary>
        internal static string BlueTooth_Disconnect {
            get {
                return ResourceManager.GetString("BlueTooth_Disconnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close the Bluetooth link and exit?.
        /// </summary>
        internal static string BlueTooth_Exit {
            get {
                return ResourceManager.GetString("BlueTooth_Exit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to { 打开蓝牙失败(Opening bluetooth failed).
        /// </summary>
        internal static string BlueTooth_FailOpen {
            get {
                return ResourceManager.GetString("BlueTooth_FailOpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to { 智能配对(&amp;A).
        /// </summary>
        internal static string BlueTooth_Match {
            get {
                return ResourceManager.GetString("BlueTooth_Match", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The serial port cannot be opened..
        /// </summary>
        internal static string BlueTooth_NoComPort {
            get {
                return ResourceManager.GetString("BlueTooth_NoComPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {暂停(&amp;t)}Pause&gt;&gt;.
        /// </summary>
        internal static string BlueTooth_Pause {
            get {
                return ResourceManager.GetString("BlueTooth_Pause", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Note.
        /// </summary>
        internal static string BlueTooth_Remind {
            get {
                return ResourceManager.GetString("BlueTooth_Remind", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {显示(&amp;S)}Show&gt;&gt;.
        /// </summary>
        internal static string BlueTooth_Show {
            get {
                return ResourceManager.GetString("BlueTooth_Show", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {测斜仪方位角(AZIMUTH).
        /// </summary>
        internal static string BlueTooth_TP360B_AZ {
            get {
                return ResourceManager.GetString("BlueTooth_TP360B_AZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {探棒水平距离(horizontal distance).
        /// </summary>
        internal static string BlueTooth_TP360B_HD {
            get {
                return ResourceManager.GetString("BlueTooth_TP360B_HD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {测斜仪倾斜角(INCLINATION).
        /// </summary>
        internal static string BlueTooth_TP360B_INC {
            get {
                return ResourceManager.GetString("BlueTooth_TP360B_INC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {探棒测量距离(slant distance).
        /// </summary>
        internal static string BlueTooth_TP360B_SD {
            get {
                return ResourceManager.GetString("BlueTooth_TP360B_SD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Receiving cancelled.
        /// </summary>
        internal static string BlueTooth_Tran_CancelRec {
            get {
                return ResourceManager.GetString("BlueTooth_Tran_CancelRec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sending cancelled.
        /// </summary>
        internal static string BlueTooth_Tran_CancelTran {
            get {
                return ResourceManager.GetString("BlueTooth_Tran_CancelTran", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File received.
        /// </summary>
        internal static string BlueTooth_Tran_CompleteRec {
            get {
                return ResourceManager.GetString("BlueTooth_Tran_CompleteRec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File sent.
        /// </summary>
        internal static string BlueTooth_Tran_CompleteTran {
            get {
                return ResourceManager.GetString("BlueTooth_Tran_CompleteTran", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Compressing....
        /// </summary>
        internal static string BlueTooth_Tran_Compressing {
            get {
                return ResourceManager.GetString("BlueTooth_Tran_Compressing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected.
        /// </summary>
        internal static string BlueTooth_Tran_Connected {
            get {
                return ResourceManager.GetString("BlueTooth_Tran_Connected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ....
        /// </summary>
        internal static string BlueTooth_Tran_Doing {
            get {
                return ResourceManager.GetString("BlueTooth_Tran_Doing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file exists already. Replace it?.
        /// </summary>
        internal static string BlueTooth_Tran_ExistedFile {
            get {
                return ResourceManager.GetString("BlueTooth_Tran_ExistedFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The received file could not be unpacked..
        /// </summary>
        internal static string BlueTooth_Tran_FailCompress {
            get {
                return ResourceManager.GetString("BlueTooth_Tran_FailCompress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Receiving....
        /// </summary>
        internal static string BlueTooth_Tran_Receiving {
            get {
                return ResourceManager.GetString("BlueTooth_Tran_Receiving", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose a file (sending) or a folder (receiving) first..
        /// </summary>
        internal static string BlueTooth_Tran_SelectFile {
            get {
                return ResourceManager.GetString("BlueTooth_Tran_SelectFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close the Bluetooth link and leave file transfer?.
        /// </summary>
        internal static string BlueTooth_Tran_SureCancel {
            get {
                return ResourceManager.GetString("BlueTooth_Tran_SureCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sending....
        /// </summary>
        internal static string BlueTooth_Tran_Transmiting {
            get {
                return ResourceManager.GetString("BlueTooth_Tran_Transmiting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file or folder does not exist..
        /// </summary>
        internal static string BlueTooth_Tran_UnExistFile {
            get {
                return ResourceManager.GetString("BlueTooth_Tran_UnExistFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not connected.
        /// </summary>
        internal static string BlueTooth_Tran_Unconnected {
            get {
                return ResourceManager.GetString("BlueTooth_Tran_Unconnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waiting....
        /// </summary>
        internal static string BlueTooth_Tran_Waiting {
            get {
                return ResourceManager.GetString("BlueTooth_Tran_Waiting", resourceCulture);
            }
        }
    }
}
