/*
 * Builds a filter condition for the selected vector layer and runs it as a query. Each field,
 * value, operator or wildcard the user picks is appended to txtQuery and also pushed as one
 * fragment onto sqlTemp, so btnVerify can drop the last fragment and rebuild the text from the
 * rest. Load fills the field list from the matching CGbParas.FeaFieldAll entry and caches the
 * layer's entity IDs, which btnGetUniqueValue then uses to read distinct values of the chosen
 * field. Apply wraps the condition in a fixed Select clause, stores the matching IDs in
 * CGbParas._searchLike and closes with OK. Conditions can also be saved to and loaded from text
 * files.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZenroLor;
using System.IO;

namespace QSurvey
{
    public partial class FrmSqlQuery : Form
    {
        /// <summary>
        /// Static, so it is shared by every instance and keeps its value between openings of the
        /// form; it is also the column index into each entity's property array.
        /// </summary>
        public static int m_sltFieldIndex = 0;//在字段列表中选择字段
        public static int m_sltValueIndex = 0;//在字段值列表中选择字段值
        public VectorLayer _sltLyr = null;//当前被选择的层
        /// <summary>
        /// Fragments in the order they were appended; joined, they match txtQuery only while the
        /// user neither types in the box nor loads a file.
        /// </summary>
        List<string > sqlTemp = new List<string>(1);//Verify用
        /// <summary>
        /// btnGetUniqueValue reads it by position from 0 to EntitesCounts - 1, so it must hold at
        /// least that many IDs.
        /// </summary>
        List<int> entityCountsID = new List<int>();//图层所有实体的ID
        private CGbParas.FeaField _sltFeature;
        /// <summary>
        /// Current on-screen keyboard state; starts false, so the first F1 or picKey click shows
        /// it.
        /// </summary>
        bool keyBoard;
        public FrmSqlQuery()
        {
            InitializeComponent();
            this.picCancel.Image = Properties.Resources.cancel;
            this.picKey.Image = Properties.Resources.keyboard;

            // Escape behaves like the cancel picture and F1 toggles the keyboard.
            CHotKey chkey = new CHotKey(this,true);
            chkey.HotKeyMap.Add(Keys.Escape, new EventHandler(picCancel_Click));
            chkey.HotKeyMap.Add(Keys.F1, new EventHandler(picKey_Click));
        }
        /// <summary>
        /// Removes the last fragment and rewrites the box from the remaining ones: "[A] ", "= ", "5
        /// " becomes "[A] = ". Text typed directly into the box is lost by the rebuild; with no
        /// fragments nothing changes.
        /// </summary>
        private void btnVerify_Click(object sender, EventArgs e)
        {
            if (sqlTemp.Count > 0)
            {
                int index = sqlTemp.Count - 1;
                sqlTemp.RemoveAt(index);

                int count = sqlTemp.Count;
                this.txtQuery.Text = string.Empty;
                for (int i = 0; i < count; i++)
                {
                    this.txtQuery.Text += sqlTemp[i];
                }
            }
        }
        private void btnApply_Click(object sender, EventArgs e)
        {
            // The box holds only the condition; the "@id" and "@lyr" tokens are passed unchanged
            // to SearchCombineIndex.
            string sqlContent = "Select @id From @lyr Where ";
            sqlContent += this.txtQuery.Text;
            if (CGbParas._searchLike == null)
            {
                CGbParas._searchLike = new List<int>(1);
            }
            if (CGbParas._searchLike.Count > 0)
            {
                CGbParas._searchLike.Clear();
            }
            try
            {
                // A null result shows SqlQuery_Null and keeps the form open; any exception,
                // including a null _sltLyr, shows SqlQuery_Wrong instead.
                CGbParas._searchLike = _sltLyr.SearchCombineIndex(sqlContent);
                if (CGbParas._searchLike == null)
                {
                    MessageBox.Show(Properties.Resources.SqlQuery_Null);
                }
                else
                {
                    // On success the input panel is hidden, FrmDwList._lstIndex is reset to 0 and
                    // the form closes with OK.
                    QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(false);
                    this.DialogResult = DialogResult.OK;
                    FrmDwList._lstIndex = 0;
                    this.Close();
                }
            }
            catch
            {
                MessageBox.Show(Properties.Resources.SqlQuery_Wrong);
            }
        }
        private void lstValues_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index is -1 when nothing is selected, for example after btnGetUniqueValue clears the
            // list.
            if (this.lstValues.SelectedIndex < 0) return;
            m_sltValueIndex = this.lstValues.SelectedIndex;
            // The value goes in as listed plus a space, with no quoting added here.
            string KeyValue = this.lstValues.Items[m_sltValueIndex] + " ";
            sqlTemp.Add(KeyValue);
            this.txtQuery.Text += KeyValue;
        }
        private void lstFields_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_sltFieldIndex = this.lstFields.SelectedIndex;
            // Field names are bracketed, e.g. "[Name] ", and the index is remembered for
            // btnGetUniqueValue.
            string FieldValue = "[" + this.lstFields.Items[m_sltFieldIndex] + "] ";
            sqlTemp.Add(FieldValue);
            this.txtQuery.Text += FieldValue;
        }
        private void btnEqual_Click(object sender, EventArgs e)
        {
            // Each comparison button appends its own caption followed by one space.
            string equal = this.btnEqual.Text + " ";
            sqlTemp.Add(equal);
            this.txtQuery.Text += equal;
        }

        /// <summary>
        /// Right after Like, whose fragment contains both a quote and the Like caption, the
        /// wildcard is appended bare so it sits just after the opening quote. If the last fragment
        /// holds a quote but not the Like caption, its final character is removed from both the
        /// list and the box, and the wildcard gets "' " after it. Does nothing when no fragment
        /// exists yet.
        /// </summary>
        private void btnAnySingle_Click(object sender, EventArgs e)
        {
            if (sqlTemp.Count <= 0) return;
            string tempStr = sqlTemp[sqlTemp.Count - 1];
            bool isLike = false;
            if (tempStr.IndexOf("'") >= 0)
            {
                tempStr = tempStr.Substring(0, tempStr.Length - 1);
                if (tempStr.IndexOf(this.btnLike.Text) < 0)
                {
                    sqlTemp.RemoveAt(sqlTemp.Count - 1);
                    sqlTemp.Add(tempStr);
                    string queryTemp = this.txtQuery.Text;
                    queryTemp = queryTemp.Substring(0, queryTemp.Length - 1);
                    this.txtQuery.Text = queryTemp;
                    isLike = true;
                }
            }
            string anysingle = this.btnAnySingle.Text;
            if (isLike)
            {
                anysingle += "' ";
            }
            sqlTemp.Add(anysingle);
            this.txtQuery.Text += anysingle;
        }

        private void btnLeftKH_Click(object sender, EventArgs e)
        {
            // Parentheses are appended with no padding space.
            sqlTemp.Add(this.btnLeftKH.Text);
            this.txtQuery.Text += this.btnLeftKH.Text;
        }

        private void btnRightKH_Click(object sender, EventArgs e)
        {
            sqlTemp.Add(this.btnRightKH.Text);
            this.txtQuery.Text += this.btnRightKH.Text;
        }

        private void btnNotEqual_Click(object sender, EventArgs e)
        {
            string notequal = this.btnNotEqual.Text + " ";
            sqlTemp.Add(notequal);
            this.txtQuery.Text += notequal;
        }

        private void btnBigger_Click(object sender, EventArgs e)
        {
            string bigger = this.btnBigger.Text + " ";
            sqlTemp.Add(bigger);
            this.txtQuery.Text += bigger;
        }

        private void btnLess_Click(object sender, EventArgs e)
        {
            string less = this.btnLess.Text + " ";
            sqlTemp.Add(less);
            this.txtQuery.Text += less;
        }

        private void btnBigerEqual_Click(object sender, EventArgs e)
        {
            string bigEqual = this.btnBigerEqual.Text + " ";
            sqlTemp.Add(bigEqual);
            this.txtQuery.Text += bigEqual;
        }

        private void btnLessEqual_Click(object sender, EventArgs e)
        {
            string lessEqual = this.btnLessEqual.Text + " ";
            sqlTemp.Add(lessEqual);
            this.txtQuery.Text += lessEqual;
        }

        /// <summary>
        /// Same fragment handling as btnAnySingle_Click, using this button's caption as the
        /// wildcard.
        /// </summary>
        private void btnMultiChars_Click(object sender, EventArgs e)
        {
            if (sqlTemp.Count <= 0) return;
            string tempStr = sqlTemp[sqlTemp.Count - 1];
            bool isLike = false;
            if (tempStr.IndexOf("'") >= 0)
            {
                tempStr = tempStr.Substring(0, tempStr.Length - 1);
                if (tempStr.IndexOf(this.btnLike.Text) < 0)
                {
                    sqlTemp.RemoveAt(sqlTemp.Count - 1);
                    sqlTemp.Add(tempStr);
                    string queryTemp = this.txtQuery.Text;
                    queryTemp = queryTemp.Substring(0, queryTemp.Length - 1);
                    this.txtQuery.Text = queryTemp;
                    isLike = true;
                }
            }
            string multichars = this.btnMultiChars.Text;
            if (isLike)
            {
                multichars += "' ";
            }
            sqlTemp.Add(multichars);
            this.txtQuery.Text += multichars;
        }

        private void btnIs_Click(object sender, EventArgs e)
        {
            string is_ = this.btnIs.Text + " ";
            sqlTemp.Add(is_);
            this.txtQuery.Text += is_;
        }

        private void btnAnd_Click(object sender, EventArgs e)
        {
            // And and Or are padded on both sides so they separate from the preceding fragment.
            string and = " " + this.btnAnd.Text + " ";
            sqlTemp.Add(and);
            this.txtQuery.Text += and;
        }

        private void btnOr_Click(object sender, EventArgs e)
        {
            string or = " " + this.btnOr.Text + " ";
            sqlTemp.Add(or);
            this.txtQuery.Text += or;
        }

        private void btnNot_Click(object sender, EventArgs e)
        {
            string not = this.btnNot.Text + " ";
            sqlTemp.Add(not);
            this.txtQuery.Text += not;
        }

        private void btnLike_Click(object sender, EventArgs e)
        {
            // Opens a quoted pattern; the wildcard handlers detect this fragment by its quote and
            // the Like caption.
            string like = " " + this.btnLike.Text + " '";
            sqlTemp.Add(like);
            this.txtQuery.Text += like;
        }

        private void FrmSqlQuery_Load(object sender, EventArgs e)
        {
            // Without a layer the field list stays empty.
            if (_sltLyr == null) return;
            entityCountsID = _sltLyr.GetExistEntityIDList();
            //读取字段列表
            List<CGbParas.AttRead> lstFields = new List<CGbParas.AttRead>(1);
            // Takes the first of the m_featureNum entries whose name equals the layer name; with
            // no match lstFields stays empty. The list keeps AttributeValue order, which is why a
            // selected index doubles as a property column index.
            for (int i = 0; i < CGbParas.m_featureNum; i++)
            {
                if (CGbParas.FeaFieldAll[i].m_feaName == _sltLyr.LayerName)
                {
                    _sltFeature = CGbParas.FeaFieldAll[i];
                    lstFields = CGbParas.FeaFieldAll[i].AttributeValue;
                    break;
                }
            }
            for (int i = 0, j = lstFields.Count; i < j; i++)
            {
                this.lstFields.Items.Add(lstFields[i].m_attName);
            }
        }

        private void btnGetUniqueValue_Click(object sender, EventArgs e)
        {
            // Maps the -1 of an empty selection to the first field.
            if (m_sltFieldIndex < 0) m_sltFieldIndex = 0;
            if (_sltLyr == null) return;
            int featureNum = _sltLyr.EntitesCounts;
            if (featureNum <= 0) return;
            // The property reads below are bracketed by StartTransaction and EndReadProperties.
            _sltLyr.StartTransaction();
            this.lstValues.Items.Clear();
            string[] prop = null;
            for (int i = 0; i < featureNum; i++)
            {
                prop = _sltLyr.GetPropertyFormID(entityCountsID[i], false);
                // Skips entities with no properties or too few columns; Contains keeps each
                // distinct value once.
                if (prop != null && prop.Length > m_sltFieldIndex && !this.lstValues.Items.Contains(prop[m_sltFieldIndex]))
                {
                    this.lstValues.Items.Add(prop[m_sltFieldIndex]);
                }
            }
            _sltLyr.EndReadProperties();
        }
        private void btnClear_Click(object sender, EventArgs e)
        {
            this.txtQuery.Text = string.Empty;
            // TrimExcess also releases the list's spare capacity.
            sqlTemp.Clear(); sqlTemp.TrimExcess();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (this.saveSQLCommand.ShowDialog() == DialogResult.OK)
            {
                // ".qsq" is always appended, so choosing "a.qsq" writes "a.qsq.qsq"; an existing
                // file is overwritten.
                string savePath = this.saveSQLCommand.FileName + ".qsq";
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(savePath, false))
                {
                    sw.Write(this.txtQuery.Text);
                }
            }
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            try
            {
                // Loaded text replaces the box but not sqlTemp, so a later btnVerify click
                // rebuilds from the old fragments; read errors are ignored.
                if (this.openSQLCommand.ShowDialog() == DialogResult.OK)
                {
                    StreamReader sr = new StreamReader(this.openSQLCommand.FileName);
                    this.txtQuery.Text = sr.ReadToEnd();
                    sr.Close();
                }
            }
            catch { }
        }
        private void picKey_Click(object sender, EventArgs e)
        {
            // Each click flips the state and shows or hides the system input panel to match.
            keyBoard = !keyBoard;
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(keyBoard);
        }

        private void picCancel_Click(object sender, EventArgs e)
        {
            // Hides the input panel before closing, without setting DialogResult to OK.
            QUADATIA.StaticMethod.Win32Wrap.ShowSystemIM(false);
            this.Close();
        }
    }
}
