using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GpsCommon;
using QUADATIA.CommunicationLibrary;
using QSurvey.Properties;
using Xunit;

namespace QSurvey.Tests
{
	/// <summary>
	/// Offset points and stake-out from the work screen (FrmDiffWork's menus): the offset dialogs
	/// (FrmPJPtsDis, FrmPJPtDisAng, FrmPJPtsInterval), point stake-out (FrmStakePoint, the map tap,
	/// the selection menu's target) and line stake-out (FrmSetPara's FrmLineStake, FrmPointSampling,
	/// the stake log); positions come in through the receiver's event handler.
	/// </summary>
	public class StakeTests : FreshStart
	{
		/// <summary>The work screen as the launcher's network choice opens it, with the project open.</summary>
		static FrmDiffWork OpenWork()
		{
			MessageBoxes.Settle();
			return WorkScreenTests.OpenWork();
		}

		/// <summary>A fixed RTK position at B, L (degrees), handed on by the shared receiver's event.</summary>
		static void MoveTo(FrmDiffWork work, double b, double l)
		{
			GpsPoint p = new GpsPoint();
			p.Blh84.B = b * Math.PI / 180;
			p.Blh84.L = l * Math.PI / 180;
			p.Blh84.H = 20;
			p.PositionType = QUADATIA.GpsPositionType.RTKInt;
			p.TrackNum[0] = 12;
			Reflect.Get<GpsOperate.ReceivePositionEventHandler>(GpsOperate.Instance, "ReceivePosition")(p);
			Application.DoEvents();
		}

		static void Type(Form f, string box, string text)
		{
			Reflect.Get<TextBox>(f, box).Text = text;
		}

		static double Dist(FrmDiffWork.tempCoor a, double x, double y)
		{
			return Math.Sqrt((a.tempX - x) * (a.tempX - x) + (a.tempY - y) * (a.tempY - y));
		}

		/// <summary>Unsigned angle at a between the directions to b and to c, in degrees.</summary>
		static double Angle(double ax, double ay, double bx, double by, double cx, double cy)
		{
			double d = Math.Atan2(cy - ay, cx - ax) - Math.Atan2(by - ay, bx - ax);
			return Math.Abs(Math.IEEERemainder(d, 2 * Math.PI)) * 180 / Math.PI;
		}

		/// <summary>
		/// Takes the two reference points from the receiver, as a user does: the menu opens the
		/// dialog, each button closes it for a point, the add button takes it and opens it again;
		/// last acts on the dialog reopened with both (given their distance). Gives the points.
		/// </summary>
		static FrmDiffWork.tempCoor[] TakeTwo(FrmDiffWork work, Dialogs d, string menu, string dialog, Action<Form, double> last)
		{
			FrmDiffWork.tempCoor[] refs = null;
			d.On(dialog, f => { Reflect.Get<RadioButton>(f, "rdoGps1").Checked = true; Reflect.Click(f, "btnFirst_Click"); });
			Reflect.Click(work, menu);
			MoveTo(work, 30.0, 0.6);
			d.On(dialog, f => { Reflect.Get<RadioButton>(f, "rdoGps2").Checked = true; Reflect.Click(f, "btnSecond_Click"); });
			Reflect.Click(work, "picAdd_Click");
			MoveTo(work, 30.0003, 0.6002);
			d.On(dialog, f =>
			{
				refs = work.PJCoors.OrderBy(p => p.tempPjName).ToArray();
				last(f, Dist(refs[0], refs[1].tempX, refs[1].tempY));
			});
			Reflect.Click(work, "picAdd_Click");
			Assert.True(d.AllDone, string.Join(" | ", d.Seen));
			Assert.Equal(2, refs.Length);
			return refs;
		}

		/// <summary>A point layer shown on the project's map, holding one point at B, L (degrees).</summary>
		static ZenroLor.VectorLayer PointLayer(double b, double l)
		{
			ZenroLor.VectorLayer layer = new ZenroLor.VectorLayer();
			layer.CreateFile(Path.Combine(PtyDevice.TempDir(), "points.vdb"), ZenroLor.ShapeType.Point, ZenroLor.CoordFileType.ReadWrite, new ZenroLor.EdgeBox(),
				new List<string> { "Name" }, new List<ZenroLor.FieldType> { ZenroLor.FieldType.Text }, new List<int> { 20 });
			layer.StartTransaction();
			layer.AddEntity(new ZenroLor.XPoint(b * Math.PI / 180, l * Math.PI / 180, 0f), new ZenroLor.XGPSInfo(1, 4, 1, 1.8f, 20261213, 120000), new List<string> { "P1" });
			layer.EndTransaction();
			layer.Visiable = true;
			CGbParas.m_VectorLayer.Add(layer);
			return layer;
		}

