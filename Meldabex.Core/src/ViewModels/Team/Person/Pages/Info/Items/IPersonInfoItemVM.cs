/*
 * Person info items expose their section type and a title.
 */
using MvvmCross.ViewModels;
using Meldabex.API.Models;
using Meldabex.Core.ViewModels.Team.Person.Models;

namespace Meldabex.Core.ViewModels.Team.Person.Pages.Info.Items
{
    public interface IPersonInfoItemVM
    {
        PersonInfoType Type { get; }

        string Title { get; }
    }
}
