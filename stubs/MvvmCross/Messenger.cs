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

    /// <summary>Keeps a subscription alive; disposing it ends the subscription.</summary>
    public sealed class MvxSubscriptionToken : IDisposable
    {
        private Action _dispose;

        internal MvxSubscriptionToken(Action dispose)
        {
            _dispose = dispose;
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
    /// Subscriptions stay until their token is disposed or unsubscribed; they are held strongly.
    /// </summary>
    public class MvxMessengerHub : IMvxMessenger
    {
        private readonly object _lock = new object();
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage
            => Add(typeof(TMessage), message => deliveryAction((TMessage)message));

        public MvxSubscriptionToken SubscribeOnThreadPoolThread<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage
            => Add(typeof(TMessage), message => Task.Run(() => Deliver(() => deliveryAction((TMessage)message))));

        public void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage
            => token?.Dispose();

        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));

            List<Subscription> receivers;
            lock (_lock)
                receivers = _subscriptions.Where(s => s.MessageType.IsInstanceOfType(message)).ToList();

            foreach (var receiver in receivers)
                receiver.Deliver(message);
        }

        private MvxSubscriptionToken Add(Type messageType, Action<MvxMessage> deliver)
        {
            var subscription = new Subscription(messageType, deliver);
            lock (_lock)
                _subscriptions.Add(subscription);

            return new MvxSubscriptionToken(() =>
            {
                lock (_lock)
                    _subscriptions.Remove(subscription);
            });
        }

        private static void Deliver(Action delivery)
        {
            try
            {
                delivery();
            }
            catch (Exception e)
            {
                Console.WriteLine($"[Mvx] Message delivery failed: {e}");
            }
        }

        private sealed class Subscription
        {
            public Subscription(Type messageType, Action<MvxMessage> deliver)
            {
                MessageType = messageType;
                Deliver = deliver;
            }

            public Type MessageType { get; }

            public Action<MvxMessage> Deliver { get; }
        }
    }
}
