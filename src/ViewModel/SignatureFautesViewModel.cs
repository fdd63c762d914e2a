/*
 * Prepares the signature step for a list of fouls on a match. The constructor wraps each foul in a
 * FauteViewModel row for display. It passes Modality.Can to the base class when at least one foul
 * carries a report, and Modality.Cannot otherwise. Valider copies the five inherited signature
 * blocks into a new SignaturesFautes on the match and hands the fouls to the match's EvtSignature.
 * It then sends the same SignatureFautesCancel message that Annuler sends, so both paths end with
 * the same notification.
 */
using log4net;
using Basket2.Model;
using Basket2.Model.Evenements;
using Basket2.Biblio;
using Basket2.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Basket2.ViewModel
{
    class SignatureFautesViewModel : SignatureViewModel
    {
        private List<FauteEventArgs> _list;

        public SignatureFautesViewModel(Rencontre r, List<FauteEventArgs> l) : base(r, l.Exists(x => x.AvecRapport) ? Modality.Can : Modality.Cannot)
        {
            _list = l;

            List = new List<FauteViewModel>();

            foreach (FauteEventArgs f in _list)
            {
                List.Add(new FauteViewModel(f));
            }
        }

        public List<FauteViewModel> List { get; private set; }

        public override void Valider(object param)
        {
            _rencontre.SignaturesFautes = new SignaturesFautes()
            {
                SignArb1 = BlocSignatureArbitre.Signature,
                SignArb2 = BlocSignatureAideArbitre1.Signature,
                SignArb3 = BlocSignatureAideArbitre2.Signature,
                SignCapA = BlocSignatureCapA.Signature,
                SignCapB = BlocSignatureCapB.Signature
            };

            // ToList passes a new list holding the same foul objects, so changes EvtSignature
            // makes to that list do not alter _list.
            _rencontre.EvtSignature(_list.ToList());


            Mediator.Instance.SendMessage(Strings.SignatureFautesCancel, null);
        }

        public override void Annuler()
        {
            Mediator.Instance.SendMessage(Strings.SignatureFautesCancel, null);
        }

        public class FauteViewModel : ViewModelBase
        {
            public String EquipeFaute { get; private set; }
            public String TypeFaute { get; private set; }
            public String Motif { get; private set; }
            public String Rapport { get; private set; }
            public String Licencie { get; private set; }

            public FauteViewModel(FauteEventArgs faute)
            {
                // Only coach and player fouls set TypeFaute and Licencie; any other FauteEventArgs
                // subtype leaves both null.
                if (faute is FauteEntraineurEventArgs)
                {
                    TypeFaute = EnumDescriptor.GetDescription(((FauteEntraineurEventArgs)faute).Type);
                    Licencie = ((FauteEntraineurEventArgs)faute).Entraineur.initiales();
                }
                else if (faute is FauteJoueurEventArgs)
                {
                    TypeFaute = EnumDescriptor.GetDescription(((FauteJoueurEventArgs)faute).Type);
                    Licencie = ((FauteJoueurEventArgs)faute).Joueur.initiales();
                }

                Motif = faute.Motif;
                EquipeFaute = faute.Equipe._nom;
                // The report flag is shown as the text "Oui" or "Non" rather than as a boolean.
                if (faute.AvecRapport)
                {
                    Rapport = "Oui";
                }
                else
                {
                    Rapport = "Non";
                }
            }
        }
    }
}
