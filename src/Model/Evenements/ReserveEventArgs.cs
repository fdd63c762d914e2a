/*
 * Records a reserve filed either by a team licensee or by an official identified only by role,
 * with no team. Like an incident, it is editable and deletable only while the match is open, the
 * reserve is not cancelled and a signature is still missing. Neither constructor requires captain
 * signatures.
 */
using System;
using Basket2.Model.Licencies;

namespace Basket2.Model.Evenements
{
    /// <summary>
    /// Event RÉSERVE eg. d'un entraîneur, d'un capitaine, d'un aide-arbitre ou d'un autre type d'officiel.
    /// </summary>
    [Serializable()] 
    internal class ReserveEventArgs : RRIEventArgs
    {
        public new static string GetLabel()
        {
            return "Réserve";
        }

        public Basket2.Model.Licencies.Licencie Deposant { get; set; }

        public TypeFonctionEncadrant DeposantOfficiel { get; set; }

        // contraintes statiques
        public override bool IsModifiable
        {
            get { return !Rencontre.Closured && Etat != TypeEtatEvt.Annule && ManqueSignature(); }
        }

        public override bool IsSupprimable
        {
            get { return !Rencontre.Closured && Etat != TypeEtatEvt.Annule && ManqueSignature(); }
        }

        public ReserveEventArgs(Rencontre r, Equipe e, Licencie d, string motif) : base(r,e,motif,false)
        {
            Deposant = d;
        }

        public ReserveEventArgs(Rencontre r, TypeFonctionEncadrant fct, string motif) : base(r, null, motif, false)
        {
            DeposantOfficiel = fct;
        }

        protected override string DescriptionEvt(bool brief)
        {
            string msg;
            // The brief text leaves out the reason; the full text appends Motif.
            if (brief) {
                msg = "Reserve";
            } else { 
                msg = "Réserve : " + Motif;
            }
            return FormatMsgSelonEtatEvt(msg);
        }

        public override string TypeEvtORRI(bool articleDefini)
        {
            if (!articleDefini) return "Réserve";
            else return "La réserve";
        }

        public void ModifierEvt(Equipe e, Licencie d, string motif)
        {
            // Switching to the team form resets DeposantOfficiel to NonRenseigne, so only one kind
            // of filer stays set.
            Equipe = e;
            Deposant = d;
            DeposantOfficiel = TypeFonctionEncadrant.NonRenseigne;
            Motif = motif;
            ModifierEvt(true);
        }

        public void ModifierEvt(TypeFonctionEncadrant fct, string motif)
        {
            // Switching to the official form clears the team and the licensee, matching the
            // constructor that passes a null team.
            Equipe = null;
            Deposant = null;
            DeposantOfficiel = fct;
            Motif = motif;
            ModifierEvt(true);
        }

    }

}
