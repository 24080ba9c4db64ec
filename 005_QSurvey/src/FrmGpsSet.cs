/*
 * Dialog that edits GPS receiver settings: antenna height, differential age, cutoff angle, track
 * interval, coordinate display format, auto-centre, serial port and baud. Callers fill the public
 * fields, through SetParameter and directly for port and baud, before showing the form.
 * FrmGpsSet_Load copies those fields into the controls and enables inputs according to the global
 * CGbParas.m_QType. picOK_Click parses the controls back into the same fields, using defaults for
 * empty or unparseable text, then sets DialogResult to OK so the caller can read the fields.
 * Escape, Enter and F1 map to close, OK and keyboard toggle.
 */
using System;
using System.Windows.Forms;
using GpsCommon;
using QUADATIA.StaticMethod;

namespace QSurvey
{
    /// <summary>
    /// 注：GPS设置里的解算方式不要了，解算方式默认就是对应GPS模式，与机型相关，避免混淆
    /// </summary>
    public partial class FrmGpsSet : Form
    {
        /// <summary>
        /// 属性：差分数据龄期
        /// </summary>
        public float m_Age = 0.0f;
        /// <summary>
        /// SetParameter does not set port or baud. Load shows them as they stand, and OK replaces
        /// empty text with "COM7" and "460800".
        /// </summary>
        public string m_strComm = "";
        public string m_strBaud = "";
        public float m_AnteH = 1f;
        /// <summary>
        /// 截止高度角，大于该角度的卫星信号才能用于解算。一般取10~15度左右
        /// </summary>
        public int m_Cutoff = 10;

        /// <summary>
        /// Written into chkAutoCenter on Load and read back from it on OK.
        /// </summary>
        public bool _autoCenter = false;

        public int m_iTrackInterval = 5;//轨迹记录时间间隔

        /// <summary>
        /// Load maps this to cbo_BLHType index 0, 1 or 2 (DDFFMM, DDFF, DD); any other value falls
        /// to index 2.
        /// </summary>
        public BLHType _blhType = BLHType.DDFFMM;

        public FrmGpsSet()
        {
            InitializeComponent();
            // Hot keys route to the same handlers as the picture-box buttons, so Enter runs the
            // full OK validation.
            QUADATIA.UI.Control.CHotKey hotKeyEx = new QUADATIA.UI.Control.CHotKey(this, true);
            hotKeyEx.HotKeyMap.Add(Keys.Escape, new EventHandler(this.picClose_Click));
            hotKeyEx.HotKeyMap.Add(Keys.Enter, new EventHandler(this.picOK_Click));
            hotKeyEx.HotKeyMap.Add(Keys.F1, new EventHandler(this.picKeyBoard_Click));
        }

        /// <summary>
        /// Flag toggled by picKeyBoard_Click and passed to Win32Wrap.ShowSystemIM. OK and close
        /// pass false but leave this flag unchanged.
        /// </summary>
        private bool _bKeyBoard = false;

        /// <summary>
        /// 设置参数
        /// </summary>
        /// <param name="anteh"></param>
        /// <param name="cutoff"></param>
        /// <param name="age"></param>
        /// <param name="autoCenter"></param>
        /// <param name="blhType"></param>
        /// <param name="iInterval"></param>
        public void SetParameter(float anteh, int cutoff, float age, bool autoCenter, BLHType blhType, int iInterval)
        {
            // Call this before the form loads, because FrmGpsSet_Load copies these fields into the
            // controls.
            m_AnteH = anteh;
            m_Cutoff = cutoff;
            m_Age = age;
            m_iTrackInterval = iInterval;
            _autoCenter = autoCenter;
            this._blhType = blhType;
        }

