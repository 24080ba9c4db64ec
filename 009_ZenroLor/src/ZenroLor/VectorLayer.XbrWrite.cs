/*
 * Reads entity geometry from an open vector layer and writes new point, line and polygon entities
 * into a five-level tiled file set. Reads dispatch on the layer type: ReadOnly layers go through
 * GetShape, ReadWrite layers through ReadShape or ReadShapeAtScale, and one overload reads a
 * record straight from its address. Writing needs CreateDataFiles first, which opens the
 * coordinate file, five level files, an index file and two SQLite tables. Each XBR_AddEntity call
 * then writes records per level, registers grid cells, widens the per-level boxes in edgeBoxes and
 * inserts an attribute record. entityCount2 is the shared entity counter and scratchIds holds the
 * per-level record counters.
 */
namespace ZenroLor{
  public partial class VectorLayer{
    public object GetCoord(int entityID){
      if (!this.isOpened) return null;
      // The plain object stays the result when the layer type is neither ReadOnly nor ReadWrite,
      // so that case returns a non-null value, unlike a closed layer, which returns null.
      object re=new object();
      if (this.myLayerType == CoordFileType.ReadOnly)
        re = this.GetShape(entityID);
      else if (this.myLayerType == CoordFileType.ReadWrite)
        re = this.ReadShape(entityID);
      return re;
    }

    public object GetCoord(int entityID, EdgeBox showBox){
      if (!this.isOpened) return null;
      object re =new object();
      if (this.myLayerType == CoordFileType.ReadOnly)
        re = this.GetShape(entityID);
      else if (this.myLayerType == CoordFileType.ReadWrite)
        re = this.ReadShape(entityID);
      return re;
    }

    public object GetCoord(int entityID, EdgeBox showBox, System.Drawing.Rectangle screenRect){
      if (!this.isOpened) return null;
      object re =new object();
      // Only the ReadWrite branch passes the view box and screen rectangle on, to
      // ReadShapeAtScale; ReadOnly layers read the whole shape with GetShape.
      if (this.myLayerType == CoordFileType.ReadOnly)
        re = this.GetShape(entityID);
      else if (this.myLayerType == CoordFileType.ReadWrite)
        re = this.ReadShapeAtScale(entityID, showBox, screenRect);
      return re;
    }

    public void GetNextExistEntityCoord(ref object entityCoord){
      // screenCutCursor keeps its value between calls, so each call hands back the next entity
      // whose geometry is non-null and moves past it. For example, with entityCount2 = 3 and
      // entity 1 reading as null, successive calls give entities 0 and 2, then null.
      while (this.screenCutCursor < this.entityCount2)    {
        if (this.myLayerType == CoordFileType.ReadWrite)
          entityCoord = this.ReadShape(this.screenCutCursor++);
        else
          entityCoord = this.GetShape(this.screenCutCursor++);
        if (entityCoord != null)
          return;
      }
      // Running off the end resets the cursor to 0, so the call after a null result starts again
      // from the first entity.
      this.screenCutCursor = 0;
      entityCoord = null;
    }

    public object GetCoordInCurrent(int entityID, bool needScreenCut){
      if (!this.isOpened) return null;
      if (this.shapeKind == ShapeType.Point){
        if (this.pointEntities == null) return null;
        // Only the first point with a matching ID is considered: with needScreenCut it is returned
        // when lastBox contains its coordinate and null otherwise; without it the point is
        // returned as is.
        for (int i = 0; i<this.pointEntities.Count; i++)
          if (this.pointEntities[i].EntityID == entityID)
            if (needScreenCut)
              if (this.lastBox.IsInBox(this.pointEntities[i].Coord))  return this.pointEntities[i];
              else return null;
            else  return this.pointEntities[i];
      }
      // Polygons and lines both live in currentTiles, cast by shapeKind; with needScreenCut the
      // matching shape is clipped to lastBox by ClipArea or ClipLine instead of being tested for
      // containment.
      if (this.shapeKind == ShapeType.Polygon){
        if (this.currentTiles == null) return null;
        for (int i = 0; i<this.currentTiles.Count; i++)
          if (((XArea)this.currentTiles[i]).EntityID == entityID)
            if (needScreenCut)  return this.ClipArea((XArea)this.currentTiles[i], this.lastBox);
            else  return (XArea)this.currentTiles[i];
      }
      if (this.shapeKind == ShapeType.PolyLine){
        if (this.currentTiles == null)  return null;
        for (int i = 0; i<this.currentTiles.Count; i++)
          if (((XLine)this.currentTiles[i]).EntityID == entityID)
            if (needScreenCut)  return this.ClipLine((XLine)this.currentTiles[i], this.lastBox);
            else  return (XLine)this.currentTiles[i];
      }
      // No match, a list not yet loaded, or any other shape kind gives null.
      return null;
    }

