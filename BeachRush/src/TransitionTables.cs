using LorbeRel.Merit;
using LorbeRel.Outpost;
using LorbeRel.Progress;

namespace BeachRush
{
    /// <summary>
    /// The game's transition tables, built once for the start and the tests alike. Their
    /// requirements are only checked, nothing is paid.
    /// </summary>
    public static class TransitionTables
    {
        public static TransitionTable CreateGameTransitionTable()
        {
            TransitionTable table = new TransitionTable();
            table.AddTransition(BRStrings.Tutorial, Transition(BRStrings.PreFlood, BRStrings.TutorialClosed));
            // BRGameState adds the flood time when PreFlood is entered.
            table.AddTransition(BRStrings.PreFlood, Transition(BRStrings.PostFlood));
            table.AddTransition(BRStrings.PostFlood, Transition(BRStrings.GameEnded, BRStrings.MoatFilled));
            table.AddTransition(BRStrings.PostFlood, Transition(BRStrings.GameEnded, BRStrings.WaterSpilled));
            return table;
        }

        public static TransitionTable CreateDitchTransitionTable()
        {
            TransitionTable table = new TransitionTable();
            table.AddTransition(BRStrings.IdleState, Transition(BRStrings.DestroyingState, BRStrings.Destroy));
            // The ditch adds its closing time on Destroying's first progress.
            table.AddTransition(BRStrings.DestroyingState, Transition(BRStrings.DestroyedState));
            return table;
        }

        /// <summary>
        /// Moves between the screens: each one is the view's user action, the loading screen
        /// leaves by itself.
        /// </summary>
        public static TransitionTable CreateViewTransitionTable()
        {
            TransitionTable table = new TransitionTable();
            table.AddTransition(BRStrings.LoadingScreen, Transition(BRStrings.LevelSelection));
            table.AddTransition(BRStrings.LevelSelection, Transition(BRStrings.Game, UserActions.Yes));
            table.AddTransition(BRStrings.LevelSelection, Transition(BRStrings.Achievements, UserActions.Next));
            table.AddTransition(BRStrings.LevelSelection, Transition(BRStrings.Settings, UserActions.Maybe));
            table.AddTransition(BRStrings.Game, Transition(BRStrings.LevelSelection, UserActions.Previous));
            table.AddTransition(BRStrings.Game, Transition(BRStrings.Interstitial, UserActions.Next));
            table.AddTransition(BRStrings.Interstitial, Transition(BRStrings.LevelSelection, UserActions.Next));
            table.AddTransition(BRStrings.Achievements, Transition(BRStrings.LevelSelection, UserActions.Previous));
            table.AddTransition(BRStrings.Settings, Transition(BRStrings.LevelSelection, UserActions.Previous));
            table.AddTransition(BRStrings.Settings, Transition(BRStrings.DebugSettings, UserActions.Maybe));
            table.AddTransition(BRStrings.DebugSettings, Transition(BRStrings.Settings, UserActions.Previous));
            return table;
        }

        /// <summary>
        /// A move to nextState once the key reaches 1, or at once without a key.
        /// </summary>
        private static ResolvingValues Transition(string nextState, string requiredKey = null)
        {
            RequiredValuesContainer required = new RequiredValuesContainer();
            if (requiredKey != null)
                required.AddRequirement(requiredKey, Value.Create(1), RequiredExchange.Have);
            return new ResolvingValues(nextState, required, new ValuesContainer());
        }

        private static ResolvingValues Transition(string nextState, UserActions action)
        {
            ResolvingValues transition = Transition(nextState);
            transition.RequiredValues.AddRequirement(FSMStrings.UserAction, Value.Create(action), RequiredExchange.Have, RequiredOperator.Equals);
            return transition;
        }
    }
}
