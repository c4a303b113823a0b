/*
 * Exposes its floods and events raised as a flood enters or leaves.
 */
using System;
using System.Collections.Generic;

namespace BeachRush
{
    public interface IFloodContainer
    {
        List<Flood> Floods { get; set; }
        event EventHandler OnFloodLeaves;
        event EventHandler OnFloodEnters;
    }
}
