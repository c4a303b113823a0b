/*
 * Registers the game's services in IocContainer. Initialize must run first: it stores the
 * parameters that Reset reads, registers the view and transition tables once, then calls Reset.
 * Each Reset registers a new game state, the saver, level metadata parsed from the level text, a
 * player and the chapters, reusing the same parameter objects.
 */
using LorbeRel;
using LorbeRel.Entity;
using LorbeRel.Industry;
using LorbeRel.Progress;
using LorbeRel.Root;
using LorbeRel.World;
using System;

namespace BeachRush
{
    public static class Bootstrapper
    {
        private static BRBootstrapParameters Parameters;

        public static void Initialize(BRBootstrapParameters parameters)
        {
            Parameters = parameters;
            InitializeProperties();
            InitializeFSMs();
            Reset();
        }

        public static void Reset()
        {
            IocContainer.Register(new BRGameState() { Levels = Parameters.LevelsContent });
            IocContainer.Register(Parameters.GameSaver);

            LevelMetaData metadata = LevelParsing.GetLevelMetaData(Parameters.LevelsContent);
            IocContainer.Register(metadata);

            IPlayer player = null;

            try
            {
                // A failed load, or a saved object that is not an IPlayer, throws and is logged
                // here; that and a null load both fall back to Parameters.Player, the same object
                // on every reset.
                player = (IPlayer)Parameters.GameSaver.Load();
            }
            catch (Exception ex)
            {
                TalbeVan.Log("Something went wrong while loading player: " + ex.Message);
            }

            if (player == null)
            {
                player = Parameters.Player;
            }

            player.Setup(Parameters.ShopList, Parameters.AchievementList, Parameters.CollectibleList);
            IocContainer.Register(player);

            IocContainer.Register(Parameters.ChapterContainer);
        }

        private static void InitializeProperties()
        {
        }

        private static void InitializeFSMs()
        {
            IocContainer.Register(Parameters.ViewTransitions);
            IocContainer.RegisterStatic(BRStrings.GameTransitionTable, Parameters.GameTransitionTable);
            IocContainer.RegisterStatic(BRStrings.DitchTransitionTable, Parameters.DitchTransitionTable);
        }
    }
}
