/*
 * A banner frame that can also sit in a match list as an IMatchItemVM, carrying a date, an id and
 * an active flag that are fixed at construction.
 */
using System;
using Meldabex.Core.ViewModels.Frames;

namespace Meldabex.Core.ViewModels.Matches.Items
{
    public class MatchAFBanner : AFBannerFrame, IMatchItemVM
    {
        public DateTimeOffset Date { get; }
        public string Id { get; }
        public bool Active { get; }

        public MatchAFBanner(DateTimeOffset date, string id, bool active)
        {
            Id = id;
            Date = date;
            Active = active;
       }
    }
}
