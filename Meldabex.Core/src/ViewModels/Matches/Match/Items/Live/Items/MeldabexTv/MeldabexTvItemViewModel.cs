/*
 * A carousel item for one video. It copies the id, title and preview image URL from a MediaVideo
 * when it is constructed, so later changes to the model do not show here.
 */
using MvvmCross.ViewModels;
using MvvmCross.Commands;

using Meldabex.API.Models;

using Meldabex.Core.ViewModels._base;
using Meldabex.Core.ViewModels.VideoNews.VideoNewsContent;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Services;
using MvvmCross.Navigation;


namespace Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.MeldabexTv
{
    public class MeldabexTvItemViewModel : BaseItemViewModel
    {
        public MeldabexTvItemViewModel(MediaVideo model)
        {
            Id = model.Id;
            Title = model.Title;
            ImageUrl = model.PreviewPhotoUrl;
        }

        public string Id { get; }
        public string Title { get; }
        public string ImageUrl { get; }
    }
}
