/*
 * Keeps a flat list of rectangular cells (ShapeIndex nodes) for one layer, backed by two files:
 * one holds per-cell entries and the other holds fixed 78-byte cell headers. Queries walk every
 * cell, skip cells whose region misses the search box, and read a cell's entries lazily whenever
 * its cached list is empty. Inserts append to each matching cell, and a cell that reaches 100
 * records is replaced in the list by up to four quadrant cells. Polygon and polyline records can
 * sit in several overlapping cells, so readers deduplicate by entity id. Points are placed by the
 * cell that contains their coordinate and are stored as 24-byte id/X/Y/H blocks in a separate data
 * stream.
 */
using Records;
using ZenroLor;
using a;
using VectorIndex;
using fktTVd25njXnrDVhs7;
using System;
using System.Collections.Generic;
using System.IO;

namespace Storage;

internal class SpatialIndexFile
{
    /// <summary>
    /// Starts as the byte length of the header file; InsertPoint and InsertRecord move it back to a
    /// full cell's own header offset just before that cell is split.
    /// </summary>
    public long EndOffset;
    /// <summary>
    /// Cells in scan order. A split inserts its quadrants at the old cell's position, so the order
    /// follows split history rather than location.
    /// </summary>
    private List<ShapeIndex> nodes;
    private ShapeType shapeType;
    private VectorLayer layer;
    /// <summary>
    /// Each file has a single FileStream shared by its reader and writer, so every read or write
    /// moves the same position; code that seeks must not assume where the previous call left it.
    /// </summary>
    private FileStream entryStream;
    private BinaryWriter entryWriter;
    private BinaryReader entryReader;
    private FileStream nodeStream;
    private BinaryWriter nodeWriter;
    private BinaryReader nodeReader;

    public VectorLayer Layer
    {
        set
        {
            this.layer = value;
        }
    }

    public ShapeType Shape
    {
        get
        {
            return this.shapeType;
        }
        set
        {
            this.shapeType = value;
        }
    }

    /// <summary>
    /// Opens or creates both backing files from one base path. Any mode other than FileMode.Create
    /// is treated as an existing index, and its cell headers are read immediately; Create starts
    /// with a single cell.
    /// </summary>
    public SpatialIndexFile(ShapeType shapeType, string path, FileMode mode, FileAccess access)
    {
        this.shapeType = shapeType;
        bool exists = false;
        if (mode == FileMode.Create)
        {
            exists = false;
        }
        else
        {
            exists = true;
        }

        // The entry file is the base path plus one string-table suffix; the header file below uses
        // a second suffix.
        this.entryStream = new FileStream(path + ResourceStrings.StringTable.T4jZ0Mmlp(5354), mode, access);
        this.entryReader = new BinaryReader(this.entryStream);
        this.entryWriter = new BinaryWriter(this.entryStream);
        this.nodeStream = new FileStream(path + ResourceStrings.StringTable.T4jZ0Mmlp(5366), mode, access);
        this.nodeReader = new BinaryReader(this.nodeStream);
        this.nodeWriter = new BinaryWriter(this.nodeStream);
        if (exists)
        {
            this.LoadNodes();
        }
        else
        {
            // A new index begins with one cell, whose region is whatever a freshly constructed
            // ShapeIndex holds.
            this.nodes = new List<ShapeIndex>();

            this.nodes.Add(new ShapeIndex(this.shapeType, this));
        }

        // Read only after the cells are loaded or the first cell is created, so it reflects the
        // header file as it stands at that point.
        this.EndOffset = this.nodeWriter.BaseStream.Length;
    }

    /// <summary>
    /// Must be the last call, since every other method reads or writes these two streams.
    /// </summary>
    public void Close()
    {
        this.entryStream.Flush();
        this.nodeStream.Flush();
        this.entryStream.Close();
        this.nodeStream.Close();
    }

