/*
 * Renders one fully filled match sheet model through the four PDF generators and checks the output
 * by parsing each page's content stream with iTextSharp. Equipe and Rencontre build the model.
 * TextesPlaces walks each page's operators to collect the strings drawn by text-showing operators,
 * together with the baseline height from the last Tm, and Textes keeps only the strings. The
 * checks look for upper-cased team and player names, both final scores, an incident motif beside
 * its label and the dash state of the chart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Basket2.Biblio.PDF;
using Basket2.Import.Model;
using iTextSharp.text.pdf;
using Xunit;

namespace Basket2.Tests
{
    public class PdfTests
    {
        // Comme dataFDMEquipe : seuls les joueurs et le total de l'équipe ont un temps de jeu.
        private static dataFDMStatistiques Stats(uint points, string tempsDeJeu = null)
        {
            // The shot count is half the points with integer division, so 15 points give 7 shots.
            return new dataFDMStatistiques { nbPoints = points, nbTirs = points / 2, tempsDeJeu = tempsDeJeu };
        }

        /// <summary>
        /// Players get ids and licences from id plus their index and shirt numbers from 4. Each
        /// player has one personal foul in period 1, and the first five start, with the first as
        /// captain. Each point entry's period is 1 + i*4/count with integer division, so with 40
        /// entries indexes 0 to 9 fall in period 1 and 30 to 39 in period 4. Its time is 20 seconds
        /// times the index.
        /// </summary>
        private static dataFDMEquipe Equipe(string nom, uint id, string[] noms, uint[] paniers)
        {
            dataFDMEquipeJoueur[] joueurs = noms.Select((n, i) => new dataFDMEquipeJoueur
            {
                id = id + (uint)i, nom = n, prenom = "Jean", numero = (uint)(4 + i), licence = "VT00" + (id + i),
                isDepart = i < 5, capitaine = i == 0, capitaineDbtMatch = i == 0, statistiques = Stats(10, "PT10M30S"),
                fautes = new[] { new dataFDMFaute { id = id + (uint)i, type = typeFaute.P, periode = 1 } }
            }).ToArray();
            // Un panier par quart temps, tiré par le premier joueur.
            dataFDMEquipePoints[] points = paniers.Select((nb, i) => new dataFDMEquipePoints
            {
                nb = nb, periode = (uint)(1 + i * 4 / paniers.Length), maillot = 4, idJoueur = id, posX = 700, posY = 200,
                temps = System.Xml.XmlConvert.ToString(TimeSpan.FromSeconds(20 * i))
            }).ToArray();
            dataFDMEquipeStatistiques stats = new dataFDMEquipeStatistiques
            {
                total = Stats(30, "PT40M"), cinqDepart = Stats(20), banc = Stats(10), premiereMT = Stats(15), secondeMT = Stats(15),
                prolongations = Stats(0), avantageMaximumTemps = "PT5M", dureeAvantage = "PT20M"
            };
            // The score is the sum of the point entries, cast to int because Enumerable.Sum has no
            // uint overload: 5×3 + 25×2 + 10×1 = 75 and 28×2 + 12×1 = 68 for the two teams.
            return new dataFDMEquipe
            {
                nom = nom, id = "BCO" + id, score = (uint)paniers.Sum(p => (int)p), joueurs = joueurs, points = points, statistiques = stats,
                entraineur = new dataFDMEntraineur { nom = "Coach" + nom, prenom = "Paul", licence = "VT99" + id, fautes = new dataFDMFaute[0] },
                tempsMorts = new[] { new dataFDMEquipeTempsMort { periode = 1, minute = 7, count = 1 } },
                fautesEquipe = new[] { new dataFDMEquipeFaute { id = 1, periode = 2 } }
            };
        }

        private static dataFDM Rencontre()
        {
            // The image is read from files/images next to the test binaries, so every test in this
            // class needs that file copied there.
            dataFDM data = new dataFDM
            {
                rencontre = new dataFDMRencontre
                {
                    id = "42", lieu = "Gymnase Jean Moulin", poule = "A", dateHeure = new DateTime(2024, 3, 9, 20, 30, 0),
                    categorie = new dataFDMRencontreCategorie { Value = "Seniors" }, championnat = new dataFDMRencontreChampionnat { Value = "Regionale 2" },
                    coordonnees = "Ligue de basket\nrue du Stade", version = "2.0", periodesPremiereMT = 2, periodesSecondeMT = 2,
                    image = File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "files", "images", "jalsavia.png")),
                    periodeFin = 4, periodeFinSpecified = true, licences = new Licence[0], tempsJeu = "PT40M", tempsFiables = true, positionsFiables = true
                },
                equipes = new[]
                {
                    // 75 points en 30 paniers, 68 en 28.
                    Equipe("Aigles de Vienne", 100, new[] { "Martin", "Bernard", "Durand", "Petit", "Moreau", "Fournier" },
                        Enumerable.Repeat(3u, 5).Concat(Enumerable.Repeat(2u, 25)).Concat(Enumerable.Repeat(1u, 10)).ToArray()),
                    Equipe("Ours de Brive", 200, new[] { "Lefebvre", "Garnier", "Roussel", "Mercier", "Blanc", "Guerin", "Faure" },
                        Enumerable.Repeat(2u, 28).Concat(Enumerable.Repeat(1u, 12)).ToArray())
                },
                officiels = new dataFDMOfficiels
                {
                    arbitre = new dataFDMOfficiel { nom = "Arbitrum", prenom = "Luc", licence = "VT555" },
                    aideArbitre1 = new dataFDMOfficiel { nom = "Secundus", prenom = "Marc", licence = "VT556" },
                    marqueur = new dataFDMOfficiel { nom = "Scriptor", prenom = "Anne", licence = "VT557" }
                },
                incidents = new dataFDMIncident[0], reserves = new dataFDMReserve[0], reclamations = new dataFDMReclamation[0],
                // La faute technique de l'entraîneur A, au verso de la feuille de marque.
                fautes = new dataFDMFautes { faute = new[] { new dataFDMFautesFaute { id = 999 } }, signatures = new dataFDMFautesSignatures() },
                remarques = new[] { new dataFDMRemarque { equipeSpecified = true, equipe = EquipeAB.B, motif = "Panneau de marque en panne" } },
                historique = new dataFDMHistorique
                {
                    Items = new[]
                    {
                        new baseEvent { id = 1, periode = 0, tempsJeu = "PT0S", heure = new DateTime(2024, 3, 9, 20, 25, 0), description = "Debut de la rencontre" },
                        new baseEvent { id = 2, periode = 1, tempsJeu = "PT1M5S", equipeSpecified = true, equipe = EquipeAB.A, description = "Panier de Martin" }
                    }
                }
            };
            // Set after construction because Equipe gives the coach no fouls. Its id 999 matches
            // the foul listed for the back of the sheet, and the first test checks its motif
            // upper-cased.
            data.equipes[0].entraineur.fautes = new[] { new dataFDMFaute { id = 999, type = typeFaute.C, periode = 2, technique = true, motif = "Contestation" } };
            return data;
        }

        /// <summary>
        /// Chaînes écrites par les opérateurs de texte (Tj, TJ, ', ") de chaque page.
        /// </summary>
        private static List<string> Textes(MemoryStream pdf)
        {
            return TextesPlaces(pdf).Select(t => t.Key).ToList();
        }

        /// <summary>
        /// Les mêmes chaînes, chacune avec la hauteur de sa ligne de base (dernier Tm).
        /// </summary>
        private static List<KeyValuePair<string, float>> TextesPlaces(MemoryStream pdf)
        {
            List<KeyValuePair<string, float>> textes = new List<KeyValuePair<string, float>>();
            // ToArray copies the whole stream whatever its position, so the generator may leave it
            // at the end.
            PdfReader reader = new PdfReader(pdf.ToArray());
            for (int page = 1; page <= reader.NumberOfPages; page++)
            {
                // Each Parse call fills operandes with one operation's operands followed by its
                // operator as the last element, and returns an empty list at the end of the
                // stream.
                PdfContentParser parser = new PdfContentParser(new PrTokeniser(reader.GetPageContent(page)));
                List<PdfObject> operandes = new List<PdfObject>();
                // Holds the last Tm seen on this page; text drawn before any Tm on the page gets
                // 0.
                float y = 0;
                while (parser.Parse(operandes).Count > 0)
                {
                    string op = operandes[operandes.Count - 1].ToString();
                    if (op == "Tm")
                    {
                        // Tm takes six numbers a b c d e f; the one just before the operator is f,
                        // the vertical translation of the text matrix.
                        y = ((PdfNumber)operandes[operandes.Count - 2]).FloatValue;
                    }
                    // For each of these operators the string, or the TJ array, is the operand just
                    // before the operator.
                    if (op == "Tj" || op == "TJ" || op == "'" || op == "\"")
                    {
                        PdfObject o = operandes[operandes.Count - 2];
                        IEnumerable<PdfObject> morceaux = o.IsArray() ? ((PdfArray)o).ArrayList : new List<PdfObject> { o };
                        // TJ arrays mix strings with spacing numbers, so only the strings are
                        // joined. Each byte becomes one char, which reads single-byte encoded text
                        // only.
                        textes.Add(new KeyValuePair<string, float>(string.Concat(morceaux.OfType<PdfString>().Select(s => new string(s.GetBytes().Select(b => (char)b).ToArray()))), y));
                    }
                }
            }
            reader.Close();
            return textes;
        }

        [Fact]
        public void La_feuille_de_marque_donne_equipes_joueurs_et_score()
        {
            MemoryStream pdf = new MemoryStream();
            PDFMarque.genere(Rencontre(), pdf, null);
            List<string> textes = Textes(pdf);
            Assert.Contains("AIGLES DE VIENNE", textes);
            Assert.Contains("OURS DE BRIVE", textes);
            Assert.Contains("MARTIN J. (CAP)", textes);
            Assert.Contains("FAURE J.", textes);
            // Une fois dans les totaux de la marque courante, une fois au score final.
            Assert.Equal(2, textes.Count(t => t == "75"));
            Assert.Equal(2, textes.Count(t => t == "68"));
            // The coach's technical foul motif appears upper-cased on the sheet.
            Assert.Contains("CONTESTATION", textes);
        }

        [Fact]
        public void Au_verso_le_motif_d_un_incident_est_ecrit_a_cote_de_son_libelle()
        {
            dataFDM data = Rencontre();
            // One incident replaces the empty list; its motif is expected upper-cased on the back
            // of the sheet.
            data.incidents = new[] { new dataFDMIncident { motif = "Ballon perce", moment = moment.Pendant, signatures = new dataFDMIncidentSignatures() } };
            MemoryStream pdf = new MemoryStream();
            PDFMarque.genere(data, pdf, null);
            List<KeyValuePair<string, float>> textes = TextesPlaces(pdf);
            // Single also fails if the motif is drawn more than once.
            float motif = textes.Single(t => t.Key == "BALLON PERCE").Value;
            // The comparison is exact, so the label and the motif must be placed with the same Tm
            // value, on one baseline.
            Assert.Contains(textes, t => t.Key == "Motif" && t.Value == motif);
        }

        [Fact]
        public void La_feuille_recapitulative_donne_equipes_joueurs_et_score()
        {
            MemoryStream pdf = new MemoryStream();
            StatsPDF.genere(Rencontre(), pdf, null);
            List<string> textes = Textes(pdf);
            // The summary sheet joins the upper-cased team names around both scores in a single
            // string.
            Assert.Contains("AIGLES DE VIENNE 75 - 68 OURS DE BRIVE", textes);
            // Player names appear upper-cased as surname followed by full first name.
            Assert.Contains("MARTIN JEAN", textes);
            Assert.Contains("LEFEBVRE JEAN", textes);
        }

        [Fact]
        public void Apres_la_courbe_pointillee_du_graphique_les_traits_redeviennent_pleins()
        {
            MemoryStream pdf = new MemoryStream();
            StatsPDF.genere(Rencontre(), pdf, null);
            // Tableaux de tirets des opérateurs d, page par page.
            PdfReader reader = new PdfReader(pdf.ToArray());
            // One list per page, holding the dash arrays set by d operators.
            List<List<PdfArray>> tirets = new List<List<PdfArray>>();
            for (int page = 1; page <= reader.NumberOfPages; page++)
            {
                PdfContentParser parser = new PdfContentParser(new PrTokeniser(reader.GetPageContent(page)));
                List<PdfObject> operandes = new List<PdfObject>();
                tirets.Add(new List<PdfArray>());
                while (parser.Parse(operandes).Count > 0)
                {
                    // The d operator takes a dash array and a phase, so operandes[0] is the array.
                    if (operandes[operandes.Count - 1].ToString() == "d")
                        tirets[page - 1].Add((PdfArray)operandes[0]);
                }
            }
            reader.Close();
            // La courbe de l'équipe B est en tirets, puis un tableau vide remet le trait plein.
            List<PdfArray> graphique = tirets.Single(p => p.Any(t => t.Size > 0));
            // After skipping the leading solid settings, the first remaining item is the dashed
            // one, and an empty array must come later to restore solid lines.
            Assert.Contains(graphique.SkipWhile(t => t.Size == 0), t => t.Size == 0);
        }

        [Fact]
        public void L_historique_donne_equipes_score_et_evenements()
        {
            MemoryStream pdf = new MemoryStream();
            PDFHisto.genere(Rencontre(), pdf, null);
            List<string> textes = Textes(pdf);
            Assert.Contains("AIGLES DE VIENNE 75 - 68 OURS DE BRIVE", textes);
            // Event descriptions keep their original case in the history.
            Assert.Contains("Panier de Martin", textes);
        }

        [Fact]
        public void Les_remarques_donnent_equipes_score_et_remarque()
        {
            MemoryStream pdf = new MemoryStream();
            PDFRemarques.genere(Rencontre(), pdf, null);
            List<string> textes = Textes(pdf);
            Assert.Contains("AIGLES DE VIENNE 75 - 68 OURS DE BRIVE", textes);
            // The remark appears with its original case, not upper-cased.
            Assert.Contains("Panneau de marque en panne", textes);
        }
    }
}
