/*
 * Lists every column (U to Ub) or row (V to Vb) that a tile covers, both ends included: U 2, Ub 4
 * gives [2, 3, 4], and an Ub below U gives an empty list.
 */
using System.Collections.Generic;

namespace LorbeRel.Grip
{
    public static class TileExtension
    {
        public static List<int> GetTileUs(this Tile tile)
        {
            List<int> items = new List<int>();
            for (int u = tile.U; u <= tile.Ub; u++)
            {
                items.Add(u);
            }
            return items;
        }

        public static List<int> GetTileVs(this Tile tile)
        {
            List<int> items = new List<int>();
            for (int v = tile.V; v <= tile.Vb; v++)
            {
                items.Add(v);
            }
            return items;
        }
    }
}
