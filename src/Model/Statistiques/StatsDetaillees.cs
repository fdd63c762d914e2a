/*
 * Keeps one set of box-score counters for shots, game actions and fouls. Each RepercuterEvt
 * overload applies an event, and the matching RestituerEvt walks the same path with the opposite
 * sign, so applying and then undoing one event restores the earlier values. Shots update the
 * points and the StatsTir sub-counters, and Ev is recomputed after every shot and game action but
 * not after fouls. The properties change only through these methods.
 */
using System;
namespace Basket2.Model.Statistiques
{
    [Serializable]
    class StatsDetaillees
    {

        /// <summary>
        /// All five StatsTir are created here, so the event methods never meet a null shot counter.
        /// </summary>
        public StatsDetaillees()
        {
            TirTot = new StatsTir();
            TirTroisPts = new StatsTir();
            TirDeuxPtsExt = new StatsTir();
            TirDeuxPtsInt = new StatsTir();
            TirLF = new StatsTir();
        }

        #region Proprietes
        //pts
        public int NbPtsTot { get; private set; }
        //tir
        public StatsTir TirTot { get; private set; }
        public StatsTir TirTroisPts { get; private set; }
        public StatsTir TirDeuxPtsExt { get; private set; }
        public StatsTir TirDeuxPtsInt { get; private set; }
        public StatsTir TirLF { get; private set; }
        //rebonds
        public int NbRbDef { get; private set; }
        public int NbRbOff { get; private set; }
        public int NbRbTot { get; private set; }
        //autres
        public int NbFte { get; private set; }
        public int NbFtePr { get; private set; }
        public int NbInt { get; private set; }
        public int NbBp { get; private set; }
        public int NbPd { get; private set; }
        public int NbCtrSub { get; private set; }
        public int NbCtr { get; private set; }
        public int Ev { get; private set; }
        #endregion

