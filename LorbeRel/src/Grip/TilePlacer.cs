/*
 * Places tiles on a grid of tile stacks, where each cell holds layers indexed by W. A tile covers
 * the rectangle of stacks given by its bounds, and placing stores the same tile reference at slot
 * W of every stack in that rectangle, so a multi-cell tile is visible from each cell it covers.
 * PushTile chooses W above the current tops and hands off to PlaceTile, which checks every stack
 * through the overridable IsTilePlacementOnStackAllowed before writing to any of them. Removal and
 * adjacency queries walk the same stacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorbeRel.Util;

namespace LorbeRel.Grip
{
    /// <summary>
    /// Manages a grid of tiles.
    /// Currently for internal use only.
    /// </summary>
    public class TilePlacer<T> where T : Tile
    {
        public ElementGrid<TileStack<T>> grid { get; private set; }

        /// <param name="grd">Already initialized element grid of tile stacks.</param>
        public TilePlacer(ElementGrid<TileStack<T>> grd)
        {
            grid = grd;
        }

        /// <param name="tile"></param>
        /// <returns>TRUE if placement succeeded.</returns>
        public bool PushTile(T tile)
        {
            var stacks = GetTileStacks(tile);

            if (stacks == null || stacks.Count == 0)
            {
                return false;
            }

            // W becomes one above the highest top in the footprint, e.g. tops at W 0 and 2 give W
            // 3. A stack that is empty, or whose last slot is null, adds nothing, so an all-empty
            // footprint gives W 0.
            int wmax = 0;

            foreach (var stack in stacks)
            {
                var content = stack.Get();

                if (content != null)
                {
                    wmax = Math.Max(wmax, content.W + 1);
                }
            }
            tile.W = wmax;

            return PlaceTile(tile);
        }

        /// <summary>
        /// Tries to place the tile in the given space.
        /// </summary>
        /// <param name="tile"></param>
        /// <returns>Returns TRUE if placement was possible, otherweise false.</returns>
        public bool PlaceTile(T tile)
        {
            var stacks = GetTileStacks(tile);

            if (stacks == null || stacks.Count == 0)
            {
                return false;
            }

            // Checking every stack before placing into any keeps placement all-or-nothing, so a
            // refused tile leaves no partial footprint.
            if (IsTilePlacementAllowed(tile, stacks))
            {
                foreach (var stack in stacks)
                {
                    // Place pads the stack with nulls up to W and overwrites whatever slot W held.
                    stack.Place(tile);
                }

                return true;
            }

            return false;
        }

        public bool RemoveTile(T tile)
        {
            var stacks = GetTileStacks(tile);

            foreach (var stack in stacks)
            {
                // A slot is cleared only if it holds a tile with the same Id at tile.W. The method
                // returns true whether or not anything was cleared.
                var removed = stack.Get(tile, true);
            }

            return true;
        }

        public bool RemoveTileAt(GridIndex index)
        {
            var stack = grid.GetElementAt(index);
            // The topmost entry is removed from its whole footprint, not just from this index. An
            // empty top entry removes nothing.
            var tile = stack.Get();
            if (tile == null)
            {
                return false;
            }

            return RemoveTile(tile);
        }

        /// <summary>
        /// Passes a null tile, so bounds must not be null here.
        /// </summary>
        public List<TileStack<T>> GetTileStacks(List<GridIndex> bounds)
        {
            return GetTileStacks(null, bounds);
        }

        /// <param name="tile"></param>
        /// <param name="bounds"></param>
        /// <returns>List of tiles within the given area including only empty tiles.
        /// Attention: The list can contain NULL items!</returns>
        public List<TileStack<T>> GetTileStacks(T tile, List<GridIndex> bounds = null)
        {
            if (bounds == null)
            {
                bounds = tile.GetBounds();
            }
            // The rectangle's corners are the third and first entries of bounds, in that order.
            var stacks = grid.GetElementRect(bounds[2], bounds[0]);

            return stacks;
        }

        /// <summary>
        /// Stacks can be passed in to reuse a lookup already made, as PlaceTile does. An empty list
        /// passes this check, so callers that must refuse an empty footprint test for it first.
        /// </summary>
        public bool IsTilePlacementAllowed(T tile, List<TileStack<T>> stacks = null)
        {
            if (stacks == null)
            {
                stacks = GetTileStacks(tile);
                if (stacks == null)
                {
                    return false;
                }
            }

            foreach (var stack in stacks)
            {
                if (!IsTilePlacementOnStackAllowed(stack, tile))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns if the tile fits for this tilestack.
        /// </summary>
        /// <param name="stack"></param>
        /// <param name="tile"></param>
        /// <returns></returns>
        public virtual bool IsTilePlacementOnStackAllowed(TileStack<T> stack, T tile)
        {
            // The base rule needs only slot W to be free (past the end or null). SurfaceTilePlacer
            // adds the condition that the tile fits on the one below it.
            return IsPlaceFree(stack, tile.W);
        }

        public bool IsPlaceFree(TileStack<T> stack, int w)
        {
            return stack.IsFree(w);
        }

        /// <summary>
        /// Returns tiles adjacent to the given tile.
        /// </summary>
        /// <returns>Tuple of tile and direction.</returns>
        public Dictionary<Directions.Direction, List<T>> GetAdjacentTiles(T tile)
        {
            // Every direction gets an entry, with an empty list where nothing is adjacent.
            Dictionary<Directions.Direction, List<T>> items = new Dictionary<Directions.Direction, List<T>>();

            foreach (var direction in Directions.AllDirections)
            {
                items.Add(direction,GetAdjacentTilesInDirection(tile, direction));
            }

            return items;
        }

        public List<T> GetAdjacentTilesInDirection(T tile, Directions.Direction direction)
        {
            List<T> items = new List<T>();

            var stacks = GetAdjacentTileStacksInDirection(tile, direction);
            foreach (var stack in stacks)
            {
                // Only neighbours on the same layer W count.
                var item = stack.Get(tile.W);
                if (item != null)
                {
                    // A neighbour wider than one cell lies in several of the strip's stacks;
                    // AddDistinct keeps it only once.
                    items.AddDistinct(item);
                }
            }

            return items;
        }

        public Dictionary<Directions.Direction, List<TileStack<T>>> GetAdjacentTileStacks(T tile)
        {
            Dictionary<Directions.Direction, List<TileStack<T>>> items = new Dictionary<Directions.Direction, List<TileStack<T>>>();

            foreach (var direction in Directions.AllDirections)
            {
                items.Add(direction, GetAdjacentTileStacksInDirection(tile, direction));
            }

            return items;
        }

        public List<TileStack<T>> GetAdjacentTileStacksInDirection(T tile, Directions.Direction direction)
        {
            List<TileStack<T>> items = new List<TileStack<T>>();

            // Builds the strip one cell wide just outside the given side, as long as that edge of
            // the tile. Example: a tile over U 2–3, V 5–6 has its north strip at V 7, U 2–3.
            switch (direction)
            {
                case Directions.Direction.North:
                    items = grid.GetElementRect(tile.U, tile.Vb + 1, tile.Ub, tile.Vb + 1);
                    break;
                case Directions.Direction.South:
                    items = grid.GetElementRect(tile.U, tile.V - 1, tile.Ub, tile.V - 1);
                    break;
                case Directions.Direction.East:
                    items = grid.GetElementRect(tile.Ub + 1, tile.V, tile.Ub + 1, tile.Vb);
                    break;
                case Directions.Direction.West:
                    items = grid.GetElementRect(tile.U - 1, tile.V, tile.U - 1, tile.Vb);
                    break;
            }

            // A null from GetElementRect becomes an empty list, so callers can iterate without a
            // null check.
            return items ?? new List<TileStack<T>>();
        }
    }
}
