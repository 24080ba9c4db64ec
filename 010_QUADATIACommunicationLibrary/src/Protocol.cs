using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// 协议解析出的数据集合。Reset清除其中各项的新数据标志。
    /// </summary>
    public interface IDataType
    {
        void Reset();
    }

    /// <summary>
    /// 链路的收发状态，由接收器和它的各个协议共用。Mode为Data时接收器读取并解析端口数据；
    /// 协议发送命令并自己读应答时置为Command。Status为Reading表示接收器正在读端口。
    /// </summary>
    public class CommTransStatus
    {
        public enum RunMode
        {
            Data,
            Command,
            Closing,
            Continuous,
            Normal,
            init_RUNMODE
        }

        public enum RunStatus
        {
            Idle,
            Reading
        }

        public volatile RunMode Mode = RunMode.Data;
        public volatile RunStatus Status = RunStatus.Idle;
    }

    /// <summary>
    /// 协议基类：从字节缓冲中取出完整的一帧(SearchOne)，再把它解析到Msg中(Analyze)。
    /// 命令经同一条链路发送。
    /// </summary>
    public abstract class Protocol<T> where T : IDataType
    {
        protected T _msg;
        protected ICommunication _comm;
        private CommTransStatus m_CTS = new CommTransStatus();

        /// <summary>
        /// SendQuadatiaCommand这类等待应答的循环在它为true时继续，其他线程清除它即可放弃等待。
        /// </summary>
        public volatile bool Running;

        public Protocol(T msg, ICommunication comm)
        {
            _msg = msg;
            _comm = comm;
        }

        /// <summary>
        /// 使用一个已有的串口。
        /// </summary>
        public Protocol(T msg, SerialPort comm)
            : this(msg, new SystemSerialPort(comm))
        {
        }

        public T Msg
        {
            get { return _msg; }
        }

        public ICommunication Comm
        {
            get { return _comm; }
        }

        public CommTransStatus CTS
        {
            get { return m_CTS; }
            set { m_CTS = value; }
        }

        /// <summary>
        /// 从buf中取出完整的帧并从buf中删除。
        /// </summary>
        public abstract void SearchOne(List<byte> buf);

        /// <summary>
        /// 把SearchOne取出的帧解析到Msg中。
        /// </summary>
        public virtual void Analyze()
        {
        }

        /// <summary>
        /// 链路打开后对设备的初始设置。
        /// </summary>
        public virtual void Initialize()
        {
        }

        #region 辅助方法
        /// <summary>
        /// Reads the number at the start of the text, so "1.5*33" gives 1.5. Empty or non-numeric
        /// text gives 0.
        /// </summary>
        protected double MyParse(string s)
        {
            if (s == null)
                return 0;
            Match m = Regex.Match(s, @"^\s*[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?");
            if (!m.Success)
                return 0;
            return double.Parse(m.Value, System.Globalization.CultureInfo.InvariantCulture);
        }

        protected bool IsHexChar(byte b)
        {
            return (b >= '0' && b <= '9') || (b >= 'A' && b <= 'F') || (b >= 'a' && b <= 'f');
        }

        protected void Write(byte[] buffer, int startPos, int count)
        {
            _comm.Write(buffer, startPos, count);
        }

        protected int Read(byte[] buffer, int startPos, int count)
        {
            return _comm.Read(buffer, startPos, count);
        }

        /// <summary>
        /// 发送一行命令，以CR LF结束(链路的NewLine在打开时被清空，所以这里自己加)。
        /// </summary>
        protected void WriteLine(string str)
        {
            byte[] b = Encoding.ASCII.GetBytes(str + (char)CommLibGlobal.CR + (char)CommLibGlobal.LF);
            Write(b, 0, b.Length);
        }

        /// <summary>
        /// Waits up to ms for the receiver to finish the read it is in, so the caller can read the
        /// port itself. False when it is still reading.
        /// </summary>
        protected bool WaitCommSingel(int ms)
        {
            int start = Environment.TickCount;
            while (CTS.Status == CommTransStatus.RunStatus.Reading)
            {
                if (Environment.TickCount - start > ms)
                    return false;
                Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>
        /// Sends cmd as a line up to tries times and waits up to ms each time for a reply that
        /// contains expect. waitTime gets the milliseconds waited on the last try.
        /// </summary>
        protected bool SendCommand(string cmd, string expect, int tries, int ms, ref int waitTime)
        {
            string reply = Exchange(cmd, tries, ms, ref waitTime, delegate (string s) { return s.IndexOf(expect) >= 0; });
            return reply != null;
        }

        /// <summary>
        /// Sends cmd as a line up to tries times and waits up to ms each time for a reply that
        /// matches pattern. A failed Match is returned when none came.
        /// </summary>
        protected Match SendCommand(string cmd, string pattern, RegexOptions options, int tries, int ms)
        {
            int waitTime = 0;
            string reply = Exchange(cmd, tries, ms, ref waitTime, delegate (string s) { return Regex.IsMatch(s, pattern, options); });
            return reply == null ? Match.Empty : Regex.Match(reply, pattern, options);
        }

        private string Exchange(string cmd, int tries, int ms, ref int waitTime, Predicate<string> answered)
        {
            CommTransStatus.RunMode preMode = CTS.Mode;
            CTS.Mode = CommTransStatus.RunMode.Command;
            try
            {
                if (!_comm.IsOpen || !WaitCommSingel(500))
                    return null;
                for (int t = 0; t < tries; t++)
                {
                    StringBuilder reply = new StringBuilder();
                    _comm.DiscardInBuffer();
                    WriteLine(cmd);
                    int start = Environment.TickCount;
                    while ((waitTime = Environment.TickCount - start) < ms)
                    {
                        int count = _comm.BytesToRead;
                        if (count == 0)
                        {
                            Thread.Sleep(20);
                            continue;
                        }
                        byte[] buf = new byte[count];
                        count = Read(buf, 0, count);
                        reply.Append(Encoding.ASCII.GetString(buf, 0, count));
                        if (answered(reply.ToString()))
                            return reply.ToString();
                    }
                }
                return null;
            }
            finally
            {
                CTS.Mode = preMode;
            }
        }
        #endregion
    }
}
