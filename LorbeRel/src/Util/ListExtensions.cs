/*
 * AddDistinct appends a value only if Contains does not find it (default equality, linear scan),
 * so AddDistinctRange also drops duplicates within the list being added.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorbeRel.Util
{
    public static class ListExtensions
    {
        public static void AddDistinct<T>(this List<T> list, T value)
        {
            if (!list.Contains(value))
            {
                list.Add(value);
            }
        }

        public static void AddDistinctRange<T>(this List<T> list, List<T> values)
        {
            foreach (var value in values)
            {
                list.AddDistinct(value);
            }
        }

        /// <summary>
        /// Shuffles in place with the Fisher–Yates method: each step swaps position n with a random
        /// index from 0 to n. It creates its own Random, so setting Rnd.Seed does not make the
        /// result repeatable.
        /// </summary>
        public static void Shuffle<T>(this IList<T> list)
        {
            Random random = new Random();
            int n = list.Count;
            while (n > 1)
            {
                n--;
                int k = random.Next(n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }
    }
}
