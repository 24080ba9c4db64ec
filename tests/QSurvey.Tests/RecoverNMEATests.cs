/*
 * Runs the RecoverNMEA executable under mono in a temporary working directory and watches a
 * pseudo-terminal file named COM3 there. One test polls the device's speed with stty while the
 * process runs, then compares the bytes received with four copies of a fixed frame. The other runs
 * with no device and expects exit code zero and no error output.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace QSurvey.Tests
{
	public class RecoverNMEATests
	{
		static readonly byte[] Frame = { 0xA0, 0xA2, 0, 24, 129, 2, 1, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 0, 1, 75, 0, 0, 0xD9, 0xB0, 0xB3 };

		static Process Run(string dir)
		{
			string exe = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "RecoverNMEA.exe");
			// The executable path is quoted so that a path with spaces stays one argument.
			return Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"")
			{
				WorkingDirectory = dir, UseShellExecute = false, RedirectStandardError = true
			});
		}

		static string Speed(string port)
		{
			Process stty = Process.Start(new ProcessStartInfo("stty", "-F " + port + " speed") { UseShellExecute = false, RedirectStandardOutput = true });
			string s = stty.StandardOutput.ReadToEnd().Trim();
			stty.WaitForExit();
			return s;
		}

		[Fact]
		public void SendsTheSwitchFrameTwiceAt19200ThenTwiceAt4800OnCom3()
		{
			string dir = PtyDevice.TempDir();
			using (PtyDevice device = new PtyDevice(Path.Combine(dir, "COM3")))
			{
				Process p = Run(dir);
				List<string> speeds = new List<string>();
				while (!p.HasExited)
				{
					string s = Speed(device.Path);
					// Only changes are recorded, so readings of 19200, 19200, 4800 become 19200,
					// 4800.
					if (s.Length > 0 && (speeds.Count == 0 || speeds[speeds.Count - 1] != s)) speeds.Add(s);
				}
				Assert.Equal(0, p.ExitCode);
				// Polls up to 3000 ms for all four frames to reach the device's buffer before
				// comparing bytes.
				Assert.True(PtyDevice.Wait(() => device.Received.Length >= 4 * Frame.Length, 3000));
				Assert.Equal(Enumerable.Repeat(Frame, 4).SelectMany(f => f).ToArray(), device.Received);
				// Any other speeds seen are filtered out before the order is checked.
				Assert.Equal(new[] { "19200", "4800" }, speeds.Where(s => s == "19200" || s == "4800").ToArray());
			}
		}

		[Fact]
		public void EndsQuietlyWithNoDeviceAtCom3()
		{
			Process p = Run(PtyDevice.TempDir());
			Assert.True(p.WaitForExit(10000));
			Assert.Equal(0, p.ExitCode);
			Assert.Equal("", p.StandardError.ReadToEnd());
			Assert.Equal("", p.StandardError.ReadToEnd());
		}
	}
}
