/*
 * Treats match list items as equal when their Ids are equal, whatever their other state;
 * GetHashCode hashes the same Id, so it stays consistent with Equals.
 */
using System.Collections.Generic;
using MvvmCross.ViewModels;
using Meldabex.Core.Attributes;
using Meldabex.Core.ViewModels.Matches.Items;

namespace Meldabex.Core.ViewModels.Matches
{
    public class MatchItemComparer : IEqualityComparer<IMatchItemVM>
    {
        public bool Equals(IMatchItemVM x, IMatchItemVM y)
        {
            return x.Id.Equals(y.Id);
        }

        public int GetHashCode(IMatchItemVM obj)
        {
            return obj.Id.GetHashCode();
        }
    }
}
