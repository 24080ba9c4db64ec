/*
 * Hides or restores the taskbar and shows and positions the on-screen input panel through native
 * calls. Each private wrapper checks Environment.OSVersion.Platform and calls the coredll.dll
 * import on Windows CE, or the user32.dll import elsewhere. The device kind is read from a system
 * parameter string and cached in _sysPlatform. SetIMLocation and IMLocationReset use that cached
 * value to choose between the CE and Mobile placement paths, and SetIMLocation then shows the
 * panel. SetFullScreen(true) fills rectOld with the current work area and SetFullScreen(false)
 * writes it back, so both calls need the same rectangle variable.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
namespace QSurvey
{
    /// <summary>
    /// 系统键盘
    /// </summary>
    public class ShowKeyBoard
    {
        /// <summary>
        /// 平台
        /// </summary>
        public enum Platform{
            WinCE,
            Mobile,
            Unknown
        }
        #region 系统API

        private const int SPI_SETWORKAREA = 47;
        private const int SPI_GETWORKAREA = 48;

        [DllImport("coredll.dll", EntryPoint = "FindWindow")]
        private static  extern int FindWindowCE(string lpWindowName, string lpClassName);
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        private static extern int FindWindowPC(string lpClassName, string lpWindowName);
  
        [DllImport("coredll.dll", EntryPoint = "ShowWindow")]
        private static extern int ShowWindowCE(int hwnd, int nCmdShow);
        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        private static extern int ShowWindowPC(int hwnd, int nCmdShow);

 
        [DllImport("coredll.dll", EntryPoint = "SystemParametersInfo")]
       private static extern int SystemParametersInfoCE(int uAction, int uParam, ref Rectangle lpvParam, int fuWinIni);
        [DllImport("user32.dll", EntryPoint = "SystemParametersInfo")]
        private static  extern int SystemParametersInfoPC(int uAction, int uParam, ref Rectangle lpvParam, int fuWinIni);

       /// <summary>
       /// This raw-buffer overload is used by GetPlatForm. Unlike the ref Rectangle wrapper, it
       /// calls coredll.dll with no platform check.
       /// </summary>
       [DllImport("coredll.dll", EntryPoint = "SystemParametersInfo")]
       internal static extern int SystemParametersInfo(int uiAction, int uiParam, byte[] pvParam, int fWinIni);
   
        #endregion

        #region API函数

        /// <summary>
        /// The wrappers below choose the library, so callers never pick a CE or desktop import
        /// themselves.
        /// </summary>
        private static int FindWindow(string lpClassName, string lpWindowName)
        {
            if (Environment.OSVersion.Platform == PlatformID.WinCE)
                return FindWindowCE(lpClassName, lpWindowName);
            else
                return FindWindowPC(lpClassName, lpWindowName);
        }

        private static int ShowWindow(int hwnd, int nCmdShow)
        {
            if (Environment.OSVersion.Platform == PlatformID.WinCE)
                return ShowWindowCE(hwnd, nCmdShow);
            else
                return ShowWindowPC(hwnd, nCmdShow);
        }

        private static int SystemParametersInfo(int uAction, int uParam, ref Rectangle lpvParam, int fuWinIni)
        {
            if (Environment.OSVersion.Platform == PlatformID.WinCE)
                return SystemParametersInfoCE(uAction, uParam, ref lpvParam, fuWinIni);
            else
                return SystemParametersInfoPC(uAction, uParam, ref lpvParam, fuWinIni);
        }

        /// <summary>
        /// Off Windows CE there is no import, so -1 is returned, which counts as failure to any
        /// caller testing for 1.
        /// </summary>
        private static int SipShowIM(SipShowStatus dwFlag)
        {
            if (Environment.OSVersion.Platform == PlatformID.WinCE)
                return SipShowIMCE(dwFlag);
            else
                return -1;
        }
        #endregion

        /// <summary>
        /// 是否隐藏任务栏
        /// </summary>
        public static bool SetFullScreen(bool fullscreen, ref Rectangle rectOld)
        {
            int hwnd = 0;

            // The taskbar window class differs by platform. If the window is not found, nothing
            // changes, rectOld keeps what the caller passed in, and false is returned.
            if (Environment.OSVersion.Platform == PlatformID.WinCE)
                hwnd = FindWindow("HHTaskBar", null);
            else
                hwnd = FindWindow("Shell_TrayWnd", null);

            if (hwnd == 0) return false;

 
            if (fullscreen)
            {
                // The work area is then widened to the full screen bounds so windows
                // can cover the hidden taskbar.
                ShowWindow(hwnd, Program.SW_HIDE); 
               
                Rectangle rectFull = Screen.PrimaryScreen.Bounds;
                // The current work area must be read into rectOld before it is replaced, because
                // the restore branch writes rectOld back. Calling with false and no earlier true
                // call applies whatever rectangle the caller passed.
                SystemParametersInfo(SPI_GETWORKAREA, 0, ref rectOld, Program.SPIF_UPDATEINIFILE);
                SystemParametersInfo(SPI_SETWORKAREA, 0, ref rectFull, Program.SPIF_UPDATEINIFILE);
            }
            else
            {
                ShowWindow(hwnd, Program.SW_SHOW); 
                SystemParametersInfo(SPI_SETWORKAREA, 0, ref rectOld, Program.SPIF_UPDATEINIFILE);
            }
            return true;
        }

        /// <summary>
        /// 系统版本
        /// </summary>
        public static Platform SysPlatform
        {
            get
            { 
                    // The result is cached lazily. GetPlatForm can itself return Unknown, so an
                    // unrecognised device is queried again on every access.
                    if (_sysPlatform == Platform.Unknown)
                    {
                        _sysPlatform = GetPlatForm();
                    }   return _sysPlatform;         
            }

        }
        /// <summary>
        /// This starts as Unknown, which is what triggers the first lookup in SysPlatform.
        /// </summary>
        private static Platform _sysPlatform = Platform.Unknown;

        #region 得到系统平台
        /// <summary>
        /// 得到平台类型
        /// </summary>
        public static Platform GetPlatForm()
        {
            int sRamPtrLen = 0x101;
            byte[] byRamPtr = new byte[100];

            ShowKeyBoard.SystemParametersInfo(sRamPtrLen, byRamPtr.Length, byRamPtr, 0);

            // The buffer is filled in place and decoded as UTF-16, so 100 bytes give up to 50
            // characters. Trailing NUL characters are trimmed before the comparison.
            string str = Encoding.Unicode.GetString(byRamPtr, 0, byRamPtr.Length);
            string str2 = str.TrimEnd('\0');      

            // Only these exact strings are recognised, and any other string results in Unknown.
            if (str2 == "Hetgt500" || str2 == "MiHand+Stadium" || str2 == "Mi500")
                return Platform.WinCE;
            else if (str2 == "Mi-Mng")
                return Platform.Mobile;

            return Platform.Unknown;
        }
        #endregion

        #region 显示系统键盘

        /// <summary>
        /// 显示系统键盘面板
        /// </summary>
        public static bool ShowSystemIM(bool show)
        {
            // Off Windows CE the panel is left alone and false is returned, so the -1 path of
            // SipShowIM is never reached from here.
            if (Environment.OSVersion.Platform != PlatformID.WinCE)
                return false;


            // A native return of 1 counts as success, and any other value gives false.
            int result = SipShowIM(show == true ? SipShowStatus.SIPF_ON : SipShowStatus.SIPF_OFF);
            if (result == 1)
                return true;
            else
                return false;
        }
        #endregion

        #region 修改键盘位置
        /// <summary>
        /// 修改键盘位置
        /// </summary>
        public static void SetIMLocationOnCE(Rectangle rect)
        {
            // 建立请求的结构
            SIPINFO sipInfo = new SIPINFO();

            // 对结构赋值
            int sipInfoSize = Marshal.SizeOf(sipInfo);
           // SipGetInfo needs cbSize set to the marshalled size of the structure before the call.
           sipInfo.cbSize = sipInfoSize;

            // 取得当前屏幕状态和位置，返回后保存在sipInfo里的是所需要的信息
            bool result = false;
            // Each step runs only if the previous one returned true. A failure at any step stops
            // quietly, and nothing is reported to the caller.
            result = SipGetInfo(ref sipInfo);

            if (result == true)
            {
                // 设置SIP键盘出现时候的默认位置
                result = SipSetDefaultRect(ref rect);
                if (result == true)
                {
                    // 取得当前输入输出法，然后再重新设置保存
                    Guid myGuid = new Guid();
                    if (SipGetCurrentIM(ref myGuid) == true)
                        SipSetCurrentIM(ref myGuid);
                }
            }
 
        }

        /// <summary>
        /// 修改键盘位置
        /// </summary>
        public static void SetIMLocationOnMobile(Rectangle rect)
        {
            SIPINFO sipInfo = new SIPINFO();
            int sipInfoSize = Marshal.SizeOf(sipInfo);
            sipInfo.cbSize = sipInfoSize;

            // 取得当前屏幕状态和位置，返回后保存在sipInfo里的是所需要的信息
            bool result = false;
            result = SipGetInfo(ref sipInfo);
            if (result == true)
            {
                // Only the flag word and the SIP rectangle are replaced, and the other fields keep
                // what SipGetInfo returned. The 1 is the same value as SipShowStatus.SIPF_ON.
                sipInfo.fdwFlags = 1;
                sipInfo.rcSipRect = rect;

                // 设定新的SipInfo
                result = SipSetInfo(ref sipInfo);
            }
        }

        /// <summary>
        /// 修改键盘位置
        /// </summary>
        public static void SetIMLocation(Rectangle rect)
        {           

            if (SysPlatform == Platform.Unknown)
            {
                _sysPlatform = GetPlatForm();
            }       

            // With an Unknown platform neither placement runs, but the panel is still shown below.
            if (SysPlatform == Platform.WinCE)
            {
                SetIMLocationOnCE(rect);
            }
            else if (SysPlatform == Platform.Mobile)
            {
                SetIMLocationOnMobile(rect);
            }

            ShowSystemIM(true);
        }
        #endregion

        #region 缺省键盘

        /// <summary>
        /// 恢复默认键盘位置
        /// </summary>
        public static void IMLocationReset()
        {
            if (SysPlatform == Platform.Unknown)
            {
                _sysPlatform = GetPlatForm();
            }     

            if (SysPlatform == Platform.WinCE)
            {
                // Rectangle marshals as four ints (X, Y, Width, Height), which the native RECT
                // reads as left, top, right and bottom, so this spans x 0–240 and y 215–320. It is
                // the same rectangle that SetIMLocationBottom uses, but here the panel is not
                // shown.
                SetIMLocationOnCE(new Rectangle(0, 215, 240, 320));
            }
            else if (SysPlatform == Platform.Mobile)
            {
                SetIMLocationOnMobile(new Rectangle(0, 215, 240, 320));
            }
        }

        /// <summary>
        /// 键盘显示在顶部
        /// </summary>
        public static void SetIMLocationTop()
        {
            // Read as a native RECT, this is left 0, top 30, right 240 and bottom 135, a band
            // above the bottom placement.
            SetIMLocation(new Rectangle(0, 30, 240, 135));
        }

        /// <summary>
        /// 键盘显示在底部
        /// </summary>
        public static void SetIMLocationBottom()
        {
            SetIMLocation(new Rectangle(0, 215, 240, 320));
        }
        #endregion

        #region API函数
       

        /// <summary>
        /// SIP位置信息
        /// </summary>
        private struct SIPINFO
        {
            /// <summary>
            /// The fields are laid out in declaration order, which has to match the native
            /// structure. Each Rectangle fills one RECT slot of four ints.
            /// </summary>
            public int cbSize;
            public int fdwFlags;
            public Rectangle rcVisibleDesktop;
            public Rectangle rcSipRect;
            public int dwImDataSize;
            public IntPtr pHwnd;
        }

       
        /// <summary>
        /// 屏幕键盘显示状态
        /// </summary>
        public enum SipShowStatus:ulong
        {
            /// <summary>
            /// 隐藏
            /// </summary>
            SIPF_OFF=  0x00000000,
            /// <summary>
            /// 显示
            /// </summary>
            SIPF_ON =   0x00000001
        }


        /// <summary>
        /// This import is public and has no platform check. The private SipShowIM wrapper adds the
        /// Windows CE guard.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "SipShowIM")]
        public static extern int SipShowIMCE(SipShowStatus dwFlag);

  
        [DllImport("coredll.dll", CharSet = CharSet.Auto)]
        private static extern bool SipGetInfo(
            ref SIPINFO pSipInfo
            );
 
        
        [DllImport("coredll.dll", CharSet = CharSet.Auto)]
        private static extern bool SipSetInfo(
            ref SIPINFO pSipInfo
            );

        [DllImport("coredll.dll", CharSet = CharSet.Auto)]
        private static extern bool SipSetDefaultRect(
            ref Rectangle pRect
            );
 
        [DllImport("coredll.dll", CharSet = CharSet.Auto)]
        private static extern bool SipGetCurrentIM(
            ref Guid pClsid
            );

        
        [DllImport("coredll.dll", CharSet = CharSet.Auto)]
        private static extern bool SipSetCurrentIM(
            ref Guid pClsid
            );
        #endregion

    }
}

namespace QUADATIA.StaticMethod
{
    /// <summary>
    /// The screens' name for ShowKeyBoard (soft keyboard and full screen).
    /// </summary>
    public class Win32Wrap : QSurvey.ShowKeyBoard
    {
    }
}
