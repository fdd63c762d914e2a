/*
 * Records an incident, either tied to a team or tied to a match phase with no team, and inherits
 * the signature slots of its base. It stays editable and deletable only while the match is open,
 * the incident is not cancelled and ManqueSignature still reports a missing signature. Once every
 * required signature is in, it is locked.
 */
using System;

namespace Basket2.Model.Evenements
{
    /// <summary>
    /// Event incident.
    /// </summary>
    [Serializable()]
    internal class IncidentEventArgs : RRIEventArgs
    {
        public new static string GetLabel()
        {
            return "Incident";
        }
     
        // contraintes statiques
        public override bool IsModifiable
        {
            get { return !Rencontre.Closured && Etat != TypeEtatEvt.Annule && ManqueSignature(); }
        }

        public override bool IsSupprimable
        {
            get { return !Rencontre.Closured && Etat != TypeEtatEvt.Annule && ManqueSignature(); }
        }
        
        /// <summary>
        /// Constructeur de l'incident de jeu.
        /// </summary>
        public IncidentEventArgs(Rencontre rencontre, Equipe e, string motif) : base(rencontre, e, motif, false)
        {
        }

        /// <summary>
        /// The team form above passes false; this phase form passes true, so it requires captain
        /// signatures, and it is attached to no team.
        /// </summary>
        public IncidentEventArgs(Rencontre rencontre, TypePhaseRencontre phase, string motif) : base(rencontre, null, motif, true)
        {
            Phase = phase;
        }

        protected override string DescriptionEvt(bool brief)
        {
            string msg = "Incident ";

            // The pre-match and administrative-entry phases share the label "Avant-Match". Any
            // phase not listed leaves just "Incident ".
            switch (Phase)
            {
                case TypePhaseRencontre.AvantMatch:
                case TypePhaseRencontre.SaisieAdministrative:
                    msg += "Avant-Match";
                    break;
                case TypePhaseRencontre.Match:
                    msg += "Match";
                    break;
                case TypePhaseRencontre.ApresMatch:
                    msg += "Après-Match";
                    break;
            }

            if (!brief)
            {
                msg += " : " + Motif;
            }
            return FormatMsgSelonEtatEvt(msg);
        }

        public override string TypeEvtORRI(bool articleDefini)
        {
            if (!articleDefini) return "Incident";
            else return "L'incident";
        }

        public void ModifierEvt(TypePhaseRencontre phase, string motif)
        {
            // Unlike the foul events, the incident is not cancelled first; phase and reason are
            // overwritten in place.
            Phase = phase;
            Motif = motif;
            ModifierEvt(true);
        }


    }

}
