using System.Windows.Data;
using Basket2.Model;

namespace Basket2.ViewModel
{
    /// <summary>
    /// Vue triée et filtrée des éléments (membres, événements) d'une des deux équipes.
    /// </summary>
    class EquipeCollectionViewSource : CollectionViewSource
    {
        /// <summary>
        /// L'équipe dont la vue montre les éléments.
        /// </summary>
        public EquipeAB Equipe { get; set; }
    }
}
