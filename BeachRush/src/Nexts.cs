using System.Collections.Generic;
using LorbeRel.Industry;

namespace BeachRush
{
    /// <summary>
    /// The queue of next pieces: first the level's own, then random pieces from its pot.
    /// </summary>
    public class Nexts
    {
        private List<NextType> pot;
        private List<NextType> queue = new List<NextType>();

        public Nexts(List<NextType> pot)
        {
            this.pot = pot;
        }

        public IReadOnlyList<NextType> Queue
        {
            get { return queue; }
        }

        /// <summary>
        /// Counts are straights, corners, crossings and tools; each tool is one BlueScoop and one
        /// Hammer.
        /// </summary>
        public static List<NextType> CreatePot(int[] counts)
        {
            List<NextType> pot = new List<NextType>();
            for (int i = 0; i < counts[0]; i++)
                pot.Add(NextPath.CreateStraight(false));
            for (int i = 0; i < counts[1]; i++)
                pot.Add(NextPath.CreateCorner(0));
            for (int i = 0; i < counts[2]; i++)
                pot.Add(NextPath.CreateCrossing());
            for (int i = 0; i < counts[3]; i++)
            {
                pot.Add(new BlueScoop());
                pot.Add(new Hammer());
            }
            return pot;
        }

        public void SetupNewNexts(int count, List<NextType> levelNexts)
        {
            queue.Clear();
            foreach (NextType next in levelNexts)
                queue.Add(next.GetCopy());
            while (queue.Count < count && pot.Count > 0)
                queue.Add(CreatePotPiece());
        }

        /// <summary>
        /// With take the piece leaves the queue and a new pot piece is appended.
        /// </summary>
        public NextType GetNext(int index, bool take)
        {
            NextType next = queue[index];
            if (take)
            {
                queue.RemoveAt(index);
                if (pot.Count > 0)
                    queue.Add(CreatePotPiece());
            }
            return next;
        }

        private NextType CreatePotPiece()
        {
            NextType piece = pot[Rnd.Next(pot.Count)].GetCopy();
            piece.Randomize();
            return piece;
        }
    }
}
