/*
 * Shows a feature dictionary file as a two-level tree, with features at the top and their
 * attributes below, and lets the user add, alter and delete entries from it. Reading goes through
 * a CReadDicFile. Attribute adds and deletes are written through a CEditDicFile, and adding or
 * altering entries goes through the FrmDicFea and FrmDicAtt dialogs, which get this form as owner.
 * A tree node's position equals the entry's index in the file, so node indices are handed straight
 * to the reader and editor. Selecting a node fills the detail list from the file; the button
 * handlers set the shared flag CGbParas.m_alterDic, and in edit mode each touched feature index is
 * collected in AlterFeaIndex.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using OpenNETCF.Windows.Forms;
using System.IO;
using QSurvey.Properties;
using System.Data.SQLite;



namespace QSurvey
{
    /// <summary>
    /// Holds the tree, the detail list and the action buttons; which constructor is used decides
    /// whether a file is opened or created and whether edit mode (isEdit) is on.
    /// </summary>
    public class FrmDicMain : Form
    {

        /// <summary>
        /// Feature names in file order, refilled by GetAllName; AlterData removes the selected
        /// feature's own name before opening its dialog, so the list then holds only the other
        /// names. Public, and the dialogs built here receive this form as owner.
        /// </summary>
        public List<string> FeaName = new List<string>(1);
        /// <summary>
        /// Attribute names of one feature, refilled from the file by NewAttribute and AlterData;
        /// when altering, the edited attribute's own name is removed from it first.
        /// </summary>
        public List<string> AttName = new List<string>(1);
        /// <summary>
        /// Feature indices touched while isEdit is true, each stored once; NewFeature, NewAttribute
        /// and AlterData search it linearly before adding. Values are held as bytes, so indices are
        /// cast on insert.
        /// </summary>
        public List<byte> AlterFeaIndex = new List<byte>(1);
        /// <summary>
        /// Index of the attribute (within its feature) or feature last selected or altered; -1
        /// until treeView1_AfterSelect or AlterData sets it.
        /// </summary>
        public int _Alterindex = -1;
        /// <summary>
        /// Feature index owning the attribute in _Alterindex; set only when an attribute node is
        /// selected or altered.
        /// </summary>
        public int feaIndexbyAtt = -1;
        /// <summary>
        /// Fields of the feature being altered, read from the file by AlterData; _Sign is split
        /// there into the symbol settings.
        /// </summary>
        private string _Name, _Notes, _Type, _Sign, _MarkOne, _MarkTwo;
        /// <summary>
        /// True only when the three-argument constructor opens an existing file; then touched
        /// features are recorded in AlterFeaIndex and AlterData builds its dialogs with a first
        /// argument of true.
        /// </summary>
        bool isEdit;
        /// <summary>
        /// Raised only while DeleteData removes an attribute, so treeView1_AfterSelect ignores the
        /// selection changes the removal causes.
        /// </summary>
        bool _DeleteFlag;
        /// <summary>
        /// Reader over dicPath; stays null when the two-argument constructor finds no file or
        /// creates a new one, and is rebuilt by OpenDictionary and AlterData so they see what has
        /// been written since.
        /// </summary>
        CReadDicFile rdDic;
        /// <summary>
        /// Writer over the same file, used to create it and to add or delete attributes.
        /// </summary>
        CEditDicFile edDic;
        string dicPath;

        private System.ComponentModel.IContainer components;
        private TreeView treeView1;
        private ListBox listBox_Detail;
        /// <summary>
        /// Ten icons in this order: 0 point, 1 line, 2 region, 3 string, 4 numeric, 5 enum, 6 date,
        /// 7 time, 8 file, 9 data; OpenDictionary and NewAttribute choose images by these indices.
        /// </summary>
        private ImageList imageList_AType;
        private Button button_AddEs;
        private Button button_AddAtt;
        private Button button_Alter;
        private Button button_Delete;
        private Button button_Exit;


        #region FrmDicMain μÄ½¨Á¢
        /// <summary>
        /// With this constructor alone, dicPath, rdDic and edDic stay null, so GetAllName returns
        /// at once.
        /// </summary>
        public FrmDicMain()
        {
            InitializeComponent();
        }


        //ÓÃÓÚ½¨Á¢´æÔÚµÄ×Öµä¿â
        public FrmDicMain(string dic, bool isOpen)
        {
            // When isOpen is true and the file exists, the reader and editor are built and the
            // tree is filled and fully expanded; if the file is missing nothing more happens. When
            // isOpen is false a new file is created through the editor, but the tree is not filled
            // and rdDic stays null.
            InitializeComponent();
            dicPath = dic;
            if (isOpen)
            {
                if (File.Exists(dic))
                {
                    rdDic = new CReadDicFile(dic);
                    edDic = new CEditDicFile(dic);
                    OpenDictionary();
                    treeView1.ExpandAll();
                }
            }
            else
            {
                edDic = new CEditDicFile(dic);
                edDic.CreatDicFile();
            }
        }

        //ÓÃÓÚĞÂ½¨Ò»¸ö×Ö¶Î
        public FrmDicMain(bool isOpen, int focusIndex, string dic)
            : this()
        {
            // Reader and editor are built in both cases. With isOpen false a new file is created
            // and then read back into an expanded tree in view mode; with isOpen true the existing
            // file is read into a collapsed tree and edit mode is turned on.
            dicPath = dic;
            rdDic = new CReadDicFile(dic);
            edDic = new CEditDicFile(dic);
            if (!isOpen)
            {
                edDic.CreatDicFile();
                OpenDictionary();
                treeView1.ExpandAll();
                isEdit = false;
                _DeleteFlag = false;
            }
            else
            {
                isEdit = true;
                OpenDictionary();
                treeView1.CollapseAll();
                int n = treeView1.Nodes.Count;
            }
        }


        #endregion


        #region ÌØÕ÷Êı¾İ¿â²Ù×÷
        //Ò»¼¶½âÎöÊı¾İ¿â£¬¸ÃÊı¾İ¿âÓÃÆäËû¸ñÊ½±£´æµÄ
        public void OpenDictionary()
        {
            // Rebuilds the whole tree from the file. Clearing first makes node i the file's
            // feature i, and the rest of the form relies on that to index the tree and the reader
            // with the same number. CGbParas.m_featureNum is updated here as a side effect.
            treeView1.ImageList = imageList_AType;
            treeView1.Nodes.Clear();
            // A fresh reader picks up writes made since the previous one was built.
            rdDic = new CReadDicFile(dicPath);
            CGbParas.m_featureNum = rdDic.GetFeaCount();
            for (int i = 0; i < CGbParas.m_featureNum; i++)
            {
                string strFeaName = string.Empty;
                string strFeaType = string.Empty;
                //½«×Ö¶ÎÃû³Æ¼ÓÈëµ½ÊµÌåÊôÐÔ½ÚµãÖĞ 
                strFeaName = rdDic.FeaInnerTxtByIndex(i, "Name");
                strFeaType = rdDic.FeaInnerTxtByIndex(i, "Type");
                // Node i is appended here, so Nodes[i] below addresses it; a type other than Pot,
                // Line or Region leaves the default image.
                treeView1.Nodes.Add(strFeaName);
                if (strFeaType == "Pot")
                {
                    treeView1.Nodes[i].ImageIndex = 0;
                }
                else if (strFeaType == "Line")
                {
                    treeView1.Nodes[i].ImageIndex = 1;
                }
                else if (strFeaType == "Region")
                {
                    treeView1.Nodes[i].ImageIndex = 2;
                }
                //½«Ã¿¸ö×Ö¶ÎµÄÇ°3¸öÊôĞÔÉú³Éº¢×Ó½Úµã£¬¼ÓÈë½ÚµãÖĞ
                string[] strAttName = rdDic.AttANInnerTextbyFeaIndex(i);
                int k = 0;
                foreach (string s in strAttName)
                {
                    treeView1.Nodes[i].Nodes.Add(s);
                    string[] strAttValue = rdDic.AttValuebyFeaIndex(i, k);
                    // Element 1 of the attribute's values is its type string; both numeric kinds
                    // share icon 4, and an unmatched type keeps the default image.
                    if (strAttValue[1] == Resources.DicFea_AttStr)
                    {
                        treeView1.Nodes[i].Nodes[k].ImageIndex = 3;
                    }
                    else if (strAttValue[1] == Resources.DicFea_AttNum1 || strAttValue[1] == Resources.DicFea_AttNum2)
                    {
                        treeView1.Nodes[i].Nodes[k].ImageIndex = 4;
                    }
                    else if (strAttValue[1] == Resources.DicFea_AttEnum)
                    {
                        treeView1.Nodes[i].Nodes[k].ImageIndex = 5;
                    }
                    else if (strAttValue[1] == Resources.DicFea_AttDate)
                    {
                        treeView1.Nodes[i].Nodes[k].ImageIndex = 6;
                    }
                    else if (strAttValue[1] == Resources.DicFea_AttTime)
                    {
                        treeView1.Nodes[i].Nodes[k].ImageIndex = 7;
                    }
                    else if (strAttValue[1] == Resources.DicFea_AttFile)
                    {
                        treeView1.Nodes[i].Nodes[k].ImageIndex = 8;
                    }
                    else if (strAttValue[1] == Resources.DicFea_AttData)
                    {
                        treeView1.Nodes[i].Nodes[k].ImageIndex = 9;
                    }
                    k++;
                }
            }
        }

        //ÌØÕ÷¿âÁĞ±í½ÚµãÑ¡Ôñ¸Ä±ä
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Skipped while _DeleteFlag is set. For an attribute node the parent index is the
            // feature index and the node index the attribute index, and both are stored in
            // feaIndexbyAtt and _Alterindex for later use.
            if (treeView1.SelectedNode != null && _DeleteFlag == false)
            {
                listBox_Detail.Items.Clear();
                if (treeView1.SelectedNode.Parent != null)
                {
                    _Alterindex = treeView1.SelectedNode.Index;
                    feaIndexbyAtt = treeView1.SelectedNode.Parent.Index;
                    // The values arrive as an array read by position: 0 name, 1 type, 2 default, 3
                    // step, 4 length, going by the label each is shown with.
                    string[] strOne
                        = rdDic.AttValuebyFeaIndex(feaIndexbyAtt
                        , treeView1.SelectedNode.Index);
                    listBox_Detail.Items.Add(Resources.DicMainForm_AttName + strOne[0]);
                    listBox_Detail.Items.Add(Resources.DicFea_AttType + strOne[1]);
                    listBox_Detail.Items.Add(Resources.DicMainForm_AttDefault + strOne[2]);
                    listBox_Detail.Items.Add(Resources.DicMainForm_AttType_Step + strOne[3]);
                    listBox_Detail.Items.Add(Resources.DicMainForm_UsefulLen + strOne[4]);
                    // One more line names the type in words; the file type shows its raw type
                    // string, and an unmatched type adds nothing.
                    if (strOne[1] == Resources.DicFea_AttStr)
                        listBox_Detail.Items.Add(Resources.DicMainForm_AttType);
                    else if (strOne[1] == Resources.DicFea_AttNum1)
                        listBox_Detail.Items.Add(Resources.DicMainForm_AttType_Int);
                    else if (strOne[1] == Resources.DicFea_AttNum2)
                        listBox_Detail.Items.Add(Resources.DicMainForm_AttType_Digital);
                    if (strOne[1] == Resources.DicFea_AttEnum)
                        listBox_Detail.Items.Add(Resources.DicMainForm_AttType_Menu);
                    if (strOne[1] == Resources.DicFea_AttDate)
                        listBox_Detail.Items.Add(Resources.DicMainForm_Atttype_Date);
                    if (strOne[1] == Resources.DicFea_AttTime)
                        listBox_Detail.Items.Add(Resources.DicMainForm_Atttype_Time);
                    if (strOne[1] == Resources.DicFea_AttFile)
                        listBox_Detail.Items.Add(Resources.DicFea_AttFile);
                    if (strOne[1] == Resources.DicFea_AttData)
                        listBox_Detail.Items.Add(Resources.DicMainForm_AttType_BT);

                    // Setting the selected image to the node's own image keeps the type icon shown
                    // while the node is selected.
                    treeView1.SelectedImageIndex = treeView1.SelectedNode.ImageIndex;
                }
                else
                {
                    // For a feature the reader returns an array whose elements 1 to 5 are listed
                    // as name, note, type, sign and mark.
                    string[] strOne = rdDic.nodeValueofFea(treeView1.SelectedNode.Index, "Name");
                    listBox_Detail.Items.Add(Resources.DicMainForm_Feature + strOne[1]);
                    listBox_Detail.Items.Add(Resources.DicMainForm_FeaNote + strOne[2]);
                    listBox_Detail.Items.Add(Resources.DicMainForm_FeaType + strOne[3]);
                    listBox_Detail.Items.Add(Resources.DicFea_Sign + strOne[4]);
                    listBox_Detail.Items.Add(Resources.DicMainForm_FeaMarkOne + strOne[5]);

                    treeView1.SelectedImageIndex = treeView1.SelectedNode.ImageIndex;
                }
            }
        }
        //Ôö¼ÓÒ»¸öÌØÕ÷Êı¾İ
        private void NewFeature()
        {
            // Shows the new-feature dialog modally until it is cancelled or closed with OK and a
            // non-empty feaName. This method neither writes the file nor adds a tree node; on
            // success it only lists the dialog's name, note and mark. Example: OK with a blank
            // name re-shows the dialog, and a Cancel after that ends with nothing listed.
            FrmDicMain owner = this;
            FrmDicFea frmInstance = new FrmDicFea(false, ref owner, dicPath);
            frmInstance.isAlter = false;
            int i = 0;
            while (true)
            {
                System.Windows.Forms.DialogResult dr = frmInstance.ShowDialog();
                if (dr == DialogResult.Cancel)
                {
                    break;
                }
                if (dr == DialogResult.OK)
                {
                    // OK without a name falls through to the next pass of the loop, which shows
                    // the dialog again.
                    if (frmInstance.feaName != null && frmInstance.feaName != "")
                    {
                        treeView1.ImageList = imageList_AType;

                        listBox_Detail.Items.Clear();
                        listBox_Detail.Items.Add(Resources.DicMainForm_Feature + frmInstance.feaName);
                        listBox_Detail.Items.Add(Resources.DicMainForm_FeaNote + frmInstance.feaNotes);
                        listBox_Detail.Items.Add(Resources.DicMainForm_FeaMarkOne + frmInstance.feaMarkOne);

                        if (isEdit == true)
                        {
                            // The last tree node is taken as the new feature; with five nodes
                            // index 4 is recorded, once.
                            int index = treeView1.Nodes.Count - 1;
                            bool find = false;
                            for (int i1 = 0;  i1<AlterFeaIndex.Count;  i1 ++)
                            {
                                if (AlterFeaIndex[i1] == index)
                                {
                                    find = true;
                                    break;
                                }
                            }
                            if (!find)
                            {
                                AlterFeaIndex.Add((byte)index);
                            }
                        }
                        break;
                    }
                }
                i++;
            }
        }

        //Ôö¼ÓÒ»¸öÊôĞÔ
        private void NewAttribute()
        {
            // Adds an attribute to the selected feature, or to the feature of the selected
            // attribute. The dialog repeats until it yields a name or is closed with Cancel or No;
            // then the values are written through the editor, a child node is appended, and the
            // icon and details are set by type.
            if (treeView1.SelectedNode != null)
            {
                DialogResult dr;
                string strAName = "";
                string strANote = "";
                string strDefault = "";
                string strLength = "";
                string strAutoStepLength = "";
                string strAP = "";

                FrmDicMain owner = this;
                FrmDicAtt frmInstance = new FrmDicAtt(false, ref owner, dicPath);
                frmInstance._AlterValue = false;
                int i = 0;
                int featureIndex = 0;
                if (treeView1.SelectedNode.Parent != null)
                {
                    featureIndex = treeView1.SelectedNode.Parent.Index;
                }

                else
                {
                    featureIndex = treeView1.SelectedNode.Index;
                }
              
                // AttName is filled with the feature's current attribute names before the dialog
                // opens.
                AttName.Clear();
                string[] strAttName = rdDic.AttANInnerTextbyFeaIndex(featureIndex);
                foreach (string strADic in strAttName)
                {
                    AttName.Add(strADic);
                }
                frmInstance.attIndexofFeaIndex = featureIndex;

                while (true)
                {
                    dr = frmInstance.ShowDialog();
                    // Cancel and No end the loop. OK takes every value; Yes takes the same ones
                    // but leaves the step empty. A result that leaves the name empty shows the
                    // dialog again.
                    if (dr == DialogResult.Cancel || dr == DialogResult.No)
                    {
                        break;
                    }
                    if (dr == DialogResult.OK)
                    {
                        strAName = frmInstance._AName;
                        strANote = frmInstance._ANotes;
                        strDefault = frmInstance._Default;
                        strAutoStepLength = frmInstance._AutoStepLength;
                        strLength = frmInstance._AL;
                        strAP = frmInstance._AP;
                    }
                    if (dr == DialogResult.Yes)
                    {
                        strAName = frmInstance._AName;
                        strANote = frmInstance._ANotes;
                        strDefault = frmInstance._Default;
                        strAutoStepLength = "";
                        strLength = frmInstance._AL;
                        strAP = frmInstance._AP;
                    }
                    if (strAName != "")
                        break;
                    i++;
                }
                // The same dialog instance is re-shown on each pass, so it is disposed only once,
                // after the loop.
                frmInstance.Dispose();
                // A name is only taken on OK or Yes, and a non-empty one ends the loop, so an
                // empty name here means the dialog was cancelled; a message is shown and nothing
                // is written.
                if (strAName == "")
                {
                    MessageBox.Show(Resources.DicAtt_NoAtt);
                    return;
                }

                treeView1.ImageList = imageList_AType;

                // The file is written before the tree changes; the new attribute's node is then
                // appended as the feature's last child.
                edDic.WriteAlterDictAtt(featureIndex, strAName, strANote, strDefault, strAutoStepLength, strLength, strAP, "", Resources.DicFea_AttData, Resources.DicFea_AttFile);
                edDic.Dispose();


                treeView1.Nodes[featureIndex].Nodes.Add(strAName);

                treeView1.ImageList = imageList_AType;
                // The value from _ANotes is compared with the type strings, so here it carries the
                // attribute's type. Each branch sets the icon, selects the new node, then clears
                // and refills the list; refilling after the selection makes the list show these
                // values rather than what treeView1_AfterSelect loaded. A type that matches no
                // branch leaves the node unselected with the default image.
                if (strANote == Resources.DicFea_AttStr)
                {
                    treeView1.Nodes[featureIndex].Nodes[treeView1.Nodes[featureIndex].Nodes.Count - 1].ImageIndex = 3;
                    treeView1.SelectedNode = treeView1.Nodes
                        [featureIndex].Nodes[treeView1.Nodes[featureIndex].Nodes.Count - 1];
                    listBox_Detail.Items.Clear();
                    string str1 = Resources.DicMainForm_AttName + strAName;
                    listBox_Detail.Items.Add(str1);
                    str1 = Resources.DicMainForm_AttType;
                    listBox_Detail.Items.Add(str1);
                    str1 = Resources.DicAttributeForm_Default + strDefault;
                    listBox_Detail.Items.Add(str1);
                    str1 = Resources.DicMainForm_UsefulLen + strLength;
                    listBox_Detail.Items.Add(str1);
                }
                // Both numeric kinds also list the step and the decimals value strAP.
                if (strANote == Resources.DicFea_AttNum1)
                {
                    treeView1.Nodes[featureIndex].Nodes[treeView1.Nodes[featureIndex].Nodes.Count - 1].ImageIndex = 4;
                    treeView1.SelectedNode = treeView1.Nodes
                        [featureIndex].Nodes[treeView1.Nodes[featureIndex].Nodes.Count - 1];
                    listBox_Detail.Items.Clear();
                    string str1 = Resources.DicMainForm_AttName + strAName;
                    listBox_Detail.Items.Add(str1);
                    str1 = Resources.DicMainForm_AttType_Int;
                    listBox_Detail.Items.Add(str1);
                    str1 = Resources.DicAttributeForm_Default + strDefault;
                    listBox_Detail.Items.Add(str1);
                    str1 = Resources.DicMainForm_AttType_Step + strAutoStepLength;
                    listBox_Detail.Items.Add(str1);
                    str1 = Resources.DicMainForm_UsefulLen + strLength;
                    listBox_Detail.Items.Add(str1);
                    str1 = Resources.DicMainForm_UsefulDecimal + strAP;
                    listBox_Detail.Items.Add(str1);
                }
                if (strANote == Resources.DicFea_AttNum2)
                {
                    treeView1.Nodes[featureIndex].Nodes[treeView1.Nodes[featureIndex].Nodes.Count - 1].ImageIndex = 4;
                    treeView1.SelectedNode = treeView1.Nodes
                        [featureIndex].Nodes[treeView1.Nodes[featureIndex].Nodes.Count - 1];
                    listBox_Detail.Items.Clear();
                    string str1 = Resources.DicMainForm_AttName + strAName;
                    listBox_Detail.Items.Add(str1);
                    str1 = Resources.DicMainForm_AttType_Digital;
                    listBox_Detail.Items.Add(str1);
                    str1 = Resources.DicAttributeForm_Default + strDefault;
                    listBox_Detail.Items.Add(str1);
                    str1 = Resources.DicMainForm_AttType_Step + strAutoStepLength;
                    listBox_Detail.Items.Add(str1);
                    str1 = Resources.DicMainForm_UsefulLen + strLength;
                    listBox_Detail.Items.Add(str1);
                    str1 = Resources.DicMainForm_UsefulDecimal + strAP;
                    listBox_Detail.Items.Add(str1);
                }
                if (strANote == Resources.DicFea_AttEnum)
                {
                    treeView1.Nodes[featureIndex].Nodes[treeView1.Nodes[featureIndex].Nodes.Count - 1].ImageIndex = 5;
                    treeView1.SelectedNode = treeView1.Nodes
                        [featureIndex].Nodes[treeView1.Nodes[featureIndex].Nodes.Count - 1];
                    listBox_Detail.Items.Clear();
                    string str2 = Resources.DicMainForm_AttName + strAName;
                    listBox_Detail.Items.Add(str2);
                    str2 = Resources.DicMainForm_AttType_Menu;
                    listBox_Detail.Items.Add(str2);
                    str2 = Resources.DicAttributeForm_Default + strDefault;
                    listBox_Detail.Items.Add(str2);
                }
                if (strANote == Resources.DicFea_AttDate)
                {
                    treeView1.Nodes[featureIndex].Nodes[treeView1.Nodes[featureIndex].Nodes.Count - 1].ImageIndex = 6;
                    treeView1.SelectedNode = treeView1.Nodes
                        [featureIndex].Nodes[treeView1.Nodes[featureIndex].Nodes.Count - 1];
                    listBox_Detail.Items.Clear();
                    string str3 = Resources.DicMainForm_AttName + strAName;
                    listBox_Detail.Items.Add(str3);
                    str3 = Resources.DicMainForm_Atttype_Date;
                    listBox_Detail.Items.Add(str3);
                    str3 = Resources.DicAttributeForm_Default + strDefault;
                    listBox_Detail.Items.Add(str3);
                }

                if (strANote == Resources.DicFea_AttTime)
                {
                    treeView1.Nodes[featureIndex].Nodes[treeView1.Nodes[featureIndex].Nodes.Count - 1].ImageIndex = 7;
                    treeView1.SelectedNode = treeView1.Nodes
                        [featureIndex].Nodes[treeView1.Nodes[featureIndex].Nodes.Count - 1];
                    listBox_Detail.Items.Clear();
                    string str4 = Resources.DicMainForm_AttName + strAName;
                    listBox_Detail.Items.Add(str4);
                    str4 = Resources.DicMainForm_Atttype_Time;
                    listBox_Detail.Items.Add(str4);
                    str4 = Resources.DicAttributeForm_Default + strDefault;
                    listBox_Detail.Items.Add(str4);
                }

                if (strANote == Resources.DicFea_AttFile)
                {
                    treeView1.Nodes[featureIndex].Nodes[treeView1.Nodes[featureIndex].Nodes.Count - 1].ImageIndex = 8;
                    treeView1.SelectedNode
                        = treeView1.Nodes
                        [featureIndex].Nodes[treeView1.Nodes[featureIndex].Nodes.Count - 1];
                    listBox_Detail.Items.Clear();
                    string str4 = Resources.DicMainForm_AttName + strAName;
                    listBox_Detail.Items.Add(str4);
                    // The file type is labelled by the general type label plus the file word, with
                    // the same default label that treeView1_AfterSelect uses.
                    str4 = Resources.DicMainForm_AttType + Resources.DicMain_File;
                    listBox_Detail.Items.Add(str4);
                    str4 = Resources.DicMainForm_AttDefault + strDefault;
                    listBox_Detail.Items.Add(str4);
                }

                if (strANote == Resources.DicFea_AttData)
                {
                    treeView1.Nodes[featureIndex].Nodes[treeView1.Nodes[featureIndex].Nodes.Count - 1].ImageIndex = 9;
                    treeView1.SelectedNode
                        = treeView1.Nodes
                        [featureIndex].Nodes[treeView1.Nodes[featureIndex].Nodes.Count - 1];
                    listBox_Detail.Items.Clear();
                    string str4 = Resources.DicMainForm_AttName + strAName;
                    listBox_Detail.Items.Add(str4);
                    str4 = Resources.DicMainForm_AttType_BT;
                    listBox_Detail.Items.Add(str4);
                    str4 = Resources.DicAttributeForm_Default + strDefault;
                    listBox_Detail.Items.Add(str4);
                    str4 = Resources.DicMainForm_UsefulLen + strLength;
                    listBox_Detail.Items.Add(str4);
                }


                // When a branch above matched, the selection is the new attribute, whose parent is
                // featureIndex; otherwise the original selection resolves to the same feature, so
                // that index is recorded once.
                if (isEdit == true)
                {
                    int selectedFeature = -1;
                    if (treeView1.SelectedNode.Parent != null)
                    {
                        selectedFeature = treeView1.SelectedNode.Parent.Index;
                    }
                    else
                    {
                        selectedFeature = treeView1.SelectedNode.Index;
                    }
                    bool find = false;

                    for (int i1 = 0; i1 < AlterFeaIndex.Count; i1++)
                    {
                        if (AlterFeaIndex[i1] == selectedFeature)
                        {
                            find = true;
                            break;
                        }
                    }
                    if (!find)
                    {
                        AlterFeaIndex.Add((byte)selectedFeature);
                    }
                }
            }
        }
        //ĞŞ¸ÄÌØÕ÷Êı¾İ
        private void AlterData()
        {
            // Opens the matching dialog non-modally, prefilled from the file. The reader is
            // rebuilt first to see values written since. The two branches test Parent == null and
            // Parent != null, so only one of them runs.
            rdDic = new CReadDicFile(dicPath);
            if (treeView1.SelectedNode != null && treeView1.SelectedNode.Parent == null)
            {
                FrmDicFea frmAlter = null;
                FrmDicMain owner = this;

                if (isEdit == false)
                    frmAlter = new FrmDicFea(false, ref owner, dicPath);
                else
                    frmAlter = new FrmDicFea(true, ref owner, dicPath);

                // FeaName must already be filled, which button_Alter_Click does through
                // GetAllName. Show returns at once, so the dialog stays open while its fields are
                // filled below, and this method returns without waiting for it.
                FeaName.RemoveAt(treeView1.SelectedNode.Index);
                frmAlter.Show();
                frmAlter.isAlter = true;
                frmAlter.alterIndex = treeView1.SelectedNode.Index;
                _Alterindex = treeView1.SelectedNode.Index;
                string[] allATT = rdDic.AttANInnerTextbyFeaIndex(_Alterindex);
                _Name = rdDic.FeaInnerTxtByIndex(_Alterindex, "Name");
                _Notes = rdDic.FeaInnerTxtByIndex(_Alterindex, "Notes");
                _Type = rdDic.FeaInnerTxtByIndex(_Alterindex, "Type");
                _Sign = rdDic.FeaInnerTxtByIndex(_Alterindex, "Sign");
                _MarkOne = rdDic.FeaInnerTxtByIndex(_Alterindex, "MarkOne");
                _MarkTwo = rdDic.FeaInnerTxtByIndex(_Alterindex, "MarkTwo");
                frmAlter.txtFeaName.Text = _Name;
                frmAlter.txtFeaNote.Text = _Notes;       
                // Sign is a ',' list. For a point it is shape,index,size,r,g,b, for example
                // "Circle,0,6,255,0,0" gives a red size-6 circle. For a line it is
                // type,width,r,g,b. For a polygon it is type,width,r,g,b,fill,r,g,b.
                string[] sps = _Sign.Split(new char[] { ',' });
                // Types other than Pot, Line and Region leave the symbol controls as they are. A
                // Sign with too few parts throws IndexOutOfRangeException, and colour parts
                // outside 0 to 255 make Convert.ToByte throw.
                if (_Type == "Pot")
                {
                    frmAlter.radioButton1.Checked = true;
                    // _AlterInSign is true only while the point controls are being loaded, and is
                    // cleared again after them.
                    frmAlter._AlterInSign = true;
                    // Shape names map to list positions: Circle 0, Cross 1, Square 2, XForking 3,
                    // Images 4; another name leaves the selection unchanged.
                    if (sps[0] == "Circle")
                    {
                        frmAlter.comboBox_PicFile.SelectedIndex = 0;
                    }
                    if (sps[0] == "Cross")
                    {
                        frmAlter.comboBox_PicFile.SelectedIndex = 1;
                    }
                    if (sps[0] == "Square")
                    {
                        frmAlter.comboBox_PicFile.SelectedIndex = 2;
                    }
                    if (sps[0] == "XForking")
                    {
                        frmAlter.comboBox_PicFile.SelectedIndex = 3;
                    }
                    if (sps[0] == "Images")
                    {
                        frmAlter.comboBox_PicFile.SelectedIndex = 4;
                    }
                    frmAlter._PointType = sps[0];
                    frmAlter._OldPointType = sps[0];
                    frmAlter._PointIndex = Convert.ToInt32(sps[1]);
                    frmAlter._Color = Color.FromArgb(Convert.ToByte(sps[3]), Convert.ToByte(sps[4]), Convert.ToByte(sps[5]));
                    frmAlter.button_PointColor.BackColor = frmAlter._Color;
                    frmAlter._Size = Convert.ToInt32(sps[2]);
                    frmAlter.comboBox_PointSize.Text = sps[2];
                    frmAlter._AlterInSign = false;

                }
                else if (_Type == "Line")
                {
                    frmAlter.radioButton2.Checked = true;

                    // Line type is stored as 0 or 1, which is the combo index; any other value
                    // leaves the combo unchanged. Width is part 1 and the colour is parts 2 to 4.
                    if (sps[0] == "0")
                    {
                        frmAlter.comboBox_LineType.SelectedIndex = 0;
                    }
                    else if (sps[0] == "1")
                    {
                        frmAlter.comboBox_LineType.SelectedIndex = 1;
                    }
                    frmAlter.comboBox_LineWidth.Text = sps[1];
                    frmAlter._Color = Color.FromArgb(Convert.ToByte(sps[2]), Convert.ToByte(sps[3]), Convert.ToByte(sps[4]));
                    frmAlter.button_LineColor.BackColor = frmAlter._Color;
                    // _DrawOrNot is set and the preview panel invalidated so it repaints with the
                    // loaded style.
                    frmAlter._DrawOrNot = true;
                    frmAlter.panel_PreLine.Invalidate();
                }
                else if (_Type == "Region")
                {
                    frmAlter.radioButton3.Checked = true;
                    if (sps[0] == "0")
                    {
                        frmAlter.comboBox_AreaType.SelectedIndex = 0;
                    }
                    else if (sps[0] == "1")
                    {
                        frmAlter.comboBox_AreaType.SelectedIndex = 1;
                    }
                    frmAlter.comboBox_AreaWidth.Text = sps[1];
                    frmAlter._Color = Color.FromArgb(Convert.ToByte(sps[2]), Convert.ToByte(sps[3]), Convert.ToByte(sps[4]));
                    frmAlter.button_AreaColorOut.BackColor = frmAlter._Color;
                    // A region also has the fill type as part 5 and the fill colour as parts 6 to
                    // 8, nine parts in all.
                    frmAlter.comboBox_FillType.Text = sps[5];
                    frmAlter._FillColor = Color.FromArgb(Convert.ToByte(sps[6]), Convert.ToByte(sps[7]), Convert.ToByte(sps[8]));
                    frmAlter.button_AreaColorIn.BackColor = frmAlter._FillColor;
                    frmAlter._DrawOrNot = true;
                    frmAlter.panel_PreArea.Invalidate();
                }
                // In edit mode the altered feature index is recorded once.
                if (isEdit == true)
                {
                    bool find = false;
                    for (int i = 0; i < AlterFeaIndex.Count; i++)
                    {
                        if (AlterFeaIndex[i] == _Alterindex)
                        {
                            find = true;
                            break;
                        }
                    }
                    if (!find)
                    {
                        AlterFeaIndex.Add((byte)_Alterindex);
                    }
                }
            }

            if (treeView1.SelectedNode != null && treeView1.SelectedNode.Parent != null)
            {
                FrmDicAtt frmAlter = null;
                FrmDicMain owner = this;

                if (isEdit == false)
                    frmAlter = new FrmDicAtt(false, ref owner, dicPath);
                else
                    frmAlter = new FrmDicAtt(true, ref owner, dicPath);
                // AttName takes the sibling attribute names and then drops the edited one by its
                // node index, leaving only the others.
                AttName.Clear();
                string[] strAttName = rdDic.AttANInnerTextbyFeaIndex(treeView1.SelectedNode.Parent.Index);
                foreach (string strADic in strAttName)
                {
                    AttName.Add(strADic);
                }
                AttName.RemoveAt(treeView1.SelectedNode.Index);
                frmAlter.attIndexofFeaIndex = treeView1.SelectedNode.Parent.Index;

                frmAlter.Show();
                frmAlter._AlterValue = true;
                feaIndexbyAtt = treeView1.SelectedNode.Parent.Index;
                _Alterindex = treeView1.SelectedNode.Index;
                frmAlter._AlterIndex = treeView1.SelectedNode.Index;
                // Values by position: 0 name, 1 type, 2 default, 3 step, 4 length, 5 decimals,
                // going by the controls each one fills.
                string value1 = rdDic.valueInAttofFea(feaIndexbyAtt, _Alterindex, 0);
                string value2 = rdDic.valueInAttofFea(feaIndexbyAtt, _Alterindex, 1);
                string value3 = rdDic.valueInAttofFea(feaIndexbyAtt, _Alterindex, 2);
                string value4 = rdDic.valueInAttofFea(feaIndexbyAtt, _Alterindex, 3);
                string value5 = rdDic.valueInAttofFea(feaIndexbyAtt, _Alterindex, 4);
                string value6 = rdDic.valueInAttofFea(feaIndexbyAtt, _Alterindex, 5);
              

                // The mark box is ticked when the attribute name equals the feature class's mark
                // field EMARK, which FrmDicAtt.WriteEMark keeps or clears by the box on OK.
                if (rdDic.FeaInnerTxtByIndex(feaIndexbyAtt, "EMARK") == value1)
                {
                    frmAlter.checkBox_Mark.Checked = true;

                }
                frmAlter.textBox_AName.Text = value1;
                frmAlter._AlterMarkName = value1;
                // Types map to cboType positions: DicFea_AttStr 0, AttNum1 1, AttNum2 2,
                // AttEnumItem 3, AttDate 4, AttTime 5, AttFile 6, AttEnum 7; an unmatched type
                // leaves the combo as it is.
                if (value2 == Resources.DicFea_AttStr)
                {
                    frmAlter.cboType.SelectedIndex = 0;
                    frmAlter.textBox_text.Text = value3;
                    frmAlter.textBox_TextLength.Text = value5;
                }
                else if (value2 == Resources.DicFea_AttEnum)
                {
                    frmAlter.cboType.SelectedIndex = 7;
                    frmAlter.textBox_text.Text = value3;
                    frmAlter.textBox_TextLength.Text = value5;
                }
                else if (value2 == Resources.DicFea_AttNum1)
                {
                    frmAlter.cboType.SelectedIndex = 1;
                    frmAlter.textBox_Data.Text = value3;
                    frmAlter.textBox_dataLength.Text = value5;
                    frmAlter.textBox_DataPre.Text = value6;

                }
                else if (value2 == Resources.DicFea_AttNum2)
                {
                    frmAlter.cboType.SelectedIndex = 2;
                    frmAlter.textBox_Data.Text = value3;
                    frmAlter.textBox_dataLength.Text = value5;
                    frmAlter.textBox_DataPre.Text = value6;
                }
                else if (value2 == Resources.DicFea_AttEnumItem)
                {
                    frmAlter.cboType.SelectedIndex = 3;
                    // Enum items are stored in the default value, joined by the one character in
                    // Resources.AttSplit; Convert.ToChar throws unless that resource is exactly
                    // one character long.
                    char c = Convert.ToChar(Resources.AttSplit);
                    string[] enumItem = value3.Split(c);
                    for (int k = 0; k < enumItem.Length; k++)
                    {
                        frmAlter.listBox1.Items.Add(enumItem[k]);
                    }
                }
                else if (value2 == Resources.DicFea_AttDate)
                {
                    frmAlter.cboType.SelectedIndex = 4;
                    frmAlter.dateTimePicker_Date.Text = value3;
                }
                else if (value2 == Resources.DicFea_AttTime)
                {
                    frmAlter.cboType.SelectedIndex = 5;
                    // A time is stored as hours, minutes and seconds separated by the letters t
                    // and s, so "8t05s30" splits into 8, 05 and 30. Any other part count leaves
                    // the spinners unchanged, and non-numeric parts make Convert.ToInt16 throw.
                    string[] sp1 = value3.Split("tst".ToCharArray());
                    if (sp1.Length == 3)
                    {
                        frmAlter.numericUpDown_Hour.Value = Convert.ToInt16(sp1[0]);
                        frmAlter.numericUpDown_Min.Value = Convert.ToInt16(sp1[1]);
                        frmAlter.numericUpDown_secend.Value = Convert.ToInt16(sp1[2]);
                    }
                  
                }
                else if (value2 == Resources.DicFea_AttFile)
                {
                    frmAlter.cboType.SelectedIndex = 6;
                    frmAlter.textBox_FilePath.Text = value3;
                }
                // A step equal to this fixed marker unticks the increment box; any other value
                // ticks it and is shown as the step.
                if (value4 == "ÎÞÔöÁ¿")
                {
                    frmAlter.checkBox1.Checked = false;
                }
                else
                {
                    frmAlter.checkBox1.Checked = true;
                    frmAlter.textBox_DataStep.Text = value4;
                }

                // In edit mode the owning feature index is recorded once.
                if (isEdit == true)
                {
                    bool find = false;
                    for (int i = 0; i < AlterFeaIndex.Count; i++)
                    {
                        if (AlterFeaIndex[i] == feaIndexbyAtt)
                        {
                            find = true;
                            break;
                        }
                    }
                    if (!find)
                    {
                        AlterFeaIndex.Add((byte)feaIndexbyAtt);
                    }
                }
            }
        }
        //É¾³ıÌØÕ÷Êı¾İ
        private bool DeleteData()
        {
            // Only attributes can be deleted; a selected feature gets a refusal and false. The
            // condition reads SelectedNode.Parent before its own null test, so callers check
            // SelectedNode first, as button_Delete_Click does.
            bool flagLayer = false;
            if (treeView1.Nodes.Count != 0 && treeView1.SelectedNode.Parent == null && treeView1.SelectedNode != null)
            {
                MessageBox.Show(Resources.DicMainForm_CannotDele);
                return false;
            }
            if (treeView1.Nodes.Count != 0 && treeView1.SelectedNode.Parent != null &&
                  treeView1.SelectedNode != null)
            {

                string strLayerName;
                strLayerName = treeView1.SelectedNode.Parent.Text;

                // Deletion is refused when a loaded vector layer has the same name as the feature;
                // names are compared exactly and the scan stops at the first match.
                if (CGbParas.m_VectorLayer != null)
                {
                    for (int i = 0; i < CGbParas.m_VectorLayer.Count; i++)
                    {
                        if (CGbParas.m_VectorLayer[i].LayerName == strLayerName)
                        {
                            flagLayer = true;
                            break;
                        }
                    }
                }

                int index2 = treeView1.SelectedNode.Parent.Index;
                if (flagLayer)
                {
                    MessageBox.Show(Resources.DicMainForm_CanntDeleteAtt);
                    return false;
                }
                else
                {
                    // The confirmation defaults to No, the second button.
                    DialogResult dr = MessageBox.Show(Resources.DicMainForm_RmvAtt
                            + treeView1.SelectedNode.Text + Resources.DicMainForm_RmvFea2,
                        Resources.DicMainForm_RmvFea1_Cap, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                    if (dr == DialogResult.Yes)
                    {
                        // The flag is up during the editor call and the node removal, so the
                        // selection changes they cause don't reload the details.
                        _DeleteFlag = true;
                        // The editor receives the feature index plus one and the attribute index
                        // unchanged: the first attribute of the third feature goes as 3 and 0.
                        edDic.DeleteDictionItemAttribute(treeView1.SelectedNode.Parent.Index + 1,
                            treeView1.SelectedNode.Index);
                        listBox_Detail.Items.Clear();
                        treeView1.Nodes[treeView1.SelectedNode.Parent.Index].Nodes.Remove(treeView1.SelectedNode);
                        _DeleteFlag = false;
                        // With the flag down, selecting the parent feature reloads the details for
                        // it; it is then expanded.
                        treeView1.SelectedNode = treeView1.Nodes[index2];
                        treeView1.Nodes[index2].Expand();
                    }
                }

            }
            // This is also reached when the user answers No or the tree is empty, so the flag is
            // set and true returned in those cases too.
            CGbParas.m_alterDic = true;
            return true;
        }
        #endregion


        #region ÏìÓ¦ÊÂ¼þ
        private void pictureBoxClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// FeaName is refreshed before the dialog opens, and m_alterDic is set even when the dialog
        /// is cancelled.
        /// </summary>
        private void button_AddEs_Click(object sender, EventArgs e)
        {
            GetAllName();
            NewFeature();
            CGbParas.m_alterDic = true;
        }

        /// <summary>
        /// Uses the owning feature's name and refuses new attributes when a loaded vector layer has
        /// that name; m_alterDic is set either way.
        /// </summary>
        private void button_AddAtt_Click(object sender, EventArgs e)
        {
            if (treeView1.SelectedNode != null)
            {
                string strFeatureFire = string.Empty;
                if (treeView1.SelectedNode.Parent != null)
                {
                    strFeatureFire = treeView1.SelectedNode.Parent.Text;
                }
                else
                {
                    strFeatureFire = treeView1.SelectedNode.Text;
                }
                bool flagLayer = true;
                if (CGbParas.m_VectorLayer != null)
                {
                    for (int i = 0; i < CGbParas.m_VectorLayer.Count; i++)
                    {
                        if (CGbParas.m_VectorLayer[i].LayerName == strFeatureFire)
                        {
                            MessageBox.Show(Resources.DicMainForm_CanntAttribute);
                            flagLayer = false;
                            break;
                        }
                    }
                }
                if (flagLayer)
                {
                    NewAttribute();
                }
                CGbParas.m_alterDic = true;
            }
        }

        /// <summary>
        /// GetAllName has to come first, because AlterData removes the selected feature from
        /// FeaName by index.
        /// </summary>
        private void button_Alter_Click(object sender, EventArgs e)
        {
            if (treeView1.SelectedNode != null)
            {
                GetAllName();
                AlterData();
                CGbParas.m_alterDic = true;
            }
        }

        /// <summary>
        /// DeleteData's conditions depend on the non-null selection checked here.
        /// </summary>
        private void button_Delete_Click(object sender, EventArgs e)
        {
            if (treeView1.SelectedNode != null)
            {
                GetAllName();
                if (DeleteData())
                {
                    CGbParas.m_alterDic = true;
                }
            }
        }
        #endregion


        #region ×Ö¶Î²é¿´¹¦ÄÜ

        /// <summary>
        /// Refreshes FeaName and CGbParas.m_featureNum from the current reader; while rdDic is null
        /// it returns and FeaName keeps its old contents.
        /// </summary>
        public void GetAllName()
        {
            if (rdDic == null)
            {
                return;
            }
            FeaName.Clear();
            CGbParas.m_featureNum = rdDic.GetFeaCount();
            for (int i = 0; i < CGbParas.m_featureNum; i++)
            {
                FeaName.Add(rdDic.FeaInnerTxtByIndex(i, "Name"));
            }
        }
        #endregion


        /// <summary>
        /// Releases the component container when there is one, then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The ten images are added in the order the type icon indices assume. button_Exit has no
        /// click handler; its DialogResult of OK closes the form when it is shown with ShowDialog.
        /// The form has no border.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDicMain));
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.imageList_AType = new System.Windows.Forms.ImageList();
            this.listBox_Detail = new System.Windows.Forms.ListBox();
            this.button_AddEs = new System.Windows.Forms.Button();
            this.button_AddAtt = new System.Windows.Forms.Button();
            this.button_Alter = new System.Windows.Forms.Button();
            this.button_Delete = new System.Windows.Forms.Button();
            this.button_Exit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // treeView1
            // 
            this.treeView1.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.treeView1, "treeView1");
            this.treeView1.Name = "treeView1";
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            // 
            // imageList_AType
            // 
            this.imageList_AType.Images.Clear();
            this.imageList_AType.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
            this.imageList_AType.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
            this.imageList_AType.Images.Add(((System.Drawing.Image)(resources.GetObject("resource2"))));
            this.imageList_AType.Images.Add(((System.Drawing.Image)(resources.GetObject("resource3"))));
            this.imageList_AType.Images.Add(((System.Drawing.Image)(resources.GetObject("resource4"))));
            this.imageList_AType.Images.Add(((System.Drawing.Image)(resources.GetObject("resource5"))));
            this.imageList_AType.Images.Add(((System.Drawing.Image)(resources.GetObject("resource6"))));
            this.imageList_AType.Images.Add(((System.Drawing.Image)(resources.GetObject("resource7"))));
            this.imageList_AType.Images.Add(((System.Drawing.Image)(resources.GetObject("resource8"))));
            this.imageList_AType.Images.Add(((System.Drawing.Image)(resources.GetObject("resource9"))));
            // 
            // listBox_Detail
            // 
            this.listBox_Detail.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.listBox_Detail, "listBox_Detail");
            this.listBox_Detail.Name = "listBox_Detail";
            // 
            // button_AddEs
            // 
            resources.ApplyResources(this.button_AddEs, "button_AddEs");
            this.button_AddEs.Name = "button_AddEs";
            this.button_AddEs.Click += new System.EventHandler(this.button_AddEs_Click);
            // 
            // button_AddAtt
            // 
            resources.ApplyResources(this.button_AddAtt, "button_AddAtt");
            this.button_AddAtt.Name = "button_AddAtt";
            this.button_AddAtt.Click += new System.EventHandler(this.button_AddAtt_Click);
            // 
            // button_Alter
            // 
            resources.ApplyResources(this.button_Alter, "button_Alter");
            this.button_Alter.Name = "button_Alter";
            this.button_Alter.Click += new System.EventHandler(this.button_Alter_Click);
            // 
            // button_Delete
            // 
            resources.ApplyResources(this.button_Delete, "button_Delete");
            this.button_Delete.Name = "button_Delete";
            this.button_Delete.Click += new System.EventHandler(this.button_Delete_Click);
            // 
            // button_Exit
            // 
            this.button_Exit.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.button_Exit, "button_Exit");
            this.button_Exit.Name = "button_Exit";
            // 
            // FrmDicMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.button_Exit);
            this.Controls.Add(this.button_Delete);
            this.Controls.Add(this.button_Alter);
            this.Controls.Add(this.button_AddAtt);
            this.Controls.Add(this.button_AddEs);
            this.Controls.Add(this.listBox_Detail);
            this.Controls.Add(this.treeView1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmDicMain";
            this.ResumeLayout(false);

        }
    }
}
