namespace QSurvey
{
    partial class FrmDwList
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDwList));
            this.picCancel = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtSplit = new System.Windows.Forms.TextBox();
            this.picKey = new System.Windows.Forms.PictureBox();
            this.lstRecDw = new System.Windows.Forms.ListView();
            this.btnSearchMode = new System.Windows.Forms.Button();
            this.btnLast = new System.Windows.Forms.Button();
            this.btnPreview = new System.Windows.Forms.Button();
            this.btnStart = new System.Windows.Forms.Button();
            this.label_Search = new System.Windows.Forms.Label();
            this.btnUpdateAtt = new System.Windows.Forms.Button();
            this.btnBigger = new System.Windows.Forms.Button();
            this.btnLess = new System.Windows.Forms.Button();
            this.lblPageInfo = new System.Windows.Forms.Label();
            this.numericUpDown_Page = new System.Windows.Forms.NumericUpDown();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnUpdateCoord = new System.Windows.Forms.Button();
            this.lblDwStatus = new System.Windows.Forms.Label();
            this.btnUploadEntity = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // picCancel
            // 
            resources.ApplyResources(this.picCancel, "picCancel");
            this.picCancel.Name = "picCancel";
            this.picCancel.Click += new System.EventHandler(this.picCancel_Click);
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
            // picKey
            // 
            resources.ApplyResources(this.picKey, "picKey");
            this.picKey.Name = "picKey";
            this.picKey.Click += new System.EventHandler(this.picKey_Click);
            // 
            // lstRecDw
            // 
            resources.ApplyResources(this.lstRecDw, "lstRecDw");
            this.lstRecDw.Name = "lstRecDw";
            this.lstRecDw.View = System.Windows.Forms.View.Details;
            this.lstRecDw.SelectedIndexChanged += new System.EventHandler(this.lstRecDw_SelectedIndexChanged);
            // 
            // btnSearchMode
            // 
            resources.ApplyResources(this.btnSearchMode, "btnSearchMode");
            this.btnSearchMode.Name = "btnSearchMode";
            this.btnSearchMode.Click += new System.EventHandler(this.btnSearchMode_Click);
            // 
            // btnLast
            // 
            resources.ApplyResources(this.btnLast, "btnLast");
            this.btnLast.Name = "btnLast";
            this.btnLast.Click += new System.EventHandler(this.btnLast_Click);
            // 
            // btnPreview
            // 
            resources.ApplyResources(this.btnPreview, "btnPreview");
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // btnStart
            // 
            resources.ApplyResources(this.btnStart, "btnStart");
            this.btnStart.Name = "btnStart";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // label_Search
            // 
            this.label_Search.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.label_Search, "label_Search");
            this.label_Search.Name = "label_Search";
            // 
            // btnUpdateAtt
            // 
            this.btnUpdateAtt.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.btnUpdateAtt, "btnUpdateAtt");
            this.btnUpdateAtt.Name = "btnUpdateAtt";
            this.btnUpdateAtt.Click += new System.EventHandler(this.btnUpdateAtt_Click);
            // 
            // btnBigger
            // 
            resources.ApplyResources(this.btnBigger, "btnBigger");
            this.btnBigger.Name = "btnBigger";
            this.btnBigger.Click += new System.EventHandler(this.btnBigger_Click);
            // 
            // btnLess
            // 
            resources.ApplyResources(this.btnLess, "btnLess");
            this.btnLess.Name = "btnLess";
            this.btnLess.Click += new System.EventHandler(this.btnLess_Click);
            // 
            // lblPageInfo
            // 
            this.lblPageInfo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.lblPageInfo, "lblPageInfo");
            this.lblPageInfo.Name = "lblPageInfo";
            // 
            // numericUpDown_Page
            // 
            resources.ApplyResources(this.numericUpDown_Page, "numericUpDown_Page");
            this.numericUpDown_Page.Name = "numericUpDown_Page";
            this.numericUpDown_Page.ValueChanged += new System.EventHandler(this.numericUpDown_Page_ValueChanged);
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Name = "btnNext";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnUpdateCoord
            // 
            this.btnUpdateCoord.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.btnUpdateCoord, "btnUpdateCoord");
            this.btnUpdateCoord.Name = "btnUpdateCoord";
            this.btnUpdateCoord.Click += new System.EventHandler(this.btnUpdateCoord_Click);
            // 
            // lblDwStatus
            // 
            resources.ApplyResources(this.lblDwStatus, "lblDwStatus");
            this.lblDwStatus.Name = "lblDwStatus";
            // 
            // btnUploadEntity
            // 
            this.btnUploadEntity.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.btnUploadEntity, "btnUploadEntity");
            this.btnUploadEntity.Name = "btnUploadEntity";
            this.btnUploadEntity.Click += new System.EventHandler(this.btnUploadEntity_Click);
            // 
            // FrmDwList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.btnUploadEntity);
            this.Controls.Add(this.lblDwStatus);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnUpdateCoord);
            this.Controls.Add(this.btnUpdateAtt);
            this.Controls.Add(this.btnBigger);
            this.Controls.Add(this.btnLess);
            this.Controls.Add(this.lblPageInfo);
            this.Controls.Add(this.numericUpDown_Page);
            this.Controls.Add(this.btnSearchMode);
            this.Controls.Add(this.btnLast);
            this.Controls.Add(this.btnPreview);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.label_Search);
            this.Controls.Add(this.lstRecDw);
            this.Controls.Add(this.picCancel);
            this.Controls.Add(this.picKey);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtSplit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmDwList";
            this.Load += new System.EventHandler(this.FrmDwList_Load);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.PictureBox picCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.PictureBox picKey;
        private System.Windows.Forms.ListView lstRecDw;
        private System.Windows.Forms.Button btnSearchMode;
        private System.Windows.Forms.Button btnLast;
        private System.Windows.Forms.Button btnPreview;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Label label_Search;
        private System.Windows.Forms.Button btnUpdateAtt;
        private System.Windows.Forms.Button btnBigger;
        private System.Windows.Forms.Button btnLess;
        private System.Windows.Forms.Label lblPageInfo;
        private System.Windows.Forms.NumericUpDown numericUpDown_Page;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnUpdateCoord;
        private System.Windows.Forms.Label lblDwStatus;
        private System.Windows.Forms.Button btnUploadEntity;

    }
}
