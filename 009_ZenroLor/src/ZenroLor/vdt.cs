/*
 * Holds vector geometry in nested containers: an XLine is a list of XPart point sequences, and an
 * XArea is a list of XIsland objects, each with an outer ring and XPart inner rings. Bounding
 * boxes are built bottom-up: container GetMBR calls fill any child box that IsEmpty reports, then
 * merge the child boxes into the container's MBR field. Pan cascades down the same tree, moving
 * coordinates in place and then the container's box. Exceptions while computing a box are
 * swallowed and a new EdgeBox is returned instead.
 */
using System;
using System.Collections.Generic;

namespace ZenroLor
{
    public class XPart
    {
        public List<XCoord> Points = new List<XCoord>();
        public GeoShape Shpae;
        /// <summary>
        /// 外包矩形
        /// </summary>
        public EdgeBox MBR = new EdgeBox();
        public XPart() { Points = new List<XCoord>(); }

        /// <summary>
        /// Seeds the extent from the first point and widens X, Y and H with each further point; for
        /// points (1,5) and (4,2) the box is X 1..4, Y 2..5. With no points, Points[0] throws, MBR
        /// is left as a fresh EdgeBox and another fresh one is returned.
        /// </summary>
        public EdgeBox GetMBR()
        {
            try
            {
                MBR = new EdgeBox();
                MBR.Xmax = MBR.Xmin = Points[0].X;
                MBR.Ymax = MBR.Ymin = Points[0].Y;
                MBR.Hmax = MBR.Hmin = Points[0].H;
                for (int j = 1; j < Points.Count; j++)
                {
                    MBR.Xmin = Math.Min(MBR.Xmin, Points[j].X);
                    MBR.Xmax = Math.Max(MBR.Xmax, Points[j].X);
                    MBR.Ymin = Math.Min(MBR.Ymin, Points[j].Y);
                    MBR.Ymax = Math.Max(MBR.Ymax, Points[j].Y);
                    MBR.Hmin = Math.Min(MBR.Hmin, Points[j].H);
                    MBR.Hmax = Math.Max(MBR.Hmax, Points[j].H);
                }
                return MBR;
            }
            catch
            {
                return new EdgeBox();
            }
        }

        /// <summary>
        /// XCoord must be a reference type for these indexer assignments to compile, so points
        /// shared with other lists move too. The part's MBR is not shifted and keeps the old extent
        /// until GetMBR runs again.
        /// </summary>
        public void Pan(double xPan, double yPan)
        {
            //平移
            for (int i = 0; i < Points.Count; i++)
            {
                Points[i].X += xPan;
                Points[i].Y += yPan;
            }
        }
    }

    public class XLine
    {
        /// <summary>
        /// 组成线的子线列表
        /// </summary>
        public List<XPart> Parts;
        public int EntityID; //要素ID
        public int PID; //GPSID
        public EdgeBox MBR; //外包矩形

        public XLine() { Parts = new List<XPart>(); }
        /// <summary>
        /// Shares the source's Parts list, so adding, removing or panning parts affects both lines.
        /// </summary>
        public XLine(XLine newLine)
        {
            EntityID = newLine.EntityID;
            MBR = newLine.MBR;
            Parts = newLine.Parts;
            PID = newLine.PID;
        }

        public XLine(int id, EdgeBox mbr, bool isSmall)
        {
            EntityID = id;
            MBR = mbr;
            XPart part = new XPart();
            part.MBR = mbr;
            // Picks a two-point part by the width/height ratio: 2 or more gives the left edge,
            // below 0.5 the top edge, otherwise the diagonal from (Xmax,Ymin) to (Xmin,Ymax). A
            // box 10 wide and 4 high has ratio 2.5, giving (Xmin,Ymin) and (Xmin,Ymax).
            double width = MBR.Width / MBR.Height;
            if (width >= 2)
            {
                part.Points.Add(new XCoord(MBR.Xmin, MBR.Ymin));
                part.Points.Add(new XCoord(MBR.Xmin, MBR.Ymax));
            }
            else if (width < 0.5)
            {
                part.Points.Add(new XCoord(MBR.Xmax, MBR.Ymax));
                part.Points.Add(new XCoord(MBR.Xmin, MBR.Ymax));
            }
            else
            {
                part.Points.Add(new XCoord(MBR.Xmax, MBR.Ymin));
                part.Points.Add(new XCoord(MBR.Xmin, MBR.Ymax));
            }
            Parts = new List<XPart>(1);
            Parts.Add(part);
        }

