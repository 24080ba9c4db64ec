/*
 * Exposes a native device library to managed code. It covers power control for GPRS, Bluetooth and
 * Wi-Fi, registration and device-ID calls, and detection of the handheld model. QSeriesType reads
 * the OEM string on Windows CE and rules out some OEM names. It then asks the native library for a
 * model code and maps the code's leading bytes to a QType, caching the result. The GetIs methods
 * test that model against fixed lists, and Instance lazily creates one shared object whose
 * constructor calls the native Initialize.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// <para>QUADATIACore接口。  </para>
    /// </summary>
    public class ZCore
    {
        /// <summary>
        /// Power on, power off and state queries, each passed directly to the native library.
        /// </summary>
        [DllImport("ZCore.dll", EntryPoint = "OpenGprs")]
        public static extern void OpenGprs();
        [DllImport("ZCore.dll", EntryPoint = "CloseGprs")]
        public static extern void CloseGprs();
        [DllImport("ZCore.dll", EntryPoint = "GetGPRSPowerState")]
        public static extern bool GetGPRSPowerState();

        [DllImport("ZCore.dll", EntryPoint = "OpenBT")]
        public static extern void OpenBT();
        [DllImport("ZCore.dll", EntryPoint = "CloseBT")]
        public static extern void CloseBT();
        [DllImport("ZCore.dll", EntryPoint = "GetBTPowerState")]
        public static extern bool GetBTPowerState();

        [DllImport("ZCore.dll", EntryPoint = "OpenWifi")]
        public static extern void OpenWifi();
        [DllImport("ZCore.dll", EntryPoint = "CloseWifi")]
        public static extern void CloseWifi();
        [DllImport("ZCore.dll", EntryPoint = "GetWifiPowerState")]
        public static extern bool GetWifiPowerState();

        /// <summary>
        /// Init marks a model that has not been detected yet. QSeriesType replaces it when
        /// detection completes.
        /// </summary>
        public enum QType
        {
            Init = 0,
            Unknow,
            QSeries,

            Q1A,
            Q5B,
            Q1B,

            QM1,
            QM3,
            QM3P,

            IH10,

            Q6,
            Q8,
            A8,
            Q9H,
            Q8H,
            Q6H,
            Q5H,
            Q1H,
            QM1H,
            QM3H,
            QMPH
        }

        /// <summary>
        /// Windows CE platform call, used here to read the OEM information string.
        /// </summary>
        [DllImport("Coredll.dll", EntryPoint = "SystemParametersInfoW", CharSet = CharSet.Unicode)]
        private static extern int SystemParametersInfo(uint uiAction, uint uiParam, StringBuilder pvParam, uint fWinIni);
        /// <summary>
        /// On Windows CE the OEM string is read into a 50-character buffer. On other platforms a
        /// fixed string is returned instead.
        /// </summary>
        public static string GetOemInfo()
        {

            if (Environment.OSVersion.Platform == PlatformID.WinCE)
            {
                StringBuilder buffer = new StringBuilder(50);
                int SPI_GETOEMINFO = 258;

                SystemParametersInfo((uint)SPI_GETOEMINFO, (uint)buffer.Capacity, buffer, 0);

                return buffer.ToString();
            }
            else
            {
                return "MINGW32_NT-6.1";
            }
        }
        private static ZCore instance;
        public static ZCore Instance
        {
            get
            {
                // Created on first access; later reads return the same object.
                if (instance == null)
                {
                    instance = new ZCore();
                }
                return instance;
            }
        }

        private string m_id = string.Empty;
        private QType m_qtype;


        /// <summary>
        /// Every construction calls the native Initialize, including objects created outside
        /// Instance.
        /// </summary>
        public ZCore()
        {
            Initialize();
        }

        [DllImport("ZCore.dll", EntryPoint = "Initialize")]
        public static extern int Initialize();

        /// <summary>
        /// Native entry points for registration status, device ID, registration, expiry and model
        /// code. Their integer results are returned unchanged.
        /// </summary>
        [DllImport("ZCore.dll", EntryPoint = "CheckRegisterStatus")]
        public static extern int CheckRegisterStatus(ref int year, ref int month, ref int day);


        [DllImport("ZCore.dll", EntryPoint = "GetDisplayDeviceIdString")]
        public static extern int GetDisplayDeviceIdString(byte[] pstring, int maxstrlen);


        [DllImport("ZCore.dll", EntryPoint = "Register")]
        public static extern int Register(byte[] pstring);

        [DllImport("ZCore.dll", EntryPoint = "IsExpired")]
        public static extern int IsExpired(int year, int month, int day);

        [DllImport("ZCore.dll", EntryPoint = "CheckType")]
        public static extern int CheckQType(byte[] p10);

        [DllImport("ZCore.dll", EntryPoint = "GetLibraryGrade")]
        public static extern int GetLibraryGrade(ref byte p10);


        public QType QSeriesType
        {
            get
            {
                // Off Windows CE the model is Unknow and nothing is cached.
                if (Environment.OSVersion.Platform != PlatformID.WinCE)
                    return QType.Unknow;

                // Detection runs only while the cached value is Init. After that, reads return the
                // cache.
                if (this.m_qtype == QType.Init)
                {
                    string oeminfo = ZCore.GetOemInfo().ToUpper();
                    // OEM strings containing any of these substrings, compared in upper case,
                    // return Unknow without caching it, so the check runs again on every read.
                    if (oeminfo.IndexOf("META")!=-1 || oeminfo.IndexOf("GM10") != -1 || oeminfo.IndexOf("N510") != -1 || oeminfo.IndexOf("MIX") != -1 || oeminfo.IndexOf("MG10") != -1)
                    {
                        return QType.Unknow;
                    }
                    // The native call fills a 10-byte model code, whose first bytes are tested
                    // below as ASCII characters.
                    byte[] p10 = new byte[10];
                    int iRetVal = CheckQType(p10);
                    if (iRetVal == 0)
                    {
                        this.m_qtype = QType.Unknow;
                    }
                    // A first byte of 255, or Q5 followed by 0 or 255, counts as the generic
                    // series.
                    if (p10[0] == 255 || (p10[0] == 'Q' && p10[1] == '5' && (p10[2] == 0 || p10[2] == 255)))
                    {
                        this.m_qtype = QType.QSeries;
                    }
                    else if (p10[0] == 'Q' && p10[1] == '9' && p10[2] == 'H')
                    {
                        this.m_qtype = QType.Q9H;
                    }
                    else if (p10[0] == 'Q' && p10[1] == '8' && p10[2] == 'H')
                    {
                        this.m_qtype = QType.Q8H;
                    }
                    else if (p10[0] == 'Q' && p10[1] == '6' && p10[2] == 'H')
                    {
                        this.m_qtype = QType.Q6H;
                    }
                    else if (p10[0] == 'Q' && p10[1] == '5' && p10[2] == 'H')
                    {
                        this.m_qtype = QType.Q5H;
                    }
                    else if (p10[0] == 'Q' && p10[1] == '1' && p10[2] == 'H')
                    {
                        this.m_qtype = QType.Q1H;
                    }
                    else if (p10[0] == 'Q' && p10[1] == 'M' && p10[2] == '1' && p10[3] == 'H')
                    {
                        // QM1H is tested before the three-byte QM1 check further down, so a
                        // four-byte code is not reported as QM1.
                        this.m_qtype = QType.QM1H;
                    }
                    else if (p10[0] == 'Q' && p10[1] == 'M' && p10[2] == '3' && p10[3] == 'H')
                    {
                        this.m_qtype = QType.QM3H;
                    }
                    else if (p10[0] == 'Q' && p10[1] == 'M' && p10[2] == 'P' && p10[3] == 'H')
                    {
                        this.m_qtype = QType.QMPH;
                    }
                    else if (p10[0] == 'Q' && p10[1] == 'M' && p10[2] == '3' && p10[3] == 'P')
                    {
                        // QM3H and QM3P are both tested before the three-byte QM3 check, so either
                        // four-byte code keeps its own type.
                        this.m_qtype = QType.QM3P;
                    }
                    else if (p10[0] == 'I' && p10[1] == 'H' && p10[2] == '1' && p10[3] == '0')
                    {
                        this.m_qtype = QType.IH10;
                    }
                    else if (p10[0] == 'Q' && p10[1] == '1' && p10[2] == 'A')
                    {
                        this.m_qtype = QType.Q1A;
                    }
                    else if (p10[0] == 'Q' && p10[1] == '1' && p10[2] == 'B')
                    {
                        this.m_qtype = QType.Q1B;
                    }
                    else if (p10[0] == 'Q' && p10[1] == '5' && p10[2] == 'B')
                    {
                        this.m_qtype = QType.Q5B;
                    }
                    else if (p10[0] == 'Q' && p10[1] == 'M' && p10[2] == '1')
                    {
                        this.m_qtype = QType.QM1;
                    }
                    else if (p10[0] == 'Q' && p10[1] == 'M' && p10[2] == '3')
                    {
                        this.m_qtype = QType.QM3;
                    }
                    else if (p10[0] == 'Q' && p10[1] == '6')
                    {
                        // Two-byte checks come last. Any code starting with Q6 or Q8 that no
                        // earlier branch matched lands here.
                        this.m_qtype = QType.Q6;
                    }
                    else if (p10[0] == 'Q' && p10[1] == '8')
                    {
                        this.m_qtype = QType.Q8;
                    }
                    else if (p10[0] == 'A' && p10[1] == '8')
                    {
                        this.m_qtype = QType.A8;
                    }
                    else
                    {
                        // Unrecognized codes are cached as Unknow, so detection is not repeated
                        // for them.
                        this.m_qtype = QType.Unknow;
                    }
                }
                return m_qtype;
            }
        }

        public string ID
        {
            get
            {
                // Fetched once: the native call fills a 256-byte buffer, which is decoded as ASCII
                // with trailing NULs trimmed. An empty result is fetched again on the next read.
                if (m_id.Length == 0)
                {
                    byte[] pstring = new byte[256];

                    GetDisplayDeviceIdString(pstring, pstring.Length);

                    m_id = Encoding.ASCII.GetString(pstring, 0, pstring.Length);
                    m_id = m_id.TrimEnd('\0');
                }
                return m_id;
            }
        }

        static QType[] ser1 = { QType.Q1A, QType.Q1B, QType.Q5B };
        /// <summary>
        /// 是否是串口系列
        /// </summary>
        public bool GetIsHaveSerial()
        {
            // Membership test against a fixed list. A model read as Unknow appears in no list, so
            // every GetIs method returns false for it.
            return new List<QType>(ser1).Contains(this.QSeriesType);
        }

        static QType[] Ser2 = { QType.QM1H, QType.QM3H, QType.QMPH, QType.QM1, QType.QM3, QType.QM3P };
        /// <summary>
        /// 内置GPS是否是Com3
        /// </summary>
        public bool GetIsInnerGPSCOM3()
        {

            // Runs model detection through QSeriesType, which caches the result once a code has
            // been mapped.
            return new List<QType>(Ser2).Contains(this.QSeriesType);
        }
        /// <summary>
        /// Ser3 contains every entry of ser1 and Ser2, plus Q1H.
        /// </summary>
        static QType[] Ser3 = { QType.Q5B, QType.Q1A, QType.Q1B, QType.Q1H, QType.QM1H, QType.QM3H, QType.QMPH, QType.QM1, QType.QM3, QType.QM3P };
        /// <summary>
        /// 是否有内置GPS
        /// </summary>
        public bool GetIsHaveInnerGPS()
        {
            return new List<QType>(Ser3).Contains(this.QSeriesType);
        }

        private static QType[] _Ser4 = new QType[] { QType.QM1, QType.QM3, QType.QM3P, QType.A8,

                                             QType.Q9H, QType.Q8H, QType.Q1H, QType.Q5H, QType.Q6H,

                                             QType.QM1H, QType.QM3H, QType.QMPH };
        public bool GetIsHaveNetMode()
        {
            // No summary here: returns true for the twelve models in _Ser4.
            return new List<QType>(_Ser4).Contains(this.QSeriesType);
        }

        /// <summary>
        /// _Ser5 is _Ser4 without QM1, QM3 and QM3P, so every model that passes GetIsA8Type also
        /// passes GetIsHaveNetMode.
        /// </summary>
        private static QType[] _Ser5 = new QType[] { QType.A8, QType.Q9H, QType.Q8H, QType.Q1H, QType.Q5H, QType.Q6H,

                                              QType.QM1H, QType.QM3H, QType.QMPH };
        /// <summary>
        /// 是否是A8类型
        /// </summary>
        public bool GetIsA8Type()
        {
            // A new list is built and searched linearly on each call.
            return new List<QType>(_Ser5).Contains(this.QSeriesType);
        }

    }
}
