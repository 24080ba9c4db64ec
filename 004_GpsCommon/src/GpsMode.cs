using GpsCommon;

namespace GpsCommon
{
    public enum GnssMode:byte
    {
        GpsL1 = 1,
        GpsSbas = 2,
        GpsGlonass1 = 3,
        GpsGlonass2 = 4,
        GpsGlonassSbas1 = 5,
        GpsGlonassSbas2 = 6,
        GpsGlonass3 = 7,
        Glonass = 8,
        GpsL1L2 = 9,
        /// <summary>
        /// 未选定模式(FrmSBASSet)
        /// </summary>
        Default = 0,
        // The names the band list of FrmSBASSet uses for the modes above.
        GPSL1 = GpsL1,
        GPSGLONASSL1 = GpsGlonass1,
        GPSL1L2 = GpsL1L2,
    }

    public enum QType : byte
    {
        Unknown = 0,
        Q1A = 1,
        Q1B = 2,
        Q5B = 3,
        QSeries = 4,
        QM1 = 5,
        QM3 = 6,
        QM3P = 7,
        IH10 = 8,
        Q6 = 9,
        Q8 = 10,
        A8 = 11,
        Q8H = 12,
        Q6H = 13,
        Q5H = 14,
        Q1H = 15,
        QM1H = 16,
        QM3H = 17,
        QMPH = 18,
        Q9H = 19,
        // Receiver models, kinds and work modes of the program's other versions, by the names
        // QSurvey compares its receiver setting (CGbParas.m_QType) with.
        EasyP = 20, NMEA = 21, NoConnect = 22, NewFW_Rcv = 23, NewFW_NMEA = 24, BuiltIn = 25,
        Detail = 26, KeepRecordPoint = 27, Base = 28, Rover = 29,
        N5 = 30, N5C = 31, N5D = 32, N5CNP = 33, N5C3 = 34, N5D2 = 35, NxP = 36, NxH = 37, NxF = 38,
        Nx5C = 39, Nx5D3 = 40,
        V9S = 41, V10X = 42, V10S = 43, V10H = 44, V20H = 45, V20H_X = 46, V20S_V5 = 47,
        Q200BII = 48, Q200BII2 = 49, Q200BII3 = 50, Q200BII4 = 51, Q200_m = 52, Hiper_Plus = 53,
        Hiper_Plus_Old = 54, Hiper_lite = 55, ZMax2 = 56, REFGNSS = 57, ZTGPS = 58,
        UnicoreZhongHai = 59,
        QStarXS = 60, QStarXSTypeA = 61, eRTK = 62, eGeoGPS3 = 63, eGeoCDMA = 64, ePadGPS2 = 65,
        QS2008 = 66, QS2008s = 67, STD2008 = 68,
        MOTION_RTK = 69, RTK = 70, RTK_RoverAPStation = 71, RTK_FUNCTION = 72, IGPS_7X5_BASE = 73,
        STATIC = 74, FAST_STATIC = 75,
        Tianbao202 = 76, Tianbao202RTK = 77, Tianbao52 = 78, Tianbao82 = 79, Tianbao82L1L2 = 80,
        T202Net = 81, T202NetPro = 82, T202NetUHF = 83, J6s = 84, J6se = 85, J6su = 86,
        J6NetUHF = 87, WgUHFRTK = 88, LQBaseStation = 89,
        CgylrzQ_FS = 90, CGYLRZQ_CORS = 91, CgylrzQ_QJT_FS = 92, CGYLRZQ_CGCS = 93, CGCS_Q = 94,
        Rtk_Ws_Q = 95, Rtk_Ws = 96, TCP_QJT_FS_RTK = 97,
        CZH800F = 98, CZH800S = 99, CZH900S = 100, CZH8800F = 101, CZH8800S = 102, CHCF9SPB = 103,
        CHCF9BX = 104,
        Mivalia = 105, SR100 = 106, KSMax = 107, K980 = 108, iBaby = 109, NT101 = 110,
        AlphaVQ = 111, StarK = 112, Singal = 113,
    }
}
