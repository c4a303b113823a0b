/*
 * Carries one completed transition: the state left, the state entered, leftover values and reward
 * values.
 */
using System;
using LorbeRel.Merit;

namespace LorbeRel.Progress
{
    public class StateProgressFulfilledEventArgs : EventArgs
    {
        public ValuesContainer RestValues { get; set; }
        public ValuesContainer RewardValues { get; set; }
        public IState NewState { get; set; }
        public IState OldState { get; set; }


        /// <summary>
        /// Takes the new state before the old one; passing them in the other order reverses the
        /// reported transition without any error.
        /// </summary>
        public StateProgressFulfilledEventArgs(IState newState, IState oldState, ValuesContainer rest, ValuesContainer reward)
        {
            OldState = oldState;
            NewState = newState;
            RestValues = rest;
            RewardValues = reward;
        }

    }
}
