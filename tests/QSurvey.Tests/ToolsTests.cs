using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace QSurvey.Tests
{
	/// <summary>
	/// The work screen's satellite view, static survey, camera and sound notes, the tools menu and
	/// the compass, each from the program's start with the stand-in receiver on COM3.
	/// </summary>
	public class ToolsTests : FreshStart
	{
		/// <summary>
		/// Runs body in a fresh folder holding the stand-in receiver, after the launcher has started
		/// the shared receiver: the built-in one at COM3, or a receiver of the given model at "gps"
		/// from the receiver settings beside the program.
		/// </summary>
		static void WithReceiver(string args, Action<string, ModalCloser> body, GpsCommon.QType? model = null)
		{
			string dir = PtyDevice.TempDir();
			string cwd = Directory.GetCurrentDirectory();
			string port = Path.Combine(dir, model == null ? "COM3" : "gps");
			if (model != null)
				new GpsCommon.GpsSet { QType = model.Value, Port = port }.WriteGpsSet(GpsCommon.GpsOperate.SetPath);
			Directory.SetCurrentDirectory(dir);
			try
			{
				using (new StandIn(port, "stubs/receiver/nmea_receiver.py", "--lat 30.5 --lon 114.5 --height 20 --interval 0.5 " + args))
				using (ModalCloser closer = new ModalCloser())
				{
					failed = null;
					new FrmMainForm();
					body(dir, closer);
					Check();
				}
			}
			finally
			{
				GpsCommon.GpsOperate.Instance.CloseGPS();
				File.Delete(GpsCommon.GpsOperate.SetPath);
				CGbParas.m_QType = GpsCommon.QType.EasyP;
				Directory.SetCurrentDirectory(cwd);
			}
		}

		static Exception failed;

		static void Check()
		{
			if (failed != null) throw new Exception("in a dialog: " + failed.Message, failed);
		}

		/// <summary>
		/// Works a dialog as a user would, from a timer on its own message loop (a wait inside one
		/// of its handlers would hold up the receiver's calls into it): each step runs when the one
		/// before it has given true, and a step that stays false for 10 s fails and closes it.
		/// </summary>
		static bool Steps(Form form, params Func<bool>[] steps)
		{
			int i = 0;
			Stopwatch since = Stopwatch.StartNew();
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += delegate
			{
				timer.Stop();
				try
				{
					for (; i < steps.Length && steps[i](); i++) since.Restart();
					if (i == steps.Length) { timer.Dispose(); return; }
					if (since.ElapsedMilliseconds > 10000) throw new TimeoutException(form.GetType().Name + " step " + i);
					timer.Start();
				}
				catch (Exception e)
				{
					failed = failed ?? e;
					timer.Dispose();
					form.Close();
				}
			};
			timer.Start();
			return true;
		}

		[Fact]
		public void SatelliteViewShowsSatellitesSolutionAndDopAndLogsGgaToANamedFile()
		{
			WithReceiver("--quality 4 --sats 3:45:120:48,17:30:200:35,70:5:300:25 --dop 2.1,3.4,1.6 --time 2025-06-01T08:00:00", delegate (string dir, ModalCloser closer)
			{
				FrmDiffWork work = new FrmDiffWork();
				work.m_RealDiff = true;
				work.Show();
				string ggaPath = null, name = "gga" + Guid.NewGuid().ToString("N").Substring(0, 6);
				string[] list = null;
				closer.AnswerOnce = delegate (Form f)
				{
					if (f is FrmGGAtxt)
						return Steps(f, delegate
						{
							Reflect.Get<TextBox>(f, "txtGGAName").Text = name;
							Reflect.Click(f, "picOK_Click");
							return true;
						});
					if (!(f is FrmSate)) return false;
					ListView lst = Reflect.Get<ListView>(f, "lstSate");
					Label hdop = Reflect.Get<Label>(f, "lblHdop");
					return Steps(f,
						// Three satellites tracked, one under the cutoff angle (10°); HDOP over the limit (2) in red.
						() => Reflect.Get<Label>(f, "lblSatNum").Text == "3",
						() => hdop.Text == "3.4" && hdop.ForeColor == System.Drawing.Color.Red,
						() => Reflect.Get<byte>(f, "m_solType") == 4,
						// The receiver's time, as local time.
						() => Reflect.Get<Label>(f, "labTime").Text.StartsWith(new DateTime(2025, 6, 1, 8, 0, 0, DateTimeKind.Utc).ToLocalTime().ToShortDateString()),
						() => Reflect.Click(f, "btnList_Click") == null,
						() => lst.Items.Count == 2,
						delegate
						{
							list = lst.Items.Cast<ListViewItem>().Select(i => string.Join(",", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(t => t.Text))).OrderBy(t => t).ToArray();
							Reflect.Click(f, "pic_Sol_Click");
							Reflect.Click(f, "picSat_Click");
							ggaPath = Reflect.Get<string>(f, "txtggaPath");
							return true;
						},
						() => File.Exists(ggaPath) && File.ReadAllLines(ggaPath).Length >= 2,
						() => Reflect.Click(f, "picClose_Click") == null);
				};
				Reflect.Click(work, "picLittSat_Click");
				Check();
				Assert.Equal(new[] { "17,30,200,35,0", "3,45,120,48,0" }, list);
				Assert.Contains("MessageBoxForm: " + QSurvey.Properties.Resources.Sate_SolRTKint, closer.Seen);
				Assert.EndsWith(name + ".txt", ggaPath);
				// One GGA sentence a line, as the program builds it (CGbParas.BuildGGA).
				Assert.All(File.ReadAllLines(ggaPath), l => Assert.StartsWith("$GPGGA,", l));
				File.Delete(ggaPath);
				Reflect.Click(work, "picClose_Click");
			});
		}

		[Fact]
		public void StaticSurveyMakesItsHd2FileAppendsTheRawBytesAndEndsAndPostProcessedWorkLogsToo()
		{
			byte[] data = { 0xAA, 0x44, 0x12, 0x1C, 0x00, 0xFF, 0x0D, 0x0A };
			// A Q5B receiver: its static raw data comes on COM3.
			WithReceiver("--quality 4 --time 2024-03-01T08:00:00", delegate (string dir, ModalCloser closer)
			{
				using (PtyDevice raw = new PtyDevice(Path.Combine(dir, "COM3")))
				{
					FrmMainForm main = new FrmMainForm();
					// The files of earlier runs would take the first suffixes.
					string staticData = Path.Combine(CGbParas.rootPrjPath, "StaticData");
					foreach (string old in Directory.Exists(staticData) ? Directory.GetFiles(staticData, "ABCF*.HD2") : new string[0])
						File.Delete(old);
					string file = null;
					Func<string, bool> sent = end => Encoding.ASCII.GetString(raw.Received).EndsWith(end);
					// The program keeps the file open while it logs: its length tells when the bytes are in.
					long length = 0;
					Func<string, bool> written = delegate (string path)
					{
						length = new FileInfo(path).Length;
						raw.Write(data);
						return true;
					};
					Func<string, bool> grown = path => new FileInfo(path).Length == length + data.Length;
					Func<string, bool> endsWithData = delegate (string path)
					{
						byte[] b = File.ReadAllBytes(path);
						return b.Skip(b.Length - data.Length).SequenceEqual(data);
					};
					closer.Yes = QSurvey.Properties.Resources.StaticWork_StopFile;
					closer.AnswerOnce = delegate (Form f)
					{
						if (f is FrmStaticGetFile)
							return Steps(f, delegate
							{
								Reflect.Get<TextBox>(f, "txtName").Text = "ABCDEF";
								Reflect.Click(f, "picOK_Click");
								return true;
							});
						if (!(f is FrmStaticWork)) return false;
						TextBox name = Reflect.Get<TextBox>(f, "txtFileName");
						return Steps(f,
							() => Reflect.Get<bool>(f, "m_SolutionType") && Reflect.Get<int>(f, "m_Year") == 2024,
							() => Reflect.Click(f, "btnNewStatic_Click") == null && name.Text != "",
							delegate
							{
								file = name.Text;
								Reflect.Get<TextBox>(f, "txtAnte").Text = "1.5";
								Reflect.Get<ComboBox>(f, "cboInter").Text = "1";
								Reflect.Get<ComboBox>(f, "cboAngle").Text = "10";
								Reflect.Click(f, "btnOK_Click");
								return true;
							},
							() => sent("$JBIN,96,1,PORTB\r\n"),
							() => written(file),
							() => grown(file),
							() => Reflect.Click(f, "btnOK_Click") == null,
							() => sent("$JBIN,96,0,PORTB\r\n"),
							() => Reflect.Click(f, "picClose_Click") == null);
					};
					Reflect.Click(main, "btnStatic_Click");
					Check();
					// <the name's first three letters and its last><day of year><first free suffix>.HD2
					Assert.Equal("ABCF0610.HD2", Path.GetFileName(file.Replace('\\', '/')));
					Assert.True(endsWithData(file));
					string head = Encoding.ASCII.GetString(File.ReadAllBytes(file));
					Assert.StartsWith("[CZH_Gps_Static_File]", head);
					Assert.Contains("DAT=2024/03/01", head);
					Assert.Equal("[HDV9SS]", head.Substring(160, 8));
					Assert.Equal("XZH", head.Substring(179, 3));
					Assert.Equal(new string('\xFF', 411), Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(file)).Substring(head.Length - data.Length - 411, 411));

					// Post-processed work: once the project is open, the raw data goes to Project/PostDiffData.
					int start = raw.Received.Length;
					closer.Yes = QSurvey.Properties.Resources.DiffWork_Exit;
					closer.AnswerOnce = delegate (Form f)
					{
						if (!(f is FrmDiffWork)) return false;
						return Steps(f,
							() => Reflect.Call(f, "menuFile_New_Click", f, EventArgs.Empty) == null,
							// The header is written on a receiver time message; the data is taken once it is done (m_writeHead).
							() => File.Exists(CGbParas.m_postStaticPath) && sent("$JBIN,96,1,PORTB\r\n") && raw.Received.Length > start && Reflect.Get<bool>(f, "m_writeHead"),
							() => written(CGbParas.m_postStaticPath),
							() => grown(CGbParas.m_postStaticPath),
							() => Reflect.Click(f, "picClose_Click") == null);
					};
					Reflect.Click(main, "btnPost_Click");
					Check();
					Assert.True(PtyDevice.Wait(() => sent("$JBIN,96,0,PORTB\r\n"), 3000));
					Assert.True(endsWithData(CGbParas.m_postStaticPath));
					File.Delete(file);
					File.Delete(CGbParas.m_postStaticPath);
				}
			}, GpsCommon.QType.Q5B);
		}

		[Fact]
		public void StaticHeaderKeepsItsOffsetsWhenItsTextRunsPast70Bytes()
		{
			// A CZH800F file's text lines and date run past offset 70: the binary block still starts there.
			CGbParas.m_QType = GpsCommon.QType.CZH800F;
			string path = Path.Combine(PtyDevice.TempDir(), "CZH.HD2");
			FrmStaticWork f = new FrmStaticWork();
			Reflect.Set(f, "m_Path", path);
			Reflect.Set(f, "m_AntennaHeight", "1.5");
			Reflect.Call(f, "WriteBinDataHead");
			Reflect.Click(f, "picClose_Click");
			string head = Encoding.ASCII.GetString(File.ReadAllBytes(path));
			Assert.Equal("[HD8300]", head.Substring(160, 8));
			Assert.Equal("XZH", head.Substring(179, 3));
		}

		[Fact]
		public void CameraTakesAPhotoStampedWithThePositionBrowsesAndDeletesItAndRecordsAndPlaysSoundNotesAndMusic()
		{
			WithReceiver("--quality 4 --time 2024-03-01T08:00:00", delegate (string dir, ModalCloser closer)
			{
				FrmDiffWork work = new FrmDiffWork();
				work.Show();
				string[] photos = null, notes = null;
				string music = null;
				closer.Yes = QSurvey.Properties.Resources.Picture_Delete;
				closer.AnswerOnce = delegate (Form f)
				{
					if (f is FrmTools) return Steps(f, () => Reflect.Click(f, "button_Amusement_Click_1") == null, () => Reflect.Click(f, "picClose_Click") == null);
					if (f is FrmAmusement)
						return Steps(f, () => Reflect.Click(f, "button_Photo_Click") == null, () => Reflect.Click(f, "button_Music_Click") == null,
							() => Reflect.Click(f, "picClose_Click_1") == null || true);
					if (f is FrmMusic)
					{
						TextBox name = Reflect.Get<TextBox>(f, "txtName");
						ListBox listed = Reflect.Get<ListBox>(f, "lstFiles");
						return Steps(f,
							delegate { name.Text = "note" + Guid.NewGuid().ToString("N").Substring(0, 6); music = Path.Combine(Reflect.Get<string>(f, "AudioPath"), name.Text + ".wav"); return Reflect.Click(f, "btnRecord_Click") == null; },
							() => Reflect.Click(f, "btnPause_Click") == null && Reflect.Click(f, "btnPause_Click") == null,
							() => Reflect.Click(f, "btnRecord_Click") == null && listed.Items.Contains(Path.GetFileName(music)),
							delegate { listed.SelectedItem = Path.GetFileName(music); return Reflect.Click(f, "btnPlay_Click") == null; },
							() => Reflect.Click(f, "btnStop_Click") == null && Reflect.Click(f, "picClose_Click") == null);
					}
					if (!(f is FrmCamera)) return false;
					ComboBox type = Reflect.Get<ComboBox>(f, "comboBox1");
					Label state = Reflect.Get<Label>(f, "label_State");
					List<string> files = Reflect.Get<List<string>>(f, "m_Files");
					List<string> audio = Reflect.Get<List<string>>(f, "m_AudioFiles");
					int had = files.Count;
					return Steps(f,
						() => Reflect.Get<double>(f, "m_B") != 0 && CGbParas.LocalDateTime.Year == 2024,
						// Two shots: the second restarts the preview first.
						() => Reflect.Click(f, "button_Shoot_Click") == null && files.Count == had + 1,
						// The next shot comes a receiver second later.
						() => !files[had].EndsWith(CGbParas.LocalDateTime.ToString("_MMddHHmmss") + ".jpg"),
						() => Reflect.Click(f, "button_Shoot_Click") == null && Reflect.Click(f, "button_Shoot_Click") == null,
						delegate { photos = files.ToArray(); return true; },
						() => Reflect.Click(f, "pictureBox_Last_Click") == null && state.Text == QSurvey.Properties.Resources.Photo_Last,
						() => Reflect.Click(f, "pictureBox_Delete_Click") == null && files.Count == photos.Length - 1,
						delegate { type.Text = QSurvey.Properties.Resources.FileType_Sound; return Reflect.Click(f, "btnRecord_Click") == null; },
						() => Reflect.Click(f, "btnPause_Click") == null && state.Text == QSurvey.Properties.Resources.MusicStatus_Pause,
						() => Reflect.Click(f, "btnPause_Click") == null && Reflect.Click(f, "btnRecord_Click") == null,
						delegate { notes = audio.ToArray(); return Reflect.Click(f, "btnPlay_Click") == null; },
						() => Reflect.Get<Button>(f, "btnPlay").Text == QSurvey.Properties.Resources.Music_Stop && Reflect.Click(f, "btnPlay_Click") == null,
						() => Reflect.Click(f, "button_Exit_Click") == null);
				};
				Reflect.Click(work, "menuTool_Click");
				Check();
				// Each photo is named by the receiver's time, given as local time.
				string hour = new DateTime(2024, 3, 1, 8, 0, 0, DateTimeKind.Utc).ToLocalTime().ToString("_MMddHH");
				Assert.All(photos.Skip(photos.Length - 2), p => Assert.Matches(hour + @"\d{4}\.jpg$", p));
				Assert.NotEqual(photos[photos.Length - 2], photos[photos.Length - 1]);
				// The last photo was deleted; the one before it carries the position as EXIF GPS tags (the culture is not en-US).
				Assert.False(File.Exists(photos[photos.Length - 1]));
				using (System.Drawing.Image photo = System.Drawing.Image.FromFile(photos[photos.Length - 2]))
				{
					Assert.Equal("N", Encoding.ASCII.GetString(photo.GetPropertyItem(0x0001).Value).TrimEnd('\0'));
					byte[] lat = photo.GetPropertyItem(0x0002).Value;
					Assert.Equal(3000u, BitConverter.ToUInt32(lat, 0));
					Assert.Equal(3000u, BitConverter.ToUInt32(lat, 8));
					Assert.Equal("E", Encoding.ASCII.GetString(photo.GetPropertyItem(0x0003).Value).TrimEnd('\0'));
				}
				Assert.True(new FileInfo(notes[notes.Length - 1]).Length > 44);
				Assert.True(new FileInfo(music).Length > 44);
				foreach (string file in photos.Concat(notes).Concat(new[] { music }))
					File.Delete(file);
				Reflect.Click(work, "picClose_Click");
			});
		}

		[Fact]
		public void ToolsMenuOpensEachToolAndItsUpdaterStartsQxGLAndEndsTheProgram()
		{
			string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QxGL.log");
			File.Delete(log);
			WithReceiver("", delegate (string dir, ModalCloser closer)
			{
				FrmDiffWork work = new FrmDiffWork();
				work.Show();
				string[] tools = { "btnSerial_Click", "btnDic_Click", "button_ParCal_Click", "btnPointCheck_Click", "btnRangeFinder_Click",
					"btnUpload_Click", "btnDownLoad_Click", "btnUpdate_Click" };
				closer.AnswerOnce = f => f is FrmTools && Steps(f, tools.Select(t => (Func<bool>)(() => Reflect.Click(f, t) == null)).ToArray());
				Reflect.Click(work, "menuTool_Click");
				Check();
				foreach (string form in new[] { "FrmSerialTool", "FrmShowDic", "FrmParameterCalculate", "FrmPointCheck", "FrmBlueTooth", "FrmUpload", "FrmDownLoadFiles" })
					Assert.True(closer.Saw(form) > 0, form + " did not open; seen: " + string.Join(" | ", closer.Seen));
				// The updater runs beside the program, which ends.
				Assert.True(PtyDevice.Wait(() => File.Exists(log) && File.ReadAllText(log).Contains("QxGL started"), 10000), "QxGL did not start");
				Assert.False(work.Visible);
				MessageBoxes.Settle();
			});
			File.Delete(log);
		}

		[Fact]
		public void CompassBarometerAndThermometerShowTheChipsReadings()
		{
			Environment.SetEnvironmentVariable("SHC9003", "0,1001.3,23.5");
			Compass.CPressure pressure = null;
			Compass.CTemperature temperature = null;
			try
			{
				Assert.True((bool)Reflect.Call(typeof(FrmMainForm).Assembly.GetType("QSurvey.BlueToothApi"), "IsGetCompass"));
				using (Form host = new Form())
				{
					Compass.CCompass compass = new Compass.CCompass();
					int heading = -1;
					compass.OnDirectionChange += d => heading = d;
					pressure = new Compass.CPressure();
					temperature = new Compass.CTemperature();
					host.Controls.AddRange(new Control[] { compass, pressure, temperature });
					host.Show();
					// The handheld turns to the east.
					Environment.SetEnvironmentVariable("SHC9003", "90,1001.3,23.5");
					Assert.True(PtyDevice.Wait(() => heading == 90, 5000));
					Assert.True(PtyDevice.Wait(() => Reflect.Get<TextBox>(pressure, "txtPressure").Text == "1001.30 hPa", 5000));
					// The barometric height of 1001.3 hPa in the standard atmosphere.
					Assert.Equal("100.0 m", Reflect.Get<TextBox>(pressure, "txtHeight").Text);
					// The widget takes 7 °C off the chip's reading.
					Assert.True(PtyDevice.Wait(() => Reflect.Get<TextBox>(temperature, "txtTemperature").Text == "16.5", 5000));
					// While calibrating the chip gives no heading; the widget keeps the last one.
					Assert.True(compass.StartCompassAdjMode());
					Environment.SetEnvironmentVariable("SHC9003", "180,1001.3,23.5");
					PtyDevice.Wait(() => false, 1200);
					Assert.Equal(90, heading);
					Assert.True(compass.StopCompassAdjMode());
					Assert.True(PtyDevice.Wait(() => heading == 180, 5000));
					compass.Stop();
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("SHC9003", null);
				if (pressure != null) pressure.Dispose();
				if (temperature != null) temperature.Dispose();
			}
		}

		[Fact]
		public void StaticSurveyAndGgaLogRefuseToStartWithoutWhatTheyNeed()
		{
			// The closer also drops the screen's receiver subscriptions at the end.
			using (ModalCloser closer = new ModalCloser())
			using (FrmStaticWork work = new FrmStaticWork())
			{
				// No receiver date yet: no file name can be made.
				Reflect.Click(work, "btnNewStatic_Click");
				// Empty fields, then all filled but no solution better than single: nothing starts.
				Label state = Reflect.Get<Label>(work, "label_FileState");
				Reflect.Click(work, "btnOK_Click");
				Assert.Equal(QSurvey.Properties.Resources.StaticWork_SetEmpty, state.Text);
				Reflect.Get<TextBox>(work, "txtFileName").Text = "x.HD2";
				Reflect.Get<TextBox>(work, "txtAnte").Text = "1.5";
				Reflect.Get<ComboBox>(work, "cboInter").Text = "1";
				Reflect.Get<ComboBox>(work, "cboAngle").Text = "10";
				Reflect.Click(work, "btnOK_Click");
				Assert.Equal(QSurvey.Properties.Resources.StaticWork_Init, state.Text);
				Assert.False(Reflect.Get<bool>(work, "m_StartCollect"));
				// Stopping what never started says so.
				Reflect.Click(work, "btnCancel_Click");
				Assert.Equal(new[] { "MessageBoxForm: " + QSurvey.Properties.Resources.StaticWork_Uncomplete,
					"MessageBoxForm: " + QSurvey.Properties.Resources.StaticWork_StopFileAlready }, closer.Seen);
			}
			using (FrmGGAtxt gga = new FrmGGAtxt())
			{
				Assert.Equal(new[] { QSurvey.Properties.Resources.ShowDic_EmptyName }, MessageBoxes.Closed(() => Reflect.Click(gga, "picOK_Click")));
				Assert.Equal("", gga.ggaPath);
			}
		}
	}
}
