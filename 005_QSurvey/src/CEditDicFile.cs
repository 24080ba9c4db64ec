using System;
using System.Xml;

namespace QSurvey
{
    /// <summary>
    /// 编码库（词典）写入：新建词典、增加特征、增加或修改属性、删除特征及属性。
    /// The file is the one CReadDicFile reads: /Dictionary/FeatureCollection, whose first child is
    /// no feature; each feature holds Id, Name, Notes, Type, Sign, MarkOne, MarkTwo, EMARK and, as
    /// its last child, its attributes, each holding name, type, default, step, length, precision,
    /// a reserved item, view and edit in that order; view and edit are "True", which the reader
    /// takes as shown and editable. A feature's Id is its position (1, 2, ...), which
    /// GetFeaIndexbyFeaName hands back.
    /// </summary>
    class CEditDicFile : IDisposable
    {
        string m_dic;

        static readonly string[] AttNodes = { "AttName", "AttType", "AttDefault", "AttStep", "AttLength", "AttPrecision", "AttReserve", "AttView", "AttEdit" };

        public CEditDicFile(string dic)
        {
            m_dic = dic;
        }

        /// <summary>
        /// 新建空词典（覆盖原文件）
        /// </summary>
        public void CreatDicFile()
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement dic = xmlDoc.CreateElement("Dictionary");
            XmlElement fc = xmlDoc.CreateElement("FeatureCollection");
            AddNode(fc, "Version", "1.0");
            dic.AppendChild(fc);
            xmlDoc.AppendChild(dic);
            xmlDoc.Save(m_dic);
        }

        /// <summary>
        /// 增加一个特征（无属性）
        /// </summary>
        public void WriteDicFile(string name, string note, string type, string sign, string markOne, string markTwo)
        {
            XmlDocument xmlDoc = Load();
            XmlNode fc = FeatureCollection(xmlDoc);
            XmlElement fea = xmlDoc.CreateElement("Feature");
            AddNode(fea, "Id", fc.ChildNodes.Count.ToString());
            AddNode(fea, "Name", name);
            AddNode(fea, "Notes", note);
            AddNode(fea, "Type", type);
            AddNode(fea, "Sign", sign);
            AddNode(fea, "MarkOne", markOne);
            AddNode(fea, "MarkTwo", markTwo);
            AddNode(fea, "EMARK", "");
            fea.AppendChild(xmlDoc.CreateElement("AttributeCollection"));
            fc.AppendChild(fea);
            xmlDoc.Save(m_dic);
        }

        /// <summary>
        /// 给第feaIndex个特征（从0起）增加属性；已有同名属性时修改其值。The last two values (the
        /// editor hands in its data and file type names) are not kept: the attribute is shown and
        /// editable.
        /// </summary>
        public void WriteAlterDictAtt(int feaIndex, string name, string type, string defau, string step, string length, string precision, string reserve, string data, string file)
        {
            XmlDocument xmlDoc = Load();
            XmlNode atts = FeatureCollection(xmlDoc).ChildNodes[feaIndex + 1].LastChild;
            string[] values = { name, type, defau, step, length, precision, reserve, "True", "True" };
            XmlNode att = null;
            foreach (XmlNode one in atts.ChildNodes)
            {
                if (one.ChildNodes[0].InnerText == name)
                {
                    att = one;
                    break;
                }
            }
            if (att == null)
            {
                att = atts.AppendChild(xmlDoc.CreateElement("Attribute"));
                for (int i = 0; i < AttNodes.Length; i++)
                {
                    AddNode(att, AttNodes[i], values[i]);
                }
            }
            else
            {
                for (int i = 0; i < AttNodes.Length; i++)
                {
                    att.ChildNodes[i].InnerText = values[i];
                }
            }
            xmlDoc.Save(m_dic);
        }

        /// <summary>
        /// 删除特征：fea为其位置（Id，从1起）；其后特征的Id依次前移
        /// </summary>
        public void DeleteDictionItem(int fea)
        {
            XmlDocument xmlDoc = Load();
            XmlNode fc = FeatureCollection(xmlDoc);
            fc.RemoveChild(fc.ChildNodes[fea]);
            for (int i = fea; i < fc.ChildNodes.Count; i++)
            {
                fc.ChildNodes[i].SelectSingleNode("Id").InnerText = i.ToString();
            }
            xmlDoc.Save(m_dic);
        }

        /// <summary>
        /// 删除属性：fea为特征位置（从1起），att为属性序号（从0起）
        /// </summary>
        public void DeleteDictionItemAttribute(int fea, int att)
        {
            XmlDocument xmlDoc = Load();
            XmlNode atts = FeatureCollection(xmlDoc).ChildNodes[fea].LastChild;
            atts.RemoveChild(atts.ChildNodes[att]);
            xmlDoc.Save(m_dic);
        }

        /// <summary>
        /// Every write is saved at once, so nothing is left to release and the editor stays usable.
        /// </summary>
        public void Dispose()
        {
        }

        XmlDocument Load()
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(m_dic);
            return xmlDoc;
        }

        static XmlNode FeatureCollection(XmlDocument xmlDoc)
        {
            return xmlDoc.SelectSingleNode("/Dictionary/FeatureCollection");
        }

        static void AddNode(XmlNode parent, string name, string text)
        {
            XmlElement node = parent.OwnerDocument.CreateElement(name);
            node.InnerText = text;
            parent.AppendChild(node);
        }
    }
}

namespace QSurvey.Code
{
    /// <summary>
    /// FrmDicAtt's name for CEditDicFile.
    /// </summary>
    class CEditDicFile : QSurvey.CEditDicFile
    {
        public CEditDicFile(string dic) : base(dic)
        {
        }
    }
}
