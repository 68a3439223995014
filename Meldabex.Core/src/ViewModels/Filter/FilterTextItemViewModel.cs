/*
 * A filter entry that carries only a title on the shared item base.
 */
using Meldabex.Core.ViewModels._base;

namespace Meldabex.Core.ViewModels.Filter
{
    public class FilterTextItemViewModel : BaseItemViewModel, IFilterItemViewModel
    {
        public string Title { get; set; }
    }
}
