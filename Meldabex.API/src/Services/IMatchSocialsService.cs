/*
 * Declares loading social content for an item and social type, paged by offset and count.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldabex.API.Models;

namespace Meldabex.API.Services
{
	public interface IMatchSocialsService
	{
		Task<List<SocialContent>> LoadSocials(string id, MatchSocialType type, int offset, int count);
	}
}
