/*
 * Social buttons; Vkontakte and Odnoklassniki share the values of Vk and OK.
 */
namespace Meldabex.Core.ViewModels.Cabinet.Profile
{
    public enum SocialButtonType
    {
        Facebook,
        Vk,
        Twitter,
        OK,
        Mailru,
        Vkontakte = Vk,
        Odnoklassniki = OK
    }
}
