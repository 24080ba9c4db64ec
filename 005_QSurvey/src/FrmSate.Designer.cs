namespace QSurvey
{
    partial class FrmSate
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSate));
            this.labTime = new System.Windows.Forms.Label();
            this.labB = new System.Windows.Forms.Label();
            this.labL = new System.Windows.Forms.Label();
            this.labH = new System.Windows.Forms.Label();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.pic_Sol = new System.Windows.Forms.PictureBox();
            this.lblSatNum = new System.Windows.Forms.Label();
            this.picSat = new System.Windows.Forms.PictureBox();
            this.picSnro = new System.Windows.Forms.PictureBox();
            this.picSate = new System.Windows.Forms.PictureBox();
            this.lstSate = new System.Windows.Forms.ListView();
            this.clhSn = new System.Windows.Forms.ColumnHeader();
            this.clhEle = new System.Windows.Forms.ColumnHeader();
            this.clhAzi = new System.Windows.Forms.ColumnHeader();
            this.clhSnr = new System.Windows.Forms.ColumnHeader();
            this.clhsnrL2 = new System.Windows.Forms.ColumnHeader();
            this.btnViewSate = new System.Windows.Forms.Button();
            this.btnList = new System.Windows.Forms.Button();
            this.lblFile = new System.Windows.Forms.Label();
            this.txtFile = new System.Windows.Forms.TextBox();
            this.btnSaveSnr = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.picBat = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblAge = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblRec = new System.Windows.Forms.Label();
            this.lblHdop = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // labTime
            // 
            this.labTime.BackColor = System.Drawing.SystemColors.ControlLight;
            this.labTime.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.labTime, "labTime");
            this.labTime.Name = "labTime";
            // 
            // labB
            // 
            this.labB.BackColor = System.Drawing.SystemColors.ControlLight;
            this.labB.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.labB, "labB");
            this.labB.Name = "labB";
            // 
            // labL
            // 
            this.labL.BackColor = System.Drawing.SystemColors.ControlLight;
            this.labL.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.labL, "labL");
            this.labL.Name = "labL";
            // 
            // labH
            // 
            this.labH.BackColor = System.Drawing.SystemColors.ControlLight;
            this.labH.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.labH, "labH");
            this.labH.Name = "labH";
            // 
            // picClose
            // 
            resources.ApplyResources(this.picClose, "picClose");
            this.picClose.Name = "picClose";
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // pic_Sol
            // 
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
            resources.ApplyResources(this.picSat, "picSat");
            this.picSat.Name = "picSat";
            this.picSat.Click += new System.EventHandler(this.picSat_Click);
            // 
            // picSnro
            // 
            resources.ApplyResources(this.picSnro, "picSnro");
            this.picSnro.Name = "picSnro";
            // 
            // picSate
            // 
            resources.ApplyResources(this.picSate, "picSate");
            this.picSate.Name = "picSate";
            // 
            // lstSate
            // 
            this.lstSate.Columns.Add(this.clhSn);
            this.lstSate.Columns.Add(this.clhEle);
            this.lstSate.Columns.Add(this.clhAzi);
            this.lstSate.Columns.Add(this.clhSnr);
            this.lstSate.Columns.Add(this.clhsnrL2);
            resources.ApplyResources(this.lstSate, "lstSate");
            this.lstSate.Name = "lstSate";
            this.lstSate.View = System.Windows.Forms.View.Details;
            // 
            // clhSn
            // 
            resources.ApplyResources(this.clhSn, "clhSn");
            // 
            // clhEle
            // 
            resources.ApplyResources(this.clhEle, "clhEle");
            // 
            // clhAzi
            // 
            resources.ApplyResources(this.clhAzi, "clhAzi");
            // 
            // clhSnr
            // 
            resources.ApplyResources(this.clhSnr, "clhSnr");
            // 
            // clhsnrL2
            // 
            resources.ApplyResources(this.clhsnrL2, "clhsnrL2");
            // 
            // btnViewSate
            // 
            resources.ApplyResources(this.btnViewSate, "btnViewSate");
            this.btnViewSate.Name = "btnViewSate";
            this.btnViewSate.Click += new System.EventHandler(this.btnViewSate_Click);
            // 
            // btnList
            // 
            resources.ApplyResources(this.btnList, "btnList");
            this.btnList.Name = "btnList";
            this.btnList.Click += new System.EventHandler(this.btnList_Click);
            // 
            // lblFile
            // 
            resources.ApplyResources(this.lblFile, "lblFile");
            this.lblFile.Name = "lblFile";
            // 
            // txtFile
            // 
            resources.ApplyResources(this.txtFile, "txtFile");
            this.txtFile.Name = "txtFile";
            this.txtFile.GotFocus += new System.EventHandler(this.txtFile_GotFocus);
            this.txtFile.LostFocus += new System.EventHandler(this.txtFile_LostFocus);
            // 
            // btnSaveSnr
            // 
            resources.ApplyResources(this.btnSaveSnr, "btnSaveSnr");
            this.btnSaveSnr.Name = "btnSaveSnr";
            this.btnSaveSnr.Click += new System.EventHandler(this.btnSaveSnr_Click);
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            // 
            // picBat
            // 
            resources.ApplyResources(this.picBat, "picBat");
            this.picBat.Name = "picBat";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblAge
            // 
            this.lblAge.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.lblAge, "lblAge");
            this.lblAge.Name = "lblAge";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.lblRec);
            this.panel1.Controls.Add(this.lblHdop);
            this.panel1.Controls.Add(this.lblSatNum);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.lblAge);
            this.panel1.Controls.Add(this.picBat);
            this.panel1.Controls.Add(this.picClose);
            this.panel1.Controls.Add(this.picSat);
            this.panel1.Controls.Add(this.pic_Sol);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // lblRec
            // 
            resources.ApplyResources(this.lblRec, "lblRec");
            this.lblRec.Name = "lblRec";
            // 
            // lblHdop
            // 
            this.lblHdop.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.lblHdop, "lblHdop");
            this.lblHdop.Name = "lblHdop";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.panel2.Controls.Add(this.picSnro);
            this.panel2.Name = "panel2";
            // 
            // FrmSate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnSaveSnr);
            this.Controls.Add(this.txtFile);
            this.Controls.Add(this.lblFile);
            this.Controls.Add(this.btnList);
            this.Controls.Add(this.picSate);
            this.Controls.Add(this.lstSate);
            this.Controls.Add(this.btnViewSate);
            this.Controls.Add(this.labH);
            this.Controls.Add(this.labL);
            this.Controls.Add(this.labB);
            this.Controls.Add(this.labTime);
            this.Controls.Add(this.panel1);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSate";
            this.Load += new System.EventHandler(this.FrmSate_Load);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label labTime;
        private System.Windows.Forms.Label labB;
        private System.Windows.Forms.Label labL;
        private System.Windows.Forms.Label labH;
        private System.Windows.Forms.PictureBox picSat;
        private System.Windows.Forms.Label lblSatNum;
        private System.Windows.Forms.PictureBox pic_Sol;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.PictureBox picSate;
        private System.Windows.Forms.PictureBox picSnro;
        private System.Windows.Forms.ListView lstSate;
        private System.Windows.Forms.ColumnHeader clhSn;
        private System.Windows.Forms.ColumnHeader clhEle;
        private System.Windows.Forms.ColumnHeader clhAzi;
        private System.Windows.Forms.ColumnHeader clhSnr;
        private System.Windows.Forms.Button btnViewSate;
        private System.Windows.Forms.Button btnList;
        private System.Windows.Forms.Label lblFile;
        private System.Windows.Forms.TextBox txtFile;
        private System.Windows.Forms.Button btnSaveSnr;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.PictureBox picBat;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblAge;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblHdop;
        private System.Windows.Forms.Label lblRec;
        private System.Windows.Forms.ColumnHeader clhsnrL2;
        private System.Windows.Forms.Panel panel2;
    }
}
