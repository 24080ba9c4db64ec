using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using QUADATIA.BlueToothCom;
using QUADATIA.CommunicationLibrary;
using Xunit;

namespace QSurvey.Tests
{
	/// <summary>
	/// 008, the Bluetooth rangefinder program: pairing, each instrument's readings, the screen's
	/// pause, clear, tray and exit; the reading API that 005's attribute screens use; the file
	/// transfer between two handhelds.
	/// </summary>
	public class BlueToothTests
	{
		const string Rangefinder = "stubs/rangefinder/rangefinder.py";

		/// <summary>Runs action (which shows a modal dialog) and acts on the first T it opens.</summary>
		static void OnDialog<T>(Action action, Action<T> act) where T : Form
		{
			// A filter that accepts every T makes the first visible form of that type the one
			// acted on.
			OnDialog<T>(f => true, action, act);
		}

		static void OnDialog<T>(Func<T, bool> which, Action action, Action<T> act) where T : Form
		{
			// done limits act to one call: the tick that finds a match stops the timer, and the
			// flag also skips a second matching form met in the same pass.
			bool done = false;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
			timer.Tick += delegate
			{
				// The open forms are copied first, because act may close or open forms while the
				// loop is still walking them.
				foreach (Form f in new ArrayList(Application.OpenForms))
					if (!done && f is T && f.Visible && which((T)f))
					{
						done = true;
						timer.Stop();
						act((T)f);
					}
			};
			timer.Start();
			MessageBoxes.Settle();
			// action blocks in the modal loop and the timer ticks inside it, so when action
			// returns the dialog has been handled or was never seen, which the assertion then
			// reports.
			try { action(); }
			finally { timer.Dispose(); }
			Assert.True(done, typeof(T).Name + " was not shown");
		}

		/// <summary>Runs action, answering the message box it shows; gives the box's text.</summary>
		static string Answer(DialogResult answer, Action action)
		{
			string text = null;
			// Message boxes are matched by the type name MessageBoxForm; setting DialogResult ends
			// the modal box with the chosen answer.
			OnDialog<Form>(f => f.GetType().Name == "MessageBoxForm", action, delegate (Form f)
			{
				text = Reflect.Get<string>(f, "msgbox_text");
				f.DialogResult = answer;
			});
			return text;
		}

		/// <summary>Pairs through the pairing screen that handler opens, on the port at path.</summary>
		static void Pair(Form form, string handler, string path)
		{
			OnDialog<FrmBTMatch>(() => Reflect.Click(form, handler), delegate (FrmBTMatch match)
			{
				Reflect.Get<ComboBox>(match, "cmbPort").Text = path;
				Reflect.Click(match, "btnConnect_Click");
			});
		}

		/// <summary>Two pseudo-terminals at a and b linked by socat, as the README links them.</summary>
		sealed class LinkedPair : IDisposable
		{
			readonly Process socat;

			public LinkedPair(string a, string b)
			{
				// raw and echo=0 pass bytes through unaltered in both directions; the link paths
				// appear only once socat has made its terminals, so the constructor waits up to 5
				// s for both.
				socat = Process.Start(new ProcessStartInfo("socat", "PTY,link=" + a + ",raw,echo=0 PTY,link=" + b + ",raw,echo=0") { UseShellExecute = false });
				Assert.True(PtyDevice.Wait(() => File.Exists(a) && File.Exists(b), 5000), "socat did not make " + a + " and " + b);
			}

			public void Dispose()
			{
				// The 2 s wait bounds how long disposal holds on a socat process that does not
				// exit at once.
				socat.Kill();
				socat.WaitForExit(2000);
			}
		}

		static T Get<T>(object o, string name)
		{
			return Reflect.Get<T>(o, name);
		}

		static void ClosePort(Form form)
		{
			// Closed before the form is disposed, so the next test or round can open a port of its
			// own.
			Get<SerialPort>(form, "m_mySerialPort").Close();
		}

