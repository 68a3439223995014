// Stand-in for MvvmCross (not served here): written from this app's callers.
namespace MvvmCross.Plugin.Messenger
{
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
            Sender = sender;
        }

        public object Sender { get; }
    }

    /// <summary>
    /// Keeps a subscription alive (it holds the delivery action, which the hub holds weakly);
    /// disposing it ends the subscription.
    /// </summary>
    public sealed class MvxSubscriptionToken : IDisposable
    {
        private Action _dispose;
        private readonly object _deliveryAction;

        internal MvxSubscriptionToken(Action dispose, object deliveryAction)
        {
            _dispose = dispose;
            _deliveryAction = deliveryAction;
        }

        public Guid Id { get; } = Guid.NewGuid();

        public void Dispose()
        {
            Interlocked.Exchange(ref _dispose, null)?.Invoke();
        }
    }

    public interface IMvxMessenger
    {
        /// <summary>Delivers on the publishing thread.</summary>
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage;

        /// <summary>Delivers on a thread-pool thread, without holding up the publisher.</summary>
        MvxSubscriptionToken SubscribeOnThreadPoolThread<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage;

        void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage;

        /// <summary>Delivers to every live subscription whose message type the message is.</summary>
        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
    }

    /// <summary>
    /// Subscriptions stay until their token is disposed or collected: as MvvmCross's default
    /// (weak) subscriptions, the hub holds the delivery action weakly and the token holds it.
    /// </summary>
    public class MvxMessengerHub : IMvxMessenger
    {
        private readonly object _lock = new object();
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage
            => Add(typeof(TMessage), deliveryAction, (action, message) => ((Action<TMessage>)action)((TMessage)message));

        public MvxSubscriptionToken SubscribeOnThreadPoolThread<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage
            => Add(typeof(TMessage), deliveryAction, (action, message) => Task.Run(() => Deliver(() => ((Action<TMessage>)action)((TMessage)message))));

        public void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage
            => token?.Dispose();

        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));

            List<Subscription> receivers;
            lock (_lock)
            {
                _subscriptions.RemoveAll(s => !s.Action.TryGetTarget(out _));
                receivers = _subscriptions.Where(s => s.MessageType.IsInstanceOfType(message)).ToList();
            }

            foreach (var receiver in receivers)
            {
                if (receiver.Action.TryGetTarget(out var action))
                    receiver.Deliver(action, message);
            }
        }

        private MvxSubscriptionToken Add(Type messageType, Delegate deliveryAction, Action<Delegate, MvxMessage> deliver)
        {
            var subscription = new Subscription(messageType, new WeakReference<Delegate>(deliveryAction), deliver);
            lock (_lock)
                _subscriptions.Add(subscription);

            return new MvxSubscriptionToken(() =>
            {
                lock (_lock)
                    _subscriptions.Remove(subscription);
            }, deliveryAction);
        }

        private static void Deliver(Action delivery)
        {
            try
            {
                delivery();
            }
            catch (Exception e)
            {
                MvvmCross.Base.MvxErrors.Record("Message delivery failed", e);
            }
        }

        private sealed class Subscription
        {
            public Subscription(Type messageType, WeakReference<Delegate> action, Action<Delegate, MvxMessage> deliver)
            {
                MessageType = messageType;
                Action = action;
                Deliver = deliver;
            }

            public Type MessageType { get; }

            public WeakReference<Delegate> Action { get; }

            public Action<Delegate, MvxMessage> Deliver { get; }
        }
    }
}
