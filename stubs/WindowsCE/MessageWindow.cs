// Stand-in for Microsoft.WindowsCE.Forms.MessageWindow and Message (the .NET Compact Framework's
// hidden message window), with the members RasManager uses. There is no hidden window here: Hwnd
// is zero and WndProc is only called by the code itself.
using System;

namespace Microsoft.WindowsCE.Forms
{
	public struct Message
	{
		public IntPtr HWnd;
		public int Msg;
		public IntPtr WParam;
		public IntPtr LParam;
	}

	public class MessageWindow
	{
		public IntPtr Hwnd
		{
			get { return IntPtr.Zero; }
		}

		protected virtual void WndProc(ref Message m)
		{
		}
	}
}
