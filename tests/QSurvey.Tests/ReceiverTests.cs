using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using QUADATIA;
using QUADATIA.CommunicationLibrary;
using Xunit;

namespace QSurvey.Tests
{
	/// <summary>
	/// The receiver engine of 010 as the factory builds it: serial and TCP links, the NMEA, CSI,
	/// Trimble and SiRF parsers, the board commands and the demo mode.
	/// </summary>
	public class ReceiverTests
	{
		/// <summary>
		/// Positions are stored in radians, so expected degrees are multiplied by this before
		/// comparing.
		/// </summary>
		const double Deg = Math.PI / 180;

		/// <summary>
		/// Builds an NMEA sentence: the checksum is the XOR of every character between '$' and '*',
		/// written as two uppercase hex digits, then CRLF. For the body "AB", 0x41 ^ 0x42 gives
		/// "$AB*03\r\n". The network tests rebuild received GGA lines with it and compare after
		/// trimming the CRLF.
		/// </summary>
		internal static string Nmea(string body)
		{
			byte x = 0;
			foreach (char c in body) x ^= (byte)c;
			return "$" + body + "*" + x.ToString("X2") + "\r\n";
		}

		const string Receiver = "stubs/receiver/nmea_receiver.py";

		/// <summary>
		/// Opens the engine on the pty as a serial link with the setting "path,19200" and fails the
		/// test at once if Open returns false.
		/// </summary>
		static QuadatiaGps OpenOn(PtyDevice device, GpsCfg.QUADATIA_Type type)
		{
			QuadatiaGps gps = QuadatiaGpsFactory.FromGpsType(type);
			Assert.True(gps.Open(null, null, device.Path + ",19200", GpsCfg.CommType.Serial));
			return gps;
		}

		[Fact]
		public void ReceivesPositionDopSatellitesTimeRmsAndVelocityFromTheStandInReceiverOnCom3()
		{
			string dir = PtyDevice.TempDir();
			// Each satellite entry reads prn:elevation:azimuth, then one more value, as the later
			// elevation and azimuth asserts show.
			string first = "3:45:120:48,6:30:210:44,12:60:45:50,65:20:300:40";
			// The set after '/' lacks satellites 6 and 12. The test waits for 12 to appear and
			// then to be pruned, which leaves only 3 and 65.
			string sats = "8@" + first + "/3:45:120:48,65:20:300:40";
			StandIn receiver = new StandIn(Path.Combine(dir, "COM3"), Receiver, "--lat 30.5 --lon 114.25 --height 20 --sep -10 --speed 36 --course 90"
				+ " --interval 0.5 --time 2024-03-15T08:30:00 --sats " + sats + " --record " + Path.Combine(dir, "sent.log"));
			string cwd = Directory.GetCurrentDirectory();
			Directory.SetCurrentDirectory(dir);
			QuadatiaGps gps = QuadatiaGpsFactory.FromGpsType(GpsCfg.QUADATIA_Type.V8);
			try
			{
				// As the connect screen sets it: port number and baud rate into the device setting.
				gps.CommPort = 3;
				gps.Baudrate = 19200;
				Assert.Equal("COM3,19200", gps.DeviceSetting);
				GpsData msg = gps.DataAnalyzer.Msg;
				int positions = 0;
				msg.Position.GetNewData += delegate (GpsPoint p) { positions++; };
				Assert.True(gps.Open());
				Assert.True(gps.IsConnected);

				// Waiting for satellite 12 first proves the full set was read before the pruning
				// is checked.
				Assert.True(PtyDevice.Wait(() => msg.Ephemeris.Data.ContainsKey(12) && msg.Velocity.GetNew, 8000));
				Assert.True(PtyDevice.Wait(() => !msg.Ephemeris.Data.ContainsKey(12), 8000), "satellite 12 not pruned");
				Assert.Equal(new[] { 3, 65 }, msg.Ephemeris.Data.Keys.OrderBy(k => k).ToArray());
				Assert.Equal(45, msg.Ephemeris.Data[3].Elevation);
				Assert.Equal(300, msg.Ephemeris.Data[65].Azimuth);

				GpsPoint p0 = msg.Position.Data;
				Assert.True(positions > 0);
				Assert.Equal(30.5 * Deg, p0.Blh84.B, 9);
				Assert.Equal(114.25 * Deg, p0.Blh84.L, 9);
				Assert.Equal(10.0, p0.Blh84.H, 6);
				Assert.Equal(GpsPositionType.RTK, p0.PositionType);
				Assert.Equal(2, p0.TrackNum[0]);
				Assert.Equal(1.8, msg.DOP.Data.PDop);
				Assert.Equal(1.0, msg.DOP.Data.HDop);
				Assert.Equal(1.5, msg.DOP.Data.VDop);
				Assert.Equal(1.8, msg.Pdop.Data);
				// Only the date is compared, because the time of day moves on with every 0.5 s
				// report.
				Assert.Equal(new DateTime(2024, 3, 15), msg.Time.Data.Date);
				Assert.Equal(0.010, msg.Rms.Data.xrms);
				Assert.Equal(0.012, msg.Rms.Data.yrms);
				Assert.Equal(0.020, msg.Rms.Data.hrms);
				Assert.Equal(90.0, msg.Velocity.Data.dAziTrueNorth);
				// The --speed value of 36 comes back as 36000, so the engine reports 1000 times
				// the given speed.
				Assert.Equal(36000.0, msg.Velocity.Data.dVel, 6);

				// The board's start-up commands reached the receiver.
				string sent = File.ReadAllText(Path.Combine(dir, "sent.log"));
				Assert.Contains("log versiona once\r\n", sent);
				Assert.Contains("unlogall\r\n", sent);
			}
			finally
			{
				gps.Close();
				Directory.SetCurrentDirectory(cwd);
				receiver.Dispose();
			}
			// This assert runs after the finally block, so it checks the state that Close left.
			Assert.False(gps.IsConnected);
		}