		/// <summary>Types the two parameters (each a number, or times the baseline when scaled) and confirms.</summary>
		static Action<Form, double> Enter(double para1, double para2, bool scaled)
		{
			return (f, baseline) =>
			{
				Type(f, "txtPara1", (scaled ? para1 * baseline : para1).ToString("R"));
				Type(f, "txtPara2", (scaled ? para2 * baseline : para2).ToString("R"));
				Reflect.Click(f, "picOK_Click");
			};
		}

		[Fact]
		public void OffsetPointsFromTwoReferencePointsMatchTheirGeometry()
		{
			using (Dialogs d = new Dialogs())
			{
				FrmDiffWork work = OpenWork();

				// Distance-distance: 0.6 and 0.8 of the baseline from the first and second point.
				int n = work.TempCoor.Count;
				FrmDiffWork.tempCoor[] r = TakeTwo(work, d, "menu_PtsDis_Click", "FrmPJPtsDis", Enter(0.6, 0.8, true));
				double l = Dist(r[0], r[1].tempX, r[1].tempY);
				Assert.Equal(n + 1, work.TempCoor.Count);
				FrmDiffWork.tempCoor p = work.TempCoor.Last();
				Assert.Equal(0.6 * l, Dist(p, r[0].tempX, r[0].tempY), 6);
				Assert.Equal(0.8 * l, Dist(p, r[1].tempX, r[1].tempY), 6);
				Assert.Empty(work.PJCoors);

				// Angle-angle: 40° at the first point, 60° at the second.
				r = TakeTwo(work, d, "menu_PtsAng_Click", "FrmPJPtsDis", Enter(40, 60, false));
				Assert.Equal(n + 2, work.TempCoor.Count);
				p = work.TempCoor.Last();
				Assert.Equal(40, Angle(r[0].tempX, r[0].tempY, r[1].tempX, r[1].tempY, p.tempX, p.tempY), 6);
				Assert.Equal(60, Angle(r[1].tempX, r[1].tempY, r[0].tempX, r[0].tempY, p.tempX, p.tempY), 6);

				// Distance and angle: 25 m from the first point, 30° from the direction to the second.
				r = TakeTwo(work, d, "menu_PtDisAng_Click_1", "FrmPJPtDisAng", Enter(25, 30, false));
				Assert.Equal(n + 3, work.TempCoor.Count);
				p = work.TempCoor.Last();
				Assert.Equal(25, Dist(p, r[0].tempX, r[0].tempY), 6);
				Assert.Equal(30, Angle(r[0].tempX, r[0].tempY, r[1].tempX, r[1].tempY, p.tempX, p.tempY), 6);

				// A reference point picked on the map: the selection the dialog starts takes a layer's point.
				ZenroLor.VectorLayer layer = PointLayer(30.0001, 0.6001);
				d.On("FrmPJPtDisAng", f => { Reflect.Get<RadioButton>(f, "rdoSlt1").Checked = true; Reflect.Click(f, "btnFirst_Click"); });
				Reflect.Click(work, "menu_PtDisAng_Click_1");
				Assert.Equal(MyOperation.SelectEntity, work.m_CurrentOperation);
				Assert.Equal((byte)0, CGbParas.pt2Type);
				System.Drawing.Point at = ZenroLor.VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, 30.0001 * Math.PI / 180, 0.6001 * Math.PI / 180);
				MouseEventArgs pen = new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0);
				FrmDiffWork.tempCoor[] picked = null;
				d.Yes.Add(Resources.Pj_Exit);
				d.On("FrmPJPtDisAng", f => { picked = work.PJCoors.ToArray(); Reflect.Click(f, "picClose_Click"); });
				Reflect.Call(work, "picWork_MouseDown", work, pen);
				Reflect.Call(work, "picWork_MouseUp", work, pen);
				CGbParas.m_VectorLayer.Remove(layer);
				double px = 0, py = 0, ph = 0;
				QUADATIA.CoordLib.Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, 30.0001 * Math.PI / 180, 0.6001 * Math.PI / 180, 0, ref px, ref py, ref ph);
				Assert.Single(picked);
				Assert.Equal(px, picked[0].tempX, 6);
				Assert.Equal(py, picked[0].tempY, 6);

