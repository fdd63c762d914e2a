/*
 * Builds a PDF of a match's remarks: each remark becomes a two-column row with the team letter and
 * the motif, and the table goes into a ColumnText shared through a context object. The template
 * engine, created once by init into static dictionaries, renders page after page. Meanwhile the
 * "rencontre.content" handler draws the column and reports whether rows remain. Header fields come
 * from the match, the officials and the summed team scores in the same context.
 */
using Basket2.Import.Model;
using Basket2.Modules.Utils;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Basket2.Biblio.PDF
{
    static class PDFRemarques
    {

        //
        // lazy initialization
        static Dictionary<string, PDFEngine<PDFRemarquesContext>> pages;
        /// <summary>
        /// Field path handlers, each returning true; init fills this table with onTag and pages,
        /// and genere re-runs init if any of them is null.
        /// </summary>
        static Dictionary<string, Func<string, PDFEngineField, PDFRemarquesContext, bool>> onField;
        static Dictionary<string, Action<string, int, PDFRemarquesContext>> onTag;


        // method which returns a file name for the pdf created from data
        public static string genere(dataFDM data)
        {
            // The temporary file is reused by File.Create and left on disk for the caller to
            // delete.
            string PDFFilename = Path.GetTempFileName();

            using (FileStream fileStream = File.Create(PDFFilename))
            {
                // The using block closes the stream, which the writer leaves open.
                PDFRemarques.genere(data, fileStream, null);
            }
            return PDFFilename;
        }

        // method which generates pdf to the given stream from a given data object
        public static void genere(dataFDM data, System.IO.Stream stream, Modules.PDF.Generator.PDFLogger logger)
        {
            // The handler tables and page engine are built on the first call and reused
            // afterwards.
            if (pages == null || onField == null || onTag == null)
            {
                init();
            }
            Document document = new Document(PageSize.A4, 0, 0, 0, 0);                                  // document is A4
            // CloseStream = false keeps the caller's stream usable after document.Close.
            PdfWriter writer = PdfWriter.GetInstance(document, stream); writer.CloseStream = false;     // create pdf document for output file

            document.Open();
            PdfContentByte canvas = writer.DirectContent;
            Dictionary<string, object> fontMap = new Dictionary<string, object>();

            PDFRemarquesContext ctx = new PDFRemarquesContext { data = data };

            // Relative widths: 5% for the team letter and 95% for the remark text.
            PdfPTable table = new PdfPTable(new float[] { 0.05F, 0.95F });
            table.WidthPercentage = 100;
            BaseFont girl = BaseFont.CreateFont("Helvetica", "Cp1252", true);
            Font baseFont = new Font(girl, 7.0F);

            // data.remarques must not be null; an empty list still runs the template once, with an
            // empty table.
            foreach (dataFDMRemarque remar in data.remarques)
            {
                // "A" or "B" only when a team is specified, otherwise blank.
                PdfPCell cell = new PdfPCell(
                    new Phrase(
                       (remar.equipeSpecified && remar.equipe == EquipeAB.A) ? "A" :
                       (remar.equipeSpecified && remar.equipe == EquipeAB.B) ? "B" : "", baseFont
                       ));
                cell.HorizontalAlignment = Element.ALIGN_CENTER;
                table.AddCell(cell);
                cell = new PdfPCell(
                    new Phrase(
                        remar.motif, baseFont
                    ));
                table.AddCell(cell);
            }

            // The content handler draws this column and stores whether text is left over.
            ctx.col = new ColumnText(canvas);
            ctx.col.AddElement(table);

            // Repeats the template until the content handler sets hasMore to false.
            do
            {
                pages["page"].addToPdf(ctx, canvas, document, writer, fontMap, logger);      // write pdf using all object created
            } while (ctx.hasMore);

            document.Close();

        }

        /// <summary>
        /// Same handlers as the history report, but this one loads the remarks template; the title
        /// needs at least two teams in data.equipes.
        /// </summary>
        private static void init()
        {
            // fields definition
            onField = new Dictionary<string, Func<string, PDFEngineField, PDFRemarquesContext, bool>>{
                {"rencontre.logo", (path, f, c) => { f.putImage("logo", c.rencontre.image); return true; } },
                {"rencontre.id", (path, f, c) => { f.putText( c.rencontre.id.ToString()); return true; } },
                {"rencontre.lieu", (path, f, c) => { f.putText( c.rencontre.lieu ); return true; } },
                {"rencontre.heure", (path, f, c) => { f.putText( c.rencontre.dateHeure.ToString("HH:mm") ); return true; } },
                {"rencontre.date", (path, f, c) => { f.putText( c.rencontre.dateHeure.ToString("dd/MM/yy")); return true; } },
                {"rencontre.arbitres", (path, f, c) => { List<string> arbitres = new List<string>();
                    // Absent officials are skipped, and the present ones are joined with ", ".
                    if (c.data.officiels.arbitre != null ) arbitres.Add(c.data.officiels.arbitre.nom+" "+StringsUtils.firstLetter(c.data.officiels.arbitre.prenom, "."));
                    if (c.data.officiels.aideArbitre1 != null ) arbitres.Add(c.data.officiels.aideArbitre1.nom+" "+StringsUtils.firstLetter(c.data.officiels.aideArbitre1.prenom, "."));
                    if (c.data.officiels.aideArbitre2 != null ) arbitres.Add(c.data.officiels.aideArbitre2.nom+" "+StringsUtils.firstLetter(c.data.officiels.aideArbitre2.prenom, "."));
                    f.putText( String.Join(", ", arbitres.ToArray()) ); return true; } },
                {"rencontre.content", (path, f, c) => { c.hasMore = f.drawColumn(c.col); return true; } },
                {"rencontre.title", (path, f, c) => { f.putText( c.data.equipes[0].nom+" "+c.data.equipes[0].pointsParPeriode.Sum()+" - "+c.data.equipes[1].pointsParPeriode.Sum()+" "+c.data.equipes[1].nom); return true; } },
            };

            onTag = new Dictionary<string, Action<string, int, PDFRemarquesContext>>{
                {"rencontre", (path, number, c) => {c.rencontre = c.data.rencontre;} }
            };


            // A relative path, resolved against the current working directory.
            pages = new Dictionary<string, PDFEngine<PDFRemarques.PDFRemarquesContext>> {
            {"page", new PDFEngine<PDFRemarquesContext> ( @"files\pdf\remarques.xml", onField, onTag) }
            };
        }

        //
        // Context of PDF creation engine
        private class PDFRemarquesContext  {

            //
            // memory for fill in
            public dataFDM data;
            /// <summary>
            /// Set only by the rencontre tag handler and read by most field handlers.
            /// </summary>
            public dataFDMRencontre rencontre;

            //
            // content column spread over the pages
            public bool hasMore;
            /// <summary>
            /// The remarks table spread over pages, with hasMore driving the loop in genere.
            /// </summary>
            public ColumnText col;
        }

    }
}
