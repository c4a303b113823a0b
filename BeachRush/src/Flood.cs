using System.Linq;
using LorbeRel.Entity;
using LorbeRel.Grip;
using LorbeRel.Industry;
using LorbeRel.Path;

namespace BeachRush
{
    /// <summary>
    /// Water running from a spawn point through the ditches. A new flood heads South.
    /// </summary>
    public class Flood : MovingEntity
    {
        /// <summary>
        /// The seconds water needs to run through one ditch.
        /// </summary>
        public static double SecondsToFillDitch = 4;

        public bool InMoat { get; set; }

        public Flood()
        {
            TypeString = BRStrings.Flood;
            Speed = (long)(Grid.ElementYSize / SecondsToFillDitch);
            DirectionVector = Directions.DirectionToNormalVector(Directions.Direction.South);
            PathProvider = new FloodPath(this);
        }
    }

    /// <summary>
    /// Leads a flood to the centre of its cell, then out of its ditch by the other opening
    /// (straight on through a crossing) to the centre of the next cell, whatever that cell holds.
    /// Where the cell has no ditch the flood stays.
    /// </summary>
    public class FloodPath : IPathProvider
    {
        private Flood flood;

        public FloodPath(Flood flood)
        {
            this.flood = flood;
        }

        public Vector3D Next()
        {
            GridIndex index = flood.GetPositionGridIndex();
            GridPoint centre = GridPoint.CreateCenteredPointFromGridIndex(index);
            if (flood.X != centre.X || flood.Y != centre.Y)
                return new Vector3D(centre);

            Ditch ditch = IocContainer.GetStatic<RoadProvider>().GetRoad(index.U, index.V) as Ditch;
            if (ditch == null)
                return null;

            Directions.Direction from = Directions.Opposite(flood.Direction);
            Directions.Direction to = ditch.PathType == PathTypes.Crossing
                ? flood.Direction
                : Directions.GetDirections(ditch.ToDirections).First(d => d != from);
            return new Vector3D(GridPoint.CreateCenteredPointFromGridIndex(Grid.GetGridIndexInDirection(index.U, index.V, to)));
        }
    }
}
