using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Basket2.Biblio
{
    /// <summary>
    /// ObservableCollection dont les vues peuvent être rafraîchies en entier (UpdateData) quand
    /// les éléments ont changé sans que la collection change.
    /// </summary>
    public class UpdateObservableCollection<T> : ObservableCollection<T>
    {
        public void UpdateData()
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
