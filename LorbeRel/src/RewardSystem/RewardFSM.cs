/*
 * Tracks one reward's level with a Collecting entry state and, when user interaction is on, an
 * AwaitingCollection state. Without interaction, Collecting transits to itself; with interaction,
 * it goes to AwaitingCollection and back, and Collect supplies the user action needed for the
 * return. On the entry state's first progress, the current level is read and the next level's
 * requirements are set. On entering the collecting state, the next level's reward is attached and,
 * with interaction, a user-action requirement is added. LevelUp is raised when the collecting
 * state's progress is fulfilled.
 */
using System.Collections.Generic;
using LorbeRel.Merit;
using LorbeRel.Outpost;
using System.Linq;
using LorbeRel.Progress;
using System;

namespace LorbeRel.RewardSystem
{
	public class RewardFSM : FSM
	{
		public event EventHandler LevelUp;
		public static readonly string Collecting = "Collecting";
		public static readonly string AwaitingCollection = "AwaitingCollection";

		public long CurrentLevel { get; set; }
		public long CurrentValue { get; set; }

		private RequiredValuesContainer DetermineRequirementsForNextLevel()
		{
			return this._Reward.GetRequiredValuesForLevel(this.CurrentLevel + 1, 0);
		}

		public long MaxLevel
		{
			get { return this._Reward.MaxLevel; }
		}
		public Reward _Reward { get; set; }
		
		public bool IsAwaitingCollection
		{
			get { return this.IsInState(AwaitingCollection); } 
		}

		private string CollectingStateName
		{
			// Without interaction this is Collecting, the entry state, so CollectingState and
			// EntryState are the same object.
			get { return this.UserInteraction ? AwaitingCollection : Collecting; }
		}

		private bool UserInteraction { get; set; }
		private RequiredExchange RequirementExchange { get; set; }

		protected IState CollectingState
		{
			get { return this.States[this.CollectingStateName]; }
		}

		/// <summary>
		/// The base constructor runs before UserInteraction is set, which is why the state names
		/// come from the static GetStateNames argument.
		/// </summary>
		public RewardFSM(bool withUserInteraction, RequiredExchange requirementExchange,  Reward reward) : base(GetStateNames(withUserInteraction), Collecting)
		{
			this.UserInteraction = withUserInteraction;
			this.RequirementExchange = requirementExchange;
			this._Reward = reward;

			// Must follow setting UserInteraction, since CollectingStateName depends on it.
			this.CreateTransitionTable();
			this.SetEvents();
		}

		private void CreateTransitionTable()
		{
			TransitionTable transitionTable = new TransitionTable();

			if (this.UserInteraction)
			{
				ResolvingValues awaitingToCollect = new ResolvingValues(this.entryStateName, new RequiredValuesContainer(), new ValuesContainer());
				transitionTable.AddTransition(AwaitingCollection, awaitingToCollect);
			}
			// The entry state's transition goes to itself without interaction, or to
			// AwaitingCollection with it.
			ResolvingValues collectingToAwaiting = new ResolvingValues(this.CollectingStateName, new RequiredValuesContainer(), new ValuesContainer());
			transitionTable.AddTransition(this.entryStateName, collectingToAwaiting);

			this.TransitionTable = transitionTable;
		}

		private static string[] GetStateNames(bool userInteraction)
		{
			var list = new List<string>();

			list.Add(Collecting);

			if (userInteraction)
			{
				list.Add(AwaitingCollection);
			}

			return list.ToArray();
		}

		public void Collect()
		{
			// Only acts while waiting for collection; otherwise the call does nothing.
			if (this.UserInteraction && this.IsInState(AwaitingCollection))
			{
				// The answer is sent as a volatile value, in the scope FSM.Update clears through
				// ClearVolatiles after the transit step.
				this.Update(ValuesContainer.CreateFor(FSMStrings.UserAction, Value.Create(UserActions.Yes, Scope.Volatile)));
			}
		}

		public bool IsAtMaximumLevel()
		{
			// A MaxLevel of 0 means no cap; with MaxLevel 5, level 5 or higher counts as maximum.
			return this._Reward.MaxLevel != 0 && this.CurrentLevel >= this._Reward.MaxLevel;
		}

		private void SetEvents()
		{
			this.EntryState.StateFirstProgress += new StateFirstProgressHandler(EntryState_FirstProgress);
			this.EntryState.StateProgressed += new StateProgressedHandler(EntryState_StateProgressed);
			this.CollectingState.StateEntered += new StateEnteredHandler(CollectingState_StateEntered);
			this.CollectingState.StateProgressFulfilled +=new StateProgressFulfilledEventHandler(CollectingState_StateProgressFulfilled);
		}

		void EntryState_StateProgressed(object sender)
		{
			// Mirrors the amount stored under the reward's name into CurrentValue after each
			// progress.
			this.CurrentValue = this.GetCurrentStateValueAmount(_Reward.Name);
		}

		void CollectingState_StateProgressFulfilled(object sender, StateProgressFulfilledEventArgs args)
		{
			if (this.LevelUp != null)
			{
				this.LevelUp(this, EventArgs.Empty);
			}
		}

		void CollectingState_StateEntered(object sender)
		{
			this.SetCollectingStateResolves(sender as State);
		}

		/// <summary>
		/// The return transition to Collecting carries the reward for CurrentLevel + 1.
		/// </summary>
		void SetCollectingStateResolves(State state)
		{
			ResolvingValues toCollecting = state.GetResolvingValuesFor(Collecting);
			toCollecting.RewardValues = this._Reward.GetRewardForLevel(this.CurrentLevel + 1);

			if (this.UserInteraction)
			{
				// In Pay mode, the next level's cost is charged on collection instead of a
				// Have-style check; the user-action requirement is added in both modes.
				if (this.RequirementExchange == RequiredExchange.Pay)
				{
					toCollecting.RequiredValues = DetermineRequirementsForNextLevel();
				}

				toCollecting.RequiredValues.AddRequirement(FSMStrings.UserAction, Value.Create(UserActions.Yes, Scope.Local), RequiredExchange.Pay, RequiredOperator.Equals);
			}
		}

		void EntryState_FirstProgress(object sender, ValuesContainer values)
		{
			// Level is taken from the incoming values; at level 2, the requirements below are
			// those for level 3.
			this.CurrentLevel = values.GetValueAmount(this._Reward.LevelString);

			ResolvingValues toCollecting = (sender as State).GetResolvingValuesFor(this.CollectingStateName);
			toCollecting.RequiredValues = DetermineRequirementsForNextLevel();

			// The level must stay below MaxLevel to advance; LessThan is inclusive, so the bound is
			// MaxLevel - 1. No cap is added when MaxLevel is 0 or less.
			if (this._Reward.MaxLevel > 0)
			{
				toCollecting.RequiredValues.AddRequirement(this._Reward.LevelString, Value.Create(this._Reward.MaxLevel - 1, Scope.Local), RequiredExchange.Have, RequiredOperator.LessThan);
			}
		}

		private List<string> dependencies;

		/// <summary>
		/// Only the reward's amount and level are requested from a container, replacing the base
		/// table-derived list.
		/// </summary>
		public override List<string> Dependencies
		{
			get
			{
				if (this.dependencies == null)
				{
					this.dependencies = new List<string>();

					this.dependencies.Add(this._Reward.Name);
					this.dependencies.Add(this._Reward.LevelString);
				}

				return this.dependencies;
			}
		}
	}
}
