/*
 * Parses bytes received from the server into framed packets and acts on each one: replies to
 * uploads, incoming file transfers, query results and status codes. Callers append bytes to
 * list_bytRawData and call AnalyzeData, which caps the buffer and searches for the eight-byte
 * packet marker. GetCompleteData then cuts out each packet whose declared length has arrived and
 * which ends in CR LF. AnalyzeCompleteData reads the response type at byte 20 and hands the
 * payload to AnalyzeResponData, AnalyzeUploadAnswer, AnalyzeFileData or a CEventFm event. A
 * received file comes as a start message followed by blocks: the start message's path, length and
 * request number are kept in fields and used by each later block. Replies go out through
 * FrmMainForm.gprsSet with their total length inserted at byte 8.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using GpsCommon;

namespace QSurvey
{
    /// <summary>
    /// Instances keep state between calls: the raw buffer and the block-file fields persist, so a
    /// transfer started in one AnalyzeData call continues in later calls on the same instance.
    /// </summary>
    class CAnalyzeData
    {
        /// <summary>
        /// Stored in dataType by the marker searches just before GetCompleteData is called with it.
        /// </summary>
        public enum DataTypes : byte
        {
            /// <summary>
            /// 掌上地GIS通信协议
            /// </summary>
            ZHDGIS = 0,
            XSW
        }

        public enum PointTypes : byte
        {
            MDF = 0,
            JJX = 1,
            FXH = 2,
            RSK = 3,
            DG = 4,
            ODF = 5,
            GJX = 6,
            GZX = 7,
            GFX = 8
        }

        private bool bIsCompleteData = false;
        private int iMatchDataIndex = -1;//存储匹配数据的索引位置
        private int iDiffDataLength = -1;//标记某类数据分片的长度
        private int iRawDataLength = -1;
        private int iCounter = -1;//每收到一个原始接收数据，进行计数，每1024个原始数据长度，清空一下
        private int iRequestDataLength = -1;//标记除去上传请求指令外的整个指令数据的长度,此值会包含文件名，存储路径名等信息所占的长度

        private bool bIntegralData=true;

        private List<Byte> list_bytMatchData = new List<Byte>();//主要用于缓存某类数据分片   
        
        /// <summary>
        /// Receive buffer filled by the caller. Each parsed packet, and any bytes before it, is
        /// removed from the front, and an incomplete packet stays here until more bytes arrive.
        /// </summary>
        public List<byte> list_bytRawData=new List<byte>();//存储接收到的原始数据
        /// <summary>
        /// Set to Environment.TickCount when a response of type 15 arrives and -1 until then; this
        /// class never reads it.
        /// </summary>
        public int m_iTimeOut=-1;

        public PointTypes pointType;

        /// <summary>
        /// When true, AnalyzeData also searches for the "$GISTYPE" text before the packet-marker
        /// search.
        /// </summary>
        public bool bIsRequestData = false;

        /// <summary>
        /// Framing detected most recently; it is overwritten before each GetCompleteData call.
        /// </summary>
        private DataTypes dataType;

        private List<Byte> list_bytRequestData = new List<Byte>();//缓存临时数据
        /// <summary>
        /// Scratch list reused by the query-result cases. Rows are added, copied to an array and
        /// the list is cleared before the event fires, so no rows carry over between answers.
        /// </summary>
        private List<String[]> list_strRequestData = new List<String[]>();//缓存请求数据

        #region fields for block file

        /// <summary>
        /// The fields in this region are set by a start message (file kind 1) and read by each
        /// following block (kind 2), so blocks only land in a file after a start has been handled.
        /// Until then the path is empty.
        /// </summary>
        private int iRequestID = -1;

        // 文件总大小
        private int iFileLength = -1;

        // 该文件的存储路径
        private string strBlockFileFullPath = string.Empty;

        // 已收到的文件块的大小
        private int iBlocksLength = -1;
        #endregion

        /// <summary>
        /// 分析原始数据
        /// </summary>
        public bool AnalyzeData()
        {
            int iCount = this.list_bytRawData.Count;
            // Caps the buffer: above 10240 bytes only the newest 2048 are kept. For example, 12000
            // buffered bytes lose their first 9952, and any partial packet in the dropped part is
            // lost with them.
            if (iCount > 1024 * 10)
            {
                this.list_bytRawData.RemoveRange(0,iCount-1024*2);
                this.list_bytRawData.TrimExcess();
            }

            // 该判断主要是为了屏蔽组态王等相关软件通信的数据包
            if (this.IndexOf(this.list_bytRawData.ToArray(), Encoding.ASCII.GetBytes("_AT_")) >= 0
                || this.IndexOf(this.list_bytRawData.ToArray(), Encoding.ASCII.GetBytes("_SM_")) >= 0)
            {
                // Returning here leaves the buffer untouched, so these bytes stay and are found
                // again on later calls until the cap above trims them away.
                return false;
            }

            if (this.bIsRequestData)
            {
                this.AnalyzeXSWData();
            }
            // Runs on every call that passes the filter. The return value only tells whether the
            // filter rejected the buffer, not whether a packet was parsed.
            this.AnalyzeZHDGISData();
            return true;
        }

        private void WriteFile(string strData)
        {
            string path = CGbParas.rootPath + "recordfile.txt";

            // 存储接收的数据
            using (StreamWriter sw = File.AppendText(path))
            {
                sw.WriteLine(strData);
                sw.Close();
            }
        }

        private void AnalyzeZHDGISData()
        {
            // Everything before the first marker is discarded, so the packet then starts at index
            // 0, which is why GetCompleteData gets 0. With no marker the buffer is kept whole, so
            // a marker split across two reads can still complete.
            int index = this.IndexOf(this.list_bytRawData.ToArray(), new byte[] { 0x1E, 0x1E, 0x5A, 0x48, 0x44, 0x47, 0x49, 0x53 });
            if (index >= 0)
            {
                this.list_bytRawData.RemoveRange(0, index);
                this.list_bytRawData.TrimExcess();
                this.dataType = DataTypes.ZHDGIS;
                this.GetCompleteData(this.dataType, 0);
            }
        }

        private void AnalyzeXSWData()
        {
            // Unlike the ZHDGIS search, the bytes before this match are not removed.
            int index = this.IndexOf(this.list_bytRawData.ToArray(), Encoding.UTF8.GetBytes("$GISTYPE"));
            if (index >= 0)
            {
                this.dataType = DataTypes.XSW;
                this.GetCompleteData(this.dataType, index);
            }
        }

        /// <summary>
        /// 测试
        /// </summary>
        private void GetCompleteData(DataTypes dt, int iDatIndex)
        {
            // The 12-byte head (marker plus an Int32 total length at offset 8) must be present
            // before anything is judged. With fewer bytes the method returns and the next call
            // tries again.
            if (dt == DataTypes.ZHDGIS && this.list_bytRawData.Count >= iDatIndex + 12)
            {
                byte[] temp = this.list_bytRawData.GetRange(iDatIndex, 12).ToArray();
                // The length covers the whole packet from the marker through the closing CR LF.
                // For example, 40 means bytes iDatIndex to iDatIndex+39.
                this.iRequestDataLength = BitConverter.ToInt32(temp, 8);
                
                // 判断是否获取到一个ZHDGIS数据包
                if (this.iRequestDataLength > 12)
                {
                    // 是否已收到完整数据
                    if (this.list_bytRawData.Count >= iDatIndex + this.iRequestDataLength)
                    {
                        byte[] temp2 = this.list_bytRawData.GetRange(iDatIndex, this.iRequestDataLength).ToArray();
                        // 检查数据包是否完整
                        if (this.CheckData(temp2))
                        {
                            // The packet and everything before it are removed before dispatching,
                            // so the recursive search below finds the next packet at the front.
                            this.list_bytRawData.RemoveRange(0, iDatIndex + this.iRequestDataLength);
                            this.list_bytRawData.TrimExcess();

                            this.AnalyzeCompleteData(DataTypes.ZHDGIS, temp2);
                            // Handles further packets already in the buffer. Each level consumes
                            // one packet, so the recursion depth grows with the number of packets
                            // in one read.
                            this.AnalyzeZHDGISData();
                        }
                        else // 说明包头部分是错误的，删除包头后继续搜索
                        {
                            // The declared length did not end on CR LF, so this marker is taken as
                            // false. The search restarts 12 bytes on, the bytes up to the next
                            // marker are cut out, and the same index is retried. With no later
                            // marker the bad head stays and is examined again on the next call.
                            int iTemp = this.IndexOf(iDatIndex + 12, this.list_bytRawData.ToArray(), new byte[] { 0x1E, 0x1E, 0x5A, 0x48, 0x44, 0x47, 0x49, 0x53 });
                            if (iTemp >= 0)
                            {
                                this.list_bytRawData.RemoveRange(iDatIndex, iTemp - iDatIndex);
                                this.list_bytRawData.TrimExcess();
                                // The index is unchanged but now holds the next marker.
                                this.GetCompleteData(dt, iDatIndex);
                            }
                        }

                    }
                    else // 没有收到完整数据时，搜索是否有新的ZHDGIS数据包
                    {
                        // While a packet is incomplete, a later marker is tried in place without
                        // removing anything. If that later packet completes, RemoveRange(0, ...)
                        // drops the earlier partial one too.
                        int iTemp = this.IndexOf(iDatIndex + 12, this.list_bytRawData.ToArray(), new byte[] { 0x1E, 0x1E, 0x5A, 0x48, 0x44, 0x47, 0x49, 0x53 });
                        if (iTemp >= 0)
                        {
                            this.GetCompleteData(dt, iTemp);
                        }
                    }
                }
                else // 收到的数据包长度肯定有错误，说明包头部分是错误的，删除包头后继续搜索
                {
                    // A length of 12 or less cannot hold a packet. The search for the next marker
                    // starts 8 bytes on, just past the marker itself, then proceeds as in the CR
                    // LF failure case.
                    int iTemp = this.IndexOf(iDatIndex + 8, this.list_bytRawData.ToArray(), new byte[] { 0x1E, 0x1E, 0x5A, 0x48, 0x44, 0x47, 0x49, 0x53 });
                    if (iTemp >= 0)
                    {
                        this.list_bytRawData.RemoveRange(iDatIndex, iTemp - iDatIndex);
                        this.list_bytRawData.TrimExcess();
                        this.GetCompleteData(dt, iDatIndex);
                    }
                }
            }
        }

        /// <summary>
        /// 分析完整的接收数据
        /// </summary>
        private void AnalyzeCompleteData(DataTypes dataType, byte[] bytData)
        {
            if (dataType == DataTypes.XSW)
            {
                byte requestType = bytData[17];
                switch (requestType)
                {
                    case 0x01://点号查找
                        {
                            string strTemp = Encoding.UTF8.GetString(bytData, 18, bytData.Length - 20);
                            foreach (string singlePoint in strTemp.Split(';'))
                            {
                                string[] ss = singlePoint.Split(',');
                                this.list_strRequestData.Add(ss);
                            }
                            string[][] strAnswer = this.list_strRequestData.ToArray();
                            this.list_strRequestData.Clear();
                            this.list_strRequestData.TrimExcess();

                            CEventFm.DoRequestData(requestType, strAnswer);
                            break;
                        }
                    case 0x02://框选查找
                        {
                            string strTemp = Encoding.UTF8.GetString(bytData, 21, bytData.Length - 23);
                            foreach (string singlePoint in strTemp.Split(';'))
                            {
                                string[] ss = singlePoint.Split('^');
                                this.list_strRequestData.Add(ss);
                            }
                            string[][] strAnswer = this.list_strRequestData.ToArray();
                            this.list_strRequestData.Clear();
                            this.list_strRequestData.TrimExcess();

                            CEventFm.DoRequestData(requestType, strAnswer);
                            break;
                        }
                    default://1点号、2框选
                        break;

                }
            }
            else if (dataType == DataTypes.ZHDGIS)
            {
                // Layout: Int32 type at offset 20 and payload from offset 24, leaving out the
                // final CR LF. For example, a 40-byte packet gives a 14-byte payload of bytes 24
                // to 37. Packets shorter than 26 bytes make these reads throw out to AnalyzeData's
                // caller.
                int iResponType = BitConverter.ToInt32(bytData, 20);
                int iDataLength = bytData.Length;
                byte[] temp = GetPartOfBytes(bytData, 24, iDataLength - 26);
                switch (iResponType)
                {
                    case 15:
                        this.m_iTimeOut = Environment.TickCount;
                        break;
                    case 0://成功
                        this.AnalyzeResponData(temp);
                        break;
                    case 6://更新服务器地理空间数据库，或上传文件头的应答
                        // A type-6 payload is first matched against the upload reply prefixes.
                        // Only when none matches is it parsed as an incoming file message, whose
                        // first bytes are a binary Int32 kind.
                        if (!this.AnalyzeUploadAnswer(temp, true))
                        {
                            this.AnalyzeFileData(temp);
                        }
                        break;
                    case 7://上传文件数据块的应答
                        // Block replies never fall through to file parsing; an unmatched type-7
                        // payload is dropped.
                        this.AnalyzeUploadAnswer(temp, false);
                        break;
                    case 8://服务器返回的短信请求数据
                        CEventFm.DoResponSMSData(temp);
                        break;
                    case 17:
                        {
                            // The payload is forwarded only in the CGbParas.m_QType modes listed;
                            // in any other mode it is dropped.
                            if (CGbParas.m_QType == QType.CgylrzQ_FS || CGbParas.m_QType == QType.CGYLRZQ_CORS
                                || CGbParas.m_QType == QType.CgylrzQ_QJT_FS || CGbParas.m_QType == QType.CGYLRZQ_CGCS || CGbParas.m_QType==QType.CGCS_Q ||
                                CGbParas.m_QType == QType.Rtk_Ws_Q || CGbParas.m_QType == QType.Rtk_Ws || CGbParas.m_QType == QType.TCP_QJT_FS_RTK)
                            {
                                GpsStaticOperate.Instance.Write(temp);
                            }
                            break;
                        }
                    case 18:
                        // 1.账号在别处登录，请先切换账号
                        CEventFm.NetOffStatus(1);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 服务器对FrmUpload上传的应答，格式与本机应答服务器发来的文件相同(SendResponseData)。
        /// 文件头(6)："1002,"+请求号为收到(QF/QG)，"1002,1002,"+已收到的长度为续传(QF/QJ)，"ERROR,"+请求号为没有收到(QF/QP)；
        /// 数据块(7)："CORRECT,"(QB/QG)，"ERROR,"(QB/QF)，"CANCEL,"为中断已完成(QK/QG)。不是应答时返回false。
        /// </summary>
        private bool AnalyzeUploadAnswer(byte[] bytData, bool bIsHead)
        {
            // Only the first 10 bytes are decoded, which is enough for the longest prefix
            // "1002,1002,". The whole payload, including the binary numbers after the prefix,
            // still goes to the event.
            string strAnswer = Encoding.UTF8.GetString(bytData, 0, Math.Min(bytData.Length, 10));
            // The double prefix must be tested first because "1002," is also its prefix. If the
            // order were swapped, resume replies would be reported as plain acceptances.
            if (bIsHead && strAnswer.StartsWith("1002,1002,"))
                CEventFm.DoAnswerUpGIS("QF", "QJ", bytData);
            else if (bIsHead && strAnswer.StartsWith("1002,"))
                CEventFm.DoAnswerUpGIS("QF", "QG", bytData);
            else if (bIsHead && strAnswer.StartsWith("ERROR,"))
                CEventFm.DoAnswerUpGIS("QF", "QP", bytData);
            else if (!bIsHead && strAnswer.StartsWith("CORRECT,"))
                CEventFm.DoAnswerUpGIS("QB", "QG", bytData);
            else if (!bIsHead && strAnswer.StartsWith("ERROR,"))
                CEventFm.DoAnswerUpGIS("QB", "QF", bytData);
            else if (!bIsHead && strAnswer.StartsWith("CANCEL,"))
                CEventFm.DoAnswerUpGIS("QK", "QG", bytData);
            else
                return false;
            return true;
        }

        private void AnalyzeFileData(byte[] bytData)
        {
            int iFileType;
            // The first Int32 of the payload picks the message kind; any other value is ignored.
            iFileType = BitConverter.ToInt32(bytData, 0);
            switch (iFileType)
            {
                // Block信息，开始数据的接收
                case 1:
                    this.AnalyzeBlockStartInfo(bytData);
                    break;

                // 数据该块的详细数据
                case 2:
                    this.AnalyzeBolckContentsInfo(bytData);
                    break;

                case 3:
                    // A cancel sends a CANCEL reply first and then deletes the partly received
                    // file at the stored path.
                    this.SendCancelFileData();
                    if (System.IO.File.Exists(this.strBlockFileFullPath))
                    {
                        System.IO.File.Delete(this.strBlockFileFullPath);
                    }
                    break;
                default:
                    break;
            }
        }

        private void AnalyzeBlockStartInfo(byte[] bytData)
        {
            // Offset 0 holds the kind already read by AnalyzeFileData, so parsing starts at 4.
            int iCount = 4;

            iRequestID = BitConverter.ToInt32(bytData, iCount);
            iCount += 4;

            iFileLength = BitConverter.ToInt32(bytData, iCount);
            iCount += 4;

            // Layout: request number, file length, Int16 path length, path bytes, Int16 name
            // length, name bytes, then an Int64 time. For example, an empty path and the 5-byte
            // name a.zip put the name length at 14, the name at 16 to 20 and the time at 21 to 28.
            int iPathLength = BitConverter.ToInt16(bytData, iCount);
            iCount += 2;

            // Trim('\0') removes NUL padding from both ends, so fixed-width fields yield plain
            // names.
            string path = Encoding.UTF8.GetString(bytData, iCount, iPathLength).Trim('\0');
            iCount += iPathLength;

            int iTemp = BitConverter.ToInt16(bytData, iCount);
            iCount += 2;

            string fileName = Encoding.UTF8.GetString(bytData, iCount, iTemp).Trim('\0');
            iCount += iTemp;

            // 得到文件的最后修改时间，暂时不处理
            iTemp = (int) BitConverter.ToInt64(bytData, iCount);
            iCount += 8;

            // A rejected name leaves the path empty and sends ERROR. Blocks that follow then fail
            // when AnalyzeBolckContentsInfo builds a FileInfo from that empty path, and they are
            // answered with ERROR as well.
            if (!IsRelativeName(path) || !IsRelativeName(fileName))
            {
                this.strBlockFileFullPath = string.Empty;
                this.iBlocksLength = 0;
                this.SendResponseData(false, iRequestID, iBlocksLength);
                return;
            }

            // A non-empty path is used only when that folder already exists under tempdat.
            // Otherwise the file goes to tempdat\receiveupdate, which is created on demand.
            if (iPathLength != 0 && Directory.Exists(CGbParas.rootPrjPath + "tempdat\\" + path))
            {
                this.strBlockFileFullPath = CGbParas.rootPrjPath + "tempdat"
                    + "\\" + path + "\\" + fileName;
            }
            else
            {
                string path1 = CGbParas.rootPrjPath + "tempdat" + "\\receiveupdate";
                if (!Directory.Exists(path1))
                {
                    Directory.CreateDirectory(path1);
                }
                this.strBlockFileFullPath = path1 + "\\" + fileName;
            }

            try
            {
                // 如果创建的文件已经存在，则判断其文件长度是否与自动上传文件的长度一致，
                // 如果一致表示该文件已经被接收完成
                this.iBlocksLength = 0;
                if (System.IO.File.Exists(this.strBlockFileFullPath))
                {
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(this.strBlockFileFullPath);
                    // An existing file is resumed: its current size becomes the offset sent back,
                    // and SendResponseData turns a positive offset into a resume reply.
                    this.iBlocksLength = (int)fileInfo.Length;
                    if (iBlocksLength == iFileLength)
                    {
                        // A file already at the announced length is reported through the event,
                        // yet the reply below still accepts it, with the full length as offset.
                        CEventFm.DoAnswerUpGIS("点数据", "1001：错误文件", null);
                    }
                }
                else
                {
                    // A new empty file is created so that its length, 0, is the offset the first
                    // block must match.
                    FileStream fs = System.IO.File.Create(this.strBlockFileFullPath);
                    fs.Close();
                    FileInfo fileInfo = new FileInfo(this.strBlockFileFullPath);
                    CEventFm.DoAnswerUpGIS("点数据", "1002：文件已创建", bytData);
                }

                this.SendResponseData(true, iRequestID, iBlocksLength);
            }
            catch
            {
                // Any I/O failure is answered with ERROR and the request number; iBlocksLength
                // keeps whatever value it had reached.
                this.SendResponseData(false, iRequestID, iBlocksLength);
            }
        }

        private static bool IsRelativeName(string name)
        {
            // Rejects any name containing a colon or starting with a slash or backslash. It then
            // rejects any segment of two or more characters made only of spaces and dots: "a\..\b"
            // fails on "..", while a single "." or an empty segment passes.
            if (name.IndexOf(':') >= 0 || name.StartsWith("\\") || name.StartsWith("/"))
            {
                return false;
            }
            foreach (string part in name.Split('\\', '/'))
            {
                if (part.Length > 1 && part.TrimEnd(' ', '.').Length == 0)
                {
                    return false;
                }
            }
            return true;
        }

        private void AnalyzeBolckContentsInfo(byte[] bytData)
        {
            try
            {
                // The FileInfo is made before writing, and its Length is cached on first read, so
                // both length checks below see the size from before this block.
                FileInfo fileInfo = new System.IO.FileInfo(this.strBlockFileFullPath);
                System.IO.FileStream fs = System.IO.File.OpenWrite(this.strBlockFileFullPath);
                fs.Seek(0, System.IO.SeekOrigin.End);

                // Layout: kind at offset 0, Int32 start offset at 4, and data from 8 to the end.
                int iBytesToBeWrite = bytData.Length - 8;

                int iFileStartPos = BitConverter.ToInt32(bytData, 4);
                // A block is written only if it starts exactly at the current end of the file. A
                // repeated or skipped block gets ERROR and nothing is written.
                if (iFileStartPos == fileInfo.Length)
                {
                    fs.Write(bytData, 8, iBytesToBeWrite);
                    // The CORRECT reply goes out before the completion check, so the last block is
                    // acknowledged too.
                    this.SendResponseData(true);

                    // 判断是否已经接收完成整个文件
                    if (this.iFileLength == fileInfo.Length + iBytesToBeWrite)
                    {
                        fs.Flush();
                        fs.Close();
                        this.CompleteFileReceive(this.strBlockFileFullPath);
                        CEventFm.DoAnswerUpGIS("点数据", "AnalyzeBolckContentsInfo1004", null);
                    }
                    else
                    {
                        fs.Flush();
                        fs.Close();
                        CEventFm.DoAnswerUpGIS("点数据", "AnalyzeBolckContentsInfo1005", null);
                    }
                }
                else
                {
                    fs.Flush();
                    fs.Close();
                    this.SendResponseData(false);
                }
            }
            catch
            {
                this.SendResponseData(false);
            }
        }

        /// <summary>
        /// Builds the type-6 reply to a start message: header, four zero bytes, type, answer text
        /// and numbers, then CR LF, after which the total length is inserted.
        /// </summary>
        private void SendResponseData(bool bIsCorrect, int iRequestID, int iFileStartPos)
        {
            List<Byte> list_bytData = new List<byte>();
            list_bytData.Clear();
            list_bytData.TrimExcess();

            // add the header
            list_bytData.AddRange(CGbParas.bytHeaderData);
            // add the data length
            int length = 0;
            list_bytData.AddRange(BitConverter.GetBytes(length));
            // add the answer type
            int iAnswerType = 6;
            list_bytData.AddRange(BitConverter.GetBytes(iAnswerType));

            // add the answer data
            if (bIsCorrect)
            {
                // A positive offset means a resume, sent as "1002,1002," plus request number and
                // offset; zero gives "1002," plus the request number. These are the same prefixes
                // AnalyzeUploadAnswer matches in server replies.
                if (iFileStartPos > 0)
                {
                    list_bytData.AddRange(Encoding.UTF8.GetBytes("1002,1002,"));
                    list_bytData.AddRange(BitConverter.GetBytes(iRequestID));
                    list_bytData.AddRange(BitConverter.GetBytes(iFileStartPos));
                }
                else
                {
                    list_bytData.AddRange(Encoding.UTF8.GetBytes("1002,"));
                    list_bytData.AddRange(BitConverter.GetBytes(iRequestID));
                }
            }
            else
            {
                list_bytData.AddRange(Encoding.UTF8.GetBytes("ERROR,"));
                list_bytData.AddRange(BitConverter.GetBytes(iRequestID));
            }

            // add the end flags
            list_bytData.Add(0x0D);list_bytData.Add(0x0A);

            // The count adds 4 for the Int32 being inserted, so it equals the final packet size;
            // for example, 30 bytes built gives 34. Offset 8 is also where GetCompleteData reads
            // the length of incoming packets.
            int count = list_bytData.Count + 4;
            list_bytData.InsertRange(8, BitConverter.GetBytes(count));
            FrmMainForm.gprsSet.SendGprsData(list_bytData.ToArray());
        }

        /// <summary>
        /// Type-7 reply to one block, either CORRECT or ERROR, framed and length-filled the same
        /// way as the start reply.
        /// </summary>
        private void SendResponseData(bool bIsCorrect)
        {
            List<Byte> list_bytData = new List<byte>();
            list_bytData.Clear();
            list_bytData.TrimExcess();

            // add the header
            list_bytData.AddRange(CGbParas.bytHeaderData);
            // add the data length
            int length = 0;
            list_bytData.AddRange(BitConverter.GetBytes(length));
            // add the answer type
            int iAnswerType = 7;
            list_bytData.AddRange(BitConverter.GetBytes(iAnswerType));

            // add the answer data
            if (bIsCorrect)
            {
                list_bytData.AddRange(Encoding.UTF8.GetBytes("CORRECT,"));
            }
            else
            {
                list_bytData.AddRange(Encoding.UTF8.GetBytes("ERROR,"));
            }

            // add the end flags
            list_bytData.Add(0x0D);
            list_bytData.Add(0x0A);

            int count = list_bytData.Count + 4;
            list_bytData.InsertRange(8, BitConverter.GetBytes(count));
            FrmMainForm.gprsSet.SendGprsData(list_bytData.ToArray());
        }

        /// <summary>
        /// Type-7 reply carrying CANCEL, framed like the block replies and sent before the partial
        /// file is deleted.
        /// </summary>
        private void SendCancelFileData()
        {
            List<Byte> list_bytData = new List<byte>();
            list_bytData.Clear();
            list_bytData.TrimExcess();

            // add the header
            list_bytData.AddRange(CGbParas.bytHeaderData);
            // add the data length
            int length = 0;
            list_bytData.AddRange(BitConverter.GetBytes(length));
            // add the answer type
            int iAnswerType = 7;
            list_bytData.AddRange(BitConverter.GetBytes(iAnswerType));

            // add the answer data
            list_bytData.AddRange(Encoding.UTF8.GetBytes("CANCEL,"));

            // add the end flags
            list_bytData.Add(0x0D);
            list_bytData.Add(0x0A);

            int count = list_bytData.Count + 4;
            list_bytData.InsertRange(8, BitConverter.GetBytes(count));
            FrmMainForm.gprsSet.SendGprsData(list_bytData.ToArray());
        }

        private void CompleteFileReceive(string strPath)
        {
            string strExtension = System.IO.Path.GetExtension(strPath);
            // The extension match is case-sensitive, so only exactly ".email" goes to the mail
            // event; everything else is treated as a zip archive.
            if (strExtension == ".email")
            {
                CEventFm.DoReceiveEmail(strPath);
            }
            else
            {
                // A folder named after the archive is created beside it, while UnZip is given the
                // archive's own directory as its target.
                string strFolder = System.IO.Path.GetDirectoryName(strPath) + "\\"
                    + System.IO.Path.GetFileNameWithoutExtension(strPath);
                if (!System.IO.Directory.Exists(strFolder))
                {
                    System.IO.Directory.CreateDirectory(strFolder);
                }

                // 解压数据包
                string[] folders = ZipClass.UnZip(strPath, System.IO.Path.GetDirectoryName(strPath));
                // The archive is deleted only when UnZip returns at least one entry, so an
                // extraction that yields nothing keeps the file.
                if (folders.Length > 0)
                {
                    // 删除压缩包
                    System.IO.File.Delete(strPath);
                }
            }
        }

        private void AnalyzeResponData(byte[] bytContentData)
        {
            // The payload is an Int32 request number followed by status bytes. Each case searches
            // those bytes anywhere for status codes, and the first code found in the listed order
            // decides the event; bytes holding both "1001" and "1002" report 1001.
            int iRequestNumber = BitConverter.ToInt32(bytContentData, 0);
            byte[] bytValidData = this.GetPartOfBytes(bytContentData, 4, bytContentData.Length - 4);
            switch (iRequestNumber)
            {
                case 3:
                    {
                        int index1 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("1001"));
                        int index2 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("1002"));
                        int index3 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("1003"));
                        int index4 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("1004"));
                        if (index1 >= 0)
                        {
                            CEventFm.DoAnswerUpGIS("mdf1004", "mdf1004", null);
                        }
                        else if (index2 >= 0)
                        {
                            CEventFm.DoAnswerUpGIS("mdf1002", "错误文件", null);
                        }
                        else if (index3 >= 0)
                        {
                            CEventFm.DoAnswerUpGIS("mdf2003", "2003:文件接收完成", null);// 文件接收完成
                        }
                        else if (index4 >= 0)
                        {
                            CEventFm.DoAnswerUpGIS("mdf2004", "2004:数据入库成功", null);// 数据入库成功
                        }
                        break;
                    }
                case 4:
                    {
                        int index1 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("1001"));
                        int index2 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("1002"));
                        if (index1 >= 0)
                        {
                            CEventFm.DoAnswerUpGIS("点数据", "AnalyzeResponData1001", null);
                        }
                        else if (index2 >= 0)
                        {
                            CEventFm.DoAnswerUpGIS("点数据", "AnalyzeResponData1002", null);
                        }
                        break;
                    }
                case 5:
                    {
                        int index1 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("1001"));
                        int index2 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("1002"));
                        if (index1 >= 0)
                        {
                            CEventFm.DoAnswerUpGIS("块码", "AnalyzeResponData1001", null);
                        }
                        else if (index2 >= 0)
                        {
                            CEventFm.DoAnswerUpGIS("块码", "AnalyzeResponData1002", null);
                        }
                        break;
                    }
                case 10:
                    {
                        int index1 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("1001"));
                        int index2 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("1002"));
                        if (index1 >= 0)
                        {
                            CEventFm.DoAnswerUpGIS("路线", "AnalyzeResponData1001", null);
                        }
                        else if (index2 >= 0)
                        {
                            CEventFm.DoAnswerUpGIS("路线", "AnalyzeResponData1002", null);
                        }
                        break;
                    }
                case 11:
                    {
                        int index1 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("1001"));
                        int index2 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("1002"));
                        if (index1 >= 0)
                        {
                            CEventFm.DoAnswerUpGIS("农点网", "AnalyzeResponData1001", null);
                        }
                        else if (index2 >= 0)
                        {
                            CEventFm.DoAnswerUpGIS("农点网", "AnalyzeResponData1002", null);
                        }
                        break;
                    }
                case 12:
                    {
                        int index1 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("1001"));
                        int index2 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("1002"));
                        if (index1 >= 0)
                        {
                            CEventFm.DoAnswerUpGIS("农户", "AnalyzeResponData1001", null);
                        }
                        else if (index2 >= 0)
                        {
                            CEventFm.DoAnswerUpGIS("农户", "AnalyzeResponData1002", null);
                        }
                        break;
                    }
                case 6:
                    {
                        int index1 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("1001"));
                        int index2 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("1002"));
                        int index3 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("2003"));
                        if (index1 >= 0)
                        {
                            // Unlike most cases, the status bytes themselves are passed on to the
                            // event.
                            CEventFm.DoAnswerUpGIS("门点", "AnalyzeResponData1001",bytValidData);
                        }
                        else if (index2 >= 0)
                        {
                            CEventFm.DoAnswerUpGIS("门点", "AnalyzeResponData1002", bytValidData);
                        }
                        else if (index3 >= 0)
                        {
                            CEventFm.DoAnswerUpGIS("门点", "AnalyzeResponData2003", bytValidData);
                        }
                        break;
                    }
                case 19:
                    {
                        // Forwarded without any status check, whatever the bytes contain.
                        CEventFm.DoAnswerUpGIS("诊所", "AnalyzeResponData1001", bytValidData);
                        break;
                    }
                case 7:
                    {
                        int index1 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("1001"));
                        int index2 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("1002"));
                        int index3 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("2003"));
                        int index4 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("2004"));
                        int index5 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("2005"));
                        if (index1 >= 0)
                        {
                            CEventFm.DoAnswerUpGIS("临时点", "AnalyzeResponData1001", null);
                        }
                        else if (index2 >= 0)
                        {
                            CEventFm.DoAnswerUpGIS("临时点", "AnalyzeResponData1002", null);
                        }
                        else if (index3 >= 0)
                        {
                            CEventFm.DoAnswerUpGIS("临时点", "AnalyzeResponData2003", null);
                        }
                        else if (index4 >= 0)
                        {
                            CEventFm.DoAnswerUpGIS("临时点", "AnalyzeResponData2004", null);
                        }
                        else if (index5 >= 0)
                        {
                            CEventFm.DoAnswerUpGIS("临时点", "AnalyzeResponData2005", null);
                        }
                        break;
                    }
                case 13:
                    {
                        int index1 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("1001"));
                        int index2 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("1002"));
                        if (index1 >= 0)
                        {
                            CEventFm.DoAnswerUpGIS("界线内，诊所内块码", "AnalyzeResponData1001", null);
                        }
                        else if (index2 >= 0)
                        {
                            CEventFm.DoAnswerUpGIS("界线内，诊所内块码", "AnalyzeResponData1002", null);
                        }
                        break;
                    }
                case 14:
                    {
                        int index1 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("1001"));
                        int index2 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("1002"));
                        if (index1 >= 0)
                        {
                            CEventFm.DoAnswerUpGIS("线数据", "AnalyzeResponData1001", null);
                        }
                        else if (index2 >= 0)
                        {
                            CEventFm.DoAnswerUpGIS("线数据", "AnalyzeResponData1002", null);
                        }
                        break;
                    }
                case 20:
                    {
                        int index1 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("1001"));
                        int index2 = this.IndexOf(bytValidData, System.Text.Encoding.UTF8.GetBytes("1002"));
                        if (index1 >= 0)
                        {
                            CEventFm.DoAnswerUpGIS("面数据", "AnalyzeResponData1001", null);
                        }
                        else if (index2 >= 0)
                        {
                            CEventFm.DoAnswerUpGIS("面数据", "AnalyzeResponData1002", null);
                        }
                        break;
                    }
                // Query answers: "1001" is checked before "1000", and when neither is present no
                // event is raised.
                case 1001:
                    {
                        int index1 = this.IndexOf(bytValidData, Encoding.UTF8.GetBytes("1001"));
                        int index0 = this.IndexOf(bytValidData, Encoding.UTF8.GetBytes("1000"));
                        if (index1 >= 0)
                        {
                            // Row text starts at byte 3 of the status bytes. Rows are split on ';'
                            // and fields on ','; a trailing ';' yields a last row holding one
                            // empty field.
                            string strTemp = Encoding.UTF8.GetString(bytValidData, 3, bytValidData.Length - 3);
                            foreach (string singlePoint in strTemp.Split(';'))
                            {
                                string[] ss = singlePoint.Split(',');
                                this.list_strRequestData.Add(ss);
                            }
                            string[][] strAnswer = this.list_strRequestData.ToArray();
                            this.list_strRequestData.Clear();
                            this.list_strRequestData.TrimExcess();
                            byte b = 1;
                            CEventFm.DoRequestData(b, strAnswer);
                        }
                        else if (index0 >= 0)
                        {
                            byte b = 0;
                            CEventFm.DoRequestData(b, null);
                        }

                        break;
                    }
                case 1002:
                    {
                        int index1 = this.IndexOf(bytValidData, Encoding.UTF8.GetBytes("1001"));
                        int index0 = this.IndexOf(bytValidData, Encoding.UTF8.GetBytes("1000"));
                        if (index1 >= 0)
                        {
                            string[][] strAnswer = new string[1][];
                            strAnswer[0] = new string[1];
                            // The single value is the Int32 at byte 2 of the status bytes, passed
                            // as text in a one-by-one array.
                            strAnswer[0][0] = BitConverter.ToInt32(bytValidData, 2).ToString();
                            byte b = 2;
                            CEventFm.DoRequestData(b, strAnswer);
                        }
                        else if (index0 >= 0)
                        {
                            byte b = 0;
                            CEventFm.DoRequestData(b, null);
                        }
                        break;
                    }
                case 1003:
                    {
                        int index1 = this.IndexOf(bytValidData, Encoding.UTF8.GetBytes("1001"));
                        int index0 = this.IndexOf(bytValidData, Encoding.UTF8.GetBytes("1000"));
                        if (index1 >= 0)
                        {
                            string strTemp = Encoding.UTF8.GetString(bytValidData, 3, bytValidData.Length - 3);
                            foreach (string singlePoint in strTemp.Split(';'))
                            {
                                // Same as case 1001 except that fields are split on '^'.
                                string[] ss = singlePoint.Split('^');
                                this.list_strRequestData.Add(ss);
                            }
                            string[][] strAnswer = this.list_strRequestData.ToArray();
                            this.list_strRequestData.Clear();
                            this.list_strRequestData.TrimExcess();
                            byte b = 3;
                            CEventFm.DoRequestData(b, strAnswer);
                        }
                        else if (index0 >= 0)
                        {
                            byte b = 0;
                            CEventFm.DoRequestData(b, null);
                        }
                        break;
                    }
            }
        }

        private bool FindDiffData(byte[] bytSearchData,out byte[] bytDiffData)
        {
            bytDiffData = null;
            try
            {
                if (this.bIntegralData)
                {
                    this.iMatchDataIndex = this.IndexOf(this.list_bytRawData.ToArray(), bytSearchData);
                    if (this.iMatchDataIndex >= 0)
                    {
                        this.bIntegralData=false;
                        if (this.FindDiffData())
                        {
                            bytDiffData = this.list_bytMatchData.GetRange(9, this.iDiffDataLength - 11).ToArray();
                            this.list_bytRawData.RemoveRange(0, this.iMatchDataIndex + this.iDiffDataLength);
                            this.list_bytRawData.TrimExcess();

                            this.list_bytMatchData.Clear();
                            this.list_bytMatchData.TrimExcess();
                            this.bIntegralData = true;
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    if (this.list_bytRawData.Count >= this.iMatchDataIndex + this.iDiffDataLength)
                    {
                        byte[] bytTemp = this.list_bytRawData.GetRange(this.iMatchDataIndex, this.iDiffDataLength).ToArray();
                        this.list_bytMatchData.AddRange(bytTemp);
                        bytDiffData = this.list_bytMatchData.GetRange(9, this.iDiffDataLength - 11).ToArray();
                        this.list_bytRawData.RemoveRange(0, this.iMatchDataIndex + this.iDiffDataLength);
                        this.list_bytRawData.TrimExcess();

                        this.list_bytMatchData.Clear();
                        this.list_bytMatchData.TrimExcess();

                        this.bIntegralData = true;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch
            {
                this.bIntegralData = true;
                return false;
            }
        }

        private bool FindDiffData()
        {
            if (this.list_bytRawData.Count >= this.iMatchDataIndex + 9)
            {
                this.iDiffDataLength = BitConverter.ToInt32(this.list_bytRawData.ToArray(), this.iMatchDataIndex+5);
                if (this.list_bytRawData.Count >= this.iMatchDataIndex + this.iDiffDataLength)
                {
                    byte[] bytTemp = this.list_bytRawData.GetRange(this.iMatchDataIndex, this.iDiffDataLength).ToArray();
                    this.list_bytMatchData.AddRange(bytTemp);                           

                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        private bool ByteEquals(byte[] btyData1,byte[] btyData2)
        {
            for (int i = 0; i < btyData1.Length; i++)
            {
                if (btyData1.GetValue(i).ToString().Trim() != btyData2.GetValue(i).ToString().Trim())
                {
                    return false;
                }
                else
                {
                    continue;
                }
            }
            return true;
        }

        /// <summary>
        /// Plain search returning the first match start, or -1. A pattern longer than the source
        /// skips the loop and gives -1, and an empty pattern matches at 0. Callers pass ToArray()
        /// copies, so each call copies the whole buffer.
        /// </summary>
        private int IndexOf(byte[] s,byte[] pattern)
        {
            int sourceLength = s.Length;
            int patternLength = pattern.Length;
            for (int i = 0; i <= sourceLength - patternLength; i++)
            {
                bool bMatch = true;
                for (int j = 0; j < patternLength; j++)
                {
                    if (s[i + j] != pattern[j])
                    {
                        bMatch = false;
                        break;
                    }
                }
                // 找到了，则返回
                if (bMatch)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Same search beginning at iStart. A start past the last possible position returns -1,
        /// which GetCompleteData takes to mean there is no further marker.
        /// </summary>
        private int IndexOf(int iStart, byte[] s, byte[] pattern)
        {
            int sourceLength = s.Length;
            int patternLength = pattern.Length;
            for (int i = iStart; i <= sourceLength - patternLength; i++)
            {
                bool bMatch = true;
                for (int j = 0; j < patternLength; j++)
                {
                    if (s[i + j] != pattern[j])
                    {
                        bMatch = false;
                        break;
                    }
                }
                // 找到了，则返回
                if (bMatch)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// 返回指定字节索引数组, 其长度为0表示未找到
        /// </summary>
        private int[] GetIndexOf(byte[] s, byte[] pattern)
        {
            List<int> result = new List<int>();
            int sourceLength = s.Length;
            int patternLength = pattern.Length;
            for (int i = 0; i <= sourceLength - patternLength; i++)
            {
                bool bMatch = true;
                for (int j = 0; j < patternLength; j++)
                {
                    if (s[i + j] != pattern[j])
                    {
                        bMatch = false;
                        break;
                    }
                }
                if (bMatch)
                    result.Add(i);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Copies iLength bytes starting at iStart. A negative length throws when the array is
        /// allocated, and reading past the source end throws IndexOutOfRangeException.
        /// </summary>
        private byte[] GetPartOfBytes(byte[] bytData,int iStart,int iLength)
        {
            byte[] bytTemp = new byte[iLength];
            for (int i = 0; i < iLength; i++)
            {
                bytTemp[i] = bytData[iStart + i];
            }
            return bytTemp;
        }

        /// <summary>
        /// Only the last two bytes are checked for CR LF and the contents are not verified.
        /// GetCompleteData only passes packets longer than 12 bytes, so the indexes are in range.
        /// </summary>
        private bool CheckData(byte[] bytData)
        {
            int iLength = bytData.Length;
            if (bytData[iLength - 2] == 13 && bytData[iLength - 1] == 10)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
