/*
 * Tests the total station, the echo sounder and the receiver command protocol against serial ports
 * simulated in temporary folders. Ports are opened by COMn name relative to the working directory,
 * so each test runs its body inside In. Readings arrive on other threads through events, so the
 * tests collect them under locks and poll with PtyDevice.Wait. The sleeps check that no further
 * data arrives once a mode or demo has stopped. The receiver test frames commands with Frame and
 * looks for them in the recorded bytes with Contains.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BrabeRo.Data;
using BrabeRo.Param;
using QUADATIA.CommunicationLibrary;
using Xunit;

namespace QSurvey.Tests
{
	/// <summary>
	/// The other instruments of 010: the total station on its two boards, the echo sounder and the
	/// receiver's own command protocol.
	/// </summary>
	public class InstrumentTests
	{
		/// <summary>
		/// Degrees and arc seconds expressed in radians, the unit HR_V angles use.
		/// </summary>
		const double Deg = Math.PI / 180;
		const double Sec = Deg / 3600;
		const string Station = "stubs/totalstation/ts_device.py";

		/// <summary>Runs body with the working directory (where COMn ports are opened) at dir.</summary>
		static void In(string dir, Action body)
		{
			string cwd = Directory.GetCurrentDirectory();
			// The previous directory is restored in finally, so a failing body does not leave
			// later tests in the wrong folder.
			Directory.SetCurrentDirectory(dir);
			try { body(); }
			finally { Directory.SetCurrentDirectory(cwd); }
		}

		[Fact]
		public void TotalStationGivesCorrectedAnglesAndSingleAndAveragedDistancesFromItsTwoBoards()
		{
			string dir = PtyDevice.TempDir();
			// Two simulated boards: angles come on COM2 and distances on COM3, and each records
			// what it receives to its own log.
			using (new StandIn(Path.Combine(dir, "COM2"), Station, "angle --v 45 --h 120.5125 --record " + Path.Combine(dir, "angle.log")))
			using (new StandIn(Path.Combine(dir, "COM3"), Station, "distance --dist 123.456 --step 0.5 --interval 0.3 --record " + Path.Combine(dir, "dist.log")))
				In(dir, delegate
				{
					ProtocolTS ts = new ProtocolTS();
					// Index error 3″ and compensator 6″ on the vertical angle; collimation 4″,
					// eccentricity 2″ and cross tilt 5″ on the horizontal one.
					ts.Errs = new ErrorsVale(2, 5, 6, 4, 3);
					ts.CompensationMode = 2;
					List<HR_V> angles = new List<HR_V>();
					List<double> distances = new List<double>();
					// Only valid angles are collected. Both event handlers lock their list because
					// the readings arrive on other threads.
					ts.GetAngleData += delegate (TSAngleData a) { if (a.ObsType == TSObsdataType.Valid) lock (angles) angles.Add(a.AngleValue); };
					ts.GetDistData += delegate (TSDistData d) { lock (distances) distances.Add(d.DistValue); };
					try
					{
						// Demo mode left on: the instrument's readings are still the ones given.
						ts.RunDemo();
						Assert.True(ts.Open());
						Assert.True(ts.IsRunInTS);

						Assert.True(PtyDevice.Wait(() => { lock (angles) return angles.Count >= 2; }, 3000));
						double v0 = 45 * Deg, h0 = 120.5125 * Deg;
						HR_V last;
						lock (angles) last = angles.Last();
						// The expected vertical angle adds the index error and the compensator: 3″
						// + 6″ = 9″.
						Assert.Equal(v0 + 9 * Sec, last.VertAngle, 12);
						// The expected horizontal angle adds 4√2 − 2 arc seconds and subtracts 5″
						// times the tangent of the vertical angle corrected by the index error
						// alone.
						Assert.Equal(h0 + (4 * Math.Sqrt(2) - 2) * Sec - 5 * Sec * Math.Tan(v0 + 3 * Sec), last.HorAngle, 12);

						ts.SetDistMode(DistSurveyMode.PR_ONCE);
						TSDistData dist = new TSDistData();
						// A single measurement returns 123.456 directly and also raises one
						// distance event.
						Assert.True(ts.GetSD(dist));
						Assert.Equal(123.456, dist.DistValue, 6);
						Assert.Equal(TSObsdataType.Valid, dist.ObsType);
						Assert.True(PtyDevice.Wait(() => { lock (distances) return distances.Count == 1; }, 2000));
						Assert.Equal(123.456, ts.TSData.SlopeDist, 6);
						// The stored observation pairs the slope distance with the latest vertical
						// angle.
						Assert.Equal(last.VertAngle, ts.TSData.V, 12);

						// Three readings (123.956, 124.456, 124.956) give their running mean, then no more.
						ts.SetDistMode(DistSurveyMode.PR_TIMES);
						ts.GetSD(dist);
						// Four events: the single reading plus the three repeated ones.
						Assert.True(PtyDevice.Wait(() => { lock (distances) return distances.Count == 4; }, 3000));
						// Waits long enough for any extra reading to arrive, so the check below
						// also shows that the readings stop after three.
						System.Threading.Thread.Sleep(800);
						lock (distances)
							Assert.Equal(new[] { 123.956, 124.206, 124.456 }, distances.Skip(1).Select(d => Math.Round(d, 6)).ToArray());
						Assert.True(ts.StopDistanceObserve());
					}
					finally
					{
						ts.Close();
					}
					Assert.False(ts.IsOpen);
					Assert.True(PtyDevice.Wait(() => File.ReadAllText(Path.Combine(dir, "dist.log")).Contains("STOP\r\n"), 2000));
					// Both logs are matched from their start, so any other command sent first
					// would fail these checks.
					Assert.StartsWith("DIST,1\r\nDIST,2\r\n", File.ReadAllText(Path.Combine(dir, "dist.log")));
					Assert.StartsWith("%R1Q,9040:\r%R1Q,9040:\r", File.ReadAllText(Path.Combine(dir, "angle.log")));
				});
		}

		[Fact]
		public void TotalStationAngleReadsInvalidOnAQueryThatFindsNoNewReply()
		{
			string dir = PtyDevice.TempDir();
			using (PtyDevice board = new PtyDevice(Path.Combine(dir, "COM2")))
				In(dir, delegate
				{
					// Drives the angle protocol on its own port at 115200 baud, without
					// ProtocolTS.
					ProtocolTSAngle angle = new ProtocolTSAngle(new TSAngleData(), new System.IO.Ports.SerialPort("COM2", 115200));
					angle.Comm.Open();
					try
					{
						board.Write("S0450000 1203045\r");
						// 17 is the length of the reply just written, including its carriage
						// return.
						Assert.True(PtyDevice.Wait(() => angle.Comm.BytesToRead == 17, 2000));
						Assert.True(angle.GetLastAngle());
						// A second query finds no new reply, returns false and marks the message
						// Invalid.
						Assert.False(angle.GetLastAngle());
						Assert.Equal(TSObsdataType.Invalid, angle.Msg.ObsType);
					}
					finally { angle.Comm.Close(); }
				});
		}

		[Fact]
		public void TotalStationWithoutItsPortsSaysSoAndStaysClosed()
		{
			In(PtyDevice.TempDir(), delegate
			{
				ProtocolTS ts = new ProtocolTS();
				bool opened = true;
				// Collects the text of each message box shown while opening, closing each one.
				List<string> shown = MessageBoxes.Closed(() => opened = ts.Open());
				Assert.False(opened);
				Assert.False(ts.IsRunInTS);
				Assert.Single(shown);
				Assert.EndsWith("串口已断开。", shown[0]);
			});
		}

		[Fact]
		public void TotalStationDemoGivesAnglesAndDistancesUntilStopped()
		{
			// No ports are created here, so every reading comes from demo mode.
			ProtocolTS ts = new ProtocolTS();
			int angles = 0, distances = 0;
			TSAngleData angle = null;
			ts.GetAngleData += delegate (TSAngleData a) { angle = a; angles++; };
			ts.GetDistData += delegate (TSDistData d) { distances++; };
			ts.RunDemo();
			try
			{
				Assert.True(ts.IsDemoMode);
				Assert.True(PtyDevice.Wait(() => angles >= 3, 3000));
				Assert.Equal(TSObsdataType.Demo, angle.ObsType);
				Assert.InRange(angle.AngleValue.HorAngle, 0, 2 * Math.PI);
				Assert.InRange(angle.AngleValue.VertAngle, 0, Math.PI);

				ts.SetDistMode(DistSurveyMode.PR_ONCE);
				TSDistData dist = new TSDistData();
				Assert.True(ts.GetSD(dist));
				Assert.Equal(TSObsdataType.Demo, dist.ObsType);
				Assert.InRange(dist.DistValue, 0, 100);
				Assert.Equal(dist.DistValue, ts.TSData.SlopeDist);

				ts.SetDistMode(DistSurveyMode.PR_TRACKING);
				Assert.True(ts.GetSD(dist));
				Assert.True(PtyDevice.Wait(() => distances >= 3, 3000));
				Assert.True(ts.StopDistanceObserve());
				// After the stop, a 300 ms pause lets in-flight readings land. The count must then
				// hold for 600 ms.
				System.Threading.Thread.Sleep(300);
				int stopped = distances;
				System.Threading.Thread.Sleep(600);
				Assert.Equal(stopped, distances);
			}
			finally
			{
				ts.StopDemo();
			}
			Assert.False(ts.IsDemoMode);
			// The same settle-then-compare check shows that angle events stop with the demo.
			System.Threading.Thread.Sleep(300);
			int last = angles;
			System.Threading.Thread.Sleep(600);
			Assert.Equal(last, angles);
		}

		[Fact]
		public void EchoSounderFramesGiveBothDepthsAndTheNoEchoFlag()
		{
			using (PtyDevice device = new PtyDevice(Path.Combine(PtyDevice.TempDir(), "COM5")))
			{
				ICommunication comm = CommLibGlobal.CreateSerialPortInstance();
				// Receive pairs the serial port with the sounder protocol that parses what arrives
				// on it.
				Receive<ProtocolSea, SeaData> sounder = new Receive<ProtocolSea, SeaData>(comm, new ProtocolSea(comm));
				List<string> depths = new List<string>();
				sounder.DataAnalyzer.Msg.SS.GetNewData += delegate (SeaData.Depth d) { lock (depths) depths.Add(d.SS1 + "/" + d.SS2 + "/" + d.Valid); };
				try
				{
					Assert.True(sounder.Open(null, null, device.Path + ",9600", GpsCfg.CommType.Serial));
					// Noise before a frame, a frame in two pieces, then a frame without an echo.
					device.Write("xy\r\nDT0012340012500\r\nDT00567");
					// Only one frame is complete at this point; the second waits for the rest of
					// its bytes in the next write.
					Assert.True(PtyDevice.Wait(() => { lock (depths) return depths.Count == 1; }, 3000));
					device.Write("80056900\r\nDT000000000000E\r\n");
					Assert.True(PtyDevice.Wait(() => { lock (depths) return depths.Count == 3; }, 3000));
					Assert.Equal(new[] { "12.34/12.5/True", "56.78/56.9/True", "0/0/False" }, depths);
					// A lone 'D' that starts no header is passed over, and the next frame is read.
					device.Write("D\r\nDT0010000020000\r\n");
					Assert.True(PtyDevice.Wait(() => { lock (depths) return depths.Count == 4; }, 3000));
					Assert.Equal("10/20/True", depths[3]);
				}
				finally
				{
					sounder.Close();
				}
			}
		}

		[Fact]
		public void RangeSetShowsTheRangeAzimuthAndElevationOfEachSentenceFormat()
		{
			// The start sets the paths it reads; its receiver type has no board here, which a
			// message box says. The closer answers both.
			using (ModalCloser closer = new ModalCloser())
			{
				new FrmMainForm();
				FrmRangeSet form = new FrmRangeSet();
				string[] lines = { "$PLUA1,154.693,164.321,5.298,91.501,92.279,3.26,1.08,315.83,315.83,0.00*01\r\n",
					"$PLTIT1,1.057,1.045,90.000,-0.061,1.081,90.014,-4.48,437,255921,16,0,0*01\r\n",
					"$PLCI1,143.485,184.641,4.924,90.983,93.775,3.26,1.14*72\r\n" };
				// Each format puts the values in different places. In the $PLUA1 line the boxes
				// take its 1st, 3rd and 6th values; in the $PLTIT1 line, its 8th, 4th and 6th.
				string[] shown = { "154.693/5.298/3.26", "437/-0.061/90.014", "143.485/4.924/3.26" };
				for (int i = 0; i < lines.Length; i++)
				{
					// The format is chosen before the sentence is parsed, since parsing follows
					// the selected index.
					Reflect.Get<ComboBox>(form, "comboBox1").SelectedIndex = i;
					Reflect.Call(form, "GetDataRec", lines[i]);
					Assert.Equal(shown[i], string.Join("/", new[] { "B_X", "L_Y", "H" }.Select(b => Reflect.Get<TextBox>(form, "textBox_" + b).Text)));
				}
				// A base height that is no number is refused with a message.
				Reflect.Get<TextBox>(form, "textBox_H").Text = "";
				// Counting messages before and after shows that exactly one message was shown for
				// the empty height.
				int messages = closer.Seen.Count;
				Reflect.Call(form, "buttonSet_Click", null, EventArgs.Empty);
				Assert.Equal(messages + 1, closer.Seen.Count);
				// Averaging that times out before five positions stops taking them, so the typed height stays.
				Reflect.Call(form, "button_GetCurrent_Click", null, EventArgs.Empty);
				// Eight ticks run the averaging past its timeout without any position arriving.
				for (int tick = 0; tick < 8; tick++)
					Reflect.Call(form, "timer1_Tick", null, EventArgs.Empty);
				Reflect.Get<TextBox>(form, "textBox_H").Text = "12.5";
				// Reading Handle creates the form's window handle before the position is handed to
				// it.
				IntPtr handle = form.Handle;
				Reflect.Call(form, "Instance_ReceivePosition", new GpsPoint());
				Assert.Equal("12.5", Reflect.Get<TextBox>(form, "textBox_H").Text);
			}
		}

		static byte[] Frame(string head, params byte[] data)
		{
			// The frame is the ASCII head, a length byte, a zero byte, the data, a checksum, then
			// CR LF.
			List<byte> f = new List<byte>(Encoding.ASCII.GetBytes(head)) { (byte)data.Length, 0 };
			f.AddRange(data);
			// The checksum XORs every byte after the first two. For a four-character head it
			// covers the last two head characters, the length, the zero and the data.
			f.Add(f.Skip(2).Aggregate((byte)0, (x, b) => (byte)(x ^ b)));
			f.AddRange(new byte[] { 0x0D, 0x0A });
			return f.ToArray();
		}

		static bool Contains(byte[] data, byte[] part)
		{
			// A plain sliding comparison at each offset; an empty part matches at offset 0.
			for (int i = 0; i + part.Length <= data.Length; i++)
				if (data.Skip(i).Take(part.Length).SequenceEqual(part)) return true;
			return false;
		}

		[Fact]
		public void ReceiverCommandIsFramedSentAndAcknowledgedByTheStandInReceiver()
		{
			string dir = PtyDevice.TempDir();
			string sent = Path.Combine(dir, "sent.log");
			// The flag is static, so finally turns it off again even when the test fails.
			ProtocolQuadatiaGps.SupportQuadatiaCommand = true;
			try
			{
				using (new StandIn(Path.Combine(dir, "COM3"), "stubs/receiver/nmea_receiver.py", "--lat 30.5 --lon 114.5 --record " + sent))
				{
					QuadatiaGps gps = QuadatiaGpsFactory.FromGpsType(GpsCfg.QUADATIA_Type.V8);
					try
					{
						Assert.True(gps.Open(null, null, Path.Combine(dir, "COM3") + ",19200", GpsCfg.CommType.Serial));
						ProtocolQuadatiaGps receiver = Reflect.Get<ProtocolQuadatiaGps>(gps, "m_QuadatiaProtocol");
						// Static recording every 5 s above 10°; the head is hidden, so it goes out as the
						// stand-in decryptor gives it (4458).
						Assert.True(receiver.Static_SetStatic(5, 10));
						Assert.True(Contains(File.ReadAllBytes(sent), Frame("4458", 5, 10)));
						// A base on the inner UHF radio goes out as mode 7, the code the receiver reports
						// for it, not as a network base (0).
						receiver.Setting.HardwareVersion = 5;
						receiver.Setting.WorkMode = WorkMode.BaseStation;
						receiver.Setting.DateLink = DataLinKMode.InnerUHF;
						Assert.True(receiver.SetSetting());
						Assert.True(Contains(File.ReadAllBytes(sent), Frame("4248", 7)));
						// After the commands, the link is back in data mode.
						Assert.Equal(CommTransStatus.RunMode.Data, gps.CTS.Mode);
					}
					finally
					{
						gps.Close();
					}
				}
				// A receiver that does not answer: the frame goes out again after each 2 s wait, and the
				// command fails after 4 s.
				using (PtyDevice device = new PtyDevice(Path.Combine(dir, "COM4")))
				{
					QuadatiaGps gps = QuadatiaGpsFactory.FromGpsType(GpsCfg.QUADATIA_Type.V8);
					try
					{
						Assert.True(gps.Open(null, null, device.Path + ",19200", GpsCfg.CommType.Serial));
						// With nothing answering, the stop command returns false.
						Assert.False(Reflect.Get<ProtocolQuadatiaGps>(gps, "m_QuadatiaProtocol").Static_Stop());
						byte[] stop = Frame("4392");
						byte[] got = device.Received;
						// Counts occurrences at every offset. Two means one first send and one
						// resend before the command gave up.
						Assert.Equal(2, Enumerable.Range(0, got.Length).Count(i => got.Skip(i).Take(stop.Length).SequenceEqual(stop)));
					}
					finally
					{
						gps.Close();
					}
				}
			}
			finally
			{
				ProtocolQuadatiaGps.SupportQuadatiaCommand = false;
			}
		}
	}
}
