/*
 * Holds one vector layer of points, polylines or polygons, stored either read-only in a .vecf
 * coordinate file or read-write in a .vdb file, with an attribute table kept beside it under the
 * .prop suffix. CreateFile or OpenFile sets the paths, field lists and layer type, and most later
 * calls branch on that type to choose the read-only or the read-write path. Edits to a read-write
 * layer are marked by a flag byte in the index stream and held in bufferedChanges, which is kept
 * sorted by entity id; the lookup helpers search it and GetEntityMBR checks it before reading the
 * disk. Drawing calls GetCoord for the view, then ResetGetExitEnityCoord, then repeated
 * GetNextEntity calls that share one cursor until they return null.
 */
namespace ZenroLor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.SQLite;
    using System.Drawing;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using PartIndexing;
    using Geometry.Edges;
    using Records;
    using Storage;

    /// <summary>
    /// 矢量图层，支持只读和读写，可以相互转换
    /// </summary>
    public partial class VectorLayer
    {
        private const int BoundSlotCount = 5;
        private CoordFileType myLayerType;
        private ShapeType shapeKind;
        /// <summary>
        /// Candidate extents for a read-only layer. LayerBound takes slot 0 as the overall extent,
        /// or the slot that boundHeader.Flags names, and falls back to slot 4 when the chosen box
        /// is empty.
        /// </summary>
        private List<EdgeBox> edgeBoxes;
        /// <summary>
        /// Coordinate data stream. IsFileOpened reports an open layer only while this stream exists
        /// and can be read.
        /// </summary>
        private FileStream dataStream;
        /// <summary>
        /// Index stream. For read-only layers, byte 100 holds the position of an offset table. For
        /// read-write layers it holds one fixed-size record per entity, and each record starts with
        /// a flag byte: 0 means deleted, 2 means modified with a buffered change, and GetEntityMBR
        /// rewrites it to 1 when no change is buffered.
        /// </summary>
        private FileStream indexStream;
        private FileStream attributeStream;
        private BinaryReader dataReader;
        private BinaryReader indexReader;
        private BinaryReader attributeReader;
        private BinaryWriter dataWriter;
        private BinaryWriter indexWriter;
        private BinaryWriter attributeWriter;
        private List<string> fieldNames;
        private List<FieldType> fieldTypes;
        private List<int> fieldLengths;
        /// <summary>
        /// Reported by EntitesCounts and zeroed by DeleteLayer. New ids are issued from
        /// entityCount2, not from this field, and AllEntityCounts adds deletedCount to
        /// entityCount2.
        /// </summary>
        private int entityCount;
        private int deletedCount;
        private SQLiteConnection dbConnection;
        private SQLiteCommand dbCommand;
        private DbTransaction sqlTransaction;
        private SQLiteDataReader dbReader;
        public bool bStartReadProperties;
        /// <summary>
        /// Line or area shapes loaded for the current view. Both GetNextEntity methods walk this
        /// list, and BufferUpdateCoord replaces or appends edited shapes in it. Point layers use
        /// pointEntities instead.
        /// </summary>
        private IList currentTiles;
        /// <summary>
        /// BufferUpdateCoord keeps this list and archivedShapes in step by replacing the shape that
        /// has the edited EntityID. Unlike currentTiles, a hit here does not count as the entity
        /// being already loaded. DeleteLayer clears both lists.
        /// </summary>
        private IList backupShapes;
        private IList archivedShapes;
        /// <summary>
        /// Width of the last view box, recorded by GetCoord and GetEntityIDsFromShowBox.
        /// </summary>
        private double lastShowWidth;
        private CoordConvertParams convertSettings;
        /// <summary>
        /// Index of the next shape to test in pointEntities or currentTiles, shared by both
        /// GetNextEntity methods. It is set back to 0 by ResetGetExitEnityCoord and whenever a walk
        /// reaches the end of its list.
        /// </summary>
        private int screenCutCursor;
        private double minimumLength;
        private double minimumArea;
        private byte readFlagByte;
        private byte writeFlagByte;
        private IList cachedTiles;
        private IList spareTiles;
        private Thread loadThread2;
        private double cellWidth;
        private double cellHeight;
        private List<List<int>[]> blockIndexLists;
        private List<List<uint>> cellAddresses;
        private int[] scratchIds;
        private PartIndexData boundHeader;
        private List<List<uint>> partOffsetLists;
        private List<byte[]> rawBlocks;
        private List<byte>[] flagBlocks;
        private bool isBusy;
        private bool isExporting;
        private bool inTransaction;
        private uint dataOffset;
        private Thread screenCutThread;
        private Thread loadThread;
        private Thread scanThread;
        private bool isThumbReady;
        private bool isCutEnabled;
        private bool cancelScreenCut;
        /// <summary>
        /// Spatial index of a read-write layer. It finds the ids inside a view, finds the data
        /// offset of an entity whose index record holds no offset, and collects records for the
        /// thumbnail.
        /// </summary>
        private SpatialIndexFile shapeIndex;
        /// <summary>
        /// Points loaded for the current view of a point layer. OpenFile creates it empty only for
        /// point layers, and BufferUpdateCoord replaces or appends edited points in it.
        /// </summary>
        private List<XPoint> pointEntities;
        public bool bImportFile;

        /// <summary>
        /// 当前文件是否已经打开
        /// </summary>
        public bool IsFileOpened
        {
            get
            {
                if (dataStream == null || !dataStream.CanRead)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// 返回文件存放目录
        /// </summary>
        public string FilePath
        {
            get
            {
                // basePath is the folder plus the name without extension, so this returns the
                // layer's folder. For example, C:\data\roads.vdb gives basePath C:\data\roads, and
                // this returns C:\data.
                return Path.GetDirectoryName(basePath);
            }
        }

        /// <summary>
        /// 文件全名含路径
        /// </summary>
        public string FileFullPath
        {
            get
            {
                return fullFilePath;
            }//文件全名含路径
        }

        /// <summary>
        /// 是否修改了
        /// </summary>
        public bool IsChanged
        {
            get { return dirtyFlag; }
            set { dirtyFlag = value; }
        }

        /// <summary>
        /// 字段属性类型
        /// </summary>
        public List<FieldType> FieldTypes
        {
            get { return fieldTypes; }
            set { fieldTypes = value; }
        }

        /// <summary>
        /// 字段长度值与类型对应
        /// </summary>
        public List<int> FieldLens
        {
            get { return fieldLengths; }
            set { fieldLengths = value; }
        }

        public bool Editable
        {
            get { return isEditable; }
            set { isEditable = value; }
        }

        /// <summary>
        /// 是否可见，本来属性，放这里了
        /// </summary>
        public bool Visiable
        {
            get { return isVisible; }
            set { isVisible = value; }
        }

        /// <summary>
        /// 选中的实体的索引，只对框选和点选有效
        /// </summary>
        public int SelectedID
        {
            get { return lastEntityId; }
            set { lastEntityId = value; }
        }

        /// <summary>
        /// 坐标转换参数
        /// </summary>
        public CoordConvertParams ConvertParams
        {
            get { return convertSettings; }
            set { convertSettings = value; }
        }

        /// <summary>
        /// 字段名称
        /// </summary>
        public List<string> FieldName
        {
            get
            {
                // The list is created on first read, so this getter does not return null even
                // before a file is created or opened.
                if (fieldNames == null)
                    fieldNames = new List<string>();
                return fieldNames;
            }
            set
            {
                fieldNames = value;
            }
        }

        /// <summary>
        /// 数据块的大小
        /// </summary>
        public uint BufferLen
        {
            get { return bufferLength; }
            set { bufferLength = value; }
        }

        /// <summary>
        /// 当前矢量图层类型
        /// </summary>
        public CoordFileType LayerType
        {
            get { return myLayerType; }
            set { myLayerType = value; }
        }

        /// <summary>
        /// 返回当前图层实体总数
        /// </summary>
        public int EntitesCounts
        {
            get { return entityCount; }
        }

        /// <summary>
        /// 总数(包括有效的和删除的)
        /// </summary>
        public int AllEntityCounts
        {
            get
            {
                // Adds deletedCount to entityCount2, the counter that BufferAddCoord issues ids
                // from, rather than to entityCount.
                return entityCount2 + deletedCount;
            }
        }

        /// <summary>
        /// 返回已删除的实体数
        /// </summary>
        public int DelectedCounts
        {
            get { return deletedCount; }
        }

        /// <summary>
        /// 当前矢量图层的类型
        /// </summary>
        public ShapeType ShapeType
        {
            get { return shapeKind; }
            set { shapeKind = value; }
        }

        /// <summary>
        /// 返回图层名称
        /// </summary>
        public string LayerName
        {
            get { return baseFileName; }
            set { baseFileName = value; }
        }

        /// <summary>
        /// 返回当前图层的范围
        /// </summary>
        public EdgeBox LayerBound
        {
            get
            {
                // Only read-only layers recompute the extent. A read-write layer returns cachedBox
                // as it was last stored, and DeleteLayer resets it to a default box.
                if (myLayerType == CoordFileType.ReadOnly)
                {

                    cachedBox = edgeBoxes[0];//总体范围
                    // A Flags value of 255 keeps slot 0. Any other value is used directly as a
                    // slot index.
                    if (boundHeader.Flags != 255)
                        cachedBox = edgeBoxes[(int)boundHeader.Flags];
                    if (cachedBox.IsEmpty())
                        cachedBox = edgeBoxes[4];
                    return cachedBox;
                }
                else
                    return cachedBox;
            }
        }

        /// <summary>
        /// 重置取下一个就第一个（因为限制不可以做成属性）
        /// </summary>
        public void ResetGetExitEnityCoord()
        {
            // Call this before the first GetNextEntity call of a drawing pass so that the walk
            // starts at the first loaded shape.
            screenCutCursor = 0;
        }

        /// <summary>
        /// 新创建一个矢量地图
        /// </summary>
        /// <param name="savePath"></param>
        /// <param name="shapType"></param>
        /// <param name="layerType"></param>
        /// <param name="fileBox"></param>
        /// <param name="liFieldName"></param>
        /// <param name="liFieldType"></param>
        /// <param name="liFieldLen"></param>
        public void CreateFile(string savePath, ShapeType shapType, CoordFileType layerType, EdgeBox fileBox, List<string> liFieldName, List<FieldType> liFieldType, List<int> liFieldLen)
        {
            fullFilePath = savePath;
            myLayerType = layerType;
            // For example, C:\data\roads.vecf gives baseFileName roads and basePath C:\data\roads.
            // The attribute table is created at basePath plus .prop.
            baseFileName = Path.GetFileNameWithoutExtension(savePath);
            basePath = Path.GetDirectoryName(savePath) + @"\" + baseFileName;

            fieldNames = liFieldName;
            fieldTypes = liFieldType;
            fieldLengths = liFieldLen;

            shapeKind = shapType;

            lastEntityId2 = -1;
            // When no name list is given, all three field lists start empty, so the attribute
            // table has no columns. Any types or lengths passed alongside a null name list are
            // dropped.
            if (fieldNames == null)
            {
                fieldNames = new List<string>();
                fieldTypes = new List<FieldType>();
                fieldLengths = new List<int>();
            }
            // The attribute table is created before the coordinate files, using whatever field
            // lists were settled above.
            CreateTable(basePath + ".prop", fieldNames, fieldTypes, fieldLengths);

            // The layer type picks which set of files to create. The Flush calls below need the
            // streams that one of these two branches opens.
            if (layerType == CoordFileType.ReadOnly)
                CreateDataFiles(savePath, shapType, fileBox);
            else if (layerType == CoordFileType.ReadWrite)
                CreateLayerFiles(savePath, shapType);

            dataStream.Flush();
            indexStream.Flush();
            // GetCoord, GetEntityIDsFromShowBox and GetEntityMBR all check this flag before doing
            // anything.
            isOpened = true;
        }

        /// <summary>
        /// 重新打开
        /// </summary>
        public void ReloadLayer()
        {
            // Opens the same path again, so the layer type is decided once more from the file
            // extension.
            OpenFile(fullFilePath);
        }

        /// <summary>
        /// 删掉该图层数据，重新创建
        /// </summary>
        public void DeleteLayer()
        {
            // Closes the files first so they can be recreated at the same path. The new layer
            // keeps the shape kind, layer type and fields but starts with a default extent.
            Close();
            CreateFile(fullFilePath, shapeKind, myLayerType, default(EdgeBox), fieldNames, fieldTypes, fieldLengths);
            // All three counters and the cached bound are cleared after the files are recreated,
            // so no count or extent from the old data remains; the state lists are cleared as
            // well.
            entityCount2 = entityCount = deletedCount = 0;
            cachedBox = default(EdgeBox);

            if (entityStates != null)
                entityStates.Clear();
            if (deletedFlags != null)
                deletedFlags.Clear();

            if (currentTiles != null)
                currentTiles.Clear();
            if (backupShapes != null)
                backupShapes.Clear();
            if (archivedShapes != null)
                archivedShapes.Clear();
        }

        /// <summary>
        /// 添加实体数据，从数据库只读等，该方法不考虑实体ID
        /// </summary>
        /// <param name="entityCoord"></param>
        /// <param name="gpsInfos"></param>
        /// <param name="properties"></param>
        /// <param name="area"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public int AddEntityByUnknowShape(object entityCoord, object gpsInfos, List<string> properties, double area, double length)
        {
            // entityCoord is cast to the shape class that matches the layer's shape kind. Missing
            // GPS data is replaced by a default XGPSInfo for points and by an empty list for lines
            // and areas.
            if (shapeKind == ShapeType.Point)
            {
                XPoint p = (XPoint)entityCoord;
                if (gpsInfos != null)
                    AddEntity(p, (XGPSInfo)gpsInfos, properties);
                else
                    AddEntity(p, default(XGPSInfo), properties);
                return p.EntityID;
            }
            else if (shapeKind == ShapeType.PolyLine)
            {
                XLine p = (XLine)entityCoord;
                if (gpsInfos != null)
                    AddEntity(p, (List<XGPSInfo>)gpsInfos, properties, length);
                else
                    AddEntity(p, new List<XGPSInfo>(), properties, length);

                return p.EntityID;
            }
            else if (shapeKind == ShapeType.Polygon)
            {
                XArea p = (XArea)entityCoord;
                if (gpsInfos != null)
                    AddEntity(p, (List<XGPSInfo>)gpsInfos, properties, area, length);
                else
                    AddEntity(p, new List<XGPSInfo>(), properties, area, length);
                return p.EntityID;
            }
            // -1 is returned when the shape kind is not point, polyline or polygon.
            return -1;
        }

        /// <summary>
        /// 更新实体坐标数据
        /// </summary>
        /// <param name="entityCoord"></param>
        /// <param name="gpsInfos"></param>
        /// <param name="area"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public bool UpdateEntityCoord(object entityCoord, object gpsInfos, double area, double length)
        {
            // Any exception raised in here, such as a failed cast, an id at or above entityCount2,
            // or a failure in the typed overload, becomes a false result.
            try
            {
                if (shapeKind == ShapeType.Point)
                {
                    XPoint p = (XPoint)entityCoord;
                    // Ids are checked against entityCount2, which also counts entities added
                    // through the buffer.
                    if (p.EntityID >= entityCount2)
                        throw new Exception("当前实体ID不存在");
                    if (gpsInfos != null)
                        UpdateEntityCoord(ref p, (XGPSInfo)gpsInfos);
                    else
                        UpdateEntityCoord(ref p, default(XGPSInfo));
                }
                else if (shapeKind == ShapeType.PolyLine)
                {
                    XLine p = (XLine)entityCoord;
                    if (p.EntityID >= entityCount2)
                        throw new Exception("当前实体ID不存在");
                    if (gpsInfos != null)
                        UpdateEntityCoord(ref p, (List<XGPSInfo>)gpsInfos, length);
                    else
                        UpdateEntityCoord(ref p, null, length);
                }
                else if (shapeKind == ShapeType.Polygon)
                {
                    XArea p = (XArea)entityCoord;
                    if (p.EntityID >= entityCount2)
                        throw new Exception("当前实体ID不存在");
                    if (gpsInfos != null)
                        UpdateEntityCoord(ref p, (List<XGPSInfo>)gpsInfos, area, length);
                    else
                        UpdateEntityCoord(ref p, null, area, length);
                }

            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 打开一个已经存在的图层
        /// </summary>
        /// <param name="savePath"></param>
        public void OpenFile(string savePath)
        {
            fullFilePath = savePath;
            baseFileName = Path.GetFileNameWithoutExtension(savePath);
            basePath = Path.GetDirectoryName(savePath) + @"\" + baseFileName;
            // The field lists are replaced with new empty lists so that nothing from a previously
            // opened layer carries over.
            fieldNames = new List<string>();
            fieldTypes = new List<FieldType>();
            fieldLengths = new List<int>();

            try
            {
                // The extension is compared in lower case. .vecf opens the layer read-only and
                // .vdb opens it read-write. With any other extension neither branch runs, but
                // CheckTableHeader is still called.
                string _strExt = Path.GetExtension(savePath).ToLower();
                if (_strExt == ".vecf")
                {
                    myLayerType = CoordFileType.ReadOnly;
                    OpenLayer(savePath);
                }
                else if (_strExt == ".vdb")
                {
                    myLayerType = CoordFileType.ReadWrite;
                    OpenLayer2(savePath);
                }

                CheckTableHeader();
            }
            catch (Exception wh)
            {
                // On failure the layer is marked closed and the exception is passed on to the
                // caller.
                isOpened = false;
                throw wh;
            }
            isOpened = true;

            // A point layer gets an empty point list. Other layers get a new shape list from
            // NewMyType, which BufferUpdateCoord and the GetNextEntity methods work on.
            if (shapeKind == ShapeType.Point)
            {
                pointEntities = new List<XPoint>();
            }
            else
            {
                currentTiles = NewMyType();
            }
        }

        /// <summary>
        /// 获取原始坐标数据进行绘制
        /// </summary>
        /// <param name="showBox"></param>
        /// <param name="screenBox"></param>
        public void GetCoord(EdgeBox showBox, Rectangle screenBox)
        {
            // Does nothing until CreateFile or OpenFile has succeeded.
            if (!isOpened)
                return;
            lastShowWidth = showBox.Width;

            // A read-only layer loads the view through RefreshView and a read-write layer through
            // LoadViewport. Any other type loads nothing.
            if (myLayerType == CoordFileType.ReadOnly)
            {
                RefreshView(showBox, screenBox);
            }
            else if (myLayerType == CoordFileType.ReadWrite)
            {
                LoadViewport(showBox, screenBox);
            }
        }

        /// <summary>
        /// 返回可视窗口范围内的实体ID。函数会判定取哪种索引树
        /// </summary>
        /// <param name="showBox"></param>
        /// <returns></returns>
        public List<int> GetEntityIDsFromShowBox(EdgeBox showBox)
        {
            if (!isOpened)
                return null;
            lastShowWidth = showBox.Width;
            // Only read-write layers answer this query. Read-only or closed layers give null, not
            // an empty list.
            if (myLayerType == CoordFileType.ReadWrite)
                return shapeIndex.FindIds(showBox, shapeKind);

            return null;
        }

        /// <summary>
        /// 返回实体的外边框范围
        /// </summary>
        /// <param name="entityID"></param>
        /// <returns></returns>
        public EdgeBox GetEntityMBR(int entityID)
        {
            // Ids above entityCount2, or a layer that is not open, give an empty box.
            if (!isOpened || entityID > entityCount2)
                return new EdgeBox();
            EdgeBox b = new EdgeBox();
            if (myLayerType == CoordFileType.ReadOnly)
            {
                // A read-only lookup takes two steps. The UInt32 at byte 100 gives the start of a
                // table of 4-byte offsets, and entry entityID of that table is where the entity
                // starts in the data file. For example, a table at 400 and entity 3 reads the
                // offset at byte 412.
                indexStream.Seek(100, SeekOrigin.Begin);//跳转到偏移量索引区
                uint offestOffest = indexReader.ReadUInt32();
                indexStream.Seek(offestOffest + entityID * 4, SeekOrigin.Begin);//到偏移量区
                uint offsetvalue = indexReader.ReadUInt32();//偏移量的值
                // Line and area records start with their length and id (8 bytes), then the MBR as
                // four doubles; point records start with the id (4 bytes), then X and Y.
                dataStream.Seek(offsetvalue + (shapeKind != ShapeType.Point ? 8 : 4), SeekOrigin.Begin);//跳转到实体坐标区；
                if (shapeKind != ShapeType.Point)
                {
                    b.Xmin = dataReader.ReadDouble();
                    b.Ymin = dataReader.ReadDouble();
                    b.Xmax = dataReader.ReadDouble();
                    b.Ymax = dataReader.ReadDouble();
                }
                else
                {
                    double myX = dataReader.ReadDouble();
                    double myY = dataReader.ReadDouble();
                    // A point's box has zero size: min and max are both set to its coordinate.
                    b.Xmin = b.Xmax = myX; b.Ymin = b.Ymax = myY;
                }
            }

            if (myLayerType == CoordFileType.ReadWrite)
            {
                if (shapeKind == ShapeType.Point)
                {
                    // Point index records are 5 bytes, one flag byte and a UInt32 data offset,
                    // laid out starting 8 bytes in. For example, the flag of entity 10 is at
                    // 10*5+8 = 58.
                    indexStream.Seek(entityID * 5 + 8, SeekOrigin.Begin); // 02 移动到该实体 flag标志
                    byte _dByte = indexReader.ReadByte();
                    if (_dByte == 0)//已经被删除
                        return new EdgeBox();
                    else if (_dByte == 2)//修改过了
                    {
                        // If a change is buffered for this id, its bounds are returned. Otherwise
                        // the flag of 2 is out of date, so it is rewritten to 1 and the data
                        // stored on disk is read instead.
                        if (bufferedChanges == null || bufferedChanges.Count == 0 || FindEntityIndex(entityID) < 0)
                        {
                            // The position moves back one byte so the write replaces the flag just
                            // read. The stream then ends up past the flag again, ready to read the
                            // offset.
                            indexStream.Position -= 1;
                            indexWriter.Write((byte)1);
                        }
                        else
                            return GetEntityBoundById(entityID);
                    }
                    long offsetValue = indexReader.ReadUInt32();// 03 读取偏移量
                    // When the record holds no offset, the spatial index is asked for it. If that
                    // also gives zero or less, the result is an empty box.
                    if (offsetValue <= 0)//偏移量为0，表示是新增加的实体
                    {
                        offsetValue = shapeIndex.FindOffset(entityID, dataReader);

                        if (offsetValue <= 0)
                            return new EdgeBox();
                    }

                    // Skips 4 bytes at the entity's data offset, as the read-only branch does, to
                    // reach X and then Y.
                    dataStream.Seek(offsetValue + 4, SeekOrigin.Begin);//跳转到实体坐标区
                    XPoint _Pt = new XPoint();
                    _Pt.Coord.X = dataReader.ReadDouble();
                    _Pt.Coord.Y = dataReader.ReadDouble();
                    b = new EdgeBox(_Pt.Coord.X, _Pt.Coord.Y, _Pt.Coord.X, _Pt.Coord.Y);
                    return b;
                }
                else if (shapeKind == ShapeType.PolyLine || shapeKind == ShapeType.Polygon)
                {
                    // Line and area index records are 53 bytes, laid out starting 8 bytes in. For
                    // example, the flag of entity 2 is at 2*53+8 = 114. The MBR is read from this
                    // index record rather than from the data file.
                    indexStream.Seek(entityID * 53 + 8, SeekOrigin.Begin); // 02 移动到该实体 flag标志
                    byte _dByte = indexReader.ReadByte();
                    if (_dByte == 0)//已经被删除
                        return new EdgeBox();
                    else if (_dByte == 2)//修改过了
                    {
                        if (bufferedChanges == null || bufferedChanges.Count == 0 || FindEntityIndex(entityID) < 0)
                        {
                            indexStream.Position -= 1;
                            indexWriter.Write((byte)1);
                        }
                        else
                            return GetEntityBoundById(entityID);
                    }
                    // Skips 12 bytes past the flag to reach the four MBR doubles, stored in the
                    // order Xmin, Ymin, Xmax, Ymax.
                    indexStream.Position += 4 * 3;//方便读坐标             
                    b.Xmin = indexReader.ReadDouble();
                    b.Ymin = indexReader.ReadDouble();
                    b.Xmax = indexReader.ReadDouble();
                    b.Ymax = indexReader.ReadDouble();
                }
            }


            // A layer type other than ReadOnly or ReadWrite, or a shape kind other than the three,
            // returns the default box.
            return b;

        }

        /// <summary>
        /// 缓冲内存中添加新坐标数据,只能添加新数据
        /// </summary>
        /// <param name="newEntityCoord">实体坐标数据</param>
        /// <param name="properties"></param>
        /// <param name="area"></param>
        /// <param name="length"></param>
        public void BufferAddCoord(object newEntityCoord, List<string> properties, double area, double length)
        {
            // Ids are issued in sequence from entityCount2, which is clamped to start at 0. The
            // first buffered shape of an empty layer gets id 0 and the next gets 1.
            if (entityCount2 < 0)
                entityCount2 = 0;
            if (shapeKind == ShapeType.Polygon)
            {//添加ID号
                XArea newarea = (XArea)newEntityCoord;
                newarea.EntityID = entityCount2;
                entityCount2++;
            }
            else if (shapeKind == ShapeType.PolyLine)
            {
                XLine newline = (XLine)newEntityCoord;
                newline.EntityID = entityCount2;
                entityCount2++;
            }
            else if (shapeKind == ShapeType.Point)
            {
                XPoint newpoint = (XPoint)newEntityCoord;
                newpoint.EntityID = entityCount2;
                entityCount2++;
            }
            // A shape of any other kind is still appended, but it gets no id and the counter does
            // not change.
            newEntityBuffer.Add(newEntityCoord);
        }

        /// <summary>
        /// 缓冲内存中修改坐标数据
        /// </summary>
        /// <param name="newEntityCoord"></param>
        /// <param name="entityID"></param>
        /// <param name="area"></param>
        /// <param name="length"></param>
        public void BufferUpdateCoord(object newEntityCoord, int entityID, double area, double length)
        {
            // The index flag is set to 2 first, using the same record strides as GetEntityMBR.
            // Later bound lookups for this id then go to bufferedChanges instead of the disk.
            if (shapeKind == ShapeType.Polygon || shapeKind == ShapeType.PolyLine)
            {
                indexStream.Seek(entityID * 53 + 8, SeekOrigin.Begin); // 02 移动到该实体 flag标志
                indexWriter.Write((byte)2); // 表示已经修改过数据了
            }
            else
            {
                indexStream.Seek(entityID * 5 + 8, SeekOrigin.Begin); // 02 移动到该实体 flag标志
                indexWriter.Write((byte)2); // 表示已经修改过数据了
            }
            // The pending change holds the new shape in SyncRoot, the entity id in Index, and the
            // area and length in Width and Height. Bounds is set below from the shape's MBR, or
            // from the point itself.
            EdgeBoxState tmp = new EdgeBoxState();
            tmp.SyncRoot = newEntityCoord;
            tmp.Index = entityID;
            tmp.Width = area;
            tmp.Height = length;

            bool oldEntityInMemery = false;//原始实体是否在缓冲里面

            // For each loaded list, the first shape with a matching EntityID is replaced. Only a
            // hit in currentTiles marks the entity as already in memory.
            if (shapeKind == ShapeType.Polygon)
            {
                tmp.Bounds = ((XArea)newEntityCoord).MBR;//更新一下框

                if (currentTiles != null)
                    for (int i = 0; i < currentTiles.Count; i++)
                        if (((XArea)currentTiles[i]).EntityID == entityID)
                        {
                            currentTiles[i] = newEntityCoord;
                            oldEntityInMemery = true;
                            break;
                        }
                if (backupShapes != null)
                    for (int i = 0; i < backupShapes.Count; i++)
                        if (((XArea)backupShapes[i]).EntityID == entityID)
                        {
                            backupShapes[i] = newEntityCoord;
                            break;
                        }
                if (archivedShapes != null)
                    for (int i = 0; i < archivedShapes.Count; i++)
                        if (((XArea)archivedShapes[i]).EntityID == entityID)
                        {
                            archivedShapes[i] = newEntityCoord;
                            break;
                        }
            }
            if (shapeKind == ShapeType.PolyLine)
            {

                tmp.Bounds = ((XLine)newEntityCoord).MBR;//更新一下框
                if (currentTiles != null)
                    for (int i = 0; i < currentTiles.Count; i++)
                        if (((XLine)currentTiles[i]).EntityID == entityID)
                        {
                            currentTiles[i] = newEntityCoord;
                            oldEntityInMemery = true;
                            break;
                        }
                if (backupShapes != null)
                    for (int i = 0; i < backupShapes.Count; i++)
                        if (((XLine)backupShapes[i]).EntityID == entityID)
                        {
                            backupShapes[i] = newEntityCoord;
                            break;
                        }
                if (archivedShapes != null)
                    for (int i = 0; i < archivedShapes.Count; i++)
                        if (((XLine)archivedShapes[i]).EntityID == entityID)
                        {
                            archivedShapes[i] = newEntityCoord;
                            break;
                        }
            }
            // A point's bounds have zero size, and a hit in pointEntities marks the point as
            // already in memory.
            if (shapeKind == ShapeType.Point)
            {
                XCoord coord = ((XPoint)newEntityCoord).Coord;
                tmp.Bounds = new EdgeBox(coord.X, coord.Y, coord.X, coord.Y);
                if (pointEntities != null)//更新排序之后的数组
                    for (int i = 0; i < pointEntities.Count; i++)
                        if (pointEntities[i].EntityID == entityID)
                        {
                            pointEntities[i] = (XPoint)newEntityCoord;
                            oldEntityInMemery = true;
                            break;
                        }
            }
            // An entity that was not loaded is appended to pointEntities for point layers and to
            // currentTiles otherwise.
            if (!oldEntityInMemery)//以前数据不在内存里面，则添加到当前实体列表
            {
                if (shapeKind == ShapeType.Point)
                    pointEntities.Add((XPoint)newEntityCoord);
                else
                    currentTiles.Add(newEntityCoord);
            }

            // bufferedChanges is kept in ascending id order with one entry per id. The cases below
            // handle an empty list, a single entry, and ids before the first or after the last
            // entry. A binary search handles everything else.
            if (bufferedChanges == null || bufferedChanges.Count == 0)
            {
                bufferedChanges.Add(tmp);
                return;
            }
            // With one entry, an equal id replaces it, a larger id goes after it, and a smaller id
            // goes before it.
            if (bufferedChanges.Count == 1)
            {
                if (bufferedChanges[0].Index == entityID)
                    bufferedChanges[0] = tmp;
                else if (bufferedChanges[0].Index < entityID)
                    bufferedChanges.Add(tmp);
                else
                    bufferedChanges.Insert(0, tmp);
                return;
            }
            if (bufferedChanges[0].Index > entityID)
            {
                bufferedChanges.Insert(0, tmp);
                return;
            }
            if (bufferedChanges[bufferedChanges.Count - 1].Index < entityID)
            {
                bufferedChanges.Add(tmp);
                return;
            }
            // Each round tests both ends and the middle for an equal id to replace. Otherwise the
            // range narrows until lstart meets end, and the change is inserted at middle. For
            // example, with ids [2,5,9] and id 7: the middle is 5, and 7>5 so lstart becomes 2 and
            // middle becomes 2. The loop ends and 7 is inserted at 2, giving [2,5,7,9].
            int end = bufferedChanges.Count - 1;
            int lstart = 0;
            int middle = (lstart + end) / 2;
            while (lstart < end)
            {
                if (entityID == bufferedChanges[lstart].Index)
                {
                    bufferedChanges[lstart] = tmp;
                    return;
                }
                else if (entityID == bufferedChanges[end].Index)
                {
                    bufferedChanges[end] = tmp;
                    return;
                }
                else if (entityID == bufferedChanges[middle].Index)
                {
                    bufferedChanges[middle] = tmp;
                    return;
                }

                if (entityID > bufferedChanges[middle].Index)
                    lstart = middle + 1;
                else
                    end = middle;
                middle = (lstart + end) / 2;
            }
            bufferedChanges.Insert(middle, tmp);
        }



        /// <summary>
        /// 内部类型的数据传递
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        private object GetEntityObjectById(int i)
        {
            // Searches the sorted bufferedChanges for id i, testing both ends and then the middle
            // each round, and returns the buffered shape. It returns null for an empty list or an
            // id that is not buffered. For example, with ids [2,5,9] and i=9, the end is matched
            // in the first round.
            if (bufferedChanges.Count == 1 && bufferedChanges[0].Index == i)
            {
                return bufferedChanges[0].SyncRoot;
            }
            int end = bufferedChanges.Count - 1;
            int lstart = 0;
            int middle = 0;
            while (lstart < end)
            {
                if (i == bufferedChanges[lstart].Index)
                {
                    return bufferedChanges[lstart].SyncRoot;
                }
                else if (i == bufferedChanges[end].Index)
                {
                    return bufferedChanges[end].SyncRoot;
                }
                middle = (lstart + end) / 2;
                if (i == bufferedChanges[middle].Index)
                {
                    return bufferedChanges[middle].SyncRoot;
                }
                if (i > bufferedChanges[middle].Index)
                    lstart = middle + 1;
                else
                    end = middle;
            }
            return null;
        }
        /// <summary>
        /// 内部类型的数据传递
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        private EdgeBox GetEntityBoundById(int i)
        {
            // Uses the same search as GetEntityObjectById but returns the buffered bounds, or an
            // empty box when the id is not buffered. GetEntityMBR calls it for entities flagged as
            // modified.
            if (bufferedChanges.Count == 1 && bufferedChanges[0].Index == i)
            {
                return bufferedChanges[0].Bounds;
            }

            int end = bufferedChanges.Count - 1;
            int lstart = 0;
            int middle = 0;
            while (lstart < end)
            {
                if (i == bufferedChanges[lstart].Index)
                {
                    return bufferedChanges[lstart].Bounds;
                }
                else if (i == bufferedChanges[end].Index)
                {
                    return bufferedChanges[end].Bounds;
                }
                middle = (lstart + end) / 2;
                if (i == bufferedChanges[middle].Index)
                {
                    return bufferedChanges[middle].Bounds;
                }
                if (i > bufferedChanges[middle].Index)
                    lstart = middle + 1;
                else
                    end = middle;
            }
            return new EdgeBox();
        }

        /// <summary>
        /// Takes a position in bufferedChanges, not an entity id. Positions outside the list give
        /// null.
        /// </summary>
        private object GetEntityByIndex(int i)
        {
            if (i < 0 || i > bufferedChanges.Count - 1)
            {
                return null;
            }
            return bufferedChanges[i].SyncRoot;
        }
        /// <summary>
        /// 内部类型的数据传递
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        private int FindEntityIndex(int i)
        {
            // Returns the position of id i in bufferedChanges. It returns -1 for an empty list or
            // for an id below the first or above the last entry. GetEntityMBR treats -1 as a sign
            // that the modified flag is out of date.
            if (bufferedChanges == null || bufferedChanges.Count == 0)
                return -1;

            if (bufferedChanges.Count == 1 && bufferedChanges[0].Index == i)
                return 0;

            int end = bufferedChanges.Count - 1;
            int lstart = 0;
            int middle = 0;
            if (i < bufferedChanges[0].Index)
                return -1;
            if (i > bufferedChanges[end].Index)
                return -1;

            while (lstart < end)
            {
                if (i == bufferedChanges[lstart].Index)
                {
                    return lstart;
                }
                else if (i == bufferedChanges[end].Index)
                {
                    return end;
                }
                middle = (lstart + end) / 2;
                if (i == bufferedChanges[middle].Index)
                {
                    return middle;
                }
                if (i > bufferedChanges[middle].Index)
                    lstart = middle + 1;
                else
                    end = middle;
            }
            return -1;
        }

        /// <summary>
        /// 返回缩略图的坐标数据
        /// </summary>
        /// <param name="screenRect">点的坐标都是经过屏幕转换后的，</param>
        /// <returns></returns>
        public System.Collections.IList GetThumbCoord(Rectangle screenRect)
        {
            // One unchecked, undrawn state is made for each id below entityCount2, and the list is
            // passed by ref to CollectRecords with cachedBox as the search box.
            List<EntityState> t = new List<EntityState>(entityCount2);
            for (int i = 0; i < entityCount2; i++)
            {
                EntityState state = new EntityState();
                state.IsChecked = false;
                state.IsDrawn = false;
                t.Add(state);
            }

            List<ShapeRecord> gp = shapeIndex.CollectRecords(cachedBox, ref t);
            IList li = NewMyType();

            // Each collected record is passed, together with cachedBox and the screen rectangle,
            // to AddGeneralizedShape, which adds to li.
            foreach (ShapeRecord exbT in gp)
            {
                AddGeneralizedShape(exbT, cachedBox, screenRect, ref li);
            }

            // The per-id states are only needed during collection, so they are cleared before the
            // list is returned.
            t.Clear();
            return li;
        }

        /// <summary>
        /// 获取下一个实体的坐标，当checkBox被清空或获得的实体为null则返回null，重置需要调用ResetGetExitEnityCoord()
        /// <param name="showBox"> 是要检查的外边框）</param>
        /// </summary>
        public object GetNextEntityByScreenCut(EdgeBox showBox)
        {
            // If a cancel has been requested, the screen-cut thread is aborted and the request is
            // cleared before the walk starts.
            if (cancelScreenCut == true)
            {
                screenCutThread.Abort();
                cancelScreenCut = false;
            }
            // Points are returned when showBox contains them. Lines and areas qualify when their
            // MBR is not beyond lastBox, and they are then clipped to showBox by ClipLine or
            // ClipArea.
            if (shapeKind == ShapeType.Point)
            {
                if (screenCutCursor < pointEntities.Count)
                {
                    // The do-while moves the shared cursor past every shape it tests, so the next
                    // call continues after the shape just returned.
                    do
                    {
                        XPoint np = pointEntities[screenCutCursor++];
                        if (showBox.IsInBox(np.Coord))
                            return np;
                    }
                    while (screenCutCursor != pointEntities.Count);
                }
            }
            else if (shapeKind == ShapeType.PolyLine)
            {
                if (screenCutCursor < currentTiles.Count)
                {
                    do
                    {
                        XLine aa = (XLine)currentTiles[screenCutCursor++];
                        if (!lastBox.IsBeyond(aa.MBR))
                            return ClipLine(aa, showBox);
                    }
                    while (screenCutCursor != currentTiles.Count);
                }
            }
            else if (shapeKind == ShapeType.Polygon)
            {
                if (screenCutCursor < currentTiles.Count)
                {
                    do
                    {
                        XArea aa = (XArea)currentTiles[screenCutCursor++];
                        if (!lastBox.IsBeyond(aa.MBR))
                            return ClipArea(aa, showBox);
                    }
                    while (screenCutCursor != currentTiles.Count);
                }
            }
            // Reaching the end of the list resets the cursor and returns null, which ends the
            // pass. The next call starts again from the first shape.
            screenCutCursor = 0;
            return null;
        }

        /// <summary>
        /// 获取下一个实体的坐标，当checkBox被清空或获得的实体为null则返回null，重置需要调用ResetGetExitEnityCoord()
        /// <param name="showBox"> 是要检查的外边框）</param>
        /// </summary>
        public object GetNextEntityByNoScreenCut(EdgeBox showBox)
        {
            // A pending cancel stops the screen-cut thread here too before the walk.
            if (cancelScreenCut == true)
            {
                screenCutThread.Abort();
                cancelScreenCut = false;
            }
            // The loop bound is pointEntities.Count for point layers and currentTiles.Count
            // otherwise.
            if (screenCutCursor < (shapeKind == ShapeType.Point ? pointEntities.Count : currentTiles.Count))
            {
                // Unlike the screen-cut variant, points are tested against lastBox instead of
                // showBox, and lines and areas are returned unclipped.
                if (shapeKind == ShapeType.Point)
                {
                    do
                    {
                        XPoint np = pointEntities[screenCutCursor++];
                        if (lastBox.IsInBox(np.Coord))
                        {
                            return np;
                        }
                    }
                    while (screenCutCursor != pointEntities.Count);
                }
                else if (shapeKind == ShapeType.PolyLine)
                {
                    do
                    {
                        XLine aa = (XLine)currentTiles[screenCutCursor++];
                        if (!lastBox.IsBeyond(aa.MBR))
                            return aa;
                    }
                    while (screenCutCursor != currentTiles.Count);
                }
                else if (shapeKind == ShapeType.Polygon)
                {
                    do
                    {
                        XArea aa = (XArea)currentTiles[screenCutCursor++];
                        if (!lastBox.IsBeyond(aa.MBR))
                            return aa;
                    }
                    while (screenCutCursor != currentTiles.Count);
                }
            }
            // When a pass ends, the cursor is reset and StartUpdateWorker is given showBox and the
            // loaded list before null is returned: currentTiles for lines and areas, pointEntities
            // for points.
            screenCutCursor = 0;

            if (shapeKind == ShapeType.Polygon || shapeKind == ShapeType.PolyLine)
                StartUpdateWorker(showBox, currentTiles);
            else
                StartUpdateWorker(showBox, pointEntities);

            return null;
        }


    }
}
