/*
 * Tracks one player's statistics: playing time, shots, fouls, the last event applied, a
 * StatsDetaillees total, and whether the player counts as a starter. Public handlers apply events,
 * and OnEvenementHistoAnnule reverses an undone event only when it concerns the given player. The
 * exception is the confirmation of entries, which is reset whatever player is passed. Playing time
 * is banked on each exit, and the open stint is measured on demand by getTempsJeu.
 */
using System;
using System.Collections.Generic;
using Basket2.Model.Evenements;

namespace Basket2.Model.Statistiques
{
    [Serializable]
    class StatsJoueur
    {
        /// <summary>
        /// Time banked from finished stints.
        /// </summary>
        private TimeSpan _tempsTotal = TimeSpan.Zero;
        /// <summary>
        /// Clock value at which the current stint started; it is read only while
        /// _hasTimeLastEntrance is true.
        /// </summary>
        private TimeSpan _timeLastEntrance;
        private bool _hasTimeLastEntrance;
        /// <summary>
        /// Entries applied and not undone; reaching 0 on undo clears the first-entry period.
        /// </summary>
        private int _entryCount;
        /// <summary>
        /// Set by OnEvtConfirmationEntreesJeu and needed, together with a before-match first entry,
        /// for IsCinqDpt.
        /// </summary>
        private bool _isEntreeEnJeuSet;

        private List<FauteJoueurEventArgs> _fautes = new List<FauteJoueurEventArgs>();

        public StatsJoueur()
        {
            this.StatsDetaillees = new StatsDetaillees();
            Tirs = new List<TirEventArgs>();
        }

        public BaseEventArgs DernierEvt { get; private set; }

        /// <summary>
        /// True only when the first entry happened in the before-match period and entries have been
        /// confirmed. An exit before the match clears the first entry, and with it this status.
        /// </summary>
        public bool IsCinqDpt
        {
            get
            {
                var p = PeriodeFirstEntrance;
                return p != null && p.IsAvantMatch && _isEntreeEnJeuSet;
            }
        }

        public StatsDetaillees StatsDetaillees { get; private set; }

        #region Fautes

        /// <summary>
        /// Sorted in place by IdEvt on every read, so items added through this getter land after
        /// the sort and are ordered on the next read.
        /// </summary>
        public List<FauteJoueurEventArgs> Fautes
        {
            get
            {
                _fautes.Sort(delegate(FauteJoueurEventArgs x, FauteJoueurEventArgs y)
                {
                    return x.IdEvt - y.IdEvt;
                });
                return _fautes;
            }
            private set { _fautes = value; }
        }

        #endregion

        #region Tirs

        public List<TirEventArgs> Tirs { get; private set; }

        #endregion

        #region TimePlayed
        public Periode PeriodeFirstEntrance { get; private set; }

        /// <summary>
        /// Example: 4:00 banked, a stint that started at 10:00 and currentTime 13:00 give 7:00;
        /// when the player is off court, the banked time alone is returned.
        /// </summary>
        public TimeSpan getTempsJeu(TimeSpan currentTime)
        {
            if (!_hasTimeLastEntrance)
                return _tempsTotal;
            else
                return _tempsTotal + (currentTime - _timeLastEntrance);
        }

        /// <summary>
        /// Only the first entry sets PeriodeFirstEntrance. An entry while a stint is already open
        /// restarts the stint without banking the earlier part.
        /// </summary>
        public void OnEvtEntreeEnJeu(EntreeSortieTerrainEventArgs evt)
        {
            if (PeriodeFirstEntrance == null)
                PeriodeFirstEntrance = evt.Periode;

            _timeLastEntrance = evt.TpsJeu;
            _hasTimeLastEntrance = true;

            _entryCount++;
        }

        /// <summary>
        /// Only undoing the last remaining entry makes the player count as never having entered.
        /// Undoing a later entry keeps the first-entry period; the running clock stops if that entry started it.
        /// </summary>
        private void DefaireEvtEntreeEnJeu(object sender, BaseEventArgs evtAj)
        {
            _entryCount--;
            // The times match only when the undone entry is the one that opened the current stint.
            if (_hasTimeLastEntrance && evtAj.TpsJeu == _timeLastEntrance)
                _hasTimeLastEntrance = false;
            if (_entryCount == 0)
            {
                PeriodeFirstEntrance = null;
                _hasTimeLastEntrance = false;
            }
        }

