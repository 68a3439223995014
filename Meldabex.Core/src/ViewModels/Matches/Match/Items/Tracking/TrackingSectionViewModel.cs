/*
 * Builds the tracking buttons for a match from a list of button types and decides what each tap
 * opens. Each type gets a localized title and shares SelectItem as its click handler. SelectItem
 * maps Radio and TV to a web page with a header, and PushNotifications to the settings screen.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.Linq;
using Meldabex.API;
using Meldabex.Core.Extentions;
using Meldabex.Core.Models;
using Meldabex.Core.Models.Bundles;
using Meldabex.Core.Resources.Matches;
using Meldabex.Core.ViewModels._base;
using Meldabex.Core.ViewModels.Cabinet;
using Meldabex.Core.ViewModels.Matches.Match.Items.Tracking.Items;
using Meldabex.Core.ViewModels.Web;

namespace Meldabex.Core.ViewModels.Matches.Match.Items.Tracking
{
    /// <summary>
    /// VM модель секции Trackings
    /// </summary>
    public class TrackingSectionViewModel : BasePageViewModel
    {
        #region Properties

        public IMvxCommand SelectTrackingCommand { get; }

        public MvxObservableCollection<TrackingButtonItemViewModel> Items { get; }

        #endregion

        /// <summary>
        /// Конструктор
        /// </summary>
        public TrackingSectionViewModel(TrackingButtonType[] types)
        {
            // Creates one button per entry, in the given order and with duplicates kept.
            var list = types.Select(type => new TrackingButtonItemViewModel(type, GetTitle(type), SelectItem)).ToArray();
            Items = new MvxObservableCollection<TrackingButtonItemViewModel>(list);
        }

        #region Methods

        /// <summary>
        /// Выбраное состояние
        /// </summary>
        private void SelectItem(TrackingButtonItemViewModel item)
        {
            // Radio and TV reuse their button title as the page header and read the stream address
            // from ApiSettings; any other type does nothing.
            switch (item.Type)
            {
                case TrackingButtonType.Radio:
                    ShowViewModel<WebWithHeaderViewModel>(new WebBundle(NavigationType.Push, ApiSettings.RadioBroadcastUrl, MatchesResources.Radio, false));
                    break;
                case TrackingButtonType.TV:
                    ShowViewModel<WebWithHeaderViewModel>(new WebBundle(NavigationType.Push, ApiSettings.VideoBroadcastUrl, MatchesResources.TV, false));
                    break;
                case TrackingButtonType.PushNotifications:
                    ShowViewModel<SettingsV2ViewModel>(new BaseBundle(NavigationType.Push));
                    break;
            }
        }

        /// <summary>
        /// Falls back to an empty string, so an unknown type still yields a button instead of
        /// failing.
        /// </summary>
        private string GetTitle(TrackingButtonType type)
        {
            switch (type)
            {
                case TrackingButtonType.Radio:
                    return MatchesResources.Radio;
                case TrackingButtonType.TV:
                    return MatchesResources.TV;
                case TrackingButtonType.PushNotifications:
                    return MatchesResources.FollowMatch;
                default:
                    return string.Empty;
            }
        }
        #endregion
    }
}
