/*
 * Represents a period of a meeting as one raw number. That number is 0 before the match, then runs
 * through the first-half periods, the second-half periods and any overtime periods after them.
 * UInt16.MaxValue stands for after the match. Each instance stores the half sizes from the
 * meeting's rules, so its properties can tell which half or overtime a number falls in. Ordering,
 * equality and hashing use only the raw number, while getColor picks red or black for PDF output
 * and sameFauteEquipeBlock groups periods for team-foul counts.
 */
using iTextSharp.text;
using System;
using System.Xml.Serialization;

namespace Basket2.Model
{
    [Serializable]
    class Periode : ModelBase, IComparable, IComparable<Periode>, IEquatable<Periode>
    {
        /// <summary>
        /// Period counts per half, copied from the rules. The examples below use 2 and 2, a match
        /// in four quarters.
        /// </summary>
        private int _periodesPremiereMT;
        private int _periodesSecondeMT;
        
        /// <summary>
        /// Raw index across the whole match, never reset when overtime starts.
        /// </summary>
        private int _numero;
        /// <summary>
        /// Raw number that getRawNumero gives for ApresMatch. It is above every regular period, so
        /// it sorts after all of them.
        /// </summary>
        public static int NUMERO_MAX = UInt16.MaxValue;

        /// <summary>
        /// Starts at 0, the before-match number.
        /// </summary>
        public Periode(Rencontre r)
        {
            _periodesPremiereMT = (int)r.Reglement.regles.phases.premiereMT.nbPeriodes;
            _periodesSecondeMT = (int)r.Reglement.regles.phases.secondeMT.nbPeriodes;
            _numero = 0;
        }

        /// <summary>
        /// Crée la période ayant pour index numero en respectant le nombre de périodes avant prolongation
        /// </summary>
        /// <param name="numero">Index de la période dans son groupe (1ere MT ou Prolo)</param>
        public Periode(bool prolongation, int numero, Rencontre r)
        {
            _periodesPremiereMT = (int)r.Reglement.regles.phases.premiereMT.nbPeriodes;
            _periodesSecondeMT = (int)r.Reglement.regles.phases.secondeMT.nbPeriodes;
            // With four regular periods, prolongation with numero 1 gives raw 5. A regular numero
            // is stored as it is.
            _numero = prolongation ? numero + _periodesPremiereMT + _periodesSecondeMT : numero;

            // Only reached when numero is 0 or negative, since the overtime offset is added first.
            if(prolongation && _numero <= _periodesPremiereMT + _periodesSecondeMT)
                throw new ArgumentOutOfRangeException("Periode.constructeur");
        }

        /// <summary>
        /// Takes the raw number without any check, for example a value returned by getRawNumero.
        /// </summary>
        public Periode(int rawNumero, Rencontre r)
        {            
            _periodesPremiereMT = (int)r.Reglement.regles.phases.premiereMT.nbPeriodes;
            _periodesSecondeMT = (int)r.Reglement.regles.phases.secondeMT.nbPeriodes;
            _numero = rawNumero;
        }

        public Periode(Periode p)
        {            
            _periodesPremiereMT = p._periodesPremiereMT;
            _periodesSecondeMT = p._periodesSecondeMT;
            _numero=p._numero;
        }

        [XmlIgnore]
        public int Numero {
            get
            {
                // Regular periods keep the raw number, while overtime restarts at 1. With the
                // example, raw 5 and 6 give 1 and 2.
                if (_numero <= _periodesPremiereMT + _periodesSecondeMT)
                {
                    return _numero;
                }
                else
                    return _numero - (_periodesPremiereMT + _periodesSecondeMT);
            }
        }
        
        [XmlIgnore]
        public bool IsProlongation {
            get
            {
                return (_numero > _periodesPremiereMT + _periodesSecondeMT);
            }
        }

        [XmlIgnore]
        public bool IsPremiereMiTemps {
            get
            {
                // Raw 0 also counts, so before the match reads as first half.
                return (_numero <= _periodesPremiereMT);
            }
        }

        [XmlIgnore]
        public bool IsAvantMatch {
            get
            {
                return (_numero == 0);
            }
        }

        [XmlIgnore]
        public int NbPeriodePremiereMiTps {
            get
            {
                return _periodesPremiereMT;
            }
        }

        [XmlIgnore]
        public int NbPeriodeDeuxiemeMiTps {
            get
            {
                return _periodesSecondeMT;
            }
        }

        [XmlIgnore]
        public bool IsDeuxiemeMiTemps {
            get
            {
                return (_numero > _periodesPremiereMT && _numero <= _periodesPremiereMT + _periodesSecondeMT);
            }
        }

        [XmlIgnore]
        public bool IsFirstPeriodeMiTemps {
            get
            {
                // Every overtime period counts as the first of its half. Otherwise raw 1 and the
                // first second-half number match, which are 1 and 3 with the example.
                return this.IsProlongation || _numero == 1 || _numero == _periodesPremiereMT + 1;
            }
        }

        [XmlIgnore]
        public int NbPeriodes {
            get
            {
                return _periodesPremiereMT + _periodesSecondeMT;
            }
        }

