/*
 * Keeps one receiver object for the whole program and passes its parsed data on through this
 * class's own events. InitGPS closes any earlier receiver, reads the settings file, has the
 * factory build a receiver for the configured type and board, and links that receiver's message
 * events to the events here. Subscribers attach to the single instance and do not need to attach
 * again after a new InitGPS. OpenGps opens the receiver and asks for the four logs. The command
 * methods write through the current receiver's data analyzer, and static survey commands go to
 * GpsStaticOperate. InitGPS must succeed before OpenGps or any command method is called, because
 * they all use _gps without checking it.
 */
#region Using directives

using System;
using System.Collections.Generic;
using QUADATIA.CommunicationLibrary;

#endregion
namespace GpsCommon
{
    /// <summary>
    /// 全程序共用的接收机。InitGPS按接收机设置文件(GpsSet)由QuadatiaGpsFactory建立它；板卡解析出的
    /// 位置、时间、DOP、卫星和原始数据经本类的事件转给订阅者，订阅在换接收机后仍然有效；接收机命令
    /// 由板卡协议写出。
    /// </summary>
    public class GpsOperate
    {
        #region Field region
        public delegate void ReceivePositionEventHandler(GpsPoint m);
        public delegate void ReceiveTimeEventHandler(DateTime m);
        public delegate void ReceiveDopEventHandler(Dop m);
        public delegate void ReceiveEphemerisEventHandler(Dictionary<int, satellite> m);
        /// <summary>
        /// Carries the parsed message together with the raw bytes it was parsed from.
        /// </summary>
        public delegate void RecevieOrginDataEventHandler(GpsData m, byte[] commData);
        private static GpsOperate _gpsOperate;

        /// <summary>
        /// InitGPS replaces this only when the factory returns a receiver; when it returns null,
        /// the earlier receiver stays here, already closed.
        /// </summary>
        private QuadatiaGps _gps = null;
        #endregion

        #region Property region
        /// <summary>
        /// 接收机设置文件(GpsSet)，在程序目录下
        /// </summary>
        public static readonly string SetPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QTypeSet.dat");

        /// <summary>
        /// Created on first use without locking, as GpsStaticOperate.
        /// </summary>
        public static GpsOperate Instance
        {
            get
            {
                if (_gpsOperate == null)
                {
                    _gpsOperate = new GpsOperate();
                }
                return _gpsOperate;
            }
        }

        /// <summary>
        /// 当前的接收机；第一次InitGPS之前为null
        /// </summary>
        public QuadatiaGps Gps
        {
            get { return _gps; }
        }
        #endregion

        #region Event region
        public event ReceivePositionEventHandler ReceivePosition;
        public event ReceiveTimeEventHandler ReceiveTime;
        public event ReceiveDopEventHandler ReceiveDop;
        public event ReceiveEphemerisEventHandler ReceiveEphemeris;
        public event RecevieOrginDataEventHandler RecevieOrginData;
        #endregion

        /// <summary>
        /// 按设置文件建立接收机，不打开。设置文件里的机型写回qType；没有设置文件时qType不变，
        /// 用GpsSet的缺省设置。之前的接收机先关闭。
        /// </summary>
        public void InitGPS(ref QType qType)
        {
            // The earlier receiver is closed before anything is read, so it is left closed even
            // when no new receiver can be built.
            CloseGPS();
            GpsSet set = new GpsSet();
            if (set.ReadGpsSet(SetPath))
            {
                qType = set.QType;
            }
            // An unknown board is told by the receiver type, as the factory does for a type alone.
            // The factory shows a message and gives null for a type or board it does not know.
            QuadatiaGps gps = set.OEM_Type == GpsCfg.OEM_Type.unknow
                ? QuadatiaGpsFactory.FromGpsType(set.QUADATIA_Type, set.CommType)
                : QuadatiaGpsFactory.CreateQuadatiaGps(set.QUADATIA_Type, set.CommType, set.OEM_Type);
            // Nothing is wired and _gps is not replaced, so Gps still returns the closed earlier
            // receiver, or null on the first call.
            if (gps == null)
                return;
            // Port and rate are joined with a comma; a port of 3 and a rate of 9600 give "3,9600".
            gps.DeviceSetting = set.Port + "," + set.BaudRate;
            GpsData msg = gps.DataAnalyzer.Msg;
            // Each handler reads the event field when the data arrives, not when it is wired.
            // Subscribers added or removed at any time are reached, and the null check skips
            // events that have no subscribers.
            msg.Position.GetNewData += delegate (GpsPoint m) { if (ReceivePosition != null) ReceivePosition(m); };
            msg.Time.GetNewData += delegate (DateTime m) { if (ReceiveTime != null) ReceiveTime(m); };
            msg.DOP.GetNewData += delegate (Dop m) { if (ReceiveDop != null) ReceiveDop(m); };
            msg.Ephemeris.GetNewData += delegate (Dictionary<int, satellite> m) { if (ReceiveEphemeris != null) ReceiveEphemeris(m); };
            gps.OnData += delegate (GpsData m, byte[] commData) { if (RecevieOrginData != null) RecevieOrginData(m, commData); };
            // Set only after every handler is wired, so Gps never returns a receiver whose data is
            // not forwarded.
            _gps = gps;
        }

