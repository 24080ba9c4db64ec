using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace SerialTool
{
	/// <summary>
	/// Start of the serial terminal: runs MainForm. Started with the argument "test", it shows the
	/// test-pattern generator as well.
	/// </summary>
	static class Program
	{
		/// <summary>Folder of the executable, where MainForm looks for xd_list.txt.</summary>
		public static string ApplicationPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

		/// <summary>Shows the test-pattern panel of MainForm.</summary>
		public static bool testmode;

		[STAThread]
		static void Main(string[] args)
		{
			testmode = args.Length > 0 && args[0] == "test";
			Application.Run(new MainForm());
		}
	}
}
