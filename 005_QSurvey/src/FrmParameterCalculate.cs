/*
 * Loads CGbParas.m_TempPar into seven text boxes. On OK it sets isChange only if some box's text
 * differs from the value's ToString text. Only then are all seven parsed and written as a new
 * parameter set to the .dam file named after the project. A parse failure clears isChange and
 * keeps the dialog open, and Cancel writes nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QSurvey.Properties;
using QUADATIA.StaticMethod;

namespace QSurvey
{
    /// <summary>
    /// 坐标转换参数：显示并修改当前坐标系统的七参数（平移米、旋转秒、尺度ppm）。Changed ones are saved
    /// on OK into the library's .dam of the project's name and isChange is set, which
    /// FrmTools.button_ParCal_Click hands on to FrmDiffWork.menuTool_Click.
    /// </summary>
    public class FrmParameterCalculate : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.Label lblDx;
        private System.Windows.Forms.TextBox txtDx;
        private System.Windows.Forms.Label lblDy;
        private System.Windows.Forms.TextBox txtDy;
        private System.Windows.Forms.Label lblDz;
        private System.Windows.Forms.TextBox txtDz;
        private System.Windows.Forms.Label lblRx;
        private System.Windows.Forms.TextBox txtRx;
        private System.Windows.Forms.Label lblRy;
        private System.Windows.Forms.TextBox txtRy;
        private System.Windows.Forms.Label lblRz;
        private System.Windows.Forms.TextBox txtRz;
        private System.Windows.Forms.Label lblScale;
        private System.Windows.Forms.TextBox txtScale;

        /// <summary>
        /// 坐标系统是否已改变（FrmTools.isChange）
        /// </summary>
        public bool isChange;

        public FrmParameterCalculate()
        {
            InitializeComponent();
            CHotKey hotKey = new CHotKey(this, true);
            hotKey.HotKeyMap.Add(Keys.Escape, new EventHandler(picClose_Click));
            hotKey.HotKeyMap.Add(Keys.Enter, new EventHandler(picOK_Click));
            this.picOK.Image = Resources.OK;
            this.picClose.Image = Resources.cancel;
        }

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
            this.lblTitle = new System.Windows.Forms.Label();
            this.picOK = new System.Windows.Forms.PictureBox();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.txtSplit = new System.Windows.Forms.TextBox();
            this.lblDx = new System.Windows.Forms.Label();
            this.txtDx = new System.Windows.Forms.TextBox();
            this.lblDy = new System.Windows.Forms.Label();
            this.txtDy = new System.Windows.Forms.TextBox();
            this.lblDz = new System.Windows.Forms.Label();
            this.txtDz = new System.Windows.Forms.TextBox();
            this.lblRx = new System.Windows.Forms.Label();
            this.txtRx = new System.Windows.Forms.TextBox();
            this.lblRy = new System.Windows.Forms.Label();
            this.txtRy = new System.Windows.Forms.TextBox();
            this.lblRz = new System.Windows.Forms.Label();
            this.txtRz = new System.Windows.Forms.TextBox();
            this.lblScale = new System.Windows.Forms.Label();
            this.txtScale = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(4, 4);
            this.lblTitle.Size = new System.Drawing.Size(180, 20);
            this.lblTitle.Text = "Parameters";
            // 
            // picOK
            // 
            this.picOK.Location = new System.Drawing.Point(190, 0);
            this.picOK.Size = new System.Drawing.Size(24, 24);
            this.picOK.Click += new System.EventHandler(this.picOK_Click);
            // 
            // picClose
            // 
            this.picClose.Location = new System.Drawing.Point(216, 0);
            this.picClose.Size = new System.Drawing.Size(24, 24);
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // txtSplit
            // 
            this.txtSplit.BackColor = System.Drawing.Color.Gray;
            this.txtSplit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSplit.Multiline = true;
            this.txtSplit.Location = new System.Drawing.Point(0, 26);
            this.txtSplit.Size = new System.Drawing.Size(240, 2);
            // 
            // lblDx
            // 
            this.lblDx.Location = new System.Drawing.Point(8, 38);
            this.lblDx.Size = new System.Drawing.Size(60, 20);
            this.lblDx.Text = "Dx";
            // 
            // txtDx
            // 
            this.txtDx.Location = new System.Drawing.Point(70, 36);
            this.txtDx.Size = new System.Drawing.Size(160, 21);
            // 
            // lblDy
            // 
            this.lblDy.Location = new System.Drawing.Point(8, 66);
            this.lblDy.Size = new System.Drawing.Size(60, 20);
            this.lblDy.Text = "Dy";
            // 
            // txtDy
            // 
            this.txtDy.Location = new System.Drawing.Point(70, 64);
            this.txtDy.Size = new System.Drawing.Size(160, 21);
            // 
            // lblDz
            // 
            this.lblDz.Location = new System.Drawing.Point(8, 94);
            this.lblDz.Size = new System.Drawing.Size(60, 20);
            this.lblDz.Text = "Dz";
            // 
            // txtDz
            // 
            this.txtDz.Location = new System.Drawing.Point(70, 92);
            this.txtDz.Size = new System.Drawing.Size(160, 21);
            // 
            // lblRx
            // 
            this.lblRx.Location = new System.Drawing.Point(8, 122);
            this.lblRx.Size = new System.Drawing.Size(60, 20);
            this.lblRx.Text = "Rx";
            // 
            // txtRx
            // 
            this.txtRx.Location = new System.Drawing.Point(70, 120);
            this.txtRx.Size = new System.Drawing.Size(160, 21);
            // 
            // lblRy
            // 
            this.lblRy.Location = new System.Drawing.Point(8, 150);
            this.lblRy.Size = new System.Drawing.Size(60, 20);
            this.lblRy.Text = "Ry";
            // 
            // txtRy
            // 
            this.txtRy.Location = new System.Drawing.Point(70, 148);
            this.txtRy.Size = new System.Drawing.Size(160, 21);
            // 
            // lblRz
            // 
            this.lblRz.Location = new System.Drawing.Point(8, 178);
            this.lblRz.Size = new System.Drawing.Size(60, 20);
            this.lblRz.Text = "Rz";
            // 
            // txtRz
            // 
            this.txtRz.Location = new System.Drawing.Point(70, 176);
            this.txtRz.Size = new System.Drawing.Size(160, 21);
            // 
            // lblScale
            // 
            this.lblScale.Location = new System.Drawing.Point(8, 206);
            this.lblScale.Size = new System.Drawing.Size(60, 20);
            this.lblScale.Text = "Scale";
            // 
            // txtScale
            // 
            this.txtScale.Location = new System.Drawing.Point(70, 204);
            this.txtScale.Size = new System.Drawing.Size(160, 21);
            // 
            // FrmParameterCalculate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.txtScale);
            this.Controls.Add(this.lblScale);
            this.Controls.Add(this.txtRz);
            this.Controls.Add(this.lblRz);
            this.Controls.Add(this.txtRy);
            this.Controls.Add(this.lblRy);
            this.Controls.Add(this.txtRx);
            this.Controls.Add(this.lblRx);
            this.Controls.Add(this.txtDz);
            this.Controls.Add(this.lblDz);
            this.Controls.Add(this.txtDy);
            this.Controls.Add(this.lblDy);
            this.Controls.Add(this.txtDx);
            this.Controls.Add(this.lblDx);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmParameterCalculate";
            this.Text = "Parameters";
            this.Load += new System.EventHandler(this.FrmParameterCalculate_Load);
            this.ResumeLayout(false);
        }

        private void FrmParameterCalculate_Load(object sender, EventArgs e)
        {
            // Without current parameters, every box stays empty.
            QUADATIATempPar par = CGbParas.m_TempPar;
            if (par == null)
            {
                return;
            }
            this.txtDx.Text = par.Dx.ToString();
            this.txtDy.Text = par.Dy.ToString();
            this.txtDz.Text = par.Dz.ToString();
            this.txtRx.Text = par.Rx.ToString();
            this.txtRy.Text = par.Ry.ToString();
            this.txtRz.Text = par.Rz.ToString();
            this.txtScale.Text = par.Scale.ToString();
        }

        private void picOK_Click(object sender, EventArgs e)
        {
            TextBox[] boxes = new TextBox[] { this.txtDx, this.txtDy, this.txtDz, this.txtRx, this.txtRy, this.txtRz, this.txtScale };
            QUADATIATempPar par = CGbParas.m_TempPar;
            // The texts are rebuilt exactly as the Load handler formats them, so an untouched box
            // compares equal. When par is null, the null entries count as empty, so any typed text
            // is a change.
            string[] shown = (par == null) ? new string[7] : new string[] { par.Dx.ToString(), par.Dy.ToString(), par.Dz.ToString(),
                par.Rx.ToString(), par.Ry.ToString(), par.Rz.ToString(), par.Scale.ToString() };
            double[] values = new double[7];
            for (int i = 0; i < boxes.Length; i++)
            {
                // The comparison is textual. Example: Scale shown as "0" and retyped as "0.0"
                // counts as changed although the value is equal. The |= keeps a change from an
                // earlier OK attempt in the same dialog.
                this.isChange |= boxes[i].Text != (shown[i] ?? string.Empty);
            }
            // Parsing runs only when something changed; otherwise the boxes may hold anything and
            // OK still succeeds.
            for (int i = 0; i < boxes.Length && this.isChange; i++)
            {
                if (!double.TryParse(boxes[i].Text, out values[i]))
                {
                    // Cleared so a rejected attempt does not report a change; returning leaves the
                    // dialog open for correction.
                    this.isChange = false;
                    MessageBox.Show(Resources.GPRS_CheckInputValues);
                    return;
                }
            }
            if (this.isChange)
            {
                // FrmDiffWork.menuTool_Click copies the library's file of the project's name over the project's.
                par = new QUADATIATempPar();
                par.Dx = values[0]; par.Dy = values[1]; par.Dz = values[2];
                par.Rx = values[3]; par.Ry = values[4]; par.Rz = values[5]; par.Scale = values[6];
                // The file name is the project's .dam name without extension, passed to
                // CoordSetCE's DamPath and written through m_DatumPar.
                CGbParas.m_DatumPar.WriteDam(CoordSetCE.CoordSetCE.DamPath(System.IO.Path.GetFileNameWithoutExtension(CGbParas.m_damPath)), par);
            }
            // Setting DialogResult closes the dialog when it is shown modally, and the caller then
            // reads isChange.
            this.DialogResult = DialogResult.OK;
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            // Nothing is written, but isChange keeps any true set by an earlier OK attempt.
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
