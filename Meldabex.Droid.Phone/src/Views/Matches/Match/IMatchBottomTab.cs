/*
 * Tab with a settable CanScroll Func<bool> and a scroll-to-top action.
 */
using System;
using AndroidX.RecyclerView.Widget;

namespace Meldabex.Droid.Phone.Views.Matches.Match {
    public interface IMatchBottomTab {
        Func<bool> CanScroll {get;set;}
        void ScrollToTop();
    }
}
