/*
 * Registers TileStack<T> with the factory base. For each grid cell it takes an instance from Get
 * and sets that cell's x as U and y as V.
 */
using LorbeRel.Industry;

namespace LorbeRel.Grip
{
    public class TileStackFactory<T> : Factory, IGridElementFactory where T : Tile
    {
        public TileStackFactory()
        {
            Register(typeof(TileStack<T>));
        }

        public IGridElement Create(int x, int y)
        {
            var tileStack = Get<TileStack<T>>();
            tileStack.U = x;
            tileStack.V = y;
            return tileStack;
        }
    }
}
