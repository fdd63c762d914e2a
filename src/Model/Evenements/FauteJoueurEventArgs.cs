/*
 * Models a foul charged to a player: its type, its award (free throws, throw-in or cancelled),
 * whether the player was on court, and the player's personal-foul ordinal captured at
 * construction. The classification overrides decide signature, disqualification, technical and
 * team-foul status from Type and JoueurEnJeu alone. DescriptionEvt builds a compact code such as
 * "P2" followed by the player and the ordinal. ModifierEvt rewrites an existing foul: it cancels
 * it, reassigns the fields, and feeds it again to the player's and team's statistics and to the
 * expulsion check.
 */
using System;
using Basket2.Model.Exceptions;
using Basket2.Model.Licencies;

namespace Basket2.Model.Evenements
{
    /// <summary>
    /// Event faute joueur.
    /// </summary>
    [Serializable()]
    internal class FauteJoueurEventArgs : FauteEventArgs
	{
        public TypeFauteJoueur Type { get; private set; }

        public TypeReparationJoueur Reparation { get; private set; }

        /// <summary>
        /// The player's foul count plus one, taken at construction time. ModifierEvt does not
        /// recompute it, even when the foul moves to another player.
        /// </summary>
        private int _nbFteJCumulee;

        public override bool IsModifiable
        {
            get { return Etat != TypeEtatEvt.Annule && !Rencontre.Closured; }
        }

        public override bool IsSupprimable
        {
            get { return Etat != TypeEtatEvt.Annule && !Rencontre.Closured; }
        }

        public bool AProvoqueUneSortie { get; set; }

        /// <summary>
        /// Set by the constructor and by ModifierEvt, and read by EstFauteEquipe.
        /// </summary>
        public bool JoueurEnJeu { get; set; }

        /// <summary>
        /// Constructeur de l'EvtFauteJoueur.
        /// </summary>
        public FauteJoueurEventArgs(Rencontre r, Equipe e, Joueur j, TypeFauteJoueur t, TypeReparationJoueur tr, bool enJeu)
            : base(r ,e)
        {
            Joueur = j;
            Type = t;
            Reparation = tr;
            // Takes NbFte from the player's detailed stats and adds one: a player with two
            // recorded fouls gets 3, shown as "3ème".
            this._nbFteJCumulee = (j.Stats.StatsDetaillees.NbFte) + 1;
            JoueurEnJeu = enJeu;
        }

        /// <summary>
        /// Retourne true si l'EvtFauteJoueur nécessite une Signature.
        /// </summary>
        /// <returns>True si l'EvtFauteJoueur est une Faute Technique ou Disqualifiante. Les Fautes Personnelles et les Fautes Antisportive ne requiert pas de Signature.</returns>
        public override bool BesoinSignature()
        {
            // Technical, disqualifying and fighting fouls need signatures; personal (P) and
            // unsportsmanlike (U) fouls do not.
            return (Type == TypeFauteJoueur.T || Type == TypeFauteJoueur.D || Type == TypeFauteJoueur.F);
        }
        /// <summary>
        /// Permet de définir si un type de faute est disqualifiante.
        /// </summary>
        /// <returns>Retourne true si l'EvtFauteJoueur est une faute Disqualifiante ou une Bagarre.</returns>
        public override bool EstDisqualifiante()
        {
            return (Type == TypeFauteJoueur.D || Type == TypeFauteJoueur.F);
        }

        public override bool EstTechnique()
        {
            return Type == TypeFauteJoueur.T;
        }

        public override bool EstFauteEquipe()
        {
            // A foul counts toward the team total only if the player was on court and it is not a
            // fight. So a technical by a player on court counts, but no foul committed off court
            // does.
            return Type != TypeFauteJoueur.F && JoueurEnJeu;
        }

