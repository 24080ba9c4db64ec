/*
 * Lets the user build an ordered list of entities from a vector layer by picking values of one
 * attribute field. The caller sets _sltLyr before the form loads. Load fills the field list, Get
 * Values fills the value list with one row per entity, and Add and Back push and pop entries on
 * the parallel lists connectIndex and connectString. Connect closes with DialogResult.OK, after
 * which the caller reads connectIndex; cancel closes without setting OK.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QSurvey.Properties;
using ZenroLor;

namespace QSurvey {
    public partial class FrmConnectPoint : Form {
        /// <summary>
        /// Entity IDs in the order the user added them; kept the same length as connectString so
        /// Back can remove the last item from both together.
        /// </summary>
        public List<int> connectIndex = new List<int>(1);
        private List<string> connectString = new List<string>(1);
        public VectorLayer _sltLyr = null;
        private CGbParas.FeaField _sltFeature;
        public FrmConnectPoint() {
            InitializeComponent();
            // Enter confirms and Escape cancels, through the same handlers as the Connect button
            // and the cancel picture.
            CHotKey m_hotkey = new CHotKey(this, true);
            m_hotkey.HotKeyMap.Add(Keys.Enter, new System.EventHandler(this.btnConnect_Click));
            m_hotkey.HotKeyMap.Add(Keys.Escape, new System.EventHandler(this.picCancel_Click));
            this.picCancel.Image = Resources.cancel;
        }
        #region 控件事件
        private void picCancel_Click(object sender, System.EventArgs e) {
            this.Close();
        }
        private void btnConnect_Click(object sender, System.EventArgs e) {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        //窗体加载事件：连接点界面
        private void FrmConnectPoint_Load(object sender, System.EventArgs e) {
            // With no layer assigned, the field list stays empty.
            if (_sltLyr == null) return;
            List<CGbParas.AttRead> atts = new List<CGbParas.AttRead>(1);
            // Only the first m_featureNum entries of FeaFieldAll are searched; when no name
            // matches, atts stays empty and no fields are listed.
            for (int i = 0; i < CGbParas.m_featureNum; i++) {
                if (CGbParas.FeaFieldAll[i].m_feaName == this._sltLyr.LayerName) {
                    this._sltFeature = CGbParas.FeaFieldAll[i];
                    atts = CGbParas.FeaFieldAll[i].AttributeValue;
                    break;
                }
            }
            int n = atts.Count;
            for (int i = 0; i < n; i++) {
                this.lstFields.Items.Add(atts[i].m_attName);
            }
        }
        //获取属性值按钮事件：根据选中的属性字段获取图层各实体的属性值
        private void btnGetValues_Click(object sender, System.EventArgs e) {
            // The selected field's position is also the column index into each entity's property
            // array.
            int iIndex = this.lstFields.SelectedIndex;
            if (iIndex < 0) return;
            int n = this._sltLyr.EntitesCounts;
            // The property reads are bracketed by StartTransaction and EndReadProperties on the
            // layer.
            _sltLyr.StartTransaction();
            this.listValues.Items.Clear();
            List<int> ids = this._sltLyr.GetExistEntityIDList();
            // Row i of listValues holds the value for ids[i], so btnAdd can map a selected row
            // back to an entity ID by position; for example, row 2 gives ids[2].
            for (int i = 0; i < n; i++) {
                this.listValues.Items.Add(_sltLyr.GetPropertyFormID(ids[i], false)[iIndex]);
            }
            _sltLyr.EndReadProperties();
        }
        //点击添加按钮事件：
        private void btnAdd_Click(object sender, System.EventArgs e) {
            int iIndex = this.lstFields.SelectedIndex;
            if (iIndex >= 0) {
                int _selIndex = this.lstFields.SelectedIndex;
                if (_selIndex < 0) return;
                List<int> ids = this._sltLyr.GetExistEntityIDList();
                if (this.listValues.SelectedIndex >= 0) {

                    // Picking the same row twice adds the same ID twice; nothing removes
                    // duplicates.
                    connectIndex.Add(ids[this.listValues.SelectedIndex]);//获取已连接点属性
                    string strConnect = this.listValues.Items[this.listValues.SelectedIndex] + "";
                    this.connectString.Add(strConnect);
                    this.txtConnect.Text += strConnect;
                }
            }
        }
        //删除按钮事件
        private void btnBack_Click(object sender, System.EventArgs e) {
            if (lstFields.SelectedIndex < 0) return;
            if (connectIndex.Count > 0 && connectString.Count > 0) {
                // Back removes only the most recent pair, then rebuilds the text box from the
                // values that remain, one per line.
                this.connectIndex.RemoveAt(connectIndex.Count - 1);
                this.connectString.RemoveAt(connectString.Count - 1);
                txtConnect.Text = string.Empty;
                foreach (string c in connectString) {
                    this.txtConnect.Text += c + "\r\n";
                }
            }
        }
        #endregion
    }
}
