/*
 * Represents one tab-bar entry: a fixed tab type, a bindable selected flag, and a display name
 * looked up from localized resources each time it is read. LanguageChanged lets the owner force
 * bindings to re-read that name.
 */
using System;
using MvvmCross.ViewModels;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources;

namespace Meldabex.Core.ViewModels.TabBar.Items
{
    public class TabBarItemVM : MvxViewModel
    {
        public TabType Type 
        { 
            get => type; 
            private set => SetProperty(ref type, value); 
        }

        public bool Selected 
        {
            get => selected;
            set => SetProperty(ref selected, value);
        }

        /// <summary>
        /// Computed on each read rather than stored, so a language change needs only a
        /// property-changed notification.
        /// </summary>
        public string Name => GetTabName(Type);

        private TabType type;
        private bool selected;
        public TabBarItemVM(TabType type)
        {
            Type = type;
        }

        private string GetTabName(TabType type)
        {
            switch (type)
            {
                case TabType.Main:
                    return MeldabexResources.MenuMain;
                case TabType.Matches:
                    return MeldabexResources.MenuMatches;
                case TabType.News:
                    return MeldabexResources.MenuNews;
                case TabType.Tables:
                    return MeldabexResources.MenuTables;
                case TabType.Media:
                    return MeldabexResources.MenuMedia;
                // TabType.Menu and any other unlisted type end up here and show the generic menu
                // label.
                default:
                    return MeldabexResources.Menu;
            }
        }

        public void LanguageChanged()
        {
            RaisePropertyChanged(() => Name);
        }
    }
}
