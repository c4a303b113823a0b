/*
 * Contract for one state of the machine, holding its current values and the resolving options that
 * lead to next states. Enter receives those options, Progress feeds added values in, and Fulfill
 * passes control to the next state with leftover and reward containers. Events report entering,
 * first progress, each progress and fulfilment.
 */
using System;
using System.Collections.Generic;
using LorbeRel.Merit;

namespace LorbeRel.Progress
{
    /// <summary>
    /// Main interface for representing the state of the program for FSM
    /// </summary>
    public interface IState
    {
        event StateProgressFulfilledEventHandler StateProgressFulfilled;
        event StateFirstProgressHandler StateFirstProgress;
        event StateEnteredHandler StateEntered;
        event StateProgressedHandler StateProgressed;
        string Name { get; set; }
        int Id { get; set; }
        ValuesContainer CurrentValues { get; set; }
        List<ResolvingValues> Resolves { get; set; }

        void Progress(ValuesContainer addedValues, bool isRecursive = false);
        void Enter(List<ResolvingValues> resolves);
        void Fulfill(IState nextState, ValuesContainer rest, ValuesContainer reward);
        void Reset();
        void ClearVolatiles();
        void ClearGlobals(List<string> globals);

        ResolvingValues GetTransitResolvingValues();
        ResolvingValues GetResolvingValuesFor(string stateName);
    }
}
