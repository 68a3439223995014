// Stand-in for MvvmCross (not served here): written from this app's callers.
using MvvmCross.Navigation;

namespace MvvmCross.ViewModels
{
    public interface IMvxApplication
    {
        void Initialize();
    }

    /// <summary>The Core app: Initialize makes the registrations and picks the first view model.</summary>
    public class MvxApplication : IMvxApplication
    {
        public virtual void Initialize()
        {
        }

        /// <summary>Registers the IMvxAppStart that navigates to TViewModel.</summary>
        protected void RegisterAppStart<TViewModel>() where TViewModel : IMvxViewModel
        {
            Mvx.IoCProvider.RegisterSingleton<IMvxAppStart>(new MvxAppStart<TViewModel>());
        }
    }

    public interface IMvxAppStart
    {
        void Start();

        Task StartAsync();
    }

    public class MvxAppStart<TViewModel> : IMvxAppStart where TViewModel : IMvxViewModel
    {
        /// <summary>Blocks until the first view model is shown.</summary>
        public void Start() => StartAsync().GetAwaiter().GetResult();

        public Task StartAsync() => Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<TViewModel>();
    }
}
