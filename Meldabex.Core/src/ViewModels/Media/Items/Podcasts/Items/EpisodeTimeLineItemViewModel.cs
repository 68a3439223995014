/*
 * Wraps one chapter or timeline entry of an episode, exposing its title and time text read-only
 * from the model.
 */
using Meldabex.API.Models.Podcasts;
using Meldabex.Core.ViewModels._base;

namespace Meldabex.Core.ViewModels.Media.Items.Podcasts.Items
{
    public class EpisodeTimeLineItemViewModel : BaseItemViewModel
    {
        #region Fields 
       
        private readonly EpisodeTimeLine timeLine;

        #endregion

        #region Constructor 
        
        public EpisodeTimeLineItemViewModel(EpisodeTimeLine timeLine)
        {
            this.timeLine = timeLine;
        }
        #endregion

        #region Properties

        public string Title => timeLine.Title;

        public string TimeText => timeLine.Time;

        #endregion 
    }
}
