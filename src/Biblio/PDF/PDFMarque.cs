/*
 * Renders a basketball match scoresheet from a dataFDM record into an A4 PDF. It does this by
 * filling XML page templates through PDFEngine and two callback tables. genere picks a front-page
 * template from the larger roster, the number of assistant referees and the period count. It adds
 * lighter front pages while scored points overflow one page, then one back page for each incident,
 * reserve or reclamation, or for each group of four fouls, whichever count is largest. Tag
 * callbacks store the current match, team, player, coach, official or back-page item in a shared
 * PDFMarqueContext. Field callbacks then read that context to draw text, signatures, crosses and
 * lines. All four lookup tables are static and are built lazily on the first genere call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.IO;
using Basket2.Modules.Utils;
using Basket2.Import.Model;
using Basket2.Model;
using Basket2.Model.Licencies;
using Basket2.Modules.PDF.Generator;

namespace Basket2.Biblio.PDF {
    /// <summary>
    /// Holds no per-document state of its own; everything that changes during rendering lives in
    /// the PDFMarqueContext created by each genere call.
    /// </summary>
    static class PDFMarque {

        /// <summary>
        /// Mutable cursor shared by every callback during one genere call. Tag handlers overwrite
        /// its current-item fields as the engine moves through the template, and field handlers
        /// read whichever values the last matching tag stored.
        /// </summary>
        public class PDFMarqueContext {
            public dataFDM data;
            public dataFDMRencontre rencontre;
            public dataFDMEquipe equipe;
            public dataFDMEntraineur entraineur;
            public dataFDMEquipeJoueur joueur;
            public dataFDMOfficiel officiel;
            /// <summary>
            /// Foul grid of the current team, rebuilt by each "rencontre.equipe" tag with nbJoueurs
            /// as argument. It is indexed [row][column]: player rows use joueurIndex, and the foul
            /// handlers address the coach at row 14 and the assistant coach at row 15.
            /// </summary>
            public dataFDMFaute[][] matrixFautesEquipe;
            /// <summary>
            /// Either 10 or 12, taken from the larger of the two rosters; it picks the grid size
            /// passed to fauteMatrix.
            /// </summary>
            public int nbJoueurs;
            /// <summary>
            /// Zero-based row of the current player slot. It is set even when the slot has no
            /// player, so empty rows still get their foul cells handled.
            /// </summary>
            public int joueurIndex;
            public bool entraineurIsAdj;
            /// <summary>
            /// On front pages this counts overflow pages of scored points. On back pages it is
            /// reset to the back-page index and picks the reserve, reclamation or incident with
            /// that index and the group of four fouls starting at page*4.
            /// </summary>
            public int page;
            public dataFDMReserve reserve;
            public dataFDM.dataFDMFauteInformations faute;
            public dataFDMReclamation reclamation;
            public dataFDMIncident incident;
            public bool isVerso;
            /// <summary>
            /// Index (0 or 1) of the current team in data.equipes. The score handlers use it so
            /// that only team 0's score column and only team 1's detail column draw the line to the
            /// final scores.
            /// </summary>
            public int equipeNb;
            /// <summary>
            /// Number of score cells on one front page, read from the chosen template's "points"
            /// property; together with page it offsets the index into matrixPoints.
            /// </summary>
            public int pointsParPage;
            /// <summary>
            /// Falls back to Periode.NUMERO_MAX when no current period is recorded. Throughout the
            /// handlers, periodeActuelle &gt;= NUMERO_MAX is the condition under which blank cells
            /// are lined, barred or crossed out.
            /// </summary>
            public int periodeActuelle { get { return rencontre.periodeActuelleSpecified ? (int)rencontre.periodeActuelle : Periode.NUMERO_MAX; } }
        }

        /// <summary>
        /// Fixed French section labels keyed by the field's nb1, read only by the "rencontre.text"
        /// handler; an nb1 missing here makes that handler return false.
        /// </summary>
        private static Dictionary<int, string> textes;
		/// <summary>
		/// Template key to engine. Each engine is built once in init and reused by every later
		/// genere call.
		/// </summary>
		private static Dictionary<string, PDFEngine<PDFMarqueContext>> pages;
        /// <summary>
        /// Field path to drawing callback. Each callback gets the path, the template field (name,
        /// nb1, nb2, height h and drawing methods) and the shared context, and returns a bool to
        /// the engine.
        /// </summary>
        private static Dictionary<string, Func<string, PDFEngineField, PDFMarqueContext, bool>> onField;
        /// <summary>
        /// Tag path to callback that positions the context on a new item; the int argument is the
        /// tag's number, for example a team index or a 1-based player slot.
        /// </summary>
        private static Dictionary<string, Action<string, int, PDFMarqueContext>> onTag;

        /// <summary>
        /// Writes the PDF to a new temporary file and returns its path; the caller owns that file
        /// and must delete it.
        /// </summary>
        public static string genere(dataFDM data) {
            var tempFile = Path.GetTempFileName();
            // The using block disposes the file stream; the other overload sets CloseStream to
            // false, so this disposal is what closes the file.
            using (var fs = File.Create (tempFile))
            {
                genere(data, fs, null);
            }
            return tempFile;
        }

        /// <summary>
        /// Main entry: renders the whole document into a caller-supplied stream and leaves the
        /// stream open.
        /// </summary>
        public static void genere(dataFDM data, System.IO.Stream stream, PDFLogger logger)
        {
            // Builds the tables on first use; init assigns all four, so later calls skip it.
            if (textes == null || pages == null || onField == null || onTag == null)
            {
                init();
            }

            // Zero margins on every side, so the template coordinates address the whole A4 sheet.
            Document document = new Document(PageSize.A4, 0, 0, 0, 0);
            PdfWriter writer = PdfWriter.GetInstance(document, stream);
            // Keeps the caller's stream open after document.Close(), so it can still be read or
            // rewound afterwards.
            writer.CloseStream=false;
            document.Open();

            PdfContentByte cb = writer.DirectContent;
            // One presets dictionary is passed to every addToPdf call, so anything the engine
            // stores in it carries over from page to page in this document.
            Dictionary<string, object> presets = new Dictionary<string, object>();

            // Assumes data.equipes holds at least two teams; an array with fewer entries throws
            // here.
            int nbJoueursMax = Math.Max(data.equipes[0].joueurs.Count(),data.equipes[1].joueurs.Count());
            // 3 when a second assistant referee is recorded, otherwise 2; this chooses between the
            // two-referee and three-referee template families.
            int nbAdjo = data.officiels.aideArbitre2 != null ? 3 : 2;

            // The row count rounds up to a template size. For example, rosters of 8 and 11 give a
            // maximum of 11, so 12 rows; rosters of 9 and 10 give 10 rows. Rendering always starts
            // on the front side at page 0.
            PDFMarqueContext c = new PDFMarqueContext {data=data, nbJoueurs=nbJoueursMax<=10 ? 10 : 12, page=0, isVerso=false};
            // At least one back page is produced. Example: 2 incidents, 9 fouls (ceil(9/4) = 3
            // groups), 1 reserve and 0 reclamations give max(2, 3, 1, 0) = 3 back pages.
            int nbVersos = Math.Max(1, Math.Max(data.incidents.Count(), Math.Max((int)Math.Ceiling(data.fautes.faute.Count()/4.0), Math.Max(data.reserves.Count(), data.reclamations.Count()))));

            // Two-referee family: three front-page layouts depending on roster size and period
            // count, followed by the two-referee back page.
            if (nbAdjo <= 2)
            {
                if (nbJoueursMax > 10)
                {
                    // The first front page shows score cells 0 to pointsParPage-1 of matrixPoints.
                    c.pointsParPage = pages["recto_12j_2a"].properties["points"];
                    pages["recto_12j_2a"].addToPdf(c, cb, document, writer, presets, logger);
                    // Adds overflow pages until both teams' points are covered. Example: with 160
                    // cells per page and 200 entries, 1*160 < 200 adds page 1 (cells 160 to 319),
                    // then 2*160 = 320 is not below 200 and the loop stops.
                    while ((c.page + 1) * c.pointsParPage < Math.Max(c.data.equipes[0].matrixPoints.Count, c.data.equipes[1].matrixPoints.Count))
                    {
                        c.page++;
                        pages["recto_12j_2a_light"].addToPdf(c, cb, document, writer, presets, logger);
                    }
                }
                else if (data.rencontre.periodesPremiereMT+data.rencontre.periodesSecondeMT==2)
                {
                    c.pointsParPage = pages["recto_10j_2a_2periodes"].properties["points"];
                    pages["recto_10j_2a_2periodes"].addToPdf(c, cb, document, writer, presets, logger);
                    while ((c.page + 1) * c.pointsParPage < Math.Max(c.data.equipes[0].matrixPoints.Count, c.data.equipes[1].matrixPoints.Count))
                    {
                        c.page++;
                        pages["recto_10j_2a_2periodes_light"].addToPdf(c, cb, document, writer, presets, logger);
                    }
                }
                else
                {
                    c.pointsParPage = pages["recto_12j_2a"].properties["points"];
                    // Default layout for ten rows and more than two periods in total, with its own
                    // light overflow template.
                    pages["recto_10j_2a"].addToPdf(c, cb, document, writer, presets, logger);
                    while ((c.page + 1) * c.pointsParPage < Math.Max(c.data.equipes[0].matrixPoints.Count, c.data.equipes[1].matrixPoints.Count))
                    {
                        c.page++;
                        pages["recto_10j_2a_light"].addToPdf(c, cb, document, writer, presets, logger);
                    }
                }

                // Back pages reuse c.page as their index into the lists of reserves, reclamations,
                // incidents and fouls. isVerso stays true from here on, which the officials
                // handler checks before lining empty official slots.
                for (int i = 0; i < nbVersos; i++)
                {
                    c.page = i;
                    c.isVerso = true;
                    pages["verso_2a"].addToPdf(c, cb, document, writer, presets, logger);
                }
            }
            else
            {
                // Three-referee family: a single 12-row layout is used whatever the roster size,
                // while c.nbJoueurs still sizes the foul grid at 10 or 12.
                c.pointsParPage = pages["recto_12j_3a"].properties["points"];
                pages["recto_12j_3a"].addToPdf(c, cb, document, writer, presets, logger);
                while ((c.page + 1) * c.pointsParPage < Math.Max(c.data.equipes[0].matrixPoints.Count, c.data.equipes[1].matrixPoints.Count))
                {
                    c.page++;
                    pages["recto_12j_3a_light"].addToPdf(c, cb, document, writer, presets, logger);
                }

                for (int i = 0; i < nbVersos; i++)
                {
                    c.page = i;
                    c.isVerso = true;
                    pages["verso_3a"].addToPdf(c, cb, document, writer, presets, logger);
                }
            }

            // Finishes and flushes the PDF; because CloseStream is false, the output stream is
            // still open after this call.
            document.Close();
        }

        /// <summary>
        /// Decides whether to draw a border between foul cell (col,line) and a neighbouring cell,
        /// marking where first-half fouls end. It returns false while the first half is still
        /// running or when this foul came after the first half. Otherwise it returns true when the
        /// neighbour lies outside the grid or holds a later-period foul, and false when the
        /// neighbour is empty. Example: periodesPremiereMT = 2, foul in period 2, neighbour in
        /// period 3, so true. The caller must ensure fauteMatrix[line][col] is not null.
        /// </summary>
        public static bool computeLineBetween(int col, int line, int col2, int line2, dataFDMFaute[][] fauteMatrix, PDFMarqueContext c) {

            // With no recorded end period and the current period still within the first half, no
            // separation is drawn yet.
            if (!c.rencontre.periodeFinSpecified && c.rencontre.periodeActuelle <= c.rencontre.periodesPremiereMT) {
                return false;
            }

            // Only fouls from the first half get a border; a foul after it never does.
            if (fauteMatrix[line][col].periode > c.rencontre.periodesPremiereMT) {
                return false;
            }

            // A neighbour outside the grid (line2 or col2 negative or past the end) falls through
            // to true, so the grid edge closes the first-half block.
            if (fauteMatrix.Length > line2 && line2>=0 && fauteMatrix[line2].Length > col2 && col2>=0) {
                dataFDMFaute other = fauteMatrix[line2][col2];
                // An empty neighbour gets no border; the line only appears once a later foul is
                // actually recorded there.
                if (other == null) { return false; }
                return other.periode > c.rencontre.periodesPremiereMT;
            }

            return true;
        }

        /// <summary>
        /// Fills one foul cell from the grid: foul type, repair letter, period colour and whether
        /// the column is one of the first five. Period 0 is drawn in period 1's colour through
        /// Math.Max. Borders go on the top, right and bottom sides (the left is always false), each
        /// decided by computeLineBetween against that neighbour. An empty cell among the first five
        /// columns is lined once periodeActuelle &gt;= NUMERO_MAX. The row fauteMatrix[line] must
        /// exist; only the column is range-checked.
        /// </summary>
        private static void utilsSetFaute(PDFEngineField f, int col, int line, PDFMarqueContext c, dataFDMFaute[][] fauteMatrix) {
            if (fauteMatrix[line].Length > col && fauteMatrix[line][col] != null) {
                f.faute(fauteMatrix[line][col].type.ToString(), dataFDMFaute.reparationToLetter(fauteMatrix[line][col].reparation), c.rencontre.getPeriodeColor(Math.Max(1, (int)fauteMatrix[line][col].periode)), col < 5);
                f.lineAround(computeLineBetween(col, line, col, line-1, fauteMatrix, c), computeLineBetween(col, line, col+1, line, fauteMatrix, c), computeLineBetween(col, line, col, line+1, fauteMatrix, c), false, BaseColor.Black);
            }
            else if (col<5 && c.periodeActuelle >= Periode.NUMERO_MAX) {
                f.ligne(BaseColor.Black);
            }
        }

        /// <summary>
        /// Builds the four static tables. pages comes last because each PDFEngine constructor
        /// receives onField and onTag, which must already be assigned at that point.
        /// </summary>
        private static void init()
        {
            textes = new Dictionary<int, string>
            {
                {1, "Fautes techniques et disqualifiantes" },
                {2, "Incidents" },
                {3, "Officiels, délégués de club et délégués aux officiels" },
                {4, "Réclamations" },
                {5, "Réserves" },
            };

            // Field callbacks. Most return true. The ones returning false are the player and coach
            // group fields when a person is present, the block-group fields when an item exists
            // and the field is not "block", unknown official field names, foul licence or name
            // fields with no person, and "rencontre.text" with an unknown nb1.
            onField = new Dictionary<string, Func<string, PDFEngineField, PDFMarqueContext, bool>>
            {
                {"rencontre.logo", (path, f, c) =>
                {
                    f.putImage("logo", c.rencontre.image);
                    return true;
                }},
                {"rencontre.logoSollezo", (path, f, c) =>
                {
                    // Loads the right-aligned logo from a relative path, so the image must be
                    // found relative to the process working directory.
                    f.putImageOnRight("logoJALSAVIA", "files\\images\\jalsavia.png");
                    return true;
                }},
                {"rencontre.lieu", (path, f, c) =>
                {
                    f.putText(c.rencontre.lieu);
                    return true;
                }},
                {"rencontre.heure", (path, f, c) =>
                {
                    f.putText(c.rencontre.dateHeure.ToString("HH:mm"));
                    return true;
                }},
                {"rencontre.date", (path, f, c) =>
                {
                    f.putText(c.rencontre.dateHeure.ToString("dd/MM/yy"));
                    return true;
                }},
                {"rencontre.heureFin", (path, f, c) =>
                {
                    // The end time is left blank unless heureFinSpecified is set.
                    if (c.rencontre.heureFinSpecified) { f.putText(c.rencontre.heureFin.ToString("HH:mm")); }
                    return true;
                }},
                {"rencontre.numero", (path, f, c) =>
                {
                    // Pads the match id to at least four digits, for example "12" becomes "0012";
                    // longer ids are printed unchanged.
                    f.putText(c.rencontre.id.PadLeft(4,'0'));
                    return true;
                }},
                {"rencontre.poule", (path, f, c) =>
                {
                    // A blank pool is printed as "-" only once periodeActuelle >= NUMERO_MAX;
                    // before that the blank value itself is passed on.
                    f.putText(StringsUtils.IsBlank(c.rencontre.poule) && c.periodeActuelle >= Periode.NUMERO_MAX ? "-" : c.rencontre.poule);
                    return true;
                }},
                {"rencontre.title", (path, f, c) =>
                {
                    // For cup categories the championship part of the title is an empty string.
                    f.title(c.rencontre.categorie.Value, c.rencontre.categorie.coupe ? "" : c.rencontre.championnat.Value); return true;
                }},
                {"rencontre.coordonneesBig", (path, f, c) =>
                {
                    // Same coordinates block as "rencontre.coordonnees" below, with the second
                    // argument true instead of false.
                    f.coordonnees(c.rencontre.coordonnees, true);
                    return true;
                }},
                {"rencontre.coordonnees", (path, f, c) =>
                {
                    f.coordonnees(c.rencontre.coordonnees, false);
                    return true;
                }},
                {"rencontre.equipe.nom", (path, f, c) =>
                {
                    f.putText(c.equipe.nom);
                    return true;
                }},
                {"rencontre.equipe.joueur", (path, f, c) =>
                {
                    if (c.joueur == null) {
                        if (c.periodeActuelle >= Periode.NUMERO_MAX && !f.name.StartsWith("marge")) {
                            if (f.name != "faute" || f.nb1 <= 5) {
                                f.ligne();
                            }
                        }
                        return true;
                    }
                    else if (c.periodeActuelle >= Periode.NUMERO_MAX && !c.joueur.periodeEnJeuSpecified && !c.joueur.isDepart && !f.name.StartsWith("marge")) {
                        if (f.name != "faute" || f.nb1 <= 5) {
                            f.ligne();
                        }
                    }
                    return false;
                }},
                {"rencontre.equipe.score", (path, f, c) =>
                {
                    // Despite its name, page here is the index of the score cell in matrixPoints.
                    // Example: page 1, 160 cells per page, nb1 = 5 gives index 164.
                    int page = c.page*c.pointsParPage+f.nb1-1;
                    if (page < c.equipe.matrixPoints.Count && c.equipe.matrixPoints[page] != null) {
                        // Entries with period 0 show no jersey number here; the detail handler
                        // draws a diagonal for them instead.
                        if (c.equipe.matrixPoints[page].periode > 0) {
                            f.putText(c.equipe.matrixPoints[page].maillot.ToString(), c.rencontre.getPeriodeColor((int)c.equipe.matrixPoints[page].periode), true);
                            // Entries with nb == 3 get a round circle in their period colour.
                            if (c.equipe.matrixPoints[page].nb == 3) {
                                f.entourerForceRound(c.rencontre.getPeriodeColor((int)c.equipe.matrixPoints[page].periode));
                            }
                        }
                        // Last entry with periodeActuelle >= NUMERO_MAX: a double line below the
                        // cell in the end period's colour. Team 0 draws the connecting line to the
                        // final scores here, and the detail handler draws it for team 1, so each
                        // side is drawn once.
                        if (c.equipe.matrixPoints.Count == page +1 && c.periodeActuelle >= Periode.NUMERO_MAX) {
                                f.doubleLigne(c.rencontre.getPeriodeColor((int)c.rencontre.periodeFin), f.h + 1.5f);
                                if (c.equipeNb == 0) {
                                    f.lineToFinScores(c.rencontre.getPeriodeColor((int)c.rencontre.periodeFin));
                                }
                        }
                        else if (c.equipe.matrixPoints.Count == page+1 && c.rencontre.hasCloture((int)c.equipe.matrixPoints[page].periode, c.periodeActuelle)) {
                            f.lineAround(false, false, true, false, c.rencontre.getPeriodeColor(c.periodeActuelle-1));
                        }
                        else if (c.rencontre.hasCloture((int)c.equipe.matrixPoints[page].periode, c.equipe.matrixPoints[page].periodeSuivante)) {
                            f.lineAround(false, false, true, false, c.rencontre.getPeriodeColor(c.equipe.matrixPoints[page].periodeSuivante-1));
                        }
                    }
                    else if (page == 0 && c.equipe.matrixPoints.Count == 0 && c.periodeActuelle >= Periode.NUMERO_MAX) {
                        f.doubleLigne(c.rencontre.getPeriodeColor((int)c.rencontre.periodeFin), 0);
                        if (c.equipeNb == 0) {
                            f.lineToFinScores(c.rencontre.getPeriodeColor((int)c.rencontre.periodeFin), -f.h);
                        }
                    }
                    return true;
                }},
                {"rencontre.equipe.scoreFinal", (path, f, c) =>
                {
                    // The final score stays blank until periodeActuelle >= NUMERO_MAX.
                    if (c.periodeActuelle >= Periode.NUMERO_MAX) {
                        f.putText(c.equipe.score.ToString());
                    }
                    return true;
                }},
                {"rencontre.equipe.entreesEnJeu", (path, f, c) =>
                {
                    f.signature(c.equipe.signatureEntreeEnJeu);
                    return true;
                }},
                {"rencontre.equipeGagnante", (path, f, c) =>
                {
                    // Appends the name of the team with the higher score; a tie appends no name,
                    // but the loss-type suffix is still added when typePerteSpecified is set.
                    if (c.periodeActuelle >= Periode.NUMERO_MAX) {
                        StringBuilder line = new StringBuilder();
                        if (c.data.equipes[0].score > c.data.equipes[1].score) {
                            line.Append(c.data.equipes[0].nom);
                        }
                        if (c.data.equipes[0].score < c.data.equipes[1].score) {
                            line.Append(c.data.equipes[1].nom);
                        }
                        if (c.data.rencontre.typePerteSpecified) {
                            line.Append(c.data.rencontre.typePerte == TypePerte.ParForfait ? " (par forfait)" : " (par défaut)");
                        }
                        f.putText(line.ToString());
                    }
                    return true;
                }},
                {"rencontre.equipe.detailScore", (path, f, c) =>
                {
                    // Same cell index as in "rencontre.equipe.score": page * pointsParPage + nb1 -
                    // 1.
                    int page = c.page * c.pointsParPage + f.nb1 - 1;
                    if (page < c.equipe.matrixPoints.Count && c.equipe.matrixPoints[page] != null) {
                        // Period 0 entries and 2- or 3-point entries get a diagonal, 1-point
                        // entries a dot, and any other nb draws no mark; the closing decorations
                        // below apply either way.
                        if (c.equipe.matrixPoints[page].periode == 0) {
                            f.diagonale(c.rencontre.getPeriodeColor((int)c.equipe.matrixPoints[page].periode));
                        }
                        else if (c.equipe.matrixPoints[page].nb == 1){
                            f.point(c.rencontre.getPeriodeColor((int)c.equipe.matrixPoints[page].periode));
                        }
                        else if (c.equipe.matrixPoints[page].nb == 2 || c.equipe.matrixPoints[page].nb == 3) {
                            f.diagonale(c.rencontre.getPeriodeColor((int)c.equipe.matrixPoints[page].periode));
                        }
                        // Last entry with periodeActuelle >= NUMERO_MAX: the cell is circled,
                        // double-lined, and for team 1 linked to the final scores, mirroring team
                        // 0 in the score handler.
                        if (c.equipe.matrixPoints.Count == page + 1 && c.periodeActuelle >= Periode.NUMERO_MAX) {
                            f.entourerForceRound(c.rencontre.getPeriodeColor((int)c.equipe.matrixPoints[page].periode));
                            f.doubleLigne(c.rencontre.getPeriodeColor((int)c.rencontre.periodeFin), f.h + 1.5f);
                            if (c.equipeNb == 1)
                            {
                                f.lineToFinScores(c.rencontre.getPeriodeColor((int)c.rencontre.periodeFin));
                            }
                          }
                          else if (c.equipe.matrixPoints.Count == page + 1 && c.rencontre.hasCloture((int) c.equipe.matrixPoints[page].periode, c.periodeActuelle)) {
                            f.entourerForceRound(c.rencontre.getPeriodeColor((int) c.equipe.matrixPoints[page].periode));
                            f.lineAround(false, false, true, false, c.rencontre.getPeriodeColor(c.periodeActuelle - 1));
                          }
                          else if (c.rencontre.hasCloture((int) c.equipe.matrixPoints[page].periode, c.equipe.matrixPoints[page].periodeSuivante)) {
                            f.entourerForceRound(c.rencontre.getPeriodeColor((int) c.equipe.matrixPoints[page].periode));
                            f.lineAround(false, false, true, false, c.rencontre.getPeriodeColor(c.equipe.matrixPoints[page].periodeSuivante - 1));
                          }
                        }
                        else if (page == 0 && c.equipe.matrixPoints.Count == 0 && c.periodeActuelle >= Periode.NUMERO_MAX) {
                            f.doubleLigne(c.rencontre.getPeriodeColor((int)c.rencontre.periodeFin), 0);
                            if (c.equipeNb == 1)
                            {
                                f.lineToFinScores(c.rencontre.getPeriodeColor((int)c.rencontre.periodeFin), -f.h);
                            }
                        }
                    return true;
                }},
                {"rencontre.equipe.joueur.numero", (path, f, c) =>
                {
                    // Precedence: the licence-not-presented flag, then the licence number, then a
                    // line once periodeActuelle >= NUMERO_MAX; otherwise the field stays blank.
                    if (c.joueur.licenceNonPresentee) {
                        f.putText("LICENCE NON PRESENTEE");
                    }
                    else if (!string.IsNullOrEmpty(c.joueur.licence)) {
                        f.putText(c.joueur.licence.ToString());
                    } else if (c.periodeActuelle >= Periode.NUMERO_MAX){
                        f.ligne();
                    }
                    return true;
                }},
                {"rencontre.equipe.joueur.nomPrenom", (path, f, c) =>
                {
                    // A "* " prefix marks a player added during the match. Both aussiEntraineur
                    // and capitaineDbtMatch give " (CAP)", and capitaine alone gives " (*CAP)".
                    // Example: a player added mid-match who is only capitaine prints "* nom P.
                    // (*CAP)".
                    string prefix = c.joueur.isAjoutPendantMatch ? "* " : "";
                    string nom = c.joueur.nom + " " + StringsUtils.firstLetter(c.joueur.prenom, ".");
                    string postfix = "";
                    if (c.joueur.aussiEntraineur) {
                        postfix = " (CAP)";
                    }
                    else if (c.joueur.capitaineDbtMatch) {
                        postfix = " (CAP)";
                    }
                    else if (c.joueur.capitaine) {
                        postfix = " (*CAP)";
                    }
                        f.putText(prefix+nom+postfix);
                    return true;
                }},
                {"rencontre.equipe.joueur.numMaillot", (path, f, c) =>
                {
                    f.putText(c.joueur.numero.ToString());
                    return true;
                }},
                {"rencontre.equipe.joueur.enJeu", (path, f, c) =>
                {
                    // A starter gets a black cross in a square, circled in red once
                    // periodeActuelle > 0. Any other player with a recorded periodeEnJeu gets the
                    // cross in that period's colour, and a player with neither gets nothing.
                    if (c.joueur.isDepart) {
                        f.croixSquare(2, BaseColor.Black);
                        if (c.periodeActuelle > 0) {
                            f.entourerForceRound(BaseColor.Red);
                        }
                    }
                    else if (c.joueur.periodeEnJeuSpecified) {
                        f.croixSquare(2, c.rencontre.getPeriodeColor((int)c.joueur.periodeEnJeu));
                    }
                    return true;
                }},
                {"rencontre.equipe.joueur.faute", (path, f, c) =>
                {
                    // nb1 is 1-based in the template, so foul slot 1 reads column 0 of the
                    // player's row.
                    utilsSetFaute(f, f.nb1-1, c.joueurIndex, c, c.matrixFautesEquipe);
                    return true;
                }},
                {"rencontre.equipe.entraineur", (path, f, c) =>
                {
                    // Missing coach: once periodeActuelle >= NUMERO_MAX, every field except
                    // "margeLicence" is lined, and foul cells only up to the third; a coach who is
                    // present makes the handler return false.
                    if (c.entraineur == null) {
                        if (c.periodeActuelle >= Periode.NUMERO_MAX && f.name != "margeLicence") {
                            if (f.name != "faute" || f.nb1 <= 3) {
                                f.ligne();
                            }
                        }
                        return true;
                    }
                    else {
                        return false;
                    }
                }},
                {"rencontre.equipe.entraineur.numero", (path, f, c) =>
                {
                    if (c.entraineur.licenceNonPresentee) {
                        f.putText("LICENCE NON PRESENTEE");
                    }
                    else {
                        f.putText(c.entraineur.licence);
                    }
                    return true;
                }},
                {"rencontre.equipe.entraineur.margeLicence", (path, f, c) =>
                {
                    StringBuilder res = new StringBuilder();
                    // The licence type appears in the margin only when it is non-empty, known in
                    // licencesByType and the licence was presented, and the type either has no
                    // flags or lacks FLAG_NOT_ON_MARGE.
                    if (!string.IsNullOrEmpty(c.entraineur.typeLicence) && c.rencontre.licencesByType.ContainsKey(c.entraineur.typeLicence) && !c.entraineur.licenceNonPresentee) {
                        if (!c.rencontre.licencesByType[c.entraineur.typeLicence].flagsSpecified || (c.rencontre.licencesByType[c.entraineur.typeLicence].flags & Licence.FLAG_NOT_ON_MARGE)==0) {
                            res.Append(c.entraineur.typeLicence);
                        }
                    }
                    // When nothing qualifies, putText is not called at all.
                    if (res.Length > 0) {
                        f.putText(res.ToString());
                    }
                    return true;
                }},
                {"rencontre.equipe.entraineur.faute", (path, f, c) =>
                {
                    // Coach fouls use row 14 for the head coach and row 15 for the assistant,
                    // starting at column 2: nb1 = 1 reads column 2 and nb1 = 3 reads column 4.
                    utilsSetFaute(f, f.nb1 + 1, c.entraineurIsAdj ? 15 : 14, c, c.matrixFautesEquipe);
                    return true;
                }},
                {"rencontre.equipe.entraineur.nom", (path, f, c) =>
                {
                    string prefix = c.entraineur.isAjoutPendantMatch ? "* " : "";
                    // A coach who also plays gets " (CAP)"; a coach added during the match gets
                    // the "* " prefix, as players do.
                    string postfix = (c.entraineur.aussiJoueur ? " (CAP)" : "");
                    f.putText(prefix + c.entraineur.nom + " " + StringsUtils.firstLetter(c.entraineur.prenom, ".")+postfix);
                    return true;
                }},
                {"rencontre.equipe.entraineur.label", (path, f, c) =>
                {
                    // The label field is accepted with nothing drawn.
                    return true;
                }},
                {"rencontre.equipe.joueur.marge", (path, f, c) =>
                {
                    // Builds the margin text in this order: licence type (same filter as the coach
                    // margin), surclassement letter, then charteJoueur; each part is optional and
                    // an empty result draws nothing.
                    StringBuilder res = new StringBuilder();
                    if (!string.IsNullOrEmpty(c.joueur.typeLicence) && c.rencontre.licencesByType.ContainsKey(c.joueur.typeLicence) && !c.joueur.licenceNonPresentee) {
                      if (!c.rencontre.licencesByType[c.joueur.typeLicence].flagsSpecified || (c.rencontre.licencesByType[c.joueur.typeLicence].flags & Licence.FLAG_NOT_ON_MARGE)==0) {
                        res.Append(c.joueur.typeLicence);
                      }
                    }
                    if (c.joueur.surclassementSpecified){
                        res.Append(ExtensionMethods.ToLetter(c.joueur.surclassement));
                    }
                    if (c.joueur.charteJoueur != null) {
                        res.Append(c.joueur.charteJoueur);
                    }
                    if (res.Length > 0) {
                        f.putText(res.ToString());
                    }
                    return true;
                }},
                {"rencontre.equipe.joueur.margeLight", (path, f, c) =>
                {
                    // The light margin shows only the charte value, with no licence type or
                    // surclassement.
                    if (c.joueur.charteJoueur != null) {
                        f.putText(c.joueur.charteJoueur);
                    }
                    return true;
                }},
                {"rencontre.equipe.joueur.surclassement", (path, f, c) =>
                {
                    // Prints the surclassement letter, or a line once periodeActuelle >=
                    // NUMERO_MAX when none is recorded.
                    if (c.joueur.surclassementSpecified){
                        f.putText(ExtensionMethods.ToLetter(c.joueur.surclassement));
                    } else if (c.periodeActuelle >= Periode.NUMERO_MAX) {
                        f.ligne();
                    }
                    return true;
                }},
                {"rencontre.equipe.joueur.typeLicence", (path, f, c) =>
                {
                    // Licence.display together with licencesByType decides whether the type is
                    // shown; a licence that was not presented always falls through to the line
                    // case.
                    if (!c.joueur.licenceNonPresentee && Licence.display(c.joueur.typeLicence, c.rencontre.licencesByType)) {
                        f.putText(c.joueur.typeLicence);
                    } else if (c.periodeActuelle >= Periode.NUMERO_MAX) {
                        f.ligne();
                    }
                    return true;
                }},
                {"rencontre.equipe.scorePeriode", (path, f, c) =>
                {
                    if (f.nb1 < 5 && f.nb1 > c.rencontre.periodesPremiereMT + c.rencontre.periodesSecondeMT) {
                        f.diagonale(BaseColor.Black);
                        return true;
                    }
                    if (c.periodeActuelle <= f.nb1) {
                        return true;
                    }
                    else if (c.periodeActuelle >= Periode.NUMERO_MAX && f.nb1 > c.rencontre.periodeFin && f.nb1 < 5) {
                        f.diagonale(c.rencontre.getPeriodeColor((int)c.rencontre.periodeFin));
                        return true;
                    }
                    else if (c.periodeActuelle >= Periode.NUMERO_MAX  && c.rencontre.periodeFin <= c.rencontre.periodesPremiereMT + c.rencontre.periodesSecondeMT && f.nb1 == 5) {
                        f.diagonale(c.rencontre.getPeriodeColor((int)c.rencontre.periodeFin));
                        return true;
                    }
                    // Sums pointsParPeriode over indexes min to max. Example: 4 regular periods
                    // and nb1 = 5 gives min 5 and max NUMERO_MAX, so every overtime period is
                    // added and the result is coloured with period 5's colour.
                    int min = f.nb1;
                    int max = f.nb1;
                    if (f.nb1 == 5) {
                        min = (int) (c.rencontre.periodesPremiereMT + c.rencontre.periodesSecondeMT) + 1;
                        max = Periode.NUMERO_MAX;
                    }
                    f.putText(c.equipe.pointsParPeriode.Where((points, index) => index >= min && index <= max).Sum().ToString(), c.rencontre.getPeriodeColor(min), true);
                    return true;
                }},
                {"rencontre.equipe.nomPrenom", (path, f, c) =>
                {
                    f.putText(c.equipe.nom);
                    return true;
                }},
                {"rencontre.equipe.numero", (path, f, c) =>
                {
                    // A null team id prints nothing; otherwise it is left-padded with zeros to
                    // seven characters.
                    if (c.equipe.id != null) {
                        f.putText(c.equipe.id.PadLeft(7, '0'));
                    }
                    return true;
                }},
                {"rencontre.equipe.couleur", (path, f, c) =>
                {
                    f.putText(dataFDM.getColor(c.equipe.couleur));
                    return true;
                }},
                {"rencontre.officiels", (path, f, c) =>
                {
                    if (f.name == "signature") {
                        if (c.officiel != null) {
                            f.signature(c.officiel.signatureFinMatch);
                        } else if (c.periodeActuelle >= Periode.NUMERO_MAX){
                            f.barer(BaseColor.Black);
                        }
                        return true;
                    }
                    // Known field names print the official's data, and an unrecognised name
                    // returns false.
                    if (c.officiel != null) {
                        switch (f.name) {
                            case "nom": f.putText(c.officiel.nom + " " + StringsUtils.firstLetter(c.officiel.prenom, ".")); return true;
                            case "adresse": f.putText(c.officiel.adresse); return true;
                            case "licence": if(c.officiel.licenceNonPresentee) { f.putText("LICENCE NON PRESENTEE"); } else { f.putText(c.officiel.licence);} return true;
                            case "grpt": f.putText(c.officiel.grpSportif); return true;
                            case "label" : return true;
                            default: return false;
                        }
                    }
                    // An empty official slot is lined only on back pages and only once
                    // periodeActuelle >= NUMERO_MAX.
                    if (c.isVerso) {
                        if (c.periodeActuelle >= Periode.NUMERO_MAX) {
                            f.ligne();
                        }
                    }
                    return true;
                }},
                {"rencontre.equipe.tm", (path, f, c) =>
                {
                    dataFDMEquipeTempsMort[] timeouts;
                    BaseColor barColor = null;
                    if (f.nb1==0) {
                        timeouts = c.equipe.tempsMorts.Where(tm => tm.periode >= 0 && tm.periode <= c.rencontre.periodesPremiereMT).ToArray();
                        barColor = c.periodeActuelle > c.rencontre.periodesPremiereMT ? c.rencontre.getPeriodeColor((int)c.rencontre.periodesPremiereMT): null;
                    } else if (f.nb1==1) {
                        timeouts = c.equipe.tempsMorts.Where(tm => tm.periode > c.rencontre.periodesPremiereMT && tm.periode <= c.rencontre.periodesPremiereMT+c.rencontre.periodesSecondeMT).ToArray();
                        barColor = c.periodeActuelle > c.rencontre.periodesPremiereMT+c.rencontre.periodesSecondeMT ? c.rencontre.getPeriodeColor((int)(c.rencontre.periodesPremiereMT+c.rencontre.periodesSecondeMT)) : null;
                    } else {
                        timeouts = c.equipe.tempsMorts.Where(tm => tm.periode > c.rencontre.periodesPremiereMT+c.rencontre.periodesSecondeMT).ToArray();
                        barColor = c.periodeActuelle >= Periode.NUMERO_MAX ? BaseColor.Black : null;
                    }
                    // Adds up the counts in order. Reaching exactly nb2+1 prints that entry's
                    // minute, while jumping past nb2+1 draws a double line. Example: nb2 = 1 with
                    // counts 1,1 prints the second minute; with counts 1,2 the running total
                    // reaches 3, giving a double line.
                    uint count=0;
                    foreach (dataFDMEquipeTempsMort tm in timeouts) {
                        count += tm.count;
                        if (count > f.nb2+1) {
                            f.doubleLigne(c.rencontre.getPeriodeColor((int)tm.periode));
                            return true;
                        } else if (count == f.nb2 + 1) {
                            f.putText(tm.minute.ToString(), c.rencontre.getPeriodeColor((int)tm.periode), true);
                            return true;
                        }
                    }
                    // Boxes not reached by any timeout get a double line only when barColor was
                    // set.
                    if (barColor != null){
                        f.doubleLigne(barColor);
                    }
                    return true;
                }},
                {"rencontre.signaturePremiereReclamation", (path, f, c) =>
                {
                    dataFDMSignature signature = null;
                    if (c.data.reclamations.Length > 0) {
                        switch (c.data.reclamations[0].deposant.Value) {
                            case TypeDeposant.CapA:
                            case TypeDeposant.EntA:
                            case TypeDeposant.EntAdjA:
                            case TypeDeposant.JoueurA:
                                signature = c.data.reclamations[0].signatures.capA;
                                break;
                            case TypeDeposant.CapB:
                            case TypeDeposant.EntB:
                            case TypeDeposant.EntAdjB:
                            case TypeDeposant.JoueurB:
                                signature = c.data.reclamations[0].signatures.capB;
                                break;
                            default:
                                break;
                        }

                    }

                    if (signature != null) {
                        f.signature(signature);
                    } else if (c.periodeActuelle >= Periode.NUMERO_MAX) {
                        f.barer(BaseColor.Black);
                    }

                    return true;
                }},
                {"rencontre.equipe.faute", (path, f, c) =>
                {
                    dataFDMEquipeFaute[] fouls;
                    BaseColor barColor;
                    bool drawBar;
                    if (f.nb1 == c.rencontre.periodesPremiereMT+c.rencontre.periodesSecondeMT) {
                        barColor = BaseColor.Black;
                        drawBar = c.periodeActuelle >= Periode.NUMERO_MAX;
                        fouls = c.equipe.fautesEquipe.Where(faute => faute.periode >= f.nb1).ToArray();
                    } else if (f.nb1 > c.rencontre.periodesPremiereMT+c.rencontre.periodesSecondeMT) {
                        barColor = BaseColor.Black;
                        drawBar = c.periodeActuelle >= Periode.NUMERO_MAX;
                        fouls = new dataFDMEquipeFaute[0];
                    }
                    else if (f.nb1 == 1) {
                        barColor = c.rencontre.getPeriodeColor(f.nb1);
                        drawBar = c.periodeActuelle > f.nb1;
                        fouls = c.equipe.fautesEquipe.Where(faute => faute.periode <= f.nb1).ToArray();
                    } else {
                        barColor = c.rencontre.getPeriodeColor(f.nb1);
                        drawBar = c.periodeActuelle > f.nb1;
                        fouls = c.equipe.fautesEquipe.Where(faute => faute.periode == f.nb1).ToArray();
                    }
                    
                    // With at least nb2 fouls the box is crossed in the colour of the nb2-th foul,
                    // for example fouls in periods 4, 5 and 5 with nb2 = 2 use period 5's colour.
                    // Otherwise a double line is drawn once the period is over.
                    if (fouls.Length >= f.nb2) {
                        f.croix(0, c.rencontre.getPeriodeColor(Math.Max(1, (int)fouls[f.nb2-1].periode)));
                    } else {
                        if (drawBar) {
                            f.doubleLigne(barColor);
                        }
                    }
                    return true;
                }},
                {"rencontre.fautes", (path, f, c) =>
                {
                    if (f.name == "block" && c.periodeActuelle >= Periode.NUMERO_MAX && c.faute == null) {
                        f.diagonale(BaseColor.Black);
                    }
                    return c.faute == null || f.name == "block";
                }},
                {"rencontre.fautes.arbitreUn", (path, f, c) =>
                {
                    f.signature(c.data.fautes.signatures.arbitre);
                    return true;
                }},
                {"rencontre.fautes.arbitreDeux", (path, f, c) =>
                {
                    f.signature(c.data.fautes.signatures.aideArbitre1);
                    return true;
                }},
                {"rencontre.fautes.arbitreTrois", (path, f, c) =>
                {
                    f.signature(c.data.fautes.signatures.aideArbitre2);
                    return true;
                }},
                {"rencontre.fautes.capA", (path, f, c) =>
                {
                    f.signature(c.data.fautes.signatures.capA);
                    return true;
                }},
                {"rencontre.fautes.capB", (path, f, c) =>
                {
                    f.signature(c.data.fautes.signatures.capB);
                    return true;
                }},
                {"rencontre.fautes.block", (path, f, c) =>
                {
                    f.diagonale(BaseColor.Black);
                    return true;
                }},
                {"rencontre.reserves", (path, f, c) =>
                {
                    if (f.name == "block" && c.periodeActuelle >= Periode.NUMERO_MAX && c.reserve == null) {
                        f.diagonale(BaseColor.Black);
                    }
                    return c.reserve == null || f.name == "block";
                }},
                {"rencontre.fautes.FT", (path, f, c) =>
                {
                    // This and the following box handlers draw a line over a box that does not
                    // apply to the current foul, leaving only the matching box clean.
                    if (!c.faute.faute.technique) {
                        f.ligne();
                    }
                    return true;
                }},
                {"rencontre.fautes.FDw", (path, f, c) =>
                {
                    // The FDw box stays clean only for a disqualifying foul that has a report or
                    // is not signed.
                    if (!c.faute.faute.disqualifiante || (!c.faute.faute.avecRapport && c.faute.faute.signee)) {
                        f.ligne();
                    }
                    return true;
                }},
                {"rencontre.fautes.FDwo", (path, f, c) =>
                {
                    // The FDwo box stays clean only for a disqualifying foul that has no report or
                    // is not signed.
                    if (!c.faute.faute.disqualifiante || (c.faute.faute.avecRapport && c.faute.faute.signee)) {
                        f.ligne();
                    }
                    return true;
                }},
                {"rencontre.fautes.equipeA", (path, f, c) =>
                {
                    // The team boxes compare against the literal strings "A" and "B"; any other
                    // value lines both of them.
                    if (c.faute.equipe != "A") {
                        f.ligne();
                    }
                    return true;
                }},
                {"rencontre.fautes.equipeB", (path, f, c) =>
                {
                    if (c.faute.equipe != "B") {
                        f.ligne();
                    }
                    return true;
                }},
                {"rencontre.fautes.licence", (path, f, c) =>
                {
                    // Identity precedence: personnalisation, then the coach, then the player; with
                    // none of them the handler returns false and draws nothing.
                    if (c.faute.faute.personnalisation != null) {
                        f.putText(c.faute.faute.personnalisation.licence);
                    } else if (c.faute.entraineur != null) {
                        f.putText(c.faute.entraineur.licenceNonPresentee ? "LICENCE NON PRESENTEE" : c.faute.entraineur.licence);
                    } else if (c.faute.joueur != null){
                        f.putText(c.faute.joueur.licenceNonPresentee ? "LICENCE NON PRESENTEE" : c.faute.joueur.licence);
                    } else {
                        return false;
                    }
                    return true;
                }},
                {"rencontre.fautes.nom", (path, f, c) =>
                {
                    // Same precedence as the licence field; names are printed as the family name
                    // plus the first-name initial from StringsUtils.firstLetter.
                    if (c.faute.faute.personnalisation != null) {
                        f.putText(c.faute.faute.personnalisation.Value);
                    } else if (c.faute.entraineur != null) {
                        f.putText(c.faute.entraineur.nom + " " + StringsUtils.firstLetter(c.faute.entraineur.prenom, "."));
                    } else if (c.faute.joueur != null){
                        f.putText(c.faute.joueur.nom + " " + StringsUtils.firstLetter(c.faute.joueur.prenom, "."));
                    } else {
                        return false;
                    }
                    return true;
                }},
                {"rencontre.fautes.motif", (path, f, c) =>
                {
                    f.putText(c.faute.faute.motif);
                    return true;
                }},
                {"rencontre.reserves.texte", (path, f, c) =>
                {
                    f.putText(c.reserve.motif);
                    return true;
                }},
                {"rencontre.reserves.arbitreUn", (path, f, c) =>
                {
                    f.signature(c.reserve.signatures.arbitre);
                    return true;
                }},
                {"rencontre.reserves.arbitreDeux", (path, f, c) =>
                {
                    f.signature(c.reserve.signatures.aideArbitre1);
                    return true;
                }},
                {"rencontre.reserves.arbitreTrois", (path, f, c) =>
                {
                    f.signature(c.reserve.signatures.aideArbitre2);
                    return true;
                }},
                {"rencontre.reserves.capA", (path, f, c) =>
                {
                    f.signature(c.reserve.signatures.capA);
                    return true;
                }},
                {"rencontre.reserves.capB", (path, f, c) =>
                {
                    f.signature(c.reserve.signatures.capB);
                    return true;
                }},
                {"rencontre.reclamations", (path, f, c) =>
                {
                    if (f.name == "block" && c.periodeActuelle >= Periode.NUMERO_MAX && c.reclamation == null) {
                        f.diagonale(BaseColor.Black);
                    }
                    return c.reclamation == null || f.name == "block";
                }},
                {"rencontre.reclamations.texte", (path, f, c) =>
                {
                    switch (c.reclamation.deposant.Value) {
                        case TypeDeposant.JoueurA : string msg="Joueur A"+c.reclamation.deposant.numeroJoueur; break;
                        case TypeDeposant.JoueurB : msg="Joueur B"+c.reclamation.deposant.numeroJoueur; break;
                        case TypeDeposant.CapA : break;
                        case TypeDeposant.CapB : break;
                        case TypeDeposant.EntA : break;
                        case TypeDeposant.EntB : break;
                        case TypeDeposant.EntAdjA : break;
                        case TypeDeposant.EntAdjB : break;
                    }
                    // The reclamation's message is printed when it is set, otherwise its motif.
                    f.putText(c.reclamation.message != null ? c.reclamation.message : c.reclamation.motif);
                    return true;
                }},
                {"rencontre.reclamations.arbitreUn", (path, f, c) =>
                {
                    f.signature(c.reclamation.signatures.arbitre);
                    return true;
                }},
                {"rencontre.reclamations.arbitreDeux", (path, f, c) =>
                {
                    f.signature(c.reclamation.signatures.aideArbitre1);
                    return true;
                }},
                {"rencontre.reclamations.arbitreTrois", (path, f, c) =>
                {
                    f.signature(c.reclamation.signatures.aideArbitre2);
                    return true;
                }},
                {"rencontre.reclamations.capA", (path, f, c) =>
                {
                    f.signature(c.reclamation.signatures.capA);
                    return true;
                }},
                {"rencontre.reclamations.capB", (path, f, c) =>
                {
                    f.signature(c.reclamation.signatures.capB);
                    return true;
                }},
                {"rencontre.reclamations.cheque", (path, f, c) =>
                {
                    // Cheque number, amount and bank are printed as stored on the reclamation,
                    // without formatting.
                    f.putText(c.reclamation.numeroCheque);
                    return true;
                }},
                {"rencontre.reclamations.montant", (path, f, c) =>
                {
                    f.putText(c.reclamation.montant);
                    return true;
                }},
                {"rencontre.reclamations.banque", (path, f, c) =>
                {
                    f.putText(c.reclamation.banque);
                    return true;
                }},
                {"rencontre.incidents", (path, f, c) =>
                {
                    if (f.name == "block" && c.periodeActuelle >= Periode.NUMERO_MAX && c.incident == null) {
                        f.diagonale(BaseColor.Black);
                    }
                    return c.incident == null || f.name == "block";
                }},
                {"rencontre.incidents.motif", (path, f, c) =>
                {
                    f.putText(c.incident.motif);
                    return true;
                }},
                {"rencontre.incidents.arbitreUn", (path, f, c) =>
                {
                    f.signature(c.incident.signatures.arbitre);
                    return true;
                }},
                {"rencontre.incidents.arbitreDeux", (path, f, c) =>
                {
                    f.signature(c.incident.signatures.aideArbitre1);
                    return true;
                }},
                {"rencontre.incidents.arbitreTrois", (path, f, c) =>
                {
                    f.signature(c.incident.signatures.aideArbitre2);
                    return true;
                }},
                {"rencontre.incidents.capA", (path, f, c) =>
                {
                    f.signature(c.incident.signatures.capA);
                    return true;
                }},
                {"rencontre.incidents.capB", (path, f, c) =>
                {
                    f.signature(c.incident.signatures.capB);
                    return true;
                }},
                {"rencontre.incidents.avant", (path, f, c) =>
                {
                    // Each of the three moment boxes is lined unless it matches the incident's
                    // moment, so exactly one stays clean.
                    if (c.incident.moment != moment.Avant) {
                        f.ligne();
                    }
                    return true;
                }},
                {"rencontre.incidents.pendant", (path, f, c) =>
                {
                    if (c.incident.moment != moment.Pendant) {
                        f.ligne();
                    }
                    return true;
                }},
                {"rencontre.incidents.apres", (path, f, c) =>
                {
                    if (c.incident.moment != moment.Apres) {
                        f.ligne();
                    }
                    return true;
                }},
                {"rencontre.text", (path, f, c) =>
                {
                    // Prints the fixed label whose key is the field's nb1, and returns false when
                    // no label has that key.
                    if (textes.ContainsKey(f.nb1)) {
                        f.putText(textes[f.nb1]);
                        return true;
                    }
                    return false;
                }},
                {"rencontre.version", (path, f, c) =>
                {
                    // Prints a fixed label plus the version in black; with no version recorded the
                    // field stays blank.
                    if (c.rencontre.version != null) {
                        f.putText("e-Marque "+c.rencontre.version, BaseColor.Black, false);
                    }
                    return true;
                }}
    };
            // Tag callbacks only store items in the context; the field callbacks for paths under
            // each tag read what was stored here for the current item.
            onTag = new Dictionary<string, Action<string, int, PDFMarqueContext>>
    {
        {"rencontre", (path, number, c) => {
            c.rencontre = c.data.rencontre;
        }},
        {"rencontre.equipe", (path, number, c) => {
            // number is the team index. The foul grid is rebuilt for each team with nbJoueurs
            // rows, so c.matrixFautesEquipe always belongs to c.equipe.
            c.equipe = c.data.equipes[number];
            c.equipeNb = number;
            c.matrixFautesEquipe= c.equipe.fauteMatrix(c.nbJoueurs);
        }},
        {"rencontre.equipe.joueur", (path, number, c) => {
            // number is a 1-based slot. Slots past the end of joueursSorted leave joueur null, but
            // joueurIndex is still set so that empty rows can be lined.
            c.joueurIndex = number - 1;
                c.joueur = c.equipe.joueursSorted.Count > number-1 ? c.equipe.joueursSorted[number-1] : null;
        }},
        {"rencontre.equipe.entraineur", (path, number, c) => {
            // Number 0 selects the head coach and any other number the assistant; the flag picks
            // the coach's foul row, 14 or 15.
            c.entraineur = (number == 0 ? c.equipe.entraineur : c.equipe.entraineurAdjoint);
            c.entraineurIsAdj = number != 0;
        }},
        {"rencontre.signatures", (path, number, c) => {
        }},
        {"rencontre.officiels.arbitreUn", (path, number, c) => {
            // Each official tag stores one role; a null role makes the officials field handler bar
            // or line the empty slot.
            c.officiel = c.data.officiels.arbitre;
        }},
        {"rencontre.officiels.arbitreDeux", (path, number, c) => {
            c.officiel = c.data.officiels.aideArbitre1;
        }},
        {"rencontre.officiels.arbitreTrois", (path, number, c) => {
            c.officiel = c.data.officiels.aideArbitre2;
        }},
        {"rencontre.officiels.marqueur", (path, number, c) => {
            c.officiel = c.data.officiels.marqueur;
        }},
        {"rencontre.officiels.aideMarqueur", (path, number, c) => {
            c.officiel = c.data.officiels.aideMarqueur;
        }},
        {"rencontre.officiels.chrono", (path, number, c) => {
            c.officiel = c.data.officiels.chronometreur;
        }},
        {"rencontre.officiels.op", (path, number, c) => {
            c.officiel = c.data.officiels.operateur24s;
        }},
        {"rencontre.officiels.responsable", (path, number, c) => {
            c.officiel = c.data.officiels.responsable;
        }},
        {"rencontre.officiels.delegue", (path, number, c) => {
            c.officiel = c.data.officiels.delegueFederal;
        }},
        {"rencontre.officiels.medecin", (path, number, c) => {
            c.officiel = c.data.officiels.medecin;
        }},

        {"rencontre.officiels.commissaire", (path, number, c) => {
            c.officiel = c.data.officiels.commissaire;
        }},

        {"rencontre.officiels", (path, number, c) => {
        }},
        {"rencontre.reserves", (path, number, c) => {
            // Back page i shows reserve i; pages past the end of the list leave reserve null, so
            // that block is crossed instead.
            c.reserve = c.data.reserves.Length>c.page ? c.data.reserves[c.page] : null;
        }},

        {"rencontre.reclamations", (path, number, c) => {
            c.reclamation = c.data.reclamations.Length>c.page ? c.data.reclamations[c.page] : null;
        }},

        {"rencontre.incidents", (path, number, c) => {
            c.incident = c.data.incidents.Length>c.page ? c.data.incidents[c.page] : null;
        }},

        {"rencontre.fautes", (path, number, c) => {
            // Four fouls per back page at index page * 4 + number - 1, for example page 1 and
            // number 3 give index 6. The full details come from fautesById, which must contain the
            // id of every listed foul.
            c.faute = c.data.fautes.faute.Length > c.page * 4 + number - 1 ? c.data.fautesById[c.data.fautes.faute[c.page * 4 + number -1].id] : null;
        }}

    };

            // Template XML files are loaded through relative paths; every engine shares the same
            // two callback tables and is reused by every later genere call.
            pages = new Dictionary<string, PDFEngine<PDFMarqueContext>>{
            {"recto_12j_3a", new PDFEngine<PDFMarqueContext>("files/pdf/marque_12j_3a_1.xml", onField, onTag)},
            {"recto_12j_2a", new PDFEngine<PDFMarqueContext>("files/pdf/marque_recto_12j_2a_1.xml", onField, onTag)},
            {"recto_10j_2a", new PDFEngine<PDFMarqueContext>("files/pdf/marque_recto_10j_2a_1.xml", onField, onTag)},
            {"recto_10j_2a_2periodes", new PDFEngine<PDFMarqueContext>("files/pdf/marque_recto_10j_2a_2periodes.xml", onField, onTag)},
            {"recto_10j_2a_2periodes_light", new PDFEngine<PDFMarqueContext>("files/pdf/marque_recto_10j_2a_2periodes_light.xml", onField, onTag)},
            {"recto_12j_3a_light", new PDFEngine<PDFMarqueContext>("files/pdf/marque_12j_3a_light.xml", onField, onTag)},
            {"recto_12j_2a_light", new PDFEngine<PDFMarqueContext>("files/pdf/marque_recto_12j_2a_light.xml", onField, onTag)},
            {"recto_10j_2a_light", new PDFEngine<PDFMarqueContext>("files/pdf/marque_recto_10j_2a_light.xml", onField, onTag)},
            {"verso_3a", new PDFEngine<PDFMarqueContext>("files/pdf/marque_12j_3a_2.xml", onField, onTag)} ,
            {"verso_2a", new PDFEngine<PDFMarqueContext>("files/pdf/marque_verso_2a_1.xml", onField, onTag)}
        };



    }
}
}
