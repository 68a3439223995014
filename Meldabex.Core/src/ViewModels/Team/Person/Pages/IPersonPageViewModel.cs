/*
 * Person page view models expose their page type and whether they have started.
 */
using Meldabex.Core.ViewModels.Team.Person.Models;

namespace Meldabex.Core.ViewModels.Team.Person.Pages
{
    public interface IPersonPageViewModel
    {
        PersonPageType Type { get; }
        bool Started { get; }
    }
}
