/*
 * Keeps the receiver catalogue and maps each receiver to the protocol object that talks to it. A
 * display name is found by index in QUADATIA_Type_String, the same index picks a QUADATIA_Type
 * from Quadatia_Types, ToOemType(QUADATIA_Type) sorts that model into an OEM_Type group, and
 * GetProtocol wraps an ICommunication in the matching ProtocolGps subclass. Both list properties
 * read the shared static CommLib on every call, so the two lists must be read under the same mode.
 * GetOemType goes the other way, from a protocol instance back to its OEM_Type.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using QUADATIA.CommunicationLibrary.Properties;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// 和接受机通信的静态类
    /// </summary>
    public static class GpsCfg
    {
        //可更改的配置选项
        /// <summary>
        /// 通信库支持类型
        /// </summary>
        public static CommLibMode CommLib = CommLibMode.Full;

        /// <summary>
        /// Chooses which receiver list QUADATIA_Type_String and Quadatia_Types return, so changing it
        /// at runtime changes what each list position means.
        /// </summary>
        public enum CommLibMode { Full, RTK, Beacon };

        #region 定义GPS名称，类型，和通过名称得到类型
        //OEM名称
        public static string[] OEM_String
        {
            // The names are read from Resources on every get, and a new array is built each time.
            get
            {
                string[] res = { 
                    Resources.NovAtel, 
                    Resources.Trimble, 
                    Resources.Cmc, 
                    Resources.GeoService, 
                    Resources.GoldSpot
                };
                return res;
            }
        }

        /// <summary>
        /// Position i here must name the same receiver as position i of Quadatia_Types for the same
        /// CommLib mode, because ToOemType(string) links the two lists by index.
        /// </summary>
        public static string[] QUADATIA_Type_String
        {
            get
            {
                // CommLib is copied once, so the switch sees a single value even if another thread
                // changes the field meanwhile.
                CommLibMode clm = CommLib;
                // Each call returns a newly built array, so a caller that edits the result does
                // not change what later calls return.
                switch (clm)
                {
                    // Positions follow the order shown in the list, not the QUADATIA_Type numbers.
                    // For example, "Q6H" is at 9 here while QUADATIA_Type.QRTK_Q6H is 6.
                    case CommLibMode.Full: return new string[] {
                                "V8",        //0
                                "V9",        //1
                                "V30",       //2
                                "IRTK",      //3
                                "Q9H",       //4
                                "Q8H",       //5
                                "HD5800",    //6
                                "HD6000",    //7
                                "Q3/Q5",     //8
                                "Q6H",       //9
                                "Q5H",       //10
                                "Qmini",     //11
                                "GIS/GIS+",  //12
                                "HD8500",    //13
                                "HD8500+",   //14
                                "HD8600",    //15
                                "K2",        //16
                                "K3",        //17
                                "K5",        //18
                                "K7",        //19
                                "K8",        //20
                                "K10"        //21
                                ,"HD8000x"     //22
                    };
                    case CommLibMode.RTK: return new string[] {
                                "V8",        //0
                                "V9",        //1
                                "V30",       //2
                                "IRTK",      //3
                                "Q9H",       //4
                                "Q8H",       //5
                                "HD5800",    //6
                                "HD6000"     //7
                    };
                    // The trailing numbers are positions in the Full list, not in this one: in
                    // Beacon mode "Q3/Q5" is at index 0 and "K8" at index 11, which match
                    // Beacons[0] and Beacons[11].
                    case CommLibMode.Beacon: return new string[] {
                                "Q3/Q5",     //8
                                "Q6H",       //9
                                "Q5H",       //10
                                "Qmini",     //11
                                "GIS/GIS+",  //12
                                "HD8500",    //13
                                "HD8500+",   //14
                                "HD8600",    //15
                                "K2",        //16
                                "K3",        //17
                                "K5",        //18
                                "K8"        //20
                    };
                    default:
                        // Reached only when CommLib holds a value outside the three named members,
                        // such as (CommLibMode)3.
                        throw new Exception("未知的通信库类型");
                }
            }
        }

        //每增加一个接收机，必须同时在这里增加一个接收机机型
        public enum QUADATIA_Type
        {
            /// <summary>
            /// These numbers are identities, not positions in the lists. Never cast a list index to
            /// this enum; look the index up in Quadatia_Types instead.
            /// </summary>
            V8 = 0,
            V9 = 1,
            V30 = 2,
            IRTK = 3,
            QRTK_Q9H = 4,
            QRTK_Q8H = 5,
            QRTK_Q6H = 6,
            QRTK_Q5H = 7,
            HD5800 = 8,
            HD6000 = 9,
            Q3Q5 = 10,
            GisPlus = 11,
            HD8500 = 12,
            HD8500E = 13,
            HD8600 = 14,
            K2 = 15,
            K3 = 16,
            K5 = 17,
            K7 = 18,
            K8 = 19,
            K10 = 20,
            Qmini = 21,
            HD8000x = 22,
            /// <summary>
            /// Neither unknow nor NControl is in any of the three lists, so ToOemType(string) never
            /// reaches them from a display name.
            /// </summary>
            unknow = 23,
            NControl = 24,   // the receiver FrmRangeSet reads a rangefinder through
        }

        /// <summary>
        /// Must stay in the same order as the Full list in QUADATIA_Type_String.
        /// </summary>
        private static QUADATIA_Type[] full = new QUADATIA_Type[] { 
                QUADATIA_Type.V8,         //0
                QUADATIA_Type.V9,         //1
                QUADATIA_Type.V30,        //2
                QUADATIA_Type.IRTK,       //3
                QUADATIA_Type.QRTK_Q9H,   //4
                QUADATIA_Type.QRTK_Q8H,   //5
                QUADATIA_Type.HD5800,     //6
                QUADATIA_Type.HD6000,     //7
                QUADATIA_Type.Q3Q5,       //8
                QUADATIA_Type.QRTK_Q6H,   //9
                QUADATIA_Type.QRTK_Q5H,   //10
                QUADATIA_Type.Qmini,      //11
                QUADATIA_Type.GisPlus,    //12
                QUADATIA_Type.HD8500,     //13
                QUADATIA_Type.HD8500E,    //14
                QUADATIA_Type.HD8600,     //15
                QUADATIA_Type.K2,         //16
                QUADATIA_Type.K3,         //17
                QUADATIA_Type.K5,         //18
                QUADATIA_Type.K7,         //19
                QUADATIA_Type.K8,         //20
                QUADATIA_Type.K10         //21
                ,QUADATIA_Type.HD8000x    //22
        };

        /// <summary>
        /// Must stay in the same order as the RTK list in QUADATIA_Type_String.
        /// </summary>
        private static QUADATIA_Type[] RTKs = new QUADATIA_Type[] { 
                QUADATIA_Type.V8,         //0
                QUADATIA_Type.V9,         //1
                QUADATIA_Type.V30,        //2
                QUADATIA_Type.IRTK,       //3
                QUADATIA_Type.QRTK_Q9H,   //4
                QUADATIA_Type.QRTK_Q8H,   //5
                QUADATIA_Type.HD5800,     //6
                QUADATIA_Type.HD6000,     //7
        };

        /// <summary>
        /// Must stay in the same order as the Beacon list in QUADATIA_Type_String.
        /// </summary>
        private static QUADATIA_Type[] Beacons = new QUADATIA_Type[] { 
                QUADATIA_Type.Q3Q5,       //8
                QUADATIA_Type.QRTK_Q6H,   //9
                QUADATIA_Type.QRTK_Q5H,   //10
                QUADATIA_Type.Qmini,      //11
                QUADATIA_Type.GisPlus,    //12
                QUADATIA_Type.HD8500,     //13
                QUADATIA_Type.HD8500E,    //14
                QUADATIA_Type.HD8600,     //15
                QUADATIA_Type.K2,         //16
                QUADATIA_Type.K3,         //17
                QUADATIA_Type.K5,         //18
                QUADATIA_Type.K8         //20
        };

        public static QUADATIA_Type[] Quadatia_Types
        {
            get
            {
                // Unlike QUADATIA_Type_String, this returns the stored static array itself, so a
                // caller writing into it changes the list for every later caller in that mode.
                switch (CommLib)
                {
                    case CommLibMode.Full: return full;
                    case CommLibMode.RTK: return RTKs;
                    case CommLibMode.Beacon: return Beacons;
                    default:
                        throw new Exception("未知的通信库类型");
                }
            }
        }

        /// <summary>
        /// GPS接收机通讯协议类型
        /// </summary>
        public enum OEM_Type
        {
            NovAtel = 0,
            Cmc = 1,
            Csi = 2,
            K5 = 3,
            ISuite = 4,
            unknow = 5,
            Magellan = 6,
            Trimble = 7,
            UniCore = 8,
            /// <summary>
            /// UniCore has no group in ToOemType(QUADATIA_Type) and no case in GetProtocol, so it
            /// only reaches GetProtocol's default branch.
            /// </summary>
            SiRF = 9,
        }

        /// <summary>
        /// 通信方式的枚举类型
        /// </summary>
        public enum CommType
        {
            Serial_Q_Inner = 0,
            Serial = 1,
            BlueTooth_CF = 2,
            BlueTooth_IC = 3,
            BlueTooth_Q5 = 4,
            BlueTooth_Stollmann = 5,
            GPRS = 6
        }

        /// <summary>
        /// 通信方式对应的名称
        /// </summary>
        public static string[] CommType_String
        {
            get
            {
                return new string[]{Resources.BuiltInBluetooth,
                                   Resources.BluetoothSerial,
                                   Resources.CardBluetooth,
                                   Resources.IPhoneLink,
                                   Resources.AndroidBuiltIn
                };
            }
        }
        #endregion
        #region 得到匹配关系

        /// <summary>
        /// 通过一个接收机名称得到接受机的类型
        /// </summary>
        /// <param name="quadatiaType">接收机的名称</param>
        /// <returns>接受机的类型</returns>
        public static OEM_Type ToOemType(string quadatiaType)
        {
            // The name must match an entry exactly. In Full mode "Q6H" is at 9, full[9] is
            // QRTK_Q6H, and that maps to Magellan; in Beacon mode "Q6H" is at 1, Beacons[1] is
            // also QRTK_Q6H, and the result is the same.
            int indexOfType = Array.IndexOf(QUADATIA_Type_String, quadatiaType);
            // Array.IndexOf returns -1 for a name that is not in the list, and that includes null.
            // The result is then OEM_Type.unknow, and nothing is thrown.
            return (indexOfType >= 0 && indexOfType < QUADATIA_Type_String.Length)
                ? ToOemType(Quadatia_Types[indexOfType])
                : OEM_Type.unknow;
        }

        /// <summary>
        /// 得到一个接受机的OEM类型
        /// </summary>
        /// <param name="zType">接收机类型</param>
        /// <returns></returns>
        public static OEM_Type ToOemType(QUADATIA_Type zType)
        {
            #region 声明了一堆接收机的类型数组
            // These group arrays are rebuilt on every call. Moving a model to another protocol
            // family only means moving it between arrays here.
            QUADATIA_Type[] Cmc = 
                                {
                                    QUADATIA_Type.HD8500, 
                                    QUADATIA_Type.HD8500E, 
                                };
            QUADATIA_Type[] NovAtel = 
                                {
                                    QUADATIA_Type.HD5800, 
                                    QUADATIA_Type.HD6000,
                                    QUADATIA_Type.V8,
                                    QUADATIA_Type.V9,
                                    QUADATIA_Type.V30,
                                    QUADATIA_Type.IRTK,
                                    QUADATIA_Type.QRTK_Q8H,
                                    QUADATIA_Type.K8,
                                    QUADATIA_Type.K10       
                                };
            QUADATIA_Type[] Trimble = 
                                { 
                                    QUADATIA_Type.QRTK_Q9H, 
                                }; 
            QUADATIA_Type[] Magellan = 
                                {
                                    QUADATIA_Type.QRTK_Q6H, 
                                }; 
            QUADATIA_Type[] Csi = 
                                {
                                    QUADATIA_Type.HD8600, 
                                    QUADATIA_Type.HD8000x, 
                                    QUADATIA_Type.K2,
                                    QUADATIA_Type.K3,
                                    QUADATIA_Type.Q3Q5,
                                    QUADATIA_Type.QRTK_Q5H
                                }; 
            QUADATIA_Type[] K5 = 
                                {
                                    QUADATIA_Type.K5, 
                                    QUADATIA_Type.K7
                                }; 
            QUADATIA_Type[] ISuite = {QUADATIA_Type.GisPlus}; 
            QUADATIA_Type[] SiRF = {QUADATIA_Type.Qmini}; 
            #endregion

            // No model appears in two groups, so the order of these checks does not change the
            // result. For example, K7 fails every check down to the K5 group and returns
            // OEM_Type.K5, while K8 returns NovAtel at the first check.
            if (NovAtel.Contains(zType)) return OEM_Type.NovAtel;
            if (Trimble.Contains(zType)) return OEM_Type.Trimble;
            if (Magellan.Contains(zType)) return OEM_Type.Magellan;
            if (Csi.Contains(zType)) return OEM_Type.Csi;
            if (Cmc.Contains(zType)) return OEM_Type.Cmc;
            if (K5.Contains(zType)) return OEM_Type.K5;
            if (ISuite.Contains(zType)) return OEM_Type.ISuite;
            if (SiRF.Contains(zType)) return OEM_Type.SiRF;
            // Receivers that are not in any array, including QUADATIA_Type.unknow, fall through to
            // here.
            return OEM_Type.unknow;
        }

        //根据Oem类型得到Protocol
        //在扩展虽然也不用紧张，因为只要new一个新的Protocol继承子ProtocolGps就行了
        public static ProtocolGps GetProtocol(OEM_Type ot, ICommunication comm)
        {
            // Each known OEM_Type gets a new protocol instance bound to the caller's comm. The
            // instance is not cached, so two calls give two separate objects on the same link.
            switch (ot)
            {
                case OEM_Type.NovAtel: return new ProtocolNovatel(comm);
                case OEM_Type.Trimble: return new ProtocolTrimble(comm);
                case OEM_Type.Magellan: return new ProtocolMagellan(comm);
                case OEM_Type.Cmc: return new ProtocolCMC(comm);
                case OEM_Type.Csi: return new ProtocolCSI(comm);
                case OEM_Type.K5: return new ProtocolK5(comm);
                case OEM_Type.ISuite: return new ProtocolISuite(comm);
                case OEM_Type.SiRF: return new ProtocolSiRF(comm);
                default:
                    // Shows the numeric code of the type. For example, OEM_Type.unknow shows 5 and
                    // UniCore shows 8.
                    MessageBox.Show(string.Format("{0}:{1}",Resources.TypeUnknownSet, (int)ot));
                    break;
            }
            // Callers must handle null: any type without a case above gets a message box and no
            // protocol.
            return null;
        }

        public static OEM_Type GetOemType(ProtocolGps pg)
        {
            // `is` also matches subclasses, so a protocol derived from one of these classes gets
            // its base's OEM_Type. A null pg fails every check and returns unknow.
            if (pg is ProtocolNovatel) return OEM_Type.NovAtel;
            if (pg is ProtocolMagellan) return OEM_Type.Magellan;
            if (pg is ProtocolCMC) return OEM_Type.Cmc;
            if (pg is ProtocolCSI) return OEM_Type.Csi;
            if (pg is ProtocolISuite) return OEM_Type.ISuite;
            if (pg is ProtocolK5) return OEM_Type.K5;
            if (pg is ProtocolTrimble) return OEM_Type.Trimble;
            if (pg is ProtocolSiRF) return OEM_Type.SiRF;
            return OEM_Type.unknow;
        }
        #endregion

        /// <summary>
        /// Unlike the getters above, this field reads Resources only once, when the class is first
        /// initialized, and every caller shares the same mutable array.
        /// </summary>
        public static string[] HpcWithKeyboard = { 
            	Resources.Exit,     
                Resources.Keyboard, 
                Resources.MouseF5, 
                Resources.DealF6,
                Resources.CalculationF7
        };     
    }
}
