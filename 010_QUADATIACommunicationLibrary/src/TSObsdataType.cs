namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// 全站仪观测数据的有效性
    /// </summary>
    public enum TSObsdataType
    {
        /// <summary>
        /// 仪器返回的有效数据
        /// </summary>
        Valid,
        /// <summary>
        /// 没有收到数据
        /// </summary>
        Invalid,
        /// <summary>
        /// 演示模式产生的数据
        /// </summary>
        Demo
    }
}
