/*
 * Signature for producing a state object from its name.
 */
using System;

namespace LorbeRel.Progress
{
    public delegate IState GatherStateDelegate(string stateName);
}
