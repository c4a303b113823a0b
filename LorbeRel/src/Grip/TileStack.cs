using LorbeRel.Industry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorbeRel.Grip
{
    /// <summary>
    /// The index in Stack is the level W, and null slots mark empty levels. Count is therefore one
    /// past the highest level placed, not the number of tiles.
    /// </summary>
    public class TileStack<T> : IGridElement where T : Tile
    {
        public List<T> Stack { get; private set; }

        public TileStack()
        {
            Stack = new List<T>();
        }

        public int U { get; set; }
        public int V { get; set; }

        /// <summary>
        /// O(1).
        /// </summary>
        public bool IsFree(int index)
        {
            // Indices past the end count as free.
            return (Stack.Count <= index) || (Stack[index] == null);
        }

        /// <summary>
        /// Pushes tile on top of the stack.
        /// </summary>
        public void Push(T tile)
        {
            // Appends at index Count and leaves tile.W unchanged. Place is the method that keeps
            // index and W equal.
            Stack.Add(tile);
        }

        /// <summary>
        /// Pops the topmost tile from the stack.
        /// </summary>
        public T Pop()
        {
            // Trailing null slots are trimmed first, and the tile's slot is then nulled. An empty
            // or all-null stack gives null.
            if (Stack.Count == 0)
            {
                return null;
            }
            for (int w = Stack.Count - 1; w >= 0; w--)
            {
                if (Stack[w] != null)
                {
                    return Get(w, true);
                }
                else
                {
                    Stack.RemoveAt(w);
                }
            }
            return null;
        }

        /// <summary>
        /// Places the tile on the stack. Nulls the place it if it is already set.
        /// Warning: Use only when you know what you do. Use Push instead.
        /// Appends nulls to the stack if required.
        /// </summary>
        /// <param name="tile"></param>
        public void Place(T tile)
        {
            // Pads with nulls until index W exists, e.g. Count 1 and W 3 adds three nulls. A tile
            // already at W is overwritten.
            for (int i = Stack.Count; i <= tile.W; i++)
            {
                Stack.Add(null);
            }
            Stack[tile.W] = tile;
        }

        /// <summary>
        /// Gets the tile from the stack. Null if it is not there.
        /// </summary>
        public T Get(T tile, bool remove = false)
        {
            // Matches by Id at level tile.W only, so another instance with the same Id counts as
            // this tile.
            if (Stack.Count <= tile.W || Stack[tile.W] == null || tile.Id != Stack[tile.W].Id)
            {
                return null;
            }
            return Get(tile.W, remove);
        }

        public T Get(int w, bool remove = false)
        {
            if (w < 0 || !(Stack.Count > w))
            {
                return null;
            }
            return GetUnsafe(w, remove);
        }

        public T Get()
        {
            return Get(Stack.Count - 1);
        }

        private T GetUnsafe(int w, bool remove = false)
        {
            T element = Stack[w];
            if (remove)
            {
                // Removal nulls the slot instead of shrinking the list, so higher levels keep
                // their index.
                Stack[w] = null;
            }
            return element;
        }
    }
}
