/*
 * These tests check first-launch onboarding. With onboardingDone false, two Next taps reach the
 * third page, and that page's only button enters the main screen, sets HideOnboarding and removes
 * the onboarding fragment. A second harness started with onboardingDone true must open directly on
 * MainViewModel.
 */
using Android.Widget;
using Meldabex.Core;
using Meldabex.Droid.Phone;
using Meldabex.Droid.Phone.Base.Controls;
using Meldabex.Droid.Phone.Views.Main;
using Meldabex.Droid.Phone.Views.Onboarding;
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
            var screen = app.ScreenOf(onboarding).View;
            var pager = screen.FindViewById<MvxViewPager>(Resource.Id.viewpager);
            var next = screen.FindViewById<Button>(Resource.Id.onboarding_next_button);
            AppHarness.Tap(next);
            AppHarness.Tap(next);
            // The pager moves asynchronously, so the test waits for the view model's index before
            // checking both the pager and the view model.
            await AppHarness.Until(() => onboarding.PageIndex == 2);
            Assert.Equal(2, pager.CurrentItem);
            Assert.Equal(2, onboarding.PageIndex);

            // LiveItems[2] is the fragment for the third slide; its view must contain exactly one
            // button.
            var slide = ((AndroidX.Fragment.App.Fragment)pager.LiveItems[2]).View;
            AppHarness.Tap(AppHarness.Views(slide).OfType<Button>().Single());

            var main = await app.Shown<MainViewModel>();
            Assert.True(AppSettings.HideOnboarding);
            Assert.NotEmpty(main.NewsItems);
            // The main fragment must be the top fragment, with no onboarding fragment left, and
            // must be bound to the shown view model.
            var fragment = Assert.IsType<MainFragment>(app.Activity.SupportFragmentManager.Fragments.Last());
            Assert.DoesNotContain(app.Activity.SupportFragmentManager.Fragments, f => f is OnboardingFragment);
            Assert.Same(main, fragment.ViewModel);
            Assert.NotNull(fragment.View);
        }
        // A fresh start with onboarding already done must show the main screen at the top.
        await using (var again = await AppHarness.Start(onboardingDone: true))
            Assert.IsType<MainViewModel>(again.Top);
    }
}
