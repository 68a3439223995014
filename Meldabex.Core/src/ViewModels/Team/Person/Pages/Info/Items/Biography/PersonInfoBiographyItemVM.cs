/*
 * Holds a person's biography HTML for an info section whose expand command sets Expanded and then
 * invokes the host callback.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Meldabex.API.Services;
using Meldabex.Core.Resources.Team;
using Meldabex.Core.ViewModels.Team.Person.Models;

namespace Meldabex.Core.ViewModels.Team.Person.Pages.Info.Items.Biography
{
    public class PersonInfoBiographyItemVM : MvxViewModel, IPersonInfoItemVM
    {
        private IMvxCommand _expandCommand;
        private bool _expanded;

        public IMvxCommand ExpandCommand => _expandCommand ??
                (_expandCommand = new MvxCommand(OnExpandExecute));

        private System.Action OnExpandCallback { get; }

        public PersonInfoType Type => PersonInfoType.Biography;

        public string Title => TeamResources.PersonBiography;
        public bool Expanded { get => _expanded; set => SetProperty(ref _expanded, value); }

        public string BiographyHtml { get; }

        public PersonInfoBiographyItemVM(string biographyHtml, System.Action onExpandCallback)
        {
            OnExpandCallback = onExpandCallback;
            BiographyHtml = biographyHtml;
        }

        private void OnExpandExecute()
        {
            // Expanded notifies through SetProperty before the callback runs, so a bound view
            // already sees the expanded state when the host reacts. Nothing here sets it back to
            // false.
            Expanded = true;
            OnExpandCallback?.Invoke();
        }
    }
}
