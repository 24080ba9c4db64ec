using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace QSurvey.Tests
{
	/// <summary>
	/// A stand-in device script of stubs/ on a pseudo-terminal at link (the port name the program
	/// opens), started through socat as the README shows.
	/// </summary>
	public sealed class StandIn : IDisposable
	{
		readonly Process socat;

		public StandIn(string link, string script, string args)
		{
			string command = "python3 " + Script(script) + " " + args;
			socat = Process.Start(new ProcessStartInfo("socat", "PTY,link=" + link + ",raw,echo=0 \"SYSTEM:"
				+ command.Replace(":", "\\:").Replace(",", "\\,") + "\"") { UseShellExecute = false });
			Assert.True(PtyDevice.Wait(() => File.Exists(link), 5000), "socat did not make " + link);
		}

		/// <summary>The full path of a file of the source tree, e.g. "stubs/receiver/nmea_receiver.py".</summary>
		public static string Script(string path)
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, path)))
				dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			return Path.Combine(dir, path);
		}

		/// <summary>SIGTERM, which socat hands on to the script it started.</summary>
		public void Dispose()
		{
			Process.Start("kill", socat.Id.ToString()).WaitForExit();
			socat.WaitForExit(2000);
		}
	}
}
