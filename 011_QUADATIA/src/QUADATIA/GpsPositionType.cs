namespace QUADATIA
{
    /// <summary>
    /// GPS定位状态
    /// </summary>
    public enum GpsPositionType
    {
        /// <summary>
        /// 单点解
        /// </summary>
        FixPos = 0,
        /// <summary>
        /// RTK固定解
        /// </summary>
        RTKInt = 1,
        /// <summary>
        /// RTK浮动解
        /// </summary>
        RTKFloat = 2,
        /// <summary>
        /// RTD差分解
        /// </summary>
        RTD = 3,
        /// <summary>
        /// 广域差分
        /// </summary>
        WAAS = 4,
        /// <summary>
        /// 未知
        /// </summary>
        Unknow = 5,
        /// <summary>
        /// 测码双差
        /// </summary>
        Single = 6,
        /// <summary>
        /// 未知状态
        /// </summary>
        None = 7,
        /// <summary>
        /// PPP浮动解
        /// </summary>
        PPPF = 8,
        /// <summary>
        /// PPP固定解
        /// </summary>
        PPPI = 9,

        // The receiver protocols (010) and the forms (005) name the same states in other words.
        // Each such name stands for the member it is set to; the switches over this type in 005
        // (FrmDiffWork.PositionDisplay, CGbParas.BuildGGA) keep one name per state.
        Fix = FixPos, 基准站 = FixPos,
        Int = RTKInt, Fixed = RTKInt, RTK = RTKInt, RTKFIXED = RTKInt, RTKFix = RTKInt, RtkFix = RTKInt, RtFixedSolution = RTKInt, 固定解 = RTKInt,
        FloatRTK = RTKFloat, RTKFLOAT = RTKFloat, RtkFloat = RTKFloat, RtFloatSolution = RTKFloat, 浮点解 = RTKFloat,
        DGPS = RTD, RtDgps = RTD, Beacon = RTD, 伪距差分 = RTD,
        SBAS = WAAS, Sbas = WAAS, WideArea = WAAS,
        Unknown = Unknow,
        SinglePoint = Single, SPP = Single, AUTONOMOUS = Single, Autonomy = Single, 单点定位 = Single,
        // A new GpsPoint starts as PseudoRange, which ProtocolTrimble treats as no solution yet.
        Init = None, Empty = None, Keep = None, Invalid = None, Invalied = None, PseudoRange = None, 无定位 = None, 无效解 = None,
        PPP = PPPF, Ppp = PPPF,

        // States named by one caller only, each its own value.
        Float = 10,
        SBAS_Intergrated = 11,
        NavSeaFloat = 12,
        Not_Single = 13,
        Std = 14,
        PostProcess = 15,
        RtProject = 16,
        Simulation = 17,
        Super_RTK_Fixed = 18,
        NarrowRTK = 19
    }
}
