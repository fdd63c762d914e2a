/*
 * Abstract base for fouls. It carries the motif, the report flag and the exit-from-play event the
 * foul may have triggered. It defines default predicates for subclasses to override and checks
 * whether required signatures are still pending.
 */
using System;
using Basket2.Biblio;
using Basket2.Model.Exceptions;
using Basket2.Model.Licencies;
using Basket2.Modules.Utils;

namespace Basket2.Model.Evenements
{
    [Serializable]
    abstract class FauteEventArgs : BaseEventArgs
    {
        public static string GetLabel()
        {
            return "Faute";
        }

        public override String GetIcon()
        {
            return "faute";
        }

        /// <summary>
        /// Set by the SortieDeJeuEventArgs constructors that take a foul, linking the foul to the
        /// exit it caused.
        /// </summary>
        public SortieDeJeuEventArgs EvtDeclenche { get; set; }
        public String Motif { get; set; }
        public Boolean AvecRapport { get; set; }

        public FauteEventArgs(Rencontre r, Equipe e)
            : base(r, e)
        {
        }

        public virtual Boolean EstTechnique() { return false; }
        public virtual Boolean EstDisqualifiante() { return false; }
        public virtual Boolean EstFauteEquipe() { return false; }
        public virtual Boolean BesoinSignature() { return true; }

        public Boolean ManqueSignature()
        {
            // && binds tighter than ||, so each assistant referee's signature counts only when
            // that assistant is among the officials, and the captains' signatures count only with
            // a report. Example: with no assistants and no report, SignArb1 is the only signature
            // checked.
            if (Rencontre.SignaturesFautes.SignArb1.AttenteSignature() ||
                Rencontre.Encadrants.Exists(e => e.Fonction == TypeFonctionEncadrant.AideArbitre1) && Rencontre.SignaturesFautes.SignArb2.AttenteSignature() ||
                Rencontre.Encadrants.Exists(e => e.Fonction == TypeFonctionEncadrant.AideArbitre2) && Rencontre.SignaturesFautes.SignArb3.AttenteSignature() ||
                (AvecRapport && Rencontre.SignaturesFautes.SignCapA.AttenteSignature()) ||
                (AvecRapport && Rencontre.SignaturesFautes.SignCapB.AttenteSignature()))
                return true;
            return false;
        }

        public override void AnnulerEvt(bool avecNotif)
        {
            base.AnnulerEvt(avecNotif);
            // Cancelling a foul also cancels the exit it triggered, which in turn cascades to that
            // exit's own events.
            if (EvtDeclenche != null)
                EvtDeclenche.AnnulerEvt(avecNotif);
        }
    }
}
