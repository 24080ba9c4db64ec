/*
 * Reads slope distances from the distance board on a serial port. Commands go out as lines.
 * Received bytes collect in invalidData until GetLastDistance drains the port; SearchOne then
 * keeps the last complete "D…\r" string and drops everything up to it, and Analyze parses that
 * string into Msg.DistValue. isReceive is cleared on every GetLastDistance call, so true means a
 * distance arrived during that call. SetObserveMode empties both queues first, so a distance taken
 * under the previous mode is never reported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.IO.Ports;
using System.Text.RegularExpressions;
using BrabeRo.Param;


namespace QUADATIA.CommunicationLibrary
{

    /// <summary>
    /// 测量全站仪测距协议。
    /// <remarks>
    /// 测距板在自己的串口上按行收命令(以CR LF结束)：DIST,m 按测距方式m(DistSurveyMode的值)开始测距，
    /// STOP 停止测距，PRISM,p 棱镜(1)或免棱镜(0)，VER 读版本。
    /// 每测得一个斜距送出 "D" + 米数(如0123.4560) + CR，版本送出 "V" + 版本 + CR。
    /// </remarks>
    /// </summary>
    public class ProtocolTSDistance : Protocol<TSDistData>
    {
        /// <summary>
        /// Set by SearchOne and read by Analyze. Cleared at the start of each GetLastDistance.
        /// </summary>
        private bool isReceive;
        /// <summary>
        /// The last matched string, still with its leading D and trailing CR.
        /// </summary>
        private string distString = string.Empty;
        /// <summary>
        /// Bytes received but not yet consumed. A frame cut off at the end of one read stays here
        /// and completes on a later call.
        /// </summary>
        private List<byte> invalidData = new List<byte>(1024);

        /// <summary>
        /// 测量全站仪测距协议。
        /// </summary>
        /// <param name="data"></param>
        /// <param name="sp"></param>
        public ProtocolTSDistance(TSDistData data, SerialPort sp)
            : base(data, sp)
        {
        }

        /// <summary>
        /// 按指定方式开始测距，之前收到的距离作废。
        /// </summary>
        public bool SetObserveMode(DistSurveyMode mode)
        {
            if (!this._comm.IsOpen)
            {
                return false;
            }
            // Both the buffered bytes and the unread port input are dropped, and Msg is marked
            // invalid until a distance in the new mode is parsed.
            this.invalidData.Clear();
            if (this._comm.BytesToRead > 0)
            {
                this._comm.ReadExisting();
            }
            this.Msg.ObsType = TSObsdataType.Invalid;
            this.WriteLine("DIST," + (int)mode);
            return true;
        }

        /// <summary>
        /// 停止测距。
        /// </summary>
        public bool StopDistanceObserve()
        {
            if (!this._comm.IsOpen)
            {
                return false;
            }
            this.WriteLine("STOP");
            return true;
        }

        /// <summary>
        /// 设置是否使用棱镜测距。
        /// </summary>
        /// <param name="usePrism">true，使用棱镜。</param>
        public bool SetPrismMode(bool usePrism)
        {
            if (!this._comm.IsOpen)
            {
                return false;
            }
            this.WriteLine("PRISM," + (usePrism ? 1 : 0));
            return true;
        }

        /// <summary>
        /// 读取仪器版本，等待应答最多1秒。
        /// </summary>
        public bool GetVersion()
        {
            if (!this._comm.IsOpen)
            {
                return false;
            }
            // The reply must start with V and end at CR. The version text itself is not stored
            // here.
            return this.SendCommand("VER", "V[^\r]*\r", RegexOptions.None, 1, 1000).Success;
        }

        /// <summary>
        /// 读取缓冲中最近的一个距离，并解析。本次收到新的距离时返回true。
        /// </summary>
        public bool GetLastDistance()
        {
            if (!this._comm.IsOpen)
            {
                return false;
            }
            this.isReceive = false;
            // Only bytes already waiting in the port are taken; there is no wait for more.
            int n = this._comm.BytesToRead;
            if (n > 0)
            {
                byte[] buf = new byte[n];
                // Read may return fewer bytes than asked for, so n is reset and only the bytes
                // actually read are appended.
                n = this._comm.Read(buf, 0, n);
                for (int i = 0; i < n; i++)
                {
                    this.invalidData.Add(buf[i]);
                }
                this.SearchOne(this.invalidData);
            }
            // Analyze runs even when no bytes came in, but then it returns at once because
            // isReceive is false.
            this.Analyze();
            return this.isReceive;
        }

        /// <summary>
        /// 分析最后一个距离，分析后的数据在Msg中。
        /// </summary>
        public override void Analyze()
        {
            if (!this.isReceive)
            {
                return;
            }
            // Cuts off the leading D and the trailing CR, so "D0123.4560\r" becomes "0123.4560",
            // which is 123.456 m. InvariantCulture keeps the dot as the decimal mark in any
            // locale.
            this.Msg.DistValue = double.Parse(this.distString.Substring(1, this.distString.Length - 2), CultureInfo.InvariantCulture);
            this.Msg.ObsType = TSObsdataType.Valid;
        }

        /// <summary>
        /// 在字节列表中搜索到距离串，取最后一个，并清除它及之前的数据；
        /// 没有搜索到时，残留数据超过500字节则清除掉所有。
        /// </summary>
        /// <param name="buf">要搜索的buf。</param>
        public override void SearchOne(List<byte> buf)
        {
            string str = Encoding.ASCII.GetString(buf.ToArray(), 0, buf.Count);
            // A string needs digits, a dot, digits and the closing CR. A frame whose CR has not
            // arrived yet does not match and stays in the buffer.
            MatchCollection mc = Regex.Matches(str, "D\\d+\\.\\d+\r");
            if (mc.Count < 1)
            {
                // ASCII decoding gives one character per byte, so for example 501 bytes with no
                // distance are all thrown away, including any partial frame at the end.
                if (str.Length > 500)
                {
                    buf.Clear();
                }
                return;
            }
            Match last = mc[mc.Count - 1];
            this.isReceive = true;
            this.distString = last.Value;
            // Removes everything through the end of the last match. Bytes after it, such as the
            // start of the next frame, are kept.
            buf.RemoveRange(0, last.Index + last.Length);
        }
    }
}
