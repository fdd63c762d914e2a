/*
 * Asks which member a personal foul is charged to and returns the answer through the caller's
 * callback. Validating passes the selected member. Closing without validating passes the team's
 * coach in office instead of the selection.
 */
using System;
using System.Linq;
using Basket2.Biblio;
using Basket2.Model;
using Basket2.Model.Licencies;
using Basket2.Properties;
using Basket2.View;

namespace Basket2.ViewModel
{
    class ChoixPersoFauteViewModel : ChoixMembreViewModel
    {
        private Action<MembreEquipe> _choix;

        public ChoixPersoFauteViewModel(Equipe equipe, Rencontre rencontre, Action<MembreEquipe> choix) : base(equipe, rencontre)
        {
            _choix = choix;
            // Flags the first coach in Membres as selected; First throws if the team has no
            // Entraineur.
            Membres.First(m => m.Membre is Entraineur).IsSelected = true;
            JoueurSelected = EquipeJoueursPossibles.View.CurrentItem as MembreEquipeViewModel;
        }

        public override string Instruction
        {
            get { return "Faute personnalisée à :";}
        }

        protected override void validation()
        {
            Console.WriteLine("Choix : "+JoueurSelected.Membre.ToString());
            _choix.Invoke(JoueurSelected.Membre);
        }

        public override void Cancel()
        {
            if (!_modifOk)
            {
                _choix.Invoke(_equipe.EntraineurEnPoste);
            }
        }
    }
}
