using System;
using System.Collections.Generic;
using System.Xml;

namespace QSurvey
{
    class CReadDicFile
    {
        /// <summary>
        /// Parsed once in the constructor and kept in memory; every Alter and Delete method below
        /// saves this whole document back over m_dic.
        /// </summary>
        XmlDocument xmlDoc;
        string m_dic;

        public CReadDicFile(string dic)
        {
            m_dic = dic;
            xmlDoc = new XmlDocument();
            // With no resolver set, external DTDs and entities in the dictionary file are not
            // fetched while loading.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(dic);
        }

        /// <summary>
        /// 获取符号表特征及属性值
        /// </summary>
        public void ReaFeaAtt()
        {
            // 加载一次符号表 xml ，再次提取出特征及属性的相关信息
            System.Xml.XmlNode root = this.xmlDoc.SelectSingleNode("/Dictionary/FeatureCollection");
            // The root's first child is not a feature, so features sit at child positions
            // 1..Count-1 and every feaIndex below is shifted by one. An empty root gives -1 and
            // the loop is skipped.
            CGbParas.m_featureNum = root.ChildNodes.Count - 1;//特征数量
            // FeaFieldAll is rebuilt from scratch, so calling this twice does not duplicate
            // features.
            CGbParas.FeaFieldAll.Clear();
            for (int i = 0; i < CGbParas.m_featureNum; i++)
            {
                // 每一个特征对应的属性数量
                int AttNumInFea = root.ChildNodes[i + 1].LastChild.ChildNodes.Count;
                // A fresh list per feature; the same m_feaField object is reused, so each
                // feature's attribute list must be a new instance.
                CGbParas.m_feaField.AttributeValue = new List<CGbParas.AttRead>();

                // Each attribute is the last child of the feature node, and its children are read
                // by position: 0 name, 1 type, 2 default, 3 step, 4 length, 5 precision.
                for (int j = 0; j < AttNumInFea; j++)
                {
                    System.Xml.XmlNode root1 = root.ChildNodes[i + 1].LastChild.ChildNodes[j];
                    CGbParas.attRead.m_attName = root1.ChildNodes[0].InnerText;
                    CGbParas.attRead.m_attType = root1.ChildNodes[1].InnerText;
                    CGbParas.attRead.m_attDeafult = root1.ChildNodes[2].InnerText;
                    CGbParas.attRead.m_attStep = root1.ChildNodes[3].InnerText;
                    CGbParas.attRead.m_attLength = root1.ChildNodes[4].InnerText;
                    CGbParas.attRead.m_attPrecision = root1.ChildNodes[5].InnerText;
                    // 增加显示判断
                    try
                    {
                        // Positions 7 and 8 hold the view and edit flags; position 6 is not read
                        // here. Only the exact text "True" counts as true.
                        CGbParas.attRead.m_bView = (root1.ChildNodes[7].InnerText == "True") ? true : false;
                        CGbParas.attRead.m_vEdit = (root1.ChildNodes[8].InnerText == "True") ? true : false;
                        // Older dictionaries with only 9 attribute children have no null flag, and
                        // nullable then defaults to true.
                        if (root1.ChildNodes.Count > 9)
                        {
                            CGbParas.attRead.m_vNull = (root1.ChildNodes[9].InnerText == "True") ? true : false; ;
                        }
                        else
                        {
                            CGbParas.attRead.m_vNull = true;
                        }
                    }
                    catch { }
                    // attRead is a shared field; whether each Add stores a separate copy depends
                    // on how AttRead is declared.
                    CGbParas.m_feaField.AttributeValue.Add(CGbParas.attRead);
                }
                // Feature children are also read by position: 1 name, 2 note, 3 type, 4 sign
                // string, 5 and 6 the two marks.
                System.Xml.XmlNode root2 = root.ChildNodes[i + 1];
                CGbParas.m_feaField.m_feaName = root2.ChildNodes[1].InnerText;
                CGbParas.m_feaField.m_feaNote = root2.ChildNodes[2].InnerText;
                CGbParas.m_feaField.m_feaType = root2.ChildNodes[3].InnerText;
                CGbParas.m_feaField.m_feaSign = root2.ChildNodes[4].InnerText;
                CGbParas.m_feaField.m_feaMO = root2.ChildNodes[5].InnerText;
                CGbParas.m_feaField.m_feaMT = root2.ChildNodes[6].InnerText;
                CGbParas.m_feaField.m_FeaSignSpit = new CGbParas.FeaSign();
                // The sign string is comma separated, and its layout depends on the type. A Pot
                // sign is "font,index,size,R,G,B", the index being the character code of the
                // glyph the map draws (CEDrawLayer), for example "Arial,65,12,255,0,0" gives a
                // red A of size 12.
                string[] result = CGbParas.m_feaField.m_feaSign.Split(new char[] { ',' });
                // Types other than Pot, Line and Region keep an empty FeaSign.
                if (CGbParas.m_feaField.m_feaType == "Pot")
                {
                    CGbParas.m_feaField.m_FeaSignSpit.fl = System.Drawing.Color.FromArgb(Convert.ToInt16(result[3]), Convert.ToInt16(result[4]), Convert.ToInt16(result[5]));
                    CGbParas.m_feaField.m_FeaSignSpit.size = Convert.ToSingle(result[2]);
                    CGbParas.m_feaField.m_FeaSignSpit.font = result[0];
                    CGbParas.m_feaField.m_FeaSignSpit.dwString = result[1];
                }
                else if (CGbParas.m_feaField.m_feaType == "Line")
                {
                    // A Line sign is "type,weight,R,G,B". Type and weight must fit in a byte, or
                    // Convert throws.
                    CGbParas.m_feaField.m_FeaSignSpit.fl = System.Drawing.Color.FromArgb(Convert.ToInt16(result[2]), Convert.ToInt16(result[3]), Convert.ToInt16(result[4]));
                    CGbParas.m_feaField.m_FeaSignSpit.weight = Convert.ToByte(result[1]);
                    CGbParas.m_feaField.m_FeaSignSpit.type = Convert.ToByte(result[0]);
                }
                else if (CGbParas.m_feaField.m_feaType == "Region")
                {
                    // A Region sign is "type,weight,R,G,B,fillType,R,G,B": the first colour is the
                    // border (bk) and the second the fill (fl).
                    CGbParas.m_feaField.m_FeaSignSpit.bk = System.Drawing.Color.FromArgb(Convert.ToInt16(result[2]), Convert.ToInt16(result[3]), Convert.ToInt16(result[4]));
                    CGbParas.m_feaField.m_FeaSignSpit.weight = Convert.ToByte(result[1]);
                    CGbParas.m_feaField.m_FeaSignSpit.type = Convert.ToByte(result[0]);
                    CGbParas.m_feaField.m_FeaSignSpit.flType = Convert.ToByte(result[5]);
                    CGbParas.m_feaField.m_FeaSignSpit.fl = System.Drawing.Color.FromArgb(Convert.ToInt16(result[6]), Convert.ToInt16(result[7]), Convert.ToInt16(result[8]));
                }
                CGbParas.FeaFieldAll.Add(CGbParas.m_feaField);
            }
        }

