using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Telecom.Flowmeter.Common.Extensions
{
    /// <summary>
    /// An observable collection that can take many changes with one notification: the scope from
    /// DelayNotifications collects adds and removes, applies them when it is disposed and then
    /// raises a single Reset. Removes may be queued while the collection itself is enumerated.
    /// </summary>
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        public ObservableCollectionEx()
        {
        }

        public ObservableCollectionEx(IEnumerable<T> collection) : base(collection)
        {
        }

        public DelayedNotifications DelayNotifications() => new DelayedNotifications(this);

        private void ApplyDelayed(List<T> removed, List<T> added)
        {
            if (removed.Count == 0 && added.Count == 0)
                return;

            CheckReentrancy();
            foreach (var item in removed)
                Items.Remove(item);
            foreach (var item in added)
                Items.Add(item);

            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public sealed class DelayedNotifications : IDisposable
        {
            private ObservableCollectionEx<T> _owner;
            private readonly List<T> _added = new List<T>();
            private readonly List<T> _removed = new List<T>();

            internal DelayedNotifications(ObservableCollectionEx<T> owner)
            {
                _owner = owner;
            }

            public void Add(T item) => _added.Add(item);

            /// <summary>
            /// Queues the removal; an item queued for adding in this scope is simply dropped.
            /// </summary>
            public void Remove(T item)
            {
                if (!_added.Remove(item))
                    _removed.Add(item);
            }

            public void Dispose()
            {
                if (_owner == null)
                    return;

                var owner = _owner;
                _owner = null;
                owner.ApplyDelayed(_removed, _added);
            }
        }
    }
}
