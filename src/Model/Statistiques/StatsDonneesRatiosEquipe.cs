/*
 * Builds, once and only in the constructor, a match summary for one team against its opponent.
 * GenerationStats replays the match's event history in order, skipping cancelled events. Local
 * variables carry the score timeline, the lead, scoring runs, ties, time spent leading,
 * possessions, and points after turnovers and second chances from one event to the next.
 * CalculRatios then derives integer percentage ratios from both teams' Stats.TotalEquipe. The
 * result is a snapshot: later changes to the history are not reflected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Basket2.Model.Evenements;

namespace Basket2.Model.Statistiques
{
    [Serializable]
    class StatsDonneesRatiosEquipe
    {
        public StatsDonneesRatiosEquipe(Equipe e, Equipe eAdv)
        {
            Equipe = e;
            EquipeAdverse = eAdv;
            GenerationStats();
            CalculRatios();
        }

        #region Proprietes
        public Equipe Equipe { get; private set; }
        public Equipe EquipeAdverse { get; private set; }
        /// <summary>
        /// Pairs of (cumulative score, game time): (Handicap, 0) first, then one entry per made
        /// basket by this team, and finally Stats.Score at the match's TempsJeuCumule.
        /// </summary>
        public List<KeyValuePair<int, TimeSpan>> Scores { get; private set; }
        /// <summary>
        /// Points scored per period. After four entries exist, later period changes neither add an
        /// entry nor reset the count, so points from further periods pile into the entry that
        /// FinMatch adds.
        /// </summary>
        public List<int> ScoresParPeriode { get; private set; }
        public int AvantageMax { get; private set; }
        /// <summary>
        /// Game time at which AvantageMax was last raised; it stays zero when the maximum is only
        /// the starting handicap lead.
        /// </summary>
        public TimeSpan AvantageMaxTpsMinute { get; private set; }
        public int SerieMax { get; private set; }
        public int NbEgalite { get; private set; }
        public TimeSpan DureeLeadership { get; private set; }
        public int NbPossession { get; private set; }
        /// <summary>
        /// Running mean of closed possession lengths, updated each time a possession ends.
        /// </summary>
        public TimeSpan DureeMoyPossession { get; private set; }
        public int NbPtsApresBP { get; private set; }
        public int NbPts2Chance { get; private set; }

        public int RatioRebonds { get; private set; }
        public int RatioRbDef { get; private set; }
        public int RatioRbOff { get; private set; }
        public int RatioPDBP { get; private set; }
        public int RatioIBP { get; private set; }
        public int RatioFteFtePr { get; private set; }
        public int PtsBanc { get; private set; } 
        #endregion

        /// <summary>
        /// Calcul des ratios
        /// </summary>
        private void CalculRatios()
        {
            // Share of the combined rebounds, e.g. 30 vs 20 gives 3000/50 = 60. When both teams
            // have none, the DivideByZeroException is caught and the ratio is 0.
            try { RatioRebonds = 100 * Equipe.Stats.TotalEquipe.NbRbTot / (EquipeAdverse.Stats.TotalEquipe.NbRbTot + Equipe.Stats.TotalEquipe.NbRbTot); }
            catch (DivideByZeroException) { RatioRebonds = 0; }
            try { RatioRbDef = 100 * Equipe.Stats.TotalEquipe.NbRbDef / (EquipeAdverse.Stats.TotalEquipe.NbRbDef + Equipe.Stats.TotalEquipe.NbRbDef); }
            catch (DivideByZeroException) { RatioRbDef = 0; }
            try { RatioRbOff = 100 * Equipe.Stats.TotalEquipe.NbRbOff / (EquipeAdverse.Stats.TotalEquipe.NbRbOff + Equipe.Stats.TotalEquipe.NbRbOff); }
            catch (DivideByZeroException) { RatioRbOff = 0; }
            // Divided by this team's own NbBp, so the value can exceed 100: 12 and 8 give 150.
            // With NbBp 0 the ratio is 0.
            try { RatioPDBP = 100 * Equipe.Stats.TotalEquipe.NbPd / Equipe.Stats.TotalEquipe.NbBp; }
            catch (DivideByZeroException) { RatioPDBP = 0; }
            try { RatioIBP = 100 * Equipe.Stats.TotalEquipe.NbInt / Equipe.Stats.TotalEquipe.NbBp; }
            catch (DivideByZeroException) { RatioIBP = 0; }
            try { RatioFteFtePr = 100 * Equipe.Stats.TotalEquipe.NbFte / Equipe.Stats.TotalEquipe.NbFtePr; }
            catch (DivideByZeroException) { RatioFteFtePr = 0; }
            PtsBanc = Equipe.Stats.TotalBanc.NbPtsTot;
        }

        /// <summary>
        /// Génération des stats
        /// </summary>
        private void GenerationStats()
        {
            bool EgaliteEnCours = true;
            List<KeyValuePair<int, TimeSpan>> lScores = new List<KeyValuePair<int, TimeSpan>>();
            List<int> lScoresParPeriode = new List<int>();
            // Starting at Handicap makes every Scores entry include the handicap points.
            int scoreLocal = Equipe.Handicap;
            int scorePeriode = 0;
            int avDerniere = 0;
            int avMax = 0;
            int serie = 0;
            int sMax = 0;
            int nbEgal = 0;
            TimeSpan avMaxTps = new TimeSpan();
            // MinValue means no lead interval is open; otherwise it holds the game time at which
            // the current lead began.
            TimeSpan dtCumule = TimeSpan.MinValue;
            TimeSpan tpsCumule = new TimeSpan();
            TimeSpan dtLeadership = new TimeSpan();
            // debutPoss is the start of the open possession; poss tells whether one is open.
            TimeSpan debutPoss = TimeSpan.MinValue;
            TimeSpan tpsPoss = new TimeSpan();
            int nbPoss = 0;
            int ptsAprBP = 0;
            int pts2ch = 0;
            // Armed by this team's interception or an opponent turnover; any made basket, own
            // turnover, opponent defensive rebound or opponent interception disarms it.
            bool ptsAprBP_act = false;
            // Second-chance state: 1 after this team's miss, 2 after that miss is followed by its
            // own offensive rebound. Only while it is 2 does the next own basket add to pts2ch.
            int serie2ch = 0;
            bool poss = false;

            // Lead including handicaps: 5 against 2 gives avDerniere 3 and avMax 3. A negative
            // start gives avMax 0.
            avDerniere = Equipe.Handicap - EquipeAdverse.Handicap;
            avMax = (avDerniere > 0) ? avDerniere : 0;

            lScores.Add(new KeyValuePair<int, TimeSpan>(Equipe.Handicap, new TimeSpan(0)));

            foreach (BaseEventArgs evt in Equipe.Rencontre.Historique.Evenements.Where(e => e.Etat != TypeEtatEvt.Annule))
            {
                // Only Match-phase events move the clock; events in other phases reuse the last
                // match time.
                if (evt.Phase == TypePhaseRencontre.Match)
                    tpsCumule = evt.TpsJeu;
                if (evt is TirEventArgs)
                {
                    TirEventArgs t = evt as TirEventArgs;
                    if (t.IsReussi)
                    {
                        if (t.Equipe == Equipe)
                        {
                            scoreLocal += t.NbPoint;
                            scorePeriode += t.NbPoint;
                            lScores.Add(new KeyValuePair<int, TimeSpan>(scoreLocal, tpsCumule));
                            if (EgaliteEnCours)
                                EgaliteEnCours = false;
                            avDerniere += t.NbPoint;
                            // serie counts this team's points since the opponent last scored;
                            // misses do not reset it.
                            serie += t.NbPoint;
                            if (avDerniere > avMax)
                            {
                                avMax = avDerniere;
                                avMaxTps = tpsCumule;
                            }
                            if (serie > sMax)
                                sMax = serie;
                            if (ptsAprBP_act)
                                ptsAprBP += t.NbPoint;
                            if (serie2ch == 2)
                                pts2ch += t.NbPoint;
                        }
                        else
                        {
                            // An opponent basket lowers the lead, ends this team's run and opens a
                            // possession for this team if none is open.
                            avDerniere -= t.NbPoint;
                            serie = 0;
                            if (!poss)
                            {
                                poss = true;
                                nbPoss++;
                                debutPoss = tpsCumule;
                            }
                        }
                        // Any made basket, by either team, clears the second-chance and
                        // after-turnover states.
                        serie2ch = 0;
                        ptsAprBP_act = false;
                        // A made basket by this team ends the current possession.
                        if (poss && t.Equipe == Equipe)
                        {
                            poss = false;
                            // New mean = (old mean × (n−1) + this length) / n, where n already
                            // includes the closing possession. Mean 20 s over two possessions plus
                            // a 35 s one gives (40 + 35) / 3 = 25 s. poss can be true only after
                            // nbPoss was incremented, so n is at least 1.
                            tpsPoss = new TimeSpan((tpsPoss.Ticks * (nbPoss - 1) + (tpsCumule.Subtract(debutPoss).Ticks)) / nbPoss);
                        }
                        // Each made basket that leaves the scores level counts as a tie and closes
                        // any open lead interval. A positive lead opens an interval if none is
                        // open, and a negative one closes it.
                        if (avDerniere == 0)
                        {
                            nbEgal++;
                            if (dtCumule != TimeSpan.MinValue)
                            {
                                dtLeadership += (tpsCumule - dtCumule);
                                dtCumule = TimeSpan.MinValue;
                            }
                        }
                        else if (avDerniere > 0)
                        {
                            if (dtCumule == TimeSpan.MinValue)
                                dtCumule = tpsCumule;
                        }
                        else
                        {
                            if (dtCumule != TimeSpan.MinValue)
                            {
                                dtLeadership += (tpsCumule - dtCumule);
                                dtCumule = TimeSpan.MinValue;
                            }
                        }
                    }
                    else
                    {
                        if (EgaliteEnCours)
                            EgaliteEnCours = false;
                        // Only this team's own miss arms the second-chance state; an opponent miss
                        // leaves it unchanged.
                        if (t.Equipe == Equipe)
                            serie2ch = 1;
                    }
                }
                if (evt is ActionJeuEventArgs)
                {
                    ActionJeuEventArgs aj = evt as ActionJeuEventArgs;
                    if (aj.Equipe == Equipe)
                    {
                        switch (aj.Type)
                        {
                            case TypeEvtActionJeu.RebondOffensif:
                                // Moves 1 to 2. In any other state an offensive rebound resets it
                                // to 0.
                                serie2ch = serie2ch == 1 ? 2 : 0;
                                break;
                            case TypeEvtActionJeu.RebondDefensif:
                                if (!poss)
                                {
                                    poss = true;
                                    nbPoss++;
                                    debutPoss = tpsCumule;
                                }
                                break;
                            case TypeEvtActionJeu.BallePerdue:
                                ptsAprBP_act = false;
                                serie2ch = 0;
                                if (poss)
                                {
                                    poss = false;
                                    tpsPoss = new TimeSpan((tpsPoss.Ticks * (nbPoss - 1) + (tpsCumule.Subtract(debutPoss).Ticks)) / nbPoss);
                                }
                                break;
                            case TypeEvtActionJeu.Interception:
                                ptsAprBP_act = true;
                                if (!poss)
                                {
                                    poss = true;
                                    nbPoss++;
                                    debutPoss = tpsCumule;
                                }
                                break;
                        }
                    }
                    else
                    {
                        switch (aj.Type)
                        {
                            // Each opponent event here is the mirror of this team's event: an
                            // opponent defensive rebound or interception ends this team's
                            // possession, and an opponent turnover opens one.
                            case TypeEvtActionJeu.RebondDefensif:
                                ptsAprBP_act = false;
                                serie2ch = 0;
                                if (poss)
                                {
                                    poss = false;
                                    tpsPoss = new TimeSpan((tpsPoss.Ticks * (nbPoss - 1) + (tpsCumule.Subtract(debutPoss).Ticks)) / nbPoss);
                                }
                                break;
                            case TypeEvtActionJeu.BallePerdue:
                                ptsAprBP_act = true;
                                if (!poss)
                                {
                                    poss = true;
                                    nbPoss++;
                                    debutPoss = tpsCumule;
                                }
                                break;
                            case TypeEvtActionJeu.Interception:
                                ptsAprBP_act = false;
                                serie2ch = 0;
                                if (poss)
                                {
                                    poss = false;
                                    tpsPoss = new TimeSpan((tpsPoss.Ticks * (nbPoss - 1) + (tpsCumule.Subtract(debutPoss).Ticks)) / nbPoss);
                                }
                                break;
                        }
                    }
                }

                if (evt is DeroulementRencontreEventArgs)
                    switch ((evt as DeroulementRencontreEventArgs).Type)
                    {
                        case TypeEvtDeroulementRencontre.DebutMatch:
                            break;
                        case TypeEvtDeroulementRencontre.ChgtPeriode:
                            // Only the first four period changes record a period total; see
                            // ScoresParPeriode.
                            if (lScoresParPeriode.Count < 4)
                            {
                                lScoresParPeriode.Add(scorePeriode);
                                scorePeriode = 0;
                            }
                            break;
                        case TypeEvtDeroulementRencontre.FinMatch:
                            lScoresParPeriode.Add(scorePeriode);
                            scorePeriode = 0;
                            break;
                        default:
                            break;
                    }
                if (evt is E2EventArgs)
                {
                    E2EventArgs e2 = evt as E2EventArgs;
                    // An E2EventArgs from this team opens a possession if none is open, and one
                    // from the other team closes an open one.
                    if ((evt as E2EventArgs).Equipe == Equipe && !poss)
                    {
                        poss = true;
                        nbPoss++;
                        debutPoss = tpsCumule;
                    }
                    if (e2.Equipe != Equipe && poss)
                    {
                        poss = false;
                        tpsPoss = new TimeSpan((tpsPoss.Ticks * (nbPoss - 1) + (tpsCumule.Subtract(debutPoss).Ticks)) / nbPoss);
                    }
                }
            }
            // After the loop, the match's total played time closes any open lead interval and any
            // open possession, and it stamps the last Scores entry.
            tpsCumule = Equipe.Rencontre.TempsJeuCumule;
            if (dtCumule != TimeSpan.MinValue)
            {
                dtLeadership += (tpsCumule - dtCumule);
                dtCumule = TimeSpan.MinValue;
            }
            lScores.Add(new KeyValuePair<int, TimeSpan>(Equipe.Stats.Score, tpsCumule));
            if (poss)
            {
                poss = false;
                tpsPoss = new TimeSpan((tpsPoss.Ticks * (nbPoss - 1) + (tpsCumule.Subtract(debutPoss).Ticks)) / nbPoss);
            }
            AvantageMax = avMax;
            AvantageMaxTpsMinute = avMaxTps;
            SerieMax = sMax;
            DureeLeadership = dtLeadership;
            NbEgalite = nbEgal;
            NbPossession = nbPoss;
            DureeMoyPossession = tpsPoss;
            NbPts2Chance = pts2ch;
            NbPtsApresBP = ptsAprBP;
            Scores = lScores;
            ScoresParPeriode = lScoresParPeriode;
        } 

    }
}
