namespace Basket2.ViewModel
{
    /// <summary>
    /// Enum pour compléter l'état de la connexion du pupitre
    /// </summary>
    enum StatutConnexionPupitre
    {
        /// <summary>
        /// Indique que le pupitre n'est pas connecté.
        /// </summary>
        NonConnecte = 0,
        /// <summary>
        /// Indique que le pupitre est branché correctement. 
        /// </summary>
        CnxOK = 1,
        /// <summary>
        /// Indique que le pupitre ne s'est pas pas connecté correctement.
        /// </summary>
        CnxFail = 2,
        /// <summary>
        /// Indique que la connexion au pupitre est en cours.
        /// </summary>
        CnxEnCours = 3
    }
}
