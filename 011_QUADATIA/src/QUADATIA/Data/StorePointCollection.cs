/*
 * Keeps a list of StorePoint records in a ".pts" file with a ".bak" copy beside it, and draws each
 * point on a Graphics surface. The stored layout follows version. Below 5, every point is one text
 * line after a header line. From 5 on, the header line is followed by binary packets that LoadFile
 * finds with a sync-byte scanner. SaveFile rebuilds the file from the in-memory list, and
 * AppendFile adds one point to both files. LoadFile rebuilds the list, calling SaveFile to create
 * a missing file or to replace one it has set aside.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using QUADATIA.Result.Data;

namespace QUADATIA.Data
{
    public class StorePointCollection : HDPointCollection<StorePoint>
    {
        /// <summary>
        /// Off by default; when set, _DrawPoint also writes each point's Description below its
        /// cross.
        /// </summary>
        private bool bDrawDescription = false;
        /// <summary>
        /// A new brush is made from this colour on each draw, so a change shows on the next point
        /// drawn.
        /// </summary>
        private Color descriptionColor = Color.Green;
            
        #region 属性
            
        /// <summary>
        /// 默认文件名
        /// </summary>
        public override string DefaultFileName
        {
            get { return "StorePoint" + ExtName; }
        }
        /// <summary>
        /// 扩展名
        /// </summary>
        public override string ExtName
        {
            get { return ".pts"; }
        }
        /// <summary>
        /// 备份文件名
        /// </summary>
        public string BackupFileFullPath
        {
            // Appending ".bak" to the full name keeps the extension inside it, e.g. StorePoint.pts
            // gives StorePoint.pts.bak.
            get { return this.FileFullPath + ".bak"; }
        }
        /// <summary>
        /// 是否绘制点说明
        /// </summary>
        public bool DrawDescription
        {
            get { return bDrawDescription; }
            set { bDrawDescription = value; }
        }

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
        public StorePointCollection()
            : base("量测点", 7)
        {
            // Hooks _DrawPoint to the base DrawPoint event, so points of this collection are drawn
            // as a small cross with optional labels.
            this.DrawPoint += new DrawPointHandler(this._DrawPoint);
        }
        #endregion

        #region 公开方法
        /// <summary>
        /// File.CreateText replaces any existing file, so only the points now in the list remain;
        /// LoadFile later reads the version in the header line to choose text or binary decoding.
        /// </summary>
        public override bool SaveFile()
        {
            if (version < 5)
            {
                StreamWriter writer = File.CreateText(FileFullPath);
                writer.WriteLine(fileIDString + "版本:" + version.ToString() + " For CSV");

                foreach (StorePoint p in this)
                {
                    // Each point becomes one text line via ToString, which StorePoint.TryParse
                    // reads back when the header level is below 5.
                    writer.WriteLine(p.ToString());
                }

                writer.Close();
            }
            else
            {
                // The header is written and closed as a text line first; the packets are then
                // appended through a separate binary stream, so they start right after the line
                // break.
                StreamWriter writer = File.CreateText(FileFullPath);
                writer.WriteLine(fileIDString + "版本:" + version.ToString() + " For CSV");
                writer.Close();

                // The backup is recreated holding only the header; later AppendFile calls add new
                // points to it.
                StreamWriter backWriter = File.CreateText(this.BackupFileFullPath);
                backWriter.WriteLine(this.fileIDString + "版本:" + version.ToString() + " For CSV");
                backWriter.Close();

                FileStream fileStream = File.Open(FileFullPath, FileMode.Append);
                foreach (StorePoint p in this)
                {
                    byte[] bs = p.ToBytes();
                    fileStream.Write(bs, 0, bs.Length);
                }
                fileStream.Close();
            }

            return true;
        }
        /// <summary>
        /// Returns true only when the file existed, had a matching header at or below the current
        /// version, and every text line parsed. On the false paths the list is either left as it
        /// was or holds the points read so far, and a fresh file may have been written.
        /// </summary>
        public override bool LoadFile()
        {
            #region 判断文件是否存在
            if (!File.Exists(FileFullPath))
            {
                // With no file present the default name is used, and SaveFile writes the current
                // in-memory list there; an empty list gives a file holding only the header.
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
            if (reader.Peek() == -1)
            {
                reader.Close();
                System.GC.Collect();
                return false;
            }
            #endregion

            #region 第一行，记录FileID和文件版本
            string str = reader.ReadLine();
            // The lookbehind needs fileIDString followed by 版本: directly before the digits and
            // captures one to three of them; a header ending in 版本:7 For CSV yields 7.
            Match regMatch = Regex.Match(str, "(?<=" + fileIDString + "版本\\:)\\d{1,3}");

            int lev = 0;
            #region 验证标志头
            if (!regMatch.Success)
            {
                reader.Close();

                //文件格式错误
                for (int i = 1; i < Int32.MaxValue; i++)
                {
                    // The unreadable file is kept by renaming it to the first free numbered name,
                    // e.g. StorePoint.pts1, or StorePoint.pts2 if that exists. SaveFile then
                    // writes the in-memory list to a new file at the original path.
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

            lev = Int32.Parse(regMatch.Value);

            #region 判断文件版本
            // A file whose version is newer than this collection's is set aside the same way
            // instead of being read.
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

            // Set when any text line fails to parse; after reading, it decides between rewriting
            // the file in place and setting it aside.
            bool IsUpdate = false;

            //读取文本文件
            if (lev < 5)
            {
                StorePoint tmp = new StorePoint();

                while (reader.Peek() != -1)
                {
                    str = reader.ReadLine();

                    // Each line is decoded by the rules of the header's level lev; TryParse
                    // assigns tmp through out on every call, so one variable serves the whole
                    // loop.
                    if (StorePoint.TryParse(lev, str, out tmp))
                    {
                        this.Add(tmp);
                    }
                    else
                    {
                        if (!IsUpdate)
                        {
                            IsUpdate = true;
                        }
                    }
                }

                reader.Close();

                // Rewrites the text file in the current version's layout. For version 5 and above,
                // this converts an old text file to binary packets. A file with dropped lines is
                // moved aside first and rewritten below.
                if (!IsUpdate)
                    this.SaveFile();
            }
            //读取二进制
            else
            {
                // The reader is closed before the same file is reopened as a FileStream, which
                // starts at byte 0 with the header line included; the scan below looks for packet
                // sync bytes from there.
                reader.Close();

                FileStream fileStream = File.Open(FileFullPath, FileMode.Open);

                // c counts the packet header bytes matched so far: 0xAA, 0x33, 0x15, then a type
                // byte of 1, 2 or 3. At 4, position i holds the packet's Int32 total length, and
                // the packet starts at i - 4.
                int c = 0;
                int length = 0;
                // The file is read in 64 KiB windows; r is the number of valid bytes in buf.
                byte[] buf = new byte[1024 * 64];
                int r = fileStream.Read(buf, 0, buf.Length);
                bool isReadToEnd =false;

                StorePoint tmp = new StorePoint();
                for (int i = 0; i < r; i++)
                {
                    #region 填充缓存
                    // With fewer than 1024 unscanned bytes left, the tail from i - c, including
                    // any partly matched header, moves to the front and the window is refilled.
                    // Example: r = 65536, i = 64600, c = 2 keeps 938 bytes from offset 64598 and
                    // reads up to 64598 more. r becomes 938 plus the bytes read, and i = -1
                    // restarts the scan at 0.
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
                            // Once a read returns nothing, no more refills are tried and the loop
                            // runs on to r.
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
                                // A packet whose declared end, i - 4 + length, lies past the r
                                // valid bytes is not parsed; the match is dropped and scanning
                                // goes on at the next byte.
                                if (r - length - i + 4 < 0)
                                {
                                    c = 0;
                                    continue;
                                }

                                #region  校验数据包
                                // The last byte of a packet is the XOR of every byte before it,
                                // from the 0xAA at i - 4 up to i - 4 + length - 2.
                                byte check = 0x00;
                                for (int j = 0; j < length - 1; j++)
                                {
                                    check ^= buf[j + i - 4];
                                }

                                #endregion

                                if (check == buf[i - 4 + length - 1])
                                {
                                    if (StorePoint.TryParse(buf, i - 4, out tmp))
                                    {
                                        this.Add(tmp);
                                    }

                                    // Jumps to the packet's last byte so that the loop's i++ lands
                                    // just after it. A packet starting at 100 with length 200 has
                                    // its length field at i = 104; i becomes 299, then 300.
                                    i += (length - 5);
                                }

                                // Reset after every length field, whether or not the checksum
                                // matched, so the next search starts over from 0xAA.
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
                        // An exception from the length conversion or from TryParse is shown in a
                        // message box, and the loop goes on with the next byte.
                        System.Windows.Forms.MessageBox.Show(ex.Message);
                    }
                }

                fileStream.Close();

                System.GC.Collect();


            }

            #region 更新文件版本
            // When some lines failed to parse, the source file is renamed to the first free
            // numbered name. SaveFile then writes the points that did parse to the original path,
            // and false is returned.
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
        /// Adds the point to the end of both the main file and the backup, in the layout of the
        /// current version, without touching the in-memory list. LoadFile accepts the file later
        /// only if the header is already there, as CreateFile or SaveFile write it.
        /// </summary>
        public override bool AppendFile(StorePoint p)
        {
            if (version < 5)
            {
                StreamWriter writer = File.AppendText(this.FileFullPath);
                writer.WriteLine(p.ToString());
                writer.Close();

                StreamWriter backWriter = File.AppendText(this.BackupFileFullPath);
                backWriter.WriteLine(p.ToString());
                backWriter.Close();
            }
            else
            {
                FileStream writer = File.Open(FileFullPath, FileMode.Append);
                byte[] bs = p.ToBytes();
                writer.Write(bs, 0, bs.Length);
                writer.Close();

                FileStream backWriter = File.Open(this.BackupFileFullPath, FileMode.Append);
                backWriter.Write(bs, 0, bs.Length);
                backWriter.Close();
            }

            return true;
        }
        /// <summary>
        /// Replaces the list with the rows of a CSV file in the ExportCsvFile layout. Returns false
        /// for a missing or empty file, a header that does not match, or a file with nothing after
        /// the header.
        /// </summary>
        public override bool ImportCsvFile(string filePath)
        {
            #region 判断文件是否存在
            if (!File.Exists(filePath))
            {
                // A missing import source resets the collection's own file name and saves the
                // current list there; filePath itself is not created.
                this.FileName = DefaultFileName;

                //创建新文件
                SaveFile();

                return false;
            }
            #endregion

            #region 判断文件结构版本是否正确
            StreamReader reader = File.OpenText(filePath);

            #region 空文件处理
            if (reader.Peek() == -1)
            {
                reader.Close();
                return false;
            }
            #endregion

            #region 第一行，记录FileID和文件版本
            string str = reader.ReadLine();
            Match regMatch = Regex.Match(str, "(?<=" + fileIDString + "版本\\:)\\d{1,3}");

            int lev = 0;
            #region 验证标志头
            if (regMatch.Success)
            {
                lev = Int32.Parse(regMatch.Value);
            }
            else
            {
                reader.Close();
                return false;
            }
            #endregion


            #endregion

            #endregion

            //初始化数据
            Clear();

            //空行处理
            if (reader.Peek() == -1)
            {
                reader.Close();
                return false;
            }
            // The second line holds the column titles that ExportCsvFile writes and is discarded;
            // later rows that fail to parse are skipped without notice.
            str = reader.ReadLine();
            StorePoint tmp;
            while (reader.Peek() != -1)
            {
                str = reader.ReadLine();

                if (StorePoint.TryParse(lev, str, out tmp))
                {
                    this.Add(tmp);
                }
            }

            reader.Close();
            return true;
        }
        /// <summary>
        /// The export header carries "版本:4", and the second line holds column titles from
        /// resources. Rows use StorePoint.ToCsvString(), the comma layout of format 4, so
        /// ImportCsvFile reads the file back.
        /// </summary>
        public override bool ExportCsvFile(string filePath)
        {
            StreamWriter writer = File.CreateText(filePath);
            writer.WriteLine(fileIDString + "版本:4 For CSV");
            writer.WriteLine(QUADATIA.Properties.Resources.lxDhHbfIE());

            foreach (StorePoint p in this)
            {
                writer.WriteLine(p.ToCsvString());
            }
            writer.Close();

            return true;
        }

        /// <summary>
        /// Empties the list and overwrites both the file and its backup with a header line only,
        /// ready for AppendFile.
        /// </summary>
        public override bool CreateFile(string varFileFullPath)
        {
            Clear();
            FileFullPath = varFileFullPath;

            StreamWriter writer = File.CreateText(FileFullPath);
            writer.WriteLine(fileIDString + "版本:" + version.ToString() + " For CSV");
            writer.Close();

            StreamWriter backWriter = File.CreateText(this.BackupFileFullPath);
            backWriter.WriteLine(this.fileIDString + "版本:" + version.ToString() + " For CSV");
            backWriter.Close();


            return true;
        }

        /// <summary>
        /// Works like the other overload, after the folder and file name that make up FileFullPath
        /// are set.
        /// </summary>
        public override bool CreateFile(string varFilePath, string varFileName)
        {
            Clear();

            FilePath = varFilePath;
            FileName = varFileName;

            StreamWriter writer = File.CreateText(FileFullPath);
            writer.WriteLine(fileIDString + "版本:" + version.ToString() + " For CSV");
            writer.Close();

            StreamWriter backWriter = File.CreateText(this.BackupFileFullPath);
            backWriter.WriteLine(this.fileIDString + "版本:" + version.ToString() + " For CSV");
            backWriter.Close();

            return true;
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// Draws a cross reaching 2 pixels each way from (x, y). When DrawPointName is set, the
        /// point name goes above and to the right; the description goes below it when
        /// DrawDescription is set.
        /// </summary>
        private void _DrawPoint(StorePoint _pt, Graphics _graphics, Pen _pen,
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
                // The description gets its own brush, created and disposed on each call, while the
                // name keeps the caller's _brush.
                SolidBrush brush = new SolidBrush(DescriptionColor);
                _graphics.DrawString(_pt.Description, this.FontText, brush,
                    x + 2, y + 2);
                brush.Dispose();
            }
        }

        #endregion
    }
}