        protected override string DescriptionEvt(bool brief)
        {
            string msg = "";
            if(Joueur != null) {
                if (brief) {
                    // The brief code is the enum name followed by the number of free throws. P
                    // with DeuxLF gives "P2", while RemiseEnJeu or Cancelled add no digit, giving
                    // for example "U".
                    msg = Type.ToString();
                    switch (Reparation)
                    {
                        case TypeReparationJoueur.UnLF:
                            msg += "1";
                            break;
                        case TypeReparationJoueur.DeuxLF:
                            msg += "2";
                            break;
                        case TypeReparationJoueur.TroisLF:
                            msg += "3";
                            break;
                    }
                    msg += " à " + Joueur.TypeLicencieToString(false, false, true);
                    if (_nbFteJCumulee > 0) {
                        // Picks the French ordinal suffix: 1 gives "1ère", and 2 or more gives
                        // "2ème", "3ème" and so on.
                        msg += ", " + _nbFteJCumulee + (_nbFteJCumulee <= 1 ? "ère" : "ème") + " fte perso";
                    }
                } else {
                    msg = "Faute : ";
                    msg += Type.ToString();
                    switch (Reparation)
                    {
                        case TypeReparationJoueur.UnLF:
                            msg += "1";
                            break;
                        case TypeReparationJoueur.DeuxLF:
                            msg += "2";
                            break;
                        case TypeReparationJoueur.TroisLF:
                            msg += "3";
                            break;
                    }
                    msg += " à " + Joueur.TypeLicencieToString(false, false, true);
                    if (_nbFteJCumulee > 0) {
                        msg += ", " + _nbFteJCumulee + (_nbFteJCumulee <= 1 ? "ère" : "ème") + " faute personnelle";
                    }
                }
            } else {
                // Reached only when Joueur is null. In that case the full foul name from
                // TypeFteJToString is shown instead of the code.
                msg += "Joueur non identifié : " + TypeFteJToString(Type);
            }
            return FormatMsgSelonEtatEvt(msg);
        }

        /// <summary>
        /// Retourne le texte correspondant au type de l'EvtFauteJoueur.
        /// </summary>
        /// <returns></returns>
        private static string TypeFteJToString(TypeFauteJoueur t)
        {
            switch (t)
            {
                case TypeFauteJoueur.P:
                    return "Faute personnelle";
                case TypeFauteJoueur.U:
                    return "Faute antisportive";
                case TypeFauteJoueur.T:
                    return "Faute technique";
                case TypeFauteJoueur.D:
                    return "Faute disqualifiante";
                case TypeFauteJoueur.F:
                    return "Bagarre";
            }
            // Any TypeFauteJoueur value not listed above throws TypeFauteNonPrevuException.
            throw new TypeFauteNonPrevuException("EvtFauteJoueur.intituleFaute");
        }
        /// <summary>
        /// Retourne le texte correspondant au type de la réparation de l'EvtFauteJoueur.
        /// </summary>
        /// <returns></returns>
        private static string TypeRepJToString(TypeReparationJoueur t)
        {
            switch (t)
            {
                case TypeReparationJoueur.UnLF:
                    return "1 lancer franc";
                case TypeReparationJoueur.DeuxLF:
                    return "2 lancers francs";
                case TypeReparationJoueur.TroisLF:
                    return "3 lancers francs";
                case TypeReparationJoueur.RemiseEnJeu:
                    return "Remise en jeu";
                case TypeReparationJoueur.Cancelled:
                    return "Compensé";
            }
            throw new TypeFauteNonPrevuException("EvtFauteJoueur.intituleReparation");
        }

        public override void AnnulerEvt(bool avecNotif)
        {
            base.AnnulerEvt(avecNotif);
        }
        /// <summary>
        /// Modifie une EvtFauteJoueur déjà existante.
        /// </summary>
        public void ModifierEvt(Joueur j, TypeFauteJoueur type, TypeReparationJoueur typeRep, bool enJeu)
        {
            // Cancels the foul with avecNotif false before changing anything. Every field is then
            // assigned before the stats hooks and applyExpulsion run, so those calls receive the
            // event already carrying its new type, award, team and player.
            AnnulerEvt(false);
            Type = type;
            Reparation = typeRep;
            JoueurEnJeu = enJeu;
            Equipe = j.Equipe;
            Joueur = j;
            // Records the foul again in the statistics of the given player, who may differ from
            // the player the foul was first charged to.
            Joueur.Stats.OnEvtFauteJoueur(this);
            Joueur.Equipe.Stats.OnEvtFauteJoueur(this, this);
            j.applyExpulsion(this);
            ModifierEvt(true);
        }
    }

}
