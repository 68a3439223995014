/*
 * Six match social kinds, Instagram to Comments, numbered 0 through 5.
 */
namespace Meldabex.API.Models
{
    public enum MatchSocialType
    {
        Instagram,
        Twitter,
        Swarm,
        Online,
        News,
        Comments
    }
}
