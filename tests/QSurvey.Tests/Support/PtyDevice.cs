using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QSurvey.Tests
{
	/// <summary>
	/// The far end of a stand-in serial device: socat puts a pseudo-terminal at Path (the port name
	/// the program opens) and hands its other end to this test as a byte stream.
	/// </summary>
	public sealed class PtyDevice : IDisposable
	{
		readonly Process socat;
		readonly List<byte> received = new List<byte>();
		public readonly string Path;

		public PtyDevice(string path)
		{
			Path = path;
			File.Delete(path);
			socat = Process.Start(new ProcessStartInfo("socat", "-b 65536 PTY,link=" + path + ",raw,echo=0 STDIO")
			{
				UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
			});
			new Thread(delegate ()
			{
				byte[] buf = new byte[4096];
				int n;
				while ((n = socat.StandardOutput.BaseStream.Read(buf, 0, buf.Length)) > 0)
					lock (received)
						for (int i = 0; i < n; i++) received.Add(buf[i]);
			}) { IsBackground = true }.Start();
			Assert.True(Wait(() => File.Exists(path), 5000), "socat did not make " + path);
		}

		public static string TempDir()
		{
			string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "qs" + Guid.NewGuid().ToString("N").Substring(0, 8));
			Directory.CreateDirectory(dir);
			return dir;
		}

		public byte[] Received
		{
			get { lock (received) return received.ToArray(); }
		}

		public void Write(byte[] data)
		{
			socat.StandardInput.BaseStream.Write(data, 0, data.Length);
			socat.StandardInput.BaseStream.Flush();
		}

		public void Write(string text)
		{
			Write(System.Text.Encoding.ASCII.GetBytes(text));
		}

		/// <summary>Waits for the condition, pumping window messages meanwhile.</summary>
		public static bool Wait(Func<bool> condition, int ms)
		{
			Stopwatch sw = Stopwatch.StartNew();
			while (!condition())
			{
				if (sw.ElapsedMilliseconds > ms) return false;
				Application.DoEvents();
				Thread.Sleep(10);
			}
			return true;
		}

		public void Dispose()
		{
			try { socat.Kill(); } catch (InvalidOperationException) { }
			socat.WaitForExit(2000);
		}
	}
}
