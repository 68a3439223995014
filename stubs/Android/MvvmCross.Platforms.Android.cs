// Stand-in for MvvmCross's Android platform (MvvmCross.Platforms.Android.*, not served here): written from this app's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Microsoft.Extensions.Logging;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Core;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android
{
    /// <summary>The activity the user sees now (null before the first one starts and after the last one ends).</summary>
    public partial interface IMvxAndroidCurrentTopActivity
    {
        Activity Activity { get; }
    }

    /// <summary>Follows the application's activity callbacks: the last created, started or resumed activity is on top.</summary>
    public partial class MvxApplicationCallbacksCurrentTopActivity : Java.Lang.Object, Application.IActivityLifecycleCallbacks, IMvxAndroidCurrentTopActivity
    {
        private Activity _activity;

        public Activity Activity => _activity;

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState) => _activity = activity;

        public void OnActivityStarted(Activity activity) => _activity = activity;

        public void OnActivityResumed(Activity activity) => _activity = activity;

        public void OnActivityPaused(Activity activity)
        {
        }

        public void OnActivityStopped(Activity activity)
        {
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
        }

        public void OnActivityDestroyed(Activity activity)
        {
            if (_activity == activity)
                _activity = null;
        }
    }
}

namespace MvvmCross.Platforms.Android.Core
{
    /// <summary>
    /// What MvvmCross does on Android at launch, after the core setup (IoC, its services, the
    /// Core app's Initialize): InitializeLastChance tracks the top activity
    /// (IMvxAndroidCurrentTopActivity), registers an ILogger (console), the custom binding targets
    /// of FillTargetFactories and the presenter that
    /// CreateViewPresenter makes (IMvxViewPresenter and IMvxAndroidViewPresenter). A subclass
    /// adds its own registrations after calling base.InitializeLastChance().
    /// </summary>
    public abstract partial class MvxAndroidSetup : MvxSetup
    {
        protected Application ApplicationContext { get; private set; }

        /// <summary>Called by the application before Initialize.</summary>
        public void PlatformInitialize(Application application)
        {
            ApplicationContext = application;
        }

        /// <summary>The assemblies holding the app's activities and fragments: the setup's own.</summary>
        protected virtual IEnumerable<Assembly> AndroidViewAssemblies => new[] { GetType().Assembly };

        protected virtual IMvxAndroidViewPresenter CreateViewPresenter() => new MvxAndroidViewPresenter(AndroidViewAssemblies);

        protected override void InitializeLastChance()
        {
            base.InitializeLastChance();

            var topActivity = new MvxApplicationCallbacksCurrentTopActivity();
            ApplicationContext?.RegisterActivityLifecycleCallbacks(topActivity);
            Mvx.IoCProvider.RegisterSingleton<IMvxAndroidCurrentTopActivity>(topActivity);

            Mvx.IoCProvider.RegisterSingleton<ILogger>(new MvxConsoleLogger(ApplicationContext?.PackageName ?? "app"));
            InitializeBindingBuilder();

            var presenter = CreateViewPresenter();
            Mvx.IoCProvider.RegisterSingleton<IMvxAndroidViewPresenter>(presenter);
            Mvx.IoCProvider.RegisterSingleton<IMvxViewPresenter>(presenter);
        }
    }

    /// <summary>The setup for one Core app type, which it creates.</summary>
    public abstract partial class MvxAndroidSetup<TApplication> : MvxAndroidSetup where TApplication : class, IMvxApplication, new()
    {
        protected override IMvxApplication CreateApp() => new TApplication();
    }

    /// <summary>Writes warnings and errors to the console; lower levels are dropped.</summary>
    public partial class MvxConsoleLogger : ILogger
    {
        private readonly string _category;

        public MvxConsoleLogger(string category)
        {
            _category = category;
        }

        public IDisposable BeginScope<TState>(TState state) where TState : notnull => null;

