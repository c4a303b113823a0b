using LorbeRel.Entity;

namespace LorbeRel.Grip
{
    /// <summary>
    /// An SurfaceGrid, these elements have tile clusters containing Surfaces that these elements occupy.
    /// </summary>
    public class SurfaceGrid : ElementGrid<TileStack<SurfaceTile>>
    {
        /// <summary>
        /// The placer is created lazily from the getter so it is in place when Initialize uses it
        /// during construction.
        /// </summary>
        SurfaceTilePlacer placer;
        public SurfaceTilePlacer Placer
        {
            get
            {
                if (placer == null)
                {
                    placer = new SurfaceTilePlacer(this);
                }

                return placer;
            }
        }
        
        public SurfaceGrid(int width, int height)
            : base(width, height, new TileStackFactory<SurfaceTile>())
        {
            // This runs after the base constructor has filled every cell, so the placer can cover
            // the whole grid with Land.
            Initialize();
        }

        private void Initialize()
        {
            Placer.InitializeSurfaceGrid(Surfaces.Land);
        }
        
        /// <summary>
        /// Gets the Structure that's placed on Surfaces at given index.
        /// </summary>
        /// <param name="index">The grid index.</param>
        /// <returns>Returns structure or null if not existing.</returns>
        public Structure GetStructureAt(GridIndex index)
        {
            // A null index gives null instead of throwing.
            if (index == null) return null;

            return GetStructureAt(index.U, index.V);
        }

        /// <summary>
        /// Gets the Structure that's placed on Surfaces at given U and V position.
        /// </summary>
        /// <param name="u">The U position.</param>
        /// <param name="v">The V position.</param>
        /// <returns>Returns structure or null if not existing.</returns>
        public Structure GetStructureAt(int u, int v)
        {
            var content = this.GetContent(u, v);

            // Content that is not a Structure also gives null.
            return content as Structure;
        }
    }
}
