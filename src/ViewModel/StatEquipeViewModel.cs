/*
 * Wraps one team for the statistics tab. It holds a check flag for the team itself and an
 * observable list with one StatJoueurViewModel per player, kept in step with the team's add and
 * remove events. init builds the list, subscribes to those events and sets up a collection view
 * source sorted by Numero. CheckAll sets the team flag and every player's flag at once, and Nom
 * shows the team name upper-cased with diacritics removed.
 */
using Basket2.Model;
using Basket2.Model.Licencies;
using Basket2.View;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Basket2.ViewModel
{
    class StatEquipeViewModel : ViewModelBase
    {
        private bool _check;
        private Equipe _equipe;
        private Rencontre _rencontre;

        public StatEquipeViewModel(Equipe equipe, Rencontre rencontre)
        {
            _equipe = equipe;
            _rencontre = rencontre;
            init();
        }

        #region Entités

        /// <summary>
        /// Paramétrer ItemsSource="{Binding Source={StaticResource ViewSource_Joueurs}}" pour pouvoir 
        /// ordonner les joueurs par numéro dans la ListBox
        /// </summary>
        public EquipeCollectionViewSource JoueursViewSource { get; private set; }
        public ObservableCollection<StatJoueurViewModel> Joueurs { get; private set; }

        public bool Check
        {
            get
            {
                return _check;
            }
            set
            {
                _check = value;
                OnPropertyChanged("Check");
            }
        }

        /// <summary>
        /// Shares _check with Check but raises no notification for either property; only the
        /// players' flags notify.
        /// </summary>
        public bool CheckAll
        {
            get
            {
                return _check;
            }
            set
            {
                _check = value;
                foreach(StatJoueurViewModel sjvm in Joueurs)
                    sjvm.Check = value;
            }
        }

        public EquipeAB Equipe
        {
            get
            {
                return _equipe.LettreEquipe;
            }
        }

        public string Nom
        {
            get
            {
                // Only the getter normalises the name; the setter stores the value as given.
                if(_equipe.Nom != null)
                    return Biblio.Utils.RemoveDiacritics(_equipe.Nom).ToUpper();
                else
                    return null;
            }
            set
            {
                _equipe.Nom = value;
                OnPropertyChanged("Nom");
            }
        }
        #endregion

        #region Méthodes

        private void init()
        {
            // Ajout des joueurs sur le terrain
            List<StatJoueurViewModel> tmpJoueurs = _equipe.Joueurs.Select(joueur => new StatJoueurViewModel(joueur)).ToList();

            //ajout dynamique de joueurs
            _equipe.JoueurAddedToEquipe += OnJoueurAdded;
            _equipe.JoueurRemovedFromEquipe += OnJoueurDeleted;

            Joueurs = new ObservableCollection<StatJoueurViewModel>();
            foreach (StatJoueurViewModel tmp in tmpJoueurs)
                Joueurs.Add(tmp);

            // definition des entités pour la collectionViewSource joueur
            JoueursViewSource = new EquipeCollectionViewSource();
            JoueursViewSource.Equipe = _equipe.LettreEquipe;
            // The view source wraps this same collection, so later Add and Remove calls show up in
            // sorted order.
            JoueursViewSource.Source = Joueurs; // Source const
            JoueursViewSource.SortDescriptions.Add(new SortDescription("Numero", ListSortDirection.Ascending));
        }

        /// <summary>
        /// Called when the team's Nom changes, so the normalised name is read again.
        /// </summary>
        public void RefreshData()
        {
            OnPropertyChanged("Nom");
        }

        /// <summary>
        /// Methode appelée lors de l'ajout d'un nouveau joueur
        /// </summary>
        private void OnJoueurAdded(object sender, LicencieEventArgs<Joueur> e)
        {
            // Each new player gets an unchecked wrapper appended to the list, and the view source
            // handles the sorting.
            StatJoueurViewModel tmpJ = new StatJoueurViewModel(e.Licencie);
            Joueurs.Add(tmpJ);
        }

        /// <summary>
        /// Methode appelée lors de l'evenement delete
        /// </summary>
        private void OnJoueurDeleted(object sender, LicencieEventArgs<Joueur> e)
        {
            StatJoueurViewModel tmpJ = new StatJoueurViewModel(e.Licencie);
            Joueurs.Remove(tmpJ);
        }
        #endregion
    }
}