        /// <summary>
        /// 打开接收机并请求全部数据(每秒一次)
        /// </summary>
        public bool OpenGps()
        {
            // The logs are requested only when Open succeeds.
            if (_gps.Open())
            {
                RequestAllGpsData(1);
            }
            // The result is the connection state after Open, not the value Open returned.
            return _gps.IsConnected;
        }

        public void CloseGPS()
        {
            if (_gps != null)
            {
                _gps.Close();
            }
        }

        /// <summary>
        /// 请求时间、位置、DOP和卫星数据，间隔interval秒；先清除原有的日志。
        /// </summary>
        public void RequestAllGpsData(int interval)
        {
            // MixLog is given all four logs in one call, each at the same interval; an interval of
            // 1 asks for every log once a second.
            _gps.DataAnalyzer.MixLog(new RequestLog[] {
                new RequestLog(LogData.Time, LogType.interval, interval, false),
                new RequestLog(LogData.Location, LogType.interval, interval, false),
                new RequestLog(LogData.Dop, LogType.interval, interval, false),
                new RequestLog(LogData.Ephemeris, LogType.interval, interval, false) });
        }

        /// <summary>
        /// 卫星截止角(度)。没有角度(静态作业开始前FrmStaticWork就问)时不发送，同静态命令不发空的截止角。
        /// </summary>
        public void SetSatelliteAngle(string angle)
        {
            if (string.IsNullOrEmpty(angle))
                return;
            // The angle must be whole-number text: "15" sends 15, while "15.5" makes int.Parse
            // throw.
            _gps.DataAnalyzer.SetEcutoff(int.Parse(angle));
        }

        /// <summary>
        /// 差分龄期(秒)。只有CSI板卡有这条命令。
        /// </summary>
        public void SetAge(string age)
        {
            // For any other board the cast gives null and nothing is sent.
            ProtocolCSI csi = _gps.DataAnalyzer as ProtocolCSI;
            if (csi != null)
            {
                // Parsed as float and then cut to an integer, so "5.8" sends 5.
                csi.SetAge((int)float.Parse(age));
            }
        }

        /// <summary>
        /// 差分数据格式，名称如ProtocolGps.RefType2Str所给
        /// </summary>
        public void SetGpsWorkMode(string format)
        {
            // Str2RefType turns the name back into the reference type that SetRefType sends.
            _gps.DataAnalyzer.SetRefType(ProtocolGps.Str2RefType(format));
        }

        /// <summary>
        /// 跟踪两颗SBAS卫星(PRN，0为不指定)
        /// </summary>
        public void TrackSatellite(int first, int second)
        {
            // The PRNs are sent as decimal text, so an unspecified satellite goes as "0".
            _gps.DataAnalyzer.WaasSet(first.ToString(), second.ToString());
        }

        // The board protocols of the communication library have no command to switch SBAS or WAAS,
        // to choose the signals tracked or to save the board's settings, so these send nothing.
        public void EableSbas() { }
        public void AutoSbas() { }
        public void DisableSbas() { }
        public void EableWaas() { }
        public void DisableWaas() { }
        public void SetGnssMode(GnssMode mode) { }
        public void SaveConfig() { }

        /// <summary>
        /// 开始静态采集：GpsStaticOperate按机型发送命令，原始数据从它的ReceiveStaticData得到。
        /// 调用前GpsStaticOperate已打开。
        /// </summary>
        public void BeginStaticSurvey(string interval, string cutoff)
        {
            // Both values are passed on as text, unchanged.
            GpsStaticOperate.Instance.SendStartGpsStaticCommand(interval, cutoff);
        }

        public void EndStaticSurvey()
        {
            GpsStaticOperate.Instance.SendEndGpsStaticCommand();
        }
    }
}
