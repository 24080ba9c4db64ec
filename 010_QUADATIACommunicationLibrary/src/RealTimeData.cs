using System;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// 实时数据项：协议把解析结果写入Data，再把GetNew置为true，这时订阅GetNewData的一方收到新值。
    /// Data是字段，解析代码可以ref/out方式直接写它。
    /// </summary>
    public class RealTimeData<T>
    {
        public delegate void GetNewDataHandler(T data);

        public event GetNewDataHandler GetNewData;

        public T Data;

        /// <summary>
        /// Seconds a value stays new after it was set; -1 means it never goes stale.
        /// </summary>
        public int TimeOut = -1;

        private bool m_GetNew;
        private DateTime m_Stamp;

        public RealTimeData()
        {
            // Reference-type items start as empty objects, so the parsers can fill their fields
            // at once.
            if (!typeof(T).IsValueType)
                Data = (T)Activator.CreateInstance(typeof(T));
        }

        /// <summary>
        /// True once new data has been set and until it is reset or older than TimeOut seconds.
        /// Setting it true raises GetNewData with the current Data.
        /// </summary>
        public bool GetNew
        {
            get
            {
                return m_GetNew && (TimeOut < 0 || (DateTime.Now - m_Stamp).TotalSeconds <= TimeOut);
            }
            set
            {
                m_GetNew = value;
                if (!value)
                    return;
                m_Stamp = DateTime.Now;
                GetNewDataHandler handler = GetNewData;
                if (handler != null)
                    handler(Data);
            }
        }
    }
}
