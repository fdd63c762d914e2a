/*
 * Three game phases. A default PhaseJeu is Phase1.
 */
namespace Basket2
{
    internal enum PhaseJeu { Phase1, Phase2, Phase3 }
}
