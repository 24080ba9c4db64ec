namespace QSurvey
{
    partial class FrmCamera
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCamera));
            this.button_Exit = new System.Windows.Forms.Button();
            this.button_Shoot = new System.Windows.Forms.Button();
            this.label_State = new System.Windows.Forms.Label();
            this.pictureBox_Back = new System.Windows.Forms.PictureBox();
            this.pictureBox_Next = new System.Windows.Forms.PictureBox();
            this.pictureBox_Reflash = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox_Last = new System.Windows.Forms.PictureBox();
            this.pictureBox_Start = new System.Windows.Forms.PictureBox();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.pictureBox_Delete = new System.Windows.Forms.PictureBox();
            this.btnPause = new System.Windows.Forms.Button();
            this.btnPlay = new System.Windows.Forms.Button();
            this.btnRecord = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button_Exit
            // 
            this.button_Exit.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.button_Exit.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.button_Exit, "button_Exit");
            this.button_Exit.Name = "button_Exit";
            this.button_Exit.Click += new System.EventHandler(this.button_Exit_Click);
            // 
            // button_Shoot
            // 
            this.button_Shoot.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            resources.ApplyResources(this.button_Shoot, "button_Shoot");
            this.button_Shoot.Name = "button_Shoot";
            this.button_Shoot.Click += new System.EventHandler(this.button_Shoot_Click);
            // 
            // label_State
            // 
            resources.ApplyResources(this.label_State, "label_State");
            this.label_State.Name = "label_State";
            // 
            // pictureBox_Back
            // 
            resources.ApplyResources(this.pictureBox_Back, "pictureBox_Back");
            this.pictureBox_Back.Name = "pictureBox_Back";
            this.pictureBox_Back.Click += new System.EventHandler(this.pictureBox_Back_Click);
            // 
            // pictureBox_Next
            // 
            resources.ApplyResources(this.pictureBox_Next, "pictureBox_Next");
            this.pictureBox_Next.Name = "pictureBox_Next";
            this.pictureBox_Next.Click += new System.EventHandler(this.pictureBox_Next_Click);
            // 
            // pictureBox_Reflash
            // 
            resources.ApplyResources(this.pictureBox_Reflash, "pictureBox_Reflash");
            this.pictureBox_Reflash.Name = "pictureBox_Reflash";
            this.pictureBox_Reflash.Click += new System.EventHandler(this.pictureBox_Reflash_Click);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
            // 
            // pictureBox_Last
            // 
            resources.ApplyResources(this.pictureBox_Last, "pictureBox_Last");
            this.pictureBox_Last.Name = "pictureBox_Last";
            this.pictureBox_Last.Click += new System.EventHandler(this.pictureBox_Last_Click);
            // 
            // pictureBox_Start
            // 
            resources.ApplyResources(this.pictureBox_Start, "pictureBox_Start");
            this.pictureBox_Start.Name = "pictureBox_Start";
            this.pictureBox_Start.Click += new System.EventHandler(this.pictureBox_Start_Click);
            // 
            // comboBox1
            // 
            this.comboBox1.Items.Add(resources.GetString("comboBox1.Items"));
            this.comboBox1.Items.Add(resources.GetString("comboBox1.Items1"));
            resources.ApplyResources(this.comboBox1, "comboBox1");
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.TextChanged += new System.EventHandler(this.comboBox1_TextChanged);
            // 
            // pictureBox_Delete
            // 
            resources.ApplyResources(this.pictureBox_Delete, "pictureBox_Delete");
            this.pictureBox_Delete.Name = "pictureBox_Delete";
            this.pictureBox_Delete.Click += new System.EventHandler(this.pictureBox_Delete_Click);
            // 
            // btnPause
            // 
            resources.ApplyResources(this.btnPause, "btnPause");
            this.btnPause.Name = "btnPause";
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // btnPlay
            // 
            resources.ApplyResources(this.btnPlay, "btnPlay");
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // btnRecord
            // 
            resources.ApplyResources(this.btnRecord, "btnRecord");
            this.btnRecord.Name = "btnRecord";
            this.btnRecord.Click += new System.EventHandler(this.btnRecord_Click);
            // 
            // FrmCamera
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ControlBox = false;
            this.Controls.Add(this.btnRecord);
            this.Controls.Add(this.btnPlay);
            this.Controls.Add(this.btnPause);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.pictureBox_Delete);
            this.Controls.Add(this.pictureBox_Reflash);
            this.Controls.Add(this.pictureBox_Last);
            this.Controls.Add(this.pictureBox_Next);
            this.Controls.Add(this.pictureBox_Start);
            this.Controls.Add(this.pictureBox_Back);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label_State);
            this.Controls.Add(this.button_Shoot);
            this.Controls.Add(this.button_Exit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmCamera";
            this.Load += new System.EventHandler(this.FrmCamera_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button button_Exit;
        private System.Windows.Forms.Button button_Shoot;
        private System.Windows.Forms.Label label_State;
        private System.Windows.Forms.PictureBox pictureBox_Back;
        private System.Windows.Forms.PictureBox pictureBox_Next;
        private System.Windows.Forms.PictureBox pictureBox_Reflash;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox_Last;
        private System.Windows.Forms.PictureBox pictureBox_Start;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.PictureBox pictureBox_Delete;
        private System.Windows.Forms.Button btnPause;
        private System.Windows.Forms.Button btnPlay;
        private System.Windows.Forms.Button btnRecord;
    }
}
