/*
 * Tests drive the program's shared receiver and the static raw logger against pseudo-terminal
 * devices. A settings file written to GpsOperate.SetPath decides which model, board protocol and
 * port InitGPS picks. OpenGps then opens that port, and events hand out parsed positions, times,
 * DOP, satellites and raw bytes. GpsOperate.Instance and GpsStaticOperate.Instance are singletons
 * that every test reuses, so each test's finally unhooks its handlers, closes ports, deletes the
 * settings file and restores the working directory. The command tests take the device's received
 * length once the opening traffic settles, and compare only the exact text written after it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using GpsCommon;
using QUADATIA.CommunicationLibrary;
using Xunit;

namespace QSurvey.Tests
{
	/// <summary>
	/// 004 GpsCommon: the receiver the program shares (GpsOperate) and static raw logging
	/// (GpsStaticOperate), against stand-in devices on pseudo-terminals.
	/// </summary>
	public class GpsOperateTests
	{
		/// <summary>
		/// Positions arrive in radians, so expected degrees are scaled by this before comparing.
		/// </summary>
		const double Deg = Math.PI / 180;

		/// <summary>Saves the receiver settings as the program's GpsSet writes them.</summary>
		static void SaveSettings(QType qType, GpsCfg.QUADATIA_Type type, GpsCfg.OEM_Type oem, string port)
		{
			// Overwrites the settings file that the next InitGPS reads; serial is the only link
			// type these tests use.
			new GpsSet { QType = qType, QUADATIA_Type = type, CommType = GpsCfg.CommType.Serial, OEM_Type = oem, Port = port }
				.WriteGpsSet(GpsOperate.SetPath);
		}

		/// <summary>
		/// Decodes as ASCII only the bytes after start, so earlier traffic drops out of each
		/// comparison.
		/// </summary>
		static string Text(PtyDevice device, int start)
		{
			return Encoding.ASCII.GetString(device.Received.Skip(start).ToArray());
		}

		/// <summary>Waits until the device has had nothing new for 300 ms.</summary>
		static int Settled(PtyDevice device)
		{
			// Starts at -1 so the loop runs at least once; it returns once two reads 300 ms apart
			// give the same length.
			int length = -1;
			while (length != device.Received.Length)
			{
				length = device.Received.Length;
				Thread.Sleep(300);
			}
			return length;
		}

		[Fact]
		public void SharedReceiverStartsFromTheSettingsHandsOnWhatItSendsAndCloses()
		{
			string dir = PtyDevice.TempDir();
			string port = Path.Combine(dir, "gps");
			// The script reports height 20 with geoid separation -10, so the ellipsoidal height
			// asserted below is 20 + (-10) = 10.
			StandIn receiver = new StandIn(port, "stubs/receiver/nmea_receiver.py", "--lat 30.5 --lon 114.25 --height 20 --sep -10"
				+ " --interval 0.5 --time 2024-03-15T08:30:00 --sats 3:45:120:48,65:20:300:40 --dop 1.8,1.0,1.5 --record " + Path.Combine(dir, "sent.log"));
			GpsOperate gps = GpsOperate.Instance;
			List<GpsPoint> positions = new List<GpsPoint>();
			List<DateTime> times = new List<DateTime>();
			List<Dop> dops = new List<Dop>();
			List<int[]> satellites = new List<int[]>();
			StringBuilder raw = new StringBuilder();
			// The handlers fire on the receiving side, not the test thread, so each list is locked
			// while it is filled.
			GpsOperate.ReceivePositionEventHandler onPosition = delegate (GpsPoint p) { lock (positions) positions.Add(p); };
			GpsOperate.ReceiveTimeEventHandler onTime = delegate (DateTime t) { lock (times) times.Add(t); };
			GpsOperate.ReceiveDopEventHandler onDop = delegate (Dop d) { lock (dops) dops.Add(d); };
			GpsOperate.ReceiveEphemerisEventHandler onSatellites = delegate (Dictionary<int, satellite> s) { lock (satellites) satellites.Add(s.Keys.OrderBy(k => k).ToArray()); };
			GpsOperate.RecevieOrginDataEventHandler onRaw = delegate (GpsData m, byte[] bytes) { lock (raw) raw.Append(Encoding.ASCII.GetString(bytes)); };
			gps.ReceivePosition += onPosition;
			gps.ReceiveTime += onTime;
			gps.ReceiveDop += onDop;
			gps.ReceiveEphemeris += onSatellites;
			gps.RecevieOrginData += onRaw;
			// The position frame the program forwards to the GIS server follows the receiver.
			CGpsPointInfo info = new CGpsPointInfo();
			// Hooks CGpsPointInfo to the receiver, so bytSendGpsData fills in as positions arrive.
			info.RegisterGpsDataEvent();
			try
			{
				// The settings name Q8H while the caller passes EasyP; InitGPS replaces qType with
				// the model from the file.
				SaveSettings(QType.Q8H, GpsCfg.QUADATIA_Type.V8, GpsCfg.OEM_Type.NovAtel, port);
				QType qType = QType.EasyP;
				gps.InitGPS(ref qType);
				Assert.Equal(QType.Q8H, qType);
				Assert.IsType<ProtocolNovatel>(gps.Gps.DataAnalyzer);
				Assert.True(gps.OpenGps());

				// With a 0.5 s interval, two of each kind should arrive well inside 8 s.
				Assert.True(PtyDevice.Wait(() => positions.Count >= 2 && times.Count >= 2 && dops.Count >= 2 && satellites.Count >= 2, 8000));
				GpsPoint p = positions[0];
				Assert.Equal(30.5 * Deg, p.Blh84.B, 9);
				Assert.Equal(114.25 * Deg, p.Blh84.L, 9);
				Assert.Equal(10.0, p.Blh84.H, 6);
				Assert.Equal(new DateTime(2024, 3, 15), times[0].Date);
				Assert.Equal(1.8, dops[0].PDop);
				Assert.Equal(1.0, dops[0].HDop);
				Assert.Equal(new[] { 3, 65 }, satellites[0]);
				// The test expects the latitude, in radians, as the double at byte offset 24 of
				// the forwarded frame.
				Assert.Equal(30.5 * Deg, BitConverter.ToDouble(CGpsPointInfo.bytSendGpsData, 24), 9);
				lock (raw)
				{
					Assert.Contains("$GPGGA,", raw.ToString());
					Assert.Contains("$GPGSV,", raw.ToString());
				}
				// Opening asked the board for all data once a second.
				string sent = File.ReadAllText(Path.Combine(dir, "sent.log"));
				// The log requests in sent.log show that OpenGps itself asked the NovAtel board
				// for output, with no other call.
				Assert.Contains("log gpgga ontime 1\r\n", sent);
				Assert.Contains("log gpgsv ontime 1\r\n", sent);

				gps.CloseGPS();
				Assert.False(gps.Gps.IsConnected);
				// The first pause lets any line already in flight land; after that, 1.5 s more
				// must add no positions.
				Thread.Sleep(300);
				int count = positions.Count;
				Thread.Sleep(1500);
				Assert.Equal(count, positions.Count);

				// No receiver at the port: nothing opens and nothing arrives.
				SaveSettings(QType.Q8H, GpsCfg.QUADATIA_Type.V8, GpsCfg.OEM_Type.NovAtel, Path.Combine(dir, "none"));
				gps.InitGPS(ref qType);
				Assert.False(gps.OpenGps());
				Assert.False(gps.Gps.IsConnected);
				Thread.Sleep(1000);
				Assert.Equal(count, positions.Count);
				gps.CloseGPS();
			}
			finally
			{
				// Handlers left on the singleton would fire into later tests, so they are removed
				// even when an assertion fails.
				gps.ReceivePosition -= onPosition;
				gps.ReceiveTime -= onTime;
				gps.ReceiveDop -= onDop;
				gps.ReceiveEphemeris -= onSatellites;
				gps.RecevieOrginData -= onRaw;
				info.UnregisterGpsDataEvent();
				gps.CloseGPS();
				File.Delete(GpsOperate.SetPath);
				receiver.Dispose();
			}
		}

		[Fact]
		public void ReceiverCommandsReachTheDeviceAsTheBoardWritesThem()
		{
			string dir = PtyDevice.TempDir();
			string cwd = Directory.GetCurrentDirectory();
			GpsOperate gps = GpsOperate.Instance;
			// With no settings file, InitGPS falls back to the built-in COM3 port; moving the
			// working directory makes the device file named COM3 there the one that gets opened.
			File.Delete(GpsOperate.SetPath);
			Directory.SetCurrentDirectory(dir);
			try
			{
				// No settings file: the built-in receiver on COM3 (CSI board), the model kept.
				using (PtyDevice device = new PtyDevice(Path.Combine(dir, "COM3")))
				{
					QType qType = QType.Q5B;
					gps.InitGPS(ref qType);
					Assert.Equal(QType.Q5B, qType);
					Assert.True(gps.OpenGps());
					int start = Settled(device);
					gps.SetSatelliteAngle("12");
					gps.SetAge("60");
					gps.TrackSatellite(129, 137);
					gps.EableSbas();
					gps.SetGnssMode(GnssMode.GPSL1);
					gps.SaveConfig();
					// A rate of 5 per second becomes ontime 0.2 (1/5) in every log request.
					gps.RequestAllGpsData(5);
					Assert.True(PtyDevice.Wait(() => Text(device, start).EndsWith("log /par GSV ontime 0.2\r\n"), 3000));
					// The whole text is compared, so any extra, missing or reordered command fails
					// the test.
					Assert.Equal("beaconcutoff delay=12\r\nbeaconcut powerup 60\r\ncsigeo load 129 137\r\n"
						+ "\r\nlog /clear\r\n\r\nlog /par ZDA ontime 0.2\r\n\r\nlog /par gst ontime 0.2\r\nlog /par gga ontime 0.2\r\n"
						+ "\r\nlog /par GSA ontime 0.2\r\n\r\nlog /par GSV ontime 0.2\r\n", Text(device, start));
					gps.CloseGPS();
				}
				// A NovAtel board from the settings: it has no age command.
				using (PtyDevice device = new PtyDevice(Path.Combine(dir, "gps")))
				{
					// An unknown OEM on a V8 still gets NovAtel commands.
					SaveSettings(QType.Q8H, GpsCfg.QUADATIA_Type.V8, GpsCfg.OEM_Type.unknow, device.Path);
					QType qType = QType.EasyP;
					gps.InitGPS(ref qType);
					Assert.True(gps.OpenGps());
					int start = Settled(device);
					gps.SetAge("60");
					gps.SetSatelliteAngle("15");
					gps.SetGpsWorkMode("CMR");
					Assert.True(PtyDevice.Wait(() => Text(device, start).EndsWith("none off\r\n"), 3000));
					// SetAge wrote nothing on this board, so the text begins with the cutoff angle
					// from SetSatelliteAngle.
					Assert.Equal("ecutoff 15\r\ninterfacemode com2 cmr none off\r\n", Text(device, start));
					gps.CloseGPS();
				}
			}
			finally
			{
				gps.CloseGPS();
				File.Delete(GpsOperate.SetPath);
				Directory.SetCurrentDirectory(cwd);
			}
		}

		[Fact]
		public void StaticSurveyOpensTheModelsPortSendsItsCommandsAndHandsOnRawBytes()
		{
			string dir = PtyDevice.TempDir();
			string cwd = Directory.GetCurrentDirectory();
			GpsStaticOperate logger = GpsStaticOperate.Instance;
			List<byte> raw = new List<byte>();
			GpsStaticOperate.ReceiveStaticDataEventHandler onRaw = delegate (byte[] bytes) { lock (raw) raw.AddRange(bytes); };
			Directory.SetCurrentDirectory(dir);
			try
			{
				using (PtyDevice device = new PtyDevice(Path.Combine(dir, "COM3")))
				{
					// As the static survey screens start it.
					logger.InitGps(QType.Q5B);
					Assert.True(logger.Open());
					logger.ReceiveStaticData += onRaw;
					// The survey is started through GpsOperate, yet its commands arrive on the
					// port that the logger opened.
					GpsOperate.Instance.BeginStaticSurvey("1", "10");
					Assert.True(PtyDevice.Wait(() => Text(device, 0).EndsWith("$JBIN,96,1,PORTB\r\n"), 3000));
					Assert.Equal("$JBAUD,19200,PORTB\r\n$JMASK,10\r\n$JBIN,94,1,PORTB\r\n$JBIN,95,1,PORTB\r\n$JBIN,96,1,PORTB\r\n", Text(device, 0));

					byte[] data = new byte[300];
					// i * 7 wraps within a byte, so a lost, doubled or reordered chunk among the
					// 300 bytes shows up in the array comparison.
					for (int i = 0; i < data.Length; i++) data[i] = (byte)(i * 7);
					device.Write(data);
					Assert.True(PtyDevice.Wait(() => { lock (raw) return raw.Count >= data.Length; }, 3000));
					lock (raw) Assert.Equal(data, raw.ToArray());

					int start = device.Received.Length;
					GpsOperate.Instance.EndStaticSurvey();
					logger.ReceiveStaticData -= onRaw;
					Assert.True(PtyDevice.Wait(() => Text(device, start).EndsWith("$JBIN,96,0,PORTB\r\n"), 3000));
					Assert.Equal("$JBIN,94,0,PORTB\r\n$JBIN,95,0,PORTB\r\n$JBIN,96,0,PORTB\r\n", Text(device, start));
					logger.Dispose();
				}
				// An H model logs on COM4, with its NovAtel board's commands.
				using (PtyDevice device = new PtyDevice(Path.Combine(dir, "COM4")))
				{
					// For the H model the logger opens COM4 rather than COM3.
					logger.InitGps(QType.Q8H);
					Assert.True(logger.Open());
					// An interval of 5 gives rangecmpb ontime 5; the empty second argument adds no
					// mask command here, unlike $JMASK,10 above.
					GpsOperate.Instance.BeginStaticSurvey("5", "");
					Assert.True(PtyDevice.Wait(() => Text(device, 0).EndsWith("rangecmpb ontime 5\r\n"), 3000));
					Assert.Equal("\r\nCOM COM2 19200\r\n\r\ninterfacemode com2 novatel novatel off\r\n\r\nlog com2 ionutcb onchanged\r\n"
						+ "\r\nlog com2 rawalmb onchanged\r\n\r\nlog com2 rawephemb onchanged\r\n\r\nlog com2 rangecmpb ontime 5\r\n", Text(device, 0));
					// Stopping unlogs each of the four logs it started.
					int start = device.Received.Length;
					GpsOperate.Instance.EndStaticSurvey();
					Assert.True(PtyDevice.Wait(() => Text(device, start).EndsWith("RAWEPHEMB\r\n"), 3000));
					// The UNLOG order differs from the order the logs were started, and the test
					// fixes it exactly.
					Assert.Equal("\r\nUNLOG COM2,RAWALMB\r\n\r\nUNLOG COM2,RANGECMPB\r\n\r\nUNLOG COM2,IONUTCB\r\n\r\nUNLOG COM2,RAWEPHEMB\r\n", Text(device, start));
					logger.Dispose();
				}
			}
			finally
			{
				// Removing a handler that is no longer attached does nothing, so these lines clean
				// up whether or not the body reached its own removal.
				logger.ReceiveStaticData -= onRaw;
				logger.Dispose();
				Directory.SetCurrentDirectory(cwd);
			}
		}
	}
}
