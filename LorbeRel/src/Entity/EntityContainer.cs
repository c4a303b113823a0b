/*
 * A List of Entity that tracks entities inside one owner entity. Adds skip the owner (compared
 * with ==) and go through ListExtensions.AddDistinct. The bulk methods loop over the single-item
 * ones.
 */
using System.Collections.Generic;
using LorbeRel.Grip;
using LorbeRel.Util;

namespace LorbeRel.Entity
{
    /// <summary>
    /// Keeps track of other Entities positionally contained in this one.
    /// </summary>
    public class EntityContainer: List<Entity>
    {
        /// <summary>
        /// The owner given to the constructor; AddEntityInRange checks against it so that an entity
        /// is not added to its own container.
        /// </summary>
        private Entity Self;
        public EntityContainer(Entity self)
        {
            Self = self;
        }
        public void AddEntityInRange(Entity entity)
        {
            if (entity == Self)
            {
                return;
            }
            ListExtensions.AddDistinct(this, entity);
        }
        public void AddEntitiesInRange(IEnumerable<Entity> entities)
        {
            foreach (Entity entity in entities)
            {
                AddEntityInRange(entity);
            }
        }

        /// <summary>
        /// List.Remove drops only the first equal element and does nothing if there is none.
        /// </summary>
        public void RemoveEntityInRange(Entity entity)
        {
            Remove(entity);
        }
        
        public void RemoveEntitiesInRange(IEnumerable<Entity> entities)
        {
            foreach (Entity entity in entities)
            {
                RemoveEntityInRange(entity);
            }
        }

    }
}
