using System.IO;
using System.Reflection;

namespace QUADATIA.WinceCommon
{
	public class WinceMethod
	{
		/// <summary>
		/// Overwrites the file. Returns false without writing when the parent directory does not
		/// exist.
		/// </summary>
		public static bool WriteStringToFile(string strFile ,string strText,bool newLine)
		{   
			FileInfo tFile = new FileInfo(strFile);
			if (tFile.Directory.Exists )
			{
				StreamWriter sw = tFile.CreateText();
				if (newLine)
					sw.WriteLine(strText);
				else
					sw.Write (strText );
				sw.Flush();
				sw.Close();
				return true;
			}
			return false;
		}

		
		/// <summary>
		/// Creates the file when absent, otherwise appends. The directory must already exist or
		/// CreateText throws.
		/// </summary>
		public static bool AppendStringToFile(string strFile, string strText,bool newLine)
		{
			FileInfo tFile = new FileInfo(strFile);
			StreamWriter sw = null;
			if (!tFile.Exists )
				sw = tFile.CreateText();
			else
				sw = tFile.AppendText();
			if (sw == null)
				return false;
			if (newLine )
				sw.WriteLine (strText );
			else
				sw.Write(strText);
			
			sw.Flush();
			sw.Close();
			return true;
		}

		static string m_strCardNameOfCurrentProgram = string.Empty;
		static WinceMethod()
		{
			m_strCardNameOfCurrentProgram = System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase;
			// Keeps the directory part of the assembly location, including the trailing '\', for
			// CurrentPath.
			m_strCardNameOfCurrentProgram = m_strCardNameOfCurrentProgram.Substring(0,m_strCardNameOfCurrentProgram.LastIndexOf(@"\")+1);
		}

		#region 获取程序运行的时间
		static double dStart = 0;
		static double dStop = 0;
		public static void BeginCountTime()
		{
			// TickCount wraps around after about 24.9 days of uptime, so a span that crosses the
			// wrap comes out negative.
			dStart = System.Environment.TickCount;
		}

		public static double EndCountTime()
		{
			dStop = System.Environment.TickCount;
			return dStop - dStart ;
		}

		/// <summary>
		/// Holds the last interval measured by EndCountTime. It is shared by all callers, so
		/// overlapping timings overwrite each other.
		/// </summary>
		public static double PassedMilliSecond
		{
			get{
				return dStop - dStart ;
			}
		}

		#endregion
		
		/// <summary>
		/// 设置PPC系统时间
		/// </summary>
		/// <param name="newSysTime"></param>
		public static void SetSystemTime(System.DateTime newSysTime)
		{
			// The values are passed as given, so newSysTime is set in whatever time base
			// SetSystemTime expects.
			Win32Api.SystemTime sTime = new Win32Api.SystemTime ();
			sTime.wYear = (ushort) newSysTime.Year; 
			sTime.wMonth = (ushort) newSysTime.Month;
			sTime.wDay = (ushort) newSysTime.Day;
			sTime.wHour =(ushort) newSysTime.Hour;
			sTime.wMinute = (ushort) newSysTime.Minute;
			sTime.wSecond = (ushort) newSysTime.Second;
			sTime.wMiliseconds = (ushort) newSysTime.Millisecond;
			Win32Api.SetSystemTime(ref sTime);
		}
		public static string CurrentPath { get {  return m_strCardNameOfCurrentProgram;}}

	}}

namespace QUADATIA
{
	/// <summary>
	/// The screens' name for WinceMethod (the program's folder and its log files).
	/// </summary>
	public class QUADATIA_IO : WinceCommon.WinceMethod
	{
	}
}
