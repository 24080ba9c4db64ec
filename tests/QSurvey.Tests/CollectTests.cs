using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GpsCommon;
using Xunit;

namespace QSurvey.Tests
{
	/// <summary>
	/// FrmDiffWork's collection jobs from the program's start: temp points, recording features with
	/// their attributes, auto-record, digitising, shared vertices, detail points, length and area.
	/// </summary>
	public class CollectTests
	{
		/// <summary>
		/// The work screen as the launcher opens it, on a new project of its own folder (with its
		/// own dictionary), the shared receiver (the built-in one, COM3 of the working folder) being
		/// the stand-in giving an RTK fixed position when receiver is true.
		/// </summary>
		sealed class Work : IDisposable
		{
			public readonly ModalCloser Closer = new ModalCloser();
			public readonly FrmDiffWork Screen;
			public readonly string Dir = PtyDevice.TempDir();
			readonly string cwd = Directory.GetCurrentDirectory();
			readonly StandIn receiver;

			public Work(bool withReceiver)
			{
				File.Delete(GpsOperate.SetPath);
				Directory.SetCurrentDirectory(Dir);
				if (withReceiver)
					receiver = new StandIn(Path.Combine(Dir, "COM3"), "stubs/receiver/nmea_receiver.py", "--lat 30.5 --lon 114.5 --height 20 --quality 3 --dop 1.8,0.9,1.5 --interval 0.3");
				new FrmMainForm();
				CGbParas.m_workPath = Path.Combine(Dir, "Prj") + Path.DirectorySeparatorChar;
				CGbParas.m_damPath = Path.Combine(CGbParas.m_workPath + "Coordinate", Path.GetFileName(CGbParas.m_damPath));
				CGbParas.m_dicPath = Path.Combine(Dir, "Dictionary.xml");
				Screen = new FrmDiffWork();
				Screen.m_RealDiff = true;
				Screen.Show();
				Application.DoEvents();
				Reflect.Call(Screen, "menuFile_New_Click", Screen, EventArgs.Empty);
				Assert.Equal((byte)1, Reflect.Get<byte>(Screen, "fileNum"));
				if (withReceiver)
					Assert.True(PtyDevice.Wait(() => Reflect.Get<double>(Screen, "m_dB") > 0.5, 8000), "no position");
			}

			/// <summary>Answers the dialogs of the given types by calling the handler named for each.</summary>
			public void Answer(params string[] typeAndHandler)
			{
				Closer.Answer = f =>
				{
					int i = Array.IndexOf(typeAndHandler, f.GetType().Name);
					if (i < 0 || i % 2 == 1) return false;
					f.BeginInvoke((MethodInvoker)delegate { Reflect.Click(f, typeAndHandler[i + 1]); });
					return true;
				};
			}

			public void Dispose()
			{
				Closer.Dispose();
				GpsOperate.Instance.CloseGPS();
				if (receiver != null) receiver.Dispose();
				Directory.SetCurrentDirectory(cwd);
			}
		}

		/// <summary>A second work screen on the same project, as after the program ended and started again.</summary>
		static FrmDiffWork Restart()
		{
			FrmDiffWork again = new FrmDiffWork();
			again.m_RealDiff = true;
			again.Show();
			Reflect.Call(again, "menuFile_New_Click", again, EventArgs.Empty);
			return again;
		}

		[Fact]
		public void TempPointsAreAddedAveragedUndoneClearedAndSurviveARestart()
		{
			using (Work w = new Work(true))
			{
				FrmDiffWork work = w.Screen;
				w.Answer("FrmSureAdd", "picOK_Click");
				Reflect.Click(work, "picAdd_Click");
				Reflect.Click(work, "picAdd_Click");
				Assert.Equal(2, w.Closer.Saw("FrmSureAdd"));
				Assert.Equal(2, work.TempCoor.Count);
				Assert.Equal(30.5, work.TempCoor[0].tempB * 180 / Math.PI, 6);
				Assert.Equal((byte)QUADATIA.CoordLib.SOLType.RTD, work.TempCoor[0].tempSolType);

				// The average of two fixes taken in FrmSmooth, confirmed in FrmSureAdd.
				w.Closer.Answer = f =>
				{
					if (f is FrmSureAdd) f.BeginInvoke((MethodInvoker)delegate { Reflect.Click(f, "picOK_Click"); });
					else if (!(f is FrmSmooth)) return false;
					else if (Reflect.Get<Button>(f, "btnStart").Text == "Start" && Reflect.Get<Label>(f, "lblCount").Text == "0")
					{
						Reflect.Get<TextBox>(f, "txtNum").Text = "2";
						Reflect.Click(f, "btnStart_Click");
					}
					else if (Reflect.Get<Label>(f, "lblCount").Text == "2")
						f.BeginInvoke((MethodInvoker)delegate { Reflect.Click(f, "picOK_Click"); });
					return true;
				};
				Reflect.Click(work, "picSmooth_Click");
				Assert.Equal(3, work.TempCoor.Count);
				Assert.Equal(work.TempCoor[0].tempX, work.TempCoor[2].tempX, 3);

				w.Closer.Yes = QSurvey.Properties.Resources.DiffWork_Undo;
				Reflect.Click(work, "picUndo_Click");
				Assert.Equal(2, work.TempCoor.Count);

				// The program ends with the points pending; they are there at the next start.
				work.Dispose();
				FrmDiffWork again = Restart();
				Assert.Equal(2, again.TempCoor.Count);
				Assert.Equal(work.TempCoor[1].tempB, again.TempCoor[1].tempB);
				Assert.Equal(work.TempCoor[1].tempX, again.TempCoor[1].tempX, 3);

				w.Closer.Yes = QSurvey.Properties.Resources.DiffWork_Clear;
				Reflect.Click(again, "picClear_Click");
				Assert.Empty(again.TempCoor);
				again.Dispose();
				Assert.Empty(Restart().TempCoor);
			}
		}
	}
}
