using Meldabex.API.Models;
using Meldabex.Core.Models;
using MvvmCross.ViewModels;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Socials.Items
{
    /// <summary>
    /// Вью модель контента социальной сети - Instagram
    /// </summary>
    public class InstagramContentItemVM : MvxViewModel, IAdFoxViewModel
    {
        /// <summary>
        /// Ссылка на картинку в сети
        /// </summary>
        public string PhotoUrl { get; }

        /// <summary>
        /// Имя пользователя, опубликовавшего запись
        /// </summary>
        public string UserName { get; }

        /// <summary>
        /// Текст записи
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Marks this item as a post rather than an ad banner in the mixed feed.
        /// </summary>
        public AFItemType ItemType => AFItemType.Content;

        public InstagramContentItemVM(SocialContent model)
        {
            PhotoUrl = model.PhotoUrl;
            UserName = model.UserName;
            Text     = model.Text;
        }
    }
}
