/*
 * Records a coach confirming the team's players entering play. Creating it runs the team's
 * sports-rule and coach-status checks and keeps the anomalies they report in BufferIncident.
 */
using System;
using System.Collections.Generic;
using Basket2.Model.Licencies;
using Basket2.Biblio;

namespace Basket2.Model.Evenements
{
    [Serializable]
    class ConfirmationEntreesJeuEventArgs : BaseEventArgs
    {
        public Signature SignatureEntraineur;

        public bool VerifStatutJoueurOK { get; private set; }
        public bool VerifReglementOK { get; private set; }
        public bool VerifStatutEntraineurOK { get; private set; }

        public override bool IsSupprimable
        {
            // Removable only before the match starts, in administrative entry or before-match, and
            // while not cancelled.
            get { return Etat != TypeEtatEvt.Annule && (Rencontre.PhaseRencontre == TypePhaseRencontre.AvantMatch || Rencontre.PhaseRencontre == TypePhaseRencontre.SaisieAdministrative); }
        }

        public List<ValueAndText<AnomalieEventArgs>> BufferIncident { get; private set; }

        public ConfirmationEntreesJeuEventArgs(Rencontre r, Equipe e)
            : base(r, e)
        {
            // The buffer is created before the checks because each check receives it to add
            // anomalies. The player-status flag is set to true here without any check.
            BufferIncident = new List<ValueAndText<AnomalieEventArgs>>();
            VerifStatutJoueurOK = true;
            VerifReglementOK = e.VerificationReglementSportif(BufferIncident);
            VerifStatutEntraineurOK = e.VerificationStatutEntraineur(BufferIncident);
        }

        protected override String DescriptionEvt(Boolean brief)
        {
            String msgEvt;
            if (brief)
                msgEvt = "Entrées en jeu effectuées";
            else msgEvt = "L'entraîneur de l'équipe " + Equipe.GetLettreEquipe() + " a effectué ses entrées en jeu et confirmé sa liste";
            return FormatMsgSelonEtatEvt(msgEvt);
        }
    }
}
