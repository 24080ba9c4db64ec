/*
 * Decodes stored vector geometry (areas, lines, points) from a binary data stream located through
 * a fixed-size index record. It also provides static helpers that pick vertices near a cursor,
 * extract vertex runs between picked positions on rings and polylines, and measure area and
 * length. Reading depends on the shared dataStream, dataReader and indexReader state:
 * TryReadIndexEntry supplies an offset and a length, and the Read methods seek to that offset and
 * parse the bytes. The picking helpers pair each vertex with a GPS info list by a running index,
 * so that list must follow the same vertex order as the geometry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Text;
using Geometry.Edges;

namespace ZenroLor
{
    public partial class VectorLayer
    {
        /// <summary>
        /// Parses one polygon record. The layout is an int16 island count, then for each island an
        /// optional box (four doubles Xmin, Ymin, Xmax, Ymax), the outer ring, an int16 hole count,
        /// and the holes. Each hole always carries its own box. Any exception while parsing, such
        /// as reading past a truncated buffer, is swallowed and an empty XArea is returned instead.
        /// </summary>
        private XArea ReadArea(int entityID, uint offset, uint length, EdgeBox mbr, int pid)
        {
            try
            {
                // Subtracting the current Position makes this relative seek land at the absolute
                // offset. This only holds if dataReader reads from this same stream.
                dataStream.Seek(offset - dataStream.Position, SeekOrigin.Current);
                byte[] numArray = dataReader.ReadBytes((int)length);
                int num1 = 0;
                int num2 = 0;
                double num3 = 0.0;
                double num4 = 0.0;
                XArea theArea = new XArea();
                theArea.PID = pid;
                theArea.MBR = mbr;
                theArea.EntityID = entityID;
                // The island count occupies the first two bytes, so the parse cursor index2 starts
                // right after it.
                int int16_1 = BitConverter.ToInt16(numArray, 0);
                int index2 = 2;
                for (int index3 = 0; index3 < int16_1; ++index3)
                {
                    XIsland xisland = new XIsland();
                    // With a single island no island box is stored and the entity box from the
                    // index is reused, which makes the record 32 bytes shorter.
                    if (int16_1 > 1)
                    {
                        xisland.MBR.Xmin = BitConverter.ToDouble(numArray, index2);
                        index2 += 8;
                        xisland.MBR.Ymin = BitConverter.ToDouble(numArray, index2);
                        index2 += 8;
                        xisland.MBR.Xmax = BitConverter.ToDouble(numArray, index2);
                        index2 += 8;
                        xisland.MBR.Ymax = BitConverter.ToDouble(numArray, index2);
                        index2 += 8;
                    }
                    else
                        xisland.MBR = mbr;
                    // The box centre is the base that delta-encoded vertex coordinates are added
                    // to.
                    num3 = (xisland.MBR.Xmax + xisland.MBR.Xmin) / 2.0;
                    num4 = (xisland.MBR.Ymax + xisland.MBR.Ymin) / 2.0;
                    int int16_2 = BitConverter.ToInt16(numArray, index2);
                    index2 += 2;
                    xisland.OutRing = new List<XCoord>(int16_2);
                    for (int index4 = 0; index4 < int16_2; ++index4)
                    {
                        // Each vertex starts with a flag byte. Bits 3–4 give the X width code,
                        // bits 1–2 give the Y width code, and bits 5–7 give a level that is
                        // compared with pid. Example: 0x4A gives level 2, X code 1 and Y code 1.
                        byte num5 = numArray[index2];
                        ++index2;
                        num1 = (int)((int)num5 & 24) >> 3;
                        num2 = (int)((int)num5 & 6) >> 1;
                        // A vertex whose level exceeds pid is skipped without decoding, but the
                        // cursor must still move past its bytes. 2<<code yields 2, 4 or 8 bytes
                        // for codes 0, 1 and 2, plus 4 bytes for the height. For 0x4A the skip is
                        // 4+4+4 = 12 bytes.
                        if ((int)num5 >> 5 > pid)
                        {
                            index2 += (2 << num1) + (2 << num2) + 4;
                        }
                        else
                        {
                            XCoord xcoord = new XCoord();
                            // Codes 0 and 1 store an int16 or int32 offset from the box centre,
                            // divided by 1e10. Any other code stores an absolute double. Example:
                            // a centre X of 100.0 and an int16 value of 12345 give 100.0000012345.
                            if (num1 == 0)
                            {
                                xcoord.X = (double)BitConverter.ToInt16(numArray, index2) / 1E+10 + num3;
                                index2 += 2;
                            }
                            else if (num1 == 1)
                            {
                                xcoord.X = (double)BitConverter.ToInt32(numArray, index2) / 1E+10 + num3;
                                index2 += 4;
                            }
                            else
                            {
                                xcoord.X = BitConverter.ToDouble(numArray, index2);
                                index2 += 8;
                            }
                            if (num2 == 0)
                            {
                                xcoord.Y = (double)BitConverter.ToInt16(numArray, index2) / 1E+10 + num4;
                                index2 += 2;
                            }
                            else if (num2 == 1)
                            {
                                xcoord.Y = (double)BitConverter.ToInt32(numArray, index2) / 1E+10 + num4;
                                index2 += 4;
                            }
                            else
                            {
                                xcoord.Y = BitConverter.ToDouble(numArray, index2);
                                index2 += 8;
                            }
                            // The height is a 4-byte float added onto a freshly created XCoord.
                            xcoord.H += (float)BitConverter.ToSingle(numArray, index2);
                            index2 += 4;
                            xisland.OutRing.Add(xcoord);
                        }
                    }
                    // TrimExcess releases the capacity that was reserved for vertices skipped by
                    // the level filter.
                    xisland.OutRing.TrimExcess();
                    // After the outer ring comes an int16 count of holes. Each hole has a
                    // mandatory box followed by vertices in the same encoding.
                    int int16_3 = BitConverter.ToInt16(numArray, index2);
                    index2 += 2;
                    for (int index5 = 0; index5 < int16_3; ++index5)
                    {
                        XPart xpart = new XPart();
                        xpart.MBR.Xmin = BitConverter.ToDouble(numArray, index2);
                        index2 += 8;
                        xpart.MBR.Ymin = BitConverter.ToDouble(numArray, index2);
                        index2 += 8;
                        xpart.MBR.Xmax = BitConverter.ToDouble(numArray, index2);
                        index2 += 8;
                        xpart.MBR.Ymax = BitConverter.ToDouble(numArray, index2);
                        index2 += 8;
                        // Each hole recomputes the centre from its own box and overwrites num3 and
                        // num4. The next island recomputes the centre from its own box before
                        // using it.
                        num3 = (xpart.MBR.Xmax + xpart.MBR.Xmin) / 2.0;
                        num4 = (xpart.MBR.Ymax + xpart.MBR.Ymin) / 2.0;
                        int16_2 = BitConverter.ToInt16(numArray, index2);
                        index2 += 2;
                        xpart.Points = new List<XCoord>(int16_2);
                        for (int index4 = 0; index4 < int16_2; ++index4)
                        {
                            byte num5 = numArray[index2];
                            ++index2;
                            num1 = (int)((int)num5 & 24) >> 3;
                            num2 = (int)((int)num5 & 6) >> 1;
                            if ((int)num5 >> 5 > pid)
                            {
                                index2 += (2 << num1) + (2 << num2) + 4;
                            }
                            else
                            {
                                XCoord xcoord = new XCoord();
                                if (num1 == 0)
                                {
                                    xcoord.X = (double)BitConverter.ToInt16(numArray, index2) / 1E+10 + num3;
                                    index2 += 2;
                                }
                                else if (num1 == 1)
                                {
                                    xcoord.X = (double)BitConverter.ToInt32(numArray, index2) / 1E+10 + num3;
                                    index2 += 4;
                                }
                                else
                                {
                                    xcoord.X = BitConverter.ToDouble(numArray, index2);
                                    index2 += 8;
                                }
                                if (num2 == 0)
                                {
                                    xcoord.Y = (double)BitConverter.ToInt16(numArray, index2) / 1E+10 + num4;
                                    index2 += 2;
                                }
                                else if (num2 == 1)
                                {
                                    xcoord.Y = (double)BitConverter.ToInt32(numArray, index2) / 1E+10 + num4;
                                    index2 += 4;
                                }
                                else
                                {
                                    xcoord.Y = BitConverter.ToDouble(numArray, index2);
                                    index2 += 8;
                                }
                                xcoord.H += (float)BitConverter.ToSingle(numArray, index2);
                                index2 += 4;
                                xpart.Points.Add(xcoord);
                            }
                        }
                        xpart.Points.TrimExcess();
                        xisland.InRings.Add(xpart);
                    }
                    theArea.Islands.Add(xisland);
                }
                // When the index gave no usable box, GetMBR derives one from the decoded vertices.
                if (theArea.MBR.IsEmpty())
                    theArea.GetMBR();
                return theArea;
            }
            catch
            {
                return new XArea();
            }
        }

        /// <summary>
        /// Parses one polyline record using the same vertex encoding as ReadArea. The layout is an
        /// int16 part count, then for each part an optional box (present only when there is more
        /// than one part), an int16 vertex count, and the vertices. There are no holes. pid only
        /// filters vertices and is not stored on the line. Any exception returns an empty XLine.
        /// </summary>
        private XLine ReadLine(int entityID, uint offset, uint length, EdgeBox mbr, int pid)
        {
            try
            {
                dataStream.Seek(offset - dataStream.Position, SeekOrigin.Current);
                byte[] numArray = dataReader.ReadBytes((int)length);
                int num1 = 0;
                int num2 = 0;
                double num3 = 0.0;
                double num4 = 0.0;
                XLine theLine =  new XLine();
                theLine.MBR = mbr;
                theLine.EntityID = entityID;
                int int16_1 = BitConverter.ToInt16(numArray, 0);
                int index2 = 2;
                for (int index3 = 0; index3 < int16_1; ++index3)
                {
                    XPart xpart = new XPart();
                    // A single part reuses the entity box from the index, so its centre comes from
                    // that box.
                    if (int16_1 > 1)
                    {
                        xpart.MBR.Xmin = BitConverter.ToDouble(numArray, index2);
                        index2 += 8;
                        xpart.MBR.Ymin = BitConverter.ToDouble(numArray, index2);
                        index2 += 8;
                        xpart.MBR.Xmax = BitConverter.ToDouble(numArray, index2);
                        index2 += 8;
                        xpart.MBR.Ymax = BitConverter.ToDouble(numArray, index2);
                        index2 += 8;
                    }
                    else
                        xpart.MBR = mbr;
                    num3 = (xpart.MBR.Xmax + xpart.MBR.Xmin) / 2.0;
                    num4 = (xpart.MBR.Ymax + xpart.MBR.Ymin) / 2.0;
                    int int16_2 = BitConverter.ToInt16(numArray, index2);
                    index2 += 2;
                    xpart.Points = new List<XCoord>(int16_2);
                    byte num5 = 0;
                    for (int index4 = 0; index4 < int16_2; ++index4)
                    {
                        num5 = numArray[index2];
                        ++index2;
                        num1 = (int)((int)num5 & 24) >> 3;
                        num2 = (int)((int)num5 & 6) >> 1;
                        // This uses the same level filter and skip arithmetic as ReadArea, e.g.
                        // flag 0x4A with pid 1 skips 12 bytes.
                        if ((int)num5 >> 5 > pid)
                        {
                            index2 += (2 << num1) + (2 << num2) + 4;
                        }
                        else
                        {
                            XCoord xcoord = new XCoord();
                            if (num1 == 0)
                            {
                                xcoord.X = (double)BitConverter.ToInt16(numArray, index2) / 1E+10 + num3;
                                index2 += 2;
                            }
                            else if (num1 == 1)
                            {
                                xcoord.X = (double)BitConverter.ToInt32(numArray, index2) / 1E+10 + num3;
                                index2 += 4;
                            }
                            else
                            {
                                xcoord.X = BitConverter.ToDouble(numArray, index2);
                                index2 += 8;
                            }
                            if (num2 == 0)
                            {
                                xcoord.Y = (double)BitConverter.ToInt16(numArray, index2) / 1E+10 + num4;
                                index2 += 2;
                            }
                            else if (num2 == 1)
                            {
                                xcoord.Y = (double)BitConverter.ToInt32(numArray, index2) / 1E+10 + num4;
                                index2 += 4;
                            }
                            else
                            {
                                xcoord.Y = BitConverter.ToDouble(numArray, index2);
                                index2 += 8;
                            }
                            xcoord.H += (float)BitConverter.ToSingle(numArray, index2);
                            index2 += 4;
                            xpart.Points.Add(xcoord);
                        }
                    }
                    // Capacity was sized for the stored count, which includes any skipped
                    // vertices.
                    xpart.Points.TrimExcess();
                    theLine.Parts.Add(xpart);
                }
                if (theLine.MBR.IsEmpty())
                    theLine.GetMBR();
                return theLine;
            }
            catch
            {
                return new XLine();
            }
        }

        /// <summary>
        /// Uses a fixed layout: int32 entity ID at byte 0, X double at 4, Y double at 12, H float
        /// at 20, so length must be at least 24. EntityID is taken from the record, not from the
        /// parameter. There is no try/catch, so read failures reach the caller.
        /// </summary>
        private XPoint ReadPoint(int entityID, uint offset, uint length)
        {
            dataStream.Seek(offset - dataStream.Position, SeekOrigin.Current);
            byte[] numArray = dataReader.ReadBytes((int)length);
            XPoint xpoint = new XPoint();
            xpoint.EntityID = BitConverter.ToInt32(numArray, 0);
            xpoint.Coord.X = BitConverter.ToDouble(numArray, 4);
            xpoint.Coord.Y = BitConverter.ToDouble(numArray, 12);
            xpoint.Coord.H = BitConverter.ToSingle(numArray, 20);
            return xpoint;
        }

        /// <summary>
        /// Reads the 45-byte index record for entityID, which starts after a 4-byte header; for
        /// example, entity 3 starts at byte 139. Bytes 5–36 hold the entity box, byte 37 the data
        /// offset and byte 41 the data length. The method returns true and fills offset and length
        /// only when the query box is not beyond the entity box.
        /// </summary>
        private bool TryReadIndexEntry(int entityID, EdgeBox queryMBR, ref uint offset, ref uint length, ref EdgeBox entityMBR)
        {
            this.indexReader.BaseStream.Seek((long)(45 * entityID + 4), SeekOrigin.Begin);
            byte[] numArray = this.indexReader.ReadBytes(45);
            // A first byte equal to 1 rejects the entry before anything else is read, so entityMBR
            // is left untouched.
            if ((int)numArray[0] == 1)
                return false;
            entityMBR.Xmin = BitConverter.ToDouble(numArray, 5);
            entityMBR.Ymin = BitConverter.ToDouble(numArray, 13);
            entityMBR.Xmax = BitConverter.ToDouble(numArray, 21);
            entityMBR.Ymax = BitConverter.ToDouble(numArray, 29);
            // entityMBR is already filled at this point, even when the method returns false
            // because the entity lies outside the query box.
            if (!queryMBR.IsBeyond(entityMBR))
            {
                offset = BitConverter.ToUInt32(numArray, 37);
                length = BitConverter.ToUInt32(numArray, 41);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Builds one placeholder per field, in fieldTypes order. Double and Integer fields get
        /// string table entry 4966, and every other type gets an empty string. An empty field list
        /// returns an empty list.
        /// </summary>
        public List<string> CreateEmptyFieldValues()
        {
            List<string> stringList = new List<string>();
            for (int index = 0; index < this.fieldTypes.Count; ++index)
            {
                if (this.fieldTypes[index] == FieldType.Double || this.fieldTypes[index] == FieldType.Integer)
                {
                    stringList.Add(ResourceStrings.StringTable.GetString(4966));
                }
                else
                    stringList.Add("");
            }
            return stringList;
        }

        /// <summary>
        /// Writes each buffered change back according to the layer shape. SyncRoot holds the
        /// geometry, which is cast to XPoint, XArea or XLine to match shapeKind and passed to the
        /// matching UpdateEntityCoord overload. Polygons also pass Width and Height, and lines pass
        /// Height. Points are saved with a new blank XGPSInfo. Other shape kinds pass over the
        /// entries. A SyncRoot of another type makes the cast throw.
        /// </summary>
        public void SaveBufferCoord()
        {
            if (this.bufferedChanges == null || this.bufferedChanges.Count == 0)
                return;
            foreach (EdgeBoxState bufferCoords in this.bufferedChanges)
            {
                if (this.shapeKind == ZenroLor.ShapeType.Point)
                {
                    XPoint xpoint = (XPoint)bufferCoords.SyncRoot;
                    XGPSInfo xgpsInfo = new XGPSInfo();
                    this.UpdateEntityCoord(ref xpoint, xgpsInfo);
                }
                else if (this.shapeKind == ZenroLor.ShapeType.Polygon)
                {
                    XArea theArea = (XArea)bufferCoords.SyncRoot;
                    this.UpdateEntityCoord(ref theArea, null, bufferCoords.Width, bufferCoords.Height);
                }
                else if (this.shapeKind == ZenroLor.ShapeType.PolyLine)
                {
                    XLine theLine = (XLine)bufferCoords.SyncRoot;
                    this.UpdateEntityCoord(ref theLine, null, bufferCoords.Height);
                }
            }
        }

        public List<XPoint> GetTheSameCoordPoint(XCoord tCoord, VectorLayer theVL)
        {
            // Only point layers opened as ReadWrite reach the index lookup; any other layer
            // returns null straight away.
            if (theVL.ShapeType != ZenroLor.ShapeType.Point || theVL.LayerType != CoordFileType.ReadWrite)
                return null;
            this.shapeIndex.FindPointsAt(tCoord, theVL);
            return null;
        }

        /// <summary>
        /// The hit box extends ten pixels' worth of map distance on each side of the cursor, so it
        /// is twenty pixels wide. Islands are visited in order, each outer ring before its holes.
        /// index1 counts every vertex visited, closing vertices included, and selects the matching
        /// GPS entry. The first vertex inside the box wins, and null is returned when none is
        /// inside.
        /// </summary>
        public static XGPSCoord GetCoordFromPolygonBySelectOrder(ref XArea theArea, XCoord cursorPos, CoordConvertParams cParams, ref List<XGPSInfo> gpsInfos)
        {
            PointD pointD = ZenroLor.VectorLayer.OnePixelDistance(cParams);
            pointD.X *= 10.0;
            pointD.Y *= 10.0;
            EdgeBox bBox = new EdgeBox(cursorPos.X - pointD.X, cursorPos.Y - pointD.Y, cursorPos.X + pointD.X, cursorPos.Y + pointD.Y);
            int index1 = 0;
            foreach (XIsland island in theArea.Islands)
            {
                foreach (XCoord coord in island.OutRing)
                {
                    if (bBox.IsInBox(coord))
                    {
                        // A null or empty GPS list gives blank info rather than indexing into the
                        // list.
                        if (gpsInfos != null && gpsInfos.Count != 0)
                            return new XGPSCoord(coord, gpsInfos[index1]);
                        return new XGPSCoord(coord, new XGPSInfo());
                    }
                    ++index1;
                }
                foreach (XPart inRing in island.InRings)
                {
                    foreach (XCoord coord in inRing.Points)
                    {
                        if (bBox.IsInBox(coord))
                        {
                            if (gpsInfos != null && gpsInfos.Count != 0)
                                return new XGPSCoord(coord, gpsInfos[index1]);
                            return new XGPSCoord(coord, new XGPSInfo());
                        }
                        ++index1;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Performs the same ten-pixel hit test as the polygon version, over the parts in order,
        /// with index1 counting every vertex across parts. Unlike the polygon version, gpsInfos
        /// must not be null here; GetCoordFromEntityBySelectOrder passes an empty list in its
        /// place.
        /// </summary>
        public static XGPSCoord GetCoordFromPolylineBySelectOrder(ref XLine theLine, XCoord cursorPos, CoordConvertParams cParams, ref List<XGPSInfo> gpsInfos)
        {
            PointD pointD = ZenroLor.VectorLayer.OnePixelDistance(cParams);
            pointD.X *= 10.0;
            pointD.Y *= 10.0;
            EdgeBox bBox = new EdgeBox(cursorPos.X - pointD.X, cursorPos.Y - pointD.Y, cursorPos.X + pointD.X, cursorPos.Y + pointD.Y);
            int index1 = 0;
            foreach (XPart part in theLine.Parts)
            {
                foreach (XCoord coord in part.Points)
                {
                    if (bBox.IsInBox(coord))
                    {
                        if (gpsInfos.Count != 0)
                            return new XGPSCoord(coord, gpsInfos[index1]);
                        return new XGPSCoord(coord, new XGPSInfo());
                    }
                    ++index1;
                }
            }
            return null;
        }

        /// <summary>
        /// Tests the single point against a ten-pixel box and returns it with the given gpsInfo
        /// when it lies inside, otherwise null.
        /// </summary>
        public static XGPSCoord GetCoordFromPointBySelectOrder(ref XPoint thePoint, XCoord cursorPos, CoordConvertParams cParams, XGPSInfo gpsInfo)
        {
            PointD pointD = ZenroLor.VectorLayer.OnePixelDistance(cParams);
            pointD.X *= 10.0;
            pointD.Y *= 10.0;
            EdgeBox bBox = new EdgeBox(cursorPos.X - pointD.X, cursorPos.Y - pointD.Y, cursorPos.X + pointD.X, cursorPos.Y + pointD.Y);
            if (bBox.IsInBox(thePoint.Coord))
                return new XGPSCoord(thePoint.Coord, gpsInfo);
            return null;
        }

        /// <summary>
        /// Loads the geometry through GetCoord and dispatches on the layer ShapeType. Any shape
        /// type other than Point and PolyLine is cast to XArea. A point gets its first GPS entry,
        /// or blank info when there is none. For lines and areas, a null GPS list is replaced by an
        /// empty one so the downstream Count checks can run.
        /// </summary>
        public static XGPSCoord GetCoordFromEntityBySelectOrder(ref VectorLayer theVL, int entityID, XCoord cursorPos, CoordConvertParams cParams)
        {
            object coord = theVL.GetCoord(entityID);
            if (coord == null)
                return null;
            List<XGPSInfo> gpsInfos = new List<XGPSInfo>();
            if (theVL.ShapeType == ZenroLor.ShapeType.Point)
            {
                XPoint thePoint = (XPoint)coord;
                gpsInfos = theVL.GetGPSInfor(thePoint.EntityID);
                if (gpsInfos == null || gpsInfos.Count == 0)
                    return ZenroLor.VectorLayer.GetCoordFromPointBySelectOrder(ref thePoint, cursorPos, cParams, new XGPSInfo());
                return ZenroLor.VectorLayer.GetCoordFromPointBySelectOrder(ref thePoint, cursorPos, cParams, gpsInfos[0]);
            }
            if (theVL.ShapeType == ZenroLor.ShapeType.PolyLine)
            {
                XLine theLine = (XLine)coord;
                gpsInfos = theVL.GetGPSInfor(theLine.EntityID);
                if (gpsInfos == null)
                    gpsInfos = new List<XGPSInfo>();
                return ZenroLor.VectorLayer.GetCoordFromPolylineBySelectOrder(ref theLine, cursorPos, cParams, ref gpsInfos);
            }
            XArea theArea = (XArea)coord;
            gpsInfos = theVL.GetGPSInfor(theArea.EntityID);
            if (gpsInfos == null)
                gpsInfos = new List<XGPSInfo>();
            return ZenroLor.VectorLayer.GetCoordFromPolygonBySelectOrder(ref theArea, cursorPos, cParams, ref gpsInfos);
        }

        /// <summary>
        /// Polygons use the start, direction and end positions, while polylines use only start and
        /// end, so coordDir is ignored for them. Point layers and any other type return null. The
        /// GPS list may be null here and is passed on as is.
        /// </summary>
        public static List<XGPSCoord> GetCoordsFromEntityBySelectOrder(ref VectorLayer theVL, int entityID, XCoord coordStart, XCoord coordEnd, XCoord coordDir, CoordConvertParams currentCParams)
        {
            object coord = theVL.GetCoord(entityID);
            if (coord == null)
                return null;
            List<XGPSInfo> gpsInfor = theVL.GetGPSInfor(entityID);
            if (theVL.ShapeType == ZenroLor.ShapeType.Polygon)
            {
                XArea theArea = (XArea)coord;
                return ZenroLor.VectorLayer.GetCoordsFromPolygonBySelectOrder(ref theArea, ref coordStart, ref coordDir, ref coordEnd, ref gpsInfor, currentCParams);
            }
            if (theVL.ShapeType != ZenroLor.ShapeType.PolyLine)
                return null;
            XLine theLine = (XLine)coord;
            return ZenroLor.VectorLayer.GetCoordsFormPolylineBySelectOrder(ref theLine, ref coordStart, ref coordEnd, ref gpsInfor, currentCParams);
        }

        /// <summary>
        /// Tries each ring in order, outer ring then holes for each island, and returns the first
        /// non-null run. The tolerance is one pixel, not the ten used by single-vertex picks. Rings
        /// are closed, so each ring takes Count-1 GPS entries: rings of 5 and 4 stored points use
        /// gps[0..3] and gps[4..6].
        /// </summary>
        public static List<XGPSCoord> GetCoordsFromPolygonBySelectOrder(ref XArea theArea, ref XCoord coordStart, ref XCoord coordDir, ref XCoord coordEnd, ref List<XGPSInfo> gps, CoordConvertParams currentCParams)
        {
            if (theArea == null)
                return null;
            int index1 = 0;
            PointD onePixelDistance = ZenroLor.VectorLayer.OnePixelDistance(currentCParams);
            List<XGPSCoord> xgpsCoordList = new List<XGPSCoord>();
            try
            {
                foreach (XIsland island in theArea.Islands)
                {
                    List<XGPSCoord> xgpsCoordList1;
                    // A slice is passed only when GPS entries exist; otherwise null is passed and
                    // the run carries default GPS info.
                    if (gps != null && gps.Count > 0)
                        xgpsCoordList1 = ZenroLor.VectorLayer.GetRingCoordsBetween(ref island.OutRing, ref coordStart, ref coordDir, ref coordEnd, onePixelDistance, gps.GetRange(index1, island.OutRing.Count - 1));
                    else
                        xgpsCoordList1 = ZenroLor.VectorLayer.GetRingCoordsBetween(ref island.OutRing, ref coordStart, ref coordDir, ref coordEnd, onePixelDistance, null);
                    if (xgpsCoordList1 != null)
                        return xgpsCoordList1;
                    index1 += island.OutRing.Count - 1;
                    if (island.InRings != null)
                    {
                        foreach (XPart inRing in island.InRings)
                        {
                            List<XGPSCoord> xgpsCoordList2;
                            if (gps != null && gps.Count > 0)
                                xgpsCoordList2 = ZenroLor.VectorLayer.GetRingCoordsBetween(ref inRing.Points, ref coordStart, ref coordDir, ref coordEnd, onePixelDistance, gps.GetRange(index1, inRing.Points.Count - 1));
                            else
                                xgpsCoordList2 = ZenroLor.VectorLayer.GetRingCoordsBetween(ref inRing.Points, ref coordStart, ref coordDir, ref coordEnd, onePixelDistance, null);
                            if (xgpsCoordList2 != null)
                                return xgpsCoordList2;
                            index1 += inRing.Points.Count - 1;
                        }
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                // Any failure, such as a GPS list shorter than the vertex total, is rethrown with
                // the running index, the GPS count and the original stack trace in the message.
                throw new Exception(index1 + ResourceStrings.StringTable.GetString(4972) + gps.Count + ResourceStrings.StringTable.GetString(4982) + ex.StackTrace);
            }
        }

        /// <summary>
        /// Works on a copy of the ring without its closing vertex, so indices run from 0 to n-1 and
        /// wrap-around runs can be built by appending the list to itself. Start, direction and end
        /// are each matched to the first vertex within one pixel. byteList records the order in
        /// which the marks were first met: 1 for start, 2 for direction, 3 for end. A vertex that
        /// matches several marks adds them in 1, 2, 3 order.
        /// </summary>
        private static List<XGPSCoord> GetRingCoordsBetween(ref List<XCoord> coordList, ref XCoord coordStart, ref XCoord coordDir, ref XCoord coordEnd, PointD onePixelD, List<XGPSInfo> theGPS)
        {
            List<XCoord> xcoordList = new List<XCoord>(coordList.Count);
            xcoordList.AddRange(coordList);
            // coordList.Count-1 is the last index of the copy, since the copy holds the same
            // number of points.
            xcoordList.RemoveAt(coordList.Count - 1);
            List<XGPSInfo> xgpsInfoList = null;
            if (theGPS != null)
            {
                xgpsInfoList = new List<XGPSInfo>(theGPS.Count);
                xgpsInfoList.AddRange(theGPS);
            }
            // startIndex and endIndex stay 0 when no vertex matches; the null-direction branch
            // does not check startFound or endFound.
            int startIndex = 0;
            int endIndex = 0;
            bool startFound = false;
            bool dirFound = false;
            bool endFound = false;
            List<byte> byteList = new List<byte>(3);
            EdgeBox bBox = new EdgeBox(coordStart.X - onePixelD.X, coordStart.Y - onePixelD.Y, coordStart.X + onePixelD.X, coordStart.Y + onePixelD.Y);
            EdgeBox edgeBox = new EdgeBox();
            // A null coordDir or coordEnd leaves a default-constructed EdgeBox in place of a
            // one-pixel box.
            if (coordDir != null)
                edgeBox = new EdgeBox(coordDir.X - onePixelD.X, coordDir.Y - onePixelD.Y, coordDir.X + onePixelD.X, coordDir.Y + onePixelD.Y);
            EdgeBox bBox2 = new EdgeBox();
            if (coordEnd != null)
                bBox2 = new EdgeBox(coordEnd.X - onePixelD.X, coordEnd.Y - onePixelD.Y, coordEnd.X + onePixelD.X, coordEnd.Y + onePixelD.Y);
            for (int index4 = 0; index4 < xcoordList.Count; ++index4)
            {
                if (!startFound && bBox.IsInBox(xcoordList[index4]))
                {
                    startIndex = index4;
                    byteList.Add(1);
                    startFound = true;
                }
                if (coordDir != null && !dirFound && edgeBox.IsInBox(xcoordList[index4]))
                {
                    byteList.Add(2);
                    dirFound = true;
                }
                if (!endFound && bBox2.IsInBox(xcoordList[index4]))
                {
                    endIndex = index4;
                    byteList.Add(3);
                    endFound = true;
                }
            }
            // Without a direction there are three cases. With no end, only the start vertex is
            // returned. If start and end are adjacent, just those two are returned. Otherwise the
            // run goes forward from start to end, wrapping past the seam when end lies before
            // start.
            if (coordDir == null)
            {
                List<XGPSCoord> xgpsCoordList1 = new List<XGPSCoord>();
                if (coordEnd == null)
                {
                    if (xgpsInfoList != null && xgpsInfoList.Count != 0)
                        xgpsCoordList1.Add(new XGPSCoord(xcoordList[startIndex], xgpsInfoList[startIndex]));
                    else
                        xgpsCoordList1.Add(new XGPSCoord(xcoordList[startIndex], new XGPSInfo()));
                }
                else if (Math.Abs(endIndex - startIndex) == 1 || Math.Abs(endIndex - startIndex) == xcoordList.Count - 1)
                {
                    // Adjacency includes a difference of n-1. With 6 vertices, start 5 and end 0
                    // count as adjacent and are returned as start then end.
                    if (xgpsInfoList != null && xgpsInfoList.Count != 0)
                    {
                        xgpsCoordList1.Add(new XGPSCoord(xcoordList[startIndex], xgpsInfoList[startIndex]));
                        xgpsCoordList1.Add(new XGPSCoord(xcoordList[endIndex], xgpsInfoList[endIndex]));
                    }
                    else
                    {
                        xgpsCoordList1.Add(new XGPSCoord(xcoordList[startIndex], new XGPSInfo()));
                        xgpsCoordList1.Add(new XGPSCoord(xcoordList[endIndex], new XGPSInfo()));
                    }
                }
                else
                {
                    // To wrap forward, the list is doubled and end is shifted by n so the indices
                    // keep rising. Example: with 6 vertices, start 4 and end 1 give endIndex 7,
                    // and indices 4 to 7 map to vertices 4, 5, 0, 1. The GPS list is doubled in
                    // step so its indices stay aligned.
                    if (startIndex > endIndex)
                    {
                        endIndex += xcoordList.Count;
                        xcoordList.Capacity = xcoordList.Count * 2;
                        xcoordList.AddRange(xcoordList);
                        if (xgpsInfoList != null)
                        {
                            xgpsInfoList.Capacity = xgpsInfoList.Count * 2;
                            xgpsInfoList.AddRange(xgpsInfoList);
                        }
                        List<XGPSCoord> xgpsCoordList2 = new List<XGPSCoord>(endIndex - startIndex);
                        int index4 = startIndex;
                        while (index4 <= endIndex)
                        {
                            XGPSCoord xgpsCoord = new XGPSCoord();
                            xgpsCoord.X = xcoordList[index4].X;
                            xgpsCoord.Y = xcoordList[index4].Y;
                            xgpsCoord.H = xcoordList[index4].H;
                            if (xgpsInfoList != null)
                                xgpsCoord.gpsInfo = xgpsInfoList[index4];
                            xgpsCoordList2.Add(xgpsCoord);
                            checked { ++index4; }
                        }
                        return xgpsCoordList2;
                    }
                    // This is the forward run when start is not after end; start equal to end
                    // yields a single vertex.
                    int index5 = startIndex;
                    while (index5 <= endIndex)
                    {
                        if (xgpsInfoList != null && xgpsInfoList.Count != 0)
                            xgpsCoordList1.Add(new XGPSCoord(xcoordList[index5], xgpsInfoList[index5]));
                        else
                            xgpsCoordList1.Add(new XGPSCoord(xcoordList[index5], new XGPSInfo()));
                        checked { ++index5; }
                    }
                }
                return xgpsCoordList1;
            }
            // A missing direction mark is appended last so the order string still has three
            // digits.
            if (!dirFound)
                byteList.Add(2);
            // If start or end was not found there are fewer than three marks, so null is returned
            // and the caller moves on to the next ring.
            if (byteList.Count != 3)
                return null;
            // The three marks are joined as digits in the order found; for example, start then
            // direction then end gives "123".
            string str = byteList[0].ToString() + byteList[1] + byteList[2];
            bool flag5 = false;
            // Orders equal to table entries 4990, 5000 or 5010 walk forward from start. Entry 5020
            // among them walks from start to end directly. The others double the list and add n to
            // end so the walk crosses the seam.
            if (str == ResourceStrings.StringTable.GetString(4990) || str == ResourceStrings.StringTable.GetString(5000) || str == ResourceStrings.StringTable.GetString(5010))
                flag5 = true;
            if (flag5)
            {
                if (str == ResourceStrings.StringTable.GetString(5020))
                {
                    List<XGPSCoord> xgpsCoordList = new List<XGPSCoord>(endIndex - startIndex);
                    int index4 = startIndex;
                    while (index4 <= endIndex)
                    {
                        XGPSCoord xgpsCoord = new XGPSCoord();
                        xgpsCoord.X = xcoordList[index4].X;
                        xgpsCoord.Y = xcoordList[index4].Y;
                        xgpsCoord.H = xcoordList[index4].H;
                        if (xgpsInfoList != null)
                            xgpsCoord.gpsInfo = xgpsInfoList[index4];
                        xgpsCoordList.Add(xgpsCoord);
                        checked { ++index4; }
                    }
                    return xgpsCoordList;
                }
                // Example: with 6 vertices, start 4 and end 2 give endIndex 8, and indices 4 to 8
                // map to vertices 4, 5, 0, 1, 2.
                endIndex += xcoordList.Count;
                xcoordList.Capacity = xcoordList.Count * 2;
                xcoordList.AddRange(xcoordList);
                if (xgpsInfoList != null)
                {
                    xgpsInfoList.Capacity = xgpsInfoList.Count * 2;
                    xgpsInfoList.AddRange(xgpsInfoList);
                }
                List<XGPSCoord> xgpsCoordList3 = new List<XGPSCoord>(endIndex - startIndex);
                int index6 = startIndex;
                while (index6 <= endIndex)
                {
                    XGPSCoord xgpsCoord = new XGPSCoord();
                    xgpsCoord.X = xcoordList[index6].X;
                    xgpsCoord.Y = xcoordList[index6].Y;
                    xgpsCoord.H = xcoordList[index6].H;
                    if (xgpsInfoList != null)
                        xgpsCoord.gpsInfo = xgpsInfoList[index6];
                    xgpsCoordList3.Add(xgpsCoord);
                    checked { ++index6; }
                }
                return xgpsCoordList3;
            }
            // All other orders walk backward. Entry 5030 walks from start down to end directly,
            // without wrapping.
            if (str == ResourceStrings.StringTable.GetString(5030))
            {
                List<XGPSCoord> xgpsCoordList = new List<XGPSCoord>(startIndex - endIndex);
                int index4 = startIndex;
                while (index4 >= endIndex)
                {
                    XGPSCoord xgpsCoord = new XGPSCoord();
                    xgpsCoord.X = xcoordList[index4].X;
                    xgpsCoord.Y = xcoordList[index4].Y;
                    xgpsCoord.H = xcoordList[index4].H;
                    if (xgpsInfoList != null)
                        xgpsCoord.gpsInfo = xgpsInfoList[index4];
                    xgpsCoordList.Add(xgpsCoord);
                    checked { --index4; }
                }
                return xgpsCoordList;
            }
            // The remaining orders cross the seam backward, with start shifted up by n on the
            // doubled list. Example: with 6 vertices, start 1 and end 4 give startIndex 7, and
            // indices 7, 6, 5, 4 map to vertices 1, 0, 5, 4.
            startIndex += xcoordList.Count;
            xcoordList.Capacity = xcoordList.Count * 2;
            xcoordList.AddRange(xcoordList);
            if (xgpsInfoList != null)
            {
                xgpsInfoList.Capacity = xgpsInfoList.Count * 2;
                xgpsInfoList.AddRange(xgpsInfoList);
            }
            List<XGPSCoord> xgpsCoordList4 = new List<XGPSCoord>(startIndex - endIndex);
            int index7 = startIndex;
            while (index7 >= endIndex)
            {
                XGPSCoord xgpsCoord = new XGPSCoord();
                xgpsCoord.X = xcoordList[index7].X;
                xgpsCoord.Y = xcoordList[index7].Y;
                xgpsCoord.H = xcoordList[index7].H;
                if (xgpsInfoList != null)
                    xgpsCoord.gpsInfo = xgpsInfoList[index7];
                xgpsCoordList4.Add(xgpsCoord);
                checked { --index7; }
            }
            return xgpsCoordList4;
        }

        /// <summary>
        /// Tries each part in order and returns the first non-null run, using a one-pixel
        /// tolerance. Lines are open, so each part takes Count GPS entries: parts of 3 and 4 points
        /// use gps[0..2] and gps[3..6]. Returns null when no single part contains both positions.
        /// </summary>
        public static List<XGPSCoord> GetCoordsFormPolylineBySelectOrder(ref XLine theLine, ref XCoord coordStart, ref XCoord coordEnd, ref List<XGPSInfo> gps, CoordConvertParams currentCParams)
        {
            if (theLine == null)
                return null;
            int index1 = 0;
            PointD onePixelDistance = ZenroLor.VectorLayer.OnePixelDistance(currentCParams);
            List<XGPSCoord> xgpsCoordList = new List<XGPSCoord>();
            foreach (XPart part in theLine.Parts)
            {
                List<XGPSCoord> xgpsCoordList1;
                if (gps != null && gps.Count > 0)
                    xgpsCoordList1 = ZenroLor.VectorLayer.GetPolylineCoordsBetween(ref part.Points, ref coordStart, ref coordEnd, onePixelDistance, gps.GetRange(index1, part.Points.Count));
                else
                    xgpsCoordList1 = ZenroLor.VectorLayer.GetPolylineCoordsBetween(ref part.Points, ref coordStart, ref coordEnd, onePixelDistance, null);
                if (xgpsCoordList1 != null)
                    return xgpsCoordList1;
                index1 += part.Points.Count;
            }
            return null;
        }

        /// <summary>
        /// Finds the first vertex near the start and near the end. forward ends up true when the
        /// start was met first (walk forward) and false when the end was met first (walk backward).
        /// Returns null unless both were found. Both at the same vertex return that single vertex.
        /// </summary>
        private static List<XGPSCoord> GetPolylineCoordsBetween(ref List<XCoord> coordList, ref XCoord coordStart, ref XCoord coordEnd, PointD onePixelD, List<XGPSInfo> gps)
        {
            int startIndex = 0;
            int endIndex = 0;
            bool startFound = false;
            bool endFound = false;
            bool forward = false;
            // Both boxes extend one pixel of map distance around the picked positions.
            EdgeBox bBox = new EdgeBox(coordStart.X - onePixelD.X, coordStart.Y - onePixelD.Y, coordStart.X + onePixelD.X, coordStart.Y + onePixelD.Y);
            EdgeBox edgeBox = new EdgeBox(coordEnd.X - onePixelD.X, coordEnd.Y - onePixelD.Y, coordEnd.X + onePixelD.X, coordEnd.Y + onePixelD.Y);
            for (int index4 = 0; index4 < coordList.Count; ++index4)
            {
                // Start is tested before end on each vertex, so a vertex inside both boxes sets
                // forward to true and then breaks at the end test.
                if (!startFound && bBox.IsInBox(coordList[index4]))
                {
                    startIndex = index4;
                    startFound = true;
                    if (endFound)
                        break;
                    forward = true;
                }
                if (!endFound && edgeBox.IsInBox(coordList[index4]))
                {
                    endIndex = index4;
                    endFound = true;
                    if (startFound)
                        break;
                    forward = false;
                }
            }
            if (!startFound || !endFound)
                return null;
            // Example of a forward walk: start 2 and end 5 return vertices 2, 3, 4, 5. GPS entries
            // use the same index, so the slice must be aligned with coordList.
            if (forward)
            {
                List<XGPSCoord> xgpsCoordList = new List<XGPSCoord>(endIndex - startIndex);
                int index4 = startIndex;
                while (index4 <= endIndex)
                {
                    XGPSCoord xgpsCoord = new XGPSCoord();
                    xgpsCoord.X = coordList[index4].X;
                    xgpsCoord.Y = coordList[index4].Y;
                    xgpsCoord.H = coordList[index4].H;
                    if (gps != null)
                        xgpsCoord.gpsInfo = gps[index4];
                    xgpsCoordList.Add(xgpsCoord);
                    checked { ++index4; }
                }
                return xgpsCoordList;
            }
            // Example of a backward walk: start 5 and end 2 return vertices 5, 4, 3, 2, in that
            // order.
            List<XGPSCoord> xgpsCoordList1 = new List<XGPSCoord>(startIndex - endIndex);
            int index5 = startIndex;
            while (index5 >= endIndex)
            {
                XGPSCoord xgpsCoord = new XGPSCoord();
                xgpsCoord.X = coordList[index5].X;
                xgpsCoord.Y = coordList[index5].Y;
                xgpsCoord.H = coordList[index5].H;
                if (gps != null)
                    xgpsCoord.gpsInfo = gps[index5];
                xgpsCoordList1.Add(xgpsCoord);
                checked { --index5; }
            }
            return xgpsCoordList1;
        }

        /// <summary>
        /// Returns 0 when the entity has no GPS info or the shape kind is neither point, polygon
        /// nor polyline. A point returns its first entry's GPSData. Polygons and polylines return
        /// the largest GPSData; for example, values 5, 9 and 7 give 9.
        /// </summary>
        public int GetEntityLastCollectedDate(int entityID)
        {
            int num = 0;
            List<XGPSInfo> gpsInfor = this.GetGPSInfor(entityID);
            if (gpsInfor == null || gpsInfor.Count == 0)
                return 0;
            if (this.shapeKind == ZenroLor.ShapeType.Point)
                return gpsInfor[0].GPSData;
            if ((this.shapeKind == ZenroLor.ShapeType.Polygon || this.shapeKind == ZenroLor.ShapeType.PolyLine) && gpsInfor.Count > 0)
            {
                num = gpsInfor[0].GPSData;
                foreach (XGPSInfo xgpsInfo in gpsInfor)
                {
                    if (num < xgpsInfo.GPSData)
                        num = xgpsInfo.GPSData;
                }
            }
            return num;
        }

        /// <summary>
        /// For each island, takes the absolute outer ring area minus the absolute area of each
        /// hole, then sums over islands. The absolute values make the result independent of ring
        /// winding direction.
        /// </summary>
        public static double GetAreaArea(ref XArea theArea, bool beZone, int zone, int prjModel)
        {
            double num1 = 0.0;
            foreach (XIsland island in theArea.Islands)
            {
                double num2 = (double)Math.Abs(ZenroLor.VectorLayer.GetRingArea(ref island.OutRing, beZone, zone, prjModel));
                foreach (XPart inRing in island.InRings)
                    num2 -= (double)Math.Abs(ZenroLor.VectorLayer.GetRingArea(ref inRing.Points, beZone, zone, prjModel));
                num1 += num2;
            }
            return num1;
        }

        /// <summary>
        /// Computes the signed area by the trapezoid rule over consecutive point pairs. The ring is
        /// expected to be closed, because only Count-1 segments are summed. The sign follows the
        /// winding: (0,0),(1,0),(1,1),(0,1),(0,0) gives -1. Fewer than two points give 0.
        /// </summary>
        public static double GetRingArea(ref List<XCoord> liPts, bool beZone, int zone, int prjModel)
        {
            double num1 = 0.0;
            int num2 = zone * 1000000;
            for (int index = 0; index < liPts.Count - 1; ++index)
            {
                // When beZone is set and prjModel is below 2, zone*1000000 is subtracted from each
                // Y. For a closed ring the X differences sum to zero, so the shift cancels in
                // exact arithmetic and only the size of the intermediate products changes.
                if (beZone && prjModel < 2)
                    num1 += (liPts[index + 1].X - liPts[index].X) * (liPts[index + 1].Y - (double)num2 + (liPts[index].Y - (double)num2));
                else
                    num1 += (liPts[index + 1].X - liPts[index].X) * (liPts[index + 1].Y + liPts[index].Y);
            }
            return num1 * 0.5;
        }

        /// <summary>
        /// Gives the perimeter including hole boundaries, by summing GetLength over every outer
        /// ring and every hole.
        /// </summary>
        public static double GetAreaLength(ref XArea theArea, bool beZone, int zone, int prjModel)
        {
            double num = 0.0;
            foreach (XIsland island in theArea.Islands)
            {
                num += ZenroLor.VectorLayer.GetLength(ref island.OutRing, beZone, zone, prjModel);
                foreach (XPart inRing in island.InRings)
                    num += ZenroLor.VectorLayer.GetLength(ref inRing.Points, beZone, zone, prjModel);
            }
            return num;
        }

        /// <summary>
        /// Sums GetLength over all parts, passing the zone and projection arguments through
        /// unchanged.
        /// </summary>
        public static double GetLineLength(ref XLine theLine, bool beZone, int zone, int prjModel)
        {
            double num = 0.0;
            foreach (XPart part in theLine.Parts)
                num += ZenroLor.VectorLayer.GetLength(ref part.Points, beZone, zone, prjModel);
            return num;
        }
    }
}
