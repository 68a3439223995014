/*
 * Shows the club section as two tabs over a view pager. The first tab is an HTML history page in a
 * web view, and the second is a grouped list of managers. The pager adapter builds each page from
 * a layout and calls TuneFragment once the page fragment exists. There the web view is found and
 * the view model's HtmlContent is bound to the Html property, or the list adapter is attached.
 * Html encodes the markup and loads it into that web view.
 */
using System;
using System.Text;
using Android.OS;
using Android.Views;
using Google.Android.Material.Tabs;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using Meldabex.Core.ViewModels.Club;
using Meldabex.Core.ViewModels.Team.Items;
using Meldabex.Droid.Phone.Adapters.FlatGroupAdapter;
using Meldabex.Droid.Phone.Base.Controls;
using Meldabex.Droid.Phone.Base.Controls.BindableViewPager;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Controls.ChromeWebView;
using Meldabex.Droid.Phone.Enums;
using Meldabex.Droid.Phone.Views._base;

namespace Meldabex.Droid.Phone.Views.Club;

public class ClubFragment : MeldabexCommonFragment<ClubViewModel>
{
    private ChromeWebView _webView;

    public ClubFragment() : base(Resource.Layout.fragment_club)
    {
        StatusBarType = StatusBarType.White;
    }
        
    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        var tabLayout = view.FindViewById<TabLayout>(Resource.Id.TabLayout);
        var viewPager = view.FindViewById<AndroidX.ViewPager.Widget.ViewPager>(Resource.Id.ViewPager);


        // The adapter has a fixed page count of 2. Position 0 is the history web page and every
        // other position is the managers list, for the layout, the title and the tuning.
        viewPager.Adapter = new MvxSingleViewModelPagerAdapter(Context, BindingContext, ChildFragmentManager, 2)
        {
            TemplateSelector = (position, vm) => position == 0 ? Resource.Layout.table_place_page : Resource.Layout.managers_fragment,
            GetTitleFunc = position => position == 0 ? Core.Resources.Club.ClubResources.History : Core.Resources.Club.ClubResources.Managers,
            TuneFragment = createdFragment =>
            {
                // The created fragment's layout id tells which page it is, so the right setup
                // runs.
                var layoutId = ((MvxViewPagerFragment)createdFragment).LayoutId;
                if (layoutId == Resource.Layout.table_place_page)
                {
                    // _webView must be assigned before the binding is applied, because applying it
                    // can push HtmlContent into the Html setter at once.
                    _webView = createdFragment.View.FindViewById<ChromeWebView>(Resource.Id.webView);

                    var set = this.CreateBindingSet<ClubFragment, ClubViewModel>();
                        
                    // Html has only a setter, so the binding is one-way from the view model into
                    // the web view.
                    set.Bind(this).For(nameof(Html)).To(vm => vm.HtmlContent);
                        
                    set.Apply();
                }
                else
                {
                    var recyclerView = createdFragment.View.FindViewById<MvxRecyclerView>(Resource.Id.recycler_view);
                    // Each group's Items list is flattened into rows that use the team item
                    // layout.
                    recyclerView.Adapter = new FlatGroupMvxAdapter(source => (source as TeamGroupItemVM).Items,
                        createdFragment.BindingContext, Resource.Layout.home_team_item, -1)
                    {
                        TuneSectionItemOnBind = (first, last, viewHolder) =>
                        {
                            // The top and bottom connector views are visible only on the first and
                            // last row of each section.
                            viewHolder.ItemView.FindViewById(Resource.Id.top_view).Visibility = first.ToVisibility();
                            viewHolder.ItemView.FindViewById(Resource.Id.bottom_view).Visibility = last.ToVisibility();
                        }
                    };
                }
            }
        };

        tabLayout.SetupWithViewPager(viewPager);
    }

    public string Html
    {
        set
        {
            // Base64 keeps WebView.LoadData from misreading '#', '%' or '?' in raw markup. For
            // example, "<p>100%</p>" survives intact. The binding sets null before the history loads.
            var base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(value ?? string.Empty));
            _webView.LoadData(base64, "text/html; charset=utf-8", "base64");
        }
    }
}
