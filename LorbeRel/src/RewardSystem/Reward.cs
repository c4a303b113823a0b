using System.Collections.Generic;
using LorbeRel.Merit;

namespace LorbeRel.RewardSystem
{
    public class Reward
    {
        public string Name { get; set; }
        /// <summary>
        /// The index of the outer list is taken as the requirements for that level. Reward can also be 'GreaterThan' ranked.
        /// </summary>
        private List<RequiredValuesContainer> Requirements { get; set; }
        /// <summary>
        /// The rewards returned for each level. When an index is not present, the reward at the index modulo the count is returned.
        /// </summary>
        private List<ValuesContainer> Rewards { get; set; }


        /// <summary>
        /// Put the factor for each next level in each index.
        /// </summary>
        private List<double> LevelFactors { get; set; }
        /// <summary>
        /// Specifies the max level of the reward.
        /// </summary>
        public long MaxLevel { get; set; }
        /// <summary>
        /// Set only by the level-factors constructor, and it switches GetRequiredValuesForLevel to
        /// the scaled mode.
        /// </summary>
        public RequiredValuesContainer FirstLevelRequirements;

        public Reward(string name, List<RequiredValuesContainer> requirements, List<ValuesContainer> rewards, long maxLevel = 0)
        {
            _Initialize(name, maxLevel);
            Requirements = requirements;
            Rewards = rewards;
            // Each reward container gets one LevelString entry, so claiming a reward also grants
            // one level.
            SetLevelUpInRewards();
        }

        public Reward(string name, string requiredKey, List<long> requiredValues, string rewardKey, List<long> rewards, RequiredExchange requiredExchange, long maxLevel = 0)
        {
            _Initialize(name, maxLevel);
            Requirements = new List<RequiredValuesContainer>();
            foreach (long val in requiredValues)
            {
                var requirement = new RequiredValuesContainer();
                // Each entry becomes one level's requirement: the key must be greater than the
                // value.
                requirement.AddRequirement(requiredKey, Value.Create(val, Scope.Local), requiredExchange, RequiredOperator.GreaterThan);
                Requirements.Add(requirement);
            }

            Rewards = new List<ValuesContainer>();
            foreach (long val in rewards)
            {
                var valuesContainer = ValuesContainer.CreateFor(rewardKey, Value.Create(val, Scope.Local));
                Rewards.Add(valuesContainer);
            }
            SetLevelUpInRewards();
        }

        public Reward(string name, List<double> levelFactors, long firstLevel, List<ValuesContainer> rewards, long maxLevel = 0)
        {
            _Initialize(name, maxLevel);

            FirstLevelRequirements = new RequiredValuesContainer();
            // The reward's own name is the required key, which must be greater than firstLevel.
            FirstLevelRequirements.AddRequirement(name, Value.Create(firstLevel, Scope.Local), RequiredExchange.Have, RequiredOperator.GreaterThan);

            LevelFactors = levelFactors;

            // Requirements stays null in this constructor. Fixed-list lookups would fail if
            // LevelFactors were empty.
            Rewards = rewards;
            SetLevelUpInRewards();
        }

        private void _Initialize(string name, long maxlevel)
        {
            Name = name;
            MaxLevel = maxlevel;
        }

        /// <summary>
        /// Add the key LevelString to each container in Rewards. It has a value of 1 in it.
        /// </summary>
        private void SetLevelUpInRewards()
        {
            foreach (var reward in Rewards)
            {
                reward.AddNewValue(LevelString, Value.Create(1, Scope.Local));
            }
            
        }

        public string LevelString { get { return Name + "Level"; } }


        /// <summary>
        /// Returns the ValuesContainer for the level input.
        /// </summary>
        /// <param name="level">The level for which to get the container</param>
        /// <returns>The container for this level</returns>
        internal ValuesContainer GetRewardForLevel(long level)
        {
            // Levels start at 1. Past the end, the list wraps: with 3 rewards, level 5 gives index
            // 4 % 3 = 1.
            int index = (int)level - 1;
            if (Rewards.Count > index)
            {
                return Rewards[index];
            }
            return Rewards[index%Rewards.Count];
        }
        /// <summary>
        /// Returns the RequiredValuesContainer for the level input.
        /// </summary>
        /// <param name="level">The level for which to get the container</param>
        /// <param name="maxLevel">The highest reachable level at which the requirements stay the same. If 0 it is assumed to be infinite.</param>
        /// <returns>The container for this level</returns>
        public RequiredValuesContainer GetRequiredValuesForLevel(long level, long maxLevel = 0)
        {
            int index = (int)level - 1;
            if (FirstLevelRequirements != null && LevelFactors != null && LevelFactors.Count > 0)
            {
                // Works on a copy so that scaling never changes FirstLevelRequirements itself.
                var reference = FirstLevelRequirements.GetCopy();
                // Applies the factors cumulatively, cycling through the list. With factors [2, 3]
                // and first level 10: level 2 is 20, level 3 is 60, level 4 is 120. Each step
                // truncates to long.
                for (int i = 0; i < level - 1; i++)
                {
                    int index2 = i % LevelFactors.Count;
                    foreach (var keyvaluePair in reference)
                    {
                        keyvaluePair.Value.Amount = (long)(keyvaluePair.Value.Amount * LevelFactors[index2]);
                    }
                }
                return reference;
            }
            if (Requirements.Count > index)
            {
                return Requirements[index];
            }
            // Wraps like the reward lookup. The maxLevel parameter is not read.
            return Requirements[index%Requirements.Count];
        }
    }
}
