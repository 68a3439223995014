// Stand-in for MvvmCross (not served here): written from this app's callers.
namespace MvvmCross.ViewModels
{
    /// <summary>
    /// The lifecycle a view model goes through: Init with the navigation bundle, ReloadState with
    /// saved state, Prepare, Initialize (kept in InitializeTask), Start; then the view calls the
    /// View* methods and SaveState.
    /// </summary>
    public interface IMvxViewModel
    {
        void ViewCreated();
        void ViewAppearing();
        void ViewAppeared();
        void ViewDisappearing();
        void ViewDisappeared();
        void ViewDestroy(bool viewFinishing = true);

        void Init(IMvxBundle parameters);
        void ReloadState(IMvxBundle state);
        void Start();
        void SaveState(IMvxBundle state);

        void Prepare();
        Task Initialize();
        MvxNotifyTask InitializeTask { get; set; }
    }

    public interface IMvxViewModel<TParameter> : IMvxViewModel
    {
        void Prepare(TParameter parameter);
    }

    /// <summary>A view model that navigation waits on until it is closed.</summary>
    public interface IMvxViewModelResult<TResult> : IMvxViewModel
    {
    }

    public interface IMvxViewModel<TParameter, TResult> : IMvxViewModel<TParameter>, IMvxViewModelResult<TResult>
    {
    }

    public class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
    {
        public MvxNotifyTask InitializeTask { get; set; }

        public virtual void ViewCreated() { }

        public virtual void ViewAppearing() { }

        public virtual void ViewAppeared() { }

        public virtual void ViewDisappearing() { }

        public virtual void ViewDisappeared() { }

        public virtual void ViewDestroy(bool viewFinishing = true) { }

        public void Init(IMvxBundle parameters) => InitFromBundle(parameters);

        public void ReloadState(IMvxBundle state) => ReloadFromBundle(state);

        public void SaveState(IMvxBundle state) => SaveStateToBundle(state);

        protected virtual void InitFromBundle(IMvxBundle parameters) { }

        protected virtual void ReloadFromBundle(IMvxBundle state) { }

        protected virtual void SaveStateToBundle(IMvxBundle bundle) { }

        public virtual void Start() { }

        public virtual void Prepare() { }

        public virtual Task Initialize() => Task.CompletedTask;
    }

    /// <summary>A string dictionary handed to view models at navigation and for saved state.</summary>
    public interface IMvxBundle
    {
        IDictionary<string, string> Data { get; }

        /// <summary>Copies toStore's entries into this bundle.</summary>
        void Write(IMvxBundle toStore);
    }

    public class MvxBundle : IMvxBundle
    {
        public MvxBundle() : this(null)
        {
        }

        /// <summary>Keeps a copy of data, so later changes to data do not reach the bundle.</summary>
        public MvxBundle(IDictionary<string, string> data)
        {
            Data = data == null ? new Dictionary<string, string>() : new Dictionary<string, string>(data);
        }

        public IDictionary<string, string> Data { get; }

        public void Write(IMvxBundle toStore)
        {
            foreach (var entry in toStore.Data)
                Data[entry.Key] = entry.Value;
        }
    }

    public static class MvxBundleExtensions
    {
        /// <summary>The bundle's data, or null for a null bundle.</summary>
        public static IDictionary<string, string> SafeGetData(this IMvxBundle bundle) => bundle?.Data;
    }

    /// <summary>Stand-in base of hints passed to IMvxNavigationService.ChangePresentation.</summary>
    public class MvxPresentationHint
    {
        public MvxPresentationHint(MvxBundle body)
        {
            Body = body ?? new MvxBundle();
        }

        public MvxBundle Body { get; }
    }
}
