/*
 * A list item for one news article. The date string is formatted once at construction, while the
 * other texts are read from Model on each access. ShareCommand hands the description, title and
 * web URL to the platform share dialog through Xamarin.Essentials.
 */
using MvvmCross.Commands;

using Xamarin.Essentials;
using Meldabex.API.Models;

using Meldabex.Core.ViewModels._base;

namespace Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.News
{
    public class NewsItemViewModel : BaseItemViewModel
    {
        public IMvxCommand ShareCommand;

        public Meldabex.API.Models.News Model { get; }
        public NewsItemViewModel(Meldabex.API.Models.News model)
        {
            Model = model;
            Date = model.PublicationDate.ToPrettyDateString();

            ShareCommand = new MvxCommand(Share);
        }

        public string WebUrl => Model.WebUrl;
        public string Title => Model.Title;
        public string Description => Model.Description;
        public string PreviewPhotoUrl => Model.PreviewPhotoUrl;
        public string Date { get; }

        private void Share()
        {
            Xamarin.Essentials.Share.RequestAsync(new ShareTextRequest { Text = Description, Title = Title, Uri = WebUrl });
        }
    }
}