        private void picOK_Click(object sender, EventArgs e)
        {
            // IsNumeric accepts empty text, a lone sign or "." so these pass this check. For
            // example, "." then fails float.Parse below and the antenna height becomes 1.
            if (!IsNumeric(txtAnteH.Text) || (!IsNumeric(txtAge.Text)))
            {
                MessageBox.Show(Properties.Resources.PJPtDisAng_Paras);
                return;
            }

            int blcSwitch = 0;
            try
            {
                blcSwitch = cbo_BLHType.SelectedIndex;
            }
            catch
            {
            }
            // SelectedIndex is -1 when nothing is chosen. That matches no branch, so the previous
            // _blhType is kept.
            if (blcSwitch == 0)
            {
                _blhType = BLHType.DDFFMM;
            }
            else if (blcSwitch == 1)
            {
                _blhType = BLHType.DDFF;
            }
            else if (blcSwitch == 2)
            {
                _blhType = BLHType.DD;
            }

            try
            {
                this.m_AnteH = txtAnteH.Text == string.Empty ? 1 : float.Parse(txtAnteH.Text);
            }
            catch
            {
                this.m_AnteH = 1;
            }
            try
            {
                this.m_Age = txtAge.Text == string.Empty ? 60 : float.Parse(txtAge.Text);
            }
            catch
            {
                this.m_Age = 60;
            }
            try
            {
                // Empty cutoff text gives 5, while text that fails int.Parse (for example "10.5")
                // gives 15.
                this.m_Cutoff = cboCutoff.Text == string.Empty ? 5 : int.Parse(cboCutoff.Text);
            }
            catch
            {
                this.m_Cutoff = 15;
            }

            this._autoCenter = this.chkAutoCenter.Checked;
            // Non-numeric or empty interval text keeps the interval already held.
            try
            {
                this.m_iTrackInterval = int.Parse(cboInterval.Text);
            }
            catch
            {
            }
            this.m_strComm = this.cboPort.Text == "" ? "COM7" : this.cboPort.Text;
            this.m_strBaud = this.cboBaud.Text == "" ? "460800" : this.cboBaud.Text;

            Win32Wrap.ShowSystemIM(false);

            // With ShowDialog, setting DialogResult closes the form. The fields set above are the
            // result the caller reads.
            this.DialogResult = DialogResult.OK;
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
            this.Close();
        }

        private void FrmGpsSet_Load(object sender, EventArgs e)
        {
            // RTK-family modes enable both cutoff and age, static modes enable only cutoff, and
            // other modes disable both. The values are still shown and read back on OK.
            if (CGbParas.m_QType == QType.MOTION_RTK||CGbParas.m_QType==QType.RTK||CGbParas.m_QType==QType.RTK_RoverAPStation||CGbParas.m_QType==QType.RTK_FUNCTION||CGbParas.m_QType==QType.IGPS_7X5_BASE)
            {
                cboCutoff.Enabled = txtAge.Enabled = true;
            }
            else if (CGbParas.m_QType == QType.STATIC || CGbParas.m_QType == QType.FAST_STATIC)
            {
                cboCutoff.Enabled = true;
                txtAge.Enabled = false;
            }
            else
            {
                cboCutoff.Enabled = txtAge.Enabled = false;
            }
            this.txtAnteH.Text = this.m_AnteH.ToString();
            this.txtAge.Text = this.m_Age.ToString();
            this.cboCutoff.Text = this.m_Cutoff.ToString();

            if (this._autoCenter==true)
            {
                chkAutoCenter.Checked = true;
            }
            else
            {
                chkAutoCenter.Checked = false;
            }

            this.cboInterval.Text = this.m_iTrackInterval.ToString();

            if (_blhType == BLHType.DDFFMM)
            {
                this.cbo_BLHType.SelectedIndex = 0;
                this.cbo_BLHType.Text = Properties.Resources.DiffWork_DDFFMM;
            }
            else if (_blhType == BLHType.DDFF)
            {
                this.cbo_BLHType.SelectedIndex = 1;
                this.cbo_BLHType.Text = Properties.Resources.DiffWork_DDMM;
            }
            else
            {
                this.cbo_BLHType.SelectedIndex = 2;
                this.cbo_BLHType.Text = Properties.Resources.DiffWork_DD;
            }

            this.cboBaud.Text = this.m_strBaud;
            this.cboPort.Text = this.m_strComm;
        }

        private void picKeyBoard_Click(object sender, EventArgs e)
        {
            _bKeyBoard = !_bKeyBoard;
            Win32Wrap.ShowSystemIM(_bKeyBoard);
        }

        //判断字符串是否为数字
        static bool IsNumeric(string value)
        {
            // Optional sign, digits, at most one dot, then digits, with every part optional. So ""
            // and "-." match, while "1e5" and "1,5" do not.
            return System.Text.RegularExpressions.Regex.IsMatch(value, @"^[+-]?\d*[.]?\d*$");
        }

    }
}
