using System;
using System.IO.Ports;

namespace Basket2.Biblio
{
    /// <summary>
    /// Evenements Message du message #18
    /// </summary>
    [Serializable]
    public class Msg18EventArgs : EventArgs
    {
        private int _numPeriode;

        /// <summary>
        /// Etat du chrono (en marche ou non)
        /// </summary>
        public bool EtatChronoON { get; set; }

        /// <summary>
        /// Etat du match (nouveau match ou non)
        /// </summary>
        public bool EtatNouveauMatch { get; set; }

        /// <summary>
        /// Nombre de minutes du chrono de match
        /// </summary>
        public int Minutes { get; set; }

        /// <summary>
        /// Nombre de secondes du chrono de match
        /// </summary>
        public int Secondes { get; set; }

        /// <summary>
        /// Nombre de dixièmes de secondes du chrono de match
        /// </summary>
        public int DixiemeSecondes { get; set; }
        public int NbTpsMortEquipeA { get; set; }

        public int NbTpsMortEquipeB { get; set; }

        /// <summary>
        /// True si la période en cours est une prolongation.
        /// </summary>
        public Boolean IsProlongation { get; set; }
        /// <summary>
        /// Le numéro de période
        /// </summary>
        public int NumPeriode
        {
            get
            {
                return _numPeriode;
            }
            set
            {
                if (value != _numPeriode)
                {
                    _numPeriode = value;
                    DureePeriode = new TimeSpan(0 ,Minutes, Secondes);
                    Console.WriteLine("$$__Durée Période : "+DureePeriode.ToString());
                }
            }
        }

        /// <summary>
        /// Classe d'évènement du décodage 18
        /// </summary>
        public Msg18EventArgs() {
            _numPeriode = 0;
            DureePeriode = new TimeSpan();
        }

        public TimeSpan DureePeriode { get; private set; }
    }
}
