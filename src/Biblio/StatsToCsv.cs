using Basket2.Model;

namespace Basket2.Biblio
{
    /// <summary>
    /// Statistiques de la rencontre, créé avec elle.
    /// </summary>
    class StatsToCsv
    {
        private readonly Rencontre _rencontre;

        public StatsToCsv(Rencontre rencontre)
        {
            _rencontre = rencontre;
        }
    }
}
