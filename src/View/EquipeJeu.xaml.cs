using System;
using System.Windows.Controls;
using Basket2.Biblio;
using Basket2.Model;
using Basket2.ViewModel;

namespace Basket2.View
{
    /// <summary>
    /// Une équipe de l'onglet de jeu (EquipeJeuTabViewModel) : ses membres, dont la sélection
    /// désigne le membre de l'action en cours, et ses commandes.
    /// </summary>
    public partial class EquipeJeu : UserControl
    {
        public EquipeJeu()
        {
            InitializeComponent();

            Mediator.Instance.Register(Basket2.Properties.Strings.UnselectMembre, this.DeselectionnerMembre);
            Mediator.Instance.Register(Basket2.Properties.Strings.ResizeList, this.RedimensionnerListe);
        }

        /// <summary>
        /// La sélection va à SelectionChoixCommand avant la validation des entrées en jeu, à
        /// SelectionCommand ensuite : une seule des deux peut s'exécuter.
        /// </summary>
        private void ListeMembres_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            EquipeJeuTabViewModel equipe = DataContext as EquipeJeuTabViewModel;
            if (equipe == null)
            {
                return;
            }

            if (equipe.SelectionCommand.CanExecute(e))
            {
                equipe.SelectionCommand.Execute(e);
            }
            else if (equipe.SelectionChoixCommand.CanExecute(e))
            {
                equipe.SelectionChoixCommand.Execute(e);
            }
        }

        /// <summary>
        /// UnselectMembre porte l'EquipeAB dont la sélection est à effacer. Il peut arriver pendant
        /// le traitement d'une sélection : l'effacement attend la fin de ce traitement.
        /// </summary>
        private void DeselectionnerMembre(object param)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                EquipeViewModel equipe = DataContext as EquipeViewModel;
                if (equipe != null && param is EquipeAB && equipe.Equipe == (EquipeAB)param)
                {
                    ListeMembres.SelectedItem = null;
                }
            }));
        }

        /// <summary>
        /// ResizeList : les colonnes reprennent la largeur de leur contenu.
        /// </summary>
        private void RedimensionnerListe(object param)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                foreach (GridViewColumn colonne in ((GridView)ListeMembres.View).Columns)
                {
                    colonne.Width = colonne.ActualWidth;
                    colonne.Width = double.NaN;
                }
            }));
        }
    }
}
