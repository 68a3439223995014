/*
 * Three kinds of user activity: News, Foto and Video, numbered 0 to 2.
 */
namespace Meldabex.API.Models
{
    public enum UserActivityType
    {
        News,
        Foto,
        Video
    }
}
