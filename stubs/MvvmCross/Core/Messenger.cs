// Stands in for MvvmCross's Messenger plugin (MvvmCross.Plugin.Messenger): MvxMessage,
// IMvxMessenger/MvxMessengerHub with weak subscriptions by default, delivery on the publishing
// thread or on the main thread, and MvxSubscriptionToken that unsubscribes when disposed.
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Base;

namespace MvvmCross.Plugin.Messenger
{
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
            Sender = sender ?? throw new ArgumentNullException(nameof(sender));
        }

        public object Sender { get; private set; }
    }

    public enum MvxReference
    {
        Weak,
        Strong
    }

    /// <summary>
    /// Holds the delivery action, so a weak subscription lives as long as its token is kept.
    /// </summary>
    public sealed class MvxSubscriptionToken : IDisposable
    {
        private readonly Action disposeMe;
        private readonly object[] dependentObjects;

        public MvxSubscriptionToken(Guid id, Action disposeMe, params object[] dependentObjects)
        {
            Id = id;
            this.disposeMe = disposeMe;
            this.dependentObjects = dependentObjects;
        }

        public Guid Id { get; }

        public void Dispose()
        {
            disposeMe();
        }
    }

    public interface IMvxMessenger
    {
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null)
            where TMessage : MvxMessage;

        MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null)
            where TMessage : MvxMessage;

        void Publish<TMessage>(TMessage message)
            where TMessage : MvxMessage;
    }

    public class MvxMessengerHub : IMvxMessenger
    {
        private sealed class Subscription
        {
            public Guid Id;
            public Type MessageType;
            public bool OnMainThread;
            public Action<MvxMessage> StrongAction;
            public WeakReference<Action<MvxMessage>> WeakAction;

            public Action<MvxMessage> Action => StrongAction ?? (WeakAction.TryGetTarget(out var action) ? action : null);
        }

        private readonly object syncRoot = new object();
        private readonly List<Subscription> subscriptions = new List<Subscription>();

        /// <summary>
        /// The tag argument is ignored in this stub and never stored. MvvmCross keeps it with the
        /// subscription so that tagged subscriptions can be counted and listed.
        /// </summary>
        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null)
            where TMessage : MvxMessage
            => Add(deliveryAction, reference, false);

        public MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction, MvxReference reference = MvxReference.Weak, string tag = null)
            where TMessage : MvxMessage
            => Add(deliveryAction, reference, true);

        public void Publish<TMessage>(TMessage message)
            where TMessage : MvxMessage
        {
            List<Subscription> current;
            lock (syncRoot)
            {
                // Weak subscriptions whose action was collected (their token was dropped) go away.
                subscriptions.RemoveAll(s => s.Action == null);
                // A subscription gets the message whenever the message is an instance of the
                // subscribed type, so a subscriber to a base message type also receives derived
                // messages here. MvvmCross delivers only to subscribers of the exact published
                // type.
                current = subscriptions.Where(s => s.MessageType.IsInstanceOfType(message)).ToList();
            }

            foreach (var subscription in current)
            {
                var action = subscription.Action;
                if (action == null)
                {
                    continue;
                }

                if (subscription.OnMainThread && Mvx.IoCProvider.TryResolve<IMvxMainThreadAsyncDispatcher>(out var dispatcher))
                {
                    dispatcher.ExecuteOnMainThreadAsync(() => action(message));
                }
                else
                {
                    action(message);
                }
            }
        }

        private MvxSubscriptionToken Add<TMessage>(Action<TMessage> deliveryAction, MvxReference reference, bool onMainThread)
            where TMessage : MvxMessage
        {
            Action<MvxMessage> action = message => deliveryAction((TMessage)message);
            var subscription = new Subscription { Id = Guid.NewGuid(), MessageType = typeof(TMessage), OnMainThread = onMainThread };
            if (reference == MvxReference.Strong)
            {
                subscription.StrongAction = action;
            }
            else
            {
                subscription.WeakAction = new WeakReference<Action<MvxMessage>>(action);
            }

            lock (syncRoot)
            {
                subscriptions.Add(subscription);
            }

            return new MvxSubscriptionToken(subscription.Id, () => Remove(subscription.Id), action);
        }

        private void Remove(Guid id)
        {
            lock (syncRoot)
            {
                subscriptions.RemoveAll(s => s.Id == id);
            }
        }
    }
}
