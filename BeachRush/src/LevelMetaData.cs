/*
 * Index of levels built by GetLevelMetaData: every level number once, and for each chapter the
 * levels listed under it. AddLevelToChapter creates a chapter's list on first use and keeps
 * duplicates.
 */
using System.Collections.Generic;

namespace BeachRush
{
    public class LevelMetaData
    {
        public Dictionary<int, List<int>> ChapterLevels { get; set; }
        public List<int> LevelNumbers { get; set; }

        public LevelMetaData()
        {
            ChapterLevels = new Dictionary<int, List<int>>();
            LevelNumbers = new List<int>();
        }

        public void AddLevelToChapter(int chapter, int level)
        {
            if (!ChapterLevels.ContainsKey(chapter))
            {
                ChapterLevels.Add(chapter, new List<int>());
            }

            ChapterLevels[chapter].Add(level);
        }
    }
}
