/*
 * Drives the serial tool's main form as a user would, against pseudo-terminal devices that record
 * what it writes and feed it bytes. Open sets the port and 19200 baud through the form's private
 * controls and runs the connect handler, which each test needs before sending. The tests then call
 * handlers by name and poll the device, since reads and writes finish asynchronously. One test
 * builds a pty through socat that nothing reads, so a long send test hits the write timeout. The
 * last sets the program's static test mode and preset file, and restores both.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using SerialTool;
using Xunit;

namespace QSurvey.Tests
{
	public class SerialToolTests
	{
		static MainForm Open(string port)
		{
			MainForm form = new MainForm();
			form.Show();
			Reflect.Get<ComboBox>(form, "portCombo").Text = port;
			Reflect.Get<ComboBox>(form, "baudRateCombo").Text = "19200";
			Reflect.Click(form, "ConnectBtn_Click");
			// The Disconnect caption is what tells the tests the port opened; nothing is sent
			// before it shows.
			Assert.Equal("Disconnect", Reflect.Get<Button>(form, "ConnectBtn").Text);
			return form;
		}

		[Fact]
		public void OpensSendsTextShowsReceivedBytesAndCloses()
		{
			using (PtyDevice device = new PtyDevice(Path.Combine(PtyDevice.TempDir(), "COM1")))
			{
				MainForm form = Open(device.Path);
				Reflect.Get<ComboBox>(form, "txText").Text = "Br19200";
				Reflect.Get<CheckBox>(form, "crlfCheckBox").Checked = true;
				Reflect.Click(form, "SendBtn_Click");
				// Nine bytes are expected: seven characters plus the CR LF that the checkbox
				// appends.
				Assert.True(PtyDevice.Wait(() => device.Received.Length >= 9, 3000));
				Assert.Equal("Br19200\r\n", Encoding.ASCII.GetString(device.Received));

				TextBox rx = Reflect.Get<TextBox>(form, "rxText");
				device.Write(new byte[] { 0x41, 0x0D });
				// In hex view each byte shows as two digits and a space. The second argument
				// prints the actual text when the wait fails.
				Assert.True(PtyDevice.Wait(() => rx.Text == "41 0D ", 3000), rx.Text);
				Reflect.Get<RadioButton>(form, "rxStyleAscii").Checked = true;
				device.Write("OK");
				// Switching to ASCII view leaves the earlier hex text in place and appends the new
				// bytes as characters.
				Assert.True(PtyDevice.Wait(() => rx.Text == "41 0D OK", 3000), rx.Text);
				// The counter totals the bytes received under both views: 2 + 2 = 4.
				Assert.Equal("4", Reflect.Get<Label>(form, "lbRxCount").Text);

				Reflect.Click(form, "ConnectBtn_Click");
				Assert.Equal("Connect", Reflect.Get<Button>(form, "ConnectBtn").Text);
				Assert.False(Reflect.Get<System.IO.Ports.SerialPort>(form, "serial").IsOpen);
				form.Close();
			}
		}

		[Fact]
		public void SendsAPacketFramedWithLengthAndXorChecksum()
		{
			using (PtyDevice device = new PtyDevice(Path.Combine(PtyDevice.TempDir(), "COM1")))
			{
				MainForm form = Open(device.Path);
				Reflect.Get<RadioButton>(form, "radioQUADATIA").Checked = true;
				Reflect.Get<ComboBox>(form, "txText").Text = "CC3,31,32,0A";
				Reflect.Click(form, "SendBtn_Click");
				// The expected frame is two 0x24 bytes, the letters CC, a 3 and a 0, and the three
				// hex payload bytes. Then comes this XOR, taken from the letters through the last
				// payload byte, and finally CR LF. That makes 12 bytes, which the TX counter
				// shows.
				byte xor = 0x43 ^ 0x43 ^ 3 ^ 0 ^ 0x31 ^ 0x32 ^ 0x0A;
				byte[] expected = { 0x24, 0x24, 0x43, 0x43, 3, 0, 0x31, 0x32, 0x0A, xor, 0x0D, 0x0A };
				Assert.True(PtyDevice.Wait(() => device.Received.Length >= expected.Length, 3000));
				Assert.Equal(expected, device.Received);
				Assert.Equal("12", Reflect.Get<Label>(form, "lbTxCount").Text);
				// A packet with no comma is refused with a message, and nothing more goes out.
				using (ModalCloser closer = new ModalCloser())
				{
					Reflect.Get<ComboBox>(form, "txText").Text = "CC3";
					Reflect.Click(form, "SendBtn_Click");
					Assert.Single(closer.Seen);
				}
				// The refused send adds nothing, so the device still holds only the first frame.
				Assert.Equal(expected, device.Received);
				form.Close();
			}
		}

		[Fact]
		public void SendTestWritesItsPatternAndReportsAWriteThatTimesOut()
		{
			using (PtyDevice device = new PtyDevice(Path.Combine(PtyDevice.TempDir(), "COM1")))
			{
				MainForm form = Open(device.Path);
				Reflect.Click(form, "buttonSendtest_Click");
				string pattern = Reflect.Get<string>(form, "sendtemplate");
				Assert.True(PtyDevice.Wait(() => device.Received.Length >= pattern.Length, 3000));
				Assert.Equal(pattern, Encoding.ASCII.GetString(device.Received));
				form.Close();
			}
			// A device that takes nothing in: 500 blocks (39.5 KB) cannot go out within the write timeout.
			string link = Path.Combine(PtyDevice.TempDir(), "COM2");
			// With -u, data flows only from the sleep command to the pty, so nothing the form
			// writes is read and the pty's buffer fills.
			System.Diagnostics.Process socat = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("socat", "-u EXEC:\"sleep 60\" PTY,link=" + link + ",raw,echo=0") { UseShellExecute = false });
			try
			{
				Assert.True(PtyDevice.Wait(() => File.Exists(link), 5000));
				MainForm form = Open(link);
				Reflect.Set(form, "repeat", 500);
				using (ModalCloser closer = new ModalCloser())
				{
					Reflect.Click(form, "buttonSendtest_Click");
					Assert.Single(closer.Seen);
				}
				form.Close();
			}
			finally
			{
				// SIGTERM, which socat hands on to the sleep it started.
				System.Diagnostics.Process.Start("kill", socat.Id.ToString()).WaitForExit();
			}
		}

		[Fact]
		public void LoadsPresetsFromXdListAndShowsTheTestPanelInTestMode()
		{
			// The preset file sits in the program's application path; it is deleted in the finally
			// block whatever the outcome.
			string list = Path.Combine(Reflect.Get<string>(typeof(MainForm).Assembly.GetType("SerialTool.Program"), "ApplicationPath"), "xd_list.txt");
			File.WriteAllText(list, "Br4800\r\nCC1,41");
			Reflect.Set(typeof(MainForm).Assembly.GetType("SerialTool.Program"), "testmode", true);
			try
			{
				MainForm form = new MainForm();
				form.Show();
				ComboBox presets = Reflect.Get<ComboBox>(form, "txText");
				Assert.Equal(new object[] { "Br4800", "CC1,41" }, new System.Collections.ArrayList(presets.Items).ToArray());
				Assert.True(Reflect.Get<Panel>(form, "panel6").Visible);
				form.Close();

				Reflect.Set(typeof(MainForm).Assembly.GetType("SerialTool.Program"), "testmode", false);
				form = new MainForm();
				form.Show();
				Assert.False(Reflect.Get<Panel>(form, "panel6").Visible);
				form.Close();
			}
			finally
			{
				File.Delete(list);
				// The test mode is static, so it is reset here to keep later forms from opening
				// with the test panel.
				Reflect.Set(typeof(MainForm).Assembly.GetType("SerialTool.Program"), "testmode", false);
			}
		}
	}
}