    public XCoord GetOneCoordInCurrent(XCoord tCoord, double allowError){
      int i;
      // A vertex matches when it lies within allowError of tCoord on each axis separately, so the
      // window is a square; e.g. with allowError 0.5 and tCoord (10, 10), a vertex at (10.4, 9.6)
      // matches while (10.6, 10) does not. The first match found is returned.
      if (this.shapeKind == ShapeType.Point){
        if (this.pointEntities == null)  return null;
        for (i = 0; i<this.pointEntities.Count; i++)
          if (System.Math.Abs(tCoord.X-this.pointEntities[i].Coord.X) <=allowError && System.Math.Abs(tCoord.Y-this.pointEntities[i].Coord.Y) <=allowError)  return this.pointEntities[i].Coord;
      }
      int j,k,m;
      XArea xx;
      if (this.shapeKind == ShapeType.Polygon)    {
        if (this.currentTiles == null)  return null;
        for (i = 0; i<this.currentTiles.Count; i++)      {
          xx = (XArea)this.currentTiles[i];
          // Boxes prune the search: an area is scanned only when its box contains tCoord, and an
          // island's outer ring only when the island box does.
          if (xx.MBR.IsInBox(tCoord))        {
            for (j = 0; j<xx.Islands.Count; j++)          {
              XIsland zz = (XIsland)xx.Islands[j];
              if (zz.MBR.IsInBox(tCoord))            {
                for (k = 0; k<zz.OutRing.Count; k++){
                  XCoord yy = (XCoord)zz.OutRing[k];
                  if (System.Math.Abs(tCoord.X-yy.X) <=allowError && System.Math.Abs(tCoord.Y-yy.Y) <=allowError)
                    return yy;
                }
              }
              // Inner rings are tested against their own boxes, whether or not the island box
              // contained tCoord.
              for (k = 0; k<zz.InRings.Count; k++)            {
                XPart ww = (XPart)zz.InRings[k];
                if (ww.MBR.IsInBox(tCoord))              {
                  for (m = 0; m< ww.Points.Count; m++)                {
                    XCoord vv = (XCoord)ww.Points[m];
                    if (System.Math.Abs(tCoord.X-vv.X) <=allowError && System.Math.Abs(tCoord.Y-vv.Y) <=allowError)
                      return vv;
                  }
                }
              }
            }
          }
        }
      }
      int l,n;
      XLine vx;
      if (this.shapeKind == ShapeType.PolyLine)    {
        if (this.currentTiles == null)  return null;
        for (l = 0; l<this.currentTiles.Count; l++)      {
          vx = (XLine)this.currentTiles[l];
          if (vx.MBR.IsInBox(tCoord))        {
            for (j = 0; j<vx.Parts.Count; j++)          {
              XPart xw = (XPart)vx.Parts[j];
              if (xw.MBR.IsInBox(tCoord))            {
                for (n = 0; n< xw.Points.Count; n++)              {
                  XCoord dd = (XCoord)xw.Points[n];
                  if (System.Math.Abs(tCoord.X-dd.X) <=allowError && System.Math.Abs(tCoord.Y-dd.Y) <=allowError)
                    return dd;
                }
              }
            }
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Reads a record from a known address and length, such as those GetEntityInfo reports, picking
    /// the reader by shapeKind; it does not consult isOpened or the layer type, and any other shape
    /// kind gives null.
    /// </summary>
    public object GetCoord(int entityID, uint address, uint len, EdgeBox entityBox){
      if (this.shapeKind == ShapeType.Point)
        return this.ReadPoint(entityID, address, len);
      if (this.shapeKind == ShapeType.PolyLine)
        return this.ReadLine(entityID, address, len, entityBox, 6);
      if (this.shapeKind == ShapeType.Polygon)
        return this.ReadArea(entityID, address, len, entityBox, 6);
      return null;
    }

    /// <summary>
    /// Only an open ReadWrite layer can report an entity's address, length and box, through
    /// TryGetShapeBounds; otherwise the result is false and the ref arguments are left as passed.
    /// </summary>
    public bool GetEntityInfo(int entityID, ref uint entityAddress, ref uint entityLen, ref EdgeBox mbr){
      if (!this.isOpened) return false;
      if (this.myLayerType == CoordFileType.ReadWrite) return this.TryGetShapeBounds(entityID, ref entityAddress, ref entityLen, ref mbr);
        return false;
    }

    public void Close(){
      // The outer catch makes Close never throw, but a failure at any step skips every close after
      // it.
      try{
        try{
          // An exception from aborting the threads is swallowed so the files still get closed; an
          // exception at one Abort skips the aborts after it.
          this.loadThread2.Abort();
          this.loadThread.Abort();
          this.scanThread.Abort();
        }
        catch{
        }
        if (this.dataWriter != null) this.dataWriter.Close();
        if (this.dataReader != null)  this.dataReader.Close();
        if (this.dataStream != null) this.dataStream.Close();
        if (this.indexReader != null) this.indexReader.Close();
        if (this.indexWriter != null) this.indexWriter.Close();
        if (this.indexStream != null) this.indexStream.Close();
        if (this.attributeReader != null)  this.attributeReader.Close();
        if (this.attributeWriter != null)  this.attributeWriter.Close();
        if (this.attributeStream != null)  this.attributeStream.Close();
        if (this.shapeIndex != null)  this.shapeIndex.Close();
        // The command is disposed only when the connection was still open; with a closed
        // connection dbCommand is left alone.
        if (this.dbConnection != null)
          if (this.dbConnection.State == System.Data.ConnectionState.Open)    {
            this.dbConnection.Close();
            this.dbCommand.Dispose();
          }
      }
      catch{
      }
    }

    /// <summary>
    /// Writes the layer only in ReadOnly query mode. Errors are passed on to the caller.
    /// </summary>
    public void Flush(){
      try{
        if (this.myLayerType == CoordFileType.ReadOnly)
          this.WriteLayer();
      }
      catch{
        throw;
      }
    }

    /// <summary>
    /// Creates the coordinate file plus five level files (extension C0 to C4) and an index file
    /// (dbf, the name OpenLayer opens), all named from the coordinate file with its last three
    /// characters replaced. It also creates the link table and the level-box table. A table that
    /// already exists makes ExecuteNonQuery throw.
    /// </summary>
    private void CreateDataFiles(string coordFile, ShapeType type, EdgeBox MBR){
      this.cellAddresses = new System.Collections.Generic.List<System.Collections.Generic.List<uint>>();
      this.blockIndexLists = new System.Collections.Generic.List<System.Collections.Generic.List<int>[]>();
      this.partOffsetLists = new System.Collections.Generic.List<System.Collections.Generic.List<uint>>();
      this.dataStream = new System.IO.FileStream(coordFile, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
      this.dataReader = new System.IO.BinaryReader(this.dataStream, System.Text.Encoding.Default);
      this.dataWriter = new System.IO.BinaryWriter(this.dataStream, System.Text.Encoding.Default);
      this.cachedBox = MBR;
      this.scratchIds=new int[5];
      // The coordinate file opens with a four-byte header: the letters X, B and R, then the shape
      // type cast to a byte.
      this.dataStream.WriteByte((byte)'X');
      this.dataStream.WriteByte((byte)'B');
      this.dataStream.WriteByte((byte)'R');
      this.dataStream.WriteByte((byte)(type));
      int i;
      for (i = 0; i<5; i++)    {
        // For example, a coordinate file named roads.abc gives level files roads.C0 through
        // roads.C4 and the index file roads.dbf.
        this.levelStreams[i] =new System.IO.FileStream(coordFile.Remove(coordFile.Length-3, 3)+'C'+i.ToString(), System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
        this.levelWriters[i] = new System.IO.BinaryWriter(this.levelStreams[i], System.Text.Encoding.Default);
      }
      this.indexStream =new System.IO.FileStream(coordFile.Remove(coordFile.Length-3, 3)+"dbf", System.IO.FileMode.Create, System.IO.FileAccess.Write);
      this.indexWriter = new System.IO.BinaryWriter(this.indexStream);
      // The counter i only counts five passes; entries are appended in order, so level 0 gets a 16
      // by 16 grid of 256 cell slots, then 64, 16, 4 and a single slot at level 4, matching the
      // halving grids in XBR_AddEntity.
      int cells=16;
      int rows=16;
      for (i = 4; i>=0; i--)  {
        this.cellAddresses.Add(new System.Collections.Generic.List<uint>(cells*rows));
        this.blockIndexLists.Add(new System.Collections.Generic.List<int>[cells*rows]);
        cells /= 2;
        rows /= 2;
      }
      this.rawBlocks = new System.Collections.Generic.List<byte[]>();
      this.rawBlocks.Add(new byte[256]);
      this.rawBlocks.Add(new byte[256]);
      this.rawBlocks.Add(new byte[256]);
      this.rawBlocks.Add(new byte[256]);
      // Slot 0 holds the layer box itself; slots 1 to 4 start as new boxes and are widened by
      // XBR_AddEntity with each level's reprojected geometry.
      this.edgeBoxes = new System.Collections.Generic.List<EdgeBox>(BoundSlotCount);
      this.edgeBoxes.Add(this.cachedBox);
      this.edgeBoxes.Add(new EdgeBox());
      this.edgeBoxes.Add(new EdgeBox());
      this.edgeBoxes.Add(new EdgeBox());
      this.edgeBoxes.Add(new EdgeBox());
      // The connection is reopened, with a fresh command, only when Broken or Closed; an already
      // open connection relies on the existing dbCommand.
      if (this.dbConnection.State == System.Data.ConnectionState.Broken || this.dbConnection.State == System.Data.ConnectionState.Closed)    {
        this.dbConnection.Open();
        this.dbCommand = new System.Data.SQLite.SQLiteCommand();
      }
      if (this.dbCommand.Connection == null)
        this.dbCommand.Connection = this.dbConnection;
      if (this.dbReader != null && !this.dbReader.IsClosed)
        this.dbReader.Close();
      // EntityID is the INTEGER PRIMARY KEY, so each entity ID can appear in EntityLinks only
      // once.
      string xml = "CREATE TABLE EntityLinks([EntityID] INTEGER PRIMARY KEY,[LinkID] INTEGER)";
      this.dbCommand.CommandText = xml;
      this.dbCommand.ExecuteNonQuery();
      // The level boxes WriteLayer stores and LoadEdgeBoxes reads back, box columns first.
      this.dbCommand.CommandText = "CREATE TABLE serachindex([Xmin] DOUBLE,[Ymin] DOUBLE,[Xmax] DOUBLE,[Ymax] DOUBLE,[conid] INTEGER)";
      this.dbCommand.ExecuteNonQuery();
    }

    /// <summary>
    /// Level 0 gets the polygon unchanged; levels 1 to 4 get a copy from ReprojectArea, which snaps
    /// vertices to integer points over square spaces of 1500, 800, 250 and 100 units and maps them
    /// back, so coarser levels keep fewer vertices and may lose small islands or holes entirely.
    /// </summary>
    public void XBR_AddEntity(XArea newArea, System.Collections.Generic.List<string> liProperties, double area, double length){
      int cells=16;
      int rows=16;

      EdgeBox[] proj =new EdgeBox[5] {this.cachedBox, new EdgeBox(0.0, 0.0, 1500.0, 1500.0),
                                new EdgeBox(0.0, 0.0, 800.0, 800.0),
                                new EdgeBox(0.0, 0.0, 250.0, 250.0), new EdgeBox(0.0, 0.0, 100.0, 100.0)};
      // The ID is fixed before writing; WriteIsland stores entityCount2 itself, which keeps the
      // same value until the increment at the end.
      newArea.EntityID = this.entityCount2;
      int i;
      for (i = 0; i <5; i++)    {
        System.IO.BinaryWriter writer =this.levelWriters[i];
        if (newArea.MBR.IsEmpty())
          newArea.GetMBR();
        // Grid cells are measured in layer coordinates and halve in count per level: for a layer
        // box 1600 units wide, cells are 100 wide at level 0, 200 at level 1 and 1600 at level 4,
        // where the whole box is one cell.
        this.cellWidth= (this.cachedBox.Xmax-this.cachedBox.Xmin)/cells;
        this.cellHeight= (this.cachedBox.Ymax-this.cachedBox.Ymin)/rows;
        XArea man=new XArea();
        if (i==0)
          man=newArea;
        else    {
          this.convertSettings=GetConvertParams(this.cachedBox,proj[i]);
          man=this.ReprojectArea(newArea,this.convertSettings);
          // The level's box grows to the union with this shape's box and is written back into the
          // list slot; an empty reprojected box leaves it unchanged.
          if (!man.MBR.IsEmpty())
            if (this.edgeBoxes[i].IsEmpty())
              this.edgeBoxes[i]=man.MBR;
            else        {
              EdgeBox yc5 = this.edgeBoxes[i];
              yc5.Xmin = System.Math.Min(yc5.Xmin, man.MBR.Xmin);
              yc5.Ymin = System.Math.Min(yc5.Ymin, man.MBR.Ymin);
              yc5.Xmax = System.Math.Max(yc5.Xmax, man.MBR.Xmax);
              yc5.Ymax = System.Math.Max(yc5.Ymax, man.MBR.Ymax);
              this.edgeBoxes[i]=yc5;
            }
        }
        // A level whose copy has collapsed to an empty box gets no records, and its record counter
        // does not advance.
        if (!man.MBR.IsEmpty())    {
          foreach (XIsland island in man.Islands)        {
            // Order matters: RegisterGridCells stores the level stream's position as the record's
            // offset before WriteIsland appends it, and scratchIds[i] is the record number the
            // cells list, one per island.
            this.RegisterGridCells(i, island.MBR, rows, this.scratchIds[i], this.cellWidth, this.cellHeight);
            this.scratchIds[i]++;
            this.WriteIsland(this.RoundIsland(island), writer);
          }
        }
        cells/=2;
        rows/=2;
      }
      // The attribute record is inserted only after all levels are written, and entityCount2
      // advances last, so every record for this polygon carries the same ID.
      this.InsertRecord(newArea.EntityID,liProperties,area,length);
      this.entityCount2++;
    }

    /// <summary>
    /// Keeps every tIntervalMul-th outer vertex from index 0 and closes the ring by repeating the
    /// first; inner rings are not copied. Ten vertices with step 3 give indices 0, 3, 6, 9 and 0
    /// again. The step must be at least 1, since 0 never advances the loop.
    /// </summary>
    private XIsland SimplifyIsland(XIsland island, int tIntervalMul){
      XIsland re3=new XIsland();
      re3.OutRing=new System.Collections.Generic.List<XCoord>();
      re3.InRings=new System.Collections.Generic.List<XPart>();
      for (int i = 0; i<island.OutRing.Count; i+=tIntervalMul)
        re3.OutRing.Add(island.OutRing[i]);
      re3.OutRing.Add(island.OutRing[0]);
      return re3;
    }

    private void WriteIsland(XIsland island, System.IO.BinaryWriter writer){
      // Record layout: a length placeholder, the entity ID, the island box as four doubles, the
      // outer ring count and coordinates, then the inner ring count and, per ring, its box, count
      // and coordinates.
      uint pointStart=(uint)writer.BaseStream.Position;
      writer.Write(0u);
      writer.Write(this.entityCount2);
      writer.Write(island.MBR.Xmin);
      writer.Write(island.MBR.Ymin);
      writer.Write(island.MBR.Xmax);
      writer.Write(island.MBR.Ymax);
      // Coordinates are stored as offsets from the box centre, which lets WriteCoord use smaller
      // integer forms for points close to it.
      double o2 = (island.MBR.Xmax+island.MBR.Xmin)/2;
      double j2 = (island.MBR.Ymax+island.MBR.Ymin)/2;

      // Counts are written as 16-bit shorts, so this format holds at most 32767 outer vertices,
      // inner rings or vertices per inner ring.
      writer.Write((short)island.OutRing.Count);
      foreach (XCoord p in island.OutRing)
        this.WriteCoord(writer, p, ref o2, ref j2);

      writer.Write((short)island.InRings.Count);
      foreach (XPart part in island.InRings)    {
        writer.Write(part.MBR.Xmin);
        writer.Write(part.MBR.Ymin);
        writer.Write(part.MBR.Xmax);
        writer.Write(part.MBR.Ymax);
        // Each inner ring is encoded against the centre of its own box, not the island's.
        o2 = (part.MBR.Xmax+part.MBR.Xmin)/2;
        j2 = (part.MBR.Ymax+part.MBR.Ymin)/2;
        writer.Write((short)part.Points.Count);
        foreach (XCoord coord2 in part.Points)
          this.WriteCoord(writer, coord2, ref o2, ref j2);
      }
      // pointEnd is the record size including its prefix, taken from the stream length, so the
      // record must sit at the end. A record starting at 1000 that leaves the stream at 1120 gives
      // 120; the writer seeks back 120 bytes to 1000, patches the prefix and returns to the end.
      uint pointEnd=(uint)writer.BaseStream.Length-pointStart;
      writer.BaseStream.Seek(-pointEnd,System.IO.SeekOrigin.Current);
      writer.Write(pointEnd);
      writer.BaseStream.Seek(0,System.IO.SeekOrigin.End);
    }

    private void WriteCoord(System.IO.BinaryWriter writer, XCoord p, ref double o2,ref double j2){
      byte flag=0x00;
      // minimumLength, minimumArea, readFlagByte and writeFlagByte act here only as scratch for
      // the X and Y offsets and their counts of zeros after the decimal point.
      this.minimumLength = p.X-o2;
      this.minimumArea = p.Y-j2;
      this.readFlagByte = (byte)this.GetDecimalZeroCount(this.minimumLength);
      this.writeFlagByte = (byte)this.GetDecimalZeroCount(this.minimumArea);
      // The flag byte records the form per axis: X adds 16 for a full double, 8 for an int,
      // nothing for a short; Y adds 4, 2 or nothing likewise. A zero count of 0 or 1 selects the
      // double, 2 to 6 the int, more than 6 the short.
      if (this.readFlagByte <= 1)
        flag += 16;
      else if (this.readFlagByte <= 6)
        flag += 8;
      if (this.writeFlagByte <= 1)
        flag += 4;
      else if (this.writeFlagByte <= 6)
        flag += 2;
      writer.Write(flag);
      // Scaled values are truncated to whole units of 1e-10. The zero counts keep them in range:
      // three zeros after the point means an offset below 0.001, which scales under 10,000,000 for
      // the int; more than six means below 0.0000001, which scales under 1000 for the short.
      this.minimumLength*=10000000000;
      this.minimumArea*=10000000000;
      if (this.readFlagByte > 6)
        writer.Write((short)this.minimumLength);
      else if (this.readFlagByte>1)
        writer.Write((int)this.minimumLength);
      else {
        writer.Write(p.X);
      }
      if (this.writeFlagByte > 6)
        writer.Write((short)this.minimumArea);
      else if (this.writeFlagByte > 1)
        writer.Write((int)this.minimumArea);
      else   {
        writer.Write(p.Y);
      }
    }

    /// <summary>
    /// Counts the zeros that follow the decimal point before the first other digit; any value above
    /// 1 in size gives 0.
    /// </summary>
    private int GetDecimalZeroCount(double f){
      if (System.Math.Abs(f)>1)
        return 0;
      // The format string comes from the string table, so which digits appear depends on that
      // resource; output with no decimal point, or only zeros after it, gives 0 and thus the
      // full-double form in WriteCoord.
      string numStr=f.ToString(ResourceStrings.StringTable.GetString(420));
      int dotIndex=numStr.IndexOf('.');
      if (dotIndex<0) return 0;
      numStr=numStr.Substring(dotIndex+1);
      for (int i=0;i<numStr.Length;i++)    {
        if (numStr[i]!='0')
          return i;
      }
      return 0;
    }

    /// <summary>
    /// Returns the leading characters the two numbers' current-culture strings share, parsed back
    /// as a number: 1234.5 and 1239.5 share 123, giving 123. When the whole first string matches,
    /// the result is 0.
    /// </summary>
    private double ParseCommonPrefix(double coordX, double scaleX){
      string coordStr1=coordX.ToString();
      string scaleStr1=scaleX.ToString();
      string xianStr="";
      for (int i=0; i<coordStr1.Length; i++)    {
        if (coordStr1[i]!=scaleStr1[i])
          return System.Double.Parse(xianStr);
        xianStr=xianStr+coordStr1[i];
      }
      return 0;
    }

    /// <summary>
    /// Each ring goes to integer screen points with ClientToScreen, consecutive repeats are
    /// dropped, RemoveCollinearPoints thins it, the ring is closed again and points are mapped back
    /// with ScreenToClient. The result keeps the source EntityID.
    /// </summary>
    private XArea ReprojectArea(XArea srcArea, CoordConvertParams cvtParams){
      XArea desArea=new XArea();
      foreach (XIsland orgIsland in srcArea.Islands){
        XIsland desIsland=new XIsland();
        System.Drawing.Point prePoint=new System.Drawing.Point();
        System.Collections.Generic.List<System.Drawing.Point> orgPoints=new System.Collections.Generic.List<System.Drawing.Point>();
        foreach (XCoord orgCoord in orgIsland.OutRing){
          System.Drawing.Point curPoint=ClientToScreen(cvtParams, orgCoord.X, orgCoord.Y);
          if (prePoint.IsEmpty)
            prePoint=curPoint;
          else            {
            if (curPoint.Equals(prePoint)) continue;
            prePoint=curPoint;
          }
          orgPoints.Add(curPoint);
        }
        // An island survives only with more than three distinct screen points and at least two
        // after thinning; otherwise it and all its holes are dropped.
        if (orgPoints.Count>3){
          System.Collections.Generic.List<System.Drawing.Point> comParts=this.RemoveCollinearPoints(orgPoints);
          if (comParts.Count>=2){
            // RemoveCollinearPoints never returns the last input point, so the original closing
            // vertex is lost there and the ring is closed again by repeating the first point.
            comParts.Add(comParts[0]);
            foreach (System.Drawing.Point botp in comParts){
              PointD desPoint = ScreenToClient(cvtParams, botp.X, botp.Y);
              desIsland.OutRing.Add(new XCoord(desPoint.X, desPoint.Y));
            }
            foreach (XPart part in orgIsland.InRings){
              XPart desPart=new XPart();
              desPart.Points=new System.Collections.Generic.List<XCoord>();
              prePoint=new System.Drawing.Point();
              orgPoints=new System.Collections.Generic.List<System.Drawing.Point>();
              foreach (XCoord orgCoord in part.Points) {
                System.Drawing.Point curPoint=ClientToScreen(cvtParams, orgCoord.X, orgCoord.Y);
                if (prePoint.IsEmpty)
                  prePoint=curPoint;
                else                {
                  if (curPoint.Equals(prePoint)) continue;
                  prePoint=curPoint;
                }
                orgPoints.Add(curPoint);
              }
              // A hole needs more than two distinct screen points and, after thinning and closing,
              // more than two points in all: at least two kept points plus the repeated first.
              if (orgPoints.Count>2){
                comParts=this.RemoveCollinearPoints(orgPoints);
                comParts.Add(comParts[0]);
                if (comParts.Count>2){
                  foreach (System.Drawing.Point sn in comParts){
                    PointD sr = ScreenToClient(cvtParams, sn.X, sn.Y);
                    desPart.Points.Add(new XCoord(sr.X, sr.Y));
                  }
                  desPart.GetMBR();
                  desIsland.InRings.Add(desPart);
                }
              }
            }
            desIsland.GetMBR();
            desArea.Islands.Add(desIsland);
          }
        }
      }
      desArea.EntityID=srcArea.EntityID;
      desArea.GetMBR();
      return desArea;
    }

    /// <summary>
    /// Keeps the first point, then each middle point for which SideOfLine, taken against the last
    /// kept point and the next input point, is non-zero. Because the test starts from the last kept
    /// point, not the previous input point, dropped points do not shift it. The last input point is
    /// never returned, and the list must not be empty.
    /// </summary>
    private System.Collections.Generic.List<System.Drawing.Point> RemoveCollinearPoints(System.Collections.Generic.List<System.Drawing.Point> liPoints){
      System.Collections.Generic.List<System.Drawing.Point> liComPoints=new System.Collections.Generic.List<System.Drawing.Point>();
      liComPoints.Add(liPoints[0]);
      System.Drawing.Point pntPre=liPoints[0];
      for (int i=1;i<liPoints.Count-1;i++){
        System.Drawing.Point p1=liPoints[i];
        System.Drawing.Point p2=liPoints[i+1];
        if (this.SideOfLine(pntPre,p2,p1)!=0){
          liComPoints.Add(p1);
          pntPre=p1;
        }
      }
      return liComPoints;
    }

    /// <summary>
    /// Callers pass scratchIds as entityID and advance it once per call, while each call adds one
    /// offset to cellAddresses, so the numbers stored in cell lists are record numbers that index
    /// that level's cellAddresses.
    /// </summary>
    private System.Collections.Generic.List<int> RegisterGridCells(int levelID, EdgeBox entityMBR, int partition, int entityID, double cellDX, double cellDY){
      this.cellAddresses[levelID].Add((uint)this.levelStreams[levelID].Position);
      System.Collections.Generic.List<int> liPt=this.GetOverlappingCells(entityMBR,
                                                        partition, cellDX, cellDY);
      // Cell lists are created on first use, so cells no record touches stay null.
      foreach (int itemP in liPt){
        if (this.blockIndexLists[levelID][itemP]==null)
          this.blockIndexLists[levelID][itemP]=new System.Collections.Generic.List<int>();
        this.blockIndexLists[levelID][itemP].Add(entityID);
      }
      return liPt;
    }

    private System.Collections.Generic.List<int> GetOverlappingCells(EdgeBox entityMBR, int partition, double cellDX, double cellDY){
      int cellMinX=0;
      int cellMinY=0;
      int maxX=0;
      int maxY=0;
      // Columns run from the floor of the box minimum to the ceiling of its maximum, exclusive,
      // clamped to 0 and partition. With a layer box from 0 to 1600, partition 16 and cell size
      // 100, an entity box x 150 to 320, y 40 to 90 gives columns 1 to 3 and row 0. A zero-width
      // box lying exactly on a grid line gives an empty range.
      cellMinX=(int)System.Math.Floor((entityMBR.Xmin-this.cachedBox.Xmin)/cellDX);
      cellMinY=(int)System.Math.Floor((entityMBR.Ymin-this.cachedBox.Ymin)/cellDY);
      maxX=(int)System.Math.Ceiling((entityMBR.Xmax-this.cachedBox.Xmin)/cellDX);
      maxY=(int)System.Math.Ceiling((entityMBR.Ymax-this.cachedBox.Ymin)/cellDY);
      cellMinX=cellMinX<0?0:cellMinX;
      cellMinY=cellMinY<0?0:cellMinY;
      maxX=maxX>partition?partition:maxX;
      maxY=maxY>partition?partition:maxY;

      System.Collections.Generic.List<int> liRangeCellID=new System.Collections.Generic.List<int>();
      for (int i=cellMinX; i<maxX; i++)    {
        for (int j=cellMinY; j<maxY; j++)      {
          // The +1 and -1 cancel: IDs are column-major, row + column × partition, so the example
          // yields 16, 32 and 48.
          int cellID=j+1+i*partition-1;
          liRangeCellID.Add(cellID);
        }
      }
      return liRangeCellID;
    }

    /// <summary>
    /// Same scheme as the polygon overload, with one record per part; it throws when no data stream
    /// is open, that is before CreateDataFiles has run.
    /// </summary>
    public void XBR_AddEntity(XLine newLine, System.Collections.Generic.List<string> liProperties, double length){
      if (this.dataStream==null)
        throw new System.Exception("没有可写图层");

      int cells=16;
      int rows=16;

      EdgeBox[] proj =new EdgeBox[5] {this.cachedBox, new EdgeBox(0.0, 0.0, 1500.0, 1500.0),
                                new EdgeBox(0.0, 0.0, 800.0, 800.0),
                                new EdgeBox(0.0, 0.0, 250.0, 250.0), new EdgeBox(0.0, 0.0, 100.0, 100.0)};
      int levelID;
      XLine coordLine;
      for (levelID = 0; levelID <5; levelID++)    {
        System.IO.BinaryWriter writer =this.levelWriters[levelID];
        if (newLine.MBR.IsEmpty())
          newLine.GetMBR();
        this.cellWidth= (this.cachedBox.Xmax-this.cachedBox.Xmin)/cells;
        this.cellHeight= (this.cachedBox.Ymax-this.cachedBox.Ymin)/rows;
        coordLine = new XLine();
        if (levelID==0)
          coordLine=newLine;
        else    {
          this.convertSettings=GetConvertParams(this.cachedBox,proj[levelID]);
          coordLine=this.ReprojectLine(newLine,this.convertSettings);
          if (!coordLine.MBR.IsEmpty())
            if (this.edgeBoxes[levelID].IsEmpty())
              this.edgeBoxes[levelID]=coordLine.MBR;
            else        {
              EdgeBox yc5 = this.edgeBoxes[levelID];
              yc5.Xmin = System.Math.Min(yc5.Xmin, coordLine.MBR.Xmin);
              yc5.Ymin = System.Math.Min(yc5.Ymin, coordLine.MBR.Ymin);
              yc5.Xmax = System.Math.Max(yc5.Xmax, coordLine.MBR.Xmax);
              yc5.Ymax = System.Math.Max(yc5.Ymax, coordLine.MBR.Ymax);
              this.edgeBoxes[levelID]=yc5;
            }
        }
        if (!coordLine.MBR.IsEmpty())    {
          foreach (XPart part in coordLine.Parts)        {
            this.RegisterGridCells(levelID, part.MBR, rows, this.scratchIds[levelID], this.cellWidth, this.cellHeight);
            this.scratchIds[levelID]++;
            this.WritePart(writer, part);
          }
        }
        cells/=2;
        rows/=2;
      }
      // The ID is assigned only after the levels are written; WritePart stores entityCount2
      // directly, so the records still carry it.
      newLine.EntityID = this.entityCount2;
      this.InsertRecord(newLine.EntityID,liProperties,0.0,length);
      this.entityCount2++;
    }

    /// <summary>
    /// Keeps every tIntervalMul-th point from index 0 with no closing point; the step must be at
    /// least 1.
    /// </summary>
    private XPart SamplePart(XPart part, int tIntervalMul){
      XPart pNew=new XPart();
      for (int i = 0; i<part.Points.Count; i+=tIntervalMul)
        pNew.Points.Add(part.Points[i]);
      return pNew;
    }

    /// <summary>
    /// Same layout as WriteIsland for a single part, except the point count is an unsigned short,
    /// allowing up to 65535 points.
    /// </summary>
    private void WritePart(System.IO.BinaryWriter writer, XPart part){
      uint pointStart=(uint)writer.BaseStream.Position;
      writer.Write(0u);
      writer.Write(this.entityCount2);
      writer.Write(part.MBR.Xmin);
      writer.Write(part.MBR.Ymin);
      writer.Write(part.MBR.Xmax);
      writer.Write(part.MBR.Ymax);
      double x2 = (part.MBR.Xmax+part.MBR.Xmin)/2;
      double y2 = (part.MBR.Ymax+part.MBR.Ymin)/2;
      writer.Write((ushort)part.Points.Count);
      foreach (XCoord p in part.Points){
        this.WriteCoord(writer, p, ref x2, ref y2);
      }
      uint pointEnd=(uint)writer.BaseStream.Length-pointStart;
      writer.BaseStream.Seek(-pointEnd,System.IO.SeekOrigin.Current);
      writer.Write(pointEnd);
      writer.BaseStream.Seek(0,System.IO.SeekOrigin.End);
    }

    /// <summary>
    /// Same screen round trip as ReprojectArea but without closing: a part needs at least two
    /// distinct screen points and at least two left after RemoveCollinearPoints, or it is dropped.
    /// The result keeps the source EntityID.
    /// </summary>
    private XLine ReprojectLine(XLine srcLine, CoordConvertParams cvtParams){
      XLine desLine=new XLine();
      foreach (XPart orPart in srcLine.Parts){
        XPart desPart=new XPart();
        System.Drawing.Point prePoint=new System.Drawing.Point();
        System.Collections.Generic.List<System.Drawing.Point> orPoints=new System.Collections.Generic.List<System.Drawing.Point>();
        foreach (XCoord orCoord in orPart.Points){
          System.Drawing.Point hC = ClientToScreen(cvtParams, orCoord.X, orCoord.Y);
          if (prePoint.IsEmpty)
            prePoint=hC;
          else            {
            if (hC.Equals(prePoint)) continue;
            prePoint=hC;
          }
          orPoints.Add(hC);
        }
        if (orPoints.Count>=2){
          System.Collections.Generic.List<System.Drawing.Point> comparts=this.RemoveCollinearPoints(orPoints);
          if (comparts.Count>=2){
            foreach (System.Drawing.Point botp in comparts){
              PointD sr = ScreenToClient(cvtParams, botp.X, botp.Y);
              desPart.Points.Add(new XCoord(sr.X, sr.Y));
            }
            desPart.GetMBR();
            desLine.Parts.Add(desPart);
          }
        }
      }
      desLine.EntityID=srcLine.EntityID;
      desLine.GetMBR();
      return desLine;
    }

    /// <summary>
    /// Points are not reprojected, so every level stores the same coordinate, but levels 1 to 4
    /// thin them per sub-cell. Each record holds entity ID, X, Y and H, with no length prefix.
    /// </summary>
    public void XBR_AddEntity(XPoint newPoint, System.Collections.Generic.List<string> liProperties){
      if (this.dataStream==null)
        throw new System.Exception("没有可写图层");
      double cellW = this.cachedBox.Xmax-this.cachedBox.Xmin;
      double cellH = this.cachedBox.Ymax-this.cachedBox.Ymin;
      int cells=16;
      int rows=cells;

      // flagBlocks, created once, holds one counter per sub-cell for levels 1 to 4, sized 160²,
      // 80², 40² and 20² entries.
      if (this.flagBlocks==null)  {
        this.flagBlocks=new System.Collections.Generic.List<byte>[4];
        int r=cells*10;
        for (int i = 0; i<4; i++)    {
          this.flagBlocks[i]=new System.Collections.Generic.List<byte>();
          for (int j = 0; j<r*r; j++)
            this.flagBlocks[i].Add(0);
          r /= 2;
        }
      }

      for (int levelID =0; levelID<5; levelID++)    {
        System.IO.BinaryWriter writer = this.levelWriters[levelID];
        double cellDX= cellW/cells;
        double cellDY= cellH/rows;
        // Casting truncates and only the top edge is clamped: with a layer box from 0 to 1600 at
        // level 0, cell 100, x = 1600 gives column 16, clamped to 15. The cell ID is column-major,
        // row + column × rows.
        int col=(int)((newPoint.Coord.X-this.cachedBox.Xmin)/cellDX);
        int row=(int)((newPoint.Coord.Y-this.cachedBox.Ymin)/cellDY);
        col=col>=cells?cells-1:col;
        row=row>=rows?rows-1:row;
        int curCellID=row+1+col*rows-1;

        if (levelID!=0)      {
          int cmCells=rows*10;
          int colCm=(int)((newPoint.Coord.X-this.cachedBox.Xmin)/(cellDX/10));
          int rowCm=(int)((newPoint.Coord.Y-this.cachedBox.Ymin)/(cellDY/10));
          colCm=colCm>=cmCells?cmCells-1:colCm;
          rowCm=rowCm>=cmCells?cmCells-1:rowCm;
          int cmCellID=rowCm+1+colCm*cmCells-1;
          // At levels 1 to 4 each grid cell is split 10 by 10 and a sub-cell accepts at most three
          // points; a fourth in the same sub-cell gets no offset, cell entry or record at that
          // level, though the grid still halves for the next. Sub-cells grow at coarser levels, so
          // they fill sooner.
          if (this.flagBlocks[levelID-1][cmCellID]>=3)        {
            cells=rows=rows/2;
            continue;
          }
          ++this.flagBlocks[levelID-1][cmCellID];
        }
        // As in RegisterGridCells, the offset is taken before the record is written, and
        // scratchIds[levelID] names the record in the cell list.
        this.cellAddresses[levelID].Add((uint)this.levelStreams[levelID].Position);
        if (this.blockIndexLists[levelID][curCellID]==null)
          this.blockIndexLists[levelID][curCellID]=new System.Collections.Generic.List<int>();
        this.blockIndexLists[levelID][curCellID].Add(this.scratchIds[levelID]);

        // Only levels 1 to 4 widen their edgeBoxes slot; while entityCount2 is 0, the first point
        // of the layer, the box is reset to that point instead of widened.
        if (levelID!=0)        {
          EdgeBox nMBR=this.edgeBoxes[levelID];
          if (this.entityCount2==0)          {
            nMBR.Xmin = nMBR.Xmax = newPoint.Coord.X;
            nMBR.Ymin = nMBR.Ymax = newPoint.Coord.Y;
          }
          else          {
            nMBR.Xmin = System.Math.Min(nMBR.Xmin, newPoint.Coord.X);
            nMBR.Ymin = System.Math.Min(nMBR.Ymin, newPoint.Coord.Y);
            nMBR.Xmax = System.Math.Max(nMBR.Xmax, newPoint.Coord.X);
            nMBR.Ymax = System.Math.Max(nMBR.Ymax, newPoint.Coord.Y);
          }
          this.edgeBoxes[levelID]=nMBR;
        }
        writer.Write(this.entityCount2);
        writer.Write(newPoint.Coord.X);
        writer.Write(newPoint.Coord.Y);
        writer.Write(newPoint.Coord.H);
        this.scratchIds[levelID]++;
        cells/=2;
        rows/=2;
      }
      // InsertRecord gets 0 for area and length, and entityCount2 advances only after every level
      // is handled.
      newPoint.EntityID = this.entityCount2;
      this.InsertRecord(newPoint.EntityID,liProperties,0.0,0.0);
      this.entityCount2++;
    }
  }

}
