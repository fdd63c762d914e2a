/*
 * Lets the user designate a team captain from the players who are not disqualified, then records
 * the choice on the team through EvtDesignationCapitaine. The two constructors differ only in
 * whether a SortieDeJeuEventArgs is kept. When one is kept, validation uses the overload that ties
 * the designation to that exit-from-play event. The inherited Cancel runs validation when nothing
 * was validated, so closing the dialog also designates whichever member is selected.
 */
using System.Windows.Controls;
using System.Windows.Data;
using Basket2.Biblio;
using Basket2.Model;
using Basket2.Model.Evenements;
using Basket2.Model.Licencies;
using Basket2.Properties;
using Basket2.View;

namespace Basket2.ViewModel
{
    class ChoixCapitaineViewModel : ChoixMembreViewModel
    {
        private SortieDeJeuEventArgs _evtDeclencheur;

        public ChoixCapitaineViewModel(Equipe equipe, Rencontre rencontre) : base(equipe, rencontre)
        {
            _evtDeclencheur = null;
            // The filter is attached before CurrentItem is read, so the preselected entry is taken
            // from the filtered list.
            EquipeJoueursPossibles.Filter += EquipeJoueurNonHorsJeu_Filter;
            JoueurSelected = EquipeJoueursPossibles.View.CurrentItem as MembreEquipeViewModel;
        }
        public ChoixCapitaineViewModel(Equipe equipe, Rencontre rencontre, SortieDeJeuEventArgs evtSDJ) : base(equipe, rencontre)
        {
            _evtDeclencheur = evtSDJ;
            EquipeJoueursPossibles.Filter += EquipeJoueurNonHorsJeu_Filter;
            JoueurSelected = EquipeJoueursPossibles.View.CurrentItem as MembreEquipeViewModel;
        }

        /// <summary>
        /// Accepts only Joueur members that are not disqualified. Items that are not a
        /// MembreEquipeViewModel leave Accepted at its incoming value.
        /// </summary>
        private void EquipeJoueurNonHorsJeu_Filter(object sender, FilterEventArgs e)
        {
            MembreEquipeViewModel view = e.Item as MembreEquipeViewModel;
            if (view != null)
            {
                Joueur j = view.Membre as Joueur;
                if (j != null)
                {
                    if (j.IsDisqualifie)
                        e.Accepted = false;
                    else
                        e.Accepted = true;
                }
                else
                {
                    e.Accepted = false;
                }
            }
        }

        public override string Instruction
        {
            get { return "Veuillez choisir un Capitaine."; }
        }

        protected override void validation()
        {
            // With no selection nothing is recorded, so closing an empty dialog changes nothing on
            // the team.
            if (JoueurSelected == null)
                return;
            if (_evtDeclencheur == null)
                _equipe.EvtDesignationCapitaine(JoueurSelected.Membre as Joueur);
            else
                _equipe.EvtDesignationCapitaine(_evtDeclencheur, JoueurSelected.Membre as Joueur);
        }
    }
}
