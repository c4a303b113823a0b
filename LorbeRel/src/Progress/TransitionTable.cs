using System;
using System.Collections.Generic;
using System.Linq;
using LorbeRel.Merit;
using LorbeRel.Util;

namespace LorbeRel.Progress
{
    /// <summary>
    /// Main functionality of the FSM, containing all states to transits to and the requirements for that.
    /// </summary>
    public class TransitionTable : Dictionary<string, List<ResolvingValues>>
    {
        /// <summary>
        /// A missing key yields a new empty list that is not stored, so adding to it does not
        /// change the table.
        /// </summary>
        public List<ResolvingValues> GetResolvings(string key)
        {
            if (!ContainsKey(key))
                return new List<ResolvingValues>();
            return this[key];
        }

        /// <summary>
        /// Returns the first transition from fromState to toState, or null if the source or the
        /// target is unknown.
        /// </summary>
        public ResolvingValues GetTransition(string fromState, string toState)
        {

            if (!ContainsKey(fromState))
                return null;

            List<ResolvingValues> resolvingValues = this[fromState];
            foreach (ResolvingValues state in resolvingValues)
            {
                if (state.NextState.Equals(toState))
                    return state;
            }

            return null;

        }

        /// <summary>
        /// Adds a new transition to transitions.
        /// </summary>
        /// <param name="state1">State to transit to.</param>
        /// <param name="resolving">Values Resolving the progress to transit to state.</param>
        public void AddTransition(string state1, ResolvingValues resolving)
        {
            // Creates the list for a source state on first use; adding the same transition again
            // stores a duplicate.
            if (!Keys.Contains(state1))
                this.Add(state1, new List<ResolvingValues>());
                this[state1].Add(resolving);

        }

        /// <summary>
        /// Tries to resolve the next state according to the state current values.
        /// Returns null if cannot find any transitions from current state to matching resolvingvalues.
        /// </summary>
        /// <param name="currentState"></param>
        /// <returns></returns>
        public ResolvingValues GetNextStateNameIfResolved(IState currentState)
        {
            // A state with no outgoing transitions is never resolved.
            if (!ContainsKey(currentState.Name))
                return null;

            List<ResolvingValues> resolvingValues = this[currentState.Name];
            foreach (ResolvingValues state in resolvingValues)
            {
                // List order decides priority: the first transition whose requirements are all met
                // wins, even if later ones also match.
                if (currentState.CurrentValues.MatchesUpToValues(state.RequiredValues)) 
                    return state;

                
            }

            return null;
            


        }

        /// <summary>
        /// Sources come first, then targets, with duplicates dropped, so a state that only appears
        /// as a target is still listed.
        /// </summary>
        public List<string> FindAllStates()
        {
            List<string> lst = new List<string>();
            foreach (var key in this.Keys)
            {
                lst.AddDistinct(key);
            }
            foreach (var values in this.Values)
            {
                foreach (var state in values)
                {
                    lst.AddDistinct(state.NextState);
                }
            }

            return lst;
        }

        /// <summary>
        /// Collects every value key used by any requirement or reward, without duplicates.
        /// </summary>
        public List<string> FindAllDependentValues()
        {
            List<string> lst = new List<string>();
            string entry;
            foreach (var values in this.Values)
            {
                foreach (var state in values)
                {
                    foreach (var ent in state.RequiredValues.Keys)
                    {
                        entry = ent;
                        lst.AddDistinct(entry);
                    }
                    foreach (var ent in state.RewardValues.Keys)
                    {
                        entry = ent;
                        lst.AddDistinct(entry);
                    }
                }
            }
            return lst;
        }
    }
}
