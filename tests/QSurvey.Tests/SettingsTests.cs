using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GpsCommon;
using Xunit;

namespace QSurvey.Tests
{
	/// <summary>
	/// 005's settings: the settings hub (FrmSetPara) and its dialogs, the receiver's setup
	/// (FrmAppSet, FrmQTypeSet) and the coordinate system from the work screen.
	/// </summary>
	public class SettingsTests : FreshStart
	{
		/// <summary>
		/// Works the modal windows the code opens as a user would, in the given order: each step runs
		/// once on the first shown window of its type (after the tick, so that it may open another
		/// dialog). A message box is noted and answered with its first button when its text is one
		/// of Yes, its second when one of No, else its last (OK or Cancel). A step's exception is
		/// noted and closes its window, as does a window left six seconds without a step.
		/// </summary>
		sealed class Steps : IDisposable
		{
			/// <summary>
			/// Texts of the message boxes seen, in order, together with step exception texts and
			/// "stuck" notes; tests assert on this list after the modal chain returns.
			/// </summary>
			public readonly List<string> Boxes = new List<string>();
			/// <summary>
			/// A text found in both lists gets the first button, because Yes is checked before No.
			/// </summary>
			public readonly List<string> Yes = new List<string>(), No = new List<string>();
			/// <summary>
			/// Only the head of the queue is ever matched, so steps must be queued in the order
			/// their windows open.
			/// </summary>
			readonly Queue<KeyValuePair<string, Action<Form>>> steps = new Queue<KeyValuePair<string, Action<Form>>>();
			/// <summary>
			/// A Windows Forms timer, so its ticks run on the UI thread and keep arriving inside
			/// the nested message loop of each ShowDialog.
			/// </summary>
			readonly Timer timer = new Timer { Interval = 150 };
			/// <summary>
			/// Set while a step is posted but has not yet run, so that later ticks neither start a
			/// second step nor answer a box in the meantime.
			/// </summary>
			bool pending;
			/// <summary>
			/// Last unmatched window seen; idle counts the ticks it has stayed on top.
			/// </summary>
			Form last;
			int idle;

			public Steps()
			{
				timer.Tick += delegate
				{
					// The topmost modal is taken as the last matching entry of OpenForms; windows
					// without a handle are passed over, since BeginInvoke below needs one.
					Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && f.IsHandleCreated);
					if (top == null || pending) return;
					// Message boxes are recognised by their form's type name, and their text is
					// read through Reflect; they are answered without using a queued step.
					if (top.GetType().Name == "MessageBoxForm")
					{
						string text = Reflect.Get<string>(top, "msgbox_text");
						Boxes.Add(text);
						// Buttons are ordered left to right, so buttons[1] is the second one
						// shown.
						Button[] buttons = top.Controls.OfType<Button>().Where(b => b.Visible).OrderBy(b => b.Left).ToArray();
						(Yes.Contains(text) ? buttons.First() : No.Contains(text) ? buttons[1] : buttons.Last()).PerformClick();
					}
					else if (steps.Count == 0 || steps.Peek().Key != top.GetType().Name)
					{
						// The idle count restarts whenever a different window comes to the top.
						idle = (top == last) ? idle + 1 : 0;
						last = top;
						// After 41 ticks on one window, about six seconds at 150 ms, it is closed
						// and noted so that the test is not left hanging in ShowDialog.
						if (idle > 40)
						{
							Boxes.Add("stuck: " + top.GetType().Name);
							top.Close();
						}
					}
					else
					{
						// The step is dequeued now but runs through BeginInvoke after this tick
						// returns, so a step that opens another dialog runs that dialog's loop
						// outside the tick handler.
						Action<Form> step = steps.Dequeue().Value;
						idle = 0;
						pending = true;
						top.BeginInvoke((MethodInvoker)delegate
						{
							// Cleared before the step runs, because a step that opens a dialog
							// only returns once that dialog closes.
							pending = false;
							// Closing the window lets the code under test carry on; the exception
							// text reaches the test through Boxes.
							try { step(top); }
							catch (Exception e) { Boxes.Add(e.ToString()); top.Close(); }
						});
					}
				};
				// Steps may still be queued after this, because the queue is only read on ticks.
				timer.Start();
			}

			/// <summary>
			/// Returns this so that steps can be chained in opening order.
			/// </summary>
			public Steps On(string type, Action<Form> step)
			{
				steps.Enqueue(new KeyValuePair<string, Action<Form>>(type, step));
				return this;
			}

