// Stand-in for MvvmCross (not served here): written from this app's callers.
// Meldabex.Core (which references only this core stand-in) calls GetPosition from MvvmCross.Binding.Extensions.
using System.Collections;

namespace MvvmCross.Binding.Extensions
{
    public static class MvxEnumerableExtensions
    {
        /// <summary>The index of the first element equal to item, or -1.</summary>
        public static int GetPosition(this IEnumerable items, object item)
        {
            var position = 0;
            foreach (var element in items)
            {
                if (Equals(element, item))
                    return position;
                position++;
            }

            return -1;
        }
    }
}
