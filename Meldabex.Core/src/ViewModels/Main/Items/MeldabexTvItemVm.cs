/*
 * Exposes one video item's preview image, title and id for binding, read live from the wrapped
 * MediaVideo.
 */
using MvvmCross.ViewModels;
using Meldabex.API.Models;

namespace Meldabex.Core.ViewModels.Main.Items
{
    public class MeldabexTvItemVm : MvxViewModel
    {
        public MeldabexTvItemVm(MediaVideo model)
        {
            Model = model;
        }

        public MediaVideo Model { get; }
        public string ImageUrl => Model.PreviewPhotoUrl;
        public string Title => Model.Title;
        public string Id => Model.Id;
    }
}
