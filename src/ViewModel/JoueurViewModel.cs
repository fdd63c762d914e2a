/*
 * Presents one player on top of the shared licence-holder view model. The shirt number and
 * on-court flag are written through to the model, while fouls, points and Ev are read from the
 * player's detailed statistics. Its delete command raises RequestDelete immediately, with no
 * confirmation.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Windows.Input;
using Basket2.Model.Licencies;
using Basket2.Properties;
using JetBrains.Annotations;

namespace Basket2.ViewModel
{
    [UsedImplicitly]
    class JoueurViewModel : LicencieViewModel
    {
        private RelayCommand _deleteCommand;

        /// <summary>
        /// This is the same object the base holds as Licencie, typed as Joueur for the player-only
        /// members; it is protected so derived view models can reach it.
        /// </summary>
        protected Joueur _joueur;
        public Joueur Joueur
        {
            get { return _joueur; }
        }
        
        public int Numero
        {
            // Writes go straight to the model, then the change is announced under this view
            // model's name.
            get { return _joueur.NumMaillot; }
            set
            {
                _joueur.NumMaillot = value;
                OnPropertyChanged("Numero");
            }
        }

        public bool IsEnJeu
        {
            get { return _joueur.IsEnJeu; }
            set
            {
                _joueur.IsEnJeu = value;
                OnPropertyChanged("IsEnJeu");
            }
        }

        public int Fautes
        {
            // These statistics raise no notification of their own. The base relays model
            // notifications under the model's property names unchanged, so they refresh only when
            // the model raises a change with the same name.
            get { return _joueur.Stats.StatsDetaillees.NbFte; }
        }

        public int Points
        {
            get { return _joueur.Stats.StatsDetaillees.NbPtsTot; }
        }

        public int PourCentEv
        {
            get { return _joueur.Stats.StatsDetaillees.Ev; }
        }

        public ICommand DeleteCommand
        {
            get
            {
                return _deleteCommand ??
                       (_deleteCommand = new RelayCommand(_ => OnRequestDelete()));
            }
        }
        
        public JoueurViewModel(Joueur joueur)
            : base(joueur)
        {
            _joueur = joueur;
            // DisplayName is set after the base constructor has already subscribed to the model.
            DisplayName = Strings.JoueurViewModel_DisplayName;
        }

        public event EventHandler RequestDelete;
        // Réponse à la demande de suppression 
        private void OnRequestDelete()
        {
            if (RequestDelete != null)
                RequestDelete(this, EventArgs.Empty);
        }

    }
}
