/*
 * Builds `QuadatiaGps` objects. A communication channel is created first: a socket for GPRS, a
 * serial port for every other type. The board type derived from the instrument type then selects
 * which protocol parser to build over that channel. The same channel is handed to the board
 * protocol, to a `ProtocolQuadatiaGps` and to a `ProtocolGprs`, and all of them are bundled into
 * one `QuadatiaGps`. The `CreateByForm` overloads let the user configure the GPS in
 * `FrmConnectSet` and return the form's `NewGps`, or null on cancel.
 */
using System;
using System.IO.Ports;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    ///  <para>GPS工厂类。使用该类创建GPS实例，适用于各类应用程序。</para>
    ///  <para>在使用该类之前，首先使用通讯库配置工具对仪器进行引用列表导出，例如，HDL-20系列的仪器，</para>
    ///  <para>则应该使用Novatel.lst到应用程序的引用表(<see cref="GpsCfg.GpsTypeRef"/>)， 供读取配置信息使用。</para>
    /// </summary>
    public static class QuadatiaGpsFactory
    {
        /// <summary>
        /// 通过GPS类型构造一个GPS.
        /// </summary>
        /// <param name="zt">GPS类型</param>
        /// <returns><see cref="QuadatiaGps"/> 对象.</returns>
        public static QuadatiaGps FromGpsType(GpsCfg.QUADATIA_Type zt)
        {
            // Serial communication is the default when no communication type is given.
            return FromGpsType(zt, GpsCfg.CommType.Serial);
        }

        /// <summary>
        /// 使用GPS类型构造一个GPS，并指定通讯方式
        /// </summary>
        /// <param name="zt">GPS类型</param>
        /// <param name="ct">通讯类型</param>
        /// <returns></returns>
        public static QuadatiaGps FromGpsType(GpsCfg.QUADATIA_Type zt, GpsCfg.CommType ct)
        {
            // The board type found from the instrument type alone decides which protocol parser is
            // built.
            GpsCfg.OEM_Type oeity = GpsCfg.ToOemType(zt);
            return CreateQuadatiaGps(zt ,ct, oeity);
        }

        /// <summary>
        ///  使用GPS类型，通讯方式，板卡类型构造一个GPS
        /// </summary>
        /// <param name="GpsTypeName">GPS仪器类型</param>
        /// <param name="commType">通讯方式</param>
        /// <param name="oemType">板卡类型</param>
        /// <returns></returns>
        public static QuadatiaGps CreateQuadatiaGps(GpsCfg.QUADATIA_Type GpsTypeName, GpsCfg.CommType commType, GpsCfg.OEM_Type oemType)
        {
            ProtocolGps proGps;
            ICommunication comm = null;
            // Only `CommType.GPRS` selects a socket; every other value falls through to a serial
            // port instance.
            if (commType == GpsCfg.CommType.GPRS)
            {
                comm = CommLibGlobal.CreateSocketInstance();
            }
            else comm = CommLibGlobal.CreateSerialPortInstance();
            // Each listed board type maps to exactly one protocol class; any other value takes the
            // default branch.
            switch (oemType)
            {
                //HDL-20
                case GpsCfg.OEM_Type.NovAtel: proGps = new ProtocolNovatel(comm); break;
                //HDL-30
                case GpsCfg.OEM_Type.Cmc: proGps = new ProtocolCMC(comm); break;
                //HDL-10, HRTIII, HP-3000
                case GpsCfg.OEM_Type.Csi: proGps = new ProtocolCSI(comm); break;
                //HP-2000, HP-2000M
                case GpsCfg.OEM_Type.K5: proGps = new ProtocolK5(comm); break;
                //HP-5000
                case GpsCfg.OEM_Type.ISuite: proGps = new ProtocolISuite(comm); break;
                //HP-1000
                case GpsCfg.OEM_Type.Magellan: proGps = new ProtocolMagellan(comm); break;
                case GpsCfg.OEM_Type.Trimble: proGps = new ProtocolTrimble(comm); break;
                case GpsCfg.OEM_Type.SiRF: proGps = new ProtocolSiRF(comm); break;
                default:
                    // The resource format string receives the warning title and the numeric board
                    // type as its arguments.
                    MessageBox.Show(System.String.Format(QUADATIA.CommunicationLibrary.Properties.Resources.Msg_NoThisOEM_NO, QUADATIA.CommunicationLibrary.Properties.Resources.Msg_Warming, (int)oemType));
                    // Callers must handle a null result for an unsupported board type.
                    return null;
            }
            // All four protocol objects and the GPS share the single `comm` instance created
            // above.
            QuadatiaGps Gps = new QuadatiaGps(comm,
                proGps,
                new ProtocolQuadatiaGps(comm),
                new ProtocolGprs(comm),
                GpsTypeName);
            // Records the chosen communication type on the GPS so later code can tell socket from
            // serial use.
            Gps.CommunicationBy = commType;
            return Gps;
        }

        /// <summary>
        ///  显示WINCE连接GPS的窗口来配置并创建一个GPS对象。
        /// </summary>
        /// <param name="parent">调用GPS配置窗口的父窗体。</param>
        /// <returns>返回一个 <see cref="QuadatiaGps"/> 对象，如果用户取消配置，则返回null引用。</returns>
        /// <param name="perCreate">预创建回调函数.</param>
        public static QuadatiaGps CreateByForm(Form parent, EventHandler perCreate)
        {
            // The form is created before `perCreate` runs, so the callback receives it as `sender`
            // and can adjust it before it is shown.
            FrmConnectSet frm = new FrmConnectSet(parent);
            if (perCreate != null)
            {
                perCreate(frm, new EventArgs());
            }
            // Only an OK result returns the configured GPS; any other dialog result gives null.
            if (frm.ShowDialog() == DialogResult.OK)
            {
                return frm.NewGps;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 显示WINCE连接GPS的窗口来配置并创建一个GPS对象.
        /// </summary>
        /// <param name="parent">调用GPS配置窗口的父窗体。</param>
        /// <param name="perCreate">预创建回调函数.</param>
        /// <param name="isShowHpcConfig">是否弹出WINCE的串口配置对话框</param>
        /// <returns>返回一个 <see cref="QuadatiaGps"/> 对象，如果用户取消配置，则返回null引用。</returns>
        public static QuadatiaGps CreateByForm(Form parent, EventHandler perCreate, bool isShowHpcConfig)
        {
            FrmConnectSet frm = new FrmConnectSet(parent);
            if (perCreate != null)
            {
                perCreate(frm, new EventArgs());
            }
            // With `isShowHpcConfig` true, this behaves exactly like the two-argument overload.
            if(isShowHpcConfig)
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    return frm.NewGps;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                // Otherwise the form's own `isShowDialog` decides. When it is false, `NewGps` is
                // returned without showing the dialog, so it holds whatever the form set up during
                // construction or in `perCreate`.
                bool isShow = frm.isShowDialog;
                if (!isShow)
                {
                    return frm.NewGps;
                }
                else if (frm.ShowDialog() == DialogResult.OK)
                {
                    isShow = frm.isShowDialog;
                    return frm.NewGps;
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
