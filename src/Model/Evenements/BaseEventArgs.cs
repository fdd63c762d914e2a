/*
 * Common base for match-history events. At creation it snapshots the match phase, period, game
 * time and clock time, and it holds the identifier, team, player and lifecycle state. Subclasses
 * supply DescriptionEvt, which MessageEvt and BriefMsgEvt call with brief false or true;
 * subclasses pass their text through FormatMsgSelonEtatEvt so the state prefix is added.
 * AnnulerEvt and ModifierEvt change the state and then report to the match history. The text saved
 * by AnnulerEvt is what a modified event later shows as the replaced version.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Basket2.Import.Model;
using Basket2.Biblio;
using Basket2.Model.Exceptions;
using Basket2.Model.Licencies;
using Basket2.Modules.Utils;

namespace Basket2.Model.Evenements
{
    [Serializable]
    abstract class BaseEventArgs : EventArgs
    {
        #region Identification evénement

        /// <summary>
        /// -1 marks an event not yet identified. IdEvt accepts one assignment and throws on any
        /// later one.
        /// </summary>
        private int _idEvt = -1;

        public int IdEvt
        {
            get { return _idEvt; }
            set { if (_idEvt == -1) _idEvt = value; else throw new Exception("L'événement a déjà été identifié."); }
        }

        #endregion

        #region Exportation

        protected abstract String DescriptionEvt(Boolean brief);
        /// <summary>
        /// Full and brief texts captured by AnnulerEvt before the state changes, with continuation
        /// lines indented.
        /// </summary>
        private String _msgEvtRemplace;
        private string _briefMsgRemplace;

        public string MessageEvt
        {
            get { return DescriptionEvt(false); }
        }

        public string BriefMsgEvt
        {
            get { return DescriptionEvt(true); }
        }

        #endregion

        public TypePhaseRencontre Phase { get; set; }
        public Periode Periode { get; private set; }
        public TimeSpan TpsJeu { get; private set; }
        public DateTime Heure { get; private set; }

        public Rencontre Rencontre { get; private set; }

        public virtual string GetIcon()
        {
            return null;
        }

        public Joueur Joueur { get; protected set; }
        public Equipe Equipe { get; protected set; }

        public virtual Boolean IsSupprimable
        {
            get { return false; }
        }

        public virtual Boolean IsModifiable
        {
            get { return false; }
        }

        public TypeEtatEvt Etat { get; protected set; }

        public BaseEventArgs()
        {
            Etat = TypeEtatEvt.Original;
        }

        /// <summary>
        /// Creation snapshot: phase and period follow the match's current state, with a new Periode
        /// built from the current one. TpsJeu is the match's cumulative game time and Heure is the
        /// local clock.
        /// </summary>
        public BaseEventArgs(Rencontre r, Equipe e)
        {
            Rencontre = r;
            Equipe = e;
            Phase = r.PhaseRencontre;
            Etat = TypeEtatEvt.Original;
            Periode = new Periode(r.Periode);
            TpsJeu = r.TempsJeuCumule;
            Heure = DateTime.Now;
        }

        public BaseEventArgs(Rencontre r, Equipe e, Periode p)
        {
            Rencontre = r;
            Equipe = e;
            Phase = r.PhaseRencontre;
            Etat = TypeEtatEvt.Original;
            Periode = new Periode(p);
            TpsJeu = r.TempsJeuCumule;
            Heure = DateTime.Now;
        }

        /// <summary>
        /// Builds "id | phase | time | team | message". The phase field is AvM, ApM or the period
        /// during the match, and the team column is "Equipe X", or "--" when there is no team.
        /// </summary>
        public override String ToString()
        {
            String res = IdEvt.ToString();
            switch (Phase)
            {
                case TypePhaseRencontre.SaisieAdministrative:
                case TypePhaseRencontre.AvantMatch: res += " | AvM"; break;
                case TypePhaseRencontre.Match: res += " | " + Periode.ToString(); break;
                case TypePhaseRencontre.ApresMatch: res += " | ApM"; break;
            }
            if (Equipe == null) res += " | " + TempsToString() + " |    --    | " + MessageEvt;
            else res += " | " + TempsToString() + " | Equipe " + Equipe.GetLettreEquipe() + " | " + MessageEvt;
            return res;
        }

        /// <summary>
        /// Returns the game clock during the match and the wall-clock hour of creation in every
        /// other phase.
        /// </summary>
        public String TempsToString()
        {
            if (Phase == TypePhaseRencontre.Match)
                return TimeUtils.timeSpanToMinSec(TpsJeu);
            return TimeUtils.dateTimeToHour(Heure);
        }

        protected String FormatMsgSelonEtatEvt(String descriptionEvt)
        {
            // Modifie shows the saved pre-cancellation text as replaced, followed by the current
            // text. An unknown state throws.
            switch (Etat)
            {
                case TypeEtatEvt.Annule: return "Evénement annulé :\n     " + descriptionEvt;
                case TypeEtatEvt.Modifie: return "Evénement annulé :\n     " + _msgEvtRemplace + "\nRemplacé par :\n     " + descriptionEvt;
                case TypeEtatEvt.Original: return descriptionEvt;
                default: throw new Exception("Type d'énum non prévu");
            }
        }

        public virtual void AnnulerEvt(Boolean avecNotif)
        {
            // The texts are captured while Etat still holds its previous value, so an Original
            // event's saved text has no cancelled prefix. The history is notified only after Etat
            // is Annule.
            _msgEvtRemplace = MessageEvt.Replace("\n","\n     ");
            _briefMsgRemplace = BriefMsgEvt.Replace("\n", "\n     ");
            Etat = TypeEtatEvt.Annule;
            Rencontre.Historique.AnnulerEvenement(this, avecNotif);
        }

        public virtual void ModifierEvt(Boolean avecNotif)
        {
            // Does not capture the old text itself. Callers that want the replaced text shown call
            // AnnulerEvt first, as ConfigBancEquipeEventArgs.ModifierEvt does.
            this.Etat = TypeEtatEvt.Modifie;
            Rencontre.Historique.ModifierEvenement(this, avecNotif);
        }

        #region Exportation

        public KeyValuePair<ItemsChoiceType, baseEvent> export(dataFDMGenerationContext ctx)
        {
            var excEvt = new baseEvent();
            exportElement(ctx, excEvt);
            return new KeyValuePair<ItemsChoiceType, baseEvent>(ItemsChoiceType.@base, excEvt);
        }

        protected void exportElement(dataFDMGenerationContext ctx, baseEvent evt)
        {
            evt.description = DescriptionEvt(false);
            evt.id = (uint)IdEvt;
            // If the period number cannot be obtained for this phase, the exception is swallowed
            // and periode keeps its default.
            try
            {
                evt.periode = (uint)Periode.getRawNumero(Phase);
            }
            catch (Exception) { }
            evt.status = Etat.ToString();
            // XmlConvert writes an XML Schema duration, for example PT5M30S for 5 min 30 s.
            evt.tempsJeu = XmlConvert.ToString(TpsJeu); //durées
            evt.heure = Heure;
            // equipeSpecified false leaves the team out of the XML. equipe is still filled, and is
            // B whenever the team is not EquipeA.
            evt.equipeSpecified = Equipe != null;
            evt.equipe = (Equipe == Rencontre.EquipeA) ? Import.Model.EquipeAB.A : Import.Model.EquipeAB.B;
        }

        #endregion
    }
}
