// Stand-in for Prism (not served): Prism.Events, the event aggregator: one event object per event type, publishing to its subscribers.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Prism.Events
{
    public enum ThreadOption
    {
        /// <summary>The handler runs on the thread that publishes.</summary>
        PublisherThread,

        /// <summary>The handler runs on the thread that built the aggregator (the UI thread in the program).</summary>
        UIThread
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();
        private readonly SynchronizationContext _uiContext = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var existing))
                {
                    existing = new TEventType { SynchronizationContext = _uiContext };
                    _events.Add(typeof(TEventType), existing);
                }
                return (TEventType)existing;
            }
        }
    }

    /// <summary>Holds the subscriptions of one event and runs them on the thread each asked for.</summary>
    public abstract class EventBase
    {
        private readonly List<(Delegate Action, ThreadOption Option)> _subscriptions = new List<(Delegate, ThreadOption)>();

        /// <summary>Context of the UI thread; null when the aggregator was built off any UI thread.</summary>
        internal SynchronizationContext SynchronizationContext { get; set; }

        protected void InternalSubscribe(Delegate action, ThreadOption option)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            lock (_subscriptions) _subscriptions.Add((action, option));
        }

        protected void InternalUnsubscribe(Delegate action)
        {
            lock (_subscriptions)
            {
                var index = _subscriptions.FindIndex(s => s.Action.Equals(action));
                if (index >= 0) _subscriptions.RemoveAt(index);
            }
        }

        protected void InternalPublish(Action<Delegate> invoke)
        {
            List<(Delegate Action, ThreadOption Option)> current;
            lock (_subscriptions) current = new List<(Delegate, ThreadOption)>(_subscriptions);
            foreach (var subscription in current)
            {
                var context = SynchronizationContext;
                if (subscription.Option == ThreadOption.UIThread && context != null && context != SynchronizationContext.Current)
                    context.Post(_ => invoke(subscription.Action), null);
                else
                    invoke(subscription.Action);
            }
        }
    }

    /// <summary>An event without a payload.</summary>
    public class PubSubEvent : EventBase
    {
        public void Subscribe(Action action) => Subscribe(action, ThreadOption.PublisherThread);

        public void Subscribe(Action action, ThreadOption threadOption) => InternalSubscribe(action, threadOption);

        public void Unsubscribe(Action action) => InternalUnsubscribe(action);

        public void Publish() => InternalPublish(action => ((Action)action)());
    }

    /// <summary>An event carrying a <typeparamref name="TPayload"/>.</summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        public void Subscribe(Action<TPayload> action) => Subscribe(action, ThreadOption.PublisherThread);

        public void Subscribe(Action<TPayload> action, ThreadOption threadOption) => InternalSubscribe(action, threadOption);

        public void Unsubscribe(Action<TPayload> action) => InternalUnsubscribe(action);

        public void Publish(TPayload payload) => InternalPublish(action => ((Action<TPayload>)action)(payload));
    }
}
