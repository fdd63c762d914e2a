/*
 * Converts coach and player foul events from the game model into one XML record shape for export.
 * Each create overload copies the common fields and maps the event's own repair and foul-type
 * enums onto the shared XML enums through small switch helpers. Fouls get their ids from a
 * generation context, so they stay consistent with the rest of the export. reparationToLetter
 * turns a mapped repair value back into a short label.
 */
using Basket2.Model;
using Basket2.Model.Evenements;
using System;

namespace Basket2.Import.Model {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class dataFDMFaute {
        
        private typeFaute typeField;
        
        private reparation reparationField;
        
        private uint periodeField;
        
        private bool disqualifianteField;
        
        private bool techniqueField;
        
        private bool avecRapportField;
        
        private bool signeeField;
        
        private string motifField;
        
        private dataFDMFautePersonnalisation personnalisationField;
        
        private uint idField;

        /// <summary>
        /// Coach fouls carry an optional personalisation. When the event has one, the licence
        /// number is copied and the name is built as Nom, a space, then Prenom. Periode is the raw
        /// period number computed from the event's period and phase.
        /// </summary>
        internal static dataFDMFaute create(FauteEntraineurEventArgs f, dataFDMGenerationContext context)
        {
            var obj = new dataFDMFaute()
            {
                reparation = getReparation(f.Reparation),
                type = getTypeFaute(f.Type),
                periode = (uint)f.Periode.getRawNumero(f.Phase),
                id = context.getIdOfFaute(f),
                motif = f.Motif,
                avecRapport = f.AvecRapport,
                disqualifiante = f.EstDisqualifiante(),
                technique = f.EstTechnique(),
                signee = !f.ManqueSignature(),
            };

            // A null PersonalisationFteTechnique leaves personnalisation null, so no
            // personnalisation element is written.
            obj.personnalisation = f.PersonalisationFteTechnique == null ? null : new dataFDMFautePersonnalisation()
            {
                licence = f.PersonalisationFteTechnique.NumLicence,
                Value = f.PersonalisationFteTechnique.Nom + " " + f.PersonalisationFteTechnique.Prenom
            };

            return obj;
        }

        /// <summary>
        /// Same mapping as the coach overload, except that player fouls never carry a
        /// personnalisation.
        /// </summary>
        internal static dataFDMFaute create(FauteJoueurEventArgs f, dataFDMGenerationContext context)
        {
            var obj = new dataFDMFaute()
            {
                reparation = getReparation(f.Reparation),
                type = getTypeFaute(f.Type),
                periode = (uint)f.Periode.getRawNumero(f.Phase),
                id = context.getIdOfFaute(f),
                motif = f.Motif,
                avecRapport = f.AvecRapport,
                disqualifiante = f.EstDisqualifiante(),
                technique = f.EstTechnique(),
                signee = !f.ManqueSignature(),
                personnalisation = null,
            };
            
            return obj;
        }

        /// <summary>
        /// Coach repairs: any value not matched below, including values added to the enum later,
        /// maps to Item2LF.
        /// </summary>
        private static reparation getReparation(TypeReparationEntraineur r)
        {
            switch(r)
            {
                case TypeReparationEntraineur.Cancelled:
                    return reparation.C;
                case TypeReparationEntraineur.RemiseEnJeu:
                    return reparation.R;
                case TypeReparationEntraineur.UnLFPlusPossession:
                    return reparation.Item1LF;
                default:
                    return reparation.Item2LF;
            }
        }

        /// <summary>
        /// Player repairs: the fallback here is Item1LF, unlike the coach mapping, whose fallback
        /// is Item2LF.
        /// </summary>
        private static reparation getReparation(TypeReparationJoueur r)
        {
            switch(r)
            {
                case TypeReparationJoueur.Cancelled:
                    return reparation.C;
                case TypeReparationJoueur.DeuxLF:
                    return reparation.Item2LF;
                case TypeReparationJoueur.RemiseEnJeu:
                    return reparation.R;
                case TypeReparationJoueur.TroisLF:
                    return reparation.Item3LF;
                default:
                    return reparation.Item1LF;
            }
        }

        /// <summary>
        /// Coach foul types: anything other than B, C or D maps to F.
        /// </summary>
        private static typeFaute getTypeFaute(TypeFauteEntraineur f)
        {
            switch (f)
            {
                case TypeFauteEntraineur.B:
                    return typeFaute.B;
                case TypeFauteEntraineur.C:
                    return typeFaute.C;
                case TypeFauteEntraineur.D:
                    return typeFaute.D;
                default:
                    return typeFaute.F;
            }
        }

        /// <summary>
        /// Player foul types: anything other than D, F, P or T maps to U.
        /// </summary>
        private static typeFaute getTypeFaute(TypeFauteJoueur f)
        {
            switch(f)
            {
                case TypeFauteJoueur.D:
                    return typeFaute.D;
                case TypeFauteJoueur.F:
                    return typeFaute.F;
                case TypeFauteJoueur.P:
                    return typeFaute.P;
                case TypeFauteJoueur.T:
                    return typeFaute.T;
                default:
                    return typeFaute.U;
            }
        }

        public typeFaute type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }
        
        public reparation reparation
        {
            get
            {
                return this.reparationField;
            }
            set
            {
                this.reparationField = value;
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
        
        public bool disqualifiante
        {
            get
            {
                return this.disqualifianteField;
            }
            set
            {
                this.disqualifianteField = value;
            }
        }
        
        public bool technique
        {
            get
            {
                return this.techniqueField;
            }
            set
            {
                this.techniqueField = value;
            }
        }
        
        public bool avecRapport
        {
            get
            {
                return this.avecRapportField;
            }
            set
            {
                this.avecRapportField = value;
            }
        }
        
        public bool signee
        {
            get
            {
                return this.signeeField;
            }
            set
            {
                this.signeeField = value;
            }
        }
        
        public string motif
        {
            get
            {
                return this.motifField;
            }
            set
            {
                this.motifField = value;
            }
        }
        
        public dataFDMFautePersonnalisation personnalisation
        {
            get
            {
                return this.personnalisationField;
            }
            set
            {
                this.personnalisationField = value;
            }
        }
        
        /// <summary>
        /// id is the only XML attribute of this record; all the other members are child elements.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public uint id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        /// <summary>
        /// Gives the cancel case "C" and the free-throw cases their digit, for example Item3LF
        /// gives "3". R and any unlisted value give an empty string.
        /// </summary>
        public static string reparationToLetter(reparation r)
        {
            switch(r)
            {
                case reparation.C:
                    return "C";
                case reparation.Item1LF:
                    return "1";
                case reparation.Item2LF:
                    return "2";
                case reparation.Item3LF:
                    return "3";
                case reparation.R:
                default:
                    return "";
            }
        }
    }

}
