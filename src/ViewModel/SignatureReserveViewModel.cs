/*
 * Prepares the signature step for a list of reserves on a match, always with Modality.Can. Each
 * entry is shown as a ReserveViewModel row. Valider writes the inherited signatures onto every
 * reserve, recasts the entries to RRIEventArgs and passes them to the match's EvtSignature. It
 * then sends SignatureReserveCancel, the same message Annuler sends.
 */
using log4net;
using Basket2.Model;
using Basket2.Model.Evenements;
using Basket2.Biblio;
using Basket2.Properties;
using System;
using System.Collections.Generic;

namespace Basket2.ViewModel
{
    class SignatureReserveViewModel : SignatureViewModel
    {
        private List<BaseEventArgs> _list;

        public SignatureReserveViewModel(Rencontre r, List<BaseEventArgs> l) : base(r, Modality.Can) {
            _list = l;

            List = new List<ReserveViewModel>();

            foreach (BaseEventArgs b in _list) {
                List.Add(new ReserveViewModel(b as ReserveEventArgs));
            }
        }

        public List<ReserveViewModel> List { get; private set; }

        public override void Valider(object param)
        {
            // The loop casts each entry to ReserveEventArgs, so every item in _list must be one;
            // all of them receive the same five signature values.
            foreach (ReserveEventArgs reserve in _list)
            {
                reserve.SignCapA = BlocSignatureCapA.Signature;
                reserve.SignCapB = BlocSignatureCapB.Signature;
                reserve.SignArb1 = BlocSignatureArbitre.Signature;
                reserve.SignArb2 = BlocSignatureAideArbitre1.Signature;
                reserve.SignArb3 = BlocSignatureAideArbitre2.Signature;
            }

            // EvtSignature receives a new list typed as RRIEventArgs; each cast throws if an entry
            // is not of that type.
            List<RRIEventArgs> args = new List<RRIEventArgs>();
            foreach (BaseEventArgs b in _list) {
                args.Add((RRIEventArgs)b);
            }

            _rencontre.EvtSignature(args);

            Mediator.Instance.SendMessage(Strings.SignatureReserveCancel, null);
        }

        public override void Annuler()
        {
            Mediator.Instance.SendMessage(Strings.SignatureReserveCancel, null);
        }

        public class ReserveViewModel : ViewModelBase
        {
            public String EquipeReserve { get; private set; }
            public String Deposant { get; private set; }
            public String Motif { get; private set; }
            public int Numero { get; private set; }

            public ReserveViewModel(ReserveEventArgs reserve)
            {
                Motif = reserve.Motif;
                Numero = reserve.Numero;
                EquipeReserve = reserve.Equipe != null ? reserve.Equipe._nom : "-";
                // With no Deposant set, the depositor is the match official found by the
                // DeposantOfficiel role; a missing team is shown as "-".
                Deposant = reserve.Deposant != null ? reserve.Deposant.initiales() : reserve.Rencontre.getEncadrantByRole(reserve.DeposantOfficiel).initiales();
            }
        }
    }
}
