/*
 * End-to-end tests that drive the screens by typing lines, as Program does, on two small levels.
 * They check the way through loading, level selection, the game, the ad break and settings, as
 * well as saving and reloading. They also cover the game commands, collectibles, fast forward,
 * pause and chapter paging.
 */
using System.IO;
using System.Linq;
using BeachRush;
using LorbeRel.Grip;
using LorbeRel.Industry;
using LorbeRel.Path;
using Xunit;

namespace BeachRush.Tests
{
    /// <summary>
    /// The console screens, driven by typed lines as Program drives them.
    /// </summary>
    public class ScreenTests
    {
        // Level 1: spawn (1,3), an empty spot (4,3), castle (1,0) and a starfish (3,0). Level 2:
        // the spawn runs straight into the castle.
        private static readonly string Levels =
            TestGame.Level(1, new[] { "#####", "#B## ", "#####", "#####", "#F#*#" }, "TIME_30", "CASTLEPARAMS_1", "NEXT_|_|_B_-", "TUTORIALS_1")
            + TestGame.Level(2, new[] { "###", "#B#", "#F#" }, "TIME_30", "CASTLEPARAMS_1");

        /// <summary>
        /// Current pearl count of the player.
        /// </summary>
        private static long Pearls(TestGame test)
        {
            return test.Player.Values.GetValueAmount(BRStrings.Pearls);
        }

        [Fact]
        public void PlayingALevelFromTheScreensUnlocksTheNextAndIsSaved()
        {
            using (TestGame test = new TestGame(Levels))
            {
                // The game begins on the loading screen and shows level selection after a short
                // run.
                Assert.IsType<LoadingScreenView>(test.View);
                test.Run(0.02);
                Assert.IsType<LevelSelectionView>(test.View);
                // Level index 1 is locked until level 0 is won, so "play 1" leaves the screen
                // unchanged.
                test.Type("play 1");
                Assert.IsType<LevelSelectionView>(test.View);

                test.Type("play 0");
                Assert.IsType<GameView>(test.View);
                Assert.True(test.State.GameRunning);
                test.Type("ok");
                // Two straight ditches dug above the spawn lead the water to the castle. The
                // forced flood then ends the game.
                test.Type("place 0 1 2");
                test.Type("place 0 1 1");
                test.Type("flood");
                Assert.True(test.RunUntil(test.State.IsGameOver));
                test.Type("");
                Assert.True(test.State.HasWon());
                // A win writes the save file.
                Assert.True(File.Exists(test.SaveFile));

                // After the win "next" shows the ad break, and a second "next" returns to level
                // selection, where index 1 is now playable.
                test.Type("next");
                Assert.IsType<InterstitialView>(test.View);
                test.Type("next");
                Assert.IsType<LevelSelectionView>(test.View);
                int stars = test.Player.LevelStats.GetLevelStatistic(1).Stars;
                long pearls = Pearls(test);
                test.Type("play 1");
                Assert.IsType<GameView>(test.View);
                // Quitting the game returns to level selection and stops the game.
                test.Type("quit");
                Assert.IsType<LevelSelectionView>(test.View);
                Assert.False(test.State.GameRunning);

                test.Type("quit");
                Assert.True(ConsoleView.QuitRequested);
                test.Game.SaveGame();
                // A restart from the same save file restores the pearls and the level-1 stars.
                using (TestGame restarted = new TestGame(Levels, test.SaveFile))
                {
                    Assert.Equal(pearls, Pearls(restarted));
                    Assert.Equal(stars, restarted.Player.LevelStats.GetLevelStatistic(1).Stars);
                }
            }
        }

