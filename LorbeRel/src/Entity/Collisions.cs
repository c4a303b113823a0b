using System.Collections.Generic;
using LorbeRel.Grip;

namespace LorbeRel.Entity
{
    public static class Collisions
    {
        /// <summary>
        /// Collides a line with all collisions found via collisionFunction in the direction specified. Stops if toIndex is reached, or line.Distance is not enough to move another step right and left. currentIndex has to be set as the index where the calculation starts, usually this is the position of line.Position. 
        /// </summary>
        /// <param name="result">This list is being filled by collisionFunction</param>
        /// <param name="collisionFunction"></param>
        /// <param name="grid"></param>
        /// <param name="directions">The directions from line.Position in which wether to look for collisions. When no direction is reached, collisionFunction is invoked at the direction somewhere between these and currentIndex</param>
        /// <param name="line"></param>
        /// <param name="toIndex">If specified the search stops when this index is reached.</param>
        /// <param name="currentIndex">Set this index as the start index.</param>
        public static void CollideLineWithEntities(List<EntityBase> result, 
            FindCollisionsDelegate collisionFunction, Grid grid, List<Directions.Direction> directions, 
            Line line, GridIndex toIndex, GridIndex currentIndex, int collisionsLeft)
        {
            // The current cell is always checked before any stop test, so the start cell and the
            // toIndex cell are both collided.
            collisionFunction(currentIndex, result, line, ref collisionsLeft);
            // Stops once the collision budget is used up, the target cell is reached, or the line
            // cannot reach one more cell past the current one. The extra margin is one element
            // width plus one element height.
            if ((collisionsLeft == 0) || currentIndex.Equals(toIndex) ||
                line.Distance < GridPoint.Distance(GridPoint.CreateCenteredPointFromGridIndex(line.Position), GridPoint.CreateCenteredPointFromGridIndex(currentIndex))
                + Grid.ElementXSize + Grid.ElementYSize)
            {
                return;
            }
            
            // If no direction lands inside the line's box, the last direction tried is used
            // anyway, so the walk still advances.
            GridIndex nextToSearch = null;
            foreach (Directions.Direction direction in directions)
            {
                nextToSearch = Grid.GetGridIndexInDirection(currentIndex.U, 
                    currentIndex.V, direction);
                if (LineHelper.IsInBox(line, nextToSearch))
                {
                    break;
                }
            }
            
            // Recursion depth grows with the number of cells walked, so very long lines give deep
            // stacks.
            CollideLineWithEntities(result, collisionFunction, grid, directions, line, toIndex, nextToSearch, collisionsLeft);
        }
    }
}
