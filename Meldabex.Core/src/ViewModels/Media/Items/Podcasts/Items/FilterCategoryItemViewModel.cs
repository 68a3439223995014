/*
 * Filter entry for a podcast category that carries a string Id alongside the inherited text.
 */
using Meldabex.Core.ViewModels.Filter;

namespace Meldabex.Core.ViewModels.Media.Items.Podcasts.Items
{
    public class FilterCategoryItemViewModel : FilterTextItemViewModel
    {
        public string Id { get; set; }

        public FilterCategoryItemViewModel() { }
    }
}
