/*
 * Builds a level's score from ticks spent in floods, extra fast-forward ticks during floods and
 * counts read from an IScoreManipulators. Update accumulates the ticks from a ValuesContainer
 * holding the time and current flood count. Each property converts ticks and counts to points on
 * every read. Crossing and fast-forward points grow with percentage upgrades from the player's
 * values. The force-flood bonus is set separately.
 */
using LorbeRel;
using LorbeRel.Industry;
using LorbeRel.Merit;
using LorbeRel.Progress;
using LorbeRel.Time;
using System.Collections.Generic;

namespace BeachRush
{
    public class Score : IProgressable
    {

        /// <summary>
        /// These bases are static and mutable, so changing one affects every Score.
        /// </summary>
        public static long scoreBase = 10L;
        public static long crossingScoreBase = 25L;
        public static long bonusDitchScoreBase = 25L;
        public static long FastForwardFactor = 4L;
        public static float collectedItemsBase = 10f;
        public static long crabRemovedScoreBase = 25L;
        public static float ForceFloodBonusBase = 50f;

        long currentFloodTime, currentFastForwardFloodTime;
        IPlayer player;
        IScoreManipulators scoreManipulators;

        public long TotalScore { get { return TimeScore + CrossingScore + FastForwardScore + BonusDitchScore + CrabsRemovedScore + ForceFloodBonus + ItemsCollectedScore; } }
        public long TimeScore { get { return (long)(GameTime.TicksToSeconds(currentFloodTime) * scoreBase); } }
        /// <summary>
        /// E.g. 4 crossings with a 20 percent upgrade give 4 * 25 * 1.2 = 120; the cast truncates
        /// fractions.
        /// </summary>
        public long CrossingScore { get { return (long)(scoreManipulators.CrossingCount * crossingScoreBase * CrossingScoreUpgradeFactor); } }
        public long FastForwardScore
        {
            get
            {
                // Each fast-forward bonus second is worth the base rate scaled by the upgrade,
                // e.g. 10 * 1.2 = 12.
                decimal scorePerSec = scoreBase * FastForwardScoreUpgradeFactor;
                var score = (long)(GameTime.TicksToSeconds(currentFastForwardFloodTime) * scorePerSec);
                return score;
            }
        }
        public long BonusDitchScore { get { return bonusDitchScoreBase * scoreManipulators.BonusDitches; } }
        public long CrabsRemovedScore { get { return (crabRemovedScoreBase * scoreManipulators.EnemiesRemoved); } }
        public long ItemsCollectedScore { get { return (long)(scoreManipulators.ItemsCollected * collectedItemsBase); } }

        public long ForceFloodBonus { get; private set; }

        public bool LevelCompleted { get; set; }
        public Score(IScoreManipulators mani)
        {
            scoreManipulators = mani;
            player = IocContainer.GetStatic<IPlayer>();
        }

        public void Update(ValuesContainer values)
        {
            // Time is read when either flag is set, but only flood time is added; fast-forward
            // outside a flood adds nothing.
            if (scoreManipulators.IsFlood || scoreManipulators.IsFastForward)
            {
                var time = values.GetValueAmount(BRStrings.Time);
                if (scoreManipulators.IsFlood)
                {
                    currentFloodTime += time;
                    if (scoreManipulators.IsFastForward)
                    {
                        currentFastForwardFloodTime += GetFastForwardBonus(time, values.GetValueAmount(BRStrings.CurrentFloodCount));
                    }
                }
            }
        }
        public static long GetFastForwardBonus(long time, long floodCount = 1L)
        {
            // Integer division drops the remainder: 7 ticks give 1, and a flood count of 2 makes
            // that 2.
            return (time / FastForwardFactor) * floodCount;
        }



        List<string> dependencies;
        /// <summary>
        /// Lists the two value keys Update reads, built once on first access.
        /// </summary>
        public List<string> Dependencies
        {
            get
            {
                if (dependencies == null)
                {
                    dependencies = new List<string>();
                    dependencies.Add(BRStrings.Time);
                    dependencies.Add(BRStrings.CurrentFloodCount);
                }
                return dependencies;
            }
        }



        public decimal FastForwardScoreUpgradeFactor
        {
            get
            {
                // An upgrade of 20 percent gives 1.2; none gives 1.
                return 1 + (player.Values.GetValueAmount(BRStrings.IncreaseFastForwardBonusPerc) / 100m);
            }
        }

        public decimal CrossingScoreUpgradeFactor
        {
            get
            {
                return 1 + (player.Values.GetValueAmount(BRStrings.IncreaseCrossingBonusPerc) / 100m);
            }
        }

        internal void SetForceFloodBonus(long timeTillFlood, long currentFloodTimeSeconds)
        {
            // E.g. 30 and 60 give 0.5 * 50 = 25; currentFloodTimeSeconds must not be zero.
            ForceFloodBonus = (long)(((float)timeTillFlood / (float)currentFloodTimeSeconds) * ForceFloodBonusBase);
        }

    }
}
