using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GpsCommon;
using ZenroLor;
using QSurvey.Properties;
using Xunit;

namespace QSurvey.Tests
{
	/// <summary>
	/// 005's network window (FrmGPRSSet), opened from the work screen's menu after the program's
	/// start: NTRIP corrections from the caster of stubs/ntrip, the GIS data server of stubs/gisserver,
	/// its settings file DiffSet.xml and its exit.
	/// </summary>
	public class NetworkTests : FreshStart
	{
		/// <summary>
		/// The program started with the stand-in receiver on COM3 (a Q8 on a NovAtel board), the work
		/// screen shown and its network menu clicked, with DiffSet.xml as given (the shipped one is
		/// put back at the end). Message boxes are answered Yes and noted.
		/// </summary>
		sealed class Network : IDisposable
		{
			public readonly string Dir = PtyDevice.TempDir();
			public readonly List<string> Boxes = new List<string>();
			public readonly FrmGPRSSet Window;
			public readonly FrmDiffWork Work;
			readonly string diffSet = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DiffSet.xml");
			readonly byte[] shipped;
			readonly QType qType = CGbParas.m_QType;
			readonly StandIn receiver;
			readonly Timer yes = new Timer { Interval = 100 };

			public Network(string host, int port, string netModel, string user, string password, string node)
			{
				shipped = File.ReadAllBytes(diffSet);
				File.WriteAllText(diffSet, "<SETTING><IP_ADRESS>" + host + "</IP_ADRESS><PORT>" + port + "</PORT><NET_MODEL>" + netModel
					+ "</NET_MODEL><USER_GROUP>5005</USER_GROUP><WORK_GROUP>2031</WORK_GROUP><USER_NAME>" + user + "</USER_NAME><USER_PASSWORD>"
					+ password + "</USER_PASSWORD><NODE_NAME>" + node + "</NODE_NAME><DIFFTRANSFER_MODE>Network</DIFFTRANSFER_MODE>"
					+ "<CONNECT_NAME>GPRS</CONNECT_NAME><DEGREES_FORMAT>RTCM3.0</DEGREES_FORMAT><INITGGA_DATA></INITGGA_DATA></SETTING>");
				receiver = new StandIn("COM3", "stubs/receiver/nmea_receiver.py", "--lat 30.5 --lon 114.25 --height 20 --interval 0.5 --record " + Path.Combine(Dir, "receiver.log"));
				new GpsSet { QType = QType.Q8, QUADATIA_Type = QUADATIA.CommunicationLibrary.GpsCfg.QUADATIA_Type.V8,
					CommType = QUADATIA.CommunicationLibrary.GpsCfg.CommType.Serial, OEM_Type = QUADATIA.CommunicationLibrary.GpsCfg.OEM_Type.NovAtel, Port = "COM3" }
					.WriteGpsSet(GpsOperate.SetPath);
				yes.Tick += delegate
				{
					foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
						if (f.GetType().Name == "MessageBoxForm" && f.Visible)
						{
							Boxes.Add(Reflect.Get<string>(f, "msgbox_text"));
							f.Controls.OfType<Button>().Where(b => b.Visible).OrderBy(b => b.Left).First().PerformClick();
						}
				};
				yes.Start();
				MessageBoxes.Settle();
				if (RasManager.Instance.CheckNetStatus())
					RasManager.Instance.HangUp();
				// Work screens of earlier tests, disposed without their close button, stay subscribed.
				foreach (System.Reflection.FieldInfo f in typeof(CEventFm).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
				new FrmMainForm();
				Work = new FrmDiffWork();
				Work.Show();
				Reflect.Click(Work, "menuGPRS_Click");
				Window = FrmMainForm.gprsSet;
				Assert.NotNull(Window);
			}

			public string Text(string control)
			{
				return Reflect.Get<Control>(Window, control).Text;
			}

			public byte[] Received
			{
				get { string log = Path.Combine(Dir, "receiver.log"); return File.Exists(log) ? File.ReadAllBytes(log) : new byte[0]; }
			}

			public void Dispose()
			{
				if (FrmMainForm.gprsSet != null)
					Reflect.Click(FrmMainForm.gprsSet, "pictureBox_EXIT_Click");
				// A window closed while still dialling leaves the link up; the project is closed, the
				// work screen's events go.
				if (RasManager.Instance.CheckNetStatus())
					RasManager.Instance.HangUp();
				if (FrmDiffWork.m_bHaveFile)
					Reflect.Call(Work, "menuFile_New_Click", Work, EventArgs.Empty);
				Reflect.Call(Work, "UnregisterNetEvents");
				yes.Dispose();
				foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
					f.Dispose();
				foreach (string e in new string[] { "ReceivePosition", "ReceiveTime", "ReceiveDop", "ReceiveEphemeris", "RecevieOrginData" })
					Reflect.Set(GpsOperate.Instance, e, null);
				GpsOperate.Instance.CloseGPS();
				GpsStaticOperate.Instance.Close();
				File.Delete(GpsOperate.SetPath);
				CGbParas.m_QType = qType;
				receiver.Dispose();
				File.WriteAllBytes(diffSet, shipped);
			}
		}

