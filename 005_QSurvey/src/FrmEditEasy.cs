/*
 * Shows one attribute value in a multiline box for editing and hands it back through
 * str_FieldValue. The caller sets str_FieldValue, selectIndex and fieldnameSelect before
 * ShowDialog, and Load reads them, so values set after the form has loaded do not change what is
 * shown. The label and length limit come from the dictionary entry only when both indexes are in
 * range; otherwise the box has no label and no length limit. OK refuses text that contains a
 * single quote and otherwise copies the text back. Escape and the close picture cancel without
 * touching str_FieldValue.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QSurvey.Properties;
using QUADATIA.StaticMethod;

namespace QSurvey
{
    /// <summary>
    /// 大文本编辑：FrmEditAtt and FrmModifyAtt hand in the field's text (str_FieldValue), the feature
    /// (selectIndex into CGbParas.FeaFieldAll) and the field (fieldnameSelect), and read str_FieldValue
    /// back whatever the result: OK puts the edited text there, Cancel leaves it as it came.
    /// </summary>
    public class FrmEditEasy : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.Label lblField;
        private System.Windows.Forms.TextBox txtValue;

        /// <summary>
        /// 字段值：进入时为原值，OK后为编辑后的值
        /// </summary>
        public string str_FieldValue = string.Empty;
        /// <summary>
        /// 要素在CGbParas.FeaFieldAll中的索引
        /// </summary>
        public int selectIndex;
        /// <summary>
        /// 属性（字段）索引
        /// </summary>
        public int fieldnameSelect;

        public FrmEditEasy()
        {
            InitializeComponent();
            // Escape goes to the same handler as the close picture, so both cancel the dialog.
            CHotKey hotKey = new CHotKey(this, true);
            hotKey.HotKeyMap.Add(Keys.Escape, new EventHandler(picClose_Click));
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
            this.lblField = new System.Windows.Forms.Label();
            this.txtValue = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(4, 4);
            this.lblTitle.Size = new System.Drawing.Size(180, 20);
            this.lblTitle.Text = "Edit";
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
            // lblField
            // 
            this.lblField.Location = new System.Drawing.Point(8, 34);
            this.lblField.Size = new System.Drawing.Size(224, 20);
            // 
            // txtValue
            // 
            this.txtValue.Multiline = true;
            this.txtValue.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtValue.Location = new System.Drawing.Point(8, 56);
            this.txtValue.Size = new System.Drawing.Size(224, 200);
            this.txtValue.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtValue.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // FrmEditEasy
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.txtValue);
            this.Controls.Add(this.lblField);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmEditEasy";
            this.Text = "Edit";
            this.Load += new System.EventHandler(this.FrmEditEasy_Load);
            this.ResumeLayout(false);
        }

        private void FrmEditEasy_Load(object sender, EventArgs e)
        {
            // The text is filled before the bounds check, so the value still shows when the
            // indexes are out of range.
            this.txtValue.Text = str_FieldValue;
            // The field's name and length come from the dictionary definition of the feature.
            if (selectIndex >= 0 && selectIndex < CGbParas.FeaFieldAll.Count
                && CGbParas.FeaFieldAll[selectIndex].AttributeValue != null
                && fieldnameSelect >= 0 && fieldnameSelect < CGbParas.FeaFieldAll[selectIndex].AttributeValue.Count)
            {
                CGbParas.AttRead att = CGbParas.FeaFieldAll[selectIndex].AttributeValue[fieldnameSelect];
                this.lblField.Text = att.m_attName;
                int len;
                // m_attLength is text, so "20" limits typing to 20 characters, while "", "abc",
                // "0" or "-3" leave MaxLength at its default. The text was set first and MaxLength
                // limits only typing, so an original value longer than the limit is kept whole.
                if (int.TryParse(att.m_attLength, out len) && len > 0)
                {
                    this.txtValue.MaxLength = len;
                }
            }
        }

        private void picOK_Click(object sender, EventArgs e)
        {
            // Attribute values go into SQL text as quoted strings, so a single quote is refused.
            if (this.txtValue.Text.IndexOf('\'') >= 0)
            {
                MessageBox.Show(Resources.EditEasy_SingleQuote);
                return;
            }
            // This is reached only when the text has no quote. Setting DialogResult closes the
            // modal dialog.
            str_FieldValue = this.txtValue.Text;
            this.DialogResult = DialogResult.OK;
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Shows the soft input panel while the text box has focus, and txt_LostFocus hides it
        /// again.
        /// </summary>
        private void txt_GotFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(true);
        }

        private void txt_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }
    }
}
