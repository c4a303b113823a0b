/*
 * Extends a U/V grid index with long X and Y coordinates.
 */
namespace LorbeRel.Grip
{
    public interface IGridPoint : IGridIndex
    {
        long X { get; set; }
        long Y { get; set; }
    }
}