        private void OnEvtSortieDeJeu(BaseEventArgs evt)
        {
            // Leaving before the match, or during the administrative entry, clears the first-entry period so
            // the player cannot count as a starter, and no time is banked. The running clock stops
            // in every case.
            if (evt.Phase == TypePhaseRencontre.AvantMatch || evt.Phase == TypePhaseRencontre.SaisieAdministrative)
                PeriodeFirstEntrance = null;
            else if (_hasTimeLastEntrance)
                _tempsTotal += evt.TpsJeu - _timeLastEntrance;
            _hasTimeLastEntrance = false;
        }

        /// <summary>
        /// Both exit event types share the private handler through the BaseEventArgs overload.
        /// </summary>
        public void OnEvtSortieDeJeu(EntreeSortieTerrainEventArgs evt)
        {
            OnEvtSortieDeJeu(evt as BaseEventArgs);
        }

        public void OnEvtSortieDeJeu(SortieDeJeuEventArgs evt)
        {
            OnEvtSortieDeJeu(evt as BaseEventArgs);
        }
        #endregion

        #region Actions de jeu
        /// <summary>
        /// DernierEvt is set by actions, shots and fouls; the undo methods do not reset it.
        /// </summary>
        public void OnEvtActionJeu(ActionJeuEventArgs evtAj)
        {
            DernierEvt = evtAj;
            StatsDetaillees.RepercuterEvt(evtAj);
        }

        private void DefaireEvtActionJeu(object sender, BaseEventArgs evtAj)
        {
            StatsDetaillees.RestituerEvt(evtAj as ActionJeuEventArgs);
        }
        #endregion

        #region Tirs
        public void OnEvtTir(TirEventArgs evtT)
        {
            DernierEvt = evtT;
            Tirs.Add(evtT);

            StatsDetaillees.RepercuterEvt(evtT);
        }

        /// <summary>
        /// Removes the shot from Tirs and rolls back the detailed stats.
        /// </summary>
        private void DefaireEvtTir(object sender, BaseEventArgs evtT)
        {
            Tirs.Remove(evtT as TirEventArgs);
            StatsDetaillees.RestituerEvt(evtT as TirEventArgs);
        }
        private static int CompareEvt(BaseEventArgs x, BaseEventArgs y)
        {
            return x.IdEvt.CompareTo(y.IdEvt);
        }
        #endregion

        #region Fautes

        public void OnEvtFauteJoueur(FauteJoueurEventArgs evtF)
        {
            DernierEvt = evtF;
            Fautes.Add(evtF);

            StatsDetaillees.RepercuterEvt(evtF);
        }

        /// <summary>
        /// Stats are rolled back only when the foul was in the list, so undoing the same foul twice
        /// changes them once.
        /// </summary>
        private void DefaireEvtFauteJoueur(object sender, BaseEventArgs evtF)
        {
            if (Fautes.Remove(evtF as FauteJoueurEventArgs))
                StatsDetaillees.RestituerEvt(evtF as FauteJoueurEventArgs);
        }
        #endregion

        #region Cinq Dpt
        public void OnEvtConfirmationEntreesJeu(ConfirmationEntreesJeuEventArgs evtCEJ)
        {
            this._isEntreeEnJeuSet = true;
        }

        private void DefaireEvtConfirmationEntreesJeu(object sender, BaseEventArgs evtCEJ)
        {
            this._isEntreeEnJeuSet = false;
        }
        #endregion

        #region Histogramme
        /// <summary>
        /// Shots, actions, fouls and entries are undone only when their Joueur is j. Undoing an
        /// exit changes nothing here, and an undone confirmation clears the starter flag whatever j
        /// is.
        /// </summary>
        public void OnEvenementHistoAnnule(object sender, BaseEventArgs e, Basket2.Model.Licencies.Joueur j)
        {
            if (e is TirEventArgs)
            {
                if ((e as TirEventArgs).Joueur == j)
                    DefaireEvtTir(sender, e);
            }
            else if (e is ActionJeuEventArgs)
            {
                if ((e as ActionJeuEventArgs).Joueur == j)
                    DefaireEvtActionJeu(sender, e);
            }
            else if (e is FauteJoueurEventArgs)
            {
                if ((e as FauteJoueurEventArgs).Joueur == j)
                    DefaireEvtFauteJoueur(sender, e);
            }
            else if (e is EntreeSortieTerrainEventArgs)
            {
                if ((e as EntreeSortieTerrainEventArgs).Joueur == j && (e as EntreeSortieTerrainEventArgs).Type == TypeEvtEntreeSortieTerrain.Entree)
                    DefaireEvtEntreeEnJeu(sender, e as EntreeSortieTerrainEventArgs);
            }
            else if (e is ConfirmationEntreesJeuEventArgs)
            {
                this.DefaireEvtConfirmationEntreesJeu(sender, e);
            }
        }
        #endregion
    }
}
