using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Timers;
using Basket2.Biblio;
using Basket2.Import;
using Basket2.Import.Model;
using Basket2.Model.Evenements;
using Basket2.Model.Exceptions;
using Basket2.Model.Licencies;
using Basket2.Model.Utilities;
using Basket2.Modules.Backup;
using Basket2.Properties;
using Basket2.View;
using System.Diagnostics;
using System.Xml;
using IS = Basket2.Properties.Strings;
using Path = System.IO.Path;

namespace Basket2.Model {
	/// <summary>
	///     Rencontre entre 2 équipes : contient toutes les infos d'une rencontre et possède les règles du jeu en cours
	/// </summary>
	[Serializable]
	internal class Rencontre
		: ModelBase, IDataErrorInfo {

		public CodeChecker _codeChecker = null;

		private TypePhaseRencontre _phaseRencontre; // Phase de la rencontre en cours de déroulement
		private string _logoChampionnat; // Par défaut, le logo du championnat est celui du team A, mais peut être changé (pour les play offs, par exemple)
		[NonSerialized]
		private byte[] _export; // Contient le rapport de rencontre sérialisé pour l'exporter

		/// <summary>
		/// Durée du chrono en cours (format TimeSpan)
		/// </summary>
		private TimeSpan _chrono;

		/// <summary>
		/// Indique si le chrono principal est lancé ou pas
		/// </summary>
		private bool _etatChronoON;

		/// <summary>
		/// Temps de jeu "sauvegardé", correspond au temps de jeu des périodes terminées
		/// </summary>
		private TimeSpan _tpsJeuTotal;

		/// <summary>
		/// Temps de jeu de la période en cours seulement, pour le décompte effectif
		/// </summary>
		private TimeSpan _tpsJeuPeriode;


		/// <summary>
		/// Date de la rencontre
		/// </summary>
		private DateTime _dateRencontre;
		/// <summary>
		/// Date de fin de la rencontre, uniquement non null lorsque la rencontre est terminée
		/// </summary>
		private DateTime? _dateFin;
		private string _lieu; // Lieu de la rencontre
		private string _mailStruct;

		private string _numRencontre;

		private string _poule; // Le type de poule de la rencontre

		private string _chaineTV; // La chaîne TV sur laquelle la rencontre devrait être diffusée

		private string _nbSpectateur; // Le nombre de spectateur estimé à la rencontre

		public Dictionary<int, KeyValuePair<string, string>> diplomes;


		public Dictionary<string, Licence> licences;


		public uint licencesRev;

		public List<LicenciesLicencie> listeLicenciesA;
		public List<LicenciesLicencie> listeLicenciesB;
		public List<LicenciesLicencie> listeLicenciesEncadrant;

		/// <summary>
		/// Contruit des signatures des tableaux de mise en jeu, fautes et rapport rencontre
		/// </summary>
		public SignaturesFautes SignaturesFautes {get; set;}


		/// <summary>
		/// Dernière chaine d'export utilisé
		/// </summary>
		private string _exportURI;

		/// <summary>
		/// Fournit le tir sélectionné en dernier
		/// </summary>
		private TirEventArgs _dernierTir = null;

		// HACK: RetChgtConfig :Representente de la config actuelle des equipes (en cas de retour arriere)
		private ConfigBancEquipeEventArgs _configBancEquipe;

		// HACK: Temporaire, modif en cours de match seulement
		private TimeSpan _dureePeriodeCourante;

		/// <summary>
		/// Chrono utilisé pour décoompter le temps de jeu
		/// </summary>
		[NonSerialized]
		private Stopwatch _stopwatch;


		[NonSerialized]
		private TimeSpan _timerLastValue;

		/// <summary>
		/// Le chronomètre initiant les tops de décompte du chrono principal
		/// </summary>
		[NonSerialized]
		private Timer _timer;

		private Reglement _reglement;

		/// <summary>
		/// Stocke les backups réalisés, pour qu'ils puissent êtres supprimés une fois la rencontre validée
		/// </summary>
		private List<string> backups = new List<string>();

		public void addBackup(string filename) {
			// Each name is stored only once, so saving the same file again does not repeat
			// deletions at closing.
			if (!backups.Contains(filename)) {
				backups.Add(filename);
			}
		}


		/// <summary>
		/// Indique si les deux équipes ont échangé de bancs
		/// </summary>
		public bool BoardSwitched { get; set; }

		/// <summary>
		/// Numéro de version du fichier de configuration (format date de génération du fichier)
		/// </summary>
		public string VersionFichierConfig
		{
			// Shows the generation date of the configuration as dd/MM/yy.
			get { return Configuration.getInstance().generated.ToString("dd/MM/yy"); }
		}

		public Reglement Reglement {
			get { return _reglement; }
			set {
				if (value != _reglement) {
					// A copy is stored, so later changes to the caller's object do not reach the
					// match. Setting the same instance again does nothing. A null value throws
					// when it is cloned.
					_reglement = value.Clone() as Reglement;
					// Changing the rules resets the clock to the regular period length.
					UpdateChrono();
					OnPropertyChanged(nameof(Reglement));
					ReglementsOptions = _reglement.getConsolidatedOptions();
					OnPropertyChanged(nameof(ReglementsOptions));
				}
			}
		}

		private string _chronoPossession = "--";


		[NonSerialized]
		private readonly System.Threading.AutoResetEvent _dbtSauvegardeEvent = new System.Threading.AutoResetEvent(true);


		/// <summary>
		/// Date de la dernière sauvegarde HORODATE
		/// </summary>
		public string DateDerniereSauvegarde { get; private set; }


		/// <summary>
		/// Compteur du nombre de sauvegardes automatiques
		/// </summary>
		public int NbSauvegardeAuto { get; private set; }

		/// <summary>
		/// Répertoire de sauvegarde des rencontres (chemin sans le disque!)
		/// </summary>
		public string NomDossierRencontre
		{
			get
			{
				// Pattern: "yyyy-MM-dd_<categorie≤6>_<championnat≤6>_<A≤15>-<B≤15>", cleaned for
				// use as a path. Renaming a team or changing the rules after a save points to a
				// different folder.
				return Biblio.Utils.CleanPath(DateRencontre.ToString("yyyy-MM-dd")
				                       + "_" + Biblio.Utils.MaxLength(Reglement.informations.categorie.id, 6)
				                       + "_" + Biblio.Utils.MaxLength(Reglement.informations.championnat.Value.ToString(), 6)
				                       + "_" + Biblio.Utils.MaxLength(EquipeA.Nom, 15)
				                       + "-" + Biblio.Utils.MaxLength(EquipeB.Nom, 15));
			}
		}

		/// <summary>
		/// Nom du fichier d'export de la rencontre
		/// </summary>
		public string NomFichierExport
		{
			get
			{
				string[] parties;
				// Imported matches have no "MANU" part. The "_reg" suffix is removed before the
				// name is cut to 10 characters.
				if (IsRencontreImportee) {
					parties = new string[] {
						DateRencontre.ToString("yyyy-MM-dd"),
						Biblio.Utils.MaxLength(Reglement.informations.championnat.Value.Replace("_reg", ""), 10),
						Biblio.Utils.MaxLength(EquipeA.Nom, 15),
						Biblio.Utils.MaxLength(EquipeB.Nom, 15)
					};
				}
				else {
					parties = new string[] {
						DateRencontre.ToString("yyyy-MM-dd"),
						"MANU",
						Biblio.Utils.MaxLength(Reglement.informations.championnat.Value.Replace("_reg", ""), 10),
						Biblio.Utils.MaxLength(EquipeA.Nom, 15),
						Biblio.Utils.MaxLength(EquipeB.Nom, 15)
					};
				}
				return Biblio.Utils.CleanPath2(string.Join("_", parties));
			}
		}

		/// <summary>
		/// Répertoire de sauvegarde PC des rencontres
		/// </summary>
		public string CheminSauvegardePC
		{
			get
			{
				return Path.Combine(
					Path.Combine(Environment.GetEnvironmentVariable("USERPROFILE"), Strings.NomDossierRacineUtilisateur),
					NomDossierRencontre);
			}
		}

		/// <summary>
		/// indique si l'affichage des fautes de joueurs est activé sur le feuille de match (labelPoints)
		/// </summary>
		private bool _displayPlayersPoints = true;

		public bool DisplayPlayersPoints
		{
			get { return _displayPlayersPoints; }
			set
			{
				if (_displayPlayersPoints != value) {
					_displayPlayersPoints = value;
					OnPropertyChanged(nameof(DisplayPlayersPoints));
					Console.WriteLine(_displayPlayersPoints);
				}
			}
		}


		/// <summary>
		/// Lettre du lecteur de clé USB sur lequel on peut écrire
		/// </summary>
		private string _lettreLecteurUsb;

		public string LettreLecteurCleUsb
		{
			get { return _lettreLecteurUsb; }
			set {
				if (value != _lettreLecteurUsb) {
					_lettreLecteurUsb = value;
					// The static copy holds the letter set most recently by any instance.
					_staticLettreLecteurUsb = value;
					OnPropertyChanged(nameof(LettreLecteurCleUsb));
				}
			}
		}
		public static string _staticLettreLecteurUsb = null;


	    /// <summary>
	    /// Indique si l'utilisateur a bien choisi le championnat met à l'état valide le menu choix championnat
	    /// </summary> 
	    public bool ChoixChampionnatOK { get; set; }

		public bool ChoixReglementEquipeEnabled { get { return Reglement.informations.categorie.coupe; } }


		public string LogoChampionnat
		{
			get { return _logoChampionnat; }
			set {
				_logoChampionnat = value;
				OnPropertyChanged(nameof(LogoChampionnat));
			}
		}


		/// <summary>
		/// Date de la rencontre
		/// </summary>
		public DateTime DateRencontre
		{
			get { return _dateRencontre; }
			set {
				// Keeps the stored time of day and replaces only the date. HeureRencontre does the
				// opposite.
				_dateRencontre = value.Date + _dateRencontre.TimeOfDay; //On ne veut pas que l'heure soit parasitée
				OnPropertyChanged(nameof(DateRencontre));
			}
		}

		/// <summary>
		/// Date de fin du match, non null lorsque le match est terminé
		/// </summary>
		public DateTime? DateFin
		{
			get { return _dateFin; }
			set {
				_dateFin = value;
				OnPropertyChanged(nameof(DateFin));
			}
		}

		/// <summary>
		/// Heure de la rencontre
		/// </summary>
		public DateTime HeureRencontre
		{
			get { return _dateRencontre; }
			set {
				// Keeps the stored date and replaces only the time of day.
				_dateRencontre = _dateRencontre.Date + value.TimeOfDay; //On ne veut pas que la date soit parasitée
				OnPropertyChanged(nameof(HeureRencontre));
			}
		}

		/// <summary>
		/// Lieu de la rencontre
		/// </summary>
		public string Lieu
		{
			get { return _lieu; }
			set {
				_lieu = value;
				OnPropertyChanged(nameof(Lieu));
			}
		}

		/// <summary>
		/// 
		/// Email déplacement/arbitre
		/// 
		/// </summary>
		public string MailStructure
		{
			get { return _mailStruct; }
			set {
				_mailStruct = value;
				OnPropertyChanged(nameof(MailStructure));
			}
		}

		public string exportURI
		{
			get { return _exportURI; }
			private set {
				_exportURI = value;
			}
		}

		/// <summary>
		/// Numéro de la rencontre
		/// </summary>
		public string NumRencontre
		{
			get { return _numRencontre; }
			set {
				_numRencontre = value;
				OnPropertyChanged(nameof(NumRencontre));
			}
		}

		/// <summary>
		/// Type de poule de la rencontre ("Aller" ou "Retour")
		/// </summary>
		public string Poule
		{
			get { return _poule; }
			set {
				_poule = value;
				OnPropertyChanged(nameof(Poule));
			}
		}

		/// <summary>
		/// Chaîne TV sur laquelle la rencontre est diffusée
		/// </summary>
		public string ChaineTV
		{
			get { return _chaineTV; }
			set {
				_chaineTV = value;
				OnPropertyChanged(nameof(ChaineTV));
			}
		}

		/// <summary>
		/// Nombre de spectateurs à la rencontre
		/// </summary>
		public string NbSpectateur
		{
			get { return _nbSpectateur; }
			set {
				_nbSpectateur = value;
				OnPropertyChanged(nameof(NbSpectateur));
			}
		}

		/// <summary>
		/// Phase de la rencontre en cours /!\  Ne doit être modifié que par le Mediator
		/// </summary>
		public TypePhaseRencontre PhaseRencontre
		{
			get { return _phaseRencontre; }
			private set {
				_phaseRencontre = value;
				OnPropertyChanged(nameof(PhaseRencontre));
				// Utilisé pour savoir quand on vient de passer de 'Administratif' à 'AvantMatch'
				if (PhaseRencontreChanged != null) {
					PhaseRencontreChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Temps restant sur le chrono principal au format Timespan
		/// </summary>
		public TimeSpan Chrono
		{
			get { return _chrono; }
			set {
				_chrono = value;
				OnPropertyChanged(nameof(Chrono));
			}
		}

		/// <summary>
		/// Affiche l'état du chrono principal, On ou Off
		/// </summary>
		public bool EtatChronoON
		{
			get { return _etatChronoON; }
			set {
				if (_etatChronoON != value) {
					_etatChronoON = value;
					OnPropertyChanged(nameof(EtatChronoON));
					// Warns only when the clock is switched on while the alternating arrow has
					// never been set.
					if (FlechePossessionAlternee == null && _etatChronoON) {
						Mediator.Instance.SendMessage(IS.DisplayNotificationCommand,
							new Notification(NotificationLevel.WARNING, "Vigilance possession alternée", NotificationButton.OK));
					}
				}
			}
		}

		/// <summary>
		/// Affiche le chrono de la flèche de possession alternée
		/// </summary>
		public string ChronoPossession
		{
			get { return _chronoPossession; }
		}

		/// <summary>
		/// Temps de jeu total de la rencontre (format TimeSpan)
		/// </summary>
		public TimeSpan TempsJeuTotal
		{
			get { return _tpsJeuTotal; }
			private set {
				_tpsJeuTotal = value;
				OnPropertyChanged(nameof(TempsJeuTotal));
			}
		}

		/// <summary>
		/// Temps de jeu "différentiel" de la période en cours, attribut pour le décompte effectif
		/// </summary>
		public TimeSpan TempsJeuPeriode
		{
			get { return _tpsJeuPeriode; }
			set {
				_tpsJeuPeriode = value;
				OnPropertyChanged(nameof(TempsJeuPeriode));
			}
		}

		/// <summary>
		/// Temps de jeu cumulé (somme des deux précédents)
		/// </summary>
		public TimeSpan TempsJeuCumule
		{
			get { return _tpsJeuPeriode + _tpsJeuTotal; }
		}

		public Periode Periode { get; private set; }
		public Equipe EquipeA { get; private set; }
		public Equipe EquipeB { get; private set; }

		public List<EncadrantRencontre> Encadrants { get; private set; }

		public EncadrantRencontre getEncadrantByRole(TypeFonctionEncadrant role) {
			return Encadrants.FirstOrDefault(e => e.Fonction == role);
		}


		/// <summary>
		/// Dictionnaire des type de fonction d'encadrant
		/// </summary> 
		public Dictionary<TypeFonctionEncadrant, string> DicoFctEncadrant { get; private set; }

		/// <summary>
		/// Récupère la config d'équipe courante si existe
		/// </summary>
		public ConfigBancEquipeEventArgs ConfigBancEquipe
		{
			get { return _configBancEquipe; }
			set
			{
				_configBancEquipe = value;
				OnPropertyChanged(nameof(ConfigBancEquipe));
			}
		}

		/// <summary> Equipe courante en possession alternée sinon null </summary>
		public Equipe FlechePossessionAlternee { get; private set; }

		/// <summary>
		/// Historique qui enregistre l'ensemble des évènements en provenance direct des Equipes ou Arbitre, pour pouvoir les annuler/refaire
		/// </summary>
		public Historique Historique { get; private set; }


		public byte[] Export { get { return _export; } private set { _export = value; } }

		/// <summary>
		/// Builds a new object from the current state on every access.
		/// </summary>
		public dataFDM ExportFDM { get { return dataFDM.createFromRencontre(this); } }

		private bool _forceOffline = false;

		public bool ForceOffline
		{
			get { return _forceOffline; }
			set
			{
				_forceOffline = value;
				OnPropertyChanged(nameof(ForceOffline));
			}
		}

		/// <summary>
		/// Fournit le tir sélectionné en dernier
		/// </summary>
		public TirEventArgs DernierTir
		{
			get { return _dernierTir; }
			set
			{
				_dernierTir = value;
				OnPropertyChanged(nameof(DernierTir));
			}
		}

		public bool Loading { get; set; } = false;



		/// <summary>
		/// Constructeur
		/// </summary>
		public Rencontre() : this(null,null) { }

		private void setReglementFromConfiguration() {
			var r = new Reglement();
			r.informations = InformationsReglement.copy(Configuration.getInstance().informationsParDefaut);
			r.regles = Configuration.getInstance().reglementParDefaut.Clone() as Regles;
			r.options = Configuration.getInstance().reglementConfiguration.Clone() as CustomizationReglement;
			Reglement = r;
			if (EquipeA != null) {
				EquipeA.Reglement = r;
			}
			if (EquipeB != null) {
				EquipeB.Reglement = r;
			}

		}
		private bool _hasReglementImporte;
		public bool HasReglementImporte {get{  return _hasReglementImporte;} private set { _hasReglementImporte = value; } }

		/// <summary>
		/// An explicit reglement takes priority over the one named by the import. With neither, the
		/// rules come from the default configuration.
		/// </summary>
		public Rencontre(Reglement reglement, ImportFile import) {
			if (reglement != null) {
				HasReglementImporte = true;
				Reglement = reglement;
		
			} else if(import != null){
				HasReglementImporte = true;
				Reglement = import.reglements[import.rencontre.reglement];
			}else {
				HasReglementImporte = false;
				// Runs while EquipeA and EquipeB are still null, which is why
				// setReglementFromConfiguration checks for null.
				setReglementFromConfiguration();
			}


			if (import != null) {
				IsRencontreImportee = true;
				ChoixChampionnatOK = true;

				listeLicenciesEncadrant = import.licenciesOfficels;
				listeLicenciesA = import.licenciesA;
				listeLicenciesB = import.licenciesB;
                _codeChecker = new CodeChecker(import.rencontre.codeChecksum);
				_exportURI = import.rencontre.sendToURI;

				if (import.rencontre.fbi != null)
					FbiTag = import.rencontre.fbi.Any;

			}
			else {
				IsRencontreImportee = false;
				ChoixChampionnatOK = true;
				listeLicenciesEncadrant = new List<LicenciesLicencie>();
				listeLicenciesA = new List<LicenciesLicencie>();
				listeLicenciesB = new List<LicenciesLicencie>();
                _codeChecker = new CodeChecker();
			}

			diplomes = Configuration.getInstance().diplomesByLevel;
			licences = Configuration.getInstance().licencesByType;
			licencesRev = Configuration.getInstance().licences.rev;

			//petite astuce a la con : en cas de deserialisation (backup) la signature est null du coup faut manuellement l'instancier
			SignaturesFautes = new SignaturesFautes() {
				SignArb1 = new Signature(),
				SignArb2 = new Signature(),
				SignArb3 = new Signature(),
				SignCapA = new Signature(),
				SignCapB = new Signature()
			};
			// Reglement has to be set before this line, because the period length is read from it.
			_dureePeriodeCourante = Reglement.regles.dureePeriode_TS;

			_dateRencontre = import==null? DateTime.Now : import.rencontre.dateHeure;
			PhaseRencontre = TypePhaseRencontre.SaisieAdministrative;
			Chrono = _dureePeriodeCourante;
			TempsJeuTotal = TimeSpan.Zero;
			TempsJeuPeriode = TimeSpan.Zero;
			Periode = new Periode(false, 0, this);
			Poule = import==null? "" : import.rencontre.poule;
			Lieu = import==null? "" : import.rencontre.lieu;
			NumRencontre = import==null? "": import.rencontre.id.ToString();
			MailStructure = import==null? "": import.rencontre.emailStructure;

			EquipeA = new Equipe(this, EquipeAB.EquipeA);
			if (import != null) {
				// equipes[0] is always team A and equipes[1] team B. The handicap is also the
				// starting score.
				EquipeA.Nom = import.rencontre.equipes[0].nom;
				EquipeA.Reglement = import.reglements[import.rencontre.equipes[0].reglement];
				EquipeA.NumInformatique = import.rencontre.equipes[0].id.ToString();
				EquipeA.Handicap = (int)import.rencontre.equipes[0].handicap;
				EquipeA.Stats.SetScore((int) import.rencontre.equipes[0].handicap);
				EquipeA.MailAdresse = import.rencontre.equipes[0].email;
			}

			EquipeB = new Equipe(this, EquipeAB.EquipeB);
			if (import != null) {
				EquipeB.Nom = import.rencontre.equipes[1].nom;
				EquipeB.Reglement = import.reglements[import.rencontre.equipes[1].reglement];
				EquipeB.NumInformatique = import.rencontre.equipes[1].id.ToString();
				EquipeB.Handicap = (int) import.rencontre.equipes[1].handicap;
				EquipeB.Stats.SetScore((int) import.rencontre.equipes[1].handicap);
				EquipeB.MailAdresse = import.rencontre.equipes[1].email;
			}

			EquipeA.EvenementEquipe += OnEvenementEquipe;
			EquipeB.EvenementEquipe += OnEvenementEquipe;

			Encadrants = new List<EncadrantRencontre>();
			Historique = new Historique(this);
			Historique.EvenementHistoAnnule += OnEvenementHistoAnnule;
			Historique.EvenementHistoModifie += OnEvenementHistoModifie;

			DicoFctEncadrant = new Dictionary<TypeFonctionEncadrant, string>();
			InitDicoFctEncadrant();

			// Evt de départ pour quand on vient de charger une rencontre
			EvtDeroulementRencontre(TypeEvtDeroulementRencontre.NouveauMatch);

			StatsToCsv = new Basket2.Biblio.StatsToCsv(this);

			ForceOffline = false; //HACK: Ancien fichiers pas forcément mis a jours
			//pour le viter le bug au chargement

			_timer = new Timer(100);
			_timer.Elapsed += _timer_Elapsed;
			
			_stopwatch = new Stopwatch();

			_timerLastValue = _stopwatch.Elapsed;
		}

//###########################################################################
//### Evenements

		/// <summary>
		/// Evenement envoyé lorsqu'un encadrant est ajouté à la rencontre
		/// </summary>
		[field:NonSerialized]
		public event EventHandler<LicencieEventArgs<EncadrantRencontre>> EncadrantAddedToRencontre;

		/// <summary>
		/// Evenement envoyé lorsqu'un encadrant est supprimé de la rencontre
		/// </summary>
		[field:NonSerialized]
		public event EventHandler<LicencieEventArgs<EncadrantRencontre>> EncadrantRemovedFromRencontre;
		
		/// <summary>
		/// Evenement envoyé lorsqu'un joueurs accumule une faute
		/// </summary>
		[field:NonSerialized]
		public event EventHandler<FauteJoueurEventArgs> NouvelleFauteJoueur;


		/// <summary>
		/// Evenement envoyé lorsque la phase de la rencontre change
		/// </summary>
		[field:NonSerialized]
		public event EventHandler PhaseRencontreChanged;

		/// <summary> Changement de periode dans la rencontre (1 fois avant le debut du match) </summary>
		[field: NonSerialized]
		public event EventHandler PeriodeChanged;
		/// <summary> Evenement envoyé lorsque l'ancien, resp le nouvel échange des bancs d'équipe a été validé </summary>
		[field: NonSerialized] 
		public event EventHandler ChoixAutreConfigBancEquipe;
		/// <summary> Evenement envoyé lorsque l'ancien, resp le nouvel échange des bancs d'équipe a été validé </summary>
		[field: NonSerialized] 
		public event EventHandler ChoixAutreConfigPanierEquipe;
		/// <summary> Envoyé après confirmation de perte par forfait d'une des équipes </summary>
		[field: NonSerialized] 
		public event EventHandler FinMatch;
		/// <summary>
		/// Evenement envoyé après envoi du mail et l'export qui clture définitivement la rencontre</summary>
		[field:NonSerialized] 
		public event EventHandler MatchCloture;
		/// <summary>
		/// Evenement envoyé lorsqu'une sauvegarde a été effectuée</summary>
		[field:NonSerialized] 
		public event EventHandler SauvegardeEffectuee;

		/// <summary>
		/// Lever de l'evenement le tout est directement connecter au logger
		/// </summary>
		[field:NonSerialized] 
		public event EventHandler<BaseEventArgs> EvenementRencontre;


//###########################################################################
//### Méthodes

		/// <summary>
		/// Controle des evènements inhérents à la mise en jeu des bancs d'équipe
		/// </summary>
		/// <param name="sender" ></param>
		/// <param name="e" ></param>
		public void OnEvenementEquipe(object sender, BaseEventArgs e)
		{
			// Passage en phase préparation du match si les 2 équipes ont confirmé le placement des entrées en jeu
			if (e is ConfirmationEntreesJeuEventArgs) {
				PassagePhaseAvantMatch(sender, e as ConfirmationEntreesJeuEventArgs);
				OnPropertyChanged(nameof(Chrono));
			}
			else if (e is TirEventArgs) {
				DernierTir = e as TirEventArgs;
			}
			else if (e is FauteJoueurEventArgs) {
				if (NouvelleFauteJoueur != null)
					NouvelleFauteJoueur(this, e as FauteJoueurEventArgs);

				// A new foul clears the first referee's strokes, so the signature has to be given
				// again.
				SignaturesFautes.SignArb1.Stroke.Clear();
			}
			else if (e is EntreeSortieTerrainEventArgs) {
				OnPropertyChanged(nameof(Chrono));
			}
		}

		/// <summary>
		/// Ajout 'assisté' d'un encadrant à la rencontre (s'occupe des evt et met té l'Historique)
		/// ATENTION: annuler l'evt entraine la destruction de l'encadrant
		/// </summary>
		/// <param name="l"></param>
		public void EvtAjoutEncadrantRencontre(EncadrantRencontre l) {

			// With no name given, the official is named after the function description.
			if (string.IsNullOrEmpty(l.Nom)) {
				l.Nom = EnumDescriptor.GetDescription(l.Fonction);
			}

			AddEncadrant(l);
			l.Rencontre = this;

			if (EvenementRencontre != null)
				EvenementRencontre(this, l.EvtLie = new AddLicencieEventArgs(this, null, l));
		}

		/// <summary>
		/// Idem mais pour la suppression et selon la confirmation du parametre de sortie
		/// </summary>
		public void EvtSuppressionEncadrantRencontre(EncadrantRencontre l) {
			RemoveEncadrant(l);
			l.EvtLie.AnnulerEvt(true);
		}


		/// <summary>
		/// Traitements asynchrones et Evts lors du déroulement de la rencontre
		/// </summary>
		/// <param name="t"></param>
		public void EvtDeroulementRencontre(TypeEvtDeroulementRencontre t) {
			var evt = new DeroulementRencontreEventArgs(this, t);
			if (EvenementRencontre != null)
				EvenementRencontre(this, evt);

			switch (t) {
				case TypeEvtDeroulementRencontre.FinSaisieAdministrative:
					PhaseRencontre = TypePhaseRencontre.AvantMatch;
					break;
				case TypeEvtDeroulementRencontre.DebutMatch:
					//On ajoute les évènements d'incidents inhérent au besoins de gérer l'historique correctement
					foreach (var t_incident in EquipeA.ConfirmEntreesJeu.BufferIncident) {
						if (EvenementRencontre != null)
							EvenementRencontre(this, t_incident.Value);
					}

					//On ajoute les évènements d'incidents inhérent au besoins de gérer l'historique correctement
					foreach (var t_incident in EquipeB.ConfirmEntreesJeu.BufferIncident) {
						if (EvenementRencontre != null)
							EvenementRencontre(this, t_incident.Value);
					}

					//On envoi tout les officiels debut de rencontre
					foreach (var type in VerifOfficielDbtRencontre()) {
						EvtAjoutEncadrantRencontre(new EncadrantRencontre(type));
					}

					//Mise à jour Model
					PhaseRencontre = TypePhaseRencontre.Match;
					Periode = new Periode(false, 1, this);
					_dureePeriodeCourante = Reglement.regles.dureePeriode_TS;


					if (!Historique.Evenements
						.Exists(x => x is FauteJoueurEventArgs && (
										((x as FauteJoueurEventArgs).Reparation != TypeReparationJoueur.Cancelled) || ((x as FauteJoueurEventArgs).Reparation != 0))
						)) {
						Mediator.Instance.SendMessage(IS.DisplayNotificationCommand,
							new Notification(NotificationLevel.WARNING, "Vigilance possession alternée", NotificationButton.OK));
					}
					break;
				case TypeEvtDeroulementRencontre.FinMatch:
					DateFin = DateTime.Now;
					var tTotal = TempsJeuCumule;
					var tFin = DateTime.Now;
					// During Match the suffix is the played time, such as "12min05s". In any other
					// phase it is the wall-clock time, such as "21h07".
					string sss = PhaseRencontre == TypePhaseRencontre.Match
						? $"{tTotal.Minutes}min{tTotal.Seconds:D2}s"
						: $"{tFin.Hour}h{tFin.Minute:D2}";

					// Saved before players are taken off the court and before the phase changes,
					// so this file keeps the last in-play state.
					SauvegardeManuelle($"Sauvegarde{NbSauvegardeAuto++}[{EnumDescriptor.GetDescription(PhaseRencontre)}-{sss}].em", true);

					//Sortie des joueurs
					foreach (var p in EquipeA.Joueurs) {
						if (!p.IsEnJeu) continue;
						EquipeA.EvtSortieDeTerrain(p);
					}

					foreach (var p in EquipeB.Joueurs) {
						if (!p.IsEnJeu) continue;
						EquipeB.EvtSortieDeTerrain(p);
					}

					//Sauvegarde du temps de jeu des périodes précédentes
					PeriodeFin = new Periode(Periode);

					//On met le temps de jeu de la période en cours dans le total des périodes précédentes
					TempsJeuTotal += TempsJeuPeriode;
					TempsJeuPeriode = TimeSpan.Zero; //On ne vide pas TempsJeuCumulé qui permet de récupérer le temps de jeu d'une période à l'autre pour l'export

					PhaseRencontre = TypePhaseRencontre.ApresMatch;
					if (FinMatch != null) FinMatch(this, EventArgs.Empty);
					break;
				case TypeEvtDeroulementRencontre.ClotureMatch:
					doClotureMatch();
					break;
				case TypeEvtDeroulementRencontre.ChgtPeriode:
					var tpsTotal = TempsJeuCumule;
					var tt = DateTime.Now;
					string ss = PhaseRencontre == TypePhaseRencontre.Match
						? $"{tpsTotal.Minutes}min{tpsTotal.Seconds:D2}s"
						: $"{tt.Hour}h{tt.Minute:D2}";

					// The save is made before Periode advances, so the file records the state at
					// the end of the period that just finished.
					SauvegardeManuelle($"Sauvegarde{NbSauvegardeAuto++}[{EnumDescriptor.GetDescription(PhaseRencontre)}-{ss}].em", true);

					Periode.PeriodeSuivante();
					if (PeriodeChanged != null)
						PeriodeChanged(this, EventArgs.Empty);

					// Runs after PeriodeChanged, so listeners see the new period before fouls and
					// timeouts are reset.
					ResetPeriodeSuivante(Periode);

					//On met le temps de jeu de la période en cours dans le total des périodes précédentes
					TempsJeuTotal += TempsJeuPeriode;
					TempsJeuPeriode = TimeSpan.Zero;
					//Couche d'interpretation de corrélation
					if (Periode.IsProlongation)
						_dureePeriodeCourante = Reglement.regles.dureeProlongations_TS;

					Chrono = _dureePeriodeCourante;


					break;
				case TypeEvtDeroulementRencontre.NouveauMatch:
					//Outil DEBUG/REPLAY
					break;
				default:
					throw new TypeEvtNonPrevuException("EvtDeroulementRencontre.Repercuter");
			}
		}

		/// <summary>
		/// Méthode d'action pour la clotures définitive de la rencontre
		/// </summary>
		private void doClotureMatch() {
			// Closured is set before MatchCloture is raised and before the final save, so the
			// saved file is in the closed state.
			Closured = true;
			if (MatchCloture != null)
				MatchCloture(this, EventArgs.Empty);
			// The final file is not added to backups, so the deletion loop below never removes it.
			SauvegardeManuelle(NomDossierRencontre+".em", false);
			var disquepc = Configuration.getInstance().getCheminSauvegarde();
			var path = Path.Combine(disquepc , Path.Combine(Strings.NomDossierRacineUtilisateur, NomDossierRencontre));
			// When no key letter is known, only the PC copies are deleted.
			var pathClef = string.IsNullOrEmpty(LettreLecteurCleUsb)? null : Path.Combine(LettreLecteurCleUsb, Path.Combine(Strings.NomDossierRacineUtilisateur, NomDossierRencontre));
			foreach (var backup in backups) {
				try {
					File.Delete(Path.Combine(path, backup));
				}
				catch (Exception) {
					//si il n'existe pas c'est le but de l'opération
				}
				try {
					if (pathClef != null)
						File.Delete(Path.Combine(pathClef, backup));
				}
				catch (Exception) {
					//si il n'existe pas c'est le but de l'opération
				}
			}
			int j = 1;

			// Numbered copies "<dossier>-1.em", "-2.em", and so on are deleted in order. The loop
			// stops at the first missing number. A failed delete still moves on to the next
			// number, so the loop always ends.
			while (File.Exists(Path.Combine(path, $"{NomDossierRencontre}-{j}.em"))){

				try {
					File.Delete(Path.Combine(path, $"{NomDossierRencontre}-{j}.em"));
				}
				catch (Exception) {}
				j++;
			}
			j = 1;
			if (pathClef != null) {
				while (File.Exists(Path.Combine(pathClef, $"{NomDossierRencontre}-{j}.em"))) {

					try {
						File.Delete(Path.Combine(pathClef, $"{NomDossierRencontre}-{j}.em"));
					}
					catch (Exception) {
					}
					j++;
				}
			}
		}

		/// <summary>
		/// Gestionnaire/Traducteur des évènements des réclamations RRI reçu et les renvoi sur le journal d'évènements
		/// </summary>
		/// <param name="evtORRI"></param>
		public void EvtORRI(RRIEventArgs evtORRI) {
			if (EvenementRencontre!=null)
				EvenementRencontre(this, evtORRI);

		}

		/// <summary>
		/// Confirme une réclamation, la lie à l'histo et log
		/// </summary>
		public void EvtConfirmRecla(ReclamationEventArgs recla, bool isConfirme) {
			// -1 means the claim has not been added to Historique yet.
			if (recla.Numero == -1)
				throw new Exception("Réclamation non ajoutée dans l'historique");

			//Préparation
			var evt = new ConfirmReclaEventArgs(recla, isConfirme);

			// The confirmation is attached to the claim before it is logged, so Historique can
			// link the two.
			recla.ConfirmationReclamation = evt;
			if (EvenementRencontre != null)
				EvenementRencontre(this, evt);

			SauvegardeAuto();
		}

		/// <summary>
		/// Gestionnaire/Traducteur des évènements des signatures du journal des réclamations et des feuilles de faute
		/// </summary>
		public void EvtSignature(List<RRIEventArgs> listEvt) {
			if (EvenementRencontre!=null)
				EvenementRencontre(this, new SignatureEventArgs(this, listEvt));
			SauvegardeAuto();
		}

		/// <summary>
		/// 
		/// Gestionnaire/Traducteur des évènements des signatures du journal des réclamations et des feuilles de faute
		/// 
		/// </summary>
		public void EvtSignature(List<FauteEventArgs> listEvt) {
			if (EvenementRencontre != null)
				EvenementRencontre(this, new SignatureEventArgs(this, listEvt));
			SauvegardeAuto();
		}

		/// <summary>
		/// Gestionnaire/Traducteur des évènements des connexions internet et les renvoi sur le journal d'évènements
		/// </summary>
		public void EvtCnxInternet(bool isOnLine) {
			if (EvenementRencontre!=null)
				EvenementRencontre(this, new CnxInternetEventArgs(this, isOnLine));

			SauvegardeAuto();
		}

		/// <summary>
		/// Gestionnaire d'évènements liés au changement de config des bancs d'équipes/FC
		/// </summary>
		/// <param name="param"></param>
		public void EvtConfigBancEquipe(bool param) {
			// The first call creates the configuration: true keeps the order and raises
			// ChoixAutreConfigBancEquipe, false swaps A/B. Later calls act only when param is
			// true.
			if (ConfigBancEquipe == null) {
				// 1er Lancement
				if(param) {
					ConfigBancEquipe = new ConfigBancEquipeEventArgs(this, false);          // Init
					if (ChoixAutreConfigBancEquipe != null) { ChoixAutreConfigBancEquipe(this, EventArgs.Empty); }
				}
				else {
					ConfigBancEquipe = new ConfigBancEquipeEventArgs(this, true);           // Inversion equipe A/B -> X/O
				}

				if (EvenementRencontre != null) EvenementRencontre(this, ConfigBancEquipe);

			} else {
				// Modification de la config lancé par l'équipe
				if (param)
					ConfigBancEquipe.ModifierEvt(true, false);
			}
		}
		
		/// <summary>
		/// Envoi un évènement notifiant la disqualification d'équipe (au motif du parametre2)
		/// </summary>
		/// <param name="e"></param>
		/// <param name="type"> Motif à enregistrer (défaut ou bien forfait)</param>
		public void EvtPerteRencontre(Equipe e, TypePerteRencontre type) {
			IncidentEventArgs t;
			if (type == TypePerteRencontre.ParDefaut) {										//Par défaut
				t = new IncidentEventArgs(this, e, "L'équipe " + e.GetLettreEquipe() + " a perdu la rencontre par défaut");
				// A team lost by default has its score replaced by 0-2 only if it is not already
				// behind. Otherwise the score from the court is kept.
				if (e.Stats.Score >= GetEquipeAdverse(e).Stats.Score) {
					e.Stats.SetScore(0);
					GetEquipeAdverse(e).Stats.SetScore(2);
				}
				typePerte = TypePerteRencontre.ParDefaut;
				hasPerte = true;
			}
			else {																			//Forfait
				t = new IncidentEventArgs(
							this,
							e,
							"L'équipe " + e.GetLettreEquipe() + " a perdu la rencontre par forfait pour le motif suivant : " + EnumDescriptor.GetDescription(type)
						);
				e.Stats.SetScore(0);																//Forfait : l'équipe défaillante se voit mise à l'équipe avec 0 pts contre 20 à l'adversaire
				GetEquipeAdverse(e).Stats.SetScore(20);
				typePerte = type;
				hasPerte = true;
			}
			if (EvenementRencontre != null)
				EvenementRencontre(this, t);

			// If the loss is declared after the match has already ended, the end-of-match steps
			// (save, players off, FinMatch) are not run a second time.
			if (PhaseRencontre != TypePhaseRencontre.ApresMatch)
				EvtDeroulementRencontre(TypeEvtDeroulementRencontre.FinMatch);
			SauvegardeAuto();
		}

		/// <summary>
		/// Envoi l'évènement du changement du sas de la flèche de possession alternée
		/// </summary>
		/// <param name="e">Equipe à qui va le signal</param>
		public void EvtChgtFlechePossession(Equipe e) {
			E2EventArgs evt;
			// The first arrow setting is logged as its own event type, and every later one as a
			// change.
			if (FlechePossessionAlternee == null)
				evt = new E2EventArgs(this, e, TypeEvtE2.SensFlecheE2Init);
			else
				evt = new E2EventArgs(this, e, TypeEvtE2.SensFlecheE2);
			FlechePossessionAlternee = e;
			if (EvenementRencontre != null)
				EvenementRencontre(this, evt);
		}



		/// <summary>
		///     Gestion des annulation/refaire
		/// </summary>
		public void OnEvenementHistoAnnule(object sender, BaseEventArgs e)
		{
			// The teams undo their part before the match state goes back to an earlier phase.
			EquipeA.OnEvenementHistoAnnule(sender, e); // Appel aux traitements propres aux joueurs
			EquipeB.OnEvenementHistoAnnule(sender, e); // Appel aux traitements propres aux joueurs
			if (e is ConfirmationEntreesJeuEventArgs)
			{
				DefairePassagePhaseAvantMatch(sender, e);
			}
			else if (e is TirEventArgs)
			{
				OnPropertyChanged(nameof(DernierTir));
			}
		}

		public void OnEvenementHistoModifie(object sender, BaseEventArgs e)
		{
			if (e is ConfigBancEquipeEventArgs) {
				var t = e as ConfigBancEquipeEventArgs;
				// The flag is cleared before the event is raised, so each request for a swap is
				// handled only once.
				if (t.InversionBancEquipeDemandee) { // On inverse !
					t.InversionBancEquipeDemandee = false;
					if (ChoixAutreConfigBancEquipe != null) { ChoixAutreConfigBancEquipe(this, EventArgs.Empty); }
				}
				if (ChoixAutreConfigPanierEquipe != null) { ChoixAutreConfigPanierEquipe(this, EventArgs.Empty); }
			} else if (e is TirEventArgs) {
				OnPropertyChanged(nameof(DernierTir));
			}
		}


//###########################################################################
//### Méthodes privées

		/// <summary>
		///     Controle des evènements inhérents au passage en phase "Avant-match" (contrôle entrées en jeu OK et inverse OK)
		/// </summary>
		/// <param name="sender" ></param>
		/// <param name="evt" ></param>
		public void PassagePhaseAvantMatch(object sender, ConfirmationEntreesJeuEventArgs evt)
		{
			// Passage phase "Avant-match"
			if (EquipeA.EntreesJeuConfirmees() && EquipeB.EntreesJeuConfirmees()) {
				// Requires both teams to have confirmed. The timeouts are then reset to the
				// first-half allowance.
				PhaseRencontre = TypePhaseRencontre.AvantMatch;
				EquipeA.Stats.ResetNbTMEquipe((int) Reglement.regles.phases.premiereMT.nbTpsMorts);
				EquipeB.Stats.ResetNbTMEquipe((int) Reglement.regles.phases.premiereMT.nbTpsMorts);
			}
		}

		private void DefairePassagePhaseAvantMatch(object sender, BaseEventArgs evt)
		{
			PhaseRencontre = TypePhaseRencontre.SaisieAdministrative;
		}

		/// <summary>
		/// Mode Argh! : force le retour des combats
		/// </summary>
		public void RetourPhaseSaisieAdministrative()
		{
			PhaseRencontre = TypePhaseRencontre.SaisieAdministrative;
		}

		/// <summary>
		/// Retourne l'équipe adverse d'une équipe passée en param
		/// </summary>
		/// <param name="e"></param>
		/// <returns></returns>
		public Equipe GetEquipeAdverse(Equipe e)
		{
			// Returns null for a team that is neither A nor B. Callers that use the result
			// directly throw on such input.
			if (e == EquipeA)
				return EquipeB;
			if (e == EquipeB)
				return EquipeA;
			return null;
		}

		/// <summary>
		/// Ajout d'un encadrant assurant la vérification de l'unicité des fonctions et la mise à jour de la source de donnée DataList
		/// </summary>
		private void AddEncadrant(EncadrantRencontre newEncadrant) {
			// A function can be held by only one official. A duplicate throws before the list,
			// Rencontre or any event is touched.
			if (newEncadrant == null) throw new ArgumentNullException(nameof(Rencontre)+"."+nameof(AddEncadrant));
			if (Encadrants.Exists(enc => newEncadrant.Fonction == enc.Fonction))  throw new Exception($"{ newEncadrant.TypeLicencieToString(true, true, false)} est déjà ajouté");
			Encadrants.Add(newEncadrant);
			if(EncadrantAddedToRencontre!=null)
				EncadrantAddedToRencontre(this, new LicencieEventArgs<EncadrantRencontre>(newEncadrant));
		}

		private void RemoveEncadrant(EncadrantRencontre encadrant) {
			Encadrants.Remove(encadrant);
			if(EncadrantRemovedFromRencontre!=null)
				EncadrantRemovedFromRencontre(this, new LicencieEventArgs<EncadrantRencontre>(encadrant));
		}

		private void ResetPeriodeSuivante(Periode pSuivante) {
			Mediator.Instance.SendMessage(IS.DisplayNotificationCommand, new Notification(NotificationLevel.WARNING, "Vigilance possession alternée", NotificationButton.OK));
			// Team fouls are reset at each regular period and carried into overtime. Timeouts are
			// reset at the start of each half and at each overtime.
			if (!pSuivante.IsProlongation) {
				EquipeA.Stats.ResetNbFteEquipe();
				EquipeB.Stats.ResetNbFteEquipe();
				if (pSuivante.IsFirstPeriodeMiTemps) {
					if (pSuivante.IsPremiereMiTemps) {
						EquipeA.Stats.ResetNbTMEquipe((int) Reglement.regles.phases.premiereMT.nbTpsMorts);
						EquipeB.Stats.ResetNbTMEquipe((int) Reglement.regles.phases.premiereMT.nbTpsMorts);
					}
					if (pSuivante.IsDeuxiemeMiTemps) {
						EquipeA.Stats.ResetNbTMEquipe((int) Reglement.regles.phases.secondeMT.nbTpsMorts);
						EquipeB.Stats.ResetNbTMEquipe((int) Reglement.regles.phases.secondeMT.nbTpsMorts);
						// FindAll makes a copy, so players can be taken off the court while the
						// loop runs.
						foreach (var p in EquipeA.Joueurs.FindAll(j => j.IsEnJeu)) {
							EquipeA.EvtSortieDeTerrain(p);
						}
						foreach (var p in EquipeB.Joueurs.FindAll(j => j.IsEnJeu)) {
							EquipeB.EvtSortieDeTerrain(p);
						}
						Mediator.Instance.SendMessage(IS.UpdateDataList, null);
						Mediator.Instance.SendMessage(IS.DisplayNotificationCommand,
							new Notification(NotificationLevel.WARNING, "Vigilance possession alternée + entrées en jeu 2ème mi-temps", NotificationButton.OK));
					}
				}
			}
			else {
				EquipeA.Stats.ResetNbTMEquipe(( int ) Reglement.regles.phases.prolongations.nbTpsMorts);
				EquipeB.Stats.ResetNbTMEquipe(( int ) Reglement.regles.phases.prolongations.nbTpsMorts);
			}
			//Retour en arrière interdit
			DernierTir = null;
		}

		/// <summary>
		/// Obtient la lsit des fonctions obligatoire pour la validation de la rencontre
		/// </summary>
		/// <returns></returns>
		public List<TypeFonctionEncadrant> VerifOfficielDbtRencontre() {
			var listeTypensObl = new List<TypeFonctionEncadrant>();
			// The dictionary is rebuilt first, so functions that are already filled are not
			// returned.
			InitDicoFctEncadrant(); // Mise à jour du dico avec les entrées de la  configuration courante
			foreach (var kvp in DicoFctEncadrant) {
				foreach (var obl in EncadrantRencontre.FonctionIndispensables) {
					if (kvp.Key == obl) {
						listeTypensObl.Add(obl);
					}
				}
			}
			return listeTypensObl;
		}

		/// <summary>
		/// Sauvegarde la rencontre dans 'path' JUSTE nom de fichier!
		/// </summary>
		public void SauvegardeManuelle(string filename, bool addToBackups) {
			if (addToBackups) {
				addBackup(filename);
			}
			var cheminsauvegarde = Configuration.getInstance().getCheminSauvegarde();
			var cheminrencontre = Path.Combine(Strings.NomDossierRacineUtilisateur, NomDossierRencontre);

			try {
				SauvegardeManuelle(Path.Combine(Path.Combine(cheminsauvegarde, cheminrencontre), filename));
			}
			catch (Exception) {
				// A file that is not a backup (the final file) passes the error to the caller.
				if (!addToBackups) throw;
			}
			// A failure on the key clears the letter, both here and in the static copy, so later
			// saves skip the key until it is set again. A failure on the PC is ignored for a backup.
			if (!string.IsNullOrEmpty(LettreLecteurCleUsb)) {
				try {
					SauvegardeManuelle(Path.Combine(Path.Combine(LettreLecteurCleUsb, cheminrencontre), filename));
				}
				catch (Exception) {
					// si l'USB a retirée faut pas s'arrêter pour autant
					LettreLecteurCleUsb = null;
				}
			}
		}

		public void SauvegardeAuto()
		{
			// No file is written until a championship has been chosen. In that case
			// DateDerniereSauvegarde and SauvegardeEffectuee are left untouched too.
			if (ValiderChampionnat() != "") return; // Pas de sauvegarde sans championnat

				TimeSpan tpsTotal = TempsJeuCumule;
				DateTime t = DateTime.Now;
				string s = PhaseRencontre == TypePhaseRencontre.Match ? $"{tpsTotal.Minutes}min{tpsTotal.Seconds:D2}s" : $"{t.Hour}h{t.Minute:D2}";

				// NbSauvegardeAuto is shared with the period-change and end-of-match saves, so
				// their file numbers follow one sequence.
				string fileWithoutPath = "SauvegardeAuto" + NbSauvegardeAuto++ + "[" + EnumDescriptor.GetDescription(PhaseRencontre) + "-" + s + "].em";
				var cheminsauvegarde = Configuration.getInstance().getCheminSauvegarde();
				var cheminrencontre = Path.Combine(Strings.NomDossierRacineUtilisateur, NomDossierRencontre);
				var chemins = !string.IsNullOrEmpty(LettreLecteurCleUsb)
					? new string[] {
						Path.Combine(Path.Combine(cheminsauvegarde, cheminrencontre), fileWithoutPath),
						Path.Combine(Path.Combine(LettreLecteurCleUsb, cheminrencontre), fileWithoutPath)
					}
					: new string[] {
						Path.Combine(Path.Combine(cheminsauvegarde, cheminrencontre), fileWithoutPath)
					};
				AutoBackup.getInstance().backup(this, chemins);

			DateDerniereSauvegarde = s;
			OnPropertyChanged(nameof(DateDerniereSauvegarde));
			if (SauvegardeEffectuee != null)
				SauvegardeEffectuee(this, EventArgs.Empty);
			PropertyChanged += (sender, e) => {
				if (e.PropertyName.Equals("CnxPupitreOk"))
					DecChronoOn = false;
			};
		}

		/// <summary>
		/// Sauvegarde la rencontre dans 'path' AVEC chemin et nom de fichier
		/// </summary>
		/// <param name="path"></param>
		public void SauvegardeManuelle(string path)
		{
			TimeSpan tpsTotal = TempsJeuCumule;
			DateTime t = DateTime.Now;
			string s = PhaseRencontre == TypePhaseRencontre.Match ? $"{tpsTotal.Minutes}min{tpsTotal.Seconds:D2}s" : $"{t.Hour}h{t.Minute:D2}";
			Modules.Backup.Backup.SerializeRencontre(this, path);
			DateDerniereSauvegarde = s;
			OnPropertyChanged(nameof(DateDerniereSauvegarde));
			if (SauvegardeEffectuee != null)
				SauvegardeEffectuee(this, EventArgs.Empty);
		}

		/// <summary>
		/// Méthode effectuant toutes les initialisations nécessaires aux objets instanciés en dehors du constructeur classique
		/// </summary>
		public void AfterLoad()
		{
			// Fields marked NonSerialized come back null after loading a backup. The timer, the
			// stopwatch and every event subscription have to be rebuilt here before the clock or
			// the history can be used.
			Loading = true;
			_timer = new Timer(100);
			_timer.Elapsed += _timer_Elapsed;

			_stopwatch = new Stopwatch();			
			
			// The new stopwatch starts at zero, so the first tick only counts time that elapses
			// after loading.
			_timerLastValue = _stopwatch.Elapsed;

			// An empty or null letter leaves the static copy as it was.
			if (!string.IsNullOrEmpty(LettreLecteurCleUsb))
				_staticLettreLecteurUsb = LettreLecteurCleUsb;
			Historique.AbonnementEvtRencontre(this);
			Historique.EvenementHistoAnnule += OnEvenementHistoAnnule;
			Historique.EvenementHistoModifie += OnEvenementHistoModifie;
			EquipeA.EvenementEquipe += OnEvenementEquipe;
			EquipeB.EvenementEquipe += OnEvenementEquipe;
			EquipeA.RetablirLiaisonsEvent();
			EquipeB.RetablirLiaisonsEvent();
			if (EvenementRencontre != null)
				EvenementRencontre(this,
					new NotificationEventArgs(this, "Récupération de la rencontre"));
		}



		/// <summary>
		/// Affecte les libellés d'encadrant à chaque entrée du dico
		/// </summary>
		public void InitDicoFctEncadrant()
		{
			Console.WriteLine("### InitDicoFctEncadrant");
			DicoFctEncadrant.Clear();
			// The dictionary is cleared and filled again each time, with only the functions nobody
			// holds yet.
			foreach (TypeFonctionEncadrant fct in Enum.GetValues(typeof (TypeFonctionEncadrant)))
				// Insertion des fonctions non déjà présentes dans la rencontre
				if (!Encadrants.Exists(e => e.Fonction == fct))
				{
					DicoFctEncadrant.Add(fct, EnumDescriptor.GetDescription(fct));
					Console.WriteLine("++ " + EnumDescriptor.GetDescription(fct));
				}
		}

#region Validation

	    string IDataErrorInfo.Error => "";

	    private static readonly string[] ProprietesAValider = { "NumRencontre", "Lieu" };

		string IDataErrorInfo.this[ string nomPropriete ]
		{
			get { return GetErreurValidation(nomPropriete); }
		}

		public virtual bool IsValide
		{
			get
			{
				// Only NumRencontre and Lieu are checked here, plus both teams. Championnat, Date
				// and Heure can only be reached through the indexer.
				foreach (string nomPropriete in ProprietesAValider) {
					if (!string.IsNullOrEmpty(GetErreurValidation(nomPropriete)))
						return false;
				}
				return EquipeA.IsValide && EquipeB.IsValide;
			}
		}

		protected virtual string GetErreurValidation(string nomPropriete)
		{
			switch (nomPropriete) {
				case "Championnat":
					return ValiderChampionnat();
				case "NumRencontre":
					return ValiderNumRencontre();
				case "Date":
					return ValiderDate();
				case "Lieu":
					return ValiderLieu();
				case "Heure":
					return ValiderHeure();
				default:
					// Any property name not listed throws, including names asked for by data
					// binding.
					throw (new ArgumentException("Validation de propriété non prévue: " + nomPropriete));
			}
		}

		public string ValiderChampionnat()
		{
			if (ChoixChampionnatOK == false)
				return Strings.Rencontre_Erreur_AbsenceChampionnat;

			return "";
		}

		private string ValiderNumRencontre()
		{
			if (IsStringMissing(NumRencontre))
				return Strings.Rencontre_Erreur_AbsenceNumRencontre;

			return "";
		}

		private string ValiderDate()
		{
			return "";
		}

		private string ValiderHeure()
		{
			return "";
		}

		private string ValiderLieu()
		{
			if (IsStringMissing(Lieu))
				return Strings.Rencontre_Erreur_AbsenceLieu;

			return "";
		}

		/// <summary>
		/// A value made only of whitespace counts as missing.
		/// </summary>
		protected static bool IsStringMissing(string value) { return String.IsNullOrEmpty(value) || value.Trim() == String.Empty; }
#endregion

		/// <summary>
		/// Runs every 100 ms on a thread-pool thread, so Chrono and TempsJeuPeriode change and
		/// notify from outside the UI thread. The step is measured on the stopwatch, not assumed to
		/// be 100 ms, so late ticks do not make the clock drift.
		/// </summary>
		private void _timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			var deltaTime = _stopwatch.Elapsed - _timerLastValue;
			_timerLastValue += deltaTime;

			if (Chrono > TimeSpan.Zero) {
				// Clamps the last step so Chrono stops at zero and never goes negative. For
				// example, with 0.04 s left and a 0.1 s step, only 0.04 s is taken off.
				if (deltaTime > Chrono)
					deltaTime = Chrono;

				Chrono -= deltaTime;

				// Played time is worked out from the remaining time, not added up. With a 10 min
				// period and Chrono at 7:30, TempsJeuPeriode is 2:30.
				TempsJeuPeriode = _dureePeriodeCourante - Chrono;
				OnPropertyChanged(nameof(Chrono));

			} else {
				// Once the clock reaches zero, the next tick stops the timer and the stopwatch.
				// The period is not advanced here.
				DecChronoOn = false;
			}
		}

		/// <summary>
		/// Déverrouille une rencontre clôturée
		/// </summary>
		public void Unlock()
		{
			// Does nothing on a match that is not closed. Unlocked records that it was reopened,
			// and Lock checks it.
			if (Closured) {
				Closured = false;
				Unlocked = true;
				if (EvenementRencontre != null)
					EvenementRencontre(this, new LockRencontreEventArgs(this, false));
			}
		}

		public bool Unlocked { get; private set; }

		/// <summary>
		/// Reverrouille une rencontre déverrouillée et relance la clôture
		/// </summary>
		public void Lock()
		{
			// Acts only on a match that was closed and then unlocked. Closing is run again in
			// full, including deleting backups and starting a fresh PDF export.
			if (!Closured && Unlocked) {
				Unlocked = false;
				Closured = true;
				if (EvenementRencontre != null)
					EvenementRencontre(this, new LockRencontreEventArgs(this, true));
				doClotureMatch();
				var tacheExportPdf = new Basket2.Modules.ExportRencontreToPDFTask(this);
				tacheExportPdf.start();
			}
		}

		public bool DecChronoOn
		{
			// _timer exists only after the constructor or AfterLoad. Calling this before either of
			// them throws.
			get { return _timer.Enabled;}
			set {
				_timer.Enabled = value;

				// Pausing the stopwatch along with the timer keeps paused time out of the next
				// step, because the step is measured against _timerLastValue on the same
				// stopwatch.
				if (value) 
					_stopwatch.Start();
				else
					_stopwatch.Stop();
				OnPropertyChanged(nameof(DecChronoOn));
			}
		}

		public TimeSpan DureePeriodeCourante
		{
			get { return _dureePeriodeCourante; }
		}


		public Signature SignArb1 { get; set; }
		public Signature SignArb2 { get; set; }
		public Signature SignArb3 { get; set; }
		public Signature SignMarq { get; set; }
		public Signature SignChrono { get; set; }
		public Signature SignOp24s { get; set; }
		public Signature SignAideMarqueur { get; set; }

		public Signature SignCommissaire { get; set; }

		public bool hasPerte;
		public TypePerteRencontre typePerte;
		public bool Closured { get; set; } = false;
		public Periode PeriodeFin { get; private set; }

		/// <summary>
		/// Exporte les équipes sous forme de fichier XMl ne contenant que les joueurs.
		/// Fichier utilisé par l'afficheur ScoreExpress
		/// </summary>
		public void ExportEquipesToXml(string path)
		{
			var xDoc = new XmlDocument();
			XmlNode xDeclaration = xDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
			xDoc.AppendChild(xDeclaration);

			DateTime create = DateTime.Now;
			var xComment = xDoc.CreateComment("Fichier XML généré par l'application E-marque 2 le " + create.ToShortDateString() + " à " + create.ToShortTimeString());
			xDoc.AppendChild(xComment);

			xComment = xDoc.CreateComment("Rencontre du " + DateRencontre.ToShortDateString() + "(" + Lieu + ") opposant l'équipe "
										  + EquipeA.Nom + " à l'équipe " + EquipeB.Nom);
			xDoc.AppendChild(xComment);

			xComment = xDoc.CreateComment("Ce fichier contient les noms et numéros de maillot des joueurs de chaque équipe");
			xDoc.AppendChild(xComment);

			XmlElement xRoot = xDoc.CreateElement("donnees");
			xDoc.AppendChild(xRoot);

			// Equipe locale
			xRoot.AppendChild(xDoc.CreateComment("Informations relatives à l'équipe des LOCAUX"));
			var xEquipeA = xDoc.CreateElement("equipeA");
			xRoot.AppendChild(xEquipeA);
			var noeudCourant = xDoc.CreateElement("nom");
			noeudCourant.InnerText = EquipeA.Nom;
			xEquipeA.AppendChild(noeudCourant);
			foreach (Joueur j in EquipeA.Joueurs) {
				var xJoueur = xDoc.CreateElement("joueur");
				var xNom = xDoc.CreateElement("nom");
				var xNumero = xDoc.CreateElement("numero");
				xNom.InnerText = j.Nom;
				xNumero.InnerText = j.NumMaillot.ToString();
				xJoueur.AppendChild(xNom);
				xJoueur.AppendChild(xNumero);
				xEquipeA.AppendChild(xJoueur);
			}
	
			// Equipe visiteuse
			xRoot.AppendChild(xDoc.CreateComment("Informations relatives à l'équipe des VISITEURS"));
			var xEquipeB = xDoc.CreateElement("equipeB");
			xRoot.AppendChild(xEquipeB);
			noeudCourant = xDoc.CreateElement("nom");
			noeudCourant.InnerText = EquipeB.Nom;
			xEquipeB.AppendChild(noeudCourant);
			foreach (Joueur j in EquipeB.Joueurs) {
				var xJoueur = xDoc.CreateElement("joueur");
				var xNom = xDoc.CreateElement("nom");
				var xNumero = xDoc.CreateElement("numero");
				xNom.InnerText = j.Nom;
				xNumero.InnerText = j.NumMaillot.ToString();
				xJoueur.AppendChild(xNom);
				xJoueur.AppendChild(xNumero);
				xEquipeB.AppendChild(xJoueur);
			}
			xDoc.Save(path);
		}




		internal void GenereExport(string _password) {
			// Built once. Later calls keep the first result whatever password is passed. The field
			// is not serialized, so a reloaded match builds it again.
			if (_export == null) {
                _export = Basket2.Modules.Export.Export.genere(this, _password);
			}
		}

		internal Equipe getTeam(EquipeAB teamLetter) {
			if (teamLetter == EquipeAB.EquipeA) {
				return EquipeA;
			}
			if (teamLetter == EquipeAB.EquipeB) {
				return EquipeB;
			}
			return null;
		}

		public void UpdateChrono() {
			// Always the regular period length, even during overtime.
			Chrono = _reglement.regles.dureePeriode_TS;
		}

		public CustomizationReglement ReglementsOptions { get; private set; }

		public string ChampionnatNom {
			get {
				return Reglement.informations.championnat.Value;
			}
			set {
				// Changes the match's own copy of the rules in place. ReglementsOptions is not
				// recalculated.
				Reglement.informations.championnat.Value = value;
				OnPropertyChanged(nameof(Reglement));

			}
		}
		public string CategorieNom {
			get {
				return Reglement.informations.categorie.Value;
			}
			set {
				Reglement.informations.categorie.Value = value;
				OnPropertyChanged(nameof(Reglement));
			}
		}

		public XmlElement[] FbiTag {
			get {
				if (_fbiTag == null)
					return null;
				// Each read parses new documents, so changes made to the returned elements are not
				// saved. XmlResolver is null, so no external resources are resolved during
				// parsing.
				return _fbiTag.Select((string e) => {
					XmlDocument d = new XmlDocument();
					d.XmlResolver = null;
					d.LoadXml(e);
					return d.DocumentElement;
				}).ToArray();
			}
			set {
				if (value == null) {
					_fbiTag = null;
				}
				else {
					// Kept as OuterXml strings so the field can be stored when the match is
					// serialized.
					_fbiTag = value.Select((XmlElement e) => { return e.OuterXml; }).ToArray();
				}
			}
		}
		string[] _fbiTag;

		[NonSerialized]
		public Basket2.Biblio.StatsToCsv StatsToCsv;

		public bool IsRencontreImportee { get; private set; }

		public bool GestionChronoCertifieeOk { get; set; } = false;
		public bool GestionChronoOk {
			get {
				if (PeriodeFin == null)
					return false;
				// Returns false until the match has ended, because PeriodeFin is set only on
				// FinMatch.
				var tempsAttendu = TimeSpan.FromTicks(Reglement.regles.dureePeriode_TS.Ticks * PeriodeFin.NbPeriodesJouees * 5)
					+ TimeSpan.FromTicks(Reglement.regles.dureeProlongations_TS.Ticks * PeriodeFin.NbProlongationsJouees * 5);
				var tA = EquipeA.Stats.getTotalTime(TempsJeuCumule);
				var tB = EquipeB.Stats.getTotalTime(TempsJeuCumule);

				// Relative gap between the expected time and each team's total. With 200 min
				// expected and 196 min counted, diffA is 0.02. marge is compared as a fraction, so
				// 0.02 passes a margin of 0.05. If tempsAttendu is zero, the ratio is NaN or
				// infinity and the result is false.
				var diffA = Math.Abs( ((double)(tempsAttendu.Ticks - tA.Ticks)) / ((double)tempsAttendu.Ticks));
				var diffB = Math.Abs( ((double)(tempsAttendu.Ticks - tB.Ticks)) / ((double)tempsAttendu.Ticks));

				double marge = Configuration.getInstance().timingMarginOrDefault;
				var r = diffA <=marge && diffB <= marge;
				System.Console.WriteLine("----- DEBUG TEMPS -----");
				System.Console.WriteLine("Temps attendu : " + tempsAttendu);
				System.Console.WriteLine("Temps A : " + tA + " (Diff " + diffA * 100 + " %)");
				System.Console.WriteLine("Temps B : " + tB + " (Diff " + diffB * 100 + " %)");
				System.Console.WriteLine("Limit : " + marge * 100 + " %");
				System.Console.WriteLine("RESULT : " + (r ? "OK" : "X"));
				System.Console.WriteLine("-----------------------");
				return r;
			}
		}

		public bool SaisieTirsCertifieeOk { get; set; } = false;

	}
}
