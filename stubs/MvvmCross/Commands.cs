// Stand-in for MvvmCross (not served here): written from this app's callers.
using System.Windows.Input;

namespace MvvmCross.Commands
{
    public interface IMvxCommand : ICommand
    {
        void RaiseCanExecuteChanged();

        void Execute();

        bool CanExecute();
    }

    public interface IMvxCommand<T> : IMvxCommand
    {
        void Execute(T parameter);

        bool CanExecute(T parameter);
    }

    public interface IMvxAsyncCommand : IMvxCommand
    {
        Task ExecuteAsync(object parameter = null);
    }

    public interface IMvxAsyncCommand<T> : IMvxCommand<T>
    {
        Task ExecuteAsync(T parameter);
    }

    /// <summary>Shared by the commands: the CanExecuteChanged event and the parameter cast.</summary>
    public abstract class MvxCommandBase
    {
        /// <summary>
        /// The handlers are held as ordinary strong references, where MvvmCross by default keeps
        /// command handlers weakly through its command helper.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        /// <summary>A null or mismatched parameter becomes default(T).</summary>
        protected static T Cast<T>(object parameter) => parameter is T typed ? typed : default;
    }

    public class MvxCommand : MvxCommandBase, IMvxCommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute() => _canExecute == null || _canExecute();

        public bool CanExecute(object parameter) => CanExecute();

        /// <summary>Does nothing when CanExecute is false.</summary>
        public void Execute()
        {
            if (CanExecute())
                _execute();
        }

        public void Execute(object parameter) => Execute();
    }

    public class MvxCommand<T> : MvxCommandBase, IMvxCommand<T>
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(T parameter) => _canExecute == null || _canExecute(parameter);

        public bool CanExecute(object parameter) => CanExecute(Cast<T>(parameter));

        public bool CanExecute() => CanExecute(default(T));

        /// <summary>Does nothing when CanExecute is false.</summary>
        public void Execute(T parameter)
        {
            if (CanExecute(parameter))
                _execute(parameter);
        }

        public void Execute(object parameter) => Execute(Cast<T>(parameter));

        public void Execute() => Execute(default(T));
    }

    /// <summary>
    /// Runs an asynchronous action. Unless allowConcurrentExecutions, CanExecute is false while
    /// a run is in progress and a new run is ignored. Execute starts a run without waiting; its
    /// failure is logged (MvxErrors). ExecuteAsync lets the failure through.
    /// </summary>
    public abstract class MvxAsyncCommandBase : MvxCommandBase
    {
        private readonly bool _allowConcurrentExecutions;
        /// <summary>
        /// Only a count of runs in progress is kept here; unlike MvvmCross, whose async commands
        /// have an IsRunning property and a Cancel method backed by a token source, this stub
        /// offers neither.
        /// </summary>
        private int _running;

        protected MvxAsyncCommandBase(bool allowConcurrentExecutions)
        {
            _allowConcurrentExecutions = allowConcurrentExecutions;
        }

        protected bool CanStart => _allowConcurrentExecutions || Volatile.Read(ref _running) == 0;

        protected async Task Run(Func<Task> run)
        {
            if (!_allowConcurrentExecutions && Interlocked.CompareExchange(ref _running, 1, 0) != 0)
                return;
            if (_allowConcurrentExecutions)
                Interlocked.Increment(ref _running);

            RaiseCanExecuteChanged();
            try
            {
                await run();
            }
            finally
            {
                Interlocked.Decrement(ref _running);
                RaiseCanExecuteChanged();
            }
        }

        protected static async void Forget(Task task)
        {
            try
            {
                await task;
            }
            catch (Exception e)
            {
                MvvmCross.Base.MvxErrors.Record("Async command failed", e);
            }
        }
    }

    public class MvxAsyncCommand : MvxAsyncCommandBase, IMvxAsyncCommand
    {
        private readonly Func<Task> _execute;
        private readonly Func<bool> _canExecute;

        public MvxAsyncCommand(Func<Task> execute, Func<bool> canExecute = null, bool allowConcurrentExecutions = false)
            : base(allowConcurrentExecutions)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>Nothing cancels a run here, so execute gets a token that is never cancelled.</summary>
        public MvxAsyncCommand(Func<CancellationToken, Task> execute, Func<bool> canExecute = null, bool allowConcurrentExecutions = false)
            : this(() => execute(CancellationToken.None), canExecute, allowConcurrentExecutions)
        {
        }

        public bool CanExecute() => CanStart && (_canExecute == null || _canExecute());

        public bool CanExecute(object parameter) => CanExecute();

        public Task ExecuteAsync(object parameter = null) => CanExecute() ? Run(_execute) : Task.CompletedTask;

        public void Execute() => Forget(ExecuteAsync());

        public void Execute(object parameter) => Execute();
    }

    public class MvxAsyncCommand<T> : MvxAsyncCommandBase, IMvxAsyncCommand<T>
    {
        private readonly Func<T, Task> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxAsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null, bool allowConcurrentExecutions = false)
            : base(allowConcurrentExecutions)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(T parameter) => CanStart && (_canExecute == null || _canExecute(parameter));

        public bool CanExecute(object parameter) => CanExecute(Cast<T>(parameter));

        public bool CanExecute() => CanExecute(default(T));

        public Task ExecuteAsync(T parameter) => CanExecute(parameter) ? Run(() => _execute(parameter)) : Task.CompletedTask;

        public void Execute(T parameter) => Forget(ExecuteAsync(parameter));

        public void Execute(object parameter) => Execute(Cast<T>(parameter));

        public void Execute() => Execute(default(T));
    }
}

// The callers that run an ICommand without a parameter import MvvmCross.ViewModels, not always
// MvvmCross.Commands, so these extensions live there.
namespace MvvmCross.ViewModels
{
    using MvvmCross.Commands;

    /// <summary>Parameterless calls on a command known only as ICommand.</summary>
    public static class MvxCommandExtensions
    {
        public static void Execute(this ICommand command) => command.Execute(null);

        /// <summary>Awaits an async command's run; any other command runs synchronously.</summary>
        public static Task ExecuteAsync(this ICommand command, object parameter = null)
        {
            if (command is IMvxAsyncCommand asyncCommand)
                return asyncCommand.ExecuteAsync(parameter);

            command.Execute(parameter);
            return Task.CompletedTask;
        }
    }
}
