/*
 * Gameplay tests that run small levels built by TestGame.Level and check flooding, castles, ditch
 * removal, crabs and tools. Place uses the first queued next at a cell and only then consumes it,
 * so tests dig tiles in the order of the level's NEXT list. Game objects are read back through
 * IocContainer and DitchBuilder.Current, which depend on the level started in each TestGame.
 */
using System.Linq;
using BeachRush;
using LorbeRel.Entity;
using LorbeRel.Grip;
using LorbeRel.Industry;
using LorbeRel.Path;
using Xunit;

namespace BeachRush.Tests
{
    public class GameplayTests
    {
        // From the top: sea, spawn at (1,4), two empty rows, castle at (3,1), bottom row.
        private static readonly string[] CastleRows = { "#####", "#B###", "#####", "#####", "###F#", "#####" };

        private static Ditch DitchAt(int u, int v)
        {
            // Returns null when the cell has no road or its road is not a Ditch.
            return IocContainer.GetStatic<RoadProvider>().GetRoad(u, v) as Ditch;
        }

        private static void Place(BRGameState state, int u, int v)
        {
            // The first next is only peeked (false). It is consumed with GetNext(0, true) after
            // both the check and the action succeed, so a failed placement fails the assert before
            // the queue moves.
            NextType next = state.NextTiles.GetNext(0, false);
            Assert.True(next.CheckAction(new GridIndex(u, v)) && next.TryAction(new GridIndex(u, v)));
            state.NextTiles.GetNext(0, true);
        }

        [Fact]
        public void ParseLevelReadsGridAndLevelParams()
        {
            // Grid rows are given from the top, while V counts up from the bottom row. The B in
            // row 1 of 5 becomes spawn (1,3), and the F in the bottom row becomes the castle at
            // (0,0).
            string levels = TestGame.Level(7, new[] { "      ", " B  A ", " I *P ", " J R- ", "F    S" },
                "TIME_30", "CASTLEPARAMS_9", "NEXT_|_+_H", "POT_1_2_0_1", "CRAB_4_1_3", "TUTORIALS_1_2");
            BRLevel level = new LevelParsing().ParseLevel(7, levels);

            Assert.Equal(6, level.Grid.Width);
            Assert.Equal(5, level.Grid.Height);
            Assert.Equal(new GridIndex(1, 3), level.SpawnPoints.Single());
            Assert.Equal(9, level.SandCastles[new GridIndex(0, 0)].MoatDirections);
            Assert.Equal(new[] { "StarFish", "Pole", "JellyFish", "Rock", "Crab" }, level.Enemies.Select(e => e.TypeString));
            Assert.Equal(30, level.FloodTimeSeconds);
            Assert.Equal(2, level.BonusDitchCount);
            // The nexts keep the order of the NEXT_ tokens.
            Assert.Equal(new NextType[] { NextPath.CreateStraight(false), NextPath.CreateCrossing(), new Hammer() }, level.Nexts);
            Assert.Equal(5, level.Pot.Count);
            Assert.Equal(new[] { 1, 2 }, level.Tutorials);
            Assert.Equal(10, CrabPath.CrabPathTiles.Single().ToDirections);
            // The sea row and the crab's spawn cell are no empty spots.
            Assert.DoesNotContain(level.InitialEmptySpots, i => i.V == 4 || i.Equals(new GridIndex(4, 1)));
            Assert.Contains(new GridIndex(0, 3), level.InitialEmptySpots);

            // A level header on the very first line is found too.
            string fromHeader = levels.Substring(levels.IndexOf("LEVEL_7")).Replace("LEVEL_7", "LEVEL_7" + System.Environment.NewLine + "CHAPTER_2");
            Assert.Equal(6, new LevelParsing().ParseLevel(7, fromHeader).Grid.Width);
            Assert.Equal(new[] { 7 }, LevelParsing.GetLevelMetaData(fromHeader).ChapterLevels[2]);
        }

