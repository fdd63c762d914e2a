/*
 * Shared base for reserve, claim and incident events. It holds a reason, a number that can be set
 * only once, and five signature slots for both captains and three officials. ManqueSignature
 * decides whether any required slot is still empty, and the subclasses use it to lock editing.
 */
using System;
using Basket2.Model.Licencies;

namespace Basket2.Model.Evenements
{
    [Serializable]
    internal abstract class RRIEventArgs : BaseEventArgs
    {
        private int _numero = -1;

        public int Numero
        {
            get { return _numero; }
            set
            {
                // -1 means the event is not yet numbered. The first assignment sticks, and any
                // later one throws, even with the same value.
                if (_numero == -1)
                    _numero = value;
                else
                    throw new Exception("L'événement RRI a déjà été identifié.");
            }
        }

        public string Motif { get; set; }

        public Signature SignCapA, SignCapB;
        public Signature SignArb1, SignArb2, SignArb3;
        public bool CapitaineSignatureRequired { get; set; }

        public RRIEventArgs(Rencontre r, Equipe e, string motif) : this(r, e, motif, true)
        {
        }

        public RRIEventArgs(Rencontre r, Equipe e, string motif, bool capitaineSignatureRequired) : base(r, e)
        {
            this.Motif = motif;
            SignCapA = new Signature();
            SignCapB = new Signature();
            SignArb1 = new Signature();
            SignArb2 = new Signature();
            SignArb3 = new Signature();
            CapitaineSignatureRequired = capitaineSignatureRequired;
        }

        public bool ManqueSignature()
        {
            // The first referee slot is always required. An assistant slot counts only if that
            // assistant role is filled in the match, and a captain slot only if the team has a
            // captain and captain signatures are required. For example, with no AideArbitre2
            // assigned, an empty SignArb3 does not count as missing.
            bool re = SignArb1.AttenteSignature();
            bool ar1 = SignArb2.AttenteSignature() && Rencontre.getEncadrantByRole(TypeFonctionEncadrant.AideArbitre1) != null;
            bool ar2 = SignArb3.AttenteSignature() && Rencontre.getEncadrantByRole(TypeFonctionEncadrant.AideArbitre2) != null;

            bool capA = SignCapA.AttenteSignature() && Rencontre.EquipeA.Capitaine != null && CapitaineSignatureRequired;
            bool capB = SignCapB.AttenteSignature() && Rencontre.EquipeB.Capitaine != null && CapitaineSignatureRequired;

            return re || ar1 || ar2 || capA || capB;
        }

        public abstract string TypeEvtORRI(bool articleDefini);
    }
}
