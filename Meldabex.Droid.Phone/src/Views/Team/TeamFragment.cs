/*
 * Shows the team as two tabbed pages over a single view model, with players on the first page and
 * coaches on the second. The pager adapter picks each page's layout and title from its position.
 * Once a page fragment exists, the adapter gives that fragment's recycler a flat grouped adapter,
 * and selecting a page writes its position to the view model's SelectedTab.
 */
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Views;
using Google.Android.Material.Tabs;
using Meldabex.Core.ViewModels.Team;
using Meldabex.Droid.Phone.Base.Controls.BindableViewPager;
using Meldabex.Droid.Phone.Enums;
using AndroidX.ViewPager.Widget;
using Meldabex.Droid.Phone.Adapters.FlatGroupAdapter;
using Meldabex.Core.ViewModels.Team.Items;
using Meldabex.Core.Resources.Team;
using Android.Views;
using Android.OS;
using Meldabex.Droid.Phone.Views._base;
using Meldabex.API.Models;
using Meldabex.Droid.Phone.Base.Extentions;

namespace Meldabex.Droid.Phone.Views.Team
{
    public class TeamFragment : MeldabexCommonFragment<TeamViewModel>
    {
        public TeamFragment() : base(Resource.Layout.fragment_team)
        {
            StatusBarType = StatusBarType.White;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var tabs = view.FindViewById<TabLayout>(Resource.Id.tabs);
            var viewPager = view.FindViewById<ViewPager>(Resource.Id.viewPager);
            if (viewPager is not null)
            {
                // The count 2 fixes the number of pages: position 0 is the players page and any
                // other position is the staff page.
                viewPager.Adapter = new MvxSingleViewModelPagerAdapter(Context, BindingContext, ChildFragmentManager, 2)
                {
                    TemplateSelector = (position, vm) => position == 0 
                    ? Resource.Layout.item_team_horizontal_fragment_info 
                    : Resource.Layout.item_team_horizontal_fragment_staff,
                    GetTitleFunc = (arg) => arg == 0
                    ? TeamResources.Players
                    : TeamResources.Coaches,
                    TuneFragment = (createdFragment) =>
                    {
                        // This runs on the already created fragment, so its View is inflated and
                        // its own BindingContext feeds the adapter; each TeamGroupItemVM is
                        // flattened into its Items.
                        var recycler = createdFragment.View.FindViewById<MvxRecyclerView>(Resource.Id.recycler);
                        recycler.Adapter = new FlatGroupMvxAdapter((source) =>
                        {
                            var groupVM = source as TeamGroupItemVM;
                            return groupVM.Items;
                        }, createdFragment.BindingContext, Resource.Layout.item_team, -1)
                        {
                            // As on the stats page, top corners show on a group's first row and
                            // bottom corners on its last, so a one-row group shows both.
                            TuneSectionItemOnBind = (first, last, viewHolder) =>
                            {
                                var topCorners = viewHolder.ItemView.FindViewById(Resource.Id.topCorners);
                                topCorners.Visibility = first ? ViewStates.Visible : ViewStates.Gone;
                                var bottomCorners = viewHolder.ItemView.FindViewById(Resource.Id.bottomCorners);
                                bottomCorners.Visibility = last ? ViewStates.Visible : ViewStates.Gone;
                            }
                        };
                    }
                };
                tabs.SetupWithViewPager(viewPager);

                viewPager.PageSelected += ViewPager_PageSelected;
            }
        }

        private void ViewPager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            // The position is 0 for players and 1 for coaches.
            ViewModel.SelectedTab = e.Position;
        }
    }
}