		[Fact]
		public void DropsASentenceWithABadChecksumAndReadsTheRest()
		{
			string dir = PtyDevice.TempDir();
			// With --bad GSA, the GSA sentences carry wrong checksums. DOP therefore never
			// arrives, while GGA, satellites and velocity still do.
			StandIn receiver = new StandIn(Path.Combine(dir, "COM3"), Receiver, "--lat 30.5 --lon 114.25 --interval 0.3 --bad GSA");
			QuadatiaGps gps = QuadatiaGpsFactory.FromGpsType(GpsCfg.QUADATIA_Type.V8);
			try
			{
				Assert.True(gps.Open(null, null, Path.Combine(dir, "COM3") + ",19200", GpsCfg.CommType.Serial));
				GpsData msg = gps.DataAnalyzer.Msg;
				int gga = 0;
				gps.DataAnalyzer.GGAArived += delegate (string s) { gga++; };
				// Counting three GGA sentences makes sure several corrupted GSA sentences have
				// gone by before DOP is checked.
				Assert.True(PtyDevice.Wait(() => gga >= 3 && msg.Ephemeris.GetNew && msg.Velocity.GetNew, 8000));
				// Pdop staying 0.0 shows the dropped sentence left no partial values behind.
				Assert.False(msg.DOP.GetNew);
				Assert.Equal(0.0, msg.Pdop.Data);
				Assert.Equal(30.5 * Deg, msg.Position.Data.Blh84.B, 9);
			}
			finally
			{
				gps.Close();
				receiver.Dispose();
			}
		}

