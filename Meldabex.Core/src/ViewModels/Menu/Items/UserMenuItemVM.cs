/*
 * Menu entry for the signed-in user, showing the user's name or email and photo. The logout action
 * is shown only while the entry's type is User. Logging out clears the stored phone and then ends
 * the session.
 */
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Meldabex.API.Models;
using Meldabex.API.Services;
using Meldabex.Core.Services;

namespace Meldabex.Core.ViewModels.Menu.Items
{
    public class UserMenuItemVM : MenuItemVM
    {
        private ICommand _logoutCommand;
        public ICommand LogoutCommand =>
            _logoutCommand ?? (_logoutCommand = new MvxCommand(OnLogoutExecute));

        private string _photoUrl;
        public string PhotoUrl
        {
            get => _photoUrl;
            set
            {
                _photoUrl = value;
                RaisePropertyChanged(() => PhotoUrl);
            }
        }
        
        private bool _logoutVisible;
        public bool LogoutVisible
        {
            get => _logoutVisible;
            set => SetProperty(ref _logoutVisible, value);
        }

        public override Models.MenuItemType Type
        {
            get => base.Type;
            set
            {
                base.Type = value;
                // Because this runs from the Type setter, setting Type in the constructor also
                // makes logout visible.
                LogoutVisible = value == Models.MenuItemType.User ? true : false;
            }
        }

        protected ISessionService SessionService => Mvx.IoCProvider.Resolve<ISessionService>();
        
        public UserMenuItemVM(User user)
        {
            Type = Models.MenuItemType.User;

            PhotoUrl = user.PhotoUrl;
            // Trim removes the stray space when one part is missing. If both name and surname are
            // empty, Email is used instead.
            Title = $"{user.Name} {user.Surname}".Trim();
            if (string.IsNullOrEmpty(Title))
            {
                Title = user.Email;
            }
        }

        /// <summary>
        /// With this constructor Type keeps its default, so LogoutVisible stays false.
        /// </summary>
        public UserMenuItemVM() { }

        private void OnLogoutExecute()
        {
            // The stored phone is cleared before the session is finished.
            AppSettings.Phone = string.Empty;
            SessionService.Finish();
        }
    }
}
