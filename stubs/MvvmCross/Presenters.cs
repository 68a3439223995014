// Stand-in for MvvmCross (not served here): written from this app's callers.
using MvvmCross.ViewModels;

namespace MvvmCross.Presenters
{
    /// <summary>
    /// Shows and closes view models; the host registers one in IoC and the navigation service
    /// resolves it at each navigation.
    /// </summary>
    public interface IMvxViewPresenter
    {
        Task<bool> Show(MvxViewModelRequest request);

        Task<bool> Close(IMvxViewModel viewModel);

        Task<bool> ChangePresentation(MvxPresentationHint hint);
    }

    /// <summary>
    /// Base for presenters: ChangePresentation runs the handler added for the hint's type (or for
    /// its nearest base type), and returns false when there is none.
    /// </summary>
    public abstract class MvxViewPresenter : IMvxViewPresenter
    {
        private readonly Dictionary<Type, Func<MvxPresentationHint, Task<bool>>> _hintHandlers = new Dictionary<Type, Func<MvxPresentationHint, Task<bool>>>();

        public abstract Task<bool> Show(MvxViewModelRequest request);

        public abstract Task<bool> Close(IMvxViewModel viewModel);

        public void AddPresentationHintHandler<THint>(Func<THint, Task<bool>> action) where THint : MvxPresentationHint
        {
            _hintHandlers[typeof(THint)] = hint => action((THint)hint);
        }

        public virtual Task<bool> ChangePresentation(MvxPresentationHint hint)
        {
            for (var type = hint.GetType(); type != null; type = type.BaseType)
            {
                if (_hintHandlers.TryGetValue(type, out var handler))
                    return handler(hint);
            }

            return Task.FromResult(false);
        }
    }
}
