using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QUADATIA;
using QUADATIA.CommunicationLibrary;
using Xunit;

namespace QSurvey.Tests
{
	// 010's login screen, not 005's network window of the same name.
	using FrmGPRSSet = QUADATIA.CommunicationLibrary.FrmGPRSSet;

	/// <summary>
	/// The screens of 010: the connect dialog, the sky plot, the message box and progress bar, and
	/// the GPRS login, each driven as a user would.
	/// </summary>
	public class ScreensTests
	{
		const double Deg = Math.PI / 180;

		static void In(string dir, Action body)
		{
			string cwd = Directory.GetCurrentDirectory();
			Directory.SetCurrentDirectory(dir);
			try { body(); }
			finally { Directory.SetCurrentDirectory(cwd); }
		}

		/// <summary>
		/// Opens the connect dialog as the factory does, picks handheld, link, a V8 receiver at 19200
		/// baud and port, and presses OK. The dialog keeps its settings in cfg.
		/// </summary>
		static QuadatiaGps Connect(string cfg, int handheld, int link, string port)
		{
			Form parent = new Form { Size = new Size(240, 320) };
			MessageBoxes.Settle();
			return QuadatiaGpsFactory.CreateByForm(parent, delegate (object sender, EventArgs e)
			{
				FrmConnectSet frm = (FrmConnectSet)sender;
				Reflect.Set(frm, "LoadPath", cfg);
				frm.Shown += delegate
				{
					Reflect.Get<ComboBox>(frm, "comboBox1").SelectedIndex = handheld;
					Reflect.Get<ComboBox>(frm, "comboBox2").SelectedIndex = link;
					Reflect.Get<ComboBox>(frm, "comboBox3").SelectedIndex = Array.IndexOf(GpsCfg.Quadatia_Types, GpsCfg.QUADATIA_Type.V8);
					Reflect.Get<ComboBox>(frm, "comboBox4").SelectedItem = "19200";
					ComboBox ports = Reflect.Get<ComboBox>(frm, "comboBox6");
					ports.SelectedIndex = ports.Items.IndexOf(port);
					Reflect.Get<Button>(frm, "opbtnOk").PerformClick();
				};
			});
		}

		static string Saved(string hpc, int port)
		{
			return string.Join(",", hpc, (int)GpsCfg.ToOemType(GpsCfg.QUADATIA_Type.V8), (int)GpsCfg.CommType.Serial, 19200, port,
				(int)GpsCfg.QUADATIA_Type.V8, "True") + Environment.NewLine;
		}

		[Fact]
		public void ConnectDialogSavesTheChoiceAndGivesAReceiverThatReadsThePort()
		{
			string dir = PtyDevice.TempDir();
			string cfg = Path.Combine(dir, "ConnectConfig.cfg");
			using (new StandIn(Path.Combine(dir, "COM3"), "stubs/receiver/nmea_receiver.py", "--lat 30.5 --lon 114.25 --interval 0.3"))
				In(dir, delegate
				{
					// The A8Plus handheld: serial link, ports 0 to 17.
					QuadatiaGps gps = Connect(cfg, 7, 0, "3");
					Assert.NotNull(gps);
					Assert.Equal("COM3,19200", gps.DeviceSetting);
					Assert.Equal(GpsCfg.CommType.Serial, gps.CommunicationBy);
					Assert.Equal(Saved("A10/A8新头(GPS主机A8Plus)", 3), File.ReadAllText(cfg));
					try
					{
						Assert.True(gps.Open());
						Assert.True(PtyDevice.Wait(() => gps.DataAnalyzer.Msg.Position.GetNew, 5000));
						Assert.Equal(30.5 * Deg, gps.DataAnalyzer.Msg.Position.Data.Blh84.B, 9);
					}
					finally
					{
						gps.Close();
					}
				});
		}

