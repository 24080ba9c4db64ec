/*
 * Asks for the name and coordinates of a line-stake endpoint, either as plane x/y or as
 * latitude/longitude, and checks them in the format the caller will read. Load turns _typeIndex
 * into the radio selection, and rdoType_CheckedChanged relabels the two boxes x/y or B/L to match.
 * On OK, _typeIndex is rewritten from the radios and the two texts are checked against the chosen
 * type. Only if they pass are they copied into _sxb and _syl and the dialog closed. Enter and the
 * OK picture share one handler, while Escape and the close picture cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QSurvey.Properties;
using QUADATIA.StaticMethod;

namespace QSurvey
{
    /// <summary>
    /// 放样线端点坐标输入：平面坐标x、y或大地坐标B、L（按CGbParas.sdata._blhtype的格式）。
    /// FrmLineStake.getxy fills txtx, txty, txtPtName and _typeIndex; after OK it reads _typeIndex and then
    /// txtx and txty (type 0, plane) or _sxb and _syl (type 1, latitude and longitude as typed), and the
    /// name from txtPtName.
    /// </summary>
    public class FrmLnStkEtrCoord : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.RadioButton rdoPlane;
        private System.Windows.Forms.RadioButton rdoGeo;
        private System.Windows.Forms.Label lblName;
        /// <summary>
        /// The name and coordinate boxes are public so the caller can fill them before showing the
        /// form and read them after it closes.
        /// </summary>
        public System.Windows.Forms.TextBox txtPtName;
        private System.Windows.Forms.Label lblX;
        public System.Windows.Forms.TextBox txtx;
        private System.Windows.Forms.Label lblY;
        public System.Windows.Forms.TextBox txty;

        /// <summary>
        /// 坐标类型：0平面坐标，1大地坐标
        /// </summary>
        public int _typeIndex;
        /// <summary>
        /// 大地坐标时输入的纬度、经度文字
        /// </summary>
        public string _sxb = string.Empty;
        public string _syl = string.Empty;

        public FrmLnStkEtrCoord()
        {
            InitializeComponent();
            CHotKey hotKey = new CHotKey(this, true);
            hotKey.HotKeyMap.Add(Keys.Escape, new EventHandler(picClose_Click));
            // Enter confirms through the same validation as the OK picture.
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
            this.rdoPlane = new System.Windows.Forms.RadioButton();
            this.rdoGeo = new System.Windows.Forms.RadioButton();
            this.lblName = new System.Windows.Forms.Label();
            this.txtPtName = new System.Windows.Forms.TextBox();
            this.lblX = new System.Windows.Forms.Label();
            this.txtx = new System.Windows.Forms.TextBox();
            this.lblY = new System.Windows.Forms.Label();
            this.txty = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(4, 4);
            this.lblTitle.Size = new System.Drawing.Size(180, 20);
            this.lblTitle.Text = Resources.LineStake_Value;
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
            // rdoPlane
            // 
            this.rdoPlane.CheckedChanged += new System.EventHandler(this.rdoType_CheckedChanged);
            this.rdoPlane.Location = new System.Drawing.Point(8, 34);
            this.rdoPlane.Size = new System.Drawing.Size(100, 20);
            this.rdoPlane.Text = "x, y";
            // 
            // rdoGeo
            // 
            this.rdoGeo.CheckedChanged += new System.EventHandler(this.rdoType_CheckedChanged);
            this.rdoGeo.Location = new System.Drawing.Point(120, 34);
            this.rdoGeo.Size = new System.Drawing.Size(100, 20);
            this.rdoGeo.Text = "B, L";
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(8, 64);
            this.lblName.Size = new System.Drawing.Size(60, 20);
            this.lblName.Text = "Name";
            // 
            // txtPtName
            // 
            this.txtPtName.Location = new System.Drawing.Point(70, 62);
            this.txtPtName.Size = new System.Drawing.Size(160, 21);
            this.txtPtName.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtPtName.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // lblX
            // 
            this.lblX.Location = new System.Drawing.Point(8, 92);
            this.lblX.Size = new System.Drawing.Size(60, 20);
            this.lblX.Text = "x";
            // 
            // txtx
            // 
            this.txtx.Location = new System.Drawing.Point(70, 90);
            this.txtx.Size = new System.Drawing.Size(160, 21);
            this.txtx.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtx.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // lblY
            // 
            this.lblY.Location = new System.Drawing.Point(8, 120);
            this.lblY.Size = new System.Drawing.Size(60, 20);
            this.lblY.Text = "y";
            // 
            // txty
            // 
            this.txty.Location = new System.Drawing.Point(70, 118);
            this.txty.Size = new System.Drawing.Size(160, 21);
            this.txty.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txty.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // FrmLnStkEtrCoord
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.txty);
            this.Controls.Add(this.lblY);
            this.Controls.Add(this.txtx);
            this.Controls.Add(this.lblX);
            this.Controls.Add(this.txtPtName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.rdoGeo);
            this.Controls.Add(this.rdoPlane);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmLnStkEtrCoord";
            this.Text = Resources.LineStake_Value;
            this.Load += new System.EventHandler(this.FrmLnStkEtrCoord_Load);
            this.ResumeLayout(false);
        }

        private void FrmLnStkEtrCoord_Load(object sender, EventArgs e)
        {
            // Any _typeIndex other than 1, including values outside 0 and 1, opens in plane mode.
            this.rdoGeo.Checked = (_typeIndex == 1);
            this.rdoPlane.Checked = (_typeIndex != 1);
            // Called directly so the labels match the selection even when setting Checked raised
            // no change event, for example when a radio was already in that state.
            rdoType_CheckedChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Both radios share this handler, so it runs twice on a switch. It reads the current state
        /// rather than the sender, so either call leaves the labels correct.
        /// </summary>
        private void rdoType_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rdoGeo.Checked)
            {
                this.lblX.Text = "B";
                this.lblY.Text = "L";
            }
            else
            {
                this.lblX.Text = "x";
                this.lblY.Text = "y";
            }
        }

        /// <summary>
        /// The values are checked in the form the caller reads them: plane coordinates as numbers,
        /// latitude and longitude in the survey's angle format.
        /// </summary>
        private void picOK_Click(object sender, EventArgs e)
        {
            // The type is taken from the radios at confirm time, so a switch made in the dialog
            // replaces the caller's _typeIndex.
            _typeIndex = this.rdoGeo.Checked ? 1 : 0;
            bool ok;
            if (_typeIndex == 1)
            {
                // Unlike plane mode, there is no exemption for empty text. In DD format an empty
                // box fails to parse.
                ok = IsAngle(this.txtx.Text, true) && IsAngle(this.txty.Text, false);
            }
            else
            {
                double d;
                // In plane mode empty boxes are allowed; otherwise each box must parse as a
                // number. For example, "3456789.12" passes and "12a" fails.
                ok = (this.txtx.Text == string.Empty || double.TryParse(this.txtx.Text, out d))
                    && (this.txty.Text == string.Empty || double.TryParse(this.txty.Text, out d));
            }
            if (!ok)
            {
                MessageBox.Show(Resources.GPRS_CheckInputValues);
                return;
            }
            // The texts are copied in both modes, so after OK _sxb and _syl hold the two confirmed
            // boxes whatever the type.
            _sxb = this.txtx.Text;
            _syl = this.txty.Text;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// isLat tells the parser whether it is reading latitude (txtx) or longitude (txty). With
        /// BLHType.DD the text must be a plain number, and any other setting is parsed as
        /// degrees-minutes-seconds by CDms.
        /// </summary>
        private static bool IsAngle(string text, bool isLat)
        {
            if (CGbParas.sdata._blhtype == BLHType.DD)
            {
                double d;
                return double.TryParse(text, out d);
            }
            CDms dms = new CDms();
            return dms.FromString(text, CDms.StringType.DD_MM_SS, isLat);
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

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
