using System.Collections.Generic;
using System.Linq;
using LorbeRel.Util;

namespace LorbeRel.Grip
{
    /// <summary>
    /// Represents a 3 dimensional grid with 2d grid elements.
    /// </summary>
    public class ElementGrid<T> : Grid where T : class, IGridElement
    {
        /// <summary>
        /// The factory is used once, to fill every cell when the grid is built.
        /// </summary>
        IGridElementFactory factory;

        /// <summary>
        /// Elements of grid. [u * v]
        /// </summary>
        public T[,] Elements { get; private set; }

        /// <summary>
        /// Construct a new ElementGrid.
        /// </summary>
        /// <param name="width">Width in tiles</param>
        /// <param name="height">Height in tiles</param>
        /// <param name="fac">Factory that creates the grid elements.</param>
        public ElementGrid(int width, int height, IGridElementFactory fac)
            : base(width, height)
        {
            factory = fac;
            CreateGridArray();
        }
        
        /// <summary>
        /// Create a 2d array of elements.
        /// </summary>
        private void CreateGridArray()
        {
            // The array is indexed [u, v], with u running along Width and v along Height.
            Elements = new T[Width, Height];
            for (int u = 0; u < Width; u++)
            {
                for (int v = 0; v < Height; v++)
                {
                    // Every cell is created up front, so any in-range lookup returns whatever the
                    // factory produced.
                    Elements[u, v] = (T)factory.Create(u, v);
                }
            }
        }

        /// <summary>
        /// Get the element at given index.
        /// </summary>
        /// <param name="index">The grid index.</param>
        /// <returns>Either the element or null if not found.</returns>
        public T GetElementAt(GridIndex index)
        {
            return GetElementAt(index.U, index.V);
        }
        
        /// <summary>
        /// Get the element at given position in the grid.
        /// </summary>
        /// <param name="u">U position in grid.</param>
        /// <param name="v">V position in grid.</param>
        /// <returns></returns>
        public T GetElementAt(int u, int v)
        {
            // Out-of-range indexes give null instead of an array exception, so neighbour lookups
            // at the edge simply come back empty.
            if (u < 0 || v < 0 || u >= Width || v >= Height)
            {
                return null;
            }

            return Elements[u, v];
        }

        public List<T> GetElementRect(GridIndex southWestBound, GridIndex northEastBound)
        {
            return GetElementRect(southWestBound.U, southWestBound.V, 
                                  northEastBound.U, northEastBound.V);
        }

        /// <summary>
        /// Both corners are inclusive. From (0,0) to (1,2) gives 2×3 = 6 elements, listed with u in
        /// the outer loop.
        /// </summary>
        public List<T> GetElementRect(int fromU, int fromV, int toU, int toV)
        {
            // If any part of the rectangle falls outside the grid, the whole result is null
            // instead of a partial list. If from is greater than to, the result is an empty list.
            if (fromU < 0 || fromV < 0 || toU >= Width || toV >= Height)
            {
                return null;
            }

            List<T> elements = new List<T>();
            for (int u = fromU; u <= toU; u++)
            {
                for (int v = fromV; v <= toV; v++)
                {
                    elements.Add(GetElementAt(u, v));
                }
            }

            return elements;
        }

        /// <summary>
        /// Gets the elements that are in direction of given index. Will iterate allowed directions by directionFlags.
        /// </summary>
        /// <param name="u">U of index</param>
        /// <param name="v">V of index</param>
        /// <param name="directionFlags">The allowed directions. All if not given.</param>
        /// <returns></returns>
        public Dictionary<Directions.Direction, T> GetAdjacentElements(int u, int v, long directionFlags = Directions.AllDirectionsFlag)
        {
            var ret = new Dictionary<Directions.Direction, T>();

            foreach (Directions.Direction direction in Directions.AllDirections)
            {
                // A direction whose bit is not set in directionFlags is skipped entirely.
                if (!directionFlags.HasBit(direction.BitIndexToLong<Directions.Direction>())) continue;

                T el = this.GetElementAt(Grid.GetGridIndexInDirection(u, v, direction));
                // Neighbours off the grid are left out, so an edge cell returns fewer than four
                // entries.
                if (el != null)
                {
                    ret.Add(direction, el);
                }
            }

            return ret;
        }

        /// <summary>
        /// Return an element in a direction from given position in the grid.
        /// </summary>
        /// <param name="u">Current U position.</param>
        /// <param name="v">Current V position.</param>
        /// <param name="direction">The direction to go to (always one element).</param>
        /// <returns>Returns the element or null if out of bounds (or not implemented).</returns>
        public T GetAdjacentElementInDirection(int u, int v, Directions.Direction direction)
        {
            // North is +v and East is +u. Any other Direction value falls through and returns
            // null.
            switch (direction)
            {
                case Directions.Direction.North:
                    return GetElementAt(u, v + 1);
                case Directions.Direction.South:
                    return GetElementAt(u, v - 1);
                case Directions.Direction.East:
                    return GetElementAt(u + 1, v);
                case Directions.Direction.West:
                    return GetElementAt(u - 1, v);
                default: break;
            }

            // return nothing if failed.
            return null;
        }

        
    }
}
