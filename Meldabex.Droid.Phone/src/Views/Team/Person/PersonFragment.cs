/*
 * Shows one person as a tab bar over a view pager whose pages are the person's page view models.
 * OnViewCreated builds the pager adapter, whose callbacks pick each page's layout, fragment and
 * tab title from its PersonPageType, and then ties the tabs to the pager. The page-selected
 * handler writes the shown page back to the view model's SelectedItem.
 */
using View = Android.Views.View;
using MvvmCross.Platforms.Android.Views;
using Google.Android.Material.Tabs;
using Meldabex.Core.ViewModels.Team.Person;
using System;
using Meldabex.Droid.Phone.Base.Extentions;
using Meldabex.Droid.Phone.Base.Controls;
using Meldabex.Droid.Phone.Base.Controls.BindableViewPager;
using MvvmCross;
using Meldabex.Core.ViewModels.Team.Person.Models;
using Meldabex.Core.ViewModels.Team.Person.Pages;
using Meldabex.Droid.Phone.Views.Team.Person.Info;
using Meldabex.Droid.Phone.Views.Team.Person.Stats;
using Meldabex.Core.Resources.Team;
using AndroidX.ViewPager.Widget;
using Meldabex.Droid.Phone.Enums;
using Bundle = Android.OS.Bundle;
using Meldabex.Droid.Phone.Views._base;
using MvvmCross.ViewModels;
using Meldabex.API.Models;

namespace Meldabex.Droid.Phone.Views.Team.Person
{
    public class PersonFragment : MeldabexCommonFragment<PersonViewModel>
    {
        public PersonFragment() : base(Resource.Layout.fragment_person)
        {
            StatusBarType = StatusBarType.White;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var tabs = view.FindViewById<TabLayout>(Resource.Id.tabs);
            // Visibility comes from whether the person is staff, passed through the inverted
            // mapping, so staff and other persons get opposite tab visibility.
            tabs.Visibility = (ViewModel.PersonType == PersonType.Staff).ToInvertedVisibility();
            var viewPager = view.FindViewById<MvxViewPager>(Resource.Id.viewPager);
            if (viewPager is not null)
            {
                // The last argument is the IsLargeSize boolean resource. Media gallery pages take
                // the media layout and every other type the info layout. FragmentCreator gives a
                // fragment only to Info and Statistics pages and null to any other type, and
                // titles fall back to the information text for any type other than Statistics and
                // MediaGallery.
                viewPager.Adapter = new MvxPagerAdapter(Context, BindingContext, ChildFragmentManager, true, Resources.GetBoolean(Resource.Boolean.IsLargeSize))
                {
                    TemplateSelector = (position, vm) => (vm as IPersonPageViewModel).Type
                     != PersonPageType.MediaGallery
                    ? Resource.Layout.item_person_page_info
                    : Resource.Layout.item_person_page_media,
                    FragmentCreator = (position, vm) => (vm as IPersonPageViewModel).Type switch
                    {
                        PersonPageType.Info => new PersonInfoFragment(),
                        PersonPageType.Statistics => new PersonStatsFragment(),
                        _ => null
                    },
                    TitleForViewModel = (itemVM) => (itemVM as IPersonPageViewModel).Type switch
                    {
                        PersonPageType.Statistics => TeamResources.PersonStatistics,
                        PersonPageType.MediaGallery => TeamResources.PersonMedia,
                        _ => TeamResources.PersonInformation
                    },
                    IsVmStarted = (arg) => (arg as IPersonPageViewModel).Started
                };
                // Done after the adapter is set, so the tabs can read its page titles.
                tabs.SetupWithViewPager(viewPager);
            }

            viewPager.PageSelected += ViewPager_PageSelected;
        }

        private void ViewPager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            if (sender is MvxViewPager)
            {
                // The cast yields null when the selected item is not an IPersonPageViewModel, and
                // SelectedItem is then set to null.
                ViewModel.SelectedItem = (sender as MvxViewPager).SelectedItem as IPersonPageViewModel;
            }
        }
    }
}