		[Fact]
		public void ConnectDialogTakesThePortNumberOfANamedPortWhichIsNotThere()
		{
			string dir = PtyDevice.TempDir();
			string cfg = Path.Combine(dir, "ConnectConfig.cfg");
			In(dir, delegate
			{
				// This computer names its serial ports; the second, COM2, is absent here.
				QuadatiaGps gps = Connect(cfg, 1, 0, "串口2[COM2]");
				Assert.Equal("COM2,19200", gps.DeviceSetting);
				Assert.Equal(Saved("PC端", 2), File.ReadAllText(cfg));
				Assert.False(gps.Open());
				Assert.False(gps.IsConnected);
				Assert.Equal(QuadatiaGps.ConnectStatus.DisConnected, gps.Status);

				// A cut-short file falls back to this computer's defaults (port 1), which can then be saved over it.
				File.WriteAllText(cfg, "PC端,0");
				FrmConnectSet frm = new FrmConnectSet(null);
				frm.LoadConfig(cfg);
				frm.SaveConfig(cfg);
				Assert.Equal(Saved("PC端", 1), File.ReadAllText(cfg));
			});
		}

		/// <summary>Pixels of the colour within the 20 × 20 square about the point.</summary>
		static int Count(Bitmap bmp, double x, double y, Color color)
		{
			int n = 0;
			for (int i = (int)x - 10; i < (int)x + 10; i++)
				for (int j = (int)y - 10; j < (int)y + 10; j++)
					if (i >= 0 && j >= 0 && i < bmp.Width && j < bmp.Height && bmp.GetPixel(i, j).ToArgb() == color.ToArgb())
						n++;
			return n;
		}

		[Fact]
		public void SkyPlotDrawsTheSatellitesItsFiltersAndMaskLetThrough()
		{
			const int W = 180;
			ctlSkyPloter plot = new ctlSkyPloter { Size = new Size(W, W), LimitedElevation = 10 };
			// PRN, azimuth, elevation, signal to noise: GPS (lime circle), GLONASS (orange square),
			// BeiDou (green bar), SBAS (lime circle), and a GPS satellite under the mask.
			int[][] sats = { new[] { 5, 45, 45, 48 }, new[] { 70, 200, 30, 40 }, new[] { 170, 300, 60, 55 }, new[] { 40, 100, 20, 48 }, new[] { 12, 10, 5, 48 } };
			plot.Ephemeris.AddRange(sats.Select(s => new satellite(s[0], s[1], s[2], s[3], 0)));
			Func<int[], PointF> at = s => new PointF((float)(W / 2.0 * (1 + (90 - s[2]) / 90.0 * Math.Sin(s[1] * Deg))),
				(float)(W / 2.0 * (1 - (90 - s[2]) / 90.0 * Math.Cos(s[1] * Deg))));
			// The icons by signal (green, lime, orange, red) and system (circle, square, bar), as the
			// control's image list holds them.
			Color[] icons = new[] { 3, 7, 2, 3, 3 }.Select(i => ((Bitmap)plot.Images.Images[i]).GetPixel(9, 9)).ToArray();
			Assert.Equal(Color.Lime.ToArgb(), icons[0].ToArgb());

			Func<Bitmap> draw = delegate
			{
				Bitmap bmp = new Bitmap(W, W);
				plot.DrawToBitmap(bmp, new Rectangle(0, 0, W, W));
				return bmp;
			};
			Bitmap all = draw();
			for (int i = 0; i < 4; i++)
				Assert.True(Count(all, at(sats[i]).X, at(sats[i]).Y, icons[i]) > 60, "satellite " + sats[i][0]);
			Assert.Equal(0, Count(all, at(sats[4]).X, at(sats[4]).Y, icons[4]));

			plot.IsViewGlonass = plot.IsViewSBAS = plot.IsViewBD2 = false;
			Bitmap gpsOnly = draw();
			Assert.True(Count(gpsOnly, at(sats[0]).X, at(sats[0]).Y, icons[0]) > 60);
			for (int i = 1; i < 4; i++)
				Assert.Equal(0, Count(gpsOnly, at(sats[i]).X, at(sats[i]).Y, icons[i]));
		}

		[Fact]
		public void MessageBoxGivesTheAnswerAndLogsTheQuestion()
		{
			In(PtyDevice.TempDir(), delegate
			{
				Form parent = new Form { Size = new Size(240, 320) };
				frmMsgBox box = new frmMsgBox(parent, "Save the changes?", "Yes", "No", "Cancel");
				box.Shown += delegate { Reflect.Get<Button>(box, "btnNO").PerformClick(); };
				MessageBoxes.Settle();
				Assert.Equal(DialogResult.No, box.ShowDialog());
				Assert.Equal("No", Reflect.Get<Button>(box, "btnNO").Text);
				Assert.Contains("Save the changes?", File.ReadAllText(QUADATIA_IO.CurrentPath + "consoleMsg.txt"));
			});
		}