			/// <summary>
			/// Zero after the triggering call means every expected window appeared and got its
			/// step.
			/// </summary>
			public int Left
			{
				get { return steps.Count; }
			}

			/// <summary>
			/// Stops the ticks so that windows opened later are not answered from this queue.
			/// </summary>
			public void Dispose()
			{
				timer.Stop();
				timer.Dispose();
			}
		}

		/// <summary>
		/// Sets a named control's Text directly, used alike for text boxes and combo boxes.
		/// </summary>
		static void Type(Form form, string box, string text)
		{
			Reflect.Get<Control>(form, box).Text = text;
		}

		/// <summary>
		/// Works through each dialog of the hub, then checks the road values, the commands sent,
		/// the track path, and every saved value after a new main form reloads them.
		/// </summary>
		[Fact]
		public void SettingsHubOpensEachDialogSavesSetDataSendsCutoffAndAgeAndKeepsThemAfterARestart()
		{
			string dir = PtyDevice.TempDir();
			string cwd = Directory.GetCurrentDirectory();
			// Backslashes become slashes so that the File calls below resolve the settings path.
			string setData = new SetData().m_Path.Replace('\\', '/');
			// Both settings files are kept as bytes and written back or deleted in finally.
			byte[] kept = File.Exists(setData) ? File.ReadAllBytes(setData) : null;
			byte[] keptGps = File.Exists(GpsOperate.SetPath) ? File.ReadAllBytes(GpsOperate.SetPath) : null;
			string trackPath = CGbParas.m_strTrackSavePath, roverPath = GISRoverGPS.GPSSavePath;
			File.Delete(GpsOperate.SetPath);
			// From here on, relative paths, including the COM3 device, resolve in the temporary
			// directory.
			Directory.SetCurrentDirectory(dir);
			try
			{
				using (PtyDevice receiver = new PtyDevice(Path.Combine(dir, "COM3")))
				using (Steps steps = new Steps())
				{
					// Built only for what its constructor does; the instance is not kept.
					new FrmMainForm();
					FrmDiffWork work = OpenProject();
					// Cleared so that the asserts below show the line stake dialog created the
					// road.
					CGbParas.road = null;
					steps.On("FrmSetPara", f => { Assert.True(Reflect.Get<Button>(f, "btnGPSTracker").Enabled); Reflect.Click(f, "btnGps_Click"); })
						.On("FrmGpsSet", f => { Type(f, "txtAnteH", "1.85"); Type(f, "cboCutoff", "15"); Type(f, "txtAge", "30"); Reflect.Click(f, "picOK_Click"); })
						// (enabled only for the receiver settings the code lists)
						.On("FrmSetPara", f => Reflect.Click(f, "btnDiff_Click"))
						.On("FrmSBASSet", f => Reflect.Click(f, "picOK_Click"))
						.On("FrmSetPara", f => Reflect.Click(f, "btnSelect_Click"))
						.On("FrmSelectSet", f => { Reflect.Get<CheckBox>(f, "chkLine").Checked = false; Reflect.Click(f, "picOK_Click"); })
						.On("FrmSetPara", f => Reflect.Click(f, "btnCapture_Click"))
						.On("FrmCaptureSet", f => { Type(f, "txtHdop", "3.5"); Reflect.Click(f, "picOK_Click"); })
						.On("FrmSetPara", f => Reflect.Click(f, "btnDetail_Click"))
						.On("FrmSetDetails", f => { Type(f, "txtPreName", "P"); Reflect.Click(f, "picOK_Click"); })
						.On("FrmSetPara", f => Reflect.Click(f, "btnStake_Click"))
						.On("FrmSetStake", f => { Type(f, "txtPre", "0.5"); Reflect.Click(f, "picOK_Click"); })
						.On("FrmSetPara", f => Reflect.Click(f, "btnLineStk_Click"))
						.On("FrmLineStake", f => { Reflect.Get<RadioButton>(f, "rbPtnAzi").Checked = true; Type(f, "tbAzi", "0.75"); Type(f, "textBoxL0", "12.5"); Reflect.Click(f, "picOK_Click"); })
						.On("FrmSetPara", f => Reflect.Click(f, "btnGPSTracker_Click"))
						.On("FrmGPSTracker", f => { Type(f, "txtPath", Path.Combine(dir, "track.dat")); Reflect.Click(f, "btnTrack_Click"); })
						.On("FrmSetPara", f => Reflect.Click(f, "picOK_Click"));
					// Only bytes received after this point are searched, so earlier traffic is
					// ignored.
					int start = receiver.Received.Length;
					// Returns only after the whole chain of modal windows has closed, while the
					// Steps timer works through them.
					Reflect.Click(work, "menuSetup_Click");
					Assert.Equal(0, steps.Left);
					Assert.Equal(12.5, CGbParas.road.L0);
					Assert.Equal(0.75, CGbParas.road.aA);
					string sent = null;
					// Keeps decoding the new bytes for up to 3000 ms until the age command
					// appears; sent holds the last decoding and doubles as the failure message.
					Assert.True(PtyDevice.Wait(() => (sent = Encoding.ASCII.GetString(receiver.Received.Skip(start).ToArray())).Contains("beaconcut powerup 30\r\n"), 3000), sent);
					Assert.Contains("beaconcutoff delay=15\r\n", sent);
					Assert.Equal(Path.Combine(dir, "track.dat"), CGbParas.m_strTrackSavePath);
					Close(steps, work);
					GpsOperate.Instance.CloseGPS();

					// A fresh SetData and a new main form reload the saved settings, which shows
					// they outlived the closed work screen.
					CGbParas.sdata = new SetData();
					new FrmMainForm();
					GpsOperate.Instance.CloseGPS();
					SetData s = CGbParas.sdata;
					// Boxed values compare with Equals, so the literals must match the field
					// types: float for height, age and stake precision, int for cutoff, double for
					// hdop and m_S, which holds the 12.5 typed as L0.
					Assert.Equal(new object[] { 1.85f, 15, 30f, false, 3.5, "P", 0.5f, 12.5 },
						new object[] { s.m_AnteH, s.m_Cutoff, s.m_Age, s.m_sltLine, s.m_hdop, s.m_DtlPreName, s.m_stakePre, s.m_S });
					// Any step exception or stuck window recorded along the way fails the test
					// here.
					Assert.DoesNotContain(steps.Boxes, b => b.Contains("Exception") || b.StartsWith("stuck"));
				}
			}
			finally
			{
				// Runs even when an assert fails; the port is closed before the working directory
				// changes back.
				GpsOperate.Instance.CloseGPS();
				Directory.SetCurrentDirectory(cwd);
				if (kept != null) File.WriteAllBytes(setData, kept); else File.Delete(setData);
				if (keptGps != null) File.WriteAllBytes(GpsOperate.SetPath, keptGps);
				CGbParas.sdata = new SetData();
				CGbParas.m_strTrackSavePath = trackPath;
				GISRoverGPS.GPSSavePath = roverPath;
			}
		}

