/*
 * Tool pieces for the next queue that act only on a given cell, through BRGameState.Current, with
 * the interaction their subclass names. They never dig and never collect.
 */
using LorbeRel.Grip;

namespace BeachRush
{
    /// <summary>
    /// A tool piece that removes the enemy on a cell it fits.
    /// </summary>
    public abstract class NextTool : NextType
    {
        protected abstract InteractionType Interaction { get; }

        public bool CheckAction(GridIndex index)
        {
            // A null index, the random-placement case for ditch pieces, fails before BRGameState
            // is asked.
            return index != null && BRGameState.Current.CanInteractAtIndex(index, Interaction);
        }

        public bool TryAction(GridIndex index)
        {
            return index != null && BRGameState.Current.InteractEntity(index, Interaction);
        }

        public bool TryCollect()
        {
            return false;
        }

        public NextType GetCopy()
        {
            // A shallow copy is enough, since the subclasses add no fields, only the interaction.
            return (NextType)MemberwiseClone();
        }

        public void Randomize()
        {
        }

        public override bool Equals(object obj)
        {
            // Equality is by runtime type alone, so any two Hammers match and a Hammer never
            // matches a BlueScoop.
            return obj != null && obj.GetType() == GetType();
        }

        public override int GetHashCode()
        {
            return GetType().GetHashCode();
        }
    }

    public class BlueScoop : NextTool
    {
        protected override InteractionType Interaction
        {
            get { return InteractionType.Scoop; }
        }
    }

    public class Hammer : NextTool
    {
        protected override InteractionType Interaction
        {
            get { return InteractionType.Hammer; }
        }
    }
}
