/*
 * Holds a level's number together with its surface grid.
 */
using LorbeRel.Grip;

namespace LorbeRel.World
{
    public class Level
    {
        public int LevelNumber { get; set; }
        public SurfaceGrid Grid { get; set; }
    }
}
