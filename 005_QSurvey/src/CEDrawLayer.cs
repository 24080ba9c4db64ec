/*
 * Renders the features of one VectorLayer onto a GDI+ Graphics: point marks drawn as a single font
 * glyph, polylines, and filled polygons with holes, each optionally labelled with one attribute
 * column chosen by markIndex. A constructor fixes the surface, layer and style, and the matching
 * Show method then pulls entities from the layer until it returns null, converting layer
 * coordinates to screen pixels through the shared CGbParas.m_ConvertParams. The DrawSelect methods
 * redraw one entity, fetched by index, with small 4×4 squares on its vertices. Each of them writes
 * pink into cb, so later draws with the same instance use pink.
 */
namespace QSurvey
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using ZenroLor;

    public class CEDrawLayer
    {
        /// <summary>
        /// Scratch buffer built with 10000 and reused by arLayerShow for every ring it draws: each
        /// ring's screen points are written into BufferPoints from index 0 and then copied into an
        /// exactly sized array.
        /// </summary>
        private BufferMyPoints m_bufferMPts = new BufferMyPoints(10000);

        /// <summary>
        /// Outline colour for areas in arLayerShow and arDrawSelect; only the area constructor sets
        /// it.
        /// </summary>
        private System.Drawing.Color bk;
        /// <summary>
        /// Main colour: glyph colour for points, stroke for lines, fill for areas; every DrawSelect
        /// method overwrites it with pink.
        /// </summary>
        private System.Drawing.Color cb;
        private System.Drawing.Graphics g;
        private System.Drawing.Color fl;
        /// <summary>
        /// Font family name for the point glyph; size is both its em size and the side of the
        /// square the glyph is centred in.
        /// </summary>
        private string font;
        private System.Drawing.Color oldCb;
        private string sign;
        private float size;
        private VectorLayer lyr;
        /// <summary>
        /// Column of the attribute array from GetPropertyFormID shown as a label; a negative value
        /// turns labels off, otherwise it must be a valid index into that array.
        /// </summary>
        private int markIndex;
        private byte fltype;
        /// <summary>
        /// A value of 1 gives a dashed pen; any other value gives a solid one.
        /// </summary>
        private byte type;
        private byte weight;

        /// <summary>
        /// Leaves g and lyr null, so no drawing method can run on an instance built this way.
        /// </summary>
        public CEDrawLayer()
        {
        }

        /// <summary>
        /// Point-style constructor: sets the glyph font, code and size used by ptLayerShow and
        /// ptDrawSelect; weight and type stay 0.
        /// </summary>
        public CEDrawLayer(Graphics dwg, VectorLayer dwlyr, string dwfont, string dwString, float dwsize, Color dwcb, int dwmarkIndex)
        {
            this.g = dwg;
            this.lyr = dwlyr;
            this.font = dwfont;
            this.sign = dwString;
            this.size = dwsize;
            this.cb = this.oldCb = dwcb;
            this.markIndex = dwmarkIndex;
        }

        /// <summary>
        /// Line-style constructor for lnLayerShow and lnDrawSelect; dwweight becomes the pen width.
        /// </summary>
        public CEDrawLayer(Graphics dwg, VectorLayer dwlyr, byte dwweight, byte dwtype, Color dwcb, int dwmarkIndex)
        {
            this.g = dwg;
            this.lyr = dwlyr;
            this.weight = dwweight;
            this.type = dwtype;
            this.cb = dwcb;
            this.markIndex = dwmarkIndex;
        }

        /// <summary>
        /// Area-style constructor: dwbk becomes the outline colour and dwcb the fill colour used by
        /// arLayerShow.
        /// </summary>
        public CEDrawLayer(Graphics dwg, VectorLayer dwlyr, byte dwweight, byte dwtype, Color dwbk, byte dwfltype, Color dwcb, int dwmarkIndex)
        {
            this.g = dwg;
            this.lyr = dwlyr;
            this.weight = dwweight;
            this.type = dwtype;
            this.bk = dwbk;
            this.fltype = dwfltype;
            this.cb = dwcb;
            this.markIndex = dwmarkIndex;
        }

        /// <summary>
        /// Pulls points with GetNextEntityByScreenCut(CGbParas.m_edgeBox) until null and draws an
        /// optional label and then the glyph for each; brushes, fonts and the format are created
        /// once before the loop and disposed after it.
        /// </summary>
        public void ptLayerShow(Rectangle screenRect, MyOperation curOp, EdgeBox panRect)
        {
            // Centring in both directions inside the layout rectangle puts the middle of the glyph
            // on the point.
            StringFormat stringFmt = new StringFormat(StringFormatFlags.NoWrap);
            stringFmt.Alignment = StringAlignment.Center;
            stringFmt.LineAlignment = StringAlignment.Center;

            string code = string.Empty;

            SolidBrush brushText = new SolidBrush(Color.Black);
            Font fontText = new Font(FontFamily.GenericMonospace, 10f, FontStyle.Regular);

            SolidBrush brushMark = new SolidBrush(this.cb);
            Font fontMark = new Font(this.font, this.size, FontStyle.Regular);

            XPoint xpoint = null;

            while ((xpoint = (XPoint)this.lyr.GetNextEntityByScreenCut(CGbParas.m_edgeBox)) != null)
            {
                // While panning, points lying inside panRect are skipped.
                if ((curOp == MyOperation.Pan) && panRect.IsInBox(xpoint.Coord))
                {
                    continue;
                }

                Point point = VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, xpoint.Coord.X, xpoint.Coord.Y);

                if (this.markIndex >= 0)
                {
                    string[] strs = this.lyr.GetPropertyFormID(xpoint.EntityID, false);
                    if (strs != null)
                    {
                        code = strs[this.markIndex];
                        // The label's top-left corner is offset 7 pixels right and 7 down from the
                        // point.
                        g.DrawString(code, fontText, brushText, point.X + 7, point.Y + 7);
                    }
                }

                // The size×size square is centred on the point and then clamped at 0; e.g. a point
                // at (3, 10) with size 12 gives left −3 → 0 and top 4, so near the top or left
                // edge the glyph is pushed inward.
                float left = point.X - 0.5f * size;
                float top = point.Y - 0.5f * size;
                if (left < 0f)
                    left = 0f;
                if (top < 0f)
                    top = 0f;

                RectangleF rect = new RectangleF(left, top, size, size);
                // sign is parsed as a decimal character code on every point, e.g. "65" draws 'A';
                // a non-numeric sign makes int.Parse throw out of the loop.
                g.DrawString(Convert.ToString((char)int.Parse(this.sign)), fontMark, brushMark, rect, stringFmt);
            }

            brushMark.Dispose();
            fontMark.Dispose();
            stringFmt.Dispose();
            brushText.Dispose();
            fontText.Dispose();
        }

        /// <summary>
        /// Redraws one area fetched by GetCoordInCurrent(dwIndex, true) as outlines only: outer
        /// rings with a bk pen of the stored weight and dash type, holes with a thin bk pen, and a
        /// 4×4 bk square on every vertex. Returns without drawing if no area comes back.
        /// </summary>
        public void arDrawSelect(int dwIndex)
        {
            // These assignments stay on the instance, so an arLayerShow call afterwards fills with
            // pink.
            this.fl = Color.Pink;
            this.cb = Color.Pink;

            XArea xarea   = (XArea)this.lyr.GetCoordInCurrent(dwIndex, true);
            if (xarea == null)
                return;

            SolidBrush brushText = new SolidBrush(Color.Black);
            Font fontText = new Font(FontFamily.GenericMonospace, 10f, FontStyle.Regular);

            Pen pen = new Pen(this.bk, this.weight);
            if (this.type == 1)
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

            Brush brush = new SolidBrush(Color.Transparent);
            Pen penHole = new Pen(this.bk);

            Brush brush3 = new SolidBrush(this.fl);
            Pen penSelect = new Pen(Color.Red);

            int numPoints = 0;

            Point[] aPoints, holePoints;

            foreach (XIsland pts in xarea.Islands)
            {
                numPoints = 0;
                aPoints = new Point[pts.OutRing.Count];

                foreach (XCoord coord in pts.OutRing)
                {
                    aPoints[numPoints] = ZenroLor.VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, coord.X, coord.Y);
                    numPoints++;
                }
                // DrawLines joins consecutive points without closing the figure, so a ring looks
                // closed only when its last coordinate repeats its first.
                g.DrawLines(pen, aPoints);
                foreach (Point pt in aPoints)
                {
                    g.DrawRectangle(penHole, new Rectangle(pt.X - 2, pt.Y - 2, 4, 4));
                }

                foreach (XPart hole in pts.InRings)
                {
                    numPoints = 0;
                    holePoints = new System.Drawing.Point[hole.Points.Count];
                    foreach (XCoord coord in hole.Points)
                    {
                        holePoints[numPoints] = ZenroLor.VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, coord.X, coord.Y);
                        numPoints++;
                    }
                    g.DrawLines(penHole, holePoints);
                    foreach (Point pt in holePoints)
                    {
                        g.DrawRectangle(penHole, new Rectangle(pt.X - 2, pt.Y - 2, 4, 4));
                    }
                }
            }

            pen.Dispose();
            brush.Dispose();
            penHole.Dispose();
            brush3.Dispose();
            penSelect.Dispose();
        }

        /// <summary>
        /// Fills and outlines every area the layer yields. Each island's outer ring is filled with
        /// cb and stroked with a 1-pixel bk pen, dashed when type is 1, and holes are stroked the
        /// same way. When markIndex is set and a label was found, it is drawn at the centre of the
        /// area's MBR.
        /// </summary>
        public void arLayerShow(Rectangle screenRect, MyOperation curOp, EdgeBox panRect)
        {
            Pen pen1 = new Pen(this.bk, 1f);
            if(this.type == 1)
                pen1.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

            Brush brushFill = new SolidBrush(this.cb);
            System.Drawing.Brush brush3 = new SolidBrush(Color.Transparent);

            System.Drawing.SolidBrush brushText = new SolidBrush(Color.Black);
            System.Drawing.Font fontText = new System.Drawing.Font(FontFamily.GenericMonospace, 10f, FontStyle.Regular);

            string code = string.Empty;

            int numPoints = 0;

            XArea xarea = null;

            while ((xarea = (XArea)this.lyr.GetNextEntityByScreenCut(CGbParas.m_edgeBox)) != null)
            {
                // During a pan, areas for which panRect.IsContain(MBR) is true are skipped.
                if ((curOp == MyOperation.Pan) && panRect.IsContain(xarea.MBR))
                {
                    continue;
                }

                if (this.markIndex > -1)
                {
                    string[] strs = this.lyr.GetPropertyFormID(xarea.EntityID, false);
                    if (strs != null)
                    {
                        code = strs[this.markIndex];
                    }
                }

                foreach (XIsland pts in xarea.Islands)
                {
                    int num2 = pts.OutRing.Count;
                    if (num2 > 0)
                    {
                        // Points are converted by ref straight into the shared buffer from index
                        // 0; length is then set to the count so CopytToPointArray fills an array
                        // sized to the ring.
                        m_bufferMPts.startIndex = 0;
                        numPoints = 0;
                        foreach (XCoord coord in pts.OutRing)
                        {
                            ZenroLor.VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, coord.X, coord.Y, ref m_bufferMPts.BufferPoints[numPoints++]);
                        }
                        this.m_bufferMPts.length = numPoints;
                        Point[] aPoints = new Point[pts.OutRing.Count];
                        m_bufferMPts.CopytToPointArray(aPoints);
                        g.FillPolygon(brushFill, aPoints);
                        g.DrawLines(pen1, aPoints);
                    }

                    foreach (XPart hole in pts.InRings)
                    {
                        int nHolePoints = hole.Points.Count;
                        Point[] holePoints = new Point[nHolePoints];
                        numPoints = 0;
                        foreach (XCoord coord in hole.Points)
                        {
                            ZenroLor.VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, coord.X, coord.Y, ref m_bufferMPts.BufferPoints[numPoints++]);
                        }
                        this.m_bufferMPts.length = numPoints;
                        m_bufferMPts.CopytToPointArray(holePoints);
                        // A transparent brush paints nothing, so the hole is not cut out of the
                        // outer fill; only its outline shows.
                        g.FillPolygon(brush3, holePoints);
                        g.DrawLines(pen1, holePoints);
                    }
                }

                if ((this.markIndex > -1) && (code != string.Empty))
                {
                    // The label origin is the MBR centre in layer units, e.g. Xmin 100 and Xmax
                    // 140 give 120, converted to pixels; the text's top-left corner goes there, so
                    // it is not centred on it.
                    System.Drawing.Point center = ZenroLor.VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, (xarea.MBR.Xmin + xarea.MBR.Xmax) * 0.5f, (xarea.MBR.Ymin + xarea.MBR.Ymax) * 0.5f);
                    g.DrawString(code, fontText, brushText, center.X, center.Y);
                }
            }

            brush3.Dispose();
            brushFill.Dispose();
            pen1.Dispose();
            fontText.Dispose();
            brushText.Dispose();
        }

        /// <summary>
        /// Redraws one line fetched by GetCoordInCurrent(dwIndex, true) in pink with the stored
        /// weight and dash type, and marks every vertex with a red square; the pink stays in cb for
        /// later lnLayerShow calls.
        /// </summary>
        public void lnDrawSelect(int dwIndex)
        {
            this.cb = Color.Pink;
            XLine xline = (XLine)this.lyr.GetCoordInCurrent(dwIndex, true);
            if (xline == null)
                return;

            Brush brushText = new SolidBrush(Color.Black);
            Font fontText = new Font(FontFamily.GenericMonospace, 10f, FontStyle.Regular);

            Pen pen = new Pen(this.cb, this.weight);
            if (this.type == 1)
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            Pen penSelect = new Pen(Color.Red);
            int numPoints = 0;

            Point[] aPoints;

            foreach (XPart pts in xline.Parts)
            {
                aPoints = new Point[pts.Points.Count];
                numPoints = 0;
                foreach (XCoord coord in pts.Points)
                {
                    aPoints[numPoints] = ZenroLor.VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, coord.X, coord.Y);
                    numPoints++;
                }
                g.DrawLines(pen, aPoints);
                foreach (Point pt in aPoints)
                {
                    // A 4×4 rectangle at (x−2, y−2) centres the square on the vertex, e.g. vertex
                    // (50, 30) gives corners (48, 28) and (52, 32).
                    g.DrawRectangle(penSelect, new Rectangle(pt.X - 2, pt.Y - 2, 4, 4));
                }
            }
            pen.Dispose();
            penSelect.Dispose();
        }

        /// <summary>
        /// Strokes every line the layer yields with the cb pen and labels its parts. Any exception
        /// in the loop is shown in a message box and ends drawing, while the pen, brush and font
        /// are still disposed afterwards.
        /// </summary>
        public void lnLayerShow(Rectangle screenRect, MyOperation curOp, EdgeBox panRect)
        {
            Pen pen = new Pen(this.cb, this.weight);
            if (this.type == 1)
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

            SolidBrush brushText = new SolidBrush(Color.Black);
            Font fontText = new Font(FontFamily.GenericMonospace, 10f, FontStyle.Regular);

            int numPoints = 0;
            try
            {
                XLine xline = null;
                while ((xline = (XLine)this.lyr.GetNextEntityByScreenCut(CGbParas.m_edgeBox)) != null)
                {
                    // While panning, lines for which panRect.IsContain(MBR) is true are skipped.
                    if ((curOp == MyOperation.Pan) && panRect.IsContain(xline.MBR))
                    {
                        continue;
                    }

                    string sAngle = "";
                    if (this.markIndex > -1)
                    {
                        string[] strs = this.lyr.GetPropertyFormID(xline.EntityID, false);
                        if (strs != null)
                        {
                            sAngle = strs[this.markIndex];
                        }
                    }

                    foreach (XPart pts in xline.Parts)
                    {
                        Point[] aPoints = new Point[pts.Points.Count];
                        numPoints = 0;
                        foreach (XCoord coord in pts.Points)
                        {
                            aPoints[numPoints] = ZenroLor.VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, coord.X, coord.Y);
                            numPoints++;
                        }
                        
                        g.DrawLines(pen, aPoints);

                        // The same label string is drawn on every part of the line.
                        if ((this.markIndex > -1) && (sAngle != "") && (sAngle != string.Empty))
                        {
                            // Index length/2 − 1 picks the vertex just before the middle, e.g. 5
                            // points → index 1 and 6 points → index 2; the text's top-left corner
                            // is placed on it.
                            int nIndex = aPoints.Length / 2 - 1;
                            g.DrawString(sAngle, fontText, brushText, aPoints[nIndex].X, aPoints[nIndex].Y);
                        }
                    }
                }
            }
            catch (Exception exx)
            {
                MessageBox.Show(exx.ToString());
            }

            pen.Dispose();
            brushText.Dispose();
            fontText.Dispose();
        }

        /// <summary>
        /// Redraws one point in pink with its glyph, an optional label and a red 4×4 square at its
        /// centre. The point comes from GetCoordInCurrent(dwIndex, true), or from GetCoord(dwIndex)
        /// as a fallback, and attributes are read with dwIndex itself as the id.
        /// </summary>
        public void ptDrawSelect(int dwIndex)
        {
            this.cb = Color.Pink;
            string code = string.Empty ;

            XPoint xpoint = (XPoint)this.lyr.GetCoordInCurrent(dwIndex, true);
            if (xpoint == null)
                xpoint = (XPoint)this.lyr.GetCoord(dwIndex);

            if (xpoint == null)
                return;

            System.Drawing.Point point = VectorLayer.ClientToScreen(CGbParas.m_ConvertParams, xpoint.Coord.X, xpoint.Coord.Y);

            if (this.markIndex >= 0)
            {
                string[] strProp = this.lyr.GetPropertyFormID(dwIndex, false);
                if (strProp != null)
                {
                    code = strProp[this.markIndex];
                }
            }

            StringFormat stringFmt1 = new StringFormat(StringFormatFlags.NoWrap);
            stringFmt1.Alignment = StringAlignment.Center;
            stringFmt1.LineAlignment = StringAlignment.Center;
            using (System.Drawing.SolidBrush brush = new SolidBrush(this.cb))
            {
                using (Font fontMark = new Font(font, size, FontStyle.Regular))
                {
                    // The size×size square is centred on the point, but unlike in ptLayerShow it
                    // is not clamped at 0.
                    System.Drawing.RectangleF rect = new System.Drawing.RectangleF(point.X - 0.5f * size, point.Y - 0.5f * size, size, size);

                    g.DrawString(Convert.ToString((char)int.Parse(this.sign)), fontMark, brush, rect, stringFmt1);
                }
            }
            stringFmt1.Dispose();

            if (code != string.Empty)
            {
                using (SolidBrush brushText = new SolidBrush(Color.Black))
                {
                    using (Font fontText = new Font(FontFamily.GenericMonospace, 10f, FontStyle.Regular))
                    {
                       g.DrawString(code, fontText, brushText, point.X + 7, point.Y + 7);
                    }
                }
            }
            // The red square is drawn last, so it lies on top of the glyph and the label.
            using (System.Drawing.Pen pen = new Pen(Color.Red))
            {
                g.DrawRectangle(pen, new System.Drawing.Rectangle(point.X - 2, point.Y - 2, 4, 4));
            }
        }
    }
}
