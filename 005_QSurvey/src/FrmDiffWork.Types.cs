/*
 * Declares the FrmDiffWork form's shared static state and the nested enums and structs that
 * describe map selections, collection and selection modes, temporary coordinates and calculation
 * results. The statics belong to the class, so every instance sees the same current feature name,
 * file flag and Bluetooth form reference. The structs are value types with public fields. Copies
 * are independent, and a default instance has every number at zero and every string null.
 */
using System.Windows.Forms;
using System.Drawing;
using System.IO.Ports;
using System.Net.Sockets;
using System.Xml.Serialization;

using System.Drawing.Text;
using System.Resources;
using System.Security.Permissions;
using System.Media;

using ExifLib;

using System.Data.Common;
using System.Data.SQLite;

using QUADATIA.UI;
using QUADATIA.Symbol;
using ZenroLor;                  //矢量文件处理
using QUADATIA.GISLayer;                 //ZHD地图
using OpenNETCF.Threading;          //.NET Compact Frameword多线程的扩展,UI交互
using QUADATIA.BlueToothCom;             //蓝牙
using QUADATIA.RoverEngineCom;           //流动站算法接口
using CSharpAlgorithmLib;           //转换参数计算接口
using QUADATIACore;                      //内业坐标系统转换
using QUADATIA.Struct;                   //ZHD采集器结构
using QUADATIA.Main.TopTools;            //主界面顶部工具栏
using QUADATIA.CommunicationLibrary;     //解析串口数据接口
using QUADATIA.RoverEngineCom.Struct;    //流动站算法结构
using QUADATIA.OCX;                      //第三方控件
using QUADATIA.Core;                     //型正算活计算
using QUADATIA.WinAPI;                   //Win32API
using QUADATIA.Core.CommonData;          //通用数据
using QUADATIA.Core.NativeData;          //原生数据格式
using CoordSetCE;                   //矢量比例尺缩放CS文件
using OpenNETCF.Drawing;            //OpenNET
using QUADATIAGeoToolboxEngineProject.CoreEngine;


using QSurvey.Main.HomeTools;       //文件夹管理界面
using QSurvey.Main.TopTools;        //顶部菜单
using QSurvey.Main.FarTools;        //顶部菜单右侧，如控件
using QSurvey.Main.Misc;            //辅助控件
using QSurvey.Main.BottomTools;     //底部菜单
using QSurvey.Main.NearTools;       //底部菜单左侧，如报警声音
using QSurvey.FileManage;           //文件管理界面
using QSurvey.CoordTrans;           //坐标系统转换界面
using QSurvey.CoordManage;          //求转换参数界面
using QSurvey.Encode;               //编码库界面
using QSurvey.Set;                  //设置界面
using QSurvey.Measure;              //量测界面
using CS;

namespace QSurvey
{
    public partial class FrmDiffWork : Form
    {
        #region 定义全局变量
        /// <summary>
        /// Starts empty and is shared across all FrmDiffWork instances, as is m_bHaveFile below.
        /// </summary>
        public static string currentFeature = string.Empty;     //该项目当前所用矢量文件名称
        public static bool m_bHaveFile = false;        //该项目是否已经有矢量文报
        /// <summary>
        /// Delegate types matching handlers that take one GpsPoint or one float value.
        /// </summary>
        private delegate void UpdatePosition(GpsPoint m);
        private delegate void UpdateDop(float dop);
        /// <summary>
        /// Detail is value 0, so a default SelectionInfo reports Detail rather than None; None has
        /// to be assigned explicitly to mean that nothing is selected.
        /// </summary>
        public enum EntityType
        {
            Detail,
            Point,      
            Area,
            Line,
            None
        }
        /// <summary>
        /// Point is the zero default here, so a default value means point selection, not None.
        /// </summary>
        public enum SelectType
        {
            Point,
            Rectangle,
            None
        }
        /// <summary>
        /// Byte-backed, so the members are 0, 1 and 2 in declaration order and each fits in one
        /// byte.
        /// </summary>
        public enum CalcMode : byte
        {
            calcTemp,
            calcSlt,
            calcScale
        }
        /// <summary>
        /// 矢量地图上选中的实体信息
        /// </summary>
        public struct SelectionInfo
        {
            /// <summary>
            /// Holds the picked point both as WGS B, L, H and as plane X, Y, Z; the two triples are
            /// stored side by side, and nothing here keeps them consistent.
            /// </summary>
            public double WGS_B, WGS_L, WGS_H;
            public double Plane_X, Plane_Y, Plane_Z;
            public EntityType EntityType;
            public string LayerName;
            /// <summary>
            /// LayerIndex and EntityIndex default to 0, which is also a valid first index, so a
            /// zero alone does not show that nothing was picked.
            /// </summary>
            public int LayerIndex;
            public int EntityIndex;
        }
        public enum RecMode:byte
        {
            Normal,     //正常采集
            SelectRec,  //选点采集
        }
        /// <summary>
        /// 存储量测选取点所在矢量临时点数据存储文件中的坐标索引
        /// </summary>
        public struct SelectTempCoordIndex
        {
            /// <summary>
            /// startInTemp and countInTemp mark a half-open range: start 10 with count 3 covers
            /// temporary entries 10, 11 and 12.
            /// </summary>
            public int sltDwID;     //矢量文件中的实体ID；
            public int startInTemp; //actX临时坐标数据中的起始索引
            public int countInTemp; //对应dw实体ID的总共临时坐标个数
        }
        private enum CurrentDrawState : byte
        {
            None,
            ZoomRectDrawing
        }
        /// <summary>
        /// None is the last member here (value 2), but in UpGIS it is 0, so casts from stored bytes
        /// must follow each enum's own numbering.
        /// </summary>
        private enum AutoType:byte
        {
            autoDis,   //auto distance 自动距离
            autoTime,  //auto time 自动时间
            None,
        }
        private enum AreaType:byte
        {
            AllArea,
            FreeTaxArea
        }
        public enum UpGIS:byte
        {
            None,
            Prj,
            Dic,
            Dam,
        }
        /// <summary>
        /// Pairs plane x and y with geographic B and L for one computed point.
        /// </summary>
        public struct calcTempCoord
        {
            public double calcx;
            public double calcy;
            public double calcB;
            public double calcL; 
        }
        public struct SharedPoints
        {
            public double db;
            public double dl;
        }

        /// <summary>
        /// Positions use double while tempZ, tempH and the other measurement fields use float,
        /// which keeps only about seven significant digits; tempDate and tempTime are plain ints,
        /// and their encoding is not defined here.
        /// </summary>
        public struct tempCoor
        {
            public double tempB;
            public double tempL;
            public double tempX;
            public double tempY;
            public float tempZ;
            public float tempH;
            public byte tempPjName;
            public float tempHdop;
            public float tempAnteHeight;
            public int tempDate;
            public int tempTime;
            public byte tempCollectType;
            public byte tempSolType;
        }
        /// <summary>
        /// selectType is a string rather than SelectType or EntityType, so any check against it
        /// compares text.
        /// </summary>
        public struct selectInfo
        {
            public string selectFea;
            public string selectType;
            public int selectNum;
        }
        /// <summary>
        /// Static and null until assigned, so one Bluetooth form instance is shared by all users of
        /// the class; check it for null before use.
        /// </summary>
        public static QUADATIA.BlueToothCom.FrmBlueTooth frmBlueTooth = null;
        #endregion
    }
}
