/*
 * Callback signature for state progress, carrying only the sender.
 */
using System;

namespace LorbeRel.Progress
{
    public delegate void StateProgressedHandler(object sender);
    
}
