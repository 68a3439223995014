using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using Meldabex.Core.ViewModels.Onboarding;
using Meldabex.Droid.Phone.Base.Controls;
using Meldabex.Droid.Phone.Controls;
using Meldabex.Droid.Phone.Enums;
using Meldabex.Droid.Phone.Views._base;

namespace Meldabex.Droid.Phone.Views.Onboarding
{
    /// <summary>
    /// Onboarding slides in a pager with a dot indicator. Each slide is bound to its item (texts,
    /// start button); the page shown is reported to the view model, and the next button moves to
    /// the following slide.
    /// </summary>
    public class OnboardingFragment : MeldabexCommonFragment<OnboardingViewModel>
    {
        private MvxViewPagerWithIndicator _viewPager;

        public OnboardingFragment() : base(Resource.Layout.fragment_onboarding)
        {
            StatusBarType = StatusBarType.Transparent;
            // The slides fill the screen under a transparent status bar, without a toolbar.
            SetupToolbar = false;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _viewPager = view.FindViewById<MvxViewPagerWithIndicator>(Resource.Id.viewpager);
            var nextButton = view.FindViewById<Button>(Resource.Id.onboarding_next_button);

            var adapter = new MvxPagerAdapter(Context, BindingContext, ChildFragmentManager, false, Resources.GetBoolean(Resource.Boolean.isTablet))
            {
                ItemTemplateId = Resource.Layout.item_onboarding_slide
            };
            _viewPager.Adapter = adapter;

            var set = this.CreateBindingSet<OnboardingFragment, OnboardingViewModel>();
            set.Bind(adapter).For(a => a.ItemsSource).To(vm => vm.Items);
            set.Bind(nextButton).For(v => v.Text).To(vm => vm.ButtonNextTitle);
            set.Apply();

            _viewPager.PageSelected += (sender, e) => ViewModel?.ChangeSlideCommand.Execute(e.Position);
            nextButton.Click += (sender, e) => _viewPager.CurrentItem++;

            // Set once the pages are in, so the indicator gets a dot for each.
            _viewPager.Pager = view.FindViewById<PageIndicatorLayout>(Resource.Id.onboarding_page_indicator);
        }
    }
}
