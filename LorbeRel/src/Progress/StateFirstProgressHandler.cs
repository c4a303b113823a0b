/*
 * Callback signature for a state's first progress, carrying the values involved.
 */
using System;
using LorbeRel.Merit;

namespace LorbeRel.Progress
{
    public delegate void StateFirstProgressHandler(object sender, ValuesContainer values);
}
