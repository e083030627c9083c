/*
 * Adds an All variant that returns false whenever CommonUtils.IsListNullOrEmpty reports the
 * source.
 */
using System.Collections.Generic;
using System.Linq;

namespace CommonHelpers
{
    public static class Extensions
    {
        public static bool AllAndNotEmpty<T>(this IEnumerable<T> src, System.Func<T, bool> predicate)
        {
            return !CommonUtils.IsListNullOrEmpty<T>(src) && src.All(predicate);
        }
    }
}
