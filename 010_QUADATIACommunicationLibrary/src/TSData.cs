namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// Electronic Total Station(Transet)的基类数据
    /// </summary>
    public abstract class TSbaseData:IDataType
    {
        /// <summary>
        /// 数据有效性
        /// </summary>
        public TSObsdataType ObsType;
        
        protected TSbaseData()
        {
            // Every observation starts as Invalid until its ObsType is set.
            ObsType = TSObsdataType.Invalid;
        }
        
        /// <summary>
        /// Does nothing; ObsType keeps its current value.
        /// </summary>
        public void Reset()
        {
        }
    }
    /// <summary>
    /// 为TS设备定义的角度数据信息
    /// <remarks>
    /// 包含水平角与垂直角
    /// </remarks>
    /// </summary>
    public class TSAngleData : TSbaseData
    {
        public BrabeRo.Data.HR_V AngleValue;
    }
    /// <summary>
    /// 全站仪距离数据类
    /// </summary>
    public class TSDistData : TSbaseData
    {
        public double DistValue;
    }
}
