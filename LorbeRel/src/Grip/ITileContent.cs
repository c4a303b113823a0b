namespace LorbeRel.Grip
{
    /// <summary>
    /// Content of a single tile on a grid for instance.
    /// Id refers to surface, object or structure on the tile. Uv is index coordinate
    /// inside the tile.
    /// </summary>
    public interface ITileContent
    {
        /// <summary>
        /// Tile content size and position within the tile.
        /// </summary>
        long Id { get; set; }
        int U { get; set; }
        int V { get; set; }
        int W { get; set; }
        int Width { get; set; }
        int Height { get; set; }
    }
}
