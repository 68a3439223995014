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
    /// PropertyChanged is raised on the calling thread; there is no UI thread here, so the
    /// main-thread helpers run the action inline.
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
            PropertyChanged?.Invoke(this, changedArgs);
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
        /// There is no UI thread here: the action runs on the calling thread, but one at a time, as
        /// actions queued to a main thread would. With maskExceptions an exception from action is
        /// written to the console, not thrown.
        /// </summary>
        protected void InvokeOnMainThread(Action action, bool maskExceptions = true)
        {
            try
            {
                lock (MainThreadLock)
                    action();
            }
            catch (Exception e) when (maskExceptions)
            {
                Console.WriteLine($"[Mvx] Exception masked in InvokeOnMainThread: {e}");
            }
        }

        protected Task InvokeOnMainThreadAsync(Func<Task> action) => action();

        private static readonly object MainThreadLock = new object();

        private static string PropertyName<T>(Expression<Func<T>> property)
        {
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            if (body is MemberExpression member)
                return member.Member.Name;
            throw new ArgumentException("The expression must name a property, as in () => Name", nameof(property));
        }
    }
}
