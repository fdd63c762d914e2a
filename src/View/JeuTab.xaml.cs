using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Basket2.Biblio;
using Basket2.Model;
using Basket2.ViewModel;

namespace Basket2.View
{
    /// <summary>
    /// Onglet de jeu (JeuTabViewModel) : tableau de marque, équipes (EquipeJeu), terrain et
    /// panneaux de saisie des fautes, lancers francs et modifications de tir.
    /// </summary>
    public partial class JeuTab : UserControl
    {
        public JeuTab()
        {
            InitializeComponent();

            // Les listes des équipes de la modification de tir ; celles des équipes en jeu sont
            // effacées par EquipeJeu.
            Mediator.Instance.Register(Basket2.Properties.Strings.UnselectMembre, this.DeselectionnerMembre);
        }

        /// <summary>
        /// Un clic sur le terrain donne la position d'un nouveau tir, ou la nouvelle position du tir
        /// en cours de modification ; il est ignoré pendant les autres saisies.
        /// </summary>
        private void Terrain_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            JeuTabViewModel jeu = DataContext as JeuTabViewModel;
            if (jeu == null)
            {
                return;
            }

            ICommand commande = null;
            if (jeu.TerrainControlVisible)
            {
                commande = jeu.TirCommand;
            }
            else if (jeu.ModifierTirViewModel != null)
            {
                commande = jeu.ModifierTirViewModel.TirCommand;
            }

            Point position = e.GetPosition((IInputElement)sender);
            if (commande != null && commande.CanExecute(position))
            {
                commande.Execute(position);
            }
        }

        private void ListeModifTir_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            EquipeModifTirViewModel equipe = ((FrameworkElement)sender).DataContext as EquipeModifTirViewModel;
            if (equipe != null)
            {
                equipe.SelectionCommand.Execute(e);
            }
        }

        private void DeselectionnerMembre(object param)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                foreach (ListBox liste in new ListBox[] { ListeModifTirA, ListeModifTirB })
                {
                    EquipeViewModel equipe = liste.DataContext as EquipeViewModel;
                    if (equipe != null && param is EquipeAB && equipe.Equipe == (EquipeAB)param)
                    {
                        liste.SelectedItem = null;
                    }
                }
            }));
        }
    }
}
