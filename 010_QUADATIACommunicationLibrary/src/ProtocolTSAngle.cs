/*
 * Implements the angle channel on one serial port. GetLastAngle sends a query and drains the bytes
 * already waiting into a buffer. SearchOne then picks the newest complete reply frame from that
 * buffer, and Analyze turns it into vertical and horizontal angles in radians in Msg. Bytes after
 * the last frame stay buffered for the next call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using System.Text.RegularExpressions;


namespace QUADATIA.CommunicationLibrary
{

    /// <summary>
    /// 测量全站仪角度协议。
    /// </summary>
    public class ProtocolTSAngle : Protocol<TSAngleData>
    {
        /// <summary>
        /// Guard that makes a nested SearchOne call return at once; it is set for the duration of a
        /// search.
        /// </summary>
        private bool isSeraching;
        /// <summary>
        /// Set by SearchOne when a frame is found. Analyze parses only when it is set.
        /// </summary>
        private bool isReceive;
        /// <summary>
        /// Last complete frame matched by SearchOne, including its leading S and trailing CR.
        /// </summary>
        private string angleString = string.Empty;
        /// <summary>
        /// Collects received bytes across reads and calls until a frame is found. It is cleared
        /// when more than 500 characters contain no frame.
        /// </summary>
        private List<byte> invalidData = new List<byte>(1024);

        /// <summary>
        /// 追测量全站仪角度协议。
        /// </summary>
        /// <param name="data"></param>
        /// <param name="sp"></param>
        public ProtocolTSAngle(TSAngleData data, SerialPort sp)
            : base(data, sp)
        {
        }



        /// <summary>
        /// 读取最近的角度数据，并解析。
        /// </summary>
        public bool GetLastAngle()
        {

            // With the port closed, no query is sent, false is returned and Msg is left unchanged.
            if (!this._comm.IsOpen)
            {
                return false;
            }
            this._comm.Write("%R1Q,9040:\r"); //协议要求最后要加回车

            // isReceive and the reading's validity are cleared for each query, so Analyze only
            // parses a frame found during this call, and a call that finds none reads Invalid.
            this.isReceive = false; //收到一个\r就行。
            this.Msg.ObsType = TSObsdataType.Invalid;
            // Reads only bytes that are already waiting, without waiting for the reply, so a reply
            // still in transit is handled by a later call.
            while (this._comm.BytesToRead > 0)
            {
                // Stops reading once a frame has been found; later bytes stay in the port.
                if (this.isReceive)
                {
                    break;
                }
                int n = (this._comm).BytesToRead;
                byte[] buf = new byte[n];
                (this._comm).Read(buf, 0, n);

                this.invalidData.AddRange(buf);
                this.SearchOne(this.invalidData);

            }
            this.Analyze();

            return this.Msg.ObsType != TSObsdataType.Invalid;

        }


        /// <summary>
        /// Waits up to secondN milliseconds, measured with Environment.TickCount, for any bytes. It
        /// appends them to the buffer without searching and returns true after the first read.
        /// </summary>
        private bool receiveData(int secondN)
        {
            int t0 = Environment.TickCount;
            while (Environment.TickCount - t0 < secondN)
            {
                if (this._comm.BytesToRead > 0)
                {
                    if (this.isReceive)
                    {
                        break;
                    }
                    int n = (this._comm).BytesToRead;
                    byte[] buf = new byte[n];
                    (this._comm).Read(buf, 0, n);

                    this.invalidData.AddRange(buf);
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        ///同上，但分析最后一组角度数据，分析后的数据在 TSData中。
        /// </summary>
        public override void Analyze()
        {
            if (!this.isReceive)
            {
                return;
            }

            this.Msg.ObsType = TSObsdataType.Valid;

            // The frame is "S" plus 15 characters plus CR. The vertical angle is read at
            // characters 1–7 and the horizontal angle at 9–15, each as DDDMMSS.
            double v = getAngleFromDMS(int.Parse(this.angleString.Substring(1, 7)));

            double h = getAngleFromDMS(int.Parse(this.angleString.Substring(9, 7)));

            this.Msg.AngleValue.VertAngle = v;
            this.Msg.AngleValue.HorAngle = h;

        }


        /// <summary>
        /// Example: 1234530 splits into 30 seconds, 45 minutes and 123 degrees. That gives
        /// 123.7583°, which is about 2.1600 rad.
        /// </summary>
        private double getAngleFromDMS(int n)
        {
            int s = n % 100;

            n = n / 100;
            int fen = n % 100;
            n = n / 100;
            double degree = n + fen / 60.0 + s / 3600.0;
            degree = degree * Math.PI / 180;
            return degree;
        }

        /// <summary>
        /// 在字节列表中搜索到了一组串，则清除掉；
        /// 在字节列表中没有搜索到一个串，但之前有残留的数据，如果超过500字节，则清除掉所有。
        /// </summary>
        /// <param name="buf">要搜搜的buf。</param>
        public override void SearchOne(List<byte> buf)
        {
            if (this.isSeraching)
            {
                return;
            }
            this.isSeraching = true;
            try
            {
                
                // The whole buffer is decoded each time, so the search always starts from its
                // beginning.
                string str = Encoding.ASCII.GetString(buf.ToArray(), 0, buf.Count);

                // A frame is S, then any 15 characters, then CR. Only the last match is kept.
                Regex re = new Regex("S.{15}\r");

                MatchCollection mc = re.Matches(str);
                int c = mc.Count;
                if (c < 1)
                {
                    this.Msg.ObsType = TSObsdataType.Invalid;
                    // With no frame found, the buffer is emptied once its text exceeds 500
                    // characters, and any partial frame is dropped with it.
                    if (str.Length > 500)
                    {
                        buf.Clear();
                    }
                }
                else
                {
                    this.isReceive = true;
                    angleString = mc[c - 1].Value;
                    // Removes everything up to the end of the last frame, older frames included,
                    // and leaves a trailing partial frame for the next call. ASCII decoding gives
                    // one character per byte, so the re-encoded length equals the number of bytes
                    // to drop.
                    str = str.Substring(0, mc[c - 1].Index + mc[c - 1].Length);
                    buf.RemoveRange(0, Encoding.ASCII.GetBytes(str).Length);

                }
            }
            catch (Exception ex)
            {
                // Parse or buffer errors are shown in a message box; the guard is still reset
                // afterwards.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            this.isSeraching = false;


        }

    }
}
