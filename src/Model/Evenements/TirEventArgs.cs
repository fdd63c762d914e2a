using Basket2.Biblio;
using Basket2.Model.Exceptions;
using Basket2.Model.Licencies;
using System;

namespace Basket2.Model.Evenements
{
    [Serializable]
    class TirEventArgs : BaseEventArgs
    {
        /// <summary>
        /// Nombre total de points marqués par le joueur au moment de ce tir
        /// </summary>
        private int _nbTirJCumule;

        public static new string GetLabel() { return "Tir"; }
        public int NbPoint { get; private set; }
        public bool IsReussi { get; private set; }
        /// <summary>
        /// position du joueur qui tir
        /// </summary>
        public Position Position { get; private set; }
        /// <summary>
        /// Position du point de visée du joueur qui tir
        /// </summary>
        public Position PositionCible { get; private set; }


        /// <summary>
        /// A cancelled event can no longer be changed or deleted, and neither can any event once
        /// the game is closed.
        /// </summary>
        public override bool IsModifiable { get { return Etat != TypeEtatEvt.Annule && !Rencontre.Closured; } } // on peut changer l'état d'un tir pour les lancers francs
        public override bool IsSupprimable { get { return Etat != TypeEtatEvt.Annule && !Rencontre.Closured; } }

        public TirEventArgs(Rencontre r, Equipe e, Joueur j, Position pos, Position cible, int nbPts, bool reussi)
            : base(r, e)
        {
            Joueur = j;
            Position = pos;
            PositionCible = cible;
            NbPoint = nbPts;
            IsReussi = reussi;
            // Running total for the player as of this shot, computed once here from the stats
            // before the shot. For example, with 10 points so far, a made 3-pointer stores 13 and
            // a miss stores 10.
            _nbTirJCumule = reussi ? j.Stats.StatsDetaillees.NbPtsTot + nbPts : j.Stats.StatsDetaillees.NbPtsTot;
        }

        /// <summary>
        /// Detection d'un tir à l'interieur : on considere qu'un tir est interieur s'il est situé entre les deux points rouges.
        /// </summary>
        /// <returns>Si le tir a été fait à l'intérieur</returns>
        public bool isInterieur()
        {
            // The target must be within 70 vertically. Then the shot is interior if it is within
            // 130 horizontally, or within 50 of a point 130 to either side of the target. Those
            // side circles use the fixed Y of 230, not the target's Y. For example, a target at
            // (100,200) and a shooter at (270,240) give an offset of 40 and 10, about 41, so the
            // shot counts as interior.
            return Math.Abs(PositionCible.Y - Position.Y) < 70 && ((Math.Abs(PositionCible.X - Position.X) < 130) // Il y a que deux X différents (à cause de la perspective elliptique du terrain)
                || (Math.Sqrt(Math.Pow(Position.X - PositionCible.X - 130, 2) + Math.Pow(Position.Y - 230, 2)) < 50) // Distance à gauche du centre du panier  < 50px
                || (Math.Sqrt(Math.Pow(Position.X - PositionCible.X + 130, 2) + Math.Pow(Position.Y - 230, 2)) < 50)); // Distance à droite du centre du panier < 50px
        }

        protected override String DescriptionEvt(bool brief)
        {
            string description = String.Empty;
            if (Joueur != null)
            {
                description = Joueur.TypeLicencieToString(false, true, true);
                if (!brief)
                    description += ", " + Joueur.Prenom + " " + Joueur.Nom.ToUpper();
            }
            else
                description += "Joueur non identifié :";
            // Only 1, 2 and 3 points are described; any other value throws.
            switch (NbPoint)
            {
                case 1:
                    description += " : Lancer franc";
                    break;
                case 2:
                    description += " : Tir à 2 points";
                    break;
                case 3:
                    description += " : Tir à 3 points";
                    break;
                default:
                    throw new TypeEvtNonPrevuException("EvtTir.descriptionEvt");
            }
            if (IsReussi)
                description += " réussi";
            else
                description += " manqué";
            description += " (" + _nbTirJCumule + ")";
            return FormatMsgSelonEtatEvt(description);
        }

        public void ModifierEvt(Joueur j, int nbPts, bool isReussi, Position pos, Position cible)
        {
            // AnnulerEvt runs while the old player, team and points are still set. The new values
            // are applied after it, and only then do the stats of the new player and team receive
            // the event.
            AnnulerEvt(false);
            // The team follows the player, so changing the player can move the shot to the other
            // team.
            Equipe = j.Equipe;
            Joueur = j;
            NbPoint = nbPts;
            IsReussi = isReussi;
            Position = pos;
            PositionCible = cible;
            j.Stats.OnEvtTir(this);
            j.Equipe.Stats.OnEvtTir(this, this);
            base.ModifierEvt(true);
        }

        public override String GetIcon()
        {
            // Only made shots get their own icon; misses fall back to the base icon.
            if (IsReussi && NbPoint == 1)
            {
                return "lancer_franc";
            }
            if (IsReussi && NbPoint == 2)
            {
                return "2_pts";
            }
            if (IsReussi && NbPoint == 3)
            {
                return "3_pts";
            }
            return base.GetIcon();
        }

    }
}
