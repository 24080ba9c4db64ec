/*
 * Opens or creates a survey project in the working folder, packs project files for upload, and
 * handles per-epoch GPS checks and map dragging. menuFile_New_Click switches between closing an
 * open project and getFile, which builds the folders, project XML and dictionary, opens the backup
 * database and fills the layer list. It then loads the datum and reads the unsaved temporary
 * points, and only after all of that succeeds does it set fileNum and m_bHaveFile. judgeFlypoint
 * and GpsTrackByTime keep the previous epoch in fields (lastm_dX/lastm_dY, lastTime) between
 * calls. Mouse down stores the drag start that the move handler uses to draw a rubber box or a
 * panned image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using QSurvey.Properties;
using QUADATIA.CommunicationLibrary;
using QUADATIA.CoordLib;
using ZenroLor;

namespace QSurvey
{
    /// <summary>
    /// 工程的新建、打开与关闭，DOP，飞点与轨迹判断，地图的按下与拖动，工程文件上传包
    /// </summary>
    public partial class FrmDiffWork : Form
    {
        #region 工程
        /// <summary>
        /// 新建或打开工程；已打开时关闭它（FrmDiffWork.DemoAndBackup.cs 的回退先关闭再重新打开）
        /// </summary>
        private void menuFile_New_Click(object sender, EventArgs e)
        {
            // fileNum is 1 only after getFile finishes without error; the catch in getFile resets
            // it to 0.
            if (fileNum == 1)
            {
                CloseFile(false);
            }
            else
            {
                getFile(1);
            }
        }

        /// <summary>
        /// 工程文件：工作目录下与目录同名的.xml（子节点：名称、格网、图层状态、范围、视图，savePrj按此位置写）
        /// </summary>
        private string PrjFilePath()
        {
            // Trailing separators are trimmed so GetFileName yields the folder name: for example
            // "D:\Jobs\Dam1\" gives "D:\Jobs\Dam1\Dam1.xml".
            string prjDir = CGbParas.m_workPath.TrimEnd('\\', '/');
            return Path.Combine(prjDir, Path.GetFileName(prjDir) + ".xml");
        }

        /// <summary>
        /// 0：没有工程（界面提示新建或打开）；1：新建或打开启动界面选定的工程（CGbParas.m_workPath），
        /// 读词典、坐标系统和临时采集点
        /// </summary>
        private void getFile(int fileIndex)
        {
            if (fileIndex == 0)
            {
                clearTemp();
                TempCoorSecond.Clear();
                lb_Info.Text = Resources.DiffWork_NewOrOpenFile;
                return;
            }
            // Without a chosen work path nothing is created, and fileNum and m_bHaveFile keep
            // their previous values.
            if (CGbParas.m_workPath == string.Empty)
            {
                MessageBox.Show(Resources.GetFile_NotCreate_Project);
                return;
            }
            try
            {
                // 新建：工程目录、专题图层目录、采点文件目录(FrmDltFile)、坐标系统目录、词典目录、工程文件和空词典
                Directory.CreateDirectory(CGbParas.m_workPath + "专题图层");
                Directory.CreateDirectory(CGbParas.m_workPath + "DatLib");
                Directory.CreateDirectory(Path.GetDirectoryName(CGbParas.m_damPath));
                Directory.CreateDirectory(Path.GetDirectoryName(CGbParas.m_dicPath));
                string prjFile = PrjFilePath();
                // An existing project file is left as it is; a new one gets the five empty child
                // elements in array order.
                if (!File.Exists(prjFile))
                {
                    XmlDocument prjDoc = new XmlDocument();
                    XmlElement root = prjDoc.CreateElement("Project");
                    foreach (string node in new string[] { "Name", "Grid", "Layers", "Box", "View" })
                    {
                        root.AppendChild(prjDoc.CreateElement(node));
                    }
                    // FirstChild is the "Name" element because the children were appended in the
                    // order of the array above.
                    root.FirstChild.InnerText = Path.GetFileNameWithoutExtension(prjFile);
                    prjDoc.AppendChild(root);
                    prjDoc.Save(prjFile);
                }
                if (!File.Exists(CGbParas.m_dicPath))
                {
                    new CEditDicFile(CGbParas.m_dicPath).CreatDicFile();
                }
                new CReadDicFile(CGbParas.m_dicPath).ReaFeaAtt();
                // 点图层的备份数据库：工程目录下，与回退(menu_back_Click)读取的文件同名
                BackDBManager.OpenDB(CGbParas.m_workPath + QUADATIACrypto.Crypto.E9VEmTJ6Q("2gx+<26^Ig"));

                // 图层状态：GPS点层及词典各特征（新图层可见可编辑，同 picLyr_MouseUp），FrmEditLayer 逐项列出，myDraw 按此绘图层
                CGbParas.m_LyrStatus.Clear();
                CGbParas.LyrStatus gpsStatus = default(CGbParas.LyrStatus);
                gpsStatus.feaName = "GPSPoint";
                gpsStatus.bVis = m_gpsVis;
                CGbParas.m_LyrStatus.Add(gpsStatus);
                foreach (CGbParas.FeaField fea in CGbParas.FeaFieldAll)
                {
                    CGbParas.LyrStatus status = default(CGbParas.LyrStatus);
                    status.bEdt = true;
                    status.bVis = true;
                    status.feaName = fea.m_feaName;
                    status.feaType = fea.m_feaType;
                    CGbParas.m_LyrStatus.Add(status);
                }

                // 坐标系统：工程中的.dam，没有时从坐标系统库复制同名文件
                string coorName = Path.GetFileNameWithoutExtension(CGbParas.m_damPath);
                // The datum file is copied from the library only when the project has none; if the
                // library file is also missing, File.Copy throws and the catch marks the project
                // as not open.
                if (!File.Exists(CGbParas.m_damPath))
                {
                    File.Copy(Path.Combine(CGbParas.coorDirecty, coorName + ".dam"), CGbParas.m_damPath);
                }
                // On failure this returns before fileNum is set, so the project counts as not
                // open, although the folders and files created above remain.
                if (!FrmMainForm.css.coordSetCE1.LoadDatum(coorName))
                {
                    MessageBox.Show(Resources.GetFile_SltDamMust);
                    return;
                }
                CGbParas.m_DatumPar = (QUADATIA.CoordLib.QUADATIADatumPar)FrmMainForm.css.coordSetCE1.datumPar.Clone();
                CGbParas.m_TempPar = FrmMainForm.css.coordSetCE1.tempPar;
                getCoordParas = true;

                // 未保存的临时采集点
                _TempPath = CGbParas.m_workPath + "Temp.dat";
                _TempSecondPath = CGbParas.m_workPath + "TempSecond.dat";
                // Points from any earlier project are cleared before both temporary files are
                // read; the second argument picks the target list (0 or 1).
                clearTemp();
                TempCoorSecond.Clear();
                readTemp(_TempPath, 0);
                readTemp(_TempSecondPath, 1);

                // 后处理作业：打开工程后，收到时间即开始记录静态数据
                m_postStaticStart = !m_RealDiff;
                fileNum = 1;
                m_bHaveFile = true;
                lb_Info.Text = string.Empty;
                FullGraphDisplay();
            }
            catch (Exception)
            {
                // Any exception from the steps above, such as folder creation, saving the XML or
                // copying the datum, ends up here.
                fileNum = 0;
                m_bHaveFile = false;
                MessageBox.Show(Resources.GetFile_NotOpen_Project);
            }
        }

        /// <summary>
        /// 上传包：包头、文件名长度与文件名(UTF8)、文件内容、回车换行；总长度(含自身4字节)插在第8字节
        /// </summary>
        private byte[] GetFileByts(string path)
        {
            // The header is copied first. InsertRange(8, ...) below needs at least 8 header bytes,
            // or it throws ArgumentOutOfRangeException.
            List<byte> bytes = new List<byte>(CGbParas.bytHeaderData);
            byte[] name = Encoding.UTF8.GetBytes(Path.GetFileName(path));
            bytes.AddRange(BitConverter.GetBytes(name.Length));
            bytes.AddRange(name);
            // A missing file still yields a packet that carries the name but no content.
            if (File.Exists(path))
            {
                bytes.AddRange(File.ReadAllBytes(path));
            }
            bytes.Add(13);
            bytes.Add(10);
            // Count plus 4 covers the length field itself. For example, a 10-byte header, a 5-byte
            // name, 100 bytes of content and CR LF make 121 bytes, so 125 is inserted.
            bytes.InsertRange(8, BitConverter.GetBytes(bytes.Count + 4));
            return bytes.ToArray();
        }

        public byte[] GetPrjByts()
        {
            return GetFileByts(PrjFilePath());
        }

        public byte[] GetDicByts()
        {
            return GetFileByts(CGbParas.m_dicPath);
        }

        public byte[] GetDamByts()
        {
            return GetFileByts(CGbParas.m_damPath);
        }
        #endregion

        #region DOP
        void Instance_ReceiveDop(Dop m)
        {
            // PDOP is only stored, while HDOP is also shown on the form, which needs the UI
            // thread.
            m_pdop = (float)m.PDop;
            // 与位置一样，DOP可能来自工作线程
            if (this.InvokeRequired)
                this.Invoke(_updateDop, (float)m.HDop);
            else this.UpdateUIDop((float)m.HDop);
        }

        private void UpdateUIDop(float dop)
        {
            m_hDop = dop;
            lblHdop.Text = dop.ToString("0.0");
        }
        #endregion

        #region 飞点、轨迹、放样
        /// <summary>
        /// 飞点判断：检查坐标时(sdata.m_checkCoord)，本历元与上一历元的平面距离超过sdata.m_hrmsLimit(米)即为飞点。
        /// 第一个历元只作参照；每个历元都成为下一次的参照。
        /// </summary>
        private bool judgeFlypoint()
        {
            bool ok = true;
            // A reference of (0,0) is taken as "no previous epoch". When the check is off, the
            // reference is still updated below.
            if (CGbParas.sdata.m_checkCoord && (lastm_dX != 0 || lastm_dY != 0))
            {
                double dis = Math.Sqrt((m_dX - lastm_dX) * (m_dX - lastm_dX) + (m_dY - lastm_dY) * (m_dY - lastm_dY));
                ok = dis <= CGbParas.sdata.m_hrmsLimit;
            }
            // The reference moves even to a rejected point. For A, a jump B, then C back near A,
            // both B and C fail, because C is compared with B.
            lastm_dX = m_dX;
            lastm_dY = m_dY;
            return ok;
        }

        /// <summary>
        /// 按时间记录轨迹：距上次记录满CGbParas.m_dTrackFrequency秒（GPS时间，跨零点重新计时）时，记录最新的定位
        /// </summary>
        private void GpsTrackByTime()
        {
            // m_dB of 0 is taken as having no position yet.
            if (!m_bHaveFile || m_GPSTracker == null || m_dB == 0)
            {
                return;
            }
            // m_time is read as hhmmss: 123045 becomes 12*3600 + 30*60 + 45 = 45045 seconds.
            int now = m_time / 10000 * 3600 + m_time / 100 % 100 * 60 + m_time % 100;
            int last = lastTime / 10000 * 3600 + lastTime / 100 % 100 * 60 + lastTime % 100;
            // A point is skipped while fewer than m_dTrackFrequency seconds have passed. If now is
            // less than last (after midnight), a point is recorded and timing restarts.
            if (lastTime != 0 && now >= last && now - last < CGbParas.m_dTrackFrequency)
            {
                return;
            }
            lastTime = m_time;
            m_GPSTrack_GPSInfo.GPSData = m_date;
            m_GPSTrack_GPSInfo.GPSTime = m_time;
            // 与按距离记录相同的解类型编号
            switch (CGbParas.m_solType)
            {
                case SOLType.Single: m_GPSTrack_GPSInfo.SolType = 1; break;
                case SOLType.RTD: m_GPSTrack_GPSInfo.SolType = 2; break;
                case SOLType.RTKInt: m_GPSTrack_GPSInfo.SolType = 3; break;
                case SOLType.RTKFloat: m_GPSTrack_GPSInfo.SolType = 4; break;
                case SOLType.FixPos: m_GPSTrack_GPSInfo.SolType = 5; break;
                case SOLType.WAAS: m_GPSTrack_GPSInfo.SolType = 6; break;
                default: m_GPSTrack_GPSInfo.SolType = 0; break;
            }
            // For an unknown solution type lastTime has already moved, so that epoch uses up its
            // interval without recording a point.
            if (m_GPSTrack_GPSInfo.SolType != 0)
            {
                m_GPSTrack_Coord.X = m_dB;
                m_GPSTrack_Coord.Y = m_dL;
                m_GPSTrack_Coord.H = m_dH;
                m_GPSTrack_Coord.gpsInfo = m_GPSTrack_GPSInfo;
                // GetDirectoryName strips the trailing separator, so "D:\Jobs\Dam1\" yields the
                // project name "Dam1".
                m_MyReceivedGPSCoordArg.PrjName = Path.GetFileNameWithoutExtension(Path.GetDirectoryName(CGbParas.m_workPath));
                m_MyReceivedGPSCoordArg.UserName = CGbParas.m_IsUpGISData ? FrmMainForm.gprsSet.m_UserName : "";
                m_MyReceivedGPSCoordArg.gpsCoord = m_GPSTrack_Coord;
                m_GPSTracker.AddGPSCoord(m_MyReceivedGPSCoordArg);
            }
        }

        /// <summary>
        /// 点(x,y)在(x1,y1)到(x2,y2)的直线的哪一侧：1、-1为两侧，0为线上（MyMath.SideOfLine的平面坐标形式）
        /// </summary>
        private int SideOfLine(double x1, double y1, double x2, double y2, double x, double y)
        {
            // Compares the two cross-product terms. For the line (0,0)→(1,0) and the point (0,1),
            // num = 1 and num2 = 0, so the result is 1.
            double num = (x2 - x) * (y - y1);
            double num2 = (y2 - y) * (x - x1);
            if (num > num2)
            {
                return 1;
            }
            if (num < num2)
            {
                return -1;
            }
            return 0;
        }
        #endregion

        #region 地图的按下与拖动
        private void picWork_MouseDown(object sender, MouseEventArgs e)
        {
            // Both points start at the press position: m_MouseStartPoint anchors the rubber box,
            // and m_ptPan0 is the origin of the pan offset.
            _isMouseDown = true;
            m_MouseStartPoint = new Point(e.X, e.Y);
            m_ptPan0 = new Point(e.X, e.Y);
        }

        /// <summary>
        /// 拖动时：拉框放大与框选画出橡皮框，漫游移动当前图；松开时picWork_MouseUp处理
        /// </summary>
        private void picWork_MouseMove(object sender, MouseEventArgs e)
        {
            if (!_isMouseDown || m_ImgTemp == null)
            {
                return;
            }
            if (m_CurrentOperation != MyOperation.ZoomIn && m_CurrentOperation != MyOperation.SelectEntity && m_CurrentOperation != MyOperation.Pan)
            {
                return;
            }
            // The buffer is created once, at the size of m_ImgTemp, and reused by every later
            // move.
            if (zoomTmpImage == null)
            {
                zoomTmpImage = new Bitmap(m_ImgTemp.Width, m_ImgTemp.Height);
                gTemp = Graphics.FromImage(zoomTmpImage);
            }
            gTemp.Clear(Color.White);
            if (m_CurrentOperation == MyOperation.Pan)
            {
                // The image is drawn offset by the drag distance; dragging from (50,50) to (70,40)
                // draws it at (20,-10).
                gTemp.DrawImage(m_ImgTemp, e.X - m_ptPan0.X, e.Y - m_ptPan0.Y);
            }
            else
            {
                gTemp.DrawImage(m_ImgTemp, 0, 0);
                using (Pen p = new Pen(Color.Red))
                {
                    // Min and Abs keep the width and height positive when dragging up or to the
                    // left.
                    gTemp.DrawRectangle(p, Math.Min(m_MouseStartPoint.X, e.X), Math.Min(m_MouseStartPoint.Y, e.Y),
                        Math.Abs(e.X - m_MouseStartPoint.X), Math.Abs(e.Y - m_MouseStartPoint.Y));
                }
            }
            // Only the buffer is shown; m_ImgTemp itself is never drawn on.
            picWork.Image = zoomTmpImage;
        }
        #endregion
    }
}
