/*
 * Opens a Bluetooth link in two steps. OpenBT first turns the handheld's Bluetooth power on
 * through ZCore if it reads as off, then opens the link's virtual serial port unless it is already
 * open. Every stack-specific Open and Close method in both classes ends in OpenBT or CloseBT. Each
 * ZCore call swallows its exceptions, so a missing or failing hardware library never stops the
 * port from being tried.
 */
using System;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// 蓝牙连接：打开手簿的蓝牙电源，再打开蓝牙虚拟串口(链路的DeviceSetting)。各蓝牙协议栈
    /// (Stollmann、IC、Q5、CF卡)都经虚拟串口收发；电源由ZCore控制，没有ZCore.dll时跳过。
    /// </summary>
    public static class BTSerial
    {
        public static bool Open_STM_BT(ICommunication comm, CommTransStatus cts)
        {
            return OpenBT(comm);
        }

        public static bool Open_Q5(ICommunication comm, CommTransStatus cts)
        {
            return OpenBT(comm);
        }

        public static bool Open_IC(ICommunication comm, CommTransStatus cts)
        {
            return OpenBT(comm);
        }

        public static bool Open_CF(ICommunication comm)
        {
            return OpenBT(comm);
        }

        public static void Close_Q5()
        {
            CloseBT();
        }

        public static void Close_STM_BT(ICommunication comm, CommTransStatus cts)
        {
            CloseBT();
        }

        /// <summary>
        /// 关闭GPRS模块电源。
        /// </summary>
        public static void CloseGPRS()
        {
            try
            {
                ZCore.CloseGprs();
            }
            catch
            {
            }
        }

        internal static bool OpenBT(ICommunication comm)
        {
            try
            {
                // Reading the power state first avoids switching on a radio that is already on.
                if (!ZCore.GetBTPowerState())
                    ZCore.OpenBT();
            }
            catch
            {
            }
            // Returns true at once for a link that is already open; otherwise returns the result
            // of Open.
            return comm.IsOpen || comm.Open();
        }

        private static void CloseBT()
        {
            try
            {
                // Only the radio is switched off; the link object itself is not closed here.
                ZCore.CloseBT();
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// 按上次保存的蓝牙设备名重连，不显示界面。设备名对应的虚拟串口已在链路设置中。
    /// </summary>
    public static class BTSerialNoUI
    {
        public static bool Open_STM_BT(ICommunication comm, CommTransStatus cts, string name)
        {
            return BTSerial.OpenBT(comm);
        }

        public static bool Open_Q5(ICommunication comm, CommTransStatus cts)
        {
            return BTSerial.OpenBT(comm);
        }

        public static bool Open_IC(ICommunication comm, CommTransStatus cts, string name)
        {
            return BTSerial.OpenBT(comm);
        }

        public static bool Open_CF(ICommunication comm)
        {
            return BTSerial.OpenBT(comm);
        }

        public static void Close_Q5()
        {
            BTSerial.Close_Q5();
        }
    }
}
