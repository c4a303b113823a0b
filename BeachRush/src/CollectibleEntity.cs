/*
 * Places a tappable collectible on a grid cell; a successful tap credits one item of its kind to
 * the player, counts it on the current game state and removes the entity.
 */
using System.Resources;
using LorbeRel.Entity;
using LorbeRel.Grip;
using LorbeRel.Industry;
using LorbeRel.Merit;
using LorbeRel.Progress;
using LorbeRel.RewardSystem;
using LorbeRel.Util;

namespace BeachRush
{
    public class CollectibleEntity : BREntity
    {
        private CollectibleTypes _collectibleType;
        private int _state;
        public CollectibleTypes CollectibleType
        {
            get { return _collectibleType; }
            set { _collectibleType = value; }
        }

        public virtual int State
        {
            get { return _state; }
            set { _state = value; }
        }

        public override string TypeString
        {
            get { 
                return CollectibleType.ToString(); }
            // The getter derives the name from CollectibleType, so a value set here does not
            // change what the getter returns.
            set { base.TypeString = value; }
        }

        public CollectibleEntity(CollectibleTypes ctype, LorbeRel.Grip.GridIndex position)
        {
            CollectibleType = ctype;

            U = position.U;
            V = position.V;
            isCollectible = true;

            // Tap is the only interaction bit this constructor adds.
            acceptsInteractionFrom = acceptsInteractionFrom.AddBitAtIndex(InteractionType.Tap);
        }

        public bool Collect()
        {
            return Interact(InteractionType.Tap);
        }

        public override bool Interact(InteractionType typeOfInteraction)
        {
            if (CanInteract(typeOfInteraction))
            {
                
                (IocContainer.GetStatic<IPlayer>() as IPlayer).AddToCollectibles(CollectibleType, 1);

                BRGameState.Current.ItemsCollected+=1;

                // The entity is destroyed only after the player and game state have been credited;
                // a rejected interaction changes nothing and returns false.
                Destroy();

                return true;
            }

            return false;
        }
    }
}
