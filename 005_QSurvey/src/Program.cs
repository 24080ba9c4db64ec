/*
 * Starts the application: on Windows CE it first switches the screen to full screen with a 240 by
 * 320 rectangle, and quits with a message if that fails, then runs the main form. Any exception
 * that escapes the form is appended to Error.txt under the program's current path and the GPS is
 * closed. The finally block restores the screen on Windows CE whatever happened.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using QUADATIA;

namespace QSurvey
{
    static class Program
    {
        #region 用于验证程序只能唯一运行的Win32API函数 - For Win32API function
        /// <summary>
        /// 183 is the Win32 error code that GetLastError reports when CreateMutex opens a named
        /// mutex that already exists.
        /// </summary>
        private const int ERROR_ALREADY_EXISTS = 183;
        [DllImport("coredll.Dll")]
        private static extern int GetLastError();
        [DllImport("coredll.Dll")]
        private static extern int ReleaseMutex(IntPtr hMutex);
        [DllImport("coredll.Dll")]
        private static extern IntPtr CreateMutex(SECURITY_ATTRIBUTES lpMutexAttributes, bool bInitialOwner, string lpName);
        /// <summary>
        /// Sequential layout keeps the three int fields in declared order, so the class can be
        /// marshalled as the native structure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class SECURITY_ATTRIBUTES
        {
            public int nLength = 0;
            public int lpSecurityDescriptor = 0;
            public int bInheritHandle = 0;
        }
        #endregion

        #region 隐藏任务栏等需要的函数 - Using FindWindow function to hide Taskbar
        public const int SW_SHOW = 5;
        public const int SW_HIDE = 0;
        [DllImport("coredll")]
        public static extern int FindWindow(string lpWindowName, string lpClassName);
        [DllImport("coredll")]
        public static extern int ShowWindow(int hwnd, int nCmdShow);
        /// <summary>
        /// The SPI_ values select setting or reading the desktop work area through
        /// SystemParametersInfo.
        /// </summary>
        public const int SPIF_UPDATEINIFILE = 1;////保存更改的用户配置
        public const int SPI_SETWORKAREA = 47;////桌面区域
        public const int SPI_GETWORKAREA = 48;

        [DllImport("coredll")]
        public static extern int SystemParametersInfo(int uAction, int uParam, ref Rectangle lpvParam, int fuWinIni);
        #endregion

        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [MTAThread]
        static void Main()
        {
            // Passed by ref to SetFullScreen, and the same variable is reused by the restoring
            // call in finally.
            Rectangle lPRect = new Rectangle(0, 0, 240, 320);
          
            try
            {
                if (System.Environment.OSVersion.Platform == PlatformID.WinCE)
                {
                    if (!QUADATIA.StaticMethod.Win32Wrap.SetFullScreen(true, ref lPRect))
                    {
                        MessageBox.Show("ChoseScreenError");
                        return;
                    }
                }
                Application.Run(new FrmMainForm());
            }
            catch (Exception ex)
            {
                string s_loadLogFile = QUADATIA.QUADATIA_IO.CurrentPath + "//Error.txt";
                QUADATIA.QUADATIA_IO.AppendStringToFile(s_loadLogFile, ex.ToString(), true);
                GpsCommon.GpsOperate.Instance.CloseGPS();
            }
            finally
            {
                // This also runs after the early return, so a failed switch is undone as well.
                if (System.Environment.OSVersion.Platform == PlatformID.WinCE)
                {
                    QUADATIA.StaticMethod.Win32Wrap.SetFullScreen(false, ref lPRect);
                }
            }
        }
    }
}
