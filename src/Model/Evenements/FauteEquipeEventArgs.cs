using System;

namespace Basket2.Model.Evenements
{
    
    /// <summary>
    /// Désigne une faute d'équipe au sens de l'évènement.
    /// </summary>
    [Serializable]
    internal class FauteEquipeEventArgs : FauteEventArgs
    {
        /// <summary>
        /// Désigne si l'événement est modifiable une fois construit par aggregation
        /// </summary>
        public override bool IsModifiable
        {
            get
            {
                // Always false, whatever its state.
                return false;
            }
        }

        /// <summary>
        /// Désigne si l'événement est supprimable
        /// </summary>
        public override bool IsSupprimable
        {
            get
            {
                // Can be removed only while not annulled and while the match is not closed.
                return Etat != TypeEtatEvt.Annule && !Rencontre.Closured;
            }
        }
        
        #region Constructeurs

        /// <summary>
        /// Construit une faute au sens de l'évènement d'une équipe
        /// </summary>
        /// <param name="r"></param>
        /// <param name="e"></param>
        public FauteEquipeEventArgs(Rencontre r, Equipe e) : base(r, e)
        {
        }

        #endregion

        #region Méthodes

        /// <summary>
        /// Une faute d'équipe n'a pas de joueur attenant (=donc pas de signature)
        /// </summary>
        /// <returns></returns>
        public override bool BesoinSignature()
        {
            // No player is attached, so no signature is asked for.
            return false;
        }

        /// <summary>
        /// Une faute d'équipe n'est jamais disqualifiante
        /// </summary>
        /// <returns></returns>
        public override bool EstDisqualifiante()
        {
            return false;
        }
        
        /// <summary>
        /// Une faute d'équipe n'est jamais technique
        /// </summary>
        /// <returns></returns>
        public override bool EstTechnique()
        {
            return false;
        }

        /// <summary>
        /// Une faute d'équipe est bien d'équipe
        /// </summary>
        /// <returns></returns>
        public override bool EstFauteEquipe()
        {
            return true;
        }

        /// <summary>
        /// Description de l'événement
        /// </summary>
        /// <param name="brief">courte ou longue</param>
        /// <returns></returns>
        protected override string DescriptionEvt(bool brief)
        {
            // Equipe must be set. brief is ignored, so both descriptions are the same.
            return FormatMsgSelonEtatEvt("Faute d'équipe " + Equipe.LettreEquipe);
        }

        /// <summary>
        /// Annule la faute d'équipe
        /// </summary>
        /// <param name="avecNotif"></param>
        public override void AnnulerEvt(bool avecNotif)
        {
            // Adds nothing to the base cancellation; avecNotif is passed through unchanged.
            base.AnnulerEvt(avecNotif);
        }

        #endregion
    }
}
