// Stand-in for MvvmCross's main-thread dispatcher (not served here): written from this app's callers.
using System.Collections.Concurrent;

namespace MvvmCross.Base
{
    /// <summary>
    /// The app's main (UI) thread. There is no looper thread here: the thread that holds the main
    /// thread's lock is the main thread while it holds it, so UI work runs one piece at a time, as
    /// on Android. Run waits for the lock (a send); Request runs inline on the main thread, else
    /// now when the main thread is free, else after the work running there (MvvmCross's
    /// RequestMainThreadAction); Post always runs after the work running on the main thread
    /// (Handler.post). Queued work runs in order before the lock is let go. Work on the main
    /// thread has the main thread's SynchronizationContext (Context), so what it awaits goes on
    /// on the main thread, after the work running there, as on Android.
    /// </summary>
    public static class MvxMainThread
    {
        private static readonly object _lock = new object();
        private static readonly ConcurrentQueue<Action> _queue = new ConcurrentQueue<Action>();

        [ThreadStatic]
        private static int _depth;

        [ThreadStatic]
        private static SynchronizationContext _outerContext;

        public static SynchronizationContext Context { get; } = new MainThreadSynchronizationContext();

        public static bool IsOnMainThread => _depth > 0;

        /// <summary>Runs action on this thread as the main thread, once the main thread is free.</summary>
        public static void Run(Action action)
        {
            if (_depth == 0)
                Enter();
            _depth++;
            try
            {
                action();
            }
            finally
            {
                _depth--;
                if (_depth == 0)
                    ExitDraining();
            }
        }

        public static T Run<T>(Func<T> function)
        {
            var result = default(T);
            Run(() => { result = function(); });
            return result;
        }

        public static void Request(Action action)
        {
            if (_depth > 0)
                Masked(action);
            else
                Post(action);
        }

        public static void Post(Action action)
        {
            _queue.Enqueue(action);
            if (_depth == 0 && Monitor.TryEnter(_lock))
            {
                _outerContext = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(Context);
                ExitDraining();
            }
        }

        /// <summary>Runs the work on the main thread and completes with its result (ExecuteOnMainThreadAsync).</summary>
        public static Task<T> RunAsync<T>(Func<Task<T>> work)
        {
            if (_depth > 0)
                return work();
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() =>
            {
                Task<T> task;
                try
                {
                    task = work();
                }
                catch (Exception e)
                {
                    done.TrySetException(e);
                    return;
                }
                task.ContinueWith(t =>
                {
                    if (t.IsFaulted)
                        done.TrySetException(t.Exception.InnerExceptions);
                    else if (t.IsCanceled)
                        done.TrySetCanceled();
                    else
                        done.TrySetResult(t.Result);
                }, TaskContinuationOptions.ExecuteSynchronously);
            });
            return done.Task;
        }

        /// <summary>Runs what was queued, then lets the lock go; work queued meanwhile is taken up again.</summary>
        private static void ExitDraining()
        {
            while (true)
            {
                _depth++;
                try
                {
                    while (_queue.TryDequeue(out var action))
                        Masked(action);
                }
                finally
                {
                    _depth--;
                }
                SynchronizationContext.SetSynchronizationContext(_outerContext);
                Monitor.Exit(_lock);
                if (_queue.IsEmpty || !Monitor.TryEnter(_lock))
                    return;
                _outerContext = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(Context);
            }
        }

        private static void Enter()
        {
            Monitor.Enter(_lock);
            _outerContext = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(Context);
        }

        private sealed class MainThreadSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => MvxMainThread.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => MvxMainThread.Run(() => d(state));
        }

        /// <summary>As MvvmCross masks what main-thread work throws: written to the console and kept in Errors.</summary>
        private static void Masked(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                MvxErrors.Record("Exception masked on the main thread", e);
            }
        }
    }

    /// <summary>
    /// What the stand-in caught and logged where MvvmCross logs and goes on (main-thread work,
    /// bindings, message deliveries, view model initialisation): written to the console and kept.
    /// </summary>
    public static class MvxErrors
    {
        private static readonly List<string> _entries = new List<string>();

        public static IReadOnlyList<string> Entries
        {
            get
            {
                lock (_entries)
                    return _entries.ToArray();
            }
        }

        public static void Record(string what, Exception exception)
        {
            var text = $"{what}: {exception}";
            lock (_entries)
                _entries.Add(text);
            Console.WriteLine($"[Mvx] {text}");
        }

        public static void Clear()
        {
            lock (_entries)
                _entries.Clear();
        }
    }
}
