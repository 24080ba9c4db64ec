/*
 * Edits the detail points of one .dtl file in memory and writes them back on OK. Load splits each
 * point line into a fields array, which is stored both in m_lines and as the Tag of its list item.
 * Alter and Delete work through that shared array, so they change m_lines directly; m_seps stays
 * parallel to m_lines. m_bChanged decides whether picOK_Click rewrites the file.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QSurvey.Properties;
using QUADATIA.StaticMethod;

namespace QSurvey
{
    /// <summary>
    /// 码图点文件（.dtl）编辑：列出各点，改点名和备注或删除点，OK写回文件。The file holds a header
    /// line and one point a line (name, time, B, L, H, x, y, h, note, solution, HDOP), separated by tabs
    /// (FrmDiffWork) or commas (CDtlOprFuc). Opened by FrmDltFile.btnMore_Click with the file's path.
    /// </summary>
    public class FrmEditDtlLib : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.PictureBox picOK;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.TextBox txtSplit;
        private System.Windows.Forms.ListView lvPts;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblNote;
        private System.Windows.Forms.TextBox txtNote;
        private System.Windows.Forms.Button btnAlter;
        private System.Windows.Forms.Button btnDelete;

        private string m_path;
        /// <summary>
        /// Set by Alter and Delete; OK writes the file only when this is true.
        /// </summary>
        private bool m_bChanged;
        /// <summary>
        /// The file's lines in order: the header and blank lines whole, point lines split.
        /// </summary>
        private System.Collections.Generic.List<string[]> m_lines = new System.Collections.Generic.List<string[]>();
        /// <summary>
        /// Each line's separator, empty for a line kept whole.
        /// </summary>
        private System.Collections.Generic.List<string> m_seps = new System.Collections.Generic.List<string>();

        public FrmEditDtlLib()
        {
            InitializeComponent();
            // Esc acts like the close picture and Enter like OK.
            CHotKey hotKey = new CHotKey(this, true);
            hotKey.HotKeyMap.Add(Keys.Escape, new EventHandler(picClose_Click));
            hotKey.HotKeyMap.Add(Keys.Enter, new EventHandler(picOK_Click));
            this.picOK.Image = Resources.OK;
            this.picClose.Image = Resources.cancel;
        }

        /// <summary>
        /// The path must be given this way. With the parameterless constructor m_path stays null,
        /// File.Exists returns false, and Load only shows the message.
        /// </summary>
        public FrmEditDtlLib(string path)
            : this()
        {
            m_path = path;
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
            this.lvPts = new System.Windows.Forms.ListView();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblNote = new System.Windows.Forms.Label();
            this.txtNote = new System.Windows.Forms.TextBox();
            this.btnAlter = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(4, 4);
            this.lblTitle.Size = new System.Drawing.Size(180, 20);
            this.lblTitle.Text = "Detail points";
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
            // lvPts
            // 
            this.lvPts.Columns.Add("Name", 70, System.Windows.Forms.HorizontalAlignment.Left);
            this.lvPts.Columns.Add("x", 50, System.Windows.Forms.HorizontalAlignment.Left);
            this.lvPts.Columns.Add("y", 50, System.Windows.Forms.HorizontalAlignment.Left);
            this.lvPts.Columns.Add("Note", 50, System.Windows.Forms.HorizontalAlignment.Left);
            this.lvPts.FullRowSelect = true;
            this.lvPts.HideSelection = false;
            this.lvPts.MultiSelect = false;
            this.lvPts.View = System.Windows.Forms.View.Details;
            this.lvPts.SelectedIndexChanged += new System.EventHandler(this.lvPts_SelectedIndexChanged);
            this.lvPts.Location = new System.Drawing.Point(8, 34);
            this.lvPts.Size = new System.Drawing.Size(224, 160);
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(8, 202);
            this.lblName.Size = new System.Drawing.Size(60, 20);
            this.lblName.Text = "Name";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(70, 200);
            this.txtName.Size = new System.Drawing.Size(162, 21);
            this.txtName.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtName.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // lblNote
            // 
            this.lblNote.Location = new System.Drawing.Point(8, 228);
            this.lblNote.Size = new System.Drawing.Size(60, 20);
            this.lblNote.Text = Resources.Stake_Note;
            // 
            // txtNote
            // 
            this.txtNote.Location = new System.Drawing.Point(70, 226);
            this.txtNote.Size = new System.Drawing.Size(162, 21);
            this.txtNote.GotFocus += new System.EventHandler(this.txt_GotFocus);
            this.txtNote.LostFocus += new System.EventHandler(this.txt_LostFocus);
            // 
            // btnAlter
            // 
            this.btnAlter.Click += new System.EventHandler(this.btnAlter_Click);
            this.btnAlter.Location = new System.Drawing.Point(8, 256);
            this.btnAlter.Size = new System.Drawing.Size(108, 24);
            this.btnAlter.Text = "Alter";
            // 
            // btnDelete
            // 
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            this.btnDelete.Location = new System.Drawing.Point(124, 256);
            this.btnDelete.Size = new System.Drawing.Size(108, 24);
            this.btnDelete.Text = "Delete";
            // 
            // FrmEditDtlLib
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(128, 192, 255);
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnAlter);
            this.Controls.Add(this.txtNote);
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lvPts);
            this.Controls.Add(this.txtSplit);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmEditDtlLib";
            this.Text = "Detail points";
            this.Load += new System.EventHandler(this.FrmEditDtlLib_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Indexes into a split point line: name is field 0, x is 5, y is 6, note is 8.
        /// </summary>
        private const int NameField = 0;
        private const int XField = 5;
        private const int YField = 6;
        private const int NoteField = 8;

        /// <summary>
        /// Reads the points; a line with too few fields is kept as it is but not listed.
        /// </summary>
        private void FrmEditDtlLib_Load(object sender, EventArgs e)
        {
            // With no file the form stays open with an empty list, and OK has nothing to write.
            if (!System.IO.File.Exists(m_path))
            {
                MessageBox.Show(Resources.NoDtlFile);
                return;
            }
            // Encoding.Default is the system ANSI code page; picOK_Click writes the file back with
            // the same encoding.
            string[] lines = System.IO.File.ReadAllLines(m_path, System.Text.Encoding.Default);
            bool wrong = false;
            for (int i = 0; i < lines.Length; i++)
            {
                // The first line is the header and is kept whole, like blank lines, so it is
                // written back unchanged.
                if (i == 0 || lines[i].Trim() == string.Empty)
                {
                    m_lines.Add(new string[] { lines[i] });
                    m_seps.Add(string.Empty);
                    continue;
                }
                // A tab anywhere in the line makes tab the separator; otherwise the line is split
                // on commas.
                char sep = lines[i].IndexOf('\t') >= 0 ? '\t' : ',';
                string[] fields = lines[i].Split(sep);
                m_lines.Add(fields);
                m_seps.Add(sep.ToString());
                // The note index is 8, so a point needs at least 9 fields to be listed.
                if (fields.Length <= NoteField)
                {
                    wrong = true;
                    continue;
                }
                ListViewItem item = new ListViewItem(fields[NameField]);
                item.SubItems.Add(fields[XField]);
                item.SubItems.Add(fields[YField]);
                item.SubItems.Add(fields[NoteField]);
                // The Tag holds the same array that was added to m_lines, not a copy.
                item.Tag = fields;
                this.lvPts.Items.Add(item);
            }
            if (wrong)
            {
                MessageBox.Show(Resources.Dtl_WrongFormat);
            }
        }

        private void lvPts_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.lvPts.SelectedItems.Count > 0)
            {
                string[] fields = (string[])this.lvPts.SelectedItems[0].Tag;
                this.txtName.Text = fields[NameField];
                this.txtNote.Text = fields[NoteField];
            }
        }

        private void btnAlter_Click(object sender, EventArgs e)
        {
            if (this.lvPts.SelectedItems.Count == 0)
            {
                return;
            }
            // The separators may not appear inside a field.
            if (this.txtName.Text.IndexOfAny(new char[] { '\t', ',' }) >= 0 || this.txtNote.Text.IndexOfAny(new char[] { '\t', ',' }) >= 0)
            {
                MessageBox.Show(Resources.GPRS_CheckInputValues);
                return;
            }
            ListViewItem item = this.lvPts.SelectedItems[0];
            string[] fields = (string[])item.Tag;
            fields[NameField] = this.txtName.Text;
            fields[NoteField] = this.txtNote.Text;
            item.Text = fields[NameField];
            // SubItems[3] is the Note column, because SubItems[0] is the item text (Name).
            item.SubItems[3].Text = fields[NoteField];
            m_bChanged = true;
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (this.lvPts.SelectedItems.Count == 0)
            {
                return;
            }
            ListViewItem item = this.lvPts.SelectedItems[0];
            // IndexOf on arrays compares references, so it finds this exact line even if another
            // line has the same text.
            int index = m_lines.IndexOf((string[])item.Tag);
            m_lines.RemoveAt(index);
            // Removing from both lists at the same index keeps each line paired with its
            // separator.
            m_seps.RemoveAt(index);
            this.lvPts.Items.Remove(item);
            m_bChanged = true;
        }

        /// <summary>
        /// Writes the file back, each line with the separator it was read with.
        /// </summary>
        private void picOK_Click(object sender, EventArgs e)
        {
            // OK with no changes still closes with DialogResult.OK but does not rewrite the file.
            if (m_bChanged)
            {
                System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
                for (int i = 0; i < m_lines.Count; i++)
                {
                    // Lines that were kept whole are written back as stored, and split lines,
                    // listed or not, are joined again with their own separator.
                    lines.Add(m_seps[i] == string.Empty ? m_lines[i][0] : string.Join(m_seps[i], m_lines[i]));
                }
                System.IO.File.WriteAllLines(m_path, lines.ToArray(), System.Text.Encoding.Default);
            }
            this.DialogResult = DialogResult.OK;
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            // Pending edits are dropped, since only picOK_Click writes to the file.
            this.DialogResult = DialogResult.Cancel;
        }

        private void txt_GotFocus(object sender, EventArgs e)
        {
            // The system input panel is shown while either text box has focus and hidden again
            // when focus leaves.
            Win32Wrap.ShowSystemIM(true);
        }

        private void txt_LostFocus(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
        }
    }
}
