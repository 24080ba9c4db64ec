namespace QSurvey
{
    partial class FrmStaticWork
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmStaticWork));
            this.label1 = new System.Windows.Forms.Label();
            this.cboInter = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cboAngle = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.txtAnte = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.label5 = new System.Windows.Forms.Label();
            this.panMain = new System.Windows.Forms.Panel();
            this.btnNewStatic = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.btnView = new System.Windows.Forms.Button();
            this.label_FileState = new System.Windows.Forms.Label();
            this.picBattery = new System.Windows.Forms.PictureBox();
            this.pic_Sol = new System.Windows.Forms.PictureBox();
            this.lblSatNum = new System.Windows.Forms.Label();
            this.picSat = new System.Windows.Forms.PictureBox();
            this.panSat = new System.Windows.Forms.Panel();
            this.btnBackUp = new System.Windows.Forms.Button();
            this.labTime = new System.Windows.Forms.Label();
            this.labH = new System.Windows.Forms.Label();
            this.picSnr = new System.Windows.Forms.PictureBox();
            this.picSatellite = new System.Windows.Forms.PictureBox();
            this.labB = new System.Windows.Forms.Label();
            this.labL = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panMain.SuspendLayout();
            this.panSat.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cboInter
            // 
            this.cboInter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cboInter.Items.Add(resources.GetString("cboInter.Items"));
            this.cboInter.Items.Add(resources.GetString("cboInter.Items1"));
            this.cboInter.Items.Add(resources.GetString("cboInter.Items2"));
            this.cboInter.Items.Add(resources.GetString("cboInter.Items3"));
            this.cboInter.Items.Add(resources.GetString("cboInter.Items4"));
            resources.ApplyResources(this.cboInter, "cboInter");
            this.cboInter.Name = "cboInter";
            this.cboInter.LostFocus += new System.EventHandler(this.cboInter_LostFocus);
            this.cboInter.GotFocus += new System.EventHandler(this.cboInter_GotFocus);
            this.cboInter.TextChanged += new System.EventHandler(this.cboInter_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cboAngle
            // 
            this.cboAngle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cboAngle.Items.Add(resources.GetString("cboAngle.Items"));
            this.cboAngle.Items.Add(resources.GetString("cboAngle.Items1"));
            this.cboAngle.Items.Add(resources.GetString("cboAngle.Items2"));
            this.cboAngle.Items.Add(resources.GetString("cboAngle.Items3"));
            this.cboAngle.Items.Add(resources.GetString("cboAngle.Items4"));
            this.cboAngle.Items.Add(resources.GetString("cboAngle.Items5"));
            resources.ApplyResources(this.cboAngle, "cboAngle");
            this.cboAngle.Name = "cboAngle";
            this.cboAngle.LostFocus += new System.EventHandler(this.cboAngle_LostFocus);
            this.cboAngle.GotFocus += new System.EventHandler(this.cboAngle_GotFocus);
            this.cboAngle.TextChanged += new System.EventHandler(this.cboAngle_TextChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // txtFileName
            // 
            resources.ApplyResources(this.txtFileName, "txtFileName");
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.ReadOnly = true;
            // 
            // txtAnte
            // 
            resources.ApplyResources(this.txtAnte, "txtAnte");
            this.txtAnte.Name = "txtAnte";
            this.txtAnte.TextChanged += new System.EventHandler(this.txtAnte_TextChanged);
            this.txtAnte.GotFocus += new System.EventHandler(this.txtAnte_GotFocus);
            this.txtAnte.LostFocus += new System.EventHandler(this.txtAnte_LostFocus);
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnOK.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnCancel.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // picClose
            // 
            this.picClose.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.picClose, "picClose");
            this.picClose.Name = "picClose";
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // panMain
            // 
            this.panMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.panMain.Controls.Add(this.btnNewStatic);
            this.panMain.Controls.Add(this.label3);
            this.panMain.Controls.Add(this.label1);
            this.panMain.Controls.Add(this.label2);
            this.panMain.Controls.Add(this.label4);
            this.panMain.Controls.Add(this.btnCancel);
            this.panMain.Controls.Add(this.label7);
            this.panMain.Controls.Add(this.label6);
            this.panMain.Controls.Add(this.label5);
            this.panMain.Controls.Add(this.cboInter);
            this.panMain.Controls.Add(this.cboAngle);
            this.panMain.Controls.Add(this.txtFileName);
            this.panMain.Controls.Add(this.btnView);
            this.panMain.Controls.Add(this.btnOK);
            this.panMain.Controls.Add(this.txtAnte);
            this.panMain.Controls.Add(this.label_FileState);
            resources.ApplyResources(this.panMain, "panMain");
            this.panMain.Name = "panMain";
            // 
            // btnNewStatic
            // 
            this.btnNewStatic.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnNewStatic.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnNewStatic, "btnNewStatic");
            this.btnNewStatic.Name = "btnNewStatic";
            this.btnNewStatic.Click += new System.EventHandler(this.btnNewStatic_Click);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // btnView
            // 
            this.btnView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnView.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnView, "btnView");
            this.btnView.Name = "btnView";
            this.btnView.Click += new System.EventHandler(this.btnView_Click);
            // 
            // label_FileState
            // 
            resources.ApplyResources(this.label_FileState, "label_FileState");
            this.label_FileState.Name = "label_FileState";
            // 
            // picBattery
            // 
            this.picBattery.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.picBattery, "picBattery");
            this.picBattery.Name = "picBattery";
            // 
            // pic_Sol
            // 
            this.pic_Sol.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.pic_Sol, "pic_Sol");
            this.pic_Sol.Name = "pic_Sol";
            this.pic_Sol.Click += new System.EventHandler(this.pic_Sol_Click);
            // 
            // lblSatNum
            // 
            this.lblSatNum.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.lblSatNum, "lblSatNum");
            this.lblSatNum.Name = "lblSatNum";
            // 
            // picSat
            // 
            this.picSat.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.picSat, "picSat");
            this.picSat.Name = "picSat";
            this.picSat.Click += new System.EventHandler(this.picSat_Click);
            // 
            // panSat
            // 
            this.panSat.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.panSat.Controls.Add(this.btnBackUp);
            this.panSat.Controls.Add(this.labTime);
            this.panSat.Controls.Add(this.labH);
            this.panSat.Controls.Add(this.picSnr);
            this.panSat.Controls.Add(this.picSatellite);
            this.panSat.Controls.Add(this.labB);
            this.panSat.Controls.Add(this.labL);
            resources.ApplyResources(this.panSat, "panSat");
            this.panSat.Name = "panSat";
            // 
            // btnBackUp
            // 
            resources.ApplyResources(this.btnBackUp, "btnBackUp");
            this.btnBackUp.Name = "btnBackUp";
            this.btnBackUp.Click += new System.EventHandler(this.btnBackUp_Click);
            // 
            // labTime
            // 
            this.labTime.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.labTime, "labTime");
            this.labTime.ForeColor = System.Drawing.Color.Black;
            this.labTime.Name = "labTime";
            // 
            // labH
            // 
            this.labH.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.labH, "labH");
            this.labH.ForeColor = System.Drawing.Color.Black;
            this.labH.Name = "labH";
            // 
            // picSnr
            // 
            resources.ApplyResources(this.picSnr, "picSnr");
            this.picSnr.Name = "picSnr";
            // 
            // picSatellite
            // 
            resources.ApplyResources(this.picSatellite, "picSatellite");
            this.picSatellite.Name = "picSatellite";
            // 
            // labB
            // 
            this.labB.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.labB, "labB");
            this.labB.ForeColor = System.Drawing.Color.Black;
            this.labB.Name = "labB";
            // 
            // labL
            // 
            this.labL.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.labL, "labL");
            this.labL.ForeColor = System.Drawing.Color.Black;
            this.labL.Name = "labL";
            // 
            // label8
            // 
            this.label8.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.picBattery);
            this.panel1.Controls.Add(this.pic_Sol);
            this.panel1.Controls.Add(this.lblSatNum);
            this.panel1.Controls.Add(this.picSat);
            this.panel1.Controls.Add(this.picClose);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // FrmStaticWork
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panMain);
            this.Controls.Add(this.panSat);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmStaticWork";
            this.panMain.ResumeLayout(false);
            this.panSat.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cboInter;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cboAngle;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.TextBox txtAnte;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel panMain;
        private System.Windows.Forms.Button btnNewStatic;
        private System.Windows.Forms.Button btnView;
        private System.Windows.Forms.PictureBox picBattery;
        private System.Windows.Forms.PictureBox pic_Sol;
        private System.Windows.Forms.Label lblSatNum;
        private System.Windows.Forms.PictureBox picSat;
        private System.Windows.Forms.Panel panSat;
        private System.Windows.Forms.PictureBox picSnr;
        private System.Windows.Forms.PictureBox picSatellite;
        private System.Windows.Forms.Label labTime;
        private System.Windows.Forms.Label labB;
        private System.Windows.Forms.Label labH;
        private System.Windows.Forms.Label labL;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label_FileState;
        private System.Windows.Forms.Button btnBackUp;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Panel panel1;
    }
}
