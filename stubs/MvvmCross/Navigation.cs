// Stand-in for MvvmCross (not served here): written from this app's callers.
using MvvmCross.Base;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Navigation
{
    /// <summary>
    /// Unlike MvvmCross, this interface has no navigation events (BeforeNavigate, AfterNavigate,
    /// BeforeClose and the rest) and no Close&lt;TResult&gt; that passes a result back to the
    /// caller.
    /// </summary>
    public interface IMvxNavigationService
    {
        /// <summary>The bundle's data is both the view model's Init parameters and the presentation values.</summary>
        Task<bool> Navigate(Type viewModelType, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default);

        Task<bool> Navigate<TViewModel>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel;

        Task<bool> Navigate<TViewModel, TParameter>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter>;

        Task<bool> Close(IMvxViewModel viewModel, CancellationToken cancellationToken = default);

        Task<bool> ChangePresentation(MvxPresentationHint hint, CancellationToken cancellationToken = default);
    }

    /// <summary>Passed to MvxNavigationService; it keeps no state.</summary>
    public interface IMvxNavigationCache
    {
    }

    public class MvxNavigationCache : IMvxNavigationCache
    {
    }

    /// <summary>
    /// Builds the view model with the loader (IoC construction and its lifecycle), hands an
    /// MvxViewModelInstanceRequest to the IMvxViewPresenter registered at that moment on the main
    /// thread, then awaits the view model's InitializeTask, as MvvmCross does. Close and
    /// ChangePresentation reach the presenter on the main thread too. The result forms wait until
    /// the view model is closed.
    /// </summary>
    public class MvxNavigationService : IMvxNavigationService
    {
        private readonly object _lock = new object();
        private readonly Dictionary<IMvxViewModel, TaskCompletionSource<object>> _resultWaiters = new Dictionary<IMvxViewModel, TaskCompletionSource<object>>();

        /// <summary>
        /// The navigationCache argument is ignored here, whereas MvvmCross keeps it as the
        /// service's NavigationCache.
        /// </summary>
        public MvxNavigationService(IMvxNavigationCache navigationCache, IMvxViewModelLoader viewModelLoader)
        {
            ViewModelLoader = viewModelLoader;
        }

        protected IMvxViewModelLoader ViewModelLoader { get; }

        protected IMvxViewPresenter ViewPresenter => Mvx.IoCProvider.Resolve<IMvxViewPresenter>();

        public virtual async Task<bool> Navigate(Type viewModelType, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            var request = NewRequest(viewModelType, presentationBundle);
            request.ViewModelInstance = ViewModelLoader.LoadViewModel(request, null, null);
            return await Navigate(request, request.ViewModelInstance, presentationBundle, cancellationToken).ConfigureAwait(false);
        }

        public virtual async Task<bool> Navigate<TParameter>(Type viewModelType, TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            var request = NewRequest(viewModelType, presentationBundle);
            request.ViewModelInstance = ViewModelLoader.LoadViewModel(request, param, null, null);
            return await Navigate(request, request.ViewModelInstance, presentationBundle, cancellationToken).ConfigureAwait(false);
        }

        public virtual async Task<TResult> Navigate<TResult>(Type viewModelType, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            var request = NewRequest(viewModelType, presentationBundle);
            request.ViewModelInstance = ViewModelLoader.LoadViewModel(request, null, null);
            return await Navigate(request, (IMvxViewModelResult<TResult>)request.ViewModelInstance, presentationBundle, cancellationToken).ConfigureAwait(false);
        }

        public virtual async Task<TResult> Navigate<TParameter, TResult>(Type viewModelType, TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            var request = NewRequest(viewModelType, presentationBundle);
            request.ViewModelInstance = ViewModelLoader.LoadViewModel(request, param, null, null);
            var navigateEventArgs = new MvxNavigateEventArgs(NavigationMode.Show, cancellationToken) { ViewModel = request.ViewModelInstance };
            return await Navigate(request, (IMvxViewModel<TParameter, TResult>)request.ViewModelInstance, param, presentationBundle, cancellationToken, navigateEventArgs).ConfigureAwait(false);
        }

        public Task<bool> Navigate<TViewModel>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel
            => Navigate(typeof(TViewModel), presentationBundle, cancellationToken);

        public Task<bool> Navigate<TViewModel, TParameter>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter>
            => Navigate(typeof(TViewModel), param, presentationBundle, cancellationToken);

        /// <summary>Shows the view model, then waits for its Initialize.</summary>
        protected virtual async Task<bool> Navigate(MvxViewModelRequest request, IMvxViewModel viewModel, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            if (cancellationToken.IsCancellationRequested)
                return false;
            if (!await MvxMainThread.RunAsync(() => ViewPresenter.Show(request)).ConfigureAwait(false))
                return false;
            if (viewModel.InitializeTask != null)
                await viewModel.InitializeTask.TaskCompleted.ConfigureAwait(false);
            return true;
        }

        /// <summary>Shows the view model and waits until it is closed; the result is default(TResult).</summary>
        protected virtual async Task<TResult> Navigate<TResult>(MvxViewModelRequest request, IMvxViewModelResult<TResult> viewModel, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            var closed = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
            lock (_lock)
                _resultWaiters[viewModel] = closed;

            if (!await Navigate(request, (IMvxViewModel)viewModel, presentationBundle, cancellationToken).ConfigureAwait(false))
            {
                lock (_lock)
                    _resultWaiters.Remove(viewModel);
                return default;
            }

            return await closed.Task.ConfigureAwait(false) is TResult result ? result : default;
        }

        protected virtual Task<TResult> Navigate<TParameter, TResult>(MvxViewModelRequest request, IMvxViewModel<TParameter, TResult> viewModel, TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default, MvxNavigateEventArgs navigationArgs = null)
            => Navigate<TResult>(request, viewModel, presentationBundle, cancellationToken);

        /// <summary>
        /// MvvmCross's Close&lt;TResult&gt; hands its result to the waiting Navigate. This stub's
        /// Close takes no result and completes the waiter with null, so the result form's "is
        /// TResult" test fails and the caller gets default.
        /// </summary>
        public virtual async Task<bool> Close(IMvxViewModel viewModel, CancellationToken cancellationToken = default)
        {
            var closed = await MvxMainThread.RunAsync(() => ViewPresenter.Close(viewModel)).ConfigureAwait(false);

            TaskCompletionSource<object> waiter;
            lock (_lock)
            {
                if (_resultWaiters.TryGetValue(viewModel, out waiter))
                    _resultWaiters.Remove(viewModel);
            }
            waiter?.TrySetResult(null);

            return closed;
        }

        public virtual Task<bool> ChangePresentation(MvxPresentationHint hint, CancellationToken cancellationToken = default)
            => MvxMainThread.RunAsync(() => ViewPresenter.ChangePresentation(hint));

        private static MvxViewModelInstanceRequest NewRequest(Type viewModelType, IMvxBundle presentationBundle)
        {
            return new MvxViewModelInstanceRequest(viewModelType)
            {
                ParameterValues = presentationBundle.SafeGetData(),
                PresentationValues = presentationBundle.SafeGetData()
            };
        }
    }
}

namespace MvvmCross.Navigation.EventArguments
{
    public enum NavigationMode
    {
        Show,
        Close
    }

    public class MvxNavigateEventArgs : EventArgs
    {
        public MvxNavigateEventArgs(NavigationMode mode, CancellationToken cancellationToken = default)
        {
            Mode = mode;
            CancellationToken = cancellationToken;
        }

        public NavigationMode Mode { get; }

        public CancellationToken CancellationToken { get; }

        public IMvxViewModel ViewModel { get; set; }
    }
}
