using LorbeRel.Entity;
using LorbeRel.Grip;
using LorbeRel.Industry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorbeRel.Path
{
    /// <summary>
    /// Simple next path provider going along the road.
    /// </summary>
    public class RoadPathProvider : IPathProvider
    {
        protected RoadProvider roads;

        protected IPointAndDirection currentPosition;
        public virtual IPointAndDirection CurrentPosition
        {
            get
            {
                return currentPosition;
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="positionHolder">Holder for the current data. You can 
        /// set this value yourself, but care has to be taken to intialize
        /// the position within a road tile and inside the area of the grid.
        /// </param>
        public RoadPathProvider(RoadProvider roadProvider, IPointAndDirection positionHolder)
        {
            roads = roadProvider;
            this.currentPosition = positionHolder;
        }

        /// <summary>
        /// Returns the next point.
        /// </summary>
        /// <returns></returns>
        public virtual Vector3D Next()
        {
            // Picks a random neighbouring road reachable from the current road tile and returns
            // the centre of its cell. The tile just left is excluded unless it is the only choice,
            // so movement reverses only at dead ends.
            Vector3D pPos = currentPosition.GetPosition();

            var adjacentRoads = roads.GetAdjacentRoads(pPos.U, pPos.V);
            // The way back is the opposite of the current heading.
            var opp = Directions.Opposite(Directions.Vector3DToDirection(CurrentPosition.DirectionVector));
            if (adjacentRoads.ContainsKey(opp) && adjacentRoads.Count > 1)
            {
                adjacentRoads.Remove(opp);
            }
            // With no adjacent road there is no next point.
            if (adjacentRoads.Count == 0)
            {
                return null;
            }
            int ri = Rnd.Next(adjacentRoads.Count);
            var direction = adjacentRoads.Keys.ElementAt(ri);
            var road = adjacentRoads[direction];

            var center = GridPoint.CreateCenteredPointFromCoordinates(road.U, road.V);

            // Z is always 0.
            return new Vector3D(center.X, center.Y, 0);
        }

    }
}
