/*
 * Declares delegate shapes for dying notifications and for grid collision searches that append to
 * a list and share a ref counter.
 */
using System.Collections.Generic;
using LorbeRel.Grip;


namespace LorbeRel.Entity
{
    public delegate void DyingEventHandler(object sender, DyingEventArgs args);

    public delegate void FindCollisionsDelegate(GridIndex currentIndex, List<EntityBase> result, Line line, ref int collisionsLeft);
}