        [Fact]
        public void FloodThroughCornerAndCrossingFillsTheMoatAndEarnsPearls()
        {
            // The four tiles dug at (1,3), (2,3), (3,3) and (3,2) join the spawn at (1,4) to the
            // castle at (3,1) and use up the whole queue.
            using (TestGame test = new TestGame(TestGame.Level(1, CastleRows, "TIME_30", "CASTLEPARAMS_1", "NEXT_`_+_\\_|")))
            {
                test.Game.StartLevel(1);
                BRGameState state = test.State;
                Place(state, 1, 3);
                Place(state, 2, 3);
                Place(state, 3, 3);
                Place(state, 3, 2);
                Assert.Empty(state.NextTiles.Queue);
                long pearls = IocContainer.GetStatic<IPlayer>().Values.GetValueAmount(BRStrings.Pearls);

                test.Run(0.1);
                // A short run first, then the flood is forced with the whole remaining time, and
                // the game runs until it is over.
                state.ForceFlood(state.TimeLeftTillFlood);
                Assert.True(test.RunUntil(state.IsGameOver));

                Assert.True(state.HasWon());
                Assert.True(DitchAt(2, 3).IsFlooded);
                // The crossing at (2,3) is expected to be flooded but not fully flooded after
                // water passes through it.
                Assert.False(DitchAt(2, 3).IsFullyFlooded);
                Assert.InRange(state.StarsGained, 1, 3);
                // On a win the pearls rise by exactly the stars gained, and the level statistic
                // stores StarsThisGame.
                Assert.Equal(pearls + state.StarsGained, IocContainer.GetStatic<IPlayer>().Values.GetValueAmount(BRStrings.Pearls));
                Assert.Equal(state.StarsThisGame, IocContainer.GetStatic<IPlayer>().LevelStats.GetLevelStatistic(1).Stars);
            }
        }

        [Theory]
        [InlineData("NEXT_|")]   // the water runs out of the ditch into an empty cell
        [InlineData("NEXT_-_|")] // a ditch across the way doesn't open toward the water
        public void SpilledWaterLosesTheLevel(string nexts)
        {
            using (TestGame test = new TestGame(TestGame.Level(1, CastleRows, "TIME_30", "CASTLEPARAMS_1", nexts)))
            {
                test.Game.StartLevel(1);
                BRGameState state = test.State;
                Place(state, 1, 3);
                long pearls = IocContainer.GetStatic<IPlayer>().Values.GetValueAmount(BRStrings.Pearls);

                test.Run(0.05);
                state.ForceFlood(state.TimeLeftTillFlood);
                Assert.True(test.RunUntil(state.IsGameOver));

                // A lost level gives no stars, leaves the pearls unchanged and records no
                // statistic for the level.
                Assert.False(state.HasWon());
                Assert.Equal(0, state.StarsThisGame);
                Assert.Equal(pearls, IocContainer.GetStatic<IPlayer>().Values.GetValueAmount(BRStrings.Pearls));
                Assert.Null(IocContainer.GetStatic<IPlayer>().LevelStats.GetLevelStatistic(1));
            }
        }

        [Fact]
        public void ClosingDitchLeavesTheGridButFloodedAndBonusDitchesStay()
        {
            // Besides the ditch dug at (3,2), this level comes with a ditch at (3,1) that no Place
            // call made.
            using (TestGame test = new TestGame(TestGame.Level(1, new[] { "#####", "#B###", "#####", "###A#", "#####" }, "TIME_30", "NEXT_|_|")))
            {
                test.Game.StartLevel(1);
                BRGameState state = test.State;
                Place(state, 3, 2);
                DitchBuilder builder = DitchBuilder.Current;
                Assert.False(builder.IsTileFree(new GridIndex(3, 2)));

                // A dug ditch returns the base closing time and is still present after 0.1
                // seconds. It leaves only when that time has passed, which frees its cell.
                Assert.Equal(Ditch.BaseDestroyTimeSeconds, builder.RemoveDitch(new GridIndex(3, 2)));
                // The level's own ditch at (3,1) gives -1 and stays.
                Assert.Equal(-1, builder.RemoveDitch(new GridIndex(3, 1)));
                test.Run(0.1);
                Assert.NotNull(DitchAt(3, 2));
                Assert.True(test.RunUntil(() => DitchAt(3, 2) == null));
                Assert.True(builder.IsTileFree(new GridIndex(3, 2)));
                Assert.NotNull(DitchAt(3, 1));

                state.ForceFlood();
                // Once water reaches the ditch at (1,3), CheckRemoveDitch refuses to remove it.
                Assert.True(test.RunUntil(() => DitchAt(1, 3).IsFlooded));
                Assert.False(builder.CheckRemoveDitch(new GridIndex(1, 3)));
            }
        }

