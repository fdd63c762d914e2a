using System.Collections.Generic;
using System.IO;
using Basket2.Biblio.PDF;
using Basket2.Import.Model;
using Basket2.Model;
using Basket2.Model.Utils;
using Basket2.Modules.Async;

namespace Basket2.Modules
{
    /// <summary>
    /// Écrit les documents PDF d'une rencontre (feuille de marque, statistiques, remarques,
    /// historique, statistiques détaillées) dans un dossier, par défaut celui de la rencontre sur
    /// le PC. Chaque fichier est nommé "Type_[NomDossierRencontre].pdf".
    /// </summary>
    class ExportRencontreToPDFTask : ASyncTask<List<PdfDocEntry>>
    {
        private readonly Rencontre _rencontre;
        private readonly string _dossier;

        /// <summary>
        /// Deux exports de la même rencontre à la fois (Lock à la clôture, puis l'onglet de fin)
        /// écrivent les mêmes fichiers : chaque fichier est écrit par un seul à la fois.
        /// </summary>
        private static readonly object _verrou = new object();

        public ExportRencontreToPDFTask(Rencontre rencontre)
            : this(rencontre, rencontre.CheminSauvegardePC)
        {
        }

        public ExportRencontreToPDFTask(Rencontre rencontre, string dossier)
        {
            _rencontre = rencontre;
            _dossier = dossier;
        }

        public override List<PdfDocEntry> run()
        {
            setCurrentActionAndProgress("Génération des documents", 0);
            Directory.CreateDirectory(_dossier);
            dataFDM data = _rencontre.ExportFDM;
            List<PdfDocEntry> documents = new List<PdfDocEntry>();

            documents.Add(ecrire("Feuille de marque", "Feuille_de_Marque", s => PDFMarque.genere(data, s, null)));
            setProgress(20);
            documents.Add(ecrire("Feuille récapitulative", "Statistiques", s => StatsPDF.genere(data, s, null)));
            setProgress(40);
            documents.Add(ecrire("Statistiques détaillées", "Statistiques_Detaillees", s => StatsDPDF.genere(data, s)));
            setProgress(60);
            documents.Add(ecrire("Remarques", "Remarques", s => PDFRemarques.genere(data, s, null)));
            setProgress(80);
            documents.Add(ecrire("Historique", "Historique", s => PDFHisto.genere(data, s, null)));
            setCurrentActionAndProgress("Documents générés", 100);
            return documents;
        }

        private PdfDocEntry ecrire(string typeDocument, string prefixe, System.Action<System.IO.Stream> generer)
        {
            string nom = prefixe + "_[" + _rencontre.NomDossierRencontre + "].pdf";
            string chemin = Path.Combine(_dossier, nom);
            lock (_verrou)
            {
                using (FileStream fichier = File.Create(chemin))
                {
                    generer(fichier);
                }
            }
            return new PdfDocEntry(typeDocument, nom, chemin) { FullPath = chemin };
        }
    }
}
