namespace QSurvey
{
    partial class FrmModifyAtt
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmModifyAtt));
            this.picCancel = new System.Windows.Forms.PictureBox();
            this.picKey = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtSplit = new System.Windows.Forms.TextBox();
            this.panControl = new System.Windows.Forms.Panel();
            this.picOK = new System.Windows.Forms.PictureBox();
            this.picEdit = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // picCancel
            // 
            resources.ApplyResources(this.picCancel, "picCancel");
            this.picCancel.Name = "picCancel";
            this.picCancel.Click += new System.EventHandler(this.picCancel_Click);
            // 
            // picKey
            // 
            resources.ApplyResources(this.picKey, "picKey");
            this.picKey.Name = "picKey";
            this.picKey.Click += new System.EventHandler(this.picKey_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtSplit
            // 
            this.txtSplit.BackColor = System.Drawing.Color.Gray;
            this.txtSplit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.txtSplit, "txtSplit");
            this.txtSplit.Name = "txtSplit";
            // 
            // panControl
            // 
            resources.ApplyResources(this.panControl, "panControl");
            this.panControl.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.panControl.Name = "panControl";
            // 
            // picOK
            // 
            resources.ApplyResources(this.picOK, "picOK");
            this.picOK.Name = "picOK";
            this.picOK.Click += new System.EventHandler(this.picOK_Click);
            // 
            // picEdit
            // 
            resources.ApplyResources(this.picEdit, "picEdit");
            this.picEdit.Name = "picEdit";
            this.picEdit.Click += new System.EventHandler(this.picEdit_Click);
            // 
            // FrmModifyAtt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ControlBox = false;
            this.Controls.Add(this.picEdit);
            this.Controls.Add(this.panControl);
            this.Controls.Add(this.picCancel);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.picKey);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtSplit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmModifyAtt";
            this.Load += new System.EventHandler(this.FrmModifyAtt_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PictureBox picCancel;
        private System.Windows.Forms.PictureBox picKey;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtSplit;
        public System.Windows.Forms.Panel panControl;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picEdit;
    }
}
