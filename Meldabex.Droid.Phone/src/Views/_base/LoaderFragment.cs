using System.ComponentModel;
using Android.OS;
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.ViewModels;
using Meldabex.Core.ViewModels;

namespace Meldabex.Droid.Phone.Views._base
{
    /// <summary>
    /// A screen with a loading view: the view with loadingViewId in the layout is shown while the
    /// view model loads (BasePageViewModel.Loading) and hidden otherwise. An id the layout does
    /// not have leaves the screen without a loading view.
    /// </summary>
    public partial class LoaderFragment<TViewModel> : MeldabexCommonFragment<TViewModel> where TViewModel : class, IMvxViewModel
    {
        private readonly int _loadingViewId;
        private View _loadingView;
        private BasePageViewModel _observedViewModel;

        protected LoaderFragment(int layoutId, int loadingViewId) : base(layoutId)
        {
            _loadingViewId = loadingViewId;
        }

        /// <summary>
        /// The screen's binding context as the Android one (the one its layouts are inflated
        /// through), which the screens hand to their list and tab adapters.
        /// </summary>
        public new IMvxAndroidBindingContext BindingContext
        {
            get => base.BindingContext as IMvxAndroidBindingContext;
            set => base.BindingContext = value;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _loadingView = view.FindViewById(_loadingViewId);
            ObserveLoading(ViewModel as BasePageViewModel);
        }

        public override void OnDestroyView()
        {
            ObserveLoading(null);
            _loadingView = null;

            base.OnDestroyView();
        }

        private void ObserveLoading(BasePageViewModel viewModel)
        {
            if (_observedViewModel != null)
                _observedViewModel.PropertyChanged -= ViewModel_PropertyChanged;

            _observedViewModel = viewModel;

            if (_observedViewModel != null)
                _observedViewModel.PropertyChanged += ViewModel_PropertyChanged;

            UpdateLoadingView();
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == nameof(BasePageViewModel.Loading))
                UpdateLoadingView();
        }

        private void UpdateLoadingView()
        {
            if (_loadingView == null)
                return;

            _loadingView.Visibility = _observedViewModel?.Loading == true ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
