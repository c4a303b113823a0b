/*
 * Maps the one-character symbols of a level's NEXT line to path pieces, a crossing, a blue scoop
 * or a hammer.
 */
using LorbeRel.Industry;
using LorbeRel.Util;
using System.Collections.Generic;

namespace BeachRush
{
    class NextsParser
    {
        public static Dictionary<string, NextType> GetNextsParserMapping()
        {
            return new Dictionary<string, NextType>
            {
                {"|", NextPath.CreateStraight(false)},
                {"-", NextPath.CreateStraight(true)},
                {"`", NextPath.CreateCorner(0)},
                {"'", NextPath.CreateCorner(3)},
                {"/", NextPath.CreateCorner(1)},
                {"\\", NextPath.CreateCorner(2)},
                {"+", NextPath.CreateCrossing()},
                {"B", new BlueScoop()},
                {"H", new Hammer()}
            };
        }

        internal static NextType GetNextFromString(string p)
        {
            // The dictionary is rebuilt on every call, so each returned piece is a new object; an
            // unknown symbol returns null, which ParseLevelAfterGrid adds to the list as it is.
            var dict = GetNextsParserMapping();

            if (dict.ContainsKey(p))
            {
                return dict[p];
            }

            return null;
        }
    }
}
