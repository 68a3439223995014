/*
 * Hosts the matches tab as a two-page pager: page 0 is the schedule, page 1 the calendar, and a
 * TabLayout shows titles from resources. Swiping writes State, and State and FromDeeplink are also
 * bound from the view model. Entering the calendar state asks the model to select its default
 * month. A FromDeeplink assignment moves the pager to the page matching the current State, but
 * only while the view exists. The schedule page is kept so the tab bar's scroll-to-top request can
 * be forwarded to it.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using MvvmCross.Base;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android;
using Meldabex.Core.ViewModels.Matches;
using Meldabex.Droid.Phone.Base.Controls.BindableViewPager;
using Meldabex.Droid.Phone.Base.Listeners;
using Meldabex.Droid.Phone.Views._base;
using Meldabex.Droid.Phone.Views.TabBar;

namespace Meldabex.Droid.Phone.Views.Matches
{
    public class MatchesFragment : LoaderFragment<MatchesViewModel>, ITabFragment
    {
        private ViewPager viewPager;

        public MatchesFragment() : base(2131493241, 2131165685)
        {
            StatusBarType = Enums.StatusBarType.White;
        }

        public Core.ViewModels.TabBar.Items.TabType TabType => Core.ViewModels.TabBar.Items.TabType.Calendar;
        /// <summary>
        /// True only between OnViewCreated attaching the adapter and OnDestroyView, so pager moves
        /// never run against a torn-down view.
        /// </summary>
        private bool _inited = false;
        private MatchesState _state;

        public MatchesState State
        {
            get => _state;
            // Each assignment of Calendar, from a swipe or from the binding, calls
            // SelectDefaultMonth again, even if the value did not change.
            set
            {
                _state = value;
                if (_state == MatchesState.Calendar)
                {
                    ViewModel.SelectDefaultMonth();
                }
            }
        }

        private bool _fromDeeplink;

        public bool FromDeeplink
        {
            get => _fromDeeplink;
            // Every assignment, even of the same value, re-runs the page switch using whatever
            // State currently holds.
            set
            {
                _fromDeeplink = value;
                HandleStateChanged();
            }
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            var matchesTabLayout = view.FindViewById<TabLayout>(2131297235);
            viewPager = view.FindViewById<ViewPager>(2131297385);
            matchesTabLayout.SetupWithViewPager(viewPager);

            // The adapter has a count of 2 pages and shares this fragment's binding context, so
            // both child pages see the same view model.
            var pagerAdapter = new MvxSingleViewModelPagerAdapter(Context, BindingContext, ChildFragmentManager, 2)
            {
                GetTitleFunc = (arg) => arg == 0 ? Core.Resources.Matches.MatchesResources.Schedule : Core.Resources.Matches.MatchesResources.Calendar,
                FragmentCreator = (position, vm) =>
                {
                    if (position == 0)
                    {
                        // Only the schedule page is remembered; if the adapter creates page 0
                        // again, the field points to the newest instance.
                        _matchesScheduleFragment = new MatchesScheduleFragment();
                        return _matchesScheduleFragment;
                    }
                    return new MatchesCalendarFragment();
                }
            };

            viewPager.AddOnPageChangeListener(new OnPageChangeListener(obj =>
            {
                State = obj == 0 ? MatchesState.Schedule : MatchesState.Calendar;
            }));

            viewPager.Adapter = pagerAdapter;
            // Set before the bindings below are created, so a FromDeeplink value they deliver can
            // already move the pager.
            _inited = true;
            using var set = this.CreateBindingSet<MatchesFragment, MatchesViewModel>();
            
            set.Bind(this)
                .For(m => m.State)
                .To(vm => vm.State);

            set.Bind(this)
                .For(m => m.FromDeeplink)
                .To(vm => vm.FromDeeplink);
        }

        public override void OnDestroyView()
        {
            _inited = false;
            base.OnDestroyView();
        }

        private void HandleStateChanged()
        {
            if (!_inited || viewPager == null)
                return;
            if (State == MatchesState.Calendar)
            {
                // Posting queues the switch on the view's message queue, so it runs after the
                // current work, such as attaching the adapter, has finished.
                viewPager.Post(() => viewPager.SetCurrentItem(1, true));
            }
            else
            {
                viewPager.Post(() => viewPager.SetCurrentItem(0, true));
            }
        }

        public void ScrollToTop()
        {
            // Does nothing until the pager has created the schedule page.
            _matchesScheduleFragment?.ScrollToTop();
        }

        MatchesScheduleFragment _matchesScheduleFragment;
    }
}
