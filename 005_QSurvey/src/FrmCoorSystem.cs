/*
 * Edits a coordinate system through the CoordSetCE control and reports the outcome through
 * DialogResult and strDam. The caller sets isNew, load, isView and strDam before showing. Each
 * time the form becomes visible, FrmCoorSystem_VisibleChanged resets or loads the control and
 * applies the read-only state. btnSave then either just confirms (view) or saves under the typed
 * name and returns it in strDam, while the close picture cancels.
 */
namespace QSurvey
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// 坐标系统: creates a coordinate system and saves it as a .dam (isNew), loads the one named
    /// strDam (load), or shows it without editing (isView). The flags are read each time the
    /// dialog is shown.
    /// </summary>
    public class FrmCoorSystem : Form
    {
        private IContainer components;
        public bool isView;
        public bool isNew;
        public bool load;
        /// <summary>
        /// The coordinate system's name: its .dam file name without the extension.
        /// </summary>
        public string strDam = string.Empty;
        public PictureBox picClose;
        public CoordSetCE.CoordSetCE coordSetCE1;
        private Label lblTitle;
        private Label lblName;
        private TextBox txtName;
        private Button btnSave;

        public FrmCoorSystem()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.picClose = new PictureBox();
            this.lblName = new Label();
            this.txtName = new TextBox();
            this.coordSetCE1 = new CoordSetCE.CoordSetCE();
            this.btnSave = new Button();
            this.SuspendLayout();
            // lblTitle
            this.lblTitle.Location = new Point(4, 4);
            this.lblTitle.Size = new Size(200, 18);
            this.lblTitle.Font = new Font(this.Font, FontStyle.Bold);
            this.lblTitle.Name = "lblTitle";
            // picClose
            this.picClose.Location = new Point(214, 0);
            this.picClose.Size = new Size(26, 24);
            this.picClose.Name = "picClose";
            this.picClose.Click += new EventHandler(this.picClose_Click);
            this.picClose.Paint += new PaintEventHandler(this.picClose_Paint);
            // lblName
            this.lblName.Location = new Point(2, 31);
            this.lblName.Size = new Size(80, 18);
            this.lblName.Text = "Name";
            this.lblName.Name = "lblName";
            // txtName
            this.txtName.Location = new Point(84, 28);
            this.txtName.Size = new Size(150, 20);
            this.txtName.Name = "txtName";
            // coordSetCE1
            this.coordSetCE1.Location = new Point(0, 52);
            this.coordSetCE1.Size = new Size(240, 236);
            this.coordSetCE1.Name = "coordSetCE1";
            // btnSave
            this.btnSave.Location = new Point(160, 292);
            this.btnSave.Size = new Size(76, 24);
            this.btnSave.Text = "Save";
            this.btnSave.Name = "btnSave";
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // FrmCoorSystem
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(128, 192, 255);
            this.ClientSize = new Size(240, 320);
            this.ControlBox = false;
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.coordSetCE1);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FrmCoorSystem";
            this.Text = "Coordinate system";
            this.VisibleChanged += new EventHandler(this.FrmCoorSystem_VisibleChanged);
            this.ResumeLayout(false);
        }

        private void FrmCoorSystem_VisibleChanged(object sender, EventArgs e)
        {
            // Hiding also raises VisibleChanged; only the showing edge does any work.
            if (!this.Visible)
            {
                return;
            }
            // isNew wins when both isNew and load are set; with neither, the controls keep
            // whatever the last showing left in them.
            if (this.isNew)
            {
                this.lblTitle.Text = "New coordinate system";
                this.txtName.Text = string.Empty;
                this.coordSetCE1.NewDatum();
            }
            else if (this.load)
            {
                this.txtName.Text = this.strDam;
                // The name is shown even when LoadDatum returns false; only the title tells the
                // two outcomes apart.
                this.lblTitle.Text = this.coordSetCE1.LoadDatum(this.strDam) ? "Coordinate system" : "Not found";
            }
            // isView is applied after either branch, so a new or loaded system can also be shown
            // read-only.
            this.txtName.ReadOnly = this.isView;
            this.coordSetCE1.ReadOnly = this.isView;
            // Read-only, the button is the view's way out, as a Windows CE title bar's OK.
            this.btnSave.Text = this.isView ? "OK" : "Save";
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (this.isView)
            {
                this.DialogResult = DialogResult.OK;
                return;
            }
            string name = this.txtName.Text.Trim();
            // A name of only spaces trims to empty, so the dialog stays open with focus on the box
            // and nothing is saved.
            if (name.Length == 0)
            {
                this.txtName.Focus();
                return;
            }
            try
            {
                this.coordSetCE1.SaveDatum(name);
            }
            catch (FormatException)
            {
                // A FormatException from SaveDatum ends here: the dialog stays open, no message is
                // shown and strDam keeps its old value.
                return;
            }
            // strDam changes only after a successful save, and it holds the trimmed name, e.g. "
            // Local " is saved and returned as "Local".
            this.strDam = name;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void picClose_Paint(object sender, PaintEventArgs e)
        {
            // the close mark, drawn as the other dialogs' cancel picture shows it
            e.Graphics.DrawLine(Pens.Black, 7, 6, 19, 18);
            // Each stroke spans 12 by 12, and the two cross at (13, 12), the middle of the 26 by
            // 24 picture.
            e.Graphics.DrawLine(Pens.Black, 19, 6, 7, 18);
        }
    }
}
