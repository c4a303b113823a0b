using System.Collections.Generic;
using LorbeRel.Grip;
using LorbeRel.World;

namespace BeachRush
{
    /// <summary>
    /// A parsed Beach Rush level: what the grid text and the LEVELPARAMS lines put on it. Every
    /// list starts empty, so a level without NEXT, POT or TUTORIALS lines still plays.
    /// </summary>
    public class BRLevel : Level
    {
        public List<GridIndex> InitialEmptySpots { get; set; } = new List<GridIndex>();
        public List<GridIndex> SpawnPoints { get; set; } = new List<GridIndex>();
        public List<BREntity> Enemies { get; set; } = new List<BREntity>();
        public Dictionary<GridIndex, SandCastle> SandCastles { get; set; } = new Dictionary<GridIndex, SandCastle>();
        public int BonusDitchCount { get; set; }
        public int FloodTimeSeconds { get; set; }
        public List<NextType> Nexts { get; set; } = new List<NextType>();
        public List<NextType> Pot { get; set; } = new List<NextType>();
        public List<int> Tutorials { get; set; } = new List<int>();
        public List<CollectibleEntity> Collectibles { get; set; } = new List<CollectibleEntity>();
    }

    public static class BRProps
    {
        public static readonly string LEVELPARAMS = "LEVELPARAMS";
    }
}
