/*
 * Starts the console game: CreateParameters reads the data folder into bootstrap parameters, Start
 * bootstraps the game and registers the screen mediator, and Main then loops until a screen asks
 * to quit or input runs out. Each pass of the loop either shows a newly opened screen or hands the
 * current one a typed line, then lets the screen update, ticks game time and updates the game, so
 * play goes on between typed lines. The player is saved when the loop ends.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading;
using LorbeRel.GameCommon;
using LorbeRel.Industry;
using LorbeRel.Logging;
using LorbeRel.Merit;
using LorbeRel.Root;
using LorbeRel.Time;
using LorbeRel.Util;

namespace BeachRush
{
    /// <summary>
    /// The console start: builds the game from the data files, opens the screens and runs them in
    /// real time while the player types.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The pearls a new Player is created with in CreateParameters.
        /// </summary>
        public static long StartPearls = 20;

        /// <summary>
        /// The save file is the first argument, else BEACHRUSH_SAVE, else GameSaver's default.
        /// </summary>
        public static void Main(string[] args)
        {
            string savePath = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("BEACHRUSH_SAVE");
            // The data files are read from a data folder beside the executable.
            BeachRushGame game = Start(CreateParameters(Path.Combine(AppContext.BaseDirectory, "data"), new GameSaver(savePath)));

            ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
            bool inputEnded = false;
            // Console.ReadLine blocks, so lines are read on a background thread into a concurrent
            // queue while the main loop keeps the game ticking; as a background thread it does not
            // keep the process alive.
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    lines.Enqueue(line);
                // Set once ReadLine returns null at the end of input.
                inputEnded = true;
            }) { IsBackground = true };
            reader.Start();

            ConsoleView shown = null;
            while (!ConsoleView.QuitRequested)
            {
                ConsoleView view = game.GetViewMediator().CurrentView as ConsoleView;
                string typed;
                // A newly current screen is drawn before it gets any input, so a line typed during
                // the switch waits in the queue until the next pass.
                if (view != shown)
                {
                    view.ShowView();
                    shown = view;
                }
                else if (lines.TryDequeue(out typed))
                    view.Command = typed;
                else if (inputEnded)
                    break;
                view.Update();

                // The sleep only paces the loop; game time moves through GameTime.Tick, and
                // game.Update gets an empty values container.
                Thread.Sleep(10);
                GameTime.Tick();
                game.Update(new ValuesContainer());
            }
            game.SaveGame();
        }

        /// <summary>
        /// The bootstrap parameters from the data files in dataFolder.
        /// </summary>
        public static BRBootstrapParameters CreateParameters(string dataFolder, IGameSaver saver)
        {
            Factory views = new Factory();
            views.Register<LoadingScreenView>(BRStrings.LoadingScreen);
            views.Register<LevelSelectionView>(BRStrings.LevelSelection);
            views.Register<GameView>(BRStrings.Game);
            views.Register<InterstitialView>(BRStrings.Interstitial);
            views.Register<AchievementsView>(BRStrings.Achievements);
            views.Register<SettingsView>(BRStrings.Settings);
            views.Register<DebugSettingsView>(BRStrings.DebugSettings);
            Factory.Assemblies.AddDistinct(typeof(Program).Assembly);

            return new BRBootstrapParameters()
            {
                LevelsContent = File.ReadAllText(Path.Combine(dataFolder, "levels.txt")),
                GameTransitionTable = TransitionTables.CreateGameTransitionTable(),
                DitchTransitionTable = TransitionTables.CreateDitchTransitionTable(),
                ShopList = LevelParsing.ParseShopItems(Read<List<ShopItemUI>>(dataFolder, "shop.json")),
                AchievementList = LevelParsing.ParseAchievements(Read<List<AchievementUI>>(dataFolder, "achievements.json")),
                CollectibleList = LevelParsing.ParseCollectibleItems(Read<List<CollectibleUI>>(dataFolder, "collectibles.json")),
                Player = new Player(StartPearls),
                ChapterContainer = Read<Chapters>(dataFolder, "chapters.json"),
                ViewTransitions = TransitionTables.CreateViewTransitionTable(),
                ViewProvider = views,
                GameSaver = saver
            };
        }

        /// <summary>
        /// Bootstraps the game and registers its screens, opened at the loading screen.
        /// </summary>
        public static BeachRushGame Start(BRBootstrapParameters parameters)
        {
            // The logger is registered before Bootstrap runs.
            IocContainer.Register<ILogger>(new ConsoleLogger());
            BeachRushGame game = new BeachRushGame();
            game.Bootstrap(parameters);
            // The mediator is registered after bootstrapping and opens at the loading screen,
            // which the view table moves on to level selection without any user action.
            IocContainer.Register(new ViewMediator(parameters.ViewTransitions, new ViewControllerFactory(), parameters.ViewProvider, new ViewModel(), BRStrings.LoadingScreen));
            return game;
        }

        private static T Read<T>(string dataFolder, string file)
        {
            // Data files are read with the same serializer options as the save file.
            return JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(dataFolder, file)), GameSaver.Options);
        }
    }
}
