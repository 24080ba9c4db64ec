/*
 * Gives the GPRS module a Protocol over the shared link with a fresh QuadatiaGpsData; because
 * SearchOne leaves buf untouched, this protocol takes no frames and fills nothing.
 */
using System;
using System.Collections.Generic;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// 接收机GPRS模块的协议，与板卡协议共用链路。它的命令(Gprs_SetLink, Gprs_GetSourcenodes等)
    /// 在ProtocolQuadatiaGps中，这里不从数据流中取帧。
    /// </summary>
    public class ProtocolGprs : Protocol<QuadatiaGpsData>
    {
        public ProtocolGprs(ICommunication comm)
            : base(new QuadatiaGpsData(), comm)
        {
        }

        public override void SearchOne(List<byte> buf)
        {
        }
    }
}
