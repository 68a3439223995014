/*
 * Shows the settings screen as one list. A header holds the language card, and the list rows are
 * notification setting items. Tapping the card opens a single-choice language dialog that sends
 * the chosen language to LangChangedCommand. On each resume, the view model is asked to refresh
 * its notification switch value. The constructor sets the layout and a white status bar.
 */
using System;
using System.Linq;
using Android.OS;
using Android.Util;
using Android.Views;
using AndroidX.CardView.Widget;
using AndroidX.Core.Content;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using Meldabex.Core.ViewModels.Cabinet;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Base.Adapters;
using Meldabex.Droid.Phone.Enums;
using Meldabex.Droid.Phone.Helpers;
using Meldabex.Droid.Phone.Views._base;

namespace Meldabex.Droid.Phone.Views.Cabinet
{
    public class SettingsV2Fragment : MeldabexCommonFragment<SettingsV2ViewModel>
    {
        private CardView langCardView;

        public SettingsV2Fragment() : base(Resource.Layout.fragment_v2settings_main)
        {
            StatusBarType = StatusBarType.White;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var recyclerView = view.FindViewById<MvvmCross.DroidX.RecyclerView.MvxRecyclerView>(Resource.Id.recyclerView);

            // There is no footer. The header is shown even with no notification items, so the
            // language card is always reachable.
            recyclerView.Adapter = new MvxRecyclerAdapterWithHeaderAndFooter(BindingContext, Resource.Layout.item_settings_header, MvxRecyclerAdapterWithHeaderAndFooter.FooterLayoutNotUsed, false)
            {
                ShowHeaderWhenEmpty = true,
                TuneHeaderView = (headerView) =>
                {
                    // The header is where the language card is found, so the handler is attached
                    // when the adapter tunes the header rather than in OnViewCreated.
                    langCardView = headerView.FindViewById<CardView>(Resource.Id.langCardView);
                    langCardView.Click += OnChangeLangClick;
                }
            };

            // Maps NotificationSettingItemVM rows to their view holder and item layout.
            recyclerView.ItemTemplateSelector = new TemplateSelector()
                .AddElement<Core.ViewModels.Cabinet.Items.NotificationSettingItemVM, Views.ViewHolders.Settings.NotificationSettingItemViewHolder>(Resource.Layout.item_notification_setting);
        }

        private void OnChangeLangClick(object sender, EventArgs e)
        {
            var vm = ViewModel;

            // The dialog opens only when the list of languages is non-empty.
            if (vm?.Languages?.Any() ?? false)
            {
                // The snapshot fixes the order, so the index the dialog returns picks the language
                // whose name was shown at that position.
                var tempItems = vm.Languages.ToList();
                var selected = tempItems.FirstOrDefault(t => t == vm.SelectedLanguage);

                // The preselected index is the current language's position, or -1 when none
                // matches. For languages A, B, C with C current, the dialog gets 2.
                DialogHelper.SingleVariants(tempItems.Select(t => t.Name).ToList(), obj =>
                    {
                        var lang = tempItems[obj];

                        if (vm?.LangChangedCommand != null)
                        {
                            vm?.LangChangedCommand.Execute(lang);
                        }
                    },
                    Core.Resources.Cabinet.CabinetResources.AppLanguage,
                    selected != null ?
                        tempItems.IndexOf(selected) :
                        -1);
            }
        }

        public override void OnResume()
        {
            base.OnResume();

            // Runs on every resume, so the view model can refresh its notification switch value
            // each time the screen returns to the foreground.
            ViewModel?.SetNotificationSwithValue();
        }

        public override void OnDestroyView()
        {
            // Only the card from the last tuned header is tracked here, and its handler is removed
            // before the view goes away.
            if (langCardView != null)
            {
                langCardView.Click -= OnChangeLangClick;
            }

            base.OnDestroyView();
        }
    }
}
