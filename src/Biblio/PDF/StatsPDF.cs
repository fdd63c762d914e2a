/*
 * Turns one match sheet (dataFDM) into a two-page statistics PDF with iTextSharp. genere lazily
 * builds three static tables on first use: field handlers keyed by path, tag handlers keyed by
 * path, and a "recto" and a "verso" PDFEngine, each built from its own layout file and both
 * sharing the same handler tables. A single PDFStatsContext is then passed through both pages. The
 * tag handlers point the context at the current match, team, player, official or statistics block.
 * The field handlers read from the context and write text, marks, lines or the score graph into
 * the field they receive. So the tag that fills a context member has to run before any field that
 * reads that member.
 */
using Basket2.Import.Model;
using Basket2.Model;
using Basket2.Modules.PDF.Generator;
using Basket2.Modules.Utils;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Xml;

namespace Basket2.Biblio.PDF
{
    public static class StatsPDF
    {

        /// <summary>
        /// Mutable cursor shared by every handler of both pages. Tag handlers overwrite its members
        /// and field handlers read them, so a field only sees what the latest tag for its section
        /// left here.
        /// </summary>
        private class PDFStatsContext
        {
            public dataFDM data;
            public dataFDMRencontre rencontre;
            public dataFDMEquipe equipe;
            public dataFDMEquipeJoueur joueur;
            public dataFDMStatistiques statistiques;
            public dataFDMOfficiel officiel;
            /// <summary>
            /// Index of the current team in data.equipes, 0 or 1. Set along with equipe and used to
            /// tell the two sides apart in lines and score strings.
            /// </summary>
            public int equipeNum;

            /// <summary>
            /// Reads rencontre, so it needs the "rencontre" tag to have run. When the XML
            /// serializer flag says no period was given, it reports Periode.NUMERO_MAX instead of
            /// the default value of the field.
            /// </summary>
            public int periodeActuelle
            {
                get
                {
                    if (rencontre.periodeActuelleSpecified == false)
                        return Periode.NUMERO_MAX;

                    return (int)rencontre.periodeActuelle;
                }
            }
        }

        /// <summary>
        /// Built once by init and reused by every later call, so each document shares the same
        /// engine instances and handler tables.
        /// </summary>
        private static Dictionary<string, PDFEngine<PDFStatsContext>> pages;
        private static Dictionary<string, Func<string, PDFEngineField, PDFStatsContext, bool>> onField;
        private static Dictionary<string, Action<string, int, PDFStatsContext>> onTag;

        /// <summary>
        /// Writes to a new temporary file and returns its path. The using block closes the file, so
        /// the caller gets a complete file and must delete it when done. No logger is passed.
        /// </summary>
        public static string genere(dataFDM data)
        {
            string tempPath = Path.GetTempFileName();
            using (var stream = File.Create(tempPath))
            {
                genere(data, stream, null);
            }

            return tempPath;
        }

        /// <summary>
        /// The caller owns the stream: CloseStream is set to false, so closing the document flushes
        /// the PDF but leaves the stream open for the caller to read or rewind.
        /// </summary>
        public static void genere(dataFDM data, System.IO.Stream stream, PDFLogger logger)
        {
            // Builds the tables on the first call only. Later calls reuse them unchanged.
            if (pages == null || onField == null || onTag == null)
                init();

            // A4 with all margins at zero, so the layout files place every element by absolute
            // position.
            Document document = new Document(PageSize.A4, 0.0f, 0.0f, 0.0f, 0.0f);
            PdfWriter copy = PdfWriter.GetInstance(document, stream);
            copy.CloseStream = false;
            document.Open();

            var cbOut = copy.DirectContent;
            // One variables dictionary and one context serve both pages, so whatever the recto
            // leaves in them is still there when the verso is rendered.
            Dictionary<string, object> variables = new Dictionary<string, object>();


            PDFStatsContext context = new PDFStatsContext()
            {
                data = data
            };

            // Recto must come before verso. The verso inherits the context state and variables the
            // recto left behind.
            pages["recto"].addToPdf(context, cbOut, document, copy, variables, logger);
            pages["verso"].addToPdf(context, cbOut, document, copy, variables, logger);

            document.Close();
        }


