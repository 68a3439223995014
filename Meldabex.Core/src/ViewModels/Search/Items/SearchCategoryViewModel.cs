/*
 * Selectable search filter item identified by an integer type; IsSelected and CategoryText are
 * bindable, and any text assigned to CategoryText is stored upper-cased.
 */
using Meldabex.Core.ViewModels._base;

namespace Meldabex.Core.ViewModels.Search.Items
{
    public class SearchCategoryViewModel : BaseItemViewModel
    {
        public int Type { get; }
        private bool _isSelected = false;
        private string _categoryText;



        public SearchCategoryViewModel(int searchType)
        {
            Type = searchType;
        }



        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public string CategoryText
        {
            get => _categoryText;
            // Upper-casing follows the current culture's rules.
            set => SetProperty(ref _categoryText, value.ToUpper());
        }
    }
}
