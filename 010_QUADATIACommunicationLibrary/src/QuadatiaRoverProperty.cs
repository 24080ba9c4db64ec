using QUADATIA.CommunicationLibrary.RTK;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// Rover settings; new instances default to the outer data link with a non-null wireless
    /// setting.
    /// </summary>
    public class QuadatiaRoverProperty
    {

        /// <summary>
        /// 通道
        /// </summary>
        public int Channel;
        /// <summary>
        /// 数据链模式
        /// </summary>
        public DataLinKMode DataLinkMode = DataLinKMode.OuterDataLink;
        /// <summary>
        /// 设置无线数传
        /// </summary>
        public WirelessSetting WirelessSetting = new WirelessSetting();

    }
}
