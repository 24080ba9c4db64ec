/*
 * Keeps points of type T in memory as a List<T>, together with their file's directory, name, ID
 * string and structure version. Derived classes supply the default name, the extension and all
 * reading, writing, appending and CSV export. This base tracks the path and starts a new file by
 * clearing the list and calling the derived SaveFile. FileName falls back to DefaultFileName until
 * one is set, so FileFullPath always has a name. The DrawPoint event, point-name flag and font are
 * held here for the drawing code.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace QUADATIA.Data
{
    /// <summary>
    /// 点文件集合：内存中的点与其文件(路径、文件标识、版本)
    /// </summary>
    public abstract class HDPointCollection<T> : List<T>
    {
        /// <summary>
        /// 绘制一个点：点、画布、画笔、画刷与点的屏幕坐标
        /// </summary>
        public delegate void DrawPointHandler(T pt, Graphics g, Pen pen, SolidBrush brush, int x, int y);

        /// <summary>
        /// 绘制点事件
        /// </summary>
        public event DrawPointHandler DrawPoint;

        /// <summary>
        /// 文件标识，写在文件头行，读取时据此识别文件
        /// </summary>
        protected string fileIDString;
        /// <summary>
        /// 当前文件结构版本
        /// </summary>
        protected int version;

        /// <summary>
        /// Never null, because the setter turns null into empty. An unset directory makes
        /// FileFullPath just the file name: Path.Combine("", "a.pt") gives "a.pt", a relative path.
        /// </summary>
        private string filePath = string.Empty;
        /// <summary>
        /// Null means no name has been set, and the getter then answers DefaultFileName. Setting
        /// null again returns to the default.
        /// </summary>
        private string fileName;
        private bool bDrawPointName = true;
        private Font fontText = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Regular);

        protected HDPointCollection(string fileID, int version)
        {
            this.fileIDString = fileID;
            this.version = version;
        }

        #region 属性
        /// <summary>
        /// 默认文件名
        /// </summary>
        public abstract string DefaultFileName { get; }
        /// <summary>
        /// 扩展名
        /// </summary>
        public abstract string ExtName { get; }

        /// <summary>
        /// 文件所在目录
        /// </summary>
        public string FilePath
        {
            get { return filePath; }
            set { filePath = value ?? string.Empty; }
        }
        /// <summary>
        /// 文件名，未设置时为默认文件名
        /// </summary>
        public string FileName
        {
            get { return fileName ?? DefaultFileName; }
            set { fileName = value; }
        }
        /// <summary>
        /// 文件全路径
        /// </summary>
        public string FileFullPath
        {
            get { return Path.Combine(FilePath, FileName); }
            set
            {
                // Splits a full path: @"C:\data\a.pt" gives FilePath "C:\data" and FileName
                // "a.pt". A bare name gives an empty directory. Null gives null for both, which
                // FilePath stores as empty and FileName turns back into the default.
                FilePath = Path.GetDirectoryName(value);
                FileName = Path.GetFileName(value);
            }
        }
        /// <summary>
        /// 是否绘制点名
        /// </summary>
        public bool DrawPointName
        {
            get { return bDrawPointName; }
            set { bDrawPointName = value; }
        }
        /// <summary>
        /// 点名与说明的字体
        /// </summary>
        public Font FontText
        {
            get { return fontText; }
            set { fontText = value; }
        }
        #endregion

        #region 文件操作
        public abstract bool SaveFile();
        public abstract bool LoadFile();
        public abstract bool AppendFile(T p);
        public abstract bool ExportCsvFile(string filePath);

        /// <summary>
        /// A collection without its own CSV layout imports nothing.
        /// </summary>
        public virtual bool ImportCsvFile(string filePath)
        {
            return false;
        }

        /// <summary>
        /// 新建文件：清空点，并写出只有文件头的文件
        /// </summary>
        public virtual bool CreateFile(string varFileFullPath)
        {
            // The list is emptied before SaveFile so the new file is written with no points. The
            // result is whatever the derived SaveFile returns.
            Clear();
            FileFullPath = varFileFullPath;
            return SaveFile();
        }

        public virtual bool CreateFile(string varFilePath, string varFileName)
        {
            Clear();
            FilePath = varFilePath;
            FileName = varFileName;
            return SaveFile();
        }
        #endregion
    }
}
