/*
 * Runs a full-screen camera and voice-memo screen. It shows a native camera preview inside
 * pictureBox1, saves shots as JPEG files, lets the user page through, retake or delete stored
 * photos, and records, plays and deletes WAV files. A combo box switches the shared Back, Next,
 * Start, Last, Delete and Refresh controls between the photo list and the audio list, and each
 * list keeps its own index. m_IsStop records whether the native camera is closed and a stored
 * picture is on screen: every path that shows a stored picture first stops and closes the camera,
 * and every path back to live view calls InitializeCamera before StartPreview. GPS position and
 * time events keep the latest fix and clock, which are written into new photos as EXIF tags or
 * painted onto them, depending on the current culture.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GpsCommon;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using QUADATIA;
using QUADATIA.Win32;
using ExifLibrary;
using System.IO;
using System.Globalization;
using OpenNETCF.Drawing.Imaging;
using QSurvey.Properties;

namespace QSurvey
{
    public partial class FrmCamera : Form
    {
        /// <summary>
        /// 照片信息
        /// </summary>
        public string m_FilePath = string.Empty;
        /// <summary>
        /// Stays Empty until the first fix with a non-empty type arrives. SaveDateTimeAndCoordinate
        /// and PaintFileMark skip the coordinate work while it is Empty.
        /// </summary>
        private GpsPositionType m_PositionType = GpsPositionType.Empty;
        /// <summary>
        /// Full photo paths in display order. m_CurrentNum and m_MaxNum index into this list, and
        /// new shots are appended at the end.
        /// </summary>
        private List<string> m_Files = new List<string>();//图片文件
        /// <summary>
        /// Audio paths. m_CurrentAudioFileNum indexes into this list, and -1 means no entry is
        /// selected.
        /// </summary>
        private List<string> m_AudioFiles = new List<string>();//Wav声音文件
        private int m_CurrentAudioFileNum = -1;//当前声音文件编号
        private string m_WavRecordFileName = "";//Wav录音文件名
        /// <summary>
        /// Index in m_Files of the photo on screen. Back and Next clamp it to the range 0 to
        /// m_MaxNum - 1.
        /// </summary>
        private int m_CurrentNum;//当前文件编号
        /// <summary>
        /// False while the native preview is running, which is the state after the constructor and
        /// Load. True once StopPreview and CloseCamera have run and a stored picture is shown.
        /// </summary>
        private bool m_IsStop = false;
        /// <summary>
        /// Photo count used as the upper bound by Next and by the shot index. Start, Last and
        /// Delete reset it from m_Files.Count.
        /// </summary>
        private int m_MaxNum;
        private string m_WavRecordDirect = CGbParas.rootPrjPath + "Images";
        private string m_WavRecordFilePath = "";//录音文件路径
        /// <summary>
        /// Blh84.B and Blh84.L of the last non-empty fix. Their signs pick the hemisphere
        /// references written to the photo.
        /// </summary>
        private double m_B = 0;
        private double m_L = 0;
        private string m_WavePlayFilePath = "";//wav声音文件播放文件路径
        /// <summary>
        /// Set only by Refresh when it reopens the preview. A second Refresh press while the
        /// preview is still live then captures over the photo at m_CurrentNum. Shoot, Back, Next
        /// and Start clear it.
        /// </summary>
        private bool isAlter = false;

        /// <summary>
        /// Kept in step with m_AudioFiles by recording and deleting, and recounted by Next, Start,
        /// Last and Delete. Play and Refresh use it as the upper bound for m_CurrentAudioFileNum.
        /// </summary>
        private int m_AudioFileSum = 0;//声音文件总数

        private CWaveRecord m_WavRecord = null;
        private int m_WavRecordStatus = 0;// 0表示未录音 1表示录音 2表示暂停

        /// <summary>
        /// Toggled by btnPlay_Click. Deleting audio is refused while it is true.
        /// </summary>
        private bool m_IsPlaying = false;

        /// <summary>
        /// Status text of the mode not currently shown. comboBox1_TextChanged swaps it with
        /// label_State.Text.
        /// </summary>
        private string _oldStatus = string.Empty;

        private int m_systemType;

        /// <summary>
        /// The bitmap currently assigned to pictureBox1, owned by this form. LoadImage disposes the
        /// previous one before replacing it, and the exit handler disposes the last one.
        /// </summary>
        private Bitmap _currentBitmap;

        /// <summary>
        /// Native camera lifecycle. This form always calls InitializeCamera before StartPreview,
        /// and StopPreview before CloseCamera. After a CloseCamera it calls InitializeCamera again
        /// before any StartPreview.
        /// </summary>
        [DllImport("QUADATIA.Camera.dll")]
        public static extern bool InitializeCamera(IntPtr hParentForm, int iPosition_X, int iPosition_Y,
                                           int iWidth, int iLength, int nSystemType, int nIndex);
        ///<summary>
        /// 启动摄像头
        /// </summary>
        [DllImport("QUADATIA.Camera.dll")]
        public static extern bool StartPreview();

        /// <summary>
        /// 停止摄像头
        /// </summary>
        [DllImport("QUADATIA.Camera.dll")]
        public static extern bool StopPreview();

        /// <summary>
        /// 获取图片
        /// </summary>
        [DllImport("QUADATIA.Camera.dll")]
        public static extern bool GetPicture(string strPath);

        /// <summary>
        /// 关闭摄像头
        /// </summary>
        [DllImport("QUADATIA.Camera.dll")]
        public static extern void CloseCamera();
        public FrmCamera()
        {
            InitializeComponent();
            if (CGbParas.m_QType == QType.Mivalia || CGbParas.m_QType == QType.SR100
               || CGbParas.m_QType == QType.KSMax || CGbParas.m_QType == QType.K980 || CGbParas.m_QType == QType.iBaby
               || CGbParas.m_QType == QType.NT101 || CGbParas.m_QType == QType.AlphaVQ || CGbParas.m_QType == QType.StarK
               || CGbParas.m_QType == QType.Singal)
            {
                m_systemType = 1;
            }
            else
            {
                m_systemType = 0;
            }

            // Picks the first combo item as the starting mode. The shared controls later decide
            // between photos and audio by comparing comboBox1.Text with the FileType resource
            // strings.
            comboBox1.Text = comboBox1.Items[0].ToString();
            // When getCurent is false, both lists are filled from the project's Images and Audio
            // folders, and each folder is created if missing. Otherwise both lists start empty
            // here.
            if (!CGbParas.getCurent)
            {
                string filePath = CGbParas.rootPrjPath + "Images";
                if (!System.IO.Directory.Exists(filePath))
                    System.IO.Directory.CreateDirectory(filePath);
                // The first count covers every file in the folder. It is replaced with the photo
                // count once the .jpg and .jpeg filter has run.
                string[] fileNames = System.IO.Directory.GetFiles(filePath);
                m_MaxNum = fileNames.Length;

                for (int i = 0; i < m_MaxNum; i++)
                {
                    // The extension test ignores case, so "A.JPG" and "b.jpeg" are both kept,
                    // while "c.png" is skipped.
                    if (Path.GetExtension(fileNames[i]).ToLower() == ".jpg" ||
                        Path.GetExtension(fileNames[i]).ToLower() == ".jpeg")
                    {
                        m_Files.Add(fileNames[i]);
                    }
                }
                m_MaxNum = m_Files.Count;
                string audioPath = CGbParas.rootPrjPath + "Audio";
                if (!System.IO.Directory.Exists(audioPath))
                    System.IO.Directory.CreateDirectory(audioPath);
                // The audio folder is not filtered, so every file in it becomes an audio entry.
                string[] audioFileNames = System.IO.Directory.GetFiles(audioPath);
                m_AudioFileSum = audioFileNames.Length;
                for (int i = 0; i < m_AudioFileSum; i++)
                {
                    m_AudioFiles.Add(audioFileNames[i]);
                }
            }

            // The handlers are removed in button_Exit_Click; closing the form any other way leaves
            // the subscriptions in place.
            GpsOperate.Instance.ReceivePosition += new GpsOperate.ReceivePositionEventHandler(Instance_ReceivePosition);
            GpsOperate.Instance.ReceiveTime += new GpsOperate.ReceiveTimeEventHandler(Instance_ReceiveTime);

            // Escape runs the same handler as the exit button, so the camera is closed and the GPS
            // handlers are removed on that path too.
            CHotKey hotKey = new CHotKey(this, true);
            hotKey.HotKeyMap.Add(Keys.Escape, new EventHandler(button_Exit_Click));
            button_Shoot.Focus();
            // Places the preview at 0,0 inside pictureBox1, sized to the box. The preview itself
            // starts only in FrmCamera_Load.
            InitializeCamera(pictureBox1.Handle, 0, 0, pictureBox1.Size.Width, pictureBox1.Size.Height, 1, 0);
        }

        private void FrmCamera_Load(object sender, EventArgs e)
        {
            // Starts the live view created by the constructor's InitializeCamera, leaving m_IsStop
            // false.
            StartPreview();
        }

        /// <summary>
        /// 过滤文件，读取照片和声音文件
        /// </summary>
        /// <param name="strFileName"></param>
        public void Analysis_FilePath(string strFileName)
        {
            // Only the photo list is cleared here. Audio paths are appended to whatever
            // m_AudioFiles already holds.
            m_Files.Clear();
            // The input has the shape produced by FilePath: full paths separated by ';'. Paths
            // that do not exist on disk are skipped.
            string[] fileNames = strFileName.Split(';');
            // m_MaxNum follows the number of photos kept. The navigation handlers rely on it,
            // and Start and Last recount it.
            m_MaxNum = 0;
            for (int i = 0; i < fileNames.Length; i++)
            {
                if (File.Exists(fileNames[i]))
                {
                    // Looks at the last four characters, so the match is exact and case-sensitive.
                    // "x.jpg" counts as a photo, while "x.JPG" and "x.jpeg" do not.
                    string sTemp = fileNames[i].Substring(fileNames[i].Length - 4);
                    if (sTemp == ".jpg")
                    {
                        m_Files.Add(fileNames[i]);
                        m_MaxNum = m_Files.Count;
                    }
                    else if (sTemp == ".wav")
                    {
                        m_AudioFiles.Add(fileNames[i]);
                    }
                    else
                    {
                        // Any existing file with another ending ends the scan. For
                        // "a.jpg;b.wav;c.txt;d.jpg", a is kept as a photo, b as audio, and d is
                        // never read.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 组合照片和声音文件名成一个字符串
        /// </summary>
        /// <returns></returns>
        public string FilePath()
        {
            // Joins every photo path and then every audio path with ';'. For photos [p1,p2] and
            // audio [a1] the result is "p1;p2;a1"; with no photos and audio [a1,a2] it is "a1;a2";
            // with both lists empty it is "".
            string strTemp = string.Empty;
            string[] fileNames = m_Files.ToArray();
            int count = fileNames.Length;
            if (count <= 0)
                strTemp = "";
            else
            {
                for (int i = 0; i < count; i++)
                {
                    if (i == 0)
                    {
                        strTemp += fileNames[i];
                    }
                    else
                    {
                        strTemp = strTemp + ";" + fileNames[i];
                    }
                }
            }
            string[] audioFileNames = m_AudioFiles.ToArray();
            count = audioFileNames.Length;
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    if (i == 0)
                    {
                        // With no photos, the first audio path must not start with a separator, so
                        // it is appended without one.
                        if (strTemp == "")
                            strTemp += audioFileNames[i];
                        else
                            strTemp = strTemp + ";" + audioFileNames[i];
                    }
                    else
                    {
                        strTemp = strTemp + ";" + audioFileNames[i];
                    }
                }
            }
            return strTemp;
        }

        private void Instance_ReceivePosition(QUADATIA.CommunicationLibrary.GpsPoint m)
        {
            // Fixes with an Empty type are ignored, so the last usable coordinates and type are
            // kept until a better fix arrives.
            if (m.PositionType != GpsPositionType.Empty)
            {
                m_PositionType = m.PositionType;
                m_B = m.Blh84.B;
                m_L = m.Blh84.L;
            }
        }

        private void Instance_ReceiveTime(DateTime m)
        {
            // Stores the received time, converted to local time, in the shared LocalDateTime.
            // GetDateTime prefers this value over the device clock.
            CGbParas.LocalDateTime = m.ToLocalTime();
        }

        private void button_Exit_Click(object sender, EventArgs e)
        {
            // StopPreview is only called while the preview is live. CloseCamera runs in either
            // state.
            if (!m_IsStop)
                StopPreview();
            CloseCamera();

            CGbParas.DisposeImage(_currentBitmap);
            // Unsubscribing here stops the GPS service from calling back into this form once it is
            // closed.
            GpsOperate.Instance.ReceivePosition -= Instance_ReceivePosition;
            GpsOperate.Instance.ReceiveTime -= Instance_ReceiveTime;
            Close();
        }

        private void button_Shoot_Click(object sender, EventArgs e)
        {
            // A press in live view takes a photo. A press while a stored photo is shown only
            // reopens the preview, and the next press then shoots.
            if (!m_IsStop)
            {
                int i = 1;
                string m_FileDiretory = string.Empty;
                
                // With a work path set and FrmDiffWork.m_bHaveFile true, photos go to an Images
                // folder under the work path named after m_Number. Otherwise they go to the
                // project Images folder.
                if (CGbParas.m_workPath != string.Empty && FrmDiffWork.m_bHaveFile)
                {
                    // m_Number loses its trailing NUL characters and its first character before it
                    // is used as a folder name. The same trimming is applied to the file name
                    // below.
                    m_FileDiretory = CGbParas.m_workPath + "\\" + CGbParas.m_Number.TrimEnd('\u0000').Remove(0, 1) + @"\Images\";
                }
                else
                {
                    m_FileDiretory = CGbParas.rootPrjPath + @"Images\";
                }

                //如果指定目录不存在,那么新建该目录
                if (!System.IO.Directory.Exists(m_FileDiretory))
                {
                    System.IO.Directory.CreateDirectory(m_FileDiretory);
                }

                // Name pattern is "IMG" + trimmed number + "_MMddHHmmss" + ".jpg", taken from
                // GetDateTime, so two shots in the same second collide.
                string FileName = "IMG" + CGbParas.m_Number.TrimEnd('\u0000').Remove(0, 1) + GetDateTime().ToString("_MMddHHmmss") + ".jpg";
                m_FilePath = m_FileDiretory + "\\" + FileName;
                while (System.IO.File.Exists(m_FilePath))
                {
                    i++;
                    // On a clash the counter starts at 2 and is appended after the whole name, so
                    // the second try ends in ".jpg002.jpg", then ".jpg003.jpg", until a free path
                    // is found.
                    m_FilePath = m_FileDiretory + "\\" + FileName + i.ToString("000") + ".jpg";
                }
                // The picture is drawn and saved by the imaging library, which takes the platform's own
                // separators.
                m_FilePath = m_FilePath.Replace('\\', Path.DirectorySeparatorChar);
                try
                {
                    // GetPicture writes the captured frame to this path. Only a true result adds
                    // the file to the list.
                    if (GetPicture(m_FilePath))
                    {
                        label_State.Text = Resources.Photo_Succes + FileName;
                        m_Files.Add(m_FilePath);
                        // The new photo's index equals the old count. With 3 photos, the shot gets
                        // index 3 and m_MaxNum becomes 4.
                        m_CurrentNum = m_MaxNum;
                        m_MaxNum++;
                        StopPreview(); //识别照片的时候 停止摄像头
                        CloseCamera();//关闭摄像头
                        m_IsStop = true;

                        // The camera is already closed here, so the EXIF or watermark step
                        // rewrites the saved JPEG before LoadImage reads it back for display.
                        SaveDateTimeAndCoordinate(m_FilePath);
                        LoadImage(m_FilePath, pictureBox1);
                    }
                    else
                    {
                        // A failed capture returns before isAlter is cleared, and the preview
                        // keeps running.
                        MessageBox.Show(Resources.Photo_Fail);
                        return;
                    }
                }
                catch
                {
                }
            }
            else//重新预览
            {
                // Reopening the native camera blocks the UI thread, so the wait cursor is shown
                // until InitializeCamera returns.
                Cursor.Current = Cursors.WaitCursor;
                InitializeCamera(pictureBox1.Handle, 0, 0, pictureBox1.Size.Width, pictureBox1.Size.Height, 1, 0);
                Cursor.Current = Cursors.Default;
                StartPreview();
                m_IsStop = false;
            }
            isAlter = false;
        }

        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            // Draws a 3-pixel frame on every repaint. Width - 3 and Height - 3 keep the right and
            // bottom strokes inside the box.
            e.Graphics.DrawRectangle(new Pen(Color.RoyalBlue, 3), new Rectangle(0, 0, pictureBox1.Width - 3, pictureBox1.Height - 3));
        }

        private void pictureBox_Back_Click(object sender, EventArgs e)
        {
            // Photo mode moves m_CurrentNum one step back. Sound mode moves m_CurrentAudioFileNum
            // instead and only updates the label, with nothing played.
            if (comboBox1.Text == Resources.FileType_Picture)
            {
                m_CurrentNum--;
                // Stepping back from index 0 stays at 0 and reports the first photo. With an empty
                // list it reports that there are no pictures and shows nothing.
                if (m_CurrentNum < 0)
                {
                    label_State.Text = Resources.Photo_First;
                    m_CurrentNum = 0;
                    if (m_Files.Count != 0)
                    {
                        if (!m_IsStop)
                        {
                            StopPreview();
                            CloseCamera();
                            m_IsStop = true;
                        }

                        LoadImage(m_Files[m_CurrentNum], pictureBox1);
                    }
                    else
                    {
                        label_State.Text = Resources.Pictures_Count_Null;
                    }
                }
                else
                {
                    try
                    {
                        // The live camera is stopped and closed before a stored photo is drawn
                        // into the same box, so that m_IsStop matches what is on screen.
                        if (!m_IsStop)
                        {
                            StopPreview();
                            CloseCamera();
                            m_IsStop = true;
                        }
                        LoadImage(m_Files[m_CurrentNum], pictureBox1);

                        label_State.Text = Resources.Photo_CurrentFile + Path.GetFileNameWithoutExtension(m_Files[m_CurrentNum]);
                    }
                    catch
                    {
                        label_State.Text = Resources.Photo_NoImage;
                    }
                }
                isAlter = false;
            }
            else
            {
                // The audio index is clamped at 0. From -1, meaning nothing selected, one press
                // selects the first file.
                if (m_AudioFiles.Count > 0)
                {
                    m_CurrentAudioFileNum--;
                    if (m_CurrentAudioFileNum < 0)
                    {
                        m_CurrentAudioFileNum = 0;
                        label_State.Text = ViewFileName(m_AudioFiles[m_CurrentAudioFileNum]);
                    }
                    else
                    {
                        label_State.Text = ViewFileName(m_AudioFiles[m_CurrentAudioFileNum]);
                    }
                }
                else
                {
                    m_CurrentAudioFileNum = -1;
                    label_State.Text = Resources.No_AudioFile;
                }
            }
        }

        private void pictureBox_Next_Click(object sender, EventArgs e)
        {
            if (comboBox1.Text == Resources.FileType_Picture)
            {
                m_CurrentNum++;
                // The bound is m_MaxNum, not m_Files.Count. With m_MaxNum 4 and index 3, Next
                // gives 4, which is clamped back to 3 and labelled as the last photo.
                if (m_CurrentNum >= m_MaxNum)
                {
                    label_State.Text = Resources.Photo_Last;
                    m_CurrentNum = m_MaxNum - 1;
                    if (m_Files.Count != 0)
                    {
                        if (!m_IsStop)
                        {
                            StopPreview();
                            CloseCamera();
                            m_IsStop = true;
                        }
                        LoadImage(m_Files[m_CurrentNum], pictureBox1);
                    }
                    else
                    {
                        label_State.Text = Resources.Pictures_Count_Null;
                    }
                }
                else
                {
                    try
                    {
                        if (!m_IsStop)
                        {
                            StopPreview();
                            CloseCamera();
                            m_IsStop = true;
                        }
                        LoadImage(m_Files[m_CurrentNum], pictureBox1);

                        label_State.Text = Resources.Photo_CurrentFile + Path.GetFileNameWithoutExtension(m_Files[m_CurrentNum]);
                    }
                    catch
                    {
                        label_State.Text = Resources.Photo_NoImage;
                    }
                }
                isAlter = false;
            }
            else
            {
                if (m_AudioFiles.Count > 0)
                {
                    // m_AudioFileSum is refreshed from the list before the clamp. With 3 files and
                    // index 2, Next stays at 2.
                    m_CurrentAudioFileNum++;
                    m_AudioFileSum = m_AudioFiles.Count;
                    if (m_CurrentAudioFileNum >= m_AudioFileSum)
                    {
                        m_CurrentAudioFileNum = m_AudioFileSum - 1;
                        label_State.Text = ViewFileName(m_AudioFiles[m_CurrentAudioFileNum]);
                    }
                    else
                    {
                        label_State.Text = ViewFileName(m_AudioFiles[m_CurrentAudioFileNum]);
                    }
                }
                else
                {
                    m_CurrentAudioFileNum = -1;
                    label_State.Text = Resources.No_AudioFile;
                }
            }
        }

        private void pictureBox_Reflash_Click(object sender, EventArgs e)
        {
            try
            {
                // Photo mode works in three states. From a stored photo it reopens the preview and
                // arms isAlter. With isAlter armed in live view it captures over the current photo
                // file. In live view without isAlter it just stops and shows the current photo.
                if (comboBox1.Text == Resources.FileType_Picture)
                {
                    string imagFile;
                    if (m_IsStop)
                    {
                        InitializeCamera(pictureBox1.Handle, 0, 0, pictureBox1.Size.Width, pictureBox1.Size.Height, 1, 0);
                        StartPreview();
                        m_IsStop = false;
                        isAlter = true;
                    }
                    else if (isAlter)
                    {
                        // Reuses the existing path, so the retaken frame replaces the old file,
                        // keeps its list position, and has its tags or watermark written again.
                        imagFile = m_Files[m_CurrentNum];
                        GetPicture(imagFile);
                        StopPreview();
                        CloseCamera();
                        m_IsStop = true;
                        isAlter = false;

                        SaveDateTimeAndCoordinate(imagFile);
                        LoadImage(imagFile, pictureBox1);
                        MessageBox.Show(Resources.Alter_Picture_Ok);
                    }
                    else
                    {
                        StopPreview();
                        CloseCamera();
                        m_IsStop = true;
                        LoadImage(m_Files[m_CurrentNum], pictureBox1);
                    }
                }
                else
                {
                    // Sound mode re-records the selected entry. The old file is deleted, and a new
                    // recording starts under the same path, with ".wav" appended when the path has
                    // none.
                    if (m_CurrentAudioFileNum >= 0 && m_CurrentAudioFileNum < m_AudioFileSum)//存在声音文件
                    {
                        if (File.Exists(m_AudioFiles[m_CurrentAudioFileNum]))
                        {
                            File.Delete(m_AudioFiles[m_CurrentAudioFileNum]);
                        }
                        m_WavRecord = new CWaveRecord();
                        if (m_AudioFiles[m_CurrentAudioFileNum].IndexOf(".wav") < 0)
                        {
                            m_AudioFiles[m_CurrentAudioFileNum] += ".wav";
                        }
                        m_WavRecord.IntiWavRecord(m_AudioFiles[m_CurrentAudioFileNum]);
                        // Recording started here is stopped through btnRecord_Click, because
                        // m_WavRecordStatus is set to 1 just as in a normal recording.
                        m_WavRecord.Start();
                        label_State.Text = Resources.MusicStatus_Recording;
                        btnRecord.Text = Resources.MusicRecord_Stop;
                        m_WavRecordStatus = 1;
                    }
                }
            }
            catch
            {
            }
        }

        private void pictureBox_Start_Click(object sender, EventArgs e)
        {
            if (comboBox1.Text == Resources.FileType_Picture)
            {
                try
                {
                    // Recounts m_MaxNum from the list before jumping, so Next and Back work on the
                    // true count afterwards.
                    m_MaxNum = m_Files.Count;
                    if (m_MaxNum > 0)
                    {
                        m_CurrentNum = 0;
                        label_State.Text = Resources.Photo_First;
                        if (!m_IsStop)
                        {
                            StopPreview();
                            CloseCamera();
                            m_IsStop = true;
                        }
                        LoadImage(m_Files[m_CurrentNum], pictureBox1);
                    }
                    else
                    {
                        label_State.Text = Resources.Pictures_Count_Null;
                    }
                    isAlter = false;
                }
                catch
                {
                    label_State.Text = Resources.Photo_NoImage;
                }
            }
            else
            {
                // Selects the first audio entry, or -1 with a "no audio" message when the list is
                // empty.
                m_AudioFileSum = m_AudioFiles.Count;
                if (m_AudioFileSum > 0)
                {
                    m_CurrentAudioFileNum = 0;
                    label_State.Text = ViewFileName(m_AudioFiles[m_CurrentAudioFileNum]);
                }
                else
                {
                    m_CurrentAudioFileNum = -1;
                    label_State.Text = Resources.No_AudioFile;
                }
            }
        }

        private void pictureBox_Last_Click(object sender, EventArgs e)
        {
            if (comboBox1.Text == Resources.FileType_Picture)
            {
                try
                {
                    m_MaxNum = m_Files.Count;
                    if (m_MaxNum > 0)
                    {
                        // Jumps to the highest index. Unlike Start, this path leaves isAlter
                        // unchanged.
                        m_CurrentNum = m_MaxNum - 1;
                        label_State.Text = Resources.Photo_Last;
                        if (!m_IsStop)
                        {
                            StopPreview();
                            CloseCamera();
                            m_IsStop = true;
                        }
                        LoadImage(m_Files[m_CurrentNum], pictureBox1);
                    }
                    else
                    {
                        label_State.Text = Resources.Pictures_Count_Null;
                    }
                }
                catch
                {
                    label_State.Text = Resources.Photo_NoImage;
                }
            }
            else
            {
                m_AudioFileSum = m_AudioFiles.Count;
                if (m_AudioFileSum > 0)
                {
                    // Selects the last audio entry, for example index 4 of 5 files.
                    m_CurrentAudioFileNum = m_AudioFileSum - 1;
                    label_State.Text = ViewFileName(m_AudioFiles[m_CurrentAudioFileNum]);
                }
                else
                {
                    m_CurrentAudioFileNum = -1;
                    label_State.Text = Resources.No_AudioFile;
                }
            }
        }

        private void pictureBox_Delete_Click(object sender, EventArgs e)
        {
            if (comboBox1.Text == Resources.FileType_Picture)
            {
                try
                {
                    // Photos can only be deleted while a stored photo is shown. In live view the
                    // press does nothing. The confirmation defaults to Cancel.
                    if (m_IsStop)
                    {
                        DialogResult dr = MessageBox.Show(Resources.Picture_Delete, Resources.Picture_Delete_Cap,
                             MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                        if (dr == DialogResult.OK)
                        {
                            // For index > 0 the view steps back one. With [a,b,c] and c shown, c
                            // is removed and deleted from disk, and b at index 1 is displayed.
                            if (m_CurrentNum > 0)
                            {
                                string filename = m_Files[m_CurrentNum];

                                m_Files.Remove(filename);
                                System.IO.File.Delete(filename);
                                m_MaxNum = m_Files.Count;
                                m_CurrentNum--;

                                LoadImage(m_Files[m_CurrentNum], pictureBox1);

                                label_State.Text = Resources.Photo_CurrentFile +
                                           Path.GetFileNameWithoutExtension(m_Files[m_CurrentNum]);
                            }
                            else
                            {
                                // At index 0 the first photo is removed. With [a,b] the view stays
                                // at index 0 showing b; with [a] alone the list empties and the
                                // live preview is reopened.
                                string filename = m_Files[0];
                                m_Files.Remove(filename);
                                System.IO.File.Delete(filename);

                                m_MaxNum = m_Files.Count;

                                if (m_MaxNum < 1)
                                {
                                    InitializeCamera(pictureBox1.Handle, 0, 0, pictureBox1.Size.Width, pictureBox1.Size.Height, 1, 0);
                                    StartPreview();
                                    m_IsStop = false;
                                    label_State.Text = string.Empty;
                                }
                                else
                                {
                                    m_CurrentNum = 0;
                                    LoadImage(m_Files[0], pictureBox1);

                                    label_State.Text = Resources.Photo_CurrentFile +
                                          Path.GetFileNameWithoutExtension(m_Files[0]);
                                }
                            }
                        }
                    }
                }
                catch (Exception ef)
                {
                    // Failures, such as a file locked by another process, are only written to the
                    // console. The list may already have lost the entry by then.
                    Console.WriteLine(ef.Message);
                }
            }
            else
            {
                // Audio deletion is refused while playing or recording. When recording or paused,
                // the press only shows the recording status.
                if (!m_IsPlaying && m_WavRecordStatus == 0)
                {
                    m_AudioFileSum = m_AudioFiles.Count;
                    if (m_AudioFileSum > 0)
                    {
                        // The camera is closed while the confirmation box is up. It is reopened
                        // below whether or not the user confirms, so the form ends up in live
                        // view.
                        if (!m_IsStop)
                        {
                            StopPreview();
                            CloseCamera();
                            m_IsStop = true;
                        }
                        DialogResult dr = MessageBox.Show(Resources.AudioFile_Delete, Resources.AudioFile_Delete_Cap,
                                MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                        if (dr == DialogResult.OK)
                        {
                            // One file left: the list empties and the index becomes -1. With
                            // several files, index > 0 steps back one, and index 0 or -1 removes
                            // the first file and selects the new first entry.
                            if (m_AudioFileSum == 1)
                            {
                                string filename = m_AudioFiles[0];
                                m_AudioFiles.Remove(filename);
                                File.Delete(filename);
                                m_CurrentAudioFileNum = -1;
                                m_AudioFileSum--;
                                label_State.Text = Resources.No_AudioFile;
                            }
                            else if (m_CurrentAudioFileNum > 0)
                            {
                                string filename = m_AudioFiles[m_CurrentAudioFileNum];

                                m_AudioFiles.Remove(filename);
                                File.Delete(filename);
                                m_CurrentAudioFileNum--;
                                m_AudioFileSum--;
                                label_State.Text = ViewFileName(m_AudioFiles[m_CurrentAudioFileNum]);
                            }
                            else
                            {
                                string filename = m_AudioFiles[0];
                                m_AudioFiles.Remove(filename);
                                File.Delete(filename);

                                m_CurrentAudioFileNum = 0;
                                m_AudioFileSum--;
                                label_State.Text = ViewFileName(m_AudioFiles[m_CurrentAudioFileNum]);
                            }
                        }
                        if (m_IsStop)
                        {
                            // m_IsStop is always true at this point, so live view is restored
                            // after any audio deletion, even when a stored photo was on screen
                            // before.
                            InitializeCamera(pictureBox1.Handle, 0, 0, pictureBox1.Size.Width, pictureBox1.Size.Height, 1, 0);
                            StartPreview();
                            m_IsStop = false;
                        }
                    }
                    else
                    {
                        m_CurrentAudioFileNum = -1;
                        label_State.Text = Resources.No_AudioFile;
                    }
                }
                else
                {
                    if (m_WavRecordStatus != 0)
                    {
                        label_State.Text = Resources.MusicStatus_Recording;
                    }
                }
            }
        }

        private void btnPlay_Click(object sender, EventArgs e)
        {
            // Playing is only allowed while no recording is running or paused. The same button
            // toggles between play and stop according to m_IsPlaying.
            if (m_WavRecordStatus == 0)
            {
                try
                {
                    if (!m_IsPlaying)
                    {
                        // An index of -1 or one beyond m_AudioFileSum makes the press do nothing.
                        // For example, nothing selected after entering sound mode with an empty
                        // list.
                        if (m_CurrentAudioFileNum >= 0 && m_CurrentAudioFileNum < m_AudioFileSum)
                        {
                            MySoundPlayer.Play(m_AudioFiles[m_CurrentAudioFileNum]);
                            m_IsPlaying = true;
                            btnPlay.Text = Resources.Music_Stop;
                        }
                    }
                    else
                    {
                        MySoundPlayer.Stop();
                        m_IsPlaying = false;
                        btnPlay.Text = Resources.Music_Play;
                    }
                }
                catch
                {
                    label_State.Text = Resources.MusicPlay_Fault;
                }
            }
            else
            {
                label_State.Text = Resources.MusicStatus_Recording;  //开始录音后不允许播放音频文件
            }
        }

        private void btnRecord_Click(object sender, EventArgs e)
        {
            // State 0 starts a new recording and state 1 stops it. In state 2 (paused) the press
            // does nothing, so Continue has to be pressed first.
            if (m_WavRecordStatus == 0)
            {
                m_WavRecord = new CWaveRecord();
                int i = 1;
                string m_FilePath = "";
                // Name pattern is "AUD" + trimmed m_Number + "_MMddHHmmss". The folder follows the
                // same work-path rule as photos, with Audio in place of Images.
                string FileName = "AUD" + CGbParas.m_Number.TrimEnd('\u0000').Remove(0, 1) + GetDateTime().ToString("_MMddHHmmss");

                string m_FileDiretory = string.Empty;
                if (CGbParas.m_workPath != string.Empty && FrmDiffWork.m_bHaveFile)
                {
                    m_FileDiretory = CGbParas.m_workPath + "\\" + CGbParas.m_Number.TrimEnd('\u0000').Remove(0, 1) + @"\Audio\";
                }
                else
                {
                    m_FileDiretory = CGbParas.rootPrjPath + @"Audio\";
                }

                //如果指定目录不存在,那么新建该目录
                if (!System.IO.Directory.Exists(m_FileDiretory))
                {
                    System.IO.Directory.CreateDirectory(m_FileDiretory);
                }
                m_FilePath = m_FileDiretory + "\\" + FileName + ".wav";
                while (System.IO.File.Exists(m_FilePath))
                {
                    i++;
                    // Unlike the photo name, the counter goes before the extension. The second try
                    // is "..._MMddHHmmss002.wav".
                    m_FilePath = m_FileDiretory + "\\" + FileName + i.ToString("000") + ".wav";
                }
                // The new path is appended and selected before recording starts, so the list
                // already contains the file while it is being written.
                m_AudioFiles.Add(m_FilePath);
                m_AudioFileSum++;
                m_CurrentAudioFileNum = m_AudioFileSum - 1;

                m_WavRecord.IntiWavRecord(m_AudioFiles[m_CurrentAudioFileNum]);
                m_WavRecord.Start();
                label_State.Text = Resources.MusicStatus_Recording;
                btnRecord.Text = Resources.MusicRecord_Stop;
                m_WavRecordStatus = 1;
            }
            else if (m_WavRecordStatus == 1)
            {
                // A false result keeps the state at 1 and only shows a message, so the user can
                // press again to retry the stop.
                bool bTemp = m_WavRecord.Stop();//true表示停止录音成功
                if (!bTemp)
                {
                    MessageBox.Show(Resources.Camera_Recording, Resources.Base_Tip);
                }
                else
                {
                    m_WavRecordStatus = 0;
                    m_WavRecordFileName = "";
                    btnRecord.Text = Resources.MusicRecord_Start;
                    label_State.Text = ViewFileName(m_AudioFiles[m_CurrentAudioFileNum]);
                }
            }
        }

        private void btnPause_Click(object sender, EventArgs e)
        {
            try
            {
                // Toggles between recording (1) and paused (2). In state 0 the press does nothing.
                if (m_WavRecordStatus == 1)
                {
                    m_WavRecord.Pause();
                    m_WavRecordStatus = 2;
                    label_State.Text = Resources.MusicStatus_Pause;
                    btnPause.Text = Resources.MusicRecord_Continue;
                }
                else if (m_WavRecordStatus == 2)
                {
                    m_WavRecord.Continue();
                    m_WavRecordStatus = 1;
                    label_State.Text = Resources.MusicStatus_Recording;
                    btnPause.Text = Resources.MusicRecord_Pause;
                }
            }
            catch (Exception)
            {
                // A failure leaves m_WavRecordStatus and the button text as they were and only
                // reports it.
                label_State.Text = Resources.MusicStatus_Unsuccess;
            }
        }

        private void comboBox1_TextChanged(object sender, EventArgs e)
        {
            // Swaps the status text with _oldStatus so each mode keeps its own last message. With
            // "X" shown in photo mode, switching to sound shows the earlier sound message, and
            // switching back restores "X".
            string tempstr = label_State.Text;
            label_State.Text = _oldStatus;
            _oldStatus = tempstr;
            if (comboBox1.Text == Resources.FileType_Picture)
            {
                // Photo mode hides the audio buttons, shows the shoot button and widens the label
                // to 240 pixels.
                btnPlay.Visible = btnRecord.Visible = btnPause.Visible = false;
                button_Shoot.Visible = true;
                label_State.Width = 240;
            }
            else if (comboBox1.Text == Resources.FileType_Sound)
            {
                btnPlay.Visible = btnRecord.Visible = btnPause.Visible = true;
                button_Shoot.Visible = false;
                label_State.Width = 175;
                // Sound mode selects the first audio entry and shows its name, which replaces the
                // status text restored just above.
                if (m_AudioFiles.Count > 0)
                {
                    m_CurrentAudioFileNum = 0;
                    label_State.Text = ViewFileName(m_AudioFiles[m_CurrentAudioFileNum]);
                }
            }
        }

        /// <summary>
        /// Returns the part after the last backslash. "\Storage\Audio\AUD1.wav" loses its leading
        /// '\', is split, and gives "AUD1.wav"; a name with no backslash after position 0 is
        /// returned as it is; null or "" gives "".
        /// </summary>
        private string ViewFileName(string strPreFileName)
        {
            if (strPreFileName == null || strPreFileName == "")
                return "";
            if (strPreFileName.Substring(0, 1) == @"\")
            {
                strPreFileName = strPreFileName.Remove(0, 1);
            }
            if (strPreFileName.IndexOf(@"\") > 0)
            {
                string[] strArray = strPreFileName.Split('\\');
                if (strArray != null && strArray.Length > 0)
                    return strArray[strArray.Length - 1];
                else
                    return string.Empty;
            }
            return strPreFileName;
        }

        #region 多功能

        /// <summary>
        /// 给拍照的照片添加时间信息
        /// </summary>
        /// <param name="file"></param>
        private void SaveDateTimeAndCoordinate(string file)
        {
            // Nothing is written until a usable fix has arrived. The recorded time and coordinates
            // come from that latest fix and GetDateTime.
            if (m_PositionType != GpsPositionType.Empty)
            {
                DateTime dt = GetDateTime();
                // Positive values pick North and East. Zero and negative values pick South and
                // West. Only absolute values are passed on, so the EXIF fractions below are never
                // negative.
                GPSLatitudeRef latituderef = (m_B > 0) ? GPSLatitudeRef.North : GPSLatitudeRef.South;
                GPSLongitudeRef longituderef = (m_L > 0) ? GPSLongitudeRef.East : GPSLongitudeRef.West;

                // Cultures other than en-US get EXIF tags, and LoadImage then draws them over the
                // preview. en-US gets the text painted into the pixels by PaintFileMark.
                if (System.Globalization.CultureInfo.CurrentCulture.CompareInfo.Name != "en-US")
                {
                    SetLatituLongitudeAndGPSTime(file, latituderef, Math.Abs(m_B), longituderef, Math.Abs(m_L), dt);
                }
                else
                {
                    PaintFileMark(file);
                }
            }
        }

        private Bitmap DrawGPSInfo(string filename, PictureBox pictureBox)
        {
            ImageFile imgFile = null;
            Font drawFont = null;
            SolidBrush drawBrush = null;
            Graphics g = null;
            Bitmap oldBitmap = null;
            Bitmap newBitmap = null;
            try
            {
                imgFile = ImageFile.FromFile(filename);
                // Reads the date, the references and the coordinates back from the tags that
                // SetLatituLongitudeAndGPSTime wrote. If any step here throws, the catch returns
                // the plain scaled picture.
                string date = imgFile.Properties[ExifTag.EXIFDateTimeOriginal].Value.ToString();
                string latituderef = imgFile.Properties[ExifTag.GPSLatitudeRef].Value.ToString();
                string latitude = imgFile.Properties[ExifTag.GPSLatitude].ToString();

                string longituderef = imgFile.Properties[ExifTag.GPSLongitudeRef].Value.ToString();
                string longitude = imgFile.Properties[ExifTag.GPSLongitude].ToString();

                // The coordinate strings are split on '.', '\'' and '°', and pieces 0, 2 and 4 are
                // used. A string with fewer than five pieces throws and falls back to the plain
                // picture.
                string[] la = latitude.Split('.', '\'', '°');
                string[] lon = longitude.Split('.', '\'', '°');
                string strLatitude = latituderef.Substring(0, 1).ToUpper() + "\t" + la[0] + "\t" + la[2] + "‵" + la[4] + "″";
                string strLongitude = longituderef.Substring(0, 1).ToUpper() + "\t" + lon[0] + "\t" + lon[2] + "‵" + lon[4] + "″";

                // Saves the EXIF data back to the same file before the file is opened as a bitmap
                // below.
                imgFile.Save(filename);
                drawFont = new Font(FontFamily.GenericMonospace, 10, FontStyle.Regular);
                drawBrush = new SolidBrush(Color.Red);
                // The whole photo is scaled to the box size. The date and the two coordinates are
                // then drawn in red 10-point monospace at y = 10, 30 and 50.
                newBitmap = new Bitmap(pictureBox.Width, pictureBox.Height);
                g = Graphics.FromImage(newBitmap);
                oldBitmap = new Bitmap(filename);
                Rectangle srcDestRect = new Rectangle(0, 0, pictureBox.Width, pictureBox.Height);
                Rectangle srcRect = new Rectangle(0, 0, oldBitmap.Width, oldBitmap.Height);
                g.DrawImage(oldBitmap, srcDestRect, srcRect, GraphicsUnit.Pixel);
                g.DrawString(date, drawFont, drawBrush, 10, 10);
                g.DrawString(strLatitude, drawFont, drawBrush, 10, 30);
                g.DrawString(strLongitude, drawFont, drawBrush, 10, 50);
                // The returned bitmap is not disposed here. The caller owns it: LoadImage keeps it
                // in _currentBitmap and disposes it on the next load or on exit.
                return newBitmap;
            }
            catch
            {
                newBitmap = new Bitmap(pictureBox.Width, pictureBox.Height);
                g = Graphics.FromImage(newBitmap);
                oldBitmap = new Bitmap(filename);
                Rectangle srcDestRect = new Rectangle(0, 0, pictureBox.Width, pictureBox.Height);
                Rectangle srcRect = new Rectangle(0, 0, oldBitmap.Width, oldBitmap.Height);
                g.DrawImage(oldBitmap, srcDestRect, srcRect, GraphicsUnit.Pixel);
                return newBitmap;
            }
            finally
            {
                if (g != null)
                    g.Dispose();
                if (oldBitmap != null)
                    oldBitmap.Dispose();
                if (drawBrush != null)
                    drawBrush.Dispose();
                if (drawFont != null)
                    drawFont.Dispose();
            }
        }

        /// <summary>
        /// 给照片添加经纬度和GPS时间
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="latituderef"></param>
        /// <param name="latitude"></param>
        /// <param name="longituderef"></param>
        /// <param name="longitude"></param>
        /// <param name="time"></param>
        private void SetLatituLongitudeAndGPSTime(string filename, GPSLatitudeRef latituderef, double latitude,
            GPSLongitudeRef longituderef, double longitude, DateTime time)
        {
            ImageFile imgFile = ImageFile.FromFile(filename);

            // Both values are assigned through Radian. The d, m and s members are each rounded to
            // two decimals and stored as a fraction over 100, so 30.25 becomes 3025/100.
            CDms dms = new CDms();
            dms.Radian = latitude;
            CDms dms1 = new CDms();
            dms1.Radian = longitude;
            uint lat0 = (uint)(Math.Round(dms.d,2) * 100);
            uint lat1 = (uint)(Math.Round(dms.m,2) * 100);
            uint lat2 = (uint)(Math.Round(dms.s,2) * 100);
            uint lon0 = (uint)(Math.Round(dms1.d,2) * 100);
            uint lon1 = (uint)(Math.Round(dms1.m,2) * 100);
            uint lon2 = (uint)(Math.Round(dms1.s,2) * 100);

            ExifEnumProperty<GPSLatitudeRef> eepLat = new ExifEnumProperty<GPSLatitudeRef>(ExifTag.GPSLatitudeRef, latituderef);
            GPSLatitudeLongitude GPSLatitude = new GPSLatitudeLongitude(ExifTag.GPSLatitude, new ExifLibrary.MathEx.UFraction32[] { new ExifLibrary.MathEx.UFraction32(lat0, 100), new ExifLibrary.MathEx.UFraction32(lat1, 100), new ExifLibrary.MathEx.UFraction32(lat2, 100) });
            ExifEnumProperty<GPSLongitudeRef> eepLog = new ExifEnumProperty<GPSLongitudeRef>(ExifTag.GPSLongitudeRef, longituderef);
            GPSLatitudeLongitude GPSLongitude = new GPSLatitudeLongitude(ExifTag.GPSLongitude, new ExifLibrary.MathEx.UFraction32[] { new ExifLibrary.MathEx.UFraction32(lon0, 100), new ExifLibrary.MathEx.UFraction32(lon1, 100), new ExifLibrary.MathEx.UFraction32(lon2, 100) });
            // The time is written with the "HH" pattern, which is the 24-hour clock.
            ExifAscii GPSTime = new ExifAscii(ExifTag.EXIFDateTimeOriginal, time.ToString("yyyy:MM:dd HH:mm:ss"));

            // Adds five properties: the EXIFDateTimeOriginal time, the two hemisphere references
            // and the two three-part coordinates. The file is then saved in place.
            imgFile.Properties.Add(GPSTime);
            imgFile.Properties.Add(eepLat);
            imgFile.Properties.Add(GPSLatitude);
            imgFile.Properties.Add(eepLog);
            imgFile.Properties.Add(GPSLongitude);
            imgFile.Save(filename);
        }

        /// <summary>
        /// 为拍照的图片重新添加水印
        /// </summary>
        /// <param name="strFilePath"></param>
        private void PaintFileMark(string strFilePath)
        {
            if (File.Exists(strFilePath))
            {
                // The original is renamed to TEMP.jpg in the same folder, deleting any older
                // TEMP.jpg first. The watermarked picture is then written under the original name.
                string strTempFilepath = Path.GetDirectoryName(strFilePath) + @"\TEMP.jpg";
                if (File.Exists(strTempFilepath))
                {
                    File.Delete(strTempFilepath);
                }
                File.Move(strFilePath, strTempFilepath);

                Font drawFont = new Font(FontFamily.GenericMonospace, 11, FontStyle.Regular);
                SolidBrush drawBrush = new SolidBrush(Color.Red);
                // Decodes with the imaging library instead of new Bitmap. The result is a separate
                // 24bpp bitmap, and the temp file's stream is closed before it returns.
                Image image = LoadImage(strTempFilepath);
                try
                {
                    if (image != null)
                    {
                        Graphics g = Graphics.FromImage(image);
                        // Coordinates are drawn at y = 25 and 40 only with a non-empty fix and
                        // both values non-zero. The CDms output format is chosen by
                        // CGbParas.sdata._blhtype.
                        if (m_PositionType != GpsPositionType.Empty && m_B != 0 && m_L != 0)
                        {
                            CDms dms_B = new CDms();
                            dms_B.Radian = m_B;
                            g.DrawString(dms_B.ToString(CGbParas.sdata._blhtype, true, true), drawFont, drawBrush, 10, 25);
                            CDms dms_L = new CDms();
                            dms_L.Radian = m_L;
                            g.DrawString(dms_L.ToString(CGbParas.sdata._blhtype, true, false), drawFont, drawBrush, 10, 40);
                        }
                        DateTime dt = GetDateTime();
                        // Every part is zero-padded and followed by a Chinese unit character,
                        // except the seconds. Hour 9 and minute 5 appear as "09时05分".
                        string strDateTime = dt.Year.ToString("0000") + "年" + dt.Month.ToString("00") + "月" + dt.Day.ToString("00") + "日" +
                                                dt.Hour.ToString("00") + "时" + dt.Minute.ToString("00") + "分" + dt.Second.ToString("00");
                        g.DrawString(strDateTime, drawFont, drawBrush, 10, 10);
                        // Writes the marked copy back under the original path as JPEG.
                        image.Save(strFilePath, System.Drawing.Imaging.ImageFormat.Jpeg);
                        g.Dispose();
                    }
                    else
                    {
                        // A picture that could not be decoded is restored by moving the temp file
                        // back under its old name, unchanged.
                        File.Move(strTempFilepath, strFilePath);
                    }
                }
                catch(Exception)
                {
                    // When drawing or saving fails, any partial output is removed and the
                    // untouched original is moved back from the temp file.
                    if (File.Exists(strTempFilepath))
                    {
                        if (File.Exists(strFilePath))
                        {
                            File.Delete(strFilePath);
                        }
                        File.Move(strTempFilepath, strFilePath);
                    }
                }
                finally
                {
                    // The temp file is always deleted here. If the image failed to load or to
                    // save, it has already been moved back under the original name.
                    image.Dispose();
                    // The brush and font are created outside the try, so they are released on
                    // every path.
                    drawBrush.Dispose();
                    drawFont.Dispose();
                    File.Delete(strTempFilepath);
                }
            }
        }

        private Bitmap LoadImage(string imagePath)
        {
            Bitmap image;
            if (File.Exists(imagePath))
            {
                // The stream is opened read-only with FileShare.Read and closed by the using block
                // before the method returns, so the file is not left open.
                using (Stream sr = new FileStream(imagePath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096))
                {
                    OpenNETCF.Drawing.Imaging.ImagingFactory ipFactory = new OpenNETCF.Drawing.Imaging.ImagingFactory();
                    OpenNETCF.Drawing.Imaging.IImage iimag;
                    ipFactory.CreateImageFromStream(new StreamOnFile(sr), out iimag);
                    OpenNETCF.Drawing.Imaging.ImageInfo imgInfo = new OpenNETCF.Drawing.Imaging.ImageInfo(); ;
                    iimag.GetImageInfo(out imgInfo);
                    OpenNETCF.Drawing.Imaging.IBitmapImage ibitmapTmp;
                    // Decodes at the image's own width and height in 24bpp RGB. Scaling to the box
                    // happens later, in DrawGPSInfo.
                    ipFactory.CreateBitmapFromImage(iimag, imgInfo.Width, imgInfo.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb, OpenNETCF.Drawing.Imaging.InterpolationHint.InterpolationHintDefault, out ibitmapTmp);
                    image = OpenNETCF.Drawing.Imaging.ImageUtils.IBitmapImageToBitmap(ibitmapTmp);
                }
            }
            else
                return null;
            return image;
        }
        #endregion

        /// <summary>
        /// 用于指定 System.Windows.Forms.PictureBox 要显示的图像。
        /// </summary>
        /// <param name="imagePath"></param>
        /// <param name="pictureBox"></param>
        public void LoadImage(string imagePath, PictureBox pictureBox)
        {
            // Releases the previously shown bitmap first. If imagePath does not exist, nothing new
            // is assigned.
            CGbParas.DisposeImage(_currentBitmap);
            if (File.Exists(imagePath))
            {
                // Cultures other than en-US show the photo scaled to pictureBox1 with its EXIF
                // text overlaid. en-US loads the file as it is, since the watermark is already in
                // the pixels.
                if (CultureInfo.CurrentCulture.CompareInfo.Name != "en-US")
                {
                    _currentBitmap = DrawGPSInfo(imagePath, pictureBox1);
                }
                else
                {
                    _currentBitmap = new Bitmap(imagePath);
                }
                if (_currentBitmap != null)
                {
                    pictureBox.Image = _currentBitmap;
                }
            }
        }

        /// <summary>
        /// 获取系统当前时间
        /// </summary>
        /// <returns></returns>
        private DateTime GetDateTime()
        {
            DateTime dateTime;
            // The device clock is used only when m_solType is 0 and no GPS time with a year of
            // 2000 or later has been stored yet. Otherwise the LocalDateTime set by
            // Instance_ReceiveTime is used.
            if (CGbParas.m_solType == 0 && CGbParas.LocalDateTime.Year < 2000)//使用本地时间
            {
                dateTime = DateTime.Now;
            }
            else//使用手簿时间
            {
                dateTime = CGbParas.LocalDateTime;
            }
            return dateTime;
        }
    }
}