    /// <summary>
    /// Returns the ids of entities whose bounds meet box. A shape stored in several overlapping
    /// cells is returned once per cell, so the list can contain duplicates.
    /// </summary>
    public List<int> FindIds(EdgeBox box, ShapeType type)
    {
        List<int> ids = new List<int>();
        if (type == ShapeType.Polygon || type == ShapeType.PolyLine)
        {

            for (int i = 0; i < this.nodes.Count; i++)
            {

                bool contained = false;
                // Cells whose region lies wholly outside box are skipped without reading their
                // entries.
                if (!this.nodes[i].Region.IsBeyond(box))
                {
                    // When box fully contains a cell's region, every entry in that cell is taken
                    // without testing its own bounds.
                    if (box.IsContain(this.nodes[i].Region))
                    {
                        contained = true;
                    }
                    // An empty cached list means the entries were never read or were cleared by
                    // CollectRecords, so they are read from the entry file here.
                    if (this.nodes[i].Entries.Count == 0)
                    {
                        this.nodes[i].ReadIndex(this.shapeType, this.entryReader);
                    }
                    foreach (ShapeRecord record in this.nodes[i].Entries)
                    {
                        if (contained || !box.IsBeyond(record.Bounds))
                        {
                            ids.Add(record.EntityId);
                        }

                    }
                }
            }
        }
        else
        {
            // Point layers: every cached entry of each cell whose region meets box is returned as
            // an int id, with no per-point coordinate test, so the results can include points
            // lying outside box.
            for (int i = 0; i < this.nodes.Count; i++)
            {
                if (!this.nodes[i].Region.IsBeyond(box))
                {

                    box.IsContain(this.nodes[i].Region);
                    if (this.nodes[i].Entries.Count == 0)
                    {
                        this.nodes[i].ReadIndex(ShapeType.Point, this.entryReader);
                    }

                    foreach (int id in this.nodes[i].Entries)
                    {
                        ids.Add(id);
                    }

                }
            }
        }

        return ids;
    }

    public List<ShapeRecord> CollectRecords(EdgeBox box, ref List<EntityState> states)
    {
        List<ShapeRecord> records = new List<ShapeRecord>();
        // The box width serves as the distance beyond which a non-overlapping cell's cached
        // entries are cleared.
        double range = box.Width;
        int id = 0;
        for (int i = 0; i < this.nodes.Count; i++)
        {


            if (!this.nodes[i].Region.IsBeyond(box))
            {
                if (this.nodes[i].Entries.Count == 0)
                {
                    this.nodes[i].ReadIndex(this.shapeType, this.entryReader);
                }
                foreach (ShapeRecord record in this.nodes[i].Entries)
                {

                    id = record.EntityId;
                    // states is indexed by entity id, so it needs an element for every id in the
                    // index. IsVisited stops a shape stored in several cells from being returned
                    // twice. Nothing here clears the flag, so a second call skips the records that
                    // the first call returned.
                    if (!states[id].IsDeleted && !states[id].IsVisited && !record.Bounds.IsBeyond(box))
                    {
                        records.Add(record);
                        states[id].IsVisited = true;
                    }

                }
            }
            else if (this.nodes[i].Region.MessureDistance(box) > range)
            {
                // Cells that miss box and lie farther from it than its width lose their cached
                // entries; the next query that reaches them reads them again, because the list is
                // then empty.
                this.nodes[i].Entries.Clear();
            }
        }
        return records;
    }

    /// <summary>
    /// For each non-empty cell whose region meets box, appends the start of its block
    /// (ExtentTableOffset) and the block's length, so the caller can read the blocks in bulk.
    /// </summary>
    public void CollectOffsets(EdgeBox box, ref List<long> offsets, ref List<int> lengths)
    {
        for (int i = 0; i < this.nodes.Count; i++)
        {
            if (!this.nodes[i].Region.IsBeyond(box) && this.nodes[i].RecordCount > 0)
            {
                offsets.Add(this.nodes[i].ExtentTableOffset);

                // The length is DataEndOffset minus ExtentTableOffset, narrowed to int; for
                // example, 1000 and 3400 give 2400.
                lengths.Add((int)((long)this.nodes[i].DataEndOffset - this.nodes[i].ExtentTableOffset));
            }
        }
    }

    /// <summary>
    /// Only cells whose region contains coord are read, through vectorLayer.GetPointCoord with the
    /// cell's block offset and record count.
    /// </summary>
    public List<XPoint> FindPointsAt(XCoord coord, VectorLayer vectorLayer)
    {
        if (this.nodes.Count == 0)
        {
            // With no cells the result is null; with cells but no match, the result is an empty
            // list.
            return null;
        }

        List<XPoint> points = new List<XPoint>();
        for (int i = 0; i < this.nodes.Count; i++)
        {
            if (this.nodes[i].Region.IsInBox(coord))
            {
                List<XPoint> candidates = vectorLayer.GetPointCoord(this.nodes[i].ExtentTableOffset, this.nodes[i].RecordCount);

                foreach (XPoint point in candidates)
                {
                    // The tolerance of 0.000001 applies to X and to Y separately, forming a square
                    // window; H is ignored.
                    if (Math.Abs(point.Coord.X - coord.X) <= 0.000001 && Math.Abs(point.Coord.Y - coord.Y) <= 0.000001)
                    {
                        points.Add(point);
                    }
                }
            }
        }
        return points;
    }

