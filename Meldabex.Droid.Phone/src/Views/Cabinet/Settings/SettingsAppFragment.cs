/*
 * Shows the app-settings page and lets the user pick the app language. The layout is inflated with
 * bindings, and a tap on the language card opens a single-choice dialog listing the view model's
 * language names. The chosen language is passed to LangChangedCommand. The click handler is
 * attached after the view is created and detached when the view is destroyed.
 */
using System;
using System.Linq;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using AndroidX.Fragment.App;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.Plugin.Visibility;
using Meldabex.Core.Resources.Cabinet;
using Meldabex.Core.ViewModels.Cabinet.Settings;
using Meldabex.Core.ViewModels.Cabinet.Tickets;
using Meldabex.Droid.Phone.Adapters;
using Meldabex.Droid.Phone.Adapters.TemplateSelectors;
using Meldabex.Droid.Phone.Helpers;
using Meldabex.Droid.Phone.Views.Cabinet.Tickets;

namespace Meldabex.Droid.Phone.Views.Cabinet.Settings
{
    public class SettingsAppFragment : MvxFragment
    {
        private CardView langCardView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            this.EnsureBindingContextIsSet(inflater);
            return this.BindingInflate(Resource.Layout.fragment_settings_app, null);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            langCardView = view.FindViewById<CardView>(Resource.Id.langCardView);
            langCardView.Click += OnChangePhotoClick;
        }

        private void OnChangePhotoClick(object sender, EventArgs e)
        {
            // ViewModel is untyped here, so a view model that is not a SettingsViewModel yields
            // null and the tap does nothing.
            var vm = ViewModel as SettingsViewModel;

            // No dialog opens when the language list is null or empty.
            if (vm?.Languages?.Any() ?? false)
            {
                // The dialog reports an index into this snapshot, so names and languages stay
                // paired even if the view model's collection changes later.
                var tempItems = vm.Languages.ToList();
                var selected = tempItems.FirstOrDefault(t => t == vm.SelectedLanguage);

                // The last argument preselects the current language's position in the snapshot, or
                // -1 when no entry matches it by ==. For languages A, B, C with B selected, the
                // dialog gets 1.
                DialogHelper.SingleVariants(tempItems.Select(t => t.Name).ToList(), obj =>
                    {
                        var lang = tempItems[obj];

                        if (vm?.LangChangedCommand != null)
                        {
                            vm?.LangChangedCommand.Execute(lang);
                        }
                    },
                    CabinetResources.AppLanguage,
                    selected != null ?
                        tempItems.IndexOf(selected) :
                        -1);
            }
        }

        public override void OnDestroyView()
        {
            if (langCardView != null)
            {
                // Unsubscribing from the old card keeps the discarded view from holding a handler
                // that points back at this fragment.
                langCardView.Click -= OnChangePhotoClick;
            }

            base.OnDestroyView();
        }
    }
}
