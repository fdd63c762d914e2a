/*
 * Records the addition of a licensed person to a team. When that person is a player, it is also
 * exposed through the base Joueur property so player-based handling sees it.
 */
using System;
using Basket2.Import.Model;
using Basket2.Model.Licencies;

namespace Basket2.Model.Evenements
{
    [Serializable]
    class AddLicencieEventArgs : BaseEventArgs
    {
        public static string GetLabel()
        {
            return "Ajout d'un licencié";
        }

        public Licencie Licencie { get; private set; }

        public AddLicencieEventArgs(Rencontre r, Equipe e, Licencie l)
            : base(r, e)
        {
            this.Licencie = l;
            if (l is Joueur)
                this.Joueur = (Joueur)l;
        }

        protected override String DescriptionEvt(Boolean brief)
        {
            String msgEvt;
            // The brief text gives only the licence type. The full text uses a different type
            // wording and adds the person's name.
            if (brief)
                msgEvt = Licencie.TypeLicencieToString(false, true, false) + " ajouté";
            else msgEvt = Licencie.TypeLicencieToString(true, true, false) + ", " + Licencie.NomP + ", a été ajouté";
            return FormatMsgSelonEtatEvt(msgEvt);
        }
    }
}
