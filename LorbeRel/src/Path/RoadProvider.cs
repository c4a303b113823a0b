/*
 * Reads Road tiles from a grid of surface-tile stacks and finds the roads that a road cell leads
 * into; a cell whose content is not a Road counts as no road.
 */
using LorbeRel.Entity;
using LorbeRel.Grip;
using System.Collections.Generic;

namespace LorbeRel.Path
{
    /// <summary>
    /// Holds an ElementGrid with surface tiles.
    /// </summary>
    public class RoadProvider
    {
        private ElementGrid<TileStack<SurfaceTile>> Grid;

        public RoadProvider(ElementGrid<TileStack<SurfaceTile>> grid)
        {
            Grid = grid;
        }

        public Road GetRoad(int u, int v, int w = -1)
        {
            return Grid.GetContent(u, v) as Road;
        }

        public Dictionary<Directions.Direction, Road> GetAdjacentRoads(
            int u, int v
        )
        {
            var directions = new Dictionary<Directions.Direction, Road>();

            var road = GetRoad(u, v);
            if (road == null)
            {
                return directions;
            }

            // Only neighbours in the directions set in this road's ToDirections mask are
            // requested, and each one is kept if its content is a Road. The neighbour's own mask
            // is not consulted.
            var adjs = Grid.GetAdjacentElements(u, v, road.ToDirections);
            foreach (var direction in adjs.Keys)
            {
                var content = adjs[direction].GetTileContent();
                if (content is Road)
                {
                    directions.Add(direction, (Road)content);
                }
            }

            return directions;
        }
    }
}
