// Stand-in for MvvmCross (not served here): written from this app's callers.
using System.ComponentModel;

namespace MvvmCross.ViewModels
{
    /// <summary>
    /// Watches a task: TaskCompleted finishes when it does and never faults; a failure goes to
    /// onException and to Exception. PropertyChanged is raised for the state when the task ends.
    /// </summary>
    public sealed class MvxNotifyTask : INotifyPropertyChanged
    {
        private MvxNotifyTask(Task task, Action<Exception> onException)
        {
            Task = task;
            TaskCompleted = Watch(task, onException);
        }

        public static MvxNotifyTask Create(Func<Task> asyncAction, Action<Exception> onException = null)
        {
            Task task;
            try
            {
                task = asyncAction();
            }
            catch (Exception e)
            {
                task = System.Threading.Tasks.Task.FromException(e);
            }

            return new MvxNotifyTask(task, onException);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Task Task { get; }

        public Task TaskCompleted { get; }

        public bool IsCompleted => Task.IsCompleted;

        public bool IsFaulted => Task.IsFaulted;

        public AggregateException Exception => Task.Exception;

        private async Task Watch(Task task, Action<Exception> onException)
        {
            try
            {
                await task;
            }
            catch (Exception e)
            {
                onException?.Invoke(e);
            }

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsCompleted)));
            if (task.IsFaulted)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsFaulted)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Exception)));
            }
        }
    }
}
