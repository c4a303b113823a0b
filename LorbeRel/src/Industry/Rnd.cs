using System;
using System.Linq;

namespace LorbeRel.Industry
{
    public class Rnd
    {
        /// <summary>
        /// The seed is shared process-wide and lies in 0..32766. It is taken from the clock when
        /// the type is initialised.
        /// </summary>
        private static int seed = (int)(DateTime.Now.Ticks % 32767L);
        private static Random random = new Random(seed);

        /// <summary>
        /// Sets or gets the seed (use only for unittest) 
        /// </summary>
        public static int Seed
        {
            get { return seed; }
            // Setting the seed recreates the generator, so the same seed replays the same
            // sequence.
            set
            {
                seed = value;
                random = new Random(seed);
            }
        }

        /// <summary>
        /// Return next number up to 'to' exclusively.
        /// </summary>
        /// <param name="to"></param>
        /// <returns></returns>
        public static int Next(int to)
        {
            return Next(0, to);
        }

        /// <summary>
        /// Return next number in the range of 'from' and 'to' exclusively.
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public static int Next(int from, int to)
        {
            // to is exclusive. from must not exceed to, or Random throws.
            return random.Next(from, to);
        }

        /// <summary>
        /// Resets current seed.
        /// </summary>
        public static void Reset()
        {
            Seed = (int)(DateTime.Now.Ticks % 32767L);
        }

    }
}
