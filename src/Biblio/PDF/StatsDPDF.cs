/*
 * Builds a multi-page PDF of per-team and per-player shot statistics for one match from an XML
 * page template run by PDFEngine. A list of ('E', team index) and ('J', player id) pairs is walked
 * by an enumerator kept in a shared PDFDStatsContext. Each time the "rencontre.stats" tag callback
 * fires, it loads the next element's name and points and advances the enumerator. Field callbacks
 * then fill text, court diagrams and warnings from that context. The static callback tables are
 * built by init on the first generation call.
 */
using Basket2.Import.Model;
using Basket2.Modules.PDF.Generator;
using Basket2.Modules.Utils;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Basket2.Biblio.PDF
{
    static class StatsDPDF
    {
        /// <summary>
        /// Mutable state shared by the page loop and every callback for the whole document: the
        /// "rencontre" tag sets rencontre, and the "rencontre.stats" tag sets nom and points.
        /// </summary>
        private class PDFDStatsContext
        {
            public dataFDM data;
            public dataFDMRencontre rencontre;
            /// <summary>
            /// Kept as a field of a class so MoveNext in the tag callback advances this same
            /// enumerator; List enumerators are structs, so a copy in a local would advance only
            /// the copy.
            /// </summary>
            public List<KeyValuePair<char, uint>>.Enumerator elements;
            public string nom;
            /// <summary>
            /// Set when the enumerator is primed and after each advance; the page loop stops once
            /// it is false.
            /// </summary>
            public bool hasMore;
            public List<dataFDMEquipePoints> points;
        }

        /// <summary>
        /// Period labels keyed 1 to 5, read by the "rencontre.stats.text" field; any other nb1
        /// makes the lookup throw.
        /// </summary>
        private static Dictionary<int, string> textes;
        private static Dictionary<string, PDFEngine<PDFDStatsContext>> pages;
        private static Dictionary<string, Func<string, PDFEngineField, PDFDStatsContext, Boolean>> onField;
        private static Dictionary<string, Action<string, int, PDFDStatsContext>> onTag;

        /// <summary>
        /// Orders elements as team 0, then team 0's players, then team 1 and its players, so each
        /// team page comes before its players' pages. Indexes equipes[0] and equipes[1], so data
        /// needs at least two teams.
        /// </summary>
        private static List<KeyValuePair<char, uint>> getCompleteList(dataFDM data)
        {
            var ls = new List<KeyValuePair<char, uint>>();
            for(uint i = 0; i <  2; ++i)
            {
                ls.Add(new KeyValuePair<char, uint>('E',i)); // 'E' : Element equipe
                foreach(var player in data.equipes[i].joueurs)
                {
                    ls.Add(new KeyValuePair<char, uint>('J', player.id)); // 'J' : joeur
                }
            }
            return ls;
        }

        public static void genere(dataFDM data, System.IO.Stream stream)
        {
            genere(data, stream, getCompleteList(data), null);
        }
        /// <summary>
        /// Writes to a new temporary file and returns its path; the caller owns the file.
        /// </summary>
        public static string genere(dataFDM data)
        {
            return genere(data, getCompleteList(data));
        }
        public static string genere(dataFDM data, List<KeyValuePair<char, uint>> elements)
        {
            string outPath = System.IO.Path.GetTempFileName();
            using (var stream = File.Create(outPath))
            {
                genere(data, stream, elements, null);
            }
            return outPath;
        }
        /// <summary>
        /// The stream stays open after the document closes because CloseStream is false, so the
        /// caller still owns and disposes it.
        /// </summary>
        public static void genere(dataFDM data, System.IO.Stream stream, List<KeyValuePair<char, uint>> elements, PDFLogger logger)
        {
            // Callback tables are created on the first call and reused afterwards.
            if (pages == null || onField == null || onTag == null)
                init();
            var document = new Document(PageSize.A4, 0, 0, 0, 0);
            var writer = PdfWriter.GetInstance(document, stream);
            writer.CloseStream = false;
            document.Open();
            var cb = writer.DirectContent;

            var ctx = new Dictionary<string, Object>();
            var dataCtx = new PDFDStatsContext();
            dataCtx.data = data;
            dataCtx.elements = elements.GetEnumerator();
            // Primes the enumerator; with an empty list hasMore is false, but the do-while still
            // renders one page, on which the stats tag clears nom and points.
            dataCtx.hasMore = dataCtx.elements.MoveNext();

            do
            {
                // Each firing of the "rencontre.stats" tag during this render consumes one
                // element.
                pages["page"].addToPdf(dataCtx, cb, document, writer, ctx, logger);
            } while (dataCtx.hasMore);

            document.Close();
        }

        private static void init()
        {
            textes = new Dictionary<int, string> { { 1, "Période 1" }, { 2, "Période 2" }, { 3, "Période 3" }, { 4, "Période 4" }, { 5, "Prolongations" } };

            onField = new Dictionary<string, Func<string, PDFEngineField, PDFDStatsContext, bool>> {
                { "rencontre.logo" , (path,f,c) => { f.putImage("logo", c.rencontre.image); return true; } },
                { "rencontre.id"   , (path,f,c) => { f.putText(c.rencontre.id.ToString()); return true; } },
                { "rencontre.lieu" , (path,f,c) => { f.putText(c.rencontre.lieu);          return true; } },
                { "rencontre.heure", (path,f,c) => { f.putText(c.rencontre.dateHeure.ToString("HH:mm"));    return true; } },
                { "rencontre.date" , (path,f,c) => { f.putText(c.rencontre.dateHeure.ToString("dd/MM/yy")); return true; } },
                { "rencontre.arbitres" , (path,f,c) => {
                    var ls = new List<String>();
                    // An official is added only when present; with none the field gets an empty
                    // string. Entries are joined with ", ".
                    if (c.data.officiels.arbitre != null)
                        ls.Add(c.data.officiels.arbitre.nom + " " + StringsUtils.firstLetter(c.data.officiels.arbitre.prenom,"."));
                    if (c.data.officiels.aideArbitre1 != null)
                        ls.Add(c.data.officiels.aideArbitre1.nom + " " + StringsUtils.firstLetter(c.data.officiels.aideArbitre1.prenom, "."));
                    if (c.data.officiels.aideArbitre2 != null)
                        ls.Add(c.data.officiels.aideArbitre2.nom + " " + StringsUtils.firstLetter(c.data.officiels.aideArbitre2.prenom, "."));
                    f.putText(String.Join(", ", ls));
                    return true;
                } },
                { "rencontre.stats"          , (path,f,c) => { return c.points == null; } },
                { "rencontre.stats.nom"      , (path,f,c) => { f.putText(c.nom);                                                                                                                                                                                                                                              return true; } },
                { "rencontre.stats.text"     , (path,f,c) => { f.putText(textes[f.nb1]);                                                                                                                                                                                                                                      return true; } },
                { "rencontre.stats.terrain"  , (path,f,c) => {
                    // nb1 selects the court: 0 means all periods, 1 up to the regular period count
                    // means that period, and 5 means every period after the regular ones. Example:
                    // with 2 periods per half, nb1 = 3 keeps periode 3 and nb1 = 5 keeps periode 5
                    // and up. Only points with nb above 1 are kept.
                    List<dataFDMEquipePoints> points = null;
                    if (f.nb1 == 0)
                    {
                        points = c.points.Where((p) => p.nb > 1 ).ToList();
                    }
                    else if(f.nb1 <= c.rencontre.periodesPremiereMT+ c.rencontre.periodesSecondeMT)
                    {
                        // This test comes first, so when the regular count is 5 or more, nb1 = 5
                        // selects the single period 5 rather than the overtime.
                        points = c.points.Where((p) => p.periode == f.nb1 && p.nb > 1 ).ToList();
                    }
                    else if (f.nb1 == 5)
                    {
                        points = c.points.Where((p) => p.periode > c.rencontre.periodesPremiereMT + c.rencontre.periodesSecondeMT && p.nb > 1).ToList();
                    }
                    f.terrain(points);
                    // When nb1 matches no case, the court is drawn with no points and crossed with
                    // a black diagonal.
                    if(points == null)
                        f.diagonale(BaseColor.Black);
                    return true;
                } },
                { "rencontre.fiabilite"      , (path,f,c) => {
                    // The warning is written only when positions are not flagged as reliable;
                    // otherwise the field stays blank.
                    if( ! c.rencontre.positionsFiables )
                        f.putText("Attention : les positions de tir n'ont pas été signalées comme fiables");
                    return true;
                } },
                { "rencontre.title"          , (path,f,c) => { f.putText(c.data.equipes[0].nom + " " + c.data.equipes[0].pointsParPeriode.Sum() + " - " + c.data.equipes[1].pointsParPeriode.Sum() + " " + c.data.equipes[1].nom); return true; } }

            };

            // The rencontre.* fields read c.rencontre, which stays null until the "rencontre" tag
            // has fired.
            onTag = new Dictionary<string, Action<string, int, PDFDStatsContext>> {
                { "rencontre"        , (path,number,c) => { c.rencontre = c.data.rencontre;
                } },
                { "rencontre.stats"  , (path,number,c) => { if (c.hasMore)
                {
                    // Key 'E' carries a team index and 'J' a player id; any other key throws, so
                    // element lists passed to genere must use only these two.
                    var current = c.elements.Current;
                    switch(current.Key)
                    {
                        case 'E':
                            // Index 0 is labelled A and any other index B.
                            c.nom = "Equipe " + c.data.equipes[c.elements.Current.Value].nom + " (" +  (c.elements.Current.Value == 0 ? 'A' : 'B')  + ")";
                            c.points = c.data.equipes[c.elements.Current.Value].points.ToList();
                            break;
                        case 'J':
                            var player = c.data.joueursById[c.elements.Current.Value];
                            // Any equipe value other than 0 is treated as team 1 (B).
                            var team = c.data.equipes[player.equipe == 0 ? 0 : 1].nom + " (" + (player.equipe == 0 ? 'A' : 'B') + ")";
                            c.nom = player.nom + " " + StringsUtils.firstLetter(player.prenom,".") + " - "+team;
                            // The player's points are taken from his team's list by matching
                            // idJoueur to the element value.
                            c.points = c.data.equipes[player.equipe == 0 ? 0 : 1].points.Where((p) => p.idJoueur == c.elements.Current.Value).ToList();
                            break;
                        default:
                            throw new Exception();
                    }
                    // Advancing only after the data is loaded lets the page loop see whether
                    // another element remains.
                    c.hasMore = c.elements.MoveNext();
                } else
                    {
                        // Once the elements run out, nom and points are cleared; the
                        // "rencontre.stats" field callback returns true only in this state.
                        c.nom = null;
                        c.points = null;
                    } 
                } }
            };

            pages = new Dictionary<string, PDFEngine<PDFDStatsContext>>();
            // The template path is relative, so it is resolved against the process working
            // directory.
            pages.Add("page", new PDFEngine<PDFDStatsContext>("files\\pdf\\stats_detaillees.xml", onField, onTag));
        }
    }
}
