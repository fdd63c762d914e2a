/*
 * Builds a PDF listing a match's event history: each event becomes a five-column table row (id,
 * period label, clock, team letter, description), and the table goes into a ColumnText held by a
 * shared context object. A page template engine, built once by init into static dictionaries, is
 * then run page after page. Its "rencontre.content" field handler draws the column and records
 * whether rows remain, so generation keeps adding template pages until the table is fully laid
 * out. Header fields read the match, officials and team scores from the same context.
 */
using Basket2.Import.Model;
using Basket2.Modules.Utils;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Basket2.Biblio.PDF
{
    static class PDFHisto
    {

        //
        // lazy initialization
        static Dictionary<string, PDFEngine<PDFHistoContext>> pages;
        /// <summary>
        /// Maps template field paths to handlers that fill a field from the context; every handler
        /// returns true. init fills it together with onTag and pages, and genere re-runs init if
        /// any of the three is still null.
        /// </summary>
        static Dictionary<string, Func<string, PDFEngineField, PDFHistoContext, bool>> onField;
        /// <summary>
        /// Maps template tag names to actions; only "rencontre" is registered, and it is the only
        /// place that sets the context's rencontre, which most field handlers read.
        /// </summary>
        static Dictionary<string, Action<string, int, PDFHistoContext>> onTag;


        // method which returns a file name for the pdf created from data
        public static string genere(dataFDM data)
        {
            // GetTempFileName creates an empty file, which File.Create below truncates and reuses;
            // the path is not deleted here, so the caller owns the file.
            string PDFFilename = Path.GetTempFileName();

            using (FileStream fileStream = File.Create(PDFFilename))
            {
                // The using block closes the file stream, because the writer is told not to close
                // it.
                PDFHisto.genere(data, fileStream, null);
            }
            return PDFFilename;
        }

        // method which generates pdf to the given stream from a given data object
        public static void genere(dataFDM data, System.IO.Stream stream, Modules.PDF.Generator.PDFLogger logger)
        {
            if (pages == null || onField == null || onTag == null)
            {
                init();
            }
            // Zero margins, so all positioning comes from the template and from the column drawn
            // by the content handler.
            Document document = new Document(PageSize.A4, 0, 0, 0, 0);                                  // document is A4
            // CloseStream = false leaves the caller's stream open after document.Close.
            PdfWriter writer = PdfWriter.GetInstance(document, stream); writer.CloseStream = false;     // create pdf document for output file

            document.Open();
            PdfContentByte canvas = writer.DirectContent;
            // One font cache for the whole document, passed to every page render.
            Dictionary<string, object> fontMap = new Dictionary<string, object>();

            PDFHistoContext ctx = new PDFHistoContext { data = data };

            // Relative widths summing to 1.0 across the full page width: id, period, clock, team,
            // description, with 75% for the description.
            PdfPTable table = new PdfPTable(new float[] { 0.05F, 0.1F, 0.07F, 0.03F, 0.75F });
            table.WidthPercentage = 100;
            // Cp1252 covers the French accented labels, such as "Après match".
            BaseFont girl = BaseFont.CreateFont("Helvetica", "Cp1252", true);
            Font baseFont = new Font(girl, 7.0F);

            // Enumerated directly, so historique.Items must not be null; an empty history gives an
            // empty table.
            foreach (baseEvent hist in data.historique.Items)
            {
                // Parsed for every event before the period test, so tempsJeu must be a valid
                // xs:duration even for pre- and post-match events, or XmlConvert throws.
                TimeSpan t = XmlConvert.ToTimeSpan(hist.tempsJeu);

                PdfPCell cell = new PdfPCell(new Phrase(hist.id.ToString(), baseFont ));
                cell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(cell);
                // 0 or below means before the match, and 0xFFFF or above means after it; anything
                // past the regulation periods is overtime. With 2 periods per half, periode 3
                // gives "Période 3" and periode 5 gives "Prolongations".
                cell = new PdfPCell(
                    new Phrase(
                       (hist.periode <= 0) ? "Avant match" :
                       (hist.periode >= 0xFFFF) ? "Après match" : 
                       (hist.periode > data.rencontre.periodesPremiereMT + data.rencontre.periodesSecondeMT ? "Prolongations" : "Période "+hist.periode), baseFont
                       ));
                cell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(cell);
                // In-play events show the game clock as total minutes and two-digit seconds, so
                // PT12M5S gives "12:05". Other events show the wall-clock time, so 20:05 gives
                // "20h05".
                cell = new PdfPCell(
                    new Phrase(
                       (hist.periode > 0 && hist.periode < 0xFFFF) ? 
                       string.Format("{0}:{1:D2}", (Int32)Math.Floor(t.TotalMinutes), t.Seconds) : 
                       string.Format("{0:D2}h{1:D2}", hist.heure.Hour, hist.heure.Minute), baseFont 
                       ));
                cell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(cell);
                // The team cell is blank when no team is specified.
                cell = new PdfPCell(
                    new Phrase(
                       (hist.equipeSpecified && hist.equipe == EquipeAB.A) ? "A" : 
                       (hist.equipeSpecified && hist.equipe == EquipeAB.B) ? "B" : "", baseFont
                       ));
                cell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(cell);
                cell = new PdfPCell(
                    new Phrase(
                        hist.description, baseFont
                    ));
                table.AddCell(cell);
            }

            // The table is not added to the document; the content field handler draws it page by
            // page through this column.
            ctx.col = new ColumnText(canvas);
            ctx.col.AddElement(table);

            // The template runs at least once, so even an empty history gets one pass. Each pass
            // lets the content handler update hasMore.
            do
            {
                pages["page"].addToPdf(ctx, canvas, document, writer, fontMap, logger);      // write pdf using all object created
            } while (ctx.hasMore);

            document.Close();

        }

        /// <summary>
        /// The title handler sums each team's points per period, so 20+25 against 18+20 shows 45 -
        /// 38, and it needs at least two teams. The content handler is the only one that writes
        /// hasMore.
        /// </summary>
        private static void init()
        {
            // fields definition
            onField = new Dictionary<string, Func<string, PDFEngineField, PDFHistoContext, bool>>{
                {"rencontre.logo", (path, f, c) => { f.putImage("logo", c.rencontre.image); return true; } },
                {"rencontre.id", (path, f, c) => { f.putText( c.rencontre.id.ToString()); return true; } },
                {"rencontre.lieu", (path, f, c) => { f.putText( c.rencontre.lieu ); return true; } },
                {"rencontre.heure", (path, f, c) => { f.putText( c.rencontre.dateHeure.ToString("HH:mm") ); return true; } },
                {"rencontre.date", (path, f, c) => { f.putText( c.rencontre.dateHeure.ToString("dd/MM/yy")); return true; } },
                {"rencontre.arbitres", (path, f, c) => { List<string> arbitres = new List<string>();
                    // Each official present adds the surname and StringsUtils.firstLetter of the
                    // first name; missing officials are skipped, and with none the field is empty.
                    if (c.data.officiels.arbitre != null ) arbitres.Add(c.data.officiels.arbitre.nom+" "+StringsUtils.firstLetter(c.data.officiels.arbitre.prenom, "."));
                    if (c.data.officiels.aideArbitre1 != null ) arbitres.Add(c.data.officiels.aideArbitre1.nom+" "+StringsUtils.firstLetter(c.data.officiels.aideArbitre1.prenom, "."));
                    if (c.data.officiels.aideArbitre2 != null ) arbitres.Add(c.data.officiels.aideArbitre2.nom+" "+StringsUtils.firstLetter(c.data.officiels.aideArbitre2.prenom, "."));
                    f.putText( String.Join(", ", arbitres.ToArray()) ); return true; } },
                {"rencontre.content", (path, f, c) => { c.hasMore = f.drawColumn(c.col); return true; } },
                {"rencontre.title", (path, f, c) => { f.putText( c.data.equipes[0].nom+" "+c.data.equipes[0].pointsParPeriode.Sum()+" - "+c.data.equipes[1].pointsParPeriode.Sum()+" "+c.data.equipes[1].nom); return true; } },
            };

            onTag = new Dictionary<string, Action<string, int, PDFHistoContext>>{
                {"rencontre", (path, number, c) => {c.rencontre = c.data.rencontre;} }
            };


            // The template path is relative, so it resolves against the current working directory.
            pages = new Dictionary<string, PDFEngine<PDFHisto.PDFHistoContext>> {
            {"page", new PDFEngine<PDFHistoContext> ( @"files\pdf\historique_v2.xml", onField, onTag) }
            };
        }

        //
        // Context of PDF creation engine
        private class PDFHistoContext  {

            //
            // memory for fill in
            public dataFDM data;
            /// <summary>
            /// Null until the rencontre tag handler runs; the logo, id, place, time and date
            /// handlers dereference it.
            /// </summary>
            public dataFDMRencontre rencontre;

            //
            // content column spread over the pages
            public bool hasMore;
            /// <summary>
            /// Holds the history table across pages; hasMore is the last drawColumn result and ends
            /// the loop in genere when false.
            /// </summary>
            public ColumnText col;
        }

    }
}
