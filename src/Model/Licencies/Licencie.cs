using Basket2.Model.Evenements;
using Basket2.Properties;
using System;
using System.ComponentModel;

namespace Basket2.Model.Licencies
{
    [Serializable]
    /// <summary>
    /// Modélise un licencié
    /// </summary>
    internal abstract class Licencie : ModelBase, IDataErrorInfo
    {
        private string _numNational;
        private string _numLicence;
        private Boolean _licenceNonPresentee;
		private string _nom;
		private string _prenom;
		private Boolean _licenceVerifiee;

        /// <summary>
        /// Désigne l'objet pour les messages d'erreur
        /// </summary>
        /// <param name="articleDefini"></param>
        /// <param name="dbtPhrase"></param>
        /// <param name="brief"></param>
        /// <returns></returns>
        public abstract string TypeLicencieToString(bool articleDefini, bool dbtPhrase, bool brief);

        public Licencie()
        {
        }

        public Licencie(string numNational, string numLicence, string nom, string prenom)
        {
            this.NumNational = numNational;
            this.NumLicence = numLicence;
            this.Nom = nom;
            this.Prenom = prenom;
			// The parameterless constructor leaves this false as well, as the field default.
			this.LicenceNonPresentee = false;
		}
		
		/// <summary>
		/// La licence a-t-elle été vérifiée
		/// </summary>
		public Boolean LicenceVerifiee {
			get {
				return _licenceVerifiee;
			}
			set {
				_licenceVerifiee = value;
				this.OnPropertyChanged("LicenceVerifiee");
			}
		}

		/// <summary>
		/// Le numéro national
		/// </summary>
		public string NumNational
		{
			get
			{
				return _numNational;
			}
			set
			{
				_numNational = value;
				OnPropertyChanged( "NumNational" );
			}
		}

		/// <summary>
		/// Le numéro de licence
		/// </summary>
		public string NumLicence
		{
			get
			{
				return _numLicence;
			}
			set
			{
				_numLicence = value;
				OnPropertyChanged( "NumLicence" );
				// NumLicenceNP is derived from this value, so its binding is refreshed too.
				OnPropertyChanged("NumLicenceNP");
			}
		}

		/// <summary>
		/// Le nom
		/// </summary>
		public string Nom
		{
			get
			{
				// Never returns null, so PrenomNOM and NomP can call ToUpper directly.
				if (_nom != null)
					return _nom;
				return "";
			}
			set
			{
				_nom = value;
				OnPropertyChanged( "Nom" );
				OnPropertyChanged("PrenomNOM");
			}
		}

		/// <summary>
		/// Le prenom
		/// </summary>
		public string Prenom
		{
			get
			{
				if (_prenom != null)
				return _prenom;
				return "";
			}
			set
			{
				_prenom = value;
				OnPropertyChanged( "Prenom" );
				OnPropertyChanged("PrenomNOM");
			}
		}

		/// <summary>
		/// La licence a-t-elle été oubliée
		/// </summary>
		public Boolean LicenceNonPresentee {
			get
			{
				return _licenceNonPresentee;
			}
			set
			{
				_licenceNonPresentee = value;
				OnPropertyChanged( "LicenceNonPresentee" );
				OnPropertyChanged("NumLicenceNP");
			}
		}

		/// <summary>
		/// Combinaison des propriétés prénom et Nom
		/// </summary>
		public string PrenomNOM {
			get
			{
				return Prenom + " " + Nom.ToUpper();
			}
		}

		/// <summary>
		/// Le numéro de licence avec l'indication d'oubli
		/// </summary>
		public string NumLicenceNP
		{
			get
			{
				return NumLicence + ((LicenceNonPresentee) ? " *" : "");
			}
		}

		/// <summary>
		/// Nom avec prénom abrégé
		/// </summary>
		public string NomP
		{
			get
			{
				// Uses only the first letter of Prenom. Nom "ab" with Prenom "cd" gives "AB C.".
				return Nom.ToUpper() + ((String.IsNullOrEmpty(Prenom)) ? "" : " " + Prenom.Substring(0, 1).ToUpper() + ".");
			}
		}

		/// <summary>
		/// Nom P avec indication CAP
		/// </summary>
		public virtual string NomPCap
		{
			get
			{
				return NomP;
			}
		}

		/// <summary>
		/// Les infos de la fenêtre de saisie qui ont provoqué l'ajout du licencié (valable si licence non répertoriée)
		/// </summary>
		public AddLicencieEventArgs EvtLie { get; set; }

        /// <summary>
        /// Retourner le joueur sous forme de chaine de caractère
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return base.ToString() + "\n" + "Numéro national : " + NumNational + "\n" + "Numéro de licence : " +
                NumLicenceNP + "\n" + "Nom, Prénom : " + Nom + ", " + Prenom;
        }

        /// <summary>
        /// Initiales d'un licencié, sert à la vérification des quotas à savoir si une licence est déjà présente
        /// </summary>
        /// <returns></returns>
        public string initiales()
        {
            // Two members with the same surname and first initial give the same value.
            return NomP;
        }

        /// <summary>
        /// Modifie le licencié
        /// </summary>
        /// <param name="l"></param>
		public void ModifierProprietes(Licencie l)
		{
			Nom = l.Nom;
			Prenom = l.Prenom;
			NumNational = l.NumNational;
			NumLicence = l.NumLicence;
		}


        #region Validation de la saisie

        public virtual Boolean IsValide
        {
            get
            {
                foreach (String proprieteNom in ProprietesAValider)
                {
                    if (GetErreurValidation(proprieteNom) != null)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        string IDataErrorInfo.Error
        {
            get { return null; }
        }

        string IDataErrorInfo.this[ string nomPropriete ]
        {
            get
            {
                return GetErreurValidation(nomPropriete);
            }
        }

        /// <summary>
        /// Only Nom and Prenom are checked by IsValide at this level.
        /// </summary>
        private static readonly String[] ProprietesAValider = new String [] { "Nom", "Prenom" };

        /// <summary>
        /// Obtient l'erreur pour une propriété d'un joueur
        /// </summary>
        /// <param name="nomPropriete">La propriété à obtenir</param>
        /// <returns>la description de l'erreur ou null si pas d'erreur</returns>
        protected virtual string GetErreurValidation(string nomPropriete)
        {
            switch (nomPropriete)
            {
                case "NumNational":
                    return ValiderNumNational();
                case "NumLicence":
                    return ValiderNumLicence();
                case "Nom":
                    return ValiderNom();
                case "Prenom":
                    return ValiderPrenom();
                // LinkedPlayer is named explicitly so that asking about it does not reach the
                // throwing default.
                case "LinkedPlayer":
                    return null;
                default:
                    // Any property name not listed here throws, including names asked for by a
                    // data binding.
                    throw new ArgumentException("Validation de propriété non prévue: " + nomPropriete);
            }
        }

        private string ValiderNumNational()
        {
            return null;
        }

        private string ValiderNumLicence()
        {
            if (IsStringMissing(NumLicence))
            {
                return Strings.Licencie_Erreur_AbsenceNumLicence;
            }

			return null;
		}

		private string ValiderNom()
		{
			if (IsStringMissing(Nom))
			{
				return Strings.Licencie_Erreur_AbsenceNom;
			}

			return null;
		}

		private string ValiderPrenom()
		{
			return null;
		}

		protected static bool IsStringMissing(string value)
		{
			// A value made only of spaces counts as missing.
			return String.IsNullOrEmpty(value) || value.Trim() == String.Empty;
		}
		#endregion

    }
}
