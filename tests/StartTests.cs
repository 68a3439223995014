using Android.Content;
using Android.Runtime;
using Meldabex.Core;
using Meldabex.Core.ViewModels.TabBar;
using Meldabex.Droid.Phone;
using Meldabex.Droid.Phone.Views.Main;
using Meldabex.Server;
using MvvmCross;
using MvvmCross.Platforms.Android;
using MvvmCross.ViewModels;
using Meldabex.Core.ViewModels.Main;
using Meldabex.Core.ViewModels.Onboarding;
using Xunit;

namespace Meldabex.Tests;

public class StartTests
{
    [Fact]
    public async Task Job01_onboarding_enters_the_app_and_is_not_shown_again()
    {
        await using (var app = await AppHarness.Start(onboardingDone: false))
        {
            var onboarding = await app.Shown<OnboardingViewModel>();
            onboarding.ChangeSlideCommand.Execute(2);
            Assert.Equal(2, onboarding.PageIndex);

            onboarding.Items[2].OpenMainCommand.Execute(null);

            var main = await app.Shown<MainViewModel>();
            Assert.True(AppSettings.HideOnboarding);
            Assert.NotEmpty(main.NewsItems);
        }
        await using (var again = await AppHarness.Start(onboardingDone: true))
            Assert.IsType<MainViewModel>(Assert.Single(again.Presenter.Shown));
    }

    [Fact]
    public async Task The_apps_own_presenter_shows_the_main_fragment_bound_to_its_view_model()
    {
        Environment.SetEnvironmentVariable("MELDABEX_APP_DATA", Directory.CreateTempSubdirectory("meldabex").FullName);
        await using var server = await BackendServer.StartAsync(AppHarness.Data());
        Environment.SetEnvironmentVariable("MELDABEX_API_HOST", server.Url);
        AppSettings.HideOnboarding = true;

        var application = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
        application.OnCreate();
        application.StartActivity(new Intent(application, typeof(MainActivity)));
        await Mvx.IoCProvider.Resolve<IMvxAppStart>().StartAsync();

        var activity = Assert.IsType<MainActivity>(Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity);
        Assert.IsType<TabBarViewModel>(activity.ViewModel);
        var fragment = Assert.IsType<MainFragment>(Assert.Single(activity.SupportFragmentManager.Fragments));
        Assert.IsType<Meldabex.Core.ViewModels.Main.MainViewModel>(fragment.ViewModel);
        Assert.NotNull(fragment.View);
    }
}