        public bool IsEnabled(LogLevel logLevel) => logLevel >= LogLevel.Warning && logLevel != LogLevel.None;

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            if (!IsEnabled(logLevel))
                return;
            var message = formatter(state, exception);
            Console.WriteLine($"[{_category}] {logLevel}: {message}{(exception != null ? " " + exception : string.Empty)}");
        }
    }
}

namespace MvvmCross.Platforms.Android.Views
{
    /// <summary>
    /// The app's Android application: OnCreate creates the setup (TSetup) and runs it, as the
    /// platform does at launch. The first view model is shown by the app start
    /// (Mvx.IoCProvider.Resolve&lt;IMvxAppStart&gt;()), once a presenter is in place.
    /// </summary>
    public abstract partial class MvxAndroidApplication<TMvxAndroidSetup, TApplication> : Application
        where TMvxAndroidSetup : MvvmCross.Platforms.Android.Core.MvxAndroidSetup<TApplication>, new()
        where TApplication : class, IMvxApplication, new()
    {
        protected MvxAndroidApplication()
        {
        }

        protected MvxAndroidApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();

            var setup = new TMvxAndroidSetup();
            setup.PlatformInitialize(this);
            setup.Initialize();
        }
    }

    /// <summary>A view with a view model and the binding context its layouts are inflated through.</summary>
    public partial interface IMvxAndroidView : IMvxBindingContextOwner
    {
        IMvxViewModel ViewModel { get; set; }
    }

    public partial interface IMvxFragmentView : IMvxBindingContextOwner
    {
        IMvxViewModel ViewModel { get; set; }
    }

    /// <summary>
    /// An activity bound to a view model. Created without one (started by an intent), it takes
    /// the instance its presenter handed over for that intent, or loads a new one through
    /// IMvxViewModelLoader. It tells the view model when it appears and disappears.
    /// </summary>
    public abstract partial class MvxAppCompatActivity : AndroidX.AppCompat.App.AppCompatActivity, IMvxAndroidView
    {
        private IMvxViewModel _viewModel;

        protected MvxAppCompatActivity()
        {
            BindingContext = new MvxAndroidBindingContext(this, new MvxSimpleLayoutInflaterHolder(LayoutInflater));
        }

        public IMvxBindingContext BindingContext { get; set; }

        public IMvxViewModel ViewModel
        {
            get => _viewModel;
            set
            {
                _viewModel = value;
                if (BindingContext != null)
                    BindingContext.DataContext = value;
            }
        }

        /// <summary>The view model type this activity shows.</summary>
        protected internal virtual Type ViewModelType => typeof(IMvxViewModel);

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (ViewModel == null)
            {
                ViewModel = MvxAndroidViewPresenter.TakeViewModelFor(Intent)
                    ?? Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(new MvxViewModelRequest(ViewModelType), null, null);
            }
            ViewModel?.ViewCreated();
        }

        protected override void OnResume()
        {
            base.OnResume();
            ViewModel?.ViewAppearing();
            ViewModel?.ViewAppeared();
        }

        protected override void OnPause()
        {
            ViewModel?.ViewDisappearing();
            base.OnPause();
        }

        protected override void OnStop()
        {
            ViewModel?.ViewDisappeared();
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            ViewModel?.ViewDestroy(IsFinishing);
            base.OnDestroy();
        }
    }

    public abstract partial class MvxAppCompatActivity<TViewModel> : MvxAppCompatActivity where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        protected internal override Type ViewModelType => typeof(TViewModel);
    }
}

namespace MvvmCross.Platforms.Android.Views.Fragments
{
    /// <summary>A fragment bound to a view model; it tells the view model when it appears and disappears.</summary>
    public partial class MvxFragment : AndroidX.Fragment.App.Fragment, IMvxFragmentView
    {
        private IMvxViewModel _viewModel;

        public MvxFragment()
        {
        }

        public IMvxBindingContext BindingContext { get; set; }