        /// <summary>
        /// get innerText of a dic.xml node / 获取Xml节点的InnerText值
        /// </summary>
        /// <param name="index">特征标识</param>
        /// <param name="node">xml标签名</param>
        /// <returns>返回指定特征的对应节点值</returns>
        public string FeaInnerTxtByIndex(int index, string node)
        {
            // A negative index returns an empty string, while an index past the end of the list
            // makes Item return null and the read throws.
            if (index >= 0)
            {
                // Matches by tag name across the whole document, so index counts that tag in
                // document order rather than feature position.
                System.Xml.XmlNodeList nodelist = this.xmlDoc.GetElementsByTagName(node);
                string value = nodelist.Item(index).InnerText;
                return value;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// alterOneValueofOneAttbyjugeFeaIndex 特征的属性值
        /// </summary>
        /// <param name="feaIndex">特征标识</param>
        /// <param name="attIndex">属性名标识</param>
        /// <param name="inattIndex">属性节点标识</param>
        /// <returns>返回指定特征的指定属性名称的的某节点的InnerText值</returns>
        public string valueInAttofFea(int feaIndex, int attIndex, int inattIndex)
        {
            // Features stand under Dictionary/FeatureCollection, the node every method here reads.
            System.Xml.XmlNode root = this.xmlDoc.SelectSingleNode("/Dictionary/FeatureCollection");
            System.Xml.XmlNodeList nodelist = root.ChildNodes[feaIndex + 1].LastChild.ChildNodes[attIndex].ChildNodes;

            string value = nodelist.Item(inattIndex).InnerText;
            return value;
        }
        /// <summary>
        /// search node value by index of xml
        /// 返回指定特征下多个属性的节点的InnerText值
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string[] nodeValueofFea(int index, string str)
        {
            // index selects the index-th element named str anywhere in the document, and the
            // children of the feature holding it (Id, Name, Notes, Type, ...) are returned in order.
            System.Xml.XmlNodeList nodelist = this.xmlDoc.GetElementsByTagName(str);

            System.Xml.XmlNode fea = nodelist.Item(index).ParentNode;
            int count = fea.ChildNodes.Count;
            string[] all = new string[count];
            for (int i = 0; i < count; i++)
            {
                all[i] = fea.ChildNodes.Item(i).InnerText;
            }
            return all;
        }

        /// <summary>
        /// /获得所有特征数量
        /// </summary>
        /// <returns></returns>
        public int GetFeaCount()
        {
            System.Xml.XmlNode root = this.xmlDoc.SelectSingleNode("/Dictionary/FeatureCollection");
            // One less than the child count, because the first child is not a feature.
            int count = root.ChildNodes.Count - 1;//获得特征个数
            return count;

        }
        /// <summary>
        ///declare function  AttANInnerTextbyFeaIndex,for a special feature to obtain it's all the attribute's name/通过特征编号，返回此特征所有属性名称
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string[] AttANInnerTextbyFeaIndex(int index)
        {
            System.Xml.XmlNode root = this.xmlDoc.SelectSingleNode("/Dictionary/FeatureCollection");//引用根节点

            int count = root.ChildNodes[index + 1].LastChild.ChildNodes.Count;
            string[] AllANInnerText = new string[count];
            for (int i = 0; i < count; i++)
            {
                AllANInnerText[i] = root.ChildNodes[index + 1].LastChild.ChildNodes[i].ChildNodes[0].InnerText;
            }
            return AllANInnerText;

        }

        /// <summary>
        /// declare function  AttValuebyFeaIndex two parameters,the returned parameter are six att every feature's att's value
        /// </summary>
        /// <param name="feaIndex"></param>
        /// <param name="attIndex"></param>
        /// <returns></returns>
        public string[] AttValuebyFeaIndex(int feaIndex, int attIndex)
        {
            // Reloads the file first, which discards any in-memory change that has not been saved.
            this.xmlDoc.Load(m_dic);
            System.Xml.XmlNode root = this.xmlDoc.SelectSingleNode("/Dictionary/FeatureCollection");//引用根节点
            System.Xml.XmlNode root1 = root.ChildNodes[feaIndex + 1].LastChild.ChildNodes[attIndex];
            string att1 = root1.ChildNodes[0].InnerText;
            string att2 = root1.ChildNodes[1].InnerText;
            string att3 = root1.ChildNodes[2].InnerText;
            string att4 = root1.ChildNodes[3].InnerText;
            string att5 = root1.ChildNodes[4].InnerText;
            string att6 = root1.ChildNodes[5].InnerText;
            // Only the first six attribute children are returned, without the view, edit or null
            // flags.
            string[] all ={ att1, att2, att3, att4, att5, att6};
            return all;
        }
        /// <summary>
        /// ADD function AttNum,to get the attribute's number of the feature in the index place
        /// </summary>
        /// <param name="feaIndex"></param>
        /// <returns></returns>
        public int AttNum(int feaIndex)
        {
            System.Xml.XmlNode root = this.xmlDoc.SelectSingleNode("/Dictionary/FeatureCollection");//引用根节点
            int num = root.ChildNodes[feaIndex + 1].LastChild.ChildNodes.Count;
            return num;
        }

        /// <summary>
        /// alter one value of one att by jug feaIndex,which's parameter which
        /// </summary>
        /// <param name="index"></param>
        /// <param name="what"></param>
        /// <param name="value"></param>
        public void AlterValueSelectSingle(int index, string what, string value)
        {
            // Only the first matching element's text changes when the name occurs in several
            // features, unless index selects another one.
            System.Xml.XmlNodeList nodelist = this.xmlDoc.GetElementsByTagName(what);
            nodelist.Item(index).InnerText = value;
            this.xmlDoc.Save(m_dic);

        }

        /// <summary>
        /// alter all the values' of att by feaIndex,which's att
        /// </summary>
        /// <param name="index"></param>
        /// <param name="name"></param>
        /// <param name="note"></param>
        /// <param name="type"></param>
        /// <param name="sign"></param>
        /// <param name="markone"></param>
        /// <param name="marktwo"></param>
        public void AlterFeaValue(int index, string name, string note, string type, string sign, string markone, string marktwo)
        {
            System.Xml.XmlNode root = this.xmlDoc.SelectSingleNode("/Dictionary/FeatureCollection");
            // Offset by one, as in ReaFeaAtt. Positions 1-6 mirror the ones read there.
            System.Xml.XmlNode root1 = root.ChildNodes[index + 1];

            System.Xml.XmlNodeList nodelist = root1.ChildNodes;

            nodelist.Item(1).InnerText = name;
            nodelist.Item(2).InnerText = note;
            nodelist.Item(3).InnerText = type;
            nodelist.Item(4).InnerText = sign;
            nodelist.Item(5).InnerText = markone;
            nodelist.Item(6).InnerText = marktwo;
            this.xmlDoc.Save(m_dic);
        }

        /// <summary>
        /// alter all the values' of att by feaIndex,which's feature
        /// </summary>
        /// <param name="feaIndex"></param>
        /// <param name="attIndex"></param>
        /// <param name="name"></param>
        /// <param name="note"></param>
        /// <param name="defau"></param>
        /// <param name="step"></param>
        /// <param name="al"></param>
        /// <param name="ap"></param>
        public void AlterAttValue(int feaIndex, int attIndex, string name, string note, string defau, string step, string al, string ap)
        {
            System.Xml.XmlNode root = this.xmlDoc.SelectSingleNode("/Dictionary/FeatureCollection");
            System.Xml.XmlNode root1 = root.ChildNodes[feaIndex + 1].LastChild;
            // The same positions that ReaFeaAtt reads. The second value is written to position 1,
            // which ReaFeaAtt reads as the type.
            System.Xml.XmlNodeList nodelist = root1.ChildNodes[attIndex].ChildNodes;
            nodelist.Item(0).InnerText = name;
            nodelist.Item(1).InnerText = note;
            nodelist.Item(2).InnerText = defau;
            nodelist.Item(3).InnerText = step;
            nodelist.Item(4).InnerText = al;
            nodelist.Item(5).InnerText = ap;
            this.xmlDoc.Save(m_dic);
        }

        /// <summary>
        /// delete feature node by index /删除指定的特征结点
        /// </summary>
        /// <param name="index">特征标识</param>
        public void DeleteFea(int index)
        {
            System.Xml.XmlNode root = this.xmlDoc.SelectSingleNode("/Dictionary/FeatureCollection");
            // Removing a feature shifts the indices of every later feature down by one.
            root.RemoveChild(root.ChildNodes[index+1]);
            this.xmlDoc.Save(m_dic);
        }

        /// <summary>
        /// delete attribute node by index /删除指定的属性
        /// </summary>
        /// <param name="feaIndex">特征标识</param>
        public void DeleteAtt(string dic,int feaIndex,int attIndex)
        {
            System.Xml.XmlNode root = this.xmlDoc.SelectSingleNode("/Dictionary/FeatureCollection");
            System.Xml.XmlNode root1 = root.ChildNodes[feaIndex + 1].LastChild;
            root1.RemoveChild(root1.ChildNodes[attIndex]);
            this.xmlDoc.Save(m_dic);
        }

        /// <summary>
        /// get feaindex by feaname/ 通过输入的特征名称获取对应的特征编号
        /// </summary>
        /// <returns>特征编号</returns>
        public int GetFeaIndexbyFeaName(string name, string value)
        {
            int index = -1;
            XmlNode root = this.xmlDoc.SelectSingleNode("/Dictionary/FeatureCollection");
            int num = root.ChildNodes.Count;

            // Starts at 1 to skip the non-feature first child. Every feature must have both the
            // name child and an Id child, otherwise SelectSingleNode returns null and the read
            // throws.
            for (int i = 1; i < num; i++)
            {
                string nodetxt = root.ChildNodes[i].SelectSingleNode(name).InnerText;
                if (nodetxt == value)
                {
                    // Returns the stored Id, not the position. An Id outside the short range makes
                    // Parse throw, and when nothing matches the result is -1.
                    index =
                        short.Parse(root.ChildNodes[i].
                        SelectSingleNode("Id").
                        InnerText);
                    break;
                }
            }

            return index;
        }
    }
}

namespace QSurvey.Code
{
    /// <summary>
    /// FrmDicAtt's name for CReadDicFile.
    /// </summary>
    class CReadDicFile : QSurvey.CReadDicFile
    {
        public CReadDicFile(string dic) : base(dic)
        {
        }
    }
}
