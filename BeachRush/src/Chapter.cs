using System;
using System.Collections.Generic;

namespace BeachRush
{
    public class Chapter
    {
        public long Id { get; set; }
        public String ChapterName { get; set; }
        public string Title { get; set; }

        // separated by comma, can not use List<long>, since it is not supported in text files
        public string LevelIds { get; set; }

        /// <summary>
        /// Ids below 100 are regular chapters; 100 and above belong to the appendix list.
        /// </summary>
        internal bool IsRegular()
        {
            return Id < 100;
        }
    }
}
