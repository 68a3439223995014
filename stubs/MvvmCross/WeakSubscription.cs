// Stand-in for MvvmCross (not served here): written from this app's callers.
using System.Collections.Specialized;
using System.Reflection;

namespace MvvmCross.WeakSubscription
{
    public static class MvxWeakSubscriptionExtensions
    {
        /// <summary>
        /// Subscribes to CollectionChanged holding the handler's target weakly: once the target is
        /// collected the subscription removes itself. Dispose ends it.
        /// </summary>
        public static IDisposable WeakSubscribe(this INotifyCollectionChanged source, EventHandler<NotifyCollectionChangedEventArgs> eventHandler)
            => new MvxNotifyCollectionChangedEventSubscription(source, eventHandler);
    }

    public sealed class MvxNotifyCollectionChangedEventSubscription : IDisposable
    {
        private readonly WeakReference<INotifyCollectionChanged> _source;
        private readonly WeakReference<object> _target;
        private readonly MethodInfo _method;
        private readonly EventHandler<NotifyCollectionChangedEventArgs> _staticHandler;
        private bool _subscribed;

        public MvxNotifyCollectionChangedEventSubscription(INotifyCollectionChanged source, EventHandler<NotifyCollectionChangedEventArgs> eventHandler)
        {
            _source = new WeakReference<INotifyCollectionChanged>(source);
            if (eventHandler.Target == null)
                _staticHandler = eventHandler;
            else
                _target = new WeakReference<object>(eventHandler.Target);
            _method = eventHandler.Method;

            source.CollectionChanged += OnCollectionChanged;
            _subscribed = true;
        }

        public void Dispose()
        {
            if (!_subscribed)
                return;
            _subscribed = false;
            if (_source.TryGetTarget(out var source))
                source.CollectionChanged -= OnCollectionChanged;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_staticHandler != null)
            {
                _staticHandler(sender, e);
                return;
            }

            if (!_target.TryGetTarget(out var target))
            {
                Dispose();
                return;
            }

            try
            {
                _method.Invoke(target, new[] { sender, e });
            }
            catch (TargetInvocationException invocation) when (invocation.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(invocation.InnerException).Throw();
            }
        }
    }
}