		[Fact]
		public void ReadsTheRangefinderThroughAGarbledLinePausesClearsHidesToTheTrayRestoresAndExits()
		{
			string port = Path.Combine(PtyDevice.TempDir(), "COM8");
			using (new StandIn(port, Rangefinder, "--model TrimbleLa1ka --slope 125.4 --azimuth 47.5 --inclination 3.2 --interval 0.6 --garble 2"))
			{
				FrmBlueTooth form = new FrmBlueTooth();
				form.Show();
				try
				{
					// Index 4 of the model list is the Trimble model, as the next assertion
					// checks.
					Get<ComboBox>(form, "cmbDataModel").SelectedIndex = 4;
					Assert.Equal(RangeType.TrimbleLa1ka, form.BTRangeType);
					Pair(form, "btnMatchBT_Click", port);
					SerialPort serial = Get<SerialPort>(form, "m_mySerialPort");
					Assert.True(serial.IsOpen);
					Assert.Equal(BlueToothStatus.Connect, form.GetBlueToothStatus);

					// A good reading, line noise, a good reading: the noise is shown raw and read as nothing.
					TextBox all = Get<TextBox>(form, "txbAllData");
					// Three non-empty lines: the garbled one sits between two good readings, so
					// parsing is checked on both sides of the noise.
					Assert.True(PtyDevice.Wait(() => all.Lines.Count(l => l.Length > 0) >= 3, 5000), all.Text);
					string[] lines = all.Lines;
					Assert.StartsWith("$PTNL,125.40,M,47.5,D,", lines[0]);
					Assert.DoesNotContain("$PTNL", lines[1]);
					Assert.StartsWith("$PTNL,125.40,", lines[2]);
					Assert.Equal("125.40", Get<TextBox>(form, "txb_B_X").Text);
					Assert.Equal("47.5", Get<TextBox>(form, "txb_L_Y").Text);
					Assert.Equal("3.2", Get<TextBox>(form, "txb_H").Text);

					// Paused, readings are not shown; shown again, they are.
					Reflect.Click(form, "btnPause_Click");
					int shown = all.Text.Length;
					PtyDevice.Wait(() => false, 1500);
					Assert.Equal(shown, all.Text.Length);
					Reflect.Click(form, "btnPause_Click");
					Assert.True(PtyDevice.Wait(() => all.Text.Length > shown, 3000));
					Reflect.Click(form, "btnClear_Click");
					Assert.Equal("", all.Text);

					// OK hides the screen behind the tray icon and lets the port go; the icon brings both back.
					Reflect.Click(form, "picOK_Click");
					Assert.False(form.Visible);
					Assert.False(serial.IsOpen);
					// The tray icon's Click handler is taken from its field and called directly,
					// as a tap on the icon would.
					object icon = Get<object>(form, "m_Notifyicon");
					Assert.True(Get<NotifyIcon>(icon, "icon").Visible);
					PtyDevice.Wait(() => false, 300);
					Get<EventHandler>(icon, "Click")(icon, EventArgs.Empty);
					Assert.True(form.Visible);
					Assert.True(serial.IsOpen);
					Assert.True(PtyDevice.Wait(() => all.Text.Contains("$PTNL,125.40"), 3000), all.Text);

					// Exit, confirmed: the radio is switched off and the port closed.
					string exit = Reflect.Get<string>(typeof(FrmBlueTooth).Assembly.GetType("QUADATIA.BlueToothCom.Properties.Resources"), "BlueTooth_Exit");
					Assert.Equal(exit, Answer(DialogResult.Yes, () => Reflect.Click(form, "picCancel_Click")));
					Assert.False(serial.IsOpen);
					Assert.Equal(BlueToothStatus.Close, form.GetBlueToothStatus);
					Assert.False(Get<NotifyIcon>(icon, "icon").Visible);
					Assert.True(form.IsDisposed);
				}
				finally
				{
					ClosePort(form);
					form.Dispose();
				}
			}
		}

