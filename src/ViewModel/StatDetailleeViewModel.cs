/*
 * Backs the detailed statistics tab, with one StatEquipeViewModel per team, each listing its
 * players with check boxes. Afficher turns the checked items into (kind, id) pairs: 'E' with 0 or
 * 1 for team A or B, and 'J' with the player's id from the export context. It then passes them,
 * with the match export, to a background thread that builds the PDF. The worker reports the result
 * through the mediator, or a warning on failure, and clears the wait flag in both cases. Changing
 * the certified shot-entry flag regenerates the PDF at once.
 */
using Basket2.Biblio.PDF;
using Basket2.Model;
using Basket2.Model.Licencies;
using Basket2.Properties;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Input;

namespace Basket2.ViewModel
{
    class StatDetailleeViewModel : TabViewModel<ViewModelBase>
    {
        //Entité 
        private RelayCommand _afficherCommand;
        private bool _waitMsgVisible;

        /// <summary>
        /// Set to true by Afficher and back to false by the worker thread once the PDF is done or
        /// has failed.
        /// </summary>
        public bool WaitMsgVisible
        {
            get
            {
                return _waitMsgVisible;
            }
            set
            {
                _waitMsgVisible = value;
                OnPropertyChanged("WaitMsgVisible");
            }
        }

        public bool SaisieTirOk
        {
            get
            {
                return _rencontre.SaisieTirsCertifieeOk;
            }
            set
            {
                // Only a real change is stored and triggers a new PDF; assigning the same value
                // does nothing.
                if(value != _rencontre.SaisieTirsCertifieeOk)
                {
                    _rencontre.SaisieTirsCertifieeOk = value;
                    Afficher();
                }
            }
        }

        public StatDetailleeViewModel(Rencontre rencontre)
            : base(rencontre)
        {
            StatEquipeViewModel statsEquipe1 = new StatEquipeViewModel(rencontre.EquipeA, rencontre);
            _equipe1ViewModel = statsEquipe1;
            // Only a change of the team name refreshes that team's Nom; other property changes are
            // ignored.
            rencontre.EquipeA.PropertyChanged += (x, y) =>
            {
                if (y.PropertyName == "Nom")
                    statsEquipe1.RefreshData();
            };
            StatEquipeViewModel statsEquipe2 = new StatEquipeViewModel(rencontre.EquipeB, rencontre);
            _equipe2ViewModel = statsEquipe2;
            rencontre.EquipeB.PropertyChanged += (x, y) =>
            {
                if (y.PropertyName == "Nom")
                    statsEquipe2.RefreshData();
            };
        }

        #region commandes
        public ICommand AfficherCommand
        {
            get
            {
                if (_afficherCommand == null)
                {
                    _afficherCommand = new RelayCommand(param => this.Afficher(),
                                                        param => this.CanAfficher);
                }
                return _afficherCommand;
            }
        }
        #endregion

        #region conditions
        /// <summary>
        /// Always true, so the command is always enabled.
        /// </summary>
        protected bool CanAfficher
        {
            get
            {
                return true;
            }
        }
        #endregion

        #region methodes
        public void Afficher()
        {
            try
            {
                List<KeyValuePair<char,uint>> elements = new List<KeyValuePair<char, uint>>();
                // The casts rely on the base fields holding the StatEquipeViewModel instances set
                // in the constructor.
                StatEquipeViewModel[] Equipe = { (_equipe1ViewModel as StatEquipeViewModel), (_equipe2ViewModel as StatEquipeViewModel) };
                // The export is read once and shared by the player id lookups and the worker.
                Import.Model.dataFDM data = _rencontre.ExportFDM;
                foreach (StatEquipeViewModel equipe in Equipe)
                {
                    // A team's own entry comes before its players. For example, team B checked
                    // with one checked player gives ('E', 1) followed by ('J', id).
                    if (equipe.Check)
                    {
                        elements.Add(new KeyValuePair<char, uint>('E', (uint)(equipe.Equipe == EquipeAB.EquipeA ? 0 : 1)));
                    }
                    foreach (StatJoueurViewModel joueur in equipe.Joueurs)
                        if (joueur.Check)
                        {
                            elements.Add(new KeyValuePair<char, uint>('J', data.context.getIdOfJoueur(joueur.Joueur)));
                        }
                }
                // The wait message is shown before the worker starts, and the worker hides it when
                // done.
                WaitMsgVisible = true;
                StatsDetailleesArg arg = new StatsDetailleesArg(data, elements);
                // A separate thread keeps PDF generation off the calling thread. Failures inside
                // it are handled by GenerePDFStatsDetaillees, so the catch below covers only
                // building the list and starting the thread.
                Thread worker = new Thread(new ParameterizedThreadStart(GenerePDFStatsDetaillees));
                worker.Start(arg);
            }
            catch (System.Exception e)
            {
                Basket2.Biblio.Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Erreur lors de la génération de la feuille de statistiques : " + e.Message);
            }
        }

        /// <summary>
        /// Runs on the worker thread; obj is the StatsDetailleesArg passed to Start.
        /// </summary>
        private void GenerePDFStatsDetaillees(Object obj)
        {
            try
            {
                string res = StatsDPDF.genere((obj as StatsDetailleesArg).Data, (obj as StatsDetailleesArg).Elements);
                Basket2.Biblio.Mediator.Instance.SendMessage(Strings.PdfStatsDetaillees, res);
                WaitMsgVisible = false;
            }
            catch (System.Exception e)
            {
                Basket2.Biblio.Mediator.Instance.SendMessage(Strings.WarningMessageBox, "Erreur lors de la génération de la feuille de statistiques : " + e.Message);
                WaitMsgVisible = false;
            }
        }
        #endregion

        /// <summary>
        /// Bundles the export and the element list, because ParameterizedThreadStart passes a
        /// single object.
        /// </summary>
        private class StatsDetailleesArg
        {
            public Import.Model.dataFDM Data { get; private set; }
            public List<KeyValuePair<char, uint>> Elements { get; private set; }
            public StatsDetailleesArg(Import.Model.dataFDM d, List<KeyValuePair<char, uint>> e)
            {
                Data = d;
                Elements = e;
            }
        }
    }
}
