/*
 * Base game entity that starts with one health and keeps a bit mask of the interaction types it
 * accepts. Interact and CanInteract both just test the bit at the given InteractionType's index,
 * and Move reports false unless overridden.
 */
using LorbeRel.Entity;
using LorbeRel.Grip;
using LorbeRel.Root;
using LorbeRel.Util;

namespace BeachRush
{
    public class BREntity : Entity
    {
        protected long acceptsInteractionFrom;
        public bool isScoopable;
        public bool isHammerable;
        public bool isCollectible;
        public bool isMoveable;

        public BREntity()
        {
            Health = 1;
        }

        public virtual bool Move(bool mayTurnAround = false)
        {
            return false;
        }

        public virtual bool Interact(InteractionType interacttype)
        {
            return acceptsInteractionFrom.HasBitAtIndex<long, InteractionType>(interacttype);
        }

        public virtual bool CanInteract(InteractionType interacttype)
        {
            return acceptsInteractionFrom.HasBitAtIndex<long, InteractionType>(interacttype);
        }
    }
}
