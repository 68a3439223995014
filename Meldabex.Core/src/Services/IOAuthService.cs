/*
 * Signs in through a social network type, returning a string, and logs in to Twitter.
 */
using System.Threading.Tasks;
using Meldabex.API.Models;

namespace Meldabex.Core.Services
{
	public interface IOAuthService
	{
		Task<string> SignInTo(SocialType socialType);
		Task<TwitterOAuth> TwitterLogin();
	}
}
