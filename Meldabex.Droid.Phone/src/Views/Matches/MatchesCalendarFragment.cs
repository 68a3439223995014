/*
 * Hosts the calendar page of the matches screen. It inflates a bound layout under the shared
 * matches view model and can report whether a given day appears in that model's date list.
 */
using System;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using Meldabex.Core.Helpers;
using Meldabex.Core.ViewModels.Matches;
using Meldabex.Core.ViewModels.Matches.Items;
using Meldabex.Droid.Phone.Extensions;
using Meldabex.Droid.Phone.Views._base.IgnoreRestorationException;

namespace Meldabex.Droid.Phone.Views.Matches
{
    /// <summary>
    /// Фрагмент календаря игр.
    /// </summary>
    public class MatchesCalendarFragment : IgnoreMvxRestorationExceptionFragment
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public MatchesCalendarFragment()
        {
        }

        /// <summary>
        /// Compares only year, month and day, so the time of day and the offset are ignored. A null
        /// Dates list yields false. The view model is cast with as, so a model of another type
        /// gives null and the Dates access throws.
        /// </summary>
        protected virtual bool CheckDayHasEvent(DateTimeOffset date)
        {
            return (ViewModel as MatchesViewModel).Dates == null
                ? false
                : (ViewModel as MatchesViewModel).Dates.Any(x =>
                    x.Date.Year == date.Year && x.Date.Month == date.Month && x.Date.Day == date.Day);
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The binding context must exist before BindingInflate, so that the layout's bindings
            // attach to this fragment's view model.
            this.EnsureBindingContextIsSet(inflater);
            return this.BindingInflate(2131493242, null);
        }
    }
}
