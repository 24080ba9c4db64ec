/*
 * Lists, plays and records sound files kept in an Audio folder under CGbParas.rootPrjPath. Loading
 * fills in a default recording name and the file list. Play joins the selected list entry back
 * onto that folder and hands the path to MySoundPlayer. The record button switches between
 * starting a CWaveRecord and finishing it through StopRecord, and the pause button toggles the
 * running recorder. Closing the form also calls StopRecord, so a recording still in progress is
 * finished rather than dropped.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QSurvey.Properties;
using QUADATIA.StaticMethod;
using QUADATIA.Win32;

namespace QSurvey
{
    /// <summary>
    /// 录音与播放：录音文件存于工程根目录的Audio文件夹（与FrmCamera的声音备注同处），可选中播放。
    /// Opened by FrmAmusement.button_Music_Click.
    /// </summary>
    public class FrmMusic : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.ListBox lstFiles;
        private System.Windows.Forms.Button btnPlay;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Button btnRecord;
        private System.Windows.Forms.Button btnPause;
        private System.Windows.Forms.Label lblStatus;

        /// <summary>
        /// Set when btnRecord_Click starts a recording and cleared by StopRecord; btnRecord_Click
        /// uses its null state to choose between start and stop, and btnPause_Click ignores clicks
        /// while it is null.
        /// </summary>
        private CWaveRecord m_WavRecord;
        /// <summary>
        /// True while the current recording is paused; reset to false at each new start so the
        /// pause button begins in its Pause state.
        /// </summary>
        private bool m_bPause;

        public FrmMusic()
        {
            InitializeComponent();
            // Escape acts like tapping the close picture and Enter like tapping the OK picture.
            CHotKey hotKey = new CHotKey(this, true);
            hotKey.HotKeyMap.Add(Keys.Escape, new EventHandler(picClose_Click));
            hotKey.HotKeyMap.Add(Keys.Enter, new EventHandler(picOK_Click));
            this.picOK.Image = Resources.OK;
            this.picClose.Image = Resources.cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.picOK = new System.Windows.Forms.PictureBox();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.txtSplit = new System.Windows.Forms.TextBox();
            this.lstFiles = new System.Windows.Forms.ListBox();
            this.btnPlay = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.btnRecord = new System.Windows.Forms.Button();
            this.btnPause = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(4, 4);
            this.lblTitle.Size = new System.Drawing.Size(180, 20);
            this.lblTitle.Text = "Music";
            // 
            // picOK
            // 
            this.picOK.Location = new System.Drawing.Point(190, 0);
            this.picOK.Size = new System.Drawing.Size(24, 24);
            this.picOK.Click += new System.EventHandler(this.picOK_Click);
            // 
            // picClose
            // 
            this.picClose.Location = new System.Drawing.Point(216, 0);
            this.picClose.Size = new System.Drawing.Size(24, 24);
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // txtSplit
            // 
            this.txtSplit.BackColor = System.Drawing.Color.Gray;
            this.txtSplit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSplit.Multiline = true;
            this.txtSplit.Location = new System.Drawing.Point(0, 26);
            this.txtSplit.Size = new System.Drawing.Size(240, 2);
            // 
            // lstFiles
            // 
            this.lstFiles.Location = new System.Drawing.Point(8, 34);
            this.lstFiles.Size = new System.Drawing.Size(224, 120);
            // 
            // btnPlay
            // 
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            this.btnPlay.Location = new System.Drawing.Point(8, 160);
            this.btnPlay.Size = new System.Drawing.Size(108, 24);
            this.btnPlay.Text = Resources.Music_Play;
            // 
            // btnStop
            // 
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            this.btnStop.Location = new System.Drawing.Point(124, 160);
            this.btnStop.Size = new System.Drawing.Size(108, 24);
            this.btnStop.Text = Resources.Music_Stop;
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(8, 196);
            this.lblName.Size = new System.Drawing.Size(60, 20);
            this.lblName.Text = "Name";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(70, 194);
            this.txtName.Size = new System.Drawing.Size(162, 21);
            this.txtName.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtName.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // btnRecord
            // 
            this.btnRecord.Click += new System.EventHandler(this.btnRecord_Click);
            this.btnRecord.Location = new System.Drawing.Point(8, 222);
            this.btnRecord.Size = new System.Drawing.Size(108, 24);
            this.btnRecord.Text = Resources.MusicRecord_Start;
            // 
            // btnPause
            // 
            this.btnPause.Enabled = false;
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            this.btnPause.Location = new System.Drawing.Point(124, 222);
            this.btnPause.Size = new System.Drawing.Size(108, 24);
            this.btnPause.Text = Resources.MusicRecord_Pause;
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(8, 254);
            this.lblStatus.Size = new System.Drawing.Size(224, 20);
            // 
            // FrmMusic
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnPause);
            this.Controls.Add(this.btnRecord);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.btnPlay);
            this.Controls.Add(this.lstFiles);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmMusic";
            this.Text = "Music";
            this.Load += new System.EventHandler(this.FrmMusic_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmMusic_FormClosed);
            this.ResumeLayout(false);
        }

        private string AudioPath
        {
            // Plain concatenation with no separator, so rootPrjPath has to end in a directory
            // separator; "\Project\" gives "\Project\Audio".
            get { return CGbParas.rootPrjPath + "Audio"; }
        }

        private void FrmMusic_Load(object sender, EventArgs e)
        {
            // "REC" plus month, day, hour, minute and second gives ten digits, so two default
            // names can only clash within the same second of the same day.
            this.txtName.Text = "REC" + DateTime.Now.ToString("MMddHHmmss");
            ListFiles();
        }

        private void ListFiles()
        {
            // Cleared first so reloading after a recording does not repeat entries; a missing
            // folder leaves the list empty.
            this.lstFiles.Items.Clear();
            if (System.IO.Directory.Exists(AudioPath))
            {
                foreach (string file in System.IO.Directory.GetFiles(AudioPath))
                {
                    // Every file in the folder is listed, not only .wav files, and only the name
                    // is kept; btnPlay_Click joins it back onto AudioPath.
                    this.lstFiles.Items.Add(System.IO.Path.GetFileName(file));
                }
            }
        }

        private void btnPlay_Click(object sender, EventArgs e)
        {
            // With nothing selected the click does nothing and the status text is left as it was.
            if (this.lstFiles.SelectedItem == null)
            {
                return;
            }
            string file = System.IO.Path.Combine(AudioPath, (string)this.lstFiles.SelectedItem);
            // The file can be gone since the list was built, so the fault text is shown instead of
            // calling the player.
            if (!System.IO.File.Exists(file))
            {
                this.lblStatus.Text = Resources.MusicPlay_Fault;
                return;
            }
            MySoundPlayer.Play(file);
            this.lblStatus.Text = Resources.MusciStatus_Playing;
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            MySoundPlayer.Stop();
            this.lblStatus.Text = string.Empty;
        }

        /// <summary>
        /// Starts a recording into Audio\<name>.wav, or ends the running one and writes it.
        /// </summary>
        private void btnRecord_Click(object sender, EventArgs e)
        {
            if (m_WavRecord == null)
            {
                string name = this.txtName.Text.Trim();
                if (!CGbParas.MatchFileName(name))
                {
                    MessageBox.Show(Resources.Static_FileName);
                    return;
                }
                string file = System.IO.Path.Combine(AudioPath, name + ".wav");
                // An existing name is refused, so a recording never overwrites a file; the user
                // must choose another name.
                if (System.IO.File.Exists(file))
                {
                    MessageBox.Show(Resources.Music_FileExist);
                    return;
                }
                // CreateDirectory does nothing when the folder already exists, so the first
                // recording is what creates it.
                System.IO.Directory.CreateDirectory(AudioPath);
                // Playback is stopped before the recorder is created, so the two never run
                // together from this form.
                MySoundPlayer.Stop();
                // The order is fixed: create the recorder, give it the target path, then start it.
                m_WavRecord = new CWaveRecord();
                m_WavRecord.IntiWavRecord(file);
                m_WavRecord.Start();
                m_bPause = false;
                this.btnRecord.Text = Resources.MusicRecord_Stop;
                this.btnPause.Text = Resources.MusicRecord_Pause;
                this.btnPause.Enabled = true;
                this.lblStatus.Text = Resources.MusicStatus_Recording;
            }
            else
            {
                StopRecord();
                // The list is reloaded after StopRecord so the file just written appears in it.
                ListFiles();
            }
        }

        private void StopRecord()
        {
            // Returning early when nothing is recording lets FrmMusic_FormClosed call this
            // unconditionally.
            if (m_WavRecord == null)
            {
                return;
            }
            // The boolean that Stop returns picks the success or the failure status text.
            this.lblStatus.Text = m_WavRecord.Stop() ? Resources.MusicStatus_Success : Resources.MusicStatus_Unsuccess;
            m_WavRecord = null;
            this.btnRecord.Text = Resources.MusicRecord_Start;
            this.btnPause.Enabled = false;
            // A fresh default name keeps the next recording from hitting the existing-file check
            // with the name just used.
            this.txtName.Text = "REC" + DateTime.Now.ToString("MMddHHmmss");
        }

        private void btnPause_Click(object sender, EventArgs e)
        {
            if (m_WavRecord == null)
            {
                return;
            }
            if (m_bPause)
            {
                m_WavRecord.Continue();
                this.btnPause.Text = Resources.MusicRecord_Pause;
                this.lblStatus.Text = Resources.MusicStatus_Recording;
            }
            else
            {
                m_WavRecord.Pause();
                this.btnPause.Text = Resources.MusicRecord_Continue;
                this.lblStatus.Text = Resources.MusicStatus_Pause;
            }
            // The flag flips after either branch, so each click alternates between Pause and
            // Continue.
            m_bPause = !m_bPause;
        }

        private void picOK_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosed, which stops playback and finishes any recording.
            this.Close();
        }

        /// <summary>
        /// Closing ends playback and writes a recording still running.
        /// </summary>
        private void FrmMusic_FormClosed(object sender, FormClosedEventArgs e)
        {
            MySoundPlayer.Stop();
            StopRecord();
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            // Only DialogResult is set here; Close is not called.
            this.DialogResult = DialogResult.Cancel;
        }

        private void txt_GotFocus(object sender, EventArgs e)
        {
            // The system input panel is shown while txtName has focus and hidden when it leaves.
            Win32Wrap.ShowSystemIM(true);
        }

        private void txt_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }
    }
}
