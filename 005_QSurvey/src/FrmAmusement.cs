/*
 * A borderless menu form whose two buttons each open another form as a modal dialog, one for music
 * and one for the camera. Escape, mapped through CHotKey, and a click on the close picture both
 * run picClose_Click_1, which closes the form.
 */
namespace QSurvey
{
    using QSurvey.Properties;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class FrmAmusement : Form
    {
        private Button button_Music;
        private Button button_Photo;
        private IContainer components;
        private Label label1;
        private PictureBox picClose;
        private TextBox txtSplit;

        public FrmAmusement()
        {
            this.InitializeComponent();
            new CHotKey(this, true).HotKeyMap.Add(Keys.Escape, new EventHandler(this.picClose_Click_1));
            this.picClose.Image = Resources.cancel;
        }

        private void button_Music_Click(object sender, EventArgs e)
        {
            FrmMusic music = new FrmMusic();
            music.ShowDialog();
        }

        private void button_Photo_Click(object sender, EventArgs e)
        {
            // The wait cursor covers only the construction of FrmCamera and is reset before
            // ShowDialog, so it does not stay up while the dialog runs.
            Cursor.Current = Cursors.WaitCursor;
            FrmCamera camera = new FrmCamera();
            Cursor.Current = Cursors.Default;
            camera.ShowDialog();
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
            ComponentResourceManager manager = new ComponentResourceManager(typeof(FrmAmusement));
            this.button_Photo = new Button();
            this.button_Music = new Button();
            this.label1 = new Label();
            this.txtSplit = new TextBox();
            this.picClose = new PictureBox();
            base.SuspendLayout();
            manager.ApplyResources(this.button_Photo, "button_Photo");
            this.button_Photo.BackColor = Color.FromArgb(0x80, 0xc0, 0xff);
            this.button_Photo.Name = "button_Photo";
            this.button_Photo.Click += new EventHandler(this.button_Photo_Click);
            manager.ApplyResources(this.button_Music, "button_Music");
            this.button_Music.BackColor = Color.FromArgb(0x80, 0xc0, 0xff);
            this.button_Music.Name = "button_Music";
            this.button_Music.Click += new EventHandler(this.button_Music_Click);
            manager.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            manager.ApplyResources(this.txtSplit, "txtSplit");
            this.txtSplit.BackColor = Color.Gray;
            this.txtSplit.BorderStyle = BorderStyle.None;
            this.txtSplit.Name = "txtSplit";
            manager.ApplyResources(this.picClose, "picClose");
            this.picClose.Name = "picClose";
            this.picClose.Click += new EventHandler(this.picClose_Click_1);
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            manager.ApplyResources(this, "$this");
            this.BackColor = Color.FromArgb(0x80, 0xc0, 0xff);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.txtSplit);
            base.Controls.Add(this.picClose);
            base.Controls.Add(this.button_Music);
            base.Controls.Add(this.button_Photo);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Name = "FrmAmusement";
            base.ResumeLayout(false);
        }

        private void picClose_Click_1(object sender, EventArgs e)
        {
            base.Close();
        }
    }
}
