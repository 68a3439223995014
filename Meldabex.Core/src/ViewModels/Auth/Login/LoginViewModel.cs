/*
 * Holds the login form as two read-only TextFieldFrame fields, one for the identifier and one for
 * the password, created with the view model. On init it keeps the navigation bundle's data.
 */
using Meldabex.Core.ViewModels.Frames;
using MvvmCross.ViewModels;

namespace Meldabex.Core.ViewModels.Auth.Login
{
    public class LoginViewModel : BasePageViewModel
    {
        #region -- Fields --

        public TextFieldFrame Identifier { get; } = new TextFieldFrame();
        public TextFieldFrame Password { get; } = new TextFieldFrame();

        #endregion

        #region -- Constructor --

        public LoginViewModel()
        {
        }

        #endregion

        #region -- MvxViewModel Implementation --

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            // Wraps the incoming data in a new MvxBundle. A null parameters argument throws here.
            SaveBundle = new MvxBundle(parameters.Data);
        }

        public override void Start()
        {
            base.Start();
        }

        #endregion
    }
}
