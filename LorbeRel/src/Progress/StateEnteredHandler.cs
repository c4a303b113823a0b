/*
 * Callback signature for entering a state; OutpostMediatorBase subscribes to it.
 */
using System;

namespace LorbeRel.Progress
{
    public delegate void StateEnteredHandler(object sender);
}
