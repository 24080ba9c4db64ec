namespace QSurvey
{
    partial class FrmEditAtt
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmEditAtt));
            this.label1 = new System.Windows.Forms.Label();
            this.txtSplit = new System.Windows.Forms.TextBox();
            this.imgType = new System.Windows.Forms.ImageList();
            this.panControl = new System.Windows.Forms.Panel();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.picOK = new System.Windows.Forms.PictureBox();
            this.picAdd = new System.Windows.Forms.PictureBox();
            this.picEdit = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtSplit
            // 
            resources.ApplyResources(this.txtSplit, "txtSplit");
            this.txtSplit.BackColor = System.Drawing.Color.Gray;
            this.txtSplit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSplit.Name = "txtSplit";
            // 
            // imgType
            // 
            resources.ApplyResources(this.imgType, "imgType");
            this.imgType.Images.Clear();
            this.imgType.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.imgType.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.imgType.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            // 
            // panControl
            // 
            resources.ApplyResources(this.panControl, "panControl");
            this.panControl.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.panControl.Name = "panControl";
            // 
            // picClose
            // 
            resources.ApplyResources(this.picClose, "picClose");
            this.picClose.Name = "picClose";
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // picOK
            // 
            resources.ApplyResources(this.picOK, "picOK");
            this.picOK.Name = "picOK";
            this.picOK.Click += new System.EventHandler(this.picOK_Click);
            // 
            // picAdd
            // 
            resources.ApplyResources(this.picAdd, "picAdd");
            this.picAdd.Name = "picAdd";
            this.picAdd.Click += new System.EventHandler(this.picAdd_Click);
            // 
            // picEdit
            // 
            resources.ApplyResources(this.picEdit, "picEdit");
            this.picEdit.Name = "picEdit";
            this.picEdit.Click += new System.EventHandler(this.picEdit_Click);
            // 
            // FrmEditAtt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.Controls.Add(this.picEdit);
            this.Controls.Add(this.picAdd);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panControl);
            this.Controls.Add(this.txtSplit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmEditAtt";
            this.Load += new System.EventHandler(this.FrmEditAtt_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Panel panControl;
        private System.Windows.Forms.ImageList imgType;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picAdd;
        private System.Windows.Forms.PictureBox picEdit;
    }
}
