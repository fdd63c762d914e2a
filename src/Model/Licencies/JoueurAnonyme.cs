/*
 * Stands for an unidentified player. It gives Joueur's constructor empty licence fields, the name
 * "EQUIPE", nationality "FR", jersey 0 and the current time as birth date, so IsPlus20ans is false
 * for any reference date less than twenty years later. Its label replaces the team letter and
 * jersey with fixed French wording.
 */
using Basket2.Model.Evenements;
using Basket2.Properties;
using System;

namespace Basket2.Model.Licencies
{
    [Serializable]
    internal class JoueurAnonyme : Joueur
    {
        /// <summary>
        /// Construction d'un joueur anonyme (équipe)
        /// </summary>
        public JoueurAnonyme() : base("", "", "EQUIPE", "", "", TypeSurclassement.None, System.DateTime.Now, 
            "FR", 0, false)
        {
        }

        /// <summary>
        /// Désigne l'objet pour les messages d'erreur
        /// </summary>
        /// <param name="articleDefini"></param>
        /// <param name="dbtPhrase"></param>
        /// <param name="brief"></param>
        /// <returns></returns>
        public override string TypeLicencieToString(bool articleDefini, bool dbtPhrase, bool brief)
        {
            // dbtPhrase picks the capitalised form for the start of a sentence; brief is not
            // consulted.
            if (dbtPhrase)
            {
                if (articleDefini)
                    return "Le joueurs non identifié";
                else
                    return "Joueur non identifié";
            }
            else
            {
                if (articleDefini)
                    return "le joueurs non identifié";
                else
                    return "joueur non identifié";
            }
        }

    }
}
