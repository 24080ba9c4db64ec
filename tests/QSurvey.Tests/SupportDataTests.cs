/*
 * Drives the program's data-file classes directly, with no screen open, and checks what they write
 * by reading the files or bytes back. Each test writes into a new folder from PtyDevice.TempDir,
 * except the settings test, which writes to SetData's own path and deletes the file afterwards.
 * The classes take their paths, formats and receiver type from static fields of CGbParas, so each
 * test sets those fields before calling them, and the values stay set for the tests that run
 * later.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ZenroLor;
using Xunit;

namespace QSurvey.Tests
{
	/// <summary>005's data files: the dictionary, detail points, the GPS track store, the static file header, SetData.xml.</summary>
	public class SupportDataTests
	{
		[Fact]
		public void DictionaryClassesAndAttributesAddedAlteredAndDeleted()
		{
			// A fresh folder on each run, so CreatDicFile starts from an empty dictionary.
			string dic = Path.Combine(PtyDevice.TempDir(), "dic.xml");
			var ed = new CEditDicFile(dic);
			ed.CreatDicFile();
			// The attribute writes below address a class by its 0-based position: 0 is Road, 1 is
			// Well.
			ed.WriteDicFile("Road", "main road", "Line", "0,2,255,0,0", "", "");
			ed.WriteDicFile("Well", "", "Pot", "Arial,87,12,0,0,255", "", "");
			ed.WriteAlterDictAtt(0, "Width", "Decimal", "5", "", "8", "2", "", "True", "True");
			ed.WriteAlterDictAtt(0, "Lanes", "Integer", "2", "1", "2", "0", "", "True", "True");
			ed.WriteAlterDictAtt(1, "Depth", "Decimal", "", "", "8", "2", "", "True", "True");
			// the same name again alters the attribute
			ed.WriteAlterDictAtt(0, "Width", "Decimal", "6", "", "8", "2", "", "True", "True");

			var rd = new CReadDicFile(dic);
			Assert.Equal(2, rd.GetFeaCount());
			// A lookup by name gives a 1-based Id instead: Road is 1, Well is 2.
			Assert.Equal(2, rd.GetFeaIndexbyFeaName("Name", "Well"));
			Assert.Equal(new[] { "Width", "Lanes" }, rd.AttANInnerTextbyFeaIndex(0));
			// Index 2 of the value array holds the value passed third to WriteAlterDictAtt, here
			// the altered 6 rather than the first 5.
			Assert.Equal("6", rd.AttValuebyFeaIndex(0, 0)[2]);
			Assert.Equal("Pot", rd.FeaInnerTxtByIndex(1, "Type"));
			// ReaFeaAtt fills the static CGbParas.FeaFieldAll, parsing each sign string: Road's
			// gives weight 2 and red 255, and Well's gives size 12.
			rd.ReaFeaAtt();
			Assert.Equal(2, CGbParas.FeaFieldAll.Count);
			Assert.Equal(2, CGbParas.FeaFieldAll[0].m_FeaSignSpit.weight);
			Assert.Equal(255, CGbParas.FeaFieldAll[0].m_FeaSignSpit.fl.R);
			Assert.Equal(12f, CGbParas.FeaFieldAll[1].m_FeaSignSpit.size);
			Assert.Equal("Depth", CGbParas.FeaFieldAll[1].AttributeValue[0].m_attName);

			// the reader alters a value in place
			rd.AlterAttValue(1, 0, "Depth", "Decimal", "3", "", "8", "1");
			Assert.Equal("3", new CReadDicFile(dic).AttValuebyFeaIndex(1, 0)[2]);

			// delete Road's first attribute, then Road itself: Well moves up to Id 1
			ed.DeleteDictionItemAttribute(1, 0);
			Assert.Equal(new[] { "Lanes" }, new CReadDicFile(dic).AttANInnerTextbyFeaIndex(0));
			// DeleteDictionItem, like DeleteDictionItemAttribute above, takes the 1-based Id, so
			// the Id is looked up by name first.
			ed.DeleteDictionItem(new CReadDicFile(dic).GetFeaIndexbyFeaName("Name", "Road"));
			rd = new CReadDicFile(dic);
			Assert.Equal(1, rd.GetFeaCount());
			// Once Road is gone the Ids are renumbered, and Well drops from 2 to 1.
			Assert.Equal(1, rd.GetFeaIndexbyFeaName("Name", "Well"));
			Assert.Equal(new[] { "Depth" }, rd.AttANInnerTextbyFeaIndex(0));
		}

		[Fact]
		public void DetailPointFileHeaderAndRows()
		{
			// CDtlOprFuc writes to whatever path CGbParas.m_dtlFile holds, and DD selects decimal
			// degrees for the angles.
			CGbParas.m_dtlFile = Path.Combine(PtyDevice.TempDir(), "p.dtl");
			CGbParas.sdata._blhtype = QUADATIA.CoordLib.BLHType.DD;
			var opr = new CDtlOprFuc();
			opr.writeDtlHead();
			opr.writeDtlLine("Pts1", "10:20:30", 0.5, 2.0, 12.5f, 3000.25, 500.5, 10.5f, "tree", "RTKFix", 0.8f);
			string[] lines = File.ReadAllLines(CGbParas.m_dtlFile);
			Assert.Equal(2, lines.Length);
			string[] row = lines[1].Split(',');
			Assert.Equal(11, row.Length);
			// the header (not en-US: with N and E) has a name for each column
			Assert.Equal(11, lines[0].Split(',').Length);
			Assert.Equal("Pts1", row[0]);
			// A latitude of 0.5 rad is written as 0.5 × 180 / π, about 28.647890 to six decimals.
			Assert.Equal((0.5 * 180 / Math.PI).ToString("f6"), row[2]);
			Assert.Equal(3000.25, double.Parse(row[5]));
			Assert.Equal("RTKFix", row[9]);
			Assert.Equal(0.8f, float.Parse(row[10]));
		}

		/// <summary>
		/// Builds a fix for rover 3 with SolType 3; date and time are yyyymmdd and hhmmss integers,
		/// so 95500 is 09:55:00.
		/// </summary>
		static MyReceivedGPSCoordArg Fix(double x, double y, int date, int time)
		{
			var c = new XGPSCoord { X = x, Y = y, H = 5, gpsInfo = new XGPSInfo(0.9f, 3, 0, 1.5f, date, time) };
			return new MyReceivedGPSCoordArg { RoverID = 3, UserName = "u", PrjName = "p", gpsCoord = c };
		}

		[Fact]
		public void GpsTrackStoredIndexedAndReadBackByTimeWindow()
		{
			// GISRoverGPS reads and writes its track files under this static path, so the fresh
			// folder means the reopened track finds only these five points.
			GISRoverGPS.GPSSavePath = PtyDevice.TempDir() + "/";
			var track = new GISRoverGPS(3);
			track.AddGPSCoord(Fix(100, 200, 20240301, 95500));
			track.AddGPSCoord(Fix(101, 201, 20240301, 100500));
			track.AddGPSCoord(Fix(102, 202, 20240301, 103000));
			track.AddGPSCoord(Fix(103, 203, 20240301, 112000));
			track.AddGPSCoord(Fix(104, 204, 20240302, 80000));
			// Close comes before reopening, so the second instance reads back what the first one
			// stored.
			track.Close();

			// reopened from its files: count, start and end, the window 10:00 to 10:59 on the 1st
			track = new GISRoverGPS(3);
			Assert.Equal(5, track.GPSCoordCount);
			Assert.Equal(new DateTime(2024, 3, 1, 9, 55, 0), track.StartTime);
			Assert.Equal(new DateTime(2024, 3, 2, 8, 0, 0), track.EndTime);
			// Of the hhmmss times, 100500 and 103000 fall within 100000 to 105900, while 95500 and
			// 112000 fall outside it, so X is 101 and 102.
			List<XGPSCoord> win = track.GetTimeAreaGpsCoord(20240301, 100000, 20240301, 105900);
			Assert.Equal(new[] { 101.0, 102.0 }, win.ConvertAll(c => c.X).ToArray());
			Assert.Equal(201.0, win[0].Y);
			Assert.Equal(3, win[0].gpsInfo.SolType);
			Assert.Equal(100500, win[0].gpsInfo.GPSTime);
			// 10:40 to 10:50, after the hour's last point: none
			Assert.Empty(track.GetTimeAreaGpsCoord(20240301, 104000, 20240301, 105000));
			// StartReview narrows GPSCoordCount to the window, and FinishedReview returns to the
			// whole track, which the later counts rely on.
			track.StartReview(20240301, 104000, 20240301, 105000);
			Assert.Equal(0, track.GPSCoordCount);
			track.FinishedReview();
			// from 12:00, an hour with no points, to 08:30 on the 2nd: the 08:00 point alone
			Assert.Equal(new[] { 104.0 }, track.GetTimeAreaGpsCoord(20240301, 120000, 20240302, 83000).ConvertAll(c => c.X).ToArray());
			track.StartReview(20240301, 120000, 20240302, 83000);
			Assert.Equal(1, track.GPSCoordCount);
			track.FinishedReview();
			// an earlier time than the last one is not stored
			track.AddGPSCoord(Fix(105, 205, 20240301, 120000));
			Assert.Equal(5, track.GPSCoordCount);
			// a new year gets its own index entry; during a review it is stored, shown once the review ends
			track.BeReviewingRoverGPSTrack = true;
			track.AddGPSCoord(Fix(106, 206, 20250101, 1000));
			Assert.Equal(5, track.GPSCoordCount);
			track.BeReviewingRoverGPSTrack = false;
			Assert.Equal(6, track.GPSCoordCount);
			track.Close();
			// Reopened once more, the new year's point at hhmmss 1000, which is 00:10:00, falls
			// within 0 to 5959.
			track = new GISRoverGPS(3);
			Assert.Equal(106.0, track.GetTimeAreaGpsCoord(20250101, 0, 20250101, 5959)[0].X);
			track.Close();
		}

		[Fact]
		public void StaticObservationFileHeaderThenRawData()
		{
			CGbParas.m_postStaticPath = Path.Combine(PtyDevice.TempDir(), "S0611.HD2");
			// m_QType is shared static state read by later tests, so it is put back before the
			// file is read, and in the loop inside finally, so that a failing call still restores
			// it.
			GpsCommon.QType kept = CGbParas.m_QType;
			CGbParas.m_QType = GpsCommon.QType.Q5B;
			CGbParas.m_Number = "Q1234567";
			var st = new CPostDiffStatic();
			st.NewStaticFile(1, 3, 2024, 0.5, 2.0, 10f, 1.523f);
			// Three raw bytes are appended after the header.
			st.GetSingleDataAndSave(new byte[] { 0xB5, 0x62, 0x01 });
			st.OverFile();
			CGbParas.m_QType = kept;
			byte[] f = File.ReadAllBytes(CGbParas.m_postStaticPath);
			// The header takes 672 bytes and ends with 0xFF at offset 671, so the raw data starts
			// at offset 672.
			Assert.Equal(672 + 3, f.Length);
			Assert.StartsWith("93024004140010000001QUADATIA", Encoding.ASCII.GetString(f, 0, 28));
			Assert.Equal(new byte[] { 1, 3 }, new[] { f[70], f[71] });
			Assert.Equal(2024, BitConverter.ToInt16(f, 72));
			// The height 1.523 passed to NewStaticFile is stored as the 16-bit integer 1523.
			Assert.Equal(1523, BitConverter.ToInt16(f, 130));
			Assert.Equal("[HDV9SS]", Encoding.ASCII.GetString(f, 160, 8));
			Assert.Equal("TRMQ123456", Encoding.ASCII.GetString(f, 179, 10));
			Assert.Equal(0xFF, f[671]);
			Assert.Equal(0xB5, f[672]);
			// Day of year: 31 days of January plus 29 of February in a leap year, plus 1, gives
			// 61.
			Assert.Equal(61, st.YearDay(2024, 3, 1));

			// a V10H's or V20H's text lines run past byte 70: the fixed fields still start there
			foreach (GpsCommon.QType type in new[] { GpsCommon.QType.V10H, GpsCommon.QType.V20H })
			{
				CGbParas.m_QType = type;
				try
				{
					st.NewStaticFile(1, 3, 2024, 0.5, 2.0, 10f, 1.523f);
					st.OverFile();
				}
				finally
				{
					CGbParas.m_QType = kept;
				}
				f = File.ReadAllBytes(CGbParas.m_postStaticPath);
				// No raw data is written in this loop, so the file holds the header alone.
				Assert.Equal(672, f.Length);
				Assert.StartsWith("93024004140010000001QUADATIA", Encoding.ASCII.GetString(f, 0, 28));
				Assert.Equal(2024, BitConverter.ToInt16(f, 72));
				Assert.Equal(1523, BitConverter.ToInt16(f, 130));
				Assert.Equal(type == GpsCommon.QType.V10H ? "[HDV9SS]" : "[HD8300]", Encoding.ASCII.GetString(f, 160, 8));
			}
		}

		[Fact]
		public void SettingsSavedAndLoadedBesideTheProgram()
		{
			var set = new SetData();
			set.m_AnteH = 1.8f;
			set._blhtype = QUADATIA.CoordLib.BLHType.DDFF;
			set.m_DtlPreName = "Tree";
			try
			{
				// Serial writes to set.m_Path, and OpSerial on a new instance reads that same path
				// back.
				set.Serial(set);
				SetData back = new SetData().OpSerial();
				Assert.Equal(1.8f, back.m_AnteH);
				Assert.Equal(QUADATIA.CoordLib.BLHType.DDFF, back._blhtype);
				Assert.Equal("Tree", back.m_DtlPreName);
			}
			finally
			{
				// Deleted so that these settings do not stay beside the program for later runs to
				// load.
				File.Delete(set.m_Path);
			}
		}

		[Fact]
		public void PositionFrameForTheGisServer()
		{
			// The frame takes the antenna height and azimuth from these statics and is read only
			// after the position has arrived through the last receive handler.
			CGbParas.sdata.m_AnteH = 1.5f;
			CGbParas.fAzimuth = 0.25f;
			var info = new CGpsPointInfo();
			info.Instance_ReceiveTime(new DateTime(2024, 3, 1, 10, 20, 30, DateTimeKind.Local));
			info.Instance_ReceiveDop(new QUADATIA.CommunicationLibrary.Dop(1.2, 0.8, 0.9));
			var p = new QUADATIA.CommunicationLibrary.GpsPoint { PositionType = QUADATIA.GpsPositionType.RtFixedSolution };
			p.Blh84.B = 0.5;
			p.Blh84.L = 2.0;
			p.Blh84.H = 101.5;
			info.Instance_ReceivePosition(p);
			byte[] f = CGpsPointInfo.bytSendGpsData;
			// 1E 1E "ZHDGIS", the frame length, 8 zeros, 9 fields, CR LF
			Assert.Equal(new byte[] { 0x1E, 0x1E, (byte)'Z', (byte)'H', (byte)'D', (byte)'G', (byte)'I', (byte)'S' }, f.Take(8).ToArray());
			Assert.Equal(f.Length, BitConverter.ToInt32(f, 8));
			Assert.Equal(9, BitConverter.ToInt32(f, 20));
			Assert.Equal(0.5, BitConverter.ToDouble(f, 24));
			Assert.Equal(2.0, BitConverter.ToDouble(f, 32));
			// A height of 101.5 less the 1.5 antenna gives 100.
			Assert.Equal(100f, BitConverter.ToSingle(f, 40));
			Assert.Equal(20240301, BitConverter.ToInt32(f, 44));
			// The local time 10:20:30 is sent as the hhmmss integer 102030.
			Assert.Equal(102030, BitConverter.ToInt32(f, 48));
			// 0.8 is the second of the three Dop values.
			Assert.Equal(0.8f, BitConverter.ToSingle(f, 52));
			Assert.Equal(1.5f, BitConverter.ToSingle(f, 56));
			// A fixed RTK solution is sent as the type byte 5.
			Assert.Equal(5, f[60]);
			Assert.Equal(0.25f, BitConverter.ToSingle(f, 61));
			// The azimuth float fills offsets 61 to 64, then CR LF ends the frame at 67 bytes, the
			// length checked at offset 8.
			Assert.Equal(new byte[] { 13, 10 }, f.Skip(65).ToArray());
		}
	}
}
