/*
 * On-match screen: a cyan status bar over a swipeable pager with a dot indicator. OnViewCreated
 * builds the pager adapter from the binding context and child fragment manager, passing whether
 * the device counts as a tablet through a boolean resource. It then assigns the indicator layout
 * to the pager's Pager property, after the adapter is already set.
 */
using Android.OS;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using Meldabex.Core.ViewModels.OnMatch;
using Meldabex.Droid.Phone.Controls;
using Meldabex.Droid.Phone.Views._base;
using S = Meldabex.Droid.Phone.Resource.Id;

namespace Meldabex.Droid.Phone.Views.OnMatch
{
    public class OnMatchFragment : MeldabexCommonFragment<OnMatchViewModel>
    {
        public OnMatchFragment() : base(Resource.Layout.fragment_onmatch)
        {
            StatusBarType = Enums.StatusBarType.Cyan;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var home_onMatch_pager = view.FindViewById<MvxViewPagerWithIndicator>(S.home_onMatch_pager);
            var pageIndicator = view.FindViewById<PageIndicatorLayout>(S.home_onMatch_wormDotsIndicator);

            var adapter = new Base.Controls.MvxPagerAdapter(this.Context, BindingContext, ChildFragmentManager, true, Resources.GetBoolean(Resource.Boolean.tablet));
            home_onMatch_pager.Adapter = adapter;

            home_onMatch_pager.Pager = pageIndicator;
        }
    }
}