		[Fact]
		public void ProgressBarFillsItsCellsInTurnAndClosesWhenStopped()
		{
			frmProgressBar bar = new frmProgressBar("Connecting");
			bar.Show();
			Label[] cells = Reflect.Get<System.Collections.Generic.List<Label>>(bar, "labelList").ToArray();
			Assert.True(PtyDevice.Wait(() => cells[2].BackColor == Color.Blue, 4000));
			Assert.Equal(new[] { true, true, true }, cells.Take(3).Select(c => c.BackColor == Color.Blue));
			Assert.Equal(Color.White, cells[9].BackColor);
			bar.Running = false;
			Assert.True(bar.IsDisposed);
		}

		/// <summary>
		/// Opens a GPRS link as the receiver does: its login screen reads Cfg.ini (pointing at the
		/// stand-in server), OK connects and logs in; then runs after on the screen.
		/// </summary>
		static bool OpenThroughLoginScreen(QuadatiaGps gps, string cfg, Action<FrmGPRSSet> after)
		{
			Form parent = new Form { Size = new Size(240, 320) };
			MessageBoxes.Settle();
			return gps.Open(parent, delegate (object sender, EventArgs e)
			{
				FrmGPRSSet frm = (FrmGPRSSet)sender;
				Reflect.Set(frm, "configFilePath", cfg);
				frm.LoadConfig();
				frm.Shown += delegate
				{
					frm.BeginInvoke((MethodInvoker)delegate
					{
						Reflect.Get<Button>(frm, "btnOk").PerformClick();
						after(frm);
					});
				};
			});
		}

		[Fact]
		public void GprsLoginScreenLogsInToTheForwardingServerAndTheLinkCarriesItsData()
		{
			string cfg = Path.Combine(PtyDevice.TempDir(), "Cfg.ini");
			using (ForwardServer server = new ForwardServer("qs", "pass"))
			{
				File.WriteAllText(cfg, "127.0.0.1," + server.Port + ",qs,pass\r\n");
				QuadatiaGps gps = QuadatiaGpsFactory.CreateQuadatiaGps(GpsCfg.QUADATIA_Type.V8, GpsCfg.CommType.GPRS, GpsCfg.OEM_Type.NovAtel);
				try
				{
					Assert.True(OpenThroughLoginScreen(gps, cfg, delegate { }));
					Assert.True(gps.IsConnected);
					Assert.Equal("127.0.0.1," + server.Port + ",qs,pass", gps.DeviceSetting);
					server.Write(ReceiverTests.Nmea("GPGGA,083000.00,3030.00000,N,11415.00000,E,4,08,0.9,20.000,M,-10.000,M,1.0,0001"));
					Assert.True(PtyDevice.Wait(() => gps.DataAnalyzer.Msg.Position.GetNew, 5000));
					Assert.Equal(30.5 * Deg, gps.DataAnalyzer.Msg.Position.Data.Blh84.B, 9);
				}
				finally
				{
					gps.Close();
				}
				Assert.False(gps.IsConnected);
			}
		}

		[Fact]
		public void GprsLoginScreenShowsTheRefusalOfAWrongPasswordAndCancels()
		{
			string cfg = Path.Combine(PtyDevice.TempDir(), "Cfg.ini");
			using (ForwardServer server = new ForwardServer("qs", "pass"))
			{
				File.WriteAllText(cfg, "127.0.0.1," + server.Port + ",qs,wrong\r\n");
				QuadatiaGps gps = QuadatiaGpsFactory.CreateQuadatiaGps(GpsCfg.QUADATIA_Type.V8, GpsCfg.CommType.GPRS, GpsCfg.OEM_Type.NovAtel);
				string status = null;
				Assert.False(OpenThroughLoginScreen(gps, cfg, delegate (FrmGPRSSet frm)
				{
					status = Reflect.Get<Label>(frm, "lbLoginStatusTitle").Text;
					Reflect.Get<Button>(frm, "btnCancel").PerformClick();
				}));
				Assert.False(gps.IsConnected);
				// The refusal's text, not the one for a server that does not answer.
				Type texts = typeof(QuadatiaGps).Assembly.GetType("QUADATIA.CommunicationLibrary.Properties.Resources");
				Assert.Equal(Reflect.Get<string>(texts, "gb"), status);
			}
		}
	}
}
