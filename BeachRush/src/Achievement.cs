/*
 * Wraps a Reward as a reward state machine for one achievement, adding a title and upgrade text.
 * ParseAchievements builds these from AchievementUI data, and RequiredValue reads what the reward
 * needs for the level after the current one.
 */
using LorbeRel.Merit;
using LorbeRel.RewardSystem;
using System;
using System.Collections.Generic;

namespace BeachRush
{
    public class Achievement : RewardFSM
    {
        private List<string> dependencies;
        public string Title { get; set; }
        public string UpgradeString { get; set; }

        public Achievement(Reward reward, string title, string upgradeString)
            : base(true, RequiredExchange.SumAll, reward)
        {
            UpgradeString = upgradeString;
            Title = title;
        }

        public override List<string> Dependencies
        {
            get
            {
                // Only the first read fetches the base list, keeps it in the field and appends
                // pearls to it; the null check stops later reads from adding pearls again.
                if (dependencies == null)
                {
                    dependencies = base.Dependencies;
                    dependencies.Add(BRStrings.Pearls);
                }

                return base.Dependencies;
            }
        }

        public long RequiredValue
        {
            get
            {
                try
                {
                    // Any exception from this lookup gives -1 instead of an amount.
                    return _Reward.GetRequiredValuesForLevel(CurrentLevel + 1, 0)[_Reward.Name].Amount;
                }
                catch (Exception)
                {
                    return -1;
                }
            }
        }
    }
}
