using System;
using System.IO;
using System.Windows.Forms;
using QUADATIA.CoordLib;
using QUADATIA.Data;
using Xunit;

namespace QSurvey.Tests
{
	/// <summary>QUADATIA.CoordLib: WGS-84 to grid and back, the coordinate-system dialog and its .dam files, angle text.</summary>
	public class CoordLibTests
	{
		static double Rad(double d, double m, double s) { return (d + m / 60 + s / 3600) * Math.PI / 180; }

		[Fact]
		public void AWgs84PointGivesItsPublishedUtmGridValue()
		{
			// the shipped sample datum, loaded as the work screen loads the project's
			var set = new CoordSetCE.CoordSetCE();
			Assert.True(set.LoadDatum("UTM50N"));
			// 30°30′N 114°30′E, the README's stand-in position: UTM zone 50, 260061 m E, 3376849 m N (whole metres)
			double x = 0, y = 0, h = 0;
			Coord.BLHtoxyh(set.datumPar, set.tempPar, Rad(30, 30, 0), Rad(114, 30, 0), 100, ref x, ref y, ref h);
			Assert.Equal(3376849, Math.Floor(x));
			Assert.Equal(260061, Math.Floor(y));
			Assert.Equal(100, h, 9);
		}

		[Fact]
		public void ZonedGridWithSevenParametersGoesThereAndBack()
		{
			var datum = new QUADATIADatumPar { A = 6378245, InvF = 298.3 };
			datum.PPs.FenDai = FenDaiStyle.SanDuDai;
			datum.PPs.Add = 39;
			datum.PPs.bAdd = true;
			double x = 0, y = 0, h = 0, b = 0, l = 0, hh = 0;
			// 3° zone 39 has its central meridian at 117°E, and y carries the zone number
			Coord.BLHtoxyh(datum, null, Rad(39, 54, 0), Rad(117, 0, 0), 0, ref x, ref y, ref h);
			Assert.Equal(39500000, y, 6);
			// the seven parameters of the EPSG guidance note's position-vector example (WGS 72 to WGS 84)
			var temp = new QUADATIATempPar { Dz = 4.5, Rz = 0.554, Scale = 0.219 };
			XYZ p = temp.Forward(new XYZ { X = 3657660.66, Y = 255768.55, Z = 5201382.11 });
			Assert.Equal(3657660.78, p.X, 0.01);
			Assert.Equal(255778.43, p.Y, 0.01);
			Assert.Equal(5201387.75, p.Z, 0.01);
			temp = new QUADATIATempPar { Dx = -12.5, Dy = 130.2, Dz = 84.7, Rx = 0.9, Ry = -1.2, Rz = 2.1, Scale = -3.4 };
			double B = Rad(39, 54, 27.5), L = Rad(116, 23, 29.1), H = 52.3;
			Coord.BLHtoxyh(datum, temp, B, L, H, ref x, ref y, ref h);
			Assert.Equal(39, (int)(y / 1000000));
			Coord.xyhtoBLH(datum, temp, x, y, h, ref b, ref l, ref hh);
			Assert.Equal(B, b, 10);
			Assert.Equal(L, l, 10);
			Assert.Equal(H, hh, 4);
		}

		[Fact]
		public void TheDialogCreatesSavesLoadsAndViewsACoordinateSystem()
		{
			string dir = PtyDevice.TempDir();
			string library = CoordSetCE.CoordSetCE.DamFolder;
			CoordSetCE.CoordSetCE.DamFolder = dir;
			try
			{
				// create: a new system, named and saved
				var css = new FrmCoorSystem { isNew = true };
				css.Show();
				Reflect.Get<TextBox>(css, "txtName").Text = "Site";
				Reflect.Get<TextBox>(css.coordSetCE1, "txtL0").Text = "117.5";
				Reflect.Get<CheckBox>(css.coordSetCE1, "chkTemp").Checked = true;
				Reflect.Get<TextBox>(css.coordSetCE1, "txtDz").Text = "4.5";
				Reflect.Click(css, "btnSave_Click");
				Assert.Equal("Site", css.strDam);
				Assert.True(File.Exists(Path.Combine(dir, "Site.dam")));

				// load, as the work screen does after the tools dialog
				css = new FrmCoorSystem();
				Assert.True(css.coordSetCE1.LoadDatum("Site"));
				Assert.Equal(117.5, css.coordSetCE1.datumPar.PPs.L0);
				Assert.Equal(6378137, css.coordSetCE1.datumPar.A);
				Assert.Equal(4.5, css.coordSetCE1.tempPar.Dz);

				// view, as menu_Coord_Click opens it
				css = new FrmCoorSystem { isView = true, load = true, strDam = "Site" };
				css.Show();
				Assert.True(Reflect.Get<TextBox>(css, "txtName").ReadOnly);
				Assert.True(Reflect.Get<TextBox>(css.coordSetCE1, "txtL0").ReadOnly);
				Assert.Equal("117.5", Reflect.Get<TextBox>(css.coordSetCE1, "txtL0").Text);
				Reflect.Click(css, "btnSave_Click");
				Assert.Equal(DialogResult.OK, css.DialogResult);
				css.Close();

				// a name with no file: nothing is loaded, and the dialog says so
				css = new FrmCoorSystem { isView = true, load = true, strDam = "Nowhere" };
				css.Show();
				Assert.Null(css.coordSetCE1.datumPar);
				Assert.Equal("Not found", Reflect.Get<Label>(css, "lblTitle").Text);
				Assert.False(css.coordSetCE1.LoadDatum("Nowhere"));
				css.Close();
			}
			finally
			{
				CoordSetCE.CoordSetCE.DamFolder = library;
			}
		}

		[Theory]
		[InlineData(BLHType.DMS, "37:26:31.259N", "81:30:0.000W")]
		[InlineData(BLHType.DDFF, "37 26.5209833499998N", "81 30.0000000166668W")]
		[InlineData(BLHType.DD, "37.44201639N", "81.50000000W")]
		public void AngleTextInEachDisplayFormatFormatsAndParsesBack(BLHType form, string latText, string lonText)
		{
			double lat = Rad(37, 26, 31.259), lon = -Rad(81, 30, 0);
			Dms dms = new Dms(); // the screens' CDms
			dms.Radian = lat;
			Assert.Equal(latText, dms.ToString(form, true, true));
			dms.Radian = lon;
			Assert.Equal(lonText, dms.ToString(form, true, false));
			// read back as the screens read each format
			if (form == BLHType.DD)
			{
				Assert.Equal(lon, double.Parse(dms.ToString(form, false, false)) * Math.PI / 180, 8);
				return;
			}
			var type = form == BLHType.DDFF ? Dms.StringType.DDMM_MM : Dms.StringType.DD_MM_SS;
			Assert.True(dms.FromString(latText, type, true));
			Assert.Equal(lat, dms.Radian, 8);
			Assert.True(dms.FromString(lonText, type, false));
			Assert.Equal(lon, dms.Radian, 8);
			// the list screens' short forms: latitude by default, false for a longitude
			Assert.Equal(dms.ToString(form, true, false), dms.ToString(type, false));
		}
	}
}