        private static void init()
        {
            // Each handler gets the path, the target field and the context. The handlers that
            // switch on f.name return false for a name they do not recognise, so that result goes
            // back to the engine.
            onField = new Dictionary<string, Func<string, PDFEngineField, PDFStatsContext, bool>>() {
                {"rencontre.logo", (path, f, c) => {
                    f.putImage("logo", c.rencontre.image);
                    return true;
                }},
                {"rencontre.lieu", (path, f, c) => {
                    f.putText(c.rencontre.lieu);
                    return true;
                }},
                {"rencontre.heure", (path, f, c) => {
                    f.putText(c.rencontre.dateHeure.ToString("HH:mm"));
                    return true;
                }},
                {"rencontre.id", (path, f, c) => {
                    f.putText(c.rencontre.id.ToString());
                    return true;
                }},
                {"rencontre.numero", (path, f, c) => {
                    // id is a string here. It is left-padded with zeros to four characters, so
                    // "12" prints as "0012".
                    f.putText(c.rencontre.id.PadLeft(4, '0'));
                    return true;
                }},
                {"rencontre.poule", (path, f, c) => {
                    // Pads to two characters with '-' once the current period is at or past
                    // Periode.NUMERO_MAX, and with a space otherwise: "A" prints as "-A" or " A".
                    f.putText(c.rencontre.poule.PadLeft(2, c.periodeActuelle >= Periode.NUMERO_MAX ? '-' : ' '));
                    return true;
                }},
                {"rencontre.date", (path, f, c) => {
                    f.putText(c.rencontre.dateHeure.ToString("dd/MM/yy"));
                    return true;
                }},
                {"rencontre.title", (path, f, c) => {
                    // Cup matches drop the championship label and pass an empty second part.
                    f.title(c.rencontre.categorie.Value, c.rencontre.categorie.coupe ? "" : c.rencontre.championnat.Value);
                    return true;
                }},
                {"rencontre.version", (path, f, c) => {
                    // Nothing is written when no version is present, but the handler still returns
                    // true.
                    if (c.rencontre.version != null)
                        f.putText("e-Marque " + c.rencontre.version, BaseColor.Black, false);

                    return true;
                }},
                {"rencontre.coordonneesBig", (path, f, c) => {
                    f.coordonnees(c.rencontre.coordonnees, true);
                    return true;
                }},
                {"rencontre.coordonnees", (path, f, c) => {
                    f.coordonnees(c.rencontre.coordonnees, false);
                    return true;
                }},
                {"rencontre.arbitres", (path, f, c) => {

                    // Builds the list only from the officials that exist, so a missing assistant
                    // leaves no empty entry or stray comma. Each entry is the surname followed by
                    // the initial the helper builds from the first name.
                    List<string> personnes = new List<string>();

                    if (c.data.officiels.arbitre != null)
                        personnes.Add(c.data.officiels.arbitre.nom + " " + StringsUtils.firstLetter(c.data.officiels.arbitre.prenom, "."));
                    if (c.data.officiels.aideArbitre1 != null)
                        personnes.Add(c.data.officiels.aideArbitre1.nom + " " + StringsUtils.firstLetter(c.data.officiels.aideArbitre1.prenom, "."));
                    if (c.data.officiels.aideArbitre2 != null)
                        personnes.Add(c.data.officiels.aideArbitre2.nom + " " + StringsUtils.firstLetter(c.data.officiels.aideArbitre2.prenom, "."));

                    f.putText(string.Join(", ", personnes.ToArray()));

                    return true;
                }},
                {"rencontre.officiels", (path, f, c) => {

                    // With no current official the field is left blank and still reported as
                    // handled. Only the "nom" sub-field is known; any other name returns false.
                    if (c.officiel != null) {

                        switch (f.name) {
                            case "nom":   f.putText(c.officiel.nom + " " + StringsUtils.firstLetter(c.officiel.prenom, "."));     break;
                            default: return false;
                        }

                    }

                    return true;
                }},
                {"rencontre.equipe.nom", (path, f, c) => {
                    f.putText(c.equipe.nom);
                    return true;
                }},
                {"rencontre.equipe.nomGraph", (path, f, c) => {
                    // The team name next to the graph appears only when match times are reliable,
                    // matching the graph itself.
                    if (c.rencontre.tempsFiables) {
                        f.putText(c.equipe.nom);
                    }
                    return true;
                }},
                {"rencontre.equipe.nomTop", (path, f, c) => {

                    // Longer names are cut to 17 characters plus "...", which gives exactly 20. A
                    // 25-character name prints as its first 17 characters and then the dots.
                    if (c.equipe.nom.Length > 20)
                        f.putText(c.equipe.nom.Substring(0, 17) + "...");
                    else
                        f.putText(c.equipe.nom);

                    return true;
                }},
                {"rencontre.equipe.scoreTop", (path, f, c) => {
                    f.putText(c.equipe.score.ToString());
                    return true;
                }},
                {"rencontre.equipe.temoin", (path, f, c) => {
                    // The two teams get different line styles: the default for team 0 and a black
                    // dashed-looking line for team 1, so the two graph curves can be told apart.
                    if (c.rencontre.tempsFiables) {
                        if (c.equipeNum == 0)
                            f.ligne();
                        else
                            f.ligne(BaseColor.Black, 2, 3);
                    }
                    return true;
                }},
                {"rencontre.equipe.joueur", (path, f, c) => {
                    // Returns true only when no player was assigned to this row, that is, when the
                    // team has fewer sorted players than the row number. The player sub-fields
                    // below dereference c.joueur and c.statistiques.
                    return c.joueur == null;
                }},
                {"rencontre.equipe.joueur.nom", (path, f, c) => {
                    f.putText(c.joueur.nom + " " + c.joueur.prenom);
                    return true;
                }},
                {"rencontre.equipe.joueur.cinqDepart", (path, f, c) => {
                    if (c.joueur.isDepart)
                        f.croixSquare(2, BaseColor.Black);
                    return true;
                }},
                {"rencontre.equipe.joueur.temps", (path, f, c) => {
                    if (c.rencontre.tempsFiables) {
                        // Minutes are floored from the total, so they can pass 59. A playing time
                        // of 1h05m07s prints as "65:07".
                        f.putText(Math.Floor(c.statistiques.tempsDeJeuTimeSpan.TotalMinutes).ToString() + ":" + c.statistiques.tempsDeJeuTimeSpan.Seconds.ToString("00"));
                    }
                    return true;
                }},
                {"rencontre.equipe.joueur.points", (path, f, c) => {
                    f.putText(c.statistiques.nbPoints.ToString());
                    return true;
                }},
                {"rencontre.equipe.joueur.tirs", (path, f, c) => {
                    f.putText(c.statistiques.nbTirs.ToString());
                    return true;
                }},
                {"rencontre.equipe.joueur.troisPoints", (path, f, c) => {
                    f.putText(c.statistiques.nbTroisPoints.ToString());
                    return true;
                }},
                {"rencontre.equipe.joueur.deuxExt", (path, f, c) => {
                    f.putText(c.statistiques.nbDeuxPointsExt.ToString());
                    return true;
                }},
                {"rencontre.equipe.joueur.deuxInt", (path, f, c) => {
                    f.putText(c.statistiques.nbDeuxPointsInt.ToString());
                    return true;
                }},
                {"rencontre.equipe.joueur.lf", (path, f, c) => {
                    f.putText(c.statistiques.nbLF.ToString());
                    return true;
                }},
                {"rencontre.equipe.joueur.fautes", (path, f, c) => {
                    f.putText(c.statistiques.nbFautes.ToString());
                    return true;
                }},
                {"rencontre.equipe.joueur.maillot", (path, f, c) => {
                    f.putText(c.joueur.numero.ToString());
                    return true;
                }},
                {"rencontre.egalites", (path, f, c) => {
                    // Ties are read from team 0 only, because both teams share the same count.
                    f.putText(c.data.equipes[0].statistiques.egalites.ToString());
                    return true;
                }},
                {"rencontre.equipe.avtMax", (path, f, c) => {
                    // The largest lead is written from team 0's side of the score. Team 0 leading
                    // by 12 gives "12 - 0", and team 1 leading by 12 gives "0 - 12". When times
                    // are reliable, the minute is added as well: a lead reached at 7m30s appends "
                    // (07')". A zero lead prints "-".
                    if (c.rencontre.tempsFiables) {
                        if (c.equipe.statistiques.avantageMaximum == 0)
                            f.putText("-");
                        else if (c.equipeNum == 0)
                            f.putText(c.equipe.statistiques.avantageMaximum.ToString() + " - 0 (" + Math.Floor(c.equipe.statistiques.avantageMaximumTempsTimeSpan.TotalMinutes).ToString("00") + "')");
                        else
                            f.putText("0 - " + c.equipe.statistiques.avantageMaximum.ToString() + " (" + Math.Floor(c.equipe.statistiques.avantageMaximumTempsTimeSpan.TotalMinutes).ToString("00") + "')");
                    } else {
                        if (c.equipe.statistiques.avantageMaximum == 0)
                            f.putText("-");
                        else if (c.equipeNum == 0)
                            f.putText(c.equipe.statistiques.avantageMaximum.ToString() + " - 0");
                        else
                            f.putText("0 - " + c.equipe.statistiques.avantageMaximum.ToString());
                    }
                    
                    return true;
                }},
                {"rencontre.equipe.serieMax", (path, f, c) => {
                    f.putText(c.equipe.statistiques.serieMaximum.ToString());
                    return true;
                }},
                {"rencontre.equipe.ptsBanc", (path, f, c) => {
                    f.putText(c.equipe.statistiques.pointsBanc.ToString());
                    return true;
                }},
                {"rencontre.equipe.dureeAvt", (path, f, c) => {
                    if (c.rencontre.tempsFiables) {
                        // Same minutes-and-seconds format as playing time. It is skipped entirely
                        // when times are unreliable.
                        f.putText(Math.Floor(c.equipe.statistiques.dureeAvantageTimeSpan.TotalMinutes).ToString() + ":" + c.equipe.statistiques.dureeAvantageTimeSpan.Seconds.ToString("00"));
                    }
                    return true;
                }},
                {"rencontre.equipe.statistiques", (path, f, c) => {

                    // Used for the team's aggregate rows. The figures come from whichever block
                    // (total, starters, bench, halves, overtime) the last statistics tag put into
                    // c.statistiques.
                    switch (f.name) {
                        case "points":     f.putText(c.statistiques.nbPoints.ToString());      break;
                        case "tirs":       f.putText(c.statistiques.nbTirs.ToString());      break;
                        case "troisPoints":  f.putText(c.statistiques.nbTroisPoints.ToString());      break;
                        case "deuxExt":  f.putText(c.statistiques.nbDeuxPointsExt.ToString());      break;
                        case "deuxInt":  f.putText(c.statistiques.nbDeuxPointsInt.ToString());      break;
                        case "lf":  f.putText(c.statistiques.nbLF.ToString());      break;
                        case "fautes":  f.putText(c.statistiques.nbFautes.ToString());      break;
                        case "temps":
                            if (c.rencontre.tempsFiables) {
                                f.putText(Math.Floor(c.statistiques.tempsDeJeuTimeSpan.TotalMinutes).ToString() + ":" + c.statistiques.tempsDeJeuTimeSpan.Seconds.ToString("00"));
                            }
                            break;

                        default: return false;
                    }
                    return true;
                }},
                {"rencontre.equipe.entraineur", (path, f, c) => {
                    // Returns true when the team has no coach. The nom and fautes handlers below
                    // dereference entraineur.
                    return c.equipe.entraineur == null;
                }},
                {"rencontre.equipe.entraineur.nom", (path, f, c) => {
                    f.putText(c.equipe.entraineur.nom + " " + StringsUtils.firstLetter(c.equipe.entraineur.prenom, "."));
                    return true;
                }},
                {"rencontre.equipe.entraineur.fautes", (path, f, c) => {
                    // The number of coach fouls is the length of the fouls array, not a stored
                    // count.
                    f.putText(c.equipe.entraineur.fautes.Length.ToString());
                    return true;
                }},
                {"rencontre.graphique", (path, f, c) => {

                    if (c.rencontre.tempsFiables) {
                        // tempsJeu is an XML duration string. It is converted to whole seconds so
                        // both curves end at the same x value.
                        var listUn = sortAndPreparePoints(c.data.equipes[0].points, (int)XmlConvert.ToTimeSpan(c.data.rencontre.tempsJeu).TotalSeconds);
                        var listDeux = sortAndPreparePoints(c.data.equipes[1].points, (int)XmlConvert.ToTimeSpan(c.data.rencontre.tempsJeu).TotalSeconds);

                        f.graph(listUn, listDeux, true);
                    }
                    return true;
                }},
                {"rencontre.fiabilite", (path, f, c) => {
                    return true;
                }},
                {"rencontre.hider", (path, f, c) => {
                    // When times are unreliable, a white rectangle is painted over the field's
                    // area. This hides whatever the layout draws there.
                    if (c.rencontre.tempsFiables == false) {
                        f.rect(BaseColor.White);
                    }
                    return true;
                }},
                {"rencontre.title2", (path, f, c) => {
                    // The score in the heading is the sum of each team's per-period points, not
                    // the stored score field used by scoreTop.
                    f.putText(c.data.equipes[0].nom + " " + c.data.equipes[0].pointsParPeriode.Sum().ToString() + " - " + c.data.equipes[1].pointsParPeriode.Sum().ToString() + " " + c.data.equipes[1].nom);
                    return true;
                }}
            };

            // Each handler receives the tag's number, and the team and player handlers use it as
            // an index. Handlers with empty bodies still appear as keys, so those tags are known
            // but change no state.
            onTag = new Dictionary<string, Action<string, int, PDFStatsContext>>() {
                {"rencontre", (path, number, c) => {
                    c.rencontre = c.data.rencontre;
                }},
                {"rencontre.equipe", (path, number, c) => {
                    // The number is used directly as a 0-based index into data.equipes, so it can
                    // only be 0 or 1.
                    c.equipe = c.data.equipes[number];
                    c.equipeNum = number;
                }},
                {"rencontre.equipe.statistiques", (path, number, c) => {
                }},
                {"rencontre.equipe.entraineur", (path, number, c) => {
                }},
                {"rencontre.equipe.statistiques.total", (path, number, c) => {
                    // Each statistics sub-tag repoints c.statistiques. Fields rendered after it
                    // read that block until the next sub-tag or player tag replaces it.
                    c.statistiques = c.equipe.statistiques.total;
                }},
                {"rencontre.equipe.statistiques.depart", (path, number, c) => {
                    c.statistiques = c.equipe.statistiques.cinqDepart;
                }},
                {"rencontre.equipe.statistiques.banc", (path, number, c) => {
                    c.statistiques = c.equipe.statistiques.banc;
                }},
                {"rencontre.equipe.statistiques.premiereMT", (path, number, c) => {
                    c.statistiques = c.equipe.statistiques.premiereMT;
                }},
                {"rencontre.equipe.statistiques.secondeMT", (path, number, c) => {
                    c.statistiques = c.equipe.statistiques.secondeMT;
                }},
                {"rencontre.equipe.statistiques.prolongations", (path, number, c) => {
                    c.statistiques = c.equipe.statistiques.prolongations;
                }},
                {"rencontre.equipe.joueur", (path, number, c) => {
                    // Player numbers start at 1, so row 1 takes joueursSorted[0]. With 5 sorted
                    // players, row 6 fails the Count > 5 test and gets null. Clearing statistics
                    // too keeps a missing player from showing the previous player's figures.
                    c.joueur = (c.equipe.joueursSorted.Count > number - 1 ? c.equipe.joueursSorted[number - 1] : null);
                    c.statistiques = (c.joueur == null ? null : c.joueur.statistiques);
                }},
                {"rencontre.officiels.arbitreUn", (path, number, c) => {
                    c.officiel = c.data.officiels.arbitre;
                }},
                {"rencontre.officiels.arbitreDeux", (path, number, c) => {
                    // arbitreDeux maps to the first assistant referee, not to a second referee.
                    c.officiel = c.data.officiels.aideArbitre1;
                }},
                {"rencontre.officiels", (path, number, c) => {
                }}
            };

            // The paths are relative, so they resolve against the process's current directory.
            pages = new Dictionary<string, PDFEngine<PDFStatsContext>>() {
                {"recto", new PDFEngine<PDFStatsContext>("files/pdf/stats_v3_0.xml", onField, onTag)},
                {"verso", new PDFEngine<PDFStatsContext>("files/pdf/stats_v3_1.xml", onField, onTag)},
            };
        }
        /// <summary>
        /// Builds a cumulative score curve of (second, running points) pairs. The events are sorted
        /// by time, and the curve opens at (0,0) and closes at the full playing time. For example,
        /// events of 2 points at 30s and 3 at 95.6s, with tempsJeu 2400, give (0,0), (30,2),
        /// (96,5), (2400,5).
        /// </summary>
        private static List<KeyValuePair<int, int>> sortAndPreparePoints(dataFDMEquipePoints[] points, int tempsJeu)
        {

            // The input is copied into a new list before sorting, so the caller's array keeps its
            // order.
            List<dataFDMEquipePoints> list = new List<dataFDMEquipePoints>(points);
            list.Sort((p1, p2) => (TimeSpan.Compare(p1.tempsTimeSpan, p2.tempsTimeSpan)));

            // The capacity is set for the events plus the opening and closing points.
            List<KeyValuePair<int, int>> ret = new List<KeyValuePair<int, int>>(list.Count + 2);

            int nbPoints = 0;

            ret.Add(new KeyValuePair<int, int>(0, 0));

            foreach (var element in list) {
                nbPoints += (int)element.nb;
                ret.Add(new KeyValuePair<int, int>((int)Math.Round(element.tempsTimeSpan.TotalSeconds), nbPoints));
            }

            // Holds the final total until the end of the game, so the line reaches the right edge
            // even after the last basket.
            ret.Add(new KeyValuePair<int, int>(tempsJeu, nbPoints));

            return ret;
        }
    }
}
