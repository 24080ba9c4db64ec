/*
 * Keeps a flat list of quadrant nodes that index spatial entries by bounding box. The index lives
 * in two files opened side by side: a .sdx stream that node entries are loaded from and written
 * to, and a .sdl stream whose fixed-size node records are parsed when an existing index is opened.
 * Queries walk every node, skip nodes whose box lies beyond the query box, load a node's entries
 * when its in-memory map is empty, and then filter those entries. Inserts add an entry to each
 * matching node; once a node holds 100 entries, it is replaced in the list by its non-empty
 * quadrant children. Point entries are held as integer IDs whose coordinates are reread from a
 * caller-supplied path stream, while shapes are IndexedShape objects with their own boxes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenroLor;

namespace App.Spatial
{
    class ShapeIndexFile
    {
        /// <summary>
        /// Leaf nodes only, with no parent links. Every search loops over the whole list, and a
        /// split swaps one element for its children in place.
        /// </summary>
        private List<QuadNode> treeEdges;
        private ZenroLor.ShapeType shapeType;

        private ZenroLor.VectorLayer vecLayer;
        /// <summary>
        /// .sdx stream. idxReader and idxWriter both wrap it, so they share a single stream
        /// position, and each seek affects both.
        /// </summary>
        private FileStream idxFile;
        private BinaryWriter idxWriter;
        private BinaryReader idxReader;
        /// <summary>
        /// .sdl stream holding one fixed-size record per node, parsed by ReadTreeFromFile. Its
        /// reader and writer also share one position.
        /// </summary>
        private FileStream idxFileLarge;
        private BinaryWriter idxWriterLarge;
        private BinaryReader idxReaderLarge;

        public void SetLayer(ZenroLor.VectorLayer vl)
        {
            this.vecLayer = vl;
        }

        public ZenroLor.ShapeType GetShapeType()
        {
            return shapeType;
        }

        public void SetShapeType(ZenroLor.ShapeType shapeType)
        {
            this.shapeType = shapeType;
        }

        public ShapeIndexFile(ZenroLor.ShapeType shapeType, string fileName, FileMode mode, FileAccess access)
        {
            this.shapeType = shapeType;

            // NewFile ends up true for every mode except FileMode.Create. In that case the node
            // table is read back from the .sdl file; otherwise the index starts from a single
            // empty root node.
            bool NewFile = false;
            if (mode == FileMode.Create)
                NewFile = false;
            else
                NewFile = true;

            // Both files are opened with the same mode and access, so each one must exist or be
            // creatable under that mode.
            idxFile = new FileStream(fileName + ".sdx", mode, access);
            idxReader = new BinaryReader(idxFile);
            idxWriter = new BinaryWriter(idxFile);

            idxFileLarge = new FileStream(fileName + ".sdl", mode, access);
            idxReaderLarge = new BinaryReader(idxFileLarge);
            idxWriterLarge = new BinaryWriter(idxFileLarge);

            if (NewFile)
                ReadTreeFromFile();
            else
            {
                treeEdges = new List<QuadNode>();
                treeEdges.Add(new QuadNode(this.shapeType));
            }

            // RTreeEdgeLastPos is static and therefore shared by every instance. Opening any index
            // resets it to the current .sdl length, and InsertPoint and InsertShape reset it again
            // before each split.
            QuadNode.RTreeEdgeLastPos = this.idxWriterLarge.BaseStream.Length;
        }

        public void Close()
        {
            // Only the two streams are flushed and closed. The readers and writers built on them
            // are not used again after this call.
            this.idxFile.Flush();
            this.idxFileLarge.Flush();
            this.idxFile.Close();
            this.idxFileLarge.Close();
        }

        public List<int> QueryIds(EdgeBox eb, ZenroLor.ShapeType t)
        {
            List<int> map = new List<int>();
            // Polygon and line queries load a node's entries when none are in memory. A node lying
            // wholly inside the query box takes all its entries without testing each box.
            if (t == ZenroLor.ShapeType.Polygon || t == ZenroLor.ShapeType.PolyLine)
            {
                for (int i = 0; i < treeEdges.Count; i++)
                {
                    // A node is skipped when its box lies beyond the query box. Entries are
                    // examined only for nodes that touch it.
                    if (!treeEdges[i].edgeBox.IsBeyond(eb))
                    {
                        bool isinclude = false;
                        if (eb.IsContain(treeEdges[i].edgeBox))
                            isinclude = true;
                        if (treeEdges[i].map.Count == 0)
                            treeEdges[i].LoadMap(shapeType, this.idxReader);
                        foreach (IndexedShape pts in treeEdges[i].map)
                        {
                            // Shapes that overlap several quadrants are stored in each of them, so
                            // the same ID can be added once per node it sits in.
                            if (isinclude || (!eb.IsBeyond(pts.edgeBox)))
                                map.Add(pts.entityID);
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < treeEdges.Count; i++)
                {
                    if (!treeEdges[i].edgeBox.IsBeyond(eb))
                    {
                        // For point types, every stored ID of an overlapping node is returned with
                        // no per-point test. The result can therefore include points outside eb
                        // but inside the node's box.
                        if (treeEdges[i].map.Count == 0)
                            treeEdges[i].LoadMap(ZenroLor.ShapeType.Point, this.idxReader);
                        foreach (int pts in treeEdges[i].map)
                        {
                            map.Add(pts);
                        }
                    }
                }
            }
            return map;
        }

        /// <summary>
        /// tmIndex is indexed by entityID, so every ID in the tree must be a valid index into it.
        /// Entries already rendered or marked busy are skipped, and each returned entry is flagged
        /// busy. As a result, a shape stored in several nodes comes back only once per call.
        /// </summary>
        public List<IndexedShape> QueryShapes(EdgeBox eb, ref List<ShapeState> tmIndex)
        {
            List<IndexedShape> map = new List<IndexedShape>();
            double d = eb.Width;
            int index;
            for (int i = 0; i < treeEdges.Count; i++)
            {
                if (!treeEdges[i].edgeBox.IsBeyond(eb))
                {
                    if (treeEdges[i].map.Count == 0)
                        treeEdges[i].LoadMap(shapeType, this.idxReader);
                    foreach (IndexedShape pts in treeEdges[i].map)
                    {
                        index = pts.entityID;
                        if (!tmIndex[index].Rendered && !tmIndex[index].IsBusy && (!pts.edgeBox.IsBeyond(eb)))
                        {
                            map.Add(pts);
                            tmIndex[index].IsBusy = true;
                        }
                    }
                }
                else
                {
                    // Nodes outside the query box have their loaded entries dropped when
                    // MessureDistance gives more than the query width. For example, with width 50,
                    // a node measured at 80 is cleared. It is reloaded the next time a query
                    // touches it, because its map count is then zero.
                    if (treeEdges[i].edgeBox.MessureDistance(eb) > d)
                        treeEdges[i].map.Clear();
                }
            }
            return map;
        }

        /// <summary>
        /// Appends one offset/length pair per overlapping node that has entries, and leaves the two
        /// lists parallel. sizeInFile is used as an end offset: filePos 1000 with sizeInFile 1480
        /// gives a length of 480.
        /// </summary>
        public void CollectNodeOffsets(EdgeBox eb, ref List<long> Index, ref List<int> IndexLength)
        {
            for (int i = 0; i < treeEdges.Count; i++)
            {
                if (!treeEdges[i].edgeBox.IsBeyond(eb))
                {
                    if(treeEdges[i].mapCount>0)
                    {
                        Index.Add(treeEdges[i].filePos);
                        IndexLength.Add((int)(treeEdges[i].sizeInFile - treeEdges[i].filePos));
                    }
                }
            }
        }


        // 取xy坐标处的TOID
        public List<ZenroLor.XPoint> FindPointsAt(ZenroLor.XCoord coord, ZenroLor.VectorLayer vl)
        {
            // With no nodes the result is null, not an empty list. Callers must handle both.
            if (treeEdges.Count == 0)
                return null;
            List<ZenroLor.XPoint> TOID = new List<ZenroLor.XPoint>();
            for (int i = 0; i < treeEdges.Count; i++)
            {
                if (treeEdges[i].edgeBox.IsInBox(coord))
                {
                    // Candidates come from the layer using the node's filePos and entry count. A
                    // point matches only when both X and Y are within 0.000001 of the requested
                    // coordinate.
                    List<ZenroLor.XPoint> xp = vl.GetPointCoord(treeEdges[i].filePos, treeEdges[i].mapCount);
                    foreach (ZenroLor.XPoint x in xp)
                    {
                        if (Math.Abs(x.Coord.X - coord.X) <= 0.000001 && Math.Abs(x.Coord.Y - coord.Y) <= 0.000001)
                            TOID.Add(x);
                    }
                }
            }
            return TOID;
        }


        /// <summary>
        /// This parameter has the same name as the field, so the FileStream passed in, rather than
        /// the field's writer, is what each node's save receives.
        /// </summary>
        public void WriteNodes(FileStream idxWriterLarge)
        {
            for (int i = 0; i < treeEdges.Count; i++)
            {
                treeEdges[i].SaveMapDataToFile(idxFile, idxWriter, idxWriterLarge);
            }
        }

        /// <summary>
        /// pthWriter's stream must also be readable and seekable. SplitEdge reads each point record
        /// back from it.
        /// </summary>
        public void InsertPoint(ZenroLor.XPoint xp, BinaryWriter pthWriter,  ZenroLor.VectorLayer vl)
        {
            if (treeEdges.Count == 0)
                treeEdges.Add(new QuadNode(ZenroLor.ShapeType.Point));
            for (int i = 0; i < treeEdges.Count; i++)
            {
                if (treeEdges[i].edgeBox.IsInBox(xp.Coord))
                {
                    // The node is reloaded whenever fewer entries are in memory than its stored
                    // count, including after QueryShapes has cleared it. This keeps the full set
                    // present before the new point is added.
                    if (treeEdges[i].map.Count < treeEdges[i].mapCount)
                        treeEdges[i].LoadMap(ZenroLor.ShapeType.Point, this.idxReader);
                    treeEdges[i].AddMapData(xp, this.idxWriter, this.idxWriterLarge, pthWriter, vl);

                    // Splitting happens at exactly 100 entries. The splitting node's curPos is
                    // passed through the shared static before its children are created.
                    if (treeEdges[i].mapCount == 100)
                    {
                        int currTry = treeEdges.Count;
                        QuadNode.RTreeEdgeLastPos = treeEdges[i].curPos;
                        SplitEdge(treeEdges[i], pthWriter, vl, i);
                        int newTry = treeEdges.Count;
                        // Children are inserted at index i, so the parent moves to i + k, where k
                        // is the number of children added, and is removed there. The index then
                        // jumps past the children. For example, with i = 5 and k = 3, the children
                        // sit at 5, 6 and 7, the parent is removed from 8, i becomes 7, and the
                        // loop continues at 8 with the next original node.
                        treeEdges.RemoveAt(i + newTry - currTry);
                        i += newTry - currTry - 1;
                    }
                }
            }
        }
        public void InsertShape(IndexedShape xsl)
        {
            if (treeEdges.Count == 0)
                treeEdges.Add(new QuadNode(ZenroLor.ShapeType.Polygon));
            for (int i = 0; i < treeEdges.Count; i++)
            {
                // The shape is added to every node its box overlaps, not just one. This is why
                // shape IDs can repeat across nodes.
                if (!treeEdges[i].edgeBox.IsBeyond(xsl.edgeBox))
                {
                    treeEdges[i].AddMapData(new IndexedShape(xsl), this.idxWriter, this.idxWriterLarge);

                    // Same split and index adjustment as in InsertPoint. Here, though, the
                    // children receive the parent's IndexedShape entries directly from memory.
                    if (treeEdges[i].mapCount == 100)
                    {
                        int currTry = treeEdges.Count;
                        QuadNode.RTreeEdgeLastPos = treeEdges[i].curPos;
                        SplitEdge(treeEdges[i], i);

                        int newTry = treeEdges.Count;
                        treeEdges.RemoveAt(i + newTry - currTry);
                        i += newTry - currTry - 1;
                    }
                }
            }
        }

        public void StorePoint(ZenroLor.XPoint xp, FileStream pthFile, ZenroLor.VectorLayer vl)
        {
            // Only the first node containing the coordinate that also holds the entity ID is
            // updated in place. If no node holds the ID, the point is inserted as new.
            for (int i = 0; i < treeEdges.Count; i++)
            {
                if (treeEdges[i].edgeBox.IsInBox(xp.Coord))
                {
                    if (treeEdges[i].map.Count == 0)
                        treeEdges[i].LoadMap(this.shapeType, this.idxReader);
                    for (int j = 0; j < treeEdges[i].mapCount; j++)
                    {
                        // For point types, map holds boxed ints, so each entry is cast to int and
                        // compared with the entity ID.
                        if ((int)(treeEdges[i].map[j]) == (int)xp.EntityID)
                        {
                            treeEdges[i].replacePointXYCoord_ADD(xp, j, pthFile, vl, idxWriterLarge);
                            return;
                        }
                    }
                }
            }
            // The new BinaryWriter wraps pthFile, so pthFile must allow the reads that a possible
            // split performs.
            InsertPoint(xp, new BinaryWriter(pthFile), vl);
        }

        /// <summary>
        /// Nodes are searched only where the new box overlaps. An entry whose shape has moved out
        /// of its old node's area is not found there, and it is inserted again instead.
        /// </summary>
        public void UpdateShape(IndexedShape xsl)
        {
            bool IsInTree = false;
            for (int i = 0; i < treeEdges.Count; i++)
            {
                if (!treeEdges[i].edgeBox.IsBeyond(xsl.edgeBox))
                {
                    if (treeEdges[i].map.Count == 0)
                        treeEdges[i].LoadMap(this.shapeType, this.idxReader);
                    for (int j = 0; j < treeEdges[i].map.Count; j++)
                    {
                        IndexedShape pts = (IndexedShape)treeEdges[i].map[j];
                        if (pts.entityID==xsl.entityID)
                        {
                            // Rewrites the matching record in place at its stored .sdx offset, in
                            // this order: ID, data position, record length, then Xmin, Ymin, Xmax,
                            // Ymax. The entry keeps its old pos.
                            idxFile.Seek(pts.pos, SeekOrigin.Begin);
                            idxWriter.Write(xsl.entityID);
                            idxWriter.Write(xsl.dataPos);
                            idxWriter.Write(xsl.recLength);
                            idxWriter.Write(xsl.edgeBox.Xmin);
                            idxWriter.Write(xsl.edgeBox.Ymin);
                            idxWriter.Write(xsl.edgeBox.Xmax);
                            idxWriter.Write(xsl.edgeBox.Ymax);
                            xsl.pos = pts.pos;
                            treeEdges[i].map[j] = new IndexedShape(xsl);
                            IsInTree = true;
                            break;
                        }
                    }
                    // Every overlapping node is saved after its search, whether or not it held the
                    // shape.
                    treeEdges[i].SaveMapDataToFile(ZenroLor.ShapeType.Polygon, idxReader, idxWriterLarge);
                }
            }
            if (!IsInTree)
                this.InsertShape(xsl);
        }
        /// <summary>
        /// Every node is scanned, not just those touching a box, and the first match in each node
        /// is removed. This matters because one shape can be stored in several nodes.
        /// </summary>
        public void RemoveShape(int xybID)
        {
            for (int i = 0; i < treeEdges.Count; i++)
            {
                if (treeEdges[i].map.Count == 0)
                    treeEdges[i].LoadMap(this.shapeType, this.idxReader);
                for (int j = 0; j < treeEdges[i].map.Count; j++)
                {
                    if (((IndexedShape)treeEdges[i].map[j]).entityID == xybID)
                    {
                        treeEdges[i].DeleteRepeatedPoint(j,this.idxFile,this.idxFileLarge);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Unlike RemoveShape, this stops after the first node holding the ID. Only that one entry
        /// is handled.
        /// </summary>
        public void RemoveEntity(int esriindex, FileStream pthFile, FileStream jsonFile, BinaryWriter jsonWriter)
        {
            for (int i = 0; i < treeEdges.Count; i++)
            {
                if (treeEdges[i].map.Count == 0)
                    treeEdges[i].LoadMap(GetShapeType(), idxReader);
                for (int j = 0; j < treeEdges[i].mapCount; j++)
                {
                    if ((int)(treeEdges[i].map[j]) == esriindex)
                    {
                        treeEdges[i].Replace_Json_XPT(j, idxFile, idxFileLarge, pthFile, jsonFile, idxWriter);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the union of every node's BE box. An empty tree yields a default-constructed
        /// EdgeBox.
        /// </summary>
        public EdgeBox GetBounds()
        {
            EdgeBox box = new EdgeBox();
            bool more = true;
            foreach (QuadNode re in treeEdges)
            {
                if (more)
                {
                    box = re.BE;
                    more = false;
                }
                else
                {
                    box = box.GetLargeMBR(re.BE);
                }
            }
            return box;
        }

        public IndexedShape FindShape(int EntityID)
        {
            for (int i = 0; i < treeEdges.Count; i++)
            {
                if (treeEdges[i].map.Count == 0)
                    treeEdges[i].LoadMap(GetShapeType(), idxReader);
                // The cast through object requires the node's map to be a List<IndexedShape> at
                // run time. Any other list type throws InvalidCastException.
                foreach (IndexedShape re in (List<IndexedShape>)(object)treeEdges[i].map)
                {
                    if (re.entityID == EntityID)
                        return re;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the absolute byte offset of the entity's record in the stream read by
        /// banidxReader, or -1 if no node holds the ID.
        /// </summary>
        public long FindEntityOffset(int EntityID, BinaryReader banidxReader)
        {
            for (int i = 0; i < treeEdges.Count; i++)
            {
                if (treeEdges[i].map.Count == 0)
                    treeEdges[i].LoadMap(GetShapeType(), idxReader);
                if (treeEdges[i].map.Contains(EntityID))
                {
                    banidxReader.BaseStream.Seek(this.treeEdges[i].filePos, SeekOrigin.Begin);
                    // Each record there is 24 bytes, and its first 4 bytes hold the entity ID.
                    // With filePos 2400, a match in the third record (j = 48) returns 2448.
                    byte[] buffer = banidxReader.ReadBytes(24 * (treeEdges[i].mapCount));
                    for (int j = 0; j < buffer.Length; j += 24)
                    {
                        int xyid = BitConverter.ToInt32(buffer, j);
                        if (xyid == EntityID)
                            return treeEdges[i].filePos + j;
                    }
                }
            }
            return -1;
        }


        private void SplitEdge(QuadNode edge, BinaryWriter pathWriter,
            ZenroLor.VectorLayer vl, int treeEdgeIndex)
        {
            // The midpoint is taken over the overlap of BE and the node box, using the smaller
            // maximum and larger minimum on each axis. For example, a node box from 0 to 100 with
            // BE from 10 to 30 splits at x = 20.
            double Xmax = edge.BE.Xmax > edge.edgeBox.Xmax ? edge.edgeBox.Xmax : edge.BE.Xmax;
            double Ymax = edge.BE.Ymax > edge.edgeBox.Ymax ? edge.edgeBox.Ymax : edge.BE.Ymax;
            double Xmin = edge.BE.Xmin < edge.edgeBox.Xmin ? edge.edgeBox.Xmin : edge.BE.Xmin;
            double Ymin = edge.BE.Ymin < edge.edgeBox.Ymin ? edge.edgeBox.Ymin : edge.BE.Ymin;

            double x = (Xmax + Xmin) / 2;
            double y = (Ymax + Ymin) / 2;

            // edge1 covers x to Xmax and Ymin to y, edge2 covers Xmin to x and Ymin to y, edge3
            // covers x to Xmax and y to Ymax, and edge4 covers Xmin to x and y to Ymax. All four
            // keep the parent's outer edges.
            QuadNode edge1 = new QuadNode(this.shapeType);
            edge1.edgeBox = new EdgeBox(x, edge.edgeBox.Ymin, edge.edgeBox.Xmax, y);
            QuadNode edge2 = new QuadNode(this.shapeType);
            edge2.edgeBox = new EdgeBox(edge.edgeBox.Xmin, edge.edgeBox.Ymin, x, y);
            QuadNode edge3 = new QuadNode(this.shapeType);
            edge3.edgeBox = new EdgeBox(x, y, edge.edgeBox.Xmax, edge.edgeBox.Ymax);
            QuadNode edge4 = new QuadNode(this.shapeType);
            edge4.edgeBox = new EdgeBox(edge.edgeBox.Xmin, y, x, edge.edgeBox.Ymax);

            BinaryReader pthReader = new BinaryReader(pathWriter.BaseStream);
            pthReader.BaseStream.Seek(edge.filePos, SeekOrigin.Begin);
            // Point records are 24 bytes: a 4-byte ID, two 8-byte doubles and a 4-byte float. They
            // are read in that order below.
            byte[] buffer = pthReader.ReadBytes(edge.mapCount * 8 * 3);
            int byteIndex = 0;
            for (int i = 0; i < edge.mapCount; i++)
            {
                ZenroLor.XPoint xp = new ZenroLor.XPoint();
                xp.EntityID = BitConverter.ToInt32(buffer, byteIndex);
                byteIndex += 4;
                xp.Coord.X = BitConverter.ToDouble(buffer, byteIndex);
                byteIndex += 8;
                xp.Coord.Y = BitConverter.ToDouble(buffer, byteIndex);
                byteIndex += 8;
                xp.Coord.H = BitConverter.ToSingle(buffer, byteIndex);
                byteIndex += 4;

                // Each point goes to the first quadrant whose box contains it. A point on a shared
                // edge therefore lands in the earliest-tested quadrant, in the order edge1, edge2,
                // edge3, edge4.
                if (edge1.edgeBox.IsInBox(xp.Coord))
                {
                    edge1.AddMapData(xp, this.idxWriter, this.idxWriterLarge, pathWriter, vl);
                }
                else if (edge2.edgeBox.IsInBox(xp.Coord))
                {
                    edge2.AddMapData(xp, this.idxWriter, this.idxWriterLarge, pathWriter, vl);
                }
                else if (edge3.edgeBox.IsInBox(xp.Coord))
                {
                    edge3.AddMapData(xp, this.idxWriter, this.idxWriterLarge, pathWriter, vl);
                }
                else if (edge4.edgeBox.IsInBox(xp.Coord))
                {
                    edge4.AddMapData(xp, this.idxWriter, this.idxWriterLarge, pathWriter, vl);
                }
            }


            // An empty quadrant is not kept. Its area is merged into a non-empty neighbour, or the
            // opposite quadrant when both neighbours are empty, so the node boxes still cover the
            // parent's area, and on a tie the second neighbour takes it.
            if (edge1.mapCount == 0)
            {
                if (edge2.mapCount != 0 && (edge2.mapCount < edge3.mapCount || edge3.mapCount == 0))
                    edge2.edgeBox = edge2.edgeBox.GetLargeMBR(edge1.edgeBox);
                else if (edge3.mapCount != 0)
                    edge3.edgeBox = edge3.edgeBox.GetLargeMBR(edge1.edgeBox);
                else
                    edge4.edgeBox = edge4.edgeBox.GetLargeMBR(edge1.edgeBox);
            }
            if (edge2.mapCount == 0)
            {
                if (edge1.mapCount != 0 && (edge1.mapCount < edge4.mapCount || edge4.mapCount == 0))
                    edge1.edgeBox = edge1.edgeBox.GetLargeMBR(edge2.edgeBox);
                else if (edge4.mapCount != 0)
                    edge4.edgeBox = edge4.edgeBox.GetLargeMBR(edge2.edgeBox);
                else
                    edge3.edgeBox = edge3.edgeBox.GetLargeMBR(edge2.edgeBox);
            }
            if (edge3.mapCount == 0)
            {
                if (edge1.mapCount != 0 && (edge1.mapCount < edge4.mapCount || edge4.mapCount == 0))
                    edge1.edgeBox = edge1.edgeBox.GetLargeMBR(edge3.edgeBox);
                else if (edge4.mapCount != 0)
                    edge4.edgeBox = edge4.edgeBox.GetLargeMBR(edge3.edgeBox);
                else
                    edge2.edgeBox = edge2.edgeBox.GetLargeMBR(edge3.edgeBox);
            }
            if (edge4.mapCount == 0)
            {
                if (edge2.mapCount != 0 && (edge2.mapCount < edge3.mapCount || edge3.mapCount == 0))
                    edge2.edgeBox = edge2.edgeBox.GetLargeMBR(edge4.edgeBox);
                else if (edge3.mapCount != 0)
                    edge3.edgeBox = edge3.edgeBox.GetLargeMBR(edge4.edgeBox);
                else
                    edge1.edgeBox = edge1.edgeBox.GetLargeMBR(edge4.edgeBox);
            }

            // Each insert goes in at treeEdgeIndex, ahead of the previous ones. Children therefore
            // end up ordered edge4, edge3, edge2, edge1, followed by the parent, which the caller
            // removes.
            if (edge1.mapCount != 0)
                treeEdges.Insert(treeEdgeIndex, edge1);
            if (edge2.mapCount != 0)
                treeEdges.Insert(treeEdgeIndex, edge2);
            if (edge3.mapCount != 0)
                treeEdges.Insert(treeEdgeIndex, edge3);
            if (edge4.mapCount != 0)
                treeEdges.Insert(treeEdgeIndex, edge4);
        }

        /// <summary>
        /// Shape counterpart of the point split. Entries come from the parent's in-memory map
        /// rather than from a path stream.
        /// </summary>
        private void SplitEdge(QuadNode edge, int treeEdgeIndex)
        {
            double Xmax = edge.BE.Xmax > edge.edgeBox.Xmax ? edge.edgeBox.Xmax : edge.BE.Xmax;
            double Ymax = edge.BE.Ymax > edge.edgeBox.Ymax ? edge.edgeBox.Ymax : edge.BE.Ymax;
            double Xmin = edge.BE.Xmin < edge.edgeBox.Xmin ? edge.edgeBox.Xmin : edge.BE.Xmin;
            double Ymin = edge.BE.Ymin < edge.edgeBox.Ymin ? edge.edgeBox.Ymin : edge.BE.Ymin;

            double x = (Xmax + Xmin) / 2;
            double y = (Ymax + Ymin) / 2;

            QuadNode edge1 = new QuadNode(this.shapeType);
            edge1.edgeBox = new EdgeBox(x, edge.edgeBox.Ymin, edge.edgeBox.Xmax, y);
            QuadNode edge2 = new QuadNode(this.shapeType);
            edge2.edgeBox = new EdgeBox(edge.edgeBox.Xmin, edge.edgeBox.Ymin, x, y);
            QuadNode edge3 = new QuadNode(this.shapeType);
            edge3.edgeBox = new EdgeBox(x, y, edge.edgeBox.Xmax, edge.edgeBox.Ymax);
            QuadNode edge4 = new QuadNode(this.shapeType);
            edge4.edgeBox = new EdgeBox(edge.edgeBox.Xmin, y, x, edge.edgeBox.Ymax);

            // Unlike points, a shape is added to every quadrant its box overlaps. A shape crossing
            // the midpoint lines is stored in two or four children.
            foreach (IndexedShape shp in edge.map)
            {
                if (!edge1.edgeBox.IsBeyond(shp.edgeBox))
                {
                    edge1.AddMapData(shp, this.idxWriter, this.idxWriterLarge);
                }
                if (!edge2.edgeBox.IsBeyond(shp.edgeBox))
                {
                    edge2.AddMapData(shp, this.idxWriter, this.idxWriterLarge);
                }
                if (!edge3.edgeBox.IsBeyond(shp.edgeBox))
                {
                    edge3.AddMapData(shp, this.idxWriter, this.idxWriterLarge);
                }
                if (!edge4.edgeBox.IsBeyond(shp.edgeBox))
                {
                    edge4.AddMapData(shp, this.idxWriter, this.idxWriterLarge);
                }
            }


            // An empty quadrant's area goes to the neighbour with fewer entries, and a tie goes to
            // the second neighbour. For example, if edge1 is empty and edge2 and edge3 hold 10
            // each, edge3 grows.
            if (edge1.mapCount == 0)
            {
                if (edge2.mapCount < edge3.mapCount)
                    edge2.edgeBox = edge2.edgeBox.GetLargeMBR(edge1.edgeBox);
                else
                    edge3.edgeBox = edge3.edgeBox.GetLargeMBR(edge1.edgeBox);
            }
            if (edge2.mapCount == 0)
            {
                if (edge1.mapCount < edge4.mapCount)
                    edge1.edgeBox = edge1.edgeBox.GetLargeMBR(edge2.edgeBox);
                else
                    edge4.edgeBox = edge4.edgeBox.GetLargeMBR(edge2.edgeBox);
            }
            if (edge3.mapCount == 0)
            {
                if (edge1.mapCount < edge4.mapCount)
                    edge1.edgeBox = edge1.edgeBox.GetLargeMBR(edge3.edgeBox);
                else
                    edge4.edgeBox = edge4.edgeBox.GetLargeMBR(edge3.edgeBox);
            }
            if (edge4.mapCount == 0)
            {
                if (edge2.mapCount < edge3.mapCount)
                    edge2.edgeBox = edge2.edgeBox.GetLargeMBR(edge4.edgeBox);
                else
                    edge3.edgeBox = edge3.edgeBox.GetLargeMBR(edge4.edgeBox);
            }

            if (edge1.mapCount != 0)
                treeEdges.Insert(treeEdgeIndex, edge1);
            if (edge2.mapCount != 0)
                treeEdges.Insert(treeEdgeIndex, edge2);
            if (edge3.mapCount != 0)
                treeEdges.Insert(treeEdgeIndex, edge3);
            if (edge4.mapCount != 0)
                treeEdges.Insert(treeEdgeIndex, edge4);
        }

        #region Read Tree From File
        // 从空间索引文件中读取索引树到内存
        private void ReadTreeFromFile()
        {
            treeEdges = new List<QuadNode>();
            // The whole .sdl file is read in one call, so its length must fit in an int.
            byte[] buffer = idxReaderLarge.ReadBytes((int)idxFileLarge.Length);


            int pos = 0;
            // Node records have a fixed size of 78 bytes: a 2-byte count, three 4-byte fields and
            // eight doubles. The file length must be a multiple of 78, or a final partial record
            // fails to parse.
            while (pos < idxFileLarge.Length)
            {
                QuadNode edge = new QuadNode(this.shapeType);
                // curPos records each node's own byte offset in the .sdl file. Splits copy this
                // value into RTreeEdgeLastPos.
                edge.curPos = pos;
                edge.mapCount = BitConverter.ToInt16(buffer, pos); pos += 2;
                edge.entityID = BitConverter.ToInt32(buffer, pos); pos += 4;
                edge.filePos = BitConverter.ToInt32(buffer, pos); pos += 4;
                // sizeInFile is later treated as an end offset, giving a node length of sizeInFile
                // minus filePos.
                edge.sizeInFile = BitConverter.ToUInt32(buffer, pos); pos += 4;
                edge.edgeBox.Xmin = BitConverter.ToDouble(buffer, pos); pos += 8;
                edge.edgeBox.Ymin = BitConverter.ToDouble(buffer, pos); pos += 8;
                edge.edgeBox.Xmax = BitConverter.ToDouble(buffer, pos); pos += 8;
                edge.edgeBox.Ymax = BitConverter.ToDouble(buffer, pos); pos += 8;

                // BE is a second box stored after the node box. SplitEdge uses it to place the
                // midpoint, and GetBounds unions it.
                edge.BE.Xmin = BitConverter.ToDouble(buffer, pos); pos += 8;
                edge.BE.Ymin = BitConverter.ToDouble(buffer, pos); pos += 8;
                edge.BE.Xmax = BitConverter.ToDouble(buffer, pos); pos += 8;
                edge.BE.Ymax = BitConverter.ToDouble(buffer, pos); pos += 8;

                treeEdges.Add(edge);
            }
        }
        #endregion


        #region  复制文件改位置
        /// <summary>
        /// Writes a compacted copy to dir + ".obk". The first Done bytes are copied verbatim, then
        /// each polygon or polyline record is copied once, back to back. For point types, only
        /// those leading bytes are written.
        /// </summary>
        public void CompactTo(BinaryReader br, string dir, int Done, int leng)
        {
            FileStream pthFile = new FileStream(dir + ".obk", FileMode.Create, FileAccess.Write);
            BinaryWriter pthWriter = new BinaryWriter(pthFile);

            br.BaseStream.Seek(0, SeekOrigin.Begin);
            pthWriter.Write(br.ReadBytes(Done));

            // One flag byte per entity ID, so every entityID must be below leng. The flag stops
            // shapes stored in several nodes from being copied more than once.
            byte[] buffer = new byte[leng];
            long offset = 0;
            if (shapeType == ZenroLor.ShapeType.Polygon || shapeType == ZenroLor.ShapeType.PolyLine)
            {
                IndexedShape obj = new IndexedShape();
                for (int i = 0; i < treeEdges.Count; i++)
                {
                    if (treeEdges[i].map.Count == 0)
                        treeEdges[i].LoadMap(this.shapeType, idxReader);
                    for (int j = 0; j < treeEdges[i].mapCount; j++)
                    {
                        obj = (IndexedShape)treeEdges[i].map[j];
                        if (buffer[obj.entityID] == 0)
                        {
                            offset = obj.dataPos;
                            br.BaseStream.Seek(offset, SeekOrigin.Begin);
                            byte[] objBuffer = br.ReadBytes((int)obj.recLength);
                            // New positions follow one another. With Done = 100 and a first record
                            // of length 40, the first record moves to 100 and the next to 140.
                            obj.dataPos = (uint)pthFile.Position;

                            pthWriter.Write(objBuffer);
                            // The new position is applied to every node's copy of this entity in
                            // memory. This method writes nothing to the index files.
                            ChangePos_in_FeaturePosition(obj.entityID, obj.dataPos);
                            buffer[obj.entityID] = 1;
                        }
                    }
                }
            }
            pthWriter.Close();
        }
        /// <summary>
        /// Scans all nodes and all entries, because the same entity can appear in several nodes. It
        /// loads any node whose map is empty first.
        /// </summary>
        private void ChangePos_in_FeaturePosition(int entityID, uint pos)
        {
            for (int i = 0; i < treeEdges.Count; i++)
            {
                if (treeEdges[i].map.Count == 0)
                    treeEdges[i].LoadMap(this.shapeType, idxReader);
                foreach (IndexedShape re in treeEdges[i].map)
                {
                    if (re.entityID == entityID)
                        re.dataPos = pos;
                }
            }
        }
        #endregion
    }
}
