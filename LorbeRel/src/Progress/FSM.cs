/*
 * Runs a state machine whose states are built lazily from a list of names and whose current state
 * falls back to the entry state on first read. Update feeds values into the current state, then
 * Transit asks that state for a transition. A transition pays the required values, raises
 * StateProgressFulfilled, fulfills the old state, adds the rewards and resets it. It then enters
 * the new state and calls Update again with a copy of the old values, so a chain of satisfied
 * transitions runs within one call. TransitionTable must be set before CurrentState is first read,
 * because entering a state reads its resolvings from it.
 */
using System.Collections.Generic;
using LorbeRel.Industry;
using System;
using LorbeRel.Merit;

namespace LorbeRel.Progress
{
	public class FSM : IProgressable
	{
		private IState currentState;

		private Dictionary<string, IState> states;

		public IState CurrentState 
		{
			// The first read sets the entry state and enters it with its resolvings, so the table
			// must already be assigned.
			get 
			{
				if (currentState == null)
				{
					currentState = this.EntryState;
					
					this.currentState.Enter(this.TransitionTable.GetResolvings(this.currentState.Name));
				}

				return this.currentState;
			}
			private set 
			{
				this.currentState = value;
			}
		}

		/// <summary>
		/// Only allowed before any state is current; afterwards changes must go through Transit so
		/// that payment, events and entry all happen.
		/// </summary>
		public void SetState(IState state)
		{
			if (this.currentState == null)
			{
				this.CurrentState = state;
			}
			else
			{
				throw new ArgumentException("Cannot set state like this, use Transit()");
			}
		}

		public IState EntryState
		{
			// An entry name missing from the state names makes this dictionary lookup throw
			// KeyNotFoundException.
			get { return this.States[this.entryStateName]; }
		}

		public Dictionary<string, IState> States
		{
			get 
			{
				// States are gathered on first access, after the constructor has stored the
				// delegate and provider, so both take part.
				if (this.states == null)
				{
					this.states = GatherStates();
				}

				return this.states;
			}
		}

		public virtual TransitionTable TransitionTable { get; set; }

		public event StateProgressFulfilledEventHandler StateProgressFulfilled;

		private IProvider stateProvider;

		protected string[] allStateNames;
		protected string entryStateName;

		public FSM(string[] stateNames, string entryState, IProvider stateFac = null, GatherStateDelegate stateDel = null) 
		{
			this.Initialize(stateNames, entryState);
			this.stateProvider = stateFac;
			this.StateGatheringDelegate = stateDel;
		}

		private void Initialize(string[] stateNames, string entryState)
		{
			this.allStateNames = stateNames;
			this.entryStateName = entryState;
		}

		public bool IsInState(string stateName)
		{
			return this.CurrentState.Name.Equals(stateName);
		}

		/// <summary>
		/// Tries the delegate first and uses its result only if it is non-null, then the provider,
		/// and otherwise builds a plain State.
		/// </summary>
		public virtual IState GatherState(string stateName)
		{
			if (this.StateGatheringDelegate != null)
			{
				IState gathered = this.StateGatheringDelegate(stateName);

				if (gathered != null)
				{
					return gathered;
				}
			}

			if (this.stateProvider != null)
			{
				return this.stateProvider.Get<IState>(stateName);
			}
			else
			{
				return new State(stateName);
			}
		}

		private Dictionary<string, IState> GatherStates()
		{
			Dictionary<string, IState> states = new Dictionary<string, IState>();

			foreach (string stateName in this.allStateNames)
			{
				IState state = GatherState(stateName);
				
				// A duplicate name in allStateNames makes Dictionary.Add throw ArgumentException.
				states.Add(stateName, state);
			}

			return states;
		}

		/// <summary>
		/// Progress first, then possibly transit, which may recurse into Update, then clear
		/// volatiles on whichever state is current at the end.
		/// </summary>
		public virtual void Update(ValuesContainer values)
		{
			this.CurrentState.Progress(values, false);

			Transit();

			this.CurrentState.ClearVolatiles();
		}

		public void Transit(string toState)
		{
			if (this.CurrentState.Name != toState)
			{
				// Forced moves skip paying the required values. Moving to the current state does
				// nothing; a state with no listed transition is entered with no rewards.
				Transit(this.CurrentState.GetResolvingValuesFor(toState) ?? new ResolvingValues(toState, new RequiredValuesContainer(), new ValuesContainer()), true);
			}		
		}

		public void Transit(ResolvingValues resolves = null, bool force = false)
		{
			// With no resolves given, the current state decides; null from it means no transition
			// is due yet.
			if (resolves == null)
			{
				resolves = this.CurrentState.GetTransitResolvingValues();
				
				if (resolves == null)
				{
					return;
				}
			}

			IState newState = this.States[resolves.NextState];

			// Forced transits and transitions without requirements take nothing from the current
			// values.
			if (resolves.RequiredValues != null && !force)
			{
				this.CurrentState.CurrentValues.SubtractValues(resolves.RequiredValues.ToPayValues(false));
			}

			// Snapshot of the old state's values without volatiles; it goes to listeners and
			// Fulfill and becomes the new state's first input.
			ValuesContainer values = new ValuesContainer();
			values.AddValues(this.CurrentState.CurrentValues);
			values.ClearVolatiles();

			if (this.StateProgressFulfilled != null)
			{
				this.StateProgressFulfilled(this, new StateProgressFulfilledEventArgs(newState, CurrentState, values, resolves.RewardValues));
			}

			this.CurrentState.Fulfill(newState, values, resolves.RewardValues);

			// Rewards are added after Fulfill has seen the snapshot and before the old state is
			// reset.
			this.CurrentState.CurrentValues.AddValues(resolves.RewardValues);

			this.CurrentState.Reset();

			this.CurrentState = newState;

			this.CurrentState.Enter(this.TransitionTable.GetResolvings(this.CurrentState.Name));
			
			// This nested Update can trigger another Transit, so consecutive satisfied transitions
			// resolve in one call.
			Update(values);
		}

		public void ClearGlobals(List<string> globals = null)
		{
			if (globals == null)
			{
				globals = new List<string>();
			}

			this.CurrentState.ClearGlobals(globals);
		}

		private List<string> dependencies;

		public virtual List<string> Dependencies
		{
			get
			{
				// Cached on first read, so transitions added to the table afterwards are not
				// reflected.
				if (this.dependencies == null)
				{
					this.dependencies  = this.TransitionTable.FindAllDependentValues();
				}

				return this.dependencies;
			}
		}

		public GatherStateDelegate StateGatheringDelegate;

		public Value GetCurrentStateValue(string key)
		{
			return this.CurrentState.CurrentValues.GetValue(key);
		}

		public long GetCurrentStateValueAmount(string key)
		{
			return this.CurrentState.CurrentValues.GetValueAmount(key);
		}
	}
}