    /// <summary>
    /// Hands each cell, in list order, the entry stream, the entry writer and the caller's stream
    /// through ShapeIndex.LoadIndex.
    /// </summary>
    public void SaveNodes(FileStream stream)
    {
        for (int i = 0; i < this.nodes.Count; i++)
        {
            this.nodes[i].LoadIndex(this.entryStream, this.entryWriter, stream);
        }
    }

    /// <summary>
    /// Adds the point to every cell whose region contains its coordinate, and splits any cell that
    /// reaches 100 records.
    /// </summary>
    public void InsertPoint(XPoint point, BinaryWriter dataWriter, VectorLayer vectorLayer)
    {
        if (this.nodes.Count == 0)
        {
            this.nodes.Add(new ShapeIndex(ShapeType.Point, this));
        }
        for (int i = 0; i < this.nodes.Count; i++)
        {
            if (this.nodes[i].Region.IsInBox(point.Coord))
            {
                // A cell whose cached list is shorter than its record count is read again before
                // AddPoint appends to it.
                if (this.nodes[i].Entries.Count < this.nodes[i].RecordCount)
                {
                    this.nodes[i].ReadIndex(ShapeType.Point, this.entryReader);
                }
                this.nodes[i].AddPoint(point, this.entryWriter, this.nodeWriter, dataWriter, vectorLayer);
                // 100 records is the split threshold; the full cell is replaced by up to four
                // quadrant cells rebuilt from its stored points.
                if (this.nodes[i].RecordCount == 100)
                {
                    int countBefore = this.nodes.Count;
                    // EndOffset is set to this cell's header offset before the quadrants are
                    // created.
                    this.EndOffset = this.nodes[i].NodeOffset;

                    this.SplitPointNode(this.nodes[i], dataWriter, vectorLayer, i);
                    int countAfter = this.nodes.Count;
                    // SplitPointNode inserted the quadrants at i, pushing the full cell right by
                    // the number added. With four added at i = 3, the old cell now sits at 7 and
                    // is removed there.
                    this.nodes.RemoveAt(i + countAfter - countBefore);
                    // This leaves i on the last new quadrant, so the loop's i++ skips all of them
                    // and resumes at the cell that followed the split one; in the example, i
                    // becomes 6 and the next pass checks 7.
                    i += countAfter - countBefore - 1;
                }
            }
        }
    }

    /// <summary>
    /// Adds a copy of record to every cell whose region meets its bounds, so a shape spanning
    /// several cells is stored in each of them.
    /// </summary>
    public void InsertRecord(ShapeRecord record)
    {
        if (this.nodes.Count == 0)
        {
            this.nodes.Add(new ShapeIndex(ShapeType.PolyLine, this));
        }

        for (int i = 0; i < this.nodes.Count; i++)
        {
            if (!this.nodes[i].Region.IsBeyond(record.Bounds))
            {
                // Each cell gets its own copy, so rewriting one stored entry's offsets leaves the
                // other copies and the caller's record unchanged.
                this.nodes[i].AddShape(new ShapeRecord(record), this.entryWriter, this.nodeWriter);

                // Split handling matches InsertPoint: the quadrants go in at i, the full cell is
                // removed after them, and i skips past the new cells.
                if (this.nodes[i].RecordCount == 100)
                {
                    int countBefore = this.nodes.Count;
                    this.EndOffset = this.nodes[i].NodeOffset;

                    this.SplitRecordNode(this.nodes[i], i);
                    int countAfter = this.nodes.Count;
                    this.nodes.RemoveAt(i + countAfter - countBefore);
                    i += countAfter - countBefore - 1;
                }
            }
        }
    }

