/*
 * Base view model for onboarding pages: it holds bindable texts, image names and visibility flags
 * that derived pages fill in, plus a command that ends onboarding. Every property setter goes
 * through SetProperty, which raises a change notification only when the value differs. The command
 * saves the onboarding flag before showing MainViewModel, so App.Initialize starts at the main
 * screen on later launches.
 */
using MvvmCross.Commands;
using Meldabex.Core.Resources.Onboarding;
using Meldabex.Core.ViewModels.Main;

namespace Meldabex.Core.ViewModels.Onboarding
{
    public class BaseOnboardingItemVm : BasePageViewModel
    {
        /// <summary>
        /// Fixed name strings, set at construction and not changeable afterwards.
        /// </summary>
        public readonly string CoolEmoji = "EmojiCool";
        public readonly string FootballEmoji = "EmojiFootball";

        private string _buttonTitle;
        public string ButtonTitle
        {
            get => _buttonTitle;
            set => SetProperty(ref _buttonTitle, value);
        }

        private string _stadiumServices;
        public string StadiumServices
        {
            get => _stadiumServices;
            set => SetProperty(ref _stadiumServices, value);
        }

        /// <summary>
        /// Fills the two texts shared by every onboarding page from OnboardingResources; derived
        /// pages set the rest.
        /// </summary>
        public BaseOnboardingItemVm() : base()
        {
            ButtonTitle = OnboardingResources.StartButton;
            StadiumServices = OnboardingResources.StadiumServices;
        }

        private string _firstStr;
        public string FirstStr
        {
            get => _firstStr;
            set => SetProperty(ref _firstStr, value);
        }

        private string _secondStr;
        public string SecondStr
        {
            get => _secondStr;
            set => SetProperty(ref _secondStr, value);
        }

        private bool _secondVisible;
        public bool SecondVisible
        {
            get => _secondVisible;
            set => SetProperty(ref _secondVisible, value);
        }

        private string _thirdStr;
        public string ThirdStr
        {
            get => _thirdStr;
            set => SetProperty(ref _thirdStr, value);
        }

        private bool _thirdHidden;
        public bool ThirdHidden
        {
            get => _thirdHidden;
            set => SetProperty(ref _thirdHidden, value); 
        }

        private string _animationStr;
        public string AnimationStr
        {
            get => _animationStr;
            set => SetProperty(ref _animationStr, value);
        }

        private bool _funImageHidden;
        public bool FunImageHidden
        {
            get => _funImageHidden;
            set => SetProperty(ref _funImageHidden, value);
        }

        private bool _firstImageHidden;
        public bool FirstImageHidden
        {
            get => _firstImageHidden;
            set => SetProperty(ref _firstImageHidden, value);
        }

        private string _firstImageStr;
        public string FirstImageStr
        {
            get => _firstImageStr;
            set => SetProperty(ref _firstImageStr, value);
        }

        private IMvxCommand _openMainCommand;
        /// <summary>
        /// Created on first access and cached, so bindings always get the same command instance.
        /// </summary>
        public IMvxCommand OpenMainCommand => _openMainCommand ?? (_openMainCommand = new MvxCommand(OpenMainExecute));

        private void OpenMainExecute()
	    {
            // Saved before showing the main view model; App.Initialize reads this flag to pick the
            // start screen on the next launch.
            AppSettings.HideOnboarding = true;
            this.ShowViewModel<MainViewModel>();
        }
    }
}
