using System;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// 通讯库的全局设置和链路工厂。
    /// </summary>
    public static class CommLibGlobal
    {
        public const byte CR = 0x0D;
        public const byte LF = 0x0A;

        /// <summary>
        /// 接收机给出的时间，由第一条可信的时间数据设置一次。
        /// </summary>
        public static DateTime DateTime = DateTime.MinValue;

        /// <summary>
        /// 接收机读回的注册日期。
        /// </summary>
        public static DateTime cq = DateTime.MinValue;

        /// <summary>
        /// When on, the RMS of a Super_RTK_Fixed point is scaled by the coefficients below.
        /// </summary>
        public static bool FakeRMS;
        public static double xRmsCoeficient = 1;
        public static double yRmsCoeficient = 1;
        public static double hRmsCoeficient = 1;

        /// <summary>
        /// 串口链路，设置形如 "COM1,19200"，多项设置以逗号相连(接收器读写其中的端口和波特率，
        /// 打开时把NewLine置为空)。
        /// </summary>
        public static ICommunication CreateSerialPortInstance()
        {
            return new SdkSerialPort2();
        }

        /// <summary>
        /// GPRS链路，设置形如 "IP,端口,用户,密码"。
        /// </summary>
        public static ICommunication CreateSocketInstance()
        {
            return new SocketStream();
        }
    }
}
