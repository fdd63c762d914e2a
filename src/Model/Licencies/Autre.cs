/*
 * Team member with the fixed type code "AUTRE" and the label "Autre" for every flag combination.
 */
using System;
using Basket2.Model.Statistiques;

namespace Basket2.Model.Licencies
{
    [Serializable]
    class Autre :MembreEquipe
    {
        public Autre():base("","","AUTRE","","")
        {
        }
        public override string TypeLicencieToString(bool articleDefini, bool dbtPhrase, bool brief)
        {
            return "Autre";
        }
    }
}