        public EdgeBox GetMBR()
        {
            try
            {
                // Part boxes are filled first so the merge never reads an empty box; a box already
                // set is used as is, even if its points moved since.
                for (int i = 0; i < Parts.Count; i++)
                {
                    if (Parts[i].MBR.IsEmpty())
                    {
                        Parts[i].GetMBR();
                    }
                }
                MBR = new EdgeBox();
                // The merge starts from the first part's box and widens it in X, Y and H; with no
                // parts, Parts[0] throws and the catch returns a new EdgeBox.
                MBR = Parts[0].MBR;
                for (int i = 1; i < Parts.Count; i++)
                {
                    MBR.Xmin = Math.Min(MBR.Xmin, Parts[i].MBR.Xmin);
                    MBR.Xmax = Math.Max(MBR.Xmax, Parts[i].MBR.Xmax);
                    MBR.Ymin = Math.Min(MBR.Ymin, Parts[i].MBR.Ymin);
                    MBR.Ymax = Math.Max(MBR.Ymax, Parts[i].MBR.Ymax);
                    MBR.Hmin = Math.Min(MBR.Hmin, Parts[i].MBR.Hmin);
                    MBR.Hmax = Math.Max(MBR.Hmax, Parts[i].MBR.Hmax);
                }
                return MBR;
            }
            catch
            {
                return new EdgeBox();
            }
        }

        /// <summary>
        /// A null Parts list counts as 0 points.
        /// </summary>
        public int GetPoints()
        {
            int count = 0;
            if (Parts != null)
            {
                foreach (XPart part in Parts)
                {
                    count += part.Points.Count;
                }
            }
            return count;
        }

        /// <summary>
        /// 平移函数
        /// </summary>
        /// <param name="xPan"></param>
        /// <param name="yPan"></param>
        public void Pan(double xPan, double yPan)
        {
            // Part MBR fields are not shifted here, only the points and the line's own box.
            for (int i = 0; i < Parts.Count; i++)
            {
                Parts[i].Pan(xPan, yPan);
            }
            MBR.Pan(xPan, yPan);
        }
    }

    public class XIsland
    {
        public List<XCoord> OutRing;
        public List<XPart> InRings;
        public EdgeBox MBR;
        public GeoShape ORShape;
        public bool IsBound;

        public XIsland()
        {
            InRings = new List<XPart>();
            OutRing = new List<XCoord>();
        }

        /// <summary>
        /// The new outer ring list holds the same XCoord objects, so panning the copy also moves
        /// the source's outer points; InRings is the source's own list.
        /// </summary>
        public XIsland(XIsland newIsland)
        {
            InRings = newIsland.InRings;
            IsBound = newIsland.IsBound;
            MBR = newIsland.MBR;
            ORShape = newIsland.ORShape;
            OutRing = new List<XCoord>();
            OutRing.AddRange(newIsland.OutRing);
        }

        /// <summary>
        /// Extent comes from the outer ring only; inner rings never widen it. An empty outer ring
        /// throws on OutRing[0] and yields a new EdgeBox.
        /// </summary>
        public EdgeBox GetMBR()
        {
            try
            {
                MBR = new EdgeBox();
                MBR.Xmax = MBR.Xmin = OutRing[0].X;
                MBR.Ymax = MBR.Ymin = OutRing[0].Y;
                MBR.Hmax = MBR.Hmin = OutRing[0].H;
                for (int j = 1; j < OutRing.Count; j++)
                {
                    MBR.Xmin = Math.Min(MBR.Xmin, OutRing[j].X);
                    MBR.Xmax = Math.Max(MBR.Xmax, OutRing[j].X);
                    MBR.Ymin = Math.Min(MBR.Ymin, OutRing[j].Y);
                    MBR.Ymax = Math.Max(MBR.Ymax, OutRing[j].Y);
                    MBR.Hmin = Math.Min(MBR.Hmin, OutRing[j].H);
                    MBR.Hmax = Math.Max(MBR.Hmax, OutRing[j].H);
                }
                return MBR;
            }
            catch
            {
                return new EdgeBox();
            }
        }

        /// <summary>
        /// Unlike XPart.Pan, this also shifts the island's own MBR; inner-ring boxes stay put.
        /// </summary>
        public void Pan(double xPan, double yPan)
        {
            //平移
            for (int i = 0; i < OutRing.Count; i++)
            {
                OutRing[i].X += xPan;
                OutRing[i].Y += yPan;
            }
            for (int j = 0; j < InRings.Count; j++)
            {
                InRings[j].Pan(xPan, yPan);
            }
            MBR.Pan(xPan, yPan);
        }
    }

