/*
 * Filter items expose only a title to display.
 */
namespace Meldabex.Core.ViewModels.Filter
{
    public interface IFilterItemViewModel
    {
        string Title { get; }
    }
}
