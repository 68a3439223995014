/*
 * Kinds of selected episode entry: saved, selected, next and previous.
 */
namespace Meldabex.Core.ViewModels.Media.Items.Podcasts.MediaPodcastsButtonsSection
{
    public enum SelectedEpisodType
    {
        Saved,
        Selected,
        Next,
        Previous
    }
}