        [XmlIgnore]
        public int NbPeriodesJouees {
            get
            {
                // Capped at the regular total: with the example, raw 6 gives 4.
                return Math.Min(_numero, this.NbPeriodePremiereMiTps + this.NbPeriodeDeuxiemeMiTps);
            }
        }

        [XmlIgnore]
        public int NbProlongationsJouees {
            get
            {
                // Never negative; with the example, raw 6 gives 2 overtime periods.
                return Math.Max(_numero - this.NbPeriodes, 0);
            }
        }

        [XmlIgnore]
        public bool NextIsFirstProlongation
        {
            get
            {
                // Compares the displayed Numero, so with the example it is true at raw 4.
                return Numero == NbPeriodes;
            }
        }

        /// <summary>
        /// Setup and before-match phases map to 0, and the after-match phase maps to NUMERO_MAX.
        /// Any other phase returns the current raw number.
        /// </summary>
        public int getRawNumero (TypePhaseRencontre p)
        {
            switch(p)
            {
                case TypePhaseRencontre.SaisieAdministrative :
                case TypePhaseRencontre.AvantMatch :
                    return 0;
                case TypePhaseRencontre.ApresMatch :
                    return NUMERO_MAX;
                default:
                    return _numero;
            }

            

        }

        /// <summary>
        /// Moves to the next raw number with no upper bound, so going past the last regular period
        /// enters overtime.
        /// </summary>
        public void PeriodeSuivante()
        {
            _numero++;
        }

        /// <summary>
        /// With the example, raw 3 shows 3/4 and raw 5 shows P1.
        /// </summary>
        public override string ToString()
        {
            if(IsProlongation)
                return "P" + Numero;
            else
                return Numero + "/" + NbPeriodes;
        }

        /// <summary>
        /// Overtime is always black. Regular periods alternate, red for an odd Numero and black for
        /// an even one.
        /// </summary>
        public iTextSharp.text.BaseColor getColor()
        {
            if (this.IsProlongation)
                return iTextSharp.text.BaseColor.Black;
            if (Numero % 2 != 0)
                return iTextSharp.text.BaseColor.Red;
            return iTextSharp.text.BaseColor.Black;
        }

        /// <summary>
        /// Applies the same rule to a 1-based index: with nbPeriodes 4, i = 3 is red and i = 5 is
        /// black.
        /// </summary>
        public static iTextSharp.text.BaseColor getColor(int i, int nbPeriodes)
        {            
            if (i > nbPeriodes)
                return iTextSharp.text.BaseColor.Black;
            if (i % 2 != 0)
                return iTextSharp.text.BaseColor.Red;
            return iTextSharp.text.BaseColor.Black;
        }

        /// <summary>
        /// The operators call CompareTo on p1, so a null p1 throws NullReferenceException.
        /// </summary>
        public static bool operator <(Periode p1, Periode p2)
        {
            return p1.CompareTo(p2) < 0;
        }
        public static bool operator >(Periode p1, Periode p2)
        {
            return p1.CompareTo(p2) > 0;
        }
        public static bool operator <=(Periode p1, Periode p2)
        {
            return !(p1 > p2);
        }
        public static bool operator >=(Periode p1, Periode p2)
        {
            return !(p1 < p2);
        }

        /// <summary>
        /// Returns the raw difference, and the half sizes are ignored. For example, raw 2 against
        /// raw 5 gives -3.
        /// </summary>
        public int CompareTo(Periode other)
        {
            return this._numero-other._numero;
        }       

        public int CompareTo(Object other)
        {
            if (other is Periode)
                return CompareTo((Periode)other);
            throw new System.ArgumentException("other n'est pas Periode");
        }

        public bool Equals(Periode other)
        {
            return other != null && CompareTo(other) == 0;
        }

        /// <summary>
        /// A non-null object of another type throws ArgumentException instead of returning false.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (obj == null)
                return false;
            if (obj is Periode)
                return Equals((Periode)obj);
            throw new System.ArgumentException("obj n'est pas Periode");
        }

        /// <summary>
        /// The hash matches Equals, which also looks only at the raw number.
        /// </summary>
        public override int GetHashCode()
        {
            return this._numero;
        }

        /// <summary>
        /// Decides whether two periods add up team fouls together. The same raw number always does,
        /// and raw 0 and 1 share a block. Two periods both at or beyond the regular total also
        /// share one: with the example, raw 4 and 5 share a block, while 2 and 3 do not.
        /// </summary>
        internal bool sameFauteEquipeBlock(Periode periode)
        {
            //Exception en MT : même MT est AvantMatch
            //Dans tout les cas
            if (this._numero == periode._numero)
                return true;

            //AvantMatch & PremiereMT
            if ((_numero == 0 || _numero == 1))
                if (periode._numero == 0 || periode._numero == 1)
                    return true;

            //Prolongations
            if (_numero >= NbPeriodes && periode._numero>=periode.NbPeriodes)
                return true;

            // Any other pair, such as raw 1 and 2, falls in separate blocks.
            return false;
        }
    }
}
