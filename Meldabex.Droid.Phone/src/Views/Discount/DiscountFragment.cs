/*
 * Hosts a two-page discount screen, a list and a map, in a view pager linked to tabs, and connects
 * a toolbar search box to the view model's search command. The menu callbacks copy the typed text
 * into ViewModel.SearchText and run SearchCommand on submit, on close, and on text changes while
 * the search view is iconified. Both pages bind to this fragment's one DiscountViewModel. Only
 * page 1 gets its own DiscountMapFragment, and the list page's recycler gets its paging adapter
 * once, when its page fragment is created. The soft input mode is set to adjust-resize while the
 * view exists and is restored through MainActivity when the view is destroyed.
 */
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.View;
using Google.Android.Material.Tabs;
using Meldabex.Core.ViewModels.Discount;
using Meldabex.Core.Resources.Discount;
using Meldabex.Droid.Phone.Base.Controls;
using Meldabex.Droid.Phone.Base.Controls.BindableViewPager;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Base.Listeners;
using Meldabex.Droid.Phone.Views._base;
using Meldabex.Droid.Phone.Views.Discount;
using Android.Runtime;
using Android.App;
using Meldabex.Droid.Phone.Adapters;
using Meldabex.Droid.Phone.Enums;

namespace Meldabex.Droid.Phone.Views.Discount
{
    public class DiscountFragment : MeldabexCommonFragment<DiscountViewModel>
    {
        /// <summary>
        /// Set in OnCreateOptionsMenu and read by OnSearchTextChanged, so text-change callbacks
        /// depend on the menu having been created first.
        /// </summary>
        private SearchView searchView;
        public DiscountFragment() : base(Resource.Layout.screen_discount)
        {
            StatusBarType = StatusBarType.White;
            // Without this flag Android never calls OnCreateOptionsMenu, and the search box never
            // appears.
            HasOptionsMenu = true;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.menu_search, menu);

            var item = menu.FindItem(Resource.Id.action_search);
            item.SetTitle(DiscountResources.SearchPlaceholder);
            // The action view of action_search must be an AppCompat SearchView; any other view
            // makes the 'as' cast yield null.
            searchView = MenuItemCompat.GetActionView(item) as SearchView;
            searchView.SetOnQueryTextListener(new OnQueryTextListener(OnSearchExecute, OnSearchTextChanged));
            // Closing reruns SearchCommand without changing SearchText, so the query is whatever
            // text the listener callbacks stored last.
            searchView.Close += (sender, e) =>
            {
                if(ViewModel != null && ViewModel.SearchCommand.CanExecute())
                {
                    ViewModel.SearchCommand.Execute();
                } 
            };
            base.OnCreateOptionsMenu(menu, inflater);
        }

        /// <summary>
        /// The text is stored before Execute so the command sees the submitted query. Returning
        /// true tells the SearchView that the submit has been handled.
        /// </summary>
        private bool OnSearchExecute(string arg)
        {
            if (ViewModel != null && ViewModel.SearchCommand.CanExecute())
            {
                ViewModel.SearchText = arg;
                ViewModel.SearchCommand.Execute();
            }
            return true;
        }

        private bool OnSearchTextChanged(string arg)
        {
            if (ViewModel != null)
            {
                ViewModel.SearchText = arg;
                // While the box is expanded, typing only updates SearchText and the search waits
                // for submit; while it is iconified, each text change runs the command at once.
                if (searchView.Iconified && ViewModel.SearchCommand.CanExecute())
                {
                    ViewModel.SearchCommand.Execute();
                }
            }
            return true;
        }

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            TabLayout tabLayout = view.FindViewById<TabLayout>(Resource.Id.discount_fragment_tab_layout);
            AndroidX.ViewPager.Widget.ViewPager viewPager = view.FindViewById<AndroidX.ViewPager.Widget.ViewPager>(Resource.Id.discount_view_pager);

            // The 2 matches the two positions the callbacks below handle: 0 is the list and 1 is
            // the map.
            viewPager.Adapter = new MvxSingleViewModelPagerAdapter(Context, BindingContext, ChildFragmentManager, 2)
            {
                FragmentCreator = (int position, MvvmCross.ViewModels.IMvxViewModel vm) =>
                {
                    // Returns null for every position except 1, so only the map page gets a
                    // dedicated fragment instance here.
                    return position != 1 ? null : new DiscountMapFragment();
                },

                TemplateSelector = (position, vm) =>
                {
                    // Any position other than 0 maps to the map layout; with two pages that is
                    // only position 1.
                    return position == 0 ? Resource.Layout.screen_discount_list : Resource.Layout.screen_discount_map;
                },

                GetTitleFunc = (arg) => arg == 0 ? DiscountResources.ListLabel : DiscountResources.MapLabel,
                TuneFragment = createdFragment =>
                {
                    // Fragments that are not MvxViewPagerFragment fall back to -1, which matches
                    // no layout and skips the list setup.
                    var layoutId = (createdFragment as MvxViewPagerFragment)?.LayoutId ?? -1;
                    if (layoutId == Resource.Layout.screen_discount_list)
                    {
                        //Pager не поддерживает рекуклинг. Сэтапаем адаптер один раз, дальше только методом биндов.
                        createdFragment.View.FindViewById<MvvmCross.DroidX.RecyclerView.MvxRecyclerView>(Resource.Id.discount_list_recycler_view).Adapter = new PagingMvxRecyclerAdapter(createdFragment.BindingContext, ViewModel, -1, Resource.Layout.busy_indicator_view, false);
                    }
                }

            };
            // The tab titles come from the adapter's GetTitleFunc: List for position 0, Map for
            // the others.
            tabLayout.SetupWithViewPager(viewPager);
            // Resizes the window when the keyboard opens, so the keyboard does not cover the
            // content; OnDestroyView undoes this.
            Activity.Window.SetSoftInputMode(SoftInput.AdjustResize);
         }

        public override void OnDestroyView()
        {
            // Only MainActivity offers a default to restore; under any other host activity,
            // AdjustResize stays in effect.
            if(Activity is MainActivity activity)
            {
                activity.SetupDefaultSoftInputMode();
            }
            
            base.OnDestroyView();
        }
    }
}
