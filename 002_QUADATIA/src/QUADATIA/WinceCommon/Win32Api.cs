using System.Runtime.InteropServices;

namespace QUADATIA.WinceCommon
{
	/// <summary>
	/// Windows CE 系统调用(coredll)
	/// </summary>
	public sealed class Win32Api
	{
		/// <summary>
		/// Win32 SYSTEMTIME: eight 16-bit fields in this order, as the time calls read them.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct SystemTime
		{
			public ushort wYear;
			public ushort wMonth;
			public ushort wDayOfWeek;
			public ushort wDay;
			public ushort wHour;
			public ushort wMinute;
			public ushort wSecond;
			public ushort wMiliseconds;
		}

		/// <summary>
		/// Sets the clock from a UTC time.
		/// </summary>
		[DllImport("coredll.dll", SetLastError = true)]
		public static extern bool SetSystemTime(ref SystemTime lpSystemTime);

		/// <summary>
		/// Sets the clock from a local time.
		/// </summary>
		[DllImport("coredll.dll", SetLastError = true)]
		public static extern bool SetLocalTime(ref SystemTime lpSystemTime);
	}
}
