/*
 * Uses SharpZipLib to unpack a zip archive into a folder, and to build zip archives from one file,
 * from the .htm files of a folder, or from lists of files. Unpacking walks the entries of a
 * ZipInputStream and writes only entries with relative names. It returns the paths it wrote, or
 * null on any failure. Each packing method opens a ZipOutputStream on a newly created file, adds
 * one entry per source file, copies the bytes in blocks or whole, then calls Finish and Close. No
 * state is shared between calls, since each method opens and closes its own streams.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Windows.Forms;

using System.Drawing;
using System.Drawing.Imaging;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Checksum;

namespace QUADATIA.BlueToothCom
{
    class ZipClass
    {
        /// <summary>
        /// Pairs a source file on disk with the name its entry gets inside the archive. The
        /// ZipFileName[] overload of ZipFiles reads both fields.
        /// </summary>
        public struct ZipFileName
        {
            /// <summary>
            /// 源文件全路径
            /// </summary>
            public string FullPath;
            /// <summary>
            /// 文件在Zip包中的名称，不含根目录，形如 *.cvs  或者  Subfolder/*.txt 这种形式  
            /// 注意：是 "/" 而不是"\"
            /// </summary>
            public string ZipPath;
            /// <summary>
            /// 构造函数
            /// </summary>
            /// <param name="fullPath">文件全路经</param>
            /// <param name="zipPath">文件在Zip包中的名称，不含根目录，形如 *.cvs  或者  Subfolder/*.txt 这种形式  
            /// 注意：是 "/" 而不是"\"</param>
            public ZipFileName(string fullPath,string zipPath)
            {
                FullPath = fullPath;
                ZipPath = zipPath;
            }
        }

        /// <summary>
        /// 解压缩指定文件
        /// </summary>
        /// <param name="zipedFile">将要解压缩的文件 以*.zip结尾</param>
        /// <param name="unZipPath">解压缩后的文件 以"\"结尾</param>
        /// <returns></returns>
        public  string[] UnZip(string zipedFile, string unZipPath)
        { 
            try
            {
                List<string> FilePathList = new List<string>();

                // Entries are read in archive order, and GetNextEntry returns null after the last
                // one, which ends the loop.
                ZipInputStream s = new ZipInputStream(File.OpenRead(zipedFile));
                ZipEntry theEntry;
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    // For an unZipPath ending in a backslash, GetDirectoryName gives the folder
                    // itself (C:\out\ gives C:\out), so the target folder exists before any entry
                    // is written.
                    string directoryName = Path.GetDirectoryName(unZipPath);
                    string fileName = Path.GetFileName(theEntry.Name);
                    Directory.CreateDirectory(directoryName);//生成解压目录  
                    // An entry whose name ends in '/' has an empty file name and is a folder
                    // entry, so it is skipped. Names rejected by IsRelativeEntryName are skipped
                    // too.
                    if (fileName != String.Empty && IsRelativeEntryName(theEntry.Name))
                    {   
                        theEntry.Name.Split('/');
                        FilePathList.Add(unZipPath + theEntry.Name);
                        // Subfolders named in the entry, such as sub/a.txt, are created under
                        // unZipPath before the file is written.
                        Directory.CreateDirectory(Path.GetDirectoryName(unZipPath + "/" + theEntry.Name));
                        FileStream streamWriter = File.Create(unZipPath + "/" + theEntry.Name);
                        //解压文件到指定的目录  
                        int size = 2048;
                        byte[] data = new byte[2048];
                        while (true)
                        {
                            // Read returns only the current entry's decompressed bytes and returns
                            // 0 at its end, so this loop copies exactly one entry.
                            size = s.Read(data, 0, data.Length);
                            if (size > 0)
                                streamWriter.Write(data, 0, size);
                            else
                                break;
                        }
                        streamWriter.Close();
                    }
                }
                s.Close();

                return FilePathList.ToArray();
            }
            catch (Exception)
            {
                // Any exception, including a missing zip file, ends extraction and yields null
                // instead of a partial list. Files already written stay on disk.
                return null;
            }
        }

        /// <summary>
        /// Accepts a non-empty name that is not rooted and has no colon. No segment, after
        /// splitting on / or \ and trimming, may consist only of two or more dots. For example,
        /// a/../b fails on '..', while a/.b and a/b.c pass.
        /// </summary>
        private static bool IsRelativeEntryName(string name)
        {
            if (name.Length == 0 || Path.IsPathRooted(name) || name.IndexOf(':') >= 0)
                return false;
            foreach (string part in name.Split('/', '\\'))
            {
                string trimmed = part.Trim();
                if (trimmed.Length >= 2 && trimmed.TrimEnd('.').Length == 0)
                    return false;
            }
            return true;
        }/// <summary>
          /// 压缩一个文件
          /// </summary>
          /// <param name="FileToZip">要压缩的文件全名</param>
          /// <param name="ZipedFile">压缩后生成的压缩文件名</param>
          /// <param name="CompressionLevel">压缩质量等级</param>
          /// <param name="BlockSize">缓冲区大小</param>
        public void ZipFile(string FileToZip, string ZipedFile, int CompressionLevel, int BlockSize)
        {
            //如果文件没有找到，则报错

            if (!File.Exists(FileToZip))
            {
                throw new FileNotFoundException("指定要压缩的文件: "+FileToZip+" 不存在!");
            }
            FileStream StreamToZip = new FileStream(FileToZip, FileMode.Open, FileAccess.Read);
            FileStream ZipFile;
            // Both branches create the archive, so any existing file at ZipedFile is overwritten.
            if (File.Exists(ZipedFile))
            {
                ZipFile = File.Create(ZipedFile);
            }
            else
            {
                ZipFile = File.Create(ZipedFile);
            }
            ZipOutputStream ZipStream = new ZipOutputStream(ZipFile);
            // The single entry takes only the source file's name, dropping its folder.
            ZipEntry ZipEntry = new ZipEntry(Path.GetFileName(FileToZip));
            ZipStream.PutNextEntry(ZipEntry);

            ZipStream.SetLevel(CompressionLevel);
            byte[] buffer = new byte[BlockSize];
            // The first block is written before the loop, and the loop keeps reading until the
            // running total reaches the file length. For example, 5000 bytes with BlockSize 2048
            // take reads of 2048, 2048 and 904.
            int SizeRead = StreamToZip.Read(buffer, 0, buffer.Length);
            ZipStream.Write(buffer, 0, SizeRead);

            try
            {
                while (SizeRead < StreamToZip.Length)
                {
                    int Sizer = StreamToZip.Read(buffer, 0, buffer.Length);
                    ZipStream.Write(buffer, 0, Sizer);
                    SizeRead += Sizer;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            // Finish completes the archive, and Close then closes the underlying archive file.
            ZipStream.Finish();
            ZipStream.Close();
            StreamToZip.Close();
        }
        /// <summary>
        /// args[0] is the folder whose top-level .htm files are packed, and args[1] is the archive
        /// path. Each file is read whole into memory.
        /// </summary>
        public void ZipFileMain(string[] args)
        {
            string[] filenames = Directory.GetFiles(args[0],"*.htm"); //压缩文件目录
            Crc32 crc = new Crc32();    //crc校验， 文件要求
            ZipOutputStream s = new ZipOutputStream(File.Create(args[1])); //压缩后的文件及文件类型
        
            s.SetLevel(9);  //设置压缩级别 0-9级
            List<string> lstfil = new List<string>();    //这里面包含的就是一个 要压缩的文件列表
        
            foreach (string str in filenames)
            {
                lstfil.Add(str);
            }
            foreach (string file in lstfil)
            {
                FileStream fs = File.OpenRead(file);
                byte[] buffer = new byte[fs.Length];
                fs.Read(buffer, 0, buffer.Length);  //将文件的内容字节都放到了 buffe
                string filename = Path.GetFileName(file);    //找到压缩文件中文件名称
                ZipEntry ent = new ZipEntry(filename);
                // Size and Crc are filled in before PutNextEntry, so the entry's header carries
                // them.
                ent.DateTime = System.DateTime.Now;
                ent.Size = fs.Length;   //文件大小压缩率用
                fs.Close();
                crc.Reset();
                crc.Update(buffer);
                ent.Crc = crc.Value;
                s.PutNextEntry(ent);
                s.Write(buffer, 0, buffer.Length);
            }
            
            s.Finish();
            s.Close();
        }
           /// <summary>
        /// 压缩指定的文件
        /// </summary>
        /// <param name="files">要压缩的文件的FullPath</param>
        /// <param name="zipedFile">压缩后得到的文件名</param>
        /// <param name="bufferSize">压缩时的缓存大小</param>
        public void ZipFiles(ZipFileName[] files, string zipedFile, int bufferSize)
        {
            // Each entry is named by its ZipPath, so any folder structure inside the archive comes
            // from the caller. The archive file is created or overwritten.
            ZipOutputStream s = new ZipOutputStream(File.Create(zipedFile));
            s.SetLevel(9);    // 压缩质量和压缩速度的平衡点

            int size = 0;

            FileStream fs;
            ZipEntry entry;
            byte[] buffers;

            foreach (ZipFileName file in files)
            {
                fs = File.OpenRead(file.FullPath);
                entry = new ZipEntry(file.ZipPath);
                entry.DateTime = System.DateTime.Now;
                entry.Size = fs.Length;

                buffers = null;

                s.PutNextEntry(entry);

                // size counts the bytes still to copy. Each pass allocates a buffer of bufferSize
                // or of the remainder, so 5000 bytes with bufferSize 2048 are copied as 2048,
                // 2048, then 904. A zero-length file skips the loop and gets an empty entry.
                size = (int)fs.Length;

                while (size > 0)
                {
                    if (size >= bufferSize)
                    {
                        buffers = new byte[bufferSize];
                    }
                    else
                    {
                        buffers = new byte[size];
                    }

                    fs.Read(buffers, 0, buffers.Length);
                    s.Write(buffers, 0, buffers.Length);

                    size -= buffers.Length;
                }
                fs.Close();
            }

            s.Finish();
            s.Close();
        }
        /// <summary>
        /// 压缩指定的文件
        /// </summary>
        /// <param name="files">要压缩的文件的FullPath</param>
        /// <param name="zipedFile">压缩后得到的文件名</param>
        /// <param name="bufferSize">压缩时的缓存大小</param>
        public void ZipFiles(string[] files, string zipedFile, int bufferSize)
        {
            ZipOutputStream s = new ZipOutputStream(File.Create(zipedFile));
            s.SetLevel(9);    // 压缩质量和压缩速度的平衡点

            int size = 0;

            FileStream fs;
            ZipEntry entry;
            byte[] buffers;

            foreach (string file in files)
            {
                fs = File.OpenRead(file);
                // Entry names drop the source folders, placing every file at the archive root.
                entry = new ZipEntry(Path.GetFileName(file));
                entry.DateTime = System.DateTime.Now;
                entry.Size = fs.Length;

                buffers = null;

                s.PutNextEntry(entry);

                // Same block copy as the ZipFileName[] overload, sized by bufferSize or the
                // remainder.
                size = (int)fs.Length;

                while (size > 0)
                {
                    if (size >= bufferSize)
                    {
                        buffers = new byte[bufferSize];
                    }
                    else
                    {
                        buffers = new byte[size];
                    }

                    fs.Read(buffers, 0, buffers.Length);
                    s.Write(buffers, 0, buffers.Length);

                    size -= buffers.Length;
                }
                fs.Close();
            }

            s.Finish();
            s.Close();
        }
        /// <summary>
        /// 压缩指定的文件
        /// </summary>
        /// <param name="files">要压缩的文件的FullPath</param>
        /// <param name="zipEntryNames">压缩后的文件名称</param>
        /// <param name="zipedFile">压缩后得到的文件名</param>
        /// <param name="bufferSize">压缩时的缓存大小</param>
        public void ZipFiles(string[] files, string[] zipEntryNames, string zipedFile, int bufferSize)
        {
            ZipOutputStream s = new ZipOutputStream(File.Create(zipedFile));
            s.SetLevel(9);    // 压缩质量和压缩速度的平衡点

            int size = 0;
            int Count = 0;

            FileStream fs;
            ZipEntry entry;
            byte[] buffers;

            foreach (string file in files)
            {
                fs = File.OpenRead(file);
                // zipEntryNames is matched to files by position. It needs at least as many names
                // as there are files, or the indexing throws IndexOutOfRangeException once the
                // names run out.
                entry = new ZipEntry(zipEntryNames[Count++]);
                entry.DateTime = System.DateTime.Now;
                entry.Size = fs.Length;

                buffers = null;

                s.PutNextEntry(entry);

                size = (int)fs.Length;

                while (size > 0)
                {
                    if (size >= bufferSize)
                    {
                        buffers = new byte[bufferSize];
                    }
                    else
                    {
                        buffers = new byte[size];
                    }

                    fs.Read(buffers, 0, buffers.Length);
                    s.Write(buffers, 0, buffers.Length);

                    size -= buffers.Length;
                }
                fs.Close();
            }

            s.Finish();
            s.Close();
        }
    }
}
