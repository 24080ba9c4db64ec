/*
 * Keeps the latest GPS receiver readings, one RealTimeData wrapper per quantity, so a parser can
 * fill them and consumers can read each value with its GetNew freshness flag. The constructor
 * creates every wrapper and gives each its own TimeOut, and Reset clears the GetNew flags it
 * lists. Reading Position may first copy the RMS values from the latest GST record into the
 * position, as m_rms_from_gst decides. TrimbleData turns that copy off by default and enables it
 * for a single Position read only when m_bl_IsBase is false.
 */
using System;

using System.Collections.Generic;
using QUADATIA.Win32;
using QUADATIA.Data;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// GPS数据项
    /// </summary>
    public class GpsData:IDataType
    {
        #region 属性
        private RealTimeData<GpsPoint> m_cPosition;
        /// <summary>
        /// 取得或设置位置信息类
        /// </summary>
        public virtual RealTimeData<GpsPoint> Position
        {
            // Runs on every read: when Rms.GetNew is set and m_rms_from_gst is on, the GST xrms,
            // yrms and hrms overwrite the position's RMS fields before it is returned. Rms.GetNew
            // is not cleared here, so repeated reads repeat the copy.
            get
            {
                if (m_cRms.GetNew)
                {
                    if (m_rms_from_gst)
                    {
                        m_cPosition.Data.XRms = m_cRms.Data.xrms;
                        m_cPosition.Data.YRms = m_cRms.Data.yrms;
                        m_cPosition.Data.HRms = m_cRms.Data.hrms;
                    }
                }
                return m_cPosition;
            }
            protected set { m_cPosition = value; }
        }

        private RealTimeData<Dictionary<int, satellite>> m_cEphemeris;
        /// <summary>
        /// 取得或设置卫星星历类
        /// </summary>
        public virtual RealTimeData<Dictionary<int, satellite>> Ephemeris
        {
            get { return m_cEphemeris; }
            protected set { m_cEphemeris = value; }
        }

        private RealTimeData<double> m_cPdop;
        /// <summary>
        /// 取得或设置pdop值
        /// </summary>
        public virtual RealTimeData<double> Pdop
        {
            get { return m_cPdop; }
            protected set { m_cPdop = value; }
        }

        private RealTimeData<BasePoint> m_cBasePos;
        /// <summary>
        /// 取得或设置基点信息
        /// </summary>
        public virtual RealTimeData<BasePoint> BasePos
        {
            get { return m_cBasePos; }
            protected set { m_cBasePos = value; }
        }

        private RealTimeData<DateTime> m_cTime;
        /// <summary>
        /// 取得或设置时间
        /// </summary>
        public virtual RealTimeData<DateTime> Time
        {
            get { return m_cTime; }
            protected set { m_cTime = value; }
        }

        RealTimeData<GpsInformation> m_cGpsInformation;
        public RealTimeData<GpsInformation> GpsInformation
        {
            get { return m_cGpsInformation; }
            set { m_cGpsInformation = value; }
        }

        private RealTimeData<GST> m_cRms;
        public RealTimeData<GST> Rms
        {
            get { return m_cRms; }
            protected set { m_cRms = value; }
        }

        private RealTimeData<Dop> m_cDOP;
        public RealTimeData<Dop> DOP
        {
            get { return m_cDOP; }
            protected set { m_cDOP = value; }
        }


        private RealTimeData<XYZ> m_cBaseDistance;
        public RealTimeData<XYZ> BaseDistance
        {
            get { return m_cBaseDistance; }
            protected set { m_cBaseDistance = value; }
        }

        private RealTimeData<velocity> m_cVelocity;
        public RealTimeData<velocity> Velocity
        {
            get { return m_cVelocity; }
            protected set { m_cVelocity = value; }
        }

        /// <summary>
        /// True in this class; subclasses may override it.
        /// </summary>
        public virtual bool IsBasePos { get { return true; } }
        #endregion


        public bool IsVerified;

        /// <summary>
        /// Decides whether the Position getter copies RMS values from the GST record. It is true
        /// here, and TrimbleData keeps it false except during a non-base Position read.
        /// </summary>
        protected bool m_rms_from_gst = true;

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public GpsData()
        {
            m_cPosition = new RealTimeData<GpsPoint>();
            m_cEphemeris = new RealTimeData<Dictionary<int, satellite>>();
            m_cPdop = new RealTimeData<double>();
            m_cBasePos = new RealTimeData<BasePoint>();
            m_cTime = new RealTimeData<DateTime>();
            m_cGpsInformation = new RealTimeData<GpsInformation>();
            m_cRms = new RealTimeData<GST>();
            m_cDOP = new RealTimeData<Dop>();
            m_cBaseDistance = new RealTimeData<XYZ>();
            m_cVelocity = new RealTimeData<velocity>();

            // Position, PDOP, RMS, DOP, base distance and velocity get 5, the ephemeris 30, and
            // base position, time and receiver information -1. How TimeOut is applied is up to
            // RealTimeData.
            this.m_cPosition.TimeOut = 5;
            this.m_cEphemeris.TimeOut = 30;
            this.m_cBasePos.TimeOut = -1;
            this.m_cPdop.TimeOut = 5;
            this.m_cTime.TimeOut = -1;
            this.m_cGpsInformation.TimeOut = -1;
            this.m_cRms.TimeOut = 5;
            this.m_cDOP.TimeOut = 5;
            this.m_cBaseDistance.TimeOut = 5;
            this.m_cVelocity.TimeOut = 5;
        }

        #endregion

        #region 公开方法
        /// <summary>
        /// 复位所有信息状态
        /// </summary>
        public virtual  void Reset()
        {
            // Only the GetNew flags change; the data values stay in place, so readers still see
            // the last values but can tell whether anything arrived after this call.
            m_cPosition.GetNew = false;
            m_cEphemeris.GetNew = false;
            m_cBasePos.GetNew = false;
            m_cPdop.GetNew = false;
            m_cTime.GetNew = false;
            m_cGpsInformation.GetNew = false;
            m_cRms.GetNew = false;
            m_cDOP.GetNew = false;
            m_cBaseDistance.GetNew = false;
        }
        #endregion
    }

    /// <summary>
    /// 天宝专用gps
    /// </summary>
    public class TrimbleData : GpsData
    {
        internal BLH bp;
        /// <summary>
        /// When true, Position reads leave the RMS values of the position untouched.
        /// </summary>
        public bool m_bl_IsBase;

        public TrimbleData()
        {
            m_rms_from_gst = false;
        }

        public override RealTimeData<GpsPoint> Position
        {
            get
            {
                // The GST copy is switched on for this one read when the receiver is not a base,
                // and switched off again after base.Position returns, so the flag is false between
                // reads.
                if (!m_bl_IsBase)
                    m_rms_from_gst = true;
                var res= base.Position;
                m_rms_from_gst = false;
                return res;
            }
            protected set
            {
                base.Position = value;
            }
        }
    }
}
