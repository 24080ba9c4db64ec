// The screens use CoordLib's names (BLHType, SOLType, Coord, ...) in files that import no
// namespace for them, and name its angle value CDms, which is QUADATIA.Data.Dms.
global using QUADATIA.CoordLib;
global using CDms = QUADATIA.Data.Dms;

namespace QUADATIA.CoordLib
{
    /// <summary>
    /// 经纬度显示格式, in the order of the settings list (FrmGpsSet).
    /// </summary>
    public enum BLHType
    {
        /// <summary>度分秒 dd:mm:ss.sss (Dms.StringType.DD_MM_SS)</summary>
        DDFFMM = 0,
        /// <summary>度分 dd mm.mmmm (Dms.StringType.DDMM_MM)</summary>
        DDFF = 1,
        /// <summary>度 dd.dddddddd</summary>
        DD = 2,
        // The screens name the degree-minute-second form each in its own way.
        DDMMSS = DDFFMM,
        DMS = DDFFMM,
        DDMMSSSS = DDFFMM,
        DDDD = DDFFMM
    }

    /// <summary>
    /// 解状态 of a GPS fix, numbered as the track records write it.
    /// </summary>
    public enum SOLType
    {
        Init = 0,
        Single = 1,
        RTD = 2,
        RTKInt = 3,
        RTKFloat = 4,
        FixPos = 5,
        WAAS = 6,
        /// <summary>no fix at all</summary>
        Null
    }
}
