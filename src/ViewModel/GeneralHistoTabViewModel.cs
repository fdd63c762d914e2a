/*
 * Supplies the general history tab. It shows a view over the whole shared event collection, newest
 * first by descending ID, and a tab title that follows the match phase and period.
 */
using Basket2.Biblio;
using Basket2.Model;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Basket2.ViewModel
{
    internal class GeneralHistoTabViewModel : ViewModelBase
    {
        private Rencontre _rencontre;
        /// <summary>
        /// Reference to the caller's shared collection; the view below reads the same instance.
        /// </summary>
        private UpdateObservableCollection<EvenementViewModel> _evenements;

        /// <summary>
        /// EquipeEvenement (HistoriqueEquipe).
        /// </summary>
        public CollectionViewSource EquipeEvenements { get; private set; }

        /// <summary>
        /// Titre du Tab en fonction de la période en cours.
        /// </summary>
        public String Periode
        {
            get
            {
                // Both pre-match phases show the same title, and during the match the current
                // period's text is used. Any other phase gives an empty string.
                switch (_rencontre.PhaseRencontre)
                {
                    case TypePhaseRencontre.SaisieAdministrative:
                        return "Av. Match";

                    case TypePhaseRencontre.AvantMatch:
                        return "Av. Match";

                    case TypePhaseRencontre.Match:
                        return _rencontre.Periode.ToString();

                    case TypePhaseRencontre.ApresMatch:
                        return "Ap. Match";

                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Constructeur GeneralHistoTabViewModel.
        /// </summary>
        /// <param name="rencontre"></param>
        /// <param name="evenements"></param>
        public GeneralHistoTabViewModel(Rencontre rencontre, UpdateObservableCollection<EvenementViewModel> evenements)
        {
            _rencontre = rencontre;
            // A plain CollectionViewSource with no filter, so every event of the match is listed,
            // unlike the team tabs.
            EquipeEvenements = new CollectionViewSource();
            _evenements = evenements;

            EquipeEvenements.Source = evenements;

            EquipeEvenements.SortDescriptions.Add(new SortDescription("ID", System.ComponentModel.ListSortDirection.Descending));

            // Both phase and period changes re-raise Periode, since the title depends on each of
            // them.
            _rencontre.PhaseRencontreChanged += (sender, e) => { OnPropertyChanged("Periode"); };

            _rencontre.PeriodeChanged += (sender, e) => { OnPropertyChanged("Periode"); };
        }
    }
}
