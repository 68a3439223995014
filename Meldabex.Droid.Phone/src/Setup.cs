using Google.Android.Material.Tabs;
using MvvmCross;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Presenters;
using Meldabex.Core.Services;
using Meldabex.Core.Services.Analytics;
using Meldabex.Core.ViewModels.TabBar;
using Meldabex.Droid.Phone.Base.Bindings;
using Meldabex.Droid.Phone.Presenter;
using Meldabex.Droid.Phone.Services;
using Meldabex.Droid.Phone.Services.Implementation;
using Meldabex.Droid.Services.Implementation;

namespace Meldabex.Droid.Phone
{
    /// <summary>
    /// The app's MvvmCross setup on Android: after the Core app's registrations it adds the
    /// Android implementations of Core's services and the fragment presenter, whose root is the
    /// tab bar of MainActivity and whose screens go into its content frame; and the custom binding
    /// targets the views bind ("Tabs" of a TabLayout).
    /// </summary>
    public class Setup : MvxAndroidSetup<Meldabex.Core.App>
    {
        protected override IMvxAndroidViewPresenter CreateViewPresenter()
        {
            return new MeldabexFragmentPresenter(Resource.Id.content_frame, typeof(TabBarViewModel), AndroidViewAssemblies);
        }

        protected override void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            registry.RegisterCustomBindingFactory<TabLayout>("Tabs", view => new TabLayoutTabsTargetBinding(view));
            base.FillTargetFactories(registry);
        }

        protected override void InitializeLastChance()
        {
            base.InitializeLastChance();

            var ioc = Mvx.IoCProvider;
            ioc.RegisterSingleton<ICustomPresenter>((ICustomPresenter)ioc.Resolve<IMvxAndroidViewPresenter>());

            ioc.LazyConstructAndRegisterSingleton<IDeviceService, DeviceService>();
            ioc.LazyConstructAndRegisterSingleton<IAdService, AdService>();
            ioc.LazyConstructAndRegisterSingleton<IAppReviewService, AppReviewService>();
            ioc.LazyConstructAndRegisterSingleton<ILocalNotificationService, LocalNotificationService>();
            ioc.LazyConstructAndRegisterSingleton<IFirebaseAnalytics, FirebaseAnalytics>();
            ioc.LazyConstructAndRegisterSingleton<IVersionDialogService, VersionDialogService>();
            ioc.LazyConstructAndRegisterSingleton<IOAuthService, OAuthService>();
            ioc.LazyConstructAndRegisterSingleton<IWebService, WebService>();
            ioc.LazyConstructAndRegisterSingleton<ISocialsShareService, SocialsShareService>();
            ioc.LazyConstructAndRegisterSingleton<IOverscreenNotificationService, OverscreenNotificationService>();
            ioc.LazyConstructAndRegisterSingleton<INotificationDialogService, NotificationDialogService>();

            // Created now: each subscribes to the analytics messages when it is built.
            ioc.RegisterSingleton<IMobileCenterNotificationsSubscriber>(new MobileCenterNotificationsSubscriber());
            ioc.RegisterSingleton<IGANotificationsSubscriber>(new GANotificationsSubscriber());
        }
    }
}
