using System.Windows.Forms;
using System.IO.Ports;
using ICSharpCode.SharpZipLib.Zip;
using QUADATIAWin32;

namespace QUADATIA.BlueToothCom
{
    /// <summary>
    /// Values are set explicitly, so the integer form of each state stays fixed. Keep these numbers
    /// unchanged when adding states.
    /// </summary>
    public enum BlueToothStatus
    {
        Close = 0,//关闭
        Open = 1,//已经打开
        Connect = 2,//连接成功
    }
    /// <summary>
    /// No member has an explicit value, so the numbers follow declaration order. Init is 0 and is
    /// the default of this type, and inserting a member shifts every later number. Add new models
    /// at the end.
    /// </summary>
    public enum QType
    {
        /// <summary>
        /// 不确定仪器的状态
        /// </summary>
        Init,
        /// <summary>
        /// 未知类型
        /// </summary>
        Unknow, 
        QSeries, 
        Q1A,     
        Q5B, 
        Q1B,
        QM1,     
        /// <summary>
        /// M3
        /// </summary>
        QM3,    
        /// <summary>
        /// M3 PLUS
        /// </summary>
        QM3P,   
        IH10,   
        /// <summary>
        /// Q6系列
        /// </summary>
        Q6,    
        /// <summary>
        /// Q8系列
        /// </summary>
        Q8,
        /// <summary>
        /// A8系列
        /// </summary>
        A8,   
        /// <summary>
        /// M1H
        /// </summary>
        QM1H, 
        QM3H, 
        QMPH, 
        /// <summary>
        /// Q8H
        /// </summary>
        Q8H,  
        /// <summary>
        /// Q6H
        /// </summary>
        Q6H,  
        /// <summary>
        /// Q5H
        /// </summary>
        Q5H,  
        /// <summary>
        /// Q1H
        /// </summary>
        Q1H   
    }
    /// <summary>
    /// 单位类型
    /// </summary>
    public enum QUADATIA_Units
    {
        /// <summary>
        /// Unknown is 0, so every units field in a new or zeroed reading struct starts as Unknown.
        /// </summary>
        Unknown = 0,
        D = 1,   //度
        F = 2,   //feet（英尺）
        M = 3,   //米
        Y = 4,   //码
        I = 5,   //英尺+英寸
        MM = 6  //mm

    }
    /// <summary>
    /// 仪器类型。
    /// </summary>
    public enum RangeType
    {
        /// <summary>
        /// 未知仪器
        /// </summary>
        Unknown,
        /// <summary>
        /// 天宝la1ka
        /// </summary>
        TrimbleLa1ka, 
        /// <summary>
        /// PLT-IT激光测距仪
        /// </summary>
        LeiKaPltit,
        /// <summary>
        /// laserCraft PLCI手持式激光测距仪
        /// </summary>
        LaserCraftPlci,
        i5000,
        V8,
        /// <summary>
        /// TruPulse360B激光测距仪
        /// </summary>
        TruPulse360B,
        /// <summary>
        /// 徕卡DISTO激光测距仪
        /// </summary>
        LeicaDISTO,
        /// <summary>
        /// The names 005's attribute screens give the i5000 and the TruPulse 360B.
        /// </summary>
        Laser_i5000 = i5000,
        di5000 = i5000,
        Laser_TP360B = TruPulse360B,
        SanFeng_TP360B = TruPulse360B,
    }
    /// <summary>
    /// These readings are plain integers with no unit fields, unlike the rangefinder records.
    /// </summary>
    public struct i5000Data
    {
        public int frequency;
        public int current;
        public int depth;
        public int fieldstrength;
        public int phase;
    } 
    /// <summary>
    /// 徕卡DISTO数据
    /// </summary>
    public struct LeicaDISTOData
    {
        /// <summary>
        /// 斜距
        /// </summary>
        public float SlopeDis;
        /// <summary>
        /// 斜距单位
        /// </summary>
        public QUADATIA_Units SlopeDisUnit;
        /// <summary>
        /// 垂直角
        /// </summary>
        public float Angle;
        /// <summary>
        /// 垂直角单位
        /// </summary>
        public QUADATIA_Units AngleUnit;
        /// <summary>
        /// 水平距离
        /// </summary>
        public float HoriDis;
        /// <summary>
        /// 水平距离单位
        /// </summary>
        public QUADATIA_Units HoriDisUnit;
    }
    /// <summary>
    /// TruPulse360B数据
    /// </summary>
    public struct TruPulse360BData
    {
        /// <summary>
        /// These are struct fields, so copying a TruPulse360BData copies all three readings instead
        /// of sharing them.
        /// </summary>
        public TruPulseData_HV HVData;
        public TruPulseData_HT HTData;
        public TruPulseData_ML MLData;
    }
    public struct TruPulseData_HV
    {
        /// <summary>
        /// Each value is paired with its own unit field, so read them together. A value whose unit
        /// is Unknown may be the zeroed default rather than a reading.
        /// </summary>
        public float HDValue;
        public QUADATIA_Units HDUnits;
        public float AZValue;
        public QUADATIA_Units AZUnits;
        public float INCValue;
        public QUADATIA_Units INCUnits;
        public float SDValue;
        public QUADATIA_Units SDUnits;
    }
    public struct TruPulseData_HT
    {
        public float HTValue;
        public QUADATIA_Units HTUnits;
    }
    /// <summary>
    /// This has the same fields as TruPulseData_HV but is a separate type. One cannot be assigned
    /// to the other without copying field by field.
    /// </summary>
    public struct TruPulseData_ML
    {
        public float HDValue;
        public QUADATIA_Units HDUnits;
        public float AZValue;
        public QUADATIA_Units AZUnits;
        public float INCValue;
        public QUADATIA_Units INCUnits;
        public float SDValue;
        public QUADATIA_Units SDUnits;
    }
}
