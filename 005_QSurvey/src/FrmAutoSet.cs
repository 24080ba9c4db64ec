/*
 * Dialog that collects an automatic-recording interval, either by distance or by time, validates
 * the typed value when OK is pressed and closes with OK or Cancel. A picture button toggles the
 * on-screen input method, which is hidden again on either exit.
 */
using System;
using System.Windows.Forms;

namespace QSurvey
{
    public partial class FrmAutoSet : Form
    {
        /// <summary>
        /// Remembers whether the input method was last shown, so each keyboard click flips it.
        /// </summary>
        bool _bKeyBoard = false;
        public FrmAutoSet()
        {
            InitializeComponent();
        }

        private void picOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.rdoDis.Checked)
                {
                    // Distance mode accepts any non-negative value that passes the pattern check,
                    // e.g. "0" or "2.5".
                    if (!CGbParas.MatchNuberPlus(this.txtInter.Text) || double.Parse(this.txtInter.Text) < 0)
                    {
                        MessageBox.Show(Properties.Resources.AutoSet_StepValue);
                        return;
                    }
                }
                else if (this.rdoTime.Checked)
                {
                    // Time mode needs a whole number of at least 1, so "0" or "1.5" is rejected.
                    if (!CGbParas.MatchNuberInt(this.txtInter.Text) || int.Parse(this.txtInter.Text) < 1)
                    {
                        MessageBox.Show(Properties.Resources.AutoSet_StepValue);
                        return;
                    }
                }
                QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(false);
                this.DialogResult = DialogResult.OK;
            }
            catch
            {
                MessageBox.Show(Properties.Resources.DicAttributeForm_Numeric);
            }            
        }

        private void picCancel_Click(object sender, EventArgs e)
        {
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(false);
            this.DialogResult = DialogResult.Cancel;
        }

        private void picKeyBoard_Click_1(object sender, EventArgs e)
        {
            this._bKeyBoard = !_bKeyBoard;
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(this._bKeyBoard);
        }

        private void rdoTime_CheckedChanged(object sender, EventArgs e)
        {
            // The unit label follows the mode: seconds for time, metres for distance.
            lblIntervalUnit.Text = "s";
        }

        private void rdoDis_CheckedChanged(object sender, EventArgs e)
        {
            lblIntervalUnit.Text = "m";
        }
    }
}
