/*
 * Moving entity with fields for an entity provider and a target.
 */
using LorbeRel.Entity;

namespace LorbeRel.Entity {
    public abstract class TargetingUnit : MovingEntity {
        protected IEntityProvider entityProvider;
        protected Entity targetEntity;
    }
}