    /// <summary>
    /// Searches every cell for the id. If the point is found and its cell still holds the new
    /// coordinate, the stored point is rewritten in place; otherwise it is removed and inserted
    /// again by location. An id found in no cell is inserted as new.
    /// </summary>
    public void UpdatePoint(XPoint point, FileStream dataStream, FileStream indexStream, VectorLayer vectorLayer)
    {
        for (int i = 0; i < this.nodes.Count; i++)
        {
            if (this.nodes[i].Entries.Count == 0)
            {
                this.nodes[i].ReadIndex(this.Shape, this.entryReader);
            }
            for (int j = 0; j < this.nodes[i].RecordCount; j++)
            {
                // Point entries are cached as boxed ints holding the entity id. The loop runs up
                // to RecordCount, so the cached list must be fully loaded.
                if ((int)this.nodes[i].Entries[j] == point.EntityID)
                {
                    // Every cell is searched for the id. The point stays in its cell while the
                    // cell's region holds the new coordinate; otherwise it moves to a cell that does.
                    if (this.nodes[i].Region.IsInBox(point.Coord))
                    {

                        this.nodes[i].UpdatePoint(point, j, dataStream, vectorLayer, this.nodeWriter);
                    }
                    else
                    {

                        // Removal comes before insertion, and the insertion may itself split the
                        // destination cell.
                        this.RemovePoint(point.EntityID, dataStream, indexStream, null);
                        BinaryWriter dataWriter = new BinaryWriter(dataStream);
                        this.InsertPoint(point, dataWriter, vectorLayer);
                    }
                    return;
                }
            }
        }
        this.InsertPoint(point, new BinaryWriter(dataStream), vectorLayer);
    }

    /// <summary>
    /// Rewrites a shape's entry in every cell whose region meets the new bounds, and inserts the
    /// shape when none of those cells holds the id. Cells that the new bounds do not reach are not
    /// searched.
    /// </summary>
    public void UpdateRecord(ShapeRecord record)
    {

        bool found = false;
        for (int i = 0; i < this.nodes.Count; i++)
        {
            if (!this.nodes[i].Region.IsBeyond(record.Bounds))
            {
                if (this.nodes[i].Entries.Count == 0)
                {
                    this.nodes[i].ReadIndex(this.shapeType, this.entryReader);
                }
                for (int j = 0; j < this.nodes[i].Entries.Count; j++)
                {
                    ShapeRecord existing = (ShapeRecord)this.nodes[i].Entries[j];
                    if (existing.EntityId == record.EntityId)
                    {
                        // The entry is overwritten at its own file position in this field order:
                        // id, data offset, data length, then Xmin, Ymin, Xmax, Ymax.
                        this.entryStream.Seek((long)existing.RecordOffset, SeekOrigin.Begin);
                        this.entryWriter.Write(record.EntityId);
                        this.entryWriter.Write(record.DataOffset);
                        this.entryWriter.Write(record.DataLength);
                        this.entryWriter.Write(record.Bounds.Xmin);
                        this.entryWriter.Write(record.Bounds.Ymin);
                        this.entryWriter.Write(record.Bounds.Xmax);
                        this.entryWriter.Write(record.Bounds.Ymax);

                        // The stored offset is copied into record before the copy is made, so the
                        // cached entry still points to the same slot on the next update.
                        record.RecordOffset = existing.RecordOffset;
                        this.nodes[i].Entries[j] = new ShapeRecord(record);
                        found = true;
                        break;
                    }
                }
                // Every cell the bounds reach recomputes its bounds afterwards, whether or not it
                // held a match, and Polygon is always passed as the shape type.
                this.nodes[i].RecomputeBounds(ShapeType.Polygon, this.entryReader, this.nodeWriter);
            }
        }
        if (!found)
        {
            this.InsertRecord(record);
        }
    }

