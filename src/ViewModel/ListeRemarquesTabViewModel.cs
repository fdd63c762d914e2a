/*
 * Holds the match for the remarks tab and exposes a WaitMsgVisible flag for a wait message.
 */
using Basket2.Model;

namespace Basket2.ViewModel
{
    class ListeRemarquesTabViewModel : ViewModelBase
    {
        protected Rencontre _rencontre;
        private bool _waitMsgVisible;
        
        public bool WaitMsgVisible
        {
            get
            {
                return _waitMsgVisible;
            }
            set
            {
                _waitMsgVisible = value;
                // Notification is raised on every set, even when the value does not change.
                OnPropertyChanged("WaitMsgVisible");
            }
        }

        public ListeRemarquesTabViewModel(Rencontre rencontre)
        {
            _rencontre = rencontre;
        }
    }
}