        public IMvxViewModel ViewModel
        {
            get => _viewModel;
            set
            {
                _viewModel = value;
                if (BindingContext != null)
                    BindingContext.DataContext = value;
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ViewModel?.ViewCreated();
        }

        public override void OnResume()
        {
            base.OnResume();
            ViewModel?.ViewAppearing();
            ViewModel?.ViewAppeared();
        }

        public override void OnPause()
        {
            ViewModel?.ViewDisappearing();
            ViewModel?.ViewDisappeared();
            base.OnPause();
        }

        public override void OnDestroy()
        {
            ViewModel?.ViewDestroy();
            base.OnDestroy();
        }
    }

    public partial class MvxFragment<TViewModel> : MvxFragment where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }

    public partial class MvxDialogFragment : AndroidX.Fragment.App.DialogFragment, IMvxFragmentView
    {
        public IMvxBindingContext BindingContext { get; set; }

        public IMvxViewModel ViewModel { get; set; }
    }

    public static partial class MvxFragmentExtensions
    {
        /// <summary>Gives the fragment a binding context over its view model, inflating through inflater, when it has none.</summary>
        public static void EnsureBindingContextIsSet(this IMvxFragmentView fragment, LayoutInflater inflater)
        {
            if (fragment.BindingContext is MvxAndroidBindingContext androidContext)
            {
                androidContext.LayoutInflaterHolder ??= new MvxSimpleLayoutInflaterHolder(inflater);
                return;
            }
            fragment.BindingContext = new MvxAndroidBindingContext(inflater.Context, new MvxSimpleLayoutInflaterHolder(inflater), fragment.ViewModel);
        }
    }
}

namespace MvvmCross.Platforms.Android.Presenters
{
    public partial interface IMvxAndroidViewPresenter : IMvxViewPresenter
    {
    }

    /// <summary>
    /// Shows a view model in the app's activity for it (an MvxAppCompatActivity&lt;TViewModel&gt;
    /// of the view assemblies): starts that activity with an intent and hands it the view model.
    /// Close finishes the activity showing the view model.
    /// </summary>
    public partial class MvxAndroidViewPresenter : MvxViewPresenter, IMvxAndroidViewPresenter
    {
        private static readonly Dictionary<Intent, IMvxViewModel> _handedOver = new Dictionary<Intent, IMvxViewModel>();

        public MvxAndroidViewPresenter(IEnumerable<Assembly> androidViewAssemblies)
        {
            AndroidViewAssemblies = androidViewAssemblies.ToList();
        }

        protected IReadOnlyList<Assembly> AndroidViewAssemblies { get; }

        protected Activity CurrentActivity => Mvx.IoCProvider.Resolve<MvvmCross.Platforms.Android.IMvxAndroidCurrentTopActivity>().Activity;

        public override Task<bool> Show(MvxViewModelRequest request)
        {
            var activityType = AndroidViewAssemblies
                .SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => !t.IsAbstract && typeof(MvvmCross.Platforms.Android.Views.MvxAppCompatActivity).IsAssignableFrom(t) && ViewModelTypeOf(t) == request.ViewModelType);
            if (activityType == null)
                return Task.FromResult(false);

            var context = (Context)CurrentActivity ?? Application.Context;
            var intent = new Intent(context, activityType);
            if (CurrentActivity == null)
                intent.AddFlags(ActivityFlags.NewTask);
            if (request is MvxViewModelInstanceRequest instanceRequest && instanceRequest.ViewModelInstance != null)
            {
                lock (_handedOver)
                    _handedOver[intent] = instanceRequest.ViewModelInstance;
            }
            context.StartActivity(intent);
            return Task.FromResult(true);
        }

        public override Task<bool> Close(IMvxViewModel viewModel)
        {
            var activity = ActivityLauncher.Activities.LastOrDefault(a => a is MvvmCross.Platforms.Android.Views.IMvxAndroidView view && view.ViewModel == viewModel);
            if (activity == null)
                return Task.FromResult(false);
            activity.Finish();
            return Task.FromResult(true);
        }

        /// <summary>The view model handed over for the intent, once; null when there is none.</summary>
        internal static IMvxViewModel TakeViewModelFor(Intent intent)
        {
            if (intent == null)
                return null;
            lock (_handedOver)
            {
                if (!_handedOver.TryGetValue(intent, out var viewModel))
                    return null;
                _handedOver.Remove(intent);
                return viewModel;
            }
        }

