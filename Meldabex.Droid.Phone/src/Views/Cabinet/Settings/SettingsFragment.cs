/*
 * Hosts the two settings tabs in a ViewPager driven by a single shared view model. Page 0 is the
 * personal page and page 1 is the app page, and the TabLayout takes its titles from the adapter.
 * The GetCroppedImage callback is handed to the personal page when the pager creates it.
 */
using System;
using Android.Graphics;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.ViewModels;
using Meldabex.Core.ViewModels.Cabinet.Settings;
using Meldabex.Droid.Phone.Base.Controls.BindableViewPager;

namespace Meldabex.Droid.Phone.Views.Cabinet.Settings
{
    public class SettingsFragment : MvxFragment<SettingsViewModel>
    {
        /// <summary>
        /// Supplied by the host. FragmentCreator reads this property when it builds page 0, so the
        /// personal page gets whatever value is set at that moment.
        /// </summary>
        public Action<Bitmap, Action<byte[]>> GetCroppedImage { get; set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            this.EnsureBindingContextIsSet(inflater);
            return this.BindingInflate(Resource.Layout.fragment_settings, null);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var tabs = view.FindViewById<TabLayout>(Resource.Id.tabs);
            var viewPager = view.FindViewById<ViewPager>(Resource.Id.viewPager);

            // The adapter is built with a page count of 2. GetTitleFunc maps 0 to Personal and
            // every other index to App.
            viewPager.Adapter = new MvxSingleViewModelPagerAdapter(Context, BindingContext, ChildFragmentManager, 2)
            {
                GetTitleFunc = (arg) => arg == 0 ? Core.Resources.Cabinet.CabinetResources.Personal : Core.Resources.Cabinet.CabinetResources.App,
                FragmentCreator = (position, vm) =>
                {
                    if (position == 0)
                    {
                        return new SettingsPersonalFragment()
                        {
                            GetCroppedImage = GetCroppedImage
                        };
                    }
                    else
                    {
                        return new SettingsAppFragment();
                    }
                }
            };

            // The TabLayout is linked only after the adapter is set, because it builds its tabs
            // from the adapter's pages and titles.
            tabs.SetupWithViewPager(viewPager);
        }
    }
}
