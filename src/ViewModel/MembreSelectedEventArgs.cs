/*
 * Event data that pairs a team member's view model with the EquipeAB value of its team; both are
 * set only by the constructor, because the setters are private.
 */
using Basket2.Model;
using System;

namespace Basket2.ViewModel
{
    internal class MembreSelectedEventArgs : EventArgs
    {
        MembreEquipeViewModel _membreVM;
        EquipeAB _equipe;

        public MembreEquipeViewModel MembreVM
        {
            get { return _membreVM; }
            private set { _membreVM = value; }
        }
        public EquipeAB Equipe
        {
            get { return _equipe; }
            private set { _equipe = value; }
        }

        public MembreSelectedEventArgs(MembreEquipeViewModel membreVM, EquipeAB equipe)
        {
            _membreVM = membreVM;
            _equipe = equipe;
        }
    }
}
