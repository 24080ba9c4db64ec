/*
 * Turns a GPS receiver's byte stream into time, position, velocity, DOP and satellite records in
 * Msg, and sends receiver commands either as NMEA-style text sentences or as binary frames.
 * SearchOne cuts binary frames out of the shared receive buffer and keeps the newest payload of
 * two message IDs. Analyze must run afterwards to decode those payloads and clear them. When
 * FromNmea is set, both steps also pass the remaining data to the base class. Decoding message
 * 0x29 fills the tracked-satellite list that later filters message 0x04. The Log methods and
 * Initialize pick the text or binary form from FromNmea, and every binary command is framed by
 * Send.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace QUADATIA.CommunicationLibrary
{
    #region SiRF v2.97
    /// <summary>
    /// Keeps two pending payloads and the tracked-satellite list between SearchOne and Analyze
    /// calls, so this decoding state belongs to one receive stream.
    /// </summary>
    public class ProtocolSiRF : ProtocolGps
    {
        #region 字段
        /// <summary>
        /// Each value is sent as the first number after BDB1F in the text rate commands built by
        /// SiRFMixLog and the Log methods; ZDA is 8, and 6 and 7 have no member.
        /// </summary>
        public enum SiRFLogType
        {
            GGA = 0x00,
            GLL = 0x01,
            GSA = 0x02,
            GSV = 0x03,
            RMC = 0x04,
            VTG = 0x05,
            ZDA = 0x08
        }

        /// <summary>
        /// Chooses the command and parsing path: true sends text sentences and also runs the base
        /// text parser, false sends binary frames only and is the only case in which SetEcutoff
        /// sends anything.
        /// </summary>
        public bool FromNmea;
        /// <summary>
        /// Latest payload of binary message 0x04, at least 179 bytes, set by SearchOne and set back
        /// to null by Analyze once decoded; a newer frame arriving before Analyze replaces it.
        /// </summary>
        protected byte[] m_bzSVData;
        /// <summary>
        /// Latest payload of binary message 0x29, at least 90 bytes, kept and cleared the same way;
        /// its bytes 19 to 22 also rebuild the tracked-satellite list.
        /// </summary>
        protected byte[] m_bzPTData;

        /// <summary>
        /// 跟踪卫星列表
        /// </summary>
        List<int> TracePrn = new List<int>();

        #endregion

        #region 构造/析构

        /// <summary>
        /// Both constructors hand a new SiRFData to the base class together with the link.
        /// </summary>
        public ProtocolSiRF(ICommunication comm)
            : base(new SiRFData(), comm)
        {
        }

        public ProtocolSiRF(System.IO.Ports.SerialPort comm)
            :base(new SiRFData(), comm)
        {
        }

        #endregion

        #region 数据解析

        /// <summary>
        /// Scans buf for frames laid out as A0 A2, a two-byte big-endian payload length, the
        /// payload, two checksum bytes and B0 B3, and removes each complete one from buf. For a
        /// header A0 A2 00 5B the payload is 91 bytes and the whole frame 99 bytes, with the end
        /// marker at offsets 97 and 98 from the frame start.
        /// </summary>
        public override void SearchOne(List<byte> buf)
        {
            for (int i = 0; i < buf.Count; i++)
            {
                // Eight bytes is the smallest frame, one with an empty payload; a shorter tail
                // stays in buf for a later call.
                if (buf.Count - i < 8)
                {
                    break;
                }

                if (buf[i] == 0xA0 && buf[i + 1] == 0xA2)
                {
                    //取得数据长度
                    byte[] tmp = new byte[2];
                    // The length arrives high byte first; swapping it into tmp lets BitConverter
                    // read it correctly on a little-endian host.
                    tmp[0] = buf[i + 3];
                    tmp[1] = buf[i + 2];
                    int len = BitConverter.ToUInt16(tmp, 0);

                    //数据长度不够
                    if (buf.Count - i < len + 8)
                    {
                        // An incomplete frame stops the scan and stays in buf, with everything
                        // after it, until more bytes arrive.
                        break;
                    }

                    // When the end marker is not where the length says, nothing is removed and the
                    // scan moves on by one byte, so a stray A0 A2 inside other data does not stall
                    // it.
                    if (buf[i + len + 6] == 0xB0 && buf[i + len + 7] == 0xB3)
                    {
                        byte[] data = new byte[len];
                        buf.CopyTo(i + 4, data, 0, len);
                        // Only these two payload IDs are kept; any other complete frame is still
                        // removed below, so its payload is dropped.
                        if (buf[i + 4] == 0x04)
                        {
                            // 8 + 11 * 15 + 6 = 179 bytes covers the highest offset Analyze reads,
                            // 13 + 11 * 15 = 178, in the twelfth 15-byte channel block; shorter
                            // payloads are dropped.
                            if (len >= 8 + 11 * 15 + 6)
                            {
                                m_bzSVData = data;
                            }
                        }
                        else if (buf[i + 4] == 0x29)
                        {
                            // Analyze reads this payload up to offset 89, so 90 bytes is the
                            // minimum.
                            if (len >= 90)
                            {
                                m_bzPTData = data;
                            }
                        }

                        buf.RemoveRange(i, len + 8);
                        // Stepping back one index makes the next pass test the byte that moved
                        // into position i after the removal.
                        i--;
                    }
                }
            }

            // The text parser sees buf only after every complete binary frame has been taken out
            // of it.
            if (FromNmea)
            {
                base.SearchOne(buf);
            }
        }

        /// <summary>
        /// Decodes each pending payload into Msg once, then clears it. The 0x29 block runs first
        /// because it rebuilds TracePrn, which the 0x04 block uses as a filter. Until a 0x29
        /// payload has been decoded, TracePrn is empty and every satellite numbered 1 to 32 is
        /// skipped.
        /// </summary>
        public override void Analyze()
        {
            if (FromNmea)
            {
                base.Analyze();
            }

            if (m_bzPTData != null)
            {
                // Multi-byte fields are big-endian and read through GetUInt16 and GetUInt32;
                // offsets are into the payload, whose byte 0 is the message ID.
                int Y = GetUInt16(m_bzPTData, 11);
                // The field at 17 is in milliseconds; integer division keeps whole seconds, so
                // 59999 becomes 59. The DateTime constructor throws if any field is out of range,
                // for example a month or day of 0.
                int MS = GetUInt16(m_bzPTData, 17) / 1000;
                this.Msg.Time.Data = new DateTime(Y, m_bzPTData[13], m_bzPTData[14],
                    m_bzPTData[15], m_bzPTData[16], MS);
                this.Msg.Time.GetNew = true;

                // Bytes 19 to 22 form a 32-bit mask with the last byte least significant: bit 0 of
                // byte 22 is satellite 1 and bit 7 of byte 19 is satellite 32. A byte 22 of 0x05
                // adds 1 and 3, and a byte 21 of 0x01 adds 9.
                TracePrn.Clear();
                if ((m_bzPTData[22] & 0x01) == 0x01)
                {
                    TracePrn.Add(1);
                }
                if (((m_bzPTData[22] & 0x02) >> 1) == 0x01)
                {
                    TracePrn.Add(2);
                }
                if (((m_bzPTData[22] & 0x04) >> 2) == 0x01)
                {
                    TracePrn.Add(3);
                }
                if (((m_bzPTData[22] & 0x08) >> 3) == 0x01)
                {
                    TracePrn.Add(4);
                }
                if (((m_bzPTData[22] & 0x10) >> 4) == 0x01)
                {
                    TracePrn.Add(5);
                }
                if (((m_bzPTData[22] & 0x20) >> 5) == 0x01)
                {
                    TracePrn.Add(6);
                }
                if (((m_bzPTData[22] & 0x40) >> 6) == 0x01)
                {
                    TracePrn.Add(7);
                }
                if (((m_bzPTData[22] & 0x80) >> 7) == 0x01)
                {
                    TracePrn.Add(8);
                }


                if ((m_bzPTData[21] & 0x01) == 0x01)
                {
                    TracePrn.Add(9);
                }
                if (((m_bzPTData[21] & 0x02) >> 1) == 0x01)
                {
                    TracePrn.Add(10);
                }
                if (((m_bzPTData[21] & 0x04) >> 2) == 0x01)
                {
                    TracePrn.Add(11);
                }
                if (((m_bzPTData[21] & 0x08) >> 3) == 0x01)
                {
                    TracePrn.Add(12);
                }
                if (((m_bzPTData[21] & 0x10) >> 4) == 0x01)
                {
                    TracePrn.Add(13);
                }
                if (((m_bzPTData[21] & 0x20) >> 5) == 0x01)
                {
                    TracePrn.Add(14);
                }
                if (((m_bzPTData[21] & 0x40) >> 6) == 0x01)
                {
                    TracePrn.Add(15);
                }
                if (((m_bzPTData[21] & 0x80) >> 7) == 0x01)
                {
                    TracePrn.Add(16);
                }


                if ((m_bzPTData[20] & 0x01) == 0x01)
                {
                    TracePrn.Add(17);
                }
                if (((m_bzPTData[20] & 0x02) >> 1) == 0x01)
                {
                    TracePrn.Add(18);
                }
                if (((m_bzPTData[20] & 0x04) >> 2) == 0x01)
                {
                    TracePrn.Add(19);
                }
                if (((m_bzPTData[20] & 0x08) >> 3) == 0x01)
                {
                    TracePrn.Add(20);
                }
                if (((m_bzPTData[20] & 0x10) >> 4) == 0x01)
                {
                    TracePrn.Add(21);
                }
                if (((m_bzPTData[20] & 0x20) >> 5) == 0x01)
                {
                    TracePrn.Add(22);
                }
                if (((m_bzPTData[20] & 0x40) >> 6) == 0x01)
                {
                    TracePrn.Add(23);
                }
                if (((m_bzPTData[20] & 0x80) >> 7) == 0x01)
                {
                    TracePrn.Add(24);
                }


                if ((m_bzPTData[19] & 0x01) == 0x01)
                {
                    TracePrn.Add(25);
                }
                if (((m_bzPTData[19] & 0x02) >> 1) == 0x01)
                {
                    TracePrn.Add(26);
                }
                if (((m_bzPTData[19] & 0x04) >> 2) == 0x01)
                {
                    TracePrn.Add(27);
                }
                if (((m_bzPTData[19] & 0x08) >> 3) == 0x01)
                {
                    TracePrn.Add(28);
                }
                if (((m_bzPTData[19] & 0x10) >> 4) == 0x01)
                {
                    TracePrn.Add(29);
                }
                if (((m_bzPTData[19] & 0x20) >> 5) == 0x01)
                {
                    TracePrn.Add(30);
                }
                if (((m_bzPTData[19] & 0x40) >> 6) == 0x01)
                {
                    TracePrn.Add(31);
                }
                if (((m_bzPTData[19] & 0x80) >> 7) == 0x01)
                {
                    TracePrn.Add(32);
                }

                // TrackNum[0] is written again from offset 88 below, and once more by the
                // satellite block if a 0x04 payload is also pending; the last write in this call
                // is the one kept.
                this.Msg.Position.Data.TrackNum[0] = TracePrn.Count;


                // The low three bits of byte 4 pick the mode: above 3 gives SinglePoint, 0 to 3
                // gives NarrowRTK. Bit 7 then overrides either with SBAS, so 0x84 ends as SBAS.
                if ((m_bzPTData[4] & 0x7) > 3)
                {
                    Msg.Position.Data.PositionType = GpsPositionType.SinglePoint;
                }
                else
                {
                    Msg.Position.Data.PositionType = GpsPositionType.NarrowRTK;
                }

                if (((m_bzPTData[4] & 0x80) >> 7) == 0x01)
                {
                    Msg.Position.Data.PositionType = GpsPositionType.SBAS;
                }

                // Latitude and longitude are signed 32-bit values in 1e-7 degrees; the cast to int
                // restores the sign before conversion to radians. A raw 500000000 is 50 degrees,
                // about 0.8727 rad.
                this.Msg.Position.Data.Blh84.B = (int)GetUInt32(m_bzPTData, 23) * Math.PI / 180 / 1.0e7;
                this.Msg.Position.Data.Blh84.L = (int)GetUInt32(m_bzPTData, 27) * Math.PI / 180 / 1.0e7;
                // Height is a signed value in centimetres.
                this.Msg.Position.Data.Blh84.H = (int)GetUInt32(m_bzPTData, 31) / 100.0;
                // The field at 50, in centimetres, is shared equally between the two horizontal
                // axes by dividing by the square root of 2, so 141 gives about 1.0 m for each of
                // XRms and YRms.
                this.Msg.Position.Data.XRms = this.Msg.Position.Data.YRms = GetUInt32(m_bzPTData, 50) / 100.0 / Math.Sqrt(2);
                this.Msg.Position.Data.HRms = GetUInt32(m_bzPTData, 54) / 100.0;
                this.Msg.Position.Data.TrackNum[0] = m_bzPTData[88];
                this.Msg.Position.GetNew = true;

                // Speed and true heading are unsigned 16-bit values in hundredths, so 1234 reads
                // as 12.34; the magnetic heading is set to 0.
                this.Msg.Velocity.Data.dVel = GetUInt16(m_bzPTData, 40) / 100.0;
                this.Msg.Velocity.Data.dAziTrueNorth = GetUInt16(m_bzPTData, 42) / 100.0;
                this.Msg.Velocity.Data.dAziMagneticNorth = 0.0;
                this.Msg.Velocity.GetNew = true;

                // Byte 89 is used unscaled for HDop, PDop and the separate Pdop message.
                this.Msg.DOP.Data.HDop = this.Msg.DOP.Data.PDop = m_bzPTData[89];
                this.Msg.Pdop.Data = this.Msg.DOP.Data.PDop;
                this.Msg.DOP.GetNew = true;
                this.Msg.Pdop.GetNew = true;
                // Clearing the payload stops the next Analyze call from decoding the same frame
                // again.
                m_bzPTData = null;
            }

            if (m_bzSVData != null)
            {
                // The table is rebuilt from this frame alone, so satellites absent from it
                // disappear.
                Msg.Ephemeris.Data.Clear();
                // Twelve channel blocks of 15 bytes start at offset 8: PRN at +0, azimuth at +1,
                // elevation at +2 and L1 signal-to-noise at +5.
                for (int i = 0; i < 12; i++)
                {
                    satellite sat = new satellite();
                    sat.Prn = m_bzSVData[8 + i * 15];
                    // An empty channel has PRN 0. PRNs 1 to 32 are kept only when set in the mask
                    // from the last 0x29 payload; higher PRNs are kept without that check.
                    if (sat.Prn != 0)
                    {
                        if (sat.Prn >= 1 && sat.Prn <= 32)
                        {
                            if (!TracePrn.Contains(sat.Prn))
                            {
                                continue;
                            }
                        }
                        // Azimuth comes in 1.5-degree steps and elevation in half degrees: raw 120
                        // gives 180 and raw 91 gives 45 after integer division.
                        sat.Azimuth = (int)(m_bzSVData[9 + i * 15] * 1.5);
                        sat.Elevation = m_bzSVData[10 + i * 15] / 2;
                        sat.SignalToNoiseL1 = m_bzSVData[13 + i * 15];
                        sat.SignalToNoiseL2 = 0;

                        // Since the table was cleared above, a key is found only when one PRN
                        // appears in two channels; the later channel's values then overwrite the
                        // first entry.
                        if (Msg.Ephemeris.Data.ContainsKey(sat.Prn))
                        {
                            Msg.Ephemeris.Data[sat.Prn].Elevation = sat.Elevation;
                            Msg.Ephemeris.Data[sat.Prn].Azimuth = sat.Azimuth;
                            Msg.Ephemeris.Data[sat.Prn].SignalToNoiseL1 = sat.SignalToNoiseL1;
                            Msg.Ephemeris.Data[sat.Prn].SignalToNoiseL2 = sat.SignalToNoiseL2;
                        }
                        else
                        {
                            Msg.Ephemeris.Data.Add(sat.Prn, sat);
                        }
                    }
                }
                // The tracked count becomes the number of distinct satellites kept from this
                // frame.
                Msg.Position.Data.TrackNum[0] = Msg.Ephemeris.Data.Count;
                Msg.Ephemeris.GetNew = true;
                m_bzSVData = null;
            }
        }

        #endregion

        #region 采集设置

        /// <summary>
        /// Accepts any reference type and sends nothing.
        /// </summary>
        public override void SetRefType(RefType newType)
        {
        }

        /// <summary>
        /// Sends the elevation cutoff only in binary mode; in text mode the call returns at once.
        /// </summary>
        public override void SetEcutoff(int ecutoff)
        {
            if (FromNmea)
            {
                return;
            }
            byte[] data = new byte[5];
            data[0] = 0x8B;
            data[1] = 0x00;
            data[2] = (byte)0x32;
            // The cutoff goes out in tenths of a degree, high byte first on a little-endian host:
            // 15 becomes 150, sent as 00 96. Values above 6553 lose their upper bits.
            byte[] Octzen = BitConverter.GetBytes(ecutoff * 10);
            data[3] = Octzen[1];
            data[4] = Octzen[0];

            Send(data);
        }

        /// <summary>
        /// Returns false and sends nothing; strLastErr is left unchanged.
        /// </summary>
        public override bool SetBase(BaseProperty baseSet, ref string strLastErr)
        {
            return false;
        }

        /// <summary>
        /// Returns false and sends nothing.
        /// </summary>
        public override bool SetRover(RoverProperty roverProperty)
        {
            return false;
        }

        #endregion

        #region 控制接收机

        public override void Reset()
        {
            base.Reset();
        }

        public override void ResetRTK()
        {
        }

        /// <summary>
        /// Sends one setup command whose form depends on FromNmea, then always runs the base
        /// initialisation.
        /// </summary>
        public override void Initialize()
        {
            if (FromNmea)
            {
                byte[] data = new byte[2];
                data[0] = 0x87;
                data[1] = 0x02;

                Send(data);
            }
            else
            {
                SendNmeaCmd("BDB1H,1,0,4,1,0,0,0");
            }
            base.Initialize();
        }

        #endregion

        #region 流

        /// <summary>
        /// Neither board information method queries the receiver; both return false.
        /// </summary>
        public override bool GetBoardInformation(ref GpsInformation GpsInfo)
        {
            return false;
        }

        public override bool GetBordInformationNoCmd(GPSProperty GpsInfo, string firmware)
        {
            return false;
        }

        /// <summary>
        /// Text mode sets the rate of each of seven sentence types to 0; binary mode sends one
        /// fixed payload through Send.
        /// </summary>
        public override void LogClear()
        {
            if (FromNmea)
            {
                SiRFMixLog(SiRFLogType.GGA, 0);
                SiRFMixLog(SiRFLogType.GSV, 0);
                SiRFMixLog(SiRFLogType.GSA, 0);
                SiRFMixLog(SiRFLogType.ZDA, 0);
                SiRFMixLog(SiRFLogType.RMC, 0);
                SiRFMixLog(SiRFLogType.VTG, 0);
                SiRFMixLog(SiRFLogType.GLL, 0);
            }
            else
            {
                byte[] clear = { 0xA6, 0x02, 0x02, 0, 0, 0, 0, 0 };
                Send(clear);
            }
        }

        /// <summary>
        /// Each Log method first sends an empty line, then a command chosen by logType and
        /// FromNmea. The interval is truncated to whole seconds, so 0.5 becomes 0, the same rate
        /// that cancel sends. In binary mode once sends nothing, and onchanged sends nothing in
        /// either mode.
        /// </summary>
        public override void LogPos(LogType logType, float intervalSecond)
        {
            WriteLine("");

            switch (logType)
            {
                case LogType.once:
                    if (FromNmea)
                    {
                        // The once command has the same form as the rate command from SiRFMixLog
                        // and carries the given interval.
                        SendNmeaCmd(string.Format("BDB1F,{0},{1},2,1,0,0,0", (int)SiRFLogType.GGA, (int)intervalSecond));
                        SendNmeaCmd(string.Format("BDB1F,{0},{1},2,1,0,0,0", (int)SiRFLogType.VTG, (int)intervalSecond));
                    }
                    break;
                case LogType.interval:
                    if (FromNmea)
                    {
                        SiRFMixLog(SiRFLogType.GGA, (int)intervalSecond);
                        SiRFMixLog(SiRFLogType.VTG, (int)intervalSecond);
                    }
                    else
                    {
                        // Position, DOP and time all request binary message 0x29, so cancelling
                        // any one of them in binary mode also stops the data the other two rely
                        // on.
                        SiRFMixLogB(0x29, (int)intervalSecond);
                    }
                    break;
                case LogType.cancel:
                    if (FromNmea)
                    {
                        SiRFMixLog(SiRFLogType.GGA, 0);
                        SiRFMixLog(SiRFLogType.VTG, 0);
                    }
                    else
                    {
                        SiRFMixLogB(0x29, 0);
                    }
                    break;
                case LogType.onchanged:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Satellite data uses GSV in text mode and binary message 0x04, the payload Analyze turns
        /// into Msg.Ephemeris.
        /// </summary>
        public override void LogEphemeris(LogType logType, float intervalSecond)
        {
            WriteLine("");

            switch (logType)
            {
                case LogType.once:
                    if (FromNmea)
                    {
                        SendNmeaCmd(string.Format("BDB1F,{0},{1},2,1,0,0,0", (int)SiRFLogType.GSV, (int)intervalSecond));
                    }
                    break;
                case LogType.interval:
                    if (FromNmea)
                    {
                        SiRFMixLog(SiRFLogType.GSV, (int)intervalSecond);
                    }
                    else
                    {
                        SiRFMixLogB(0x04, (int)intervalSecond);
                    }
                    break;
                case LogType.cancel:
                    if (FromNmea)
                    {
                        SiRFMixLog(SiRFLogType.GSV, 0);
                    }
                    else
                    {
                        SiRFMixLogB(0x04, 0);
                    }
                    break;
                case LogType.onchanged:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Uses GSA in text mode; binary mode requests the same message 0x29 as position.
        /// </summary>
        public override void LogPdop(LogType logType, float intervalSecond)
        {
            WriteLine("");

            switch (logType)
            {
                case LogType.once:
                    if (FromNmea)
                    {
                        SendNmeaCmd(string.Format("BDB1F,{0},{1},2,1,0,0,0", (int)SiRFLogType.GSA, (int)intervalSecond));
                    }
                    break;
                case LogType.interval:
                    if (FromNmea)
                    {
                        SiRFMixLog(SiRFLogType.GSA, (int)intervalSecond);
                    }
                    else
                    {
                        SiRFMixLogB(0x29, (int)intervalSecond);
                    }
                    break;
                case LogType.cancel:
                    if (FromNmea)
                    {
                        SiRFMixLog(SiRFLogType.GSA, 0);
                    }
                    else
                    {
                        SiRFMixLogB(0x29, 0);
                    }
                    break;
                case LogType.onchanged:
                    break;
                default:
                    break;
            }
        }

        public override void LogBasePos(LogType logType, float intervalSecond, bool hold)
        {
        }

        /// <summary>
        /// Uses ZDA in text mode; binary mode again requests message 0x29, whose payload also
        /// carries the date and time.
        /// </summary>
        public override void LogDateTime(LogType logType, float intervalSecond)
        {
            WriteLine("");

            switch (logType)
            {
                case LogType.once:
                    if (FromNmea)
                    {
                        SendNmeaCmd(string.Format("BDB1F,{0},{1},2,1,0,0,0", (int)SiRFLogType.ZDA, (int)intervalSecond));
                    }
                    break;
                case LogType.interval:
                    if (FromNmea)
                    {
                        SiRFMixLog(SiRFLogType.ZDA, (int)intervalSecond);
                    }
                    else
                    {
                        SiRFMixLogB(0x29, (int)intervalSecond);
                    }
                    break;
                case LogType.cancel:
                    if (FromNmea)
                    {
                        SiRFMixLog(SiRFLogType.ZDA, 0);
                    }
                    else
                    {
                        SiRFMixLogB(0x29, 0);
                    }
                    break;
                case LogType.onchanged:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Clears every output first, then applies the requests in order, so a later request for
        /// the same data sends its command after the earlier one. Request types other than the four
        /// handled are ignored.
        /// </summary>
        public override void MixLog(RequestLog[] rs)
        {
            LogClear();

            foreach (RequestLog rq in rs)
            {
                switch (rq.RT)
                {
                    case LogData.Location:
                        LogPos(rq.LT, rq.nInt);
                        break;
                    case LogData.Dop:
                        LogPdop(rq.LT, rq.nInt);
                        break;
                    case LogData.Ephemeris:
                        LogEphemeris(rq.LT, rq.nInt);
                        break;
                    case LogData.Time:
                        LogDateTime(rq.LT, rq.nInt);
                        break;
                    default:
                        break;
                }
            }
        }

        #region SiRF特定

        /// <summary>
        /// Builds a text rate command from the enum value; GSV at 1 second gives the body
        /// BDB1F,3,1,2,1,0,0,0, which SendNmeaCmd wraps with $ and a checksum.
        /// </summary>
        public void SiRFMixLog(SiRFLogType mlt, int interval)
        {
            SendNmeaCmd(string.Format("BDB1F,{0},{1},2,1,0,0,0", (int)mlt, interval));
        }

        /// <summary>
        /// Builds the eight-byte binary rate payload, with byte 2 the message ID and byte 3 the
        /// rate: 0x29 every second gives A6 00 29 01 00 00 00 00. The cast to byte keeps only the
        /// low eight bits, so 256 becomes 0.
        /// </summary>
        public void SiRFMixLogB(byte msgID, int interval)
        {
            byte[] data = {
                              0xA6, 
                              0x00,
                              0x02,
                              0x01,
                              0x00,
                              0x00,
                              0x00,
                              0x00,
                          };

            data[2] = msgID;
            data[3] = (byte)interval;

            Send(data);
        }

        #endregion

        /// <summary>
        /// 发送NMEA-0183格式命令
        /// </summary>
        /// <param name="body">原始数据</param>
        private void SendNmeaCmd(string body)
        {
            // The checksum covers every character of body.
            WriteLine("$" + body + "*" + Xor(body));
        }

        /// <summary>
        /// Wraps payload b as A0 A2, the length high byte first on a little-endian host, the
        /// payload, the CS checksum and B0 B3, so an 8-byte payload makes a 16-byte frame. Lengths
        /// above 65535 lose their upper bits.
        /// </summary>
        private void Send(byte[] b)
        {
            byte[] data = new byte[b.Length + 8];
            data[0] = 0xA0;
            data[1] = 0xA2;
            byte[] Octzen = BitConverter.GetBytes(b.Length);
            data[2] = Octzen[1];
            data[3] = Octzen[0];
            Array.Copy(b, 0, data, 4, b.Length);
            Array.Copy(CS(b), 0, data, 4 + b.Length, 2);
            data[6 + b.Length] = 0xB0;
            data[7 + b.Length] = 0xB3;

            Write(data, 0, data.Length);
        }

        #endregion

        #region test conn

        /// <summary>
        /// Reports success without contacting the receiver.
        /// </summary>
        public override bool TestConnect()
        {
            return true;
        }
        #endregion
        #region 私有函数
        /// <summary>
        /// 求XOR
        /// </summary>
        /// <param name="text">要校验的字符串</param>
        /// <returns>校验和</returns>
        private string Xor(string text)
        {
            // XORs the character codes together and renders the low byte as two uppercase hex
            // digits: AB gives 0x41 ^ 0x42 = 0x03, written 03.
            int value = 0;

            foreach (char c in text)
            {
                value ^= Convert.ToInt32(c);
            }

            return ((byte)value).ToString("X2");
        }

        /// <summary>
        /// 校验
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private byte[] CS(byte[] b)
        {
            // Adds all payload bytes, keeps the low 15 bits and returns them high byte first. For
            // A6 00 29 01 00 00 00 00 the sum is 166 + 41 + 1 = 208, giving 00 D0.
            int value = 0;
            for (int i = 0; i < b.Length; i++)
            {
                value += Convert.ToInt32(b[i]);
            }
            int H = value & 0x7FFF;
            byte[] B3 = BitConverter.GetBytes(H);
            byte[] Ret = { B3[1], B3[0] };

            return Ret;
        }


        /// <summary>
        /// 将字节数组转换为double
        /// </summary>
        /// <param name="buf">字节数组</param>
        /// <param name="index">起始位置</param>
        /// <returns>double</returns>
        public static double GetDouble(byte[] buf, int index)
        {
            // Each Get helper copies the bytes, reverses them and lets BitConverter read the
            // result, which turns big-endian data into the right value on a little-endian host;
            // Array.Copy throws when fewer bytes remain after index than the value needs.
            byte[] dd = new byte[8];
            Array.Copy(buf, index, dd, 0, 8);
            Array.Reverse(dd);
            return BitConverter.ToDouble(dd, 0);
        }

        /// <summary>
        /// 将字节数组转换为float
        /// </summary>
        /// <param name="buf">字节数组</param>
        /// <param name="index">起始位置</param>
        /// <returns>float</returns>
        public static float GetSingle(byte[] buf, int index)
        {
            byte[] dd = new byte[4];
            Array.Copy(buf, index, dd, 0, 4);
            Array.Reverse(dd);
            return BitConverter.ToSingle(dd, 0);
        }

        /// <summary>
        /// 将字节数组转换为无符号整数
        /// </summary>
        /// <param name="buf">字节数组</param>
        /// <param name="index">起始位置</param>
        /// <returns>无符号整数</returns>
        public static UInt32 GetUInt32(byte[] buf, int index)
        {
            byte[] dd = new byte[4];
            Array.Copy(buf, index, dd, 0, 4);
            Array.Reverse(dd);
            return BitConverter.ToUInt32(dd, 0);
        }

        /// <summary>
        /// 将字节数组转换为无符号短整数
        /// </summary>
        /// <param name="buf">字节数组</param>
        /// <param name="index">起始位置</param>
        /// <returns>无符号短整数</returns>
        public static UInt16 GetUInt16(byte[] buf, int index)
        {
            byte[] dd = new byte[2];
            Array.Copy(buf, index, dd, 0, 2);
            Array.Reverse(dd);
            return BitConverter.ToUInt16(dd, 0);
        }

        #endregion
    }
    #endregion

    #region SiRFData
    /// <summary>
    /// Adds nothing to GpsData; it is the data object both constructors pass to the base class.
    /// </summary>
    public class SiRFData : GpsData
    {
        public SiRFData()
        {
        }
    }
    #endregion
}