				// Interval: the two ends and the points every 10 m between them, on the line.
				r = TakeTwo(work, d, "menu_PtsDisSpan_Click", "FrmPJPtsInterval", (f, baseline) => { Type(f, "txtInter", "10"); Reflect.Click(f, "picOK_Click"); });
				l = Dist(r[0], r[1].tempX, r[1].tempY);
				int inner = (int)Math.Round(l / 10) - 1;
				Assert.Equal(n + 3 + inner + 2, work.TempCoor.Count);
				List<FrmDiffWork.tempCoor> added = work.TempCoor.Skip(n + 3).ToList();
				Assert.Equal(r[0].tempX, added[0].tempX);
				Assert.Equal(r[1].tempY, added.Last().tempY);
				for (int i = 1; i <= inner; i++)
				{
					Assert.Equal(10.0 * i, Dist(added[i], r[0].tempX, r[0].tempY), 6);
					Assert.Equal(l - 10.0 * i, Dist(added[i], r[1].tempX, r[1].tempY), 6);
				}
			}
		}

		/// <summary>The grid point dx north and dy east of the current position, as B, L in degrees.</summary>
		static double[] Beside(FrmDiffWork work, double dx, double dy)
		{
			double b = 0, l = 0, h = 0;
			QUADATIA.CoordLib.Coord.xyhtoBLH(CGbParas.m_DatumPar, CGbParas.m_TempPar, Reflect.Get<double>(work, "m_dX") + dx, Reflect.Get<double>(work, "m_dY") + dy, 0, ref b, ref l, ref h);
			return new double[] { b * 180 / Math.PI, l * 180 / Math.PI };
		}

		/// <summary>
		/// Walks dx north and dy east in steps of at most 4 m, as the receiver reports them: a
		/// bigger jump is taken for a fly point (SetData.m_hrmsLimit) and not shown.
		/// </summary>
		static void Walk(FrmDiffWork work, double dx, double dy)
		{
			int n = (int)Math.Ceiling(Math.Sqrt(dx * dx + dy * dy) / 4);
			Assert.InRange(n, 0, 100);
			for (int i = 0; i < n; i++)
			{
				double[] next = Beside(work, dx / n, dy / n);
				MoveTo(work, next[0], next[1]);
			}
		}

		static string Label(FrmDiffWork work, string name)
		{
			return Reflect.Get<Label>(work, name).Text;
		}

		[Fact]
		public void PointStakeOutGuidesToATypedTappedOrSelectedTargetAndCuesTheArrival()
		{
			using (Dialogs d = new Dialogs())
			{
				FrmDiffWork work = OpenWork();
				MoveTo(work, 30.0, -80.9);
				double x0 = Reflect.Get<double>(work, "m_dX"), y0 = Reflect.Get<double>(work, "m_dY");

				// The target typed as grid coordinates, 30 m north and 40 m east.
				d.On("FrmStakePoint", f => { Type(f, "txt1", (x0 + 30).ToString("R")); Type(f, "txt2", (y0 + 40).ToString("R")); Reflect.Click(f, "picOK_Click"); });
				Reflect.Click(work, "menuGoal_Click");
				Assert.True(d.AllDone, string.Join(" | ", d.Seen));
				Assert.Equal(MyOperation.StakePoint, work.m_CurrentOperation);
				MoveTo(work, 30.0, -80.9);
				Assert.Equal(Resources.DiffWork_Goal + "50", Label(work, "lblDis"));
				Assert.Equal(Resources.DiffWork_North + "30", Label(work, "lblDelx"));
				Assert.Equal(Resources.DiffWork_East + "40", Label(work, "lblDely"));

				// Nearer, then within the stake precision: the arrival is cued once.
				Walk(work, 25, 35);
				Assert.Equal(Resources.DiffWork_Goal + "7.1", Label(work, "lblDis"));
				Assert.Equal((byte)1, Reflect.Get<byte>(work, "stakeSta"));
				Assert.False(Reflect.Get<bool>(work, "m_bStakeRemind"));
				Walk(work, 4.5, 4.5);
				Assert.Equal((byte)2, Reflect.Get<byte>(work, "stakeSta"));
				Assert.True(Reflect.Get<bool>(work, "m_bStakeRemind"));

				// The target tapped on the map: the map point under the pen.
				d.On("FrmStakePoint", f => { Reflect.Get<RadioButton>(f, "rdoMap").Checked = true; Reflect.Click(f, "picOK_Click"); });
				Reflect.Click(work, "menuGoal_Click");
				Assert.Equal((byte)2, work.m_stkPtType);
				ZenroLor.PointD tap = ZenroLor.VectorLayer.ScreenToClient(CGbParas.m_ConvertParams, 100, 80);
				MouseEventArgs pen = new MouseEventArgs(MouseButtons.Left, 1, 100, 80, 0);
				Reflect.Call(work, "picWork_MouseDown", work, pen);
				Reflect.Call(work, "picWork_MouseUp", work, pen);
				Assert.Equal(tap.X, CGbParas.m_cursltB);
				Assert.Equal(tap.Y, CGbParas.m_cursltL);
				Walk(work, CGbParas.m_cursltX - Reflect.Get<double>(work, "m_dX"), CGbParas.m_cursltY - Reflect.Get<double>(work, "m_dY"));
				Assert.Equal(Resources.DiffWork_Goal + "0", Label(work, "lblDis"));

				// The target taken from a point selected on a layer (the selection menu's target),
				// once the typed or tapped one is ended by cancelling its dialog.
				Reflect.Click(work, "menuGoal_Click");
				ZenroLor.VectorLayer layer = PointLayer(30.0002, -80.9002);
				work.SelectInfo.Add(new FrmDiffWork.selectInfo { selectFea = layer.LayerName, selectNum = 0 });
				work.m_sltInfoIndex = work.SelectInfo.Count - 1;
				Reflect.Click(work, "menu_Goal_Click");
				CGbParas.m_VectorLayer.Remove(layer);
				double gx = 0, gy = 0, gh = 0;
				QUADATIA.CoordLib.Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, 30.0002 * Math.PI / 180, -80.9002 * Math.PI / 180, 0, ref gx, ref gy, ref gh);
				Assert.Equal(gx, CGbParas.m_cursltX, 6);
				Assert.Equal(gy, CGbParas.m_cursltY, 6);
				Walk(work, gx - Reflect.Get<double>(work, "m_dX") - 3, gy - Reflect.Get<double>(work, "m_dY") - 4);
				Assert.Equal(Resources.DiffWork_Goal + "5", Label(work, "lblDis"));
			}
		}

		[Fact]
		public void LineStakeOutFromTwoPointsGivesSideAndStationAndLogsTheStakePoints()
		{
			string setData = new SetData().m_Path.Replace('\\', '/');
			string kept = File.Exists(setData) ? File.ReadAllText(setData) : null;
			string dir = PtyDevice.TempDir();
			string log = dir + "\\stake.txt";
			try
			{
				using (Dialogs d = new Dialogs())
				{
					FrmDiffWork work = OpenWork();
					MoveTo(work, 30.0, -80.9);
					double x0 = Reflect.Get<double>(work, "m_dX"), y0 = Reflect.Get<double>(work, "m_dY");
					// A point file: a header line, then name, time, B, L, H, x, y, h by tabs.
					string points = Path.Combine(dir, "points.txt");
					File.WriteAllText(points, "name\ttime\tB\tL\tH\tx\ty\th\nA\t0\t0\t0\t0\t1\t1\t0\nEnd\t0\t0\t0\t0\t" + (x0 + 100).ToString("R") + "\t" + y0.ToString("R") + "\t0\n");

					// The settings: guidance by line, the line's start typed 20 m south, its end the
					// second point of the file, 100 m north; the stake log.
					d.On("FrmSetPara", f =>
					{
						Reflect.Click(f, "btnStake_Click");
						Reflect.Click(f, "btnLineStk_Click");
						Reflect.Click(f, "picOK_Click");
					});
					d.On("FrmSetStake", f => { Reflect.Get<RadioButton>(f, "rdoLine").Checked = true; Reflect.Click(f, "picOK_Click"); });
					d.On("FrmLineStake", f =>
					{
						Reflect.Set(f, "m_ptListFile", points);
						Reflect.Click(f, "btnEnter1_Click");
						Reflect.Click(f, "btPt2_Click");
						Reflect.Get<CheckBox>(f, "checkBox1").Checked = true;
						Type(f, "textBox1", log);
						Reflect.Click(f, "picOK_Click");
					});
					d.On("FrmLnStkEtrCoord", f => { Type(f, "txtx", (x0 - 20).ToString("R")); Type(f, "txty", y0.ToString("R")); Type(f, "txtPtName", "Start"); Reflect.Click(f, "picOK_Click"); });
					d.On("FrmLnStkPtList", f =>
					{
						ListView list = Reflect.Get<ListView>(f, "lstCoorLib");
						list.Focus();
						list.Items[1].Checked = true;
						Reflect.Click(f, "picOK_Click");
					});
					Reflect.Click(work, "menuSetup_Click");
					Assert.True(d.AllDone, string.Join(" | ", d.Seen));
					Assert.NotNull(CGbParas.road);
					Assert.Equal(x0 + 100, CGbParas.sdata.m_X2, 6);

					// Station 50 of the line, 5 m to its left (west): the target.
					d.On("FrmPointSampling", f => { Type(f, "txtStation", "50"); Type(f, "txtOffset", "5"); Reflect.Click(f, "picOK_Click"); });
					Reflect.Click(work, "menuItemLineStake_Click");
					Assert.True(d.AllDone, string.Join(" | ", d.Seen));
					Assert.Equal(x0 + 30, CGbParas.m_cursltX, 6);
					Assert.Equal(y0 - 5, CGbParas.m_cursltY, 6);

					// East of the line, then west of it; the foot of the perpendicular 30.4 m from the target.
					Walk(work, 0, 3);
					Assert.Equal(Resources.DiffWork_GoLeft + "3", Label(work, "lblDelx"));
					Assert.Equal(Resources.DiffWork_Backward + "30.4", Label(work, "lblDely"));
					Walk(work, 0, -6);
					Assert.Equal(Resources.DiffWork_ToRight + "3", Label(work, "lblDelx"));

					// The stake point logged (a header, then the point), and the next station declined.
					d.On("FrmPointSampling", f => Reflect.Click(f, "picClose_Click"));
					Reflect.Click(work, "btnSltRec_Click");
					string[] lines = File.ReadAllLines(dir + "/stake.txt");
					Assert.Equal(2, lines.Length);
					string[] rec = lines[1].Split(',');
					Assert.Equal("0", rec[0]);
					Assert.Equal(Reflect.Get<double>(work, "m_dX").ToString(), rec[5]);
					Assert.Equal(Reflect.Get<double>(work, "m_dY").ToString(), rec[6]);
					Assert.False(Reflect.Get<MenuItem>(work, "menuItemLineStake").Checked);
				}
			}
			finally
			{
				if (kept != null) File.WriteAllText(setData, kept); else File.Delete(setData);
				CGbParas.sdata = new SetData();
				CGbParas.road = null;
				CGbParas.m_LSdtlFilePath = string.Empty;
			}
		}

		[Fact]
		public void OffsetDialogsRefuseInputThatGivesNoPointAndAutoRecording()
		{
			using (Dialogs d = new Dialogs())
			{
				FrmDiffWork work = OpenWork();
				int n = work.TempCoor.Count;
				d.Yes.Add(Resources.Pj_Exit);

				// Circles of 0.3 and 0.3 of the baseline do not meet: refused, the dialog left with its Yes.
				TakeTwo(work, d, "menu_PtsDis_Click", "FrmPJPtsDis", (f, l) => { Enter(0.3, 0.3, true)(f, l); Reflect.Click(f, "picClose_Click"); });
				Assert.Contains("MessageBoxForm: " + Resources.GPRS_CheckInputValues, d.Seen);
				// A zero interval: refused.
				TakeTwo(work, d, "menu_PtsDisSpan_Click", "FrmPJPtsInterval", (f, l) => { Type(f, "txtInter", "0"); Reflect.Click(f, "picOK_Click"); Reflect.Click(f, "picClose_Click"); });
				Assert.Contains("MessageBoxForm: " + Resources.PJPtsInterval_Interval, d.Seen);
				Assert.Equal(n, work.TempCoor.Count);
				Assert.Empty(work.PJCoors);
				Assert.Equal(30, CGbParas.m_pjSlt);
				// A text interval at a capture button is saved as 0 and the point is taken.
				CGbParas.para1 = 10;
				d.On("FrmPJPtsInterval", f => { Type(f, "txtInter", "x"); Reflect.Click(f, "btnFirst_Click"); });
				Reflect.Click(work, "menu_PtsDisSpan_Click");
				Assert.Equal(0, CGbParas.para1);
				// A text interval at OK after a kept one: its message, and nothing computed.
				TakeTwo(work, d, "menu_PtsDisSpan_Click", "FrmPJPtsInterval", (f, l) => { CGbParas.para1 = 10; Type(f, "txtInter", "x"); Reflect.Click(f, "picOK_Click"); Reflect.Click(f, "picClose_Click"); });
				Assert.Equal(n, work.TempCoor.Count);

				// While auto-recording no offset dialog opens.
				Reflect.Set(work, "_autoRec", true);
				int seen = d.Seen.Count;
				foreach (string menu in new string[] { "menu_PtsDis_Click", "menu_PtsAng_Click", "menu_PtDisAng_Click_1", "menu_PtsDisSpan_Click" })
					Reflect.Click(work, menu);
				Reflect.Set(work, "_autoRec", false);
				Assert.Equal(Enumerable.Repeat("MessageBoxForm: " + Resources.DiffWork_StopForward, 4), d.Seen.Skip(seen));
			}
		}

		[Fact]
		public void StakeTargetsAreTakenAsTypedAndBadInputOrAnotherStakeOutIsRefused()
		{
			using (Dialogs d = new Dialogs())
			{
				FrmDiffWork work = OpenWork();
				MoveTo(work, 30.0, -80.9);

				// B, L in the survey's angle format (decimal degrees here): the grid target follows.
				CGbParas.sdata._blhtype = QUADATIA.CoordLib.BLHType.DD;
				d.On("FrmStakePoint", f =>
				{
					Reflect.Get<RadioButton>(f, "rdoBL").Checked = true;
					Type(f, "txt1", "30.0001");
					Type(f, "txt2", "x");
					Reflect.Click(f, "picOK_Click");
					Type(f, "txt2", "-80.9001");
					Reflect.Click(f, "picOK_Click");
				});
				Reflect.Click(work, "menuGoal_Click");
				Assert.Contains("MessageBoxForm: " + Resources.StakePoint_FormatError, d.Seen);
				double x = 0, y = 0, h = 0;
				QUADATIA.CoordLib.Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, 30.0001 * Math.PI / 180, -80.9001 * Math.PI / 180, 0, ref x, ref y, ref h);
				Assert.Equal(x, CGbParas.m_cursltX, 6);
				Assert.Equal(y, CGbParas.m_cursltY, 6);
				Assert.Equal((byte)1, work.m_stkPtType);

				// Leaving the stake precision for the near distance arms the cue again.
				Walk(work, x - Reflect.Get<double>(work, "m_dX"), y - Reflect.Get<double>(work, "m_dY"));
				Assert.True(Reflect.Get<bool>(work, "m_bStakeRemind"));
				Walk(work, 6, 0);
				Assert.False(Reflect.Get<bool>(work, "m_bStakeRemind"));

				// Each stake-out is refused while the other runs (the point one ends when its dialog is
				// cancelled); a station off the line is refused.
				CGbParas.road = new CRoadSection(x, y, 0, 0, 0, 100, -1, 1000);
				Reflect.Click(work, "menuItemLineStake_Click");
				Assert.Equal("MessageBoxForm: " + Resources.DiffWork_PointStatke, d.Seen.Last());
				Reflect.Click(work, "menuGoal_Click");
				Assert.Equal(MyOperation.None, work.m_CurrentOperation);
				d.On("FrmPointSampling", f =>
				{
					Type(f, "txtStation", "1100.5");
					Reflect.Click(f, "picOK_Click");
					Type(f, "txtStation", "1100");
					Reflect.Click(f, "picOK_Click");
				});
				Reflect.Click(work, "menuItemLineStake_Click");
				CGbParas.road = null;
				Assert.Equal(2, d.Seen.Count(t => t == "MessageBoxForm: " + Resources.StakePoint_FormatError));
				Assert.Equal(x + 100, CGbParas.m_cursltX, 6);
				Reflect.Click(work, "menuGoal_Click");
				Assert.Equal("MessageBoxForm: " + Resources.DiffWork_EndLineStake, d.Seen.Last());
				CGbParas.sdata = new SetData();
			}
		}
	}
}