		static int Count(byte[] data, byte[] pattern)
		{
			int n = 0;
			for (int i = 0; i + pattern.Length <= data.Length; i++)
			{
				int j = 0;
				while (j < pattern.Length && data[i + j] == pattern[j]) j++;
				if (j == pattern.Length) n++;
			}
			return n;
		}

		static string[] Lines(string path)
		{
			return File.Exists(path) ? File.ReadAllLines(path) : new string[0];
		}

		[Fact]
		public void NtripListsMountPointsRefusesAWrongPasswordStreamsCorrectionsToTheReceiverSendsGgaAndReconnects()
		{
			string gga = Path.Combine(PtyDevice.TempDir(), "gga.log");
			using (StubServer caster = new StubServer("stubs/ntrip/ntrip_caster.py", "--user qsurvey --password secret --interval 0.5 --drop 8 --record " + gga
				+ " --mount RTCM32:30.5:114.25:U --mount NEAR:30.6:114.3:AUTO --mount PRIVATE:30.5:114.2:0"))
			using (Network net = new Network("127.0.0.1", caster.Port, Resources.GPRS_cboNet_Item_SingleUser, "qsurvey", "wrong", "RTCM32"))
			{
				// Choosing the list's first entry asks the caster for its source table.
				ComboBox node = net.Window.cboNode;
				node.SelectedIndex = 0;
				Assert.True(PtyDevice.Wait(() => node.Items.Count == 3, 10000), "mount points: " + string.Join(",", node.Items.Cast<object>()));
				Assert.Equal(new object[] { "Node", "RTCM32", "NEAR" }, node.Items.Cast<object>().ToArray());

				Reflect.Click(net.Window, "button_ConnectServe_Click");
				Assert.Equal(Resources.GPRS_lblUserPassword_Fail, net.Text("lblUserPassword"));

				// The right password, entered in the settings, connects.
				Reflect.Click(net.Window, "button_Set_Click");
				Reflect.Get<TextBox>(net.Window, "txtPassWord").Text = "secret";
				node.Text = "RTCM32";
				Reflect.Click(net.Window, "buttonSet_Click");
				Reflect.Click(net.Window, "button_ConnectServe_Click");
				Assert.Equal(Resources.GPRS_lblUserPassword_OK, net.Text("lblUserPassword"));
				byte[] rtcm = { 0xD3, 0x00, 0x13, 0x3E, 0xD1 };
				Assert.True(PtyDevice.Wait(() => Count(net.Received, rtcm) >= 2, 10000), "no corrections at the receiver");
				// NMEA GGA of the stand-in's RTK fixed position (quality 4), with a checksum that checks.
				Assert.True(PtyDevice.Wait(() => Lines(gga).Any(l => l.StartsWith("$GPGGA,") && l.Contains(".00,3030.0000000,N,11415.0000000,E,4,")
					&& ReceiverTests.Nmea(l.Substring(1, l.IndexOf('*') - 1)).TrimEnd() == l), 15000), "no GGA at the caster: " + string.Join(" ", Lines(gga)));

				// The caster drops the stream after 8 s; after 90 s without data the window connects again.
				int dropped = -1;
				System.Diagnostics.Stopwatch since = System.Diagnostics.Stopwatch.StartNew();
				while (Count(net.Received, rtcm) != dropped)
				{
					Assert.True(since.ElapsedMilliseconds < 60000, "the stream was not dropped");
					dropped = Count(net.Received, rtcm);
					System.Threading.Thread.Sleep(2000);
				}
				Assert.True(PtyDevice.Wait(() => Count(net.Received, rtcm) > dropped, 120000), "no reconnection");
			}
		}