        private static Type ViewModelTypeOf(Type activityType)
        {
            for (var type = activityType; type != null; type = type.BaseType)
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(MvvmCross.Platforms.Android.Views.MvxAppCompatActivity<>))
                    return type.GetGenericArguments()[0];
            }
            return null;
        }
    }
}

namespace MvvmCross.Platforms.Android.Binding.Views
{
    public partial interface IMvxLayoutInflaterHolder
    {
        LayoutInflater LayoutInflater { get; }
    }

    public partial class MvxSimpleLayoutInflaterHolder : IMvxLayoutInflaterHolder
    {
        public MvxSimpleLayoutInflaterHolder(LayoutInflater inflater)
        {
            LayoutInflater = inflater;
        }

        public LayoutInflater LayoutInflater { get; }
    }
}

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public partial interface IMvxAndroidBindingContext : IMvxBindingContext
    {
        View BindingInflate(int resourceId, ViewGroup viewGroup);
    }

    /// <summary>The data context (view model) of a view and the inflater its layouts are made with.</summary>
    public partial class MvxAndroidBindingContext : MvxBindingContext, IMvxAndroidBindingContext
    {
        public MvxAndroidBindingContext(Context droidContext, IMvxLayoutInflaterHolder layoutInflaterHolder, object source = null) : base(source)
        {
            DroidContext = droidContext;
            LayoutInflaterHolder = layoutInflaterHolder;
        }

        public Context DroidContext { get; }

        public IMvxLayoutInflaterHolder LayoutInflaterHolder { get; set; }

        /// <summary>Inflates the layout and binds its views' MvxBind attributes to this context.</summary>
        public View BindingInflate(int resourceId, ViewGroup viewGroup)
            => MvxLayoutBindings.Inflate(this, () => (LayoutInflaterHolder?.LayoutInflater ?? new LayoutInflater(DroidContext)).Inflate(resourceId, viewGroup));
    }

    public static partial class MvxBindingContextOwnerExtensions
    {
        /// <summary>Inflates the layout through the owner's Android binding context.</summary>
        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup)
        {
            if (owner.BindingContext is not IMvxAndroidBindingContext context)
                throw new InvalidOperationException($"{owner.GetType().Name} has no Android binding context");
            return context.BindingInflate(resourceId, viewGroup);
        }
    }
}

namespace MvvmCross.Binding.BindingContext
{
    public partial interface IMvxBindingContext
    {
        object DataContext { get; set; }
    }

    public partial class MvxBindingContext : IMvxBindingContext
    {
        private object _dataContext;

        public MvxBindingContext(object dataContext = null)
        {
            _dataContext = dataContext;
        }

        /// <summary>A new data context tells the context's bindings (DataContextChanged).</summary>
        public object DataContext
        {
            get => _dataContext;
            set
            {
                if (ReferenceEquals(_dataContext, value))
                    return;
                _dataContext = value;
                RaiseDataContextChanged();
            }
        }
    }

    public partial interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }

    /// <summary>The bindings of one owner (a view) to its view model of type TSource.</summary>
    public partial class MvxFluentBindingDescriptionSet<TOwner, TSource> where TOwner : class, IMvxBindingContextOwner
    {
        public MvxFluentBindingDescriptionSet(TOwner bindingOwner)
        {
            BindingOwner = bindingOwner;
        }

        public TOwner BindingOwner { get; }
    }

    public static partial class MvxBindingContextOwnerExtensions
    {
        public static MvxFluentBindingDescriptionSet<TOwner, TSource> CreateBindingSet<TOwner, TSource>(this TOwner owner) where TOwner : class, IMvxBindingContextOwner
            => new MvxFluentBindingDescriptionSet<TOwner, TSource>(owner);
    }
}

namespace MvvmCross.DroidX.RecyclerView
{
    public partial class MvxRecyclerView : AndroidX.RecyclerView.Widget.RecyclerView
    {
        public MvxRecyclerView(Context context) : base(context)
        {
        }
    }
}
