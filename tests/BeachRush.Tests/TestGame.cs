using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using BeachRush;
using LorbeRel.Industry;
using LorbeRel.Merit;
using LorbeRel.Time;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BeachRush.Tests
{
    /// <summary>
    /// Starts the game the way Program does, with its own save file, and runs it in real time.
    /// Floods run and ditches close fast here, so a level plays in a fraction of a second.
    /// </summary>
    public class TestGame : IDisposable
    {
        public BRBootstrapParameters Parameters { get; private set; }
        public BeachRushGame Game { get; private set; }
        public string SaveFile { get; private set; }

        public TestGame(string levels = null, string saveFile = null)
        {
            SaveFile = saveFile ?? Path.Combine(Path.GetTempPath(), "beachrush-test-" + Guid.NewGuid() + ".json");
            Flood.SecondsToFillDitch = 0.1;
            Ditch.BaseDestroyTimeSeconds = 0.2;
            ConsoleView.QuitRequested = false;
            BRBootstrapParameters.IsDevelopment = false;
            Parameters = Program.CreateParameters(Path.Combine(AppContext.BaseDirectory, "data"), new GameSaver(SaveFile));
            if (levels != null)
                Parameters.LevelsContent = levels;
            Game = Program.Start(Parameters);
        }

        public BRGameState State
        {
            get { return BRGameState.Current; }
        }

        public IPlayer Player
        {
            get { return IocContainer.GetStatic<IPlayer>(); }
        }

        public ConsoleView View
        {
            get { return Game.GetViewMediator().CurrentView as ConsoleView; }
        }

        /// <summary>
        /// Types a line on the current screen, then runs one frame, as Program does.
        /// </summary>
        public void Type(string line)
        {
            ConsoleView view = View;
            view.Command = line;
            view.Update();
            GameTime.Tick();
            Game.Update(new ValuesContainer());
        }

        /// <summary>
        /// Feeds the game real time until the condition holds, for at most five seconds.
        /// </summary>
        public bool RunUntil(Func<bool> condition, double seconds = 5)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed.TotalSeconds < seconds)
            {
                Thread.Sleep(5);
                GameTime.Tick();
                Game.Update(new ValuesContainer());
            }
            return condition();
        }

        public void Run(double seconds)
        {
            RunUntil(() => false, seconds);
        }

        public void Dispose()
        {
            Flood.SecondsToFillDitch = 4;
            Ditch.BaseDestroyTimeSeconds = 3;
            File.Delete(SaveFile);
        }

        /// <summary>
        /// A level on ground that takes no collectibles ('#'), with the given rows from the top
        /// and LEVELPARAMS lines.
        /// </summary>
        public static string Level(int number, string[] rows, params string[] levelParams)
        {
            string nl = Environment.NewLine;
            return "Test levels" + nl + "LEVEL_" + number + nl + "SIZE_" + rows[0].Length + "_" + rows.Length + nl
                + "!" + string.Join("!" + nl + "!", rows) + "!" + nl
                + "LEVELPARAMS_" + number + nl + string.Join(nl, levelParams) + nl;
        }
    }
}