		[Fact]
		public void ZMaxAsksForItsUdpPortWithTheDefaultGroupsAndConnects()
		{
			using (System.Net.Sockets.UdpClient server = new System.Net.Sockets.UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, 0)))
			using (Network net = new Network("127.0.0.1", ((System.Net.IPEndPoint)server.Client.LocalEndPoint).Port, "Z-Max", "123", "", ""))
			{
				// The server answers the request ($GF, user group 5005, work group 2031) with $GL and port 9000.
				byte[] request = null;
				new System.Threading.Thread(() =>
				{
					try
					{
						System.Net.IPEndPoint from = null;
						request = server.Receive(ref from);
						byte[] gl = new byte[18];
						System.Text.Encoding.ASCII.GetBytes("$GL").CopyTo(gl, 0);
						gl[14] = 9000 / 256;
						gl[15] = 9000 % 256;
						server.Send(gl, gl.Length, from);
					}
					catch (Exception) { }
				}).Start();
				Reflect.Click(net.Window, "button_ConnectServe_Click");
				Assert.Equal("$GF", System.Text.Encoding.ASCII.GetString(request, 0, 3));
				Assert.Equal(Resources.GPRS_UDP_ConnectOK, net.Text("lblConnectServer"));
			}
		}

		[Fact]
		public void GisServerLogsInTakesTheProjectThePositionsAndAFeaturesAttributesAndItsHeartbeatIsRead()
		{
			string store = PtyDevice.TempDir();
			using (StubServer gis = new StubServer("stubs/gisserver/gis_server.py", "--user 1000000000 --password 123456 --store " + store))
			using (Network net = new Network("127.0.0.1", gis.Port, "Network RTK", "1000000000", "654321", ""))
			{
				Reflect.Call(net.Work, "menuFile_New_Click", net.Work, EventArgs.Empty);
				Reflect.Click(net.Window, "button_ConnectServe_Click");
				Assert.Equal(Resources.GPRS_lblUserPassword_Fail, net.Text("lblUserPassword"));
				Assert.False(CGbParas.m_IsUpGISData);

				// The server's password has six characters, as the settings ask of it.
				Reflect.Click(net.Window, "button_Set_Click");
				TextBox password = Reflect.Get<TextBox>(net.Window, "txtPassWord");
				password.Text = "12345";
				Reflect.Click(net.Window, "buttonSet_Click");
				Assert.Contains(Resources.GPRSSet_PassWord_Six, net.Boxes);
				password.Text = "123456";
				Reflect.Click(net.Window, "buttonSet_Click");
				Reflect.Click(net.Window, "button_ConnectServe_Click");
				Assert.Equal(Resources.GPRS_lblUserPassword_OK, net.Text("lblUserPassword"));
				Assert.True(CGbParas.m_IsUpGISData);

				// The open project goes up first, then the position every 5 s, each answered by a heartbeat.
				string project = (string)Reflect.Call(net.Work, "PrjFilePath");
				string atServer = Path.Combine(store, Path.GetFileName(project));
				Assert.True(PtyDevice.Wait(() => File.Exists(atServer) && File.ReadAllBytes(atServer).SequenceEqual(File.ReadAllBytes(project)), 10000),
					"no project at the server: " + string.Join("|", Lines(Path.Combine(store, "log.txt"))));
				string positions = Path.Combine(store, "positions.txt");
				Assert.True(PtyDevice.Wait(() => Lines(positions).Length > 0, 15000), "no position at the server");
				string[] p = Lines(positions)[0].Split(',');
				Assert.Equal("1000000000", p[0]);
				Assert.Equal(30.5, double.Parse(p[3]), 6);
				Assert.Equal(114.25, double.Parse(p[4]), 6);
				object analyzer = Reflect.Get<object>(net.Window, "analyData");
				Assert.True(PtyDevice.Wait(() => Reflect.Get<int>(analyzer, "m_iTimeOut") != -1, 5000), "heartbeat not read");

				// A line's attributes, edited from the work screen's list of one selected feature (FrmDwList).
				VectorLayer roads = new VectorLayer();
				roads.CreateFile(Path.Combine(PtyDevice.TempDir(), "roads.vdb"), ZenroLor.ShapeType.PolyLine, CoordFileType.ReadWrite, new EdgeBox(),
					new List<string> { "Name" }, new List<FieldType> { FieldType.Text }, new List<int> { 20 });
				XPart part = new XPart();
				part.Points.Add(new XCoord(100, 200));
				part.Points.Add(new XCoord(130, 240));
				part.GetMBR();
				XLine road = new XLine();
				road.Parts.Add(part);
				roads.AddEntity(road, new List<XGPSInfo> { new XGPSInfo(), new XGPSInfo() }, new List<string> { "Ring road" }, 50);
				CGbParas.FeaField field = new CGbParas.FeaField { m_feaName = roads.LayerName, m_feaType = "Line",
					AttributeValue = new List<CGbParas.AttRead> { new CGbParas.AttRead { m_attName = "Name", m_attType = "D", m_attDeafult = "", m_attStep = "", m_attLength = "20", m_attPrecision = "0", m_bView = true, m_vEdit = true, m_vNull = true } } };
				// The class has a second field, which the layer's table lacks.
				CGbParas.AttRead kind = field.AttributeValue[0]; kind.m_attName = "Kind"; field.AttributeValue.Add(kind);
				int features = CGbParas.m_featureNum;
				CGbParas.FeaFieldAll.Insert(features, field);
				CGbParas.m_featureNum = features + 1;
				Timer ok = new Timer { Interval = 100 };
				Dictionary<Form, int> seen = new Dictionary<Form, int>();
				ok.Tick += delegate
				{
					// OK once the dialog has stood shown for a moment, as a user would press it.
					foreach (FrmModifyAtt f in Application.OpenForms.OfType<FrmModifyAtt>().Where(f => f.Modal && f.Visible && f.IsHandleCreated).ToArray())
					{
						int n;
						seen.TryGetValue(f, out n);
						if ((seen[f] = n + 1) == 3)
							Reflect.Click(f, "picOK_Click");
					}
				};
				ok.Start();
				try
				{
					FrmDwList list = new FrmDwList(net.Work) { _sltLyr = roads, _objInfo = true };
					FrmDwList._sltRecIndex = 0;
					list.Show();
					Reflect.Click(list, "btnUpdateAtt_Click");
					string records = Path.Combine(store, "features.txt");
					Assert.True(PtyDevice.Wait(() => Lines(records).Length > 0, 5000), "no attributes at the server");
					Assert.Equal("11," + features + ",0,Ring road", Lines(records)[0]);
					// The same feature goes up whole from the list.
					Reflect.Get<ListView>(list, "lstRecDw").Items[0].Selected = true;
					Reflect.Click(list, "btnUploadEntity_Click");
					Assert.True(PtyDevice.Wait(() => Lines(records).Length > 1, 5000), "no feature at the server");
					Assert.Equal("11," + features + ",0,Ring road", Lines(records)[1]);
					list.Close();
					// A line whose attributes cannot be read is still listed, without its length.
					using (System.Data.SQLite.SQLiteConnection db = new System.Data.SQLite.SQLiteConnection(Reflect.Get<System.Data.SQLite.SQLiteConnection>(roads, "dbConnection").ConnectionString))
					{
						db.Open();
						new System.Data.SQLite.SQLiteCommand("drop table al", db).ExecuteNonQuery();
					}
					list = new FrmDwList(net.Work) { _sltLyr = roads, _objInfo = true };
					list.Show();
					Assert.Single(Reflect.Get<ListView>(list, "lstRecDw").Items);
					list.Close();
				}
				finally
				{
					ok.Dispose();
					CGbParas.FeaFieldAll.RemoveAt(features);
					CGbParas.m_featureNum = features;
				}

				// Closing the connection logs out.
				Reflect.Click(net.Window, "button_ConnectServe_Click");
				Assert.False(CGbParas.m_IsUpGISData);
				Assert.True(PtyDevice.Wait(() => Lines(Path.Combine(store, "log.txt")).Contains("logout 1000000000"), 5000), "no logout");
			}
		}

