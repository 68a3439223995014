namespace Meldabex.API.Models
{
    /// <summary>
    /// Facebook is 0. Inserting a member before Google shifts Google's integer.
    /// </summary>
    public enum SocialType
    {
        Facebook,
        Vkontakte,
        Twitter,
        Google,

        // Short names of Facebook and Vkontakte: one value each.
        Fb = Facebook,
        Vk = Vkontakte
    }
}
