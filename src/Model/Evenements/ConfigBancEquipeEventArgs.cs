/*
 * Records the bench and basket layout of the match, either default or swapped. The layout can be
 * changed in place by toggling flags, while the previous layout's text is kept for display.
 */
using System;

namespace Basket2.Model.Evenements
{
    [Serializable]
    class ConfigBancEquipeEventArgs : BaseEventArgs
    {
        public override bool IsModifiable
        {
            get
            {
                // Changeable in the administrative entry, before-match and match phases, but not
                // afterwards.
                return (Rencontre.PhaseRencontre == TypePhaseRencontre.SaisieAdministrative ||
Rencontre.PhaseRencontre == TypePhaseRencontre.AvantMatch || Rencontre.PhaseRencontre == TypePhaseRencontre.Match);
            }
        }

        public Boolean ConfigParDefaut { get; private set; }
        public Boolean PaniersInverses { get; private set; }
        /// <summary>
        /// Set by ModifierEvt to record whether the last change swapped the benches rather than
        /// only the baskets.
        /// </summary>
        public Boolean InversionBancEquipeDemandee { get; set; }

        public ConfigBancEquipeEventArgs(Rencontre r, Boolean configParDefaut)
            : base(r, null)
        {
            ConfigParDefaut = configParDefaut;
            PaniersInverses = false;
            InversionBancEquipeDemandee = false;
        }

        protected override String DescriptionEvt(Boolean brief)
        {
            String msgEvt;
            // Example: ConfigParDefaut false with PaniersInverses true reads as default baskets
            // with swapped benches.
            if (ConfigParDefaut)
            {
                if (PaniersInverses)
                    msgEvt = "Configuration des bancs d'équipes par défaut avec paniers inversés";
                else msgEvt = "Configuration des bancs d'équipes et paniers par défaut";
            }
            else if (PaniersInverses) msgEvt = "Configuration des paniers par défaut avec bancs d'équipes inversés";
            else msgEvt = "Configuration des bancs d'équipes et paniers inversée";
            return FormatMsgSelonEtatEvt(msgEvt);
        }

        public void ModifierEvt(Boolean avecNotif, bool inversionPanierSeule)
        {
            // Cancelling first saves the current text, which the Modifie state then shows as
            // replaced; the flags are toggled only afterwards. Example: a default layout toggled
            // with inversionPanierSeule true becomes default benches with swapped baskets, while a
            // bench swap flips ConfigParDefaut and resets the basket flag.
            AnnulerEvt(false);

            InversionBancEquipeDemandee = !inversionPanierSeule;

            if (inversionPanierSeule)
            {
                PaniersInverses = !PaniersInverses;
            }
            else
            {
                ConfigParDefaut = !ConfigParDefaut;
                PaniersInverses = false;
            }
            base.ModifierEvt(avecNotif);
        }
    }
}
