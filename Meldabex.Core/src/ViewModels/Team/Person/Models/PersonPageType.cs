/*
 * Person pages; Info and MediaGallery alias Information and Media.
 */
namespace Meldabex.Core.ViewModels.Team.Person.Models
{
    public enum PersonPageType
    {
        Information,
        Statistics,
        Media,
        Info = Information,
        MediaGallery = Media
    }
}
