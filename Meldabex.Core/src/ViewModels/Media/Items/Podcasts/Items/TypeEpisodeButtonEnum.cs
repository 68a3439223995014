/*
 * Actions an episode button can trigger, from selection and sharing to playback and download.
 */
namespace Meldabex.Core.ViewModels.Media.Items.Podcasts.Items
{
    public enum TypeEpisodeButtonEnum
    {
        AddToSelected,
        DeleteFromSelected,
        GoToPodcast,
        Share,
        Play,
        Pause,
        Download,
        Redownload
    }
}
