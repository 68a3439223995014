/*
 * Title and subtitle for one detail row that the page inserts or removes when the time row is
 * toggled.
 */
using Meldabex.Core.ViewModels._base;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Info.Items {
    public class InfoKeyValueItemVM : BaseItemViewModel {
        public string Title { get; }

        public string Subtitle { get; }

        public bool IsDark { get; set; }

        public InfoKeyValueItemVM(string title, string subtitle) {
            Subtitle = subtitle;
            Title = title;
        }
    }
}
