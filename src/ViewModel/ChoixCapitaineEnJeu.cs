/*
 * A captain picker for a team already on court. It reuses the member list and selection handling
 * of ChoixMembreViewModel. When the dialog is validated, or closed without validating, it passes
 * the chosen member to a callback supplied by the caller instead of changing the team itself.
 */
using System;
using System.Windows.Data;
using Basket2.Biblio;
using Basket2.Model;
using Basket2.Model.Licencies;
using Basket2.Properties;
using Basket2.View;

namespace Basket2.ViewModel
{
    class ChoixCapitaineEnJeu : ChoixMembreViewModel
    {
        private Action<Joueur> _choix;

        public ChoixCapitaineEnJeu(Equipe equipe, Rencontre rencontre, Action<Joueur> choix) : base(equipe, rencontre)
        {
            _choix = choix;
            // Preselects the sorted view's current item, so the validate command, which requires a
            // selection, is enabled as soon as the dialog opens on a non-empty list.
            JoueurSelected = EquipeJoueursPossibles.View.CurrentItem as MembreEquipeViewModel;
        }

        private void EquipeJoueurEnJeu_Filter(object sender, FilterEventArgs e)
        {
            MembreEquipeViewModel view = e.Item as MembreEquipeViewModel;
            if (view != null)
            {
                Joueur j = view.Membre as Joueur;
                if (j != null)
                {
                    if (j.IsEnJeu)
                        e.Accepted = true;
                    else
                        e.Accepted = false;
                }
                else
                {
                    e.Accepted = false;
                }
            }
        }

        public override string Instruction
        {
            get { return "Veuillez choisir le capitaine en jeu"; }
        }

        protected override void validation()
        {
            // The callback gets null when no member is selected or it is not a Joueur.
            _choix.Invoke(JoueurSelected?.Membre as Joueur);
        }
    }
}
