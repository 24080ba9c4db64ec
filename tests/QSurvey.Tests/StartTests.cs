/*
 * Starts the program as its start command does, then drives the launcher FrmMainForm, the work
 * screen's menus and toolbar, and the start's handling of a bad receiver settings file and a
 * missing or broken SetData file. Every screen is opened inside a ModalCloser, whose timer answers
 * each modal window and notes it as "Type: text", so the asserts read what was shown from
 * closer.Seen and closer.Saw. Each test changes shared files or the current folder and puts them
 * back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GpsCommon;
using Xunit;

namespace QSurvey.Tests
{
	/// <summary>
	/// 005's start: Program.Main and the launcher FrmMainForm, the screens it opens, FrmDiffWork's
	/// menus and toolbar, and what the start does with a missing setting or a fatal error.
	/// </summary>
	public class StartTests : FreshStart
	{
		static string SetDataPath
		{
			// Turns the program's backslash path into slash form, so the File calls here find the
			// settings file on this file system.
			get { return new SetData().m_Path.Replace('\\', '/'); }
		}

		[Fact]
		public void StartCommandRunsAndTheLauncherShowsItsNoticeAndOpensEachScreen()
		{
			// The README's start command: the program comes up and stays up.
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QSurvey.exe");
			// WaitForExit(6000) returning false means the process is still running after 6 s, so
			// the test then kills it itself.
			using (Process qsurvey = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, WorkingDirectory = PtyDevice.TempDir() }))
			{
				Assert.False(qsurvey.WaitForExit(6000), "QSurvey ended at its start");
				qsurvey.Kill();
			}

			Type notice = typeof(FrmMainForm).Assembly.GetType("Notifications.StartupNotice");
			// Clears the notice's static flag, so the notice shows again even when an earlier test
			// already showed it.
			Reflect.Set(notice, "shown", false);
			// The test host runs a shadow copy of the program: the shipped settings file goes beside it.
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SetData.xml"), SetDataPath, true);
			using (ModalCloser closer = new ModalCloser())
			{
				FrmMainForm main = new FrmMainForm();
				main.Show();
				// Pumps messages for up to 5 s until the closer has noted a window whose text ends
				// with that number.
				Assert.True(PtyDevice.Wait(() => closer.Seen.Any(s => s.EndsWith("32806")), 5000), "no start-up notice");
				Assert.True(Reflect.Get<bool>(notice, "shown"));
				// The shipped settings file is read: no settings error on the first start.
				Assert.DoesNotContain(closer.Seen, s => s.Contains(QSurvey.Properties.Resources.MainForm_ReadSettingFile_Wrong) || s.Contains(QSurvey.Properties.Resources.SetPara_ReadFile_Wrong));

				Reflect.Click(main, "btnNet_Click");
				// The work screens are shut by the closer through their own close button, so each
				// launcher button adds one to the count: 1 after the network button, 2 after the
				// post-processing one.
				Assert.Equal(1, closer.Saw("FrmDiffWork"));
				Reflect.Click(main, "btnPost_Click");
				Assert.Equal(2, closer.Saw("FrmDiffWork"));
				Assert.EndsWith(".HD2", CGbParas.m_postStaticPath);
				Reflect.Click(main, "btnStatic_Click");
				Assert.Equal(1, closer.Saw("FrmStaticWork"));
				Reflect.Click(main, "btnOption_Click");
				Assert.Equal(1, closer.Saw("FrmSetPara"));
			}
		}

		[Fact]
		public void EveryMenuItemAndToolbarButtonOfTheWorkScreenOpensItsFormOrSetsItsMode()
		{
			// The network window opens the receiver's correction port, COM1 for this receiver
			// setting, as a file of the working folder.
			string cwd = Directory.GetCurrentDirectory(), dir = PtyDevice.TempDir();
			// The receiver opens "COM1" as a relative name, so the current folder must be the one
			// holding the pseudo-terminal; it is restored in the finally block.
			Directory.SetCurrentDirectory(dir);
			try
			{
				using (new PtyDevice(Path.Combine(dir, "COM1")))
				using (ModalCloser closer = new ModalCloser())
				{
					FrmDiffWork work = WorkScreenTests.OpenWork();
					Assert.True(File.Exists(CGbParas.m_damPath));
					Assert.NotNull(CGbParas.m_DatumPar);

					foreach (string menu in new string[] { "contextMenu_File", "contextMenu_Menu" })
					{
						// A stack gives a depth-first walk of the nested menus. Only leaf items
						// are clicked; separators ("-") are skipped, and so is menuFile_New, which
						// closes the project and is exercised at the end.
						Stack<MenuItem> items = new Stack<MenuItem>(Reflect.Get<ContextMenu>(work, menu).MenuItems.Cast<MenuItem>());
						while (items.Count > 0)
						{
							MenuItem item = items.Pop();
							foreach (MenuItem sub in item.MenuItems) items.Push(sub);
							if (item.MenuItems.Count == 0 && item.Text != "-" && item != Reflect.Get<MenuItem>(work, "menuFile_New"))
								item.PerformClick();
						}
					}

					Dictionary<string, MyOperation> modes = new Dictionary<string, MyOperation> {
						{ "picZIn", MyOperation.ZoomIn }, { "picZOut", MyOperation.ZoomOut }, { "picPan", MyOperation.Pan },
						{ "picSelect", MyOperation.SelectEntity } };
					MouseEventArgs tap = new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0);
					foreach (string pic in new string[] { "picZIn", "picZOut", "picPan", "picSelect", "picAllScrn", "picCurrent", "picHand",
						"picLittSat", "picAdd", "picSmooth", "picAuto", "picUndo", "picClear", "picCross", "picRec", "picLyr" })
					{
						PictureBox box = Reflect.Get<PictureBox>(work, pic);
						// Only the handlers the form declares are called: the Click handler gets
						// EventArgs.Empty, the mouse handlers a left-button tap at (1,1).
						foreach (string handler in new string[] { "_MouseDown", "_MouseUp", "_Click" })
							if (work.GetType().GetMethod(pic + handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance) != null)
								Reflect.Call(work, pic + handler, box, handler == "_Click" ? EventArgs.Empty : tap);
						if (modes.ContainsKey(pic))
							Assert.Equal(modes[pic], work.m_CurrentOperation);
					}
					foreach (string form in new string[] { "FrmSetPara", "FrmTools", "FrmStakePoint", "FrmDemoSet", "FrmSate", "FrmAutoSet", "FrmDltFile", "FrmEditLayer" })
						Assert.True(closer.Saw(form) > 0, form + " did not open; seen: " + string.Join(" | ", closer.Seen));

					FrmGPRSSet network = FrmMainForm.gprsSet;
					Assert.NotNull(network);
					// Waits up to 60 s for the network window's start-up thread, so that it does
					// not run on into later tests.
					Reflect.Get<System.Threading.Thread>(network, "m_StartInitThread").Join(60000);

					// The file menu's first item closes the project again, the close button the screen.
					closer.Yes = QSurvey.Properties.Resources.DiffWork_Exit;
					Reflect.Call(work, "menuFile_New_Click", work, EventArgs.Empty);
					Assert.Equal((byte)0, Reflect.Get<byte>(work, "fileNum"));
					Reflect.Click(work, "picClose_Click");
					Assert.True(work.IsDisposed || !work.Visible);
				}
			}
			finally
			{
				Directory.SetCurrentDirectory(cwd);
			}
		}

		[Fact]
		public void FatalStartErrorGoesToErrorTxtAndAMissingSettingsFileIsReportedAndDefaulted()
		{
			string errorTxt = QUADATIA.QUADATIA_IO.CurrentPath + "//Error.txt";
			// The log's old length is kept, so only what this start adds is searched.
			long before = File.Exists(errorTxt) ? new FileInfo(errorTxt).Length : 0;
			string settings = GpsOperate.SetPath;
			// Writes a short byte sequence that the receiver settings reader cannot take, which
			// makes Main fail at the start.
			File.WriteAllBytes(settings, new byte[] { 0x40, 1, 2, 3 });
			try
			{
				// A receiver settings file that cannot be read stops the start.
				Reflect.Call(typeof(FrmMainForm).Assembly.GetType("QSurvey.Program"), "Main");
				Assert.True(new FileInfo(errorTxt).Length > before);
				Assert.Contains("GpsOperate.InitGPS", File.ReadAllText(errorTxt).Substring((int)before));
			}
			finally
			{
				File.Delete(settings);
			}

			string setData = SetDataPath;
			string kept = setData + ".kept";
			// An existing settings file is moved aside, so the start finds none; the finally block
			// puts it back.
			if (File.Exists(setData)) File.Move(setData, kept);
			try
			{
				using (ModalCloser closer = new ModalCloser())
				{
					// A value other than the default, so that the later check shows the settings
					// were reset to 2.0.
					CGbParas.sdata = new SetData { m_hdop = 9 };
					FrmMainForm main = new FrmMainForm();
					Assert.Contains("MessageBoxForm: " + QSurvey.Properties.Resources.MainForm_ReadSettingFile_Wrong, closer.Seen);
					Assert.Equal(2.0, CGbParas.sdata.m_hdop);

					// A truncated XML file gives the read-error message instead of the
					// missing-file one, and the defaults again.
					File.WriteAllText(setData, "<SetData><m_hdop>");
					new FrmMainForm();
					Assert.Contains(closer.Seen, s => s.Contains(QSurvey.Properties.Resources.SetPara_ReadFile_Wrong));
					Assert.Equal(2.0, CGbParas.sdata.m_hdop);
				}
			}
			finally
			{
				File.Delete(setData);
				if (File.Exists(kept)) File.Move(kept, setData);
			}
		}
	}
}
