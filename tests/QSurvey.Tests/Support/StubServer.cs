using System;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace QSurvey.Tests
{
	/// <summary>
	/// A stand-in server script of stubs/ (e.g. "stubs/ntrip/ntrip_caster.py") on a free port of
	/// 127.0.0.1: started with --port 0, it names its port on the first line of stderr.
	/// </summary>
	public sealed class StubServer : IDisposable
	{
		readonly Process server;
		public readonly int Port;

		public StubServer(string script, string args)
		{
			server = Process.Start(new ProcessStartInfo("python3", StandIn.Script(script) + " --port 0 " + args)
			{
				UseShellExecute = false, RedirectStandardError = true
			});
			Port = int.Parse(Regex.Match(server.StandardError.ReadLine(), @":(\d+)").Groups[1].Value);
			new System.Threading.Thread(() => server.StandardError.ReadToEnd()) { IsBackground = true }.Start();
		}

		public void Dispose()
		{
			try { server.Kill(); } catch (InvalidOperationException) { }
			server.WaitForExit(2000);
		}
	}
}