		[Fact]
		public void ShowsTheReadingsOfEachInstrument()
		{
			string dir = PtyDevice.TempDir();
			FrmBlueTooth form = new FrmBlueTooth();
			form.Show();
			ComboBox model = Get<ComboBox>(form, "cmbDataModel");
			int n = 0;
			// Each round gets its own port, COM1, COM2 and so on in one temp folder, and the port
			// is closed at the round's end so the next pairing starts from a closed port.
			Action<int, string, Func<bool>> read = delegate (int index, string args, Func<bool> shown)
			{
				string port = Path.Combine(dir, "COM" + ++n);
				using (new StandIn(port, Rangefinder, args + " --interval 0.7"))
				{
					model.SelectedIndex = index;
					Pair(form, "btnMatchBT_Click", port);
					Assert.True(PtyDevice.Wait(shown, 5000), model.Text + ": " + Get<TextBox>(form, "txbAllData").Text);
					ClosePort(form);
				}
			};
			try
			{
				TextBox range = Get<TextBox>(form, "txb_B_X"), azimuth = Get<TextBox>(form, "txb_L_Y"), ele = Get<TextBox>(form, "txb_H");
				read(2, "--model LaserCraftPlci --azimuth 12.5 --inclination -4.1", () => azimuth.Text == "12.5" && ele.Text == "-4.1");
				// The slope 88.2 is shown with two decimals, as 88.20.
				read(3, "--model LeiKaPltit --slope 88.2 --azimuth 301.7 --inclination 7.5", () => range.Text == "88.20" && azimuth.Text == "301.7" && ele.Text == "7.5");
				read(5, "--model TruPulse360B --slope 60 --azimuth 90.5 --inclination -10", () => Get<TextBox>(form, "pnlTP360B_txbSD").Text == "60");
				// The horizontal distance is the slope times the cosine of the inclination: 60 ×
				// cos(−10°) = 60 × 0.98481 = 59.09.
				Assert.Equal("59.09", Get<TextBox>(form, "pnlTP360B_txbHD").Text);
				Assert.Equal("90.5", Get<TextBox>(form, "pnlTP360B_txbAZ").Text);
				Assert.Equal("-10", Get<TextBox>(form, "pnlTP360B_txbINC").Text);
				Assert.True(Get<Panel>(form, "pnlTP360B").Visible);
				// DISTO: slope distance, vertical angle and horizontal distance in the three boxes.
				read(7, "--model LeicaDISTO --slope 12.345 --inclination 30", () => form.GetRange == "12.345");
				Assert.Equal("30", form.GetAzimuth);
				// The same rule: 12.345 × cos 30° = 12.345 × 0.86603 = 10.691.
				Assert.Equal("10.691", form.GetEle);
				Assert.Equal(QUADATIA_Units.D, form.GetLeicaDISTOData.AngleUnit);
				Assert.Equal("12.345", range.Text);
				// The i5000's record comes in two parts; it is read once its '#' has come.
				read(1, "--model i5000 --frequency 512 --current 120 --depth 3400 --field 66 --phase 17", () => Get<TextBox>(form, "pnli5000_txbFreq").Text == "512");
				Assert.Equal(new[] { "120", "3400", "66", "17" }, new[] { "Curr", "Depth", "Field", "Phase" }.Select(b => Get<TextBox>(form, "pnli5000_txb" + b).Text).ToArray());
				Assert.Equal(17, form.Geti5000Data.phase);
			}
			finally
			{
				ClosePort(form);
				form.Dispose();
			}
		}

		[Fact]
		public void GivesTheAttributeScreensTheirReadingAndClosesTheRadio()
		{
			// As FrmEditAtt's butBlueTooth_Click does: a kept form in continue mode, shown as a dialog.
			string port = Path.Combine(PtyDevice.TempDir(), "COM8");
			using (new StandIn(port, Rangefinder, "--model TruPulse360B --slope 125.4 --azimuth 47.5 --inclination 3.2 --height 1.7 --interval 0.7"))
			{
				FrmBlueTooth form = new FrmBlueTooth();
				// In continue mode the form makes no tray icon, which the first check inside the
				// dialog confirms.
				form.SetBTContinue = true;
				List<string> raised = new List<string>();
				form.BTDataReceived += raised.Add;
				DialogResult result = DialogResult.None;
				try
				{
					OnDialog<FrmBlueTooth>(() => result = form.ShowDialog(), delegate
					{
						Assert.Null(Get<object>(form, "m_Notifyicon"));
						Get<ComboBox>(form, "cmbDataModel").SelectedIndex = 5;
						Pair(form, "btnMatchBT_Click", port);
						// Waiting for the height to reach 1.7 makes sure the instrument's records
						// have been parsed before OK closes the dialog.
						Assert.True(PtyDevice.Wait(() => form.GetTruPulse360BData.HTData.HTValue == 1.7f, 5000));
						Reflect.Click(form, "picOK_Click");
					});
					Assert.Equal(DialogResult.OK, result);
					Assert.Equal(RangeType.Laser_TP360B, form.BTRangeType);
					TruPulseData_HV hv = form.GetTruPulse360BData.HVData;
					// The horizontal distance follows the slope and inclination: 125.4 × cos 3.2°
					// = 125.4 × 0.99844 = 125.2.
					Assert.Equal(new object[] { 125.2f, QUADATIA_Units.M, 47.5f, QUADATIA_Units.D, 3.2f, QUADATIA_Units.D, 125.4f, QUADATIA_Units.M },
						new object[] { hv.HDValue, hv.HDUnits, hv.AZValue, hv.AZUnits, hv.INCValue, hv.INCUnits, hv.SDValue, hv.SDUnits });
					Assert.StartsWith("$PLTIT,HV,125.20,M,47.5,D,3.2,D,125.40,M*", raised[0]);

					// The radio is switched off once; then the link is already closed.
					ZCore.OpenBT();
					Assert.Equal(BlueToothStatus.Connect, form.GetBlueToothStatus);
					Assert.False(form.CloseBlueTooth());
					Assert.False(ZCore.GetBTPowerState());
					Assert.Equal(BlueToothStatus.Close, form.GetBlueToothStatus);
					Assert.True(form.CloseBlueTooth());
				}
				finally
				{
					ClosePort(form);
					form.Dispose();
				}
			}
		}

