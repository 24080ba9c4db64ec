namespace QSurvey
{
    /// <summary>
    /// 注册数据：设备号（AE号）
    /// </summary>
    class CQRegisterData
    {
        /// <summary>
        /// The handheld's serial (AE) number: a letter and eight digits. This machine has none, so
        /// the digits are zeros, which FrmGPRSSet shows as 1000000000, its own "not read" value.
        /// </summary>
        public string GetDeviceNumber()
        {
            return "000000000";
        }
    }
}
