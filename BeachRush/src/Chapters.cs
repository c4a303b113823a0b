/*
 * Holds the regular and appendix chapters and answers navigation and level lookups by chapter id.
 * Regular chapters (id below 100) are stepped through in ChapterList order, while appendix
 * chapters have no next or previous and give -1. Each chapter's levels come from its
 * comma-separated LevelIds text. Every lookup goes through GetChapter, which returns null for an
 * unknown id, and none of the callers here check for that, so ids passed in must exist.
 */
using LorbeRel.Industry;
using LorbeRel.Progress;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeachRush
{
    public class Chapters
    {
        public TransitionTable AppendixChapterTransitions { get; set; }
        public List<Chapter> ChapterList { get; set; }
        public List<Chapter> AppendixChapterList { get; set; }

        public static Chapters Current
        {
            get
            {
                return IocContainer.GetStatic<Chapters>();
            }
        }

        public long GetNextChapter(long chapterId)
        {
            Chapter chapter = GetChapter(chapterId);

            // Neighbours are found by position in ChapterList, so a list with ids [1, 2, 5] gives
            // 5 after 2 and -1 after 5.
            if (chapter.IsRegular())
            {
                // if last chapter
                if (chapter.Id == ChapterList.Last().Id)
                {
                    return -1;
                }

                return ChapterList.ElementAt(ChapterList.IndexOf(chapter) + 1).Id;
            }

            return -1;
        }

        public long GetPreviousChapter(long chapterId)
        {
            Chapter chapter = GetChapter(chapterId);

            if (chapter.IsRegular())
            {
                // if first chapter
                if (chapter.Id == ChapterList.First().Id)
                {
                    return -1;
                }

                return ChapterList.ElementAt(ChapterList.IndexOf(chapter) - 1).Id;
            }

            return -1;
        }

        public int GetLevelId(int levelIndex, long chapterId)
        {
            string[] chapterLevelIds = GetLevelIdStrings(chapterId);

            // With LevelIds "3,7,12", index 1 gives 7, while index 3 or -1 gives -1 rather than
            // throwing.
            if (chapterLevelIds.Length <= levelIndex || levelIndex < 0)
            {
                return -1;
            }

            return Convert.ToInt32(chapterLevelIds[levelIndex]);
        }

        public List<int> GetLevelIds(long chapterId)
        {
            List<int> result = new List<int>();

            foreach (string levelId in GetLevelIdStrings(chapterId))
            {
                result.Add(Convert.ToInt32(levelId));
            }

            return result;
        }

        public string[] GetLevelIdStrings(long chapterId)
        {
            Chapter chapter = GetChapter(chapterId);

            // The callers parse each piece with Convert.ToInt32, so an empty LevelIds yields one
            // empty piece and throws there.
            return chapter.LevelIds.Split(',');
        }

        /// <summary>
        /// Gets Chapter from list of regular Chapters if possible. Otherwise from "appendix" chapters
        /// </summary>
        /// <param name="chapterId"></param>
        /// <returns></returns>
        public Chapter GetChapter(long chapterId)
        {
            Chapter chapter = ChapterList.FirstOrDefault(x => x.Id == chapterId);

            if (chapter == null)
            {
                chapter = AppendixChapterList.FirstOrDefault(x => x.Id == chapterId);
            }

            return chapter;
        }
    }
}
