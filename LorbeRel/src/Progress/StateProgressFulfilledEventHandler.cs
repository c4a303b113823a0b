/*
 * Callback signature for the state-fulfilled event, carrying the transition details.
 */
using System;

namespace LorbeRel.Progress
{
    public delegate void StateProgressFulfilledEventHandler(object sender, StateProgressFulfilledEventArgs args);
}
