/*
 * List item for video news, built either from an API VideoNews model or from a MediaVideo.
 */
using ConnectionBase.Exceptions;
using Meldabex.API.Models;
using Meldabex.Core.ViewModels.PhotoNews.Items;

namespace Meldabex.Core.ViewModels.VideoNews.Items
{
    public class VideoNewsItemVm : PhotoNewsItemVm
    {
        internal Meldabex.API.Models.VideoNews Model { get; private set; }
        public MediaVideo MediaVideo { get; private set; }

        public VideoNewsItemVm(Meldabex.API.Models.VideoNews model) : base(model)
        {
            Model = model;
        }

        /// <summary>
        /// The base item only gets ID, preview, date and title copied from the MediaVideo; Model
        /// stays unset, so callers use MediaVideo for this kind of item.
        /// </summary>
        public VideoNewsItemVm(MediaVideo model) : base(new Meldabex.API.Models.VideoNews()
        {
            ID = model.Id,
            PreviewPhotoUrl = model.PreviewPhotoUrl,
            PublicationDate = model.PublicationDate,
            Title = model.Title
        })
        {
            MediaVideo = model;
        }
    }
}
