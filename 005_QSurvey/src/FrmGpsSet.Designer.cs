namespace QSurvey
{
    partial class FrmGpsSet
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmGpsSet));
            this.cboCutoff = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.txtAnteH = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtAge = new System.Windows.Forms.TextBox();
            this.txtSplit = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.picOK = new System.Windows.Forms.PictureBox();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.picKeyBoard = new System.Windows.Forms.PictureBox();
            this.chkAutoCenter = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cbo_BLHType = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cboInterval = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cboBaud = new System.Windows.Forms.ComboBox();
            this.cboPort = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cboCutoff
            // 
            this.cboCutoff.Items.Add(resources.GetString("cboCutoff.Items"));
            this.cboCutoff.Items.Add(resources.GetString("cboCutoff.Items1"));
            this.cboCutoff.Items.Add(resources.GetString("cboCutoff.Items2"));
            this.cboCutoff.Items.Add(resources.GetString("cboCutoff.Items3"));
            this.cboCutoff.Items.Add(resources.GetString("cboCutoff.Items4"));
            this.cboCutoff.Items.Add(resources.GetString("cboCutoff.Items5"));
            this.cboCutoff.Items.Add(resources.GetString("cboCutoff.Items6"));
            resources.ApplyResources(this.cboCutoff, "cboCutoff");
            this.cboCutoff.Name = "cboCutoff";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // txtAnteH
            // 
            resources.ApplyResources(this.txtAnteH, "txtAnteH");
            this.txtAnteH.Name = "txtAnteH";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // txtAge
            // 
            resources.ApplyResources(this.txtAge, "txtAge");
            this.txtAge.Name = "txtAge";
            // 
            // txtSplit
            // 
            this.txtSplit.BackColor = System.Drawing.Color.Gray;
            this.txtSplit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.txtSplit, "txtSplit");
            this.txtSplit.Name = "txtSplit";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // picOK
            // 
            resources.ApplyResources(this.picOK, "picOK");
            this.picOK.Name = "picOK";
            this.picOK.Click += new System.EventHandler(this.picOK_Click);
            // 
            // picClose
            // 
            resources.ApplyResources(this.picClose, "picClose");
            this.picClose.Name = "picClose";
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // picKeyBoard
            // 
            resources.ApplyResources(this.picKeyBoard, "picKeyBoard");
            this.picKeyBoard.Name = "picKeyBoard";
            this.picKeyBoard.Click += new System.EventHandler(this.picKeyBoard_Click);
            // 
            // chkAutoCenter
            // 
            resources.ApplyResources(this.chkAutoCenter, "chkAutoCenter");
            this.chkAutoCenter.Name = "chkAutoCenter";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // cbo_BLHType
            // 
            this.cbo_BLHType.Items.Add(resources.GetString("cbo_BLHType.Items"));
            this.cbo_BLHType.Items.Add(resources.GetString("cbo_BLHType.Items1"));
            this.cbo_BLHType.Items.Add(resources.GetString("cbo_BLHType.Items2"));
            resources.ApplyResources(this.cbo_BLHType, "cbo_BLHType");
            this.cbo_BLHType.Name = "cbo_BLHType";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // cboInterval
            // 
            this.cboInterval.Items.Add(resources.GetString("cboInterval.Items"));
            this.cboInterval.Items.Add(resources.GetString("cboInterval.Items1"));
            this.cboInterval.Items.Add(resources.GetString("cboInterval.Items2"));
            this.cboInterval.Items.Add(resources.GetString("cboInterval.Items3"));
            this.cboInterval.Items.Add(resources.GetString("cboInterval.Items4"));
            this.cboInterval.Items.Add(resources.GetString("cboInterval.Items5"));
            this.cboInterval.Items.Add(resources.GetString("cboInterval.Items6"));
            this.cboInterval.Items.Add(resources.GetString("cboInterval.Items7"));
            this.cboInterval.Items.Add(resources.GetString("cboInterval.Items8"));
            this.cboInterval.Items.Add(resources.GetString("cboInterval.Items9"));
            this.cboInterval.Items.Add(resources.GetString("cboInterval.Items10"));
            this.cboInterval.Items.Add(resources.GetString("cboInterval.Items11"));
            this.cboInterval.Items.Add(resources.GetString("cboInterval.Items12"));
            this.cboInterval.Items.Add(resources.GetString("cboInterval.Items13"));
            this.cboInterval.Items.Add(resources.GetString("cboInterval.Items14"));
            resources.ApplyResources(this.cboInterval, "cboInterval");
            this.cboInterval.Name = "cboInterval";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // cboBaud
            // 
            this.cboBaud.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cboBaud.Items.Add(resources.GetString("cboBaud.Items"));
            this.cboBaud.Items.Add(resources.GetString("cboBaud.Items1"));
            this.cboBaud.Items.Add(resources.GetString("cboBaud.Items2"));
            this.cboBaud.Items.Add(resources.GetString("cboBaud.Items3"));
            this.cboBaud.Items.Add(resources.GetString("cboBaud.Items4"));
            resources.ApplyResources(this.cboBaud, "cboBaud");
            this.cboBaud.Name = "cboBaud";
            // 
            // cboPort
            // 
            this.cboPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cboPort.Items.Add(resources.GetString("cboPort.Items"));
            this.cboPort.Items.Add(resources.GetString("cboPort.Items1"));
            this.cboPort.Items.Add(resources.GetString("cboPort.Items2"));
            this.cboPort.Items.Add(resources.GetString("cboPort.Items3"));
            this.cboPort.Items.Add(resources.GetString("cboPort.Items4"));
            this.cboPort.Items.Add(resources.GetString("cboPort.Items5"));
            this.cboPort.Items.Add(resources.GetString("cboPort.Items6"));
            this.cboPort.Items.Add(resources.GetString("cboPort.Items7"));
            this.cboPort.Items.Add(resources.GetString("cboPort.Items8"));
            this.cboPort.Items.Add(resources.GetString("cboPort.Items9"));
            resources.ApplyResources(this.cboPort, "cboPort");
            this.cboPort.Name = "cboPort";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // FrmGpsSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.cboBaud);
            this.Controls.Add(this.cboPort);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.cboInterval);
            this.Controls.Add(this.cbo_BLHType);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.chkAutoCenter);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picKeyBoard);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.txtAge);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label24);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label20);
            this.Controls.Add(this.txtAnteH);
            this.Controls.Add(this.cboCutoff);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmGpsSet";
            this.Load += new System.EventHandler(this.FrmGpsSet_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ComboBox cboCutoff;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox txtAnteH;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtAge;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.PictureBox picKeyBoard;
        private System.Windows.Forms.CheckBox chkAutoCenter;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbo_BLHType;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cboInterval;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cboBaud;
        private System.Windows.Forms.ComboBox cboPort;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
    }
}
