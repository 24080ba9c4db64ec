/*
 * Keeps the drawing's view extent and project XML in step for FrmDiffWork, sharing all state
 * through static CGbParas fields. The project XML is read by child position: child 1 holds the
 * grid path, the third-to-last child the layer states, the second-to-last the extent box and the
 * last child the current view. savePrj widens a seed box with findMinMax, which falls back once to
 * getBoxbyFile when no layer, detail point or image has data. getBoxbyFile reads the "B,L"
 * position file that savePrj writes when m_solType is non-zero. ReaFeaAtt loads feature and
 * attribute definitions from the dictionary XML into CGbParas.FeaFieldAll, and DrawScale paints
 * the scale label and bar onto g.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace QSurvey
{
    public partial class FrmDiffWork : Form
    {
        /// <summary>
        /// 绘制比例尺。
        /// </summary>
        public void DrawScale()
        {
            using (Font scaleFont = new Font(btnMenu.Font.Name, 9f, FontStyle.Regular))
            {
                using (SolidBrush scaleBrush = new SolidBrush(Color.Black))
                {
                    // The label shows m_dScale as is below 10000, divided by 100 from 10000 up to
                    // 100000, and divided by 100000 above that, so 25000 draws 250 and 250000
                    // draws 2.5; every label starts at pixel (161, 167).
                    if (CGbParas.m_dScale < 10000d)
                    {
                        g.DrawString(CGbParas.m_dScale.ToString("") + "", scaleFont, scaleBrush, 161f, 167f);
                    }
                    else if (CGbParas.m_dScale >= 10000d && CGbParas.m_dScale < 100000d)
                    {
                        g.DrawString((CGbParas.m_dScale / 100d).ToString("") + "", scaleFont, scaleBrush, 161f, 167f);
                    }
                    else
                    {
                        g.DrawString((CGbParas.m_dScale / 100000d).ToString("") + "", scaleFont, scaleBrush, 161f, 167f);
                    }
                }
            }
            // The bar is a bracket 45 pixels long on y 183, from x 161 to 206, with 4-pixel ticks
            // at both ends rising to y 179.
            using (Pen scalePen = new Pen(Color.Black, 2f))
            {
                g.DrawLine(scalePen, 161, 183, 161, 179);
                g.DrawLine(scalePen, 161, 183, 206, 183);
                g.DrawLine(scalePen, 206, 183, 206, 179);
            }
        }

        /// <summary>
        /// 计算矢量图层、碎部点和影像的范围。
        /// </summary>
        private void findMinMax(ref double xmin, ref double ymin, ref double xmax, ref double ymax)
        {
            // Only widens the box it is given, so the caller's seed values stay inside the result;
            // bHasData records whether any source contributed.
            bool bHasData = false;
            if (CGbParas.m_VectorLayer.Count > 0)
            {
                foreach (ZenroLor.VectorLayer layer in CGbParas.m_VectorLayer)
                {
                    // Layers with no entities are skipped so their LayerBound does not stretch the
                    // extent.
                    if (layer.EntitesCounts != 0)
                    {
                        xmin = Math.Min(xmin, layer.LayerBound.Xmin);
                        ymin = Math.Min(ymin, layer.LayerBound.Ymin);
                        xmax = Math.Max(xmax, layer.LayerBound.Xmax);
                        ymax = Math.Max(ymax, layer.LayerBound.Ymax);
                        bHasData = true;
                    }
                }
            }
            if (m_dtlLyr.m_dwDtl.Count > 0)
            {
                for (int i = 0; i < m_dtlLyr.m_dwDtl.Count; i++)
                {
                    // Detail points feed dtlB into the x bounds and dtlL into the y bounds, so x
                    // and y here are B and L.
                    xmin = Math.Min(xmin, m_dtlLyr.m_dwDtl[i].dtlB);
                    ymin = Math.Min(ymin, m_dtlLyr.m_dwDtl[i].dtlL);
                    xmax = Math.Max(xmax, m_dtlLyr.m_dwDtl[i].dtlB);
                    ymax = Math.Max(ymax, m_dtlLyr.m_dwDtl[i].dtlL);
                    bHasData = true;
                }
            }
            if (m_ZR != null)
            {
                double imgXmax = 0d;
                double imgYmin = 0d;
                double imgXmin = 0d;
                double imgYmax = 0d;
                // GetImageXYSize fills its ref arguments in the order (Ymin, Xmax, Ymax, Xmin), so
                // the locals are passed in that order to land in the right variables.
                m_ZR.GetImageXYSize(ref imgYmin, ref imgXmax, ref imgYmax, ref imgXmin);
                xmin = Math.Min(xmin, imgXmin);
                ymin = Math.Min(ymin, imgYmin);
                xmax = Math.Max(xmax, imgXmax);
                ymax = Math.Max(ymax, imgYmax);
                bHasData = true;
            }
            // With no data the ref values and m_edgeBox stay unchanged. The position file is read
            // at most once while m_bGetBoxByFile stays false, and that flag is set even if
            // getBoxbyFile fails.
            if (!bHasData)
            {
                if (!m_bGetBoxByFile)
                {
                    getBoxbyFile();
                    m_bGetBoxByFile = true;
                }
            }
            else
            {
                CGbParas.m_edgeBox.Xmin = xmin;
                CGbParas.m_edgeBox.Ymin = ymin;
                CGbParas.m_edgeBox.Xmax = xmax;
                CGbParas.m_edgeBox.Ymax = ymax;
            }
        }

        /// <summary>
        /// Clear empties TempCoor and tempPts, and TrimExcess then frees the spare capacity the
        /// lists held.
        /// </summary>
        private void clearTemp()
        {
            TempCoor.Clear();
            TempCoor.TrimExcess();
            tempPts.Clear();
            tempPts.TrimExcess();
        }

        /// <summary>
        /// 读取要素及属性定义。
        /// </summary>
        public void ReaFeaAtt()
        {
            // XmlResolver is null so loading the dictionary resolves no external entities or DTDs.
            XmlDocument dicDoc = new XmlDocument();
            dicDoc.XmlResolver = null;
            dicDoc.Load(CGbParas.m_dicPath);
            XmlElement root = dicDoc.DocumentElement;
            // Root child 0 is not a feature, so the count is one less than the child count. The
            // byte cast keeps only the low 8 bits, so 301 children would give 44 features.
            CGbParas.m_featureNum = (byte)(root.ChildNodes.Count - 1);
            CGbParas.FeaFieldAll.Clear();
            for (int i = 0; i < CGbParas.m_featureNum; i++)
            {
                // A feature's attributes are the children of its last child node, and a new list
                // is created per feature so attributes do not carry over.
                int attCount = root.ChildNodes[i + 1].LastChild.ChildNodes.Count;
                CGbParas.m_feaField.AttributeValue = new List<CGbParas.AttRead>();
                for (int j = 0; j < attCount; j++)
                {
                    // Each attribute node supplies name, type, default, step, length and precision
                    // from children 0 to 5; child 6 is not read.
                    XmlNode attNode = root.ChildNodes[i + 1].LastChild.ChildNodes[j];
                    CGbParas.attRead.m_attName = attNode.ChildNodes[0].InnerText;
                    CGbParas.attRead.m_attType = attNode.ChildNodes[1].InnerText;
                    CGbParas.attRead.m_attDeafult = attNode.ChildNodes[2].InnerText;
                    CGbParas.attRead.m_attStep = attNode.ChildNodes[3].InnerText;
                    CGbParas.attRead.m_attLength = attNode.ChildNodes[4].InnerText;
                    CGbParas.attRead.m_attPrecision = attNode.ChildNodes[5].InnerText;
                    // Children 7 to 9 are optional. If one is missing, the exception is swallowed
                    // and the remaining flags keep the values the shared attRead held from the
                    // previous attribute.
                    try
                    {
                        CGbParas.attRead.m_bView = attNode.ChildNodes[7].InnerText == "";
                        CGbParas.attRead.m_vEdit = attNode.ChildNodes[8].InnerText == "";
                        // A node without a tenth child gets m_vNull set to true.
                        if (attNode.ChildNodes.Count > 9)
                        {
                            CGbParas.attRead.m_vNull = attNode.ChildNodes[9].InnerText == "";
                        }
                        else
                        {
                            CGbParas.attRead.m_vNull = true;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    CGbParas.m_feaField.AttributeValue.Add(CGbParas.attRead);
                }
                // Feature fields come from children 1 to 6 of the feature node, and child 0 is not
                // read.
                XmlNode feaNode = root.ChildNodes[i + 1];
                CGbParas.m_feaField.m_feaName = feaNode.ChildNodes[1].InnerText;
                CGbParas.m_feaField.m_feaNote = feaNode.ChildNodes[2].InnerText;
                CGbParas.m_feaField.m_feaType = feaNode.ChildNodes[3].InnerText;
                CGbParas.m_feaField.m_feaSign = feaNode.ChildNodes[4].InnerText;
                CGbParas.m_feaField.m_feaMO = feaNode.ChildNodes[5].InnerText;
                CGbParas.m_feaField.m_feaMT = feaNode.ChildNodes[6].InnerText;
                // Resetting m_FeaSignSpit keeps sign values from the previous feature out of this
                // one.
                CGbParas.m_feaField.m_FeaSignSpit = default(CGbParas.FeaSign);
                // The sign string is split on commas and parsed by fixed position. Non-numeric
                // parts, or colour parts outside 0 to 255, throw from Convert or Color.FromArgb,
                // and nothing here catches them, so FeaFieldAll keeps only the features already
                // added.
                string[] signs = CGbParas.m_feaField.m_feaSign.Split(new char[] { ',' });
                if (CGbParas.m_feaField.m_feaType == "")
                {
                    // Layout for this branch: font, display string, size, then RGB at parts 3 to
                    // 5.
                    CGbParas.m_feaField.m_FeaSignSpit.fl = Color.FromArgb(Convert.ToInt16(signs[3]), Convert.ToInt16(signs[4]), Convert.ToInt16(signs[5]));
                    CGbParas.m_feaField.m_FeaSignSpit.size = Convert.ToSingle(signs[2]);
                    CGbParas.m_feaField.m_FeaSignSpit.font = signs[0];
                    CGbParas.m_feaField.m_FeaSignSpit.dwString = signs[1];
                }
                else if (CGbParas.m_feaField.m_feaType == "")
                {
                    // Layout for this branch: type, weight, then RGB at parts 2 to 4.
                    CGbParas.m_feaField.m_FeaSignSpit.fl = Color.FromArgb(Convert.ToInt16(signs[2]), Convert.ToInt16(signs[3]), Convert.ToInt16(signs[4]));
                    CGbParas.m_feaField.m_FeaSignSpit.weight = Convert.ToByte(signs[1]);
                    CGbParas.m_feaField.m_FeaSignSpit.type = Convert.ToByte(signs[0]);
                }
                else if (CGbParas.m_feaField.m_feaType == "")
                {
                    // Layout for this branch: type, weight, background RGB at parts 2 to 4, fill
                    // type at part 5, then fill RGB at parts 6 to 8.
                    CGbParas.m_feaField.m_FeaSignSpit.bk = Color.FromArgb(Convert.ToInt16(signs[2]), Convert.ToInt16(signs[3]), Convert.ToInt16(signs[4]));
                    CGbParas.m_feaField.m_FeaSignSpit.weight = Convert.ToByte(signs[1]);
                    CGbParas.m_feaField.m_FeaSignSpit.type = Convert.ToByte(signs[0]);
                    CGbParas.m_feaField.m_FeaSignSpit.flType = Convert.ToByte(signs[5]);
                    CGbParas.m_feaField.m_FeaSignSpit.fl = Color.FromArgb(Convert.ToInt16(signs[6]), Convert.ToInt16(signs[7]), Convert.ToInt16(signs[8]));
                }
                CGbParas.FeaFieldAll.Add(CGbParas.m_feaField);
            }
        }

        /// <summary>
        /// 将格网文件路径写入工程文件。
        /// </summary>
        public void addPrjGrid(string girdPath)
        {
            // Only the text of root child 1 is replaced with the path, and the rest of the project
            // file is saved back unchanged.
            string prjFile = PrjFilePath();
            XmlDocument prjDoc = new XmlDocument();
            prjDoc.XmlResolver = null;
            prjDoc.Load(prjFile);
            XmlElement root = prjDoc.DocumentElement;
            XmlNode gridNode = root.ChildNodes[1];
            gridNode.InnerText = girdPath;
            prjDoc.Save(prjFile);
            prjDoc = null;
        }

        /// <summary>
        /// 保存工程：图层状态、范围及当前位置。
        /// </summary>
        public void savePrj()
        {
            // Any failure from here on, such as a missing or malformed project file, is swallowed.
            // Before Save the file and layer lists are left untouched.
            try
            {
                bool bSave = false;
                // When new files are pending, saving goes ahead only if the FrmSaveFiles dialog
                // returns OK; any other result returns with nothing written.
                if (CGbParas._addNewFiles.Count > 0)
                {
                    FrmSaveFiles frmSave = new FrmSaveFiles();
                    if (frmSave.ShowDialog() == DialogResult.OK)
                    {
                        bSave = true;
                    }
                }
                else
                {
                    bSave = true;
                }
                if (!bSave)
                {
                    return;
                }
                string prjFile = PrjFilePath();
                XmlDocument prjDoc = new XmlDocument();
                prjDoc.XmlResolver = null;
                prjDoc.Load(prjFile);
                XmlElement root = prjDoc.DocumentElement;
                // The layer-state node is found by position, the third child from the end, and is
                // rebuilt from scratch out of m_LyrStatus.
                XmlNode lyrNode = root.ChildNodes[root.ChildNodes.Count - 3];
                lyrNode.RemoveAll();
                foreach (CGbParas.LyrStatus status in CGbParas.m_LyrStatus)
                {
                    if (status.feaName != "")
                    {
                        XmlNode statusNode = prjDoc.CreateElement("");
                        string statusText = string.Empty;
                        // Each state becomes one element whose text is feaName followed by
                        // suffixes chosen by readOnly and bVis.
                        if (status.readOnly)
                        {
                            statusText = status.feaName + "";
                        }
                        else
                        {
                            statusText = status.feaName + "";
                        }
                        if (status.bVis)
                        {
                            statusText += "";
                        }
                        else
                        {
                            statusText += "";
                        }
                        statusNode.InnerText = statusText;
                        lyrNode.AppendChild(statusNode);
                    }
                }

                // The seed box spans ±π/2 in x and ±π in y, and findMinMax can only widen it.
                double xmin = -1.5707963267948966;
                double ymin = -Math.PI;
                double xmax = 1.5707963267948966;
                double ymax = Math.PI;
                double hMin = 0d;
                double hMax = 0d;
                findMinMax(ref xmin, ref ymin, ref xmax, ref ymax);

                // When the extent collapses to a point (both spans under 1e-9), the view is
                // centred on that point and sized from the scale and the picture box instead.
                if (Math.Abs(xmin - xmax) < 1e-09 && Math.Abs(ymin - ymax) < 1e-09)
                {
                    CGbParas.m_dCenterX = xmin;
                    CGbParas.m_dCenterY = ymin;
                    // The half-resolution comes from m_dScale, and the picture's Height sizes the
                    // X span while its Width sizes the Y span. For example, centre X 1000,
                    // dHalfRes 2 and Height 300 give startX 400 and mostX 1600, mirrored about the
                    // centre.
                    double dHalfRes = CGbParas.m_dScale * 0.00022222222222222223 * 0.5;
                    CGbParas.m_startX = CGbParas.m_dCenterX - dHalfRes * picWork.Height;
                    CGbParas.m_startY = CGbParas.m_dCenterY - dHalfRes * picWork.Width;
                    CGbParas.m_mostX = 2d * CGbParas.m_dCenterX - CGbParas.m_startX;
                    CGbParas.m_mostY = 2d * CGbParas.m_dCenterY - CGbParas.m_startY;
                    double bStart = 0d;
                    double bMost = 0d;
                    double lStart = 0d;
                    double lMost = 0d;
                    double height = 0d;
                    // The projected view corners are converted back to B and L. height is
                    // overwritten by the second call, and that value is the one written into both
                    // nodes.
                    QUADATIA.CoordLib.Coord.xyhtoBLH(CGbParas.m_DatumPar, CGbParas.m_TempPar, CGbParas.m_startX, CGbParas.m_startY, 0d, ref bStart, ref lStart, ref height);
                    QUADATIA.CoordLib.Coord.xyhtoBLH(CGbParas.m_DatumPar, CGbParas.m_TempPar, CGbParas.m_mostX, CGbParas.m_mostY, 0d, ref bMost, ref lMost, ref height);
                    double bLimitMin = -1.5707963267948966;
                    double lLimitMin = -Math.PI;
                    double bLimitMax = 1.5707963267948966;
                    double lLimitMax = Math.PI;
                    // The lower bounds are raised to at least -π/2 and -π, and the upper bounds
                    // are capped at π/2 and π.
                    CGbParas.m_edgeBox.Xmin = Math.Max(bLimitMin, bStart);
                    if (bMost > bLimitMax)
                    {
                        CGbParas.m_edgeBox.Xmax = bLimitMax;
                    }
                    else
                    {
                        CGbParas.m_edgeBox.Xmax = bMost;
                    }
                    CGbParas.m_edgeBox.Ymin = Math.Max(lLimitMin, lStart);
                    if (lMost > lLimitMax)
                    {
                        CGbParas.m_edgeBox.Ymax = lLimitMax;
                    }
                    else
                    {
                        CGbParas.m_edgeBox.Ymax = lMost;
                    }
                    // The extent box is the second-to-last root child. In this branch the same
                    // string goes to both it and the view node.
                    XmlNode boxNode = root.ChildNodes[root.ChildNodes.Count - 2];
                    boxNode.InnerText = string.Concat(new string[] {
                        CGbParas.m_edgeBox.Xmin.ToString(), "", CGbParas.m_edgeBox.Ymin.ToString(), "", height.ToString(), "",
                        CGbParas.m_edgeBox.Xmax.ToString(), "", CGbParas.m_edgeBox.Ymax.ToString(), "", height.ToString(), "",
                        CGbParas.m_startX.ToString(), "", CGbParas.m_startY.ToString(), "", height.ToString(), "",
                        CGbParas.m_mostX.ToString(), "", CGbParas.m_mostY.ToString(), "", height.ToString() });
                    XmlNode viewNode = root.LastChild;
                    viewNode.InnerText = string.Concat(new string[] {
                        CGbParas.m_edgeBox.Xmin.ToString(), "", CGbParas.m_edgeBox.Ymin.ToString(), "", height.ToString(), "",
                        CGbParas.m_edgeBox.Xmax.ToString(), "", CGbParas.m_edgeBox.Ymax.ToString(), "", height.ToString(), "",
                        CGbParas.m_startX.ToString(), "", CGbParas.m_startY.ToString(), "", height.ToString(), "",
                        CGbParas.m_mostX.ToString(), "", CGbParas.m_mostY.ToString(), "", height.ToString() });
                }
                else
                {
                    double xStart = 0d;
                    double yStart = 0d;
                    double xEnd = 0d;
                    double yEnd = 0d;
                    double hStart = 0d;
                    double hEnd = 0d;
                    // Both corners of the B/L extent are projected so the box node stores
                    // geographic and projected corners together.
                    QUADATIA.CoordLib.Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, xmin, ymin, 0d, ref xStart, ref yStart, ref hStart);
                    QUADATIA.CoordLib.Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, xmax, ymax, 0d, ref xEnd, ref yEnd, ref hEnd);
                    XmlNode boxNode = root.ChildNodes[root.ChildNodes.Count - 2];
                    boxNode.InnerText = string.Concat(new string[] {
                        xmin.ToString(), "", ymin.ToString(), "", xmax.ToString(), "", ymax.ToString(), "",
                        hMin.ToString(), "", hMax.ToString(), "",
                        xStart.ToString(), "", yStart.ToString(), "", hStart.ToString(), "",
                        xEnd.ToString(), "", yEnd.ToString(), "", hEnd.ToString() });
                    // xStart through hEnd are reused here for the current view converted to B and
                    // L, so the box string must be built before these calls overwrite them.
                    QUADATIA.CoordLib.Coord.xyhtoBLH(CGbParas.m_DatumPar, CGbParas.m_TempPar, CGbParas.m_startX, CGbParas.m_startY, 0d, ref xStart, ref yStart, ref hStart);
                    QUADATIA.CoordLib.Coord.xyhtoBLH(CGbParas.m_DatumPar, CGbParas.m_TempPar, CGbParas.m_mostX, CGbParas.m_mostY, 0d, ref xEnd, ref yEnd, ref hEnd);
                    XmlNode viewNode = root.LastChild;
                    viewNode.InnerText = string.Concat(new string[] {
                        xStart.ToString(), "", yStart.ToString(), "", hMin.ToString(), "",
                        xEnd.ToString(), "", yEnd.ToString(), "", hMax.ToString(), "",
                        CGbParas.m_startX.ToString(), "", CGbParas.m_startY.ToString(), "", hMax.ToString(), "",
                        CGbParas.m_mostX.ToString(), "", CGbParas.m_mostY.ToString(), "", hEnd.ToString() });
                }
                prjDoc.Save(prjFile);
                prjDoc = null;
                // The layer lists are cleared only after the file has been saved.
                CGbParas.m_VectorLayer.Clear();
                CGbParas.m_LyrStatus.Clear();
                // A zero m_solType skips writing the position file.
                if (CGbParas.m_solType == 0)
                {
                    return;
                }
                if (!File.Exists(m_posPath))
                {
                    FileStream posStream = File.Create(m_posPath);
                    posStream.Close();
                }
                // The file is overwritten with the single line "m_dB,m_dL", in the format
                // getBoxbyFile parses.
                using (StreamWriter posWriter = new StreamWriter(m_posPath, false, Encoding.Default))
                {
                    posWriter.WriteLine(m_dB.ToString() + "," + m_dL.ToString());
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 由位置文件确定显示范围。
        /// </summary>
        private void getBoxbyFile()
        {
            // A missing position file is created empty and the method returns, leaving m_edgeBox
            // as it was.
            if (!File.Exists(m_posPath))
            {
                FileStream posStream = File.Create(m_posPath);
                posStream.Close();
                return;
            }
            try
            {
                using (StreamReader posReader = new StreamReader(m_posPath))
                {
                    // Only the first line is read as "B,L". On an empty file ReadLine gives null,
                    // Split throws, and the catch below leaves the view state partly or wholly
                    // unset.
                    string line = posReader.ReadLine();
                    string[] parts = line.Split(new char[] { ',' });
                    double centerH = 0d;
                    // The stored B/L point is projected to become the view centre in m_dCenterX
                    // and m_dCenterY.
                    QUADATIA.CoordLib.Coord.BLHtoxyh(CGbParas.m_DatumPar, CGbParas.m_TempPar, double.Parse(parts[0]), double.Parse(parts[1]), 0d, ref CGbParas.m_dCenterX, ref CGbParas.m_dCenterY, ref centerH);
                    // Same window sizing as in savePrj: startX and startY lie dHalfRes times the
                    // picture height and width below the centre, and mostX and mostY mirror them
                    // above it.
                    double dHalfRes = CGbParas.m_dScale * 0.00022222222222222223 * 0.5;
                    CGbParas.m_startX = CGbParas.m_dCenterX - dHalfRes * picWork.Height;
                    CGbParas.m_startY = CGbParas.m_dCenterY - dHalfRes * picWork.Width;
                    CGbParas.m_mostX = 2d * CGbParas.m_dCenterX - CGbParas.m_startX;
                    CGbParas.m_mostY = 2d * CGbParas.m_dCenterY - CGbParas.m_startY;
                    double bStart = 0d;
                    double bMost = 0d;
                    double lStart = 0d;
                    double lMost = 0d;
                    double height = 0d;
                    QUADATIA.CoordLib.Coord.xyhtoBLH(CGbParas.m_DatumPar, CGbParas.m_TempPar, CGbParas.m_startX, CGbParas.m_startY, 0d, ref bStart, ref lStart, ref height);
                    QUADATIA.CoordLib.Coord.xyhtoBLH(CGbParas.m_DatumPar, CGbParas.m_TempPar, CGbParas.m_mostX, CGbParas.m_mostY, 0d, ref bMost, ref lMost, ref height);
                    double bLimitMin = -1.5707963267948966;
                    double lLimitMin = -Math.PI;
                    double bLimitMax = 1.5707963267948966;
                    double lLimitMax = Math.PI;
                    // The geographic box is clamped to ±π/2 and ±π before use.
                    CGbParas.m_edgeBox.Xmin = Math.Max(bLimitMin, bStart);
                    if (bMost > bLimitMax)
                    {
                        CGbParas.m_edgeBox.Xmax = bLimitMax;
                    }
                    else
                    {
                        CGbParas.m_edgeBox.Xmax = bMost;
                    }
                    CGbParas.m_edgeBox.Ymin = Math.Max(lLimitMin, lStart);
                    if (lMost > lLimitMax)
                    {
                        CGbParas.m_edgeBox.Ymax = lLimitMax;
                    }
                    else
                    {
                        CGbParas.m_edgeBox.Ymax = lMost;
                    }
                    // m_ConvertParams maps the clamped box onto the picture's pixel rectangle from
                    // (0, 0) to (Width, Height), so the box must be final before this call.
                    CGbParas.m_ConvertParams = ZenroLor.VectorLayer.GetConvertParams(CGbParas.m_edgeBox, new ZenroLor.EdgeBox(0d, 0d, (double)picWork.Width, (double)picWork.Height));
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
