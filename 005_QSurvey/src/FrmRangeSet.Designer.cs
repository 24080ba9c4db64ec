namespace QSurvey
{
    partial class FrmRangeSet
    {
        private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmRangeSet));
            this.panel_BaseSet = new System.Windows.Forms.Panel();
            this.btnExit = new System.Windows.Forms.Button();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.btnPause = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.labelGGA = new System.Windows.Forms.Label();
            this.button_Connect = new System.Windows.Forms.Button();
            this.comboBox_Com = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label_L_Y = new System.Windows.Forms.Label();
            this.textBox_L_Y = new System.Windows.Forms.TextBox();
            this.textBox_H = new System.Windows.Forms.TextBox();
            this.label_H = new System.Windows.Forms.Label();
            this.textBox_B_X = new System.Windows.Forms.TextBox();
            this.label_B_X = new System.Windows.Forms.Label();
            this.timer_BLHGet = new System.Windows.Forms.Timer();
            this.panel_BlueTooth = new System.Windows.Forms.Panel();
            this.button_Mconnect = new System.Windows.Forms.Button();
            this.listBox_BlueToothList = new System.Windows.Forms.ListBox();
            this.button_Exit = new System.Windows.Forms.Button();
            this.button_Search = new System.Windows.Forms.Button();
            this.panel_BaseSet.SuspendLayout();
            this.panel_BlueTooth.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_BaseSet
            // 
            this.panel_BaseSet.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.panel_BaseSet.Controls.Add(this.btnExit);
            this.panel_BaseSet.Controls.Add(this.comboBox1);
            this.panel_BaseSet.Controls.Add(this.btnPause);
            this.panel_BaseSet.Controls.Add(this.button1);
            this.panel_BaseSet.Controls.Add(this.textBox1);
            this.panel_BaseSet.Controls.Add(this.labelGGA);
            this.panel_BaseSet.Controls.Add(this.button_Connect);
            this.panel_BaseSet.Controls.Add(this.comboBox_Com);
            this.panel_BaseSet.Controls.Add(this.label2);
            this.panel_BaseSet.Controls.Add(this.label1);
            this.panel_BaseSet.Controls.Add(this.label_L_Y);
            this.panel_BaseSet.Controls.Add(this.textBox_L_Y);
            this.panel_BaseSet.Controls.Add(this.textBox_H);
            this.panel_BaseSet.Controls.Add(this.label_H);
            this.panel_BaseSet.Controls.Add(this.textBox_B_X);
            this.panel_BaseSet.Controls.Add(this.label_B_X);
            resources.ApplyResources(this.panel_BaseSet, "panel_BaseSet");
            this.panel_BaseSet.Name = "panel_BaseSet";
            // 
            // btnExit
            // 
            this.btnExit.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.Name = "btnExit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // comboBox1
            // 
            this.comboBox1.Items.Add(resources.GetString("comboBox1.Items"));
            this.comboBox1.Items.Add(resources.GetString("comboBox1.Items1"));
            this.comboBox1.Items.Add(resources.GetString("comboBox1.Items2"));
            resources.ApplyResources(this.comboBox1, "comboBox1");
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // btnPause
            // 
            this.btnPause.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            resources.ApplyResources(this.btnPause, "btnPause");
            this.btnPause.Name = "btnPause";
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            // 
            // labelGGA
            // 
            resources.ApplyResources(this.labelGGA, "labelGGA");
            this.labelGGA.Name = "labelGGA";
            // 
            // button_Connect
            // 
            this.button_Connect.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            resources.ApplyResources(this.button_Connect, "button_Connect");
            this.button_Connect.Name = "button_Connect";
            this.button_Connect.Click += new System.EventHandler(this.button_Connect_Click);
            // 
            // comboBox_Com
            // 
            this.comboBox_Com.Items.Add(resources.GetString("comboBox_Com.Items"));
            this.comboBox_Com.Items.Add(resources.GetString("comboBox_Com.Items1"));
            resources.ApplyResources(this.comboBox_Com, "comboBox_Com");
            this.comboBox_Com.Name = "comboBox_Com";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.label2.ParentChanged += new System.EventHandler(this.label2_ParentChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label_L_Y
            // 
            resources.ApplyResources(this.label_L_Y, "label_L_Y");
            this.label_L_Y.Name = "label_L_Y";
            // 
            // textBox_L_Y
            // 
            resources.ApplyResources(this.textBox_L_Y, "textBox_L_Y");
            this.textBox_L_Y.Name = "textBox_L_Y";
            // 
            // textBox_H
            // 
            resources.ApplyResources(this.textBox_H, "textBox_H");
            this.textBox_H.Name = "textBox_H";
            // 
            // label_H
            // 
            resources.ApplyResources(this.label_H, "label_H");
            this.label_H.Name = "label_H";
            // 
            // textBox_B_X
            // 
            resources.ApplyResources(this.textBox_B_X, "textBox_B_X");
            this.textBox_B_X.Name = "textBox_B_X";
            // 
            // label_B_X
            // 
            resources.ApplyResources(this.label_B_X, "label_B_X");
            this.label_B_X.Name = "label_B_X";
            // 
            // timer_BLHGet
            // 
            this.timer_BLHGet.Interval = 1000;
            this.timer_BLHGet.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // panel_BlueTooth
            // 
            this.panel_BlueTooth.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.panel_BlueTooth.Controls.Add(this.button_Mconnect);
            this.panel_BlueTooth.Controls.Add(this.listBox_BlueToothList);
            this.panel_BlueTooth.Controls.Add(this.button_Exit);
            this.panel_BlueTooth.Controls.Add(this.button_Search);
            resources.ApplyResources(this.panel_BlueTooth, "panel_BlueTooth");
            this.panel_BlueTooth.Name = "panel_BlueTooth";
            // 
            // button_Mconnect
            // 
            this.button_Mconnect.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            resources.ApplyResources(this.button_Mconnect, "button_Mconnect");
            this.button_Mconnect.Name = "button_Mconnect";
            this.button_Mconnect.Click += new System.EventHandler(this.button_Mconnect_Click);
            // 
            // listBox_BlueToothList
            // 
            resources.ApplyResources(this.listBox_BlueToothList, "listBox_BlueToothList");
            this.listBox_BlueToothList.Name = "listBox_BlueToothList";
            // 
            // button_Exit
            // 
            this.button_Exit.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            resources.ApplyResources(this.button_Exit, "button_Exit");
            this.button_Exit.Name = "button_Exit";
            this.button_Exit.Click += new System.EventHandler(this.button_Exit_Click);
            // 
            // button_Search
            // 
            this.button_Search.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            resources.ApplyResources(this.button_Search, "button_Search");
            this.button_Search.Name = "button_Search";
            this.button_Search.Click += new System.EventHandler(this.button_Search_Click);
            // 
            // FrmRangeSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.Controls.Add(this.panel_BaseSet);
            this.Controls.Add(this.panel_BlueTooth);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmRangeSet";
            this.panel_BaseSet.ResumeLayout(false);
            this.panel_BlueTooth.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel_BaseSet;
        private System.Windows.Forms.Button button_Connect;
        private System.Windows.Forms.ComboBox comboBox_Com;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label_L_Y;
        private System.Windows.Forms.TextBox textBox_L_Y;
        private System.Windows.Forms.TextBox textBox_H;
        private System.Windows.Forms.Label label_H;
        private System.Windows.Forms.TextBox textBox_B_X;
        private System.Windows.Forms.Label label_B_X;
        private System.Windows.Forms.Timer timer_BLHGet;
        private System.Windows.Forms.Label labelGGA;
        private System.Windows.Forms.Panel panel_BlueTooth;
        private System.Windows.Forms.Button button_Mconnect;
        private System.Windows.Forms.ListBox listBox_BlueToothList;
        private System.Windows.Forms.Button button_Exit;
        private System.Windows.Forms.Button button_Search;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnPause;
    }
}
