using LorbeRel.Entity;
using LorbeRel.Merit;
using LorbeRel.Industry;

namespace LorbeRel.Root
{
    /// <summary>
    /// Main singleton object holding the game state.
    /// </summary>
    public abstract class GameState
    {

        #region General

        public long TimeStampMillis;
        public long GameTimeMillis;
        public ValuesContainer Values { get; set; }

        /// <summary>
        /// Code that fills the GameState with it's initial content.
        /// </summary>
        public abstract void Init();

        /// <summary>
        /// Code that changes the GameState from the passed in values.
        /// </summary>
        public abstract void Update(ValuesContainer addedValues);

        #endregion General

        #region Singleton

        /// <summary>
        /// Looked up by typeof(GameState).ToString(). A subclass instance must therefore be
        /// registered with T = GameState, e.g. RegisterStatic&lt;GameState&gt;, and not under its
        /// own type.
        /// </summary>
        public static GameState Current
        {
            get
            {
                return IocContainer.GetStatic<GameState>();
            }
        }

        public GameState()
        {
            Values = new ValuesContainer();
        }

        #endregion Singleton
    }
}
