/*
 * View model for one team's history tab that uses an event collection passed in by the caller, and
 * also raises Score whenever the team's score changes.
 */
using Basket2.Model;
using Basket2.Model.Evenements;

namespace Basket2.ViewModel
{
    class EquipeHistoTabViewModel : EquipeViewModel
    {
        public EquipeHistoTabViewModel(Equipe equipe, Rencontre rencontre, Biblio.UpdateObservableCollection<EvenementViewModel> evenements)
            : base(equipe, rencontre, evenements)
        {
            _equipe.Stats.ScoreEquipeChanged += (x, y) => { OnPropertyChanged("Score"); };
        }
    }
}
