/*
 * Holds the best results recorded for one level id: the most stars and highest score reached, and
 * the difficulty stored with the latest improving result.
 */
namespace BeachRush
{
    /// <summary>
    /// Statistical values of a single level.
    /// </summary>
    public class LevelStatistic
    {
        private int _levelId;
        private int _stars;
        private int _difficulty;
        private int _highscore;

        public int LevelId
        {
            get { return _levelId; }
            set { _levelId = value; }
        }


        /// <summary>
        /// LevelStatistics.AddStatistic only raises Stars and HighScore, never lowers them.
        /// </summary>
        public int Stars
        {
            get { return _stars; }
            set { _stars = value; }
        }

        public int Difficulty
        {
            get { return _difficulty; }
            set { _difficulty = value; }
        }

        public int HighScore
        {
            get { return _highscore; }
            set { _highscore = value; }
        }

        public LevelStatistic() { }
    }
}
