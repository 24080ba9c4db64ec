/*
 * Streams each archive entry to disk under a target folder, skipping directory entries and names
 * that are rooted or contain a ".." segment, and returns the written paths or null on any
 * exception. Each zipping method creates its output with File.Create, wraps it in a
 * ZipOutputStream, adds one entry per input file, copies the bytes in blocks, then calls Finish
 * and Close. ZipFile handles one file with a caller-chosen level and block size and rethrows
 * failures after closing its streams. ZipFileMain zips the top-level files of a folder. The
 * ZipFiles overloads take entry names from bare file names, from ZipFileName pairs, or from a
 * parallel name array.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace QSurvey
{
    /// <summary>
    /// Packs files into zip archives and unpacks archives into a folder. Every zipping method
    /// recreates its target with File.Create.
    /// </summary>
    public class ZipClass
    {
        #region 解压缩
        /// <summary>
        /// 解压缩文件到指定路径
        /// </summary>
        /// <param name="ZipedFile">压缩文件完整路径</param>
        /// <param name="UnZipPath">解压到的目标文件夹</param>
        public static string[] UnZip(string zipedFile, string unZipPath)
        {
            // Any exception, such as a missing archive, a damaged entry or a failed write, ends
            // the whole extraction and yields null, so callers must check for null rather than
            // catch.
            try
            {
                List<string> _unzipList = new List<string>();
                ZipInputStream s = new ZipInputStream(File.OpenRead(zipedFile));
                ZipEntry theEntry;
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    string fileName = Path.GetFileName(theEntry.Name);
                    // Directory entries end in '/', so GetFileName returns an empty string and
                    // they are skipped; their folders are created on demand when a file inside
                    // them arrives, e.g. "data/a.txt" creates unZipPath\data.
                    if (fileName != String.Empty && IsEntryWithinFolder(theEntry.Name))
                    {
                        string directoryName = Path.GetDirectoryName(unZipPath + @"\" + theEntry.Name);
                        // CreateDirectory also creates any missing intermediate folders and does
                        // nothing when the folder already exists.
                        Directory.CreateDirectory(directoryName);
                        string[] pathName = theEntry.Name.Split('/');
                        _unzipList.Add(unZipPath + @"\" + theEntry.Name);
                        // File.Create overwrites a file of the same name already in the target
                        // folder.
                        FileStream fls = File.Create(unZipPath + @"\" + theEntry.Name);
                        int size = 2048;
                        byte[] data = new byte[2048];
                        while (true)
                        {

                            // ZipInputStream.Read returns only the current entry's bytes and 0 at
                            // its end, so this loop copies exactly one entry.
                            size = s.Read(data, 0, data.Length);
                            if (size > 0)
                            {
                                fls.Write(data, 0, size);
                            }
                            else
                            {
                                break;
                            }
                        }
                        fls.Close();
                        fls = null;
                    }
                }
                s.Close();
                // Paths are listed in archive order, each built as unZipPath + "\" + the entry
                // name as stored, forward slashes included.
                return _unzipList.ToArray();

            }
            catch (System.Exception err)
            {
                string b = err.StackTrace;
                return null;
            }

        }

        private static bool IsEntryWithinFolder(string entryName)
        {
            // Rejects rooted names such as "C:\x" or "/x", and any name with a whole segment equal
            // to "..", splitting on both separators.
            if (Path.IsPathRooted(entryName))
                return false;
            foreach (string part in entryName.Split('/', '\\'))
            {
                // Only whole segments are compared: "a/../b" is rejected while "a..b/c" passes.
                if (part == "..")
                    return false;
            }
            return true;
        }
        #endregion

        #region 压缩
        /// <summary>
        /// 文件压缩
        /// </summary>
        /// <param name="FileToZip">要压缩的文件全名</param>
        /// <param name="ZipedFile">压缩后的文件名</param>
        /// <param name="CompressionLevel">压缩等级</param>
        /// <param name="BlockSize">每次写入大小</param>
        public void ZipFile(string FileToZip, string ZipedFile, int CompressionLevel, int BlockSize)
        {
            // Declared outside the try so the finally block can close whichever streams were
            // opened before a failure.
            FileStream StreamToZip = null;
            FileStream ZipFile = null;
            try
            {
                //如果文件没有找到，则报错
                if (!System.IO.File.Exists(FileToZip))
                {
                    // This exception, like every other failure here, goes on to the caller once
                    // the finally below has closed the streams.
                    throw new FileNotFoundException("The specified file " + FileToZip + " could not be found. Zipping aborderd");
                }

                StreamToZip = new FileStream(FileToZip, FileMode.Open, FileAccess.Read);
                // Either way File.Create truncates an existing archive, so the result holds only
                // this one file.
                if (File.Exists(ZipedFile))//存在的情况下，则打开
                {
                    ZipFile = File.Create(ZipedFile);
                }
                else
                {
                    ZipFile = File.Create(ZipedFile);
                }
                //压缩数据
                ZipOutputStream ZipStream = new ZipOutputStream(ZipFile);
                // The entry is named by the bare file name, so the archive has no folder
                // structure.
                ZipEntry ZipEntry = new ZipEntry(Path.GetFileName(FileToZip));


                //crc校验码
                ICSharpCode.SharpZipLib.Checksum.Crc32 crc = new ICSharpCode.SharpZipLib.Checksum.Crc32();
                ZipStream.PutNextEntry(ZipEntry);
                ZipStream.SetLevel(CompressionLevel);

                byte[] buffer = new byte[BlockSize];
                // The first block is written before the loop, and the loop runs until the running
                // total reaches the file length; e.g. 5000 bytes with BlockSize 2048 writes 2048,
                // then 2048 (4096), then 904 (5000) and stops.
                int sizeRead = StreamToZip.Read(buffer, 0, buffer.Length);
                ZipStream.Write(buffer, 0, sizeRead);


                try
                {
                    while (sizeRead < StreamToZip.Length)
                    {
                        int currentRead = StreamToZip.Read(buffer, 0, buffer.Length);
                        ZipStream.Write(buffer, 0, currentRead);
                        sizeRead += currentRead;
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }

                // Finish writes the archive's central directory; closing the streams again in the
                // finally block has no further effect.
                ZipStream.Finish();
                ZipStream.Close();
                StreamToZip.Close();


            }
            catch (Exception)
            {
                // A bare throw passes the exception on with its original stack trace.
                throw;
            }
            finally
            {
                if (StreamToZip != null)
                    StreamToZip.Close();
                if (ZipFile != null)
                    ZipFile.Close();
            }
        }

        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="args"></param>
        public void ZipFileMain(string[] args)
        {
            //得到该目录下的所有文件夹中的文件
            //得到目录下的文件
            string[] filenames = Directory.GetFiles(args[0], "*");
            //Crc32用于校验
            ICSharpCode.SharpZipLib.Checksum.Crc32 crc = new ICSharpCode.SharpZipLib.Checksum.Crc32();
            // args[0] is the source folder and args[1] the archive path; Directory.GetFiles above
            // returns only the folder's top-level files, so subfolders are not included.
            ZipOutputStream s = new ZipOutputStream(File.Create(args[1]));
            s.SetLevel(9);  //压缩级别 0-9
            //存储目录下的文件名
            List<string> files = new List<string>();
            foreach (string file in filenames)
            {
                files.Add(file);
            }
            //创建Zip实例
            foreach (string file in files)
            {
                //打开压缩文件
                FileStream fs = File.OpenRead(file);
                // Each file is read into a single buffer sized to its full length, so memory use
                // grows with the largest file.
                byte[] Buffer = new byte[fs.Length];
                fs.Read(Buffer, 0, Buffer.Length);
                string entryName = Path.GetFileName(file);
                //创建Zip实体
                ZipEntry entry = new ZipEntry(entryName);
                // The entry timestamp is the time of zipping, not the file's own modification
                // time.
                entry.DateTime = DateTime.Now;
                entry.Size = fs.Length;
                fs.Close();

                // The CRC is reset per file and set on the entry, together with Size, before
                // PutNextEntry writes the entry header.
                crc.Reset();
                crc.Update(Buffer);
                entry.Crc = crc.Value;

                s.PutNextEntry(entry);

                s.Write(Buffer, 0, Buffer.Length);
            }
            s.Finish();
            s.Close();
        }

        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="files"></param>
        /// <param name="zipedFile"></param>
        /// <param name="bufferSize"></param>
        public void ZipFiles(ZipFileName[] files, string zipedFile, int bufferSize)
        {
            // Level 9 is fixed here; bufferSize only bounds the chunk length.
            ZipOutputStream zipedStream = new ZipOutputStream(File.Create(zipedFile));
            zipedStream.SetLevel(9);

            int zipedCount = 0;

            foreach (ZipFileName zipName in files)
            {
                FileStream streamToZip = File.OpenRead(zipName.FullPath);
                // ZipPath is used verbatim as the entry name, so a value such as "docs/a.txt"
                // places the file in a folder inside the archive.
                ZipEntry zipEntry = new ZipEntry(zipName.ZipPath);
                zipEntry.DateTime = DateTime.Now;
                zipEntry.Size = streamToZip.Length;


                byte[] bytes = null;
                zipedStream.PutNextEntry(zipEntry);
                // The length is cast to int, so each file must be under 2 GB; e.g. 5000 bytes with
                // bufferSize 2048 counts down 5000, 2952, 904, 0 in three chunks.
                zipedCount = (int)streamToZip.Length;
                while (zipedCount > 0)
                {
                    if (zipedCount >= bufferSize)
                    {
                        bytes = new byte[bufferSize];
                    }
                    else
                    {
                        // The last chunk is sized to the remaining byte count so no padding bytes
                        // are written.
                        bytes = new byte[zipedCount];
                    }
                    streamToZip.Read(bytes, 0, bytes.Length);
                    zipedStream.Write(bytes, 0, bytes.Length);
                    zipedCount -= bytes.Length;
                }
                streamToZip.Close();
            }

            // Finish completes the archive and Close releases the output file.
            zipedStream.Finish();
            zipedStream.Close();
        }
        /// <summary>
        /// Pairs a file's path on disk with the name it gets inside the archive.
        /// </summary>
        public struct ZipFileName
        {
            public string FullPath;
            public string ZipPath;
            public ZipFileName(string fullPath, string zipPath)
            {
                this.FullPath = fullPath;
                this.ZipPath = zipPath;
            }
        }
        public void ZipFiles(string[] files, string zipedFile, int bufferSize)
        {
            ZipOutputStream zipedStream = new ZipOutputStream(File.Create(zipedFile));
            zipedStream.SetLevel(9);

            int zipedCount = 0;

            foreach (string fileName in files)
            {
                FileStream streamToZip = File.OpenRead(fileName);

                // Folders are dropped from the entry name, as in ZipFile.
                ZipEntry zipEntry = new ZipEntry(Path.GetFileName(fileName));
                zipEntry.DateTime = DateTime.Now;
                zipEntry.Size = streamToZip.Length;

                byte[] bytes = null;
                zipedStream.PutNextEntry(zipEntry);
                // Same countdown as the ZipFileName overload: full bufferSize chunks, then one
                // chunk of the remainder.
                zipedCount = (int)streamToZip.Length;
                while (zipedCount > 0)
                {
                    if (zipedCount >= bufferSize)
                    {
                        bytes = new byte[bufferSize];
                    }
                    else
                    {
                        bytes = new byte[zipedCount];
                    }
                    streamToZip.Read(bytes, 0, bytes.Length);
                    zipedStream.Write(bytes, 0, bytes.Length);
                    zipedCount -= bytes.Length;
                }
                streamToZip.Close();
            }

            zipedStream.Finish();
            zipedStream.Close();
        }

        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="files"></param>
        /// <param name="zipedFile"></param>
        /// <param name="bufferSize"></param>
        public void ZipFiles(string[] files, string[] zipEntryNames, string zipedFile, int bufferSize)
        {
            ZipOutputStream zipedStream = new ZipOutputStream(File.Create(zipedFile));
            zipedStream.SetLevel(9);

            int zipedCount = 0;

            int count = 0;

            foreach (string fileName in files)
            {

                FileStream streamToZip = File.OpenRead(fileName);

                // Names are taken in step with files, so zipEntryNames needs at least as many
                // items as files or an IndexOutOfRangeException is thrown.
                ZipEntry zipEntry = new ZipEntry(zipEntryNames[count++]);
                zipEntry.DateTime = DateTime.Now;
                zipEntry.Size = streamToZip.Length;

                byte[] bytes = null;
                zipedStream.PutNextEntry(zipEntry);
                // An empty file skips the loop and leaves an entry with no data.
                zipedCount = (int)streamToZip.Length;
                while (zipedCount > 0)
                {
                    if (zipedCount >= bufferSize)
                    {
                        bytes = new byte[bufferSize];
                    }
                    else
                    {
                        bytes = new byte[zipedCount];
                    }
                    streamToZip.Read(bytes, 0, bytes.Length);
                    zipedStream.Write(bytes, 0, bytes.Length);
                    zipedCount -= bytes.Length;
                }
                streamToZip.Close();
            }

            // Without Finish the central directory is not written and the archive cannot be read.
            zipedStream.Finish();
            zipedStream.Close();
        }
        #endregion
    }
}