		[Fact]
		public void SettingsComeFromDiffSetXmlAreCheckedAndSavedAndExitHangsUp()
		{
			using (Network net = new Network("127.0.0.1", 2101, Resources.GPRS_cboNet_Item_SingleUser, "qsurvey", "pass", "RTCM32"))
			{
				Assert.Equal("127.0.0.1", net.Text("cboIP"));
				Assert.Equal("2101", net.Text("cboPort"));
				Assert.Equal("qsurvey", net.Text("txtUser"));
				Assert.Equal("RTCM32", net.Window.cboNode.Text);
				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
				Func<string, string> saved = name => { doc.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DiffSet.xml")); return doc.SelectSingleNode("SETTING/" + name).InnerText; };

				// An address that is no IP address is refused and nothing is saved.
				Reflect.Click(net.Window, "button_Set_Click");
				Reflect.Get<ComboBox>(net.Window, "cboIP").Text = "127.0.0.300";
				Reflect.Click(net.Window, "buttonSet_Click");
				Assert.Contains(Resources.GPRSSet_IP_Check, net.Boxes);
				Assert.Equal("2101", saved("PORT"));

				// A user name starting with 0 is saved with 50 in place of the 0.
				Reflect.Get<ComboBox>(net.Window, "cboIP").Text = "127.0.0.1";
				Reflect.Get<ComboBox>(net.Window, "cboPort").Text = "2102";
				Reflect.Get<TextBox>(net.Window, "txtUser").Text = "0123";
				Reflect.Click(net.Window, "buttonSet_Click");
				Assert.Equal("2102", saved("PORT"));
				Assert.Equal("50123", saved("USER_NAME"));
				Assert.Equal("RTCM32", saved("NODE_NAME"));

				// The window dialled the phone book's entry; exit hangs up and switches the modem off.
				Assert.True(PtyDevice.Wait(() => net.Window.m_isDialUp, 30000), "not dialled: " + net.Text("label_State"));
				Assert.True(RasManager.Instance.CheckNetStatus());
				Reflect.Click(net.Window, "pictureBox_EXIT_Click");
				Assert.Null(FrmMainForm.gprsSet);
				Assert.False(RasManager.Instance.CheckNetStatus());
				Assert.False(FrmGPRSSet.GetGPRSPowerState());

				// The next window reads what was saved.
				Reflect.Click(net.Work, "menuGPRS_Click");
				Assert.Equal("2102", Reflect.Get<ComboBox>(FrmMainForm.gprsSet, "cboPort").Text);
				Assert.Equal("50123", Reflect.Get<TextBox>(FrmMainForm.gprsSet, "txtUser").Text);
			}
		}

		[Fact]
		public void FileIsUploadedZippedInBlocksResumedAndCancelledAndDownloadedAndUnzipped()
		{
			string store = PtyDevice.TempDir(), src = PtyDevice.TempDir();
			Random random = new Random(17);
			byte[] data = new byte[2500];
			random.NextBytes(data);
			string file = Path.Combine(src, "survey.dat"), zip = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "survey.ZIP");
			File.WriteAllBytes(file, data);
			// A zip of the user's own beside the file is neither sent nor deleted.
			string mine = Path.Combine(src, "survey.ZIP");
			File.WriteAllBytes(mine, new byte[] { 1, 2, 3 });
			string uploaded = Path.Combine(store, "uploads", "survey.ZIP");
			using (StubServer gis = new StubServer("stubs/gisserver/gis_server.py", "--user 1000000000 --password 123456 --store " + store + " --files " + Path.Combine(store, "uploads") + " --push-folder maps"))
			using (Network net = new Network("127.0.0.1", gis.Port, "Network RTK", "1000000000", "123456", ""))
			{
				Reflect.Click(net.Window, "button_ConnectServe_Click");
				Assert.True(CGbParas.m_IsUpGISData);
				FrmUpload upload = new FrmUpload();
				upload.Show();
				Reflect.Get<ComboBox>(upload, "comboBox1").Text = "1";
				Action choose = () =>
				{
					Reflect.Set(upload, "m_loadPath", file);
					Reflect.Get<TextBox>(upload, "textBox_SendFilePath").Text = file;
				};
				Func<int> done = () => net.Boxes.Count(b => b == Resources.Upload_File_Ok);

				// Zipped in the program's Temp folder, sent in blocks of 1 KB less the frame, the zip dropped after.
				choose();
				Reflect.Click(upload, "btnUpload_Click");
				Assert.True(PtyDevice.Wait(() => done() == 1, 20000), "upload not finished: " + string.Join("|", Lines(Path.Combine(store, "log.txt"))) + " boxes " + string.Join("|", net.Boxes));
				// The zip goes once the message box is answered.
				Assert.True(PtyDevice.Wait(() => !File.Exists(zip), 5000), "the zip was kept");
				string back = PtyDevice.TempDir();
				ZipClass.UnZip(uploaded, back);
				Assert.Equal(data, File.ReadAllBytes(Path.Combine(back, "survey.dat")));
				Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(mine));

				// The server holds the first 1500 bytes: the upload goes on from there.
				new ZipClass().ZipFiles(new[] { file }, zip, 2048);
				byte[] whole = File.ReadAllBytes(zip);
				File.WriteAllBytes(uploaded, whole.Take(1500).ToArray());
				choose();
				Reflect.Click(upload, "btnUpload_Click");
				Assert.True(PtyDevice.Wait(() => done() == 2, 20000), "resumed upload not finished");
				Assert.Equal(whole.Length, new FileInfo(uploaded).Length);
				ZipClass.UnZip(uploaded, back = PtyDevice.TempDir());
				Assert.Equal(data, File.ReadAllBytes(Path.Combine(back, "survey.dat")));
				Assert.Contains(Lines(Path.Combine(store, "log.txt")), l => l.EndsWith("survey.ZIP " + whole.Length + " from 1500"));

				// Cancelled after its first blocks: the server drops the part, the screen is ready again.
				byte[] big = new byte[300000];
				random.NextBytes(big);
				file = Path.Combine(src, "big.dat");
				File.WriteAllBytes(file, big);
				string part = Path.Combine(store, "uploads", "big.ZIP");
				choose();
				Reflect.Click(upload, "btnUpload_Click");
				Assert.True(PtyDevice.Wait(() => File.Exists(part) && new FileInfo(part).Length > 0, 10000), "no block arrived");
				Reflect.Click(upload, "btnCancel_Click");
				Assert.True(PtyDevice.Wait(() => Reflect.Get<Button>(upload, "btnCancel").Enabled, 20000), "not cancelled");
				Assert.False(File.Exists(part));
				Assert.False(Reflect.Get<bool>(upload, "m_bIsUploading"));
				Assert.True(PtyDevice.Wait(() => !File.Exists(Path.Combine(Path.GetDirectoryName(zip), "big.ZIP")), 5000), "the zip was kept");
				Reflect.Click(upload, "picClose_Click");

				// Downloaded: the server sends the file asked for in blocks; it is unzipped where it lands,
				// in the folder the server names once that is there.
				string received = Path.Combine(CGbParas.rootPrjPath, "tempdat");
				try
				{
					FrmDownLoadFiles download = new FrmDownLoadFiles { FilePath = PtyDevice.TempDir() };
					download.Show();
					Reflect.Click(download, "btnQuery_Click");
					Assert.True(PtyDevice.Wait(() => Lines(Path.Combine(store, "log.txt")).Any(l => l.StartsWith("query ")), 5000), "no query");
					Reflect.Get<ComboBox>(download, "cboName").Text = "survey.ZIP";
					Reflect.Click(download, "btnDownLoad_Click");
					string unzipped = Path.Combine(received, "receiveupdate", "survey.dat");
					Assert.True(PtyDevice.Wait(() => File.Exists(unzipped) && new FileInfo(unzipped).Length == 2500, 15000), "download not received");
					Assert.Equal(data, File.ReadAllBytes(unzipped));
					Assert.True(PtyDevice.Wait(() => !File.Exists(Path.Combine(received, "receiveupdate", "survey.ZIP")), 5000), "the zip was kept");
					Reflect.Click(download, "picClose_Click");
					Directory.CreateDirectory(Path.Combine(received, "maps"));
					download = new FrmDownLoadFiles { FilePath = PtyDevice.TempDir() };
					download.Show();
					Reflect.Get<ComboBox>(download, "cboName").Text = "survey.ZIP";
					Reflect.Click(download, "btnDownLoad_Click");
					unzipped = Path.Combine(received, "maps", "survey.dat");
					Assert.True(PtyDevice.Wait(() => File.Exists(unzipped) && new FileInfo(unzipped).Length == 2500, 15000), "not received in its folder");
					Reflect.Click(download, "picClose_Click");
				}
				finally
				{
					if (Directory.Exists(received)) Directory.Delete(received, true);
				}
			}
		}
	}
}
