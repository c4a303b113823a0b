using System.Linq;

namespace LorbeRel.Entity
{
    /// <summary>
    /// Structure, derrived from Entity. 
    /// </summary>
    public class Structure : Entity, Grip.ITileContent
    {
        /// <summary>
        /// This Structure's width in a tile grid.
        /// </summary>
        public virtual int Width { get; set; }
        /// <summary>
        /// This Structure's height in a tile grid.
        /// </summary>
        public virtual int Height { get; set; }
        
        /// <summary>
        /// Constructor for Structure.
        /// </summary>
        public Structure()
        {
        }

        /// <summary>
        /// Initialize this Structure.
        /// </summary>
        public override void Initialize()
        {
            // Entity's own setup runs first so that anything added after it can rely on the base
            // state already being in place.
            base.Initialize();       
        }
    }

    /// <summary>
    /// Structure that occupies Surfaces in tiles.
    /// </summary>
    public class SurfacedStructure : Structure, Grip.ISurfaceTileContent
    {
        /// <summary>
        /// This Structure's bit mask set to true for each Surface this Structure occupies.
        /// </summary>
        public virtual long SurfaceBits { get; set; }

        /// <summary>
        /// The bitmask that should be set on the tiles for this SurfacedStructure.
        /// This mask is used to determine what SurfacedStructures can be placed onto which others.
        /// </summary>
        public virtual long NeedsSurfaceBits { get; set; }

        /// <summary>
        /// Width and Height stay 0 and both surface masks stay 0 until a subclass or caller sets
        /// them.
        /// </summary>
        public SurfacedStructure() : base()
        { }

    }
}