    /// <summary>
    /// Six GPS-related fields; the second constructor copies them one by one, matching plain struct
    /// assignment.
    /// </summary>
    public struct XGPSInfo
    {
        public float HDOP;
        public Byte SolType;
        public Byte RecordType;
        public float AntannaHeight;
        public int GPSData;
        public int GPSTime;

        public XGPSInfo(float hdop, Byte solType, Byte recordType, float antanHeight, int gpsData, int gpsTime)
        {
            HDOP = hdop;
            SolType = solType;
            RecordType = recordType;
            AntannaHeight = antanHeight;
            GPSData = gpsData;
            GPSTime = gpsTime;
        }

        public XGPSInfo(XGPSInfo tmpGpsInfo)
        {
            HDOP = tmpGpsInfo.HDOP;
            SolType = tmpGpsInfo.SolType;
            RecordType = tmpGpsInfo.RecordType;
            AntannaHeight = tmpGpsInfo.AntannaHeight;
            GPSData = tmpGpsInfo.GPSData;
            GPSTime = tmpGpsInfo.GPSTime;
        }
    }

    public class XArea
    {
        public List<XIsland> Islands;
        public int EntityID;
        public int PID; //GPSID
        public EdgeBox MBR;
        public XArea() { Islands = new List<XIsland>(); }
        /// <summary>
        /// The island list and island objects are new, but through the XIsland copy constructor
        /// their points and inner ring lists stay shared with the source.
        /// </summary>
        public XArea(XArea newArea)
        {
            EntityID = newArea.EntityID;
            Islands = new List<XIsland>();
            foreach (XIsland i in newArea.Islands)
            {
                Islands.Add(new XIsland(i));
            }
            MBR = newArea.MBR;
            PID = newArea.PID;
        }

        public XArea(int id, EdgeBox mbr, int width)
        {
            EntityID = id;
            MBR = mbr;
            Islands = new List<XIsland>(1);
            XIsland part = new XIsland();
            part.MBR = mbr;
            // Closed ring: five points with the last repeating the first, so GetPoints counts 5
            // for this area.
            part.OutRing.Add(new XCoord(MBR.Xmin, MBR.Ymin));
            part.OutRing.Add(new XCoord(MBR.Xmin, MBR.Ymax));
            part.OutRing.Add(new XCoord(MBR.Xmax, MBR.Ymax));
            part.OutRing.Add(new XCoord(MBR.Xmax, MBR.Ymin));
            part.OutRing.Add(new XCoord(MBR.Xmin, MBR.Ymin));
            Islands.Add(part);
        }

        public EdgeBox GetMBR()
        {
            try
            {
                // No islands returns a new EdgeBox and leaves the MBR field untouched.
                if (Islands.Count == 0) return new EdgeBox();
                for (int i = 0; i < Islands.Count; i++)
                {
                    if (Islands[i].MBR.IsEmpty())
                    {
                        Islands[i].GetMBR();
                    }
                }
                MBR = new EdgeBox();
                // Only X and Y are merged; the H range stays whatever the first island's box
                // holds.
                MBR = Islands[0].MBR;
                for (int i = 1; i < Islands.Count; i++)
                {
                    MBR.Xmin = Math.Min(MBR.Xmin, Islands[i].MBR.Xmin);
                    MBR.Xmax = Math.Max(MBR.Xmax, Islands[i].MBR.Xmax);
                    MBR.Ymin = Math.Min(MBR.Ymin, Islands[i].MBR.Ymin);
                    MBR.Ymax = Math.Max(MBR.Ymax, Islands[i].MBR.Ymax);
                }
                return MBR;
            }
            catch
            {
                return new EdgeBox();
            }
        }

        public int GetPoints()
        {
            int count = 0;
            if (Islands != null)
            {
                foreach (XIsland island in Islands)
                {
                    // Counts every stored point of outer and inner rings, including a closing
                    // point that repeats a ring's first one.
                    count += island.OutRing.Count;
                    foreach (XPart part in island.InRings) count += part.Points.Count;
                }
            }
            return count;
        }

        /// <summary>
        /// 平移函数
        /// </summary>
        /// <param name="xPan"></param>
        /// <param name="yPan"></param>
        public void Pan(double xPan, double yPan)
        {
            for (int i = 0; i < Islands.Count; i++)
            {
                Islands[i].Pan(xPan, yPan);
            }
            MBR.Pan(xPan, yPan);
        }


    }

    /// <summary>
    /// Two-dimensional point with double coordinates and no height.
    /// </summary>
    public struct PointD
    {
        public double X;
        public double Y;

        public PointD(double x, double y)
        {
            X = x;
            Y = y;
        }
    }
}
