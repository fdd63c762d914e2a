/*
 * Draws content into one rectangular field of a PDF page through iTextSharp: text fitted to the
 * box, images, ink signatures, marks, a score graph and a court diagram. The caller sets the
 * geometry first. x and y are the top-left corner and y grows upward, so the box spans y down to y
 * − h. The caller also assigns cb, writer, resources and reperes before any drawing call. Text
 * styling comes from the PDFEngineTextProfile named by profile. Images and imported pages are
 * cached in resources by id, so every field that uses the same id shares one instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Basket2.Import.Model;
using System.Windows.Ink;
using Basket2.Modules.PDF.Generator;
using System.IO;

using System.Windows;
using System.Windows.Input;
using System.Reflection;
using iTextSharp;

namespace Basket2.Biblio.PDF
{
    public class PDFEngineField
    {
        /// <summary>
        /// When set, putText records each text and colour it draws, keyed by path.
        /// </summary>
        public PDFLogger logger;

        public String path;
        /// <summary>
        /// Field box in page units: x, y is the top-left corner, w the width and h the height,
        /// measured downward from y.
        /// </summary>
        public float w, h;
        public float x, y;
        public String profile;
        public string name;
        /// <summary>
        /// Number of text lines the field is laid out for; putText derives its line pitch from it.
        /// </summary>
        public int nbLines;
        public float indent;
        public PdfContentByte cb;
        public int nb1, nb2;
        public iTextSharp.text.pdf.PdfWriter writer;
        /// <summary>
        /// Markers scanned by lineToFinScores; they must be assigned before that call.
        /// </summary>
        public Dictionary<string, PDFEngineRepere> reperes;
        /// <summary>
        /// Static, so they are created once by the first constructor call and shared by every
        /// field.
        /// </summary>
        static BaseFont font, font_jalsavia;

        /// <summary>
        /// Cache of images and imported pages keyed by id, filled by putImage, putImageOnRight and
        /// terrain; the caller must supply the dictionary.
        /// </summary>
        public Dictionary<string, object> resources;

        public PDFEngineField() {
            nbLines = 1;
            indent = 0;
            nb1 = nb2 = 0;
            if (font == null) {
                font = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1250, BaseFont.EMBEDDED);
            }
            if (font_jalsavia == null) {
                font_jalsavia = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1250, BaseFont.EMBEDDED);
            }
        }

        /// <summary>
        /// The bytes are decoded only the first time an id is seen; later calls with that id draw
        /// the cached image and ignore the new bytes. Any failure, including a null resources
        /// dictionary, is written to the console and nothing is drawn.
        /// </summary>
        public void putImage(string id, byte[] image)
        {
            try
            {
                if (!resources.ContainsKey(id))
                {
                    resources[id] = Image.GetInstance(image);
                }
                Image img = (Image)resources[id];
                // ScaleToFit keeps the aspect ratio. The cached instance is rescaled on each call,
                // so it always fits the current field.
                img.ScaleToFit(w, h);
                // The bottom at y − (h + scaledHeight)/2 centres the image vertically: with h = 40
                // and a scaled height of 20 it spans y − 30 to y − 10.
                img.SetAbsolutePosition(x, y - (h + img.ScaledHeight) / 2);
                this.cb.AddImage(img);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while adding image : " + e);
            }
        }

        public void putImageOnRight(string id, string imagePath)
        {
            try
            {
                if (!resources.ContainsKey(id))
                {
                    // imagePath is resolved against the folder of the executing assembly, not the
                    // working directory.
                    string p = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), imagePath);
                    resources[id] = Image.GetInstance(p);
                }
                Image img = (Image)resources[id];
                img.ScaleToFit(w, h);
                // The right edge is aligned to x + w, and the image is vertically centred as in
                // putImage.
                img.SetAbsolutePosition(x + w - img.ScaledWidth, y - (h + img.ScaledHeight) / 2);
                this.cb.AddImage(img);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error while adding image : " + e);
            }
        }

        internal void rect(BaseColor background)
        {
            rect(background, 0, 0, 0, 0);
        }
        /// <summary>
        /// Margins grow the rectangle outward from the field on each side. The fill colour stays
        /// set to background afterwards.
        /// </summary>
        internal void rect(BaseColor background, float marginL, float marginT, float marginB, float marginR)
        {
            this.cb.SetColorFill(background);
            this.cb.Rectangle(x-marginL, y-h-marginB, w+marginL+marginR, h+marginB+marginT);
            this.cb.Fill();
        }

        public void putText(string t) {
            putText(t, BaseColor.Black, true);
        }
        /// <summary>
        /// maj upper-cases the text, and ADAPT_SIZE and SIMPLE also trim it. A null text draws
        /// nothing.
        /// </summary>
        public void putText(string t, BaseColor color, bool maj) {
            if (t == null) return;
            PDFEngineTextProfile tp = PDFEngineTextProfile.get(profile);

            // An unknown profile still draws something visible: the word ERROR in red with the
            // default profile.
            if (tp == null) {
                tp = PDFEngineTextProfile.get("default");
                color = BaseColor.Red;
                t = "ERROR";
                Console.WriteLine("Impossible de trouver le profil de texte "+profile);
            }

            if ((tp.flags & PDFEngineTextProfile.WHITE_BACKGROUND) > 0)
            {
                rect(BaseColor.White);
            }

            if (logger != null)
            {
                logger.log(path, string.Format("putText '{0}' c:{1}", t, PDFLogger.ToString(color)));
            }
            // Horizontal inset on each side, used only with ADD_H_MARGIN: 3 when w > 100, 1.5 when
            // w > 50, otherwise 0. For example, w = 80 gives 1.5.
            float hmargin = ((tp.flags & PDFEngineTextProfile.ADD_H_MARGIN) > 0) ? ((w > 100)?3:(w > 50 ? 1.5f : 0)) : 0;
            // Layout is first simulated and then drawn once. The inner loop shrinks the font and
            // the outer loop splits the line pitch into more rows, until the text fits.
            if (tp.mode == PDFEngineTextProfile.MODE_ADAPT_SIZE) {
                Chunk text = new Chunk(maj ? t.Trim().ToUpper() : t.Trim());
                float hlines;
                int status;
                int t2 = 0;
                float ytext, v, vmin;
                Font font;
                Paragraph paragraph;
                do
                {
                    t2++;

                    // Line pitch: h/(nbLines − 1) for several lines, else h, divided by t2. For
                    // example, h = 30 and nbLines = 3 give 15 for t2 = 1 and 7.5 for t2 = 2.
                    hlines = (nbLines > 1 ? h / (nbLines-1) : h) / t2;
                    // The first pass subtracts 0.5, so the first try is exactly fontSize. Sizes
                    // drop in 0.5 steps, and the loop stops once 4 has been tried.
                    v = (float)(tp.fontSize+0.5);
                    do
                    {
                        v = v - 0.5f; 
                        ColumnText ct = new ColumnText(cb);
                        // For multi-line fields the column top is raised above y by the undivided
                        // pitch (hlines · t2).
                        float l = (float)(nbLines>1?y+(hlines*t2):y);
                        // ALIGN_MIDDLE lowers the top by half the space left between pitch and
                        // font size; other vAlign values keep it at l + 1.
                        ytext = (float)(l + (tp.vAlign == Element.ALIGN_MIDDLE ? ( 1 + (hlines - v) / 2 ) : 1));
                        // Column height is nbLines · hlines · t2 + 1. With the example above it is
                        // 46 for both t2 = 1 and t2 = 2.
                        ct.SetSimpleColumn(x + hmargin, ytext, x + w - hmargin, ytext - (nbLines * hlines * t2 + 1));
                        font = new Font(tp.font, v, 0, color);
                        paragraph = new Paragraph(hlines);
                        paragraph.Alignment = tp.hAlign;
                        paragraph.Font = font;
                        paragraph.FirstLineIndent = 0;
                        paragraph.Add(text);
                        ct.AddElement(paragraph);
                        // Go(true) only measures, so nothing reaches the page until ct2.Go(false).
                        // The trial layouts use no first-line indent.
                        status = ct.Go(true);
                    }
                    while (ColumnText.HasMoreText(status) && v > 4);
                }
                while (ColumnText.HasMoreText(status) && t2 < 3);

                // When a multi-line field needed extra rows, the area is painted white, including
                // 10 units above the top, before the denser text is drawn.
                if (t2 > 1 && nbLines > 1)
                {
                    rect(BaseColor.White,2,10,2,2);
                }

                ColumnText ct2 = new ColumnText(cb);
                ct2.SetSimpleColumn(x + hmargin, ytext, x + w - hmargin, ytext - (nbLines * hlines * t2 + 1));
                font = new Font(tp.font, v, 0, color);
                paragraph = new Paragraph(hlines);
                paragraph.Alignment = tp.hAlign;
                paragraph.Font = font;
                paragraph.FirstLineIndent = (t2 > 1 && nbLines > 1) ? 0 : this.indent;
                paragraph.Add(text);
                ct2.AddElement(paragraph);
                // Draws with the last tried size and pitch, even if the text still did not fit
                // after t2 = 3 and size 4.
                ct2.Go(false);
            }
            else if (tp.mode == PDFEngineTextProfile.MODE_MONOSPACE)
            {
                this.cb.SetFontAndSize(tp.font, tp.fontSize);
                this.cb.BeginText();
                this.cb.SetColorFill(color);
                // Monospace ignores maj and trimming. Character i is centred in one of t.Length
                // equal slots: w = 60 with three characters puts centres at x + 10, x + 30 and x +
                // 50.
                for(int i=0; i<t.Length; i++){
                    // Baseline y − (h + 10)/2 + 1; for h = 20 that is y − 14.
                    this.cb.ShowTextAligned(PdfContentByte.ALIGN_CENTER, t.Substring(i, 1), x + ((i * 2 + 1) * w) / (2 * t.Length), y - (h + 10) / 2 + 1, 0);
                }
                this.cb.EndText();
            }
            else if (tp.mode == PDFEngineTextProfile.MODE_SIMPLE)
            {
                this.cb.SetColorFill(color);
                this.cb.SetFontAndSize(tp.font, tp.fontSize);
                this.cb.BeginText();
                // One line at the profile's fixed size, with its baseline at mid-height. The
                // anchor is the left edge plus inset and xOffset, whatever hAlign is.
                this.cb.ShowTextAligned(tp.hAlign,(maj ? t.Trim().ToUpper() : t.Trim()), x + hmargin + tp.xOffset, y - h / 2 + tp.yOffset, 0);
                this.cb.EndText();
            }
        }

        public void ligne() {
            ligne(BaseColor.Black, 0, 0);
        }
        public void ligne(BaseColor color)
        {
            ligne(color, 0, 0);
        }
        /// <summary>
        /// A dash is applied only when both unitsOn and phase are positive. SaveState and
        /// RestoreState keep the dash, colour and width from reaching later drawing.
        /// </summary>
        public void ligne(BaseColor color, float unitsOn, float phase)
        {
            this.cb.SaveState();
            if (unitsOn > 0 && phase > 0)
            {
                this.cb.SetLineDash(unitsOn, phase);
            }
            this.cb.SetColorStroke(color);
            this.cb.SetLineWidth(1);
            this.cb.MoveTo(x, y - h / 2);
            this.cb.LineTo(x + w, y - h / 2);
            this.cb.Stroke();
            this.cb.RestoreState();
        }
        public void barer(BaseColor color)
        {
            this.cb.SaveState();
            this.cb.SetColorStroke(color);
            this.cb.SetLineWidth(1);
            // Strikes the field from bottom-left to top-right.
            this.cb.MoveTo(x, y - h);
            this.cb.LineTo(x + w, y);
            this.cb.Stroke();
            this.cb.RestoreState();
        }

        /// <summary>
        /// Writes as much of col as fits in the box. It returns true when text remains, so the
        /// caller can continue the same column in another field.
        /// </summary>
        internal bool drawColumn(ColumnText col)
        {
            col.SetSimpleColumn(this.x, this.y, this.x + this.w, this.y - this.h);
            return ColumnText.HasMoreText(col.Go());
        }

        internal void croixSquare(float margin, BaseColor c)
        {
            this.cb.SetColorStroke(c);
            this.cb.SetLineWidth(1);
            // Works in the largest square centred in the field. With w = 30 and h = 10 the square
            // runs from x + 10 to x + 20 and from y to y − 10.
            float sx = w > h ? x + (w - h) / 2 : x;
            float sy = w > h ? y : y + (h - w) / 2;
            float ex = w > h ? sx + h : sx + w;
            float ey = w > h ? y - h : sy - w;
            // The two diagonals of that square, each end pulled inward by margin.
            this.cb.MoveTo(ex - margin, ey + margin);
            this.cb.LineTo(sx + margin, sy - margin);
            this.cb.Stroke();
            this.cb.MoveTo(ex - margin, sy - margin);
            this.cb.LineTo(sx + margin, ey + margin);
            this.cb.Stroke();
        }

        internal void entourerForceRound(BaseColor c)
        {
            this.cb.SetColorStroke(c);
            this.cb.SetLineWidth(1);
            float sx = w > h ? x + (w - h) / 2 : x;
            float sy = w > h ? y : y + (h - w) / 2;
            float ex = w > h ? sx + h : sx + w;
            float ey = w > h ? y - h : sy - w;
            // Circle inscribed in the same centred square that croixSquare uses.
            this.cb.Ellipse(sx, sy, ex, ey);
            this.cb.Stroke();
        }

        internal void faute(string typeFaute, string indice, BaseColor c, bool big)
        {
            this.cb.SetColorFill(c);
            this.cb.BeginText();
            // The large sizes apply only to a one-character typeFaute. The main mark is shifted
            // left to make room for indice only when indice is non-empty.
            if (big && typeFaute.Length == 1)
            {
                this.cb.SetFontAndSize(font, 10);
                this.cb.ShowTextAligned(PdfContentByte.ALIGN_CENTER, typeFaute, x + w / 2-(indice == "" ? 0 : 1.5f), y - h / 2-4, 0);
                this.cb.SetFontAndSize(font, 5);
                this.cb.ShowTextAligned(PdfContentByte.ALIGN_CENTER, indice, x + w / 2+3, y - h / 2-4, 0);
                this.cb.SetFontAndSize(font, 10);
            }
            else
            {
                this.cb.SetFontAndSize(font, 6);
                this.cb.ShowTextAligned(PdfContentByte.ALIGN_CENTER, typeFaute, x + w / 2 - (indice == "" ? 0 : 1), y - h / 2 - 4, 0);
                this.cb.SetFontAndSize(font, 4);
                this.cb.ShowTextAligned(PdfContentByte.ALIGN_CENTER, indice, x + w / 2+2, y - h / 2 - 4, 0);
                // Both branches leave cb at size 10.
                this.cb.SetFontAndSize(font, 10);
            }
            this.cb.EndText();
        }

        /// <summary>
        /// Strokes only the requested edges of the box, each as its own path.
        /// </summary>
        internal void lineAround(bool top, bool right, bool bottom, bool left, BaseColor c)
        {
            this.cb.SetLineWidth(1);
            this.cb.SetColorStroke(c);
            if (top)
            {
                this.cb.MoveTo(x, y);
                this.cb.LineTo(x + w, y);
                this.cb.Stroke();
            }
            if (right)
            {
                this.cb.MoveTo(x+w, y);
                this.cb.LineTo(x + w, y-h);
                this.cb.Stroke();
            }
            if (bottom)
            {
                this.cb.MoveTo(x, y-h);
                this.cb.LineTo(x + w, y-h);
                this.cb.Stroke();
            }
            if (left)
            {
                this.cb.MoveTo(x, y);
                this.cb.LineTo(x, y - h);
                this.cb.Stroke();
            }
        }

        internal void coordonnees(string coordonnees, bool big)
        {
            this.cb.SetColorFill(BaseColor.Black);
            // Lines are stacked upward from the bottom, so the last line sits lowest and the first
            // line is larger.
            string[] lines = Utils.getLines(coordonnees);
            this.cb.BeginText();
            for (int i = 0; i < lines.Length; i++)
            {
                if (big)
                {
                    this.cb.SetFontAndSize(font_jalsavia, i == 0 ? 12 : 9);
                    // Large layout, centred: with three lines the baselines are y − h + 27, y − h
                    // + 13 and y − h + 3.
                    float yc = y - h + (lines.Length - i - 1) * 10 + (i == 0 ? 7 : 3);
                    this.cb.ShowTextAligned(PdfContentByte.ALIGN_CENTER, lines[i].ToUpper().Trim(), x + w / 2, yc, 0);
                }
                else
                {
                    this.cb.SetFontAndSize(font_jalsavia, i == 0 ? 8 : 6);
                    float yc = y - h + (lines.Length - i - 1) * 8 + (i==0?4:2);
                    // Small layout: right-aligned on the right edge, 8 units apart.
                    this.cb.ShowTextAligned(PdfContentByte.ALIGN_RIGHT, lines[i].ToUpper().Trim(), x + w , yc, 0);
                }
            }
            this.cb.EndText();
        }

        /// <summary>
        /// Plots two cumulative score curves against time. Keys are in seconds, since labels divide
        /// them by 60 and read minutes. The last point of each list gives the extent, so each list
        /// is expected in time order with running totals.
        /// </summary>
        internal void graph(System.Collections.Generic.List<KeyValuePair<int, int>> pointsA, List<KeyValuePair<int, int>> pointsB, bool displayTemps)
        {
            int maximumTemps = 960;
            int minimumPoints = 20;
            int lignesVerticales = 8;
            int lignesHorizontales = 3;
            int tempsFaute = 60;
            int ecartHorizontales = 1;

            
            int temps = Math.Max(pointsA.Count>0?pointsA[pointsA.Count-1].Key:0, pointsB.Count>0?pointsB[pointsB.Count-1].Key:0);
            int points = Math.Max(pointsA.Count>0?pointsA[pointsA.Count-1].Value:0, pointsB.Count>0?pointsB[pointsB.Count-1].Value:0);

            // Rounds time up to a multiple of 480 and points up to a multiple of 3. For example,
            // 1000 becomes 1440 and 52 becomes 54.
            temps = (int)Math.Ceiling(((float)temps) / (lignesVerticales * tempsFaute)) * lignesVerticales * tempsFaute;
            points = (int)Math.Ceiling(((float)points) / (lignesHorizontales * ecartHorizontales)) * lignesHorizontales * ecartHorizontales;

         
            // Enforces at least 960 seconds and 20 points; a 20 that is not a multiple of 3 gives
            // the labels 0, 6, 13 and 20 through integer division.
            temps = Math.Max(temps, maximumTemps);
            points = Math.Max(points, minimumPoints);

            this.cb.BeginText();
            this.cb.SetFontAndSize(font, 9);
            if (displayTemps)
            {
                for (int i = 0; i <= lignesVerticales; i++)
                {
                    // Labels in whole minutes at each of the nine vertical grid positions: 0, 2, …
                    // 16 for 960 seconds.
                    this.cb.ShowTextAligned(PdfContentByte.ALIGN_CENTER, ((int)((i * temps) / (60.0 * lignesVerticales))).ToString(), x + ((float)(i * w)) / lignesVerticales, y - h - 15, 0);
                }
            }
            this.cb.ShowTextAligned(PdfContentByte.ALIGN_CENTER, "Temps (min)", x + w+35, y - h - 15, 0);
            for (int i = 0; i <= lignesHorizontales; i++)
            {
                this.cb.ShowTextAligned(PdfContentByte.ALIGN_RIGHT, ((int)(i * points / lignesHorizontales)).ToString(), x-5, y-h-3+i * h / lignesHorizontales, 0);
            }
            this.cb.ShowTextAligned(PdfContentByte.ALIGN_CENTER, "Points", x-5, y + 15, 0);
            this.cb.EndText();
            // The top and right edges are not stroked; only index 0 (the axis) is drawn at width
            // 1, and the rest at 0.2.
            for (int i = 0; i < lignesHorizontales; i++)
            {
                this.cb.SetLineWidth(i == 0 ? 1 : 0.2f);
                this.cb.MoveTo(x, y-h+i*h/lignesHorizontales);
                this.cb.LineTo(x + w, y-h+i * h / lignesHorizontales);
                this.cb.Stroke();
            }
            for (int i = 0; i < lignesVerticales; i++)
            {
                this.cb.SetLineWidth(i == 0 ? 1 : 0.2f);
                this.cb.MoveTo(x + (float)(i * w) / lignesVerticales, y);
                this.cb.LineTo(x + (float)(i * w) / lignesVerticales, y - h);
                this.cb.Stroke();
            }
            this.cb.SetLineWidth(1.0f);
            // Both curves start at the bottom-left origin and scale each point by w/temps and
            // h/points.
            this.cb.MoveTo(x, y - h);
            foreach (KeyValuePair<int, int> point in pointsA)
            {
                this.cb.LineTo(x + ((float)(w * point.Key)) / temps, y- h+((float)(h * point.Value)) / points);
            }
            this.cb.Stroke();

            // Team B is dashed. SetLineDash(0) afterwards restores a solid line.
            this.cb.SetLineDash(2f, 3f);
            this.cb.MoveTo(x, y - h);
            foreach (KeyValuePair<int, int> point in pointsB)
            {
                this.cb.LineTo(x + ((float)(w * point.Key)) / temps, y - h + ((float)(h * point.Value)) / points);
            }
            this.cb.Stroke();
            // Dash phase 0 restores a solid line for later drawing.
            this.cb.SetLineDash(0f);


        }

        /// <summary>
        /// Does nothing for a null signature. A refusal prints REFUS and draws no ink. A non-null
        /// code adds the small CLE OK mark before the ink.
        /// </summary>
        internal void signature(dataFDMSignature signature)
        {
            if (signature == null) return;

            if (signature.refus)
            {
                this.cb.SetColorFill(BaseColor.Black);
                this.cb.SetFontAndSize(font, 10);
                this.cb.BeginText();
                this.cb.ShowTextAligned(PdfContentByte.ALIGN_CENTER, "REFUS", x + w / 2, y - (h + 10) / 2 + 1, 0);
                this.cb.EndText();
                return;
            }
            if (signature.code != null)
            {
                this.cb.SetColorFill(BaseColor.Black);
                // Fields taller than 50 get the 7-point mark inset by 3; smaller ones get 6 points
                // at the left edge.
                if (h > 50)
                {
                    this.cb.SetFontAndSize(font, 7);
                    this.cb.BeginText();
                    this.cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, "CLE OK", x + 3, y - h+2, 0);
                    this.cb.EndText();
                }
                else
                {
                    this.cb.SetFontAndSize(font, 6);
                    this.cb.BeginText();
                    this.cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, "CLE OK", x + 0, y - h+2, 0);
                    this.cb.EndText();
                }
            }

            encre(signature.Value);
        }

        /// <summary>
        /// The value is parsed as WPF ink stroke data. Kept out of signature so that an absent or
        /// refused signature does not load PresentationCore (under Mono it cannot).
        /// </summary>
        private void encre(byte[] value)
        {
            // An empty collection draws nothing.
            StrokeCollection strokeCollection = new StrokeCollection(new MemoryStream(value));

            if (strokeCollection.Count > 0)
            {
                float margin = 2.0f;
                // On détermine de le rectangle guide que l'on va utiliser pour uniformiser la signature
                this.cb.SetColorStroke(BaseColor.Black);
                // Bounding box of all strokes, in ink coordinates where Y grows downward.
                Rect r = strokeCollection[0].GetBounds();
                foreach (Stroke s in strokeCollection)
                {
                    r = Rect.Union(r, s.GetBounds());
                }

                // Calcul de la réduction
                float tss = (float)(r.Width / r.Height);
                // The ratio of the signature box is compared with the ratio of the field minus a
                // 2-unit margin to choose which side limits the scale.
                float ssr = (w - 2 * margin) / (h - 2 * margin);

                float dw, dx, dh, dy;
                // For a wider signature the width fills the space. For example, 300×100 ink in a
                // 104×44 field gives dw = 100 and dh ≈ 33.3; otherwise the height fills and the
                // drawing is centred horizontally.
                if (tss > ssr)
                {
                    dw = w - 2 * margin;
                    dx = x + margin;
                    dh = dw / tss;
                    dy = y - margin + (dh - h) / 2;
                }
                else
                {
                    dh = h - 2 * margin;
                    dy = y - margin;
                    dw = dh * tss;
                    dx = x + margin + (w - dw) / 2;
                }

                foreach (Stroke stroke in strokeCollection)
                {
                    StylusPointCollection sl = stroke.GetBezierStylusPoints();
                    if (sl.Count > 0)
                    {
                        // Maps ink to page: x is offset from dx in proportion to width, and the y
                        // difference is reversed because the PDF Y axis points up, so the ink top
                        // lands at dy.
                        this.cb.MoveTo((float)(dx + dw * (sl[0].X - r.X) / r.Width), (float)(dy + dh * (r.Y - sl[0].Y) / r.Height));
                        foreach (StylusPoint point in sl)
                        {
                            // Width follows the pen pressure of each point, scaled by 1.5.
                            this.cb.SetLineWidth(point.PressureFactor * 1.5f);
                            this.cb.LineTo((float)(dx + dw * (point.X - r.X) / r.Width), (float)(dy + dh * (r.Y - point.Y) / r.Height));
                        }
                        this.cb.Stroke();
                    }
                }
            }
        }

        /// <summary>
        /// Two centred lines in a 9-point font: type and then championnat in bold. They are
        /// measured first and then drawn so the block sits vertically centred.
        /// </summary>
        internal void title(string type, string championnat)
        {
            this.cb.SetColorFill(BaseColor.Black);
            Paragraph p1 = new Paragraph(12, type.ToUpper(), FontFactory.GetFont(FontFactory.HELVETICA, BaseFont.CP1250, 9, iTextSharp.text.Font.NORMAL, BaseColor.Black));
            p1.Alignment = PdfContentByte.ALIGN_CENTER;
            Paragraph p2 = new Paragraph(12, championnat.ToUpper(), FontFactory.GetFont(FontFactory.HELVETICA, BaseFont.CP1250, 9, iTextSharp.text.Font.BOLD, BaseColor.Black));
            p2.Alignment = PdfContentByte.ALIGN_CENTER;

            ColumnText ct = new ColumnText(cb);
            ct.SetSimpleColumn(x+2, y, x + w-4, y - h);
            ct.AddElement(p1);
            ct.AddElement(p2);
            ct.Go(true);

            // Height actually used by the simulated pass.
            float hb = y - ct.YLine;

            ct = new ColumnText(cb);
            // Starts the real pass half of the unused height below the top, plus 3. With h = 40
            // and a 24-unit block the column starts at y − 5.
            ct.SetSimpleColumn(x + 2, y - (h - hb) / 2 +3, x + w-4, y - h);
            ct.AddElement(p1);
            ct.AddElement(p2);
            ct.Go(false);
        }

        internal void entourer(BaseColor c)
        {
            this.cb.SetColorStroke(c);
            this.cb.SetLineWidth(1);
            // Ellipse inscribed in the whole box, unlike entourerForceRound.
            this.cb.Ellipse(x, y, x + w, y - h);
            this.cb.Stroke();
        }

        internal void doubleLigne(BaseColor c)
        {
            doubleLigne(c, h / 2);
        }

        internal void doubleLigne(BaseColor c, float Yoffset) { 
            this.cb.SetColorStroke(c);
            this.cb.SetLineWidth(1);

            this.cb.MoveTo(x, y -1.5f-Yoffset);
            this.cb.LineTo(x + w, y -1.5f-Yoffset);
            this.cb.Stroke();

            this.cb.MoveTo(x, y + 1.5f- Yoffset);
            this.cb.LineTo(x + w, y + 1.5f- Yoffset);
            this.cb.Stroke();
        }

        internal void diagonale(BaseColor c)
        {
            this.cb.SetColorStroke(c);
            this.cb.SetLineWidth(1);
            this.cb.MoveTo(x + w, y );
            this.cb.LineTo(x , y - h );
            this.cb.Stroke();
        }

        internal void point(BaseColor c)
        {
            this.cb.SetColorFill(c);
            // Filled disc at the centre with radius 0.3 × min(w, h).
            this.cb.Circle((float)(x + w / 2.0f), (float)(y - h / 2.0f), (float)((h > w ? w : h) * 0.3));
            this.cb.Fill();
        }

        /// <summary>
        /// Corner-to-corner cross, each end inset by margin.
        /// </summary>
        internal void croix(float margin, BaseColor c)
        {
            this.cb.SetColorStroke(c);
            this.cb.SetLineWidth(1);
            this.cb.MoveTo(x+margin, y-margin);
            this.cb.LineTo(x + w-margin, y - h+margin);
            this.cb.Stroke();
            this.cb.MoveTo(x + w-margin, y-margin);
            this.cb.LineTo(x+margin, y - h+margin) ;
            this.cb.Stroke();
        }

        /// <summary>
        /// Draws the court page stretched to the field and marks each listed position with an X.
        /// The count of drawn marks and the count of others are printed at the bottom right.
        /// </summary>
        internal void terrain(List<dataFDMEquipePoints> points)
        {
            float longueur = 850;
            float largeur = 460;

            if (!resources.ContainsKey("terrain"))
            {
                // Page 1 of the PDF application resource is imported once through writer and
                // cached under terrain.
                iTextSharp.text.pdf.PdfReader Cdreader = new iTextSharp.text.pdf.PdfReader(System.Windows.Application.GetContentStream(new Uri("files\\images\\terrain.pdf", UriKind.Relative)).Stream);
                resources["terrain"] = Image.GetInstance(this.writer.GetImportedPage(Cdreader, 1));
                Cdreader.Close();
            }

            Image img = (Image)resources["terrain"];
            // ScaleAbsolute stretches to w×h without keeping the aspect ratio.
            img.ScaleAbsolute(w, h);
            img.SetAbsolutePosition(x, y - h);

            this.cb.AddImage(img);

            int nbByX = 0, nbByY = 0;

            if (points != null)
            {
                this.cb.SetLineWidth(1.5f);
                this.cb.SetColorStroke(BaseColor.Black);
                foreach (dataFDMEquipePoints data in points)
                {
                    // posX is measured along 850 and posY along 460. In this branch py is the
                    // horizontal page coordinate and px the vertical one. posX = 850 maps to the
                    // top and 425 to the bottom.
                    if (data.sensAttaque == sensAttaque.Droit && data.posX >= 2*longueur/4)
                    {
                        float py = x + data.posY * w / largeur;
                        float px = y - h * 2 * (longueur - data.posX) / longueur;
                        this.cb.MoveTo(py + 3, px + 3);
                        this.cb.LineTo(py - 3, px - 3);
                        this.cb.Stroke(); 
                        this.cb.MoveTo(py + 3, px - 3);
                        this.cb.LineTo(py - 3, px + 3);
                        this.cb.Stroke();
                        nbByX++;
                    }
                    else if (data.sensAttaque == sensAttaque.Gauche && data.posX <= longueur / 2)
                    {
                        // The Gauche half, posX 0 to 425, is mirrored horizontally and mapped top
                        // to bottom, so both halves fill the same image.
                        float py = x + w - data.posY * w / largeur;
                        float px = y - h * 2 * data.posX / longueur;
                        this.cb.MoveTo(py + 3, px + 3);
                        this.cb.LineTo(py - 3, px - 3);
                        this.cb.Stroke();
                        this.cb.MoveTo(py + 3, px - 3);
                        this.cb.LineTo(py - 3, px + 3);
                        this.cb.Stroke();
                        nbByX++;
                    }
                    else
                    {
                        // Positions outside the half matching their direction are counted but not
                        // drawn.
                        nbByY++;
                    }
                }
            }
            this.cb.SetFontAndSize(font, 7);
            this.cb.BeginText();
            this.cb.ShowTextAligned(PdfContentByte.ALIGN_RIGHT, nbByX.ToString() + "+" + nbByY.ToString() + "HMT", x + w - 3, y - h + 3, 0);
            this.cb.EndText();
        }

        /** Pour les feuilles de matches, démarre une ligne en dessous du symbôle et l'incline vers le centre si on peut faire une ligne continue en dessous du cadre des scores*/
        internal void lineToFinScores(BaseColor c)
        {
            lineToFinScores(c, 5);
        }

        /// <summary>
        /// The target is the right end of the top edge of the marker whose horizontal span contains
        /// the field's centre; when several match, the last in dictionary order wins.
        /// </summary>
        internal void lineToFinScores(BaseColor c, float Vmargin)
        {
            float x2 = -1;
            float y2 = -1;

            foreach (PDFEngineRepere r in this.reperes.Values)
            {
                if (r.x < this.x + this.w / 2 && r.x + r.w > this.x + this.w / 2)
                {
                    x2 = r.x + r.w;
                    y2 = r.y;
                }
            }

            // The -1 sentinels mean no marker matched. The line is drawn only when its start,
            // Vmargin below the field, lies above the target.
            if (x2 >= 0 && y2 >= 0 && y-h-Vmargin > y2)
            {
                this.cb.SetColorStroke(c);
                this.cb.SetLineWidth(1);
                this.cb.MoveTo(x, y - h-Vmargin);
                this.cb.LineTo(x2, y2);
                this.cb.Stroke();
            }
        }
    }
}
