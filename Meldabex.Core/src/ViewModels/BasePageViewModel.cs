/*
 * Provides the shared base for page view models: the constructor resolves common services from the
 * MvvmCross container, and the class exposes bindable loading, title, empty-state and activity
 * flags and passes view lifecycle callbacks on to analytics. When the view is created it sends a
 * navigation event with the device position. That position is cached in AppSettings and is read
 * again through the geolocator on the main thread when it is missing or older than the cache
 * period. State save and restore calls go to protected virtual hooks. Unbind cancels the token
 * source that subclasses can tie their work to, and the generic subclass adds a typed Prepare
 * hook.
 */
using System;
using WellaNor.Base.Core.Models.Analytics;
using Acr.UserDialogs;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System.Threading.Tasks;
using MvvmCross;
using Meldabex.Core.Services;
using Plugin.Geolocator;
using MvvmCross.Presenters;
using Plugin.Geolocator.Abstractions;
using System.Threading;
using Meldabex.Core.ViewModels._base;
using Xamarin.Essentials;
using Meldabex.Core.Services.Analytics;
using Meldabex.Core.ViewModels.AnimatedLaunchScreen;
using Meldabex.Core.Models;

namespace Meldabex.Core.ViewModels
{
    public abstract class BasePageViewModel : BaseViewModel, IBaseViewModel
    {
        /// <summary>
        /// Number of minutes a cached device position in AppSettings stays fresh; once this has
        /// passed, SendMeldabexAnalyticsEvent asks the geolocator again.
        /// </summary>
        private const int GeoLocationCachePeriod = 10;

        #region Private Fields

        private bool _loading;
        private string _pageTitle;
        private bool _isEmpty;
        private string _emptyText;
        private bool _isActive;
        private MvxNotifyTask _initializeTask;
        #endregion

        #region Public Properties
        public NavigationType VmNavigationType { get; set; }

        public MvxBundle SaveBundle { get; protected set; }

        public string AnalyticsName { get; set; }

        public string AnalyticsClass { get; set; }

        public bool TrackInAnalytics { get; set; }

        public bool Loading
        {
            get { return _loading; }
            set
            {
                _loading = value;
                // The change notification is sent on the main thread because Loading may be set
                // from background work.
                InvokeOnMainThread(() => RaisePropertyChanged(() => Loading));
            }
        }

        public string ViewModelTitle
        {
            get { return _pageTitle; }
            set
            {
                _pageTitle = value;
                RaisePropertyChanged(() => ViewModelTitle);
            }
        }

        public bool IsEmpty
        {
            get { return _isEmpty; }
            set
            {
                SetProperty(ref _isEmpty, value);
            }
        }

        public string EmptyText
        {
            get { return _emptyText; }
            set
            {
                SetProperty(ref _emptyText, value);
            }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                SetProperty(ref _isActive, value);
            }
        }

        public MvxNotifyTask InitializeTask
        {
            get { return _initializeTask; }
            set { SetProperty(ref _initializeTask, value); }
        }
        #endregion

        #region Common platform dependet services

        protected IUserDialogs UserDialogs { get; }

        protected IMvxMessenger Messenger { get; }

        protected IMeldabexAnalyticsService MeldabexAnalyticsService { get; }

        public INotificationDialogService NotificationDialogService { get; }

        protected IFirebaseAnalytics FirebaseAnalytics { get; }

        #endregion

        public IMvxCommand CloseCommand { get; }

        /// <summary>
        /// Unbind cancels, disposes and then sets this field to null, so code that reads it after
        /// Unbind must check for null first.
        /// </summary>
        protected CancellationTokenSource OnUnbindCTS = new CancellationTokenSource();

        protected BasePageViewModel() : base()
        {
            // The title defaults to the full type name until a subclass sets its own.
            ViewModelTitle = GetType().FullName;
            // These services come from the MvvmCross container here, so they must be registered
            // before any page view model is constructed.
            UserDialogs = Mvx.IoCProvider.Resolve<IUserDialogs>();
            Messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            MeldabexAnalyticsService = Mvx.IoCProvider.Resolve<IMeldabexAnalyticsService>();
            NotificationDialogService = Mvx.IoCProvider.Resolve<INotificationDialogService>();
            FirebaseAnalytics = Mvx.IoCProvider.Resolve<IFirebaseAnalytics>();

            CloseCommand = new MvxCommand(() => { Close(this); });
        }

        /// <summary>
        /// Swallows every exception, so a geolocation or analytics failure never reaches the
        /// caller. For example, with a position cached at minute 0, a call at minute 9 reuses it
        /// and a call at minute 11 asks again. When geolocation is off, neither the position nor
        /// the check time changes, so the next call tries again. A failed lookup stores null, which
        /// also forces a retry on the next call.
        /// </summary>
        protected virtual async Task SendMeldabexAnalyticsEvent()
        {
            try
            {
                if (AppSettings.CurrentLocation == null || AppSettings.LastGeoLocationTimeCheck.AddMinutes(GeoLocationCachePeriod) < DateTime.Now)
                {
                    if (await IsGeoLoacationEnabled())
                    {
                        AppSettings.CurrentLocation = await GetCurrentLocation();
                        AppSettings.LastGeoLocationTimeCheck = DateTime.Now;
                    }
                }

                // With no known position, the event carries 0 for both latitude and longitude.
                await MeldabexAnalyticsService.NavigateTo(AnalyticsName, AppSettings.CurrentLocation?.Latitude ?? 0, AppSettings.CurrentLocation?.Longitude ?? 0);
            }
            catch (Exception)
            {
                // Ignored
            }
        }

        protected void Close(IMvxViewModel viewModel)
        {
            NavigationService.Close(viewModel);
        }

