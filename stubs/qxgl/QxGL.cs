// Stand-in for QxGL.exe, the handheld's updater that 005's tools menu (FrmTools.btnUpdate_Click)
// starts beside the program before the program exits. There is no update server here: it notes
// its start and the update it did not find in QxGL.log beside itself, and ends.
using System;
using System.IO;

static class QxGL
{
	static void Main(string[] args)
	{
		string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QxGL.log");
		File.AppendAllText(log, DateTime.Now.ToString("s") + " QxGL started: no update server, nothing updated" + Environment.NewLine);
	}
}
