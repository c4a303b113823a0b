/*
 * Declares the integer U/V pair that the grid point interface extends.
 */
namespace LorbeRel.Grip
{
    public interface IGridIndex
    {
        int U { get; set; }
        int V { get; set; }
    }
}
