/*
 * Adds a readable W index and a long Z coordinate to a grid point.
 */
namespace LorbeRel.Grip
{
    public interface IVector3D : IGridPoint
    {
        int W { get; }
        long Z { get; set; }
    }
}
