/*
 * Builds an FSM with exactly one state, which serves as both the only state and the entry state.
 * Its transition table is built on first read and holds one transition for that state, with empty
 * required and value containers. Update only advances the current state's values and then clears
 * its volatiles.
 */
using System;
using LorbeRel.Industry;
using LorbeRel.Merit;

namespace LorbeRel.Progress
{
    /// <summary>
    /// FSM with only one static state. Can be used to avoid special case in application.
    /// </summary>
    public class FSMSingleState : FSM
    {
        private TransitionTable transitionTable;

        public override TransitionTable TransitionTable
        {
            get
            {
                // Assigning null through the setter makes the next read rebuild this default
                // table.
                if (transitionTable == null)
                {
                    transitionTable = CreateTransitionTable();
                }
                return transitionTable;
            }
            set
            {
                this.transitionTable = value;
            }
        }

        private TransitionTable CreateTransitionTable()
        {
            var transitions = new TransitionTable();
            transitions.AddTransition(entryStateName, new ResolvingValues(entryStateName, new RequiredValuesContainer(), new ValuesContainer()));
             return transitions;
        }

        /// <summary>
        /// Progresses the state's values; the self-transition never fires, so the state is never
        /// left or reset.
        /// </summary>
        public override void Update(ValuesContainer values)
        {
            this.CurrentState.Progress(values, false);
            this.CurrentState.ClearVolatiles();
        }

        public IState State
        {
            get
            {
                return States[entryStateName];
            }
        }

        public ResolvingValues StateResolvingValues
        {
            get
            {
                return this.State.Resolves[0];
            }
        }

        /// <summary>
        /// The same name is passed as the one-element state list and as the entry state, which
        /// State and the transition table both rely on.
        /// </summary>
        public FSMSingleState(string stateName, IProvider stateProvider = null): base(CreateSingleStateArray(stateName), stateName, stateProvider)
        {
        }

        public static string[] CreateSingleStateArray(string statename)
        {
            return new string[] {statename};
        }
    }
}
