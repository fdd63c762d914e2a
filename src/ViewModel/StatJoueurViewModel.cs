/*
 * Extends the player view model with a check flag that selects the player for the detailed
 * statistics, and exposes NomP upper-cased.
 */
using Basket2.Model;
using Basket2.Model.Licencies;
using System;

namespace Basket2.ViewModel
{
    class StatJoueurViewModel : JoueurViewModel
    {
        private bool _check;
        

        #region Entités
        public string NomP
        {
            get
            {
                return _joueur.NomP.ToUpper();
            }
        }

        public bool Check
        {
            get
            {
                return _check;
            }
            set
            {
                // Raised on every set; StatEquipeViewModel.CheckAll sets this flag for each
                // player.
                _check = value;
                OnPropertyChanged("Check");
            }
        }
        #endregion

        public StatJoueurViewModel(Joueur joueur)
            : base(joueur)
        {
        }
    }
}
