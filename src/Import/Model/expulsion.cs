/*
 * Turns a removal-from-game event into a small XML record holding its raw period number and a
 * showGD flag.
 */
using Basket2.Model;
using Basket2.Model.Evenements;
using System;

namespace Basket2.Import.Model {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class expulsion {
        
        private bool showGDField;
        
        private uint periodeField;

        /// <summary>
        /// A null event gives a null record. Otherwise the period is the raw number derived from
        /// the event's period and phase, the same way foul records compute theirs.
        /// </summary>
        internal static expulsion create(SortieDeJeuEventArgs evt)
        {
            if(evt == null)
            {
                return null;
            }

            return new expulsion()
            {
                periode = (uint)evt.Periode.getRawNumero(evt.Phase),
                showGD = evt.ShowGD
            };
        }

        public bool showGD
        {
            get
            {
                return this.showGDField;
            }
            set
            {
                this.showGDField = value;
            }
        }
        
        public uint periode
        {
            get
            {
                return this.periodeField;
            }
            set
            {
                this.periodeField = value;
            }
        }
    }

}
