/*
 * Builds a grid enemy whose kind decides how it can be removed: poles and squid arms accept the
 * hammer, crabs, jellyfish and starfish the scoop, and any other kind gets neither bit from this
 * constructor.
 */
using LorbeRel.Entity;
using LorbeRel.Grip;
using LorbeRel.Util;

namespace BeachRush
{
	public class StandardEnemy : BREntity
	{
		public StandardEnemy(EntityType typeOfEnemy, LorbeRel.Grip.GridIndex position)
		{
			TypeString = typeOfEnemy.ToString();
			U = position.U;
			V = position.V;

			isScoopable = DetermineScoopable(typeOfEnemy);
			isHammerable = DetermineHammerable(typeOfEnemy);

			if (isHammerable) {
				acceptsInteractionFrom = acceptsInteractionFrom.AddBitAtIndex(InteractionType.Hammer);
			}
			if (isScoopable) {
				acceptsInteractionFrom = acceptsInteractionFrom.AddBitAtIndex(InteractionType.Scoop);
			}
		}

		private static bool DetermineHammerable(EntityType typeOfEnemy) {
			return typeOfEnemy == EntityType.Pole || typeOfEnemy == EntityType.SquidArm;
		}
		private static bool DetermineScoopable(EntityType typeOfEnemy) {
			return (typeOfEnemy == EntityType.Crab || typeOfEnemy == EntityType.JellyFish || typeOfEnemy == EntityType.StarFish);
		}
		/// <summary>
		/// Any accepted interaction destroys the enemy at once; this method awards no score.
		/// </summary>
		public override bool Interact(InteractionType interacttype) {

			if (CanInteract(interacttype))
			{
				Destroy();
				return true;
			}
			return false;
		}

	}
}
