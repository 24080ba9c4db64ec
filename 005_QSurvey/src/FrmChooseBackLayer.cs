/*
 * Shows the backup's table names as a checked list and, on OK, copies the checked names in list
 * order into m_layerChoose for the caller to read after the dialog returns. Cancel, by picture or
 * Escape, leaves m_layerChoose untouched.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QSurvey.Properties;
using QUADATIA.StaticMethod;

namespace QSurvey
{
    /// <summary>
    /// 恢复备份：选择要从备份数据库恢复的图层。FrmDiffWork.menu_back_Click hands in the backup's table
    /// names and, after OK, restores the ones in m_layerChoose.
    /// </summary>
    public class FrmChooseBackLayer : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.CheckedListBox lstLayer;

        /// <summary>
        /// 选中的图层（表）名
        /// </summary>
        public System.Collections.Generic.List<string> m_layerChoose = new System.Collections.Generic.List<string>();

        public FrmChooseBackLayer()
        {
            InitializeComponent();
            CHotKey hotKey = new CHotKey(this, true);
            hotKey.HotKeyMap.Add(Keys.Escape, new EventHandler(picClose_Click));
            // Escape and Enter run the same handlers as the cancel and OK pictures, so a key ends
            // the dialog exactly as a tap does.
            hotKey.HotKeyMap.Add(Keys.Enter, new EventHandler(picOK_Click));
            this.picOK.Image = Resources.OK;
            this.picClose.Image = Resources.cancel;
        }

        /// <summary>
        /// Every table is offered, none checked.
        /// </summary>
        public FrmChooseBackLayer(string[] tables)
            : this()
        {
            // Names are added in array order, all unchecked; an empty array leaves the list empty,
            // and a null one throws here.
            foreach (string table in tables)
            {
                this.lstLayer.Items.Add(table);
            }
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
            this.lstLayer = new System.Windows.Forms.CheckedListBox();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(4, 4);
            this.lblTitle.Size = new System.Drawing.Size(180, 20);
            this.lblTitle.Text = "Restore";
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
            // lstLayer
            // 
            this.lstLayer.CheckOnClick = true;
            this.lstLayer.Location = new System.Drawing.Point(8, 34);
            this.lstLayer.Size = new System.Drawing.Size(224, 250);
            // 
            // FrmChooseBackLayer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.lstLayer);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmChooseBackLayer";
            this.Text = "Restore";
            this.ResumeLayout(false);
        }

        private void picOK_Click(object sender, EventArgs e)
        {
            // Clearing first keeps the result to the current check state if the same instance is
            // shown again; with nothing checked the list is empty but the result is still OK.
            m_layerChoose.Clear();
            foreach (object item in this.lstLayer.CheckedItems)
            {
                // The cast holds because the constructor adds only strings.
                m_layerChoose.Add((string)item);
            }
            // Setting DialogResult on a form shown with ShowDialog closes it, so no Close call is
            // needed.
            this.DialogResult = DialogResult.OK;
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