		[Fact]
		public void DemoGivesPositionsAtTheGivenPointUntilStopped()
		{
			QuadatiaGps gps = QuadatiaGpsFactory.FromGpsType(GpsCfg.QUADATIA_Type.V8);
			int ticks = 0;
			GpsData data = null;
			gps.OnData += delegate (GpsData m, byte[] bytes) { data = m; ticks++; };
			// Demo mode takes latitude and longitude in degrees and a height, and it raises OnData
			// on its own timer without any device.
			gps.RunDemo(null, 30.5, 114.5, 2000);
			Assert.Equal(QuadatiaGps.ConnectStatus.Demo, gps.Status);
			Assert.True(PtyDevice.Wait(() => ticks >= 2, 5000));
			Assert.True(data.Position.GetNew);
			Assert.Equal(30.5 * Deg, data.Position.Data.Blh84.B, 12);
			Assert.Equal(114.5 * Deg, data.Position.Data.Blh84.L, 12);
			Assert.Equal(2000.0, data.Position.Data.Blh84.H);
			Assert.Equal(GpsPositionType.Simulation, data.Position.Data.PositionType);

			gps.StopDemo();
			Assert.Equal(QuadatiaGps.ConnectStatus.DisConnected, gps.Status);
			// Any tick that arrives in the 1.5 s after StopDemo would make the count differ.
			int stopped = ticks;
			Thread.Sleep(1500);
			Assert.Equal(stopped, ticks);
		}

		[Fact]
		public void CsiReceiverReadsNmeaAndPcsiBeaconStatus()
		{
			using (PtyDevice device = new PtyDevice(Path.Combine(PtyDevice.TempDir(), "COM3")))
			{
				QuadatiaGps gps = OpenOn(device, GpsCfg.QUADATIA_Type.QRTK_Q5H);
				try
				{
					PCSIData beacon = null;
					((ProtocolCSI)gps.DataAnalyzer).GetPCSIInfo += delegate (PCSIData d) { beacon = d; };
					// The latitude 3015.00000 is 30°15', which is 30.25°. This parser is expected
					// to report GGA quality 3 as DGPS. The PCSI beacon line follows in the same
					// write.
					device.Write(Nmea("GPGGA,083000.00,3015.00000,N,11415.00000,E,3,08,0.9,20.000,M,-10.000,M,2.0,0123")
						+ "$PCSI,L1,0,0,313.0,AUTO,200,100,45.5,20.5,100,90.0,0123,0\r\n");
					GpsData msg = gps.DataAnalyzer.Msg;
					Assert.True(PtyDevice.Wait(() => beacon != null && msg.Position.GetNew, 5000));
					Assert.Equal(30.25 * Deg, msg.Position.Data.Blh84.B, 9);
					Assert.Equal(GpsPositionType.DGPS, msg.Position.Data.PositionType);
					Assert.Equal(1, beacon.Channel);
					Assert.Equal(313.0f, beacon.Frequency);
					Assert.Equal(0, beacon.TrackMode);
					Assert.Equal(200, beacon.MSKRate);
					Assert.Equal(45.5f, beacon.SignalStrength);
					Assert.Equal(20.5f, beacon.SignalNoiseRatio);
					Assert.Equal("0123", beacon.StationID);
				}
				finally
				{
					gps.Close();
				}
			}
		}

		/// <summary>
		/// BitConverter gives little-endian bytes on a little-endian host, and reversing them gives
		/// the network order the binary protocols use.
		/// </summary>
		static byte[] BigEndian(double v) { byte[] b = BitConverter.GetBytes(v); Array.Reverse(b); return b; }
		static byte[] BigEndian(float v) { byte[] b = BitConverter.GetBytes(v); Array.Reverse(b); return b; }
		/// <summary>
		/// Keeps only the low `size` bytes. For example, BigEndian(2306, 2) yields 09 02.
		/// </summary>
		static byte[] BigEndian(int v, int size) { byte[] b = BitConverter.GetBytes(v); Array.Reverse(b); return b.Skip(4 - size).ToArray(); }

