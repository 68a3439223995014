/*
 * Person info sections; Parameters and LatestNews alias Stats and News.
 */
namespace Meldabex.Core.ViewModels.Team.Person.Models
{
    public enum PersonInfoType
    {
        Stats,
        Biography,
        Achievements,
        News,
        Parameters = Stats,
        LatestNews = News
    }
}
