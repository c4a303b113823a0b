/*
 * Reward tests on the shipped data, driven by typed commands. They cover shop costs and tier
 * limits, including after a save and restart, parsing of reward-system lines, and collecting
 * achievements and collectibles for pearls. Each test starts with a short Run so the loading
 * screen gives way to level selection before anything is typed.
 */
using System;
using System.Linq;
using BeachRush;
using LorbeRel.Merit;
using Xunit;

namespace BeachRush.Tests
{
    /// <summary>
    /// Shop, achievements and collectibles from the shipped data, through the level selection and
    /// achievements screens.
    /// </summary>
    public class RewardTests
    {
        /// <summary>
        /// Current amount of a player value.
        /// </summary>
        private static long Value(TestGame test, string key)
        {
            return test.Player.Values.GetValueAmount(key);
        }

        [Fact]
        public void BuyingTakesTheCostOnceAndOnlyWhileAffordable()
        {
            using (TestGame test = new TestGame())
            {
                test.Run(0.02);
                test.Type("buy VisibleNextItemsCount");
                test.Type("buy IncreaseDitchWidth");
                test.Run(0.05);
                // Each purchase is charged once: 10 and 8 pearls. The bought values become 1 and
                // 10.
                Assert.Equal(Program.StartPearls - 10 - 8, Value(test, BRStrings.Pearls));
                Assert.Equal(1, Value(test, BRStrings.VisibleNextItemsCount));
                Assert.Equal(10, Value(test, BRStrings.IncreaseDitchWidth));

                // This third purchase is expected to fail: neither the pearls nor
                // IncreaseFastForwardBonusPerc change.
                test.Type("buy IncreaseFastForwardBonusPerc");
                test.Run(0.05);
                Assert.Equal(Program.StartPearls - 10 - 8, Value(test, BRStrings.Pearls));
                Assert.Equal(0, Value(test, BRStrings.IncreaseFastForwardBonusPerc));
            }
        }

        [Fact]
        public void ShopItemStopsAtItsLastTierAlsoAfterARestart()
        {
            using (TestGame test = new TestGame())
            {
                test.Player.Values.SetValue(BRStrings.Pearls, 100);
                test.Run(0.02);
                // Three buys with 100 pearls charge only 4 and 8, because the item reaches its
                // last tier after two buys and ends at 50.
                for (int i = 0; i < 3; i++)
                    test.Type("buy IncreaseDitchClosingSpeed");
                Assert.Equal(100 - 4 - 8, Value(test, BRStrings.Pearls));
                Assert.Equal(50, Value(test, BRStrings.IncreaseDitchClosingSpeed));
                test.Game.SaveGame();

                // A new game loads the saved file. The item is still at its last tier, so one more
                // buy changes nothing.
                using (TestGame restarted = new TestGame(null, test.SaveFile))
                {
                    restarted.Run(0.05);
                    restarted.Type("buy IncreaseDitchClosingSpeed");
                    restarted.Run(0.05);
                    Assert.Equal(100 - 4 - 8, Value(restarted, BRStrings.Pearls));
                    Assert.Equal(50, Value(restarted, BRStrings.IncreaseDitchClosingSpeed));
                }
            }
        }

        [Fact]
        public void RewardSystemsTakeAchievementAndCollectibleLines()
        {
            string nl = Environment.NewLine;
            string rewards = "Rewards" + nl + "REWARDSYSTEMS" + nl + "A_Dug_5" + nl + "S_Shell_1,2_1,2";

            // One achievement line and one collectible line give two reward systems, keyed "dug"
            // and "shell".
            Assert.Equal(new[] { "dug", "shell" }, new LevelParsing().ParseRewardSystems(rewards, new ValuesContainer()).Keys.OrderBy(k => k));
        }

        [Fact]
        public void AchievementAndCollectibleAreCollectedForTheirPearls()
        {
            using (TestGame test = new TestGame())
            {
                test.Run(0.02);
                // A statistic and a shell are added directly. The achievements command then opens
                // AchievementsView.
                test.Player.AddToStatistic(BRStrings.Stat_BonusDitches, 1);
                test.Player.AddToCollectibles(CollectibleTypes.Shell, 1);
                test.Type("achievements");
                Assert.IsType<AchievementsView>(test.View);

                test.Type("collect Stat_BonusDitches");
                test.Type("collect Shell");
                // Collecting Shell twice pays only once: pearls rise by 2 + 1 in total, and each
                // Level value becomes 1.
                test.Type("collect Shell");
                test.Run(0.05);

                Assert.Equal(Program.StartPearls + 2 + 1, Value(test, BRStrings.Pearls));
                Assert.Equal(1, Value(test, "Stat_BonusDitchesLevel"));
                Assert.Equal(1, Value(test, "ShellLevel"));
                test.Type("back");
                Assert.IsType<LevelSelectionView>(test.View);
            }
        }
    }
}
