/*
 * Records a time-out for a team, with the game minute and a count that defaults to 1. It can be
 * edited or removed while it is not cancelled and the match is open. ModifierEvt cancels it, moves
 * it to the given team and reports it again to that team's statistics before ModifierEvt(true).
 */
using System;
using Basket2.Model.Exceptions;

namespace Basket2.Model.Evenements
{
    /// <summary>
    /// Event Temps Mort.
    /// </summary>
    [Serializable()] 
    internal class TempsMortEventArgs : BaseEventArgs
    {
        public new static string GetLabel()
        {
            return "Temps mort";
        }

        public override string GetIcon()
        {
            return "temps_mort";
        }

        public int MinuteQT { get; private set; }
        public int Count { get; private set; }

        public override bool IsSupprimable
        {
            get { return Etat != TypeEtatEvt.Annule && !Rencontre.Closured; }
        }

        public override bool IsModifiable
        {
            get { return Etat != TypeEtatEvt.Annule && !Rencontre.Closured; }
        }

        public TempsMortEventArgs(Equipe e, int minuteJeu) : this(e, minuteJeu, 1)
        {
        }

        public TempsMortEventArgs(Equipe e, int minuteJeu, int count) : base(e.Rencontre, e)
        {
            MinuteQT = minuteJeu;
            Count = count;
        }

        protected override string DescriptionEvt(bool brief)
        {
            string msg = "Temps-Mort";
            // Minute 1 gives "(1ère minute)" and minute 5 gives "(5ème minute)"; minute 0 or less
            // adds nothing.
            if (MinuteQT > 1) {
                msg = msg + " (" + MinuteQT.ToString() + "ème minute)";
            } else if (MinuteQT == 1) {
                msg = msg + " (" + MinuteQT.ToString() + "ère minute)";
            }
            return FormatMsgSelonEtatEvt(msg);
        }

        public void ModifierEvt(Equipe e, int minutejeu, int count)
        {
            AnnulerEvt(false);
            Equipe = e;
            MinuteQT = minutejeu;
            Count = count;
            // Runs after the team has been changed, so the time-out is reported to the new team's
            // statistics.
            Equipe.Stats.OnEvtTempsMort(this);
            ModifierEvt(true);
        }
    }

}
