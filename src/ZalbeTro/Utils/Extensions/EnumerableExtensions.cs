using System.Collections.Generic;
using System.Linq;

namespace ZalbeTro.Utils.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Pairs each item with its index, in order.
        /// </summary>
        public static IEnumerable<(T item, int index)> Enumerated<T>(this IEnumerable<T> source)
        {
            return source.Select((item, index) => (item, index));
        }
    }
}
