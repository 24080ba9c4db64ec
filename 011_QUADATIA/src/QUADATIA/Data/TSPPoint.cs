/*
 * Defines TSPPoint, a StorePoint with an index name, an index number, a DeltaH correction and its
 * own binary packet of type 0x03. Also defines StoreTSPCollection, which keeps such points in a
 * ".tsp" file. The collection writes a UTF-8 header text followed directly by packets from
 * TSPPoint.ToBytes. LoadFile checks that header, scans the bytes for the 0xAA 0x33 0x15 sync,
 * verifies each packet's XOR checksum and rebuilds points with TSPPoint.TryParse. ToBytes and
 * TryParse must keep the same field order and widths, because nothing inside a packet marks where
 * a field begins.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using QUADATIA.Result.Data;


namespace QUADATIA.Data
{
    //固定解点，主要用于静态解算和TSP
    public class TSPPoint : StorePoint
    {
        /// <summary>
        /// ToBytes reads this name's length and bytes, so it must not be null when a packet is
        /// built; the constructor starts it as an empty string.
        /// </summary>
        private string tspIndexName;
        /// <summary>
        /// TSP点名
        /// </summary>
        public string TspIndexName
        {
            get { return tspIndexName; }
            set { tspIndexName = value; }
        } 
        /// <summary>
        /// Written as a four-byte Int32 at the very end of the packet body.
        /// </summary>
        private int tspIndex;
        /// <summary>
        /// Tsp编号
        /// </summary>
        public int TspIndex
        {
            get { return tspIndex; }
            set { tspIndex = value; }
        }

        /// <summary>
        /// Written as a double right after OffSet, and printed with four decimals by ToString.
        /// </summary>
        private double deltaH;
        /// <summary>
        /// 改正数
        /// </summary>
        public double DeltaH
        {
            get { return deltaH; }
            set { deltaH = value; }
        }
        public TSPPoint()
        {
            // Empty strings give ToBytes something to encode on a fresh point; with null here, the
            // length and encoding calls would throw.
            StoreTime[0] = StoreTime[1] = tspIndexName = string.Empty;
        }


        #region 重写的文件接口函数

        public override string TagString
        {
            get
            {
                return "TSP";
            }
        }

        /// <summary>
        /// Column indexes 22 and 23 return the index name and number; StorePoint answers every
        /// other index.
        /// </summary>
        public override string GetString(int index, string precision, AngleType agType, bool isCSV)
        {
            switch (index)
            {
                case 22:
                    return TspIndexName;
                case 23:
                    return TspIndex.ToString();
                default:
                    return base.GetString(index, precision, agType, isCSV);
            }
        }
     
        public override List<string> InitialInPutList()
        {
            // The two names are added after the entries of the list StorePoint returns, keeping
            // its order.
            List<string> list = base.InitialInPutList();
            list.Add("DeltaH");
            list.Add("TspIndex");

            return list;
        }

        public override System.Object Clone()
        {
            // Each inherited property is copied by name, then the three TSP fields through their
            // backing fields; a property added to StorePoint is copied only if it is listed here
            // as well.
            TSPPoint tmp = new TSPPoint();

            tmp.PointName = this.PointName;
            tmp.Xyh = this.Xyh;
            tmp.Description = this.Description;
            tmp.Blh84 = this.Blh84;
            tmp.StoreTime[0] = this.StoreTime[0];
            tmp.StoreTime[1] = this.StoreTime[1];
            tmp.AntHeight = this.AntHeight;
            tmp.Xrms = this.Xrms;
            tmp.Yrms = this.Yrms;
            tmp.Hrms = this.Hrms;
            tmp.Solution = this.Solution;
            tmp.AverageTimes = this.AverageTimes;
            tmp.Station = this.Station;
            tmp.DiffAge = this.DiffAge;
            tmp.Svs = this.Svs;
            tmp.SvsShared = this.SvsShared;
            tmp.Pdop = this.Pdop;
            tmp.OffSet = this.OffSet;
            tmp.tspIndexName = this.tspIndexName;
            tmp.tspIndex = this.tspIndex;
            tmp.deltaH = this.deltaH;

            return tmp;
        }

        public override string ToString()
        {
            string str = base.ToString();
            // Appends three comma-separated values to the base text; DeltaH 0.01234, name T1 and
            // index 5 add ",0.0123,T1,5".
            return string.Format("{0},{1:0.0000},{2},{3}",
 str, this.deltaH, this.tspIndexName, this.tspIndex);
        }

        /// <summary>
        /// Declared without override, this method hides StorePoint's ToBytes. It runs when called
        /// on a TSPPoint-typed reference, as StoreTSPCollection does; a call through a StorePoint
        /// reference runs the base method.
        /// </summary>
        public byte[] ToBytes()
        {
            #region 检验长度
            // Each string is written with a one-byte length prefix. For that reason the strings
            // are cut to 255 characters here, then further until they encode to no more than 255
            // bytes, and the cut modifies the point itself.
            if (this.PointName.Length > 255)
            {
                this.PointName = this.PointName.Substring(0, 255);
            }
            while (System.Text.Encoding.Default.GetByteCount(this.PointName) > 255)
            {
                this.PointName = this.PointName.Substring(0, this.PointName.Length - 1);
            }
            if (this.Description.Length > 255)
            {
                this.Description = this.Description.Substring(0, 255);
            }
            while (System.Text.Encoding.Default.GetByteCount(this.Description) > 255)
            {
                this.Description = this.Description.Substring(0, this.Description.Length - 1);
            }
            //固定解点独有
            if (this.TspIndexName.Length > 255)
            {
                this.TspIndexName = this.TspIndexName.Substring(0, 255);
            }
            while (System.Text.Encoding.Default.GetByteCount(this.TspIndexName) > 255)
            {
                this.TspIndexName = this.TspIndexName.Substring(0, this.TspIndexName.Length - 1);
            }
            #endregion

            List<byte[]> output = new List<byte[]>();

            // Encoding.Default is the platform's default encoding, so names written under one
            // default can decode differently under another.
            byte[] pointName = System.Text.Encoding.Default.GetBytes(this.PointName);
            byte[] storeTime0 =
                System.Text.Encoding.Default.GetBytes(this.StoreTime[0]);
            byte[] storeTime1 =
                System.Text.Encoding.Default.GetBytes(this.StoreTime[1]);
            byte[] description = System.Text.Encoding.Default.GetBytes(this.Description);
            //固定解点独有
            byte[] tspIndexName =
                System.Text.Encoding.Default.GetBytes(this.TspIndexName);


            // Each string is a length byte followed by its bytes, in the order TryParse reads them
            // back.
            output.Add(new byte[1] { (byte)pointName.Length });
            output.Add(pointName);
            output.Add(new byte[1] { (byte)storeTime0.Length });
            output.Add(storeTime0);
            output.Add(new byte[1] { (byte)storeTime1.Length });
            output.Add(storeTime1);
            output.Add(new byte[1] { (byte)description.Length });
            output.Add(description);

            // Each double takes 8 bytes, in the machine's byte order as BitConverter produces it.
            output.Add(BitConverter.GetBytes(this.Xyh.x));
            output.Add(BitConverter.GetBytes(this.Xyh.y));
            output.Add(BitConverter.GetBytes(this.Xyh.h));

            output.Add(BitConverter.GetBytes(this.Blh84.B));
            output.Add(BitConverter.GetBytes(this.Blh84.L));
            output.Add(BitConverter.GetBytes(this.Blh84.H));

            output.Add(BitConverter.GetBytes(this.AntHeight));

            output.Add(BitConverter.GetBytes(this.Xrms));
            output.Add(BitConverter.GetBytes(this.Yrms));
            output.Add(BitConverter.GetBytes(this.Hrms));
            // Solution, DiffAge, Svs and SvsShared take one byte each, so only values 0 to 255
            // come back unchanged.
            output.Add(new byte[1] { (byte)this.Solution });

            output.Add(BitConverter.GetBytes(this.Station));

            output.Add(new byte[1] { (byte)this.DiffAge});

            output.Add(new byte[1] { (byte)this.Svs });
            output.Add(new byte[1] { (byte)this.SvsShared});
            output.Add(BitConverter.GetBytes(this.Pdop));
            // TryParse reads AverageTimes back as a four-byte Int32.
            output.Add(BitConverter.GetBytes(this.AverageTimes));
            output.Add(BitConverter.GetBytes(this.OffSet));
            
            //固定解点独有
            output.Add(BitConverter.GetBytes(this.DeltaH));
            output.Add(new byte[1] { (byte)tspIndexName.Length });
            output.Add(tspIndexName);
            output.Add(BitConverter.GetBytes(this.TspIndex));

            int c = 0;
            foreach (byte[] b in output)
            {
                c += b.Length;
            }

            // length counts the body plus the four-byte length field and the checksum byte; the
            // array adds the four sync and type bytes. A 150-byte body gives length 155 and a
            // 159-byte packet, and 159 goes into bytes 4 to 7, the total LoadFile uses to find the
            // checksum.
            int length = c + 1 + 4;

            byte[] bs = new byte[length + 4];

            #region 包头
            int j = 0;
            // Sync bytes 0xAA 0x33 0x15 and type 0x03: the collection's scanner matches them one
            // at a time, and TryParse checks the type again.
            bs[0] = 0xAA;
            bs[1] = 0x33;
            bs[2] = 0x15;
            bs[3] = 0x03;

            Array.Copy(BitConverter.GetBytes(length + 4), 0, bs, 4, 4);
            j = 8;
            #endregion

            #region 包体
            foreach (byte[] b in output)
            {
                Array.Copy(b, 0, bs, j, b.Length);
                j += b.Length;
            }
            #endregion

            #region 校验数据包
            byte check = 0x00;
            // The XOR covers every byte before the last, sync and length included, which is the
            // range LoadFile recomputes.
            for (int i = 0; i < bs.Length - 1; i++)
            {
                check ^= bs[i];
            }
            bs[bs.Length - 1] = check;
            #endregion

            return bs;
        }

        /// <summary>
        /// Decodes the packet that starts at offset s of bs, in the exact order ToBytes writes it;
        /// the caller has already checked sync, length and checksum. An offset running past bs
        /// makes Encoding or BitConverter throw.
        /// </summary>
        public static bool TryParse(byte[] bs, int s, out TSPPoint pt)
        {
            pt = new TSPPoint();
            int l = 0;
            int b = 0;

            byte t = bs[s + 3];

            if (t == 0x03)
            {
                //Start
                b =s +  8;

                #region RealTime
                // Decoding starts at s + 8, after the sync, type and length bytes; each string is
                // a length byte at b followed by that many bytes.
                l = bs[b];
                b++;
                pt.PointName = System.Text.Encoding.Default.GetString(bs, b, l);
                b += l;

                l = bs[b];
                b++;
                pt.StoreTime[0] = System.Text.Encoding.Default.GetString(bs, b, l);
                b += l;

                l = bs[b];
                b++;
                pt.StoreTime[1] = System.Text.Encoding.Default.GetString(bs, b, l);
                b += l;

                l = bs[b];
                b++;
                pt.Description = System.Text.Encoding.Default.GetString(bs, b, l);
                b += l;

                //Xyh
                pt.Xyh.x = BitConverter.ToDouble(bs, b);
                b += 8;
 
                pt.Xyh.y = BitConverter.ToDouble(bs, b);
                b += 8;

                pt.Xyh.h = BitConverter.ToDouble(bs, b);
                b += 8;

                //Blh
                pt.Blh84.B = BitConverter.ToDouble(bs, b);
                b += 8;

                pt.Blh84.L = BitConverter.ToDouble(bs, b);
                b += 8;

                pt.Blh84.H = BitConverter.ToDouble(bs, b);
                b += 8;

                //AntHeight
                pt.AntHeight = BitConverter.ToDouble(bs, b);
                b += 8;

                //Xyz RMS
                pt.Xrms = BitConverter.ToDouble(bs, b);
                b += 8;

                pt.Yrms = BitConverter.ToDouble(bs, b);
                b += 8;

                pt.Hrms = BitConverter.ToDouble(bs, b);
                b += 8;

                //Solution
                pt.Solution = bs[b];
                b++;

                //Station
                pt.Station = BitConverter.ToDouble(bs, b);
                b += 8;

                //DiffAge
                pt.DiffAge = bs[b] ;
                b ++;

                //Svs
                pt.Svs = bs[b];
                b++;

                pt.SvsShared = bs[b];
                b++;

                //Pdop
                pt.Pdop = BitConverter.ToDouble(bs, b);
                b += 8;

                //AverageTimes
                pt.AverageTimes = BitConverter.ToInt32(bs, b);
                b += 4;

                //OffSet
                pt.OffSet = BitConverter.ToDouble(bs, b);
                b += 8;
                #endregion
                //DeltaH
                //固定解点独有
                pt.DeltaH = BitConverter.ToDouble(bs, b);
                b += 8;

                // The TSP fields follow the StorePoint fields in the order DeltaH, index name,
                // index number, matching the end of ToBytes.
                l = bs[b];
                b++;
                pt.TspIndexName = System.Text.Encoding.Default.GetString(bs, b, l);
                b += l;

                pt.TspIndex = BitConverter.ToInt32(bs, b);
            }

            return true;
        }

        #endregion

    }

    /// <summary>
    /// Keeps TSPPoint records in a binary ".tsp" file made of a header text followed by packets,
    /// with no backup file and no text layout for points.
    /// </summary>
    public class StoreTSPCollection : HDPointCollection<TSPPoint>
    {
        #region 属性

        /// <summary>
        /// 默认文件名
        /// </summary>
        public override string DefaultFileName
        {
            get { return "StoreTSP" + ExtName; }
        }
        /// <summary>
        /// 扩展名
        /// </summary>
        public override string ExtName
        {
            get { return ".tsp"; }
        }

        private bool bDrawDescription;
        /// <summary>
        /// 是否绘制点说明
        /// </summary>
        public bool DrawDescription
        {
            get { return bDrawDescription; }
            set { bDrawDescription = value; }
        }

        private Color descriptionColor = Color.Green;
        /// <summary>
        /// 点说明的颜色
        /// </summary>
        public Color DescriptionColor
        {
            get { return descriptionColor; }
            set { descriptionColor = value; }
        }

        #endregion

        #region 构造函数
        public StoreTSPCollection()
            : base("量测点",1)
        {
            bDrawDescription = false;

            // Hooks the same cross-and-label drawing that StorePointCollection uses to the base
            // DrawPoint event.
            this.DrawPoint += new DrawPointHandler(this._DrawPoint);
        }
        #endregion

        #region 公开方法
        /// <summary>
        /// Empties the list and writes only the header line. File.CreateText writes it as UTF-8,
        /// the encoding LoadFile reads it with, so AppendFile can add packets after it.
        /// </summary>
        public override bool CreateFile(string varFileFullPath)
        {
            Clear();
            FileFullPath = varFileFullPath;

            StreamWriter writer = File.CreateText(FileFullPath);
            writer.WriteLine(fileIDString + "版本:" + version.ToString() + " For CSV");
            writer.Close();

            return true;
        }

        /// <summary>
        /// Works like the overload above, after the folder and file name are set.
        /// </summary>
        public override bool CreateFile(string varFilePath, string varFileName)
        {
            Clear();
            FilePath = varFilePath;
            FileName = varFileName;

            StreamWriter writer = File.CreateText(FileFullPath);
            writer.WriteLine(fileIDString + "版本:" + version.ToString() + " For CSV");
            writer.Close();

            return true;
        }

        public override bool SaveFile()
        {
            // FileMode.Create truncates any existing file, so the whole list is written anew.
            FileStream fs = File.Open(FileFullPath, FileMode.Create);
            string b = this.fileIDString + "版本:" + version.ToString() + " For CSV";
            // The header is written as UTF-8, the encoding LoadFile reads it with. The header
            // regex in LoadFile must still match this text for the file to be accepted.
            byte[] bs = System.Text.Encoding.UTF8.GetBytes(b);
            // No line break follows the header, so the first packet starts right after its text.
            // LoadFile's ReadLine then takes the header plus any packet bytes up to the first
            // line-break byte, and the regex still finds the version digits at the start.
            fs.Write(bs, 0, bs.Length);

            foreach (TSPPoint p in this)
            {
                // A point whose ToBytes throws is left out of the file, the remaining points are
                // still written, and the method returns true regardless.
                try
                {
                    byte[] b1 = p.ToBytes();
                    fs.Write(b1, 0, b1.Length);
                }
                catch
                {
                }
            }
            fs.Close();

            return true;
        }

        public override bool LoadFile()
        {
            #region 判断文件是否存在
            if (!File.Exists(FileFullPath))
            {
                // A missing file is created from the current list under the default name, and
                // false is returned.
                this.FileName = DefaultFileName;
                //创建新文件
                SaveFile();
                System.GC.Collect();
                return false;
            }
            #endregion

            #region 判断文件结构版本是否正确
            StreamReader reader = File.OpenText(FileFullPath);

            #region 空文件处理
            // An empty file returns false and leaves the list untouched.
            if (reader.Peek() == -1)
            {
                reader.Close();
                System.GC.Collect();
                return false;
            }
            #endregion

            #region 第一行，记录FileID和文件版本
            string str = reader.ReadLine();
            Match regMatch = Regex.Match(str, "(?<=" + fileIDString + "版本\\:)\\d{1,3}");

            int lev = 0;
            #region 验证标志头
            if (!regMatch.Success)
            {
                reader.Close();

                //文件格式错误
                for (int i = 1; i < Int32.MaxValue; i++)
                {
                    if (!File.Exists(FileFullPath + i.ToString()))
                    {
                        // A file with a header that does not match is renamed to the first free
                        // numbered name, e.g. StoreTSP.tsp1, and the current list is saved in its
                        // place.
                        File.Move(FileFullPath, FileFullPath + i.ToString());

                        SaveFile();

                        System.Windows.Forms.MessageBox.Show(QUADATIA.Properties.Resources.XUMZTjgv3() + FileFullPath + i.ToString());

                        System.GC.Collect();
                        return false;
                    }
                }
            }
            #endregion

            lev = Int32.Parse(regMatch.Value);

            #region 判断文件版本
            // Files of a newer version than this collection's are set aside the same way rather
            // than read.
            if (lev > version)
            {
                reader.Close();

                for (int i = 1; i < Int32.MaxValue; i++)
                {
                    if (!File.Exists(FileFullPath + i.ToString()))
                    {
                        File.Move(FileFullPath, FileFullPath + i.ToString());

                        SaveFile();

                        System.Windows.Forms.MessageBox.Show(QUADATIA.Properties.Resources.XUMZTjgv3() + FileFullPath + i.ToString());

                        System.GC.Collect();
                        return false;
                    }
                }
            }
            #endregion

            #endregion

            #endregion

            //初始化数据
            Clear();

            bool IsUpdate = false;

            reader.Close();

            // The whole file is scanned from byte 0, header text included, for packet sync bytes.
            FileStream fileStream = File.Open(FileFullPath, FileMode.Open);

            // c tracks the header bytes matched so far (0xAA, 0x33, 0x15, then type 1, 2 or 3); at
            // 4, i sits on the packet's Int32 total length, and the packet starts at i - 4.
            int c = 0;
            int length = 0;
            byte[] buf = new byte[1024 * 64];
            int r = fileStream.Read(buf, 0, buf.Length);

            bool isReadToEnd = false;

            for (int i = 0; i < r; i++)
            {
                #region 填充缓存
                // Refills the 64 KiB window when fewer than 1024 unscanned bytes remain. The tail
                // from i - c is kept, so a partly matched header is matched again from its first
                // byte after the restart at i = 0. With r = 65536, i = 65000 and c = 1, the 537
                // bytes from 64999 are kept and up to 64999 more are read.
                if (r - i < 1024 && !isReadToEnd)
                {
                    byte[] buf1 = new byte[1024 * 64 + i - r - c];
                    int r1 = fileStream.Read(buf1, 0, buf1.Length);

                    if (r1 > 0)
                    {
                        byte[] buf2 = new byte[1024 * 64];

                        Array.Copy(buf, i - c, buf2, 0, buf.Length - i + c);
                        Array.Copy(buf1, 0, buf2, buf.Length - i + c, buf1.Length);

                        buf2.CopyTo(buf, 0);
                        r = r - (i - c) + r1;
                        i = -1;
                        c = 0;
                        continue;
                    }
                    else
                    {
                        isReadToEnd = true;
                    }
                }
                #endregion

                try
                {
                    switch (c)
                    {
                        case 0:
                            if (buf[i] == 0xAA)
                            {
                                c = 1;
                            }
                            break;
                        case 1:
                            if (buf[i] == 0x33)
                            {
                                c = 2;
                            }
                            break;
                        case 2:
                            if (buf[i] == 0x15)
                            {
                                c = 3;
                            }
                            break;
                        case 3:
                            if (buf[i] == 1 || buf[i] == 2 || buf[i] == 3)
                            {
                                c = 4;
                            }
                            break;
                        case 4:
                            length = BitConverter.ToInt32(buf, i);
                            // A packet that would end beyond the r valid bytes is not parsed, and
                            // the match is dropped.
                            if (r - length - i + 4 < 0)
                            {
                                c = 0;
                                continue;
                            }

                            #region  校验数据包
                            // XOR of the first length - 1 bytes of the packet, compared below with
                            // the last byte that ToBytes computed.
                            byte check = 0x00;
                            for (int j = 0; j < length - 1; j++)
                            {
                                check ^= buf[j + i - 4];
                            }

                            #endregion

                            if (check == buf[i - 4 + length - 1])
                            {
                                TSPPoint pt;
                                // Only packets whose checksum matches reach TryParse, which is
                                // given the packet start i - 4.
                                if (TSPPoint.TryParse(buf, i - 4, out pt))
                                {
                                    this.Add(pt);
                                }

                                // Moves i to the packet's last byte, so the loop's i++ lands on
                                // the first byte after the packet.
                                i += (length - 5);
                            }

                            c = 0;

                            break;
                        default:
                            length = 0;

                            if (buf[i] == 0xAA)
                            {
                                c = 1;
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // An exception raised while handling a packet is shown in a message box, and
                    // the scan continues with the next byte.
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
            }

            fileStream.Close();

            System.GC.Collect();



            #region 更新文件版本
            if (IsUpdate)
            {
                //文件格式错误
                for (int i = 1; i < Int32.MaxValue; i++)
                {
                    if (!File.Exists(FileFullPath + i.ToString()))
                    {
                        File.Move(FileFullPath, FileFullPath + i.ToString());

                        SaveFile();

                        System.Windows.Forms.MessageBox.Show(QUADATIA.Properties.Resources.hKBE9FWyL() + FileFullPath + i.ToString());

                        System.GC.Collect();
                        return false;
                    }
                }
            }
            #endregion
            return true;
        }

        /// <summary>
        /// Appends one packet to the main file only. LoadFile accepts the file later only if the
        /// header is already there, as CreateFile writes it.
        /// </summary>
        public override bool AppendFile(TSPPoint p)
        {
            FileStream writer = File.Open(FileFullPath, FileMode.Append);
            byte[] bs = p.ToBytes();
            writer.Write(bs, 0, bs.Length);
            writer.Close();

            return true;
        }

        /// <summary>
        /// This collection has no CSV layout; both CSV methods do nothing and return false.
        /// </summary>
        public override bool ImportCsvFile(string filePath)
        {
            return false;
        }

        public override bool ExportCsvFile(string filePath)
        {
            return false;
        }
        #endregion

       #region 私有方法

        /// <summary>
        /// Draws a cross reaching 2 pixels each way from (x, y), the name above and to the right
        /// when DrawPointName is set, and the description below it in DescriptionColor, using a
        /// brush disposed after use.
        /// </summary>
        private void _DrawPoint(TSPPoint _pt, Graphics _graphics, Pen _pen,
          SolidBrush _brush, int x, int y)
        {
            _graphics.DrawLine(_pen, x, y - 2, x, y + 2);
            _graphics.DrawLine(_pen, x - 2, y, x + 2, y);

            if (this.DrawPointName)
            {
                _graphics.DrawString(_pt.PointName, this.FontText, _brush,
                    x + 2, y - 15);
            }

            //绘制点说明
            if (this.DrawDescription)
            {
                SolidBrush brush = new SolidBrush(DescriptionColor);
                _graphics.DrawString(_pt.Description, this.FontText, brush,
                    x + 2, y + 2);
                brush.Dispose();
            }
        }

        #endregion
    }
}
