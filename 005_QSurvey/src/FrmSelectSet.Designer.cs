namespace QSurvey {
    partial class FrmSelectSet {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSelectSet));
            this.label1 = new System.Windows.Forms.Label();
            this.chkPoint = new System.Windows.Forms.CheckBox();
            this.chkLine = new System.Windows.Forms.CheckBox();
            this.chkPoly = new System.Windows.Forms.CheckBox();
            this.chkDtl = new System.Windows.Forms.CheckBox();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.picOK = new System.Windows.Forms.PictureBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtSplit = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // chkPoint
            // 
            resources.ApplyResources(this.chkPoint, "chkPoint");
            this.chkPoint.Name = "chkPoint";
            // 
            // chkLine
            // 
            resources.ApplyResources(this.chkLine, "chkLine");
            this.chkLine.Name = "chkLine";
            // 
            // chkPoly
            // 
            resources.ApplyResources(this.chkPoly, "chkPoly");
            this.chkPoly.Name = "chkPoly";
            // 
            // chkDtl
            // 
            resources.ApplyResources(this.chkDtl, "chkDtl");
            this.chkDtl.Name = "chkDtl";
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
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // txtSplit
            // 
            resources.ApplyResources(this.txtSplit, "txtSplit");
            this.txtSplit.BackColor = System.Drawing.Color.Gray;
            this.txtSplit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSplit.Name = "txtSplit";
            // 
            // FrmSelectSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.chkPoly);
            this.Controls.Add(this.chkLine);
            this.Controls.Add(this.chkDtl);
            this.Controls.Add(this.chkPoint);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmSelectSet";
            this.Load += new System.EventHandler(this.SelectSet_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkPoint;
        private System.Windows.Forms.CheckBox chkLine;
        private System.Windows.Forms.CheckBox chkPoly;
        private System.Windows.Forms.CheckBox chkDtl;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtSplit;
    }
}
