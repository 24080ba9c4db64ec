/*
 * Configures NovAtel boards by writing ASCII commands through the inherited WriteLine and
 * SendCommand, while NMEA parsing stays in ProtocolGps with a NovAtelData message. SetBase clears
 * the COM2 logs, fixes the position, sets the cutoff and the COM2 interface mode, and then
 * schedules the correction logs on COM2. SetRover releases the fixed position and switches COM2 to
 * take corrections in. Every Log* override goes through one private helper that turns a LogType
 * into log or unlog text. GetBoardInformation reads the board details from the VERSION reply with
 * a regular expression.
 */
using System;
using System.Text.RegularExpressions;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// NovAtel OEM板卡(V8, V9, V30, IRTK, Q8H, HD5800, HD6000, K8, K10)：NMEA由ProtocolGps解析，
    /// 设置使用NovAtel的ASCII命令(log/unlog/unlogall, fix, interfacemode, ecutoff)。
    /// </summary>
    public class ProtocolNovatel : ProtocolGps
    {
        /// <summary>
        /// The message object handed to ProtocolGps together with the link is a fresh NovAtelData.
        /// </summary>
        public ProtocolNovatel(ICommunication comm)
            : base(new NovAtelData(), comm)
        {
        }

        /// <summary>
        /// interfacemode中的差分格式名
        /// </summary>
        private static string RefTypeName(RefType rt)
        {
            // Types without a case of their own fall back to "novatel", so the interfacemode
            // command never carries an empty format name.
            switch (rt)
            {
                case RefType.RTCA: return "rtca";
                case RefType.RTCM23: return "rtcm";
                case RefType.RTCM30: return "rtcmv3";
                case RefType.CMR: return "cmr";
                default: return "novatel";
            }
        }

        /// <summary>
        /// 按日志方式发送log/unlog命令，记录到接收命令的端口。hold的日志不被unlogall清除。
        /// </summary>
        private void Log(string message, LogType logType, float intervalSecond, bool hold)
        {
            // A LogType outside these four cases sends nothing. The once and cancel cases ignore
            // both the interval and hold.
            switch (logType)
            {
                case LogType.interval:
                    // For example, gpgga with an interval of 0.5 and hold gives "log gpgga ontime
                    // 0.5 0 hold". Without hold, the command ends right after the interval.
                    WriteLine("log " + message + " ontime " + intervalSecond + (hold ? " 0 hold" : ""));
                    break;
                case LogType.once:
                    WriteLine("log " + message + " once");
                    break;
                case LogType.onchanged:
                    WriteLine("log " + message + " onchanged" + (hold ? " 0 0 hold" : ""));
                    break;
                case LogType.cancel:
                    // The command names only the message and no port.
                    WriteLine("unlog " + message);
                    break;
            }
        }

        public override bool TestConnect()
        {
            // waitTime is passed only because SendCommand takes it by ref. The value it comes back
            // with is not used.
            int waitTime = 0;
            return SendCommand("log versiona once", "#VERSIONA", 1, 1000, ref waitTime);
        }

        /// <summary>
        /// 固定基站坐标(度，海拔高)并在COM2输出所选格式的差分数据。
        /// </summary>
        public override bool SetBase(BaseProperty baseProperty, ref string LastErrorString)
        {
            // Clearing COM2 first keeps logs left by an earlier base or rover setup out of the new
            // correction stream.
            WriteLine("unlogall com2");
            // BLH84 is stored in radians, so B and L are converted to degrees. The height sent is
            // H minus UndulationHeight. For example, B = 0.5 gives 28.6478897565, and H = 50 with
            // an undulation of 10 gives 40.0000.
            WriteLine(string.Format("fix position {0:F10} {1:F10} {2:F4}",
                baseProperty.BLH84.B * 180 / Math.PI, baseProperty.BLH84.L * 180 / Math.PI,
                baseProperty.BLH84.H - baseProperty.UndulationHeight));
            WriteLine("ecutoff " + baseProperty.ecutoff);
            // COM2 is set to take no input and to send the chosen correction format, the reverse
            // of the rover setup.
            WriteLine("interfacemode com2 none " + RefTypeName(baseProperty.RefType_Out) + " off");
            // Each format gets one log every second and another every ten seconds.
            switch (baseProperty.RefType_Out)
            {
                case RefType.RTCA:
                    WriteLine("log com2 rtcaobs ontime 1");
                    WriteLine("log com2 rtcaref ontime 10");
                    break;
                case RefType.RTCM30:
                    WriteLine("log com2 rtcm1004 ontime 1");
                    WriteLine("log com2 rtcm1006 ontime 10");
                    break;
                case RefType.CMR:
                    WriteLine("log com2 cmrobs ontime 1");
                    WriteLine("log com2 cmrref ontime 10");
                    break;
                // RTCM23 and every unlisted type land here, so the "novatel" fallback name still
                // gets the RTCM 2 logs. Only the 1-second message depends on BaseType.
                default:
                    WriteLine("log com2 rtcm3 ontime 10");
                    if (baseProperty.BaseType == BaseType.RTD)
                        WriteLine("log com2 rtcm1 ontime 1");
                    else
                        WriteLine("log com2 rtcm1819 ontime 1");
                    break;
            }
            // Returns true without checking any replies, and LastErrorString is left unchanged.
            return true;
        }

        public override bool SetRover(RoverProperty roverProperty)
        {
            // Releases any position fixed by SetBase, so the board computes its own position again
            // as a rover.
            WriteLine("fix none");
            WriteLine("unlogall com2");
            WriteLine("ecutoff " + roverProperty.ecutoff);
            // COM2 now takes corrections in the chosen format and sends nothing.
            WriteLine("interfacemode com2 " + RefTypeName(roverProperty.RefType_Out) + " none off");
            // GGA is logged on COM2 only when GgaNeed is set, at the GgaInterval seconds.
            if (roverProperty.GgaNeed)
                WriteLine("log com2 gpgga ontime " + roverProperty.GgaInterval);
            return true;
        }

        public override void ResetRTK()
        {
            WriteLine("rtkcommand reset");
        }

        public override void SetEcutoff(int ecutoff)
        {
            // The shared GpsInformation data takes the new cutoff before the command is sent,
            // whether or not the board accepts it.
            Msg.GpsInformation.Data.Ecutoff = ecutoff;
            WriteLine("ecutoff " + ecutoff);
        }

        public override void SetRefType(RefType newType)
        {
            // Only the COM2 input format changes. Output stays none, as in SetRover.
            WriteLine("interfacemode com2 " + RefTypeName(newType) + " none off");
        }

        /// <summary>
        /// 读VERSION日志：型号、序列号和固件版本；型号带G的支持GLONASS。
        /// </summary>
        public override bool GetBoardInformation(ref GpsInformation GpsInfo)
        {
            // After GPSCARD the pattern takes four quoted, comma-separated fields: model, serial,
            // a third field that is skipped, and version. For example, GPSCARD,"GX","S","H","V"
            // gives SN "S" and Firmware "V".
            Match match = SendCommand("log versiona once",
                "GPSCARD\\s*,\\s*\"(?<model>[^\"]*)\"\\s*,\\s*\"(?<serial>[^\"]*)\"\\s*,\\s*\"[^\"]*\"\\s*,\\s*\"(?<version>[^\"]*)\"",
                RegexOptions.None, 1, 1000);
            if (!match.Success)
                return false;
            GpsInfo.Firmware = match.Groups["version"].Value;
            GpsInfo.SN = match.Groups["serial"].Value;
            // Any capital G anywhere in the model counts. A lower-case g does not.
            GpsInfo.Glonass = match.Groups["model"].Value.IndexOf('G') != -1;
            return true;
        }

        public override bool GetBordInformationNoCmd(GPSProperty GpsInfo, string firmware)
        {
            // Board data cannot be taken from a firmware string here, so this always reports
            // failure.
            return false;
        }

        public override void LogClear()
        {
            WriteLine("unlogall");
        }

        public override void LogPos(LogType logType, float intervalSecond)
        {
            // The position request sends both GGA and GST with the same mode and interval, and
            // neither is held.
            Log("gpgga", logType, intervalSecond, false);
            Log("gpgst", logType, intervalSecond, false);
        }

        public override void LogEphemeris(LogType logType, float intervalSecond)
        {
            Log("gpgsv", logType, intervalSecond, false);
        }

        public override void LogPdop(LogType logType, float intervalSecond)
        {
            Log("gpgsa", logType, intervalSecond, false);
        }

        public override void LogBasePos(LogType logType, float intervalSecond, bool hold)
        {
            // This is the only log that passes hold through, so the base position log is the only
            // one that can survive LogClear.
            Log("refstationa", logType, intervalSecond, hold);
        }

        public override void LogDateTime(LogType logType, float intervalSecond)
        {
            Log("gpzda", logType, intervalSecond, false);
        }
    }
}
