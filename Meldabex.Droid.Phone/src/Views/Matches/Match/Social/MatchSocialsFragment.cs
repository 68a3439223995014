/*
 * Shows a match's social feeds as tabs, one pager page per feed type, each with a paging list.
 * OnCreateView inflates the bound layout; OnViewCreated then builds the pager adapter, names tabs
 * from the feed type and tunes each created page. Tuning gives the page's list an ad-aware
 * template selector chosen by feed type and then a paging adapter bound to that page's view model.
 * The tabs are linked to the pager only after the adapter exists.
 */
using System;
using Android.OS;
using Android.Views;
using Google.Android.Material.Tabs;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using Meldabex.API.Models;
using Meldabex.Core.ViewModels.Matches.Match.Pages.Socials;
using Meldabex.Core.ViewModels.Matches.Match.Pages.Socials.Items;
using Meldabex.Droid.Phone.Adapters;
using Meldabex.Droid.Phone.Base.Controls;
using static Meldabex.Droid.Phone.Base.Controls.MvxPagerAdapter;

namespace Meldabex.Droid.Phone.Views.Matches.Match.Social
{
    public class MatchSocialsFragment : MvxFragment<MatchSocialsPageViewModel>
    {
        MvxViewPager viewPager;
        TabLayout tabLayout;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            this.EnsureBindingContextIsSet(inflater);

            // A blank view is returned if binding inflation throws, so the fragment still gets a
            // view.
            var view = new View(Context);
            
            try
            {
                view = this.BindingInflate(Resource.Layout.Matches_Match_Socials_Page_Socials_Fragment, null);
            }
            catch (Exception ex)
            {
                ex.BuildAllMessagesAndStackTrace();
            }
            
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabLayout);

            viewPager = view.FindViewById<MvxViewPager>(Resource.Id.viewPager);
            // Without a pager in the layout, no adapter is built and the tabs are never linked.
            if (viewPager != null)
            {
                viewPager.Adapter = new MvxPagerAdapter(Context, BindingContext, ChildFragmentManager, true, Resources.GetBoolean(Resource.Boolean.isTablet))
                {
                    TitleForViewModel = itemVM => Enum.GetName(typeof(MatchSocialType), (itemVM as MatchSocialTypeItemVM).Type).ToUpperInvariant(),
                    TuneFragment = createdFragment =>
                    {
                        // Runs for each page after its fragment view exists, so the list can be
                        // looked up inside it.
                        var rv = createdFragment.View.FindViewById<MvxRecyclerView>(Resource.Id.rvList);
                        var viewModel = createdFragment.ViewModel as MatchSocialTypeItemVM;

                        if (viewModel != null)
                        {
                            // Each known feed type gets its own base row layout; any other type
                            // keeps the list's current selector.
                            switch (viewModel.Type)
                            {
                                case MatchSocialType.Online:
                                    rv.ItemTemplateSelector = new AdFoxTemplateSelector
                                    {
                                        BaseItemId = Resource.Layout.MatchSocial_AdFox_Live_Item
                                    };
                                    break;
                                case MatchSocialType.News:
                                    rv.ItemTemplateSelector = new AdFoxTemplateSelector
                                    {
                                        BaseItemId = Resource.Layout.MatchSocial_AdFox_News_Item
                                    };
                                    break;
                                case MatchSocialType.Comments:
                                    rv.ItemTemplateSelector = new AdFoxTemplateSelector
                                    {
                                        BaseItemId = Resource.Layout.MatchSocial_AdFox_Comment_Item
                                    };
                                    break;
                            }
                            
                            // The paging adapter takes the page's own binding context and view
                            // model, so each tab loads its own feed.
                            rv.Adapter = new PagingMvxRecyclerAdapter(createdFragment?.BindingContext, createdFragment?.ViewModel as MatchSocialTypeItemVM);
                        }
                    }
                };

                // Linking after the adapter is set lets the tabs read the page count and titles.
                tabLayout.SetupWithViewPager(viewPager);
            }
        }
    }
}
