/*
 * Enumerations for view-model choices: how a match is loaded, rule modality, list groupings,
 * player-choice purposes, window mode, print type and shot result.
 */
using System.ComponentModel;

namespace Basket2.ViewModel
{
    internal enum ChoixRencontreType
    {
        /// <summary>
        /// Unselected is 0, so a default value means no source is chosen.
        /// </summary>
        Unselected,
        FromRecup,
        FromFile,
        FromImport,
        FromEmpty
    }

    internal enum Modality
    {
        Must,
        Can,
        Cannot
    }

    public enum OdresJeu
    {
        JoueurEnJeu,
        JoueurRemplacant,
        Entraineur,
        MembreHorsJeu,
        Equipe
    }

    public enum TypeChoixJoueur
    {
        Capitaine,
        Remplacement,
        CapitaineEnJeu,
        PersonalisationFaute
    }

    public enum TypeFenetre
    {
        Ajout,
        Modif
    }

    public enum TypeImpression
    {
        /// <summary>
        /// The Description strings hold the French labels of the three print types.
        /// </summary>
        [Description("Feuille de marque")]
        FeuilleDeMarque,

        [Description("Feuille récapitulative")]
        FeuilleDeStat,

        [Description("Historique")]
        Histo
    }

    internal enum TypeTir
    {
        /// <summary>
        /// None is 0, so a default TypeTir carries no shot result.
        /// </summary>
        None,
        Reussi,
        Manque,
        Marquage
    }
}
