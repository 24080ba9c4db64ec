/*
 * Lets the user pick a feature type from a list built from CGbParas.FeaFieldAll, edit its
 * attributes in FrmEditAtt, and then close with OK. Load calls InitForm to fill the list and
 * preselect the row whose name equals m_feaName. btnAtt_Click (button or F2) resolves the selected
 * row to a vector layer and shows FrmEditAtt. On OK it copies that dialog's attValue and calls
 * picRec_Click itself. picRec_Click (OK image or Enter) closes with OK only after attributes have
 * been accepted, and writes the save-last choice into the parent FrmDiffWork.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using QUADATIA.StaticMethod;

namespace QSurvey
{
    public partial class FrmEditFeature : Form
    {
        /// <summary>
        /// Row index of the chosen feature in FeaFieldAll; stays -1 until the attribute dialog has
        /// been opened.
        /// </summary>
        public int selectIndex = -1;
        public string m_feaName;
        /// <summary>
        /// Replaced by the attribute dialog's list when that dialog returns OK, so it holds the
        /// values behind this form's OK result.
        /// </summary>
        public List<string> attValue = new List<string>(1);
        public bool readMyCtlData = false;
        public bool disCalcWidth = false;
        public string getCalcWidth = "GetCalcWidth";
        public string calcFeature = string.Empty;
        /// <summary>
        /// Layer in CGbParas.m_VectorLayer whose LayerName equals the chosen feature name, or null
        /// when none does.
        /// </summary>
        ZenroLor.VectorLayer fealyr;
        FrmDiffWork m_Parent;
        /// <summary>
        /// Set only when the attribute dialog returned OK. picRec_Click refuses to close with OK
        /// while it is false, and a later cancelled attribute edit clears it again.
        /// </summary>
        bool b_EditAtts;

        public FrmEditFeature()
        {
            InitializeComponent();
            picClose.Image = Properties.Resources.cancel;
            picRec.Image = Properties.Resources.OK;
            //键盘事件
            CHotKey hotkey = new CHotKey(this, true);
            // Enter, Escape and F2 go to the same handlers as the OK image, the close image and
            // the attribute button.
            hotkey.HotKeyMap.Add(Keys.Enter, new EventHandler(picRec_Click));
            hotkey.HotKeyMap.Add(Keys.Escape, new EventHandler(picClose_Click_1));
            hotkey.HotKeyMap.Add(Keys.F2, new EventHandler(btnAtt_Click));
        }
         
        /// <summary>
        /// m_Parent is read in picRec_Click and handed to FrmEditAtt, so the OK path depends on the
        /// parent given here.
        /// </summary>
        public FrmEditFeature(ref FrmDiffWork diff)
            : this()
        {
            this.m_Parent = diff;
        }

        #region 初始化窗体
        private void InitForm()
        {
            // Defaults to the first row, so a name that matches nothing still leaves row 0
            // selected; with duplicate names the last match wins.
            int itemSelType = 0;
            for (int i = 0; i < CGbParas.m_featureNum; i++)
            {
                ListViewItem item = new ListViewItem();
                // Image indexes 0, 1 and 2 follow the order of the three images added to imgType:
                // Pot, Line, then every other type.
                if (CGbParas.FeaFieldAll[i].m_feaType == "Pot")
                {
                    item.ImageIndex = 0;
                }
                else if (CGbParas.FeaFieldAll[i].m_feaType == "Line")
                {
                    item.ImageIndex = 1;
                }
                else
                {
                    item.ImageIndex = 2;
                }
                if (CGbParas.FeaFieldAll[i].m_feaName == this.m_feaName)
                {
                    itemSelType = i;
                }

                // In Details view the image stands for the type column, so the name goes in as a
                // subitem after it, under the Feature header.
                item.SubItems.Add(CGbParas.FeaFieldAll[i].m_feaName);
                this.lstFeature.Items.Add(item);
            }
            if (this.lstFeature.Items.Count > 0)
            {
                this.lstFeature.Items[itemSelType].Selected = true;
            }
        }
        #endregion

        //调用属性编辑窗口
        private void btnAtt_Click(object sender, EventArgs e)
        {
            if (lstFeature.SelectedIndices.Count > 0)
            {
                // Row indexes equal FeaFieldAll indexes because InitForm adds one row per entry in
                // order; only the first selected row counts.
                selectIndex = lstFeature.SelectedIndices[0];
                m_feaName = CGbParas.FeaFieldAll[selectIndex].m_feaName;
                string type = CGbParas.FeaFieldAll[selectIndex].m_feaType;
                bool bContain = false;
                foreach (ZenroLor.VectorLayer lyr in CGbParas.m_VectorLayer)
                {
                    if (lyr.LayerName == m_feaName)
                    {
                        fealyr = lyr;
                        bContain = true;
                        break;
                    }
                }
                if (!bContain)
                {
                    fealyr = null;
                }
                FrmEditAtt fea = new FrmEditAtt(ref m_Parent);
                fea.fealyr = this.fealyr;
                fea.selectIndex = selectIndex;
                if (fea.ShowDialog() == DialogResult.OK)
                {
                    fea.fealyr = this.fealyr;
                    attValue = fea.attValue;
                    b_EditAtts = true;
                    // Accepting attributes runs the same checks as the OK image, so the form can
                    // close right away.
                    picRec_Click(picRec, new EventArgs());
                }
                else
                {
                    b_EditAtts = false;
                }                 
            }
        }

        private void picRec_Click(object sender, EventArgs e)
        {
            #region 编辑/记录特征
            if (this.lstFeature.SelectedIndices.Count > 0)
            {
                if (b_EditAtts)
                {
                    bool isSave = false;
                    // With the box checked the user must answer Yes; answering No leaves the form
                    // open with b_EditAtts still set, so OK can be pressed again.
                    if (checkBox_SaveLast.Checked)
                    {
                        string strMessage = string.Empty;
                        string strCaption = string.Empty;
                        if (System.Globalization.CultureInfo.CurrentCulture.CompareInfo.Name == "zh-CN")
                        {
                            strMessage = "你不取选中的属性特征将被作为本测量数据的保存特征，再次测量将直接保存至本特征。\n确认要选中特征？";
                            strCaption = "提示";
                        }
                        else
                        {
                            strMessage = "是否选中当前提取的属性特征作为本次测量的保存特征，再次测量将直接保存至此特征？";
                            strCaption = "Question";
                        }
                        DialogResult ret = MessageBox.Show(strMessage, strCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (ret == DialogResult.Yes)
                        {
                            m_Parent.m_saveLastRec = checkBox_SaveLast.Checked;
                            isSave = true;
                        }
                    }
                    else
                    {
                        isSave = true;
                        // With the box unchecked the parent's save-last flag is cleared without
                        // asking.
                        m_Parent.m_saveLastRec = false;
                    }

                    if (isSave)
                    {
                        Win32Wrap.ShowSystemIM(false);
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                    }
                }
                else
                {
                    MessageBox.Show(Properties.Resources.EditFeature_Edit_Attributes);
                }
            }
            else
            {
                MessageBox.Show(Properties.Resources.GetFeature_NoFea);
            }
            #endregion
        }

        private void picClose_Click_1(object sender, EventArgs e)
        {
            Win32Wrap.ShowSystemIM(false);
            // Setting DialogResult on a modal form closes it, so no Close call follows.
            this.DialogResult = DialogResult.Cancel;
        }

        private void FrmEditFeature_Load(object sender, EventArgs e)
        {
            InitForm();
        }
    }
}
