/*
 * Drives the bottom tab bar. The constructor builds five items with Main preselected and
 * subscribes to language changes. SelectionChangedCmd only navigates to the view model for the
 * tapped item's type, while DisplayTabChanged only moves the selected flag, so the highlight
 * changes only when the latter is executed. Unbind disposes the language subscription.
 */
using System;
using MvvmCross.Plugin.Messenger;
using Meldabex.Core.Messages;
using MvvmCross.ViewModels;
using Meldabex.Core.ViewModels.Matches;
using Meldabex.Core.ViewModels.Media;
using Meldabex.Core.ViewModels.News;
using Meldabex.Core.ViewModels.Tables;
using Meldabex.Core.ViewModels.Main;
using Meldabex.Core.ViewModels.Menu;
using MvvmCross.Commands;
using Meldabex.Core.ViewModels.TabBar.Items;
namespace Meldabex.Core.ViewModels.TabBar
{
    public class TabBarViewModel : BasePageViewModel
    {
        public IMvxCommand<TabType> DisplayTabChanged => displayTabChanged ?? (displayTabChanged = new MvxCommand<TabType>(OnDisplayTabChanged));
        public IMvxCommand<TabBarItemVM> SelectionChangedCmd => selectionChangedCmd ?? (selectionChangedCmd = new MvxCommand<TabBarItemVM>(ShowTab));
        public TabBarItemVM[] Items 
        { 
            get => items; 
            private set  => SetProperty(ref items, value);
        }
        
        protected IMvxMessenger MvxMessenger { get; }

        private MvxSubscriptionToken languageToken;
        private IMvxCommand<TabType> displayTabChanged;
        private IMvxCommand<TabBarItemVM> selectionChangedCmd;
        private TabBarItemVM[] items;

        public TabBarViewModel(IMvxMessenger mvxMessenger) 
            : base()
        {
            MvxMessenger = mvxMessenger;
            // Array order is the display order; News has a case in ShowTab but no item here.
            Items = new TabBarItemVM[] 
            {
                new TabBarItemVM(TabType.Main) { Selected = true },
                new TabBarItemVM(TabType.Matches),
                new TabBarItemVM(TabType.Media),
                new TabBarItemVM(TabType.Tables),
                new TabBarItemVM(TabType.Menu),
            };

            // The token is kept in a field so that Unbind can end the subscription.
            languageToken = MvxMessenger.Subscribe<LanguageChangedMessage>(OnLanguageChangedMessage);
        }

        private void OnLanguageChangedMessage(LanguageChangedMessage obj)
        {
            // Each item raises a change for its Name, so the labels reload from resources in the
            // new language.
            Items?.ForEach(t => t.LanguageChanged());
        }

        private void ShowTab(TabBarItemVM obj)
        {
            // Each case requests a new instance of the matching view model; a type with no case
            // does nothing.
            switch (obj.Type)
            {
                case TabType.Main:
                    {
                        ShowViewModel<MainViewModel>();
                        return;
                    }
                case TabType.Matches:
                    {
                        ShowViewModel<MatchesViewModel>();
                        return;
                    }
                case TabType.News:
                    {
                        ShowViewModel<NewsViewModel>();
                        return;
                    }
                case TabType.Media:
                    {
                        ShowViewModel<MediaViewModel>();
                        return;
                    }
                case TabType.Tables:
                    {
                        ShowViewModel<TablesViewModel>();
                        return;
                    }
                case TabType.Menu:
                    {
                        ShowViewModel<MenuViewModel>();
                        return;
                    }
            }
        }

        private void OnDisplayTabChanged(TabType tab)
        {
            // Only the items whose type equals tab end up selected; for example, Matches marks the
            // second item and clears Main.
            Items?.ForEach(t => t.Selected = t.Type == tab);
        }

        public override void Unbind()
        {
            // Nulled after disposing, so a repeated Unbind skips the dispose.
            languageToken?.Dispose();
            languageToken = null;
            base.Unbind();
        }
    }
}
