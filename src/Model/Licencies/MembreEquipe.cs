using Basket2.Model.Evenements;
using Basket2.Properties;
using System;

namespace Basket2.Model.Licencies
{
	[Serializable]
	/// <summary>
	/// Modélise un licencié appartenant à une équipe (joueur ou entraineur)
	/// </summary>
	internal abstract class MembreEquipe : Licencie
	{
		protected SortieDeJeuEventArgs _disqualificationEvent;
		protected SortieDeJeuEventArgs _eliminationEvent;

		public MembreEquipe(string typeLicence)
		{
			TypeLicence = typeLicence;
			// The team is set later through SetEquipe, never here.
			IsSuspendu = false;
			IsAjoutPendantMatch = false;
		}

		public MembreEquipe(string numNational, string numLicence, string nom, string prenom, string typeLicence)
			: base(numNational, numLicence, nom, prenom)
		{
			TypeLicence = typeLicence;
			IsSuspendu = false;
			IsAjoutPendantMatch = false;
		}

		#region Propriétés


		/// <summary>
		/// obtient l'équipe
		/// </summary>
		public Equipe Equipe { get; private set; }

		/// <summary>
		/// Type de licence
		/// </summary>
		public string TypeLicence { get; set; }

		/// <summary>
		/// Le membre est-il suspendu ?
		/// </summary>
		public Boolean IsSuspendu { get; set; }

		/// <summary>
		/// Le membre a-t-il eu une sanction de disqualification ?
		/// </summary>
		public Boolean IsDisqualifie {
			get
			{
				return (_disqualificationEvent != null);
			}
		}

		/// <summary>
		/// Le membre a-t-il eu une sanction d'élimination ?
		/// </summary>
		public Boolean IsElimine
		{
			get
			{
				// A disqualified member also counts as eliminated.
				return (IsDisqualifie || _eliminationEvent != null);
			}
		}

		/// <summary>
		/// le membre a-t-il eté ajouté pendant un match
		/// </summary>
		public Boolean IsAjoutPendantMatch
		{
			get;
			set;
		}

		/// <summary>
		/// le membre est-il supprimable ?
		/// </summary>
		public virtual bool IsSupprimable
		{
			get
			{
				return false;
			}
		}

		#endregion

		#region Méthodes

		/// <summary>
		/// Le joueur change d'équipe : est utilisé dans les équipes
		/// </summary>
		/// <param name="e"></param>
		public void SetEquipe(Equipe e)
		{
			// A team can only be set on a member that has none. The same team is a no-op, and a
			// different one throws until ResetEquipe is called.
			if (Equipe != e)
			{
				if (Equipe == null)
					Equipe = e;
				else
					throw new System.Exception("Joueur.SetEquipe");
			}
		}

		/// <summary>
		/// reset l'équipe de a
		/// </summary>
		/// <param name="e"></param>
		public void ResetEquipe(Equipe e)
		{
			// Only the current team can clear itself. With no team this does nothing, and any
			// other team throws.
			if (Equipe != null)
			{
				if (Equipe == e)
					Equipe = null;
				else
					throw new Exception("Joueur.ResetEquipe");
			}
		}

		#endregion

		#region Evènements

		[field: NonSerialized]
		/// <summary>
		/// Evenement sur la partie du joueur, rebondissant sur toutes les parties (toutes équipes + associations)
		/// </summary>
		public event EventHandler<BaseEventArgs> EvenementMembreEquipe;

		/// <summary>
		/// Créer un évènement de sortie de jeu pour le joueur, prévenir les statistiques puis les contrôleurs par
		/// l'évènement EvenementJoueur et si le joueur a du être sorti pour des raisons
		/// automatique, le dire à periode aussi
		/// </summary>
		/// <param name="type"></param>
		/// <param name="rep"></param>
		public virtual void EvtSortieDeJeu(SortieDeJeuEventArgs evtSDJ)
		{
			// Only the first exit of each kind is kept. A later one still reaches the listeners
			// but does not replace it.
			if (evtSDJ.Type == TypeEvtSortieDeJeu.Disqualification && _disqualificationEvent == null)
				_disqualificationEvent = evtSDJ;
			else if (evtSDJ.Type == TypeEvtSortieDeJeu.Elimination && _eliminationEvent == null)
				_eliminationEvent = evtSDJ;

			if (EvenementMembreEquipe != null)
				EvenementMembreEquipe(this, evtSDJ);
		}

		protected virtual void DefaireEvtSortieDeJeu(object sender, SortieDeJeuEventArgs evtSDJ)
		{
			// Undoing an exit does not put the player back in play; IsEnJeu stays false.
			if (evtSDJ.MembreEquipe is Joueur)
				(evtSDJ.MembreEquipe as Joueur).IsEnJeu = false;

			// Only the field matching this very event is cleared.
			if (evtSDJ == _eliminationEvent)
				_eliminationEvent = null;

			if (evtSDJ == _disqualificationEvent)
				_disqualificationEvent = null;
		}

		/// <summary>
		/// le joueur est notifié du fait qu'un évènement soit annulé (et peut donc réagir)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public virtual void OnEvenementHistoAnnule(object sender, BaseEventArgs e)
		{			
			// on regarde si un sortie de jeu a été effacé
			if (e is SortieDeJeuEventArgs && (e as SortieDeJeuEventArgs).MembreEquipe == this)
			{
				// car le joueur sort automatiquement, il faut updater son Etat et s'il faut aller à la mort subite
				DefaireEvtSortieDeJeu(sender, e as SortieDeJeuEventArgs);
			}
		}

		#endregion

		#region Validation

		/// <summary>
		/// Le joueur est valide ssi ses propriétés sont valides et qu'il appartient à une équipe
		/// </summary>
		public override bool IsValide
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

				return base.IsValide;
			}
		}

		protected override string GetErreurValidation(string nomPropriete)
		{
			switch (nomPropriete)
			{
				case "TypeLicence":
					return ValiderTypeLicence();
				default:
					return base.GetErreurValidation(nomPropriete);
			}
		}

		private string ValiderTypeLicence()
		{
			// Only the exact empty string is rejected.
			if (TypeLicence == "")
			{
				return Strings.Joueur_Erreur_AbsenceTypeLicence;
			}
			return null;
		}

		/// <summary>
		/// Empty, so IsValide adds no check here. TypeLicence is reported only through the
		/// IDataErrorInfo indexer.
		/// </summary>
		private static String[] ProprietesAValider = new String[0];

		#endregion
	}
}
