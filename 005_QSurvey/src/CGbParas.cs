/*
 * Application-wide static state for a field-survey program: the current position, map window and
 * scale, layer and feature definitions read from a dictionary, road stake-out parameters,
 * coordinate-conversion parameters, track settings and many mode flags, all shared by every
 * screen. It also provides small helpers: regex checks for numeric and coordinate text, an azimuth
 * calculation, relabelling of receiver fix types as SBAS, a GGA sentence builder with its XOR
 * checksum, and native calls that set the device clock. Several helpers read this shared state.
 * GetAzimuth needs m_DatumPar to be set first. CheckAndGetSbasType depends on m_QType,
 * m_IsConnectServer, m_IsUpGISData and m_SBASPrns. BuildGGA reuses one shared CDms instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CSharpAlgorithmLib;
using QUADATIA.CoordLib;
using QUADATIA.GaussCoorSys;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.IO;
using System.Windows.Forms;
using QSurvey;
using QUADATIA.CommunicationLibrary;
using GpsMessageDecode;
using QUADATIATools;
using GpsCommon;
using QUADATIA.New.VectorData;
using ZenroLor;
using QUADATIA;

namespace QSurvey
{
    /// <summary>
    /// Q上使用的一些全局共同变量
    /// </summary>
    class CGbParas
    {
        public static double m_cursltB;
        public static double m_cursltL;
        public static double m_cursltH;
        public static double m_cursltX;
        public static double m_cursltY;
        public static CRoadSection road;
        public static MyLine myLine;
        public static MyLine myVerLine;

        public static bool getCurent = false;
        public static bool regite = false;//单机注册标志
        public static bool m_bRegiteRemind = false;//注册提示功能，在主界面隔5s提示一次，当注册之后或提示过60次，此变量改为True。
        public static int regiteDay = 0;//剩余使用天数
        public static int[] m_status = new int[4];
        public static string m_Number = string.Empty;
        /// <summary>
        /// Device model read by CheckAndGetSbasType; with the default EasyP, no branch there
        /// changes the reported fix type.
        /// </summary>
        public static QType m_QType = QType.EasyP;
        public static QType ShowQType = QType.EasyP;


        #region 路径
        //安装主目录
        public static string rootPath = string.Empty;
        //工程路径
        public static string rootPrjPath = string.Empty;
        //差分数据 路径
        public static string diffPrjDirecty = rootPrjPath + @"DiffData";
        //后处理差分
        public static string postDiffPrjDirecty = rootPrjPath + @"\PostDiffData";
        //后处理静态
        public static string staticPrjDirecty = rootPrjPath + @"\StaticData";
        //词典 路径
        public static string dicDirecty = rootPath + @"\dic";
        //坐标系统 路径
        public static string coorDirecty = rootPath + @"\coor";
        #endregion

        //行距和边距文件路径
        public static string m_LSdtlFilePath = string.Empty;

        public static CGpsPointInfo analyGGA = null;//解析GGA

        public static float fAzimuth = 0;

        //基准参数
        public static QUADATIADatumPar m_DatumPar = null;
        //临时转换参数
        public static QUADATIATempPar m_TempPar = null;

        ///工作目录
        public static string m_workPath = string.Empty;
        ///词典地址
        public static string m_dicPath = string.Empty;
        //当前工程路径
        public static string m_damPath = string.Empty;
        //静态后处理 路径
        public static string m_postStaticPath = string.Empty;
        //存储使用的词典文件名
        public static string m_dtlFile = string.Empty;

        public static byte bytBat = 0;
        //网格文件全路径
        public static string gridPath = string.Empty;

        //存储Grid网格文件地址
        public static double yminGrid = 0;
        public static double xminGrid = 0;
        public static double ymaxGrid = 0;
        public static double xmaxGrid = 0;

        //屏幕高度
        public static int m_hScreen = 0xca;

        public static int m_wScreen = 0xe6;
        //屏幕左下角横坐标
        public static double m_startX = 0;

        //屏幕左下角纵坐标
        public static double m_startY = 0;

        //屏幕右上角横坐标    
        public static double m_mostX = 0;

        // 屏幕右上角纵坐标
        public static double m_mostY = 0;

        //数据中心横坐标
        public static double m_dCenterX = 0;

        //数据中心纵坐标
        public static double m_dCenterY = 0;

        //比例尺
        public static double m_dScale = 5000;

        public static CoordConvertParams m_ConvertParams = new CoordConvertParams();
        /// <summary>
        /// The capacity arguments here and on the other lists only pre-size storage; the lists grow
        /// past them as items are added.
        /// </summary>
        public static List<VectorLayer> m_VectorLayer = new List<VectorLayer>(1);
        public static List<VectorLayer> m_NewVectorLayer = new List<VectorLayer>(1);
        public static EdgeBox m_edgeBox = new EdgeBox();

        /// <summary>
        /// 解的类型
        /// </summary>
        public static SOLType m_solType = SOLType.Init;

        public static List<String> _addNewFiles = new List<String>(1);
        public static String[] _serText = new String[2];
        public static List<int> _searchLike = new List<int>(1);
        /// <summary>
        /// 更改了字典
        /// </summary>
        public static bool m_alterDic = false;
        //服务器端的发送数据数组
        public static byte[] bytHeaderData = new byte[] { 0x1E, 0x1E, 0x5A, 0x48, 0x44, 0x47, 0x49, 0x53, 0x00, 0x00, 
            0x00,0x00,0x00,0x00,0x00,0x00 };

        /// <summary>
        /// 服务器端请求套间号变化列串
        /// </summary>
        public static List<int> list_iRequestID = new List<int>();

        //此变量只是用于保存本地时间          
        public static DateTime LocalDateTime = new DateTime();
        //支持的SBAS卫星列表
        public static string[] m_SBASPrns = new string[]{ "120", "123", "125", "126", "127", "128", "129", "133", "135", "138" };

        public static UpdateCoordType m_updateType = UpdateCoordType.None;

        public static int m_featureNum = 0;
        /// <summary>
        /// 词典中特征名称的节点名（CReadDicFile.GetFeaIndexbyFeaName）
        /// </summary>
        public static string LyrSet = "Name";
        //图层颜色结构体 声明结构体变量
        public static List<FeaField> FeaFieldAll = new List<FeaField>(1);
        /// <summary>
        /// FeaField is a struct, so copying m_feaField into or out of FeaFieldAll copies its
        /// fields; changes to one copy are not seen in the other, except through the shared
        /// AttributeValue list reference.
        /// </summary>
        public static FeaField m_feaField = new FeaField();
        /// <summary>
        /// 图层属性结构体，用于保存定义属性信息
        /// </summary>
        public struct AttRead
        {
            /// <summary>
            /// Every attribute property, including type, length and precision, is stored as a
            /// string; callers must parse them where numbers are needed.
            /// </summary>
            public string m_attDeafult;
            public string m_attName;
            public string m_attStep;
            public string m_attType;
            public string m_attLength;
            public string m_attPrecision;
            public bool m_bView;
            public bool m_vEdit;
            public bool m_vNull;
        }
        //图层标志结构体
        public struct FeaSign
        {
            public System.Drawing.Color fl;
            public float size;
            public string font;
            public string dwString;
            public byte weight;
            public byte type;
            public System.Drawing.Color bk;
            public byte flType;
        }
        //图层颜色结构体
        public struct FeaField
        {
            public string m_feaName;
            public string m_feaType;
            public string m_feaNote;
            public string m_feaSign;
            public string m_feaMO;
            public string m_feaMT;
            /// <summary>
            /// A default-constructed FeaField leaves this list null, so it must be created before
            /// any attribute is added.
            /// </summary>
            public List<AttRead> AttributeValue;
            /// <summary>
            /// Nested struct, copied by value along with its FeaField.
            /// </summary>
            public FeaSign m_FeaSignSpit;
        }
        //图层编辑结构体
        public struct LyrStatus
        {
            public string feaName;
            public string feaType;
            public bool bEdt;
            public bool bVis;
            public bool readOnly;
        }
        /// <summary>
        /// LyrStatus is also a struct, so changing an entry means writing a modified copy back at
        /// its index.
        /// </summary>
        public static List<LyrStatus> m_LyrStatus = new List<LyrStatus>(10);

        public static AttRead attRead = new AttRead();
        /// <summary>
        /// 点号选择模式
        /// </summary>
        public static byte m_pjSlt = 0x1e;
        /// <summary>
        /// 点号编制模式
        /// </summary>
        public static byte m_piPtNo = 0x1e;
        /// <summary>
        /// 道路参数1
        /// </summary>
        public static double para1 = 0;
        /// <summary>
        /// 道路参数2
        /// </summary>
        public static double para2 = 0;
        /// <summary>
        /// 坐标类型，如xyz，blh，rtk，固定解类型
        /// </summary>
        public static byte pt1Type = 0x03;
        /// <summary>
        /// 坐标类型，如xyz，blh，rtk，固定解类型
        /// </summary>
        public static byte pt2Type = 0x03;
        //存储道路放样参数
        public static int m_staIndex = 0;
        public static int m_offIndex = 0;
        public static byte m_offSide = 0;
        public static double m_addStation = 0;
        public static double m_addOffSide = 0;
        public static double m_endLineX = 0;
        public static double m_endLineY = 0;
        public static double m_stLineX = 0;
        public static double m_stLineY = 0;

        /// <summary>
        /// Imports the native clock setter from the Windows CE core library; SetLastError lets a
        /// caller read the failure code through Marshal.GetLastWin32Error after a zero return.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern int SetLocalTime(ref SystemTime lpSystemTime);

        /// <summary>
        /// Sequential layout with eight 16-bit fields in this exact order is what the native call
        /// expects; reordering or retyping fields would make it read the wrong values.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SystemTime
        {
            public short wYear;
            public short wMonth;
            /// <summary>
            /// SetSystemTime below never fills this field or wMilliseconds, so both stay 0.
            /// </summary>
            public short wDayOfWeek;
            public short wDay;
            public short wHour;
            public short wMinute;
            public short wSecond;
            public short wMilliseconds;
        }

        /// <summary>
        /// Releases a native GDI handle, which is separate from DisposeImage; disposing a managed
        /// Image does not free handles obtained this way.
        /// </summary>
        [DllImport("Coredll.dll")]
        public static extern bool DeleteObject(IntPtr hObject);//释放内存

        /// <summary>
        /// 释放图像
        /// </summary>
        public static void DisposeImage(System.Drawing.Image img)
        {
            // A null image is ignored. The caller's reference is not cleared, so it still points
            // at the disposed image afterwards.
            if (img != null)
            {
                img.Dispose();
            }
        }

        /// <summary>
        /// 是否连接服务器
        /// </summary>
        public static bool m_IsConnectServer = false;

        /// <summary>
        /// 公司类型
        /// </summary>
        public static CompanyType company = CompanyType.Q;

        public static SetData sdata = new SetData();

        /// <summary>
        /// 共点标志
        /// </summary>
        public static ShareNodeIndex shareNodeIndex = ShareNodeIndex.None;

        /// <summary>
        /// 是否采用Gps时间
        /// </summary>
        public static bool m_bIsGpsDateTime = false;

        /// <summary>
        /// 是否上传GIS数据
        /// </summary>
        public static bool m_IsUpGISData = false;

        /// <summary>
        /// 离线作业方式
        /// </summary>
        public static bool m_IsOffLine = false;

        /// <summary>
        /// 正在重新连接
        /// </summary>
        public static bool m_isReconecting = false;

        /// <summary>
        /// 是否使用点校验
        /// </summary>
        public static bool m_bUsePointCheck = false;

        public static double m_deltaB = 0;
        public static double m_deltaL = 0;
        public static double m_deltaH = 0;

        /// <summary>
        /// 点校验文件地址
        /// </summary>
        public static string m_chkPath = String.Empty;

        /// <summary>
        /// 轨迹类型
        /// </summary>
        public static GPSTrackType m_TrackType = GPSTrackType.Time;

        /// <summary>
        /// 轨迹频率
        /// </summary>
        public static double m_dTrackFrequency = 1;

        /// <summary>
        /// 轨迹文件的存储路径
        /// </summary>
        public static string m_strTrackSavePath = @"\System\GPS_TRACK_FILE.Dat";
        /// <summary>
        /// 轨迹查询可见性
        /// </summary>
        public static bool m_bTrackQueryVisible =false;

        /// <summary>
        /// 轨迹开始时间
        /// </summary>
        public static DateTime m_TrackTimeFrom;

        /// <summary>
        /// 轨迹结束时间
        /// </summary>
        public static DateTime m_TrackTimeTo;

        /// <summary>
        /// 正则表达式
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>

        public static bool MatchNuber(string str)
        {
            // Digits with an optional sign and an optional decimal point, so "5", "1.5" and, while
            // a number is typed, "1." match while "1a5" does not.
            Regex r = new Regex(@"^[+-]?[0-9]+\.?[0-9]*$");
            Match m = r.Match(str);
            return m.Success;
        }
        /// <summary>
        /// Same as MatchNuber, but the only sign allowed is '+': "+2.5" and "0" pass, while "-1"
        /// and ".5" fail because at least one digit must come before the point.
        /// </summary>
        public static bool MatchNuberPlus(string str)
        {
            Regex r = new Regex(@"^\+?[0-9]+\.?[0-9]*$");
            Match m = r.Match(str);
            return m.Success;
        }
        /// <summary>
        /// 必须是整数匹配非负负整数:
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool MatchNuberInt(string str)
        {
            // The first digit must be 1 to 9, so only positive integers pass: "+12" is accepted,
            // while "0", "05" and "-3" are rejected.
            Regex r = new Regex(@"^\+?[1-9][0-9]*$");
            Match m = r.Match(str);
            return m.Success;
        }

        /// <summary>
        /// 匹配整数：正整数负整数0
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool MatchNuberIntHaveFu(string str)
        {
            // Any run of digits with an optional sign, so "-0" and "+007" pass but "1.0" does not.
            Regex r = new Regex(@"^[+-]?[0-9]+$");
            Match m = r.Match(str);
            return m.Success;
        }
        /// <summary>
        /// 非法文件名字集:
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool MatchStaticFileName(string str)
        {
            // Matches when the name holds any one of the listed characters.
            Regex r = new Regex(@"[!@#$%^&*()_=<>?]");
            Match m = r.Match(str);
            // True means a listed character was found: "a_b" returns true because underscore is in
            // the set, while "a-b.txt" returns false.
            return m.Success;
        }
        /// <summary>
        /// 合法的文件名字
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool MatchFileName(string str)
        {
            // The whole name must consist of word characters (including non-Latin letters) or the
            // listed symbols. In this verbatim string, '' is one apostrophe and "" is one double
            // quote. Slash is allowed but backslash is not, and an empty string fails.
            Regex r = new Regex(@"^[\w\.\x20\x25\x21#&''"",^$/\{\}()~!@\+\-]+$");
            Match m = r.Match(str);
            return m.Success;
        }


        public static bool MatchLongi(string str)
        {
            // Two degree digits, a point, 4 or 5 fraction digits, 'B', a space and N or S:
            // "31.12345B N" passes, while "131.1234B N" fails.
            Regex r = new Regex(@"^[0-9]{2}\.\d{4,5}B\x20[NS]$");
            Match m = r.Match(str);
            return m.Success;
        }
        public static bool MatchLat(string str)
        {
            // Like MatchLongi, but with three degree digits and W or E: "121.12345B E" passes.
            Regex r = new Regex(@"^[0-9]{3}\.\d{4,5}B\x20[WE]$");
            Match m = r.Match(str);
            return m.Success;
        }


        //度分秒校验
        public static bool MatchLatDD(string str)
        {
            // Degrees, minutes and seconds separated by spaces, then 4 to 6 fraction digits, any
            // number of 'B' and a hemisphere letter: both "31 05 12.3456 N" and "31 05 12.3456B N"
            // pass.
            Regex r = new Regex(@"^[0-9]{2}\x20[0-9]{2}\x20\d{2}.\d{4,6}B*\x20[NS]$");
            Match m = r.Match(str);
            return m.Success;
        }
        public static bool MatchLongiDD(string str)
        {
            // Three-digit-degree form of MatchLatDD, ending in W or E: "121 05 12.3456 E" passes.
            Regex r = new Regex(@"^[0-9]{3}\x20[0-9]{2}\x20\d{2}.\d{4,6}B*\x20[WE]$");
            Match m = r.Match(str);
            return m.Success;
        }

        //度分校验
        public static bool MatchLatDDMMMM(string str)
        {
            // Degrees and decimal minutes with 8 to 10 fraction digits, for example "31
            // 05.12345678 N".
            Regex r = new Regex(@"^[0-9]{2}\x20\d{2}.\d{8,10}B*\x20[NS]$");
            Match m = r.Match(str);
            return m.Success;
        }
        public static bool MatchLongiDDMMM(string str)
        {
            // Three-digit-degree form of the previous check with W or E, for example "121
            // 05.12345678 E".
            Regex r = new Regex(@"^[0-9]{3}\x20\d{2}.\d{8,10}B*\x20[WE]$");
            Match m = r.Match(str);
            return m.Success;
        }


        /// <summary>
        /// 计算方位角
        /// </summary>
        /// <param name="X1"></param>
        /// <param name="Y1"></param>
        /// <param name="X2"></param>
        /// <param name="Y2"></param>
        /// <returns>返回方位角(弧度制)</returns>
        public static double GetAzimuth(double X1, double Y1, double X2, double Y2)
        {
            // m_DatumPar and its PPs must be set before calling. When an axis flag is false, both
            // points are negated on that axis, which flips the sign of the difference so the
            // result is computed as if both axes were positive.
            if (!m_DatumPar.PPs.North)
            {
                X1 = -X1;
                X2 = -X2;
            }
            if (!m_DatumPar.PPs.Eath)
            {
                Y1 = -Y1;
                Y2 = -Y2;
            }

            // The angle is measured from the +X axis turning toward +Y.
            double x = X2 - X1;
            double y = Y2 - Y1;
            // If the two points coincide, no branch runs and this initial value of 1 is returned.
            double azimuth = 1;
            if (x != 0 || y != 0)
            {
                double l = System.Math.Pow(x * x + y * y, 0.5);
                // Each quadrant has its own formula. Where cases overlap (x <= 0 with y == 0),
                // both the second and third branches give π, so their order does not change the
                // result. For example, x=-1, y=1 gives π/2 + acos(0.707) = 3π/4. x=1, y=-1 gives
                // 3π/2 + π/4 = 7π/4.
                if (x > 0 && y >= 0)
                {
                    azimuth = System.Math.Asin(y / l);
                }
                if (x <= 0 && y >= 0)
                {
                    azimuth = Math.PI / 2 + System.Math.Acos(y / l);
                }
                if (x <= 0 && y <= 0)
                {
                    azimuth = (Math.PI + Math.PI / 2) - System.Math.Acos(System.Math.Abs(y) / l);
                }
                if (x > 0 && y < 0)
                {
                    azimuth = (Math.PI + Math.PI / 2) + System.Math.Asin(x / l);
                }
            }
            // The result in radians lies in [0, 2π) for distinct points.
            return azimuth;
        }
        /// <summary>
        /// 向文件中写入数据
        /// </summary>
        /// <param name="strData"></param>
        static public void WriteFile(string strData, string strPath, bool bIsAppend)
        {
            // Encoding.Default is the system code page. bIsAppend chooses between appending and
            // overwriting. I/O errors, such as a missing directory, are thrown to the caller.
            using (StreamWriter swTxt = new StreamWriter(strPath, bIsAppend, System.Text.Encoding.Default))
            {
                swTxt.WriteLine(strData);
                swTxt.Close();
            }
        }

        //检查并校正是否为SBAS解
        public static GpsPositionType CheckAndGetSbasType(GpsPoint msg)
        {
            // Starts from the receiver's reported type; only RTKFIXED can be relabelled SBAS.
            // Example: for NxP while connected and not uploading GIS data, station "133" gives
            // SBAS, while station "0001" stays RTKFIXED.
            GpsPositionType Type = msg.PositionType;
            if (msg.PositionType == GpsPositionType.RTKFIXED)
            {
                if (m_QType == QType.NxP || m_QType == QType.NxH || m_QType == QType.NxF || m_QType == QType.Nx5C || m_QType == QType.Nx5D3)
                {
                    if (m_IsConnectServer && !m_IsUpGISData)
                    {
                        // Exact string comparison against the PRN list, so "0133" or "133 " would
                        // not match.
                        if (m_SBASPrns.Contains(msg.ReferenceStationID))
                        {
                            Type = GpsPositionType.SBAS;
                        }
                    }
                    else
                    {
                        // For these models, when not connected to the server or while uploading
                        // GIS data, every fixed solution is relabelled without checking the
                        // station.
                        Type = GpsPositionType.SBAS;
                    }
                }
                else if (m_QType == QType.N5C || m_QType == QType.N5D || m_QType == QType.N5 || m_QType == QType.N5CNP || m_QType == QType.N5C3 || m_QType == QType.N5D2)
                {
                    Type = GpsPositionType.SBAS;
                }
            }
            // This test uses the original msg.PositionType, so it cannot overlap the RTKFIXED
            // block above. All three coordinates must be exactly zero.
            if (m_QType == QType.Nx5D3 && msg.PositionType == GpsPositionType.Invalied && msg.Blh84.B == 0 && msg.Blh84.L == 0 && msg.Blh84.H == 0)
            {
                Type = GpsPositionType.SBAS_Intergrated;
            }
            return Type;
        }
    

        /// <summary>
        /// 显示消息;
        /// </summary>
        /// <param name="strMsg"></param>
        public static void ShowMessage(string strMsg)
        {
            // The message box is modal, so the caller blocks until the user closes it.
            MessageBox.Show(strMsg);
        }

        //时间设置函数
        public static void SetSystemTime(DateTime dt)
        {
            // The fields of dt are copied as they are, whatever its Kind, and SetLocalTime treats
            // them as local time, so callers should pass a local DateTime. Sub-second precision is
            // dropped.
            SystemTime st = new SystemTime();

            st.wDay = (short)dt.Day;
            st.wMonth = (short)dt.Month;
            st.wYear = (short)dt.Year;
            st.wHour = (short)dt.Hour;
            st.wMinute = (short)dt.Minute;
            st.wSecond = (short)dt.Second;

            SetLocalTime(ref st);
        }
        /// <summary>
        /// BuildGGA sets Radian on this one shared instance, so calls must not run concurrently.
        /// </summary>
        private static CDms _dms = new CDms();//角度类实例
        /// <summary>
        /// Builds a GGA sentence from position, time, fix type, satellite count and horizontal RMS.
        /// It prepends '$' and appends the checksum after '*', with no line terminator.
        /// </summary>
        public static string BuildGGA(GpsData gpsData)
        {
            StringBuilder strNMEA = new StringBuilder("GPGGA,");
            string myTimeString = null;
            string strBuffer;

            // Only hours, minutes and seconds are used; the fractional part is always ".00".
            myTimeString = gpsData.Time.Data.Hour.ToString("00") + gpsData.Time.Data.Minute.ToString("00") + gpsData.Time.Data.Second.ToString("00") + ".00,";
            strNMEA.Append(myTimeString);
            _dms.Radian = gpsData.Position.Data.Blh84.B; //计算纬度信息   
            // The minutes field is m plus s/60. For example, d=31, m=30, s=45 with positive Radian
            // gives "3130.7500000N". The hemisphere comes from the sign of Radian, and the
            // absolute values are used for the parts.
            strBuffer = Math.Abs(_dms.d).ToString("00") + (Math.Abs(_dms.m) + Math.Abs(_dms.s) / 60).ToString("00.0000000") + (_dms.Radian < 0 ? "S" : "N"); //NMEA的ddmm.mmmm
            // Splits the trailing hemisphere letter into its own field, turning "3130.7500000N"
            // into "3130.7500000,N,".
            strNMEA.Append(strBuffer.Substring(0, strBuffer.Length - 1) + "," + strBuffer[strBuffer.Length - 1] + ",");
            _dms.Radian = gpsData.Position.Data.Blh84.L; //计算经度信息           
            // Longitude uses three degree digits: d=121, m=5, s=6 gives "12105.1000000E".
            strBuffer = Math.Abs(_dms.d).ToString("000") + (Math.Abs(_dms.m) + Math.Abs(_dms.s) / 60).ToString("00.0000000") + (_dms.Radian < 0 ? "W" : "E");//NMEA的dddmm.mmmm
            strNMEA.Append(strBuffer.Substring(0, strBuffer.Length - 1) + "," + strBuffer[strBuffer.Length - 1] + ",");
            // Maps each fix type to a GGA quality digit. DGPS, SBAS and SBAS_Intergrated all give
            // 2, and unlisted types give 0, the same as Invalied.
            switch (gpsData.Position.Data.PositionType)
            {
                case GpsPositionType.DGPS:
                    strNMEA.Append("2");
                    break;
                case GpsPositionType.SBAS_Intergrated:
                    strNMEA.Append("2");
                    break;
                case GpsPositionType.RTKFIXED:
                    strNMEA.Append("4");
                    break;
                case GpsPositionType.RTKFLOAT:
                    strNMEA.Append("5");
                    break;
                case GpsPositionType.AUTONOMOUS:
                    strNMEA.Append("1");
                    break;
                case GpsPositionType.Invalied://定位无效
                    strNMEA.Append("0");
                    break;
                case GpsPositionType.PPP:
                    strNMEA.Append("9");
                    break;
                case GpsPositionType.SBAS:
                    strNMEA.Append("2");
                    break;
                default:
                    strNMEA.Append("0");
                    break;
            }
            // The satellite count gets a literal leading "0": 8 gives "08" and 12 gives "012".
            // HorizontalRms fills the HDOP field with "#0.0#", so 1.234 becomes "1.23" and 0.5
            // becomes "0.5".
            strNMEA.Append(",0" + gpsData.Ephemeris.Data.Count.ToString() + "," + gpsData.Position.Data.HorizontalRms.ToString("#0.0#") + ",");
            // The geoid separation is written as a fixed 0.0, the age and station fields stay
            // empty, and the trailing '*' marks where the checksum goes.
            strNMEA.Append(gpsData.Position.Data.Blh84.H.ToString("#0.0#") + ",M,0.0,M,,*");
            // The helper returns "$" followed by the hex sum. The '$' goes at the front and the
            // hex digits after '*', for example "$GPGGA,...*4F".
            string strStartDollar = CalcNMEACheckSum(strNMEA.ToString());
            strNMEA.Insert(0, strStartDollar[0]).Append(strStartDollar.Substring(1));//检验码
            return strNMEA.ToString();

        }

        /// <summary>
        /// XORs every character except '$', CR, LF and '*'. For the string built above, that is
        /// exactly the text between '$' and '*'. Example: "AB" gives 0x41 ^ 0x42 = 0x03, returned
        /// as "$03"; "X02" pads to two upper-case hex digits.
        /// </summary>
        private static string CalcNMEACheckSum(string nmea)
        {
            int nSum = 0;
            for (int i = 0; i < nmea.Length; i++)
                if ((nmea[i] != '$') && (nmea[i] != '\r') && (nmea[i] != '\n') && (nmea[i] != '*'))
                    nSum ^= nmea[i];           // Accumulate checksum
            return ("$" + nSum.ToString("X02"));
        }
    }
}
