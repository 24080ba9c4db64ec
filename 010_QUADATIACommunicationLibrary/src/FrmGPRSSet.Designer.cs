namespace QUADATIA.CommunicationLibrary
{
    partial class FrmGPRSSet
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmGPRSSet));
            this.label1 = new System.Windows.Forms.Label();
            this.txtEditMon1 = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtEditMon2 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtEditMon3 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtEditMon4 = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.progressBar2 = new System.Windows.Forms.ProgressBar();
            this.pictureBoxL8 = new System.Windows.Forms.PictureBox();
            this.lbConnectStatusTitle = new System.Windows.Forms.Label();
            this.lbLinkStatus = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lbNetStatus = new System.Windows.Forms.Label();
            this.lbLoginStatusTitle = new System.Windows.Forms.Label();
            this.imgState = new System.Windows.Forms.ImageList();
            this.chkManual = new System.Windows.Forms.CheckBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtEditMon1
            // 
            resources.ApplyResources(this.txtEditMon1, "txtEditMon1");
            this.txtEditMon1.Name = "txtEditMon1";
            this.txtEditMon1.GotFocus += new System.EventHandler(this.txtEditMon1_GotFocus);
            this.txtEditMon1.LostFocus += new System.EventHandler(this.txtEditMon1_LostFocus);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // txtEditMon2
            // 
            resources.ApplyResources(this.txtEditMon2, "txtEditMon2");
            this.txtEditMon2.Name = "txtEditMon2";
            this.txtEditMon2.GotFocus += new System.EventHandler(this.txtEditMon1_GotFocus);
            this.txtEditMon2.LostFocus += new System.EventHandler(this.txtEditMon1_LostFocus);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // txtEditMon3
            // 
            resources.ApplyResources(this.txtEditMon3, "txtEditMon3");
            this.txtEditMon3.Name = "txtEditMon3";
            this.txtEditMon3.GotFocus += new System.EventHandler(this.txtEditMon1_GotFocus);
            this.txtEditMon3.LostFocus += new System.EventHandler(this.txtEditMon1_LostFocus);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // txtEditMon4
            // 
            resources.ApplyResources(this.txtEditMon4, "txtEditMon4");
            this.txtEditMon4.Name = "txtEditMon4";
            this.txtEditMon4.GotFocus += new System.EventHandler(this.txtEditMon1_GotFocus);
            this.txtEditMon4.LostFocus += new System.EventHandler(this.txtEditMon1_LostFocus);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.progressBar2);
            this.panel1.Controls.Add(this.pictureBoxL8);
            this.panel1.Controls.Add(this.lbConnectStatusTitle);
            this.panel1.Controls.Add(this.lbLinkStatus);
            this.panel1.Controls.Add(this.pictureBox3);
            this.panel1.Controls.Add(this.pictureBox2);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.lbNetStatus);
            this.panel1.Controls.Add(this.lbLoginStatusTitle);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // progressBar2
            // 
            resources.ApplyResources(this.progressBar2, "progressBar2");
            this.progressBar2.Name = "progressBar2";
            // 
            // pictureBoxL8
            // 
            resources.ApplyResources(this.pictureBoxL8, "pictureBoxL8");
            this.pictureBoxL8.Name = "pictureBoxL8";
            // 
            // lbConnectStatusTitle
            // 
            resources.ApplyResources(this.lbConnectStatusTitle, "lbConnectStatusTitle");
            this.lbConnectStatusTitle.Name = "lbConnectStatusTitle";
            // 
            // lbLinkStatus
            // 
            resources.ApplyResources(this.lbLinkStatus, "lbLinkStatus");
            this.lbLinkStatus.Name = "lbLinkStatus";
            // 
            // pictureBox3
            // 
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Name = "pictureBox3";
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            // 
            // lbNetStatus
            // 
            resources.ApplyResources(this.lbNetStatus, "lbNetStatus");
            this.lbNetStatus.Name = "lbNetStatus";
            // 
            // lbLoginStatusTitle
            // 
            resources.ApplyResources(this.lbLoginStatusTitle, "lbLoginStatusTitle");
            this.lbLoginStatusTitle.Name = "lbLoginStatusTitle";
            // 
            // imgState
            // 
            resources.ApplyResources(this.imgState, "imgState");
            this.imgState.Images.Clear();
            this.imgState.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.imgState.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.imgState.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            // 
            // chkManual
            // 
            resources.ApplyResources(this.chkManual, "chkManual");
            this.chkManual.Name = "chkManual";
            this.chkManual.CheckStateChanged += new System.EventHandler(this.chkManual_CheckStateChanged);
            // 
            // FrmGPRSSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.chkManual);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.txtEditMon4);
            this.Controls.Add(this.txtEditMon2);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtEditMon3);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtEditMon1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmGPRSSet";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtEditMon1;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtEditMon2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtEditMon3;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtEditMon4;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lbLoginStatusTitle;
        private System.Windows.Forms.PictureBox pictureBoxL8;
        private System.Windows.Forms.Label lbConnectStatusTitle;
        private System.Windows.Forms.Label lbLinkStatus;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lbNetStatus;
        private System.Windows.Forms.ProgressBar progressBar2;
        public System.Windows.Forms.ImageList imgState;
        private System.Windows.Forms.CheckBox chkManual;
    }
}