        [Fact]
        public void GameScreenDigsClosesTapsScoopsAndPauses()
        {
            using (TestGame test = new TestGame(Levels))
            {
                // At one million appearances per million, the empty spot (4,3) gets a collectible
                // that "tap 4 3" then picks up.
                test.Parameters.CollectibleList[0].AppearancesPerMillion = 1000000;
                test.Run(0.02);
                test.Type("play 0");
                test.Type("ok");
                BREntityTracer tracer = IocContainer.GetStatic<BREntityTracer>();
                RoadProvider roads = IocContainer.GetStatic<RoadProvider>();

                // The fourth next is outside the visible count. Using it with "place" or "random"
                // changes neither the queue nor the number of ditches.
                NextType unshown = test.State.NextTiles.Queue[3];
                int dug = tracer.Entities.OfType<Ditch>().Count();
                test.Type("place 3 2 2");
                test.Type("random 3");
                Assert.Same(unshown, test.State.NextTiles.Queue[3]);
                Assert.Equal(dug, tracer.Entities.OfType<Ditch>().Count());
                // With VisibleNextItemsCount set to 1 the same command digs at (2,2).
                test.Player.Values.SetValue(BRStrings.VisibleNextItemsCount, 1);
                test.Type("place 3 2 2");
                Assert.NotNull(roads.GetRoad(2, 2));

                test.Type("tap 4 3");
                Assert.Equal(1, test.State.ItemsCollected);
                Assert.Equal(1, test.Player.Values.GetValueAmount(CollectibleTypes.BlueScoop.ToString()));
                // Next 2 is the scoop, and using it on the starfish at (3,0) removes it.
                test.Type("place 2 3 0");
                Assert.Equal(1, test.State.EnemiesRemoved);
                test.Type("place 0 1 2");
                test.Type("remove 1 2");
                // The dug ditch is removed and leaves the grid once its closing time has run.
                Assert.True(test.RunUntil(() => roads.GetRoad(1, 2) == null));
                int ditches = tracer.Entities.OfType<Ditch>().Count();
                test.Type("random 0");
                test.Run(0.02);
                // "random 0" adds exactly one ditch within a short run.
                Assert.Equal(ditches + 1, tracer.Entities.OfType<Ditch>().Count());

                test.Type("ff");
                Assert.True(test.State.IsFastForward);
                test.Type("pause");
                // While paused the flood timer stays frozen for 1.2 seconds. After resume it
                // falls.
                long left = test.State.TimeLeftTillFlood;
                test.Run(1.2);
                Assert.Equal(left, test.State.TimeLeftTillFlood);
                test.Type("resume");
                test.Run(1.2);
                Assert.True(test.State.TimeLeftTillFlood < left);
            }
        }

        [Fact]
        public void SettingsTurnTutorialsOffAndDevelopmentOn()
        {
            using (TestGame test = new TestGame(Levels))
            {
                test.Run(0.02);
                test.Type("settings");
                Assert.IsType<SettingsView>(test.View);
                // Tutorials are switched off here, and "development on" sets the static
                // IsDevelopment flag on the debug screen.
                test.Type("tutorials off");
                test.Type("debug");
                Assert.IsType<DebugSettingsView>(test.View);
                test.Type("development on");
                Assert.True(BRBootstrapParameters.IsDevelopment);
                test.Type("back");
                Assert.IsType<SettingsView>(test.View);
                test.Type("back");
                Assert.IsType<LevelSelectionView>(test.View);

                test.Type("play 0");
                test.Run(0.05);
                // After two "back" commands level 0 starts and its flood timer is still above zero
                // after a short run.
                Assert.True(test.State.TimeLeftTillFlood > 0);
            }
        }

        [Fact]
        public void ChapterCommandsMoveBetweenChapters()
        {
            using (TestGame test = new TestGame(Levels))
            {
                test.Run(0.02);
                // "next" goes from chapter 1 to 2 and stays at 2 when repeated. The test expects
                // "chapter 100" to be stored, "prev" to keep 100 and "chapter 1" to return to the
                // first chapter.
                test.Type("chapter next");
                Assert.Equal(2, test.Player.Values.GetValueAmount(BRStrings.ShowingChapter));
                test.Type("chapter next");
                Assert.Equal(2, test.Player.Values.GetValueAmount(BRStrings.ShowingChapter));
                test.Type("chapter 100");
                Assert.Equal(100, test.Player.Values.GetValueAmount(BRStrings.ShowingChapter));
                test.Type("chapter prev");
                Assert.Equal(100, test.Player.Values.GetValueAmount(BRStrings.ShowingChapter));
                test.Type("chapter 1");
                Assert.Equal(1, test.Player.Values.GetValueAmount(BRStrings.ShowingChapter));
            }
        }
    }
}
