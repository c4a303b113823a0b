/*
 * Ditch pieces for the next queue, each a path type with its direction bits, that dig through
 * DitchBuilder.Current when placed. Equals and GetHashCode compare only those two fields, so
 * copies of one piece count as the same piece.
 */
using LorbeRel.Grip;
using LorbeRel.Industry;

namespace BeachRush
{
    /// <summary>
    /// A ditch piece: a straight, a corner or a crossing, by its direction bits.
    /// </summary>
    public class NextPath : NextType
    {
        public PathTypes PathType { get; set; }
        public long ToDirections { get; set; }

        public static NextPath CreateStraight(bool horizontal)
        {
            // The masks 10 and 5 are the two that Ditch.DeterminePathType reads as straight.
            return new NextPath() { PathType = PathTypes.Straight, ToDirections = horizontal ? 10 : 5 };
        }

        public static NextPath CreateCorner(int turns)
        {
            // Every corner is one base mask turned a number of times by Directions.TurnDirections.
            return new NextPath() { PathType = PathTypes.Corner, ToDirections = Directions.TurnDirections(3, turns) };
        }

        public static NextPath CreateCrossing()
        {
            return new NextPath() { PathType = PathTypes.Crossing, ToDirections = Directions.AllDirectionsFlag };
        }

        public bool CheckAction(GridIndex index)
        {
            return DitchBuilder.Current.IsDitchDiggingByPlayerAllowed(index);
        }

        /// <summary>
        /// Without an index the ditch is dug on a random free cell.
        /// </summary>
        public bool TryAction(GridIndex index)
        {
            // The player's check in CheckAction is not made on this path, and a random placement
            // reports success.
            if (index == null)
            {
                DitchBuilder.Current.BuildRandomPlacedDitch(PathType, ToDirections);
                return true;
            }
            return DitchBuilder.Current.SpawnDitchByPlayer(index, PathType, ToDirections);
        }

        public bool TryCollect()
        {
            return false;
        }

        public NextType GetCopy()
        {
            return new NextPath() { PathType = PathType, ToDirections = ToDirections };
        }

        /// <summary>
        /// Nexts calls this on every pot copy, so the pot's single straight and single corner form
        /// still yield turned variants; the number of turns comes from Rnd.Next(4).
        /// </summary>
        public void Randomize()
        {
            ToDirections = Directions.TurnDirections(ToDirections, Rnd.Next(4));
        }

        public override bool Equals(object obj)
        {
            NextPath other = obj as NextPath;
            return other != null && other.PathType == PathType && other.ToDirections == ToDirections;
        }

        /// <summary>
        /// Equal pieces share PathType and ToDirections, so they get equal hashes, as dictionaries
        /// and sets need.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)PathType * 16 + (int)ToDirections;
        }
    }
}
