/*
 * Records a player entering or leaving the court. The match and team come from the player, and the
 * text and icon depend on whether it is an entry or an exit.
 */
using System;
using Basket2.Biblio;
using Basket2.Model.Exceptions;
using Basket2.Model.Licencies;

namespace Basket2.Model.Evenements
{
    [Serializable]
    class EntreeSortieTerrainEventArgs : BaseEventArgs
    {
        public static String GetLabel()
        {
            return "Entrée ou sortie de jeu";
        }
        public TypeEvtEntreeSortieTerrain Type { get; private set; }

        public override Boolean IsSupprimable
        {
            get
            {
                // Removable while not cancelled and until the match is closed.
                return Etat != TypeEtatEvt.Annule && !Rencontre.Closured;
            }
        }

        /// <summary>
        /// Base takes Rencontre and Equipe from the player's team, so the player must already
        /// belong to a team.
        /// </summary>
        public EntreeSortieTerrainEventArgs(TypeEvtEntreeSortieTerrain type, Joueur j)
            : base(j.Equipe.Rencontre, j.Equipe)
        {
            Type = type;
            Joueur = j;
        }

        protected override String DescriptionEvt(Boolean brief)
        {
            String msgEvt;
            // The brief prefix ends in a space and the full one does not, because the full verb
            // phrases begin with a space. Example of a brief entry: "<type> entre sur le terrain".
            if (brief)
                msgEvt = Joueur.TypeLicencieToString(false, true, true) + " ";
            else msgEvt = Joueur.TypeLicencieToString(true, true, false) + ", " + Joueur.NomP;
            switch (Type)
            {
                case TypeEvtEntreeSortieTerrain.Entree:
                    if (brief)
                        msgEvt += "entre sur le terrain";
                    else msgEvt += " est entré sur le terrain de jeu";
                    break;
                case TypeEvtEntreeSortieTerrain.Sortie:
                    if (brief)
                        msgEvt += "sort du terrain";
                    else msgEvt += " est sorti du terrain de jeu";
                    break;
                // Any type other than entry or exit throws when the text is built.
                default: throw new TypeEvtNonPrevuException();
            }
            return FormatMsgSelonEtatEvt(msgEvt);
        }

        /// <summary>
        /// Only delegates to the base cancellation, with no extra cascade.
        /// </summary>
        public override void AnnulerEvt(bool avecNotif)
        {
            base.AnnulerEvt(avecNotif);
        }

        public override String GetIcon()
        {
            switch (Type)
            {
                case TypeEvtEntreeSortieTerrain.Entree:
                    return "entree";
                case TypeEvtEntreeSortieTerrain.Sortie:
                    return "sortie";
            }
            // Unknown types fall back to the base icon, which is null.
            return base.GetIcon();
        }
    }
}
