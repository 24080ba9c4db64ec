/*
 * Ties one receiver link to three protocols. The board protocol is the DataAnalyzer that parses
 * incoming data, and the receiver and GPRS protocols get the same CTS object. Status comes from
 * the link, except that a running demo timer takes precedence. In the demo, a fixed position is
 * written into the analyzer's message each second and the data event is raised with an empty
 * buffer, so subscribers get it as they get received data. SetBase sets up the receiver first and
 * only then the board.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using QUADATIA.Data;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// GPS接收机。板卡协议(ProtocolGps)解析接收的数据；接收机协议(ProtocolQuadatiaGps)和GPRS协议
    /// 与它共用同一条链路和收发状态。由QuadatiaGpsFactory创建。
    /// </summary>
    public class QuadatiaGps : Receive<ProtocolGps, GpsData>
    {
        /// <summary>
        /// Demo is reported while the demo timer exists, whatever the state of the link.
        /// </summary>
        public enum ConnectStatus
        {
            DisConnected,
            Connected,
            Demo
        }

        /// <summary>
        /// 手簿型号名，由连接窗口设置。
        /// </summary>
        public static string s_HpcName = string.Empty;

        /// <summary>
        /// 连接窗口选定的通讯方式。
        /// </summary>
        public GpsCfg.CommType _commType;

        private ProtocolQuadatiaGps m_QuadatiaProtocol;
        private ProtocolGprs m_GprsProtocol;
        private GpsCfg.QUADATIA_Type m_GpsType;
        /// <summary>
        /// Non-null exactly while a demo runs. Status and DemoTick use it as the demo flag.
        /// </summary>
        private System.Threading.Timer m_DemoTimer;
        /// <summary>
        /// Kept in radians, converted once in RunDemo.
        /// </summary>
        private BLH m_DemoBlh;

        public QuadatiaGps(ICommunication comm, ProtocolGps gpsProtocol, ProtocolQuadatiaGps quadatiaProtocol, ProtocolGprs gprsProtocol, GpsCfg.QUADATIA_Type gpsType)
            : base(comm, gpsProtocol)
        {
            DataAnalyzer = gpsProtocol;
            m_QuadatiaProtocol = quadatiaProtocol;
            // Both extra protocols get this receiver's CTS object, so all three share it.
            m_QuadatiaProtocol.CTS = CTS;
            m_GprsProtocol = gprsProtocol;
            m_GprsProtocol.CTS = CTS;
            m_GpsType = gpsType;
        }

        /// <summary>
        /// 以当前的DeviceSetting和CommunicationBy打开链路。
        /// </summary>
        public bool Open()
        {
            return Open(null, null);
        }

        public bool IsConnected
        {
            get { return m_comm.IsOpen; }
        }

        public ConnectStatus Status
        {
            get
            {
                if (m_DemoTimer != null)
                    return ConnectStatus.Demo;
                return IsConnected ? ConnectStatus.Connected : ConnectStatus.DisConnected;
            }
        }

        /// <summary>
        /// Demo mode: with no receiver, gives a simulated position at B, L (degrees) and H (metres)
        /// once a second, the way received data is handed on, until StopDemo.
        /// </summary>
        /// <param name="parent">父窗体(演示不用)</param>
        public void RunDemo(Form parent, double B, double L, double H)
        {
            // Stopping first means calling RunDemo twice still leaves only one timer. B = 30 is
            // stored as about 0.5236 rad.
            StopDemo();
            m_DemoBlh.B = B * Math.PI / 180;
            m_DemoBlh.L = L * Math.PI / 180;
            m_DemoBlh.H = H;
            // A due time of 0 makes the first tick run at once, then every 1000 ms on a timer
            // thread.
            m_DemoTimer = new System.Threading.Timer(DemoTick, null, 0, 1000);
        }

        public void StopDemo()
        {
            // The field is cleared before Dispose, so a tick that is already starting sees null
            // and returns.
            System.Threading.Timer timer = m_DemoTimer;
            m_DemoTimer = null;
            if (timer != null)
                timer.Dispose();
        }

        private void DemoTick(object state)
        {
            // Catches ticks that were already queued when StopDemo ran.
            if (m_DemoTimer == null)
                return;
            GpsData msg = DataAnalyzer.Msg;
            // Data is written before GetNew is set, because setting GetNew raises GetNewData with
            // whatever Data holds at that moment.
            msg.Position.Data.Blh84 = m_DemoBlh;
            msg.Position.Data.PositionType = GpsPositionType.Simulation;
            msg.Time.Data = DateTime.UtcNow;
            msg.Time.GetNew = true;
            msg.Position.GetNew = true;
            // An empty array, as there are no raw bytes behind simulated data.
            RaiseEventOnData(new byte[0]);
        }

        /// <summary>
        /// 把接收机设为基准站：先设接收机的工作模式和数据链，再设板卡。
        /// </summary>
        public bool SetBase(BaseProperty baseProperty, QuadatiaBaseProperty quadatiaBaseProperty, ref string LastErrorString)
        {
            // If the receiver setup fails, the board is left untouched and LastErrorString is not
            // set.
            if (!m_QuadatiaProtocol.SetBase(quadatiaBaseProperty))
                return false;
            return DataAnalyzer.SetBase(baseProperty, ref LastErrorString);
        }
    }
}
