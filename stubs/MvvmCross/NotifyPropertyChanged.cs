// Stand-in for MvvmCross (not served here): written from this app's callers.
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace MvvmCross.ViewModels
{
    public interface IMvxNotifyPropertyChanged : INotifyPropertyChanged
    {
    }

    /// <summary>
    /// PropertyChanged is raised on the main thread (MvxMainThread.Request), as MvvmCross raises
    /// it by default, so bindings change views one at a time with the rest of the UI work.
    /// </summary>
    public class MvxNotifyPropertyChanged : IMvxNotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public Task RaisePropertyChanged([CallerMemberName] string whichProperty = "")
            => RaisePropertyChanged(new PropertyChangedEventArgs(whichProperty));

        public Task RaisePropertyChanged<T>(Expression<Func<T>> property)
            => RaisePropertyChanged(PropertyName(property));

        public virtual Task RaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            MvvmCross.Base.MvxMainThread.Request(() => PropertyChanged?.Invoke(this, changedArgs));
            return Task.CompletedTask;
        }

        /// <summary>Stores value and raises PropertyChanged only when it differs from storage.</summary>
        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;

            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        /// <summary>As SetProperty, then runs afterAction when the value changed.</summary>
        protected virtual bool SetProperty<T>(ref T storage, T value, Action afterAction, [CallerMemberName] string propertyName = null)
        {
            if (!SetProperty(ref storage, value, propertyName))
                return false;

            afterAction?.Invoke();
            return true;
        }

        /// <summary>
        /// Runs on the main thread: inline when called there, else now when it is free, else right
        /// after the work running there. What the action throws is written to the console.
        /// </summary>
        protected void InvokeOnMainThread(Action action, bool maskExceptions = true)
            => MvvmCross.Base.MvxMainThread.Request(action);

        protected Task InvokeOnMainThreadAsync(Action action)
            => InvokeOnMainThreadAsync(() => { action(); return Task.CompletedTask; });

        protected Task InvokeOnMainThreadAsync(Func<Task> action)
            => MvvmCross.Base.MvxMainThread.RunAsync(async () => { await action(); return true; });

        private static string PropertyName<T>(Expression<Func<T>> property)
        {
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            if (body is MemberExpression member)
                return member.Member.Name;
            throw new ArgumentException("The expression must name a property, as in () => Name", nameof(property));
        }
    }
}
