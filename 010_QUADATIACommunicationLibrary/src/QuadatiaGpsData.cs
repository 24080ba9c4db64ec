/*
 * Holds receiver settings and device state as plain mutable objects. QuadatiaGpsData groups a
 * general settings object, wireless parameters and an AT command object behind properties that
 * only code in the same assembly can replace. QuadatiaGpsSetting keeps receiver identity,
 * versions, work and link mode, radio and power readings, server details and several flags.
 * SupportCommand records which commands a device supports as three bytes of single-bit flags, and
 * V30Module describes an expansion module. The Reset methods restore defaults partly in place and
 * partly by creating new objects, so holders of earlier references can end up with objects Reset
 * no longer uses.
 */
using System;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// Gps指令集
    /// </summary>
    public class QuadatiaGpsData : IDataType
    {
        #region IDataType 成员

        /// <summary>
        /// Gps通用参数设置
        /// </summary>
        public QuadatiaGpsSetting GeneralSetting
        {
            get
            {
                return m_GeneralSetting;
            }
            // The setter is internal, so code outside this assembly can read the settings object
            // but not replace it.
            internal set
            {
                m_GeneralSetting = value;
            }
        }

        /// <summary>
        /// 无线网络参数
        /// </summary>
        public WirelessSetting Wireless
        {
            get
            {
                return m_RadioSetting;
            }
            internal set
            {
                m_RadioSetting = value;
            }
        }

        /// <summary>
        /// GPRS上使用的AT命令
        /// </summary>
        public AT_Command AtCommand
        {
            get
            {
                return m_AtCommand;
            }
            internal set
            {
                m_AtCommand = value;
            }
        }

        private QuadatiaGpsSetting m_GeneralSetting = new QuadatiaGpsSetting();
        private WirelessSetting m_RadioSetting = new WirelessSetting();

        /// <summary>
        /// 所有GPRS指令适用AT架次
        /// 参考《配置GPRS电台—通讯指令集v2.3.pdf》
        /// </summary>
        private AT_Command m_AtCommand = new AT_Command();

        /// <summary>
        /// Always reports true; no check is made.
        /// </summary>
        public bool RealTimeCheck()
        {
            return true;
        }

        #endregion

        #region IDataType 成员


        /// <summary>
        /// GeneralSetting is reset in place, while the AT command and wireless objects are
        /// replaced, so references taken from AtCommand or Wireless before the call keep their old
        /// values.
        /// </summary>
        public void Reset()
        {
            GeneralSetting.Reset();
            m_AtCommand = new AT_Command();
            m_RadioSetting = new WirelessSetting();
        }

        #endregion
    }
    /// <summary>
    /// 基站设置
    /// </summary>
    public class QuadatiaBaseProperty
    {
        /// <summary>
        /// 电台信道
        /// </summary>
        public int Channel = 0;

        /// <summary>
        /// 电台参数
        /// </summary>
        public WirelessSetting WirelessSetting = new WirelessSetting();

        /// <summary>
        /// 基站数据链模式
        /// </summary>
        public DataLinKMode DataLinkMode = DataLinKMode.OuterDataLink;

    }

    /// <summary>
    /// Most properties just store and return their field; VoltageValue is the one getter that
    /// transforms its value, and Reset restores only part of the state.
    /// </summary>
    public class QuadatiaGpsSetting
    {
        #region 成员属性

        /// <summary>
        /// GPS板卡类型(一代、二代、三代)
        /// </summary>
        public GPSBordType GpsBordType
        {
            get { return m_GpsBordType; }
            set { m_GpsBordType = value; }
        }

        /// <summary>
        /// 工作模式，基站或流动站
        /// </summary>
        public WorkMode WorkMode
        {
            get
            {
                return m_WorkMode;
            }
            set
            {
                m_WorkMode = value;
            }
        }

        /// <summary>
        /// 是否使用软加密
        /// </summary>
        public bool IsUsingSC
        {
            get { return m_IsUsingSC; }
            set { m_IsUsingSC = value; }
        }

        /// <summary>
        /// 产品序列号
        /// </summary>
        public string Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        /// <summary>
        /// 硬件版本
        /// </summary>
        public double HardwareVersion
        {
            get { return m_HardwareVersion; }
            set { m_HardwareVersion = value; }
        }

        /// <summary>
        /// 固件版本
        /// </summary>
        public double FirmwareVersion
        {
            get { return m_FirmwareVersion; }
            set { m_FirmwareVersion = value; }
        }

        /// <summary>
        /// 注册日期
        /// </summary>
        public DateTime RegistedDate
        {
            get { return m_RegistedDate; }
            set { m_RegistedDate = value; }
        }

        /// <summary>
        /// 数据链模式
        /// </summary>
        public DataLinKMode DateLink
        {
            get
            {
                return m_DataLink;
            }
            set
            {
                m_DataLink = value;
            }
        }

        /// <summary>
        /// 电台发射功率
        /// 基站或流动站
        /// </summary>
        public int Speaker
        {
            get
            {
                return m_Speaker;
            }
            set
            {
                m_Speaker = value;
            }
        }

        /// <summary>
        /// 电台频道
        /// </summary>
        public int RadioChannel
        {
            get
            {
                return m_RadioChannel;
            }
            set
            {
                m_RadioChannel = value;
            }
        }

        /// <summary>
        /// 电源电压，V
        /// </summary>
        public double VoltageValue
        {
            // The setter stores its argument unchanged and the getter divides by 10, so the field
            // holds tenths of a volt: a raw 125 reads as 12.5.
            get { return m_VoltageValue / 10.0; }
            set { m_VoltageValue = value; }
        }

        /// <summary>
        /// 内电池电量值(百分比)
        /// </summary>
        public double VoltagePresent
        {
            get { return m_VoltagePresent; }
            set { m_VoltagePresent = value; }
        }

        /// <summary>
        /// 电台信噪比
        /// </summary>
        public double RadioSignalToNoise
        {
            get
            {
                return m_RadioSignalToNoise;
            }
            set
            {
                m_RadioSignalToNoise = value;
            }
        }

        /// <summary>
        /// 支持指令集
        /// </summary>
        public SupportCommand SupportCmd
        {
            get
            {
                return m_SupportCmd;
            }
            set
            {
                m_SupportCmd = value;
            }
        }

        /// <summary>
        /// 当前V30扩展模块
        /// </summary>
        public V30Module V30CurrentModule
        {
            get { return m_V30CurrentModule; }
            set { m_V30CurrentModule = value; }
        }

        /// <summary>
        /// 接收机语音播报类型
        /// </summary>
        public IRTKVoiceType VoiceType
        {
            get
            {
                return this.m_VoiceType;
            }
            set
            {
                m_VoiceType = value;
            }
        }

        /// <summary>
        /// 接收机存储RENIX标志
        /// </summary>
        public bool IsStoreRenix
        {
            get
            {
                return this.m_IsStoreRenix;
            }
            set
            {
                this.m_IsStoreRenix = value;
            }
        }

        /// <summary>
        /// 是否显示升级提示
        /// </summary>
        public bool IsShowUpdateMsg
        {
            get
            {
                return this.m_IsShowUpdateMsg;
            }
            set
            {
                m_IsShowUpdateMsg = value;
            }
        }

        public bool IsRemoteConnection
        {
            get
            {
                return this.m_IsRemoteConnection;
            }
            set
            {
                m_IsRemoteConnection = value;
            }
        }

        public bool IsDynStatic
        {
            get
            {
                return this.m_IsDynStatic;
            }
            set
            {
                this.m_IsDynStatic = value;
            }
        }

        public GPSProperty GpsProperty
        {
            get
            {
                return this.m_GpsProperty;
            }
            set
            {
                this.m_GpsProperty = value;
            }
        }

        public bool IsHaveMsg
        {
            get
            {
                return this.m_IsHaveMsg;
            }
            set
            {
                this.m_IsHaveMsg = value;
            }
        }

        public UpdateMsg UpdateMessage
        {
            get
            {
                return this.m_UpdateMessage;
            }
            set
            {
                m_UpdateMessage = value;
            }
        }

        public string ServerIP
        {
            get
            {
                return this.m_ServerIP;
            }
            set
            {
                this.m_ServerIP = value;
            }
        }

        public int ServerPort
        {
            get
            {
                return this.m_ServerPort;
            }
            set
            {
                this.m_ServerPort = value;
            }
        }

        public string GpsFirmWare
        {
            get { return m_GpsFirmWare; }
            set { m_GpsFirmWare = value; }
        }

        #endregion


        #region 私有成员字段

        private GPSBordType m_GpsBordType = GPSBordType.NovAtel;

        private string m_Id = string.Empty;
        /// <summary>
        /// -1 is both the initial and the reset value of the two version fields.
        /// </summary>
        private double m_HardwareVersion = -1;
        private double m_FirmwareVersion = -1;
        /// <summary>
        /// WorkMode and DateLink start at their enum defaults here, while Reset sets them to
        /// BaseStation and InnerUHF.
        /// </summary>
        private WorkMode m_WorkMode;
        private DataLinKMode m_DataLink;

        private int m_Speaker = 0;
        private int m_RadioChannel = 0;
        private double m_VoltageValue = 0;
        private double m_VoltagePresent = 0;
        private double m_RadioSignalToNoise = 0;
        private DateTime m_RegistedDate = new DateTime();

        private WirelessSetting m_RadioSetting = new WirelessSetting();
        private bool m_IsUsingSC = false;
        private SupportCommand m_SupportCmd = new SupportCommand();
        private V30Module m_V30CurrentModule = new V30Module();

        private IRTKVoiceType m_VoiceType = IRTKVoiceType.Chinese;

        private bool m_IsStoreRenix;
        private bool m_IsShowUpdateMsg = true;
        private bool m_IsRemoteConnection;
        private bool m_IsDynStatic;
        private bool m_IsHaveMsg;

        private GPSProperty m_GpsProperty = new GPSProperty();

        private UpdateMsg m_UpdateMessage = new UpdateMsg();

        private string m_ServerIP = "217.217.175.27";
        /// <summary>
        /// ServerIP and ServerPort are not touched by Reset and keep whatever was last assigned.
        /// </summary>
        private int m_ServerPort = 3800;

        private string m_GpsFirmWare = string.Empty;

        #endregion

        #region 复位
        /// <summary>
        /// 复位
        /// </summary>
        public void Reset()
        {
            // Fields not touched here keep their values: board type, voice type, the five flags
            // from IsStoreRenix to IsHaveMsg, GpsProperty, UpdateMessage, the server fields and
            // the firmware string.
            m_Id = string.Empty;
            m_HardwareVersion = -1;
            m_FirmwareVersion = -1;
            m_WorkMode = CommunicationLibrary.WorkMode.BaseStation;
            m_DataLink = CommunicationLibrary.DataLinKMode.InnerUHF;

            m_Speaker = 0;
            m_RadioChannel = 0;
            m_VoltageValue = 0;
            m_VoltagePresent = 0;
            m_RadioSignalToNoise = 0;
            m_RegistedDate = new DateTime();
            m_RadioSetting = new WirelessSetting();
            m_IsUsingSC = false;

            // The SupportCommand object is cleared in place, so existing references to it stay
            // valid and show no supported commands.
            m_SupportCmd.data0 = 0x00;
            m_SupportCmd.data1 = 0x00;
            m_SupportCmd.data2 = 0x00;

            // The V30 module is likewise reset in place rather than replaced.
            m_V30CurrentModule.Reset();
        }
        #endregion
    }

    #region 支持的指令集
    /// <summary>
    /// Each enum names the single bits of one byte, and data0 to data2 hold a combination of them;
    /// test support with a mask such as (data0 &amp; SCL0.FC_COMMAND) != 0. All three start at 0,
    /// meaning no command supported.
    /// </summary>
    public class SupportCommand
    {
        /// <summary>
        /// 数据类型 0
        /// </summary>
        public enum SCL0
        {
            FC_COMMAND = 0x01,
            FD_COMMAND = 0x02,
            FF_COMMAND = 0x04,
            FJ_COMMAND = 0x08,
            FM_COMMAND = 0x10,
            FS_COMMAND = 0x20,
            SB_COMMAND = 0x40, //搜索基站		
            SC_COMMAND = 0x80 //接收机转换为基站		
        }

        /// <summary>
        /// 数据类型 1
        /// </summary>
        public enum SCL1
        {
            SD_COMMAND = 0x01,
            SF_COMMAND = 0x02,
            SG_COMMAND = 0x04,//GPS时间
            SI_COMMAND = 0x08,//参考站信息
            SM_COMMAND = 0x10,
            SR_COMMAND = 0x20,//无线设置-03版
            SA_COMMAND = 0x40,
            SV_COMMAND = 0x80
        }

        /// <summary>
        /// 数据类型
        /// </summary>
        public enum SCL2
        {
            Ss_COMMAND = 0x01,//小写s-3.0扩展指令
            Wr_COMMAND = 0x02,//无线设置
            Wx_COMMAND = 0x04,//无线设置
            GC_COMMAND = 0x08,//单星模式指令
            GK_COMMAND = 0x10,//单星模式指令
            GQ_COMMAND = 0x20,//单星模式指令
            SZ_COMMAND = 0x40,//GPRS参数设置
            GS_COMMAND = 0x80//获取GPS时间
        }
        public SCL0 data0;
        public SCL1 data1;
        public SCL2 data2;
    }
    #endregion

    #region V30扩展模块
    public class V30Module
    {
        /// <summary>
        /// V30模块类型
        /// </summary>
        public enum ModuleAllType
        {
            /// <summary>
            /// None is 0 and Unknown is 255; Type starts at None and Reset returns it there.
            /// </summary>
            None = 0,
            GPRS_GR64 = 1,//09版，GR64模块
            GPRS_UC864_E = 2,//10版，UC864模块
            Radio_Shenzhen = 3,//沈阳电台，电台选型说明，A9耳机
            Radio_Xian = 4,//西安电台，电台选型说明 A8/1耳机
            Radio_ADL = 5,//AdkTech数传电台
            Unknown = 255 //未知
        }

        public enum ErrorMark
        {
            /// <summary>
            /// None (255) is the initial and reset value, distinct from Normal (0).
            /// </summary>
            Normal = 0,
            Unknown = 1, //新模块，第一次通讯会进入这种状态
            Baudrate_abnormal = 2, //传输异常
            None=255
        }

        /// <summary>
        /// 电台功率
        /// </summary>
        public enum RadioPower
        {
            /// <summary>
            /// The three power levels are 0x80 plus 0, 1 or 2.
            /// </summary>
            Low = 128,//0x80
            Middle = 129,//0x81
            High = 130,//0x82
            Unknown = 255//0xFF
        }

        /// <summary>
        /// ID, the versions, Type, Power and StatusMark start at the same values that Reset
        /// restores.
        /// </summary>
        public string ID = string.Empty;
        public double HardwareVersion = -1;
        public double FirmwareVersion = -1;
        public ModuleAllType Type = ModuleAllType.None;

        /// <summary>
        /// 电台功率
        /// </summary>
        public RadioPower Power = RadioPower.Unknown;

        /// <summary>
        /// 状态标识
        /// </summary>
        public ErrorMark StatusMark = ErrorMark.None;

        public void Reset()
        {
            this.ID = string.Empty;
            this.HardwareVersion = -1;
            this.FirmwareVersion = -1;
            this.Type = ModuleAllType.None;
            this.Power = RadioPower.Unknown;
            this.StatusMark = ErrorMark.None;
        }
    }
    #endregion
}
