/*
 * Provides bit helpers for enums and integers. Each converts its operands with Convert.ToInt64 and
 * works on the 64-bit result. A value is either a mask itself or, in the AtIndex forms, a bit
 * position that BitIndexToLong turns into a mask.
 */
using System;

namespace LorbeRel.Util
{
    /// <summary>
    /// From http://www.extensionmethod.net/csharp/integer/extension-methods-for-bitwise-operations
    /// </summary>
    public static class NumericExtensions
    {
        public static long BitIndexToLong<T>(this T type)
        {
            var typeAsNumber = Convert.ToInt64(type);
            // Computes the power as a double and then casts it: index 2 gives 4. This is how a
            // Direction becomes its mask bit.
            return (long)Math.Pow(2, typeAsNumber);
        }

        public static bool HasBit<T, U>(this T type, U value)
        {
            try
            {
                var typeAsNumber = Convert.ToInt64(type);
                var valueAsNumber = Convert.ToInt64(value);

                // Returns true only when every bit of value is set, so a value of 0 always gives
                // true; a conversion failure gives false instead of throwing.
                return (typeAsNumber & valueAsNumber) == valueAsNumber;
            }
            catch
            {
                return false;
            }
        }

        public static bool HasBitAtIndex<T, U>(this T type, U value)
        {
            return type.HasBit(value.BitIndexToLong());
        }

        public static bool HasAnyBit<T, U>(this T type, U value)
        {
            try
            {
                var typeAsNumber = Convert.ToInt64(type);
                var valueAsNumber = Convert.ToInt64(value);

                return (typeAsNumber & valueAsNumber) != 0;
            }
            catch
            {
                return false;
            }
        }

        public static U AddBit<T, U>(this T type, U value)
        {
            try
            {
                var typeAsNumber = Convert.ToInt64(type);
                var valueAsNumber = Convert.ToInt64(value);

                // Unboxing the long result succeeds only when U is long or object; any other U
                // ends in the ArgumentException below. AddBitAtIndex meets this rule because
                // BitIndexToLong returns a long.
                return (U)(object)(typeAsNumber | valueAsNumber);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(string.Format("Could not append value from type '{0}'.", typeof(T).Name), ex);
            }
        }
        public static long AddBitAtIndex<T, U>(this T type, U value)
        {
            return type.AddBit(value.BitIndexToLong());
        }

        public static T RemoveBit<T, U>(this U type, T value)
        {
            try
            {
                var typeAsNumber = Convert.ToInt64(type);
                var valueAsNumber = Convert.ToInt64(value);

                // The same unboxing rule applies, with T as the value's type: 7L.RemoveBit(2L)
                // gives 5.
                return (T)(object)(typeAsNumber & ~valueAsNumber);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(string.Format("Could not remove value from type '{0}'.", typeof(T).Name), ex);
            }
        }

        /// <summary>
        /// From http://www.gamedev.net/topic/551847-i-need-to-know-how-to-count-the-number-of-bits-in-a-byte
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="n"></param>
        /// <returns></returns>
        public static int NumberOfSetBits<T>(this T n)
        {
            var b = Convert.ToInt32(n);

            // Counts set bits in 32 bits in parallel: first pair sums, then nibble sums, then byte
            // sums that the multiply gathers into the top byte. Example 13 (1101): 9, then 3, then
            // 0x03030303 >> 24 = 3. Convert.ToInt32 throws for values outside the int range.
            b -= (b >> 1) & 0x55555555;
            b = (b & 0x33333333) + ((b >> 2) & 0x33333333);
            return (((b + (b >> 4)) & 0x0F0F0F0F) * 0x01010101) >> 24;
        }
    }
}
