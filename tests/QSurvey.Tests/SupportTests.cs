using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using ZenroLor;
using Xunit;

namespace QSurvey.Tests
{
	/// <summary>005's support classes: survey maths, road and curve stations, zip, the point-layer SQLite mirror.</summary>
	public class SupportTests
	{
		static CMathCalculateLibrary.calcPts P(double x, double y)
		{
			return new CMathCalculateLibrary.calcPts { x = x, y = y };
		}

		[Fact]
		public void LengthAreaAndOffsetPointsOfTheCollectedPoints()
		{
			var calc = new CMathCalculateLibrary();
			calc.pts.AddRange(new[] { P(0, 0), P(3, 4), P(3, 0) });
			Assert.Equal(9, calc.Length(), 9);
			// a closed unit square, as the work screen hands its temp points over
			calc.pts.Clear();
			calc.pts.AddRange(new[] { P(0, 0), P(1, 0), P(1, 1), P(0, 1), P(0, 0) });
			Assert.Equal(1, Math.Abs(calc.GetArea()), 9);
			var ring = new List<XCoord> { new XCoord(0, 0), new XCoord(1, 0), new XCoord(1, 1), new XCoord(0, 1), new XCoord(0, 0) };
			Assert.Equal(1, MyMath.GetArea(ring), 9);
			// points every 3 m along a 10 m line, ends left out
			calc.pjPtsItv(0, 0, 0, 10, 3);
			Assert.Equal(2, calc.pts.Count);
			Assert.Equal(0, calc.pts[1].x, 9);
			Assert.Equal(6, calc.pts[1].y, 9);
			// distance-distance: 5 m from (0,0) and 5 m from (8,0)
			calc.pts.Clear();
			calc.pjPtsDis(0, 0, 8, 0, 5, 5);
			Assert.Equal(4, calc.pts[0].x, 9);
			Assert.Equal(3, Math.Abs(calc.pts[0].y), 9);
			// distance and angle from a point
			calc.pjPtAngleDis(1, 1, 2, 90);
			Assert.Equal(1, calc.pts[0].x, 9);
			Assert.Equal(3, calc.pts[0].y, 9);
		}

		[Fact]
		public void AngleBetweenTwoLinesInDegreesMinutesSeconds()
		{
			var calc = new CMathCalculateLibrary();
			AngleFormat a = calc.Angle(P(0, 0), P(1, 1), P(0, 0), P(1, 0));
			Assert.Equal(45, a.Du, 9);
			Assert.Equal(45, a.degree);
			Assert.Equal(0, a.minute);
			Assert.Equal(0, a.second, 6);
			// the heading of the position marker for a step due north (x north, y east)
			QUADATIA.CoordLib.QUADATIADatumPar datum = CGbParas.m_DatumPar;
			CGbParas.m_DatumPar = new QUADATIA.CoordLib.QUADATIADatumPar();
			try
			{
				Assert.Equal(0, CGbParas.GetAzimuth(10, 20, 15, 20), 9);
			}
			finally
			{
				CGbParas.m_DatumPar = datum;
			}
		}

		[Fact]
		public void RoadSectionStationsOnALineAnArcAndATransition()
		{
			// a straight section heading along X
			var line = new CRoadSection(10, 20, 0, 0, 0, 100, 1, 0);
			double x = 0, y = 0;
			line.GetPosAtL(50, ref x, ref y);
			Assert.Equal(60, x, 6);
			Assert.Equal(20, y, 6);
			line.GetSidePosAtL(50, 5, 1, ref x, ref y);
			Assert.Equal(25, y, 6);
			// a quarter circle of radius 100
			var arc = new CRoadSection(0, 0, 0, 0.01, 0.01, 50 * Math.PI, 1, 0);
			arc.GetPosAtL(50 * Math.PI, ref x, ref y);
			Assert.Equal(100, x, 5);
			Assert.Equal(100, y, 5);
			Assert.Equal(Math.PI / 2, arc.GetAziAtL(50 * Math.PI), 9);
			// a transition from straight to radius 100 over 100 m turns by 0.5 rad
			var spiral = new CRoadSection(0, 0, 0, 0, 0.01, 100, 1, 0);
			Assert.Equal(0.5, spiral.GetAziAtL(100), 9);
			spiral.GetBoundingBox();
			Assert.Equal(0, spiral.MinX, 9);
			Assert.True(spiral.MaxX > 95 && spiral.MaxX < 100);
		}

