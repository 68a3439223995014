/*
 * Lets a page view model read and set its page index.
 */
namespace Meldabex.Core.ViewModels
{
    public interface IMvxPageViewModel
    {
        int PageIndex { get; set; }
    }
}
