namespace QSurvey
{
    partial class FrmSqlQuery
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSqlQuery));
            this.picCancel = new System.Windows.Forms.PictureBox();
            this.picKey = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtSplit = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnEqual = new System.Windows.Forms.Button();
            this.btnNotEqual = new System.Windows.Forms.Button();
            this.btnBigger = new System.Windows.Forms.Button();
            this.btnLess = new System.Windows.Forms.Button();
            this.btnBigerEqual = new System.Windows.Forms.Button();
            this.btnLessEqual = new System.Windows.Forms.Button();
            this.btnAnySingle = new System.Windows.Forms.Button();
            this.btnIs = new System.Windows.Forms.Button();
            this.btnAnd = new System.Windows.Forms.Button();
            this.btnOr = new System.Windows.Forms.Button();
            this.btnNot = new System.Windows.Forms.Button();
            this.btnLike = new System.Windows.Forms.Button();
            this.btnGetUniqueValue = new System.Windows.Forms.Button();
            this.btnMultiChars = new System.Windows.Forms.Button();
            this.txtQuery = new System.Windows.Forms.TextBox();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnVerify = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.lstFields = new System.Windows.Forms.ListBox();
            this.lstValues = new System.Windows.Forms.ListBox();
            this.openSQLCommand = new System.Windows.Forms.OpenFileDialog();
            this.saveSQLCommand = new System.Windows.Forms.SaveFileDialog();
            this.btnLeftKH = new System.Windows.Forms.Button();
            this.btnRightKH = new System.Windows.Forms.Button();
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
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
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
            // btnEqual
            // 
            resources.ApplyResources(this.btnEqual, "btnEqual");
            this.btnEqual.Name = "btnEqual";
            this.btnEqual.Click += new System.EventHandler(this.btnEqual_Click);
            // 
            // btnNotEqual
            // 
            resources.ApplyResources(this.btnNotEqual, "btnNotEqual");
            this.btnNotEqual.Name = "btnNotEqual";
            this.btnNotEqual.Click += new System.EventHandler(this.btnNotEqual_Click);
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
            // btnBigerEqual
            // 
            resources.ApplyResources(this.btnBigerEqual, "btnBigerEqual");
            this.btnBigerEqual.Name = "btnBigerEqual";
            this.btnBigerEqual.Click += new System.EventHandler(this.btnBigerEqual_Click);
            // 
            // btnLessEqual
            // 
            resources.ApplyResources(this.btnLessEqual, "btnLessEqual");
            this.btnLessEqual.Name = "btnLessEqual";
            this.btnLessEqual.Click += new System.EventHandler(this.btnLessEqual_Click);
            // 
            // btnAnySingle
            // 
            resources.ApplyResources(this.btnAnySingle, "btnAnySingle");
            this.btnAnySingle.Name = "btnAnySingle";
            this.btnAnySingle.Click += new System.EventHandler(this.btnAnySingle_Click);
            // 
            // btnIs
            // 
            resources.ApplyResources(this.btnIs, "btnIs");
            this.btnIs.Name = "btnIs";
            this.btnIs.Click += new System.EventHandler(this.btnIs_Click);
            // 
            // btnAnd
            // 
            resources.ApplyResources(this.btnAnd, "btnAnd");
            this.btnAnd.Name = "btnAnd";
            this.btnAnd.Click += new System.EventHandler(this.btnAnd_Click);
            // 
            // btnOr
            // 
            resources.ApplyResources(this.btnOr, "btnOr");
            this.btnOr.Name = "btnOr";
            this.btnOr.Click += new System.EventHandler(this.btnOr_Click);
            // 
            // btnNot
            // 
            resources.ApplyResources(this.btnNot, "btnNot");
            this.btnNot.Name = "btnNot";
            this.btnNot.Click += new System.EventHandler(this.btnNot_Click);
            // 
            // btnLike
            // 
            resources.ApplyResources(this.btnLike, "btnLike");
            this.btnLike.Name = "btnLike";
            this.btnLike.Click += new System.EventHandler(this.btnLike_Click);
            // 
            // btnGetUniqueValue
            // 
            resources.ApplyResources(this.btnGetUniqueValue, "btnGetUniqueValue");
            this.btnGetUniqueValue.Name = "btnGetUniqueValue";
            this.btnGetUniqueValue.Click += new System.EventHandler(this.btnGetUniqueValue_Click);
            // 
            // btnMultiChars
            // 
            resources.ApplyResources(this.btnMultiChars, "btnMultiChars");
            this.btnMultiChars.Name = "btnMultiChars";
            this.btnMultiChars.Click += new System.EventHandler(this.btnMultiChars_Click);
            // 
            // txtQuery
            // 
            resources.ApplyResources(this.txtQuery, "txtQuery");
            this.txtQuery.Name = "txtQuery";
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClear
            // 
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnVerify
            // 
            resources.ApplyResources(this.btnVerify, "btnVerify");
            this.btnVerify.Name = "btnVerify";
            this.btnVerify.Click += new System.EventHandler(this.btnVerify_Click);
            // 
            // btnLoad
            // 
            resources.ApplyResources(this.btnLoad, "btnLoad");
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // lstFields
            // 
            resources.ApplyResources(this.lstFields, "lstFields");
            this.lstFields.Name = "lstFields";
            this.lstFields.SelectedIndexChanged += new System.EventHandler(this.lstFields_SelectedIndexChanged);
            // 
            // lstValues
            // 
            resources.ApplyResources(this.lstValues, "lstValues");
            this.lstValues.Name = "lstValues";
            this.lstValues.SelectedIndexChanged += new System.EventHandler(this.lstValues_SelectedIndexChanged);
            // 
            // openSQLCommand
            // 
            resources.ApplyResources(this.openSQLCommand, "openSQLCommand");
            this.openSQLCommand.FilterIndex = 0;
            // 
            // saveSQLCommand
            // 
            resources.ApplyResources(this.saveSQLCommand, "saveSQLCommand");
            // 
            // btnLeftKH
            // 
            resources.ApplyResources(this.btnLeftKH, "btnLeftKH");
            this.btnLeftKH.Name = "btnLeftKH";
            this.btnLeftKH.Click += new System.EventHandler(this.btnLeftKH_Click);
            // 
            // btnRightKH
            // 
            resources.ApplyResources(this.btnRightKH, "btnRightKH");
            this.btnRightKH.Name = "btnRightKH";
            this.btnRightKH.Click += new System.EventHandler(this.btnRightKH_Click);
            // 
            // FrmSqlQuery
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.lstValues);
            this.Controls.Add(this.lstFields);
            this.Controls.Add(this.txtQuery);
            this.Controls.Add(this.btnGetUniqueValue);
            this.Controls.Add(this.btnLike);
            this.Controls.Add(this.btnNot);
            this.Controls.Add(this.btnLessEqual);
            this.Controls.Add(this.btnOr);
            this.Controls.Add(this.btnBigerEqual);
            this.Controls.Add(this.btnAnd);
            this.Controls.Add(this.btnLess);
            this.Controls.Add(this.btnIs);
            this.Controls.Add(this.btnBigger);
            this.Controls.Add(this.btnNotEqual);
            this.Controls.Add(this.btnRightKH);
            this.Controls.Add(this.btnLeftKH);
            this.Controls.Add(this.btnMultiChars);
            this.Controls.Add(this.btnAnySingle);
            this.Controls.Add(this.btnVerify);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnEqual);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.picCancel);
            this.Controls.Add(this.picKey);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtSplit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmSqlQuery";
            this.Load += new System.EventHandler(this.FrmSqlQuery_Load);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.PictureBox picCancel;
        private System.Windows.Forms.PictureBox picKey;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnEqual;
        private System.Windows.Forms.Button btnNotEqual;
        private System.Windows.Forms.Button btnBigger;
        private System.Windows.Forms.Button btnLess;
        private System.Windows.Forms.Button btnBigerEqual;
        private System.Windows.Forms.Button btnLessEqual;
        private System.Windows.Forms.Button btnAnySingle;
        private System.Windows.Forms.Button btnIs;
        private System.Windows.Forms.Button btnAnd;
        private System.Windows.Forms.Button btnOr;
        private System.Windows.Forms.Button btnNot;
        private System.Windows.Forms.Button btnLike;
        private System.Windows.Forms.Button btnGetUniqueValue;
        private System.Windows.Forms.Button btnMultiChars;
        private System.Windows.Forms.TextBox txtQuery;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnVerify;
        private System.Windows.Forms.Button btnLoad;
        private System.Windows.Forms.ListBox lstFields;
        private System.Windows.Forms.ListBox lstValues;
        private System.Windows.Forms.OpenFileDialog openSQLCommand;
        private System.Windows.Forms.SaveFileDialog saveSQLCommand;
        private System.Windows.Forms.Button btnLeftKH;
        private System.Windows.Forms.Button btnRightKH;
    }
}
