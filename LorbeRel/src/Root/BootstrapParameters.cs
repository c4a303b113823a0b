/*
 * Carries the view transition table, view provider and game saver that are handed to
 * GameBase.Bootstrap; it has no logic, and every property starts as null.
 */
using LorbeRel.Grip;
using LorbeRel.Industry;
using LorbeRel.Progress;
using LorbeRel.Root;

namespace LorbeRel.Root
{
    public class BootstrapParameters
    {
        #region Fields and Properies

        public TransitionTable ViewTransitions { get; set; }
        public IProvider ViewProvider { get; set; }
        public IGameSaver GameSaver { get; set; }

        #endregion Fields and Properies

        public BootstrapParameters()
        {
        }

    }
}
