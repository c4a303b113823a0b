/*
 * Plain achievement description that ParseAchievements turns into a Reward-backed Achievement;
 * StringFormat defaults to "{0}" and becomes its UpgradeString.
 */
using System.Collections.Generic;

namespace BeachRush
{
    public class AchievementUI
    {
        public AchievementUI()
        {
            StringFormat = "{0}";
        }

        public string Name;
        public string Title { get; set; }
        public string StringFormat { get; set; }
        public List<long> Rewards;
        public long InitialRequirement;
        public long MaxLevel;
    }
}