		[Fact]
		public void TrimbleReceiverReadsGsofPositionTimeDopSigmaAndSatellites()
		{
			List<byte> pages = new List<byte>();
			// Page 1: GPS time 300000.0 s of week 2306 (2024-03-20 11:20), fixed RTK from 9 SVs.
			pages.AddRange(new byte[] { 1, 10 }.Concat(BigEndian(300000000, 4)).Concat(BigEndian(2306, 2)).Concat(new byte[] { 9, 0x01, 0x07, 0 }));
			// Page 2 holds latitude and longitude in radians and the height, as three big-endian
			// doubles (24 bytes).
			pages.AddRange(new byte[] { 2, 24 }.Concat(BigEndian(30.5 * Deg)).Concat(BigEndian(114.25 * Deg)).Concat(BigEndian(12.5)));
			// Page 9 holds four floats. The asserts take the first as PDOP and the third as VDOP,
			// using a 4-place tolerance because the floats are widened to double.
			pages.AddRange(new byte[] { 9, 16 }.Concat(BigEndian(1.8f)).Concat(BigEndian(1.0f)).Concat(BigEndian(1.5f)).Concat(BigEndian(0.9f)));
			// Page 12 holds five floats and 18 zero bytes (20 + 18 = 38). The second float is
			// expected as yrms, the third as xrms and the fifth as the height RMS.
			pages.AddRange(new byte[] { 12, 38 }.Concat(BigEndian(0.1f)).Concat(BigEndian(0.012f)).Concat(BigEndian(0.010f))
				.Concat(BigEndian(0f)).Concat(BigEndian(0.020f)).Concat(new byte[18]));
			// Page 34: GPS 5 and GLONASS 3 (system 2, so PRN 67).
			pages.AddRange(new byte[] { 34, 21, 2 });
			// Each satellite record is 10 bytes, so two records plus the count byte make the page
			// length of 21. The expected SNR of 48 is a quarter of the stored 192.
			pages.AddRange(new byte[] { 5, 0, 0, 0, 45 }.Concat(BigEndian(120, 2)).Concat(new byte[] { 192, 160, 0 }));
			pages.AddRange(new byte[] { 3, 2, 0, 0, 20 }.Concat(BigEndian(300, 2)).Concat(new byte[] { 160, 0, 0 }));
			// Three zero header bytes come before the pages.
			List<byte> data = new List<byte> { 0, 0, 0 };
			data.AddRange(pages);
			// The length byte counts the header bytes and the pages: 3 + 12 + 26 + 18 + 40 + 23 =
			// 122, which fits in one byte.
			List<byte> packet = new List<byte> { 0x02, 0x00, 0x40, (byte)data.Count };
			packet.AddRange(data);
			// The checksum is the low byte of the sum from status through data. Skip(1) leaves out
			// STX, and ETX is added after.
			packet.Add((byte)packet.Skip(1).Sum(b => b));
			packet.Add(0x03);

			using (PtyDevice device = new PtyDevice(Path.Combine(PtyDevice.TempDir(), "COM3")))
			{
				QuadatiaGps gps = OpenOn(device, GpsCfg.QUADATIA_Type.QRTK_Q9H);
				try
				{
					GpsData msg = gps.DataAnalyzer.Msg;
					// A packet with a wrong checksum is dropped, and the good one after it is read.
					byte[] bad = packet.ToArray();
					// Raising the checksum byte by one makes only this copy fail, so the good
					// packet written next must still parse.
					bad[bad.Length - 2]++;
					device.Write(bad);
					device.Write(packet.ToArray());
					Assert.True(PtyDevice.Wait(() => msg.Ephemeris.GetNew && msg.Rms.GetNew, 5000));
					Assert.Equal(30.5 * Deg, msg.Position.Data.Blh84.B, 12);
					Assert.Equal(114.25 * Deg, msg.Position.Data.Blh84.L, 12);
					Assert.Equal(12.5, msg.Position.Data.Blh84.H);
					Assert.Equal(GpsPositionType.固定解, msg.Position.Data.PositionType);
					Assert.Equal(9, msg.Position.Data.SharedNum);
					Assert.Equal(new DateTime(2024, 3, 20, 11, 20, 0), msg.Time.Data);
					Assert.Equal(1.8, msg.DOP.Data.PDop, 4);
					Assert.Equal(1.5, msg.DOP.Data.VDop, 4);
					Assert.Equal(0.010, msg.Rms.Data.xrms, 6);
					Assert.Equal(0.012, msg.Rms.Data.yrms, 6);
					Assert.Equal(0.020, msg.Position.Data.HRms, 6);
					Assert.Equal(new[] { 5, 67 }, msg.Ephemeris.Data.Keys.OrderBy(k => k).ToArray());
					Assert.Equal(120, msg.Ephemeris.Data[5].Azimuth);
					Assert.Equal(48, msg.Ephemeris.Data[5].SignalToNoiseL1);
					Assert.True(msg.GpsInformation.Data.Glonass);
				}
				finally
				{
					gps.Close();
				}
			}
		}

