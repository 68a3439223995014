using Meldabex.API.Models;
using Meldabex.Core.Models;
using MvvmCross.ViewModels;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Socials.Items
{
    /// <summary>
    /// Вью модель контента социальной сети - Twitter
    /// </summary>
    public class TwitterContentItemVM : MvxViewModel, IAdFoxViewModel
    {
        /// <summary>
        /// Ссылка на фотографию пользователя, опубликовавшего запись
        /// </summary>
        public string UserPhotoUrl { get; }

        /// <summary>
        /// Полное имя пользователя, которое разместило эту запись
        /// </summary>
        public string UserFullName { get; }

        /// <summary>
        /// Логин пользователя, опубликовавшего запись
        /// </summary>
        public string UserNickname { get; }

        /// <summary>
        /// Текст записи
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Marks this item as a post rather than an ad banner in the mixed feed.
        /// </summary>
        public AFItemType ItemType => AFItemType.Content;

        public TwitterContentItemVM(SocialContent model)
        {
            // UserNickname is filled from the model's UserName, not from a separate nickname
            // field.
            UserPhotoUrl = model.UserAvatar;
            UserFullName = model.UserFullName;
            UserNickname = model.UserName;

            Text = model.Text;
        }
    }
}
