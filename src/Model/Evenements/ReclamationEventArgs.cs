/*
 * Records a formal claim: who filed it, classified by team, role and captaincy into TypeDeposant,
 * plus the period, minute and both scores at the time of filing. It uses the base constructor that
 * requires captain signatures, with an empty reason. The payment fields, the confirmation event
 * and the captains on court are settable properties that the constructor does not set, and the
 * long description reads the captains on court.
 */
using System;
using Basket2.Import.Model;
using Basket2.Model.Licencies;

namespace Basket2.Model.Evenements
{
    /// <summary>
    /// Event RÉCLAMATION eg. d'un entraîneur, d'un capitaine, d'un aide-arbitre ou d'un autre type d'officiel.
    /// </summary>
    [Serializable()]
    internal class ReclamationEventArgs : RRIEventArgs
    {
        public new static string GetLabel()
        {
            return "Réclamation";
        }

        public Periode NumPeriode { get; private set; }
        public int MinutePeriode { get; private set; }
        public TypeDeposant TypeDeposant { get; private set; }
        public Licencie Deposant { get; set; }
        public int ScoreEquipeA { get; private set; }
        public int ScoreEquipeB { get; private set; }
        public Joueur CapitaineEnJeuA { get; set; }
        public Joueur CapitaineEnJeuB { get; set; }
        public MomentReclamation MomentRecla { get; set; }
        public ConfirmReclaEventArgs ConfirmationReclamation { get; set; }
        public string NumCheque { get; set; }
        public string NomBanque { get; set; }
        public string Somme { get; set; }
        

        public ReclamationEventArgs(Rencontre r, Equipe e, Licencie d, MomentReclamation m, int rawNumPeriode, int minuteJeu)
            : base(r, e, "")
        {

            // Team A and team B follow the same rules with their own values. An Autre filer gives
            // Autre. A player gives CapA or CapB only if he is the team's captain, otherwise
            // JoueurA or JoueurB. A coach gives EntA or EntB only as principal coach, otherwise
            // the assistant value. For example, a team B assistant coach yields EntAdjB. A filer
            // of any other kind, or a team whose letter is neither A nor B, leaves TypeDeposant
            // unset here.
            if (e.LettreEquipe == EquipeAB.EquipeA)
            {
                if (d is Autre)
                {
                    TypeDeposant = TypeDeposant.Autre;
                } else if (d is Joueur)
                {
                    // Captaincy is tested by reference equality against the team's current
                    // captain.
                    if (d == e.Capitaine)
                    {
                        TypeDeposant = TypeDeposant.CapA;
                    }
                    else
                    {
                        TypeDeposant = TypeDeposant.JoueurA;
                    }
                } else if (d is Entraineur)
                {
                    if ((d as Entraineur).Fonction == TypeFonctionEntraineur.EntraineurPrincipal)
                    {
                        TypeDeposant = TypeDeposant.EntA;
                    } else
                    {
                        TypeDeposant = TypeDeposant.EntAdjA;
                    }
                }
            } else if (e.LettreEquipe == EquipeAB.EquipeB)
            {
                if (d is Autre)
                {
                    TypeDeposant = TypeDeposant.Autre;
                } else if (d is Joueur)
                {
                    if (d == e.Capitaine)
                    {
                        TypeDeposant = TypeDeposant.CapB;
                    }
                    else
                    {
                        TypeDeposant = TypeDeposant.JoueurB;
                    }
                } else if (d is Entraineur)
                {
                    if ((d as Entraineur).Fonction == TypeFonctionEntraineur.EntraineurPrincipal)
                    {
                        TypeDeposant = TypeDeposant.EntB;
                    } else
                    {
                        TypeDeposant = TypeDeposant.EntAdjB;
                    }
                }
            }

            Deposant = d;
            NumPeriode = new Periode(rawNumPeriode, r);
            MinutePeriode = minuteJeu;
            // The scores are copied at construction, so baskets scored later do not change the
            // scores shown in the description.
            ScoreEquipeA = r.EquipeA.Stats.Score;
            ScoreEquipeB = r.EquipeB.Stats.Score;
            MomentRecla = m;
        }

        protected override string DescriptionEvt(bool brief)
        {
            string msg;
            if(brief)
            {
                msg = "Réclamation déposée";
            } else
            {
                // The long text joins the filer's first name and upper-cased surname, the
                // description of the moment, both scores and both captains on court, giving for
                // example "... / A:45 - B:40 / ...".
                msg = "Réclamation déposée par " + Deposant.Prenom + " " + Deposant.Nom.ToUpper() + " : " + Basket2.Biblio.EnumDescriptor.GetDescription(MomentRecla) +
                " / A:" + ScoreEquipeA + " - B:" + ScoreEquipeB +
                " / Capitaine A en jeu : " + CapitaineEnJeuA.NomP + " - Capitaine B en jeu : " + CapitaineEnJeuB.NomP;
            }
            return FormatMsgSelonEtatEvt(msg);
        }

        public override string TypeEvtORRI(bool articleDefini)
        {
            if (!articleDefini) return "Reclamation";
            else return "La réclamation";
        }
    }
}
