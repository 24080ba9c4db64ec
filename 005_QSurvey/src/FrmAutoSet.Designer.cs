using CSharpAlg;namespace QSurvey
{
    using System;
    using System.ComponentModel;
    partial class FrmAutoSet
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
       void InitializeComponent()
       {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAutoSet));
          this.rdoDis = new System.Windows.Forms.RadioButton();
          this.rdoTime = new System.Windows.Forms.RadioButton();
          this.picOK = new System.Windows.Forms.PictureBox();
          this.picCancel = new System.Windows.Forms.PictureBox();
          this.label1 = new System.Windows.Forms.Label();
          this.txtSplit = new System.Windows.Forms.TextBox();
          this.txtInter = new System.Windows.Forms.TextBox();
          this.lblIntervalUnit = new System.Windows.Forms.Label();
          this.lblRecord = new System.Windows.Forms.Label();
          this.label4 = new System.Windows.Forms.Label();
          this.picKeyBoard = new System.Windows.Forms.PictureBox();
          this.SuspendLayout();
          resources.ApplyResources(this.rdoDis, "rdoDis");
          this.rdoDis.Name = "rdoDis";
          this.rdoDis.TabStop = false;
          this.rdoDis.CheckedChanged += new System.EventHandler(this.rdoDis_CheckedChanged);
          this.rdoTime.Checked = true;
          resources.ApplyResources(this.rdoTime, "rdoTime");
          this.rdoTime.Name = "rdoTime";
          this.rdoTime.CheckedChanged += new System.EventHandler(this.rdoTime_CheckedChanged);
          resources.ApplyResources(this.picOK, "picOK");
          this.picOK.Name = "picOK";
          this.picOK.Click += new System.EventHandler(this.picOK_Click);
          resources.ApplyResources(this.picCancel, "picCancel");
          this.picCancel.Name = "picCancel";
          this.picCancel.Click += new System.EventHandler(this.picCancel_Click);
          resources.ApplyResources(this.label1, "label1");
          this.label1.Name = "label1";
          this.txtSplit.BackColor = System.Drawing.Color.Gray;
          this.txtSplit.BorderStyle = System.Windows.Forms.BorderStyle.None;
          resources.ApplyResources(this.txtSplit, "txtSplit");
          this.txtSplit.Name = "txtSplit";
          resources.ApplyResources(this.txtInter, "txtInter");
          this.txtInter.Name = "txtInter";
          resources.ApplyResources(this.lblIntervalUnit, "lblIntervalUnit");
          this.lblIntervalUnit.Name = "lblIntervalUnit";
          resources.ApplyResources(this.lblRecord, "lblRecord");
          this.lblRecord.Name = "lblRecord";
          resources.ApplyResources(this.label4, "label4");
          this.label4.Name = "label4";
          resources.ApplyResources(this.picKeyBoard, "picKeyBoard");
          this.picKeyBoard.Name = "picKeyBoard";
          this.picKeyBoard.Click += new System.EventHandler(this.picKeyBoard_Click_1);
          this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
          resources.ApplyResources(this, "$this");
          this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
          this.Controls.Add(this.picKeyBoard);
          this.Controls.Add(this.rdoDis);
          this.Controls.Add(this.rdoTime);
          this.Controls.Add(this.picOK);
          this.Controls.Add(this.picCancel);
          this.Controls.Add(this.label1);
          this.Controls.Add(this.txtSplit);
          this.Controls.Add(this.txtInter);
          this.Controls.Add(this.lblIntervalUnit);
          this.Controls.Add(this.lblRecord);
          this.Controls.Add(this.label4);
          this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
          this.Name = "FrmAutoSet";
          this.ResumeLayout(false);
       }
        #endregion

        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.Label lblRecord;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox picKeyBoard;
        public System.Windows.Forms.RadioButton rdoDis;
        public System.Windows.Forms.RadioButton rdoTime;
        public System.Windows.Forms.TextBox txtInter;
        public System.Windows.Forms.Label lblIntervalUnit;
    }
}
