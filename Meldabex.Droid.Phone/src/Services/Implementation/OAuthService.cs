using System;
using System.Threading.Tasks;
using Meldabex.API.Models;
using Meldabex.Core.Services;

namespace Meldabex.Droid.Phone.Services.Implementation
{
    /// <summary>
    /// Signs in through the social network's own SDK and returns its token for the API's social
    /// auth. The app has no Twitter sign-in, so Twitter ends as a cancelled sign-in.
    /// </summary>
    public class OAuthService : IOAuthService
    {
        public Task<string> SignInTo(SocialType socialType)
        {
            switch (socialType)
            {
                case SocialType.Facebook:
                    return FacebookService.Instance.Login();
                case SocialType.Google:
                    return GoogleService.Instance.Login();
                case SocialType.Vkontakte:
                    return VkService.Instance.Login();
                default:
                    return Task.FromException<string>(new OperationCanceledException());
            }
        }

        public Task<TwitterOAuth> TwitterLogin()
        {
            return Task.FromException<TwitterOAuth>(new OperationCanceledException());
        }
    }
}
