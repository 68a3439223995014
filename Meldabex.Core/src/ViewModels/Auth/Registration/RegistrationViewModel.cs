/*
 * Holds the registration form as seven read-only TextFieldFrame fields: email, phone, three name
 * parts, password and its repeat. Each field is created once with the view model. On init it keeps
 * the navigation bundle's data in SaveBundle.
 */
using Meldabex.Core.ViewModels.Frames;
using ConnectionBase.Exceptions;
using Meldabex.Core.Messages;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using MvvmCross.ViewModels;

namespace Meldabex.Core.ViewModels.Auth.Registration
{
    public class RegistrationViewModel : BasePageViewModel
    {
        /// <summary>
        /// Each field is get-only, so bindings always see the same instance.
        /// </summary>
        public TextFieldFrame Email { get; } = new TextFieldFrame();
        public TextFieldFrame Phone { get; } = new TextFieldFrame();
        public TextFieldFrame Surname { get; } = new TextFieldFrame();
        public TextFieldFrame Name { get; } = new TextFieldFrame();
        public TextFieldFrame MiddleName { get; } = new TextFieldFrame();
        public TextFieldFrame Password { get; } = new TextFieldFrame();
        public TextFieldFrame RepeatPassword { get; } = new TextFieldFrame();

        #region -- Constructor

        public RegistrationViewModel()
        {
        }

        #endregion

        #region -- IMvxViewModel implementation --

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            // Stores the incoming data wrapped in a new MvxBundle. If parameters is null, this
            // line throws.
            SaveBundle = new MvxBundle(parameters.Data);
        }

        public override void Start()
        {
            base.Start();
        }

        #endregion
    }
}
