/*
 * Keeps the latest GPS position, time, HDOP, antenna height and solution code, and packs them into
 * one binary frame in the static bytSendGpsData for forwarding. Values arrive through GpsOperate
 * events hooked by RegisterGpsDataEvent, or through the Analyze methods called directly. Time and
 * HDOP updates only store values; a position update rebuilds the frame, so the frame carries the
 * time and HDOP received before it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GpsCommon;
using System.IO;
using QUADATIA.CommunicationLibrary;
using QUADATIA;

namespace QSurvey
{
    class CGpsPointInfo
    {
        /// <summary>
        /// Static, so every instance writes the same buffer, and each rebuild replaces it with a
        /// new array.
        /// </summary>
        public static byte[] bytSendGpsData;      //待转发的数据区
        private double m_dB;
        private double m_dL;
        private float m_dH;
        private byte m_solLimitOrd;
        private float m_hdop;
        private float m_antHeight = 1.5f;
        private int m_date;
        private int m_time;

        private List<Byte> lbGpsBytes = new List<byte>(1);
        private DateTime dt = new DateTime();

        public CGpsPointInfo()
        {
            // Builds a first frame from default field values so the buffer holds a frame as soon
            // as an instance exists.
            GetGpsData();
            bytSendGpsData = lbGpsBytes.ToArray();
        }

        public void Instance_ReceivePosition(GpsPoint m)
        {
            m.PositionType = CGbParas.CheckAndGetSbasType(m);//此句是增加了接受Gsa报文判定SBASS解的逻辑判断
            GetGPSSolution(m.PositionType);

            m_dB = m.Blh84.B;
            m_dL = m.Blh84.L;
            // The antenna height is subtracted from the reported height after converting to float,
            // and is also sent as its own field.
            m_dH = Convert.ToSingle(m.Blh84.H) - CGbParas.sdata.m_AnteH;
            m_antHeight = CGbParas.sdata.m_AnteH;

            GetGpsData();
            bytSendGpsData = lbGpsBytes.ToArray();
        }

        public void Instance_ReceiveTime(DateTime Time)
        {
            DateTime dt = Time.ToLocalTime();
            // Packs the local date as a decimal yyyymmdd and the time as hhmmss, e.g. 9:05:07
            // gives 90507.
            m_date = dt.Date.Year * 10000 + dt.Date.Month * 100 + dt.Date.Day;
            m_time = dt.Hour * 10000 + dt.Minute * 100 + dt.Second;
        }

        public void Instance_ReceiveDop(Dop m)
        {
            m_hdop = Convert.ToSingle(m.HDop);
        }

        /// <summary>
        /// A type matched by no branch leaves m_solLimitOrd at its previous value; RtProject and
        /// RtDgps both give 0.
        /// </summary>
        private void GetGPSSolution(GpsPositionType type)  //此处定义的solLimitOrd与GPS卡片返回的值相同
        {
            if (type == GpsPositionType.RtProject)
            {
                m_solLimitOrd = 0;
                return;
            }
            if (type == GpsPositionType.PostProcess)
            {
                m_solLimitOrd = 1;
                return;
            }
            if (type == GpsPositionType.RtFloatSolution)
            {
                m_solLimitOrd = 2;
                return;
            }
            if (type == GpsPositionType.RtFixedSolution)
            {
                m_solLimitOrd = 5;
                return;

            }
            if (type == GpsPositionType.WideArea)
            {
                m_solLimitOrd = 9;
                return;
            }
            if (type == GpsPositionType.Beacon)
            {
                m_solLimitOrd = 4;
                return;
            }
            if (type == GpsPositionType.Autonomy)
            {
                m_solLimitOrd = 7;
                return;
            }
            if (type == GpsPositionType.RtDgps)
            {
                m_solLimitOrd = 0;
                return;
            }
        }

        
        /*获取GPS数据，并组织成接收端要求的格式*/
        private void GetGpsData()
        {
            //先清空每次上传的报文集合，再Clear并放入重组之后的报文
            lbGpsBytes.Clear();
            lbGpsBytes.TrimExcess();
            lbGpsBytes.AddRange(new byte[] { 30, 30, (byte)'Z', (byte)'H', (byte)'D', (byte)'G', (byte)'I', (byte)'S' });//帧头、类型

            // Eight zero bytes; after the length is inserted at index 8 they sit at offsets 12 to
            // 19.
            lbGpsBytes.AddRange(new byte[8] { 0, 0, 0, 0, 0, 0, 0, 0 });

            // Equals the number of values appended after it, latitude through azimuth.
            int iNum = 9;
            lbGpsBytes.AddRange(BitConverter.GetBytes(iNum));
            // BitConverter writes in the machine's byte order.
            lbGpsBytes.AddRange(BitConverter.GetBytes(m_dB));
            lbGpsBytes.AddRange(BitConverter.GetBytes(m_dL));
            lbGpsBytes.AddRange(BitConverter.GetBytes(m_dH));
            lbGpsBytes.AddRange(BitConverter.GetBytes(m_date));
            lbGpsBytes.AddRange(BitConverter.GetBytes(m_time));
            lbGpsBytes.AddRange(BitConverter.GetBytes(m_hdop));
            lbGpsBytes.AddRange(BitConverter.GetBytes(m_antHeight));
            lbGpsBytes.Add((byte)m_solLimitOrd);
            lbGpsBytes.AddRange(BitConverter.GetBytes(CGbParas.fAzimuth));

            lbGpsBytes.Add(0x0D);
            lbGpsBytes.Add(0x0A);
            
            //将帧长度写入报文合适的位置
            Int32 ilen = (int)lbGpsBytes.Count + 4;
            // Placed right after the 8-byte header.
            lbGpsBytes.InsertRange(8, BitConverter.GetBytes(ilen));
        }

        private void WriteFile(string strData)
        {
            //写日志文件
            string logPath = CGbParas.rootPath + "\\QGpsPointInfo.txt";
            // AppendText creates the file if it does not exist.
            using (StreamWriter Wr = File.AppendText(logPath))
            {
                Wr.WriteLine(strData);
                Wr.Close();
            }
        }

        /// <summary>
        /// Same work as Instance_ReceivePosition without the SBAS check; here the antenna height is
        /// subtracted in double before converting.
        /// </summary>
        public void AnalyzeGpsPositionData(GpsPoint gpsPoint)
        {
            this.m_dB = gpsPoint.Blh84.B;
            this.m_dL = gpsPoint.Blh84.L;
            this.m_dH = Convert.ToSingle(gpsPoint.Blh84.H - CGbParas.sdata.m_AnteH);
            this.m_antHeight = CGbParas.sdata.m_AnteH;
            GetGPSSolution(gpsPoint.PositionType);
            GetGpsData();
            bytSendGpsData = lbGpsBytes.ToArray();
        }

        /// <summary>
        /// Unlike Instance_ReceiveTime, uses the time as given with no conversion to local time.
        /// </summary>
        public void AnalyzeGpsTimeData(DateTime gpsTime)
        {
            this.m_date = gpsTime.Year * 10000 + gpsTime.Month * 100 + gpsTime.Day;
            this.m_time = gpsTime.Hour * 10000 + gpsTime.Minute * 100 + gpsTime.Second;
        }

        public void AnalyzeGpsHdopData(Dop gpsDop)
        {
            // Only stored; it reaches the frame at the next position update.
            this.m_hdop = Convert.ToSingle(gpsDop.HDop);
        }

        /// <summary>
        /// Each extra call adds another subscription, so handlers would run more than once per
        /// event.
        /// </summary>
        public void RegisterGpsDataEvent()
        {
            GpsOperate.Instance.ReceiveTime += new GpsOperate.ReceiveTimeEventHandler(Instance_ReceiveTime);
            GpsOperate.Instance.ReceivePosition += new GpsOperate.ReceivePositionEventHandler(Instance_ReceivePosition);
            GpsOperate.Instance.ReceiveDop += new GpsOperate.ReceiveDopEventHandler(Instance_ReceiveDop);
        }

        /// <summary>
        /// Removal works with new delegate objects because delegates compare equal by target and
        /// method.
        /// </summary>
        public void UnregisterGpsDataEvent()
        {
            GpsOperate.Instance.ReceiveTime -= new GpsOperate.ReceiveTimeEventHandler(Instance_ReceiveTime);
            GpsOperate.Instance.ReceivePosition -= new GpsOperate.ReceivePositionEventHandler(Instance_ReceivePosition);
            GpsOperate.Instance.ReceiveDop -= new GpsOperate.ReceiveDopEventHandler(Instance_ReceiveDop);
        }
    }
}
