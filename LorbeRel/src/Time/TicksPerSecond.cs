/*
 * Names each rate slot; the numeric values index GameTime's rate table, accumulators and flags.
 */
using System;

namespace LorbeRel.Time
{
    public enum TicksPerSecond { Ticks120 = 0, Ticks60 = 1, Ticks32 = 2, Ticks15 = 3, Ticks7 = 4, Ticks4 = 5, Ticks2 = 6, TickPerSecond = 7, Half = 8, Quarter = 9, Tick = 10 }
}
