/*
 * Time row that shows the match date; its command flips Expanded and raises CommandHandled so the
 * page adds or removes detail rows.
 */
using System;
using static System.StringExtentionsMethods;
using MvvmCross.Commands;
using Meldabex.Core.Resources.Matches;
using Meldabex.Core.ViewModels._base;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Info.Items {
    public class InfoTimeItemVM : BaseViewModel {
        /// <summary>
        /// Raised with a null sender after every toggle; the page hooks ToggleExpandedItems to it.
        /// </summary>
        internal EventHandler CommandHandled;
        
        private IMvxCommand _expandCommand;
        private bool _expanded;

        public IMvxCommand ExpandCommand => _expandCommand ?? (_expandCommand = new MvxCommand(OnExpandExecute));

        public string Title { get; }

        public string Subtitle { get; }
        
        public bool Expanded {
            get => _expanded;
            set => SetProperty(ref _expanded, value);
        }

        public bool IsDark { get; set; }

        public InfoTimeItemVM(DateTimeOffset date) {
            Title = MatchesResources.Time;
            // A time of exactly 00:00 is shown as a date only, and any other time adds ", HH:mm".
            // Month names come from the settings culture and are lower-cased.
            Subtitle = date.ToString(date.Hour == 0 && date.Minute == 0 ? "dd MMMM yyyy" : "dd MMMM yyyy, HH:mm",
                                     AppSettings.SettingsCulture.DateTimeFormat).ToLowerInvariant();
        }
        
        private void OnExpandExecute() {
            Expanded = !Expanded;

            CommandHandled?.Invoke(null, EventArgs.Empty);
        }
    }
}