		static byte[] SirfFrame(byte[] payload)
		{
			// Frames the payload with the A0 A2 start bytes, a two-byte length whose high byte is
			// 0 (the payloads here are under 256 bytes), two zero checksum bytes and the B0 B3 end
			// bytes.
			return new byte[] { 0xA0, 0xA2, 0, (byte)payload.Length }.Concat(payload).Concat(new byte[] { 0, 0, 0xB0, 0xB3 }).ToArray();
		}

		[Fact]
		public void SirfReceiverReadsBinaryNavigationAndTrackerMessages()
		{
			byte[] nav = new byte[91];
			nav[0] = 0x29;
			nav[4] = 4;
			BigEndian(2024, 2).CopyTo(nav, 11);
			nav[13] = 3; nav[14] = 15; nav[15] = 8; nav[16] = 30;
			// 45500 is read as milliseconds, and the expected time keeps only the whole 45
			// seconds.
			BigEndian(45500, 2).CopyTo(nav, 17);
			// Bit n-1 of the mask stands for PRN n, so 0x06 sets PRNs 2 and 3.
			nav[22] = 0x06;                                 // PRNs 2 and 3 in the solution
			// Latitude and longitude are scaled by 1e7 (305000000 gives 30.5°), the height is in
			// centimetres (1250 gives 12.5), the speed is 150/100 = 1.5 and the course is 9000/100
			// = 90.
			BigEndian(305000000, 4).CopyTo(nav, 23);
			BigEndian(1142500000, 4).CopyTo(nav, 27);
			BigEndian(1250, 4).CopyTo(nav, 31);
			BigEndian(150, 2).CopyTo(nav, 40);
			BigEndian(9000, 2).CopyTo(nav, 42);
			nav[88] = 2;
			nav[89] = 3;
			byte[] tracker = new byte[188];
			tracker[0] = 0x04;
			// Each channel gives PRN, azimuth and elevation. The asserts expect azimuth 160 × 1.5
			// = 240 and elevation 90 / 2 = 45.
			byte[][] channels = { new byte[] { 2, 80, 60 }, new byte[] { 3, 160, 90 }, new byte[] { 7, 40, 20 } };
			for (int i = 0; i < channels.Length; i++)
			{
				// Channel records start at byte 8 and are 15 bytes apart.
				tracker[8 + i * 15] = channels[i][0];
				tracker[9 + i * 15] = channels[i][1];
				tracker[10 + i * 15] = channels[i][2];
				tracker[13 + i * 15] = 40;
			}

			using (PtyDevice device = new PtyDevice(Path.Combine(PtyDevice.TempDir(), "COM3")))
			{
				QuadatiaGps gps = OpenOn(device, GpsCfg.QUADATIA_Type.Qmini);
				try
				{
					GpsData msg = gps.DataAnalyzer.Msg;
					device.Write(SirfFrame(nav));
					Assert.True(PtyDevice.Wait(() => msg.Position.GetNew, 5000));
					device.Write(SirfFrame(tracker));
					Assert.True(PtyDevice.Wait(() => msg.Ephemeris.GetNew, 5000));
					Assert.Equal(30.5 * Deg, msg.Position.Data.Blh84.B, 9);
					Assert.Equal(114.25 * Deg, msg.Position.Data.Blh84.L, 9);
					Assert.Equal(12.5, msg.Position.Data.Blh84.H);
					Assert.Equal(GpsPositionType.SinglePoint, msg.Position.Data.PositionType);
					Assert.Equal(new DateTime(2024, 3, 15, 8, 30, 45), msg.Time.Data);
					Assert.Equal(1.5, msg.Velocity.Data.dVel);
					Assert.Equal(90.0, msg.Velocity.Data.dAziTrueNorth);
					Assert.Equal(3.0, msg.DOP.Data.HDop);
					// PRN 7 is not in the solution's satellite mask, so it is left out.
					Assert.Equal(new[] { 2, 3 }, msg.Ephemeris.Data.Keys.OrderBy(k => k).ToArray());
					Assert.Equal(240, msg.Ephemeris.Data[3].Azimuth);
					Assert.Equal(45, msg.Ephemeris.Data[3].Elevation);
				}
				finally
				{
					gps.Close();
				}
			}
		}