        #region Methodes
        /// <summary>
        /// Points are counted first: an NbPoint outside 1 to 3 throws TypeEvtNonPrevuException
        /// before any counter changes. For a missed 3-point shot, TirTot.TT and TirTroisPts.TT each
        /// rise by one and NbPtsTot is unchanged.
        /// </summary>
        public void RepercuterEvt(Evenements.TirEventArgs t)
        {
            
            //pts
            switch (t.NbPoint)
            {
                case 1:
                    if (t.IsReussi)
                        NbPtsTot++;
                    break;
                case 2:
                    if (t.IsReussi)
                        NbPtsTot += 2;
                    break;
                case 3:
                    if (t.IsReussi)
                        NbPtsTot += 3;
                    break;
                default:
                    throw new global::Basket2.Model.Exceptions.TypeEvtNonPrevuException("StatsDetaillees.RepercuterEvt(EvtTir t)");
            }
            //lf
            if (t.NbPoint == 1)
            {
                // Free throws go only to TirLF, so TirTot counts field goals alone.
                TirLF.RepercuterTir(t.IsReussi);
                CalculEvaluation();
                return;
            }
            //tir a 3pts
            if (t.NbPoint == 3)
            {
                TirTot.RepercuterTir(t.IsReussi);
                TirTroisPts.RepercuterTir(t.IsReussi);
                CalculEvaluation();
                return;
            }
            //tir a 2pts
            TirTot.RepercuterTir(t.IsReussi);
            // A 2-point shot goes to TirTot and to exactly one of TirDeuxPtsInt or TirDeuxPtsExt,
            // chosen by isInterieur.
            if (t.isInterieur())
                TirDeuxPtsInt.RepercuterTir(t.IsReussi);
            else
                TirDeuxPtsExt.RepercuterTir(t.IsReussi);
            CalculEvaluation();
        }
        /// <summary>
        /// Must receive the same NbPoint, IsReussi and isInterieur that were applied. Counters are
        /// not clamped, so undoing an event that was never applied drives them negative.
        /// </summary>
        public void RestituerEvt(global::Basket2.Model.Evenements.TirEventArgs t)
        {
            //pts
            switch (t.NbPoint)
            {
                case 1:
                    if (t.IsReussi)
                        NbPtsTot--;
                    break;
                case 2:
                    if (t.IsReussi)
                        NbPtsTot -= 2;
                    break;
                case 3:
                    if (t.IsReussi)
                        NbPtsTot -= 3;
                    break;
                default:
                    throw new global::Basket2.Model.Exceptions.TypeEvtNonPrevuException("StatsDetaillees.RestituerTir(EvtTir t)");
            }
            //lf
            if (t.NbPoint == 1)
            {
                TirLF.RestituerTir(t.IsReussi);
                CalculEvaluation();
                return;
            }
            //tir a 3pts
            if (t.NbPoint == 3)
            {
                TirTot.RestituerTir(t.IsReussi);
                TirTroisPts.RestituerTir(t.IsReussi);
                CalculEvaluation();
                return;
            }
            //tir a 2pts
            TirTot.RestituerTir(t.IsReussi);
            if (t.isInterieur())
                TirDeuxPtsInt.RestituerTir(t.IsReussi);
            else
                TirDeuxPtsExt.RestituerTir(t.IsReussi);
            CalculEvaluation();
        }
        /// <summary>
        /// Each listed type raises one counter, and both rebound kinds also raise NbRbTot, which
        /// keeps NbRbTot equal to NbRbDef + NbRbOff. Any other type throws.
        /// </summary>
        public void RepercuterEvt(global::Basket2.Model.Evenements.ActionJeuEventArgs aj)
        {
            switch (aj.Type)
            {
                case global::Basket2.Model.Evenements.TypeEvtActionJeu.RebondOffensif:
                    NbRbOff++;
                    NbRbTot++;
                    break;

                case global::Basket2.Model.Evenements.TypeEvtActionJeu.RebondDefensif:
                    NbRbDef++;
                    NbRbTot++;
                    break;

                case global::Basket2.Model.Evenements.TypeEvtActionJeu.PasseDecisive:
                    NbPd++;
                    break;

                case global::Basket2.Model.Evenements.TypeEvtActionJeu.Interception:
                    NbInt++;
                    break;

                case global::Basket2.Model.Evenements.TypeEvtActionJeu.ContreSubi:
                    NbCtrSub++;
                    break;

                case global::Basket2.Model.Evenements.TypeEvtActionJeu.Contre:
                    NbCtr++;
                    break;

                case global::Basket2.Model.Evenements.TypeEvtActionJeu.BallePerdue:
                    NbBp++;
                    break;

                case global::Basket2.Model.Evenements.TypeEvtActionJeu.FauteProvoquee:
                    NbFtePr++;
                    break;
                default:
                    throw new global::Basket2.Model.Exceptions.TypeEvtNonPrevuException("StatsDetaillees.RepercuterEvt(EvtActionJeu aj)");
            }
            CalculEvaluation();
        }
        /// <summary>
        /// Mirror of the action RepercuterEvt, case for case, so the two must be edited together.
        /// </summary>
        public void RestituerEvt(global::Basket2.Model.Evenements.ActionJeuEventArgs aj)
        {
            switch (aj.Type)
            {
                case global::Basket2.Model.Evenements.TypeEvtActionJeu.RebondOffensif:
                    NbRbOff--;
                    NbRbTot--;
                    break;

                case global::Basket2.Model.Evenements.TypeEvtActionJeu.RebondDefensif:
                    NbRbDef--;
                    NbRbTot--;
                    break;

                case global::Basket2.Model.Evenements.TypeEvtActionJeu.PasseDecisive:
                    NbPd--;
                    break;

                case global::Basket2.Model.Evenements.TypeEvtActionJeu.Interception:
                    NbInt--;
                    break;

                case global::Basket2.Model.Evenements.TypeEvtActionJeu.ContreSubi:
                    NbCtrSub--;
                    break;

                case global::Basket2.Model.Evenements.TypeEvtActionJeu.Contre:
                    NbCtr--;
                    break;

                case global::Basket2.Model.Evenements.TypeEvtActionJeu.BallePerdue:
                    NbBp--;
                    break;

                case global::Basket2.Model.Evenements.TypeEvtActionJeu.FauteProvoquee:
                    NbFtePr--;
                    break;
                default:
                    throw new global::Basket2.Model.Exceptions.TypeEvtNonPrevuException("StatsDetaillees.RestituerEvt(EvtActionJeu aj)");
            }
            CalculEvaluation();
        }
        /// <summary>
        /// Ev is not recomputed because NbFte has no part in the evaluation formula.
        /// </summary>
        public void RepercuterEvt(global::Basket2.Model.Evenements.FauteEventArgs f)
        {
            NbFte++;
        }
        public void RestituerEvt(global::Basket2.Model.Evenements.FauteEventArgs f)
        {
            NbFte--;
        }

        /// <summary>
        /// Ev = NbPtsTot + NbRbTot + NbPd + NbInt + NbCtr − missed field goals − missed free throws
        /// − NbBp. For example 10 + 4 + 2 + 1 + 0 − (8−5) − (2−0) − 3 = 9. NbCtrSub and NbFtePr do
        /// not count.
        /// </summary>
        private void CalculEvaluation()
        {
            Ev = NbPtsTot + NbRbTot + NbPd + NbInt + NbCtr - (TirTot.TT - TirTot.TR + (TirLF.TT - TirLF.TR) + NbBp);
        }
        #endregion

        #region classes internes / Structures

        [Serializable]
        internal class StatsTir
        {
            public int TR { get; private set; }
            public int TT { get; private set; }
            public int Taux { get; private set; }
            public void RepercuterTir(Boolean isReussi)
            {
                //+1 tir tent
                TT++;
                //+1 tir reus
                if (isReussi) TR++;
                //calcul taux
                Taux = (TT == 0) ? 0 : (100 * TR) / TT;

            }
            public void RestituerTir(Boolean isReussi)
            {
                //-1 tir tent
                TT--;
                //-1 tir reus
                if (isReussi) TR--;
                //calcul taux
                Taux = (TT == 0) ? 0 : (100 * TR) / TT;
            } 
        }
        #endregion
    }
}