    /// <summary>
    /// Removes the entity from every cell that holds it, at most one entry per cell, reading cells
    /// lazily.
    /// </summary>
    public void RemoveRecord(int entityId)
    {
        for (int i = 0; i < this.nodes.Count; i++)
        {
            if (this.nodes[i].Entries.Count == 0)
            {
                this.nodes[i].ReadIndex(this.shapeType, this.entryReader);
            }
            for (int j = 0; j < this.nodes[i].Entries.Count; j++)
            {
                if (((ShapeRecord)this.nodes[i].Entries[j]).EntityId == entityId)
                {

                    this.nodes[i].RemoveShape(j, this.entryStream, this.nodeStream);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Removes only the first matching point entry and then stops; unlike RemoveRecord, it does not
    /// search the remaining cells.
    /// </summary>
    public void RemovePoint(int entityId, FileStream pointStream, FileStream dataStream, BinaryWriter writer)
    {
        for (int i = 0; i < this.nodes.Count; i++)
        {
            if (this.nodes[i].Entries.Count == 0)
            {
                this.nodes[i].ReadIndex(this.Shape, this.entryReader);
            }
            for (int j = 0; j < this.nodes[i].RecordCount; j++)
            {
                if ((int)this.nodes[i].Entries[j] == entityId)
                {

                    this.nodes[i].RemoveRecordAt(j, this.entryStream, this.nodeStream, pointStream, dataStream, this.entryWriter);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Combines the Bounds of all cells through GetLargeMBR, starting from the first cell's bounds.
    /// </summary>
    public EdgeBox GetBounds()
    {
        EdgeBox bounds;
        // With no cells, this default value is returned unchanged.
        bounds = default(EdgeBox);
        bool first = true;
        foreach (ShapeIndex node in this.nodes)
        {
            if (first)
            {
                bounds = node.Bounds;
                first = false;
            }
            else
            {
                bounds = bounds.GetLargeMBR(node.Bounds);
            }
        }
        return bounds;
    }

    /// <summary>
    /// Returns the first cached record with the id in cell order, or null if none has it. For a
    /// shape stored in several cells, the copy from the earliest cell is returned.
    /// </summary>
    public ShapeRecord FindRecord(int entityId)
    {
        for (int i = 0; i < this.nodes.Count; i++)
        {
            if (this.nodes[i].Entries.Count == 0)
            {
                this.nodes[i].ReadIndex(this.shapeType, this.entryReader);
            }
            foreach (ShapeRecord record in this.nodes[i].Entries)
            {
                if (record.EntityId == entityId)
                {
                    return record;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Finds a point's absolute offset in reader's stream. For each cell whose cached ids contain
    /// entityId, its block is read as 24-byte records whose first 4 bytes are the id.
    /// </summary>
    public long FindOffset(int entityId, BinaryReader reader)
    {
        for (int i = 0; i < this.nodes.Count; i++)
        {
            if (this.nodes[i].Entries.Count == 0)
            {

                this.nodes[i].ReadIndex(this.shapeType, this.entryReader);
            }
            if (this.nodes[i].Entries.Contains(entityId))
            {
                reader.BaseStream.Seek((long)this.nodes[i].ExtentTableOffset, SeekOrigin.Begin);
                byte[] buffer = reader.ReadBytes(24 * this.nodes[i].RecordCount);
                for (int position = 0; position < buffer.Length; position += 24)
                {
                    int id = BitConverter.ToInt32(buffer, position);

                    if (id == entityId)
                    {
                        // The result is the block start plus the record's position; for example,
                        // 4800 plus 48 for the third record gives 4848. A result of -1 means no
                        // cell matched.
                        return this.nodes[i].ExtentTableOffset + (long)position;
                    }
                }
            }
        }
        return -1L;
    }

    /// <summary>
    /// Splits a full shape cell into four quadrants around a centre point, copies each record into
    /// every quadrant its bounds meet, folds empty quadrants into a neighbour, and inserts the
    /// non-empty quadrants at index.
    /// </summary>
    private void SplitRecordNode(ShapeIndex node, int index)
    {

        // The centre is taken from the cell's Bounds clipped to its Region, so a cell whose shapes
        // cluster in one corner splits around them rather than around the middle of the region.
        double xMax = (node.Bounds.Xmax > node.Region.Xmax) ? node.Region.Xmax : node.Bounds.Xmax;
        double yMax = (node.Bounds.Ymax > node.Region.Ymax) ? node.Region.Ymax : node.Bounds.Ymax;
        double xMin = (node.Bounds.Xmin < node.Region.Xmin) ? node.Region.Xmin : node.Bounds.Xmin;
        double yMin = (node.Bounds.Ymin < node.Region.Ymin) ? node.Region.Ymin : node.Bounds.Ymin;

        // Example: a region with X from 0 to 100 and bounds with X from 10 to 30 gives midX 20; a
        // bound reaching -5 would be clipped to 0 first.
        double midX = (xMax + xMin) / 2.0;
        double midY = (yMax + yMin) / 2.0;


        // Each quadrant reaches the original region's outer edges and uses midX and midY as its
        // inner edges; "lower" spans Ymin to midY.
        ShapeIndex lowerRight = new ShapeIndex(this.shapeType, this);

        lowerRight.Region = new EdgeBox(midX, node.Region.Ymin, node.Region.Xmax, midY);

        ShapeIndex lowerLeft = new ShapeIndex(this.shapeType, this);

        lowerLeft.Region = new EdgeBox(node.Region.Xmin, node.Region.Ymin, midX, midY);

        ShapeIndex upperRight = new ShapeIndex(this.shapeType, this);

        upperRight.Region = new EdgeBox(midX, midY, node.Region.Xmax, node.Region.Ymax);

        ShapeIndex upperLeft = new ShapeIndex(this.shapeType, this);

        upperLeft.Region = new EdgeBox(node.Region.Xmin, midY, midX, node.Region.Ymax);

        // A record that crosses a centre line is added to more than one quadrant.
        foreach (ShapeRecord record in node.Entries)
        {
            if (!lowerRight.Region.IsBeyond(record.Bounds))
            {
                lowerRight.AddShape(record, this.entryWriter, this.nodeWriter);
            }
            if (!lowerLeft.Region.IsBeyond(record.Bounds))
            {
                lowerLeft.AddShape(record, this.entryWriter, this.nodeWriter);
            }
            if (!upperRight.Region.IsBeyond(record.Bounds))
            {
                upperRight.AddShape(record, this.entryWriter, this.nodeWriter);
            }
            if (!upperLeft.Region.IsBeyond(record.Bounds))
            {
                upperLeft.AddShape(record, this.entryWriter, this.nodeWriter);
            }
        }
        // An empty quadrant's region is combined through GetLargeMBR into whichever of its two
        // side neighbours has fewer records; on a tie, the second one listed gets it.
        if (lowerRight.RecordCount == 0)
        {
            if (lowerLeft.RecordCount < upperRight.RecordCount)
            {
                lowerLeft.Region = lowerLeft.Region.GetLargeMBR(lowerRight.Region);
            }
            else
            {
                upperRight.Region = upperRight.Region.GetLargeMBR(lowerRight.Region);
            }
        }
        if (lowerLeft.RecordCount == 0)
        {
            if (lowerRight.RecordCount < upperLeft.RecordCount)
            {
                lowerRight.Region = lowerRight.Region.GetLargeMBR(lowerLeft.Region);
            }
            else
            {
                upperLeft.Region = upperLeft.Region.GetLargeMBR(lowerLeft.Region);
            }
        }
        if (upperRight.RecordCount == 0)
        {
            if (lowerRight.RecordCount < upperLeft.RecordCount)
            {
                lowerRight.Region = lowerRight.Region.GetLargeMBR(upperRight.Region);
            }
            else
            {
                upperLeft.Region = upperLeft.Region.GetLargeMBR(upperRight.Region);
            }
        }
        if (upperLeft.RecordCount == 0)
        {
            if (lowerLeft.RecordCount < upperRight.RecordCount)
            {
                lowerLeft.Region = lowerLeft.Region.GetLargeMBR(upperLeft.Region);
            }
            else
            {
                upperRight.Region = upperRight.Region.GetLargeMBR(upperLeft.Region);
            }
        }

        // Every insert is made at index, so the final order is upper-left, upper-right,
        // lower-left, lower-right, followed by the original cell, which the caller then removes.
        if (lowerRight.RecordCount != 0)
        {

            this.nodes.Insert(index, lowerRight);
        }
        if (lowerLeft.RecordCount != 0)
        {
            this.nodes.Insert(index, lowerLeft);
        }
        if (upperRight.RecordCount != 0)
        {
            this.nodes.Insert(index, upperRight);
        }
        if (upperLeft.RecordCount != 0)
        {
            this.nodes.Insert(index, upperLeft);
        }
    }

    /// <summary>
    /// Performs the same quadrant split for point cells, but the points are read again from the
    /// data stream rather than from cached entries, each point goes to exactly one quadrant, and
    /// AddPoint writes each point again.
    /// </summary>
    private void SplitPointNode(ShapeIndex node, BinaryWriter dataWriter, VectorLayer vectorLayer, int index)
    {
        double xMax = (node.Bounds.Xmax > node.Region.Xmax) ? node.Region.Xmax : node.Bounds.Xmax;
        double yMax = (node.Bounds.Ymax > node.Region.Ymax) ? node.Region.Ymax : node.Bounds.Ymax;
        double xMin = (node.Bounds.Xmin < node.Region.Xmin) ? node.Region.Xmin : node.Bounds.Xmin;
        double yMin = (node.Bounds.Ymin < node.Region.Ymin) ? node.Region.Ymin : node.Bounds.Ymin;
        double midX = (xMax + xMin) / 2.0;
        double midY = (yMax + yMin) / 2.0;

        ShapeIndex lowerRight = new ShapeIndex(this.shapeType, this);

        lowerRight.Region = new EdgeBox(midX, node.Region.Ymin, node.Region.Xmax, midY);


        ShapeIndex lowerLeft = new ShapeIndex(this.shapeType, this);

        lowerLeft.Region = new EdgeBox(node.Region.Xmin, node.Region.Ymin, midX, midY);


        ShapeIndex upperRight = new ShapeIndex(this.shapeType, this);
        upperRight.Region = new EdgeBox(midX, midY, node.Region.Xmax, node.Region.Ymax);


        ShapeIndex upperLeft = new ShapeIndex(this.shapeType, this);

        upperLeft.Region = new EdgeBox(node.Region.Xmin, midY, midX, node.Region.Ymax);

        // The reader shares dataWriter's stream, so seeking that stream also positions the reader.
        BinaryReader dataReader = new BinaryReader(dataWriter.BaseStream);

        dataWriter.BaseStream.Seek((long)node.ExtentTableOffset, SeekOrigin.Begin);
        // Each point block holds a 4-byte id, an 8-byte X, an 8-byte Y and a 4-byte H, 24 bytes in
        // all.
        byte[] buffer = dataReader.ReadBytes(node.RecordCount * 24);
        int position = 0;
        for (int i = 0; i < node.RecordCount; i++)
        {
            XPoint point = new XPoint();
            point.EntityID = BitConverter.ToInt32(buffer, position);
            position += 4;
            point.Coord.X = BitConverter.ToDouble(buffer, position);
            position += 8;
            point.Coord.Y = BitConverter.ToDouble(buffer, position);
            position += 8;
            point.Coord.H = BitConverter.ToSingle(buffer, position);
            position += 4;
            // Quadrants are tried in the order lower-right, lower-left, upper-right, upper-left,
            // and the first one that contains the point takes it, so a point on a shared edge goes
            // to the earliest.
            if (lowerRight.Region.IsInBox(point.Coord))
            {
                lowerRight.AddPoint(point, this.entryWriter, this.nodeWriter, dataWriter, vectorLayer);

                continue;
            }
            if (lowerLeft.Region.IsInBox(point.Coord))
            {
                lowerLeft.AddPoint(point, this.entryWriter, this.nodeWriter, dataWriter, vectorLayer);

                continue;
            }
            if (upperRight.Region.IsInBox(point.Coord))
            {
                upperRight.AddPoint(point, this.entryWriter, this.nodeWriter, dataWriter, vectorLayer);

                continue;
            }
            if (upperLeft.Region.IsInBox(point.Coord))
            {
                upperLeft.AddPoint(point, this.entryWriter, this.nodeWriter, dataWriter, vectorLayer);
            }
        }
        // Here an empty quadrant joins the neighbour with more points; on a tie, the second one
        // listed gets it.
        if (lowerRight.RecordCount == 0)
        {
            if (lowerLeft.RecordCount > upperRight.RecordCount)
            {
                lowerLeft.Region = lowerLeft.Region.GetLargeMBR(lowerRight.Region);
            }
            else
            {
                upperRight.Region = upperRight.Region.GetLargeMBR(lowerRight.Region);
            }
        }
        if (lowerLeft.RecordCount == 0)
        {
            if (lowerRight.RecordCount > upperLeft.RecordCount)
            {
                lowerRight.Region = lowerRight.Region.GetLargeMBR(lowerLeft.Region);
            }

            else
            {
                upperLeft.Region = upperLeft.Region.GetLargeMBR(lowerLeft.Region);
            }
        }
        if (upperRight.RecordCount == 0)
        {
            if (lowerRight.RecordCount > upperLeft.RecordCount)
            {
                lowerRight.Region = lowerRight.Region.GetLargeMBR(upperRight.Region);
            }

            else
            {
                upperLeft.Region = upperLeft.Region.GetLargeMBR(upperRight.Region);
            }
        }

        if (upperLeft.RecordCount == 0)
        {
            if (lowerLeft.RecordCount > upperRight.RecordCount)
            {
                lowerLeft.Region = lowerLeft.Region.GetLargeMBR(upperLeft.Region);
            }
            else
            {
                upperRight.Region = upperRight.Region.GetLargeMBR(upperLeft.Region);
            }
        }
        if (lowerRight.RecordCount != 0)
        {
            this.nodes.Insert(index, lowerRight);
        }

        if (lowerLeft.RecordCount != 0)
        {
            this.nodes.Insert(index, lowerLeft);
        }
        if (upperRight.RecordCount != 0)
        {
            this.nodes.Insert(index, upperRight);
        }
        if (upperLeft.RecordCount != 0)
        {
            this.nodes.Insert(index, upperLeft);
        }
    }

    /// <summary>
    /// Rebuilds the cell list from the header file, one 78-byte header per cell, in file order.
    /// </summary>
    private void LoadNodes()
    {
        this.nodes = new List<ShapeIndex>();
        // The whole file is read in one call, with its length narrowed to int.
        byte[] buffer = this.nodeReader.ReadBytes((int)this.nodeStream.Length);
        int position = 0;

        // Header layout: 2-byte record count, 4-byte index offset, 4-byte extent-table offset,
        // 4-byte unsigned data end, four doubles of region and four doubles of bounds. The file
        // length must be a multiple of 78, or the final read fails.
        while (position < this.nodeStream.Length)
        {
            ShapeIndex node = new ShapeIndex(this.shapeType, this);
            // NodeOffset is the header's byte position; for example, the third cell starts at 156.
            node.NodeOffset = (long)position;
            node.RecordCount = BitConverter.ToInt16(buffer, position);
            position += 2;
            node.IndexOffset = BitConverter.ToInt32(buffer, position);
            position += 4;
            node.ExtentTableOffset = BitConverter.ToInt32(buffer, position);
            position += 4;
            node.DataEndOffset = BitConverter.ToUInt32(buffer, position);
            position += 4;
            node.Region.Xmin = BitConverter.ToDouble(buffer, position);
            position += 8;
            node.Region.Ymin = BitConverter.ToDouble(buffer, position);
            position += 8;
            node.Region.Xmax = BitConverter.ToDouble(buffer, position);
            position += 8;
            node.Region.Ymax = BitConverter.ToDouble(buffer, position);
            position += 8;
            node.Bounds.Xmin = BitConverter.ToDouble(buffer, position);
            position += 8;
            node.Bounds.Ymin = BitConverter.ToDouble(buffer, position);
            position += 8;
            node.Bounds.Xmax = BitConverter.ToDouble(buffer, position);
            position += 8;
            node.Bounds.Ymax = BitConverter.ToDouble(buffer, position);
            position += 8;
            this.nodes.Add(node);
        }
    }

    /// <summary>
    /// Writes a compacted copy of the shape data to the base path plus a string-table suffix: first
    /// the header bytes, then each entity's data once, packed in cell order. Only polygon and
    /// polyline layers get data copied; a point layer's output holds just the header.
    /// </summary>
    public void CompactFile(BinaryReader reader, string path, int headerLength, int entityCount)
    {
        FileStream stream = new FileStream(path + ResourceStrings.StringTable.T4jZ0Mmlp(5378), FileMode.Create, FileAccess.Write);

        BinaryWriter writer = new BinaryWriter(stream);

        reader.BaseStream.Seek(0L, SeekOrigin.Begin);

        writer.Write(reader.ReadBytes(headerLength));

        // One flag byte per entity id, so every id must be below entityCount.
        byte[] copied = new byte[entityCount];
        long offset = 0L;
        if (this.shapeType == ShapeType.Polygon || this.shapeType == ShapeType.PolyLine)
        {


            for (int i = 0; i < this.nodes.Count; i++)
            {

                ShapeRecord record;
                if (this.nodes[i].Entries.Count == 0)
                {
                    this.nodes[i].ReadIndex(this.shapeType, this.entryReader);
                }
                for (int j = 0; j < this.nodes[i].RecordCount; j++)
                {
                    record = (ShapeRecord)this.nodes[i].Entries[j];
                    // A shape held by several cells is copied only the first time it is met.
                    if (copied[record.EntityId] == 0)
                    {
                        offset = (long)((ulong)record.DataOffset);

                        reader.BaseStream.Seek(offset, SeekOrigin.Begin);

                        byte[] data = reader.ReadBytes((int)record.DataLength);

                        // The new offset is the output position before the write; with a 100-byte
                        // header and a first record of 60 bytes, the offsets run 100, then 160.
                        record.DataOffset = (uint)stream.Position;

                        writer.Write(data);
                        UpdateDataOffset(record.EntityId, record.DataOffset);
                        copied[record.EntityId] = 1;
                    }
                }
            }


        }
        writer.Flush();
        writer.Close();
    }
    /// <summary>
    /// Sets DataOffset on every cached entry with the id across all cells, reading cells as needed.
    /// Only the in-memory entries change; nothing here writes to the entry file.
    /// </summary>
    private void UpdateDataOffset(int entityId, uint dataOffset)
    {
        for (int i = 0; i < this.nodes.Count; i++)
        {
            if (this.nodes[i].Entries.Count == 0)
            {
                this.nodes[i].ReadIndex(this.shapeType, this.entryReader);
            }
            foreach (ShapeRecord entry in this.nodes[i].Entries)
            {
                if (entry.EntityId == entityId)
                {
                    entry.DataOffset = dataOffset;
                }
            }
        }
    }
}