		/// <summary>The work screen of network RTK work with its project opened by the file menu's first item.</summary>
		static FrmDiffWork OpenProject()
		{
			FrmDiffWork work = new FrmDiffWork();
			// Set before Show, then DoEvents lets the form finish showing before the new-file
			// handler runs.
			work.m_RealDiff = true;
			work.Show();
			Application.DoEvents();
			Reflect.Call(work, "menuFile_New_Click", work, EventArgs.Empty);
			return work;
		}

		/// <summary>Closes the project again and the work screen with its own buttons.</summary>
		static void Close(Steps steps, FrmDiffWork work)
		{
			// The exit question is answered Yes whenever it appears while the project and the
			// screen close.
			steps.Yes.Add(QSurvey.Properties.Resources.DiffWork_Exit);
			Reflect.Call(work, "menuFile_New_Click", work, EventArgs.Empty);
			Reflect.Click(work, "picClose_Click");
			GpsOperate.Instance.CloseGPS();
		}

		static void SevenParameters(Form f, string dx)
		{
			// Fills every box with zero except Dx, then confirms.
			foreach (string box in new string[] { "txtDx", "txtDy", "txtDz", "txtRx", "txtRy", "txtRz", "txtScale" })
				Type(f, box, box == "txtDx" ? dx : "0");
			Reflect.Click(f, "picOK_Click");
		}

