/*
 * Appends a sequence to a list and does nothing when the sequence is null, instead of throwing.
 */
using System.Collections.Generic;

namespace Meldabex.Core.Extentions
{
    public static class ListExtensions
    {
        public static void AddRangeIfNotNull<T>(this List<T> collection, IEnumerable<T> item)
        {
            if (item == null)
                return;

            collection.AddRange(item);
        }
    }
}
