/*
 * Generic base for match-sheet tabs that hold one view model per team plus a general view model of
 * type T. When the match has a bench configuration that isn't the default, Equipe1ViewModel and
 * Equipe2ViewModel swap: each reads and writes the other team's backing field, so the bench sides
 * flip without rebuilding any view model. Each team setter notifies both team properties and the
 * left and right board names together.
 */
using Basket2.Biblio;
using Basket2.Model;
using Basket2.Properties;

namespace Basket2.ViewModel
{
    /// <summary>
    /// Classe de base des Tabs de la feuille de match ayant des redondances de ViewModel pour chaque equipe
    /// </summary>
    class TabViewModel<T> : ViewModelBase where T : ViewModelBase
    {
        protected Model.Rencontre _rencontre;

        protected ViewModelBase _equipe1ViewModel;
        public ViewModelBase Equipe1ViewModel
        {
            // Example: with ConfigBancEquipe set and ConfigParDefaut false, this returns
            // _equipe2ViewModel; with no configuration (null) or the default one, it returns
            // _equipe1ViewModel.
            get { return (_rencontre.ConfigBancEquipe != null && !_rencontre.ConfigBancEquipe.ConfigParDefaut)
                            ? _equipe2ViewModel : _equipe1ViewModel; }
            set
            {
                if (_equipe1ViewModel != value)
                {
                    // The write goes to the same field the getter reads under the current
                    // configuration, so reading back returns the assigned value.
                    if (_rencontre.ConfigBancEquipe != null && !_rencontre.ConfigBancEquipe.ConfigParDefaut) 
                        _equipe2ViewModel = value;
                    else 
                        _equipe1ViewModel = value;

                    // All four names are raised together, since assigning one field changes what
                    // each of them shows.
                    OnPropertyChanged("Equipe1ViewModel");
                    OnPropertyChanged("Equipe2ViewModel");
                    OnPropertyChanged("EquipeLeftBoardViewModel");
                    OnPropertyChanged("EquipeRightBoardViewModel");
                }
            }
        }

        protected ViewModelBase _equipe2ViewModel;
        public ViewModelBase Equipe2ViewModel
        {
            get { return (_rencontre.ConfigBancEquipe != null && !_rencontre.ConfigBancEquipe.ConfigParDefaut)
                            ? _equipe1ViewModel : _equipe2ViewModel; }
            set
            {
                if (_equipe2ViewModel != value)
                {
                    if (_rencontre.ConfigBancEquipe != null && !_rencontre.ConfigBancEquipe.ConfigParDefaut)
                        _equipe1ViewModel = value;
                    else
                        _equipe2ViewModel = value;

                    OnPropertyChanged("Equipe1ViewModel");
                    OnPropertyChanged("Equipe2ViewModel");
                    OnPropertyChanged("EquipeLeftBoardViewModel");
                    OnPropertyChanged("EquipeRightBoardViewModel");
                }
            }
        }

        protected T _generalViewModel;
        public T GeneralViewModel
        {
            get { return _generalViewModel; }
            set
            {
                // T is a reference type here, so this is a reference comparison; assigning the
                // same instance raises no notification.
                if (_generalViewModel != value)
                {
                    _generalViewModel = value;
                    OnPropertyChanged("GeneralViewModel");
                }
            }
        }

        public TabViewModel(Model.Rencontre rencontre)
        {
            _rencontre = rencontre;
            DisplayName = Strings.TabViewModel_DisplayName;
        }

        /// <summary>
        /// Retire les abonnements au Mediator des ViewModels d'équipe, quand la rencontre est remplacée.
        /// </summary>
        public virtual void Desinscrire()
        {
            (_equipe1ViewModel as EquipeViewModel)?.Desinscrire();
            (_equipe2ViewModel as EquipeViewModel)?.Desinscrire();
        }
    }
}
