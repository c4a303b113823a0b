/*
 * Chooses a crab's next cell from crab road tiles kept in a list shared by all CrabPath instances.
 * A neighbour qualifies when the current tile opens toward it, it is itself a crab road tile
 * opening back, and DitchBuilder allows crab walking there; one qualifying neighbour is then
 * picked at random, avoiding a step back the way the crab came.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorbeRel.Entity;
using LorbeRel.Grip;
using LorbeRel.Industry;
using LorbeRel.Path;
using LorbeRel.Util;
using IocContainer = LorbeRel.Industry.IocContainer;
using Rnd = LorbeRel.Industry.Rnd;

namespace BeachRush
{
    public class CrabPath:IPathProvider
    {
        /// <summary>
        /// Static, so every crab reads the same tiles; Reset swaps in a new empty list for all of
        /// them at once.
        /// </summary>
        public static List<Road> CrabPathTiles = new List<Road>();

        IPointAndDirection CurrentPosition;

        public static void Reset() {
            CrabPathTiles = new List<Road>();
        }

        public CrabPath(IPointAndDirection position)
        {
            CurrentPosition = position;
        }

        #region IPathProvider Members

        public bool MayTurnAround { get; set; }

        public Vector3D Next()
        {
            Vector3D currentPosition = CurrentPosition.GetPosition();
            Road currentRoad = GetCrabRoad(currentPosition);
            // A crab standing off the crab road gets no next position.
            if (currentRoad == null)
                return null;

            Directions.Direction currentDirection = Directions.Vector3DToDirection(CurrentPosition.DirectionVector);
            Dictionary<Directions.Direction, GridIndex> candidates = GetCandidates(currentRoad);

            Directions.Direction reverseDirection = Directions.Opposite(currentDirection);

            // The reverse step is dropped when other choices exist, and also at a dead end unless
            // MayTurnAround is set; a crab at a dead end with turning forbidden therefore gets
            // null and stays put.
            if (candidates.ContainsKey(reverseDirection) 
                && (candidates.Count > 1 || !MayTurnAround))

            {
                candidates.Remove(reverseDirection);
            }

            if (candidates.Count == 0)
                return null;

            int rndIndex = Rnd.Next(candidates.Count);
            Directions.Direction direction = candidates.Keys.ElementAt(rndIndex);
            
            GridIndex nextIndex = candidates[direction];
            // The result is the centre of the chosen cell, with Z set to 0.
            GridPoint nextPoint = GridPoint.CreateCenteredPointFromCoordinates(nextIndex.U,nextIndex.V);
            return new Vector3D(nextPoint.X, nextPoint.Y, 0);
        }

        private Dictionary<Directions.Direction, GridIndex> GetCandidates(Road currentRoad)
        {
            Dictionary<Directions.Direction, GridIndex> candidates = new Dictionary<Directions.Direction, GridIndex>();
            RoadProvider roadProvider = IocContainer.GetStatic<RoadProvider>();
            IEntityProvider entityProvider = IocContainer.GetStatic<BREntityTracer>();
            foreach (KeyValuePair<Directions.Direction, GridIndex> candidate in Grid.GetAdjacentGridIndices(currentRoad.U, currentRoad.V))
            {
                
                if (!currentRoad.ToDirections.HasBitAtIndex(candidate.Key))
                    continue;

                Road entity = GetCrabRoad(candidate.Value);
                if (entity == null)
                    continue;
                
                // Both tiles must open toward each other, so a one-sided opening does not connect
                // them.
                if (entity.ToDirections.HasBitAtIndex(Directions.Opposite(candidate.Key)) && DitchBuilder.IsCrabWalkingAllowed(candidate.Value))
                {
                    candidates.Add(candidate.Key, candidate.Value);
                }
            }

            return candidates;
        }

        private Road GetCrabRoad(GridIndex position)
        {
           
            // Lookup is a linear scan matching U and V exactly; with duplicate tiles the first in
            // the list wins.
            Road entity = CrabPathTiles.FirstOrDefault(x => x.U == position.U && x.V == position.V);
          
            return entity;
        }

        #endregion
    }
}
