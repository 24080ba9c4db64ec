/*
 * Declares a window-message number for signalling a GPRS disconnection, and binds PostMessageW
 * from coredll.dll, the Windows CE system library, so the code can post such messages.
 */
using System;
using System.Runtime.InteropServices;

namespace QUADATIA.Win32
{
    /// <summary>
    /// 窗口消息：接收器用它通知窗口有数据要解析(1280)，GPRS断线重连失败时通知断线。
    /// </summary>
    public enum MessageKind
    {
        WmUsergpsDisConnected = 1281
    }

    /// <summary>
    /// Windows CE系统调用
    /// </summary>
    public class Win32API
    {
        [DllImport("coredll.dll", EntryPoint = "PostMessageW")]
        public static extern bool PostMessage(int hWnd, int msg, int wParam, int lParam);
    }
}
