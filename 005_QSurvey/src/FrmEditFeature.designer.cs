namespace QSurvey
{
    partial class FrmEditFeature
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmEditFeature));
            this.label1 = new System.Windows.Forms.Label();
            this.txtSplit = new System.Windows.Forms.TextBox();
            this.btnAtt = new System.Windows.Forms.Button();
            this.lstFeature = new System.Windows.Forms.ListView();
            this.clhType = new System.Windows.Forms.ColumnHeader();
            this.clhFeature = new System.Windows.Forms.ColumnHeader();
            this.imgType = new System.Windows.Forms.ImageList();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.checkBox_SaveLast = new System.Windows.Forms.CheckBox();
            this.picRec = new System.Windows.Forms.PictureBox();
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
            // btnAtt
            // 
            resources.ApplyResources(this.btnAtt, "btnAtt");
            this.btnAtt.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.btnAtt.Name = "btnAtt";
            this.btnAtt.Click += new System.EventHandler(this.btnAtt_Click);
            // 
            // lstFeature
            // 
            resources.ApplyResources(this.lstFeature, "lstFeature");
            this.lstFeature.BackColor = System.Drawing.Color.White;
            this.lstFeature.Columns.Add(this.clhType);
            this.lstFeature.Columns.Add(this.clhFeature);
            this.lstFeature.FullRowSelect = true;
            this.lstFeature.Name = "lstFeature";
            this.lstFeature.SmallImageList = this.imgType;
            this.lstFeature.View = System.Windows.Forms.View.Details;
            // 
            // clhType
            // 
            resources.ApplyResources(this.clhType, "clhType");
            // 
            // clhFeature
            // 
            resources.ApplyResources(this.clhFeature, "clhFeature");
            // 
            // imgType
            // 
            resources.ApplyResources(this.imgType, "imgType");
            this.imgType.Images.Clear();
            this.imgType.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.imgType.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.imgType.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            // 
            // picClose
            // 
            resources.ApplyResources(this.picClose, "picClose");
            this.picClose.Name = "picClose";
            this.picClose.Click += new System.EventHandler(this.picClose_Click_1);
            // 
            // checkBox_SaveLast
            // 
            resources.ApplyResources(this.checkBox_SaveLast, "checkBox_SaveLast");
            this.checkBox_SaveLast.Name = "checkBox_SaveLast";
            // 
            // picRec
            // 
            resources.ApplyResources(this.picRec, "picRec");
            this.picRec.Name = "picRec";
            this.picRec.Click += new System.EventHandler(this.picRec_Click);
            // 
            // FrmEditFeature
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.checkBox_SaveLast);
            this.Controls.Add(this.btnAtt);
            this.Controls.Add(this.picRec);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.lstFeature);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtSplit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmEditFeature";
            this.Load += new System.EventHandler(this.FrmEditFeature_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.Button btnAtt;
        public System.Windows.Forms.ListView lstFeature;
        private System.Windows.Forms.ColumnHeader clhType;
        private System.Windows.Forms.ColumnHeader clhFeature;
        private System.Windows.Forms.ImageList imgType;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.CheckBox checkBox_SaveLast;
        private System.Windows.Forms.PictureBox picRec;

    }
}