		/// <summary>Two handhelds' transfer screens on a linked pair of pseudo-terminals.</summary>
		sealed class Handhelds : IDisposable
		{
			/// <summary>
			/// Each pair of handhelds works in a fresh temp folder holding the A and B links and
			/// the in folder that receives the files.
			/// </summary>
			public readonly string Dir = PtyDevice.TempDir();
			public readonly FrmBTTransmit Sender = new FrmBTTransmit(), Receiver = new FrmBTTransmit();
			readonly LinkedPair link;

			public Handhelds()
			{
				string a = Path.Combine(Dir, "A"), b = Path.Combine(Dir, "B");
				link = new LinkedPair(a, b);
				Directory.CreateDirectory(Path.Combine(Dir, "in"));
				Sender.Show();
				Receiver.Show();
				// Only the receiver is switched to receive mode; the sender keeps the form's
				// default.
				Get<RadioButton>(Receiver, "rdbRecieve").Checked = true;
				Pair(Sender, "btnBTSet_Click", a);
				Pair(Receiver, "btnBTSet_Click", b);
				Assert.Equal("Connected", Get<Label>(Sender, "lblBTStatus").Text);
				Assert.Equal("Connected", Get<Label>(Receiver, "lblBTStatus").Text);
			}

			/// <summary>Chooses path on the screen's file dialog.</summary>
			public static void Choose(FrmBTTransmit form, string path)
			{
				OnDialog<QUADATIA.BlueToothCom.FolderBrowserDialog>(() => Reflect.Click(form, "btnSltFile_Click"), delegate (QUADATIA.BlueToothCom.FolderBrowserDialog dialog)
				{
					Get<TextBox>(dialog, "txbPath").Text = path;
					Get<Button>(dialog, "btnOK").PerformClick();
				});
			}

			/// <summary>Starts the receiver, then the sender, with file (zipped or not).</summary>
			public void Send(string file, bool zip)
			{
				// The receiver must be waiting before the sender starts, which is why its status
				// is checked between the two clicks.
				Choose(Receiver, Path.Combine(Dir, "in"));
				Choose(Sender, file);
				Get<CheckBox>(Sender, "chkCompress").Checked = zip;
				Reflect.Click(Receiver, "btnTransmit_Click");
				Assert.Equal("Waiting...", Status(Receiver));
				Reflect.Click(Sender, "btnTransmit_Click");
			}

			public static string Status(FrmBTTransmit form)
			{
				return Get<Label>(form, "lblTranStatus").Text;
			}

			public void Dispose()
			{
				// Ports are closed and forms disposed before socat is killed, so the forms are
				// done with the terminals first.
				foreach (FrmBTTransmit form in new[] { Sender, Receiver })
				{
					ClosePort(form);
					form.Dispose();
				}
				link.Dispose();
			}
		}

		static byte[] Content(int length)
		{
			// Text lines with CR LF among bytes of every value, as a binary or text file may hold them.
			byte[] data = new byte[length];
			// Seeding with the length makes one length always give the same bytes. For length 250
			// the loop writes CR LF at 100–101 and 197–198; 294 fails i + 1 < length, which keeps
			// each pair inside the array.
			new Random(length).NextBytes(data);
			for (int i = 100; i + 1 < length; i += 97)
			{
				data[i] = 13;
				data[i + 1] = 10;
			}
			return data;
		}

