/*
 * Models a foul charged to a coach. The constructor stores the coach, the foul kind, the
 * free-throw and possession award, the member the technical foul is imputed to, and the coach's
 * running foul count. The classification methods (disqualifying, technical, signature needed) read
 * only the foul kind, and DescriptionEvt builds short or long text from the same fields.
 * ModifierEvt rewrites an existing foul: it cancels it, reassigns every field, adds it back to the
 * coach's foul list and runs the expulsion check again before ModifierEvt(true).
 */
using System;
using Basket2.Model.Exceptions;
using Basket2.Model.Licencies;

namespace Basket2.Model.Evenements
{
    /// <summary>
    /// Event faute Entraineur.
    /// </summary>
    [Serializable()]
    internal class FauteEntraineurEventArgs : FauteEventArgs
    {
        public Entraineur Entraineur { get; private set; }
        public TypeFauteEntraineur Type { get; private set; }
        public TypeReparationEntraineur Reparation { get; private set; }
        /// <summary>
        /// Unlike the other properties, this one has a public setter, so it can change after
        /// construction. The constructor and ModifierEvt fall back to the coach when no member is
        /// given.
        /// </summary>
        public MembreEquipe PersonalisationFteTechnique { get; set; }

        /// <summary>
        /// Ordinal of this foul among the coach's fouls. It is set once at construction and
        /// ModifierEvt does not recompute it.
        /// </summary>
        private int _nbFteEntCumulee;

        
        // contraintes statiques

        public override bool IsModifiable
        {
            // A coach foul stays editable only while it is not cancelled and the match is not
            // closed. IsSupprimable applies the same rule.
            get { return Etat != TypeEtatEvt.Annule && !Rencontre.Closured; }
        }

        public override bool IsSupprimable
        {
            get { return Etat != TypeEtatEvt.Annule && !Rencontre.Closured; }
        }

        /// <summary>
        /// Constructeur de l'EvtFauteEntraineur.
        /// </summary>
        public FauteEntraineurEventArgs(Rencontre r, Equipe e, Entraineur ent, TypeFauteEntraineur t, 
            TypeReparationEntraineur tr, MembreEquipe mPerso)
            : base(r, e)
        {
            Entraineur = ent;
            PersonalisationFteTechnique = (mPerso == null) ? ent : mPerso;
            Type = t;
            Reparation = tr;
            // Counts the fouls already in the coach's list and adds one, so a coach with two
            // recorded fouls makes this the third.
            this._nbFteEntCumulee = (ent.FautesEntraineur.Count) + 1;
        }

        /// <summary>
        /// Retourne true si l'EvtFauteEntraineur est une faute Disqualifiante ou une Bagarre.
        /// </summary>
        /// <returns></returns>
        public override bool EstDisqualifiante()
        {
            // Fighting (F) and disqualifying (D) fouls both count as disqualifying; the technical
            // kinds B and C do not.
            return (Type == TypeFauteEntraineur.F || Type == TypeFauteEntraineur.D);
        }

        public override bool EstTechnique()
        {
            return (Type == TypeFauteEntraineur.B || Type == TypeFauteEntraineur.C);
        }

        /// <summary>
        /// Retourne true si l'EvtFauteEntraineur nécessite une Signature.
        /// Seule la faute technique banc n'en nécessite pas.
        /// </summary>
        /// <returns></returns>
        public override bool BesoinSignature()
        {
            // Every kind except the bench technical B needs a signature, so C, D and F all return
            // true.
            return (Type != TypeFauteEntraineur.B); 
        }

        protected override string DescriptionEvt(bool brief)
        {
            string msg;
            if (brief) { 
                msg = Entraineur.TypeLicencieToString(false, true, true) + ": " + TypeFteEntToString(Type) +
                    ((PersonalisationFteTechnique != null) ? " imputée à " + PersonalisationFteTechnique.TypeLicencieToString(false, false, true) : "");
            } else { 
                // The long form names the coach. When an imputed member is set, it adds "imputée
                // à" followed by "N° " and the shirt number for a player, or "Ent " for a coach.
                // The cumulative count in parentheses appears only when no imputed member is set,
                // which after construction can happen only if the public setter cleared it.
                msg = Entraineur.TypeLicencieToString(false, true, false) + ", " + Entraineur.NomP + ": " + TypeFteEntToString(Type) + 
                    ((PersonalisationFteTechnique != null) ? " imputée à " + (PersonalisationFteTechnique  is Joueur 
                        ? "N° " + (PersonalisationFteTechnique as Joueur).NumMaillot + " " 
                        : "Ent ") + (PersonalisationFteTechnique.NomP)
                        : " (" + _nbFteEntCumulee + ")");
            }
            return FormatMsgSelonEtatEvt(msg);
        }

        /// <summary>
        /// Retourne le texte correspondant au type de l'EvtFauteEntraineur.
        /// </summary>
        /// <returns></returns>
        private static string TypeFteEntToString(TypeFauteEntraineur t)
        {
            switch (t)
            {
                case TypeFauteEntraineur.B:
                    return "Faute technique banc";
                case TypeFauteEntraineur.C:
                    return "Faute technique coach";
                case TypeFauteEntraineur.D:
                    return "Faute disqualifiante";
                case TypeFauteEntraineur.F:
                    return "Bagarre";
            }

            throw new TypeFauteNonPrevuException("EvtFauteEntraineur.intituleFaute");
        }

        /// <summary>
        /// Retourne le texte correspondant au type de la réparation de l'EvtFauteEntraineur.
        /// </summary>
        /// <returns></returns>
        private static string TypeRepEntToString(TypeReparationEntraineur t)
        {
            switch (t)
            {
                case TypeReparationEntraineur.RemiseEnJeu:
                    return "Aucun LF";
                case TypeReparationEntraineur.UnLFPlusPossession:
                    return "Un lancer franc + Possession";
                case TypeReparationEntraineur.DeuxLFPlusPossession:
                    return "Deux lancers francs + Possession";
                case TypeReparationEntraineur.Cancelled:
                    return "Compensé";
            }

            throw new TypeFauteNonPrevuException("EvtFauteEntraineur.intituleReparation");
        }

        /// <summary>
        /// Modifie une EvtFauteEntraineur déjà existante.
        /// </summary>
        public void ModifierEvt(Entraineur e, TypeFauteEntraineur type, TypeReparationEntraineur typeRep, MembreEquipe mPerso)
        {
            // Cancels the foul with avecNotif false before reassigning. The rewritten foul is then
            // added back to the coach's list and passed to applyExpulsion as if it were new.
            AnnulerEvt(false);
            this.Equipe = e.Equipe;
            Entraineur = e;
            this.Type = type;
            this.Reparation = typeRep;
            this.PersonalisationFteTechnique = (mPerso == null) ? Entraineur : mPerso;
            this.Entraineur.FautesEntraineur.Add(this);
            this.Entraineur.applyExpulsion(this);
            ModifierEvt(true);
        }

    }

}
