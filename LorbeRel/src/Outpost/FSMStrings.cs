namespace LorbeRel.Outpost
{
    /// <summary>
    /// This is a static class for simple Finite State Machine strings. 
    /// These represent ValuesContainer keys, that have specific meanings in the game.
    /// </summary>
    public static class FSMStrings
    {
        /// <summary>
        /// This is for entry on UserAction states.
        /// </summary>
        public static readonly string UserAction = "UserAction";
    }
}
