/*
 * Wraps a stadium service model for display: it copies the model's texts, upper-cases the seat and
 * button titles, and exposes the caller's delegate as an async button command.
 */
using MvvmCross.Commands;
using System;
using System.Threading.Tasks;
using Meldabex.API.Models.StadiumService;

namespace Meldabex.Core.ViewModels.StadiumServices
{
    public class StadiumServiceItemVm
    {
        public string Title { get; set; }

        public string SeatTitle { get; set; }

        public string Description { get; set; }

        public string Photourl { get; set; }

        public string ButtonTitle { get; set; }

        /// <summary>
        /// Built on first access and cached; executing it awaits the delegate passed to the
        /// constructor.
        /// </summary>
        public MvxAsyncCommand ButtonClickCommand => _buttonClickCommand ?? (_buttonClickCommand = new MvxAsyncCommand(OnButtonClickCommand));

        public StadiumServiceItemVm(StadiumServiceModel model, Func<Task> onButtonClickCommand)
        {
            Title = model.Title;
            // Null-conditional, so a missing seat or button title stays null instead of throwing.
            SeatTitle = model.Seattitle?.ToUpper();
            Description = model.Description;
            Photourl = model.Photourl;
            ButtonTitle = model.ButtonTitle?.ToUpper();
            OnButtonClickCommand = onButtonClickCommand;
        }

        private MvxAsyncCommand _buttonClickCommand;
        private Func<Task> OnButtonClickCommand { get; set; }
    }
}
