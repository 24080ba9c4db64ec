/*
 * Tests the core angle, point-file, control-point, fill/dig, total-station and screen-mapping
 * types by round trips: each value is written out and read back, and the result is compared field
 * by field. The angle tests share the static latitude and longitude, whose formatted texts appear
 * in full in the expected strings. The point-file tests build their records with Point, compare
 * them with AssertSame, and write their files under PtyDevice.TempDir.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using BrabeRo.Data;
using QUADATIA;
using QUADATIA.Data;
using Xunit;

namespace QSurvey.Tests
{
	/// <summary>The QUADATIA core data (011, 002) as the program builds it: angles, point files, screen mapping.</summary>
	public class CoreDataTests
	{
		/// <summary>
		/// 37°26′31.259″ north in radians; its seconds give the minute decimals expected later
		/// (31.259 / 60 = 0.5209833).
		/// </summary>
		static readonly double Lat = (37 + 26 / 60.0 + 31.259 / 3600) * Math.PI / 180;
		/// <summary>
		/// Negative, so a west longitude: the masked forms end in W and the unmasked forms start
		/// with a minus sign.
		/// </summary>
		static readonly double Lon = -(120 + 5 / 60.0 + 7.5 / 3600) * Math.PI / 180;
		const double Sec = Math.PI / 180 / 3600;

		/// <summary>
		/// A null expected text means that form is only checked to read back to the same radians,
		/// not checked letter for letter.
		/// </summary>
		[Theory]
		[InlineData(Dms.StringType.DD_MM_SS, true, "37:26:31.259N", "120:5:7.500W")]
		[InlineData(Dms.StringType.DD_MM_SS0, false, "37°26′31.2590″", "-120°5′7.5000″")]
		[InlineData(Dms.StringType.DDMM_MM, true, null, null)]
		[InlineData(Dms.StringType.Radian, false, null, null)]
		public void AnglesFormatAndParseBackInEachForm(Dms.StringType form, bool mask, string latText, string lonText)
		{
			// The mask flag chooses a hemisphere letter over a sign, and the last flag says
			// whether the value is a latitude.
			string b = Dms.ToString(Lat, form, mask, true), l = Dms.ToString(Lon, form, mask, false);
			if (latText != null)
			{
				Assert.Equal(latText, b);
				Assert.Equal(lonText, l);
			}
			double rb, rl;
			// Each text is read back with the same latitude flag it was written with; the check
			// holds to eight decimal places of a radian.
			Assert.True(Dms.FromString(b, form, true, out rb));
			Assert.True(Dms.FromString(l, form, false, out rl));
			Assert.Equal(Lat, rb, 8);
			Assert.Equal(Lon, rl, 8);
			// an angle value formats itself as the static form does
			Dms d = new Dms();
			d.Radian = Lon;
			Assert.Equal(l, d.ToString(form, mask, false));
		}

		[Fact]
		public void AnglesReadTheReceiverAndSignedForms()
		{
			double r;
			// NMEA ddmm.mmmm, under the names the receiver protocols use
			Assert.True(Dms.FromString("3726.5210", Dms.StringType.Dm, true, out r));
			Assert.Equal((37 + 26.521 / 60) * Math.PI / 180, r, 10);
			// Longitude takes three degree digits: "12005.1250" is 120° plus 5.125 minutes.
			Assert.True(Dms.FromString("12005.1250", Dms.StringType.NMEAStringWithB, false, out r));
			Assert.Equal((120 + 5.125 / 60) * Math.PI / 180, r, 10);
			// This form reads the degree, minute and second symbols instead of colons.
			Assert.True(Dms.FromString("37°26′31.259″", Dms.StringType.DD_MM_SS2, true, out r));
			Assert.Equal(Lat, r, 10);
			// without the hemisphere mask a sign stands in front, and either sign reads back
			string text = Dms.ToString(Lon, Dms.StringType.DD_MM_SS, false, false);
			Assert.Equal("-120:5:7.500", text);
			Assert.True(Dms.FromString(text, Dms.StringType.DD_MM_SS, false, out r));
			Assert.Equal(Lon, r, 10);
			// A trailing S makes the value negative even though no minus sign is written.
			Assert.True(Dms.FromString("37:26:31.259S", Dms.StringType.DD_MM_SS, true, out r));
			Assert.Equal(-Lat, r, 10);
			// A field that is not a number makes the read fail, and the method returns false.
			Assert.False(Dms.FromString("37:xx:31", Dms.StringType.DD_MM_SS, true, out r));
			// the import/export layouts keep the sign or hemisphere, and read it back
			text = Dms.ToString(Lon, AngleType.DDMMSS, false, false);
			Assert.Equal("-120:5:7.5000", text);
			Assert.True(Dms.TryParse(text, AngleType.DDMMSS, ref r));
			Assert.Equal(Lon, r, 10);
			Assert.Equal("120°5′7.5000″W", Dms.ToString(Lon, AngleType.DMS, true, false));
			// the minute layouts carry the seconds as decimals of a minute, and read back
			foreach (Tuple<AngleType, string> form in new[] { Tuple.Create(AngleType.DDMM, "37:26.5209833"), Tuple.Create(AngleType.DpM, "37.265209833") })
			{
				Assert.Equal(form.Item2, Dms.ToString(Lat, form.Item1, false, true));
				Assert.True(Dms.TryParse(form.Item2, form.Item1, ref r));
				Assert.Equal(Lat, r, 9);
			}
			Dms d = new Dms();
			Assert.True(d.FromString("120:5:7.5W", Dms.StringType.DD_MM_SS, false));
			Assert.Equal(Lon, d.Radian, 10);
			// -0.5 rad is -28.6479°, which is 28° 38′ 52.4″; the parts checked next all carry the
			// minus sign.
			Assert.True(d.FromString("-0.5", Dms.StringType.Radian, true));
			Assert.Equal(-0.5, d.Radian);
			Assert.Equal(new[] { -28.0, -38.0 }, new[] { d.d, d.m });
			Assert.Equal(-52.4, d.s, 1);
		}

		/// <summary>
		/// Sets every field the file and CSV layouts carry, so a round trip that drops any one of
		/// them fails AssertSame; the two points made from it differ only in name and x.
		/// </summary>
		static StorePoint Point(string name, double x)
		{
			StorePoint p = new StorePoint();
			p.PointName = name;
			p.Xyh.x = x; p.Xyh.y = 500123.4567; p.Xyh.h = 12.3456;
			p.Blh84.B = Lat; p.Blh84.L = Lon; p.Blh84.H = 30.5;
			p.AntHeight = 1.8; p.Xrms = 0.012; p.Yrms = 0.015; p.Hrms = 0.031;
			p.Solution = (int)GpsPositionType.RTKInt;
			p.StoreTime[0] = "2015.03.04 10:11:12"; p.StoreTime[1] = "2015.03.04 10:11:13";
			p.Description = "kerb"; p.Station = 3; p.DiffAge = 2; p.Svs = 11; p.SvsShared = 9;
			p.Pdop = 1.5; p.AverageTimes = 5; p.OffSet = 0.25;
			return p;
		}

		/// <summary>
		/// The scalar fields are boxed into two object arrays, so a single Equal call compares all
		/// of them in order.
		/// </summary>
		static void AssertSame(StorePoint a, StorePoint b)
		{
			Assert.Equal(a.PointName, b.PointName);
			Assert.Equal(a.Xyh, b.Xyh);
			Assert.Equal(a.Blh84, b.Blh84);
			Assert.Equal(new object[] { a.AntHeight, a.Xrms, a.Yrms, a.Hrms, a.Solution, a.StoreTime[0], a.StoreTime[1], a.Description, a.Station, a.DiffAge, a.Svs, a.SvsShared, a.Pdop, a.AverageTimes, a.OffSet },
				new object[] { b.AntHeight, b.Xrms, b.Yrms, b.Hrms, b.Solution, b.StoreTime[0], b.StoreTime[1], b.Description, b.Station, b.DiffAge, b.Svs, b.SvsShared, b.Pdop, b.AverageTimes, b.OffSet });
		}

		[Fact]
		public void StorePointFileIsCreatedAppendedSavedAndLoaded()
		{
			string path = Path.Combine(PtyDevice.TempDir(), "job.pts");
			StorePointCollection points = new StorePointCollection();
			// The file starts with a header line; the check below skips everything up to the first
			// newline.
			Assert.True(points.CreateFile(path));
			StorePoint p1 = Point("P1", 3380123.25), p2 = Point("P2", 3380200.5);
			// Add only changes the list in memory and AppendFile only writes to the file, so both
			// are called for each point.
			points.Add(p1); points.AppendFile(p1);
			points.Add(p2); points.AppendFile(p2);
			byte[] file = File.ReadAllBytes(path);
			// After the header, the file is just the ToBytes blocks of the points, in the order
			// they were appended.
			Assert.Equal(p1.ToBytes().Concat(p2.ToBytes()), file.Skip(Array.IndexOf(file, (byte)'\n') + 1));
			// The backup copy holds exactly the same bytes as the main file.
			Assert.Equal(file, File.ReadAllBytes(points.BackupFileFullPath));

			StorePointCollection loaded = new StorePointCollection();
			loaded.FileFullPath = path;
			Assert.True(loaded.LoadFile());
			Assert.Equal(2, loaded.Count);
			AssertSame(p1, loaded[0]);
			AssertSame(p2, loaded[1]);

			// Removing P1 and editing P2 in memory changes nothing on disk until SaveFile writes
			// the whole list again.
			loaded.RemoveAt(0);
			loaded[0].Description = "moved";
			Assert.True(loaded.SaveFile());
			StorePointCollection again = new StorePointCollection();
			again.FileFullPath = path;
			Assert.True(again.LoadFile());
			AssertSame(loaded[0], again.Single());

			// an older text file with a line it cannot read is set aside whole, then rewritten
			string[] text = { "量测点版本:4 For CSV", p1.ToCsvString(), "P9,not a number,1,2" };
			File.WriteAllLines(path, text, Encoding.UTF8);
			// The load reports failure, but the lines it read before the bad one are kept.
			MessageBoxes.Closed(() => Assert.False(again.LoadFile()));
			// The unreadable file is copied unchanged to the same path with "1" appended.
			Assert.Equal(text, File.ReadAllLines(path + "1"));
			Assert.Equal("P1", again.Single().PointName);
		}

		[Fact]
		public void StorePointCsvImportSkipsABadLineAndExportWritesEveryPoint()
		{
			string dir = PtyDevice.TempDir();
			StorePoint p1 = Point("P1", 3380123.25), p2 = Point("P2", 3380200.5);
			string csv = Path.Combine(dir, "in.csv");
			// The second line holds column titles; the import skips it along with the header line.
			File.WriteAllLines(csv, new[] { "量测点版本:4 For CSV", "titles", p1.ToCsvString(), "P9,not a number,1,2", p2.ToCsvString() }, Encoding.UTF8);

			StorePointCollection points = new StorePointCollection();
			points.FileFullPath = Path.Combine(dir, "job.pts");
			Assert.True(points.ImportCsvFile(csv));
			// The line whose x is not a number is skipped, and the points around it are still
			// imported.
			Assert.Equal(new[] { "P1", "P2" }, points.Select(p => p.PointName));
			Assert.Equal(p2.Xyh, points[1].Xyh);
			Assert.Equal(Lat, points[1].Blh84.B, 8);
			Assert.Equal(Lon, points[1].Blh84.L, 8);
			Assert.Equal((int)GpsPositionType.RTKInt, points[1].Solution);
			Assert.Equal("kerb", points[1].Description);
			// version 4 keeps the fractions of the RMS values and of PDOP
			Assert.Equal(new[] { 0.012, 0.015, 0.031, 1.5 }, new[] { points[1].Xrms, points[1].Yrms, points[1].Hrms, points[1].Pdop }.Select(v => Math.Round(v, 6)));

			string outCsv = Path.Combine(dir, "out.csv");
			Assert.True(points.ExportCsvFile(outCsv));
			StorePointCollection back = new StorePointCollection();
			Assert.True(back.ImportCsvFile(outCsv));
			// Importing the exported file gives the same CSV text for every point, so the export
			// loses no field.
			Assert.Equal(points.Select(p => p.ToCsvString()), back.Select(p => p.ToCsvString()));
		}

		[Fact]
		public void ControlPointImportReadsPlaneAndEllipsoidalHeightFromTheirOwnColumns()
		{
			ControlPoint c = new ControlPoint();
			// The columns are name, x, y, plane height, a flag, B, L, ellipsoidal height and a
			// second flag.
			Assert.True(c.Initial(new[] { "K1", "100.5", "200.5", "12.5", "1", "37:26:31.259", "-120:5:7.5", "30.25", "2" }, c.StringList, AngleType.DDMMSS));
			// The plane height comes from the fourth column and the ellipsoidal height from the
			// eighth.
			Assert.Equal(new[] { 12.5, 30.25 }, new[] { c.Xyh.h, c.Blh.H });
		}

		[Fact]
		public void FillDigFileIsCreatedAppendedAndLoadedSkippingABadLine()
		{
			string dir = PtyDevice.TempDir();
			TSFillDigCollection fill = new TSFillDigCollection();
			Assert.True(fill.CreateFile(dir, "site.fdg"));
			// The first XYH is the design position and the second is the measured one.
			TSFillDigData a = new TSFillDigData(new XYH { x = 100.5, y = 200.25, h = 10.5 }, new XYH { x = 100.4, y = 200.3, h = 10.2 });
			a.PointName = "F1"; a.Code = "kerb"; a.Order = "2";
			Assert.True(fill.AppendFile(a));
			// This line has too few fields; it is written straight into the file so the load has
			// something to skip.
			File.AppendAllText(fill.FileFullPath, "F2,1,2\n");
			TSFillDigData b = new TSFillDigData(new XYH { x = 1, y = 2, h = 3 }, new XYH { x = 1.5, y = 2.5, h = 2 });
			b.PointName = "F3";
			Assert.True(fill.AppendFile(b));

			TSFillDigCollection loaded = new TSFillDigCollection();
			loaded.FileFullPath = Path.Combine(dir, "site.fdg");
			Assert.True(loaded.LoadFile());
			Assert.Equal(new[] { "F1", "F3" }, loaded.Select(p => p.PointName));
			Assert.Equal(a.XyhDesign, loaded[0].XyhDesign);
			// Design height minus measured height: 10.5 - 10.2 = 0.3.
			Assert.Equal(0.3, loaded[0].XyhDelta.h, 9);
			Assert.Equal(100.4, loaded[0].Xyh.x, 9);
			Assert.Equal("kerb", loaded[0].Code);
			Assert.Equal("2", loaded[0].Order);

			string csv = Path.Combine(dir, "site.csv");
			Assert.True(loaded.ExportCsvFile(csv));
			// The export begins with two header lines, followed by each record's ToString.
			Assert.Equal(new[] { a.ToString(), b.ToString() }, File.ReadAllLines(csv).Skip(2));
		}

		[Fact]
		public void TotalStationPointsRoundTripThroughTheirByteBlock()
		{
			TSStorePoint side = new TSStorePoint(ObsType.SS_SD, new TSRawData(new HR_V_SD { HR = 1.25, V = 1.5, SlopeDist = 123.456 }, 7));
			side.PointName = "S1"; side.PrismH = 1.6; side.Code = "tree"; side.Order = "1";
			side.CtlCode = "c"; side.Code2 = "c2"; side.Order2 = "o2"; side.Description = "near wall";
			side.Xyh.x = 10.5; side.Xyh.y = 20.25; side.Xyh.h = 3.125;
			side.Relative = true; side.RefPtName[0] = "A"; side.RefPtName[1] = "B";
			byte[] block = side.ToBytes(true);
			// The int at byte offset 4 holds the total length of the block.
			Assert.Equal(block.Length, BitConverter.ToInt32(block, 4));
			// XOR over all the bytes is zero, so the block carries a check byte that balances the
			// rest.
			Assert.Equal(0, block.Aggregate(0, (c, x) => c ^ x));

			// Three extra bytes are put in front so that TryParse is made to start reading at the
			// offset it is given.
			byte[] buffer = new byte[] { 1, 2, 3 }.Concat(block).ToArray();
			TSStorePoint back;
			Assert.True(TSStorePoint.TryParse(buffer, 3, out back));
			Assert.Equal(ObsType.SS_SD, back.SurType);
			Assert.Equal(7, back.STAId);
			Assert.Equal(new object[] { 1.25, 1.5, 123.456 }, new object[] { back.RawData.HR, back.RawData.V, back.RawData.SlopeDist });
			Assert.Equal(new[] { "S1", "tree", "1", "c", "c2", "o2", "near wall" },
				new[] { back.PointName, back.Code, back.Order, back.CtlCode, back.Code2, back.Order2, back.Description });
			Assert.Equal(1.6, back.PrismH);
			Assert.Equal(side.Xyh, back.Xyh);
			Assert.True(back.Relative);
			Assert.Equal(new[] { "A", "B" }, back.RefPtName);
			// Writing the parsed point again gives exactly the same bytes.
			Assert.Equal(block, back.ToBytes(true));

			// a foresight distance point carries no raw reading
			TSStorePoint fore = new TSStorePoint(ObsType.FS_SD, null);
			fore.PointName = "F1"; fore.Xyh.x = 1; fore.Xyh.y = 2; fore.Xyh.h = 3;
			Assert.True(TSStorePoint.TryParse(fore.ToBytes(true), 0, out back));
			Assert.Equal(ObsType.FS_SD, back.SurType);
			Assert.Null(back.RawData);
			Assert.Equal("F1", back.PointName);
			Assert.Equal(fore.Xyh, back.Xyh);
			// the plain layout is not read as a raw block
			Assert.True(TSStorePoint.TryParse(fore.ToBytes(false), 0, out back));
			Assert.Equal(new[] { "", "" }, new[] { back.PointName, back.Code });
		}

		[Fact]
		public void ScreenPointsMapToSurveyPointsAndBack()
		{
			// Scale 2, centre (100, 50) on a 200 × 100 screen: sx = 100 + (60 − 50) × 2 = 120 and
			// sy = 50 − (90 − 100) × 2 = 70.
			ScreenPointConvertor c = new ScreenPointConvertor(200, 100);
			c.Scale = 2; c.CenterX = 100; c.CenterY = 50;
			double sx = 0, sy = 0, x = 0, y = 0;
			// survey X points north (screen up), Y east (screen right)
			c.ToClientPoint(90, 60, ref sx, ref sy);
			Assert.Equal(new[] { 120.0, 70.0 }, new[] { sx, sy });
			c.ToSurveyPoint(120, 70, ref x, ref y);
			Assert.Equal(new[] { 90.0, 60.0 }, new[] { x, y });

			// With a rotation and the other axis convention, an exact expected value is not easy
			// to work out, so the check is a round trip from the screen to the survey plane and
			// back.
			c.Rotate = 0.7; c.IsNorthX = false;
			c.ToSurveyPoint(37, 81, ref x, ref y);
			c.ToClientPoint(x, y, ref sx, ref sy);
			Assert.Equal(37, sx, 9);
			Assert.Equal(81, sy, 9);
			int ix = 0, iy = 0;
			// The integer overload rounds, so it may land up to one pixel off.
			c.ToClientPoint(x, y, ref ix, ref iy);
			Assert.True(Math.Abs(ix - 37) <= 1 && Math.Abs(iy - 81) <= 1);
		}

		[Fact]
		public void IsNeedDrawGrantsEachGridCellOnceUntilTheViewChanges()
		{
			ScreenPointConvertor c = new ScreenPointConvertor(240, 180);
			c.Scale = 1; c.CenterX = 1000; c.CenterY = 2000;
			Assert.True(c.IsNeedDraw(1000, 2000));
			// One unit from the point already granted, at scale 1, falls in the same cell and is
			// refused.
			Assert.False(c.IsNeedDraw(999, 1999));
			Assert.True(c.IsNeedDraw(1010, 2000));
			Assert.False(c.IsNeedDraw(1000 + 5 * 19, 2000));
			Assert.False(c.IsNeedDraw(1000, 2000 - 5 * 24));
			// Moving the centre is a change of view, so a cell that was already granted can be
			// granted again.
			c.CenterX = 1001;
			Assert.True(c.IsNeedDraw(1001, 2000));
			Assert.True(c.IsNeedDrawByPixel(12, 12, true, "P12"));
			Assert.False(c.IsNeedDrawByPixel(20, 5));
		}
	}
}
