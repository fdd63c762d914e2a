/*
 * Carries one kind of console-link event for a Rencontre, passing null as the base class's second
 * argument, and turns the kind into a description. The fixed French text chosen for Type is passed
 * through the base class's FormatMsgSelonEtatEvt; a Type outside the three known values throws.
 */
using System;

namespace Basket2.Model.Evenements
{
    [Serializable]
    class CnxPupitreEventArgs : BaseEventArgs
    {
        public TypeEvtCnxPupitre Type { get; private set; }

        public CnxPupitreEventArgs(Rencontre r, TypeEvtCnxPupitre t)
            : base(r, null)
        {
            Type = t;
        }

        protected override string DescriptionEvt(bool brief)
        {
            string msg;

            switch (Type)
            {
                case TypeEvtCnxPupitre.CnxReussie:
                    msg = "Connexion avec le pupitre réussie";
                    break;

                case TypeEvtCnxPupitre.CnxEchec:
                    msg = "Echec de la connexion avec le pupitre";
                    break;

                case TypeEvtCnxPupitre.Deconnexion:
                    msg = "Pupitre déconnecté";
                    break;

                default:
                    throw new Exception("TypeEvtCnxPupitre non prévu");
            }
            return FormatMsgSelonEtatEvt(msg);
        }
    }
}