		[Fact]
		public void CoordinateSystemIsShownFromTheWorkScreenAndAChangedOneIsSavedOverTheProjectsOrUnderANewName()
		{
			using (Steps steps = new Steps())
			{
				new FrmMainForm();
				FrmDiffWork work = OpenProject();
				// The project's coordinate file name without its extension names its copy in the
				// library; that copy is kept and written back in finally.
				string library = CoordSetCE.CoordSetCE.DamPath(Path.GetFileNameWithoutExtension(CGbParas.m_damPath));
				string renamed = CoordSetCE.CoordSetCE.DamPath("Renamed16");
				byte[] kept = File.ReadAllBytes(library);
				try
				{
					// Shown read-only from the work screen, then taken as the project's.
					steps.On("FrmCoorSystem", f => { Assert.False(Reflect.Get<Button>(f, "btnSave").Visible); Reflect.Click(f, "picClose_Click"); });
					// Cleared first, so that the assert below shows the menu handler set it.
					Reflect.Set(work, "getCoordParas", false);
					Reflect.Click(work, "menu_Coord_Click");
					Assert.True(Reflect.Get<bool>(work, "getCoordParas"));

					// A detail file with one point, whose grid coordinates follow the new system.
					steps.Yes.Add(QSurvey.Properties.Resources.DtlFile_SameDtl);
					steps.On("FrmDltFile", f => { Reflect.Get<RadioButton>(f, "rdoNew").Checked = true; Type(f, "txtNew", "coord16"); Reflect.Click(f, "picOK_Click"); });
					Reflect.Click(work, "menuDetails_Click");
					// On failure, the message lists the boxes seen.
					Assert.True(Reflect.Get<MenuItem>(work, "menuDetails").Checked, string.Join(" | ", steps.Boxes));
					CDwDtl point = new CDwDtl { dtlB = 0.5, dtlL = -1.4, dtlH = 10, ptName = "p16", ptNote = "", dtlTime = "", solType = "" };
					// The point is added straight to the layer's list, with its grid coordinates
					// still unset.
					Reflect.Get<CDtlLtr>(work, "m_dtlLyr").m_dwDtl.Add(point);

					// Yes: the changed system replaces the project's, the detail points are recomputed.
					steps.Yes.Add(QSurvey.Properties.Resources.DiffWork_AlterPrj);
					// With both questions answered Yes, the project file must equal the library
					// copy and the point must be recomputed.
					steps.Yes.Add(QSurvey.Properties.Resources.DiffWork_AlterDtl);
					steps.On("FrmTools", f => Reflect.Click(f, "button_ParCal_Click"))
						.On("FrmParameterCalculate", f => SevenParameters(f, "100"))
						.On("FrmTools", f => Reflect.Click(f, "picClose_Click"));
					Reflect.Click(work, "menuTool_Click");
					Assert.Equal(0, steps.Left);
					Assert.Equal(100, CGbParas.m_TempPar.Dx);
					Assert.Equal(File.ReadAllText(library), File.ReadAllText(CGbParas.m_damPath));
					double x = 0, y = 0, h = 0;
					// The expected grid values come from the library's own conversion with the new
					// parameters and are compared to six decimal places.
					QUADATIA.CoordLib.Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, 0.5, -1.4, 10, ref x, ref y, ref h);
					Assert.Equal(x, point.dtlx, 6);
					Assert.Equal(y, point.dtly, 6);
					Assert.Contains("p16", File.ReadAllText(CGbParas.m_dtlFile.Replace('\\', '/')));

					// No: the project keeps its system under a new name, in the project and the library.
					steps.Yes.Clear();
					steps.No.Add(QSurvey.Properties.Resources.DiffWork_AlterPrj);
					steps.On("FrmTools", f => Reflect.Click(f, "button_ParCal_Click"))
						.On("FrmParameterCalculate", f => SevenParameters(f, "200"))
						.On("FrmTools", f => Reflect.Click(f, "picClose_Click"))
						.On("FrmReNewCoordFileName", f => { Type(f, "txtNewCoord", "Renamed16"); Reflect.Click(f, "picOK_Click"); });
					Reflect.Click(work, "menuTool_Click");
					Assert.Equal(0, steps.Left);
					// The project moves to Renamed16.dam and keeps Dx 100, while the library file
					// under the old name takes Dx 200; spaces are removed so that "Dx = 200" also
					// matches.
					Assert.Equal("Renamed16.dam", Path.GetFileName(CGbParas.m_damPath.Replace('\\', '/')));
					Assert.Equal(File.ReadAllText(renamed), File.ReadAllText(CGbParas.m_damPath));
					Assert.Equal(100, CGbParas.m_TempPar.Dx);
					Assert.Contains("Dx=200", File.ReadAllText(library).Replace(" ", ""));
				}
				finally
				{
					// Restores the library copy and removes the files this test created before
					// closing the screen.
					File.WriteAllBytes(library, kept);
					File.Delete(renamed);
					File.Delete(CGbParas.m_dtlFile.Replace('\\', '/'));
					if (File.Exists(CGbParas.m_damPath)) File.Delete(CGbParas.m_damPath);
					Close(steps, work);
				}
			}
		}

		[Fact]
		public void ReceiverModelIsChosenFromThePresetsAndTheAppModeIsReadAndSetOverItsPort()
		{
			string dir = PtyDevice.TempDir();
			string cwd = Directory.GetCurrentDirectory();
			byte[] kept = File.Exists(GpsOperate.SetPath) ? File.ReadAllBytes(GpsOperate.SetPath) : null;
			QType qType = CGbParas.m_QType;
			Directory.SetCurrentDirectory(dir);
			try
			{
				using (new StandIn(Path.Combine(dir, "COM3"), "stubs/receiver/nmea_receiver.py", "--lat 30.5 --lon 114.5 --record " + Path.Combine(dir, "gps.log")))
				using (new StandIn(Path.Combine(dir, "COM1"), "stubs/receiver/nmea_receiver.py", "--lat 30.5 --lon 114.5 --epochs 1 --app GIS,RTK --record " + Path.Combine(dir, "app.log")))
				using (Steps steps = new Steps())
				{
					// The settings' receiver button: the QS2008 on its board's port, from the preset lists.
					FrmMainForm main = new FrmMainForm();
					steps.On("FrmSetPara", f => Reflect.Click(f, "btnQTypeSet_Click"))
						.On("FrmQTypeSet", f =>
						{
							Assert.Contains("QS2008", Reflect.Get<ComboBox>(f, "cboQType").Items.Cast<string>());
							Assert.Contains("Csi", Reflect.Get<ComboBox>(f, "cboOEM_Type").Items.Cast<string>());
							Type(f, "cboQType", "QS2008");
							Type(f, "cboQUADATIA_Type", "Q3Q5");
							Type(f, "cboCommType", "Serial");
							Type(f, "cboOEM_Type", "Csi");
							Type(f, "cboPort", "COM3");
							Reflect.Click(f, "picOK_Click");
						})
						.On("FrmSetPara", f => Reflect.Click(f, "picCancel_Click"));
					Reflect.Click(main, "btnOption_Click");
					// The boxes seen are shown if the model was refused.
					Assert.True(QType.QS2008 == CGbParas.m_QType, string.Join(" | ", steps.Boxes));
					Assert.True(GpsOperate.Instance.Gps.IsConnected);

					// The tools' app mode: read, set to the other and read again.
					FrmDiffWork work = new FrmDiffWork();
					work.Show();
					string app = null;
					steps.On("FrmTools", f => { Assert.True(Reflect.Get<Button>(f, "btnApp").Enabled); Reflect.Click(f, "btnApp_Click"); })
						.On("FrmAppSet", f =>
						{
							Label mode = Reflect.Get<Label>(f, "labApp");
							Reflect.Click(f, "btnGetApp_Click");
							// The mode arrives asynchronously, so the label is polled for up to
							// 5000 ms.
							Assert.True(PtyDevice.Wait(() => mode.Text == "GIS", 5000), mode.Text);
							Type(f, "cboApp1", "RTK");
							Reflect.Click(f, "btnSetApp_Click");
							Reflect.Click(f, "btnGetApp_Click");
							Assert.True(PtyDevice.Wait(() => mode.Text == "RTK", 5000), mode.Text);
							app = mode.Text;
							Reflect.Click(f, "picClose_Click");
						})
						.On("FrmTools", f => Reflect.Click(f, "picClose_Click"));
					Reflect.Click(work, "menuTool_Click");
					Assert.Equal(0, steps.Left);
					Assert.True(app == "RTK", string.Join(" | ", steps.Boxes));
					// The set command reaches COM1, while the QS2008 port gets its own command in
					// gps.log.
					Assert.Contains("$#AMODEW,RTK,0*32\r\n", File.ReadAllText(Path.Combine(dir, "app.log")));
					Assert.Contains("$PQWM3,FF*54\r\n", File.ReadAllText(Path.Combine(dir, "gps.log")));
					Assert.True(GpsOperate.Instance.Gps.IsConnected);
					Reflect.Click(work, "picClose_Click");
					Assert.DoesNotContain(steps.Boxes, b => b.Contains("Exception") || b.StartsWith("stuck"));
				}
			}
			finally
			{
				GpsOperate.Instance.CloseGPS();
				Directory.SetCurrentDirectory(cwd);
				if (kept != null) File.WriteAllBytes(GpsOperate.SetPath, kept); else File.Delete(GpsOperate.SetPath);
				// Both type fields go back to the model read at the start.
				CGbParas.m_QType = CGbParas.ShowQType = qType;
			}
		}

		[Fact]
		public void SettingsRefuseWhatTheirChecksRefuseAndCancelKeepsWhatWasSaved()
		{
			string setData = new SetData().m_Path.Replace('\\', '/');
			byte[] kept = File.Exists(setData) ? File.ReadAllBytes(setData) : null;
			byte[] keptGps = File.Exists(GpsOperate.SetPath) ? File.ReadAllBytes(GpsOperate.SetPath) : null;
			using (Steps steps = new Steps())
			{
				FrmMainForm main = new FrmMainForm();
				// Cleared after the main form opens, so that only boxes raised by the steps below
				// count.
				steps.Boxes.Clear();
				// A height that is no number and a third SBAS satellite are refused; Cancel saves nothing.
				steps.On("FrmSetPara", f => Reflect.Click(f, "btnGps_Click"))
					.On("FrmGpsSet", f => { Type(f, "txtAnteH", "1.8m"); Reflect.Click(f, "picOK_Click"); Assert.Equal(DialogResult.None, f.DialogResult); Reflect.Click(f, "picClose_Click"); })
					.On("FrmSetPara", f => Reflect.Click(f, "btnDiff_Click"))
					.On("FrmSBASSet", f =>
					{
						Reflect.Get<ComboBox>(f, "cboSBASMode").SelectedIndex = 1;
						ListView satellites = Reflect.Get<ListView>(f, "listView1");
						// A third checked satellite is what draws the SBASSet_Two box.
						for (int i = 0; i < 3; i++) satellites.Items[i].Checked = true;
						Reflect.Click(f, "picClose_Click");
					})
					.On("FrmSetPara", f => Reflect.Click(f, "btnQTypeSet_Click"))
					.On("FrmQTypeSet", f => { Type(f, "cboQType", "NoSuchReceiver"); Reflect.Click(f, "picOK_Click"); })
					.On("FrmSetPara", f => Reflect.Click(f, "picCancel_Click"));
				Reflect.Click(main, "btnOption_Click");
				Assert.Equal(0, steps.Left);
				// The order is fixed: the height refusal, the SBAS refusal, then the box naming
				// the unknown model, with no others.
				Assert.Equal(new string[] { QSurvey.Properties.Resources.PJPtDisAng_Paras, QSurvey.Properties.Resources.SBASSet_Two },
					steps.Boxes.Take(2).ToArray());
				Assert.Contains("NoSuchReceiver", steps.Boxes[2]);
				Assert.Equal(3, steps.Boxes.Count);
				// Cancel leaves both files exactly as before, absent ones included.
				Assert.Equal(kept, File.Exists(setData) ? File.ReadAllBytes(setData) : null);
				Assert.Equal(keptGps, File.Exists(GpsOperate.SetPath) ? File.ReadAllBytes(GpsOperate.SetPath) : null);

				// Seven parameters left as shown change nothing; one that is no number is refused.
				FrmDiffWork work = OpenProject();
				string library = CoordSetCE.CoordSetCE.DamPath(Path.GetFileNameWithoutExtension(CGbParas.m_damPath));
				string before = File.ReadAllText(library);
				steps.Boxes.Clear();
				// The first window accepts the shown values unchanged; the second has "1OO" with
				// letters, which is refused and leaves DialogResult at None.
				steps.On("FrmTools", f => Reflect.Click(f, "button_ParCal_Click"))
					.On("FrmParameterCalculate", f => Reflect.Click(f, "picOK_Click"))
					.On("FrmTools", f => Reflect.Click(f, "button_ParCal_Click"))
					.On("FrmParameterCalculate", f => { Type(f, "txtDx", "1OO"); Reflect.Click(f, "picOK_Click"); Assert.Equal(DialogResult.None, f.DialogResult); Reflect.Click(f, "picClose_Click"); })
					.On("FrmTools", f => Reflect.Click(f, "picClose_Click"));
				Reflect.Click(work, "menuTool_Click");
				Assert.Equal(0, steps.Left);
				// Only the second window raises a box, and the library file is unchanged.
				Assert.Equal(new string[] { QSurvey.Properties.Resources.GPRS_CheckInputValues }, steps.Boxes.ToArray());
				Assert.Equal(before, File.ReadAllText(library));
				Close(steps, work);
			}
		}
	}
}
