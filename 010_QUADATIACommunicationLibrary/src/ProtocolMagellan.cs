/*
 * Drives a Magellan board with Ashtech commands sent as CR LF lines, while position data still
 * comes from the NMEA parsing in ProtocolGps. TestConnect and GetBoardInformation send a query and
 * wait for the reply through SendCommand. Every other command is written without reading an
 * answer, so the setting methods report true whether or not the board accepted them. The log
 * methods map each request onto NMEA sentences through Nmea.
 */
using System;
using System.Text.RegularExpressions;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// Magellan(Ashtech)板卡(Q6H)：NMEA由ProtocolGps解析，设置使用Ashtech的$PASHS/$PASHQ命令。
    /// </summary>
    public class ProtocolMagellan : ProtocolGps
    {
        public ProtocolMagellan(ICommunication comm)
            : base(new GpsData(), comm)
        {
        }

        /// <summary>
        /// 在A口开关一条NMEA语句；once用查询命令输出一次。
        /// </summary>
        private void Nmea(string message, LogType logType, float intervalSecond)
        {
            // Example: Nmea("GGA", LogType.interval, 1) writes $PASHS,NME,GGA,A,ON,1; with once,
            // the interval is ignored and $PASHQ,GGA asks for a single sentence.
            switch (logType)
            {
                case LogType.interval:
                    WriteLine("$PASHS,NME," + message + ",A,ON," + intervalSecond);
                    break;
                case LogType.once:
                    WriteLine("$PASHQ," + message);
                    break;
                case LogType.onchanged:
                    WriteLine("$PASHS,NME," + message + ",A,ON");
                    break;
                case LogType.cancel:
                    WriteLine("$PASHS,NME," + message + ",A,OFF");
                    break;
            }
        }

        /// <summary>
        /// 弧度转为 ddmm.mmmmmm(纬度)或 dddmm.mmmmmm(经度)和半球字母。
        /// </summary>
        private static string ToDm(double radian, bool isLat)
        {
            // Example: 0.5 rad is 28.647890 degrees, so d is 28 and the minutes are 0.647890 × 60
            // ≈ 38.873386, giving 2838.873386,N; as a longitude, -2 rad gives 11435.493542,W.
            double deg = Math.Abs(radian) * 180 / Math.PI;
            int d = (int)deg;
            string dm = d.ToString(isLat ? "00" : "000") + ((deg - d) * 60).ToString("00.000000");
            return dm + "," + (isLat ? (radian < 0 ? "S" : "N") : (radian < 0 ? "W" : "E"));
        }

        public override bool TestConnect()
        {
            int waitTime = 0;
            // One try of up to 1000 ms; true only when the reply text contains $PASHR,RID.
            return SendCommand("$PASHQ,RID", "$PASHR,RID", 1, 1000, ref waitTime);
        }

        public override bool SetBase(BaseProperty baseProperty, ref string LastErrorString)
        {
            double h = baseProperty.BLH84.H;
            // The height goes out with an explicit sign and five integer digits, so -12.3 becomes
            // -00012.30.
            WriteLine("$PASHS,POS," + ToDm(baseProperty.BLH84.B, true) + "," + ToDm(baseProperty.BLH84.L, false)
                + "," + (h < 0 ? "-" : "+") + Math.Abs(h).ToString("00000.00"));
            WriteLine("$PASHS,ELM," + baseProperty.ecutoff);
            WriteLine("$PASHS,CPD,MOD,BAS");
            // Only RTCM 2.3 output gets this extra line; other RefType_Out values add nothing
            // after the base mode.
            if (baseProperty.RefType_Out == RefType.RTCM23)
                WriteLine("$PASHS,RTC,BAS,B");
            return true;
        }

        public override bool SetRover(RoverProperty roverProperty)
        {
            WriteLine("$PASHS,ELM," + roverProperty.ecutoff);
            WriteLine("$PASHS,CPD,MOD,ROV");
            SetRefType(roverProperty.RefType_Out);
            if (roverProperty.GgaNeed)
                WriteLine("$PASHS,NME,GGA,B,ON," + roverProperty.GgaInterval);
            return true;
        }

        public override void ResetRTK()
        {
            WriteLine("$PASHS,CPD,RST");
        }

        public override void SetEcutoff(int ecutoff)
        {
            // Stored before writing, so the value in Msg changes even when the link is closed and
            // nothing is sent.
            Msg.GpsInformation.Data.Ecutoff = ecutoff;
            WriteLine("$PASHS,ELM," + ecutoff);
        }

        /// <summary>
        /// RTCM 2.3 is taken in through the RTC remote mode on port B; other types use the
        /// board's own correction input, so RTC is switched off.
        /// </summary>
        public override void SetRefType(RefType newType)
        {
            WriteLine(newType == RefType.RTCM23 ? "$PASHS,RTC,REM,B" : "$PASHS,RTC,OFF");
        }

        /// <summary>
        /// 读接收机ID($PASHR,RID)中的固件版本。
        /// </summary>
        public override bool GetBoardInformation(ref GpsInformation GpsInfo)
        {
            // The version group stops at a comma or the asterisk, so a reply ending ,1.2*5F gives
            // Firmware 1.2; the type and channel groups are matched but not used.
            Match match = SendCommand("$PASHQ,RID", @"\$PASHR,RID,(?<type>[^,]*),(?<channel>[^,]*),(?<version>[^,*]*)", RegexOptions.None, 1, 1000);
            if (!match.Success)
                return false;
            GpsInfo.Firmware = match.Groups["version"].Value;
            return true;
        }

        public override bool GetBordInformationNoCmd(GPSProperty GpsInfo, string firmware)
        {
            return false;
        }

        public override void LogClear()
        {
            // Only port A sentences are turned off; a GGA that SetRover enabled on port B keeps
            // running.
            WriteLine("$PASHS,NME,ALL,A,OFF");
        }

        public override void LogPos(LogType logType, float intervalSecond)
        {
            Nmea("GGA", logType, intervalSecond);
            Nmea("GST", logType, intervalSecond);
        }

        public override void LogEphemeris(LogType logType, float intervalSecond)
        {
            Nmea("GSV", logType, intervalSecond);
        }

        public override void LogPdop(LogType logType, float intervalSecond)
        {
            Nmea("GSA", logType, intervalSecond);
        }

        /// <summary>
        /// NMEA没有基站坐标语句，不发送。
        /// </summary>
        public override void LogBasePos(LogType logType, float intervalSecond, bool hold)
        {
        }

        public override void LogDateTime(LogType logType, float intervalSecond)
        {
            Nmea("ZDA", logType, intervalSecond);
        }
    }
}
