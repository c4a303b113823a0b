/*
 * Declares a U/V grid element and a factory building one from two integers.
 */
namespace LorbeRel.Grip
{
    public interface IGridElement
    {
        int U { get; set; }
        int V { get; set; }
    }

    public interface IGridElementFactory
    {
        IGridElement Create(int x, int y);
    }
}
