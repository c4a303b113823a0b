using LorbeRel.Util;

namespace LorbeRel.Grip
{
    /// <summary>
    /// A Surface tile. This type of tile can be placed on top of tiles of certain 
    /// surfaces.
    /// </summary>
    public class SurfaceTile : Tile
    {
        /// <summary>
        /// A mask for Surfaces this tile currently occupies.
        /// </summary>
        public virtual long SurfaceBits { get; set; }

        /// <summary>
        /// A mask for Surfaces this tile needs.
        /// </summary>
        public virtual long NeedsSurfaceBits { get; set; } 

        /// <summary>
        /// Constructor for a SurfaceTile.
        /// </summary>
        /// <param name="id">Unique Id for this tile</param>
        /// <param name="width">The width of this tile</param>
        /// <param name="height">The height of this tile</param>
        /// <param name="needsSurfaceBits">A mask for Surfaces this tile needs.</param>
        /// <param name="surfaceBits">A bit mask for Surfaces this tile occupies.</param>
        public SurfaceTile(long id, int width, int height, long needsSurfaceBits, long surfaceBits = 0) : base(id, width, height)
        {
            // SurfaceBits defaults to 0, which means the tile occupies no surface and so nothing
            // fits on it.
            SurfaceBits = surfaceBits;
            NeedsSurfaceBits = needsSurfaceBits;
        }

        /// <summary>
        /// Whether this tile can go on sTile.
        /// </summary>
        /// <param name="sTile"></param>
        /// <returns></returns>
        public bool FitsOn(SurfaceTile sTile)
        {
            // One shared bit is enough. With needs 0b01 and surface 0b11 the tile fits, and if
            // either mask is 0 it never fits.
            return this.NeedsSurfaceBits.HasAnyBit(sTile.SurfaceBits);
        }
    }

    /// <summary>
    /// Wrap a ISTileContent inside a SurfaceTile.
    /// </summary>
    public class ContentSurfaceTile : SurfaceTile
    {
        /// <summary>
        /// The ISTileContent this tile wraps.
        /// </summary>
        public ISurfaceTileContent Content { get; set; }

        /// <summary>
        /// Create an SurfaceTile for given ISurfaceTileContent.
        /// </summary>
        /// <param name="content"></param>
        public ContentSurfaceTile(ISurfaceTileContent content) : base(content.Id, content.Width, content.Height, content.NeedsSurfaceBits, content.SurfaceBits)
        {
            // The base constructor copies the content's values, but the overrides below read them
            // live from Content, so later changes to the content show through.
            Content = content;
        }

        /// <summary>
        /// The height of this tile.
        /// </summary>
        public override int Height { get { return Content.Height; } }

        /// <summary>
        /// The width of this tile.
        /// </summary>
        public override int Width { get { return Content.Width; } }

        /// <summary>
        /// A mask for Surfaces this tile needs.
        /// </summary>
        public override long NeedsSurfaceBits { get { return Content.NeedsSurfaceBits; } }

        /// <summary>
        /// Mask for Surfaces this tile's inhabitant occupies.
        /// </summary>
        public override long SurfaceBits { get { return Content.SurfaceBits; } }

        /// <summary>
        /// U position in a grid.
        /// </summary>
        public override int U
        {
            // Position lives only on the content. Setting it through the tile moves the structure
            // itself.
            get { return Content.U; }
            set { Content.U = value; }
        }

        /// <summary>
        /// V position in a grid.
        /// </summary>
        public override int V
        {
            get { return Content.V; }
            set { Content.V = value; }
        }

        /// <summary>
        /// W position in a grid.
        /// </summary>
        public override int W
        {
            get { return Content.W; }
            set { Content.W = value; }
        }


    }

    /// <summary>
    /// These helpers return null instead of throwing when a cell is out of range, empty, or holds a
    /// tile without content.
    /// </summary>
    public static class SurfaceTileGridExtensions
    {
        public static ISurfaceTileContent GetContent(this ElementGrid<TileStack<SurfaceTile>> grid, int u, int v)
        {
            // Outside the grid this gives null, and GetTileContent then returns null for it.
            var e = grid.GetElementAt(u, v);

            return e.GetTileContent();
        }

        public static ISurfaceTileContent GetTileContent(this TileStack<SurfaceTile> element)
        {
            if (element == null) return null;

            // Only ContentSurfaceTile has content. Plain surface tiles, such as the ones the grid
            // starts with, give null.
            var tile = element.Get() as ContentSurfaceTile;
            if (tile == null) return null;

            return tile.Content;
        }
    }
}
