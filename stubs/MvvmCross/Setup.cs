// Stand-in for MvvmCross (not served here): written from this app's callers.
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace MvvmCross.Core
{
    /// <summary>
    /// What a host runs at start: a fresh IoC container with the core services (log, messenger,
    /// view model loader, navigation), then the Core app's Initialize, then InitializeLastChance
    /// for the host's own registrations (its services and its IMvxViewPresenter). After that,
    /// AppStart shows the first view model.
    /// </summary>
    public abstract class MvxSetup
    {
        public IMvxApplication App { get; private set; }

        /// <summary>The start the app registered in Initialize (RegisterAppStart).</summary>
        public IMvxAppStart AppStart => Mvx.IoCProvider.Resolve<IMvxAppStart>();

        public virtual void Initialize()
        {
            var ioc = MvxIoCProvider.Initialize();
            new MvxSingletonCache();

            ioc.RegisterSingleton<IMvxLog>(new MvxConsoleLog());
            ioc.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
            ioc.RegisterSingleton<IMvxNavigationCache>(new MvxNavigationCache());
            ioc.RegisterSingleton<IMvxViewModelLoader>(new MvxViewModelLoader());
            ioc.LazyConstructAndRegisterSingleton<IMvxNavigationService, MvxNavigationService>();

            App = CreateApp();
            App.Initialize();

            InitializeLastChance();
        }

        protected abstract IMvxApplication CreateApp();

        protected virtual void InitializeLastChance()
        {
        }
    }
}
