using Meldabex.API.Models;
using Meldabex.API.Services;
using MvvmCross.ViewModels;
using Meldabex.Core.Models;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Socials.Items
{
    /// <summary>
    /// Вью модель поста в соц. сети Swarm
    /// (аналог Foursquare)
    /// </summary>
    public class SwarmContentItemVM : MvxViewModel, IAdFoxViewModel
    {
        /// <summary>
        /// Ссылка на фотографию пользователя, опубликовавшего пост
        /// </summary>
        public string UserPhotoUrl { get; }

        /// <summary>
        /// Логин пользователя, опубликовавшего пост
        /// </summary>
        public string UserNickname { get; }

        /// <summary>
        /// Название места, по которому был опубликован пост
        /// </summary>
        public string PlaceName { get; }

        /// <summary>
        /// Текст пользователя
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Marks this item as a post rather than an ad banner in the mixed feed.
        /// </summary>
        public AFItemType ItemType => AFItemType.Content;

        /// <summary>
        /// UserPhotoUrl is filled from the model's UserAvatar and PlaceName from Place.
        /// </summary>
        public SwarmContentItemVM(SocialContent model)
        {
            UserPhotoUrl = model.UserAvatar;
            UserNickname = model.UserName;
            PlaceName    = model.Place;
            Text         = model.Text;
        }
    }
}