		/// <summary>Waits until the device has had nothing new for 300 ms.</summary>
		static int Settled(PtyDevice device)
		{
			// Starting from -1 forces at least one 300 ms sleep. The loop ends when two readings
			// in a row agree, and the returned length marks where new output begins.
			int length = -1;
			while (length != device.Received.Length)
			{
				length = device.Received.Length;
				Thread.Sleep(300);
			}
			return length;
		}

		static string SentAfter(PtyDevice device, Action commands, string last)
		{
			// Settling first keeps start-up traffic out of the capture. Waiting for the last
			// expected command makes sure the whole batch has been written before it is returned.
			int start = Settled(device);
			commands();
			Assert.True(PtyDevice.Wait(() => Encoding.ASCII.GetString(device.Received, start, device.Received.Length - start).Contains(last), 3000), last);
			return Encoding.ASCII.GetString(device.Received, start, device.Received.Length - start);
		}

		[Fact]
		public void BoardCommandsReachTheDeviceAsEachProtocolWritesThem()
		{
			using (PtyDevice device = new PtyDevice(Path.Combine(PtyDevice.TempDir(), "COM3")))
			{
				QuadatiaGps gps = OpenOn(device, GpsCfg.QUADATIA_Type.V8);
				try
				{
					ProtocolGps board = gps.DataAnalyzer;
					string err = string.Empty;
					BaseProperty station = new BaseProperty { RefType_Out = RefType.RTCM30, ecutoff = 15, UndulationHeight = -10 };
					station.BLH84.B = 30.5 * Deg;
					station.BLH84.L = 114.25 * Deg;
					station.BLH84.H = 10;
					string sent = SentAfter(device, delegate
					{
						board.SetEcutoff(12);
						board.LogPos(LogType.interval, 1);
						board.SetRover(new RoverProperty { RefType_Out = RefType.CMR, GgaNeed = true, GgaInterval = 5 });
						Assert.True(board.SetBase(station, ref err));
					}, "rtcm1006 ontime 10\r\n");
					// SetBase writes the fixed height as 20.0000: the station's H of 10 minus the
					// undulation of -10. SetRover writes ecutoff 10 even though the call does not
					// give it.
					Assert.Equal("ecutoff 12\r\nlog gpgga ontime 1\r\nlog gpgst ontime 1\r\n"
						+ "fix none\r\nunlogall com2\r\necutoff 10\r\ninterfacemode com2 cmr none off\r\nlog com2 gpgga ontime 5\r\n"
						+ "unlogall com2\r\nfix position 30.5000000000 114.2500000000 20.0000\r\necutoff 15\r\n"
						+ "interfacemode com2 none rtcmv3 off\r\nlog com2 rtcm1004 ontime 1\r\nlog com2 rtcm1006 ontime 10\r\n", sent);
				}
				finally
				{
					gps.Close();
				}
			}
			using (PtyDevice device = new PtyDevice(Path.Combine(PtyDevice.TempDir(), "COM3")))
			{
				QuadatiaGps gps = OpenOn(device, GpsCfg.QUADATIA_Type.QRTK_Q5H);
				try
				{
					string sent = SentAfter(device, delegate
					{
						gps.DataAnalyzer.SetEcutoff(5);
						gps.DataAnalyzer.LogPos(LogType.interval, 0.5f);
						gps.DataAnalyzer.LogClear();
					}, "log /clear\r\n");
					// On this board the mask becomes a beaconcutoff command, and the 0.5 interval
					// comes out as "ontime 2".
					Assert.Equal("beaconcutoff delay=5\r\n\r\nlog /par gst ontime 2\r\nlog /par gga ontime 2\r\n\r\nlog /clear\r\n", sent);
				}
				finally
				{
					gps.Close();
				}
			}
			using (PtyDevice device = new PtyDevice(Path.Combine(PtyDevice.TempDir(), "COM3")))
			{
				QuadatiaGps gps = OpenOn(device, GpsCfg.QUADATIA_Type.QRTK_Q9H);
				try
				{
					int start = Settled(device);
					gps.DataAnalyzer.SetEcutoff(15);
					Assert.True(PtyDevice.Wait(() => device.Received.Length > start && device.Received.Last() == 0x03, 3000));
					byte[] packet = device.Received.Skip(start).ToArray();
					// STX, status, APPFILE (64h), length, data, checksum over status..data, ETX.
					Assert.Equal(new byte[] { 0x02, 0x00, 0x64, (byte)(packet.Length - 6) }, packet.Take(4).ToArray());
					Assert.Equal((byte)packet.Skip(1).Take(packet.Length - 3).Sum(b => b), packet[packet.Length - 2]);
					// One page; the general controls record carries the 15° mask.
					byte[] file = packet.Skip(7).Take(packet.Length - 9).ToArray();
					Assert.Equal(new byte[] { 0, 0 }, packet.Skip(5).Take(2).ToArray());
					Assert.Equal(new byte[] { 3, 0, 1, 0, 0x01, 5, 15 }, file.Take(7).ToArray());
				}
				finally
				{
					gps.Close();
				}
			}
		}