		[Fact]
		public void SendsAFileWholeInBlocksPlainAndZipped()
		{
			using (Handhelds h = new Handhelds())
			{
				// 4077 × 3 + 500 = 12731 bytes: three whole lengths of 4077 and a shorter
				// remainder of 500.
				byte[] plain = Content(4077 * 3 + 500);
				string file = Path.Combine(h.Dir, "survey.dat");
				File.WriteAllBytes(file, plain);
				h.Send(file, false);
				Assert.True(PtyDevice.Wait(() => Handhelds.Status(h.Sender) == "File sent" && Handhelds.Status(h.Receiver) == "File received", 10000),
					Handhelds.Status(h.Sender) + " / " + Handhelds.Status(h.Receiver));
				Assert.Equal(plain, File.ReadAllBytes(Path.Combine(h.Dir, "in", "survey.dat")));

				// Zipped: the archive crosses and is unpacked; neither side keeps it.
				byte[] text = System.Text.Encoding.ASCII.GetBytes(string.Concat(Enumerable.Range(0, 3000).Select(i => "PT" + i + ",3045678.123,512345.678,21.5\r\n")));
				string points = Path.Combine(h.Dir, "points.csv");
				File.WriteAllBytes(points, text);
				h.Send(points, true);
				Assert.True(PtyDevice.Wait(() => Handhelds.Status(h.Sender) == "File sent" && Handhelds.Status(h.Receiver) == "File received", 10000),
					Handhelds.Status(h.Sender) + " / " + Handhelds.Status(h.Receiver));
				Assert.Equal(text, File.ReadAllBytes(Path.Combine(h.Dir, "in", "points.csv")));
				// The zip may be removed only after the statuses change, so its absence is awaited
				// rather than checked once.
				Assert.True(PtyDevice.Wait(() => !File.Exists(Path.Combine(h.Dir, "in", "points.zip")) && !File.Exists(Path.Combine(h.Dir, "points.zip")), 5000), "a zip was kept");

				// A file that is an archive already goes as it is, and the sender keeps it.
				string archive = Path.Combine(h.Dir, "survey.zip");
				// Already an archive, so with compression on it goes across unchanged and the
				// receiver unpacks survey.dat from it.
				new ZipClass().ZipFiles(new[] { file }, archive, 2048);
				h.Send(archive, true);
				Assert.True(PtyDevice.Wait(() => Handhelds.Status(h.Sender) == "File sent" && Handhelds.Status(h.Receiver) == "File received", 10000),
					Handhelds.Status(h.Sender) + " / " + Handhelds.Status(h.Receiver));
				Assert.Equal(plain, File.ReadAllBytes(Path.Combine(h.Dir, "in", "survey.dat")));
				Assert.True(File.Exists(archive));
			}
		}

		[Fact]
		public void EitherSideCancelsATransfer()
		{
			// The cancel is tried from each side, each on a fresh pair so one round's state cannot
			// reach the next.
			foreach (bool senderCancels in new[] { true, false })
				using (Handhelds h = new Handhelds())
				{
					string file = Path.Combine(h.Dir, "big.dat");
					File.WriteAllBytes(file, Content(4077 * 200));
					h.Send(file, false);
					FrmBTTransmit canceller = senderCancels ? h.Sender : h.Receiver;
					int blocks;
					// label2 is read as the receiver's block count; five blocks show the transfer
					// is under way, and 4077 × 200 = 815400 bytes is long enough not to finish
					// before the cancel.
					Assert.True(PtyDevice.Wait(() => int.TryParse(Get<Label>(h.Receiver, "label2").Text, out blocks) && blocks >= 5, 10000));
					Reflect.Click(canceller, "btnCancel_Click");
					Assert.True(PtyDevice.Wait(() => Handhelds.Status(h.Sender) == "Sending cancelled" && Handhelds.Status(h.Receiver) == "Receiving cancelled", 5000),
						senderCancels + ": " + Handhelds.Status(h.Sender) + " / " + Handhelds.Status(h.Receiver));
					// The file left in the in folder is shorter than the whole, so the cancel
					// stopped it midway.
					Assert.True(new FileInfo(Path.Combine(h.Dir, "in", "big.dat")).Length < 4077 * 200);
				}
		}
	}
}
