/*
 * A WinForms dialog that sets the receiver's GNSS mode and its SBAS mode through
 * GpsOperate.Instance. The SBAS modes are combo index 0, 1 or 2, shown as Auto, Custom and
 * Multiple outside zh-CN; Custom also lets the user check up to two satellites in a list. The
 * caller stores the current state with SetParameter, and on Load, InitForm uses it to preselect
 * both combos. OK sends the mode commands, runs SetSbas, saves the receiver config and returns
 * DialogResult.OK. The caller then reads m_AutoORCustom, m_StaNum1, m_StaNum2 and GNSSMode back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GpsCommon;
using QSurvey.Properties;

namespace QSurvey
{
    public class FrmSBASSet : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private ComboBox cboSBASMode;
        private ListView listView1;
        private ColumnHeader clhUse;
        private ColumnHeader clhType;
        private ColumnHeader clhPRN;
        private ColumnHeader clhLongi;
        /// <summary>
        /// SBAS combo index in use: 0, 1 or 2. The default 30 matches no branch in InitForm, so
        /// without SetParameter the first entry is selected.
        /// </summary>
        public byte m_AutoORCustom = 30;
        private TextBox txtSplit;
        private Label label2;
        private PictureBox picOK;
        private PictureBox picClose;
        private Label label3;
        private ComboBox cmbGNSSMode;
        private Label labWarning;
        /// <summary>
        /// Numbers of up to two chosen satellites, where 0 means none. checkItem compares them with
        /// the text of each list item's third column.
        /// </summary>
        public int m_StaNum1 = 0;
        public int m_StaNum2 = 0;
        /// <summary>
        /// Number of currently checked list items, kept by listView1_ItemCheck. It also counts
        /// items checked from code by checkItem.
        /// </summary>
        private int m_select = 0;
        private int _gNSSMode = 0;//0(GPSL1) 1(GPSGLONASSL1) 2(GPSL1L2)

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
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem();
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem();
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem();
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem();
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem();
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem();
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem();
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem();
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem();
            System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSBASSet));
            this.listView1 = new System.Windows.Forms.ListView();
            this.clhUse = new System.Windows.Forms.ColumnHeader();
            this.clhType = new System.Windows.Forms.ColumnHeader();
            this.clhPRN = new System.Windows.Forms.ColumnHeader();
            this.clhLongi = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.cboSBASMode = new System.Windows.Forms.ComboBox();
            this.txtSplit = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.picOK = new System.Windows.Forms.PictureBox();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbGNSSMode = new System.Windows.Forms.ComboBox();
            this.labWarning = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.BackColor = System.Drawing.Color.White;
            this.listView1.CheckBoxes = true;
            this.listView1.Columns.Add(this.clhUse);
            this.listView1.Columns.Add(this.clhType);
            this.listView1.Columns.Add(this.clhPRN);
            this.listView1.Columns.Add(this.clhLongi);
            this.listView1.FullRowSelect = true;
            listViewItem1.Text = ((string)(resources.GetObject("listViewItem1.Text")));
            listViewItem1.SubItems.Add(((string)(resources.GetObject("listViewItem1.SubItems"))));
            listViewItem1.SubItems.Add(((string)(resources.GetObject("listViewItem1.SubItems1"))));
            listViewItem1.SubItems.Add(((string)(resources.GetObject("listViewItem1.SubItems2"))));
            listViewItem2.Text = ((string)(resources.GetObject("listViewItem2.Text")));
            listViewItem2.SubItems.Add(((string)(resources.GetObject("listViewItem2.SubItems"))));
            listViewItem2.SubItems.Add(((string)(resources.GetObject("listViewItem2.SubItems1"))));
            listViewItem2.SubItems.Add(((string)(resources.GetObject("listViewItem2.SubItems2"))));
            listViewItem3.Text = ((string)(resources.GetObject("listViewItem3.Text")));
            listViewItem3.SubItems.Add(((string)(resources.GetObject("listViewItem3.SubItems"))));
            listViewItem3.SubItems.Add(((string)(resources.GetObject("listViewItem3.SubItems1"))));
            listViewItem3.SubItems.Add(((string)(resources.GetObject("listViewItem3.SubItems2"))));
            listViewItem4.Text = ((string)(resources.GetObject("listViewItem4.Text")));
            listViewItem4.SubItems.Add(((string)(resources.GetObject("listViewItem4.SubItems"))));
            listViewItem4.SubItems.Add(((string)(resources.GetObject("listViewItem4.SubItems1"))));
            listViewItem4.SubItems.Add(((string)(resources.GetObject("listViewItem4.SubItems2"))));
            listViewItem5.Text = ((string)(resources.GetObject("listViewItem5.Text")));
            listViewItem5.SubItems.Add(((string)(resources.GetObject("listViewItem5.SubItems"))));
            listViewItem5.SubItems.Add(((string)(resources.GetObject("listViewItem5.SubItems1"))));
            listViewItem5.SubItems.Add(((string)(resources.GetObject("listViewItem5.SubItems2"))));
            listViewItem6.Text = ((string)(resources.GetObject("listViewItem6.Text")));
            listViewItem6.SubItems.Add(((string)(resources.GetObject("listViewItem6.SubItems"))));
            listViewItem6.SubItems.Add(((string)(resources.GetObject("listViewItem6.SubItems1"))));
            listViewItem6.SubItems.Add(((string)(resources.GetObject("listViewItem6.SubItems2"))));
            listViewItem7.Text = ((string)(resources.GetObject("listViewItem7.Text")));
            listViewItem7.SubItems.Add(((string)(resources.GetObject("listViewItem7.SubItems"))));
            listViewItem7.SubItems.Add(((string)(resources.GetObject("listViewItem7.SubItems1"))));
            listViewItem7.SubItems.Add(((string)(resources.GetObject("listViewItem7.SubItems2"))));
            listViewItem8.Text = ((string)(resources.GetObject("listViewItem8.Text")));
            listViewItem8.SubItems.Add(((string)(resources.GetObject("listViewItem8.SubItems"))));
            listViewItem8.SubItems.Add(((string)(resources.GetObject("listViewItem8.SubItems1"))));
            listViewItem8.SubItems.Add(((string)(resources.GetObject("listViewItem8.SubItems2"))));
            listViewItem9.Text = ((string)(resources.GetObject("listViewItem9.Text")));
            listViewItem9.SubItems.Add(((string)(resources.GetObject("listViewItem9.SubItems"))));
            listViewItem9.SubItems.Add(((string)(resources.GetObject("listViewItem9.SubItems1"))));
            listViewItem9.SubItems.Add(((string)(resources.GetObject("listViewItem9.SubItems2"))));
            listViewItem10.Text = ((string)(resources.GetObject("listViewItem10.Text")));
            listViewItem10.SubItems.Add(((string)(resources.GetObject("listViewItem10.SubItems"))));
            listViewItem10.SubItems.Add(((string)(resources.GetObject("listViewItem10.SubItems1"))));
            listViewItem10.SubItems.Add(((string)(resources.GetObject("listViewItem10.SubItems2"))));
            this.listView1.Items.Add(listViewItem1);
            this.listView1.Items.Add(listViewItem2);
            this.listView1.Items.Add(listViewItem3);
            this.listView1.Items.Add(listViewItem4);
            this.listView1.Items.Add(listViewItem5);
            this.listView1.Items.Add(listViewItem6);
            this.listView1.Items.Add(listViewItem7);
            this.listView1.Items.Add(listViewItem8);
            this.listView1.Items.Add(listViewItem9);
            this.listView1.Items.Add(listViewItem10);
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.Name = "listView1";
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listView1_ItemCheck);
            // 
            // clhUse
            // 
            resources.ApplyResources(this.clhUse, "clhUse");
            // 
            // clhType
            // 
            resources.ApplyResources(this.clhType, "clhType");
            // 
            // clhPRN
            // 
            resources.ApplyResources(this.clhPRN, "clhPRN");
            // 
            // clhLongi
            // 
            resources.ApplyResources(this.clhLongi, "clhLongi");
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cboSBASMode
            // 
            this.cboSBASMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSBASMode.Items.Add(((string)(resources.GetObject("cboSBASMode.Items"))));
            this.cboSBASMode.Items.Add(((string)(resources.GetObject("cboSBASMode.Items1"))));
            this.cboSBASMode.Items.Add(((string)(resources.GetObject("cboSBASMode.Items2"))));
            resources.ApplyResources(this.cboSBASMode, "cboSBASMode");
            this.cboSBASMode.Name = "cboSBASMode";
            this.cboSBASMode.SelectedIndexChanged += new System.EventHandler(this.cboMode_SelectedIndexChanged);
            // 
            // txtSplit
            // 
            this.txtSplit.BackColor = System.Drawing.Color.DimGray;
            this.txtSplit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.txtSplit, "txtSplit");
            this.txtSplit.Name = "txtSplit";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // picOK
            // 
            resources.ApplyResources(this.picOK, "picOK");
            this.picOK.Name = "picOK";
            this.picOK.Click += new System.EventHandler(this.picOK_Click);
            // 
            // picClose
            // 
            resources.ApplyResources(this.picClose, "picClose");
            this.picClose.Name = "picClose";
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cmbGNSSMode
            // 
            this.cmbGNSSMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbGNSSMode, "cmbGNSSMode");
            this.cmbGNSSMode.Name = "cmbGNSSMode";
            this.cmbGNSSMode.SelectedIndexChanged += new System.EventHandler(this.cboMode_SelectedIndexChanged);
            // 
            // labWarning
            // 
            resources.ApplyResources(this.labWarning, "labWarning");
            this.labWarning.ForeColor = System.Drawing.Color.Red;
            this.labWarning.Name = "labWarning";
            // 
            // FrmSBASSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.ControlBox = false;
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.labWarning);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.picOK);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmbGNSSMode);
            this.Controls.Add(this.cboSBASMode);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtSplit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimizeBox = false;
            this.Name = "FrmSBASSet";
            this.Load += new System.EventHandler(this.FrmSBASSet_Load);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Set from outside before the form loads. picOK_Click overwrites it with the index that
        /// matches the chosen combo text.
        /// </summary>
        public int GNSSMode
        {
            get
            {
                return _gNSSMode;
            }
            set
            {
                _gNSSMode = value;
            }
        }
        public FrmSBASSet()
        {
            this.InitializeComponent();
            // The GNSS items depend on the device type, tested partly on m_QType and partly on
            // ShowQType. Every branch adds at least one item, so InitForm can always select index
            // 0. Because InitForm selects by index, a device with only the L1L2 entry and
            // _gNSSMode 2 gets index 0, which is still L1L2.
            if (CGbParas.m_QType == QType.Tianbao202RTK || CGbParas.ShowQType == QType.J6se || CGbParas.ShowQType == QType.J6s || CGbParas.ShowQType == QType.J6su || CGbParas.m_QType == QType.Tianbao202 ||
               CGbParas.m_QType == QType.T202NetPro || CGbParas.m_QType == QType.T202Net || CGbParas.m_QType == QType.T202NetUHF || CGbParas.m_QType == QType.J6NetUHF)
            {
                this.cmbGNSSMode.Items.Add(Resources.SBASSet_GPSL1);
            }
            else if (CGbParas.ShowQType == QType.WgUHFRTK || CGbParas.ShowQType == QType.LQBaseStation)
            {
                this.cmbGNSSMode.Items.Add(Resources.SBASSet_GPSL1);
                this.cmbGNSSMode.Items.Add(Resources.SBASSet_GPSGLONASSL1);
                // The third item needs m_QType to match as well, not only ShowQType.
                if (CGbParas.m_QType == QType.LQBaseStation || CGbParas.m_QType == QType.WgUHFRTK)
                    this.cmbGNSSMode.Items.Add(Resources.SBASSet_GPSL1L2);
            }
            else if (CGbParas.ShowQType == QType.Tianbao52 || CGbParas.ShowQType == QType.Tianbao82)
            {
                this.cmbGNSSMode.Items.Add(Resources.SBASSet_GPSL1L2);
            }
            else
                if (CGbParas.ShowQType == QType.Tianbao82L1L2)
                {
                    this.cmbGNSSMode.Items.Add(Resources.SBASSet_GPSL1L2);
                }
                else
                {
                    this.cmbGNSSMode.Items.Add(Resources.SBASSet_GPSL1);
                }
            // The resource items are replaced by English text. The order must stay Auto, Custom,
            // Multiple, because every handler works on the index.
            if (System.Globalization.CultureInfo.CurrentCulture.CompareInfo.Name != @"zh-CN")
            {
                this.cboSBASMode.Items.Clear();
                this.cboSBASMode.Items.Add(@"Auto");
                this.cboSBASMode.Items.Add(@"Custom");
                this.cboSBASMode.Items.Add(@"Multiple");
            }
        }

        /// <summary>
        /// Runs from Load, after SetParameter, so the stored values are in place. Setting
        /// SelectedIndex raises cboMode_SelectedIndexChanged. For index 1 this shows the list and
        /// checks the stored satellites.
        /// </summary>
        private void InitForm()
        {
            CHotKey curhotkey = new CHotKey(this, true);
            curhotkey.HotKeyMap.Add(Keys.Escape, new System.EventHandler(this.picClose_Click));
            curhotkey.HotKeyMap.Add(Keys.Enter, new System.EventHandler(this.picOK_Click));
            // Falls back to index 0 when the stored mode is out of range or the combo has too few
            // items.
            if (m_AutoORCustom == 0 && cboSBASMode.Items.Count > 0)
                this.cboSBASMode.SelectedIndex = 0;
            else if (m_AutoORCustom == 1 && cboSBASMode.Items.Count > 1)
                this.cboSBASMode.SelectedIndex = 1;
            else if (m_AutoORCustom == 2 && cboSBASMode.Items.Count > 2)
                this.cboSBASMode.SelectedIndex = 2;
            else this.cboSBASMode.SelectedIndex = 0;
            if (_gNSSMode == 0 && cmbGNSSMode.Items.Count > 0)
                this.cmbGNSSMode.SelectedIndex = 0;
            else if (_gNSSMode == 1 && cmbGNSSMode.Items.Count > 1)
                this.cmbGNSSMode.SelectedIndex = 1;
            else if (_gNSSMode == 2 && cmbGNSSMode.Items.Count > 2)
                this.cmbGNSSMode.SelectedIndex = 2;
            else
                this.cmbGNSSMode.SelectedIndex = 0;
            // The warning stays visible unless both type fields are Tianbao82.
            if (CGbParas.m_QType == QType.Tianbao82 && CGbParas.ShowQType == QType.Tianbao82)
                labWarning.Visible = false;
        }
        /// <summary>
        /// Checks only the first item whose third-column text equals the number, then stops; with
        /// no match, nothing changes. Setting Checked raises listView1_ItemCheck, which raises
        /// m_select.
        /// </summary>
        private void checkItem(int satNum)
        {
            for (int i = 0; i < listView1.Items.Count; i++)
            {
                if (listView1.Items[i].SubItems[2].Text == satNum.ToString())
                {
                    listView1.Items[i].Checked = true;
                    return;
                }
            }
        }
        /// <summary>
        /// Only stores values; no control changes until Load runs InitForm.
        /// </summary>
        public void SetParameter(byte autoorcustom, int stanum1, int stanum2, int gNSSMode)
        {
            m_AutoORCustom = autoorcustom;
            m_StaNum1 = stanum1;
            m_StaNum2 = stanum2;
            _gNSSMode = gNSSMode;
        }
        /// <summary>
        /// Both combos use this handler, but it reads only the SBAS combo. Any change in either
        /// combo sets m_AutoORCustom again and, for Custom, checks the stored satellites again.
        /// </summary>
        private void cboMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboSBASMode.SelectedIndex == 0)
            {
                listView1.Visible = false;
                m_AutoORCustom = 0;
            }
            else if (cboSBASMode.SelectedIndex == 1)
            {
                // Custom is refused here. Setting index 0 runs this handler again, which hides the
                // list and stores 0.
                if (CGbParas.ShowQType == QType.LQBaseStation)
                {
                    MessageBox.Show(QSurvey.Properties.Resources.SBASSet_NotSupportWay);
                    cboSBASMode.SelectedIndex = 0;
                    return;
                }
                listView1.Visible = true;
                m_AutoORCustom = 1;
                if (m_StaNum1 != 0)
                    this.checkItem(m_StaNum1);
                if (m_StaNum2 != 0)
                    this.checkItem(m_StaNum2);

            }
            else if (cboSBASMode.SelectedIndex == 2)
            {
                listView1.Visible = false;
                m_AutoORCustom = 2;
            }
            else
            {
                listView1.Visible = false;
                m_AutoORCustom = 0;
            }
        }
        /// <summary>
        /// ItemCheck fires before the change, so CurrentValue is the old state. With two items
        /// already checked, a third check is undone by forcing NewValue back to Unchecked, and
        /// m_select stays 2. Unchecking any item lowers the count.
        /// </summary>
        private void listView1_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            if (e.CurrentValue == System.Windows.Forms.CheckState.Unchecked)
            {
                if (m_select >= 2)
                {

                    e.NewValue = System.Windows.Forms.CheckState.Unchecked;
                    System.Windows.Forms.MessageBox.Show(QSurvey.Properties.Resources.SBASSet_Two);
                    return;

                }
                m_select++;
            }
            else
            {
                m_select--;
            }

        }

        /// <summary>
        /// Turns the SBAS combo choice into receiver commands and updates m_AutoORCustom and the
        /// satellite fields. For Custom the command form depends on the device type. A type that
        /// matches no branch sends nothing, but still ends up with m_AutoORCustom 1.
        /// </summary>
        private void SetSbas()
        {
            if (this.cboSBASMode.SelectedIndex == 1)
            {
                m_AutoORCustom = 1;
                // int.Parse throws if a checked item's third column is not a number.
                List<int> satNums = new List<int>(1);
                int count = listView1.Items.Count;
                for (int i = 0; i < count; i++)
                {
                    if (listView1.Items[i].Checked == true)
                        satNums.Add(int.Parse(listView1.Items[i].SubItems[2].Text));

                }
                int Num = satNums.Count;
                // These types get one TrackSatellite call per checked satellite, with 0 as the
                // second argument and a 200 ms pause after each. With three checked, all three are
                // sent, but only the first two are stored.
                if (CGbParas.ShowQType == QType.Tianbao52 || CGbParas.ShowQType == QType.Tianbao82)
                {
                    GpsOperate.Instance.EableSbas();
                    if (Num == 1)
                    {
                        m_StaNum1 = satNums[0];
                        m_StaNum2 = 0;

                    }
                    else if (Num == 0)
                    {
                        m_StaNum1 = 0;
                        m_StaNum2 = 0;
                    }
                    else if (Num >= 2)
                    {
                        m_StaNum1 = satNums[0];
                        m_StaNum2 = satNums[1];

                    }
                    foreach (int i in satNums)
                    {
                        GpsOperate.Instance.TrackSatellite(i, 0);
                        System.Threading.Thread.Sleep(200);
                    }
                }
                else if (CGbParas.ShowQType == QType.J6se || CGbParas.ShowQType == QType.J6s || CGbParas.ShowQType == QType.J6su)
                {
                    GpsOperate.Instance.EableSbas();
                    // This family sends up to two satellites in a single call. With none checked
                    // it sends the fixed pair shown and leaves the stored numbers as they were.
                    if (satNums.Count == 1)
                    {
                        m_StaNum1 = satNums[0];
                        m_StaNum2 = 0;
                        GpsOperate.Instance.TrackSatellite(m_StaNum1, 0);
                        System.Threading.Thread.Sleep(200);
                    }
                    else if (satNums.Count >= 2)
                    {
                        m_StaNum1 = satNums[0];
                        m_StaNum2 = satNums[1];
                        GpsOperate.Instance.TrackSatellite(m_StaNum1, m_StaNum2);
                        System.Threading.Thread.Sleep(200);
                    }
                    else
                    {
                        GpsCommon.GpsOperate.Instance.TrackSatellite(129, 137);
                        System.Threading.Thread.Sleep(200);
                    }
                }
                else if (CGbParas.ShowQType == QType.Tianbao202RTK || CGbParas.ShowQType == QType.T202NetUHF || CGbParas.ShowQType == QType.J6NetUHF || CGbParas.ShowQType == QType.T202NetPro || CGbParas.ShowQType == QType.T202Net)
                {
                    GpsCommon.GpsOperate.Instance.EableSbas();
                    if (Num == 1)
                    {
                        m_StaNum1 = satNums[0];
                        m_StaNum2 = 0;

                    }
                    else if (Num == 0)
                    {
                        m_StaNum1 = 0;
                        m_StaNum2 = 0;
                    }
                    else if (Num >= 2)
                    {
                        m_StaNum1 = satNums[0];
                        m_StaNum2 = satNums[1];

                    }
                    foreach (int i in satNums)
                    {
                        GpsCommon.GpsOperate.Instance.TrackSatellite(i, 0);
                        System.Threading.Thread.Sleep(200);
                    }
                }
                else if (CGbParas.ShowQType == QType.WgUHFRTK || CGbParas.ShowQType == QType.LQBaseStation)
                {
                    // Only a message is shown. No command is sent, and m_AutoORCustom stays 1.
                    MessageBox.Show(QSurvey.Properties.Resources.SBASSet_NotSupportWay);
                }
                // The list is local, so clearing it only frees its storage early.
                satNums.Clear();
                satNums.TrimExcess();
            }
            else if (this.cboSBASMode.SelectedIndex == 0)
            {
                GpsOperate.Instance.AutoSbas();
                m_AutoORCustom = 0;

            }
            else
            {
                m_AutoORCustom = 2;
                GpsOperate.Instance.DisableSbas();
            }
            // A pause after every path, before picOK_Click sends SaveConfig.
            System.Threading.Thread.Sleep(200);
        }

        /// <summary>
        /// The GNSS mode is sent before the SBAS commands, and the config is saved last. If
        /// m_select is above 2, nothing is sent and the form stays open.
        /// </summary>
        private void picOK_Click(object sender, EventArgs e)
        {
            System.Threading.Thread.Sleep(500);
            if (m_select > 2)
            {
                MessageBox.Show(QSurvey.Properties.Resources.SBASSet_Two);
                return;
            }
            string ss = this.cmbGNSSMode.Text;
            GnssMode gnssmode = GnssMode.Default;
            // Matching is by text, not by index. Text that matches none of the three leaves
            // gnssmode at Default and _gNSSMode unchanged.
            if (ss == QSurvey.Properties.Resources.SBASSet_GPSL1)
            {
                _gNSSMode = 0;
                gnssmode = GnssMode.GPSL1;
            }
            else if (ss == QSurvey.Properties.Resources.SBASSet_GPSGLONASSL1)
            {
                _gNSSMode = 1;
                gnssmode = GnssMode.GPSGLONASSL1;
            }
            else if (ss == QSurvey.Properties.Resources.SBASSet_GPSL1L2)
            {
                _gNSSMode = 2;
                gnssmode = GnssMode.GPSL1L2;
            }
            // SetGnssMode is skipped only when both m_QType and ShowQType are Tianbao82.
            if (CGbParas.ShowQType != QType.Tianbao82 || CGbParas.m_QType != QType.Tianbao82)
            {
                GpsOperate.Instance.SetGnssMode(gnssmode);
            }
            SetSbas();
            GpsOperate.Instance.SaveConfig();
            // Setting DialogResult on a modal form closes it and returns OK to the caller.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
        /// <summary>
        /// Closes without sending anything. Values set by the combo handler stay in the public
        /// fields, so the caller must check the dialog result before using them.
        /// </summary>
        private void picClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void FrmSBASSet_Load(object sender, EventArgs e)
        {
            InitForm();
        }
    }
}
