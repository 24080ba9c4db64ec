/*
 * Binds the K5 board to the NMEA parsing of ProtocolGps over a given link, with a fresh GpsData as
 * its message store. Every setting, information and log override returns at once. The bool
 * overrides report false, so callers see each request as failed, and the void overrides change
 * nothing on the receiver.
 */
using System;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// K5板卡(K5, K7)：接收机输出的NMEA由ProtocolGps解析。这种板卡的设置命令没有资料，
    /// 所以设置和日志方法不发送命令。
    /// </summary>
    public class ProtocolK5 : ProtocolGps
    {
        public ProtocolK5(ICommunication comm)
            : base(new GpsData(), comm)
        {
        }

        /// <summary>
        /// Without a query command, an open link counts as connected.
        /// </summary>
        public override bool TestConnect()
        {
            return Comm.IsOpen;
        }

        public override bool SetBase(BaseProperty baseProperty, ref string LastErrorString)
        {
            // LastErrorString is left as the caller passed it, so this false carries no error
            // text.
            return false;
        }

        public override bool SetRover(RoverProperty roverProperty)
        {
            return false;
        }

        public override void ResetRTK()
        {
        }

        public override void SetEcutoff(int ecutoff)
        {
        }

        public override void SetRefType(RefType newType)
        {
        }

        public override bool GetBoardInformation(ref GpsInformation GpsInfo)
        {
            // GpsInfo is not touched and keeps whatever values the caller had.
            return false;
        }

        public override bool GetBordInformationNoCmd(GPSProperty GpsInfo, string firmware)
        {
            return false;
        }

        /// <summary>
        /// Nothing is switched off, so any output the receiver already sends keeps arriving.
        /// </summary>
        public override void LogClear()
        {
        }

        public override void LogPos(LogType logType, float intervalSecond)
        {
        }

        public override void LogEphemeris(LogType logType, float intervalSecond)
        {
        }

        public override void LogPdop(LogType logType, float intervalSecond)
        {
        }

        public override void LogBasePos(LogType logType, float intervalSecond, bool hold)
        {
        }

        public override void LogDateTime(LogType logType, float intervalSecond)
        {
        }
    }
}
