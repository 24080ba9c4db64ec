/*
 * Finds sonar depth frames in a raw byte buffer and writes their values into `Msg.SS.Data`. The
 * frame layout (head bytes, field offsets and lengths, total length, scale factor, error byte)
 * comes from the `SeaProtocol` held in `SP`. After each parsed frame, `GetNew` is set and the
 * frame's bytes are removed from the shared buffer. Bytes that are not yet complete are left in
 * place for a later call. The static `Serial` and `Deserial` helpers write any object to an XML
 * file and read it back; `SdkSerialPort2` uses them for its port configuration.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using System.Xml.Serialization;
using System.IO;


namespace QUADATIA.CommunicationLibrary
{
    public class ProtocolSea : Protocol<SeaData>
    {
        /// <summary>
        /// When true, `SearchOne` returns at once and leaves the buffer untouched, so incoming
        /// bytes build up until parsing resumes.
        /// </summary>
        private bool isPause;
        /// <summary>
        /// Starts as the first entry of `SeaProtocol.Protocols`; every offset, length and scale
        /// used by `SearchOne` is read from it.
        /// </summary>
        public SeaProtocol SP=SeaProtocol.Protocols[0];
        public ProtocolSea(ICommunication comm) : base(new SeaData(), comm) 
        {
        }
        public ProtocolSea(SerialPort comm)
            : base(new SeaData(), comm)
        {
        }

        /// <summary>
        /// Scans for the first head byte and drops all bytes before it, then checks the full head.
        /// If more than `L_ALL` bytes are present, it decodes the buffer as ASCII, cuts the depth
        /// fields at `S1`/`L1` (and `S2`/`L2` unless `S2` is -1), scales them by `DeepPar`, and
        /// removes the frame. The loop continues so that several frames in one buffer are all
        /// consumed.
        /// </summary>
        public override void SearchOne(List<byte> buf)
        {
            if (isPause) return;
            if (SP == null)
                throw new NullReferenceException ("未指定声纳协议，请使用SeaProtocol.Protos集合中的声纳协议。");
            if (SP.Head == null) return;
            int i = 0;
            while (i < buf.Count)
            {
                if (buf[i] == SP.Head[0])
                {
                    // Leading bytes before a candidate head are discarded, so the candidate always
                    // sits at index 0 from here on.
                    buf.RemoveRange(0, i);
                    i = 0;
                    //包头
                    bool predic = true;
                    // The head check fails if any byte differs, or if the buffer ends before the
                    // whole head has arrived.
                    for (int a = 0; a < SP.Head.Length; ++a)
                        if (a >= buf.Count || buf[a] != SP.Head[a])
                        {
                            predic = false;
                        }
                    //最少字节数
                    if(predic && buf.Count>SP.L_ALL)
                    {
                        // The strict `>` matches the `L_ALL+1` bytes removed below. For example,
                        // with `L_ALL` = 20 a frame is parsed only once 21 bytes are buffered.
                        string str =System.Text.Encoding.ASCII.GetString(buf.ToArray(),0,buf.Count);
                        try
                        {
                            // `Substring` throws if `S1`+`L1` runs past the decoded text, and so
                            // does `MyParse` on a bad number; both end in the catch below.
                            string value = str.Substring(SP.S1, SP.L1);
                            Msg.SS.Data.SS1 = MyParse(value) * SP.DeepPar;
                            if (SP.S2 != -1)
                            {
                                value = str.Substring(SP.S2, SP.L2);
                                Msg.SS.Data.SS2 = MyParse(value) * SP.DeepPar;
                            }
                            if(SP.ErrorIndex!=-1)
                                Msg.SS.Data.Valid = buf[SP.ErrorIndex] == SP.ErrorCode ? false :true ;
                            // Removes exactly one frame of `L_ALL+1` bytes, leaving any following
                            // frame at the front of the buffer.
                            buf.RemoveRange(0, SP.L_ALL+1);
                            Msg.SS.GetNew = true;
                        }
                        catch
                        {
                            // On a parse failure scanning stops and the frame stays in the buffer.
                            // Later, a head mismatch with at least `Head.Length` bytes skips one
                            // byte; a partial head at the end stops the loop until more bytes
                            // arrive.
                            break;
                        }
                    }
                    else if (!predic && buf.Count >= SP.Head.Length)
                        ++i;
                    else break;
                }
                else
                    ++i;
            }
        }
    }
    /// <summary>
    /// 扩展的方法类
    /// </summary>
    public static class ExtendMethods
    {
        #region 序列化和反序列化，可对类进行序列化和反序列化
        /// <summary>
        /// 对象序列化，要求对象提供默认的构造函数.
        /// </summary>
        /// <typeparam name="T">对象的类型.</typeparam>
        /// <param name="items">对象.</param>
        /// <param name="path">存储路径.</param>
        public static void Serial<T>(this T items, string path)
        {
            // Throws if `T` has no public parameterless constructor, as `XmlSerializer` requires.
            XmlSerializer xs = new XmlSerializer(
                       typeof(T));
            // `StreamWriter(path)` overwrites any existing file at `path`.
            TextWriter wr = new StreamWriter(path);
            try
            {
                xs.Serialize(wr, items);
            }
            finally
            {
                // The writer is closed even when serialization throws, so the file handle is not
                // left open.
                wr.Close();
            }
        }
        /// <summary>
        /// 对象反序列化.
        /// </summary>
        /// <typeparam name="T">对象类型.</typeparam>
        /// <param name="path">存储路径.</param>
        /// <returns>反序列化后的对象，如果文件不存在，则返回null.</returns>
        public static T Deserial<T>(this string path)
        {
            // A missing file gives `default(T)`, which is null for class types, rather than an
            // exception.
            if (!File.Exists(path)) return default(T);
            XmlSerializer xs = new XmlSerializer(
                       typeof(T));
            // Opens an existing file; the finally block closes it whether deserialization succeeds
            // or throws.
            FileStream wr = new FileStream(path, FileMode.Open);
            try
            {
                return (T)xs.Deserialize(wr);
            }
            finally
            {
                wr.Close();
            }
        }
        #endregion
    }
}
