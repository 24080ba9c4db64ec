namespace BrabeRo.Data
{
    /// <summary>
    /// 观测值类型
    /// </summary>
    public enum ObsType
    {
        /// <summary>
        /// 后方交会观测值
        /// </summary>
        RS_RES = -1,
        /// <summary>
        /// 水平角/垂直角
        /// </summary>
        RS_HV = 0,
        /// <summary>
        /// 边长
        /// </summary>
        RS_SD = 1,
        /// <summary>
        /// 水平角
        /// </summary>
        BS_HV = 2,
        /// <summary>
        /// 边长
        /// </summary>
        BS_SD = 3,
        /// <summary>
        /// 水平角
        /// </summary>
        FS_HV = 4,
        /// <summary>
        /// 边长
        /// </summary>
        FS_SD = 5,
        /// <summary>
        /// 水平角
        /// </summary>
        SS_HV = 6,
        /// <summary>
        /// 边长
        /// </summary>
        SS_SD = 7
    }
}
