/*
 * Shows a person's statistics as sections, one per stats group, each with a header row followed by
 * its body rows, and offers a season picker. The view model asks for the picker by setting
 * PickerVisible to true. The PropertyChanged handler, attached in OnViewCreated and removed in
 * OnDestroyView, then calls ShowPicker. The pick and cancel callbacks both set PickerVisible back
 * to false, so the next request registers as a change.
 */
using MvvmCross.DroidX.RecyclerView;
using Google.Android.Material.Tabs;
using Meldabex.Core.ViewModels.Frames;
using Meldabex.Core.ViewModels.Team.Person.Pages;
using Meldabex.Droid.Phone.Base.Controls;
using Meldabex.Droid.Phone.Base.Controls.BindableViewPager;
using Meldabex.Droid.Phone.Helpers;
using System;
using System.Linq;
using AndroidX.Core.Content;
using Meldabex.Droid.Phone.Adapters.NestedViewModelGroupingAdapter;
using Meldabex.Droid.Phone.Base.Wrappers;
using Android.Graphics;
using Android.Text.Method;
using Android.Text.Style;
using Android.Util;
using Meldabex.Droid.Phone.Combiner;
using Meldabex.API.Models;
using Meldabex.Core.Resources.Team;
using Meldabex.Core.ViewModels.Team.Person.Pages.Stats.Items;
using Meldabex.Droid.Phone.Views._base;
using Android.Views;
using Android.OS;
using Fragment = AndroidX.Fragment.App.Fragment;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.ViewModels;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Meldabex.Droid.Phone.Views.Team.Person.Stats
{
    public class PersonStatsFragment: MvxFragment<PersonStatsPageViewModel>, ICustomMvxFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
          Bundle savedInstanceState)
        {
            this.EnsureBindingContextIsSet(inflater);

            return this.BindingInflate(Resource.Layout.item_person_page_stats, null);
        }

        private void ShowPicker()
        {
            if (ViewModel?.Seasons?.Items?.Any() == true)
            {
                // The dialog reports the chosen position, so it must index into the same snapshot
                // whose tabs it shows; if the current selection is not found in it, IndexOf gives
                // -1 as the initial choice.
                var tempItems = ViewModel.Seasons.Items.ToList();

                var selectedItem = tempItems.FirstOrDefault(t => t == ViewModel.Seasons.SelectedItem);

                DialogHelper.SingleVariants(tempItems.Select(t => t.Tab).ToList(), (obj) =>
                {
                    // Example: picking the third tab gives obj 2, so tempItems[2] is passed to
                    // SelectionChangedCommand.
                    var category = tempItems[obj];
                    if (ViewModel?.Seasons?.SelectionChangedCommand != null)
                        ViewModel?.Seasons?.SelectionChangedCommand.Execute(category);
                    if (ViewModel is not null)
                        ViewModel.PickerVisible = false;
                }, ViewModel?.Seasons?.Title, tempItems.IndexOf(selectedItem), () =>
                {
                    if (ViewModel is not null)
                        ViewModel.PickerVisible = false;
                });
            }
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of PickerVisible to true opens the picker; resetting it to false or
            // changing any other property does nothing.
            if(ViewModel?.PickerVisible == true && e.PropertyName == nameof(ViewModel.PickerVisible))
            {
                ShowPicker();
            }
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            var recycler = view.FindViewById<MvxRecyclerView>(Resource.Id.recycler);
            recycler.Adapter = new NestedVMGroupingWithHeaderAndFooterMvxRecyclerAdapter(
                (source) => {
                var stats = source as MvxObservableCollection<PersonStatsGroupItemVM>;
                // Each stats group becomes one section whose rows are its Items.
                return stats.Select(t => t.Items as IEnumerable).ToList();
            }, Resource.Layout.item_person_page_stats_header_segment, BindingContext, Resource.Layout.item_person_page_stats_body_segment, -1)
            {
                // Top corners show only on a section's first row and bottom corners only on its
                // last, so a one-row section shows both.
                TuneSectionItemOnBind = (first, last, viewHolder) =>
                {
                    var topCorners = viewHolder.ItemView.FindViewById(Resource.Id.topCorners);
                    topCorners.Visibility = first ? ViewStates.Visible : ViewStates.Gone;
                    var bottomCorners = viewHolder.ItemView.FindViewById(Resource.Id.bottomCorners);
                    bottomCorners.Visibility = last ? ViewStates.Visible : ViewStates.Gone;
                },
                ShowHeaderWhenEmpty = true
            };

            // The handler is added here and removed in OnDestroyView, keeping one subscription per
            // view lifetime. Without the removal, a recreated view would add a second subscription
            // and ShowPicker would run twice per request.
            if(ViewModel is not null)
                ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        public override void OnDestroyView()
        {
            if(ViewModel is not null)
                ViewModel.PropertyChanged -= ViewModel_PropertyChanged;

            base.OnDestroyView();
        }
    }
}
