/*
 * Tournament tables tab: a view pager with one page per tournament and a tab layout for the
 * titles. SetupViewPager builds the pager adapter with its title, template, start and page-tuning
 * callbacks, then links the tabs. HandleTuneFragmentDelegate fills each created page's recycler
 * with a flat grouped list of table headers, team rows and matches. Selecting a page tells the
 * view model which tournament is current. ScrollToTop, the tab bar hook, passes the request to the
 * adapter's current page.
 */
using Android.OS;
using Android.Views;
using Google.Android.Material.Tabs;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.ViewModels;
using System.Linq;
using Meldabex.Core.ViewModels.Tables;
using Meldabex.Core.ViewModels.Tables.Items;
using Meldabex.Core.ViewModels.TabBar.Items;
using Meldabex.Droid.Phone.Base.Controls;
using Meldabex.Droid.Phone.Base.Controls.BindableViewPager;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Enums;
using Meldabex.Droid.Phone.Views._base;

namespace Meldabex.Droid.Phone.Views.Tables
{
    public class TablesFragment : LoaderFragment<TablesViewModel>, TabBar.ITabFragment
    {
        private MvxViewPager viewPager;
        private TabLayout tabLayout;

        public TabType TabType => TabType.Tables;

        public TablesFragment() : base(Resource.Layout.tables, 2131165790)
        {
            StatusBarType = StatusBarType.White;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            OnViewCreatedPortrait(view, savedInstanceState);
        }

        private void OnViewCreatedPortrait(View view, Bundle savedInstanceState)
        {
            tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabLayout);
            viewPager = view.FindViewById<MvxViewPager>(Resource.Id.viewpager);
            // If the layout has no pager, neither the adapter nor the tabs are set up.
            if (viewPager != null)
            {
                SetupViewPager();
            }
        }

        private void SetupViewPager()
        {
            // A page counts as started once its tournament has at least one item; null or empty
            // Items means not started. Every page uses the same table item layout. Each callback
            // casts its item to TournamentItemVm.
            viewPager.Adapter = new TablesMvxPagerAdapter(
                Context,
                BindingContext,
                ChildFragmentManager,
                true,
                Resources.GetBoolean(Resource.Boolean.isTablet))
            {
                TitleForViewModel = itemVM => (itemVM as TournamentItemVm).Tab,
                TemplateSelector = (position, vm) => Resource.Layout.item_tournament_table,
                TuneFragment = HandleTuneFragmentDelegate,
                IsVmStarted = arg => (arg as TournamentItemVm).Items?.Any() == true
            };
            // Links the tabs to the pager, so tab titles come from TitleForViewModel and a tab tap
            // moves to that page.
            tabLayout.SetupWithViewPager(viewPager);
            // A tab tap or a swipe shows a tournament's page, which selects that tournament.
            viewPager.PageSelected += (sender, e) => ViewModel.SelectionChangedCmd.Execute(viewPager.SelectedItem as TournamentItemVm);
        }

        /// <summary>
        /// Called for each page fragment the pager creates. The page's recycler lists each group's
        /// Items as rows under a header. Only TTTeamGroupItemVm groups also get a footer.
        /// </summary>
        private void HandleTuneFragmentDelegate(ICustomMvxFragment createdFragment)
        {
            createdFragment.View.FindViewById<MvxRecyclerView>(Resource.Id.recyclerView).Adapter =
                new Adapters.FlatGroupAdapter.FlatGroupMvxAdapter(
                    item => (item as TTGroupItemVm).Items,
                    new TablesVerticalCollectionTemplateSelector(),
                    BindingContext)
                {
                    HasHeader = item => true,
                    HasFooter = arg => arg is TTTeamGroupItemVm,
                    TuneSectionFooterOnBind = (first, last, viewHolder) =>
                    {
                        var footerView = viewHolder.ItemView.FindViewById(Resource.Id.divider);
                        if (footerView != null)
                        {
                            // Only the footer's divider changes: its visibility follows the last
                            // flag passed in, converted through ToVisibility.
                            footerView.Visibility = last.ToVisibility();
                        }
                    }
                };
        }

        /// <summary>
        /// Does nothing if the pager or its tables adapter is not set yet.
        /// </summary>
        public void ScrollToTop()
        {
            (viewPager?.Adapter as TablesMvxPagerAdapter)?.ScrollToTop();
        }
    }
}
