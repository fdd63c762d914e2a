using System.ComponentModel;

namespace Basket2.ViewModel
{
    /// <summary>
    /// Base des ViewModels : notification des changements de propriétés et nom affiché.
    /// </summary>
    abstract class ViewModelBase : INotifyPropertyChanged
    {
        public virtual string DisplayName { get; protected set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