		[Fact]
		public void CurveRadiusFromChordAndArcLength()
		{
			var known = new Curve();
			known.initCurve_R_a(60, 1);
			Assert.Equal(60, known.L, 9);
			var curve = new Curve();
			curve.initCurve_C_L(known.C, known.L);
			Assert.Equal(60, curve.R, 3);
			Assert.Equal(1, curve.a, 5);
			Assert.Equal(known.h, curve.h, 3);
			curve.initCurve_R_C(60, known.C);
			Assert.Equal(1, curve.a, 9);
		}

		[Fact]
		public void FilesZippedForUploadUnzipBack()
		{
			string dir = PtyDevice.TempDir();
			string src = Path.Combine(dir, "src");
			string dst = Path.Combine(dir, "dst");
			Directory.CreateDirectory(src);
			Directory.CreateDirectory(dst);
			var data = new byte[5000];
			new Random(7).NextBytes(data);
			File.WriteAllBytes(Path.Combine(src, "a.bin"), data);
			File.WriteAllText(Path.Combine(src, "b.txt"), "Q");
			string zip = Path.Combine(dst, "up.ZIP");
			new ZipClass().ZipFiles(new[] { Path.Combine(src, "a.bin"), Path.Combine(src, "b.txt") }, zip, 2048);
			string[] files = ZipClass.UnZip(zip, dst);
			Assert.Equal(2, files.Length);
			Assert.Equal(data, File.ReadAllBytes(Path.Combine(dst, "a.bin")));
			Assert.Equal("Q", File.ReadAllText(Path.Combine(dst, "b.txt")));
			// an entry in a subfolder lands in that subfolder of the target
			new ZipClass().ZipFiles(new[] { new ZipClass.ZipFileName(Path.Combine(src, "b.txt"), "sub/b.txt") }, zip, 2048);
			Assert.Single(ZipClass.UnZip(zip, dst));
			Assert.Equal("Q", File.ReadAllText(Path.Combine(dst, "sub", "b.txt")));
			// a damaged archive gives null rather than an exception
			File.WriteAllText(zip, "not a zip");
			Assert.Null(ZipClass.UnZip(zip, dst));
			// a missing file to zip is reported to the caller
			Assert.Throws<FileNotFoundException>(() => new ZipClass().ZipFile(Path.Combine(src, "none"), zip, 6, 2048));
		}

		static object Scalar(string db, string sql)
		{
			using (var con = new SQLiteConnection("Data Source=" + db))
			{
				con.Open();
				return new SQLiteCommand(sql, con).ExecuteScalar();
			}
		}

		[Fact]
		public void PointLayerMirroredInSQLite()
		{
			string db = Path.Combine(PtyDevice.TempDir(), "back.db");
			var back = new BackDBSManger();
			back.OpenDB(db);
			// a layer name with a quote, and the layer's own field types
			back.CreateTable("Well's", new[] { FieldType.Text, FieldType.Integer, FieldType.Double }, new[] { "Name", "Depth", "Flow" });
			Assert.True(back.CheckTableExist("Well's"));
			var pt = new XPoint(3000.5, 500.25, 12.5f) { EntityID = 7 };
			// an optional field left empty is stored as empty text
			back.InsertRow("Well's", new[] { "W1", "", "0.123456789012345" }, pt, new XGPSInfo(0.8f, 4, 0, 1.5f, 20240101, 120000), new[] { FieldType.Text, FieldType.Integer, FieldType.Double });
			Assert.Equal("W1", Scalar(db, "select Name from 'Well''s' where ID=7"));
			Assert.Equal(1L, Convert.ToInt64(Scalar(db, "select count(*) from 'Well''s' where Depth=''")));
			// DOUBLE fields keep their text, so no digit is lost
			Assert.Equal("0.123456789012345", Scalar(db, "select Flow from 'Well''s'"));
			Assert.Equal(4L, Convert.ToInt64(Scalar(db, "select SolType from 'Well''s'")));
			// rows are found by the entity's ID, as the callers pass it
			back.UpdateProperty("Well's", 7, new[] { "W2", "13", "" }, new[] { "Name", "Depth", "Flow" }, new[] { FieldType.Text, FieldType.Integer, FieldType.Double });
			back.UpdateCoord("Well's", 7, new XPoint(1, 2, 3));
			Assert.Equal("W2", Scalar(db, "select Name from 'Well''s' where ID=7"));
			Assert.Equal(2.0, Convert.ToDouble(Scalar(db, "select Y from 'Well''s' where ID=7")));
			back.DeleteRow(7, "Well's");
			Assert.Equal(0L, Convert.ToInt64(Scalar(db, "select count(*) from 'Well''s'")));
			back.DeleteTabel("Well's");
			Assert.False(back.CheckTableExist("Well's"));
			back.CloseDB();
		}
	}
}
