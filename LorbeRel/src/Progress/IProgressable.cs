/*
 * Contract for objects updated from a values container, listing the value keys they depend on.
 */
using System;
using System.Collections.Generic;
using LorbeRel.Merit;

namespace LorbeRel.Progress
{
    public interface IProgressable
    {
        void Update(ValuesContainer values);

        List<string> Dependencies { get; }
    }
}
