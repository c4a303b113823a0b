/*
 * Describes one kind of beach collectible as a reward state machine with a title, an appearance
 * weight per million draws, and the enum kind found by matching the reward's name. It adds the
 * Pearls value to the keys the reward system tracks and reports the amount the next level of the
 * reward requires.
 */
using System;
using System.Collections.Generic;
using LorbeRel.Entity;
using LorbeRel.Merit;
using LorbeRel.RewardSystem;

namespace BeachRush
{
    public class Collectible :RewardFSM
    {
        List<string> dependencies;
        private string _title;
        private int _appearancesPerMillion;
        private CollectibleTypes _collectibleType;

        public Collectible(Reward reward, string title, int perMillions):base(true, RequiredExchange.OnePiece, reward)
        {
            Title = title;
            AppearancesPerMillion = perMillions;
            // The reward name is compared case-insensitively with each enum name; if none matches,
            // CollectibleType keeps the enum's default value.
            foreach (CollectibleTypes t in Enum.GetValues(typeof(CollectibleTypes)))
            {
                if (reward.Name.ToLower() == t.ToString().ToLower())
                {
                    CollectibleType = t;
                }
            }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public int AppearancesPerMillion
        {
            get { return _appearancesPerMillion; }
            set { _appearancesPerMillion = value; }
        }

        public CollectibleTypes CollectibleType
        {
            get { return _collectibleType; }
            private set { _collectibleType = value; }
        }

        public override List<string> Dependencies
        {
            get
            {
                // Only the first access stores the base list in the field and appends the Pearls
                // key; later accesses skip the append.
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
                    // Reads the requirements of the level after CurrentLevel, so the amount is the
                    // threshold for reaching the next level.
                    Dictionary<string, RequiredValue> requiredValues =
                            _Reward.GetRequiredValuesForLevel(CurrentLevel + 1);
                    return requiredValues[_Reward.Name].Amount;
                }catch (Exception)
                {
                    // Any failure, such as no entry under this reward's name, is reported as -1
                    // instead of throwing.
                    return -1;
                }
            }
        }
    }
    
}