        [Fact]
        public void MoatIsFilledOnlyWhenEachOpenSideHasWater()
        {
            // With MoatDirections 5, two floods with no direction set are accepted without filling
            // the moat. A third flood from the north fires MoatFilled exactly once.
            SandCastle castle = new SandCastle() { MoatDirections = 5 };
            int filled = 0;
            castle.MoatFilled += (sender, e) => filled++;

            Assert.True(castle.AddFlood(new Flood()) && castle.AddFlood(new Flood()));
            Assert.Equal(0, filled);
            Assert.True(castle.AddFlood(new Flood() { DirectionVector = Directions.DirectionToNormalVector(Directions.Direction.North) }));
            Assert.Equal(1, filled);
        }

        [Fact]
        public void CrabWalksAlongItsPathWhenADitchIsDug()
        {
            // A one-ditch level with a crab and a row of crab-path tiles.
            using (TestGame test = new TestGame(TestGame.Level(1, new[] { "#####", "#B###", "#####", "#L-'#", "#####" }, "TIME_30", "NEXT_|", "CRAB_1_1_1")))
            {
                test.Game.StartLevel(1);
                Crab crab = test.State.CurrentLevel.Enemies.OfType<Crab>().Single();
                BREntityTracer tracer = IocContainer.GetStatic<BREntityTracer>();

                // Digging the ditch makes the crab step to (2,1). The tracer must move it to that
                // cell and drop it from (1,1).
                Place(test.State, 1, 2);

                Assert.Equal(new GridIndex(2, 1), crab.GetPositionGridIndex());
                Assert.Contains(crab, tracer.FindOnGrid(new GridIndex(2, 1)));
                Assert.DoesNotContain(crab, tracer.FindOnGrid(new GridIndex(1, 1)));
            }
        }

        [Fact]
        public void ScoopAndHammerRemoveOnlyTheEnemiesTheyFit()
        {
            // Row 1 holds a starfish, a pole and a rock. The queue has a scoop first and a hammer
            // second.
            using (TestGame test = new TestGame(TestGame.Level(1, new[] { "#####", "#B###", "#*PR#", "#####" }, "TIME_30", "NEXT_B_H")))
            {
                test.Game.StartLevel(1);
                BRGameState state = test.State;
                GridIndex starfish = new GridIndex(1, 1), pole = new GridIndex(2, 1), rock = new GridIndex(3, 1);
                NextType scoop = state.NextTiles.GetNext(0, false), hammer = state.NextTiles.GetNext(1, false);

                // The scoop refuses the pole, the rock and a null cell. The hammer refuses the
                // starfish and the rock, so only the matching pairs remove anything.
                Assert.False(scoop.CheckAction(pole) || scoop.CheckAction(rock) || scoop.TryAction(null));
                Assert.False(hammer.CheckAction(starfish) || hammer.CheckAction(rock) || hammer.TryAction(rock));
                Assert.True(scoop.TryAction(starfish));
                Assert.True(hammer.TryAction(pole));

                // Two enemies are removed, the rock stays alive and the starfish's cell becomes
                // free.
                Assert.Equal(2, state.EnemiesRemoved);
                Assert.Equal(new[] { "Rock" }, state.CurrentLevel.Enemies.Where(e => e.IsAlive()).Select(e => e.TypeString));
                Assert.True(DitchBuilder.Current.IsTileFree(starfish));
            }
        }
    }
}
