namespace QSurvey
{
    partial class FrmEditLayer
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmEditLayer));
            this.lstFeature = new System.Windows.Forms.ListView();
            this.clhFeatuteType = new System.Windows.Forms.ColumnHeader();
            this.clhFeature = new System.Windows.Forms.ColumnHeader();
            this.clhView = new System.Windows.Forms.ColumnHeader();
            this.clhEdit = new System.Windows.Forms.ColumnHeader();
            this.imgFeaTyp = new System.Windows.Forms.ImageList();
            this.txtSplit = new System.Windows.Forms.TextBox();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnList = new System.Windows.Forms.Button();
            this.btnLayerInfo = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnAllLyr = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.picOK = new System.Windows.Forms.PictureBox();
            this.picCancel = new System.Windows.Forms.PictureBox();
            this.btnConnectPoint = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lstFeature
            // 
            this.lstFeature.Columns.Add(this.clhFeatuteType);
            this.lstFeature.Columns.Add(this.clhFeature);
            this.lstFeature.Columns.Add(this.clhView);
            this.lstFeature.Columns.Add(this.clhEdit);
            this.lstFeature.FullRowSelect = true;
            resources.ApplyResources(this.lstFeature, "lstFeature");
            this.lstFeature.Name = "lstFeature";
            this.lstFeature.SmallImageList = this.imgFeaTyp;
            this.lstFeature.View = System.Windows.Forms.View.Details;
            this.lstFeature.SelectedIndexChanged += new System.EventHandler(this.lstFeature_SelectedIndexChanged);
            this.lstFeature.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lstFeature_ColumnClick);
            // 
            // clhFeatuteType
            // 
            resources.ApplyResources(this.clhFeatuteType, "clhFeatuteType");
            // 
            // clhFeature
            // 
            resources.ApplyResources(this.clhFeature, "clhFeature");
            // 
            // clhView
            // 
            resources.ApplyResources(this.clhView, "clhView");
            // 
            // clhEdit
            // 
            resources.ApplyResources(this.clhEdit, "clhEdit");
            // 
            // imgFeaTyp
            // 
            this.imgFeaTyp.Images.Clear();
            this.imgFeaTyp.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.imgFeaTyp.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.imgFeaTyp.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            // 
            // txtSplit
            // 
            this.txtSplit.BackColor = System.Drawing.Color.Gray;
            this.txtSplit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.txtSplit, "txtSplit");
            this.txtSplit.Name = "txtSplit";
            // 
            // btnUp
            // 
            resources.ApplyResources(this.btnUp, "btnUp");
            this.btnUp.Name = "btnUp";
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            resources.ApplyResources(this.btnDown, "btnDown");
            this.btnDown.Name = "btnDown";
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // btnList
            // 
            resources.ApplyResources(this.btnList, "btnList");
            this.btnList.Name = "btnList";
            this.btnList.Click += new System.EventHandler(this.btnList_Click);
            // 
            // btnLayerInfo
            // 
            resources.ApplyResources(this.btnLayerInfo, "btnLayerInfo");
            this.btnLayerInfo.Name = "btnLayerInfo";
            this.btnLayerInfo.Click += new System.EventHandler(this.btnLayerInfo_Click);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnAllLyr
            // 
            resources.ApplyResources(this.btnAllLyr, "btnAllLyr");
            this.btnAllLyr.Name = "btnAllLyr";
            this.btnAllLyr.Click += new System.EventHandler(this.btnAllLyr_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // picOK
            // 
            resources.ApplyResources(this.picOK, "picOK");
            this.picOK.Name = "picOK";
            this.picOK.Click += new System.EventHandler(this.picOK_Click);
            // 
            // picCancel
            // 
            resources.ApplyResources(this.picCancel, "picCancel");
            this.picCancel.Name = "picCancel";
            this.picCancel.Click += new System.EventHandler(this.picCancel_Click);
            // 
            // btnConnectPoint
            // 
            resources.ApplyResources(this.btnConnectPoint, "btnConnectPoint");
            this.btnConnectPoint.Name = "btnConnectPoint";
            this.btnConnectPoint.Click += new System.EventHandler(this.btnConnectPoint_Click);
            // 
            // FrmEditLayer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.btnConnectPoint);
            this.Controls.Add(this.picCancel);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnAllLyr);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnLayerInfo);
            this.Controls.Add(this.btnList);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.lstFeature);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmEditLayer";
            this.Load += new System.EventHandler(this.EditLayer_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ColumnHeader clhFeatuteType;
        private System.Windows.Forms.ColumnHeader clhFeature;
        private System.Windows.Forms.ColumnHeader clhView;
        private System.Windows.Forms.ColumnHeader clhEdit;
        private System.Windows.Forms.TextBox txtSplit;
        public System.Windows.Forms.ListView lstFeature;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Button btnList;
        private System.Windows.Forms.Button btnLayerInfo;
        private System.Windows.Forms.ImageList imgFeaTyp;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnAllLyr;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picCancel;
        private System.Windows.Forms.Button btnConnectPoint;
    }
}
