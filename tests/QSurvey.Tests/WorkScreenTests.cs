using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GpsCommon;
using QUADATIA.CoordLib;
using Xunit;

namespace QSurvey.Tests
{
	/// <summary>
	/// The work screen's own jobs (FrmDiffWork, opened after the launcher as the program does): the
	/// project, the map, the live position, demo mode, the track, the screenshot, the background
	/// raster, an extra vector layer and the backup restore.
	/// </summary>
	public class WorkScreenTests
	{
		const double Deg = Math.PI / 180;

		/// <summary>The launcher, then the network-RTK work screen shown with its project opened.</summary>
		static FrmDiffWork OpenWork()
		{
			new FrmMainForm();
			FrmDiffWork work = new FrmDiffWork();
			work.m_RealDiff = true;
			work.Show();
			Application.DoEvents();
			Reflect.Call(work, "menuFile_New_Click", work, EventArgs.Empty);
			Assert.Equal((byte)1, Reflect.Get<byte>(work, "fileNum"));
			return work;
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
				new FrmMainForm();
				string prj = Path.Combine(PtyDevice.TempDir(), "Road") + "/";
				CGbParas.m_workPath = prj;
				CGbParas.m_damPath = Path.Combine(prj + "Coordinate", Path.GetFileName(CGbParas.m_damPath));
				FrmDiffWork work = new FrmDiffWork();
				work.Show();
				Application.DoEvents();
				Reflect.Call(work, "menuFile_New_Click", work, EventArgs.Empty);
				Assert.Equal((byte)1, Reflect.Get<byte>(work, "fileNum"));
				Assert.True(Directory.Exists(prj + "专题图层"));
				Assert.True(File.Exists(CGbParas.m_damPath));
				Assert.True(File.Exists(prj + "Road.xml"));

				closer.Yes = QSurvey.Properties.Resources.DiffWork_Exit;
				Reflect.Call(work, "menuFile_New_Click", work, EventArgs.Empty);
				Assert.Equal((byte)0, Reflect.Get<byte>(work, "fileNum"));
				Reflect.Call(work, "menuFile_New_Click", work, EventArgs.Empty);
				Assert.Equal((byte)1, Reflect.Get<byte>(work, "fileNum"));
				Reflect.Click(work, "picClose_Click");
				Assert.True(work.IsDisposed || !work.Visible);
			}
		}

		[Fact]
		public void DemoModeGivesPositionsFromTheStartPointAndItsEndReconnectsTheReceiver()
		{
			using (ModalCloser closer = new ModalCloser())
			{
				FrmDiffWork work = OpenWork();
				closer.Answer = delegate (Form f)
				{
					if (!(f is FrmDemoSet)) return false;
					Reflect.Get<TextBox>(f, "txtB").Text = "30.5";
					Reflect.Get<TextBox>(f, "txtL").Text = "-81.5";
					Reflect.Get<TextBox>(f, "txtH").Text = "20";
					Reflect.Click(f, "picOK_Click");
					return true;
				};
				Reflect.Click(work, "menu_Demo_Click");
				Assert.True(Reflect.Get<MenuItem>(work, "menu_Demo").Checked);
				Assert.True(PtyDevice.Wait(() => { Application.DoEvents(); return work.m_dB != 0; }, 5000), "no demo position");
				Assert.Equal(30.5 * Deg, work.m_dB, 9);
				Assert.Equal(-81.5 * Deg, work.m_dL, 9);
				Assert.Equal(Math.Round(work.m_dX, 3).ToString(), work.lblBVa.Text.Substring(2));

				Reflect.Click(work, "menu_Demo_Click");
				Assert.False(Reflect.Get<MenuItem>(work, "menu_Demo").Checked);
				Assert.NotEqual(QUADATIA.CommunicationLibrary.QuadatiaGps.ConnectStatus.Demo, GpsOperate.Instance.Gps.Status);
				Reflect.Click(work, "picClose_Click");
			}
		}

		[Fact]
		public void LivePositionFromTheReceiverFillsTheLabelsAndIsKeptInPosdata()
		{
			string dir = PtyDevice.TempDir();
			using (new StandIn(Path.Combine(dir, "COM3"), "stubs/receiver/nmea_receiver.py", "--lat 30.5 --lon -81.5 --height 20 --quality 3 --age 3.5 --dop 2.4,1.6,1.8 --interval 0.3"))
			using (ModalCloser closer = new ModalCloser())
				In(dir, delegate
				{
					FrmDiffWork work = OpenWork();
					Func<bool> fix = () => { Application.DoEvents(); return work.m_dB != 0 && Reflect.Get<Label>(work, "lblHdop").Text != "" && Reflect.Get<Label>(work, "lblAge").Text != ""; };
					Assert.True(PtyDevice.Wait(fix, 10000), "no position from the receiver");
					Assert.Equal(30.5 * Deg, work.m_dB, 7);
					Assert.Equal(SOLType.RTD, CGbParas.m_solType);
					Assert.Equal("1.6", Reflect.Get<Label>(work, "lblHdop").Text);
					Assert.Equal("3.5", Reflect.Get<Label>(work, "lblAge").Text);
					Assert.Equal(Math.Round(work.m_dX, 3).ToString(), work.lblBVa.Text.Substring(2));

					// B/L/H instead of x/y/h: degrees, minutes and seconds with the default setting.
					Reflect.Click(work, "menuCoorSwitch_Click");
					Assert.True(PtyDevice.Wait(() => { Application.DoEvents(); return work.lblBVa.Text == "30:30:0.000N"; }, 5000), work.lblBVa.Text);

					// The last position, kept for the next start, reads back as the map's centre.
					string[] kept = File.ReadAllText(CGbParas.rootPath + "POSDATA.TXT").Trim().Split(',');
					Assert.Equal(30.5 * Deg, double.Parse(kept[0]), 7);
					CGbParas.m_dCenterX = 0;
					Reflect.Call(work, "getBoxbyFile");
					Assert.Equal(work.m_dX, CGbParas.m_dCenterX, 1);
					Reflect.Click(work, "picClose_Click");
				});
		}
	}
}
