/*
 * A borderless Yes/No/Cancel dialog whose button captions and message are supplied by the caller.
 * Each button closes the form with its own `DialogResult`. On load the dialog centres itself over
 * the parent form, or over the primary screen's working area when there is no parent. Each paint
 * draws a shadow border. Each close appends a timestamp and the message to `consoleMsg.txt`.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace QUADATIA.CommunicationLibrary
{
    /// <summary>
    /// 三个按钮的消息窗口，Net2.0的Windows Forms没有。
    /// </summary>
    public class frmMsgBox : Form
    {
        #region 设计写的成员定义
        private System.ComponentModel.IContainer components;
        private Button btnCancel;
        private Button btnYes;
        private Label lblView;
        private Button btnNO;
        private Label label1;
        #endregion
        /// <summary>
        /// 释放所有资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only designer-created components are disposed here; the base class then releases the
            // form and its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMsgBox));
            this.btnNO = new System.Windows.Forms.Button();
            this.btnYes = new System.Windows.Forms.Button();
            this.lblView = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnNO
            // 
            resources.ApplyResources(this.btnNO, "btnNO");
            this.btnNO.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnNO.Name = "btnNO";
            // 
            // btnYes
            // 
            resources.ApplyResources(this.btnYes, "btnYes");
            this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnYes.Name = "btnYes";
            // 
            // lblView
            // 
            resources.ApplyResources(this.lblView, "lblView");
            this.lblView.ForeColor = System.Drawing.Color.Black;
            this.lblView.Name = "lblView";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.label1.Tag = "Undo";
            // 
            // frmMsgBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblView);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnNO);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMsgBox";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frm_Paint);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// 获取或者设置对话框的父窗体.
        /// 使用此属性的目的是自动为对话框窗体中心定位.
        /// </summary>
        private Form parent;

        /// <summary>
        /// 使用指定的信息构造一个新的三选按钮信息框.
        /// </summary>
        /// <param name="frmParent">对话框的父对话框。</param>
        /// <param name="viewMsg">显示给用户的信息.</param>
        /// <param name="yesMsg">显示在接受按钮上的文本信息.</param>
        /// <param name="noMsg">显示在拒绝按钮上的文本信息.</param>
        /// <param name="cancelMsg">显示在取消按钮上的文本信息.</param>
        public frmMsgBox(Form frmParent, string viewMsg, string yesMsg, string noMsg, string cancelMsg)
        {
            // Must run first, because it creates the controls whose text is assigned below.
            InitializeComponent();
            parent = frmParent;
            lblView.Text = viewMsg;
            btnYes.Text = yesMsg;
            btnNO.Text = noMsg;
            btnCancel.Text = cancelMsg;
        }

        protected override void OnLoad(EventArgs e)
        {
            Rectangle rect;
            if (parent != null)
            {
                rect = new Rectangle(parent.Left, parent.Top,
                                        parent.Width, parent.Height);
            }
            else rect = Screen.PrimaryScreen.WorkingArea;

            // The dialog is centred inside `rect`. For example, `rect` left 0 and width 800 with a
            // dialog width of 300 gives Left = (800-300)/2 + 0 = 250.
            this.Left = (rect.Width - this.Width) / 2 + rect.Left;
            this.Top = (rect.Height - this.Height) / 2 + rect.Top;
            base.OnLoad(e);
        }
        private void frm_Paint(object sender, PaintEventArgs e)
        {
            // Redrawn on every paint, because the form has no border of its own.
            QUADATIA.UI.Drawing.Border.DrawShadowBorder(e.Graphics,
                new Point(0, 0), this.Size,
                Color.LightGray, true);
        }
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Opened in append mode, so each close adds a time line, the message and a blank line
            // after earlier entries. An I/O error here propagates out of `OnClosing` before the
            // base handler runs.
            StreamWriter wr = new StreamWriter(QUADATIA_IO.CurrentPath + "consoleMsg.txt", true);
            wr.WriteLine(DateTime.Now.ToString());
            wr.WriteLine(lblView.Text);
            wr.WriteLine();
            wr.Close();
            base.OnClosing(e);
        }
    }
}
