/*
 * Contract for an entity with a range value, a container of entities in range, and grid indices in
 * range.
 */
using System;
using LorbeRel.Grip;

namespace LorbeRel.Entity
{
    public interface IRangedEntity
    {
        long Range { get; set; }
        EntityContainer EntitiesInRange { get; set; }
        System.Collections.Generic.List<GridIndex> IndicesInRange { get; set; }
    }
}
