/*
 * Bindable state for one side-menu entry: title, highlight flag, selection, type and badge. The
 * search subclass holds the typed text, clears it, and opens the search results screen as a push
 * navigation carrying that text.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace Meldabex.Core.ViewModels.Menu.Items
{
    public class MenuItemVM : MvxViewModel
    {
        private string _title;
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }
        
        private bool _backgroundColor= false;
        public bool BackgroundColor
        {
            get => _backgroundColor; 
            set => SetProperty(ref _backgroundColor, value);
        }

        /// <summary>
        /// Virtual so that subclasses can react when the type changes.
        /// </summary>
        public virtual Models.MenuItemType Type { get; set; }
        
        private bool _selected = false;
        public bool Selected
        {
            get => _selected;
            set => SetProperty(ref _selected, value);
        }

        private string _badge;
        public string Badge
        {
            get => _badge;
            // Raises the change notification on every set, even when the value is unchanged,
            // unlike the SetProperty setters here.
            set
            {
                _badge = value;
                RaisePropertyChanged(() => Badge);
            }
        }
    }
    
    public class MenuSearchItemVM : MenuItemVM
    {
        public string _searchText;

        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value);
        }

    
        private IMvxCommand _clearCommand;
        /// <summary>
        /// The command is created on first access and then reused.
        /// </summary>
        public IMvxCommand ClearCommand => _clearCommand ?? (_clearCommand = new MvxCommand(OnClear));
        
        private IMvxCommand _searchCommand;
        public IMvxCommand SearchCommand => _searchCommand ?? (_searchCommand = new MvxCommand(OnSearch));
        
        /// <summary>
        /// The navigation service is resolved from the IoC container on each access.
        /// </summary>
        private IMvxNavigationService NavigationService => Mvx.IoCProvider.Resolve<IMvxNavigationService>();

        private void OnClear()
        {
            SearchText = string.Empty;
        }
        
        private void OnSearch()
        {
            // The current SearchText is passed as it stands, even when it is empty.
            NavigationService.Navigate<Search.SearchResultViewModel>(new Meldabex.Core.Models.Bundles.SearchBundle(Meldabex.Core.Models.NavigationType.Push, SearchText));
        }
        
     }
}
