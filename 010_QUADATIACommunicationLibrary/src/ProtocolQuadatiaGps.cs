/*
 * Drives a receiver over a serial-style link with binary frames: four header bytes, a two-byte
 * low-first payload length, the payload, an XOR checksum and CR LF. A reply is recognised by
 * repeating the command's first four bytes. Public methods branch on the cached
 * Setting.HardwareVersion (5, 5.1, 6 or 8) to per-version routines that pack fields at fixed
 * offsets or decode them from the shared ack buffer into Setting and WirelessData. When the
 * version is unknown, the dispatchers call GetVersion and try once more. SendQuadatiaCommand
 * switches CTS to command mode, resends until a checksum-valid reply arrives or time runs out,
 * then returns to data mode.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using QUADATIA.CommunicationLibrary.Properties;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// Nearly every request/reply routine below goes through SendQuadatiaCommand and reads its
    /// result from the shared ack buffer. A few GPRS routines use the base SendCommand for text
    /// exchanges instead.
    /// </summary>
    public class ProtocolQuadatiaGps : Protocol<QuadatiaGpsData>
    {
        /// <summary>
        /// HardwareVersion stored here decides which per-version routine every dispatcher below
        /// calls, so it must be filled by GetVersion, or by a settings read that sets it, before
        /// other settings are trusted.
        /// </summary>
        public QuadatiaGpsSetting Setting
        {
            get { return Msg.GeneralSetting; }
        }
        /// <summary>
        /// Receives the values that Gprs_GetSnr parses.
        /// </summary>
        public AT_Command AT_Command
        {
            get { return Msg.AtCommand; }
        }
        /// <summary>
        /// The setter is private, so outside code replaces these settings only through
        /// SetDataLink(ws), SetBase or SetRover, and each of those assigns a clone.
        /// </summary>
        public WirelessSetting WirelessData
        {
            get { return Msg.Wireless; }
            private set { Msg.Wireless = value; }
        }
        /// <summary>
        /// While this is false, every SendQuadatiaCommand call reports success without using the
        /// link, and Gprs_GetSourcenodes returns true with no nodes.
        /// </summary>
        public static bool SupportQuadatiaCommand = false;
        /// <summary>
        /// Reused by every command. SendQuadatiaCommand clears and refills it, so its contents are
        /// meaningful only until the next command. Frames longer than 666 bytes are rejected, so
        /// any accepted reply fits in these 1024 bytes.
        /// </summary>
        private byte[] ack = new byte[8 * 128];

        public ProtocolQuadatiaGps(ICommunication comm)
            : base(new QuadatiaGpsData(), comm)
        { }
        /// <summary>
        /// Version 5 read path: the ID, then mode and channel, then battery. It stops at the first
        /// failed step and shows that step's message, so the fields of later steps keep their
        /// previous values.
        /// </summary>
        private bool GetSetting_V4()
        {
            if (!GetID())
            {
                MessageBox.Show(Resources.ParameterErrorMsg); return false;
            }
            if (!GetBasicSetting_V4())
            {
                MessageBox.Show(Resources.GetWorkModeErrorMsg); return false;
            }
            if (!GetBatteryInfo_V4())
            {
                MessageBox.Show(Resources.GetBatteryErrorMsg); return false;
            }
            return true;
        }
        /// <summary>
        /// Maps the single mode code in ack[6] to a work mode and data link. Code 4 sets static
        /// mode but leaves DateLink as it was, and codes not listed, such as 6, change neither
        /// field.
        /// </summary>
        private bool GetBasicSetting_V4()//新工作模式
        {

            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4212), new byte[] { });
            if (SendQuadatiaCommand(cmd, ack, 1500, 500))
            {
                switch (ack[6])
                {
                    case 0://Base+CorsData
                        Setting.DateLink = DataLinKMode.GPRS;
                        Setting.WorkMode = WorkMode.BaseStation;
                        break;
                    case 1://Base+OuterData
                        Setting.DateLink = DataLinKMode.OuterDataLink;
                        Setting.WorkMode = WorkMode.BaseStation;
                        break;
                    case 2://Rover+UHFData
                        Setting.DateLink = DataLinKMode.InnerUHF;
                        Setting.WorkMode = WorkMode.RoverStation;
                        break;
                    case 3://Rover+CorsData
                        Setting.DateLink = DataLinKMode.GPRS;
                        Setting.WorkMode = WorkMode.RoverStation;
                        break;
                    case 4://StaticData
                        Setting.WorkMode = WorkMode.StaticStation;
                        break;
                    case 5://Rover+OuterData
                        Setting.DateLink = DataLinKMode.OuterDataLink;
                        Setting.WorkMode = WorkMode.RoverStation;
                        break;
                    case 7:
                        Setting.DateLink = DataLinKMode.InnerUHF;
                        Setting.WorkMode = WorkMode.BaseStation;
                        break;
                }
                // Only the low nibble of ack[8] is the channel, so 0x3A gives 10.
                Setting.RadioChannel = (ack[8] & 0x0f);
                // The version arrives in tenths, so 50 gives 5.0 and 51 gives 5.1. The dispatchers
                // compare against exactly these values.
                Setting.HardwareVersion = ack[7] / 10.0;
                return true;
            }
            return false;
        }
        private bool GetBatteryInfo_V4()
        {
            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4224), new byte[] { });
            if (SendQuadatiaCommand(cmd, ack, 1500, 500))
            {
                // The voltage reading in ack[6] and a second battery byte in ack[7] are both
                // stored without scaling.
                Setting.VoltageValue = ack[6];
                Setting.VoltagePresent = ack[7];
                return true;
            }
            return false;
        }
        /// <summary>
        /// Both commands are always sent, because each call runs before the test. The channel write
        /// waits for no reply and always reports true, so the result equals the result of the mode
        /// command.
        /// </summary>
        private bool SetSetting_V4()
        {
            bool channelSent = SetUhfRadioChannel_V4();
            bool modeSet = SetBasicSetting_V4();
            if (channelSent) return modeSet;
            return false;
        }
        /// <summary>
        /// Writes the frame directly with Write, so it neither waits for an echo nor checks
        /// SupportQuadatiaCommand.
        /// </summary>
        private bool SetUhfRadioChannel_V4()
        {
            byte[] _dat = new byte[1];
            _dat[0] = (byte)Setting.RadioChannel;
            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4236), _dat);
            Write(cmd, 0, cmd.Length);
            return true;
        }
        /// <summary>
        /// Inverse of the decode table in GetBasicSetting_V4: base with GPRS is 0, base with the
        /// outer link 1, base with inner UHF 7, rover with UHF 2, rover with GPRS 3, rover with the
        /// outer link 5, and static 4. Any combination not listed leaves the byte at 0, the same as
        /// base with GPRS.
        /// </summary>
        private bool SetBasicSetting_V4()//新工作模式
        {
            byte[] _dat = new byte[1];
            switch (Setting.WorkMode)
            {
                case WorkMode.BaseStation:
                    switch (Setting.DateLink)
                    {
                        case DataLinKMode.GPRS:
                            _dat[0] = 0;
                            break;
                        case DataLinKMode.OuterDataLink:
                            _dat[0] = 1;
                            break;
                        case DataLinKMode.InnerUHF:
                            _dat[0] = 7;
                            break;
                    }
                    break;
                case WorkMode.RoverStation:
                    switch (Setting.DateLink)
                    {
                        case DataLinKMode.GPRS:
                            _dat[0] = 3;
                            break;
                        case DataLinKMode.InnerUHF:
                            _dat[0] = 2;
                            break;
                        case DataLinKMode.OuterDataLink:
                            _dat[0] = 5;
                            break;
                    }
                    break;
                case WorkMode.StaticStation:
                    _dat[0] = 4;
                    break;
            }

            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4248), _dat);
            return SendQuadatiaCommand(cmd, ack, 1500, 500);
        }
        private bool GetSetting_V5()
        {
            return true;
        }
        private bool SetDataLink_V4()
        {
            return true;
        }

        /// <summary>
        /// Version 5.1 reply layout: bytes 6-12 hold the seven ID characters, bytes 13 and 14
        /// firmware and hardware in tenths, then board type, work mode, data link, speaker,
        /// channel, two battery bytes and radio SNR at 15 to 22. GetSetting_V6 reads the same
        /// bytes.
        /// </summary>
        private bool GetSetting_V51()
        {

            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4260), new byte[] { });
            if (SendQuadatiaCommand(cmd, ack, 1500, 500))
            {
                Setting.GpsBordType = (GPSBordType)ack[15];
                Setting.Id = string.Empty;
                for (int i = 6; i < 13; i++)
                {
                    Setting.Id += (char)ack[i];
                }
                Setting.FirmwareVersion = ack[13] / 10.0;
                Setting.HardwareVersion = ack[14] / 10.0;
                // Enum values are cast straight from the byte, so the enum numbering must match
                // the device's numbering. SetSetting_V51 writes them back the same way.
                Setting.WorkMode = (WorkMode)ack[16];
                Setting.DateLink = (DataLinKMode)ack[17];
                Setting.Speaker = ack[18];
                Setting.RadioChannel = ack[19];
                Setting.VoltageValue = ack[20];
                Setting.VoltagePresent = ack[21];
                Setting.RadioSignalToNoise = ack[22];


                return true;
            }
            return false;
        }
        /// <summary>
        /// Sends mode, link, speaker and channel as four payload bytes, in the order GetSetting_V51
        /// reads them at 16 to 19. The 4000 ms overall limit with 2000 ms per attempt allows about
        /// two sends.
        /// </summary>
        private bool SetSetting_V51()
        {

            byte[] _dat = new byte[4];
            _dat[0] = (byte)Setting.WorkMode;
            _dat[1] = (byte)Setting.DateLink;
            _dat[2] = (byte)Setting.Speaker;
            _dat[3] = (byte)Setting.RadioChannel;
            //command
            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4272), _dat);
            return SendQuadatiaCommand(cmd, ack, 4000, 2000);
        }
        /// <summary>
        /// Reply payload from ack[6]: server and wireless type, a city number (16-bit high byte
        /// first, plus one byte), work group, IPv4 at 12-15, the port high byte first at 16-17, the
        /// base flag, a 16-character call number, then three 30-character fields for APN, user name
        /// and password, and CORS node.
        /// </summary>
        private bool GetDataLink_V5()
        {
            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4284), new byte[] { });
            if (SendQuadatiaCommand(cmd, ack, 1500, 500))
            {
                // The payload length from bytes 4-5 is used only to decide whether the URL block
                // is present.
                int dataLen = BitConverter.ToUInt16(ack, 4);
                WirelessData.Server = (WirelessSetting.ServerType)ack[6];
                WirelessData.Wireless = (WirelessSetting.WirelessType)ack[7];
                // Fields sent high byte first are reversed into swapped before BitConverter, which
                // reads in machine order (little-endian on common hardware). For example,
                // ack[8]=0x01 and ack[9]=0x2C give 300.
                byte[] swapped = new byte[2];
                swapped[0] = ack[9];
                swapped[1] = ack[8];
                WirelessData.CityNumber[0] = BitConverter.ToUInt16(swapped, 0);
                WirelessData.CityNumber[1] = ack[10];
                WirelessData.WorkGroup = ack[11];
                Array.Copy(ack, 12, WirelessData.IP, 0, 4);
                swapped[0] = ack[17];
                swapped[1] = ack[16];
                WirelessData.Port = BitConverter.ToUInt16(swapped, 0);
                WirelessData.ThisIsBase = ack[18] == 1;
                for (int i = 0; i < 16; i++)
                {
                    WirelessData.CallNumber[i] = (char)ack[i + 19];
                }
                Array.Clear(WirelessData._Apn, 0, 30);
                // The three 30-byte fields sit back to back at 35, 65 and 95 and end at 124. Each
                // byte becomes one char unchanged, so zero padding stays in the arrays.
                for (int i = 0; i < 30; i++)
                {
                    WirelessData._Apn[i] = (char)ack[i + 35];
                    WirelessData.UserNameAndPassword[i] = (char)ack[i + 65];
                    WirelessData.CorsNode[i] = (char)ack[i + 95];
                }
                // The URL flag at 125 and the 40-byte URL at 126-165 are read only when the
                // payload length exceeds 125, so shorter replies leave UseUrl and Url as they
                // were.
                if (dataLen > 125)
                {
                    WirelessData.UseUrl = ack[125] == 1;
                    char[] url = new char[40];
                    for (int i = 126; i < 166; i++)
                    {
                        url[i - 126] = (char)ack[i];
                    }
                    WirelessData.Url = new string(url);
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Encodes WirelessData in the GetDataLink_V5 layout minus six. Payload offset n lands at
        /// frame offset n+6, so the call number written at 13 is read back at 19 and the APN at 29
        /// is read back at 35.
        /// </summary>
        private bool SetDataLink_V5()
        {
            WirelessSetting ws = WirelessData;
            byte[] _dat = null;

            // The 160-byte form, which adds the URL flag and 40 URL bytes at 119-159, is used only
            // after GetSupportCmdList has set IsUsingSC and the device lists GS_COMMAND. Otherwise
            // the 119-byte payload stops after the CORS node.
            if (Setting.IsUsingSC && (Setting.SupportCmd.data2 & SupportCommand.SCL2.GS_COMMAND) == SupportCommand.SCL2.GS_COMMAND)
            {
                _dat = new byte[160];
            }
            else
            {
                _dat = new byte[119];
            }
            _dat[0] = (byte)ws.Server;
            _dat[1] = (byte)ws.Wireless;
            // City number and port are written high byte first, matching the swapped reads on the
            // way in. Port 2101, for example, becomes 0x08 then 0x35.
            _dat[2] = (byte)(ws.CityNumber[0] >> 8);
            _dat[3] = (byte)(ws.CityNumber[0]);
            _dat[4] = (byte)(ws.CityNumber[1]);
            _dat[5] = (byte)ws.WorkGroup;
            Array.Copy(ws.IP, 0, _dat, 6, 4);
            _dat[10] = (byte)((ushort)ws.Port >> 8);
            _dat[11] = (byte)ws.Port;
            _dat[12] = (byte)(ws.ThisIsBase ? 1 : 0);
            for (int i = 0; i < 16; i++)
            {
                // Casting a char to byte keeps only its low 8 bits.
                _dat[i + 13] = (byte)WirelessData.CallNumber[i];
            }
            for (int i = 0; i < 30; i++)
            {
                _dat[i + 29] = (byte)WirelessData._Apn[i];
                _dat[i + 29 + 30] = (byte)WirelessData.UserNameAndPassword[i];
                _dat[i + 29 + 60] = (byte)WirelessData.CorsNode[i];
            }

            // This is the same capability test as above, so URL bytes are written only when the
            // 160-byte buffer was allocated.
            if (Setting.IsUsingSC && (Setting.SupportCmd.data2 & SupportCommand.SCL2.GS_COMMAND) == SupportCommand.SCL2.GS_COMMAND)
            {
                _dat[119] = (byte)(WirelessData.UseUrl ? 1 : 0);
                for (int i = 0; i < 40; i++)
                {
                    _dat[120 + i] = (byte)(WirelessData._url[i]);
                }
            }

            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4296), _dat);
            // 4000 ms overall with 3000 ms per attempt allows one resend.
            return SendQuadatiaCommand(cmd, ack, 4000, 3000);
        }
        private bool GetDirect_V5(bool Direct)
        {
            return false;
        }
        /// <summary>
        /// Sends 2 when Direct is true and 0 otherwise. SetDirect uses this routine for version 5.1
        /// hardware.
        /// </summary>
        private bool GetDirect_V6(bool Direct)
        {
            byte[] _dat = new byte[1];
            if (Direct)
            {
                _dat[0] = 2;
            }
            else
            {
                _dat[0] = 0;
            }
            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4308), _dat);
            return SendQuadatiaCommand(cmd, ack, 1500, 500);
        }
        /// <summary>
        /// Reads the same bytes 6-22 as GetSetting_V51, plus a module block. The status is at 34,
        /// and when it isn't None the ID is at 23-29, firmware and hardware in tenths at 30-31,
        /// type at 32 and power at 33.
        /// </summary>
        private bool GetSetting_V6()
        {

            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4320), new byte[] { });
            if (SendQuadatiaCommand(cmd, ack, 4000, 2000))
            {
                Setting.GpsBordType = (GPSBordType)ack[15];
                Setting.Id = string.Empty;
                for (int i = 6; i < 13; i++)
                {
                    Setting.Id += (char)ack[i];
                }
                Setting.FirmwareVersion = ack[13] / 10.0;
                Setting.HardwareVersion = ack[14] / 10.0;
                Setting.WorkMode = (WorkMode)ack[16];
                Setting.DateLink = (DataLinKMode)ack[17];
                Setting.Speaker = ack[18];
                Setting.RadioChannel = ack[19];
                Setting.VoltageValue = ack[20];
                Setting.VoltagePresent = ack[21];
                Setting.RadioSignalToNoise = ack[22];
                Setting.V30CurrentModule.StatusMark = (V30Module.ErrorMark)ack[34];
                // When the status says None the module bytes are ignored and the cached module is
                // reset, so no earlier ID or power values remain.
                if (Setting.V30CurrentModule.StatusMark != V30Module.ErrorMark.None)
                {
                    Setting.V30CurrentModule.ID = string.Empty;
                    for (int i = 23; i < 30; i++)
                    {
                        Setting.V30CurrentModule.ID += (char)ack[i];
                    }
                    Setting.V30CurrentModule.FirmwareVersion = ((double)ack[30]) / 10;
                    Setting.V30CurrentModule.HardwareVersion = ((double)ack[31]) / 10;
                    Setting.V30CurrentModule.Type = (V30Module.ModuleAllType)ack[32];
                    Setting.V30CurrentModule.Power = (V30Module.RadioPower)ack[33];
                }
                else
                {
                    Setting.V30CurrentModule.Reset();
                }


                return true;
            }
            return false;
        }
        /// <summary>
        /// Seven payload bytes: mode, link, speaker, channel, module power, then two fixed 255
        /// bytes.
        /// </summary>
        private bool SetSetting_V6()
        {
            byte[] _dat = new byte[7];
            _dat[0] = (byte)Setting.WorkMode;
            _dat[1] = (byte)Setting.DateLink;
            _dat[2] = (byte)Setting.Speaker;
            _dat[3] = (byte)Setting.RadioChannel;
            // 255 replaces the power byte when no module is reported, so the status from the last
            // GetSetting_V6 decides whether power is sent.
            if (Setting.V30CurrentModule.StatusMark != V30Module.ErrorMark.None)
            {
                _dat[4] = (byte)Setting.V30CurrentModule.Power; //V30指令增加
            }
            else
            {
                _dat[4] = 255;
            }
            _dat[5] = 255;//保留指令
            _dat[6] = 255;
            //command
            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4332), _dat);
            return SendQuadatiaCommand(cmd, ack, 4000, 2000);
        }
        /// <summary>
        /// Decodes the same way as GetDataLink_V5. Only the header and the 4000/2000 ms timeouts
        /// differ.
        /// </summary>
        private bool GetDataLink_V6()
        {
            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4344), new byte[] { });
            if (SendQuadatiaCommand(cmd, ack, 4000, 2000))
            {
                int dataLen = BitConverter.ToUInt16(ack, 4);
                WirelessData.Server = (WirelessSetting.ServerType)ack[6];
                WirelessData.Wireless = (WirelessSetting.WirelessType)ack[7];
                byte[] swapped = new byte[2];
                swapped[0] = ack[9];
                swapped[1] = ack[8];
                WirelessData.CityNumber[0] = BitConverter.ToUInt16(swapped, 0);
                WirelessData.CityNumber[1] = ack[10];
                WirelessData.WorkGroup = ack[11];
                Array.Copy(ack, 12, WirelessData.IP, 0, 4);
                swapped[0] = ack[17];
                swapped[1] = ack[16];
                WirelessData.Port = BitConverter.ToUInt16(swapped, 0);
                WirelessData.ThisIsBase = ack[18] == 1;
                for (int i = 0; i < 16; i++)
                {
                    WirelessData.CallNumber[i] = (char)ack[i + 19];
                }
                Array.Clear(WirelessData._Apn, 0, 30);
                for (int i = 0; i < 30; i++)
                {
                    WirelessData._Apn[i] = (char)ack[i + 35];
                    WirelessData.UserNameAndPassword[i] = (char)ack[i + 65];
                    WirelessData.CorsNode[i] = (char)ack[i + 95];
                }
                if (dataLen > 125)
                {
                    WirelessData.UseUrl = ack[125] == 1;
                    char[] url = new char[40];
                    for (int i = 126; i < 166; i++)
                    {
                        url[i - 126] = (char)ack[i];
                    }
                    WirelessData.Url = new string(url);
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Encodes the same way as SetDataLink_V5; only the command header differs.
        /// </summary>
        private bool SetDataLink_V6()
        {
            WirelessSetting ws = WirelessData;
            byte[] _dat = null;

            if (Setting.IsUsingSC && (Setting.SupportCmd.data2 & SupportCommand.SCL2.GS_COMMAND) == SupportCommand.SCL2.GS_COMMAND)
            {
                _dat = new byte[160];
            }
            else
            {
                _dat = new byte[119];
            }
            _dat[0] = (byte)ws.Server;
            _dat[1] = (byte)ws.Wireless;
            _dat[2] = (byte)(ws.CityNumber[0] >> 8);
            _dat[3] = (byte)(ws.CityNumber[0]);
            _dat[4] = (byte)(ws.CityNumber[1]);
            _dat[5] = (byte)ws.WorkGroup;
            Array.Copy(ws.IP, 0, _dat, 6, 4);
            _dat[10] = (byte)((ushort)ws.Port >> 8);
            _dat[11] = (byte)ws.Port;
            _dat[12] = (byte)(ws.ThisIsBase ? 1 : 0);
            for (int i = 0; i < 16; i++)
            {
                _dat[i + 13] = (byte)WirelessData.CallNumber[i];
            }
            for (int i = 0; i < 30; i++)
            {
                _dat[i + 29] = (byte)WirelessData._Apn[i];
                _dat[i + 29 + 30] = (byte)WirelessData.UserNameAndPassword[i];
                _dat[i + 29 + 60] = (byte)WirelessData.CorsNode[i];
            }
            //using gs command
            if (Setting.IsUsingSC && (Setting.SupportCmd.data2 & SupportCommand.SCL2.GS_COMMAND) == SupportCommand.SCL2.GS_COMMAND)
            {
                _dat[119] = (byte)(WirelessData.UseUrl ? 1 : 0);
                for (int i = 0; i < 40; i++)
                {
                    _dat[120 + i] = (byte)(WirelessData._url[i]);
                }
            }


            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4356), _dat);
            return SendQuadatiaCommand(cmd, ack, 4000, 3000);
        }

        /// <summary>
        /// Sends the same payload as GetDirect_V6 under another header. SetDirect uses it for
        /// versions 6 and 8.
        /// </summary>
        private bool GetDirect_V8(bool Direct)
        {
            byte[] _dat = new byte[1];
            if (Direct)
            {
                _dat[0] = 2;
            }
            else
            {
                _dat[0] = 0;
            }
            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4368), _dat);
            return SendQuadatiaCommand(cmd, ack, 1500, 500);
        }

        /// <summary>
        /// Payload: eight name bytes, then the antenna height in millimetres as two low-first
        /// bytes. lastError receives the status byte ack[6] only when a reply arrives; otherwise it
        /// stays 0.
        /// </summary>
        public bool Static_Start(int antH_MM, string filename, out int lastError)
        {
            lastError = 0;
            byte[] _dat = new byte[10];
            // An empty name fills the payload with 0xFF, and the antenna bytes are overwritten
            // below.
            if (filename == string.Empty)
            {
                for (int i = 0; i < _dat.Length; i++)
                {
                    _dat[i] = 0xFF;
                }
            }
            else
            {
                // Names are cut to eight characters and right-padded with spaces (32). Characters
                // outside ASCII become '?' through Encoding.ASCII.
                int l = Math.Min(filename.Length, 8);
                byte[] nameBytes = Encoding.ASCII.GetBytes(filename);
                for (int i = 0; i < l; i++)
                {
                    _dat[i] = nameBytes[i];
                }
                for (int i = l; i < 8; i++)
                {
                    _dat[i] = 32;
                }
            }
            // Only the low two bytes of the int are sent, so 1500 mm gives 0xDC, 0x05 and heights
            // above 65535 wrap.
            byte[] b = BitConverter.GetBytes(antH_MM);
            _dat[8] = b[0];
            _dat[9] = b[1];
            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4380), _dat);
            if (SendQuadatiaCommand(cmd, ack, 5000, 2000))
            {
                lastError = ack[6];
                return true;
            }
            return false;
        }
        public bool Static_Stop()
        {
            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4392), new byte[0]);
            return SendQuadatiaCommand(cmd, ack, 4000, 2000);
        }
        /// <summary>
        /// Only the low 16 bits of startIndex and the low 8 bits of length are sent. Results are
        /// appended to the three lists, which are never cleared here, and len receives the number
        /// of entries in this reply.
        /// </summary>
        public bool Static_GetFileList(uint startIndex, int length, ref List<string> fileNameList, ref List<DateTime> fileCreateList, ref List<int> fileSizeList, ref uint len)
        {
            byte[] _dat = new byte[3];
            _dat[0] = (byte)length;
            Array.Copy(BitConverter.GetBytes(startIndex), 0, _dat, 1, 2);
            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4404), _dat);
            char[] fname = new char[8];
            char[] ext = new char[3];
            string file = string.Empty;
            if (SendQuadatiaCommand(cmd, ack, 5000, 2000))
            {
                // Each entry is 32 bytes, so the entry count is the payload length divided by 32.
                // A payload of 96 gives 3.
                len = (uint)((ack[5] * 256 + ack[4]) / 32);
                for (int i = 0; i < len; i++)
                {
                    // Entry i starts at 6 + 32i: name at +0, extension at +8, time at +14, date at
                    // +16 and size at +28.
                    for (int j = 0; j < 8; j++)
                    {
                        if (j < 3)
                        {
                            ext[j] = (char)ack[i * 32 + 14 + j];
                        }
                        fname[j] = (char)ack[i * 32 + 6 + j];
                    }
                    file = string.Format(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4416), new string(fname), new string(ext));
                    fileNameList.Add(file);
                    uint time = BitConverter.ToUInt16(ack, i * 32 + 20);
                    uint date = BitConverter.ToUInt16(ack, i * 32 + 22);
                    // Packed bit fields. In the date, day is bits 0-4, month bits 5-8 and years
                    // since 1980 bits 9-15. In the time, seconds/2 is bits 0-4, minute bits 5-10
                    // and hour bits 11-15. For example, time 0x630A decodes to 12:24:20.
                    uint day = date & 0x1f;
                    uint month = (date & 0x1e0) >> 5;
                    uint year = (date & 0xfE00) >> 9;

                    uint fsecond = (time & 0x1f) * 2;
                    uint minute = (time & 0x7E0) >> 5;
                    uint hour = (time & 0xF800) >> 11;
                    // Out-of-range fields are replaced before the DateTime is built, so an
                    // all-zero date becomes month 1, day 1 of year offset 0 instead of throwing.
                    if (day < 1 || day > 31) { day = 1; }
                    if (month < 1 || month > 12) { month = 1; }
                    if (year < 0 || year > 127) { year = 1; }
                    if (fsecond < 0 || fsecond > 58) { fsecond = 0; }
                    if (minute < 0 || minute > 59) { minute = 0; }
                    if (hour < 0 || hour > 23) { hour = 0; }

                    fileCreateList.Add(new DateTime((int)year + 1980, (int)month, (int)day, (int)hour, (int)minute, (int)fsecond));
                    // The size is a 32-bit value at +28, read in machine order by BitConverter.
                    fileSizeList.Add((int)BitConverter.ToUInt32(ack, i * 32 + 34));
                }
                return true;
            }

            return false;
        }
        /// <summary>
        /// Deletes up to eight files in one frame; more than eight shows a message and sends
        /// nothing. A null or empty array sends an empty payload, and each name takes eight
        /// space-padded ASCII bytes.
        /// </summary>
        public bool Static_DeleteFile(string[] files, out int lastError)
        {
            lastError = 0;
            byte[] _dat = new byte[0];
            if (files != null && files.Length > 0)
            {
                if (files.Length > 8)
                {
                    MessageBox.Show(Resources.Static_Delete_Limit);
                    return false;
                }
                _dat = new byte[files.Length * 8];
                int index = 0;
                foreach (string fileName in files)
                {
                    int len = Math.Min(fileName.Length, 8);
                    byte[] nameBytes = Encoding.ASCII.GetBytes(fileName);
                    for (int i = 0; i < len; i++)
                    {
                        _dat[index + i] = nameBytes[i];
                    }
                    for (int i = len; i < 8; i++)
                    {
                        _dat[index + i] = 32;
                    }
                    index += 8;
                }
            }
            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4434), _dat);
            // 60000 ms for both limits means one send followed by one long wait.
            if (SendQuadatiaCommand(cmd, ack, 60000, 60000))
            {
                lastError = ack[6];
                return true;
            }
            return false;
        }
        /// <summary>
        /// Recording is reported only when bits 5 and 4 of ack[11] are both set: 0x30 gives true
        /// and 0x20 gives false.
        /// </summary>
        public bool Static_IsRecording(ref bool isRecording)
        {
            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4446), new byte[0]);
            if (SendQuadatiaCommand(cmd, ack, 4000, 2000))
            {
                byte status = ack[11];
                if ((status & 0x20) >> 5 == 1 && (status & 0x10) >> 4 == 1)
                    isRecording = true;
                else
                    isRecording = false;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Both values are cast to byte, so only 0-255 survive unchanged. Static_GetStatic reads
        /// them back from ack[6] and ack[7].
        /// </summary>
        public bool Static_SetStatic(int interval, int cutoff)
        {
            byte[] _dat = new byte[2];

            _dat[0] = (byte)interval;
            _dat[1] = (byte)cutoff;
            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4458), _dat);
            return SendQuadatiaCommand(cmd, ack, 4000, 2000);
        }
        public bool Static_GetStatic(ref int interval, ref int cutoff)
        {
            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4470), new byte[0]);
            if (SendQuadatiaCommand(cmd, ack, 4000, 2000))
            {
                interval = (int)ack[6];
                cutoff = (int)ack[7];
                return true;
            }
            return false;
        }
        /// <summary>
        /// Reply layout: name 6-13, recording flag 14, file size 15-18, date 19-20, time 21-22 and
        /// elapsed seconds 23-26. Every multi-byte value arrives high byte first.
        /// </summary>
        public bool Static_RecordingState(ref string filename, ref DateTime create_time, ref uint record_seconds, ref uint file_size, ref bool is_recording)
        {
            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4482), new byte[0]);
            if (SendQuadatiaCommand(cmd, ack, 4000, 2000))
            {
                char[] fileName = new char[8];
                for (int i = 0; i < 8; i++)
                {
                    fileName[i] = (char)ack[6 + i];
                }
                filename = (new string(fileName)).TrimEnd(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4494).ToCharArray()).TrimEnd(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4500).ToCharArray());
                is_recording = ack[14] == 1;
                // Assembled high byte first, so bytes 00 01 00 00 at 15-18 give 65536.
                file_size = (uint)(ack[18] + ack[17] * 256 + ack[16] * 256 * 256 + ack[15] * 256 * 256 * 256);

                ushort time = 0;
                ushort date = 0;
                byte[] swapped = new byte[2];
                swapped[0] = ack[20]; swapped[1] = ack[19];
                date = BitConverter.ToUInt16(swapped, 0);
                swapped[0] = ack[22]; swapped[1] = ack[21];
                time = BitConverter.ToUInt16(swapped, 0);
                record_seconds = (uint)(ack[26] + ack[25] * 256 + ack[24] * 256 * 256 + (uint)ack[23] * 256 * 256 * 256);

                // Uses the same packed date and time bits as Static_GetFileList, but here both
                // words arrive high byte first.
                int day = (date & 0x1F);
                int month = (date & 0x1E0) >> 5;
                int year = (date & 0xFE00) >> 9;


                int second = (time & 0x1F) * 2;
                int minute = (time & 0x7E0) >> 5;
                int hour = (time & 0xF800) >> 11;


                if (day < 1 || day > 31) { day = 1; }
                if (month < 1 || month > 12) { month = 1; }
                if (year < 0 || year > 127) { year = 1; }
                if (second < 0 || second > 58) { second = 0; }
                if (minute < 0 || minute > 59) { minute = 0; }
                if (hour < 0 || hour > 23) { hour = 0; }

                year += 1980;
                // The decoded time is moved forward eight hours before it is returned.
                create_time = new DateTime(year, month, day, hour, minute, second).AddHours(8);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Reply bytes 7-25 are XOR-masked with 0xAA. Unmasking them and decoding the first seven
        /// as ASCII gives the ID, which SetEndDay later parses as seven digits.
        /// </summary>
        public bool GetID()
        {
            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4506), new byte[0]);
            if (SendQuadatiaCommand(cmd, ack, 4000, 2000))
            {
                byte[] _dat = new byte[19];
                for (int i = 7; i < 26; i++)
                {
                    _dat[i - 7] = (byte)(ack[i] ^ 0xAA);
                }
                Setting.Id = Encoding.ASCII.GetString(_dat, 0, 7);
                if (Setting.Id == string.Empty)
                {
                    return false;
                }
                else
                {
                    return true;
                }

            }
            return false;
        }
        /// <summary>
        /// Bytes 7-25 of ack are unmasked in place, so ack no longer holds the raw reply once this
        /// returns.
        /// </summary>
        public bool GetEndDay()
        {
            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4518), new byte[0]);
            if (SendQuadatiaCommand(cmd, ack, 4000, 2000))
            {
                for (int i = 7; i < 26; i++)
                {
                    ack[i] ^= 0xAA;
                }
                char[] _dat = new char[7];
                _dat[0] = (char)ack[7];
                // A raw first ID byte of 0 unmasks to 0xAA and is shown as '0'.
                if (_dat[0] == 0xAA)
                    _dat[0] = '0';
                _dat[1] = (char)ack[8];
                _dat[2] = (char)ack[9];
                _dat[3] = (char)ack[10];
                _dat[4] = (char)ack[11];
                _dat[5] = (char)ack[12];
                _dat[6] = (char)ack[13];
                Setting.Id = new string(_dat);
                // Integrity check over the unmasked bytes 7-17: their XOR must equal byte 18, and
                // their sum must equal the high-first word at 19-20. SetEndDay builds exactly
                // these fields.
                byte check = 0x00;
                uint Sum1 = 0;
                uint SSum = 0;
                for (int i = 7; i < 18; i++)
                {
                    check ^= ack[i];
                    Sum1 = Sum1 + ack[i];
                }
                SSum = ack[19] * 256u + ack[20];
                if (check != ack[18] || Sum1 != SSum)
                {
                    return false;
                }
                // The year is high byte first at 14-15, followed by month and day. Clamping avoids
                // most constructor failures, and the catch covers a day the month lacks, such as
                // 31 in a 30-day month.
                int year = ack[14] * 256 + ack[15];
                int month = ack[16];
                int day = ack[17];
                if (year < 1970 || year > 2999)
                    year = 1970;
                if (month < 1 || month > 12)
                    month = 1;
                if (day < 1 || day > 31)
                    day = 1;
                try
                {
                    // The end date is taken as the last second of that day.
                    Setting.RegistedDate = new DateTime(year, month, day, 23, 59, 59);
                }
                catch
                {
                    Setting.RegistedDate = new DateTime();
                }
                CommLibGlobal.cq = Setting.RegistedDate;
                return true;
            }
            return false;
        }
        /// <summary>
        /// errorCode values: -2 wrong length, -3 check bytes that don't fit the ID, -4 a parity
        /// mismatch or any exception (a group above 255, a non-digit ID, an impossible date), -5 an
        /// ID not seven long. -1 remains whenever the frame is sent, whatever the reply.
        /// </summary>
        public bool SetEndDay(string registCode, ref int errorCode)
        {
            errorCode = -1;//注册码不完整
            registCode = registCode.Replace(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4530), "");
            // After the Replace, the code must be 21 characters: seven three-digit decimal groups,
            // each parsed into one byte.
            if (registCode.Length != 3 * 7)
            {
                errorCode = -2;//无效的注册码
                return false;
            }
            try
            {
                byte[] _regCode = new byte[7];
                for (int i = 0; i < 7; i++)
                {
                    _regCode[i] = byte.Parse(registCode.Substring(i * 3, 3));
                }
                byte[] _ID = new byte[7];
                for (int i = 0; i < 7; i++)
                {
                    // Each ID character must be a digit, or byte.Parse throws and the catch gives
                    // -4.
                    _ID[i] = byte.Parse(Setting.Id.Substring(i, 1));
                }
                // Bytes 0 and 1 must equal weighted sums of the ID digits at even and odd
                // positions. Byte 6 must equal the XOR of bytes 0-5 with 0x0A.
                if (_regCode[0] != (_ID[0] + 3 * _ID[2] + 5 * _ID[4] + 7 * _ID[6])
                    ||
                    _regCode[1] != (2 * _ID[1] + 4 * _ID[3] + 6 * _ID[5])
                    )
                {//注册码不完整
                    errorCode = -3;
                    return false;
                }
                uint sum = 0;
                for (int i = 0; i < 6; i++)
                    sum ^= _regCode[i];
                sum ^= (0x00a);
                if (_regCode[6] != sum)
                {
                    errorCode = -4;
                    return false;
                }
                // Year, month and day come from XORing bytes 2-5 with the two check bytes and
                // dividing. The year spans a high and a low part; the month is divided by 19 and
                // the day by 8.
                int year = ((_regCode[2] ^ _regCode[0]) / 18) * 256 + (_regCode[3] ^ _regCode[1]);
                int month = (_regCode[4] ^ _regCode[0]) / 19;
                int day = (_regCode[5] ^ _regCode[1]) / 8;
                if (year < 1970 || year > 2999)
                    year = 1970;
                if (month < 1 || month > 12)
                    year = 1;
                if (day < 1 || day > 31)
                    day = 1;

                Setting.RegistedDate = new DateTime(year, month, day, 23, 59, 59);

                // Payload mirrors the GetEndDay reply: byte 0 a leading flag, 1-7 the ID, 8-9 the
                // year high byte first, 10 month, 11 day, 12 the XOR and 13-14 the high-first sum
                // of bytes 1-11, then filler at 15-19. After the six-byte frame prefix, these land
                // exactly where GetEndDay reads.
                byte[] _dat = new byte[20];

                // Versions 5.1, 6 and 8 send 0 as the first byte and all others 0x52. This byte is
                // left out of the masking below.
                if (Setting.HardwareVersion == 5.1 || Setting.HardwareVersion == 6 || Setting.HardwareVersion == 8)
                {
                    _dat[0] = 0x00;
                }
                else
                {
                    _dat[0] = 0x52;
                }
                if (Setting.Id.Length != 7)
                {
                    errorCode = -5; return false;
                }
                byte[] id = Encoding.ASCII.GetBytes(Setting.Id);
                Array.Copy(id, 0, _dat, 1, id.Length);
                _dat[8] = ((byte)(year / 256));
                _dat[9] = ((byte)(year % 256));
                _dat[10] = ((byte)month);
                _dat[11] = ((byte)day);
                _dat[12] = (0x0);
                uint _Sum1 = 0;
                for (int i = 1; i <= 11; i++)
                {
                    _dat[12] ^= _dat[i];
                    _Sum1 = _Sum1 + _dat[i];
                }
                _dat[13] = ((byte)(_Sum1 >> 8));
                _dat[14] = ((byte)(_Sum1 & 255));
                // The 0xAA filler becomes 0 after masking.
                for (int i = 15; i <= 19; i++)
                {
                    _dat[i] = (0xAA);
                }

                // Masking runs last, so the XOR and sum above are computed over the plain values,
                // as GetEndDay expects after unmasking.
                for (int i = 1; i <= 19; i++)
                {
                    _dat[i] ^= (0xAA);
                }


                byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4536), _dat);
                return SendQuadatiaCommand(cmd, ack, 4000, 2000);
            }
            catch
            {
                errorCode = -4;
                return false;
            }
        }
        /// <summary>
        /// Reads only the hardware version, in tenths from ack[7]. Zero counts as failure, so the
        /// dispatchers stop instead of looping, and version 5 also assumes firmware 1.0.
        /// </summary>
        public bool GetVersion()
        {
            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4548), new byte[] { });
            if (SendQuadatiaCommand(cmd, ack, 4000, 2000))
            {
                Setting.HardwareVersion = ack[7] / 10.0;
                if (Setting.HardwareVersion == 0) return false;
                if (Setting.HardwareVersion == 5)
                {
                    Setting.FirmwareVersion = 1.0;
                }
                return true;

            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 读取GPS设置（兼容带电池信息命令）。
        /// </summary>
        /// <returns></returns>
        public bool GetSetting()
        {
            // Two passes: a known version dispatches at once; otherwise GetVersion fills
            // HardwareVersion and the second pass dispatches. A version outside 5, 5.1, 6 and 8,
            // or a failed GetVersion, gives false. The == tests work because 51 / 10.0 equals the
            // literal 5.1.
            for (int i = 0; i < 2; i++)
            {
                if (Setting.HardwareVersion == 5)
                {
                    return GetSetting_V4();
                }
                else if (Setting.HardwareVersion == 5.1)
                {
                    return GetSetting_V51();
                }
                else if (Setting.HardwareVersion == 6 || Setting.HardwareVersion == 8)
                {
                    return GetSetting_V6();
                }
                else if (!GetVersion())
                {
                    break;
                }
            }
            return false;

        }
        public bool GetGpsVol()
        {
            // Versions 5.1, 6 and 8 have no separate battery query here, so a full settings read
            // refreshes the two battery bytes along with everything else.
            for (int i = 0; i < 2; i++)
            {
                if (Setting.HardwareVersion == 5)
                {
                    return GetBatteryInfo_V4();
                }
                else if (Setting.HardwareVersion == 5.1)
                {
                    return GetSetting_V51();
                }
                else if (Setting.HardwareVersion == 6 || Setting.HardwareVersion == 8)
                {
                    return GetSetting_V6();
                }
                else if (!GetVersion())
                {
                    break;
                }
            }
            return false;
        }
        public bool SetSetting()
        {
            // Uses the same two-pass version dispatch as GetSetting, but writes instead of
            // reading.
            for (int i = 0; i < 2; i++)
            {
                if (Setting.HardwareVersion == 5)
                {
                    return SetSetting_V4();
                }
                else if (Setting.HardwareVersion == 5.1)
                {
                    return SetSetting_V51();
                }
                else if (Setting.HardwareVersion == 6 || Setting.HardwareVersion == 8)
                {
                    return SetSetting_V6();
                }
                else if (!GetVersion())
                {
                    break;
                }
            }
            return false;
        }
        public bool GetDataLink()
        {
            // Same dispatch. Version 5 routes to GetSetting_V5, which reports success without any
            // exchange, so WirelessData keeps its values for that hardware.
            for (int i = 0; i < 2; i++)
            {
                if (Setting.HardwareVersion == 5)
                {
                    return GetSetting_V5();
                }
                else if (Setting.HardwareVersion == 5.1)
                {
                    return GetDataLink_V5();

                }
                else if (Setting.HardwareVersion == 6|| Setting.HardwareVersion == 8)
                {
                    return GetDataLink_V6();
                }
                else if (!GetVersion())
                {
                    break;
                }
            }
            return false;
        }
        public bool GetVPNLink()
        {
            // && binds tighter than ||, so the query runs for 5.1 or 6 with firmware 3.7 or later,
            // or for any version 8. Every other case returns true without sending.
            if ((Setting.HardwareVersion == 5.1 || Setting.HardwareVersion == 6) && Setting.FirmwareVersion >= 3.7
                || Setting.HardwareVersion == 8)
            {
                byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4560), new byte[0]);
                if (SendQuadatiaCommand(cmd, ack, 4000, 2000))
                {//有返回说明有vpn功能
                    // A payload under 100 bytes counts as failure. Otherwise the user name and
                    // password are two 50-byte fields at 6 and 56, decoded with the system default
                    // code page.
                    int datLen = ack[5] * 256 + ack[4];
                    if (datLen < 100) return false;
                    try
                    {
                        Array.Copy(Encoding.Default.GetString(ack, 6, 50).ToCharArray(), WirelessData.NetUserName, 50);
                        Array.Copy(Encoding.Default.GetString(ack, 56, 50).ToCharArray(), WirelessData.NetPassword, 50);

                    }
                    catch
                    {
                        // Errors from decoding or copying into the 50-character arrays show a
                        // message and give false.
                        MessageBox.Show(Resources.VPNSettingErrorMsg3);
                        return false;
                    }
                }
            }
            return true;
        }

        public bool SetDataLink(WirelessSetting ws)
        {
            // The device is skipped entirely when ws equals the cached settings.
            if (WirelessData.Equals(ws))
                return true;
            WirelessSetting old = (WirelessSetting)WirelessData.Clone();
            WirelessData = (WirelessSetting)ws.Clone();
            // &= still calls SetVPNLink when SetDataLink fails. On any failure only the cached
            // copy is put back to the earlier clone.
            bool b = SetDataLink();
            b &= SetVPNLink();
            if (!b)
            {
                WirelessData = old;
            }
            return b;
        }

        public bool SetDataLink()
        {
            // Same two-pass version dispatch. Version 5 goes to SetDataLink_V4, which returns true
            // without sending.
            for (int i = 0; i < 2; i++)
            {
                if (Setting.HardwareVersion == 5)
                {
                    return SetDataLink_V4();
                }
                else if (Setting.HardwareVersion == 5.1)
                {
                    return SetDataLink_V5();
                }
                else if (Setting.HardwareVersion == 6 || Setting.HardwareVersion == 8)
                {
                    return SetDataLink_V6();
                }
                else if (!GetVersion())
                {
                    break;
                }
            }
            return false;
        }
        public bool SetVPNLink()
        {
            // Same version gate as GetVPNLink. Sends the user name, then the password, as two
            // 50-byte blocks, each char cut to its low byte, in the layout GetVPNLink reads.
            if ((Setting.HardwareVersion == 5.1 || Setting.HardwareVersion == 6) && Setting.FirmwareVersion >= 3.7
                || Setting.HardwareVersion == 8)
            {
                byte[] _dat = new byte[100];
                for (int i = 0; i < 50; i++)
                {
                    _dat[i] = (byte)WirelessData.NetUserName[i];
                    _dat[i + 50] = (byte)WirelessData.NetPassword[i];
                }
                byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4572), _dat);
                return SendQuadatiaCommand(cmd, ack, 4000, 2000);
            }
            return true;
        }

        /// <summary>
        /// 获取国书设置信息
        /// </summary>
        public bool GetIRTKSetting()
        {
            // Only version 8 queries. Other versions report success and change nothing.
            if (Setting.HardwareVersion != 8)
            {
                return true;
            }

            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4584), new byte[0]);
            if (SendQuadatiaCommand(cmd, ack, 4000, 2000))
            {
                Setting.VoiceType = (IRTKVoiceType)ack[6];
                Setting.IsStoreRenix = ack[7] == 1;
                Setting.IsShowUpdateMsg = ack[8] == 1;
                Setting.IsRemoteConnection = ack[9] == 1;
                Setting.IsDynStatic = ack[10] == 1;
                // The server IP is 20 ASCII bytes at 11-30, and any zero padding stays in the
                // string. The port follows high byte first at 31-32.
                Setting.ServerIP = Encoding.ASCII.GetString(ack, 11, 20);
                byte[] swapped = new byte[2];
                swapped[0] = ack[32];
                swapped[1] = ack[31];
                Setting.ServerPort = BitConverter.ToUInt16(swapped, 0);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 设置国书
        /// </summary>
        public bool SetIRTKSetting()
        {
            // Version 8 only. The payload mirrors the GetIRTKSetting reply minus six: voice at 0,
            // flags at 1-4, IP at 5-24, port at 25-26.
            if (Setting.HardwareVersion != 8)
            {
                return true;
            }

            byte[] _dat = new byte[27];

            _dat[0] = (byte)Setting.VoiceType;
            _dat[1] = (byte)(Setting.IsStoreRenix ? 1 : 0);
            _dat[2] = (byte)(Setting.IsShowUpdateMsg ? 1 : 0);
            _dat[3] = (byte)(Setting.IsRemoteConnection ? 1 : 0);
            _dat[4] = (byte)(Setting.IsDynStatic ? 1 : 0);

            byte[] ip = Encoding.ASCII.GetBytes(Setting.ServerIP);
            // An IP longer than 20 bytes is cut to 20. A shorter one leaves the remaining bytes
            // zero.
            Array.Copy(ip, 0, _dat, 5, ip.Length > 20 ? 20 : ip.Length);

            _dat[25] = (byte)(((ushort)Setting.ServerPort) >> 8);
            _dat[26] = (byte)(Setting.ServerPort);

            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4596), _dat);
            return SendQuadatiaCommand(cmd, ack, 4000, 2000);
        }
        /// <summary>
        /// 获取国书（V8）基站和流动站作业模式的设置
        /// </summary>
        public bool GetGPSSetting()
        {
            if (Setting.HardwareVersion != 8)
            {
                return true;
            }

            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4608), new byte[0]);
            if (SendQuadatiaCommand(cmd, ack, 4000, 2000))
            {
                // Base mode is a 0 in byte 6, the same value SetGPSSetting writes for base.
                Setting.GpsProperty.IsBase = ack[6] == 0;
                Setting.GpsProperty.RTKType = (BaseType)ack[7];
                Setting.GpsProperty.GpsDataType = (RefType)ack[8];
                Setting.GpsProperty.EcutOff = ack[9];
                // Byte 10 carries GLONASS in bit 0 and BD2 in bit 1. Byte 63 uses the same bits
                // for what the receiver supports.
                Setting.GpsProperty.IsUseGLONASS = ((ack[10] & 0x01) == 0x01);
                Setting.GpsProperty.IsUseBD2 = ((ack[10] & 0x02) == 0x02);
                Setting.GpsProperty.GGAInterval = ack[11];
                QUADATIA.Data.BLH _blh = new QUADATIA.Data.BLH();
                // Five doubles in machine order at 12, 20, 28, 36 and 44: base B, L, H, undulation
                // and antenna height.
                _blh.B = BitConverter.ToDouble(ack, 12);
                _blh.L = BitConverter.ToDouble(ack, 20);
                _blh.H = BitConverter.ToDouble(ack, 28);
                Setting.GpsProperty.BasePosition = _blh;
                Setting.GpsProperty.UndulationHeight = BitConverter.ToDouble(ack, 36);
                Setting.GpsProperty.AntH = BitConverter.ToDouble(ack, 44);

                Setting.IsHaveMsg = ack[52] == 1;

                Setting.GpsFirmWare = Encoding.ASCII.GetString(ack, 53, 10);
                Setting.GpsProperty.SupportGLONASS = ((ack[63] & 0x01) == 0x01);
                Setting.GpsProperty.SupportBD2 = ((ack[63] & 0x02) == 0x02);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 设置国书（V8）基站和流动站作业模式的设置
        /// </summary>
        public bool SetGPSSetting()
        {
            if (Setting.HardwareVersion != 8)
            {
                return true;
            }

            // Sixty bytes in the GetGPSSetting reply order minus six. Flags sit at 0-5 and the
            // doubles at 6, 14, 22, 30 and 38, so bytes 46-59 stay 0.
            byte[] _dat = new byte[60];

            byte[] B = BitConverter.GetBytes(Setting.GpsProperty.BasePosition.B);
            byte[] L = BitConverter.GetBytes(Setting.GpsProperty.BasePosition.L);
            byte[] H = BitConverter.GetBytes(Setting.GpsProperty.BasePosition.H);
            byte[] Undulation = BitConverter.GetBytes(Setting.GpsProperty.UndulationHeight);
            byte[] AntH = BitConverter.GetBytes(Setting.GpsProperty.AntH);

            _dat[0] = (byte)(Setting.GpsProperty.IsBase ? 0 : 1);
            _dat[1] = (byte)Setting.GpsProperty.RTKType;
            _dat[2] = (byte)Setting.GpsProperty.GpsDataType;
            _dat[3] = (byte)Setting.GpsProperty.EcutOff;
            // BD2 on with GLONASS off gives 2; both on gives 3.
            _dat[4] = (byte)(((Setting.GpsProperty.IsUseBD2 ? 1 : 0) << 1) | (Setting.GpsProperty.IsUseGLONASS ? 1 : 0));
            _dat[5] = (byte)Setting.GpsProperty.GGAInterval;

            Array.Copy(B, 0, _dat, 6, B.Length);
            Array.Copy(L, 0, _dat, 14, L.Length);
            Array.Copy(H, 0, _dat, 22, H.Length);
            Array.Copy(Undulation, 0, _dat, 30, Undulation.Length);
            Array.Copy(AntH, 0, _dat, 38, AntH.Length);

            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4620), _dat);
            return SendQuadatiaCommand(cmd, ack, 4000, 2000);
        }
        /// <summary>
        /// 获取升级信息
        /// </summary>
        public bool GetUpdateMsg()
        {
            if (Setting.HardwareVersion != 8)
            {
                return true;
            }

            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4632), new byte[0]);
            if (SendQuadatiaCommand(cmd, ack, 3000, 2000))
            {
                // A nonzero status in ack[6] counts as failure.
                if (ack[6] != 0)
                {
                    return false;
                }

                // The text starts at frame offset 11, which skips five payload bytes, so len - 5
                // bytes remain. It must split on '&' into exactly three parts or the call fails.
                int len = ack[4] + ack[5] * 256;

                string[] msg = GetEncoding().GetString(ack, 11, len - 5).Split('&');
                if (msg.Length != 3)
                {
                    return false;
                }

                Setting.UpdateMessage.QUADATIAMsg = msg[0];
                Setting.UpdateMessage.GPSMsg = msg[1];
                Setting.UpdateMessage.ADMsg = msg[2];
                return true;
            }
            return false;

        }

        /// <summary>
        /// Returns code page 936 if the runtime can supply it, otherwise the system default
        /// encoding.
        /// </summary>
        private Encoding GetEncoding()
        {
            Encoding ec = null;
            try
            {
                ec = Encoding.GetEncoding(936);
            }
            catch
            {
                ec = Encoding.Default;
            }

            return ec;

        }
        /// <summary>
        /// 下载GPS升级信息确认
        /// </summary>
        /// <param name="type">下载类型</param>
        /// <param name="isShowAgain">以后是否显示</param>
        /// <returns></returns>
        public bool SetUpdateMsg_GPS(byte type, bool isShowAgain)
        {
            if (Setting.HardwareVersion != 8)
            {
                return true;
            }

            // Payload: 1, then 0, the download type, 0 to keep showing or 1 to stop, and a
            // trailing 0. Hardware other than version 8 reports success without sending.
            byte[] _dat = new byte[5];
            _dat[0] = 1;
            _dat[2] = type;
            _dat[3] = (byte)(isShowAgain ? 0 : 1);

            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4644), _dat);
            return SendQuadatiaCommand(cmd, ack, 2000, 2000);
        }
        /// <summary>
        /// 下载移动站升级信息确认
        /// </summary>
        /// <param name="isUpdate">下载类型</param>
        /// <param name="isShowAgain">以后是否显示</param>
        /// <returns>
        /// 0：成功
        /// 1：失败
        /// 2：超时
        /// </returns>
        public int SetUpdateMsg_QUADATIA(bool isUpdate, bool isShowAgain)
        {
            // Hardware other than version 8 returns 1 here, while the bool variants return true in
            // that case.
            if (Setting.HardwareVersion != 8)
            {
                return 1;
            }

            byte[] _dat = new byte[5];
            _dat[0] = 1;
            _dat[1] = (byte)(isUpdate ? 1 : 0);
            _dat[2] = 0;
            _dat[3] = (byte)(isShowAgain ? 0 : 1);

            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4656), _dat);
            if (SendQuadatiaCommand(cmd, ack, 30000, 30000))
            {
                // The reply status ack[6] must be 2. Then ack[10] maps 0 to success and 2 to
                // timeout, and anything else falls through to 1. No reply within 30 s also gives
                // 2.
                if (ack[6] != 2)
                {
                    return 1;
                }

                if (ack[10] == 0)
                {
                    return 0;
                }
                else if (ack[10] == 2)
                {
                    return 2;
                }

            }
            else
            {
                return 2;
            }

            return 1;
        }
        /// <summary>
        /// 下载移动站升级信息确认(不等待回复)
        /// </summary>
        /// <param name="isUpdate">下载类型</param>
        /// <param name="isShowAgain">以后是否显示</param>
        /// <returns></returns>
        public bool SetUpdateMsg_QUADATIA_QuickReturn(bool isUpdate, bool isShowAgain)
        {
            if (Setting.HardwareVersion != 8)
            {
                return true;
            }

            // Same payload as SetUpdateMsg_QUADATIA with a different header and a 2 s limit.
            // Success means only that a checksum-valid echo arrived.
            byte[] _dat = new byte[5];
            _dat[0] = 1;
            _dat[1] = (byte)(isUpdate ? 1 : 0);
            _dat[2] = 0;
            _dat[3] = (byte)(isShowAgain ? 0 : 1);

            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4668), _dat);
            return SendQuadatiaCommand(cmd, ack, 2000, 2000);
        }

        /// <summary>
        /// 获取国书模式设置
        /// </summary>
        public bool GetIRTKCfg(ref byte[] ack)
        {
            // The ack parameter hides the shared field, so the reply lands in the caller's buffer,
            // which must hold the whole frame (up to 666 bytes). This gate uses < 8, so versions
            // above 8 are queried too.
            if (Setting.HardwareVersion < 8)
            {
                return true;
            }

            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4680), new byte[0]);
            return SendQuadatiaCommand(cmd, ack, 2000, 2000);
        }
        /// <summary>
        /// 设置国书模式设置
        /// </summary>
        public bool SetIRTKCfg(byte[] data)
        {
            if (Setting.HardwareVersion != 8)
            {
                return true;
            }

            // data is sent unchanged as the payload.
            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4692), data);
            return SendQuadatiaCommand(cmd, ack, 2000, 2000);
        }
        /// <summary>
        /// 客户端直接断开连接命令
        /// </summary>
        public bool SetDisConnectMsg()
        {
            if (Setting.HardwareVersion != 8)
            {
                return true;
            }

            // A fixed frame in the ConstructCommand layout: four header bytes, length 1, one
            // payload byte, the checksum, then CR LF. The 500/500 ms limits allow a single
            // attempt.
            byte[] cmd = new byte[] { 0x24, 0x24, 0x49, 0x48, 0x01, 0x00, 0x05, 0x05, 0x0D, 0x0A };
            return SendQuadatiaCommand(cmd, ack, 500, 500);
        }

        /// <summary>
        /// 设置基站模式
        /// </summary>
        /// <returns>是否设置成功</returns>
        public bool SetBase(QuadatiaBaseProperty quadatiaBaseProperty)
        {
            // The cached mode, link, channel and wireless clone are updated before anything is
            // sent, and they keep the new values even if sending fails.
            Setting.WorkMode = WorkMode.BaseStation;
            Setting.DateLink = quadatiaBaseProperty.DataLinkMode;
            Setting.RadioChannel = quadatiaBaseProperty.Channel;
            WirelessData = (WirelessSetting)quadatiaBaseProperty.WirelessSetting.Clone();
            WirelessData.ThisIsBase = true;

            // && stops at the first failed step, so later parts are not sent.
            return SetSetting() && SetDataLink() && SetVPNLink();
        }
        /// <summary>
        /// 设置流动站模式
        /// </summary>
        /// <returns>是否设置成功</returns>
        public bool SetRover(QuadatiaRoverProperty quadatiaRoverProperty)
        {
            Setting.WorkMode = WorkMode.RoverStation;
            Setting.DateLink = quadatiaRoverProperty.DataLinkMode;
            Setting.RadioChannel = quadatiaRoverProperty.Channel;
            WirelessData = (WirelessSetting)quadatiaRoverProperty.WirelessSetting.Clone();
            WirelessData.ThisIsBase = false;

            // Unlike SetBase, all three sends run even when an earlier one fails, and success
            // needs all three.
            bool a1 = SetSetting();
            bool a2 = SetDataLink();
            bool a3 = SetVPNLink();
            if (a1 && a2 && a3) return true;
            return false;
        }
        public bool SetDirect(bool Direct)
        {
            // The payload routine is picked by hardware version. Version 5 returns false and sends
            // nothing, an unknown version shows a message, and there is no GetVersion retry here.
            if (Setting.HardwareVersion == 5)
            {
                return GetDirect_V5(Direct);
            }
            else if (Setting.HardwareVersion == 5.1)
            {
                return GetDirect_V6(Direct);
            }
            else if (Setting.HardwareVersion == 6 || Setting.HardwareVersion == 8)
            {
                return GetDirect_V8(Direct);
            }
            else
            {
                MessageBox.Show(Resources.ChangeDirectMsg);
                return false;
            }
        }
        public void Shutdown()
        {
            byte[] cmd;
            // Versions below 0 use one header and all others another.
            if (Setting.HardwareVersion < 0)
            {
                cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4704), new byte[0]);
            }
            else
            {
                cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4716), new byte[0]);
            }
            // The frame is written three times with no wait for a reply and no check of
            // SupportQuadatiaCommand.
            for (int i = 0; i < 3; i++)
            {
                Write(cmd, 0, cmd.Length);
            }
        }
        /// <summary>
        /// 获取 GS_COMMANDS命令列表
        /// </summary>
        /// <returns></returns>
        public bool GetSupportCmdList()
        {
            // Versions below 5.1 return true without asking and leave IsUsingSC as it was.
            if (Setting.HardwareVersion < 5.1)
                return true;
            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4728), new byte[0]);
            if (SendQuadatiaCommand(cmd, ack, 4000, 2000))
            {
                Setting.SupportCmd.data0 = (SupportCommand.SCL0)ack[6];
                Setting.SupportCmd.data1 = (SupportCommand.SCL1)ack[7];
                Setting.SupportCmd.data2 = (SupportCommand.SCL2)ack[8];
                // IsUsingSC and data2 are what SetDataLink_V5 and SetDataLink_V6 test before
                // adding the URL block.
                Setting.IsUsingSC = true;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Polls the link status without switching CTS mode or checking SupportQuadatiaCommand. It
        /// writes the query, collects bytes for up to 10 s, and repeats within 20 s overall, and
        /// the first checksum-valid echo with ack[6] == 1 gives true.
        /// </summary>
        public bool Gprs_GetLinkStatus()
        {
            try
            {
                List<byte> buf = new List<byte>(4096);
                byte[] tbuf = null;
                byte[] command = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4740), new byte[0]);
                double start = Environment.TickCount;
                while (Environment.TickCount - start < 20000)
                {
                    Write(command, 0, command.Length);
                    double starttimer = Environment.TickCount;
                    while ((Environment.TickCount - starttimer) < 10000)
                    {
                        int count = _comm.BytesToRead;
                        if (count > 0)
                        {
                            tbuf = new byte[count];
                            Read(tbuf, 0, count);
                            buf.AddRange(tbuf);
                            for (int i = 0; i < buf.Count; i++)
                            {
                                // Six bytes are needed before the length field at offsets 4-5 can
                                // be read.
                                if ((buf.Count - i) < 6)
                                {
                                    break;
                                }
                                if (buf[i] == command[0] && buf[i + 1] == command[1] && buf[i + 2] == command[2] && buf[i + 3] == command[3])
                                {
                                    ushort datalen = GetFrameLength(buf, i);
                                    // A length over 666 is treated as a corrupt header, and the
                                    // whole buffer is dropped.
                                    if (datalen > 666)
                                    {
                                        buf.Clear();
                                        break;
                                    }
                                    if ((buf.Count - i) >= datalen)
                                    {
                                        Array.Clear(ack, 0, ack.Length);
                                        Array.Copy(buf.ToArray(), i, ack, 0, datalen);
                                        if (CalculateChecksum(ack) == ack[datalen - 1])
                                        {
                                            if (ack[6] == 1)
                                            {
                                                return true;
                                            }
                                            else
                                            {
                                                // A valid frame reporting another status is removed
                                                // so that later bytes are scanned.
                                                buf.RemoveRange(0, i + datalen);
                                            }
                                        }
                                        else
                                        {
                                            Array.Clear(ack, 0, ack.Length);
                                        }
                                    }
                                }
                            }
                        }
                    }


                }
                return false;
            }
            catch
            {
                // Any exception, such as a read error, becomes false.
                return false;
            }
        }

        public bool Gprs_GetSourcenodes(ref List<CorsNode> corsNodes)
        {
            try
            {
                // Appends to corsNodes without clearing it. Each attempt has two phases: first a
                // binary echo frame with ack[6] == 1, then a text listing that is parsed once two
                // marker strings are both present.
                if (!SupportQuadatiaCommand)
                {
                    return true;
                }
                byte[] command = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4752), new byte[0]);
                bool OK = false;
                CommTransStatus.RunMode origen_mode = CTS.Mode;
                // Command mode is held for the whole exchange. If WaitCommSingel fails within 500
                // ms, the earlier mode is restored and nothing is sent.
                CTS.Mode = CommTransStatus.RunMode.Command;
                if ( !WaitCommSingel(500))
                {
                    CTS.Mode = origen_mode;
                    return false;
                }
                bool inreply = false;
                List<byte> buf = new List<byte>(4096);
                double start = Environment.TickCount;
                while (Environment.TickCount - start < 30000)
                {
                    buf.Clear();
                    Write(command, 0, command.Length);
                    // Each attempt clears the buffer and pauses 300 ms after writing. One attempt
                    // listens for up to 15 s, within 30 s overall.
                    Thread.Sleep(300);
                    double starttimer = Environment.TickCount;
                    byte[] tbuf = null;
                    bool retry = false;
                    while ((Environment.TickCount - starttimer) < 15000)
                    {
                        int count = _comm.BytesToRead;
                        if (count > 0)
                        {
                            tbuf = new byte[count];
                            Read(tbuf, 0, count);
                            buf.AddRange(tbuf);
                            if (!inreply)
                            {
                                for (int i = 0; i < buf.Count; i++)
                                {
                                    if ((buf.Count - i) < 6)
                                    {
                                        break;
                                    }
                                    if (buf[i] == command[0] && buf[i + 1] == command[1] && buf[i + 2] == command[2] && buf[i + 3] == command[3])
                                    {
                                        ushort datalen = GetFrameLength(buf, i);
                                        if (datalen > 666)
                                        {
                                            buf.Clear();
                                            break;
                                        }
                                        if ((buf.Count - i) >= datalen)
                                        {
                                            Array.Clear(ack, 0, ack.Length);
                                            Array.Copy(buf.ToArray(), i, ack, 0, datalen);
                                            if (CalculateChecksum(ack) == ack[datalen - 1])
                                            {
                                                if (ack[6] != 1)
                                                {
                                                    // An echo with a status other than 1 ends this
                                                    // listening window, and the outer loop sends the
                                                    // query again.
                                                    retry = true;
                                                    break;
                                                }
                                                inreply = true;
                                                // The accepted echo is cut off, so the text phase
                                                // sees only the bytes after it. inreply stays set
                                                // across later resends.
                                                buf.RemoveRange(0, i + datalen);
                                                break;
                                            }
                                            else
                                            {
                                                Array.Clear(ack, 0, ack.Length);
                                            }

                                        }
                                    }
                                }
                                if (retry)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                // The whole buffer is decoded again with the system default code
                                // page each time new bytes arrive.
                                string _cache = Encoding.Default.GetString(buf.ToArray(), 0, buf.Count);
                                if(_cache.IndexOf(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4764))!=-1&&_cache.IndexOf(a.OaHTUSncIvcos5nuMl.TCr9I5C55(4804))!=-1)
                                {
                                    OK = true;
                                    // Each regex match gives one CorsNode, filled from three named
                                    // groups into Name, RefTypeString and Description.
                                    MatchCollection ms = Regex.Matches(_cache, a.OaHTUSncIvcos5nuMl.TCr9I5C55(4836));
                                    if (ms.Count >= 0)
                                    {
                                        foreach (Match match in ms)
                                        {
                                            CorsNode cn = new CorsNode();
                                            cn.Name = match.Groups[a.OaHTUSncIvcos5nuMl.TCr9I5C55(5138)].Value;
                                            cn.RefTypeString = match.Groups[a.OaHTUSncIvcos5nuMl.TCr9I5C55(5150)].Value;
                                            cn.Description = match.Groups[a.OaHTUSncIvcos5nuMl.TCr9I5C55(5168)].Value;
                                            corsNodes.Add(cn);
                                        }

                                    }
                                    break;
                                }

                            }
                            Thread.Sleep(100);
                        }
                    }
                    if (OK)
                    {
                        break;
                    }
                }
                // Ends in data mode and writes an empty line, the same closing step
                // SendQuadatiaCommand uses.
                CTS.Mode = CommTransStatus.RunMode.Data;
                WriteLine("");
                return OK;
            }
            catch
            {
                return false;
            }

        }
        /// <summary>
        /// 修改数据链源节点
        /// </summary>
        public bool Gprs_SetSourceNode()
        {
            // Payload byte 0 stays 0, and bytes 1-30 carry the cached CORS node name, each char
            // cut to its low byte.
            byte[] _dat = new byte[31];
            for (int i = 0; i < 30; i++)//最长30
            {
                _dat[i + 1] = (byte)WirelessData.CorsNode[i];
            }
            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(5188), _dat);
            return SendQuadatiaCommand(cmd, ack, 4000, 2000);
        }

        public bool Gprs_SetSourceNode(string sourceCode)
        {
            // Same frame built from sourceCode. Names longer than 30 characters are cut, and
            // shorter ones leave zeros after them.
            byte[] _dat = new byte[31];
            char[] chArr = sourceCode.ToCharArray();
            for (int i = 0, e = Math.Min(30, chArr.Length); i < e; i++)//最长30
            {
                _dat[i + 1] = (byte)chArr[i];
            }
            byte[] cmd = ConstructCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(5200), _dat);
            return SendQuadatiaCommand(cmd, ack, 4000, 2000);
        }

        /// <summary>
        /// 查询流动站接收机的信噪比
        /// </summary>
        public bool Gprs_GetSnr()
        {
            // A text query through the base SendCommand. On a match, two named groups are parsed
            // with MyParse into the rssi and ber values.
            Match m = SendCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(5212), a.OaHTUSncIvcos5nuMl.TCr9I5C55(5232), RegexOptions.Compiled, 2, 600);

            if (m.Success)
            {
                this.AT_Command.SNR_rssi = (int)MyParse(m.Groups[a.OaHTUSncIvcos5nuMl.TCr9I5C55(5304)].Value);
                this.AT_Command.SNR_ber = (int)MyParse(m.Groups[a.OaHTUSncIvcos5nuMl.TCr9I5C55(5316)].Value);
            }
            return m.Success;

        }

        //设置网络连接
        public bool Gprs_SetLink(WirelessSetting wireless)
        {

            // Runs a fixed chain of text commands, each of which must succeed before the next is
            // sent. Only the first has an alternative tried on failure; wireless.ISP is formatted
            // into one command, and IPString and Port into the last.
            int status = -1;
            if ((SendCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(5326), a.OaHTUSncIvcos5nuMl.TCr9I5C55(5338), 1, 10000, ref status)) == false)
            {
                if ((SendCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(5346), a.OaHTUSncIvcos5nuMl.TCr9I5C55(5364), 1, 10000, ref status)) == false)
                {
                    return false;
                }
            }
            if ((SendCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(5372), a.OaHTUSncIvcos5nuMl.TCr9I5C55(5404), 1, 50000, ref status)) == false)
            {
                return false;
            }
            if ((SendCommand(string.Format(a.OaHTUSncIvcos5nuMl.TCr9I5C55(5412), wireless.ISP), a.OaHTUSncIvcos5nuMl.TCr9I5C55(5466), 10000, 10000, ref status)) == false)
            {
                return false;
            }
            if ((SendCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(5474), a.OaHTUSncIvcos5nuMl.TCr9I5C55(5506), 1, 50000, ref status)) == false)
            {
                return false;
            }
            if ((SendCommand(a.OaHTUSncIvcos5nuMl.TCr9I5C55(5514), a.OaHTUSncIvcos5nuMl.TCr9I5C55(5538), RegexOptions.Compiled, 1, 30000)).Success == false)
            {
                return false;
            }
            if ((SendCommand(string.Format(a.OaHTUSncIvcos5nuMl.TCr9I5C55(5558), wireless.IPString, wireless.Port), a.OaHTUSncIvcos5nuMl.TCr9I5C55(5606), 1, 50000, ref status)) == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 设置GPRS网络信号
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public bool SetNetStatusV8HD6K(bool status)
        {
            // Below version 5.1 there is no dedicated command: true resends the current basic mode
            // setting and false writes three text lines, and both paths return true whatever
            // happens. Newer versions send 1 or 0 as a one-byte payload.
            if (Setting.HardwareVersion < 5.1)
            {
                if (status)
                {
                    SetBasicSetting_V4();
                }
                else
                {
                    WriteLine(a.OaHTUSncIvcos5nuMl.TCr9I5C55(5624));
                    WriteLine(a.OaHTUSncIvcos5nuMl.TCr9I5C55(5696));
                    WriteLine(a.OaHTUSncIvcos5nuMl.TCr9I5C55(5760));
                }

                return true;
            }
            string cmd = a.OaHTUSncIvcos5nuMl.TCr9I5C55(5804);
            byte[] _dat = new byte[1];
            _dat[0] = status ? (byte)1 : (byte)0;
            byte[] command = ConstructCommand(cmd, _dat);
            return SendQuadatiaCommand(command, ack,1500,500);
        }



        /// <summary>
        /// 发送命令，等待命令结束
        /// </summary>
        /// <param name="command">发送的命令</param>
        /// <param name="ack">回复帧</param>
        /// <param name="cmdMaxMillisecond">命令最长返回时间</param>
        /// <param name="ackMillisecond">命令到后续数据间隔时间 -1：不启用</param>
        /// <returns></returns>
        public bool SendQuadatiaCommand(byte[] command, byte[] ack, int cmdMaxMillisecond, int ackMillisecond)
        {
            // Each outer pass discards pending input, writes the command and reads for up to
            // ackMillisecond, and passes repeat until cmdMaxMillisecond. With 1500/500 that is up
            // to three sends. -1 for either limit removes it, so only a reply or Running turning
            // false ends the wait.
            if (!SupportQuadatiaCommand)
            {
                return true;
            }
            CommTransStatus.RunMode origen_mode = CTS.Mode;
            CTS.Mode = CommTransStatus.RunMode.Command;
            // If WaitCommSingel fails within 500 ms, the earlier mode is restored and nothing is
            // sent.
            if (!WaitCommSingel(500))
            {
                CTS.Mode = origen_mode;
                return false;
            }

            Running = true;
            List<byte> buf = new List<byte>(4096);
            double start = Environment.TickCount;
            while (Running && ((Environment.TickCount - start) < cmdMaxMillisecond || cmdMaxMillisecond == -1))
            {
                // Old bytes are dropped before each send, so an earlier reply can't be matched to
                // this command.
                _comm.DiscardInBuffer();
                Write(command, 0, command.Length);
                double start1 = Environment.TickCount;
                buf.Clear();
                while (Running && ((Environment.TickCount - start1) < ackMillisecond || ackMillisecond == -1))
                {
                    int count = _comm.BytesToRead;
                    if (count > 0)
                    {
                        byte[] _rbuf = new byte[count];
                        Read(_rbuf, 0, count);
                        buf.AddRange(_rbuf);
                        for (int i = 0; i < buf.Count; i++)
                        {
                            if ((buf.Count - i) < 6)
                            {
                                break;
                            }
                            // A reply is recognised by repeating the first four command bytes. The
                            // scan moves one byte at a time to step over noise.
                            if (buf[i] == command[0] && buf[i + 1] == command[1] && buf[i + 2] == command[2] && buf[i + 3] == command[3])
                            {
                                ushort datalen = GetFrameLength(buf, i);
                                if (datalen > 666)
                                {
                                    buf.Clear();
                                    break;
                                }
                                // An incomplete frame waits for more bytes instead of being
                                // skipped.
                                if ((buf.Count - i) < datalen)
                                {
                                    break;
                                }
                                // The frame is copied to the start of ack, so callers index
                                // payload fields from 6.
                                Array.Clear(ack, 0, ack.Length);
                                Array.Copy(buf.ToArray(), i, ack, 0, datalen);
                                if (CalculateChecksum(ack) == ack[datalen - 1])
                                {
                                    // Success switches to data mode and writes an empty line
                                    // before returning, and ack keeps the frame.
                                    CTS.Mode = CommTransStatus.RunMode.Data;
                                    WriteLine("");
                                    return true;
                                }
                                else
                                {
                                    // On a bad checksum ack is cleared and scanning continues at
                                    // the next byte.
                                    Array.Clear(ack, 0, ack.Length);
                                    CTS.Mode = CommTransStatus.RunMode.Data;
                                    WriteLine("");
                                }
                            }

                        }
                    }
                }
            }
            // A timeout or Running turning false ends in data mode with an empty line written,
            // just as success does.
            CTS.Mode = CommTransStatus.RunMode.Data;
            WriteLine("");
            return false;
        }

        /// <summary>
        /// Frame length is the payload length from bytes 4-5 (low byte first) plus 7 for the
        /// header, length field and checksum, with CR LF not counted. For example, bytes 0x2C, 0x01
        /// give 300 + 7 = 307.
        /// </summary>
        private static ushort GetFrameLength(byte[] frame, int offset)
        {
            return (ushort)(frame[offset + 4] + frame[offset + 5] * 256 + 7);
        }
        /// <summary>
        /// List form, used while scanning the receive buffer at any offset.
        /// </summary>
        private static ushort GetFrameLength(List<byte> buf, int offset)
        {
            return (ushort)(buf[offset + 4] + buf[offset + 5] * 256 + 7);
        }
        /// <summary>
        /// XOR of the bytes from index 2 up to the checksum position, so the first two header bytes
        /// are left out. For an empty payload that covers indices 2-5, and the result belongs at 6.
        /// Returns 0 when the length field points past the array.
        /// </summary>
        private static byte CalculateChecksum(byte[] b)
        {
            byte _b = 0;
            ushort _len = (ushort)(GetFrameLength(b, 0) - 1);
            if (_len - 1 < 0 || _len - 1 > b.Length)
            {
                return 0;
            }
            for (int i = 2; i < _len; i++)
            {
                _b ^= b[i];
            }
            return _b;
        }
        /// <summary>
        /// Writes the checksum at frame length - 1 and returns the frame length, or returns 0
        /// without writing when the length field is out of range.
        /// </summary>
        private static ushort FillChecksum(byte[] b)
        {
            ushort _len;
            _len = (ushort)GetFrameLength(b, 0);
            if (_len - 1 < 0 || _len - 1 > b.Length)
            {
                return 0;
            }
            b[_len - 1] = CalculateChecksum(b);
            return _len;
        }
        /// <summary>
        /// True when the stored checksum matches a recomputed one, and false when the length field
        /// is out of range.
        /// </summary>
        private static bool VerifyChecksum(byte[] b)
        {
            ushort _len;
            _len = (ushort)GetFrameLength(b, 0);
            if (_len - 1 < 0 || _len - 1 > b.Length)
            {
                return false;
            }
            if (b[_len - 1] == CalculateChecksum(b))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The buffer is payload length + 9. The offsets assume a four-byte header: length at 4-5,
        /// payload from 6, checksum at n+6, CR at n+7 and LF at n+8. An empty payload gives 9 bytes
        /// with the checksum at 6.
        /// </summary>
        public static byte[] ConstructCommand(string strHead, byte[] data)
        {
            byte[] buf = new byte[data.Length + 9];
            byte[] _s = Encoding.ASCII.GetBytes(strHead);
            Array.Copy(_s, buf, _s.Length);
            if (data.Length > 0)
            {
                // (byte)(n - 256) keeps the low eight bits, which match n's own low byte. 300
                // gives 44, and the high byte is 1.
                buf[_s.Length] = (byte)(data.Length - 256);
                buf[_s.Length + 1] = (byte)(data.Length / 256);
                Array.Copy(data, 0, buf, _s.Length + 2, data.Length);
            }
            else
            {
                buf[_s.Length] = buf[_s.Length + 1] = 0;
            }
            // The checksum is filled after the length and payload are in place, because it covers
            // them.
            FillChecksum(buf);
            buf[data.Length + 7] = CommLibGlobal.CR;
            buf[data.Length + 8] = CommLibGlobal.LF;
            return buf;
        }

        #region 不用
        /// <summary>
        /// Does nothing here. Replies are parsed where they are requested, by SendQuadatiaCommand
        /// and the Gprs methods.
        /// </summary>
        public override void Analyze()
        {

        }

        public override void SearchOne(List<byte> buf)
        {

        }

        public override void Initialize()
        {

        }
        #endregion
    }
}