		[Fact]
		public void SocketStreamLogsInAndCarriesNmeaFromThePacketForwardingServer()
		{
			using (ForwardServer server = new ForwardServer("qs", "pass"))
			{
				QuadatiaGps gps = QuadatiaGpsFactory.CreateQuadatiaGps(GpsCfg.QUADATIA_Type.V8, GpsCfg.CommType.GPRS, GpsCfg.OEM_Type.NovAtel);
				try
				{
					// With a GPRS link type, the factory gives a socket stream. Its setting is
					// "host,port,user,password".
					Assert.IsType<SocketStream>(gps.Comm);
					gps.DeviceSetting = "127.0.0.1," + server.Port + ",qs,pass";
					// The server hands on its data only to a client whose name and password it took.
					Assert.True(((SocketStream)gps.Comm).OpenNoUI());
					gps.IsMessageMode = false;
					GpsData msg = gps.DataAnalyzer.Msg;
					// A GGA quality of 4 is expected as RTK, and 3030.00000 is 30.5°.
					server.Write(Nmea("GPGGA,083000.00,3030.00000,N,11415.00000,E,4,08,0.9,20.000,M,-10.000,M,1.0,0001"));
					Assert.True(PtyDevice.Wait(() => msg.Position.GetNew, 5000));
					Assert.Equal(30.5 * Deg, msg.Position.Data.Blh84.B, 9);
					Assert.Equal(GpsPositionType.RTK, msg.Position.Data.PositionType);
				}
				finally
				{
					gps.Close();
				}
			}
		}
	}
}
