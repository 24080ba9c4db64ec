/*
 * Drives the network-RTK work screen through its private handlers by reflection. ModalCloser
 * answers the dialogs and message boxes each action raises, and StandIn runs a scripted NMEA
 * receiver as COM3 for the tests that need live positions. OpenWork builds the launcher and the
 * work screen and opens a project. Demo, Drag and Pick feed the screen input, and Inked counts
 * pixels in its drawn map image. All tests share the static CGbParas settings, so those that
 * change the track path or the track-query flag put them back in a finally block.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using GpsCommon;
using QUADATIA.CoordLib;
using Xunit;
using ZenroLor;

namespace QSurvey.Tests
{
	/// <summary>
	/// The work screen's own jobs (FrmDiffWork, opened after the launcher as the program does): the
	/// project, the map, the live position, demo mode, the track, the screenshot, the background
	/// raster, an extra vector layer and the backup restore.
	/// </summary>
	public class WorkScreenTests : FreshStart
	{
		/// <summary>
		/// Radians per degree: the screen keeps m_dB and m_dL in radians, so 30.5 * Deg (about
		/// 0.5323) is what a 30.5° latitude must read.
		/// </summary>
		const double Deg = Math.PI / 180;

		/// <summary>
		/// The launcher, then the network-RTK work screen shown with its project opened; in prj when
		/// given (its own dictionary and coordinate system), else in the launcher's default project.
		/// </summary>
		internal static FrmDiffWork OpenWork(string prj = null)
		{
			new FrmMainForm();
			if (prj != null)
			{
				CGbParas.m_workPath = prj;
				// prj ends with "/", so for ".../Road/" the coordinate file keeps its name but
				// moves to ".../Road/Coordinate/<name>".
				CGbParas.m_damPath = Path.Combine(prj + "Coordinate", Path.GetFileName(CGbParas.m_damPath));
				CGbParas.m_dicPath = prj + "Dictionary/Dictionary.xml";
			}
			FrmDiffWork work = new FrmDiffWork();
			work.m_RealDiff = true;
			// Pending messages are processed after Show so the form has finished loading before
			// its menu handler is called.
			work.Show();
			Application.DoEvents();
			// The same handler toggles the project, closing an open one and opening a closed one;
			// fileNum 1 means a project is open.
			Reflect.Call(work, "menuFile_New_Click", work, EventArgs.Empty);
			Assert.Equal((byte)1, Reflect.Get<byte>(work, "fileNum"));
			return work;
		}

		static string NewProject(string name)
		{
			// The trailing "/" is needed because OpenWork builds paths by plain concatenation, as
			// in prj + "Coordinate".
			return Path.Combine(PtyDevice.TempDir(), name) + "/";
		}

		/// <summary>A read-only line layer (.vecf) of one line from (b0, l0) to (b1, l1), in radians.</summary>
		static string LineLayer(string file, double b0, double l0, double b1, double l1)
		{
			XPart part = new XPart();
			part.Points.Add(new XCoord(b0, l0));
			part.Points.Add(new XCoord(b1, l1));
			part.GetMBR();
			XLine line = new XLine();
			line.Parts.Add(part);
			VectorLayer layer = new VectorLayer();
			// The box takes the min and max of each axis, so the two end points may be given in
			// either order; the single text field "Name" is 20 wide and the line's value is
			// "river".
			layer.CreateFile(file, ZenroLor.ShapeType.PolyLine, CoordFileType.ReadOnly, new EdgeBox(Math.Min(b0, b1), Math.Min(l0, l1), Math.Max(b0, b1), Math.Max(l0, l1)),
				new List<string> { "Name" }, new List<FieldType> { FieldType.Text }, new List<int> { 20 });
			layer.XBR_AddEntity(line, new List<string> { "river" }, 1);
			layer.Flush();
			layer.Close();
			return file;
		}

		static void In(string dir, Action body)
		{
			string cwd = Directory.GetCurrentDirectory();
			Directory.SetCurrentDirectory(dir);
			try { body(); }
			finally { Directory.SetCurrentDirectory(cwd); }
		}

		[Fact]
		public void ProjectIsMadeInAFolderNotThereYetClosedAndReopened()
		{
			using (ModalCloser closer = new ModalCloser())
			{
				string prj = NewProject("Road");
				FrmDiffWork work = OpenWork(prj);
				// A new folder gets its layer folder, its coordinate file under Coordinate and a
				// project file named after the folder.
				Assert.True(Directory.Exists(prj + "专题图层"));
				Assert.True(File.Exists(CGbParas.m_damPath));
				Assert.True(File.Exists(prj + "Road.xml"));

				// Answers Yes to the exit prompt, so the next toggle closes the project instead of
				// being cancelled.
				closer.Yes = QSurvey.Properties.Resources.DiffWork_Exit;
				Reflect.Call(work, "menuFile_New_Click", work, EventArgs.Empty);
				Assert.Equal((byte)0, Reflect.Get<byte>(work, "fileNum"));
				Reflect.Call(work, "menuFile_New_Click", work, EventArgs.Empty);
				Assert.Equal((byte)1, Reflect.Get<byte>(work, "fileNum"));
				Reflect.Click(work, "picClose_Click");
				Assert.True(work.IsDisposed || !work.Visible);
			}
		}

		/// <summary>Demo mode from the menu, started at lat N 81.5 W; waits for its first position.</summary>
		static void Demo(FrmDiffWork work, ModalCloser closer, double lat = 30.5)
		{
			// Fills FrmDemoSet and presses OK; any other form is left alone by returning false.
			// The "R" format makes the text parse back to exactly lat, so the wait below can match
			// to 1e-9.
			closer.Answer = delegate (Form f)
			{
				if (!(f is FrmDemoSet)) return false;
				Reflect.Get<TextBox>(f, "txtB").Text = lat.ToString("R");
				Reflect.Get<TextBox>(f, "txtL").Text = "114.5";
				Reflect.Get<TextBox>(f, "txtH").Text = "20";
				Reflect.Click(f, "picOK_Click");
				return true;
			};
			Reflect.Click(work, "menu_Demo_Click");
			// Waits up to 5 s until the screen's latitude equals the demo start in radians.
			Assert.True(PtyDevice.Wait(() => { Application.DoEvents(); return Math.Abs(work.m_dB - lat * Deg) < 1e-9; }, 5000), "no demo position");
		}

		[Fact]
		public void DemoModeGivesPositionsFromTheStartPointAndItsEndReconnectsTheReceiver()
		{
			string dir = PtyDevice.TempDir();
			using (new StandIn(Path.Combine(dir, "COM3"), "stubs/receiver/nmea_receiver.py", "--lat 30.5 --lon 114.5 --height 20 --interval 0.3"))
			using (ModalCloser closer = new ModalCloser())
				In(dir, delegate
				{
					FrmDiffWork work = OpenWork();
					Assert.True(PtyDevice.Wait(() => { Application.DoEvents(); return work.m_dB != 0; }, 10000), "no position from the receiver");
					// 30.50003 differs from the receiver's 30.5, so Demo's wait can pass only on a
					// demo position.
					Demo(work, closer, 30.50003);
					Assert.True(Reflect.Get<MenuItem>(work, "menu_Demo").Checked);
					// While demo mode runs, the receiver is disconnected.
					Assert.False(GpsOperate.Instance.Gps.IsConnected);
					Assert.Equal(114.5 * Deg, work.m_dL, 9);
					// The label after its first two characters is x rounded to 3 decimals.
					Assert.Equal(Math.Round(work.m_dX, 3).ToString(), work.lblBVa.Text.Substring(2));

					Reflect.Click(work, "menu_Demo_Click");
					Assert.False(Reflect.Get<MenuItem>(work, "menu_Demo").Checked);
					// The second click ends demo mode; the latitude must return to the receiver's
					// 30.5 within 1e-8 rad.
					Assert.True(PtyDevice.Wait(() => { Application.DoEvents(); return Math.Abs(work.m_dB - 30.5 * Deg) < 1e-8; }, 10000), "the receiver did not come back");
					Assert.True(GpsOperate.Instance.Gps.IsConnected);
					Reflect.Click(work, "picClose_Click");
				});
		}

		static MouseEventArgs At(int x, int y)
		{
			// A left press at (x, y) with one click and no wheel delta.
			return new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
		}

		/// <summary>Presses, drags and lets go on the map, as the pen does.</summary>
		static void Drag(FrmDiffWork work, int x0, int y0, int x1, int y1)
		{
			PictureBox map = Reflect.Get<PictureBox>(work, "picWork");
			// One down, one move and one up; with equal start and end points this is a tap.
			Reflect.Call(work, "picWork_MouseDown", map, At(x0, y0));
			Reflect.Call(work, "picWork_MouseMove", map, At(x1, y1));
			Reflect.Call(work, "picWork_MouseUp", map, At(x1, y1));
		}

		/// <summary>The map's pixels within r of its centre that are not white (or are the given colour).</summary>
		static int Inked(FrmDiffWork work, int r, Color? colour = null)
		{
			Bitmap map = (Bitmap)Reflect.Get<PictureBox>(work, "picWork").Image;
			int n = 0;
			// Scans a square of side 2r about the image centre, clipped to the image; on a 240 by
			// 200 image with r = 8 that is x 112 to 127 and y 92 to 107, 256 pixels.
			for (int x = Math.Max(0, map.Width / 2 - r); x < Math.Min(map.Width, map.Width / 2 + r); x++)
				for (int y = Math.Max(0, map.Height / 2 - r); y < Math.Min(map.Height, map.Height / 2 + r); y++)
				{
					int argb = map.GetPixel(x, y).ToArgb();
					if (colour == null ? argb != Color.White.ToArgb() : argb == colour.Value.ToArgb()) n++;
				}
			return n;
		}

		/// <summary>Answers the work screen's file dialog dialogField with path, as a user picks a file.</summary>
		static Func<Form, bool> Pick(FrmDiffWork work, string dialogField, string path)
		{
			return delegate (Form f)
			{
				// Only a form from the System.Windows.Forms namespace is taken as the file dialog;
				// its file-name box and open/save button are reached through their private fields.
				if (f.GetType().Namespace != "System.Windows.Forms") return false;
				FileDialog dialog = Reflect.Get<FileDialog>(work, dialogField);
				Reflect.Get<ComboBox>(dialog, "fileNameComboBox").Text = path;
				Reflect.Get<Button>(dialog, "openSaveButton").PerformClick();
				return true;
			};
		}

		[Fact]
		public void MapDrawsThePositionAndZoomsPansFitsAndCentres()
		{
			using (ModalCloser closer = new ModalCloser())
			{
				FrmDiffWork work = OpenWork();
				Demo(work, closer);
				// Demo mode is turned off again so the position stays put while the view changes.
				Reflect.Click(work, "menu_Demo_Click");
				Application.DoEvents();
				MouseEventArgs tap = At(120, 100);

				double scale = CGbParas.m_dScale;
				// Choosing zoom in and then tapping halves the scale; zoom out and a tap doubles
				// it back to the start.
				Reflect.Call(work, "picZIn_MouseUp", work, tap);
				Drag(work, 120, 100, 120, 100);
				Assert.Equal(0.5, CGbParas.m_dScale / scale, 4);
				Reflect.Call(work, "picZOut_MouseUp", work, tap);
				Drag(work, 120, 100, 120, 100);
				Assert.Equal(1, CGbParas.m_dScale / scale, 4);
				Reflect.Call(work, "picZIn_MouseUp", work, tap);
				// A dragged rectangle with the zoom-in tool also gives a smaller scale.
				Drag(work, 60, 60, 180, 140);
				Assert.True(CGbParas.m_dScale < scale, "the rectangle did not zoom in");

				Reflect.Call(work, "picPan_MouseUp", work, tap);
				double centreY = CGbParas.m_edgeBox.Ymin;
				// Dragging 40 px to the right must lower the extent's Ymin, so screen x runs along
				// the map's Y.
				Drag(work, 100, 100, 140, 100);
				Assert.True(CGbParas.m_edgeBox.Ymin < centreY, "the map did not pan");

				// Full extent and then current position leave the map centred on the position.
				Reflect.Call(work, "picAllScrn_MouseUp", work, tap);
				Reflect.Call(work, "picCurrent_MouseUp", work, tap);
				Assert.Equal(work.m_dX, CGbParas.m_dCenterX, 3);
				Assert.Equal(work.m_dY, CGbParas.m_dCenterY, 3);
				Assert.True(Inked(work, 8) > 0, "the position is not drawn");
				// A tap with the select tool leaves the screen in entity selection.
				Reflect.Call(work, "picSelect_MouseUp", work, tap);
				Drag(work, 120, 100, 120, 100);
				Assert.Equal(MyOperation.SelectEntity, work.m_CurrentOperation);
				Reflect.Click(work, "picClose_Click");
			}
		}

		[Fact]
		public void ScreenshotIsSavedAsAPicture()
		{
			using (ModalCloser closer = new ModalCloser())
			{
				FrmDiffWork work = OpenWork();
				closer.Yes = QSurvey.Properties.Resources.DiffWork_ScreenShot;
				// One second earlier than now, so a file written in the same second still counts
				// as newer.
				DateTime before = DateTime.Now.AddSeconds(-1);
				Reflect.Click(work, "menu_CaptureScreen_Click");
				// The saved path is the text after DiffWork_SaveAs in the last message the closer
				// saw.
				string saved = closer.Seen.Last().Substring(closer.Seen.Last().IndexOf(QSurvey.Properties.Resources.DiffWork_SaveAs) + QSurvey.Properties.Resources.DiffWork_SaveAs.Length);
				Assert.True(File.GetLastWriteTime(saved) > before);
				using (Image shot = Image.FromFile(saved))
					Assert.Equal(Screen.PrimaryScreen.Bounds.Size, shot.Size);
				Reflect.Click(work, "picClose_Click");
			}
		}

		[Fact]
		public void LivePositionFromTheReceiverFillsTheLabelsAndIsKeptInPosdata()
		{
			string dir = PtyDevice.TempDir();
			using (new StandIn(Path.Combine(dir, "COM3"), "stubs/receiver/nmea_receiver.py", "--lat 30.5 --lon 114.5 --height 20 --age 3.5 --dop 2.4,1.6,1.8 --interval 0.3 --time 2023-07-09T10:00:00"))
			using (ModalCloser closer = new ModalCloser())
				In(dir, delegate
				{
					FrmDiffWork work = OpenWork();
					// Waits until latitude, grid x and both the HDOP and age labels are filled, as
					// these may arrive in different sentences.
					Func<bool> fix = () => { Application.DoEvents(); return work.m_dB != 0 && work.m_dX != 0 && Reflect.Get<Label>(work, "lblHdop").Text != "" && Reflect.Get<Label>(work, "lblAge").Text != ""; };
					Assert.True(PtyDevice.Wait(fix, 10000), "no position from the receiver");
					Assert.Equal(30.5 * Deg, work.m_dB, 7);
					// The receiver's time, as local time, for the attribute screens' and the camera's dates.
					Assert.True(PtyDevice.Wait(() => CGbParas.LocalDateTime.Date == new DateTime(2023, 7, 9, 10, 0, 0, DateTimeKind.Utc).ToLocalTime().Date, 5000), "no receiver time");
					// The stand-in's GGA quality 4: RTK fixed, drawn and kept as a rover's position.
					Assert.Equal(SOLType.RTKInt, CGbParas.m_solType);
					// The project's copy of the shipped system, UTM zone 50N, gives the grid values.
					Assert.Equal(3376849, Math.Floor(work.m_dX));
					Assert.Equal(260061, Math.Floor(work.m_dY));
					Reflect.Call(work, "picCurrent_MouseUp", work, At(1, 1));
					Assert.True(PtyDevice.Wait(() => { Application.DoEvents(); return Inked(work, 8) > 0; }, 5000), "the position is not drawn");
					Assert.Equal("1.6", Reflect.Get<Label>(work, "lblHdop").Text);
					Assert.Equal("3.5", Reflect.Get<Label>(work, "lblAge").Text);
					Assert.Equal(Math.Round(work.m_dX, 3).ToString(), work.lblBVa.Text.Substring(2));

					// B/L/H instead of x/y/h: degrees, minutes and seconds with the default setting.
					Reflect.Click(work, "menuCoorSwitch_Click");
					// 0.5° is 30 minutes, so 30.5° N shows as 30:30:0.000N.
					Assert.True(PtyDevice.Wait(() => { Application.DoEvents(); return work.lblBVa.Text == "30:30:0.000N"; }, 5000), work.lblBVa.Text);

					// The last position, kept for the next start, reads back as the map's centre.
					string[] kept = File.ReadAllText(CGbParas.rootPath + "POSDATA.TXT").Trim().Split(',');
					Assert.Equal(30.5 * Deg, double.Parse(kept[0]), 7);
					// The centre is zeroed so that getBoxbyFile has to read it back from the file;
					// it must match x to 0.1.
					CGbParas.m_dCenterX = 0;
					Reflect.Call(work, "getBoxbyFile");
					Assert.Equal(work.m_dX, CGbParas.m_dCenterX, 1);
					Reflect.Click(work, "picClose_Click");
				});
		}

		[Fact]
		public void BackgroundRasterOpensDrawsUnderTheMapAndCloses()
		{
			using (ModalCloser closer = new ModalCloser())
			{
				FrmDiffWork work = OpenWork();
				Demo(work, closer);
				Reflect.Click(work, "menu_Demo_Click");
				Reflect.Call(work, "picCurrent_MouseUp", work, At(1, 1));

				// A red picture of 0.002 rad square round the position, placed by its world file.
				string zmp = Path.Combine(PtyDevice.TempDir(), "Site.ZMP");
				using (Bitmap red = new Bitmap(20, 20))
				{
					using (Graphics g = Graphics.FromImage(red)) g.Clear(Color.Red);
					red.Save(zmp, System.Drawing.Imaging.ImageFormat.Png);
				}
				double px = 0.0001;
				// World file: pixel sizes px and -px with no rotation, then the top-left pixel
				// centre; 20 px of 0.0001 rad span 0.002 rad, centred on the position.
				File.WriteAllLines(Path.ChangeExtension(zmp, ".zmw"), new string[] { px.ToString("R"), "0", "0", (-px).ToString("R"),
					(work.m_dL - 0.001 + px / 2).ToString("R"), (work.m_dB + 0.001 - px / 2).ToString("R") });
				// Red pixels before the picture opens, as the baseline for both checks.
				int red0 = Inked(work, 20, Color.Red);
				closer.Answer = Pick(work, "ofdGrid", zmp);
				// menuBack toggles: this click opens the picture and the next one closes it.
				Reflect.Click(work, "menuBack_Click");
				Assert.NotNull(Reflect.Get<Image>(work, "m_backImage"));
				Assert.True(Inked(work, 20, Color.Red) > red0 + 100, "the picture is not drawn");

				Reflect.Click(work, "menuBack_Click");
				Assert.Null(Reflect.Get<Image>(work, "m_backImage"));
				// Once the picture is closed, the red count returns exactly to the baseline.
				Assert.Equal(red0, Inked(work, 20, Color.Red));
				Reflect.Click(work, "picClose_Click");
			}
		}

		[Fact]
		public void ExistingVectorFileOpensAsALayerAndIsKeptInTheProjectOnClose()
		{
			using (ModalCloser closer = new ModalCloser())
			{
				string prj = NewProject("Rivers");
				FrmDiffWork work = OpenWork(prj);
				Demo(work, closer);
				Reflect.Click(work, "menu_Demo_Click");
				Reflect.Call(work, "picCurrent_MouseUp", work, At(1, 1));

				// A line across the map's centre, in a file the save dialog knows as new (_QS_).
				string file = LineLayer(Path.Combine(PtyDevice.TempDir(), "River_QS_L.vecf"), work.m_dB - 0.0005, work.m_dL - 0.0005, work.m_dB + 0.0005, work.m_dL + 0.0005);
				closer.Answer = Pick(work, "ofdVector", file);
				Reflect.Click(work, "menu_OpenFile_Click");
				// Opening registers the layer as visible, adds it to the vector layers and writes
				// its name into the project dictionary.
				Assert.Contains(CGbParas.m_LyrStatus, l => l.feaName == "River_QS_L" && l.bVis);
				Assert.Contains(CGbParas.m_VectorLayer, l => l.LayerName == "River_QS_L");
				Assert.Contains("River_QS_L", File.ReadAllText(CGbParas.m_dicPath));

				// Closing the project asks which new layers to keep: this one, copied into the project.
				closer.Yes = QSurvey.Properties.Resources.DiffWork_Exit;
				closer.Answer = delegate (Form f)
				{
					if (!(f is FrmSaveFiles)) return false;
					Assert.Equal(file, ((FrmSaveFiles)f).lstNewFile.Items[0].Text);
					((FrmSaveFiles)f).lstNewFile.Items[0].Checked = true;
					// Set inside the handler because the save-in-project prompt comes only after
					// the list form's OK.
					closer.Yes = QSurvey.Properties.Resources.SaveFile_SaveInPrj;
					// Posted with BeginInvoke so the click runs after this handler returns, once
					// the list form is processing messages.
					f.BeginInvoke((MethodInvoker)delegate { Reflect.Click(f, "picOK_Click"); });
					return true;
				};
				Reflect.Call(work, "menuFile_New_Click", work, EventArgs.Empty);
				Assert.Equal((byte)0, Reflect.Get<byte>(work, "fileNum"));
				// The kept layer is copied into the project folder under its own name.
				Assert.True(File.Exists(prj + "River_QS_L.vecf"));
				Reflect.Click(work, "picClose_Click");
			}
		}

		[Fact]
		public void TrackIsLoggedByTimeWithoutTheFlyPointDrawnAndReviewedByTimeWindow()
		{
			string dir = PtyDevice.TempDir();
			// Both the track path and the track-query flag are static and shared, so both are
			// restored in finally.
			string trackPath = CGbParas.m_strTrackSavePath;
			CGbParas.m_strTrackSavePath = dir + "/";
			try
			{
				using (new StandIn(Path.Combine(dir, "COM3"), "stubs/receiver/nmea_receiver.py", "--lat 30.5 --lon 114.5 --height 20 --interval 0.3"))
				using (ModalCloser closer = new ModalCloser())
					In(dir, delegate
					{
						FrmDiffWork work = OpenWork(NewProject("Tracks"));
						// The epoch point layer, editable, switches the track on.
						closer.Answer = Pick(work, "ofdVector", LineLayer(Path.Combine(dir, QSurvey.Properties.Resources.epochPntMark + ".vecf"), 0.5, 1.9, 0.6, 2.1));
						Reflect.Click(work, "menu_OpenFile_Click");
						// Waits up to 10 s for the first logged track point from the receiver.
						Assert.True(PtyDevice.Wait(() => { Application.DoEvents(); return work.m_GPSTracker.GPSCoordCount == 1; }, 10000), "no track point");
						string label = work.lblBVa.Text;

						// Demo mode 1 km north: its first position is a fly point, neither shown nor logged;
						// the next is logged.
						closer.Answer = delegate (Form f)
						{
							if (!(f is FrmDemoSet)) return false;
							// 0.009° further north is about 1 km, far enough for the first demo
							// position to be treated as a fly point.
							Reflect.Get<TextBox>(f, "txtB").Text = (30.5 + 0.009).ToString("R");
							Reflect.Get<TextBox>(f, "txtL").Text = "114.5";
							Reflect.Click(f, "picOK_Click");
							return true;
						};
						Reflect.Click(work, "menu_Demo_Click");
						// The demo position has arrived once the latitude passes 30.505°.
						Assert.True(PtyDevice.Wait(() => { Application.DoEvents(); return work.m_dB > 30.505 * Deg; }, 5000), "no demo position");
						// The label and the track count are unchanged, so the fly point was
						// neither shown nor logged.
						Assert.Equal(label, work.lblBVa.Text);
						Assert.Equal(1, work.m_GPSTracker.GPSCoordCount);
						Assert.True(PtyDevice.Wait(() => { Application.DoEvents(); return work.m_GPSTracker.GPSCoordCount == 2; }, 5000), "the track did not go on");
						Assert.NotEqual(label, work.lblBVa.Text);

						// Review of the whole track from the settings, drawn; the record button ends it.
						closer.Answer = delegate (Form f)
						{
							if (!(f is FrmSetPara)) return false;
							// Sets the query flag as the settings form would and closes it with
							// OK, which starts review of the whole track.
							CGbParas.m_bTrackQueryVisible = true;
							f.DialogResult = DialogResult.OK;
							return true;
						};
						Reflect.Click(work, "menuSetup_Click");
						Assert.True(work.m_GPSTracker.BeReviewingRoverGPSTrack);
						Assert.Equal(2, work.m_GPSTracker.GPSCoordCount);
						// While reviewing, the record button reads as stop.
						Assert.Equal(QSurvey.Properties.Resources.BtnStop, work.btnSltRec.Text);
						// Reviewed points are ringed in purple.
						Assert.True(PtyDevice.Wait(() => { Application.DoEvents(); return Inked(work, 120, Color.Purple) > 0; }, 5000), "the track is not drawn");
						Reflect.Click(work, "btnSltRec_Click");
						// The button ends the review and clears the query flag.
						Assert.False(work.m_GPSTracker.BeReviewingRoverGPSTrack);
						Assert.False(CGbParas.m_bTrackQueryVisible);
						// _addNewFiles is shared static state; it is emptied before the screen is
						// closed.
						CGbParas._addNewFiles.Clear();
						Reflect.Click(work, "picClose_Click");
					});
			}
			finally
			{
				CGbParas.m_strTrackSavePath = trackPath;
				CGbParas.m_bTrackQueryVisible = false;
			}
		}

		[Fact]
		public void BackupRestoreClosesTheProjectAndReportsAMissingBackupDatabase()
		{
			using (ModalCloser closer = new ModalCloser())
			{
				FrmDiffWork work = OpenWork(NewProject("Backup"));
				// Confirms the restore prompt; with no backup database in the new project, a
				// missing-backup message follows.
				closer.Yes = QSurvey.Properties.Resources.Back_SureToRecover;
				Reflect.Click(work, "menu_back_Click");
				Assert.Contains("MessageBoxForm: " + QSurvey.Properties.Resources.Back_BackFileLost, closer.Seen);
				Assert.Equal((byte)0, Reflect.Get<byte>(work, "fileNum"));
				// The project is closed even though nothing was restored, and the backing flag is
				// cleared.
				Assert.False(Reflect.Get<bool>(work, "_isBacking"));
				Reflect.Click(work, "picClose_Click");
			}
		}

		[Fact]
		public void WorkScreenOpenedAgainFromTheLauncherHasItsTrack()
		{
			string trackPath = CGbParas.m_strTrackSavePath;
			CGbParas.m_strTrackSavePath = PtyDevice.TempDir() + "/";
			try
			{
				using (ModalCloser closer = new ModalCloser())
				{
					List<bool> tracked = new List<bool>();
					closer.Answer = delegate (Form f)
					{
						// Records, for each work screen the closer sees, whether it has a track
						// logger; returning false leaves the screen to the closer's usual
						// handling.
						if (f is FrmDiffWork) tracked.Add(((FrmDiffWork)f).m_GPSTracker != null);
						return false;
					};
					FrmMainForm main = new FrmMainForm();
					Reflect.Click(main, "btnNet_Click");
					// Opening the work screen a second time from the launcher must give it a
					// logger again.
					Reflect.Click(main, "btnNet_Click");
					Assert.Equal(new[] { true, true }, tracked);
				}
			}
			finally
			{
				CGbParas.m_strTrackSavePath = trackPath;
			}
		}
	}
}
