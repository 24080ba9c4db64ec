/*
 * Lets the user pick which of four categories (point, line, poly, dtl) to select, using a
 * borderless dialog. The caller sets the flags with SetParameter, Load copies them into the check
 * boxes, and only OK copies the boxes back into the public fields. Closing leaves the fields as
 * they were given.
 */
using System;
using System.Windows.Forms;

namespace QSurvey {
    public partial class FrmSelectSet : Form {
        public  FrmSelectSet() {
            InitializeComponent();
            InitForm();
        }

        private void InitForm() {
            CHotKey hotKey = new CHotKey(this, true);
            // The Escape and Enter keys run the same handlers as the close and OK pictures.
            hotKey.HotKeyMap.Add(Keys.Escape, new EventHandler(picClose_Click));
            hotKey.HotKeyMap.Add(Keys.Enter, new EventHandler(picOK_Click));
        }

        public bool m_sltDtl = true;
        public bool m_sltPoint = true;
        public bool m_sltLine = true;
        public bool m_sltPoly = true;
        /// <summary>
        /// Call this before the form loads, because Load reads the fields only once.
        /// </summary>
        public void SetParameter(bool sltPoint, bool sltLine, bool sltPoly, bool sltDtl) {
            m_sltPoint = sltPoint;
            m_sltLine = sltLine;
            m_sltPoly = sltPoly;
            m_sltDtl = sltDtl;
        }

        private void SelectSet_Load(object sender, EventArgs e) {
            this.chkPoint.Checked = m_sltPoint;
            this.chkLine.Checked = m_sltLine;
            this.chkPoly.Checked = m_sltPoly;
            this.chkDtl.Checked = m_sltDtl;
        }

        private void picOK_Click(object sender, EventArgs e) {
            this.m_sltPoint = this.chkPoint.Checked;
            this.m_sltLine = this.chkLine.Checked;
            this.m_sltPoly = this.chkPoly.Checked;
            this.m_sltDtl = this.chkDtl.Checked;
            // Setting DialogResult closes a form shown with ShowDialog and reports OK to the
            // caller.
            this.DialogResult = DialogResult.OK;
        }

        private void picClose_Click(object sender, EventArgs e) {
            this.Close();
        }
    }
}
