/*
 * Models one team in a basketball match: its players and coaches, the captain, the coach in post,
 * jersey colour and team statistics. It turns actions such as adding members, timeouts, court
 * entries, captain choice and line-up confirmation into typed event args raised through
 * EvenementEquipe. Player and coach events come in through OnEvenementJoueur and
 * OnEvenementMembreEquipe, which feed StatsEquipe, forward shots and fouls to the Rencontre, and
 * ask for a replacement when a member leaves play. Undo comes in through OnEvenementHistoAnnule,
 * which passes it to stats and members before reverting the team's own state. Because every event
 * field is non-serialized, RetablirLiaisonsEvent must run after deserialization to rewire member
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Basket2.Biblio;
using Basket2.Model.Evenements;
using Basket2.Model.Licencies;
using Basket2.Model.Statistiques;
using Basket2.Modules.Reglements;
using log4net;

namespace Basket2.Model
{
    [Serializable]
    internal class Equipe : ModelBase, IDataErrorInfo
	{
		#region Déclarations diverses

		/// <summary>
		/// Roster limit checked by AddJoueur; also used as the initial capacity of the Joueurs
		/// list.
		/// </summary>
		private const int NBJOUEURSMAX = 12;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Only these three names are checked by IsValide; NumInformatique and CouleurMaillot can
        /// be queried through the indexer but do not affect IsValide.
        /// </summary>
        private static readonly string[] ProprietesAValider = new[] { "Nom", "Abrege", "Handicap" };

        /// <summary>
        /// Event fields are marked NonSerialized so subscribers are not written with the team;
        /// after deserialization every handler list starts empty.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<LicencieEventArgs<Joueur>> JoueurAddedToEquipe;
        [field: NonSerialized]
        public event EventHandler<LicencieEventArgs<Joueur>> JoueurRemovedFromEquipe;
        [field: NonSerialized]
        public event EventHandler<LicencieEventArgs<Entraineur>> EntraineurAddedToEquipe;
        [field: NonSerialized]
        public event EventHandler<LicencieEventArgs<Entraineur>> EntraineurRemovedFromEquipe;

        [field: NonSerialized]
        public event EventHandler DernierEvtChanged;
        [field: NonSerialized]
		public event EventHandler EntreesJeuConfirmeesChanged;

        /// <summary>
        /// Demande de choix d'un joueur car le joueur avait le brassard de capitaine ou le joueur qui est sorti de jeu faisait partie des 5 premiers joueurs en jeu.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<SortieDeJeuEventArgs> DemandeChoixJoueur;
        [field: NonSerialized]
        public event EventHandler<SortieDeJeuEventArgs> DemandeChoixEntraineur;
        [field: NonSerialized]
        public event EventHandler PerteRencontreParDefaut;

        [field: NonSerialized]
        public event EventHandler<BaseEventArgs> EvenementEquipe;
		
		/// <summary>
		/// Backing field for DernierEvt; its setter raises DernierEvtChanged on every assignment,
		/// including one that repeats the same value.
		/// </summary>
		private BaseEventArgs _dernierEvt;
		/// <summary>
		/// Holds the confirmation event once the line-up is confirmed; null means not yet confirmed
		/// or undone, which is what EntreesJeuConfirmees tests.
		/// </summary>
		private ConfirmationEntreesJeuEventArgs _confirmEntreesJeu;
		#endregion

		#region === Constructeurs ===

		/// <summary>
		/// r must not be null, since its Reglement is read at once; the letter picks default names
		/// ("LOCAUX"/"LOC" for A, "VISITEURS"/"VIS" for B) and jersey colour (green for A, pink for
		/// B).
		/// </summary>
		public Equipe(Rencontre r, EquipeAB l)
		{
			signatureEntreesEnJeu = new Signature();

			Rencontre = r;
			Reglement = r.Reglement;

            LettreEquipe = l;
			Nom = (l == EquipeAB.EquipeA ? "LOCAUX" : "VISITEURS");
			Abrege = (l == EquipeAB.EquipeA ? "LOC" : "VIS");

			Joueurs = new List<Joueur>(NBJOUEURSMAX);
			// The anonymous player gets this team and a shot/foul subscription, but no
			// EvenementMembreEquipe subscription, so it never triggers the replacement logic.
			JoueurAnonyme = new JoueurAnonyme();
			JoueurAnonyme.SetEquipe(this);

			JoueurAnonyme.EvenementJoueur += OnEvenementJoueur;

			Entraineurs = new List<Entraineur>();

			// Stats is built last, after both member lists exist, because StatsEquipe receives
			// this team.
			Stats = new StatsEquipe(this);

			CouleurMaillot = (l == EquipeAB.EquipeA ? Couleur.Vert : Couleur.Rose);
		}
		#endregion

		#region === Publiques ===

		/// <summary>
		/// Each notifying property raises OnPropertyChanged; Nom and Abrege do so only when the
		/// value actually changes, the others on every set.
		/// </summary>
		public EquipeAB LettreEquipe { get { return _lettreEquipe; } private set { _lettreEquipe = value; OnPropertyChanged("LettreEquipe"); } }
		public string Nom { get { return _nom; } set { if (_nom != value) { _nom = value; OnPropertyChanged("Nom"); } } }
		public string Abrege { get { return _abrege; } set { if (_abrege != value) { _abrege = value; OnPropertyChanged("Abrege"); } } }
		public string NumInformatique { get { return _numInformatique; } set { _numInformatique = value; OnPropertyChanged("NumInformatique"); } }
		public Couleur CouleurMaillot { get { return _couleurMaillot; } set { _couleurMaillot = value; OnPropertyChanged("CouleurMaillot"); } }
		
		public String MailAdresse { get; set; }

        public Rencontre Rencontre { get; private set; }
		public Import.Model.Reglement Reglement { get { return _reglement; } set { _reglement = value; OnPropertyChanged("Reglement"); } }
		public int Handicap { get; set; }
		
		#region === Joueurs ===

		public List<Joueur> Joueurs { get; private set; }
		public JoueurAnonyme JoueurAnonyme { get; private set; }
		public Joueur Capitaine { get { return _capitaine; } set { _capitaine = value; OnPropertyChanged("Capitaine"); } }
		/// <summary>
		/// Set on the first captain designation and overwritten when the line-up is confirmed;
		/// PremierCapitaineEstDbtMatch tells which of the two set it.
		/// </summary>
		public Joueur CapitaineDbtMatch { get; private set; }
		public bool PremierCapitaineEstDbtMatch { get; private set; }
		
		#endregion

		#region === Gestion entraineurs ===

		public Entraineur EntraineurEnPoste { get { return _entraineurEnPoste; } set { _entraineurEnPoste = value; OnPropertyChanged("EntraineurEnPoste"); } }
		public List<Entraineur> Entraineurs { get; private set; }

		#endregion

		#region === Equipe ===

		public StatsEquipe Stats { get; private set; }

		/// <summary>
		/// Starts as an empty Signature, is replaced by the coach signature on confirmation, and
		/// becomes null when that confirmation is undone.
		/// </summary>
		public Signature signatureEntreesEnJeu { get; private set; }

        public ConfirmationEntreesJeuEventArgs ConfirmEntreesJeu
        {
            get
            {
                return _confirmEntreesJeu;
            }
            private set
            {
                // EntreesJeuConfirmeesChanged is raised only on a reference change, so assigning
                // null twice raises it once.
                if (!ReferenceEquals(value, _confirmEntreesJeu))
                {
                    _confirmEntreesJeu = value;
                    if (EntreesJeuConfirmeesChanged != null)
                        EntreesJeuConfirmeesChanged(this, EventArgs.Empty);
                }
            }
        }

        public BaseEventArgs DernierEvt
        {
            get
            {
                return _dernierEvt;
            }
            set
            {
                _dernierEvt = value;
                if (DernierEvtChanged != null)
                    DernierEvtChanged(this, value);
            }
        }

        /// <summary>
        /// True as soon as one player is off court and neither eliminated nor disqualified; false
        /// with an empty roster.
        /// </summary>
        public bool AUnRemplacant
        {
            get
            {
                foreach (Joueur j in Joueurs)
                {
                    if (!j.IsEnJeu && !j.IsElimine && !j.IsDisqualifie)
                        return true;
                }

                return false;
            }
        }

		#endregion
		#endregion

		#region === Privees ===

		#region === Gestion joueurs ===

		/// <summary>
		/// Order of checks: capacity (12), same instance already present, then shirt number already
		/// taken; any failure throws before the list changes. Listeners of JoueurAddedToEquipe run
		/// before the team subscribes to the player's events.
		/// </summary>
		private void AddJoueur(Joueur joueur)
		{
			if (Joueurs.Count() >= NBJOUEURSMAX)
				throw new Exception("L'équipe est déjà au complet.");
			if (IsMembreEquipe(joueur))
				throw new ArgumentException("Le Joueur a déjà été ajouté à l'équipe.");
			if (Joueurs.Exists(j => joueur.NumMaillot == j.NumMaillot))
				throw new ArgumentException("Equipe.AddJoueur -> Joueur");

			Joueurs.Add(joueur);
			joueur.SetEquipe(this);

			if (JoueurAddedToEquipe != null)
				JoueurAddedToEquipe(this, new LicencieEventArgs<Joueur>(joueur));

			// These subscriptions route the player's shots, fouls and exits from play to this
			// team; RemoveJoueur and RetablirLiaisonsEvent must mirror them.
			joueur.EvenementJoueur += OnEvenementJoueur;
			joueur.EvenementMembreEquipe += OnEvenementMembreEquipe;
		}

        private void RemoveJoueur(Joueur joueur)
        {
            if (!Joueurs.Remove(joueur))
                throw new Exception("Joueur non trouvé ou echec de la suppression.");

            // Unsubscribing stops a removed player's later actions from reaching team stats or
            // triggering replacements.
            joueur.EvenementJoueur -= OnEvenementJoueur;
            joueur.EvenementMembreEquipe -= OnEvenementMembreEquipe;

            // A removed captain leaves the team with no captain; a new one must be designated.
            if (IsCapitaine(joueur))
                Capitaine = null;

            if (JoueurRemovedFromEquipe != null)
                JoueurRemovedFromEquipe(this, new LicencieEventArgs<Joueur>(joueur));
        }

        /// <summary>
        /// Index follows insertion order in Joueurs; an out-of-range index throws.
        /// </summary>
        public Joueur GetJoueur(int index)
        {
            return Joueurs.ElementAt(index);
        }

        public char GetLettreEquipe()
        {
            return LettreEquipe == EquipeAB.EquipeA ? 'A' : 'B';
        }
		#endregion

		#region === Gestion entraineurs ===

        /// <summary>
        /// A team can hold at most one coach per Fonction, except EntraineurJoueur, which may
        /// repeat; e.g. a second EntraineurAdjoint throws while a second player-coach is accepted.
        /// </summary>
        private void AddEntraineur(Entraineur e)
        {
            if (e == null)
                throw new ArgumentNullException("Equipe.ajoutEntraineur -> e");

            if (Entraineurs.Exists(ent => ((e.Fonction == ent.Fonction) && (e.Fonction != TypeFonctionEntraineur.EntraineurJoueur))))
                throw new Exception("Nb max d'_entraineurs atteint");

            Entraineurs.Add(e);
            e.SetEquipe(this);

            // A principal coach takes the post as soon as added, replacing any coach already in
            // post.
            if (e.Fonction == TypeFonctionEntraineur.EntraineurPrincipal)
                EntraineurEnPoste = e;

            if (EntraineurAddedToEquipe != null)
                EntraineurAddedToEquipe(this, new LicencieEventArgs<Entraineur>(e));

            e.EvenementMembreEquipe += OnEvenementMembreEquipe;
        }

        private void RemoveEntraineur(Entraineur e)
        {
            if (!Entraineurs.Remove(e))
                throw new Exception("Joueur non trouvé ou echec de la suppression.");

            // Removing the coach in post leaves the post empty rather than promoting another
            // coach.
            if (e == EntraineurEnPoste)
                EntraineurEnPoste = null;

            e.EvenementMembreEquipe -= OnEvenementMembreEquipe;

            if (EntraineurRemovedFromEquipe != null)
                EntraineurRemovedFromEquipe(this, new LicencieEventArgs<Entraineur>(e));
        }

        /// <summary>
        /// Runs only when the coach leaving play is the one in post. With a captain present, the
        /// post goes to the first assistant coach still eligible; if none exists, the post becomes
        /// null and a still-eligible captain is turned into a player-coach and announced through a
        /// RemplacementEventArgs. In every other case, including no captain or an assistant found,
        /// DemandeChoixEntraineur is raised so the user picks.
        /// </summary>
        private void RemplaceEntraineur(object sender, SortieDeJeuEventArgs evtD)
        {
            if (EntraineurEnPoste == evtD.MembreEquipe)
            {
                if (Capitaine != null && (EntraineurEnPoste = Entraineurs.Find(e => ((e.Fonction == TypeFonctionEntraineur.EntraineurAdjoint) && (!e.IsElimine && !e.IsDisqualifie)))) == null)
                {
                    if (!Capitaine.IsElimine && !Capitaine.IsDisqualifie)
                    {
                        // The captain's player-coach is added through AddEntraineur, so a later
                        // undo can find it by its EntraineurJoueur function.
                        EntraineurEnPoste = new Entraineur(Capitaine);
                        AddEntraineur(EntraineurEnPoste);

                        var evtR = new RemplacementEventArgs(evtD, EntraineurEnPoste);
                        if (EvenementEquipe != null) EvenementEquipe(this, evtR);
                    }
                    else
                    {
                        if (DemandeChoixEntraineur != null) DemandeChoixEntraineur(this, evtD);
                    }
                }
                else
                {
                    if (DemandeChoixEntraineur != null) DemandeChoixEntraineur(this, evtD);
                }
            }
        }

        /// <summary>
        /// Undo of a coach replacement: a player-coach in post is removed from the staff, then the
        /// coach recorded as replaced in the event is put back in post.
        /// </summary>
        private void DefaireRemplaceEntraineur(object sender, BaseEventArgs evtR)
        {
            if (EntraineurEnPoste != null && EntraineurEnPoste.Fonction == TypeFonctionEntraineur.EntraineurJoueur)
                RemoveEntraineur(EntraineurEnPoste);

            EntraineurEnPoste = ((RemplacementEventArgs)evtR).Remplace as Entraineur;
        }
		#endregion

		#region === Autres ===

		/// <summary>
		/// A captain leaving play asks for a new choice; a player who was on court also asks for a
		/// substitute when at least one bench player is eligible. When fewer than 2 players remain
		/// neither eliminated nor disqualified (e.g. 1 of 5 left), PerteRencontreParDefaut is
		/// raised.
		/// </summary>
		private void RemplaceJoueur(object sender, SortieDeJeuEventArgs evtD)
        {
            if (evtD.MembreEquipe == Capitaine && DemandeChoixJoueur != null)
                DemandeChoixJoueur(this, evtD);

            if (evtD.WasEnJeu)
            {
                if (Joueurs.Count(j => !j.IsEnJeu && !j.IsElimine && !j.IsDisqualifie) > 0)
                    if (DemandeChoixJoueur != null) DemandeChoixJoueur(this, evtD);

                if (Joueurs.Count(j => !j.IsDisqualifie && !j.IsElimine) < 2)
                    if (PerteRencontreParDefaut != null) PerteRencontreParDefaut(this, EventArgs.Empty);
            }
        }
		#endregion
		#endregion

		#region === Publiques ===

		#region === Banc d'équipe ===

		/// <summary>
		/// Retourne true si l'attaque de l'équipe est vers la droite pour
		/// la période passée en argument.
		/// </summary>
		public bool SensAttaqueDroite(Periode per)
		{
			// teamB is right sided in first half or attacking left in second half

			bool isSensDroite = per.IsPremiereMiTemps ? LettreEquipe == EquipeAB.EquipeB : LettreEquipe == EquipeAB.EquipeA;

			// The direction is flipped when ConfigParDefaut and PaniersInverses are equal: both
			// true or both false flip, one true and one false keep the default. E.g. team A in the
			// first half starts false; with ConfigParDefaut true and PaniersInverses false it
			// stays false.
			if (Rencontre.ConfigBancEquipe.ConfigParDefaut && Rencontre.ConfigBancEquipe.PaniersInverses || !Rencontre.ConfigBancEquipe.ConfigParDefaut && !Rencontre.ConfigBancEquipe.PaniersInverses)
				isSensDroite = !isSensDroite;

			return isSensDroite;
		}

		/// <summary>
		/// Retourne true si l'attaque de l'équipe est vers la droite pour
		/// la période en cours.
		/// </summary>
		public bool SensAttaqueDroite()
		{
			// Uses the match's current period, so the result changes as periods advance.
			return SensAttaqueDroite(Rencontre.Periode);
		}
		#endregion

		public bool IsMembreEquipe(Joueur j)
		{
			// Membership is by List.Contains, so it uses the player's Equals; a different Joueur
			// instance counts only if Equals says so.
			return Joueurs.Contains(j);
		}

		/// <summary>
		/// Builds a multi-line debug text from the base string, team name, player count, coach in
		/// post, then indexed player and coach lists.
		/// </summary>
		public override String ToString()
		{
			String str = base.ToString();

			str += "\nNom de l'équipe : " + Nom;
			str += "\nNombre de _joueurs : " + Joueurs.Count();
			str += "\nEntraineur en poste : ";
			str += (EntraineurEnPoste == null) ? "  -" : EntraineurEnPoste.PrenomNOM;

			str += "\n\n---- Liste des _joueurs ----";

			if (Joueurs.Count() == 0)
				str += "\nAucun Joueur dans l'équipe";
			else
				for (int i = 0; i < Joueurs.Count(); i++)
				{
					str += "\n" + i + " -> " + GetJoueur(i).PrenomNOM;

					if (GetJoueur(i).IsEnJeu)
						str += "\t(En jeu)";
				}

			str += "\n\n---- Entraineurs ----";

			if (Entraineurs.Count() == 0)
				str += "\nAucun entraineur dans l'équipe";
			else
				for (int i = 0; i < Entraineurs.Count(); i++)
					str += "\n" + Entraineurs[i].Fonction + " : " + Entraineurs[i].PrenomNOM;

			return str;
		}

		public bool IsCapitaine(Joueur j)
		{
			return j == Capitaine;
		}

		/// <summary>
		/// Gathers every suspended player into one comma-separated string and adds a single
		/// anomaly, worded singular for one and plural for more (e.g. "X, Y sont suspendus.").
		/// Returns true only when no player is suspended; the buffer is appended to, never cleared.
		/// </summary>
		public bool VerificationStatutJoueurs(List<ValueAndText<AnomalieEventArgs>> bufferIncident)
		{
			String suspendus = String.Empty;
			int nombreDeSuspendus = 0;

			foreach (Joueur j in Joueurs)
			{
				if (j.IsSuspendu)
				{
					// The post-increment test puts no separator before the first name and ", "
					// before each later one.
					suspendus += (nombreDeSuspendus++ == 0) ? j.PrenomNOM : ", " + j.PrenomNOM;
				}
			}

			if (nombreDeSuspendus >= 1)
			{
				ValueAndText<AnomalieEventArgs> vt;

				if (nombreDeSuspendus == 1)
				{
					vt = new ValueAndText<AnomalieEventArgs>(
						new AnomalieEventArgs(Rencontre, this, suspendus + " de l'équipe " + Nom + " est notifié comme suspendu."),
						suspendus + " est suspendu.");
				}
				else
				{
					vt = new ValueAndText<AnomalieEventArgs>(
						new AnomalieEventArgs(Rencontre, this, suspendus + " de l'équipe " + Nom + " sont notifiés comme suspendus."),
						suspendus + " sont suspendus.");
				}

				bufferIncident.Add(vt);
			}

			return nombreDeSuspendus == 0;
		}

		/// <summary>
		/// Counts licence types, licence regions, surclassement kinds and licence ages over the
		/// roster, hands the counts to Parser, then checks each restriction of the Reglement.
		/// Returns false if any restriction fails, the revisions differ, or an exception occurs.
		/// </summary>
		public bool VerificationReglementSportif(List<ValueAndText<AnomalieEventArgs>> bufferIncident)
		{
			var success = true;
			// The reference year is the clock year at call time, so the computed ages depend on
			// when the check runs.
			var annee = DateTime.Now.Year;

			//--[ liste les types de licences et le nombre par type de licence
			var compteTypeLicence = new Dictionary<string, int>();
			//--[ liste la région et le nombre de licences par région
			var compteRegionLicence = new Dictionary<string, int>();
			//--[ liste le surclassement et le nombre par surclassement
			var compteTypeSurclassement = new Dictionary<string, int>();
			//--[ liste les âges
			var listeAgesLicence = new List<int>();

			foreach (var j in Joueurs)
			{
				 //--[ comptage des licences par type
			    if (j.TypeLicence != null)
			    {
			        if (compteTypeLicence.ContainsKey(j.TypeLicence))
			            compteTypeLicence[j.TypeLicence]++;
			        else
			            compteTypeLicence[j.TypeLicence] = 1;
			    }

				//--[ comptage par région
				var regexMatchObj = System.Text.RegularExpressions.Regex.Match(j.NumLicence ?? "", "^([A-Za-z]{2})([0-9]{2})");
				// Only licence numbers starting with two letters and two digits are counted;
				// others add no region and no age, so listeAgesLicence can be shorter than the
				// roster.
				if (regexMatchObj.Success)
				{
					var region = regexMatchObj.Groups[1].Value.ToUpperInvariant();
					if (compteRegionLicence.ContainsKey(region))
						compteRegionLicence[region]++;
					else
						compteRegionLicence[region] = 1;

					//--Age
					var annee2d = Convert.ToInt32(regexMatchObj.Groups[2].Value);
					// Two-digit years below 33 are read as 20xx, others as 19xx: "AB12" gives 2012
					// and "AB98" gives 1998; the age is the current year minus that year.
					var ageLicence = annee2d < 33 ?
						annee - (annee2d + 2000) :
						annee - (annee2d + 1900);
					// A year in the future would give a negative age, which is clamped to 0.
					listeAgesLicence.Add(ageLicence > 0 ? ageLicence : 0);
				}

				//--[ comptage des surclassements
				if (j.Surclassement != TypeSurclassement.None)
				{
					// The key is the lowercase enum name, matching what Parser is given.
					var surclassement = j.Surclassement.ToString().ToLowerInvariant();
					if (compteTypeSurclassement.ContainsKey(surclassement))
						compteTypeSurclassement[surclassement]++;
					else
						compteTypeSurclassement[surclassement] = 1;
				}
			}

			try
			{
				var paramDico = Parser.getParameters(compteTypeLicence, compteRegionLicence,
					compteTypeSurclassement, Joueurs.Count, (LettreEquipe == EquipeAB.EquipeA));

				//--[ Restriction
				if (Reglement.regles.restrictions != null && Reglement.regles.restrictions.restriction != null)
				{
					// A revision mismatch adds one anomaly and skips every restriction, since the
					// expressions would refer to another licence set.
					if (Reglement.regles.restrictions.rev != Rencontre.licencesRev)
					{
						bufferIncident.Add(
							new ValueAndText<AnomalieEventArgs>(
								new AnomalieEventArgs(Rencontre, this,
									"Les licences configurées dans le logiciel diffèrent de celles utilisées par les restrictions."),
								"Versions de licence et restriction différentes"));
						success = false;
					}
					else
					{
						foreach (var objRestriction in Reglement.regles.restrictions.restriction)
						{
							// A restriction with an empty if applies always; otherwise cond is
							// evaluated only when if holds, and a false cond adds the
							// restriction's own text as an anomaly.
							if ((String.IsNullOrEmpty(objRestriction.@if)) || (Parser.eval(objRestriction.@if, paramDico, listeAgesLicence)))
							{
								if (!Parser.eval(objRestriction.cond, paramDico, listeAgesLicence))
								{
									bufferIncident.Add(new ValueAndText<AnomalieEventArgs>(
										new AnomalieEventArgs(Rencontre, this,
											objRestriction.text), objRestriction.text));
									success = false;
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any anomalies added before the exception stay in the buffer; the user gets a
				// warning message and the details go to the log.
				success = false;
				log.Warn("Erreur survenue lors de la vérification du règlement sportif.\n" + ex.Message + "\n" +
					ex.Source);
				Mediator.Instance.SendMessage(Properties.Strings.WarningMessageBox,
					"Une erreur interne empêche la vérification du règlement sportif.\nConsulter le fichier de logs pour plus de détails sur l'erreur.");
			}

			return success;
		}

		public bool VerificationStatutEntraineur(List<ValueAndText<AnomalieEventArgs>> bufferIncident)
		{
			// With no minimum coach status in the rules, the check passes without looking at any
			// coach.
			if (!Reglement.regles.statutEntraineurMinSpecified)
				return true;

			// No coach in post, or a qualification of 0 or less, cannot be compared, so it is
			// reported as unverifiable rather than insufficient.
			if (EntraineurEnPoste == null || EntraineurEnPoste.Diplome <= 0)
			{
				bufferIncident.Add(
						new ValueAndText<AnomalieEventArgs>(
								new AnomalieEventArgs(Rencontre, this,
										"Le statut de l'entraîneur de l'équipe " + Nom + " n'a pas pu être vérifié"),
								"Le statut de l'entraineur n'a pas pu être vérifié."
								)
					);
				return false;
			}

			// The rule value is cast to long before comparing; e.g. a coach Diplome of 2 against a
			// minimum of 3 adds an anomaly and returns false.
			if (EntraineurEnPoste.Diplome < (long)Reglement.regles.statutEntraineurMin)
			{
				bufferIncident.Add(
						new ValueAndText<AnomalieEventArgs>(
								new AnomalieEventArgs(Rencontre, this,
										"L'équipe " + Nom + " ne respecte pas le statut de l'entraîneur"),
								"Vous ne respectez pas le statut de l'entraîneur."
								)
					);
				return false;
			}

			return true;
		}
		#endregion

		#region === Event handlers === 
		/// <summary>
		/// Must run once after the team is deserialized, since the NonSerialized event fields lose
		/// all handlers; each call adds subscriptions again, so a second call would make every
		/// event handled twice.
		/// </summary>
		public void RetablirLiaisonsEvent()
		{
			// re-etablit les liaisons des evenements
			foreach (var j in Joueurs)
			{
				j.EvenementJoueur += OnEvenementJoueur;
				j.EvenementMembreEquipe += OnEvenementMembreEquipe;
			}

			JoueurAnonyme.EvenementJoueur += OnEvenementJoueur;

			foreach (var e in Entraineurs)
			{
				e.EvenementMembreEquipe += OnEvenementMembreEquipe;

				// A player-coach's linked player also notifies the coach itself, so that link is
				// restored here as well.
				if (e.Fonction == TypeFonctionEntraineur.EntraineurJoueur)
					e.JoueurEnt.EvenementMembreEquipe += e.OnEvenementMembreEquipe;
			}
		}

		/// <summary>
		/// Shots and player fouls update stats and are forwarded to the Rencontre; game actions
		/// only update stats; any other event type is ignored.
		/// </summary>
		private void OnEvenementJoueur(object sender, BaseEventArgs e)
		{
			if (e is TirEventArgs)
			{
				Stats.OnEvtTir(sender, e as TirEventArgs);
				Rencontre.OnEvenementEquipe(this, e);
			}
			else if (e is ActionJeuEventArgs)
			{
				Stats.OnEvtActionJeu(sender, e as ActionJeuEventArgs);
			}
			else if (e is FauteJoueurEventArgs)
			{
				Stats.OnEvtFauteJoueur(sender, e as FauteJoueurEventArgs);
				Rencontre.OnEvenementEquipe(this, e);
			}
		}

		/// <summary>
		/// Only exits from play are handled here, dispatched by whether the member leaving is a
		/// player or a coach.
		/// </summary>
		private void OnEvenementMembreEquipe(object sender, BaseEventArgs e)
		{
			if (e is SortieDeJeuEventArgs)
			{
				var evtSDJ = e as SortieDeJeuEventArgs;

				if (evtSDJ.MembreEquipe is Joueur)
				{
					RemplaceJoueur(sender, evtSDJ);
				}
				else if (evtSDJ.MembreEquipe is Entraineur)
				{
					RemplaceEntraineur(sender, evtSDJ);
				}
			}
		}
		#endregion

		#region === defaire event === 
		/// <summary>
		/// Events of the other team are ignored. The undo goes first to stats, each player, each
		/// coach and the anonymous player, then to the handler that matches the event type; a
		/// replacement whose replaced member is not a coach needs no team-level undo.
		/// </summary>
		public void OnEvenementHistoAnnule(Object sender, BaseEventArgs e)
		{
			if (e.Equipe != this) return;

			Stats.OnEvenementHistoAnnule(sender, e);

			foreach (var j in Joueurs)
				j.OnEvenementHistoAnnule(sender, e);

			foreach (var ent in Entraineurs)
				ent.OnEvenementHistoAnnule(sender, e);

			JoueurAnonyme.OnEvenementHistoAnnule(sender, e);

			// events
			if (e is RemplacementEventArgs)
			{
				if (((RemplacementEventArgs)e).Remplace is Entraineur)
					DefaireRemplaceEntraineur(sender, e);
			}
			else if (e is ConfirmationEntreesJeuEventArgs)
			{
				DefaireEvtConfirmationEntreesJeu(sender, e);
			}
			else if (e is DesignationCapEventArgs)
			{
				DefaireEvtDesignationCapitaine(sender, e);
			}
			else if (e is TempsMortEventArgs)
			{
				DefaireEvtTempsMort(sender, e);
			}
		}

		private void OnEvenementHistoModifie(Object sender, BaseEventArgs e)
		{
		}
		#endregion

		#region === Evenements equipe ===

		/// <summary>
		/// Gives a nameless player a placeholder such as "NOM_B7" for shirt 7 of team B, adds it
		/// (which may throw), then links the announcing event to the player through EvtLie so it
		/// can be cancelled later.
		/// </summary>
		public void EvtAjoutJoueur(Joueur j)
		{
			Console.WriteLine(j.TypeLicencieToString(false, true, false) + " né le : " + j.DateNaissance.ToShortDateString());

			if (String.IsNullOrEmpty(j.Nom))
				j.Nom = ("NOM_" + (LettreEquipe == EquipeAB.EquipeA ? "A" : "B") + j.NumMaillot);

			AddJoueur(j);
			if (EvenementEquipe != null)
				EvenementEquipe(this, j.EvtLie = new AddLicencieEventArgs(Rencontre, this, j));
		}

		/// <summary>
		/// Only announces the change; no team state is modified here.
		/// </summary>
		public void EvtModifierMembreEquipe(String detailModif)
		{
			if (EvenementEquipe != null)
				EvenementEquipe(this, new NotificationEventArgs(Rencontre, this, detailModif));
		}

		/// <summary>
		/// Placeholder coach names are "NOM_EntAdjA"/"NOM_EntAdjB" for assistants and
		/// "NOM_EntA"/"NOM_EntB" for other functions.
		/// </summary>
		public void EvtAjoutEntraineur(Entraineur e)
		{
			if (String.IsNullOrEmpty(e.Nom))
				e.Nom = ("NOM_Ent" + (e.Fonction == TypeFonctionEntraineur.EntraineurAdjoint ? "Adj" : "") + (LettreEquipe == EquipeAB.EquipeA ? "A" : "B"));

			AddEntraineur(e);
			if (EvenementEquipe != null)
				EvenementEquipe(this, e.EvtLie = new AddLicencieEventArgs(Rencontre, this, e));
		}

		/// <summary>
		/// Removal happens first; cancelling the linked add event afterwards is what records the
		/// deletion in the history.
		/// </summary>
		public void EvtSuppressionJoueur(Joueur j)
		{
			RemoveJoueur(j);
			j.EvtLie.AnnulerEvt(true); // peuplera defaire si prez
		}

		public void EvtSuppressionEntraineur(Entraineur e)
		{
			RemoveEntraineur(e);
			e.EvtLie.AnnulerEvt(true); // peuplera defaire si prez
		}

		/// <summary>
		/// Only offensive and defensive rebounds become a possession; every other action type is
		/// ignored.
		/// </summary>
		private void EvtPossession(Object sender, ActionJeuEventArgs evtAJ)
		{
			switch (evtAJ.Type)
			{
				// Only offensive and defensive rebounds count as a possession.
				case TypeEvtActionJeu.RebondOffensif:
				case TypeEvtActionJeu.RebondDefensif:
					EvtPossession(new PossessionEventArgs(evtAJ));
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Stats are updated before listeners are notified, so they see the new possession count.
		/// </summary>
		private void EvtPossession(PossessionEventArgs evtP)
		{
			Stats.OnEvtPossession(evtP);
			if (EvenementEquipe != null)
				EvenementEquipe(this, evtP);
		}

		/// <summary>
		/// The reset event is announced before the possession derived from it, so listeners receive
		/// them in that order.
		/// </summary>
		public void EvtRemise24s(int c)
		{
			var evtRS = new Remise24sEventArgs(Rencontre, this, c);

			if (EvenementEquipe != null)
				EvenementEquipe(this, evtRS);

			EvtPossession(new PossessionEventArgs(evtRS));
		}

		public void EvtFauteEquipe()
		{
			var evtFE = new FauteEquipeEventArgs(Rencontre, this);
			Stats.OnEvtFaute(this, evtFE);

			if (EvenementEquipe != null)
				EvenementEquipe(this, evtFE);
		}

		public void EvtTempsMort()
		{
			// The minute is the period's elapsed time rounded up, e.g. 3.2 minutes gives minute 4.
			EvtTempsMort((int)Math.Ceiling(Rencontre.TempsJeuPeriode.TotalMinutes), 1);
		}

		public void EvtTempsMort(int minuteJeu, int count)
		{
			// Throws when fewer timeouts remain than requested, before any stat or event is
			// produced.
			if (Stats.NbTMRestant < count)
				throw new Exception("Equipe.EvtTempsMort");

			var evtTM = new TempsMortEventArgs(this, minuteJeu, count);

			Stats.OnEvtTempsMort(evtTM);

			if (EvenementEquipe != null)
				EvenementEquipe(this, evtTM);
		}

		public void DefaireEvtTempsMort(Object sender, BaseEventArgs evtTM)
		{ }

		public void EvtSortieDeTerrain(Joueur j)
		{
			var evtEST = new EntreeSortieTerrainEventArgs(TypeEvtEntreeSortieTerrain.Sortie, j);

			// The flag is cleared before the court count, so the leaving player is no longer
			// counted.
			j.IsEnJeu = false;
			j.Stats.OnEvtSortieDeJeu(evtEST);

			// Hides the warning shown by EvtEntreeSurTerrain once 5 or fewer players are on court.
			if (Joueurs.Count(item => item.IsEnJeu) <= 5)
				Mediator.Instance.SendMessage(Properties.Strings.HideNotificationCommand);

			if (EvenementEquipe != null)
				EvenementEquipe(this, evtEST);
		}

		public void EvtEntreeSurTerrain(Joueur j)
		{
			var evtEST = new EntreeSortieTerrainEventArgs(TypeEvtEntreeSortieTerrain.Entree, j);

			j.IsEnJeu = true;
			j.Stats.OnEvtEntreeEnJeu(evtEST);

			// The player is counted after the flag is set; a sixth player on court shows a warning
			// naming the team letter.
			if (Joueurs.Count(item => item.IsEnJeu) > 5)
				Mediator.Instance.SendMessage(Properties.Strings.DisplayNotificationCommand, new View.Notification(View.NotificationLevel.WARNING, "L'équipe " + (LettreEquipe == EquipeAB.EquipeA ? "A" : "B") + " a plus de 5 joueurs sur le terrain !"));

			if (EvenementEquipe != null)
				EvenementEquipe(this, evtEST);
		}

		public void EvtDesignationCapitaine(Joueur j)
		{
			EvtDesignationCapitaine(null, j);
		}

		/// <summary>
		/// With an exit event the designation is tied to that exit; otherwise the current captain
		/// is recorded as the former one, which DefaireEvtDesignationCapitaine restores on undo.
		/// </summary>
		public void EvtDesignationCapitaine(SortieDeJeuEventArgs evtSDJ, Joueur j)
		{
			DesignationCapEventArgs evtDP;

			if (evtSDJ != null)
				evtDP = new DesignationCapEventArgs(evtSDJ, j);
			else
				evtDP = new DesignationCapEventArgs(Rencontre, this, Capitaine, j);

			Capitaine = j;

			// Only the first designation fills CapitaineDbtMatch; later ones change Capitaine
			// only, until confirmation overwrites it.
			if (CapitaineDbtMatch == null)
			{
				CapitaineDbtMatch = j;
				PremierCapitaineEstDbtMatch = false;
			}

			if (EvenementEquipe != null)
				EvenementEquipe(this, evtDP);
		}

		private void DefaireEvtDesignationCapitaine(object sender, BaseEventArgs e)
		{
			Capitaine = ((DesignationCapEventArgs)e).AncienCap;
		}

		public void EvtConfirmationEntreesJeu()
		{
			EvtConfirmationEntreesJeu(new ConfirmationEntreesJeuEventArgs(Rencontre, this));
		}

		/// <summary>
		/// Each player's stats record the confirmation first, then the team stores it, fixes the
		/// starting captain and announces it. The signature is replaced only after listeners run,
		/// so during EvenementEquipe they still see the previous signature.
		/// </summary>
		public void EvtConfirmationEntreesJeu(ConfirmationEntreesJeuEventArgs evtCEJ)
		{
			foreach (Joueur j in Joueurs)
			{
				j.Stats.OnEvtConfirmationEntreesJeu(evtCEJ);
			}

			ConfirmEntreesJeu = evtCEJ;

			CapitaineDbtMatch = Capitaine;
			PremierCapitaineEstDbtMatch = true;

			if (EvenementEquipe != null)
				EvenementEquipe(this, evtCEJ);

			signatureEntreesEnJeu = evtCEJ.SignatureEntraineur;
		}

		/// <summary>
		/// Clearing ConfirmEntreesJeu raises EntreesJeuConfirmeesChanged; the signature becomes
		/// null, not a new empty Signature as set in the constructor.
		/// </summary>
		private void DefaireEvtConfirmationEntreesJeu(object sender, EventArgs evt)
		{
			signatureEntreesEnJeu = null;
			ConfirmEntreesJeu = null;
		}

		public bool EntreesJeuConfirmees()
		{
			return this.ConfirmEntreesJeu == null ? false : true;
		}
		#endregion

		#region === Gestion validation ===

		/// <summary>
		/// Any property name outside the five listed throws, so binding the indexer to another
		/// property raises an ArgumentException.
		/// </summary>
		private string GetErreurValidation(string nomPropriete)
		{
			switch (nomPropriete)
			{
				case "Nom":
					return ValiderNom();

				case "Abrege":
					return ValiderAbrege();

				case "NumInformatique":
					return ValiderNumInformatique();

				case "CouleurMaillot":
					return ValiderCouleurMaillot();

				case "Handicap":
					return ValiderHandicap();

				default:
					throw new ArgumentException("Validation de propriété non prévue: " + nomPropriete);
			}
		}

		private string ValiderNom()
		{
			if (IsStringMissing(Nom))
				return Properties.Strings.Equipe_Erreur_AbsenceNom;

			return null;
		}

		private string ValiderAbrege()
		{
			if (IsStringMissing(Abrege))
				return Properties.Strings.Equipe_Erreur_AbsenceAbrege;

			return null;
		}

		private string ValiderNumInformatique()
		{
			return null;
		}

		private string ValiderCouleurMaillot()
		{
			return null;
		}

		/// <summary>
		/// Zero is a valid handicap; only negative values are rejected.
		/// </summary>
		private string ValiderHandicap()
		{
			if (Handicap < 0)
				return Properties.Strings.Equipe_Erreur_FormatHandicap;

			return null;
		}

		/// <summary>
		/// Null, empty and whitespace-only strings all count as missing, so a Nom of "  " fails
		/// validation.
		/// </summary>
		protected static bool IsStringMissing(string value)
		{
			return ((string.IsNullOrEmpty(value)) || (value.Trim() == string.Empty));
		}
		#endregion

		#region === Gestion interfaces ===

		#region === IDataErrorInfo ===

		/// <summary>
		/// No object-level error is reported; validation is per property through the indexer.
		/// </summary>
		String IDataErrorInfo.Error { get { return null; } }

		String IDataErrorInfo.this[String nomPropriete]
		{
			get { return GetErreurValidation(nomPropriete); }
		}

		/// <summary>
		/// Stops at the first of the three listed properties that has an error.
		/// </summary>
		public virtual bool IsValide
		{
			get
			{
				foreach (string proprieteAValider in ProprietesAValider)
				{
					if (GetErreurValidation(proprieteAValider) != null)
					{
						return false;
					}
				}

				return true;
			}
		}
		#endregion
		#endregion

		/// <summary>
		/// Backing fields for the notifying properties; writing them directly skips
		/// OnPropertyChanged.
		/// </summary>
		public EquipeAB _lettreEquipe;
		public String _nom;
		public String _abrege;
		public String _numInformatique;
		public Couleur _couleurMaillot;
		private Import.Model.Reglement _reglement;
		private Joueur _capitaine;
		private Entraineur _entraineurEnPoste;
	}
}
