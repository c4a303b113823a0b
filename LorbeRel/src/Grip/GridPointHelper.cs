using System;
using System.Collections.Generic;
using System.Linq;
using LorbeRel.Grip;

namespace LorbeRel.Grip {
    public static class GridPointHelper {

        public static double DistanceTo(this GridPoint point1, GridPoint point2) {
            return GridPoint.Distance(point1, point2);
        }

        public static double AngleTo (this GridPoint point1, GridPoint point2) {
            return GridPoint.Angle(point1, point2);
        }

        /// <summary>
        /// The cell counts as in range if any of its four corners, or its point nearest to the
        /// given point, is strictly within range of the point.
        /// </summary>
        public static bool IsInRange (this GridPoint point, GridIndex index, long range) {
            var outerIndexPoints = GridPoint.CreateOuterGridPointsFromGridIndex(index);
            // The point clamped into the cell: itself when inside, else the nearest edge point.
            outerIndexPoints.Add(new GridPoint(
                Math.Min(Math.Max(point.X, outerIndexPoints[0].X), outerIndexPoints[2].X),
                Math.Min(Math.Max(point.Y, outerIndexPoints[0].Y), outerIndexPoints[2].Y)));
            foreach (GridPoint outerPoint in outerIndexPoints) {
                if (point.IsInRange(outerPoint, range)) {
                    return true;
                }
            }
            return false;
        }

        public static bool IsInRange (this GridPoint point1, GridPoint point2, long range) {
            // Strict: a point exactly range away is out.
            return DistanceTo(point1, point2) < range;
        }

        public static List<GridIndex> GetGridIndicesInRange(this GridPoint point, IEnumerable<GridIndex> indices, long range) {
            var innerSquareIndices = new List<GridIndex>();
            foreach (GridIndex index in indices) {
                if (point.IsInRange(index, range)) {
                    innerSquareIndices.Add(index);
                }
            }
            return innerSquareIndices;
        }

        /// <summary>
        /// Returns the outer range indices of a point, whereby the 'outer range' is the total square of range size minus the indices for
        /// entities that have absolute range in indices minus that we know that entities in those ranges should be in range and we have these
        /// seperately available for us to check. 
        /// </summary>
        /// <param name="point"></param>
        /// <param name="range"></param>
        /// <returns></returns>
        public static IEnumerable<GridIndex> GetOuterRangeGridIndices(this GridPoint point, long range) {
            var innerSquareIndices = point.GetInnerRangeGridSquare(range);
            var outerRangeindices = point.GetAbsoluteOuterRangeGridSquareIndices(range, innerSquareIndices);
            var remaining = point.GetGridIndicesInRange(outerRangeindices, range);

            innerSquareIndices.AddRange(remaining);

            return innerSquareIndices;
        }

        /// <summary>
        /// Returns the gridsquare between the gridindices that are absolutely in range given GridIndex and range
        /// </summary>
        /// <param name="point"></param>
        /// <param name="range"></param>
        /// <returns></returns>
        public static List<GridIndex> GetInnerRangeGridSquare(this GridPoint point, long range) {
            GridPoint relativeCenterPoint = new GridPoint(point.X, point.Y);
            // Steps range along 45 degrees; with range 30000 from 5000,5000 this lands near
            // 26213,26213, in cell 2,2.
            relativeCenterPoint.AddVector(GridPoint.GetMovementVector(Math.PI / 4, range));
            // A range too short to leave the point's column yields no inner square.
            if (relativeCenterPoint.U == point.U) {
                return new List<GridIndex>();
            }

            // One cell back toward the point, so the edge cell the diagonal reaches is left to the
            // outer check.
            GridIndex fromPoint = new GridIndex(
                relativeCenterPoint.U - 1,
                relativeCenterPoint.V - 1
                );
            var diff = relativeCenterPoint.U - point.U;

            // Mirrored the same distance below and left of the point; in the example diff 2 gives
            // 1,1 to -2,-2, clamped to 0,0 to 1,1.
            GridIndex toPoint = new GridIndex(
                point.U - diff,
                point.V - diff
                );

            var positionsInRange =GridIndex.GetIndexRect(toPoint, fromPoint);

            return positionsInRange;
        }

        /// <summary>
        /// Gets outer squarerange indices of a range around given point, but excludes the indices that are implicitly known to be in range and return only the edges of the square
        /// </summary>
        /// <param name="point"></param>
        /// <param name="range"></param>
        /// <param name="innerSquare"></param>
        /// <returns></returns>
        public static IEnumerable<GridIndex> GetAbsoluteOuterRangeGridSquareIndices(this GridPoint point, long range, IEnumerable<GridIndex> innerSquare=null) {
            if (innerSquare == null) {
                innerSquare = point.GetInnerRangeGridSquare(range);
            }
            // Except compares by U and V, so only the border of the square remains.
            return GetOuterRangeGridSquare(point, range).Except(innerSquare);
        }

        /// <summary>
        /// Gets indices of square around given point
        /// </summary>
        /// <param name="point"></param>
        /// <param name="range"></param>
        /// <returns></returns>
        private static List<GridIndex> GetOuterRangeGridSquare(this GridPoint point, long range) {
            //Get outersquare
            GridPoint fromPoint = new GridPoint(point.X - range, point.Y - range);
            // The square's corners at range in each axis bound every cell any circle of that range
            // can reach.
            GridPoint toPoint = new GridPoint(point.X + range, point.Y + range);

            var outerRange = GridIndex.GetIndexRect(
                fromPoint.U,
                fromPoint.V,
                toPoint.U,
                toPoint.V
                );

            return outerRange;
        }

    }
}
