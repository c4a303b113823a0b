using System.Linq;
using LorbeRel.Grip;
using static LorbeRel.Grip.Directions;
using LorbeRel.Util;

namespace LorbeRel.Entity
{
    /// <summary>
    /// The base for all Roads, from which the Road Builder can create other types.
    /// </summary>
    public class Road : SurfacedStructure
    {
        /// <summary>
        /// A bit mask for the Directions this Road is headed towards.
        /// </summary>
        public virtual long ToDirections { get; set; }

        /// <summary>
        /// A bit mask for the Directions this Road has neighbours towards.
        /// </summary>
        public long HasNeighboursToDirections { get; set; }
        
        /// <summary>
        /// Constructor for Road.
        /// </summary>
        public Road() : base()
        {
            // A road always covers exactly one tile, so its footprint is one by one.
            Width = 1;
            Height = 1;

            // The road occupies the Road surface and needs Land beneath it, so roads go on land
            // tiles and not on other roads.
            SurfaceBits = Surfaces.Road.BitIndexToLong<Surfaces>();
            NeedsSurfaceBits = Surfaces.Land.BitIndexToLong<Surfaces>();
        }

        /// <summary>
        /// Each Direction maps to one bit of ToDirections, so adding a direction twice or removing
        /// an absent one leaves the mask unchanged.
        /// </summary>
        public void SetDirection(Direction dir, bool removeDirection = false)
        {
            if (removeDirection)
            {
                ToDirections = ToDirections.RemoveBit(dir.BitIndexToLong<Direction>());
            }
            else
            {
                ToDirections = ToDirections.AddBit(dir.BitIndexToLong<Direction>());
            }
        }

    }

}
