using LorbeRel.Industry;
using LorbeRel.Util;

namespace LorbeRel.Grip
{
    /// <summary>
    /// Manages surface tiles on a surface grid. Surface tiles are tiles
    /// on the map with the knowledge about which tiles are allowed to
    /// be landed on and so on.
    /// </summary>
    public class SurfaceTilePlacer : TilePlacer<SurfaceTile>
    {
        #region NewInitAndCreation

        public SurfaceTilePlacer(ElementGrid<TileStack<SurfaceTile>> grid)
            : base(grid)
        {
        }

        /// <summary>
        /// Checks a temporary tile with Id 0 at the given position. Nothing is placed.
        /// </summary>
        public bool IsPlacementAllowed(
            Vector3D index,
            int width = 1,
            int height = 1,
            long needsSurfaces = 16L, 
            long hasSurfaces = 0)
        {
            var tile = new SurfaceTile(0, width, height, needsSurfaces, hasSurfaces);
            tile.U = index.U;
            tile.V = index.V;
            tile.W = index.W;

            return IsTilePlacementAllowed(tile);
        }

        /// <summary>
        /// Overriden to consider correct surface.
        /// </summary>
        /// <param name="stack"></param>
        /// <param name="tile"></param>
        /// <returns></returns>
        public override bool IsTilePlacementOnStackAllowed(TileStack<SurfaceTile> stack, SurfaceTile tile)
        {
            // Above level 0 the tile must also fit on the tile directly below it. At level 0 any
            // free slot is accepted.
            return base.IsTilePlacementOnStackAllowed(stack, tile)
                && (tile.W == 0
                    || tile.FitsOn(stack.Get(tile.W - 1)));
        }

        /// <summary>
        /// Fills every cell with a 1×1 level-0 tile with Id -1 that needs no surface and offers
        /// only the standard surface. Cells whose level 0 is already taken keep their tile, because
        /// PlaceTile refuses the new one.
        /// </summary>
        public void InitializeSurfaceGrid(Surfaces standardSurface = Surfaces.Land)
        {
            for (int u = grid.Elements.GetLowerBound(0); u <= grid.Elements.GetUpperBound(0); u++)
            {
                for (int v = grid.Elements.GetLowerBound(1); v <= grid.Elements.GetUpperBound(1); v++)
                {
                    var stack = grid.Elements[u, v];
                    // The Surfaces value is a bit index and is turned into its flag.
                    var tile = new SurfaceTile(-1L, 1, 1, 0, standardSurface.BitIndexToLong());

                    tile.U = stack.U;
                    tile.V = stack.V;
                    tile.W = 0;

                    PlaceTile(tile);
                }
            }
        }

        #endregion NewInitAndCreation
    }
}
