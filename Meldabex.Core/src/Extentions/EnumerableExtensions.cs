/*
 * Flattens a grouped sequence into the items of only those groups whose key passes the filter,
 * keeping group order; nothing runs until the result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldabex.Core.Extentions
{
    public static class EnumerableExtensions
    {
        public static IEnumerable<TItem> WhereKey<TKey, TItem>(this IEnumerable<IGrouping<TKey, TItem>> groups, Func<TKey, bool> whereKey)
        {
            return from item in groups
                   where whereKey(item.Key)
                   from i in item
                   select i;
        }
    }
}
