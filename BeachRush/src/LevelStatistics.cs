/*
 * Keeps one LevelStatistic per level id and turns each finished run into the number of pearls it
 * newly earns; a level counts as completed once any statistic exists for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeachRush
{
    /// <summary>
    /// Collection of statistical values over individual levels.
    /// </summary>
    public class LevelStatistics
    {
        public List<LevelStatistic> Levels = new List<LevelStatistic>();

        public LevelStatistics() { }

        public LevelStatistic GetLevelStatistic(int levelId)
        {
            return Levels.FirstOrDefault(x => x.LevelId == levelId);
        }
        
        public bool DidCompletePreviousLevel(int levelIndex, long chapterId)
        {
            return DidCompleteLevel(levelIndex - 1, chapterId);
        }
        public bool DidCompleteLevel(int levelIndex, long chapterId)
        {
            // Chapters.Current maps the index within a chapter to the level id under which
            // statistics are stored.
            int id = Chapters.Current.GetLevelId(levelIndex, chapterId);
            return GetLevelStatistic(id) != null;
        }
        
        public int AddStatistic(int levelId, int score, int stars, int difficulty = 0)
        {
        

            LevelStatistic stat = GetLevelStatistic(levelId);
            // A first result for a level earns all its stars; entries are added here only when the
            // id is absent, so ids added this way are unique.
            if (stat == null)
            {
                LevelStatistic lev = new LevelStatistic();
                lev.LevelId = levelId;
                lev.HighScore = score;
                lev.Stars = stars;
                lev.Difficulty = difficulty;
                Levels.Add(lev);
                return stars;
            }
            else
            {
                if (stat.HighScore < score || stat.Stars < stars)
                {
                    // Only stars beyond the previous best earn pearls: stored 2 stars and a new
                    // 3-star run returns 1, while a higher score with fewer stars returns 0 but
                    // still raises the high score and overwrites the difficulty.
                    int bonusPearls = Math.Max(0, stars - stat.Stars);
                    stat.Stars = Math.Max(stat.Stars, stars);
                    stat.HighScore = Math.Max(stat.HighScore, score);
                    stat.Difficulty = difficulty;
                    return bonusPearls;
                }

                return 0;
            }
        }


    }
}
