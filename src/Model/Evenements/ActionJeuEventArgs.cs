/*
 * Records one in-game statistical action by a player of a team, such as a rebound, assist, steal,
 * block, turnover or drawn foul. Each event is numbered with the player's running total for that
 * action type at the time it is created. The description shows that count, and export turns the
 * event into an actionJeuEvent keyed as actionJeu that carries the type name.
 */
using System;
using Basket2.Import.Model;
using Basket2.Biblio;
using Basket2.Model.Exceptions;
using Basket2.Model.Licencies;

namespace Basket2.Model.Evenements
{
    [Serializable]
    class ActionJeuEventArgs : BaseEventArgs
    {
        public static String GetLabel()
        {
            return "Action de jeu";
        }

        /// <summary>
        /// Running count shown in the description. It is fixed in the constructor and is not
        /// refreshed when the player's stats change later.
        /// </summary>
        private readonly int _nbTypeAJCumule;

        public ActionJeuEventArgs(Rencontre r, Equipe e, Joueur j, TypeEvtActionJeu typeAj)
            : base(r, e)
        {
            Joueur = j;
            Type = typeAj;
            // Joueur and Type are set just above because NbTypeAJCumule reads both. Example: a
            // player whose stats hold 2 offensive rebounds gets 3 here for a new RebondOffensif,
            // shown as "(3)".
            _nbTypeAJCumule = NbTypeAJCumule() + 1;
        }

        public TypeEvtActionJeu Type { get; private set; }

        public override Boolean IsSupprimable
        {
            get
            {
                // Removable while not already cancelled and until the match reaches the
                // after-match phase.
                return Etat != TypeEtatEvt.Annule && Rencontre.PhaseRencontre != TypePhaseRencontre.ApresMatch;
            }
        }

        protected override String DescriptionEvt(Boolean brief)
        {
            String descriptionEvt = String.Empty;
            if (Joueur != null)
            {
                descriptionEvt += "N°" + Joueur.NumMaillot + ", " + Joueur.NomP + " : " +
                    Biblio.EnumDescriptor.GetDescription(Type) + " (" + _nbTypeAJCumule + ")";
            }
            else descriptionEvt += "Joueur non identifié : " + Biblio.EnumDescriptor.GetDescription(Type);
            return FormatMsgSelonEtatEvt(descriptionEvt);
        }

        /// <summary>
        /// Reads the player's detailed stat counter that matches Type. A type with no case throws
        /// TypeEvtNonPrevuException, so such events cannot be constructed.
        /// </summary>
        private int NbTypeAJCumule()
        {
            switch (Type)
            {
                case TypeEvtActionJeu.RebondOffensif: return Joueur.Stats.StatsDetaillees.NbRbOff;
                case TypeEvtActionJeu.RebondDefensif: return Joueur.Stats.StatsDetaillees.NbRbDef;
                case TypeEvtActionJeu.PasseDecisive: return Joueur.Stats.StatsDetaillees.NbPd;
                case TypeEvtActionJeu.Interception: return Joueur.Stats.StatsDetaillees.NbInt;
                case TypeEvtActionJeu.ContreSubi: return Joueur.Stats.StatsDetaillees.NbCtrSub;
                case TypeEvtActionJeu.Contre: return Joueur.Stats.StatsDetaillees.NbCtr;
                case TypeEvtActionJeu.BallePerdue: return Joueur.Stats.StatsDetaillees.NbBp;
                case TypeEvtActionJeu.FauteProvoquee: return Joueur.Stats.StatsDetaillees.NbFtePr;
                default: throw new TypeEvtNonPrevuException("EvtActionJeu.NbTypeAJCumule");
            }
        }

        #region Exportation

        /// <summary>
        /// Declared with new, so it hides the base export rather than overriding it. It runs only
        /// when called through an ActionJeuEventArgs reference; a BaseEventArgs reference reaches
        /// the base version.
        /// </summary>
        public new System.Collections.Generic.KeyValuePair<ItemsChoiceType, baseEvent> export(dataFDMGenerationContext ctx)
        {
            var excEvt = new actionJeuEvent();
            exportElement(ctx, excEvt);
            excEvt.type = Type.ToString();
            return new System.Collections.Generic.KeyValuePair<ItemsChoiceType, baseEvent>(ItemsChoiceType.actionJeu, excEvt);
        }

        #endregion
    }
}
