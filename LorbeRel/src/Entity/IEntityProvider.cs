/*
 * Declares entity lookup by id or by grid cell, plus a new-entity callback signature.
 */
using System.Collections.Generic;
using LorbeRel.Grip;

namespace LorbeRel.Entity
{
    public delegate void NewEntityEventHandler(EntityBase entity);

    public interface IEntityProvider
    {
        Entity Find(long id);
        List<Entity> FindOnGrid(GridIndex index);
    }
}
