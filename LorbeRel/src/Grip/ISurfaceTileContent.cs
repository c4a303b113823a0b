namespace LorbeRel.Grip
{
    /// <summary>
    /// Surface kinds that SurfaceBits and NeedsSurfaceBits describe.
    /// </summary>
    public enum Surfaces {None, Water, Shore, Beach, Land, Road, Building}
    /// <summary>
    /// Tile content that can be placed on grid for instance. 
    /// Allows setting attributes (bits) on certain surfaces 
    /// </summary>
    public interface ISurfaceTileContent : ITileContent
    {
        /// <summary>
        /// Bits that determine which surfaces (water, shore, beach,land, road, building etc.) content consists of.
        /// </summary>
        long SurfaceBits { get; set; }
        /// <summary>
        /// Bits that determine which surfaces the content needs.
        /// </summary>
        long NeedsSurfaceBits { get; set; }

    }
}
