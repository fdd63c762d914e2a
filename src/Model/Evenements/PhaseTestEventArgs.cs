/*
 * Records the start or end of the test phase. The start records manual or automatic mode, and the
 * end records whether the desk connection succeeded.
 */
using System;

namespace Basket2.Model.Evenements
{
    [Serializable]
    class PhaseTestEventArgs : BaseEventArgs
    {
        public Boolean IsDbtTest { get; private set; }
        public Boolean IsModeAuto { get; private set; }
        public Boolean CnxPupitreOK { get; private set; }

        /// <summary>
        /// Start constructor: CnxPupitreOK stays false and is not used in the start text.
        /// </summary>
        public PhaseTestEventArgs(Rencontre r, Boolean isModeAuto)
            : base(r, null)
        {
            IsDbtTest = true;
            IsModeAuto = isModeAuto;
        }

        /// <summary>
        /// End constructor: IsModeAuto is stored, but the end text shows only OK or Echec from
        /// CnxPupitreOK.
        /// </summary>
        public PhaseTestEventArgs(Rencontre r, Boolean isModeAuto, Boolean cnxPupitreOK)
            : base(r, null)
        {
            IsDbtTest = false;
            CnxPupitreOK = cnxPupitreOK;
            IsModeAuto = isModeAuto;
        }

        protected override String DescriptionEvt(Boolean brief)
        {
            String msgEvt = String.Empty;
            if (IsDbtTest)
            {
                msgEvt = "Début de la phase de tests en mode";
                if (IsModeAuto)
                    msgEvt += " automatique";
                else msgEvt += " manuel";
            }
            else
            {
                msgEvt = "Fin de la phase de tests :";
                if (CnxPupitreOK)
                    msgEvt += " OK";
                else msgEvt += " Echec";
            }
            return FormatMsgSelonEtatEvt(msgEvt);
        }
    }
}
