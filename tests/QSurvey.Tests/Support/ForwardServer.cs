using System;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;

namespace QSurvey.Tests
{
	/// <summary>
	/// The packet-forwarding server of stubs/forwarder on a free port of 127.0.0.1; what is written
	/// to it goes to the clients it has logged in.
	/// </summary>
	public sealed class ForwardServer : IDisposable
	{
		readonly Process server;
		public readonly int Port;

		public ForwardServer(string user, string password)
		{
			server = Process.Start(new ProcessStartInfo("python3", StandIn.Script("stubs/forwarder/forward_server.py")
				+ " --port 0 --user " + user + " --password " + password)
			{
				UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
			});
			Port = int.Parse(Regex.Match(server.StandardError.ReadLine(), @":(\d+)").Groups[1].Value);
			server.BeginOutputReadLine();
		}

		public void Write(string text)
		{
			byte[] data = Encoding.ASCII.GetBytes(text);
			server.StandardInput.BaseStream.Write(data, 0, data.Length);
			server.StandardInput.BaseStream.Flush();
		}

		public void Dispose()
		{
			try { server.Kill(); } catch (InvalidOperationException) { }
			server.WaitForExit(2000);
		}
	}
}
