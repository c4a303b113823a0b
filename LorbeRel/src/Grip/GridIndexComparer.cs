/*
 * Compares grid indexes by U and V only, so they can key dictionaries and sets. The hash is
 * U·1000000 + V, e.g. (3, 7) → 3000007, and equal indexes always hash alike.
 */
using System.Collections.Generic;

namespace LorbeRel.Grip
{
    /// <summary>
    /// To determine equality, see 
    /// http://my.safaribooksonline.com/book/programming/csharp/9780596527570/introducing-c-40/ch02s05
    /// </summary>
    public class GridIndexComparer : IEqualityComparer<GridIndex>
    {
        public bool Equals(GridIndex x, GridIndex y)
        {
            return x.U == y.U && x.V == y.V;
        }

        public int GetHashCode(GridIndex obj)
        {
            return (obj.U * 1000000) + obj.V;
        }
    }
}
