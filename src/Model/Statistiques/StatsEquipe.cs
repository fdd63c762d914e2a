/*
 * Accumulates one team's match statistics from game events: score, team fouls in the current
 * period, timeouts, and StatsDetaillees totals split by whole team, starters versus bench, and
 * half or overtime. Public handlers apply events and the private Defaire methods reverse them.
 * OnEvenementHistoAnnule picks the reversal by the event's runtime type, so a handler and its undo
 * must update the same buckets in the same way. Starter or bench placement is read from the
 * player's IsCinqDpt at the moment of each call. Period-sensitive counters compare the event's
 * period with the current period of the Rencontre, reached through the Equipe given at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Basket2.Model.Licencies;
using Basket2.Model.Evenements;

namespace Basket2.Model.Statistiques
{
    [Serializable]
    class StatsEquipe
    {
        #region Proprietes

        /// <summary>
        /// Source of the current match period and of the player list used by getTotalTime.
        /// </summary>
        private Equipe _equipe;
        public int Score { get; private set; }
        public int NbFteEquipe { get; private set; }
        public int NbTempsMort { get; private set; }
        /// <summary>
        /// Remaining timeouts. It stays at 0 until ResetNbTMEquipe supplies an allowance, and it is
        /// lowered only by timeouts in the current half or overtime period.
        /// </summary>
        public int NbTMRestant { get; private set; }
        /// <summary>
        /// Full timeout history of the match; ResetNbTMEquipe does not clear it, and
        /// NbTempsMortParMiTps counts from it.
        /// </summary>
        public List<TempsMortEventArgs> TpsMort { get; private set; }
        public StatsDetaillees TotalEquipe { get; private set; }
        public StatsDetaillees TotalCinqMajeur { get; private set; }
        public StatsDetaillees TotalBanc { get; private set; }
        public StatsDetaillees TotalPremiereMiTemps { get; private set; }
        public StatsDetaillees TotalDeuxiemeMiTemps { get; private set; }
        public StatsDetaillees TotalProlongation { get; private set; }
        #endregion

        #region Evenements

        /// <summary>
        /// NonSerialized applies to the backing fields, so subscribers are not saved; after
        /// deserialization both events have no handlers until they are subscribed again.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler PropertiesChanged;
        [field: NonSerialized]
        public event EventHandler ScoreEquipeChanged;
        #endregion

        #region Constructeurs

        public StatsEquipe(Equipe e)
        {
            Score = 0;
            NbFteEquipe = 0;
            NbTMRestant = 0;
            NbTempsMort = 0;
            TpsMort = new List<TempsMortEventArgs>();
            TotalEquipe = new StatsDetaillees();
            TotalCinqMajeur = new StatsDetaillees();
            TotalBanc = new StatsDetaillees();
            TotalPremiereMiTemps = new StatsDetaillees();
            TotalDeuxiemeMiTemps = new StatsDetaillees();
            TotalProlongation = new StatsDetaillees();
            this._equipe = e;
        }
        #endregion

        #region Accès

        /// <summary>
        /// Récupère le nombre de temps mort utilisés sur une période donnée
        /// </summary>
        public int NbTempsMortParMiTps(Periode p)
        {
            // Overtime sums all overtime periods together, whereas OnEvtTempsMort also matches the
            // period number; a period that is none of the three throws. Example: two Count 1
            // timeouts in the first half give 2.
            if (p.IsPremiereMiTemps)
            {
                return TpsMort.Where(e => e.Periode.IsPremiereMiTemps).Sum(e => e.Count);
            }
            else if (p.IsDeuxiemeMiTemps)
            {
                return TpsMort.Where(e => e.Periode.IsDeuxiemeMiTemps).Sum(e => e.Count);
            }
            else if (p.IsProlongation)
            {
                return TpsMort.Where(e => e.Periode.IsProlongation).Sum(e => e.Count);
            }
            else
            {
                throw new Exception("Pb dans la méthode NbTempsMortParMiTps");
            }
        }

        /// <summary>
        /// Fixe le score de l'équipe à la valeur passée en paramètre (c'est utilisé dans les cas de gestion de handicap)
        /// </summary>
        public void SetScore(int score)
        {
            // Negative values are stored as 0. ScoreEquipeChanged fires whenever the requested
            // value differs from the current score, even if clamping leaves the score the same.
            // Example: Score 0, SetScore(-2) stores 0 and still raises the event.
            if (Score != score)
            {
                Score = (score >= 0) ? score : 0;
                if (ScoreEquipeChanged != null)
                    ScoreEquipeChanged.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Replaces the score with nbPts rather than adding to it.
        /// </summary>
        public void SetHandicap(int nbPts)
        {
            SetScore(nbPts);
        }

        /// <summary>
        /// Remet à zéro le compteur des fautes d'équipe
        /// </summary>
        public void ResetNbFteEquipe()
        {
            NbFteEquipe = 0;
            // Raised without a null check, so a PropertiesChanged subscriber must exist before
            // this runs; the same holds in ResetNbTMEquipe and in the shot, action and timeout
            // handlers and their undos.
            PropertiesChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Starts a new allowance: value timeouts remaining and the used counter back to 0; the
        /// TpsMort history is kept.
        /// </summary>
        public void ResetNbTMEquipe(int value)
        {
            NbTMRestant = value;
            NbTempsMort = 0;
            PropertiesChanged(this, EventArgs.Empty);
        }
        #endregion

        #region Maj / Mise à jour

        #region Tirs

        /// <summary>
        /// Score rises only for made shots. Every shot, made or missed, then goes into the team
        /// total, into exactly one of starters or bench, and into a period bucket: overtime shots
        /// go only to TotalProlongation, and others go to whichever half flags their period sets.
        /// Example: a made 3-pointer by a bench player in the second half adds 3 to Score and
        /// updates TotalEquipe, TotalBanc and TotalDeuxiemeMiTemps.
        /// </summary>
        public void OnEvtTir(object sender, TirEventArgs evtT)
        {
            if (evtT.IsReussi)
            {
                Score += evtT.NbPoint;
                if (ScoreEquipeChanged != null)
                    ScoreEquipeChanged.Invoke(this, EventArgs.Empty);
            }

            TotalEquipe.RepercuterEvt(evtT);
            if (evtT.Joueur.Stats.IsCinqDpt)
            {
                TotalCinqMajeur.RepercuterEvt(evtT);
            }
            else
            {
                TotalBanc.RepercuterEvt(evtT);
            }

            if (evtT.Periode.IsProlongation)
            {
                TotalProlongation.RepercuterEvt(evtT);
            }
            else
            {
                if (evtT.Periode.IsPremiereMiTemps)
                {
                    TotalPremiereMiTemps.RepercuterEvt(evtT);
                }
                if (evtT.Periode.IsDeuxiemeMiTemps)
                {
                    TotalDeuxiemeMiTemps.RepercuterEvt(evtT);
                }
            }
            PropertiesChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Mirror of OnEvtTir using RestituerEvt. The argument must be a TirEventArgs, and the
        /// starter or bench bucket is chosen from the player's IsCinqDpt at undo time.
        /// </summary>
        private void DefaireEvtTir(object sender, BaseEventArgs evtT)
        {
            if ((evtT as TirEventArgs).IsReussi)
            {
                Score -= (evtT as TirEventArgs).NbPoint;
                if (ScoreEquipeChanged != null)
                    ScoreEquipeChanged.Invoke(this, EventArgs.Empty);
            }

            TotalEquipe.RestituerEvt(evtT as TirEventArgs);
            if ((evtT as TirEventArgs).Joueur.Stats.IsCinqDpt)
            {
                TotalCinqMajeur.RestituerEvt(evtT as TirEventArgs);
            }
            else
            {
                TotalBanc.RestituerEvt(evtT as TirEventArgs);
            }

            if ((evtT as TirEventArgs).Periode.IsProlongation)
            {
                TotalProlongation.RestituerEvt(evtT as TirEventArgs);
            }
            else
            {
                if ((evtT as TirEventArgs).Periode.IsPremiereMiTemps)
                {
                    TotalPremiereMiTemps.RestituerEvt(evtT as TirEventArgs);
                }
                if ((evtT as TirEventArgs).Periode.IsDeuxiemeMiTemps)
                {
                    TotalDeuxiemeMiTemps.RestituerEvt(evtT as TirEventArgs);
                }
            }

            PropertiesChanged(this, EventArgs.Empty);
        }
        #endregion

        #region Jeu

        /// <summary>
        /// Uses the same routing as shots but leaves the score alone. An action with no player is
        /// counted in the team and period totals but in neither starters nor bench.
        /// </summary>
        public void OnEvtActionJeu(object sender, ActionJeuEventArgs evtAj)
        {
            TotalEquipe.RepercuterEvt(evtAj);
            if (evtAj.Joueur != null)
            {
                if (evtAj.Joueur.Stats.IsCinqDpt)
                {
                    TotalCinqMajeur.RepercuterEvt(evtAj);
                }
                else
                {
                    TotalBanc.RepercuterEvt(evtAj);
                }
            }

            if (evtAj.Periode.IsProlongation)
            {
                TotalProlongation.RepercuterEvt(evtAj);
            }
            else
            {
                if (evtAj.Periode.IsPremiereMiTemps)
                {
                    TotalPremiereMiTemps.RepercuterEvt(evtAj);
                }
                if (evtAj.Periode.IsDeuxiemeMiTemps)
                {
                    TotalDeuxiemeMiTemps.RepercuterEvt(evtAj);
                }
            }
            PropertiesChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Mirror of OnEvtActionJeu, with the same rule for an action without a player.
        /// </summary>
        private void DefaireEvtActionJeu(object sender, BaseEventArgs evtAj)
        {
            TotalEquipe.RestituerEvt(evtAj as ActionJeuEventArgs);
            if ((evtAj as ActionJeuEventArgs).Joueur != null)
            {
                if ((evtAj as ActionJeuEventArgs).Joueur.Stats.IsCinqDpt)
                {
                    TotalCinqMajeur.RestituerEvt(evtAj as ActionJeuEventArgs);
                }
                else
                {
                    TotalBanc.RestituerEvt(evtAj as ActionJeuEventArgs);
                }
            }

            if ((evtAj as ActionJeuEventArgs).Periode.IsProlongation)
            {
                TotalProlongation.RestituerEvt(evtAj as ActionJeuEventArgs);
            }
            else
            {
                if ((evtAj as ActionJeuEventArgs).Periode.IsPremiereMiTemps)
                {
                    TotalPremiereMiTemps.RestituerEvt(evtAj as ActionJeuEventArgs);
                }
                if ((evtAj as ActionJeuEventArgs).Periode.IsDeuxiemeMiTemps)
                {
                    TotalDeuxiemeMiTemps.RestituerEvt(evtAj as ActionJeuEventArgs);
                }
            }
            PropertiesChanged(this, EventArgs.Empty);
        }
        #endregion

        #region Fautes

        /// <summary>
        /// NbFteEquipe rises only for team-counted fouls whose match period number equals the
        /// match's current one. Example: with the current period 3, a foul tagged period 2 is kept
        /// in TotalEquipe but leaves the counter unchanged. Only TotalEquipe is updated here; the
        /// player and period splits are done by OnEvtFauteJoueur.
        /// </summary>
        public void OnEvtFaute(object sender, FauteEventArgs evtFJ)
        {
            if (evtFJ.EstFauteEquipe() && evtFJ.Periode.getRawNumero(TypePhaseRencontre.Match) == this._equipe.Rencontre.Periode.getRawNumero(TypePhaseRencontre.Match))
            {
                NbFteEquipe++;
            }
            TotalEquipe.RepercuterEvt(evtFJ);

            if (PropertiesChanged != null)
                PropertiesChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs the team-level part first, so PropertiesChanged fires twice per player foul. The
        /// period split here is an else-if chain, so at most one period bucket is updated.
        /// </summary>
        public void OnEvtFauteJoueur(object sender, FauteJoueurEventArgs evtFJ)
        {
            OnEvtFaute(sender, evtFJ);
            if (evtFJ.Joueur.Stats.IsCinqDpt)
            {
                TotalCinqMajeur.RepercuterEvt(evtFJ);
            }
            else
            {
                TotalBanc.RepercuterEvt(evtFJ);
            }

            if (evtFJ.Periode.IsProlongation)
            {
                TotalProlongation.RepercuterEvt(evtFJ);
            }
            else if (evtFJ.Periode.IsPremiereMiTemps)
            {
                TotalPremiereMiTemps.RepercuterEvt(evtFJ);
            }
            else if (evtFJ.Periode.IsDeuxiemeMiTemps)
            {
                TotalDeuxiemeMiTemps.RepercuterEvt(evtFJ);
            }

            if (PropertiesChanged != null)
                PropertiesChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Uses the same test against the current period, so undoing a foul after the period has
        /// changed leaves NbFteEquipe as it is.
        /// </summary>
        private void DefaireEvtFaute(object sender, FauteEventArgs evt)
        {
            if (evt.EstFauteEquipe() && evt.Periode.getRawNumero(TypePhaseRencontre.Match) == this._equipe.Rencontre.Periode.getRawNumero(TypePhaseRencontre.Match))
            {
                NbFteEquipe--;
            }

            TotalEquipe.RestituerEvt(evt);

            if (PropertiesChanged != null)
                PropertiesChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// FauteJoueurEventArgs converts to FauteEventArgs, so the team-level undo runs first; then
        /// the starter or bench bucket and the period buckets are rolled back.
        /// </summary>
        private void DefaireEvtFauteJoueur(object sender, BaseEventArgs evtFJ)
        {
            FauteJoueurEventArgs e = evtFJ as FauteJoueurEventArgs;
            DefaireEvtFaute(sender, e);
            if ((evtFJ as FauteJoueurEventArgs).Joueur.Stats.IsCinqDpt)
            {
                TotalCinqMajeur.RestituerEvt(evtFJ as FauteJoueurEventArgs);
            }
            else
            {
                TotalBanc.RestituerEvt(evtFJ as FauteJoueurEventArgs);
            }

            if ((evtFJ as FauteJoueurEventArgs).Periode.IsProlongation)
            {
                TotalProlongation.RestituerEvt(evtFJ as FauteJoueurEventArgs);
            }
            else
            {
                if ((evtFJ as FauteJoueurEventArgs).Periode.IsPremiereMiTemps)
                {
                    TotalPremiereMiTemps.RestituerEvt(evtFJ as FauteJoueurEventArgs);
                }
                if ((evtFJ as FauteJoueurEventArgs).Periode.IsDeuxiemeMiTemps)
                {
                    TotalDeuxiemeMiTemps.RestituerEvt(evtFJ as FauteJoueurEventArgs);
                }
            }


            if (PropertiesChanged != null)
                PropertiesChanged(this, EventArgs.Empty);
        }
        #endregion

        #region Temps mort

        /// <summary>
        /// Every timeout is stored in TpsMort, but the remaining and used counters move only when
        /// it falls in the half the match is currently in, or, for overtime, in the same numbered
        /// overtime period. Example: with NbTMRestant 2, a Count 1 timeout in the current half
        /// leaves 1 remaining and 1 used; a timeout tagged for a past half changes neither.
        /// </summary>
        public void OnEvtTempsMort(TempsMortEventArgs evtTM)
        {
            TpsMort.Add(evtTM);
            if ((evtTM.Periode.IsPremiereMiTemps && this._equipe.Rencontre.Periode.IsPremiereMiTemps)
                || (evtTM.Periode.IsDeuxiemeMiTemps && this._equipe.Rencontre.Periode.IsDeuxiemeMiTemps)
                || (evtTM.Periode.IsProlongation && this._equipe.Rencontre.Periode.IsProlongation && evtTM.Periode.Numero == this._equipe.Rencontre.Periode.Numero))
            {
                NbTMRestant -= evtTM.Count;
                NbTempsMort += evtTM.Count;
            }
            PropertiesChanged(this, EventArgs.Empty);
        }

        private void DefaireEvtTempsMort(object sender, TempsMortEventArgs evtTM)
        {
            // Counters are restored only when Remove finds the event, so undoing an unknown
            // timeout changes nothing but still raises PropertiesChanged.
            if (TpsMort.Remove(evtTM))
            {
                if ((evtTM.Periode.IsPremiereMiTemps && this._equipe.Rencontre.Periode.IsPremiereMiTemps)
                || (evtTM.Periode.IsDeuxiemeMiTemps && this._equipe.Rencontre.Periode.IsDeuxiemeMiTemps)
                || (evtTM.Periode.IsProlongation && this._equipe.Rencontre.Periode.IsProlongation && evtTM.Periode.Numero == this._equipe.Rencontre.Periode.Numero))
                {
                    NbTMRestant += evtTM.Count;
                    NbTempsMort -= evtTM.Count;
                }
            }
            PropertiesChanged(this, EventArgs.Empty);
        }

        #endregion

        #region Possession

        public void OnEvtPossession(PossessionEventArgs evtP)
        {
        }
        #endregion

        /// <summary>
        /// Sends an undone history event to its reversal by runtime type; only the first matching
        /// branch runs, and types without a branch are ignored.
        /// </summary>
        public void OnEvenementHistoAnnule(object sender, BaseEventArgs e)
        {
            #region Restituer TOTAL EQUIPE
            if (e is TirEventArgs)
            {
                DefaireEvtTir(sender, e);
            }
            else if (e is ActionJeuEventArgs)
                DefaireEvtActionJeu(sender, e);
            else if (e is FauteJoueurEventArgs)
                DefaireEvtFauteJoueur(sender, e);
            else if (e is FauteEquipeEventArgs)
                DefaireEvtFaute(sender, e as FauteEquipeEventArgs);
            else if (e is TempsMortEventArgs)
                DefaireEvtTempsMort(sender, e as TempsMortEventArgs);
            #endregion
        }

        #endregion

        #region Sauvegarde Restore

        /// <summary>
        /// Sums each player's playing time, with open stints measured up to timePlayed. Example:
        /// one player with 5:00 banked who entered at 10:00, with timePlayed 12:00, plus an
        /// off-court player with 3:00, gives 10:00.
        /// </summary>
        public TimeSpan getTotalTime(TimeSpan timePlayed)
        {
            TimeSpan t = TimeSpan.Zero;
            foreach (Joueur j in _equipe.Joueurs ){
                t += j.Stats.getTempsJeu(timePlayed);
            }
            return t;
        }
        #endregion
    }
}
