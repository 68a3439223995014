/*
 * Converts between the API's SocialType and the UI's SocialButtonType, and wraps a social link as
 * a button model holding that type and its URL.
 */
using System;
using Meldabex.API.Models;

namespace Meldabex.Core.ViewModels.Cabinet.Profile
{
    public class SocialButton
    {
        public SocialButtonType Type { get; set; }

        public string Link { get; set; }

        public SocialButton()
        {
        }

        public SocialButton(SocialLink link)
        {
            Type = link.SocialType.ToSocialButtons();
            Link = link.SocialUrl;
        }
    }

    public static class SocialHelper
    {
        public static SocialButtonType ToSocialButtons(this SocialType type)
        {
            switch(type)
            {
                case SocialType.Facebook: return SocialButtonType.Facebook;
                case SocialType.Twitter: return SocialButtonType.Twitter;
                case SocialType.Vk: return SocialButtonType.Vk;
                // Any type other than Facebook, Twitter or Vk becomes OK.
                default: return SocialButtonType.OK;
            }
        }

        public static SocialType ToSocialType(this SocialButtonType type)
        {
            switch (type)
            {
                case SocialButtonType.Facebook: return SocialType.Facebook;
                case SocialButtonType.Twitter: return SocialType.Twitter;
                case SocialButtonType.Vk: return SocialType.Vk;
                // OK and any other unmatched button type map back to Vk. A link that arrived as a
                // type outside Facebook, Twitter and Vk therefore goes back out as Vk.
                default: return SocialType.Vk;
            }
        }
    }
}
