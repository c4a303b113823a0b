/*
 * Plays a level on the console. Each command acts on BRGameState.Current, DitchBuilder.Current or
 * the entity tracer, then redraws the grid, the score and the visible queue. Update first runs the
 * typed command through ConsoleView, then watches for game over so it can show the result and save
 * once per opening. Next leaves for the interstitial and quit returns to level selection, both
 * through user actions in the view transition table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorbeRel.Grip;
using LorbeRel.Industry;
using LorbeRel.Outpost;
using LorbeRel.Root;
using LorbeRel.TestView;

namespace BeachRush
{
    /// <summary>
    /// The level being played. It keeps running while the player types; once the level is over it
    /// shows the result and saves.
    /// </summary>
    public class GameView : ConsoleView
    {
        /// <summary>
        /// Printed whenever a piece is not placed, whether its slot is hidden or the piece rejects
        /// the cell.
        /// </summary>
        private const string NoFit = "That piece doesn't go there.";

        /// <summary>
        /// Used only for the status line; the game's own pause is set through Game.Pause.
        /// </summary>
        private bool paused;
        /// <summary>
        /// Keeps Update from showing and saving the result again on every pass after the level
        /// ends.
        /// </summary>
        private bool resultShown;

        private static BRGameState Game
        {
            get { return BRGameState.Current; }
        }

        /// <summary>
        /// How many next pieces the screen shows; only these can be placed.
        /// </summary>
        private static int Visible
        {
            // Three plus the player's VisibleNextItemsCount, so a value of 2 shows slots 0 to 4.
            get { return 3 + (int)IocContainer.GetStatic<IPlayer>().Values.GetValueAmount(BRStrings.VisibleNextItemsCount); }
        }

        protected override Dictionary<string, Action<string[]>> Commands
        {
            get
            {
                // Rebuilt on each read. ConsoleView picks the entry whose first usage word matches
                // the typed first word, so place 1 4 2 calls Place with slot 1 and cell (4, 2).
                return new Dictionary<string, Action<string[]>>()
                {
                    { "ok", w => { Game.CloseTutorial(); Console.WriteLine("Tutorial closed, the countdown runs."); } },
                    { "place P U V", w => Place(int.Parse(w[1]), Index(w[2], w[3])) },
                    { "random P", w => RandomPlace(int.Parse(w[1])) },
                    { "remove U V", w => Remove(Index(w[1], w[2])) },
                    { "tap U V", w => Tap(Index(w[1], w[2])) },
                    { "flood", w => { Game.ForceFlood(Game.TimeLeftTillFlood); ShowView(); } },
                    { "ff", w => { Game.IsFastForward = !Game.IsFastForward; ShowView(); } },
                    { "pause", w => { Game.Pause(); paused = true; ShowView(); } },
                    { "resume", w => { Game.Unpause(); paused = false; ShowView(); } },
                    { "quit", w => { Game.End(); TriggerEvent(UserActions.Previous); } },
                    { "next", w => Next() }
                };
            }
        }

        public override void Open()
        {
            // Reset on each opening so a replayed level shows and saves its result again.
            paused = false;
            resultShown = false;
            base.Open();
        }

        public override void Update()
        {
            base.Update();
            if (Game.GameRunning && Game.IsGameOver() && !resultShown)
            {
                resultShown = true;
                ShowView();
                IocContainer.GetStatic<IGameSaver>().Save();
            }
        }

        public override void ShowView()
        {
            GridView.ShowGrid(IocContainer.GetStatic<SurfaceGrid>(), IocContainer.GetStatic<BREntityTracer>());
            Score score = Game.CurrentScore;
            if (Game.IsGameOver())
            {
                Console.WriteLine(Game.HasWon() ? "You won!" : "Water spilled, you lost.");
                // Pearls earned show as StarsGained only on a win, and as 0 otherwise.
                Console.WriteLine(string.Format("Score {0}, stars {1}, pearls earned {2}. Type next.", score.TotalScore, Game.StarsThisGame, Game.HasWon() ? Game.StarsGained : 0));
                return;
            }

            // While TutorialClosed is 0, the tutorials and the ok prompt are shown instead of the
            // countdown; the game transition table leaves Tutorial only once that key reaches 1.
            if (Game.Values.GetValueAmount(BRStrings.TutorialClosed) == 0)
            {
                foreach (int tutorial in Game.CurrentLevel.Tutorials)
                    Console.WriteLine("Tutorial " + tutorial + " [art missing: text placeholder]");
                Console.WriteLine("Type ok to start.");
            }
            else
            {
                Console.WriteLine(Game.IsFlood ? "The flood is running." : "Flood in " + Game.TimeLeftTillFlood + " s");
            }
            Console.WriteLine(string.Format("Score {0}: time {1}, crossings {2}, fast forward {3}, bonus ditches {4}, enemies {5}, flood bonus {6}, items {7}",
                score.TotalScore, score.TimeScore, score.CrossingScore, score.FastForwardScore, score.BonusDitchScore,
                score.CrabsRemovedScore, score.ForceFloodBonus, score.ItemsCollectedScore));
            Console.WriteLine((Game.IsFastForward ? "fast forward " : "") + (paused ? "paused" : ""));
            // The slot numbers printed here are the P that place and random take.
            IEnumerable<string> nexts = Game.NextTiles.Queue.Take(Visible).Select((n, i) => i + ":" + Describe(n));
            Console.WriteLine("Next: " + string.Join("  ", nexts));
        }

        private static string Describe(NextType next)
        {
            NextPath path = next as NextPath;
            return path != null ? Directions.DirectionsCharacter[path.ToDirections] : next.GetType().Name;
        }

        private static GridIndex Index(string u, string v)
        {
            // int.Parse throws FormatException on a non-number, and ConsoleView.Update reports it.
            return new GridIndex(int.Parse(u), int.Parse(v));
        }

        private void Place(int p, GridIndex index)
        {
            // A peek that takes nothing; a slot past the end of the queue throws
            // ArgumentOutOfRangeException, an ArgumentException that ConsoleView.Update catches.
            NextType next = Game.NextTiles.GetNext(p, false);
            // The piece leaves the queue only after CheckAction and TryAction both succeed; taking
            // it also appends a pot piece, so the queue keeps its length while the pot has pieces.
            if (p < Visible && next.CheckAction(index) && next.TryAction(index))
                Game.NextTiles.GetNext(p, true);
            else
                Console.WriteLine(NoFit);
            ShowView();
        }

        private void RandomPlace(int p)
        {
            if (p < Visible)
                Game.TryNextAction(p);
            else
                Console.WriteLine(NoFit);
            ShowView();
        }

        private void Remove(GridIndex index)
        {
            // A negative result from RemoveDitch means there was nothing to close.
            if (DitchBuilder.Current.RemoveDitch(index) < 0)
                Console.WriteLine("No ditch to close there.");
            ShowView();
        }

        private void Tap(GridIndex index)
        {
            // Only the first collectible the tracer finds on the cell is tried.
            CollectibleEntity item = IocContainer.GetStatic<BREntityTracer>().FindOnGrid(index).OfType<CollectibleEntity>().FirstOrDefault();
            if (item == null || !item.Collect())
                Console.WriteLine("Nothing to collect there.");
            ShowView();
        }

        private void Next()
        {
            if (!Game.IsGameOver())
            {
                Console.WriteLine("The level isn't over yet.");
                return;
            }
            // Ends the game and saves again before the interstitial opens.
            Game.End();
            IocContainer.GetStatic<IGameSaver>().Save();
            TriggerEvent(UserActions.Next);
        }
    }
}
