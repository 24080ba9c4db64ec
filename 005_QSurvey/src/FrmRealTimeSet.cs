/*
 * Builds a borderless 240×320 form holding two labelled drop-down lists, each filled with four
 * entries and paired with a button. When the form loads, Escape is bound to closing it.
 */
namespace QSurvey
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class FrmRealTimeSet : Form
    {
        
        private System.ComponentModel.IContainer components;
        private Label label1;
        private ComboBox cboDiff1;
        private Button btnSet;
        private Label label2;
        private ComboBox cboDiff2;
        private Button button1;

        public FrmRealTimeSet()
        {
            this.InitializeComponent();
        }

        
        private void picClose_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            
        }

        private void button1_Click(object sender, EventArgs e)
        {
            
        }

        private void RealTimeSet_Load(object sender, EventArgs e)
        {
            // Escape is mapped to picClose_Click, so pressing it calls Close on this form.
            CHotKey v = new CHotKey(this, true);
            v.HotKeyMap.Add(Keys.Escape, new EventHandler(this.picClose_Click));
        }

        protected override void Dispose(bool disposing)
        {
            // The null check keeps Dispose from failing when no component container was created.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Positions and sizes are fixed pixels written partly in hex, for example 0x22 is 34.
        /// Layout is suspended until every control is added, and Dpi scaling against 96 dpi
        /// enlarges the layout on denser screens.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.cboDiff1 = new ComboBox();
            this.btnSet = new Button();
            this.label2 = new Label();
            this.cboDiff2 = new ComboBox();
            this.button1 = new Button();
            base.SuspendLayout();
            this.label1.Location = new Point(12, 0x22);
            this.label1.Name = SuE2vCbawhOowkovDA.B4eSPuE92vRcdUdF5N.E9VEmTJ6Q(0x134FE);
            this.label1.Size = new Size(0x62, 20);
            this.label1.Text = SuE2vCbawhOowkovDA.B4eSPuE92vRcdUdF5N.E9VEmTJ6Q(0x1350E);
            this.cboDiff1.Items.Add(SuE2vCbawhOowkovDA.B4eSPuE92vRcdUdF5N.E9VEmTJ6Q(0x1351C));
            this.cboDiff1.Items.Add(SuE2vCbawhOowkovDA.B4eSPuE92vRcdUdF5N.E9VEmTJ6Q(0x13538));
            this.cboDiff1.Items.Add(SuE2vCbawhOowkovDA.B4eSPuE92vRcdUdF5N.E9VEmTJ6Q(0x13554));
            this.cboDiff1.Items.Add(SuE2vCbawhOowkovDA.B4eSPuE92vRcdUdF5N.E9VEmTJ6Q(0x13572));
            this.cboDiff1.Location = new Point(0x10, 0x36);
            this.cboDiff1.Name = SuE2vCbawhOowkovDA.B4eSPuE92vRcdUdF5N.E9VEmTJ6Q(0x1357C);
            this.cboDiff1.Size = new Size(150, 0x17);
            this.cboDiff1.TabIndex = 1;
            this.btnSet.Location = new Point(0xb0, 0x35);
            this.btnSet.Name = SuE2vCbawhOowkovDA.B4eSPuE92vRcdUdF5N.E9VEmTJ6Q(0x13590);
            this.btnSet.Size = new Size(0x30, 0x17);
            this.btnSet.TabIndex = 2;
            this.btnSet.Text = SuE2vCbawhOowkovDA.B4eSPuE92vRcdUdF5N.E9VEmTJ6Q(0x135A0);
            this.btnSet.Click += new EventHandler(this.btnSet_Click);
            this.label2.Location = new Point(0x12, 0x56);
            this.label2.Name = SuE2vCbawhOowkovDA.B4eSPuE92vRcdUdF5N.E9VEmTJ6Q(0x135A8);
            this.label2.Size = new Size(80, 24);
            this.label2.Text = SuE2vCbawhOowkovDA.B4eSPuE92vRcdUdF5N.E9VEmTJ6Q(0x135B8);
            this.cboDiff2.Items.Add(SuE2vCbawhOowkovDA.B4eSPuE92vRcdUdF5N.E9VEmTJ6Q(0x135C6));
            this.cboDiff2.Items.Add(SuE2vCbawhOowkovDA.B4eSPuE92vRcdUdF5N.E9VEmTJ6Q(0x135E2));
            this.cboDiff2.Items.Add(SuE2vCbawhOowkovDA.B4eSPuE92vRcdUdF5N.E9VEmTJ6Q(0x135FE));
            this.cboDiff2.Items.Add(SuE2vCbawhOowkovDA.B4eSPuE92vRcdUdF5N.E9VEmTJ6Q(0x1361C));
            this.cboDiff2.Location = new Point(14, 0x71);
            this.cboDiff2.Name = SuE2vCbawhOowkovDA.B4eSPuE92vRcdUdF5N.E9VEmTJ6Q(0x13626);
            this.cboDiff2.Size = new Size(0x97, 0x17);
            this.cboDiff2.TabIndex = 4;
            this.button1.Location = new Point(0xb0, 0x71);
            this.button1.Name = SuE2vCbawhOowkovDA.B4eSPuE92vRcdUdF5N.E9VEmTJ6Q(0x1363A);
            this.button1.Size = new Size(0x30, 0x17);
            this.button1.TabIndex = 2;
            this.button1.Text = SuE2vCbawhOowkovDA.B4eSPuE92vRcdUdF5N.E9VEmTJ6Q(0x1364C);
            this.button1.Click += new EventHandler(this.button1_Click);
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = Color.FromArgb(0x80, 0xc0, 0xff);
            base.ClientSize = new Size(240, 320);
            this.Controls.Add(this.cboDiff2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.btnSet);
            this.Controls.Add(this.cboDiff1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = SuE2vCbawhOowkovDA.B4eSPuE92vRcdUdF5N.E9VEmTJ6Q(0x13654);
            this.Text = SuE2vCbawhOowkovDA.B4eSPuE92vRcdUdF5N.E9VEmTJ6Q(0x13674);
            base.Load += new EventHandler(this.RealTimeSet_Load);
            base.ResumeLayout(false);
        }
    }
}
