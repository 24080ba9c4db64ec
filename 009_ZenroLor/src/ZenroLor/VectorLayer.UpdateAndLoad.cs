/*
 * Maintains an on-disk vector layer and loads its entities into memory for a map box and a screen
 * viewport; the layer has a geometry data stream, an index stream of fixed-size slots and an
 * attribute stream of GPS records. Edits append new geometry and GPS bytes, rewrite the entity's
 * index slot, and refresh shapeIndex, the cached bounds and the header. They then patch the
 * in-memory lists currentTiles, backupShapes and archivedShapes, or pointEntities for points.
 * Reads start from the slot's state byte: 0 means absent, 2 means the current copy may be in
 * bufferedChanges, and otherwise the slot's offset and length locate the bytes. LoadViewport
 * chooses which cached lists to keep as the view zooms, then adds shapes whose detail follows
 * their on-screen pixel size; worker threads started here are aborted by LoadViewport.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Threading;
using System.IO;
using Records;
namespace ZenroLor
{
	public partial class VectorLayer
	{
        /// <summary>
        /// Replaces a polygon's geometry and GPS records. New bytes are appended at the end of the
        /// data and attribute streams, so the old geometry bytes stay where they are and only the
        /// index slot is redirected. Slots are 53 bytes after an 8-byte header: flag byte, id,
        /// offset, length, four bounds doubles, then GPS start and end. For EntityID 3 the slot
        /// starts at 3 * 53 + 8 = 167.
        /// </summary>
        public void UpdateEntityCoord(ref XArea newArea, List<XGPSInfo> liGPSinfo, double area, double length)
		{
			this.dirtyFlag = true;
			// dataStart is the end-of-stream offset; dataLength is later taken as the data
			// writer's position minus this value.
			this.dataStream.Seek(0L, SeekOrigin.End);
			uint dataStart = (uint)this.dataStream.Length;
			EdgeBox mBR = default(EdgeBox);
			if (newArea.MBR.IsEmpty())
			{
				newArea.GetMBR();
			}
			// The bounds returned by WriteAreaIslands replace any box from GetMBR and are what
			// both the MBR and the index slot keep.
			mBR = this.WriteAreaIslands(ref newArea);
			newArea.MBR = mBR;
			this.attributeStream.Seek(0L, SeekOrigin.End);
			// The GPS range's start and end byte offsets go into the slot so GetGPSInfor can read
			// exactly this range back; equal values mean no GPS records.
			uint gpsStart = (uint)this.attributeStream.Position;
			this.AppendGpsInfos(liGPSinfo);
			uint gpsEnd = (uint)this.attributeStream.Position;
			uint dataLength = (uint)this.dataWriter.BaseStream.Position - dataStart;
			ShapeRecord record = new ShapeRecord();
			record.EntityId = newArea.EntityID;
			record.DataOffset = dataStart;
			record.DataLength = dataLength;
			record.Bounds = mBR;
			this.indexStream.Seek((long)(newArea.EntityID * 53 + 8), SeekOrigin.Begin);
			// Flag 1 marks the slot as a current on-disk record, overwriting any earlier state
			// such as 2.
			this.indexWriter.Write((byte)1);
			this.indexWriter.Write(record.EntityId);
			this.indexWriter.Write(record.DataOffset);
			this.indexWriter.Write(record.DataLength);
			this.indexWriter.Write(record.Bounds.Xmin);
			this.indexWriter.Write(record.Bounds.Ymin);
			this.indexWriter.Write(record.Bounds.Xmax);
			this.indexWriter.Write(record.Bounds.Ymax);
			this.indexWriter.Write(gpsStart);
			this.indexWriter.Write(gpsEnd);
			this.shapeIndex.UpdateRecord(record);
			this.InsertEntityCoord(newArea.EntityID, area, length);
			// Overall bounds are recomputed from shapeIndex after its record changed, then
			// persisted through WriteHeaderBounds.
			this.cachedBox = this.shapeIndex.GetBounds();
			this.WriteHeaderBounds();
			// found tracks only currentTiles; backupShapes and archivedShapes are updated when
			// they already hold the entity but never receive a new one.
			bool found = false;
			if (this.shapeKind == ShapeType.Polygon)
			{
				if (this.currentTiles != null)
				{
					for (int i = 0; i < this.currentTiles.Count; i++)
					{
						if (((XArea)this.currentTiles[i]).EntityID == newArea.EntityID)
						{
							this.currentTiles[i] = newArea;
							found = true;
							break;
						}
					}
				}
				if (this.backupShapes != null)
				{
					for (int i = 0; i < this.backupShapes.Count; i++)
					{
						if (((XArea)this.backupShapes[i]).EntityID == newArea.EntityID)
						{
							this.backupShapes[i] = newArea;
							break;
						}
					}
				}
				if (this.archivedShapes != null)
				{
					for (int i = 0; i < this.archivedShapes.Count; i++)
					{
						if (((XArea)this.archivedShapes[i]).EntityID == newArea.EntityID)
						{
							this.archivedShapes[i] = newArea;
							break;
						}
					}
				}
				// An edited polygon missing from currentTiles is appended so it is present without
				// a reload.
				if (!found)
				{
					this.currentTiles.Add(newArea);
				}
			}
		}
        /// <summary>
        /// Same append-and-redirect sequence as the polygon overload, using WriteLineParts and
        /// storing area 0.0 with the length. The in-memory list updates here do not check
        /// shapeKind, and list elements are cast to XLine.
        /// </summary>
        public void UpdateEntityCoord(ref XLine newLine, List<XGPSInfo> liGPSinfo, double length)
		{
			this.dirtyFlag = true;
			this.dataStream.Seek(0L, SeekOrigin.End);
			uint dataStart = (uint)this.dataStream.Length;
			EdgeBox mBR = default(EdgeBox);
			if (newLine.MBR.IsEmpty())
			{
				newLine.GetMBR();
			}
			mBR = this.WriteLineParts(ref newLine);
			newLine.MBR = mBR;
			this.attributeStream.Seek(0L, SeekOrigin.End);
			uint gpsStart = (uint)this.attributeStream.Position;
			this.AppendGpsInfos(liGPSinfo);
			uint gpsEnd = (uint)this.attributeStream.Position;
			uint dataLength = (uint)this.dataWriter.BaseStream.Position - dataStart;
			ShapeRecord record = new ShapeRecord();
			record.EntityId = newLine.EntityID;
			record.DataOffset = dataStart;
			record.DataLength = dataLength;
			record.Bounds = mBR;
			this.indexStream.Seek((long)(newLine.EntityID * 53 + 8), SeekOrigin.Begin);
			this.indexWriter.Write((byte)1);
			this.indexWriter.Write(record.EntityId);
			this.indexWriter.Write(record.DataOffset);
			this.indexWriter.Write(record.DataLength);
			this.indexWriter.Write(record.Bounds.Xmin);
			this.indexWriter.Write(record.Bounds.Ymin);
			this.indexWriter.Write(record.Bounds.Xmax);
			this.indexWriter.Write(record.Bounds.Ymax);
			this.indexWriter.Write(gpsStart);
			this.indexWriter.Write(gpsEnd);
			this.shapeIndex.UpdateRecord(record);
			this.InsertEntityCoord(newLine.EntityID, 0.0, length);
			this.cachedBox = this.shapeIndex.GetBounds();
			this.WriteHeaderBounds();
			bool found = false;
			if (this.currentTiles != null)
			{
				for (int i = 0; i < this.currentTiles.Count; i++)
				{
					if (((XLine)this.currentTiles[i]).EntityID == newLine.EntityID)
					{
						this.currentTiles[i] = newLine;
						found = true;
						break;
					}
				}
			}
			if (this.backupShapes != null)
			{
				for (int i = 0; i < this.backupShapes.Count; i++)
				{
					if (((XLine)this.backupShapes[i]).EntityID == newLine.EntityID)
					{
						this.backupShapes[i] = newLine;
						break;
					}
				}
			}
			if (this.archivedShapes != null)
			{
				for (int i = 0; i < this.archivedShapes.Count; i++)
				{
					if (((XLine)this.archivedShapes[i]).EntityID == newLine.EntityID)
					{
						this.archivedShapes[i] = newLine;
						break;
					}
				}
			}
			if (!found)
			{
				this.currentTiles.Add(newLine);
			}
		}
        /// <summary>
        /// Points keep fixed-size slots instead of appended ranges. The GPS record is overwritten
        /// at EntityID * 18 in the attribute stream, 18 bytes that GetGPSInfor reads back as float,
        /// int, int, float and two bytes. The index slot is 5 bytes, a flag plus a 32-bit offset.
        /// </summary>
        public void UpdateEntityCoord(ref XPoint newPoint, XGPSInfo gpsInfo)
		{
			this.dirtyFlag = true;
			this.attributeStream.Seek((long)(newPoint.EntityID * 18), SeekOrigin.Begin);
			this.attributeWriter.Write(gpsInfo.AntannaHeight);
			this.attributeWriter.Write(gpsInfo.GPSData);
			this.attributeWriter.Write(gpsInfo.GPSTime);
			this.attributeWriter.Write(gpsInfo.HDOP);
			this.attributeWriter.Write(gpsInfo.RecordType);
			this.attributeWriter.Write(gpsInfo.SolType);
			// Geometry goes through shapeIndex.UpdatePoint, which receives both streams; the slot
			// below then gets flag 1 and the dataOffset field's current value.
			this.shapeIndex.UpdatePoint(newPoint, this.dataStream, this.indexStream, this);
			this.cachedBox = this.shapeIndex.GetBounds();
			this.WriteHeaderBounds();
			// For EntityID 3 this is byte 3 * 5 + 8 = 23.
			this.indexStream.Position = (long)(newPoint.EntityID * 5 + 8);
			this.indexWriter.Write((byte)1);
			this.indexWriter.Write(this.dataOffset);
			bool found = false;
			if (this.pointEntities != null)
			{
				for (int i = 0; i < this.pointEntities.Count; i++)
				{
                    if (this.pointEntities[i].EntityID == newPoint.EntityID)
					{
						this.pointEntities[i] = newPoint;
						found = true;
						break;
					}
				}
			}
			if (!found)
			{
				this.pointEntities.Add(newPoint);
			}
		}
        /// <summary>
        /// Sets IsLoaded in states for each shape in the list, using the entity id directly as the
        /// index into states; the cast applied to each element follows shapeKind. A null list
        /// leaves states unchanged.
        /// </summary>
        private void MarkEntities(ref List<EntityState> states, ref IList shapes)
		{
			if (shapes == null)
			{
				return;
			}
			if (this.shapeKind == ShapeType.Polygon)
			{
				foreach (XArea area in shapes)
				{
					states[area.EntityID].IsLoaded = true;
				}
				return;
			}
			if (this.shapeKind == ShapeType.PolyLine)
			{
				foreach (XLine line in shapes)
				{
					states[line.EntityID].IsLoaded = true;
				}
				return;
			}
			if (this.shapeKind == ShapeType.Point)
			{
				foreach (XPoint point in shapes)
				{
					states[point.EntityID].IsLoaded = true;
				}
			}
		}
        /// <summary>
        /// Rebuilds the in-memory entities for a new map box drawn into viewport. Worker threads
        /// flagged by isThumbReady, isCutEnabled and cancelScreenCut are aborted, and their flags
        /// cleared, before the lists they work on are replaced.
        /// </summary>
        private void LoadViewport(EdgeBox box, Rectangle viewport)
		{
			if (this.isThumbReady)
			{
				this.loadThread.Abort();
				this.isThumbReady = false;
			}
			if (this.isCutEnabled)
			{
				this.scanThread.Abort();
				this.isCutEnabled = false;
			}
			if (this.cancelScreenCut)
			{
				this.screenCutThread.Abort();
				this.cancelScreenCut = false;
			}
			if (this.shapeKind == ShapeType.Polygon || this.shapeKind == ShapeType.PolyLine)
			{
				// When cachedBox.IsBeyond(box) holds, currentTiles is emptied and lastBox updated,
				// returning before lastViewport is set or the index is queried.
				if (this.cachedBox.IsBeyond(box))
				{
					this.lastBox = box;
					this.currentTiles = NewMyType();
					return;
				}
				// All IsLoaded and IsVisited flags are reset so that MarkEntities below marks only
				// the entities kept in currentTiles.
				for (int i = 0; i < this.entityCount2; i++)
				{
					this.entityStates[i].IsLoaded = false;
					this.entityStates[i].IsVisited = false;
				}
				// Lists are reused only when the viewport is unchanged. areaDiff > 0 means the new
				// box is smaller, a zoom in. With last area 100 and new area 25 the ratio is 4 (at
				// most 4.1): currentTiles moves to archivedShapes and backupShapes becomes
				// current. With new area 20 the ratio is 5 and all three lists are discarded.
				if (this.lastViewport.Equals(viewport))
				{
					double areaDiff = this.lastBox.Area - box.Area;
					double areaRatio = this.lastBox.Area / box.Area;
					// A difference within 1E-11 counts as the same box, so the current list is
					// kept as it is.
					if (Math.Abs(areaDiff) <= 1E-11)
					{
						this.MarkEntities(ref this.entityStates, ref this.currentTiles);
					}
					else
					{
						if (areaDiff > 0.0)
						{
							if (areaRatio <= 4.1)
							{
								this.CopyShapeList(ref this.archivedShapes, this.currentTiles);
								this.CopyShapeList(ref this.currentTiles, this.backupShapes);
								this.backupShapes = NewMyType();
								this.MarkEntities(ref this.entityStates, ref this.currentTiles);
							}
							else
							{
								this.backupShapes = NewMyType();
								this.archivedShapes = NewMyType();
								this.currentTiles = NewMyType();
							}
						}
						else
						{
							// Zoom out mirrors the zoom-in case: within a 4.1 times growth, the
							// current list is saved as backupShapes and archivedShapes becomes
							// current.
							if (box.Area / this.lastBox.Area <= 4.1)
							{
								this.CopyShapeList(ref this.backupShapes, this.currentTiles);
								this.CopyShapeList(ref this.currentTiles, this.archivedShapes);
								this.MarkEntities(ref this.entityStates, ref this.currentTiles);
								this.archivedShapes = NewMyType();
							}
							else
							{
								this.archivedShapes = NewMyType();
								this.currentTiles = NewMyType();
								this.backupShapes = NewMyType();
							}
						}
					}
				}
				else
				{
					this.currentTiles = NewMyType();
				}
				// CollectRecords receives entityStates after the marks above, and each record it
				// returns is added to currentTiles.
				List<ShapeRecord> records = this.shapeIndex.CollectRecords(box, ref this.entityStates);
				if (this.currentTiles == null)
				{
					this.currentTiles = NewMyType();
				}
				// With buffered edits, a record whose id FindEntityIndex locates is taken from the
				// buffer instead of being read from disk.
				if (this.bufferedChanges != null && this.bufferedChanges.Count != 0)
				{
					int index = -1;
					foreach (ShapeRecord record in records)
					{
						if ((index = this.FindEntityIndex(record.EntityId)) >= 0)
						{
							this.currentTiles.Add(this.GetEntityByIndex(index));
						}
						else
						{
							this.AddGeneralizedShape(record, box, viewport, ref this.currentTiles);
						}
					}
				}
				else
				{
					foreach (ShapeRecord record in records)
					{
						this.AddGeneralizedShape(record, box, viewport, ref this.currentTiles);
					}
				}
			}
			else
			{
				// Points: each held point has its deletedFlags entry set to 1, which makes
				// ReadPointsFromBlock skip it. Only points not yet in pointEntities are appended
				// from each offset and length block collected for box.
				if (this.pointEntities == null)
				{
					this.pointEntities = new List<XPoint>();
				}
				List<long> offsets = new List<long>();
				List<int> lengths = new List<int>();
				this.shapeIndex.CollectOffsets(box, ref offsets, ref lengths);
				for (int j = 0; j < this.pointEntities.Count; j++)
				{
					this.deletedFlags[this.pointEntities[j].EntityID] = 1;
				}
				for (int k = 0; k < offsets.Count; k++)
				{
					this.ReadPointsFromBlock(offsets[k], lengths[k], ref this.pointEntities, ref this.deletedFlags);
				}
			}
			// Kept for the next call's zoom comparison.
			this.lastBox = box;
			this.lastViewport = viewport;
		}
        /// <summary>
        /// Starts a ReadWorker thread with its own EdgeBox built from the four coordinates; the
        /// thread is kept in loadThread, which LoadViewport aborts when isThumbReady is set.
        /// </summary>
        private void StartLoadWorker(EdgeBox box, Rectangle viewport)
		{
			VectorLayer.ReadWorker worker = new VectorLayer.ReadWorker();
			worker.viewport = viewport;
			worker.layer = this;
			worker.box = new EdgeBox(box.Xmin, box.Ymin, box.Xmax, box.Ymax);
			this.loadThread = new Thread(new ThreadStart(worker.Run));
			this.loadThread.Start();
		}
        /// <summary>
        /// Same as StartLoadWorker but for ScanWorker; scanThread is aborted by LoadViewport when
        /// isCutEnabled is set.
        /// </summary>
        private void StartScanWorker(EdgeBox box, Rectangle viewport)
		{
			VectorLayer.ScanWorker worker = new VectorLayer.ScanWorker();
			worker.viewport = viewport;
			worker.layer = this;
			worker.box = new EdgeBox(box.Xmin, box.Ymin, box.Xmax, box.Ymax);
			this.scanThread = new Thread(new ThreadStart(worker.Run));
			this.scanThread.Start();
		}
		/// <summary>
		/// Always gives target a new list, left empty when source is null; the elements are shared
		/// with source, not cloned.
		/// </summary>
		private void CopyShapeList(ref IList target, IList source)
		{
			target = NewMyType();
			if (source == null)
			{
				return;
			}
			for (int i = 0; i < source.Count; i++)
			{
				target.Add(source[i]);
			}
		}
		/// <summary>
		/// Returns integer ids from the first column of a query whose text comes from the string
		/// table. The connection is created lazily, reopened when broken or closed, bound to
		/// dbCommand, and closed again before returning, so each call reopens it. A value whose
		/// text is not an integer makes int.Parse throw.
		/// </summary>
		public List<int> GetExistEntityIDList()
		{
			if (this.dbConnection == null)
			{
                this.dbConnection = new SQLiteConnection();
				this.dbConnection.ConnectionString = ResourceStrings.StringTable.Get(4860) + this.basePath + ResourceStrings.StringTable.Get(4888);
				this.dbConnection.Open();
			}
			if (this.dbConnection.State == ConnectionState.Broken || this.dbConnection.State == ConnectionState.Closed)
			{
				this.dbConnection.Open();
			}
            if (this.dbCommand.Connection != this.dbConnection)
			{
                this.dbCommand.Connection = this.dbConnection;
			}
			// A reader still open from an earlier call is closed before a new one is executed on
			// the same command.
			if (this.dbReader != null && !this.dbReader.IsClosed)
			{
                this.dbReader.Close();
			}
			string text = ResourceStrings.StringTable.Get(4900);
            this.dbCommand.CommandText = text;
            this.dbReader = this.dbCommand.ExecuteReader();
			// Capacity starts at entityCount2 and is trimmed after reading.
			List<int> list = new List<int>(this.entityCount2);
			while (this.dbReader.Read())
			{
                list.Add(int.Parse(this.dbReader.GetValue(0).ToString()));
			}
            this.dbReader.Close();
			this.dbConnection.Close();
			list.TrimExcess();
			return list;
		}
		/// <summary>
		/// Reads one entity at full detail by id, returning an XPoint, XLine, XArea, the buffered
		/// object, or null. Null covers state 0, a point with no locatable offset, a line with no
		/// parts, a shape kind other than the three, and any exception, which is swallowed.
		/// </summary>
		private object ReadShape(int entityId)
		{
			object result;
			try
			{
				byte state = 1;
				if (this.shapeKind == ShapeType.Point)
				{
					this.indexStream.Seek((long)(entityId * 5 + 8), SeekOrigin.Begin);
					state = this.indexReader.ReadByte();
					if (state == 0)
					{
						result = null;
						return result;
					}
					// State 2 means the entity may be held in bufferedChanges. With no buffered
					// edits or no match for this id, the flag is reset to 1 and the record is read from disk.
					if (state == 2)
					{
						if (this.bufferedChanges == null || this.bufferedChanges.Count == 0 || this.FindEntityIndex(entityId) < 0)
						{
							// Stepping back one byte rewrites only the flag; the position then
							// sits after it again, so reading continues with the offset.
							this.indexStream.Position -= 1L;
							this.indexWriter.Write((byte)1);
						}
						else
						{
							return this.GetEntityObjectById(entityId);
						}
					}
					// An offset of 0 or past the data length is treated as invalid and looked up
					// again through shapeIndex.FindOffset.
					long offset = (long)((ulong)this.indexReader.ReadUInt32());
					if (offset <= 0L || offset > this.dataStream.Length)
					{
						offset = this.shapeIndex.FindOffset(entityId, this.dataReader);
						if (offset <= 0L)
						{
							// When no offset is found and GetPropertyFormID gives null for the id,
							// the flag is set to 0 so later reads return null at once.
							if (this.GetPropertyFormID(entityId, false) == null)
							{
								this.indexStream.Seek((long)(entityId * 5 + 8), SeekOrigin.Begin);
								this.indexWriter.Write((byte)0);
							}
							result = null;
							return result;
						}
					}
					// The 4 skipped bytes are the id that opens each 24-byte point record, which
					// continues with X and Y doubles and an H float.
					this.dataStream.Seek(offset + 4L, SeekOrigin.Begin);
					XPoint xPoint = new XPoint();
					xPoint.EntityID = entityId;
					xPoint.Coord.X = this.dataReader.ReadDouble();
					xPoint.Coord.Y = this.dataReader.ReadDouble();
					xPoint.Coord.H = this.dataReader.ReadSingle();
					result = xPoint;
					return result;
				}
				else
				{
					if (this.shapeKind == ShapeType.PolyLine || this.shapeKind == ShapeType.Polygon)
					{
						this.indexStream.Seek((long)(entityId * 53 + 8), SeekOrigin.Begin);
						state = this.indexReader.ReadByte();
						if (state == 0)
						{
							result = null;
							return result;
						}
						if (state == 2)
						{
							if (this.bufferedChanges == null || this.bufferedChanges.Count == 0 || this.FindEntityIndex(entityId) < 0)
							{
								this.indexStream.Position -= 1L;
								this.indexWriter.Write((byte)1);
							}
							else
							{
								return this.GetEntityObjectById(entityId);
							}
						}
						// After the flag come id, offset and length; a length below 6 is treated
						// as an incomplete slot and refilled from shapeIndex.FindRecord.
						int storedId = this.indexReader.ReadInt32();
						uint byteOffset = this.indexReader.ReadUInt32();
						uint byteLength = this.indexReader.ReadUInt32();
						EdgeBox edgeBox = default(EdgeBox);
						if (byteLength < 6u)
						{
							ShapeRecord record = this.shapeIndex.FindRecord(storedId);
							if (record != null)
							{
								byteOffset = record.DataOffset;
								byteLength = record.DataLength;
								edgeBox = record.Bounds;
								// Seeking back 8 bytes returns over the offset and length just
								// read, so the rewrite covers offset, length and the four bounds
								// doubles while the id stays. If FindRecord returns null, the
								// values read are kept and the bounds stay default.
								this.indexStream.Seek(-8L, SeekOrigin.Current);
								this.indexWriter.Write(record.DataOffset);
								this.indexWriter.Write(record.DataLength);
								this.indexWriter.Write(record.Bounds.Xmin);
								this.indexWriter.Write(record.Bounds.Ymin);
								this.indexWriter.Write(record.Bounds.Xmax);
								this.indexWriter.Write(record.Bounds.Ymax);
							}
						}
						else
						{
							edgeBox.Xmin = this.indexReader.ReadDouble();
							edgeBox.Ymin = this.indexReader.ReadDouble();
							edgeBox.Xmax = this.indexReader.ReadDouble();
							edgeBox.Ymax = this.indexReader.ReadDouble();
						}
						if (this.shapeKind == ShapeType.PolyLine)
						{
							// Detail level 6 is passed for a full read; a line that comes back
							// with no parts counts as absent.
							XLine xLine = this.ReadLine(storedId, byteOffset, byteLength, edgeBox, 6);
							if (xLine.Parts.Count == 0)
							{
								result = null;
								return result;
							}
							result = xLine;
							return result;
						}
						else
						{
							XArea xArea = this.ReadArea(storedId, byteOffset, byteLength, edgeBox, 6);
							// An area read with no islands still gets the index bounds as its MBR.
							if (xArea.Islands.Count == 0)
							{
								xArea.MBR = edgeBox;
							}
							result = xArea;
							return result;
						}
					}
					else
					{
						result = null;
						return result;
					}
				}
			}
			catch (Exception)
			{
			}
			result = null;
			return result;
		}
		/// <summary>
		/// Like ReadShape, but detail follows the shape's size on screen, its bounds scaled by
		/// viewport pixels per map unit. Points are delegated to ReadShape. There is no cut-off
		/// below one pixel, and exceptions are not caught here.
		/// </summary>
		private object ReadShapeAtScale(int entityId, EdgeBox box, Rectangle viewport)
		{
			object result;
			if (this.shapeKind == ShapeType.Point)
			{
				result = this.ReadShape(entityId);
				return result;
			}
			if (this.shapeKind == ShapeType.PolyLine || this.shapeKind == ShapeType.Polygon)
			{
				this.indexStream.Seek((long)(entityId * 53 + 8), SeekOrigin.Begin);
				byte state = this.indexReader.ReadByte();
				if (state == 0)
				{
					result = null;
					return result;
				}
				if (state == 2)
				{
					if (this.bufferedChanges == null || this.bufferedChanges.Count == 0 || this.FindEntityIndex(entityId) < 0)
					{
						this.indexStream.Position -= 1L;
						this.indexWriter.Write((byte)1);
					}
					else
					{
						result = this.GetEntityObjectById(entityId);
						return result;
					}
				}
				int storedId = this.indexReader.ReadInt32();
				uint byteOffset = this.indexReader.ReadUInt32();
				uint byteLength = this.indexReader.ReadUInt32();
				EdgeBox edgeBox = default(EdgeBox);
				if (byteLength < 6u)
				{
					ShapeRecord record = this.shapeIndex.FindRecord(storedId);
					if (record != null)
					{
						byteOffset = record.DataOffset;
						byteLength = record.DataLength;
						edgeBox = record.Bounds;
						this.indexStream.Seek(-8L, SeekOrigin.Current);
						this.indexWriter.Write(record.DataOffset);
						this.indexWriter.Write(record.DataLength);
						this.indexWriter.Write(record.Bounds.Xmin);
						this.indexWriter.Write(record.Bounds.Ymin);
						this.indexWriter.Write(record.Bounds.Xmax);
						this.indexWriter.Write(record.Bounds.Ymax);
					}
				}
				else
				{
					edgeBox.Xmin = this.indexReader.ReadDouble();
					edgeBox.Ymin = this.indexReader.ReadDouble();
					edgeBox.Xmax = this.indexReader.ReadDouble();
					edgeBox.Ymax = this.indexReader.ReadDouble();
				}
				// Example: bounds 50 wide in a 1000-wide box drawn 800 px wide give 50 * 800 /
				// 1000 = 40 px.
				double pixelWidth = edgeBox.Width * (double)viewport.Width / box.Width;
				double pixelHeight = edgeBox.Height * (double)viewport.Height / box.Height;
				if (this.shapeKind == ShapeType.Polygon)
				{
					// Shapes at most 4 px in both directions get a light object built from id and
					// bounds instead of reading their geometry.
					if (pixelWidth <= 4.0 && pixelHeight <= 4.0)
					{
						result = new XArea(storedId, edgeBox, 4);
						return result;
					}
					// The smaller pixel dimension, truncated to int, selects the level.
					int lod = this.GetScaleLevel((int)Math.Min(pixelWidth, pixelHeight));
					result = this.ReadArea(storedId, byteOffset, byteLength, edgeBox, lod);
					return result;
				}
				else
				{
					if (this.shapeKind == ShapeType.PolyLine)
					{
						if (pixelWidth <= 4.0 && pixelHeight <= 4.0)
						{
							result = new XLine(storedId, edgeBox, true);
							return result;
						}
						int lod2 = this.GetScaleLevel((int)Math.Min(pixelWidth, pixelHeight));
						result = this.ReadLine(storedId, byteOffset, byteLength, edgeBox, lod2);
						return result;
					}
				}
			}
			result = null;
			return result;
		}
		/// <summary>
		/// Returns an entity's data offset, length and bounds without reading geometry. Lines and
		/// polygons read the index slot, skipping the id and ignoring state 2. Points ask
		/// shapeIndex.FindOffset and return false on -1; otherwise length becomes 24, one point
		/// record, and bounds stay unchanged.
		/// </summary>
		private bool TryGetShapeBounds(int entityId, ref uint offset, ref uint length, ref EdgeBox bounds)
		{
			if (this.shapeKind == ShapeType.PolyLine || this.shapeKind == ShapeType.Polygon)
			{
				this.indexStream.Seek((long)(entityId * 53 + 8), SeekOrigin.Begin);
				byte state = this.indexReader.ReadByte();
				if (state == 0)
				{
					return false;
				}
				this.indexReader.ReadInt32();
				offset = this.indexReader.ReadUInt32();
				length = this.indexReader.ReadUInt32();
				bounds.Xmin = this.indexReader.ReadDouble();
				bounds.Ymin = this.indexReader.ReadDouble();
				bounds.Xmax = this.indexReader.ReadDouble();
				bounds.Ymax = this.indexReader.ReadDouble();
				return true;
			}
			else
			{
				long position = this.shapeIndex.FindOffset(entityId, this.dataReader);
				if (position == -1L)
				{
					return false;
				}
				offset = (uint)position;
				length = 24u;
			}
			return true;
		}
		/// <summary>
		/// Returns an entity's GPS records: an empty list for a ReadOnly layer, null for a line or
		/// polygon whose stored start and end are equal, otherwise one record per 18 bytes. For
		/// lines and polygons the range sits 45 bytes into the slot, after flag, id, offset, length
		/// and bounds; for EntityID 3 that is 3 * 53 + 45 + 8 = 212.
		/// </summary>
		public List<XGPSInfo> GetGPSInfor(int entityID)
		{
			if (this.myLayerType == CoordFileType.ReadOnly)
			{
				return new List<XGPSInfo>();
			}
			List<XGPSInfo> list = new List<XGPSInfo>();
			int start;
			int end;
			if (this.shapeKind == ShapeType.Polygon || this.shapeKind == ShapeType.PolyLine)
			{
				this.indexStream.Seek((long)(entityID * 53 + 45 + 8), SeekOrigin.Begin);
				start = (int)this.indexReader.ReadUInt32();
				end = (int)this.indexReader.ReadUInt32();
				if (start == end)
				{
					return null;
				}
			}
			else
			{
				start = entityID * 18;
				end = start + 18;
			}
			// The attribute stream's position is saved and restored at the end, so this read
			// leaves it where it was.
			long position = this.attributeStream.Position;
			this.attributeStream.Seek((long)start, SeekOrigin.Begin);
			byte[] array = this.attributeReader.ReadBytes(end - start);
			int pos = 0;
			// Each pass consumes 18 bytes; the range is expected to hold whole records.
			while (pos < array.Length)
			{
				XGPSInfo item = default(XGPSInfo);
				item.AntannaHeight = BitConverter.ToSingle(array, pos);
				pos += 4;
				item.GPSData = BitConverter.ToInt32(array, pos);
				pos += 4;
				item.GPSTime = BitConverter.ToInt32(array, pos);
				pos += 4;
				item.HDOP = BitConverter.ToSingle(array, pos);
				pos += 4;
				item.RecordType = array[pos];
				pos++;
				item.SolType = array[pos];
				pos++;
				list.Add(item);
			}
			this.attributeStream.Seek(position, SeekOrigin.Begin);
			return list;
		}
		/// <summary>
		/// Returns the first index whose threshold exceeds size, or the last index when none does.
		/// With thresholds 8, 32 and 128, size 5 gives 0, size 40 gives 2, and size 500 also gives
		/// 2.
		/// </summary>
		private int GetScaleLevel(int size)
		{
			for (int i = 0; i < this.scaleThresholds.Length; i++)
			{
				if (size < this.scaleThresholds[i])
				{
					return i;
				}
			}
			return this.scaleThresholds.Length - 1;
		}
		/// <summary>
		/// Adds one index record to shapes at a detail level matched to its pixel size. Shapes
		/// under 1 px in both directions are skipped, those up to 4 px get an id-and-bounds
		/// placeholder, and larger ones are read at a level from GetScaleLevel. Polylines are also
		/// dropped when box.IsBeyond(record.Bounds) holds; other shape kinds add nothing.
		/// </summary>
		private void AddGeneralizedShape(ShapeRecord record, EdgeBox box, Rectangle viewport, ref IList shapes)
		{
			double pixelWidth = record.Bounds.Width * (double)viewport.Width / box.Width;
			double pixelHeight = record.Bounds.Height * (double)viewport.Height / box.Height;
			if (this.shapeKind == ShapeType.Polygon)
			{
				if (pixelWidth < 1.0 && pixelHeight < 1.0)
				{
					return;
				}
				if (pixelWidth <= 4.0 && pixelHeight <= 4.0)
				{
					shapes.Add(new XArea(record.EntityId, record.Bounds, 4));
					return;
				}
				int lod = this.GetScaleLevel((int)Math.Min(pixelWidth, pixelHeight));
				shapes.Add(this.ReadArea(record.EntityId, record.DataOffset, record.DataLength, record.Bounds, lod));
				return;
			}
			else
			{
				if (this.shapeKind == ShapeType.PolyLine && !box.IsBeyond(record.Bounds))
				{
					if (pixelWidth < 1.0 && pixelHeight < 1.0)
					{
						return;
					}
					if (pixelWidth <= 4.0 && pixelHeight <= 4.0)
					{
						shapes.Add(new XLine(record.EntityId, record.Bounds, true));
						return;
					}
					int lod2 = this.GetScaleLevel((int)Math.Min(pixelWidth, pixelHeight));
					shapes.Add(this.ReadLine(record.EntityId, record.DataOffset, record.DataLength, record.Bounds, lod2));
				}
				return;
			}
		}
		/// <summary>
		/// Appends points from one block of 24-byte records: 4-byte id, X and Y doubles, H float. A
		/// record whose id has loadedFlags set to 1 is skipped whole, and newly read points do not
		/// set their flag. Any exception, such as an id outside loadedFlags, ends the read
		/// silently, keeping the points already added.
		/// </summary>
		private void ReadPointsFromBlock(long offset, int length, ref List<XPoint> points, ref List<byte> loadedFlags)
		{
			try
			{
				this.dataStream.Seek(offset, SeekOrigin.Begin);
				byte[] array = this.dataReader.ReadBytes(length);
				int pos = 0;
				int id = 0;
				while (pos < array.Length)
				{
					id = BitConverter.ToInt32(array, pos);
					if (loadedFlags[id] == 1)
					{
						pos += 24;
					}
					else
					{
						pos += 4;
						XPoint item = new XPoint();
						item.EntityID = id;
						item.Coord.X = BitConverter.ToDouble(array, pos);
						pos += 8;
						item.Coord.Y = BitConverter.ToDouble(array, pos);
						pos += 8;
						item.Coord.H = BitConverter.ToSingle(array, pos);
						pos += 4;
						points.Add(item);
					}
				}
			}
			catch
			{
			}
		}
        /// <summary>
        /// Starts an UpdateWorker over the given shapes on screenCutThread, which LoadViewport
        /// aborts when cancelScreenCut is set; nothing starts when shapes is null.
        /// </summary>
        private void StartUpdateWorker(EdgeBox box, IList shapes)
		{
			VectorLayer.UpdateWorker worker = new VectorLayer.UpdateWorker();
            worker.box = box;
			worker.shapes = shapes;
			worker.layer = this;
			if (worker.shapes == null)
			{
				return;
			}
			screenCutThread = new Thread(new ThreadStart(worker.Run));
			screenCutThread.Start();
		}
	}
}
