// Stand-in for MvvmCross (not served here): written from this app's callers.
using MvvmCross.Navigation.EventArguments;

namespace MvvmCross.ViewModels
{
    /// <summary>What the navigation service hands the presenter: the view model type and the bundle data.</summary>
    public class MvxViewModelRequest
    {
        public MvxViewModelRequest(Type viewModelType)
        {
            ViewModelType = viewModelType;
        }

        public MvxViewModelRequest(Type viewModelType, IMvxBundle parameterBundle, IMvxBundle presentationBundle)
            : this(viewModelType)
        {
            ParameterValues = parameterBundle.SafeGetData();
            PresentationValues = presentationBundle.SafeGetData();
        }

        public Type ViewModelType { get; set; }

        public IDictionary<string, string> ParameterValues { get; set; }

        public IDictionary<string, string> PresentationValues { get; set; }
    }

    /// <summary>A request that carries the view model already built for it.</summary>
    public class MvxViewModelInstanceRequest : MvxViewModelRequest
    {
        public MvxViewModelInstanceRequest(Type viewModelType) : base(viewModelType)
        {
        }

        public IMvxViewModel ViewModelInstance { get; set; }
    }

    public interface IMvxViewModelLoader
    {
        IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState, MvxNavigateEventArgs navigationArgs);

        IMvxViewModel LoadViewModel<TParameter>(MvxViewModelRequest request, TParameter param, IMvxBundle savedState, MvxNavigateEventArgs navigationArgs);
    }

    /// <summary>
    /// Returns the request's own instance when it has one; otherwise builds the view model and
    /// runs its lifecycle with the request's parameter values.
    /// </summary>
    public class MvxViewModelLoader : IMvxViewModelLoader
    {
        private readonly MvxDefaultViewModelLocator _locator = new MvxDefaultViewModelLocator();

        public IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState, MvxNavigateEventArgs navigationArgs)
        {
            if (request is MvxViewModelInstanceRequest instanceRequest && instanceRequest.ViewModelInstance != null)
                return instanceRequest.ViewModelInstance;

            return _locator.Load(request.ViewModelType, ParameterBundle(request), savedState, navigationArgs);
        }

        public IMvxViewModel LoadViewModel<TParameter>(MvxViewModelRequest request, TParameter param, IMvxBundle savedState, MvxNavigateEventArgs navigationArgs)
        {
            if (request is MvxViewModelInstanceRequest instanceRequest && instanceRequest.ViewModelInstance != null)
                return instanceRequest.ViewModelInstance;

            return _locator.Load(request.ViewModelType, param, ParameterBundle(request), savedState, navigationArgs);
        }

        /// <summary>The request's parameter values; an empty bundle when it has none, as MvvmCross gives Init.</summary>
        private static IMvxBundle ParameterBundle(MvxViewModelRequest request)
            => new MvxBundle(request.ParameterValues);
    }

    /// <summary>
    /// Builds a view model through IoC (constructor injection) and runs its lifecycle as MvvmCross
    /// does: Init with the parameter bundle, ReloadState with the saved state when there is one,
    /// Start, Prepare(), Prepare(param) when the view model takes that parameter, then Initialize,
    /// kept in InitializeTask. Navigation shows the view model, then awaits InitializeTask.
    /// </summary>
    public class MvxDefaultViewModelLocator
    {
        public IMvxViewModel Load(Type viewModelType, IMvxBundle parameterValues, IMvxBundle savedState, MvxNavigateEventArgs navigationArgs)
        {
            var viewModel = Construct(viewModelType);
            Init(viewModel, parameterValues, savedState);
            viewModel.Start();
            viewModel.Prepare();
            Initialize(viewModel);
            return viewModel;
        }

        public IMvxViewModel Load<TParameter>(Type viewModelType, TParameter param, IMvxBundle parameterValues, IMvxBundle savedState, MvxNavigateEventArgs navigationArgs)
        {
            var viewModel = Construct(viewModelType);
            Init(viewModel, parameterValues, savedState);
            viewModel.Start();
            viewModel.Prepare();
            if (viewModel is IMvxViewModel<TParameter> withParameter)
                withParameter.Prepare(param);
            Initialize(viewModel);
            return viewModel;
        }

        private static IMvxViewModel Construct(Type viewModelType)
        {
            if (!typeof(IMvxViewModel).IsAssignableFrom(viewModelType))
                throw new Exceptions.MvxException($"{viewModelType.FullName} is not a view model");
            return (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(viewModelType);
        }

        private static void Init(IMvxViewModel viewModel, IMvxBundle parameterValues, IMvxBundle savedState)
        {
            if (parameterValues != null)
                viewModel.Init(parameterValues);
            if (savedState != null)
                viewModel.ReloadState(savedState);
        }

        private static void Initialize(IMvxViewModel viewModel)
        {
            viewModel.InitializeTask = MvxNotifyTask.Create(
                viewModel.Initialize,
                e => MvvmCross.Base.MvxErrors.Record($"{viewModel.GetType().Name}.Initialize failed", e));
        }
    }
}
