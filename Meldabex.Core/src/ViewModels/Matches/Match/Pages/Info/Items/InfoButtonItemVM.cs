/*
 * Button row holding a caption and an InfoButtonType; the page view model switches on Type when
 * the row is selected.
 */
using MvvmCross.Commands;
using Meldabex.API.Models;
using Meldabex.Core.Services;
using Meldabex.Core.ViewModels._base;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Info.Items {
    public class InfoButtonItemVM : BaseViewModel {
        public InfoButtonType Type { get; }

        public string Title { get; }

        public InfoButtonItemVM(string title, InfoButtonType type) {
            Title = title;
            Type = type;
        }
    }
}
