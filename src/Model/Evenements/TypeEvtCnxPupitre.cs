/*
 * The three console-link outcomes that CnxPupitreEventArgs turns into text.
 */
namespace Basket2.Model.Evenements
{
    enum TypeEvtCnxPupitre
    {
        CnxReussie,
        CnxEchec,
        Deconnexion
    }
}
