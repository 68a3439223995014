/*
 * Adds an item to a collection only when it is non-null, with one overload for reference types and
 * another for nullable value types.
 */
using System.Collections.Generic;

namespace Meldabex.Core.Extentions
	{
		public static class CollectionExtensions
			{
				public static void AddIfNotNull<T>(this ICollection<T> collection, T item) where T : class
					{
						if (item == null)
							return;
						collection.Add(item);
					}

				public static void AddIfNotNull<T>(this ICollection<T> collection, T? item) where T : struct
					{
						if (item == null)
							return;
						// Adds the unwrapped value, so the collection holds T rather than T?.
						collection.Add(item.Value);
					}
			}
	}
