using System;
using System.ComponentModel;

namespace Basket2.Model
{
    /// <summary>
    /// Base des classes du modèle sérialisées : les abonnés à PropertyChanged ne sont pas
    /// sérialisés avec la rencontre.
    /// </summary>
    [Serializable]
    abstract class ModelBase : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
