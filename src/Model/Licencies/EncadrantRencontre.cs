/*
 * Represents an official attached to a match (Rencontre), such as a referee, table official,
 * doctor or club delegate, and reports validation errors through IDataErrorInfo. The function
 * drives both the label built by TypeLicencieToString and validation. The IDataErrorInfo indexer
 * and IsValide both route through GetErreurValidation, which checks Adresse, GroupeAppartenance
 * and Fonction here and hands other property names to Licencie. Of this class's own properties,
 * only Fonction raises a change notification when set. IsValide needs Rencontre to be set, because
 * it reads the match's rules.
 */
using Basket2.Model.Statistiques;
using Basket2.Properties;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Basket2.Model.Licencies
{
    [Serializable]
    class EncadrantRencontre : Licencie, IDataErrorInfo
    {
        /// <summary>
        /// Holds a single entry, Arbitre; being public and static, it is shared by every instance.
        /// </summary>
        public static TypeFonctionEncadrant[] FonctionIndispensables = new[]{
            TypeFonctionEncadrant.Arbitre
        };

        #region Proprietes
        public Rencontre Rencontre { get; set; }
        public string Adresse
        {
            get;
            set;
        }

        public string GroupeAppartenance
        {
            get;
            set;
        }

        /// <summary>
        /// Backing field for Fonction, kept explicit so the setter can raise a notification.
        /// </summary>
        private TypeFonctionEncadrant _fonction;
        public TypeFonctionEncadrant Fonction
        {
            get
            {
                return _fonction;
            }
            set
            {
                _fonction = value;
                // Adresse and GroupeAppartenance are auto-properties, so setting them raises no
                // notification; only Fonction does.
                this.OnPropertyChanged("Fonction");
            }
        }

        #endregion

        #region Constructeurs

        /// <summary>
        /// Leaves Fonction at the enum's default value and Rencontre null until they are assigned.
        /// </summary>
        public EncadrantRencontre()
            : base()
        {
        }

        /// <summary>
        /// Builds an official known only by function: empty national and licence numbers and "-" as
        /// both names.
        /// </summary>
        public EncadrantRencontre(TypeFonctionEncadrant f)
            : base("", "", "-", "-")
        {
            this.Fonction = f;

        }

        /// <summary>
        /// Rencontre is not set here; it must be assigned before IsValide is read.
        /// </summary>
        public EncadrantRencontre(string numNational, string numLicence, string nom, string prenom, TypeFonctionEncadrant f, string adresse, string groupeAppartenance)
            : base(numNational, numLicence, nom, prenom)
        {
            this.Adresse = adresse;
            this.GroupeAppartenance = groupeAppartenance;
            this.Fonction = f;
        }
        /// <summary>
        /// Copies every property, including the Rencontre link; Fonction goes through the setter,
        /// so the copy raises its own notification.
        /// </summary>
        public EncadrantRencontre(EncadrantRencontre er)
            : base(er.NumNational, er.NumLicence, er.Nom, er.Prenom)
        {
            this.Rencontre = er.Rencontre;
            this.Adresse = er.Adresse;
            this.GroupeAppartenance = er.GroupeAppartenance;
            this.Fonction = er.Fonction;
        }
        #endregion

        #region Accès

        /// <summary>
        /// Maps Fonction to a French label. articleDefini picks the form with the definite article
        /// ("Le" or "L'"), and dbtPhrase false lowercases the whole result for use mid-sentence.
        /// Example: Commissaire with articleDefini true and dbtPhrase false gives "le commissaire".
        /// </summary>
        public override string TypeLicencieToString(bool articleDefini, bool dbtPhrase, bool brief)
        {
            string str = "";
            switch (Fonction)
            {
                // Arbitre and the two AideArbitre values are labelled as referees 1 to 3.
                case TypeFonctionEncadrant.Arbitre:
                    if (articleDefini)
                    {
                        str += "L'arbitre 1";
                    }
                    else
                    {
                        str += "Arbitre 1";
                    }
                    break;
                case TypeFonctionEncadrant.AideArbitre1:
                    if (articleDefini)
                    {
                        str += "L'arbitre 2";
                    }
                    else
                    {
                        str += "Arbitre 2";
                    }
                    break;
                case TypeFonctionEncadrant.AideArbitre2:
                    if (articleDefini)
                    {
                        str += "L'arbitre 3";
                    }
                    else
                    {
                        str += "arbitre 3";
                    }
                    break;
                case TypeFonctionEncadrant.DelegueFederal:
                    if (articleDefini)
                    {
                        str += "Le délégué fédéral";
                    }
                    else
                    {
                        str += "Délégué fédéral";
                    }
                    break;
                case TypeFonctionEncadrant.Commissaire:
                    if (articleDefini)
                    {
                        str += "Le commissaire";
                    }
                    else
                    {
                        str += "Commissaire";
                    }
                    break;
                case TypeFonctionEncadrant.Chronometreur:
                    if (articleDefini)
                    {
                        str += "Le chronométreur";
                    }
                    else
                    {
                        str += "Chronométreur";
                    }
                    break;
                case TypeFonctionEncadrant.Marqueur:
                    if (articleDefini)
                    {
                        str += "Le marqueur";
                    }
                    else
                    {
                        str += "Marqueur";
                    }
                    break;
                case TypeFonctionEncadrant.AideMarqueur:
                    if (articleDefini)
                    {
                        str += "L'aide-marqueur";
                    }
                    else
                    {
                        str += "Aide-marqueur";
                    }
                    break;
                case TypeFonctionEncadrant.Operateur24s:
                    if (articleDefini)
                    {
                        str += "Le chronométreur des tirs";
                    }
                    else
                    {
                        str += "Chronométreur des tirs";
                    }
                    break;
                case TypeFonctionEncadrant.Medecin:
                    if (articleDefini)
                    {
                        str += "Le médecin";
                    }
                    else
                    {
                        str += "Médecin";
                    }
                    break;
                case TypeFonctionEncadrant.Responsable:
                    if (articleDefini)
                    {
                        str += "Le délégué de club";
                    }
                    else
                    {
                        str += "Délégué de club";
                    }
                    break;
                // Any value without a case, NonRenseigne included, gets a placeholder marker,
                // which is also lowercased when dbtPhrase is false.
                default:
                    str = "***Fonction non définie***";
                    break;
            }
            if (!dbtPhrase)
            {
                str = str.ToLower();
            }
            return str;
        }
        #endregion

        #region MaJ / Mise à jour

        /// <summary>
        /// Copies the editable fields from er onto this instance in place; the Rencontre link is
        /// left unchanged.
        /// </summary>
        public void ModifierProprietes(EncadrantRencontre er)
        {
            this.Nom = er.Nom;
            this.Prenom = er.Prenom;
            this.NumNational = er.NumNational;
            this.NumLicence = er.NumLicence;
            this.Fonction = er.Fonction;
            this.Adresse = er.Adresse;
            this.GroupeAppartenance = er.GroupeAppartenance;
        }
        #endregion

        #region IDataError

        /// <summary>
        /// Names checked by IsValide. Adresse and GroupeAppartenance are not listed; their
        /// validators accept any value anyway.
        /// </summary>
        private static string[] ProprietesAValider = new[]{
            "Fonction"
        };

        /// <summary>
        /// No object-level error is reported; errors are given per property through the indexer.
        /// </summary>
        string IDataErrorInfo.Error
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null when the property is valid, otherwise the message from GetErreurValidation.
        /// </summary>
        string IDataErrorInfo.this[string nomPropriete]
        {
            get
            {
                return this.GetErreurValidation(nomPropriete);
            }
        }

        /// <summary>
        /// Fails first on any listed property error, which here means a NonRenseigne function.
        /// Otherwise, a non-null tournament mode in the match rules makes the official valid
        /// without the base Licencie checks; without one, the base result decides. Reading this
        /// with Rencontre null throws NullReferenceException.
        /// </summary>
        public override bool IsValide
        {
            get
            {
                foreach (string nomPropriete in ProprietesAValider)
                {
                    if(this.GetErreurValidation(nomPropriete)!=null)
                        return false;
                }
                return (Rencontre.Reglement.regles.modeTournois != null) || (base.IsValide);
            }
        }

        /// <summary>
        /// Names not handled here fall back to Licencie's validation, so the base property checks
        /// still apply through the indexer.
        /// </summary>
        protected override string GetErreurValidation(string nomPropriete)
        {
            switch (nomPropriete)
            {
                case "Adresse":
                    return this.ValiderAdresse();
                case "GroupeAppartenance":
                    return this.ValiderGroupeAppartenance();
                case "Fonction":
                    return this.ValiderFonction();
                default:
                    return base.GetErreurValidation(nomPropriete);
            }
        }

        /// <summary>
        /// Any address, null or empty included, passes.
        /// </summary>
        private string ValiderAdresse()
        {
            return null;
        }
        private string ValiderGroupeAppartenance()
        {
            return null;
        }
        private string ValiderFonction()
        {
            // NonRenseigne is the only function rejected.
            if (Fonction == TypeFonctionEncadrant.NonRenseigne)
            {
                // The message comes from the localized Strings resource.
                return Strings.EncadrantEquipe_Erreur_AbsenceFonction;
            }
            else
            {
                return null;
            }
        }
        #endregion
    }
}
