using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GpsCommon;
using QSurvey.Properties;
using Xunit;

namespace QSurvey.Tests
{
	/// <summary>
	/// 005's network window (FrmGPRSSet), opened from the work screen's menu after the program's
	/// start: NTRIP corrections from the caster of stubs/ntrip, the GIS data server of stubs/gisserver,
	/// its settings file DiffSet.xml and its exit.
	/// </summary>
	public class NetworkTests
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
				yes.Dispose();
				foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
					f.Dispose();
				foreach (string e in new string[] { "ReceivePosition", "ReceiveTime", "ReceiveDop", "ReceiveEphemeris", "RecevieOrginData" })
					Reflect.Set(GpsOperate.Instance, e, null);
				GpsOperate.Instance.CloseGPS();
				GpsStaticOperate.Instance.Close();
				File.Delete(GpsOperate.SetPath);
				receiver.Dispose();
				File.WriteAllBytes(diffSet, shipped);
			}
		}

		static int Count(byte[] data, byte[] pattern)
		{
			int n = 0;
			for (int i = 0; i + pattern.Length <= data.Length; i++)
				if (data.Skip(i).Take(pattern.Length).SequenceEqual(pattern)) n++;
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
				Assert.True(PtyDevice.Wait(() => Lines(gga).Any(l => l.StartsWith("GPGGA,") && l.Contains(",N,114 15.0")), 15000), "no GGA at the caster");

				// The caster drops the stream after 8 s; after 90 s without data the window connects again.
				int dropped;
				do
				{
					dropped = Count(net.Received, rtcm);
					System.Threading.Thread.Sleep(2000);
				} while (Count(net.Received, rtcm) != dropped);
				Assert.True(PtyDevice.Wait(() => Count(net.Received, rtcm) > dropped, 120000), "no reconnection");
			}
		}

	}
}
