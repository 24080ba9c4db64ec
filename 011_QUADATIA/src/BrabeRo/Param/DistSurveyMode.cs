namespace BrabeRo.Param
{
    /// <summary>
    /// 测距模式
    /// </summary>
    public enum DistSurveyMode
    {
        /// <summary>
        /// 不测距
        /// </summary>
        None = 0,
        /// <summary>
        /// 单次测距
        /// </summary>
        PR_ONCE = 1,
        /// <summary>
        /// 多次测距
        /// </summary>
        PR_TIMES = 2,
        /// <summary>
        /// 连续测距
        /// </summary>
        PR_CONTINUE = 3,
        /// <summary>
        /// 跟踪测距
        /// </summary>
        PR_TRACKING = 4
    }
}
