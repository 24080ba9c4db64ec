/*
 * Records one rover's GPS fixes to two binary files and draws its position, its recent track and a
 * replay of a chosen time span on a GDI+ surface. AddGPSCoord drops fixes that are out of order or
 * unchanged and appends an accepted fix to the coordinate file as a variable-length record. It
 * then updates a year/month/day/hour index tree whose nodes hold byte ranges of that file, and
 * rewrites the header with the record count and bounding box. The in-memory window liGPSCoords and
 * the parallel list m_liScreenPts feed ShowPath, ShowCurrent and SelectByLocation, so the two
 * lists must keep the same length and order. Open must run before records are added or read; Close
 * releases the files, and review mode swaps the window for the records of a time span and steps a
 * cursor through them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using ZenroLor;
using MyConvertion = QSurvey.MyConvertion;
using System.Drawing;

namespace QSurvey
{
    /// <summary>
    /// Keeps the open file streams, the cached index tree and the drawing state for one rover; both
    /// file names are built from the constructor's id, so each id gets its own pair of files.
    /// </summary>
    public class GISRoverGPS
    {
        /// <summary>
        /// Folder that holds both data files, built from CGbParas.rootPrjPath when the type is
        /// first used; Open creates it if it is missing and appends the rover id to form each file
        /// name.
        /// </summary>
        public static string GPSSavePath = CGbParas.rootPrjPath + "\\临时数据\\";
        /// <summary>
        /// Shared switch read by ShowPath: when false, live mode draws no track crosses and only
        /// the cursor from ShowCurrent appears.
        /// </summary>
        public static bool bNeedShowPath = true;
        /// <summary>
        /// Shared colour of the live-mode track crosses; ShowPath builds a new Pen from it on every
        /// call, so a change shows on the next redraw.
        /// </summary>
        public static Color cGPStrackColor = Color.Green;
        //系统控件的使用变量
        private FileStream coordFS;
        /// <summary>
        /// The reader and writer share coordFS and its single Position, so every read or write
        /// first places it explicitly with Seek, an assignment to Position, or RecordMBR's reset to
        /// 0.
        /// </summary>
        private BinaryReader coordBR;
        private BinaryWriter coordBW;
        /// <summary>
        /// Index file of fixed-size tagged entries: one tag byte (1 year, 2 month, 3 day, 4 hour),
        /// a time read back as Int16, a 32-bit start offset and a 32-bit byte length into the
        /// coordinate file.
        /// </summary>
        private FileStream IndexFS;
        private BinaryReader IndexBR;
        private BinaryWriter IndexBW;
        //显示参数变量设置
        private int m_RoverID;
        /// <summary>
        /// Calendar parts of the latest accepted fix; AddGPSCoord compares them with the Time of
        /// the current index nodes to decide whether a new year, month, day or hour node starts.
        /// </summary>
        private short m_Year, m_Month, m_Day, m_Hour;
        /// <summary>
        /// Number of records in the coordinate file. It is kept in the header and written as each
        /// new record's ID, and when it is zero the next record is treated as the first, which
        /// builds the index tree and stores the start time.
        /// </summary>
        private int m_AllCounts;
        #region 绘制移动站点变量设置

        //基本图标的绘制变量
        private static Point[] CursorArrow = { new Point(0, 0), new Point(6, 8), new Point(0, 15), new Point(17, 8), new Point(0, 0) };//指针图标
        /// <summary>
        /// Pivot for rotating CursorArrow in ShowCurrent; the rotated arrow is shifted so this
        /// pivot lands on m_CurrentPt. CursorArrow's first and last points are equal, so DrawLines
        /// outlines a closed shape.
        /// </summary>
        private static Point CursorArrowCenter = new Point(9, 8);//指针中心

        private Font m_Font = new Font("Arial", 9, FontStyle.Bold);
        /// <summary>
        /// Label drawn beside the cursor: the rover id followed by m_StateInfoStr, rebuilt wherever
        /// that suffix changes.
        /// </summary>
        private string m_ShowName = "";
        private SizeF textSize;
        /// <summary>
        /// Label box from the last ShowCurrent call; SelectByLocation hit-tests against it, so it
        /// follows the last drawn position, not the latest fix.
        /// </summary>
        private RectangleF m_CurrentPosRectF;
        private SolidBrush sbFont = new SolidBrush(Color.Gray);
        private SolidBrush sbWhite = new SolidBrush(Color.White);
        private StringFormat sf = new StringFormat();

        //用于查询的变量
        private float m_Azimuth;//点的方位角
        /// <summary>
        /// Fix shown for the rover: the latest accepted live fix or, during review, the record at
        /// the review cursor. ShowCurrent takes the arrow's Azimuth from it.
        /// </summary>
        private ZenroLor.XGPSCoord m_LastGPSCoord = new ZenroLor.XGPSCoord();
        /// <summary>
        /// Screen position of the cursor; while it is the empty Point (0,0), ShowCurrent and
        /// ShowReviewCurrent draw nothing.
        /// </summary>
        private Point m_CurrentPt = new Point();
        /// <summary>
        /// Scratch points in AddGPSCoord that hold the new fix's screen position before it is
        /// copied into m_CurrentPt and m_LastPt.
        /// </summary>
        private Point tmp_CurPt, tmp_OldPt;
        private Point m_LastPt = new Point();//显示节点时的坐标
        /// <summary>
        /// Screen positions kept parallel to liGPSCoords, index for index. SelectByLocation and the
        /// review cursor depend on that pairing, and ReCalculateScreenCoord rebuilds this list from
        /// liGPSCoords.
        /// </summary>
        private System.Collections.Generic.List<Point> m_liScreenPts = new System.Collections.Generic.List<Point>();//屏幕坐标

        /// <summary>
        /// Cursor outline and fill colours; SetState, ConnectState, ShowCurrent and AddGPSCoord
        /// change them to show connection state and fix quality.
        /// </summary>
        private Pen cursorPen = new Pen(Color.Black);
        private SolidBrush cursorSB = new SolidBrush(Color.LightGray);

        /// <summary>
        /// Suffix appended to the id in the label, such as the disconnected or initialising text;
        /// AddGPSCoord empties it once a fix is accepted.
        /// </summary>
        private string m_StateInfoStr = "";

        /// <summary>
        /// Last accepted world position. AddGPSCoord skips a fix whose X, Y and H all lie within
        /// 1e-09 of it, and uses it for the azimuth when the last and current screen points
        /// coincide.
        /// </summary>
        private ZenroLor.XCoord gpsLastCoord = new ZenroLor.XCoord();
        #endregion
        //公开的变量
        public ZenroLor.CoordConvertParams CParams = new ZenroLor.CoordConvertParams();
        public ZenroLor.EdgeBox ShowBox = new ZenroLor.EdgeBox();
        //数据存储变量设置
        private System.Collections.Generic.List<MyRecordGPSCoordInfo> liGPSCoords = new System.Collections.Generic.List<MyRecordGPSCoordInfo>();
        /// <summary>
        /// Index tree over the coordinate file: years hold months, months hold days and days hold
        /// hours. Each node stores the start offset and byte length of its records, so an hour
        /// node's range is a run of whole, consecutive records.
        /// </summary>
        private System.Collections.Generic.List<GPSYearIndex> liGPSYearIndex = new System.Collections.Generic.List<GPSYearIndex>(10);
        /// <summary>
        /// Newest node at each level. AddGPSCoord extends or closes these nodes, and ReadIndex
        /// leaves them on the last nodes read, so appending continues where the file ended.
        /// </summary>
        private GPSYearIndex m_YearIndex = new GPSYearIndex();
        private GPSMonthIndex m_MonthIndex = new GPSMonthIndex();
        private GPSDayIndex m_DayIndex = new GPSDayIndex();
        private GPSTimeIndex m_HourIndex = new GPSTimeIndex();
        /// <summary>
        /// Size of the live window: AddGPSCoord drops the oldest entry once the list has reached
        /// this count, and GetCountLastGpsInfo loads this many records on Open and when review
        /// ends.
        /// </summary>
        private int m_VisiableCounts = 100;//显示点的个数

        private DateTime m_ReceivedTime;
        /// <summary>
        /// The start time lives in the header at byte 44 as two ints (date, time). The end time is
        /// not stored on disk; Open takes it from the newest record and AddGPSCoord updates it in
        /// live mode.
        /// </summary>
        private DateTime m_StartTime;
        private DateTime m_EndTime;
        /// <summary>
        /// Bounding box of the stored X and Y values. The first record seeds it, GetLargeMBR widens
        /// it on every later add, and RecordMBR writes it to the header after each add.
        /// </summary>
        private ZenroLor.EdgeBox m_MBR = new ZenroLor.EdgeBox();
        //状态变量设置
        private Color colInitial = Color.LightGray, colRTD_WASS = Color.Lime, colSingle = Color.Yellow;
        /// <summary>
        /// When false, ShowCurrent paints the cursor, outline and label grey whatever colours were
        /// set before.
        /// </summary>
        private bool m_ConnectState;
        private bool m_PrjState;
        /// <summary>
        /// Makes Open return at once while the files are open; Close clears it so the files can be
        /// opened again.
        /// </summary>
        private bool beOpened = false;
        //-----------------------------------------
        private SolidBrush sbNoArrived = new SolidBrush(Color.Red);
        /// <summary>
        /// Review-mode point fills: points up to ReviewingIndex are drawn with sbArrived, later
        /// points with sbNoArrived.
        /// </summary>
        private SolidBrush sbArrived = new SolidBrush(Color.Lime);
        private Pen penTrack = new Pen(Color.White, 5);
        private Pen penTrackPoint = new Pen(Color.Purple);
        /// <summary>
        /// Bounding rectangle of m_liScreenPts, refreshed only in review mode by
        /// ReCalculateScreenCoord; ShowPath draws the polyline unclipped when the screen rectangle
        /// contains it.
        /// </summary>
        private Rectangle rectTrack = new Rectangle();//轨迹实际所占的屏幕范围（通过所有点获得）
        /// <summary>
        /// Rectangle of the marker image at the previous review point, using the same (-7, -30)
        /// offset that is used to draw that image.
        /// </summary>
        private Rectangle rectCurImg = new Rectangle();//轨迹回放历史图像上的当前定位点
        
        private bool beReviewing = false;//是否查看轨迹历史
        /// <summary>
        /// Position of the review cursor in liGPSCoords and m_liScreenPts.
        /// </summary>
        private int ReviewingIndex = 0;//当前查看的节点
        /// <summary>
        /// First review point not yet painted by ShowReviewCurrent on the history image; points
        /// below it are already drawn there.
        /// </summary>
        private int ReviewDrawedIndex = 0;

        #region 构造函数
        /// <summary>
        /// Opens the files at once, so constructing an instance creates the folder and files if
        /// needed. m_ConnectState is set directly, not through ConnectState, so the label keeps the
        /// disconnected text and grey colours until a setter or an accepted fix changes them.
        /// </summary>
        public GISRoverGPS(int id)
        {
            m_RoverID = id;
            m_StateInfoStr = Properties.Resources.Str_CutoffConnect;
            m_ShowName = (this.m_RoverID).ToString() + m_StateInfoStr;
            m_PrjState = false;
            Open();
            m_ConnectState = true;
        }
        #endregion

        /// <summary>
        /// Applies the connected look only for true: black label text, red outline, yellow fill and
        /// no suffix. For false it changes nothing, so ConnectState sets its false-state colours
        /// before calling it.
        /// </summary>
        private void SetState(bool state)
        {
            if (state)
            {
                sbFont.Color = Color.Black;
                cursorPen.Color = Color.Red;
                cursorSB.Color = Color.Yellow;
                m_StateInfoStr = "";
                m_ShowName = this.m_RoverID.ToString();
            }
        }

        #region 属性

        public bool BePaused//轨迹记录已停止时为true
        {
            set { bePaused = value; }
            get { return bePaused; }
        }
        private bool bePaused = false;

        public Rectangle RectCurTrackPt
        {
            get
            {
                return rectCurImg;
            }
            set
            {
                rectCurImg = value;
            }
        }
        public Point CurrentScreenPoint
        {
            get { return m_CurrentPt; }
            set { m_CurrentPt = value; }
        }
        public Point LastScreenPoint
        {
            get { return m_LastPt; }
            set { m_LastPt = value; }
        }
        
        /// <summary>
        /// 是否正在查看轨迹回放
        /// </summary>
        public bool BeReviewingRoverGPSTrack
        {
            get { return beReviewing; }
            // Setting false reloads the newest m_VisiableCounts records from disk into
            // liGPSCoords. Unlike FinishedReview, it does not rebuild m_liScreenPts.
            set
            {
                beReviewing = value;
                if (!value)
                {
                    liGPSCoords.Clear();
                    liGPSCoords = GetCountLastGpsInfo(m_VisiableCounts);
                }
            }
        }
        /// <summary>
        /// 开始采集时间
        /// </summary>
        public DateTime StartTime
        {
            // Opens the files on first access when they are closed and the start time still has
            // the DateTime default year of 1, so the header's start time gets loaded.
            get
            {
                if (!beOpened && m_StartTime.Year < 1000)
                { Open(); }
                return m_StartTime;
            }
        }
        /// <summary>
        /// 结束采集时间
        /// </summary>
        public DateTime EndTime
        {
            // Same lazy Open as StartTime; for a file with records, Open sets the end time from
            // the newest one.
            get
            {
                if (!beOpened && m_EndTime.Year < 1000)
                { Open(); }
                return m_EndTime;
            }
        }
        /// <summary>
        /// 项目开启状态
        /// </summary>
        public bool PrjState
        {
            // Setting false switches the suffix to the dropped-rover text. The label is rebuilt in
            // both cases, and SetState restores the connected look only for true.
            set
            {
                m_PrjState = value;
                if (!value)
                {
                    m_StateInfoStr = Properties.Resources.Str_DropRover;
                }
                m_ShowName = this.m_RoverID.ToString() + m_StateInfoStr;
                SetState(value);
            }
            get { return m_PrjState; }
        }

        /// <summary>
        /// 连接状态
        /// </summary>
        public bool ConnectState
        {
            // Setting false greys the label and cursor and sets the disconnected suffix. Setting
            // true keeps whatever suffix was there before building the label, and SetState then
            // clears it.
            set
            {
                m_ConnectState = value;
                if (!value)
                {
                    m_StateInfoStr = Properties.Resources.Str_CutoffConnect;
                    sbFont.Color = Color.Gray;
                    cursorSB.Color = Color.LightGray;
                    cursorPen.Color = Color.Black;
                }
                m_ShowName = this.m_RoverID.ToString() + m_StateInfoStr;
                SetState(value);
            }
            get { return m_ConnectState; }
        }
        /// <summary>
        /// 获得最后一个坐标点的相关信息
        /// </summary>
        public ZenroLor.XGPSCoord LastGPSCoord
        {
            set { this.m_LastGPSCoord = value; }
            get { return this.m_LastGPSCoord; }
        }
        /// <summary>
        /// 用于显示的最大记录数
        /// </summary>
        public int VisiableCounts
        {
            // A new value does not trim the current window. Each later add removes at most one old
            // entry, so a lower limit takes effect one record at a time or on the next reload.
            set { m_VisiableCounts = value; }
            get { return m_VisiableCounts; }
        }
        /// <summary>
        /// 含有的点的个数
        /// </summary>
        public int GPSCoordCount
        {
            // Size of the in-memory window, not of the file; the file total is m_AllCounts.
            get { return liGPSCoords.Count; }
        }
        /// <summary>
        /// 获得用于显示的编号
        /// </summary>
        public int ID
        {
            get { return this.m_RoverID; }
        }
        /// <summary>
        /// 获得用于显示的名称
        /// </summary>
        public string StateName
        {
            // Built on every read from the id and the current suffix, so it matches m_ShowName
            // without depending on it.
            get { return m_RoverID.ToString() + m_StateInfoStr; }
        }
        #endregion
        #region 历史轨迹查看
        /// <summary>
        /// Rewinds the review cursor and the drawn marker to the first record, so the next
        /// ShowReviewCurrent repaints the history image from index 0.
        /// </summary>
        public void RedisplayReview()
        { ReviewDrawedIndex = ReviewingIndex = 0; }
        /// <summary>
        /// Copies the record at the current index into m_LastGPSCoord before advancing, so the
        /// shown fix trails the new screen point by one step. At the last record it returns false
        /// and moves nothing; ReviewingIndex must be valid in liGPSCoords.
        /// </summary>
        public bool ReviewNextCoord(ref Point pt)
        {
            m_LastGPSCoord = liGPSCoords[ReviewingIndex].GpsCoord;
            if (ReviewingIndex < liGPSCoords.Count - 1)
            {
                ReviewingIndex++;
                m_LastPt = m_CurrentPt;//保留当前点到上点记录
                // Covers the marker image drawn at the previous point, which is now m_LastPt.
                rectCurImg = new Rectangle(m_LastPt.X - 7, m_LastPt.Y - 30, 41, 32);
                pt = m_CurrentPt = m_liScreenPts[ReviewingIndex];//当前点屏幕坐标
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Moves the cursor back by count, stopping at 0, and lowers ReviewDrawedIndex to the new
        /// position when the step passes it. Example: cursor 10, drawn up to 8, count 5 gives 2
        /// &lt; 5, so both become 5 and ShowReviewCurrent repaints from 5.
        /// </summary>
        public void ReviewBackCoord(int count)
        {
            if (ReviewingIndex - ReviewDrawedIndex < count)
            {
                if (ReviewingIndex - count < 0)
                { ReviewDrawedIndex = 0; }
                else
                { ReviewDrawedIndex = ReviewingIndex - count; }
            }
            if (ReviewingIndex - count >= 0)
            { ReviewingIndex -= count; }
            else
            { ReviewingIndex = 0; }
        }
        /// <summary>
        /// 开始查看移动站记录
        /// </summary>
        /// <param name="startDate">开始日期20090123</param>
        /// <param name="startTime">开始时间123055</param>
        /// <param name="endDate">结束日期</param>
        /// <param name="endTime">结束时间</param>
        public void StartReview(int startDate, int startTime, int endDate, int endTime)
        {
            // beReviewing is set after the fetch because the record readers set it to false when
            // they return; ReCalculateScreenCoord then builds the screen points and rectTrack for
            // the new window.
            liGPSCoords = GetTimeAreaGpsInfo(startDate, startTime, endDate, endTime);
            beReviewing = true;
            ReviewingIndex = 0;
            ReviewDrawedIndex = 0;
            ReCalculateScreenCoord();
        }
        /// <summary>
        /// 结束查看移动站记录
        /// </summary>
        public void FinishedReview()
        {
            // Reloads the live window first and then clears the flag, so ReCalculateScreenCoord
            // rebuilds the points in live mode and leaves rectTrack untouched.
            liGPSCoords = GetCountLastGpsInfo(m_VisiableCounts);
            beReviewing = false;
            ReviewingIndex = 0;
            ReCalculateScreenCoord();
        }
        
        #endregion

        #region 文件读写操作
        /// <summary>
        /// 打开文件
        /// </summary>
        public void Open()
        {
            // An open instance is left as it is, so repeated calls from the constructor, StartTime
            // and EndTime open the files just once.
            if (beOpened)
            { return; }
            if (!Directory.Exists(GPSSavePath))
            { Directory.CreateDirectory(GPSSavePath); }
            //实际读取
            coordFS = new FileStream(GPSSavePath + m_RoverID + "_Coord.cyn", FileMode.OpenOrCreate, FileAccess.ReadWrite);
            // Reader and writer wrap one stream, so their positions are shared. The index file
            // below is paired the same way.
            coordBR = new BinaryReader(coordFS);
            coordBW = new BinaryWriter(coordFS);
            IndexFS = new FileStream(GPSSavePath + m_RoverID + "_Index.cyn", FileMode.OpenOrCreate, FileAccess.ReadWrite);
            IndexBR = new BinaryReader(IndexFS);
            IndexBW = new BinaryWriter(IndexFS);

            beOpened = true;
            // A coordinate file shorter than 100 bytes is treated as new and gets a fresh header.
            // An existing file is read from offset 0 as count, four doubles, two singles, start
            // date and start time.
            if (coordFS.Length < 100)
            {
                //新建
                RecordMBR();//预留44长度
                // Pads the header to 100 bytes: 44 bytes from RecordMBR plus 56 zeros. The start
                // date and time go into bytes 44–51 later, and the first record starts at offset
                // 100.
                coordBW.Write(new byte[56]);
                m_AllCounts = 0;
            }
            else
            {
                //开始读取
                m_AllCounts = coordBR.ReadInt32();
                m_MBR.Xmin = coordBR.ReadDouble();
                m_MBR.Ymin = coordBR.ReadDouble();
                m_MBR.Xmax = coordBR.ReadDouble();
                m_MBR.Ymax = coordBR.ReadDouble();
                m_MBR.Hmin = coordBR.ReadSingle();
                m_MBR.Hmax = coordBR.ReadSingle();
                //读取开始时间
                MyConvertion.ConvertToDatetime(coordBR.ReadInt32(), coordBR.ReadInt32(), ref m_StartTime);
                // With no records the end time equals the start time; otherwise the newest record
                // replaces it below.
                m_EndTime = m_StartTime;
                if (m_AllCounts > 0)
                {
                    // Must run before GetCountLastGpsInfo, which walks liGPSYearIndex to find the
                    // byte ranges to read.
                    ReadIndex();//读取索引
                    liGPSCoords = GetCountLastGpsInfo(m_VisiableCounts);//读取最后指定数目的坐标
                    // GetCountLastGpsInfo returns records oldest first, so the last entry is the
                    // newest fix and supplies the end time and m_LastGPSCoord.
                    MyConvertion.ConvertToDatetime(liGPSCoords[liGPSCoords.Count - 1].GpsCoord.gpsInfo.GPSData, liGPSCoords[liGPSCoords.Count - 1].GpsCoord.gpsInfo.GPSTime, ref m_EndTime);//读取结束时间
                    m_LastGPSCoord = liGPSCoords[liGPSCoords.Count - 1].GpsCoord;//读取
                }
            }
        }     
        
        /// <summary>
        /// 记录MBR
        /// </summary>
        private void RecordMBR()
        {
            // The header starts at offset 0. Writing 44 bytes leaves Position at 44, so every
            // append must seek to the end first, as AddGPSCoord does.
            coordFS.Position = 0;
            System.Collections.Generic.List<byte> li = new System.Collections.Generic.List<byte>(44);//固定长度为这么多
            li.AddRange(BitConverter.GetBytes(this.m_AllCounts));
            li.AddRange(BitConverter.GetBytes(m_MBR.Xmin));
            li.AddRange(BitConverter.GetBytes(m_MBR.Ymin));
            li.AddRange(BitConverter.GetBytes(m_MBR.Xmax));
            li.AddRange(BitConverter.GetBytes(m_MBR.Ymax));
            li.AddRange(BitConverter.GetBytes(m_MBR.Hmin));
            li.AddRange(BitConverter.GetBytes(m_MBR.Hmax));
            // 44 bytes: the count as int, four doubles for the box, then Hmin and Hmax, which Open
            // reads back as singles. This length is what puts the start time at offset 44.
            coordBW.Write(li.ToArray());
            this.coordFS.Flush();
        }
        /// <summary>
        /// 添加到最后
        /// </summary>
        public void AddGPSCoord(MyReceivedGPSCoordArg e, System.Drawing.Graphics g, Rectangle screenRect, ZenroLor.CoordConvertParams cParms)
        {
            
            // Stores the fix and then redraws at once: Show refreshes the screen points for cParms
            // and draws the path, and ShowCurrent draws the cursor again on top.
            AddGPSCoord(e);
            this.Show(g, screenRect, cParms, true);
            ShowCurrent(g);
        }
        /// <summary>
        /// 添加到最后
        /// </summary>
        public void AddGPSCoord(MyReceivedGPSCoordArg e)
        {
            //判断相邻点是否是真正坐标有变化
            if (e.gpsCoord.gpsInfo.GPSData < m_LastGPSCoord.gpsInfo.GPSData ||
                (e.gpsCoord.gpsInfo.GPSData == m_LastGPSCoord.gpsInfo.GPSData && e.gpsCoord.gpsInfo.GPSTime < m_LastGPSCoord.gpsInfo.GPSTime))
            {
                // A fix dated before the last stored one is dropped: GPSData is compared first and
                // GPSTime breaks a tie. With last 20090123/123055, a new 20090123/123000 is
                // ignored, the label gets the three-dot initialising text and the cursor returns
                // to the newest screen point.
                this.m_StateInfoStr = "（" + Properties.Resources.Str_Initial + "...）";//初始化中...
                this.m_ShowName = this.m_RoverID.ToString() + m_StateInfoStr;
                this.cursorSB.Color = colInitial;
                if (this.m_liScreenPts.Count != 0)
                    this.m_CurrentPt = this.m_liScreenPts[this.m_liScreenPts.Count - 1];
                return;
            }
            // && binds tighter than ||, so the fix is skipped if IsInitial is set or if X, Y and H
            // all lie within 1e-09 of the last accepted position. The two-dot suffix tells this
            // case apart from the out-of-order one.
            if (e.IsInitial
                || Math.Abs(e.gpsCoord.X - gpsLastCoord.X) < 1e-09 
                && Math.Abs(e.gpsCoord.Y - gpsLastCoord.Y) < 1e-09
                && Math.Abs(e.gpsCoord.H - gpsLastCoord.H) < 1e-09)
            {
                this.m_StateInfoStr = "（" + Properties.Resources.Str_Initial + "..）";//初始化中..
                this.m_ShowName = this.m_RoverID.ToString() + m_StateInfoStr;
                this.cursorSB.Color = colInitial;
                if (this.m_liScreenPts.Count != 0)
                    this.m_CurrentPt = this.m_liScreenPts[this.m_liScreenPts.Count - 1];
                return;
            }
            // A Single solution paints the cursor yellow; any other SolType paints it lime.
            if (e.gpsCoord.gpsInfo.SolType == (byte)SOLType.Single)
            {
                this.cursorSB.Color = colSingle;//黄色
            }
            else
            {
                this.cursorSB.Color = colRTD_WASS;//绿色
            }
            

            
            m_StateInfoStr = "";
            m_ShowName = this.m_RoverID.ToString();
            // Uses the stored CParams, the same parameters that built m_liScreenPts, so the new
            // point matches the existing ones.
            tmp_CurPt = VectorLayer.ClientToScreen(CParams, e.gpsCoord.X, e.gpsCoord.Y);
            // When the last and current screen points differ, the azimuth comes from screen
            // coordinates (X, Y order). Otherwise it comes from world coordinates passed in (Y, X)
            // order.
            if (m_LastPt != m_CurrentPt)
            {
                m_Azimuth = MyMath.GetAzimuth(m_LastPt.X, m_LastPt.Y, tmp_CurPt.X, tmp_CurPt.Y);
            }
            else
            {
                m_Azimuth = MyMath.GetAzimuth(gpsLastCoord.Y, gpsLastCoord.X, e.gpsCoord.Y, e.gpsCoord.X);
            }

            // The azimuth is written into the fix so that it is stored in the record and used for
            // the arrow.
            e.gpsCoord.Azimuth = m_Azimuth;
            // Both temporaries now hold the new point, so the live update below sets m_LastPt and
            // m_CurrentPt to the same point and the next fix normally takes the world-coordinate
            // azimuth branch.
            tmp_OldPt = tmp_CurPt;



            // Offset where this record will start; it becomes the address of any new index node
            // and the end of any range that closes here.
            int pos = (int)coordFS.Length;
            coordFS.Seek(0, SeekOrigin.End);//最后插入数据，挪动指针到文件结尾
            // Record layout: 54 fixed bytes (ID 4, X 8, Y 8, H 4, azimuth 4, antenna height 4,
            // date 4, time 4, HDOP 4, two type bytes, two name-length ints), plus the UTF-8 names.
            // A user name "ab" and an empty project name make 56 bytes.
            System.Collections.Generic.List<byte> li = new System.Collections.Generic.List<byte>(64);//固定长度为这么多
            // The count before it is incremented serves as the ID, so IDs run 0, 1, 2 in file
            // order.
            li.AddRange(BitConverter.GetBytes(this.m_AllCounts));
            li.AddRange(BitConverter.GetBytes(e.gpsCoord.X));
            li.AddRange(BitConverter.GetBytes(e.gpsCoord.Y));
            li.AddRange(BitConverter.GetBytes((float)e.gpsCoord.H));
            li.AddRange(BitConverter.GetBytes(e.gpsCoord.Azimuth));
            li.AddRange(BitConverter.GetBytes(e.gpsCoord.gpsInfo.AntannaHeight));
            li.AddRange(BitConverter.GetBytes(e.gpsCoord.gpsInfo.GPSData));
            li.AddRange(BitConverter.GetBytes(e.gpsCoord.gpsInfo.GPSTime));
            li.AddRange(BitConverter.GetBytes(e.gpsCoord.gpsInfo.HDOP));
            li.Add(e.gpsCoord.gpsInfo.RecordType);
            li.Add(e.gpsCoord.gpsInfo.SolType);
            // Each name is stored as a UTF-8 byte count followed by the bytes. The readers skip
            // the names using these counts, so the counts must be byte counts, not character
            // counts.
            li.AddRange(BitConverter.GetBytes(Encoding.UTF8.GetByteCount(e.UserName)));
            li.AddRange(Encoding.UTF8.GetBytes(e.UserName));
            li.AddRange(BitConverter.GetBytes(Encoding.UTF8.GetByteCount(e.PrjName)));
            li.AddRange(Encoding.UTF8.GetBytes(e.PrjName));
            coordBW.Write(li.ToArray());
            // The calendar parts taken from this time drive the index choice below, whether or not
            // review mode is on.
            MyConvertion.ConvertToDatetime(e.gpsCoord.gpsInfo.GPSData, e.gpsCoord.gpsInfo.GPSTime, ref m_ReceivedTime);
            m_Year = (short)m_ReceivedTime.Year;
            m_Month = (short)m_ReceivedTime.Month;
            m_Day = (short)m_ReceivedTime.Day;
            m_Hour = (short)m_ReceivedTime.Hour;
            //重绘
            if (!beReviewing)
            {
                // Live window and cursor change only outside review, so a fix that arrives during
                // a replay goes to disk and the index but does not disturb the review window.
                m_CurrentPt = tmp_CurPt;
                m_LastPt = tmp_OldPt;
                m_LastGPSCoord = new ZenroLor.XGPSCoord(e.gpsCoord);
                m_LastGPSCoord.Azimuth = m_Azimuth;
                gpsLastCoord = new ZenroLor.XCoord(e.gpsCoord.X, e.gpsCoord.Y, (float)e.gpsCoord.H);

                // Dropping from both lists together keeps m_liScreenPts parallel to liGPSCoords.
                // With the default of 100, the 101st fix removes the oldest of each.
                if (this.liGPSCoords.Count >= this.m_VisiableCounts)
                {
                    if (liGPSCoords.Count > 0)
                        this.liGPSCoords.RemoveAt(0);
                    if (m_liScreenPts.Count > 0)
                        this.m_liScreenPts.RemoveAt(0);
                }
                m_liScreenPts.Add(m_CurrentPt);
                // Saved with the same ID that was written to disk.
                this.liGPSCoords.Add(new MyRecordGPSCoordInfo(this.m_AllCounts, e.gpsCoord));
                m_EndTime = m_ReceivedTime;
            }

            if (m_AllCounts == 0)
            {
                // The first record seeds the box as a single point; later records widen it.
                m_MBR = new EdgeBox(e.gpsCoord.X, e.gpsCoord.Y, e.gpsCoord.X, e.gpsCoord.Y);
                liGPSYearIndex.Add(new GPSYearIndex());
                m_YearIndex = liGPSYearIndex[liGPSYearIndex.Count - 1];
                m_YearIndex.liMonths.Add(new GPSMonthIndex());
                m_MonthIndex = m_YearIndex.liMonths[m_YearIndex.liMonths.Count - 1];
                m_MonthIndex.liDays.Add(new GPSDayIndex());
                m_DayIndex = m_MonthIndex.liDays[m_MonthIndex.liDays.Count - 1];
                m_DayIndex.liHours.Add(new GPSTimeIndex());
                m_HourIndex = m_DayIndex.liHours[m_DayIndex.liHours.Count - 1];

                // All four new nodes start at this record and span just it. From a fresh file that
                // is offset 100 with a length such as 56.
                m_YearIndex.CoordSaveAddress = m_MonthIndex.CoordSaveAddress = m_DayIndex.CoordSaveAddress = m_HourIndex.CoordSaveAddress = pos;
                m_YearIndex.CoordSaveLength = m_MonthIndex.CoordSaveLength = m_DayIndex.CoordSaveLength = m_HourIndex.CoordSaveLength = (int)(coordFS.Length - pos);

                m_YearIndex.Time = m_Year;
                m_MonthIndex.Time = m_Month;
                m_DayIndex.Time = m_Day;
                m_HourIndex.Time = m_Hour;
                // Parents are written before their children; ReadIndex attaches each entry to the
                // most recently read parent, so this order is required.
                AddYearIndex();
                AddMonthIndex();
                AddDayIndex();
                AddHourIndex();
                //保存开始时间

                coordFS.Seek(44, SeekOrigin.Begin);//移动到时间开始处
                // Puts the start date and time into header bytes 44–51, the place Open reads them
                // from.
                coordBW.Write(e.gpsCoord.gpsInfo.GPSData);
                coordBW.Write(e.gpsCoord.gpsInfo.GPSTime);
                // m_EndTime was just set to this fix's time in live mode, so the start time
                // becomes the first fix's time.
                m_StartTime = m_EndTime;
            }
            else
            {
                //重新计算MBR
                m_MBR = m_MBR.GetLargeMBR(new XCoord(e.gpsCoord.X, e.gpsCoord.Y));
                // Only a larger value opens a node. With current hour 12, a fix at 13:05 the same
                // day calls AddHour, while one at 12:40 extends hour 12. A new year cascades
                // through AddYear to new month, day and hour nodes; otherwise the year range is
                // extended and the check moves down one level.
                if (m_Year > m_YearIndex.Time)
                { AddYear(pos); }//遇到一个新的年份时
                else
                {
                    // The range now runs to the end of the file, which includes the record just
                    // written; a start of 100 and a file length of 212 give 112.
                    m_YearIndex.CoordSaveLength = (int)coordFS.Length - m_YearIndex.CoordSaveAddress;
                    UpdateYearIndex();
                    if (m_Month > m_MonthIndex.Time)
                    { AddMonth(pos); }
                    else
                    {
                        m_MonthIndex.CoordSaveLength = (int)coordFS.Length - m_MonthIndex.CoordSaveAddress;
                        UpdateMonthIndex();

                        if (m_Day > m_DayIndex.Time)
                        { AddDay(pos); }
                        else
                        {
                            m_DayIndex.CoordSaveLength = (int)coordFS.Length - m_DayIndex.CoordSaveAddress;
                            UpdateDayIndex();
                            if (m_Hour > m_HourIndex.Time)
                            { AddHour(pos); }
                            else
                            {
                                m_HourIndex.CoordSaveLength = (int)coordFS.Length - m_HourIndex.CoordSaveAddress;
                                UpdateHourIndex();
                            }
                        }
                    }
                }
            }
            // The count is incremented before RecordMBR, so the header holds the new total; both
            // streams are then flushed so the index and records on disk agree.
            m_AllCounts++;
            RecordMBR();
            this.IndexFS.Flush();
            this.coordFS.Flush();
        }




        //读取索引
        private void ReadIndex()
        {
            // Rebuilds the tree from the start of the index file. A child entry attaches to the
            // most recent parent read, and the m_*Index fields end on the last nodes.
            IndexFS.Position = 0;
            liGPSYearIndex = new List<GPSYearIndex>(10);
            try
            {

                while (IndexFS.Position < IndexFS.Length)
                {
                    Byte tag = IndexBR.ReadByte();
                    if (tag == 0x01)
                    {
                        GPSYearIndex tmp = new GPSYearIndex();
                        // The address of the tag byte is kept so the matching Update*Index call
                        // can overwrite this entry in place.
                        tmp.IndexSaveAddress = (int)IndexFS.Position - 1;
                        tmp.Time = IndexBR.ReadInt16();
                        tmp.CoordSaveAddress = IndexBR.ReadInt32();
                        tmp.CoordSaveLength = IndexBR.ReadInt32();
                        liGPSYearIndex.Add(tmp);
                        m_YearIndex = liGPSYearIndex[liGPSYearIndex.Count - 1];//指向最后添加的对象
                    }
                    else if (tag == 0x02)
                    {
                        GPSMonthIndex tmp = new GPSMonthIndex();
                        tmp.IndexSaveAddress = (int)IndexFS.Position - 1;
                        tmp.Time = IndexBR.ReadInt16();
                        tmp.CoordSaveAddress = IndexBR.ReadInt32();
                        tmp.CoordSaveLength = IndexBR.ReadInt32();
                        m_YearIndex.liMonths.Add(tmp);
                        m_MonthIndex = m_YearIndex.liMonths[m_YearIndex.liMonths.Count - 1];//指向最后添加的对象
                    }
                    else if (tag == 0x03)
                    {
                        GPSDayIndex tmp = new GPSDayIndex();
                        tmp.IndexSaveAddress = (int)IndexFS.Position - 1;
                        tmp.Time = IndexBR.ReadInt16();
                        tmp.CoordSaveAddress = IndexBR.ReadInt32();
                        tmp.CoordSaveLength = IndexBR.ReadInt32();
                        m_MonthIndex.liDays.Add(tmp);
                        m_DayIndex = m_MonthIndex.liDays[m_MonthIndex.liDays.Count - 1];//指向最后添加的对象
                    }
                    else if (tag == 0x04)
                    {
                        GPSTimeIndex tmp = new GPSTimeIndex();
                        tmp.IndexSaveAddress = (int)IndexFS.Position - 1;
                        tmp.Time = IndexBR.ReadInt16();
                        tmp.CoordSaveAddress = IndexBR.ReadInt32();
                        tmp.CoordSaveLength = IndexBR.ReadInt32();
                        m_DayIndex.liHours.Add(tmp);
                        m_HourIndex = m_DayIndex.liHours[m_DayIndex.liHours.Count - 1];//指向最后添加的对象
                    }
                }
            }
            catch (Exception exec)
            {
                String str = exec.Message;
            }
        }
        /// <summary>
        /// Appends a year entry at the end of the index file and stores that offset in the node for
        /// later updates.
        /// </summary>
        private void AddYearIndex()
        {
            IndexFS.Position = IndexFS.Length;
            m_YearIndex.IndexSaveAddress = (int)IndexFS.Position;
            IndexBW.Write((byte)0x01);
            IndexBW.Write(m_YearIndex.Time);
            IndexBW.Write(m_YearIndex.CoordSaveAddress);
            IndexBW.Write(m_YearIndex.CoordSaveLength);
        }
        /// <summary>
        /// Overwrites the year entry in place. Entries have a fixed size, so the layout must match
        /// AddYearIndex exactly or the next entry would be corrupted.
        /// </summary>
        private void UpdateYearIndex()
        {
            IndexFS.Position = m_YearIndex.IndexSaveAddress;
            IndexBW.Write((byte)0x01);
            IndexBW.Write(m_YearIndex.Time);
            IndexBW.Write(m_YearIndex.CoordSaveAddress);
            IndexBW.Write(m_YearIndex.CoordSaveLength);
        }
        /// <summary>
        /// Month counterpart of AddYearIndex, with tag 2.
        /// </summary>
        private void AddMonthIndex()
        {
            IndexFS.Position = IndexFS.Length;
            m_MonthIndex.IndexSaveAddress = (int)IndexFS.Position;
            IndexBW.Write((byte)0x02);
            IndexBW.Write(m_MonthIndex.Time);
            IndexBW.Write(m_MonthIndex.CoordSaveAddress);
            IndexBW.Write(m_MonthIndex.CoordSaveLength);

        }
        /// <summary>
        /// Month counterpart of UpdateYearIndex; it must keep the same layout as AddMonthIndex.
        /// </summary>
        private void UpdateMonthIndex()
        {
            IndexFS.Position = m_MonthIndex.IndexSaveAddress;
            IndexBW.Write((byte)0x02);
            IndexBW.Write(m_MonthIndex.Time);
            IndexBW.Write(m_MonthIndex.CoordSaveAddress);
            IndexBW.Write(m_MonthIndex.CoordSaveLength);
        }
        /// <summary>
        /// Day counterpart of AddYearIndex, with tag 3.
        /// </summary>
        private void AddDayIndex()
        {
            IndexFS.Position = IndexFS.Length;
            m_DayIndex.IndexSaveAddress = (int)IndexFS.Position;
            IndexBW.Write((byte)0x03);
            IndexBW.Write(m_DayIndex.Time);
            IndexBW.Write(m_DayIndex.CoordSaveAddress);
            IndexBW.Write(m_DayIndex.CoordSaveLength);
        }
        /// <summary>
        /// Day counterpart of UpdateYearIndex.
        /// </summary>
        private void UpdateDayIndex()
        {
            IndexFS.Position = m_DayIndex.IndexSaveAddress;
            IndexBW.Write((byte)0x03);
            IndexBW.Write(m_DayIndex.Time);
            IndexBW.Write(m_DayIndex.CoordSaveAddress);
            IndexBW.Write(m_DayIndex.CoordSaveLength);
        }
        /// <summary>
        /// Hour counterpart of AddYearIndex, with tag 4.
        /// </summary>
        private void AddHourIndex()
        {
            IndexFS.Position = IndexFS.Length;
            m_HourIndex.IndexSaveAddress = (int)IndexFS.Position;
            IndexBW.Write((byte)0x04);
            IndexBW.Write(m_HourIndex.Time);
            IndexBW.Write(m_HourIndex.CoordSaveAddress);
            IndexBW.Write(m_HourIndex.CoordSaveLength);
        }
        /// <summary>
        /// Hour counterpart of UpdateYearIndex.
        /// </summary>
        private void UpdateHourIndex()
        {
            IndexFS.Position = m_HourIndex.IndexSaveAddress;
            IndexBW.Write((byte)0x04);
            IndexBW.Write(m_HourIndex.Time);
            IndexBW.Write(m_HourIndex.CoordSaveAddress);
            IndexBW.Write(m_HourIndex.CoordSaveLength);
        }
        /// <summary>
        /// The previous year's range needs no closing here, because each record in that year
        /// already extended it to the end of the file. The new year node is written before its
        /// length is set, and the next record in the same year rewrites it.
        /// </summary>
        private void AddYear(int address)
        {
            liGPSYearIndex.Add(new GPSYearIndex());
            m_YearIndex = liGPSYearIndex[liGPSYearIndex.Count - 1];
            m_YearIndex.Time = m_Year;
            m_YearIndex.CoordSaveAddress = address;
            AddYearIndex();
            AddMonth(address);
        }
        /// <summary>
        /// Closes the previous month at the start of this record, then opens a month node and
        /// cascades down. The new node is written before its length is set, and the next record in
        /// the same month rewrites it.
        /// </summary>
        private void AddMonth(int address)
        {
            // Example: previous month started at 100 and this record starts at 900, so its length
            // becomes 800.
            m_MonthIndex.CoordSaveLength = address - m_MonthIndex.CoordSaveAddress;
            UpdateMonthIndex();

            m_YearIndex.liMonths.Add(new GPSMonthIndex());
            m_MonthIndex = m_YearIndex.liMonths[m_YearIndex.liMonths.Count - 1];
            m_MonthIndex.Time = m_Month;
            m_MonthIndex.CoordSaveAddress = address;
            AddMonthIndex();
            AddDay(address);
        }
        /// <summary>
        /// Same pattern as AddMonth, one level down: closes the previous day, opens a day node and
        /// calls AddHour.
        /// </summary>
        private void AddDay(int address)
        {
            m_DayIndex.CoordSaveLength = address - m_DayIndex.CoordSaveAddress;
            UpdateDayIndex();

            m_MonthIndex.liDays.Add(new GPSDayIndex());
            m_DayIndex = m_MonthIndex.liDays[m_MonthIndex.liDays.Count - 1];
            m_DayIndex.Time = m_Day;
            m_DayIndex.CoordSaveAddress = address;
            AddDayIndex();
            AddHour(address);
        }
        /// <summary>
        /// Closes the previous hour at address. Unlike the higher levels, the new hour node gets
        /// its full length at once, which covers the record already written.
        /// </summary>
        private void AddHour(int address)
        {
            m_HourIndex.CoordSaveLength = address - m_HourIndex.CoordSaveAddress;
            UpdateHourIndex();

            m_DayIndex.liHours.Add(new GPSTimeIndex());
            m_HourIndex = m_DayIndex.liHours[m_DayIndex.liHours.Count - 1];
            m_HourIndex.Time = m_Hour;
            m_HourIndex.CoordSaveAddress = address;
            m_HourIndex.CoordSaveLength = (int)coordFS.Length - address;
            AddHourIndex();
        }
        #endregion
        #region 绘制显示相关
        /// <summary>
        /// Paints review points from ReviewDrawedIndex through ReviewingIndex onto the history
        /// image, then draws the marker on the live canvas.
        /// </summary>
        public void ShowReviewCurrent(Graphics gCanvas, Graphics gCanvasImg)
        {
            if (m_CurrentPt.IsEmpty)
            { return; }
            // After the loop ReviewDrawedIndex is ReviewingIndex + 1, so the next call paints only
            // points reached since. With drawn 3 and cursor 5, points 3, 4 and 5 are painted.
            for (; ReviewDrawedIndex <= ReviewingIndex; ReviewDrawedIndex++)
            {
                gCanvasImg.FillRectangle(sbArrived, m_liScreenPts[ReviewDrawedIndex].X - 1, m_liScreenPts[ReviewDrawedIndex].Y - 1, 3, 3);
                gCanvasImg.DrawEllipse(penTrackPoint, m_liScreenPts[ReviewDrawedIndex].X - 2, m_liScreenPts[ReviewDrawedIndex].Y - 2, 4, 4);
            }
            // The image is offset (-7, -30) from the point; RectCurTrackPt uses the same offset.
            gCanvas.DrawImage(Properties.Resources.gpsTrack_Cur, m_CurrentPt.X - 7, m_CurrentPt.Y - 30);
        }
        /// <summary>
        /// In live mode it draws the rotated arrow and the label box; in review mode it draws the
        /// marker image instead.
        /// </summary>
        public void ShowCurrent(Graphics g)
        {
            if (m_CurrentPt.IsEmpty)
            { return; }
            if (!beReviewing)
            {
                Point[] screenArrow = new Point[CursorArrow.Length];
                // The azimuth goes straight to Math.Sin and Math.Cos, so it is taken as radians.
                // cosa holds Math.Sin(ang) and sina holds Math.Cos(ang).
                float ang = m_LastGPSCoord.Azimuth;
                float cosa = (float)Math.Sin(ang);
                float sina = (float)Math.Cos(ang);
                // w and h translate the arrow so its pivot, CursorArrowCenter, lands on
                // m_CurrentPt.
                int w = m_CurrentPt.X - CursorArrowCenter.X;
                int h = m_CurrentPt.Y - CursorArrowCenter.Y;
                for (int i = 0; i < CursorArrow.Length; i++)
                {
                    // Rotates each vertex about the pivot and then translates it. At ang 0, sina
                    // is 1 and cosa is 0, so a vertex (x, y) maps to (x + w, y + h), the unrotated
                    // arrow with (9, 8) on the current point.
                    screenArrow[i].X = (int)(CursorArrow[i].X * sina - CursorArrow[i].Y * cosa + (1 - sina) * CursorArrowCenter.X + CursorArrowCenter.Y * cosa + w);
                    screenArrow[i].Y = (int)(CursorArrow[i].X * cosa + CursorArrow[i].Y * sina + (1 - sina) * CursorArrowCenter.Y - cosa * CursorArrowCenter.X + h);
                }
                // Greys the fill, outline and label colours. They stay grey until ConnectState,
                // SetState or AddGPSCoord sets them again.
                if (!m_ConnectState)
                {
                    this.sbFont.Color =  this.cursorSB.Color = this.cursorPen.Color = Color.Gray;
                }
                g.FillPolygon(this.cursorSB, screenArrow);
                g.DrawLines(this.cursorPen, screenArrow);

                // The label box sits 15 px right of the point and is padded 5 px on each side and
                // 1 px above; SelectByLocation hit-tests the same padding.
                textSize = g.MeasureString(this.m_ShowName, this.m_Font);
                m_CurrentPosRectF = new RectangleF(m_CurrentPt.X + 15, m_CurrentPt.Y, textSize.Width, textSize.Height);
                g.FillRectangle(this.sbWhite, (int)m_CurrentPosRectF.X - 5, (int)m_CurrentPosRectF.Y - 1, (int)m_CurrentPosRectF.Width + 10, (int)m_CurrentPosRectF.Height);
                g.DrawRectangle(this.cursorPen, (int)m_CurrentPosRectF.X - 5, (int)m_CurrentPosRectF.Y - 1, (int)m_CurrentPosRectF.Width + 10, (int)m_CurrentPosRectF.Height);
                g.DrawString(this.m_ShowName, this.m_Font, this.sbFont, this.m_CurrentPosRectF, this.sf);
                return;
            }
            g.DrawImage(Properties.Resources.gpsTrack_Cur, m_CurrentPt.X - 7, m_CurrentPt.Y - 30);
        }

        /// <summary>
        /// Refreshes the screen points, then draws the track: a red/lime replay in review mode or
        /// small crosses in live mode. It also moves m_CurrentPt to the review or newest point.
        /// </summary>
        public void ShowPath(Graphics g, Rectangle screenRect, ZenroLor.CoordConvertParams cParams)
        {
            if (liGPSCoords == null || liGPSCoords.Count == 0)
            { return; }
            // Screen points are rebuilt only when cParams differ from the stored CParams.
            this.CalculateScreenCoord(cParams);
            if (beReviewing)
            {
                // When the whole track fits in the screen rectangle, the polyline is drawn as is;
                // otherwise it is clipped to the screen first.
                if (screenRect.Contains(rectTrack))//一般用不到
                {
                    g.DrawLines(penTrack, m_liScreenPts.ToArray());
                }
                else//可能会有点出界
                {
                    Point[] lines = MyMath.MyClipPolyline(m_liScreenPts, MyMath.GetPointsRect(m_liScreenPts), screenRect);
                    g.DrawLines(penTrack, lines);
                }

                // Points up to ReviewingIndex are filled with sbArrived and later ones with
                // sbNoArrived; points off the screen are skipped but still counted so the index
                // stays aligned.
                int iNode = 0;
                foreach (Point pt in m_liScreenPts)
                {
                    if (screenRect.Contains(pt))
                    {
                        if (iNode <= ReviewingIndex)//已点
                            g.FillEllipse(sbArrived, pt.X - 2, pt.Y - 2, 4, 4);
                        else
                            g.FillEllipse(sbNoArrived, pt.X - 2, pt.Y - 2, 4, 4);
                        g.DrawEllipse(penTrackPoint, pt.X - 2, pt.Y - 2, 4, 4);
                    }
                    iNode++;
                }
                m_CurrentPt = m_liScreenPts[ReviewingIndex];
            }
            else
            {
                // Each on-screen point gets a 4×4 cross; the Pen is created per call from
                // cGPStrackColor and disposed at the end.
                if (GISRoverGPS.bNeedShowPath)
                {
                    Pen pen = new Pen(GISRoverGPS.cGPStrackColor);
                    foreach (Point pt in this.m_liScreenPts)
                    {
                        if (!screenRect.Contains(pt))
                        { continue; }
                        g.DrawLine(pen, pt.X - 2, pt.Y - 2, pt.X + 2, pt.Y + 2);
                        g.DrawLine(pen, pt.X - 2, pt.Y + 2, pt.X + 2, pt.Y - 2);
                    }
                    pen.Dispose();
                }
                // The newest point becomes the cursor position in live mode.
                this.m_CurrentPt = this.m_liScreenPts[this.m_liScreenPts.Count - 1];
            }
        }
        

        /// <summary>
        /// 绘制当前活动的移动站点
        /// </summary>
        /// <param name="beShowReviewCurPt">回放历史轨迹时，是否需要显示当前定位点</param>
        public void Show(Graphics g, Rectangle screenRect, ZenroLor.CoordConvertParams cParams, bool beShowReviewCurPt)
        {
            // Draws the path, places the cursor for the current mode and draws it when it is on
            // screen; in review mode the cursor is drawn only when beShowReviewCurPt is true.
            if (liGPSCoords == null || liGPSCoords.Count == 0)
            { return; }
            ShowPath(g, screenRect, cParams);
            if (beReviewing)
            { 
                // A cursor inside the list takes its own point and, as last point, the one before
                // it (or itself at index 0). A cursor at or past the end is clamped to the last
                // point for both.
                if (ReviewingIndex < liGPSCoords.Count)
                {
                    m_CurrentPt = m_liScreenPts[ReviewingIndex];
                    if (ReviewingIndex == 0)
                    {
                        m_LastPt = m_CurrentPt;
                    }
                    else
                    {
                        m_LastPt = m_liScreenPts[ReviewingIndex - 1];
                    }
                }
                else
                {
                    m_LastPt = m_CurrentPt = m_liScreenPts[ReviewingIndex - 1];
                }
            }
            if (beReviewing && !beShowReviewCurPt)
            { return; }
            // The cursor is drawn only when its point lies inside the screen rectangle.
            if (screenRect.Contains(m_CurrentPt))
            { ShowCurrent(g); }

        }



        /// <summary>
        /// 屏幕坐标重新计算,大屏幕变化，比例尺变化时调用
        /// </summary>
        public void CalculateScreenCoord(ZenroLor.CoordConvertParams cParams)
        {
            // Equals on the conversion parameters decides whether to rebuild, so an unchanged view
            // costs no conversions.
            if (!cParams.Equals(this.CParams))
            {
                this.CParams = cParams;
                ReCalculateScreenCoord();
            }
        }
        /// <summary>
        /// 屏幕坐标重新计算
        /// </summary>
        private void ReCalculateScreenCoord()
        {
            // Rebuilds the list in liGPSCoords order, which keeps the index-for-index pairing that
            // the selection and review code rely on.
            this.m_liScreenPts = new List<Point>(liGPSCoords.Count);
            Point ptTmp = new Point();
            foreach (MyRecordGPSCoordInfo gps in this.liGPSCoords)
            {
                ptTmp = VectorLayer.ClientToScreen(this.CParams, gps.GpsCoord.X, gps.GpsCoord.Y);
                m_liScreenPts.Add(ptTmp);
            }
            // rectTrack is only needed for the clipping check in review mode, and a window with
            // no points has none.
            if (beReviewing && m_liScreenPts.Count > 0)
            {
                rectTrack = MyMath.GetPointsRect(m_liScreenPts);
            }
        }
        #endregion

        /// <summary>
        /// 获得最后几个点
        /// </summary>
        private System.Collections.Generic.List<MyRecordGPSCoordInfo> GetCountLastGpsInfo(int count)
        {
            // The flag is true while the index is walked and false on return, whatever it was
            // before. The loop variables named like the m_*Index fields are locals, so the current
            // nodes used for appending are not changed.
            beReviewing = true;
            // Asks for no more records than the file holds; with 40 records and count 100, count
            // becomes 40.
            count = count > m_AllCounts ? m_AllCounts : count;//检查点数
            System.Collections.Generic.List<MyRecordGPSCoordInfo> li = new List<MyRecordGPSCoordInfo>(count);
            //小时索引
            for (int y = liGPSYearIndex.Count - 1; y >= 0; y--)//改成倒序查找                
            {
                GPSYearIndex m_YearIndex = liGPSYearIndex[y];
                for (int m = m_YearIndex.liMonths.Count - 1; m >= 0; m--)//改成倒序查找                    
                {
                    GPSMonthIndex m_MonthIndex = m_YearIndex.liMonths[m];
                    for (int d = m_MonthIndex.liDays.Count - 1; d >= 0; d--)//改成倒序查找                        
                    {
                        GPSDayIndex m_DayIndex = m_MonthIndex.liDays[d];
                        for (int t = m_DayIndex.liHours.Count - 1; t >= 0; t--)//改成倒序查找                            
                        {
                            GPSTimeIndex m_HourIndex = m_DayIndex.liHours[t];
                            //进入此处代表已读到要读取的片段
                            System.Collections.Generic.List<MyRecordGPSCoordInfo> tmp = GetRecordGPSCoordInfo(m_HourIndex.CoordSaveAddress, m_HourIndex.CoordSaveLength);
                            // Example: count 100, newest hour holds 30 and the one before 80. 30
                            // fits, then 30 + 80 > 100, so addCount is 70 and the last 70 of those
                            // 80 go in front, making 100.
                            if (li.Count + tmp.Count <= count)
                            {
                                li.InsertRange(0, tmp);
                                continue;
                            }
                            else
                            {
                                int addCount = count - li.Count;//将超出count的剪去
                                li.InsertRange(0, tmp.GetRange(tmp.Count - addCount, addCount));
                                beReviewing = false;
                                return li;
                            }
                        }
                    }
                }
            }
            beReviewing = false;
            return li;
        }
        /// <summary>
        /// 读取坐标信息
        /// </summary>
        private System.Collections.Generic.List<MyRecordGPSCoordInfo> GetRecordGPSCoordInfo(int saveAddress, int saveLen)
        {
            try
            {
                // Seeks to the range, reads it in one call and decodes records in place. The flag
                // is set to true here and to false on success; on any exception the method returns
                // null and the flag stays true.
                beReviewing = true;
                System.Collections.Generic.List<MyRecordGPSCoordInfo> li = new System.Collections.Generic.List<MyRecordGPSCoordInfo>(64);
                coordFS.Position = saveAddress;
                byte[] data = this.coordBR.ReadBytes(saveLen);
                int readPos = 0, usernameLen = 0, prjnameLen = 0;
                while (readPos < data.Length)
                {
                    // Decoding stops once fewer than 46 bytes remain after the current record.
                    if ((data.Length - readPos) < 46)
                    { break; }
                    MyRecordGPSCoordInfo tmp = new MyRecordGPSCoordInfo();
                    tmp.GpsCoord = new ZenroLor.XGPSCoord();
                    // Field order and widths must match the record layout written in AddGPSCoord.
                    tmp.ID = BitConverter.ToInt32(data, readPos); readPos += 4;
                    tmp.GpsCoord.X = BitConverter.ToDouble(data, readPos); readPos += 8;
                    tmp.GpsCoord.Y = BitConverter.ToDouble(data, readPos); readPos += 8;
                    tmp.GpsCoord.H = BitConverter.ToSingle(data, readPos); readPos += 4;
                    tmp.GpsCoord.Azimuth = BitConverter.ToSingle(data, readPos); readPos += 4;
                    tmp.GpsCoord.gpsInfo.AntannaHeight = BitConverter.ToSingle(data, readPos); readPos += 4;
                    tmp.GpsCoord.gpsInfo.GPSData = BitConverter.ToInt32(data, readPos); readPos += 4;
                    tmp.GpsCoord.gpsInfo.GPSTime = BitConverter.ToInt32(data, readPos); readPos += 4;
                    tmp.GpsCoord.gpsInfo.HDOP = BitConverter.ToSingle(data, readPos); readPos += 4;
                    tmp.GpsCoord.gpsInfo.RecordType = data[readPos++];
                    tmp.GpsCoord.gpsInfo.SolType = data[readPos++];
                    // The name bytes are skipped using their stored lengths; only the numeric
                    // fields are kept.
                    usernameLen = BitConverter.ToInt32(data, readPos); readPos += 4;
                    readPos += usernameLen;
                    prjnameLen = BitConverter.ToInt32(data, readPos); readPos += 4;
                    readPos += prjnameLen;
                    li.Add(tmp);
                }
                beReviewing = false;
                return li;
            }
            catch
            { return null; }

        }
        /// <summary>
        /// Same decoder as GetRecordGPSCoordInfo, but it skips the 4-byte ID and returns bare
        /// XGPSCoord values.
        /// </summary>
        private System.Collections.Generic.List<ZenroLor.XGPSCoord> GetGpsCoord(int saveAddress, int saveLen)
        {
            try
            {
                beReviewing = true;
                System.Collections.Generic.List<ZenroLor.XGPSCoord> li = new System.Collections.Generic.List<ZenroLor.XGPSCoord>(64);
                coordFS.Position = saveAddress;
                byte[] data = this.coordBR.ReadBytes(saveLen);
                int readPos = 0, usernameLen = 0, prjnameLen = 0;
                while (readPos < data.Length)
                {
                    if ((data.Length - readPos) < 46)
                    { break; }
                    ZenroLor.XGPSCoord tmp = new ZenroLor.XGPSCoord();
                    readPos += 4;
                    tmp.X = BitConverter.ToDouble(data, readPos); readPos += 8;
                    tmp.Y = BitConverter.ToDouble(data, readPos); readPos += 8;
                    tmp.H = BitConverter.ToSingle(data, readPos); readPos += 4;
                    tmp.Azimuth = BitConverter.ToSingle(data, readPos); readPos += 4;
                    tmp.gpsInfo.AntannaHeight = BitConverter.ToSingle(data, readPos); readPos += 4;
                    tmp.gpsInfo.GPSData = BitConverter.ToInt32(data, readPos); readPos += 4;
                    tmp.gpsInfo.GPSTime = BitConverter.ToInt32(data, readPos); readPos += 4;
                    tmp.gpsInfo.HDOP = BitConverter.ToSingle(data, readPos); readPos += 4;
                    tmp.gpsInfo.RecordType = data[readPos++];
                    tmp.gpsInfo.SolType = data[readPos++];
                    usernameLen = BitConverter.ToInt32(data, readPos); readPos += 4;
                    readPos += usernameLen;
                    prjnameLen = BitConverter.ToInt32(data, readPos); readPos += 4;
                    readPos += prjnameLen;
                    li.Add(tmp);
                }
                beReviewing = false;
                return li;
            }
            catch
            { return null; }
        }

        /// <summary>
        /// 查询指定时间段内的信息
        /// </summary>
        private System.Collections.Generic.List<MyRecordGPSCoordInfo> GetTimeAreaGpsInfo(int startData, int startTime, int endData, int endTime)
        {
            // Dates are yyyymmdd integers; the year is their first four characters, used to skip
            // years outside the span.
            int startYear = Int16.Parse(startData.ToString().Substring(0, 4));
            int endYear = Int16.Parse(endData.ToString().Substring(0, 4));
            long startDate, endDateTime;
            int indexSaveAdd = 0, saveLen = 0;
            // Date and time are joined into one yyyymmddhhmmss number: 20090123 and 123055 give
            // 20090123123055, and hh:mm:ss is zero-padded to six digits.
            startDate = Convert.ToInt64(startData.ToString() + startTime.ToString("000000"));
            endDateTime = Convert.ToInt64(endData.ToString() + endTime.ToString("000000"));
            bool BeSameHour = false;//开始与结束时间是否超过一小时
            // 5959 is the largest mm:ss part, so BeSameHour is true when end minus start exceeds
            // it, that is when the span can reach past the start's hour.
            if (endDateTime - startDate > 5959)
                BeSameHour = true;
            System.Collections.Generic.List<MyRecordGPSCoordInfo> liResult = new List<MyRecordGPSCoordInfo>(1024);
            bool beFound = false;
            foreach (GPSYearIndex ymObj in liGPSYearIndex)
            {
                // Years are ascending in the index, so years after endYear end the search.
                if (ymObj.Time < startYear) { continue; }
                if (ymObj.Time > endYear) { break; }
                //进入
                foreach (GPSMonthIndex mObj in ymObj.liMonths)
                {
                    foreach (GPSDayIndex dObj in mObj.liDays)
                    {
                        foreach (GPSTimeIndex tObj in dObj.liHours)
                        {
                            // Key of an hour node with minutes and seconds set to zero: year 2009,
                            // month 1, day 23, hour 12 give 20090123120000.
                            long dateTime = Convert.ToInt64(ymObj.Time.ToString() + mObj.Time.ToString("00") + dObj.Time.ToString("00") + tObj.Time.ToString("00") + "0000");
                            // Where the start hour holds no points, the range starts at the
                            // first hour after it.
                            if (indexSaveAdd == 0 && dateTime > startDate) { indexSaveAdd = tObj.CoordSaveAddress; }
                            //minute and second equals zero!
                            if (Math.Abs(dateTime - startDate) <= 5959 && dateTime <= startDate)
                            {
                                // The start lies in this hour. For 20090123123055 and node
                                // 20090123120000 the difference is 3055 ≤ 5959, so reading starts
                                // at this hour's offset.
                                indexSaveAdd = tObj.CoordSaveAddress;
                                // If the end lies in the same hour, this hour's range alone is
                                // read and the search ends.
                                if (!BeSameHour && endDateTime - dateTime <= 5959)
                                {
                                    saveLen = tObj.CoordSaveLength;
                                    beFound = true;
                                    break;
                                }
                                else { continue; }
                            }
                            else if (Math.Abs(dateTime - endDateTime) <= 5959 && dateTime < endDateTime)
                            {
                                // The end lies in this hour. The byte count runs from the start
                                // offset through the end of this hour, because hour ranges follow
                                // one another in the file.
                                if (endDateTime - dateTime <= 5959)
                                {
                                    // Example: start hour at offset 100, end hour at 2000 with
                                    // length 300 gives (2000 − 100) + 300 = 2200 bytes.
                                    saveLen = (tObj.CoordSaveAddress - indexSaveAdd) + tObj.CoordSaveLength;
                                    beFound = true;
                                    break;
                                }
                            }
                        }
                        if (beFound) { break; }
                    }
                    if (beFound) { break; }
                }
                if (beFound) { break; }
            }
            // If no end hour was matched, saveLen stays 0 and the read returns an empty list.
            liResult = GetRecordGPSCoordInfo(indexSaveAdd, saveLen);
            for (int i = 0; i < liResult.Count; i++)//确保收到的点在查询时间范围内
            {
                ZenroLor.XGPSInfo info = liResult[i].GpsCoord.gpsInfo;
                long coordTime = Convert.ToInt64(info.GPSData.ToString() + info.GPSTime.ToString("000000"));
                // Drops records before the start time. If no record reaches the start time,
                // all of them are removed.
                if (coordTime - startDate >= 0 || i == liResult.Count - 1)
                {
                    // RemoveRange drops the i records before the first one at or after the start.
                    // With times 120000, 123000 and 124000 and a start of 123055, two records are
                    // dropped.
                    liResult.RemoveRange(0, coordTime - startDate >= 0 ? i : i + 1);
                    break;
                }
            }
            // Scans from the newest record for the last one at or before the end time and cuts
            // everything after it.
            for (int i = liResult.Count - 1; i >= 0; i--)
            {
                ZenroLor.XGPSInfo info = liResult[i].GpsCoord.gpsInfo;
                long coordTime = Convert.ToInt64(info.GPSData.ToString() + info.GPSTime.ToString("000000"));
                if (coordTime - endDateTime <= 0)
                {
                    // i is incremented so record i, which is within the range, is kept.
                    i++;
                    liResult.RemoveRange(i, liResult.Count - i);
                    break;
                }
            }

            return liResult;
        }
        /// <summary>
        /// Same hour search and trimming as GetTimeAreaGpsInfo, but it reads through GetGpsCoord
        /// and returns bare coordinates for callers outside the class.
        /// </summary>
        public System.Collections.Generic.List<ZenroLor.XGPSCoord> GetTimeAreaGpsCoord(int startData, int startTime, int endData, int endTime)
        {
            int startYear = Int16.Parse(startData.ToString().Substring(0, 4));
            int endYear = Int16.Parse(endData.ToString().Substring(0, 4));
            long startDate, endDateTime;
            int indexSaveAdd = 0, saveLen = 0;
            startDate = Convert.ToInt64(startData.ToString() + startTime.ToString("000000"));
            endDateTime = Convert.ToInt64(endData.ToString() + endTime.ToString("000000"));
            bool BeSameHour = false;//开始与结束时间是否超过一小时
            if (endDateTime - startDate > 5959)
                BeSameHour = true;
            System.Collections.Generic.List<ZenroLor.XGPSCoord> liResult = new List<ZenroLor.XGPSCoord>(1024);
            bool beFound = false;
            foreach (GPSYearIndex ymObj in liGPSYearIndex)
            {
                if (ymObj.Time < startYear) { continue; }
                if (ymObj.Time > endYear) { break; }
                //进入
                foreach (GPSMonthIndex mObj in ymObj.liMonths)
                {
                    foreach (GPSDayIndex dObj in mObj.liDays)
                    {
                        foreach (GPSTimeIndex tObj in dObj.liHours)
                        {
                            long dateTime = Convert.ToInt64(ymObj.Time.ToString() + mObj.Time.ToString("00") + dObj.Time.ToString("00") + tObj.Time.ToString("00") + "0000");
                            // Where the start hour holds no points, the range starts at the
                            // first hour after it.
                            if (indexSaveAdd == 0 && dateTime > startDate) { indexSaveAdd = tObj.CoordSaveAddress; }
                            //minute and second equals zero!
                            if (Math.Abs(dateTime - startDate) <= 5959 && dateTime <= startDate)
                            {
                                indexSaveAdd = tObj.CoordSaveAddress;
                                if (!BeSameHour && endDateTime - dateTime <= 5959)
                                {
                                    saveLen = tObj.CoordSaveLength;
                                    beFound = true;
                                    break;
                                }
                                else { continue; }
                            }
                            else if (Math.Abs(dateTime - endDateTime) <= 5959 && dateTime < endDateTime)
                            {
                                if (endDateTime - dateTime <= 5959)
                                {
                                    saveLen = (tObj.CoordSaveAddress - indexSaveAdd) + tObj.CoordSaveLength;
                                    beFound = true;
                                    break;
                                }
                            }
                        }
                        if (beFound) { break; }
                    }
                    if (beFound) { break; }
                }
                if (beFound) { break; }
            }
            // saveLen is 0 when no end hour matched, which gives an empty list.
            liResult = GetGpsCoord(indexSaveAdd, saveLen);
            for (int i = 0; i < liResult.Count; i++)//确保收到的点在查询时间范围内
            {
                ZenroLor.XGPSInfo info = liResult[i].gpsInfo;
                long coordTime = Convert.ToInt64(info.GPSData.ToString() + info.GPSTime.ToString("000000"));
                // The first record at or after the start sets how many to drop; if none reaches
                // it, the final pass drops them all (i + 1).
                if (coordTime - startDate >= 0 || i == liResult.Count - 1)
                {
                    liResult.RemoveRange(0, coordTime - startDate >= 0 ? i : i + 1);
                    break;
                }
            }
            for (int i = liResult.Count - 1; i >= 0; i--)
            {
                ZenroLor.XGPSInfo info = liResult[i].gpsInfo;
                long coordTime = Convert.ToInt64(info.GPSData.ToString() + info.GPSTime.ToString("000000"));
                // Keeps records up to the last one at or before the end time.
                if (coordTime - endDateTime <= 0)
                {
                    i++;
                    liResult.RemoveRange(i, liResult.Count-i);
                    break;
                }
            }
            return liResult;
        }
        #region 对象节点查询
        /// <summary>
        /// 查询在要求位置处的对象
        /// </summary>
        public ZenroLor.XGPSCoord SelectByLocation(Point tPoint, int allowError)
        {
            // A click inside the drawn label box, with the same 5 px side and 1 px top padding as
            // in ShowCurrent, selects the shown fix.
            if (tPoint.X > m_CurrentPosRectF.X - 5 && tPoint.X < m_CurrentPosRectF.X + m_CurrentPosRectF.Width + 5 && tPoint.Y > m_CurrentPosRectF.Y - 1 && tPoint.Y < m_CurrentPosRectF.Y + m_CurrentPosRectF.Height - 1)
            {
                return m_LastGPSCoord;
            }
            // Otherwise it searches a square of half-width allowError around the click; allowError
            // 3 gives a 6×6 square.
            Rectangle rect = new Rectangle(tPoint.X - allowError, tPoint.Y - allowError, allowError * 2, allowError * 2);
            for (int i = 0; i < m_liScreenPts.Count; i++)
            {
                if (rect.Contains(m_liScreenPts[i]))
                {
                    // The first point found in the square wins; its position in m_liScreenPts
                    // indexes liGPSCoords because the two lists are parallel.
                    return liGPSCoords[i].GpsCoord;
                }
            }
            return null;
        }
        /// <summary>
        /// 查询在要求位置处的对象
        /// </summary>
        public ZenroLor.XGPSCoord SelectByLocation(ZenroLor.XCoord tPoint, double allowError)
        {

            return null;
        }
        /// <summary>
        /// 区域查询选中节点
        /// </summary>
        public System.Collections.Generic.List<ZenroLor.XGPSCoord> SelectByRect(ZenroLor.EdgeBox theEB)
        {
            System.Collections.Generic.List<XGPSCoord> li = new System.Collections.Generic.List<XGPSCoord>();
            return li;
        }
        #endregion
        /// <summary>
        /// 关闭
        /// </summary>
        public void Close()
        {
            // Closing the writers and streams lets Open create new streams over the same files;
            // beOpened is cleared below for that reason.
            coordBW.Close();
            coordFS.Close();
            IndexBW.Close();
            IndexFS.Close();
            // The index tree is dropped, and Open rebuilds it with ReadIndex. liGPSCoords and the
            // screen points are kept as they are.
            liGPSYearIndex.Clear();
            beOpened = false;
            m_StateInfoStr = Properties.Resources.Str_CutoffConnect;
            m_ShowName = (this.m_RoverID).ToString() + m_StateInfoStr;
            m_PrjState = false;
            m_ConnectState = false;
        }
    }
}
