/*
 * Read-only row view model for one match event: it copies the API event's fields and precomputes
 * the minute labels, and only IsDark can change after construction.
 */
using MvvmCross.ViewModels;
using Meldabex.API.Models;

namespace Meldabex.Core.ViewModels.Matches.Match.Pages.Info.Items {
    public class EventItemVM : MvxViewModel {
        /// <summary>Минута события</summary>
        public int Minute { get; }

        /// <summary>Время события</summary>
        public string Time { get; }

        /// <summary>Иконка события</summary>
        public string IconBase64 { get; }

        /// <summary>Описание события</summary>
        public string Text { get; }

        /// <summary>Фотография из Instagram</summary>
        public string PhotoUrl { get; }

        /// <summary>Автор инстаграм поста</summary>
        public string Author { get; }

        /// <summary>Тип события (к какой команде относится)</summary>
        public EventTeamType Type { get; }

        /// <summary>Является ли событие — голом</summary>
        public bool IsGoal { get; }

        public bool IsDark { get; set; }

        public string TimeMinute { get; }

        public string AdditionalTime { get; }

        public bool ShowOnTimeline { get; }

        public EventItemVM(Event model) {
            Minute = model.Minute;
            Type = model.TeamType;

            // Time joins the minute with any added time: minute 45 with additional 2 gives "45 +
            // 2'", while additional 0 or less gives "45'".
            Time = $"{model.Minute}{(model.AdditionalMinute > 0 ? $" + {model.AdditionalMinute}'" : "'")}";
            TimeMinute = model.Minute.ToString();
            // AdditionalTime is the suffix of Time on its own, so TimeMinute followed by
            // AdditionalTime always reads the same as Time.
            AdditionalTime = model.AdditionalMinute > 0 ? $" + {model.AdditionalMinute}'" : "'";

            IconBase64 = model.Icon;
            Text = model.Text;
            PhotoUrl = model.InstagramPhotoUrl;
            Author = model.InstagramAuthor;
            IsGoal = model.IsGoal;
            ShowOnTimeline = model.ShowOnTimeline;
        }
    }
}
