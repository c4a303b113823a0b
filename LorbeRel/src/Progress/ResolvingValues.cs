using System;
using LorbeRel.Merit;

namespace LorbeRel.Progress
{
    /// <summary>
    /// Responsible for keeping track of the State's transitionvalues
    /// </summary>
    public class ResolvingValues
    {
        public string NextState;

        public RequiredValuesContainer RequiredValues;
        public ValuesContainer RewardValues;

        /// <summary>
        /// Stores the given containers by reference; use GetCopy before changing them.
        /// </summary>
        public ResolvingValues(string nextState, RequiredValuesContainer requirements, ValuesContainer rewards)
        {
            NextState = nextState;
            RequiredValues = requirements;
            RewardValues = rewards;
        }

        /// <summary>
        /// Returns a copy of the current state resolvingvalues. If some function needs to change the 
        /// state resolvings, call this copy.
        /// </summary>
        /// <returns></returns>
        public ResolvingValues GetCopy()
        {
            // Deep copy: each required and reward Value is cloned, so changing the copy leaves the
            // table untouched.
            RequiredValuesContainer newRequire = new RequiredValuesContainer();
            foreach (var ent in this.RequiredValues)
            {
                // Exchange and operator are carried over, so the copied requirement tests the same
                // way.
                newRequire.AddRequirement(ent.Key, ent.Value.ReqValue.GetCopy(), ent.Value.Exchange, ent.Value.Operator);
            }

            ValuesContainer newReward = new ValuesContainer();

            foreach (var ent in this.RewardValues)
            {
                newReward.AddNewValue(ent.Key, ent.Value.GetCopy());
            }

            ResolvingValues copy = new ResolvingValues(NextState, newRequire, newReward);
            return copy;
        }
    }
}
