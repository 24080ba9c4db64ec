using System;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// 差分数据格式
    /// </summary>
    public enum RefType
    {
        RTCA,
        RTCM23,
        RTCM30,
        CMR,
        NovAtel,
        UNICORE
    }

    /// <summary>
    /// 日志请求的数据项
    /// </summary>
    public enum LogData
    {
        Time,
        Location,
        Dop,
        BaseLocation,
        Ephemeris,
        SpeedAzi
    }

    /// <summary>
    /// 日志方式：定时、一次、变化时、取消
    /// </summary>
    public enum LogType
    {
        interval,
        once,
        onchanged,
        cancel
    }

    /// <summary>
    /// LogMixData可请求的语句，Clear关闭全部输出
    /// </summary>
    public enum LogDataType
    {
        Clear,
        GGA,
        GST,
        GSV,
        RMC,
        VTG,
        ZDA
    }

    /// <summary>
    /// 基准站类型
    /// </summary>
    public enum BaseType
    {
        RTK,
        RTD
    }

    /// <summary>
    /// 卫星系统
    /// </summary>
    public enum SvType
    {
        GPS,
        GLONASS,
        SBAS
    }

    /// <summary>
    /// 卫星跟踪状态(无协议填写)
    /// </summary>
    public enum SatelliteTrackStatus
    {
    }

    /// <summary>
    /// NovAtel跟踪锁定状态(无协议填写)
    /// </summary>
    public enum TrackLockStatus
    {
    }

    /// <summary>
    /// NovAtel BESTPOS解状态(无协议填写)
    /// </summary>
    public enum BestposSolutionState
    {
    }

    /// <summary>
    /// NovAtel BESTPOS定位类型(无协议填写)
    /// </summary>
    public enum BestposPositionType
    {
    }

    /// <summary>
    /// NovAtel BESTPOS单系统使用标志(无协议填写)
    /// </summary>
    public enum SingleUseMask
    {
    }

    /// <summary>
    /// CSI主机的差分源
    /// </summary>
    public enum Csi_Refrance_Mode
    {
        Radio,
        Gprs,
        Beacon,
        Sbase,
        Rtk
    }

    /// <summary>
    /// CSI主机$PCSI信标状态
    /// </summary>
    public class PCSIData
    {
        /// <summary>
        /// 0: L2, 1: L1
        /// </summary>
        public int Channel;
        public float Frequency;
        /// <summary>
        /// 0: AUTO, 1: FIX, 255: 其他
        /// </summary>
        public int TrackMode;
        public int MSKRate;
        public string RTCMRate = string.Empty;
        public float SignalStrength;
        public float SignalNoiseRatio;
        public float MessageThroughput;
        public float Quality;
        public string StationID = string.Empty;
    }
}
