using System;
using System.Collections.Generic;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// Reverse of a given Comparer of a Type
    /// </summary>
    [Serializable]
    public class ReversedComparer<T> : IComparer<T>
    {
        private readonly IComparer<T> _comparer;

        /// <summary>
        /// Initialize a new instance with the comparer to be reversed
        /// </summary>
        public ReversedComparer(IComparer<T> comparer)
        {
            _comparer = comparer;
        }

        /// <summary>
        /// Compares two objects and returns a value indicating whether one is less than
        /// , equal to, or greater than the other.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(T x, T y)
        {
            // Swapping the arguments reverses the order. Negating the result would not for an
            // inner result of int.MinValue, which keeps its sign when negated.
            return _comparer.Compare(y, x);
        }
    }
}
