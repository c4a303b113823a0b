using System;
using System.Collections.Generic;
using System.Linq;
using LorbeRel.Merit;
using LorbeRel.Outpost;

namespace LorbeRel.Progress
{
    /// <summary>
    /// Represents the current installed state of the player. What is he doing right now (e.g. Idle) and what is he going to do.
    /// </summary>
    public class State : IState
    {
        /// <summary>
        /// Current ValueContainer for this state.
        /// </summary>
        public ValuesContainer CurrentValues {get; set; }

        /// <summary>
        /// The name of this value container. Used to find state on reconnect.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// A number for this state, read by MovingEntity.CurrentStateNameOf.
        /// </summary>
        public int Id { get; set; }
        
        /// <summary>
        /// This state's resolving values.
        /// </summary>
        public List<ResolvingValues> Resolves { get; set; }

        /// <summary>
        /// Event for when a state has been progressed to a enough high values to go to another state.
        /// </summary>
        public event StateProgressFulfilledEventHandler StateProgressFulfilled;

        /// <summary>
        /// Event for when a state has been progressed first time with multiple values.
        /// </summary>
        public event StateFirstProgressHandler StateFirstProgress;

        /// <summary>
        /// Event for when a state has been entered. (Started).
        /// </summary>
        public event StateEnteredHandler StateEntered;

        /// <summary>
        /// Event for when a state has been progressed.
        /// </summary>
        public event StateProgressedHandler StateProgressed;

        /// <summary>
        /// Whether this state has already progressed this cycle.
        /// </summary>
        public bool HasProgressed = false;
        
        /// <summary>
        /// Constructor for a State.
        /// </summary>
        /// <param name="name">The name of this state. The default name is used to find state on 'reconnecting' to an existing game.</param>
        public State(string name = "") 
        {
            // The empty default name means such a state cannot be found by name when reconnecting.
            Name = name;
            CurrentValues = new ValuesContainer();
        }

        /// <summary>
        /// Progress this state with a single Value.
        /// </summary>
        /// <param name="key">The Value key to progress.</param>
        /// <param name="singleValue">The Value to add the key by.</param>
        public void Progress(string key, Value singleValue)
        {
            // A new container is built on each call, so the caller's Value is added without
            // touching any shared container.
            ValuesContainer valuesList = new ValuesContainer();

            valuesList[key] = singleValue;

            // Single values always go in as non-recursive progress.
            Progress(valuesList, false);
        }

        /// <summary>
        /// This method is called to progress a State.
        /// </summary>
        /// <param name="addedValues">The added values.</param>
        /// <param name="isRecursive">Whether this progress is recursive.</param>
        public virtual void Progress(ValuesContainer addedValues, bool isRecursive = false)
        {
            // If first cycle, mark this state as progressed
            if (!HasProgressed)
            {
                // The flag is set before the event is raised, so any progress made from inside a
                // handler does not raise StateFirstProgress a second time.
                HasProgressed = true;

                // Invoke event
                if (StateFirstProgress != null) StateFirstProgress(this, addedValues);
            }

            // Translate added Values
            TranslateProgress(addedValues, isRecursive);

            // Add values to current values
            CurrentValues.AddValues(addedValues);


            // Notify others of changes
            if (StateProgressed != null) StateProgressed(this);
        }

        /// <summary>
        /// This method is called to translate State/Entity values.
        /// </summary>
        /// <param name="addedValues">The added values.</param>
        public virtual void TranslateProgress(ValuesContainer addedValues, bool isRecursive = false)
        {
            // This method is intended to be overriden to translate added progress to internal values & company.
        }

        /// <summary>
        /// Called when this state has been entered.
        /// </summary>
        public virtual void Enter(List<ResolvingValues> resolvings)
        {
            // Each entry is copied, so later changes to the state's resolves do not affect the
            // caller's list, and vice versa. A null list throws here.
            List<ResolvingValues> resolvingsCopy = new List<ResolvingValues>();
            foreach (ResolvingValues rv in resolvings)
            {
                resolvingsCopy.Add(rv.GetCopy());
            }

            Resolves = resolvingsCopy;

            // Resolves is already set by the time StateEntered listeners run.
            if (StateEntered != null) StateEntered(this);                                                                                                                                                                                                      
        }

        /// <summary>
        /// This method is called to let listeners jump to another state using a EventArg.
        /// </summary>
        /// <param name="nextState">The state to go to.</param>
        /// <param name="rest">Rest value to set on current Balance before going to next state.</param>
        public virtual void Fulfill(IState nextState, ValuesContainer rest, ValuesContainer reward)
        {
            // Only the event is raised here. Moving to the next state is up to the listeners.
            if (StateProgressFulfilled != null) StateProgressFulfilled(this, new StateProgressFulfilledEventArgs(nextState, this, rest, reward));
        }

        /// <summary>
        /// Reset this state. This will allow the state to be properly progressed again.
        /// </summary>
        public virtual void Reset()
        {
            // A new container is assigned, so anyone still holding the old CurrentValues keeps the
            // old values.
            HasProgressed = false;
            this.CurrentValues = new ValuesContainer();
        }

        /// <summary>
        /// Clears all volatile values.
        /// </summary>
        public void ClearVolatiles()
        {
            this.CurrentValues.ClearVolatiles();
        }

        public void ClearGlobals(List<string> globalsToClear)
        {
            CurrentValues.ClearGlobals(globalsToClear);
        }

        /// <summary>
        /// Get a ResolvingValues's NextState value for transition from this State into CurrentValues of the RV with matching NextState.
        /// </summary>
        /// <returns>The NextState value.</returns>
        public ResolvingValues GetTransitResolvingValues()
        {
            // The first match in list order wins, so put the more specific requirements first.
            // This throws if Enter has not run, because Resolves is still null.
            foreach (ResolvingValues rv in Resolves)
            {
                if (CurrentValues.MatchesUpToValues(rv.RequiredValues))
                {
                    return rv;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the transit ResolvingValues for given stateName.
        /// </summary>
        /// <param name="stateName"></param>
        /// <returns></returns>
        public ResolvingValues GetResolvingValuesFor(string stateName)
        {
            // Any duplicate NextState entries after the first one are ignored.
            return Resolves.FirstOrDefault(x => x.NextState == stateName);
        }
    }
}
