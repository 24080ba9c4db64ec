/*
 * Each test drives the vector layer store the way a form would, through its own files in a
 * temporary layers folder. Read-write layers are built with CreateFile, then filled with AddEntity
 * (inside StartTransaction/EndTransaction or without them), edited, searched and deleted by entity
 * ID. Read-only layers are written with XBR_AddEntity, closed, and reopened with OpenFile. They
 * are then read through a viewport: GetCoord(box, screen) first, then WaitReadAhead, then Drawn to
 * pull the entities. The static screen and measuring helpers are checked against worked numbers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using Xunit;
using ZenroLor;

namespace QSurvey.Tests
{
	/// <summary>The vector layer store (009_ZenroLor), called as the program's forms call it.</summary>
	public class VectorLayerTests
	{
		static string LayerDir()
		{
			// CreateDirectory does nothing when the folder already exists, so calling this twice
			// for one temp folder is harmless.
			string dir = Path.Combine(PtyDevice.TempDir(), "layers");
			Directory.CreateDirectory(dir);
			return dir;
		}

		static List<T> L<T>(params T[] items)
		{
			// The layer API takes lists for field names, types, lengths and values. Assert.Equal
			// also compares search results against a List<int> built here.
			return new List<T>(items);
		}

		static XPart Part(params double[] xy)
		{
			// Reads xy as x,y pairs, one XCoord per pair, in order.
			XPart part = new XPart();
			for (int i = 0; i < xy.Length; i += 2)
				part.Points.Add(new XCoord(xy[i], xy[i + 1]));
			// GetMBR runs only after every point is added, so it sees the whole part.
			part.GetMBR();
			return part;
		}

		static XLine Line(params double[] xy)
		{
			XLine line = new XLine();
			line.Parts.Add(Part(xy));
			return line;
		}

		static List<object> Drawn(VectorLayer layer, EdgeBox box)
		{
			List<object> shapes = new List<object>();
			object shape;
			// GetNextEntityByScreenCut returns one entity per call and null when none are left.
			// The layer must first be set up by GetCoord(box, screen) and WaitReadAhead.
			while ((shape = layer.GetNextEntityByScreenCut(box)) != null)
				shapes.Add(shape);
			return shapes;
		}

		/// <summary>The read-only layer reads ahead on a thread of its own; wait for it.</summary>
		static void WaitReadAhead(VectorLayer layer)
		{
			// The thread is read from the private field by reflection. When it is null no
			// read-ahead was started and there is nothing to wait for.
			Thread t = Reflect.Get<Thread>(layer, "loadThread2");
			// Join is capped at 10 s and its result is ignored: a slow thread shows up later as a
			// failed assert, not a hang.
			if (t != null)
				t.Join(10000);
		}

		[Fact]
		public void ReadWritePointLayerKeepsPointsAttributesAndGps()
		{
			string file = Path.Combine(LayerDir(), "wells.vdb");
			VectorLayer layer = new VectorLayer();
			layer.CreateFile(file, ZenroLor.ShapeType.Point, CoordFileType.ReadWrite, new EdgeBox(),
				L("Name", "Depth"), L(FieldType.Text, FieldType.Double), L(20, 8));
			layer.StartTransaction();
			XPoint w1 = new XPoint(100.5, 200.25, 12.5f);
			layer.AddEntity(w1, new XGPSInfo(0.8f, 4, 1, 1.8f, 20240101, 120000), L("W1", "3.5"));
			XPoint w2 = new XPoint(150, 260, 13f);
			layer.AddEntity(w2, new XGPSInfo(1.2f, 5, 1, 2f, 20240102, 130000), L("W2", "7"));
			layer.EndTransaction();

			// IDs are given from 0 in the order entities are added, and written back into the
			// added objects.
			Assert.Equal(0, w1.EntityID);
			Assert.Equal(1, w2.EntityID);
			Assert.Equal(2, layer.EntitesCounts);
			XPoint back = (XPoint)layer.GetCoord(1);
			Assert.Equal(150, back.Coord.X);
			Assert.Equal(260, back.Coord.Y);
			Assert.Equal(13f, back.Coord.H);
			Assert.Equal(new[] { "W1", "3.5" }, layer.GetPropertyFormID(0, false));
			Assert.Equal(1.2f, layer.GetGPSInfor(1)[0].HDOP);
			Assert.Equal(130000, layer.GetGPSInfor(1)[0].GPSTime);
			// The layer bound grows with the added points: the highest Y is W2's 260.
			Assert.Equal(260, layer.LayerBound.Ymax);

			XPoint moved = new XPoint(160, 270, 14f);
			// UpdateEntityCoord picks the record by the EntityID of the object passed, so it is
			// set to 1 first.
			moved.EntityID = 1;
			Assert.True(layer.UpdateEntityCoord(moved, null, 0, 0));
			Assert.Equal(270, ((XPoint)layer.GetCoord(1)).Coord.Y);
			Assert.True(layer.UpdataAnProperty(1, L("W2b", "8")));
			Assert.Equal(new[] { "W2b", "8" }, layer.GetPropertyFormID(1, false));

			// The box 155..165 by 265..275 holds only the moved point at (160,270).
			Assert.Equal(L(1), layer.SearchByRect(new EdgeBox(155, 265, 165, 275), true));
			// (100.5,200.3) is 0.05 from W1, within the 0.1 tolerance.
			Assert.Equal(0, ((XPoint)layer.SearchByLocation(new XCoord(100.5, 200.3), 0.1)).EntityID);
			// The query runs against the attribute table AL and finds the entity by the updated
			// name.
			Assert.Equal(L(1), layer.SearchCombineIndex("select ID from AL where Name='W2b'"));

			// After the delete, ID 0 gives null coordinates and properties, and the whole-extent
			// search finds only ID 1.
			layer.DeleteEntity(0);
			Assert.Null(layer.GetCoord(0));
			Assert.Null(layer.GetPropertyFormID(0, false));
			Assert.Equal(1, layer.EntitesCounts);
			Assert.Equal(L(1), layer.SearchByRect(new EdgeBox(0, 0, 1000, 1000), true));
			Assert.Equal(160, ((XPoint)layer.GetCoord(1)).Coord.X);
			layer.Flush();
			layer.Close();
		}

		[Fact]
		public void ReadWritePointLayerKeepsPointsAddedAfterItsCellSplits()
		{
			VectorLayer layer = new VectorLayer();
			layer.CreateFile(Path.Combine(LayerDir(), "stations.vdb"), ZenroLor.ShapeType.Point, CoordFileType.ReadWrite, new EdgeBox(),
				null, null, null);
			layer.StartTransaction();
			// The 100th point splits the cell at that coordinate; the point beside it must still be stored.
			for (int i = 0; i < 100; i++)
				layer.AddEntity(new XPoint(500, 500, 1f), new XGPSInfo(), null);
			// This is the 101st entity, so it gets ID 100, read back below.
			layer.AddEntity(new XPoint(400, 600, 2f), new XGPSInfo(), null);
			layer.EndTransaction();
			XPoint back = (XPoint)layer.GetCoord(100);
			Assert.Equal(new[] { 400.0, 600 }, new[] { back.Coord.X, back.Coord.Y });
			layer.Close();

			// A point moved into another cell leaves its old cell, not a second copy behind.
			layer = new VectorLayer();
			layer.CreateFile(Path.Combine(LayerDir(), "marks.vdb"), ZenroLor.ShapeType.Point, CoordFileType.ReadWrite, new EdgeBox(),
				null, null, null);
			for (int i = 0; i < 100; i++)
				layer.AddEntity(new XPoint(i + 1, i + 1, 0f), new XGPSInfo(), null);
			// Afterwards entity 0 reads (90,90): the point first added at (1,1) now sits beside
			// entity 89.
			Assert.True(layer.UpdateEntityCoord(new XPoint(90, 90, 0f), null, 0, 0));
			// The box covers all 100 points. A count of 100 with exactly one 0 means the move left
			// no second copy.
			List<int> ids = layer.GetEntityIDsFromShowBox(new EdgeBox(-1, -1, 100, 100));
			Assert.Equal(100, ids.Count);
			Assert.Single(ids, 0);
			Assert.Equal(90, ((XPoint)layer.GetCoord(0)).Coord.X);
			layer.Close();
		}

		[Fact]
		public void ReadWriteLineAndAreaLayersKeepPartsRingsLengthAndArea()
		{
			string dir = LayerDir();
			VectorLayer roads = new VectorLayer();
			roads.CreateFile(Path.Combine(dir, "roads.vdb"), ZenroLor.ShapeType.PolyLine, CoordFileType.ReadWrite, new EdgeBox(), null, null, null);
			XLine road = Line(10, 10, 50, 10, 50, 60);
			// One GPS record per vertex. The length passed is 40 + 50 = 90.
			roads.AddEntity(road, new List<XGPSInfo> { new XGPSInfo(), new XGPSInfo(), new XGPSInfo(0.5f, 4, 2, 2f, 1, 2) }, null, 90);
			// 141.4 is the diagonal of a 100 by 100 step: √(100² + 100²) ≈ 141.42.
			roads.AddEntity(Line(500, 500, 600, 600), null, null, 141.4);

			XLine back = (XLine)roads.GetCoord(0);
			Assert.Single(back.Parts);
			Assert.Equal(new[] { 10.0, 50.0, 50.0 }, back.Parts[0].Points.ConvertAll(p => p.X));
			Assert.Equal(new[] { 10.0, 10.0, 60.0 }, back.Parts[0].Points.ConvertAll(p => p.Y));
			Assert.Equal(0.5f, roads.GetGPSInfor(0)[2].HDOP);
			// Assert.Same: the search hands back the very object that was added. (30,10.2) lies
			// 0.2 from the first segment, within 0.5.
			Assert.Same(road, roads.SearchByLocation(new XCoord(30, 10.2), 0.5));
			// (30,30) is 20 from both segments, far outside 0.5.
			Assert.Null(roads.SearchByLocation(new XCoord(30, 30), 0.5));

			XLine longer = Line(10, 10, 50, 10, 50, 85);
			longer.EntityID = 0;
			// The new length passed is 40 + 75 = 115, and GetArea_Length gives it back.
			Assert.True(roads.UpdateEntityCoord(longer, null, 0, 115));
			Assert.Equal(85, ((XLine)roads.GetCoord(0)).Parts[0].Points[2].Y);
			double area = -1, length = -1;
			roads.GetArea_Length(0, ref area, ref length);
			Assert.Equal(115, length);
			Assert.Equal(L(0), roads.SearchByRect(new EdgeBox(0, 0, 100, 100), true));
			roads.DeleteEntity(1);
			Assert.Null(roads.GetCoord(1));
			Assert.Empty(roads.SearchByRect(new EdgeBox(400, 400, 700, 700), true));
			// A straight north line is not hit far beyond its end.
			roads.AddEntity(Line(10, 200, 10, 300), null, null, 100);
			// (10,900) is 600 past the line's end at (10,300).
			Assert.Null(roads.SearchByLocation(new XCoord(10, 900), 0.5));
			Assert.Empty(roads.SearchIDsByLocation(new XCoord(10, 900), 0.5));
			roads.Close();

			VectorLayer parcels = new VectorLayer();
			parcels.CreateFile(Path.Combine(dir, "parcels.vdb"), ZenroLor.ShapeType.Polygon, CoordFileType.ReadWrite, new EdgeBox(),
				L("Owner"), L(FieldType.Text), L(30));
			XArea parcel = new XArea();
			XIsland island = new XIsland();
			// The outer ring is a closed 100 by 100 square (5 points, the first repeated) with a
			// 20 by 20 hole. Area is 10000 − 400 = 9600 and perimeter 400 + 80 = 480, the values
			// passed to AddEntity.
			island.OutRing.AddRange(Part(0, 0, 0, 100, 100, 100, 100, 0, 0, 0).Points);
			island.InRings.Add(Part(40, 40, 40, 60, 60, 60, 60, 40, 40, 40));
			parcel.Islands.Add(island);
			parcels.AddEntity(parcel, null, L("Li"), 9600, 480);

			XArea got = (XArea)parcels.GetCoord(0);
			Assert.Equal(5, got.Islands[0].OutRing.Count);
			Assert.Equal(60, got.Islands[0].InRings[0].Points[2].Y);
			// With true, the field values are followed by the length and then the area, as text.
			Assert.Equal(new[] { "Li", "480", "9600" }, parcels.GetPropertyFormID(0, true));
			// (20,20) is inside the outer ring and outside the hole. (50,50) falls in the hole, so
			// the search there gives null.
			Assert.Same(parcel, parcels.SearchByLocation(new XCoord(20, 20), 0.1));
			Assert.Null(parcels.SearchByLocation(new XCoord(50, 50), 0.1));
			parcels.GetArea_Length(0, ref area, ref length);
			Assert.Equal(9600, area);
			Assert.Equal(480, length);

			// A comma-decimal culture, and a name cut at its field length next to an apostrophe.
			System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				// 29 letters plus "'s farm" make 36 characters, over the 30 of the field. The
				// stored value is its first 30: the letters and the apostrophe.
				parcels.AddEntity(parcel, null, L(new string('a', 29) + "'s farm"), 12.25, 14.5);
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}
			parcels.GetArea_Length(1, ref area, ref length);
			Assert.Equal(12.25, area);
			Assert.Equal(14.5, length);
			Assert.Equal(new string('a', 29) + "'", parcels.GetPropertyFormID(1, false)[0]);
			parcels.Close();
		}

		[Fact]
		public void OpeningAMissingLayerThrowsAndLeavesItClosed()
		{
			VectorLayer layer = new VectorLayer();
			// OpenFile on a missing path throws, and the layer afterwards answers GetCoord(0) with
			// null.
			Assert.Throws<FileNotFoundException>(() => layer.OpenFile(Path.Combine(LayerDir(), "none.vdb")));
			Assert.Null(layer.GetCoord(0));
		}

		[Fact]
		public void ReadOnlyLayerWrittenByTheLibraryIsReadByViewportAndScale()
		{
			string file = Path.Combine(LayerDir(), "rivers.vecf");
			VectorLayer writer = new VectorLayer();
			writer.CreateFile(file, ZenroLor.ShapeType.PolyLine, CoordFileType.ReadOnly, new EdgeBox(0, 0, 1600, 1600),
				L("Name"), L(FieldType.Text), L(20));
			// XBR_AddEntity takes the line, its field values and a length.
			writer.XBR_AddEntity(Line(700, 700, 712, 721, 730, 740), L("brook"), 50);
			writer.XBR_AddEntity(Line(1000, 1000, 1200, 1100, 1500, 1400), L("river"), 640);
			writer.Flush();
			writer.Close();

			VectorLayer layer = new VectorLayer();
			layer.OpenFile(file);
			Assert.Equal(ZenroLor.ShapeType.PolyLine, layer.ShapeType);
			Assert.Equal(new[] { "river" }, layer.GetPropertyFormID(1, false));
			EdgeBox mbr = layer.GetEntityMBR(1);
			Assert.Equal(new[] { 1000.0, 1000, 1500, 1400 }, new[] { mbr.Xmin, mbr.Ymin, mbr.Xmax, mbr.Ymax });
			Assert.Equal(new[] { 1000.0, 1200, 1500 }, ((XLine)layer.GetCoord(1)).Parts[0].Points.ConvertAll(p => p.X));

			// The whole layer on 800x600 pixels: a coarse level, both lines.
			Rectangle screen = new Rectangle(0, 0, 800, 600);
			EdgeBox all = new EdgeBox(0, 0, 1600, 1600);
			// GetCoord(box, screen) picks the level for this view and scale and starts reading.
			// Drawn must wait for the read-ahead.
			layer.GetCoord(all, screen);
			WaitReadAhead(layer);
			List<object> drawn = Drawn(layer, all);
			Assert.Equal(new[] { 0, 1 }, drawn.ConvertAll(s => ((XLine)s).EntityID));
			// Generalised for that scale: snapped to its pixels, two vertices left of three.
			Assert.All(drawn, s => Assert.Equal(2, ((XLine)s).Parts[0].Points.Count));
			// The first vertex no longer sits at 700, which shows the coordinates were snapped.
			Assert.NotEqual(700, ((XLine)drawn[0]).Parts[0].Points[0].X);

			// Zoomed in on the brook: the finest level, its own vertices, and nothing else.
			EdgeBox near = new EdgeBox(650, 650, 750, 750);
			layer.GetCoord(near, screen);
			WaitReadAhead(layer);
			drawn = Drawn(layer, near);
			XLine brook = (XLine)Assert.Single(drawn);
			Assert.Equal(0, brook.EntityID);
			Assert.Equal(new[] { 700.0, 712, 730 }, brook.Parts[0].Points.ConvertAll(p => p.X));
			Assert.Equal(new[] { 700.0, 721, 740 }, brook.Parts[0].Points.ConvertAll(p => p.Y));
			layer.Close();
		}

		[Fact]
		public void ReadOnlyPointLayerSkipsPointsOfCellsOutsideTheView()
		{
			string file = Path.Combine(LayerDir(), "posts.vecf");
			VectorLayer writer = new VectorLayer();
			writer.CreateFile(file, ZenroLor.ShapeType.Point, CoordFileType.ReadOnly, new EdgeBox(0, 0, 1600, 1600), null, null, null);
			// Cells of 100 units: A in cell 0, B in cell 17 and C in cell 2. The records follow
			// the curve, which passes cell 17 between cells 0 and 2.
			writer.XBR_AddEntity(new XPoint(50, 50, 1f), null);
			writer.XBR_AddEntity(new XPoint(150, 150, 2f), null);
			writer.XBR_AddEntity(new XPoint(50, 250, 3f), null);
			writer.Flush();
			writer.Close();

			VectorLayer layer = new VectorLayer();
			layer.OpenFile(file);
			EdgeBox view = new EdgeBox(0, 0, 100, 300);
			layer.GetCoord(view, new Rectangle(0, 0, 800, 600));
			WaitReadAhead(layer);
			// B at (150,150) lies outside the view. IDs 0 and 2 come back although B's record sits
			// between them in the file.
			Assert.Equal(new[] { 0, 2 }, Drawn(layer, view).ConvertAll(s => ((XPoint)s).EntityID));
			layer.Close();
		}

		[Fact]
		public void ScreenConversionZoomPanLengthAndArea()
		{
			// Map X runs up the screen and map Y across it: X 0..100, Y 0..200 on 400x200 pixels.
			Rectangle screen = new Rectangle(0, 0, 400, 200);
			EdgeBox box = new EdgeBox(0, 0, 100, 200);
			// The pixel area is passed as an EdgeBox of 400 by 200. Each axis comes out at 2
			// pixels per map unit.
			CoordConvertParams p = VectorLayer.GetConvertParams(box, new EdgeBox(0, 0, 400, 200));
			// Map (0,0) lands at the bottom-left pixel (0,200), and (100,200) at the top-right
			// (400,0).
			Assert.Equal(new Point(0, 200), VectorLayer.ClientToScreen(p, 0, 0));
			Assert.Equal(new Point(400, 0), VectorLayer.ClientToScreen(p, 100, 200));
			// Pixel (100,150) traced back: X = (200 − 150) / 2 = 25 and Y = 100 / 2 = 50.
			PointD back = VectorLayer.ScreenToClient(p, 100, 150);
			Assert.Equal(25, back.X, 9);
			Assert.Equal(50, back.Y, 9);

			// Zooming in by 0.5 keeps the centre and halves both spans.
			VectorLayer.GetZoomParams(ref p, ref box, 0.5, screen);
			// The centre (50,100) stays, and the spans 100 and 200 become 50 and 100, now at 4
			// pixels per unit.
			Assert.Equal(new[] { 25.0, 50, 75, 150 }, new[] { box.Xmin, box.Ymin, box.Xmax, box.Ymax });
			// The kept centre maps to the screen centre.
			Assert.Equal(new Point(200, 100), VectorLayer.ClientToScreen(p, 50, 100));

			// Dragging 40 pixels right and 20 down moves the view the other way on the map.
			VectorLayer.GetPanParams(ref p, ref box, 40, 20, screen);
			// 40 pixels across is 40 / 4 = 10 units, so Y drops by 10 (40..140). 20 pixels down is
			// 5 units, so X rises by 5 (30..80).
			Assert.Equal(new[] { 30.0, 40, 80, 140 }, new[] { box.Xmin, box.Ymin, box.Xmax, box.Ymax });
			// (50,100) now sits at Y (100 − 40) × 4 = 240 across and (80 − 50) × 4 = 120 down.
			Assert.Equal(new Point(240, 120), VectorLayer.ClientToScreen(p, 50, 100));

			List<XCoord> ring = Part(0, 0, 0, 30, 40, 30, 40, 0, 0, 0).Points;
			// The ring is a 40 by 30 rectangle: perimeter 30 + 40 + 30 + 40 = 140, area 1200.
			Assert.Equal(140, VectorLayer.GetLength(ref ring, false, 0, 0));
			Assert.Equal(1200, Math.Abs(VectorLayer.GetRingArea(ref ring, false, 0, 0)));
			// With the flag set and the arguments 38 and 0, the area still comes out 1200 to six
			// decimal places.
			Assert.Equal(1200, Math.Abs(VectorLayer.GetRingArea(ref ring, true, 38, 0)), 6);

			// A box 500 past the view along X, level with it in Y, is 500 away.
			Assert.Equal(500, new EdgeBox(580, 40, 680, 140).MessureDistance(box));
		}
	}
}