        /// <summary>
        /// Queries the geolocator on the main thread and hands the answer back through a
        /// TaskCompletionSource. If the query throws, the result is true, so the caller goes on to
        /// request a position.
        /// </summary>
        protected virtual Task<bool> IsGeoLoacationEnabled()
        {
            var tcsEnabled = new TaskCompletionSource<bool>();

            InvokeOnMainThread(() =>
            {
                try
                {
                    tcsEnabled.TrySetResult(CrossGeolocator.Current.IsGeolocationAvailable && CrossGeolocator.Current.IsGeolocationEnabled);
                }
                catch
                {
                    tcsEnabled.TrySetResult(true);
                }
            });

            return tcsEnabled.Task;
        }

        /// <summary>
        /// Reads the position on the main thread. Any failure completes the task with null rather
        /// than throwing, and SendMeldabexAnalyticsEvent then stores that null as the current
        /// location.
        /// </summary>
        protected virtual Task<LocationPosition> GetCurrentLocation()
        {
            var tcs = new TaskCompletionSource<LocationPosition>();

            InvokeOnMainThread(async () =>
            {
                try
                {
                    var position = await CrossGeolocator.Current.GetPositionAsync();

                    tcs.TrySetResult(new LocationPosition { Latitude = position.Latitude, Longitude = position.Longitude });
                }
                catch
                {
                    tcs.TrySetResult(null);
                }
            });

            return tcs.Task;
        }

        #region State methods

        protected virtual void InitFromBundle(IMvxBundle parameters){ }

        protected virtual void ReloadFromBundle(IMvxBundle state) { }

        /// <summary>
        /// Copies every entry of SaveBundle into the outgoing bundle and overwrites entries that
        /// have the same key; a null SaveBundle adds nothing.
        /// </summary>
        protected virtual void SaveStateToBundle(IMvxBundle bundle)
        {
            if (SaveBundle != null)
                foreach (var entry in SaveBundle.Data)
                    bundle.Data[entry.Key] = entry.Value;
        }

        #endregion

        #region Lifecycle

        public virtual void Pause() { }

        /// <summary>
        /// Cancels pending work tied to OnUnbindCTS without stopping at the first failing callback,
        /// then disposes the source and clears the field, so a second call does nothing.
        /// </summary>
        public virtual void Unbind()
        {
            if (OnUnbindCTS != null)
            {
                lock (OnUnbindCTS)
                {
                    OnUnbindCTS.Cancel(throwOnFirstException: false);
                    OnUnbindCTS.Dispose();
                    OnUnbindCTS = null;
                }
            }
        }

        /// <summary>
        /// The navigation event is sent on the thread pool and is not awaited, so view creation
        /// does not wait for the location lookup. Unlike the screen notifications, it is not gated
        /// by TrackInAnalytics.
        /// </summary>
        public virtual void ViewCreated()
        {
            Task.Run(() => SendMeldabexAnalyticsEvent());

            if (TrackInAnalytics)
            {
                AnalyticsNotifyingService?.NotifyScreen(AnalyticsName, ScreenState.Opened);
            }
        }

        public virtual void ViewAppearing()
        {
            // IsActive stays true from here until ViewDisappearing.
            IsActive = true;

            // Вместо ViewAppearing для AnimatedSplashScreen, будет вызываться ViewAppeared. 
            // После показа анимации нужно загрузить главный экран, а потом только показать нотификацию
            if (!(this is AnimatedLaunchScreenViewModel))
            {
                NotificationDialogService.Show();
            }

            if (TrackInAnalytics)
            {
                AnalyticsNotifyingService?.NotifyScreen(AnalyticsName, ScreenState.Appeared);
            }
        }

        /// <summary>
        /// The screen name and class go to Firebase only once the view has appeared, while the
        /// other screen states go to AnalyticsNotifyingService.
        /// </summary>
        public virtual void ViewAppeared()
        {
            if (TrackInAnalytics)
            {
                FirebaseAnalytics?.SetScreenNameAndClass(AnalyticsName, AnalyticsClass);
            }
        }

        public virtual void ViewDisappearing()
        {
            IsActive = false;

            if (TrackInAnalytics)
            {
                AnalyticsNotifyingService?.NotifyScreen(AnalyticsName, ScreenState.Disappeared);
            }
        }

        public virtual void ViewDisappeared() { }

        public virtual void ViewDestroy(bool viewFinishing = true)
        {
            if (TrackInAnalytics)
            {
                AnalyticsNotifyingService?.NotifyScreen(AnalyticsName, ScreenState.Closed);
            }
        }

        /// <summary>
        /// Init, ReloadState and SaveState are the entry points the framework calls; each forwards
        /// to its protected virtual hook, which subclasses override instead.
        /// </summary>
        public void Init(IMvxBundle parameters)
        {
            InitFromBundle(parameters);
        }

        public void ReloadState(IMvxBundle state)
        {
            ReloadFromBundle(state);
        }

        public virtual void Start() { }

        public void SaveState(IMvxBundle state)
        {
            SaveStateToBundle(state);
        }

        #endregion

        public virtual void Prepare()
        {

        }

        /// <summary>
        /// Completes at once; subclasses override it to load their data.
        /// </summary>
        public virtual Task Initialize()
        {
            return Task.FromResult(true);
        }
    }
    /// <summary>
    /// Adds a typed Prepare that receives the navigation parameter; the base version ignores it.
    /// </summary>
    public abstract class BasePageViewModel<TParameter> : BasePageViewModel, IMvxViewModel<TParameter>
    {
        public virtual void Prepare(TParameter parameter)
        {

        }
    }
}
