// Stand-in for Prism (not served): Prism.Navigation, the key/value parameters passed to navigation targets and dialogs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Prism.Navigation
{
    public interface INavigationParameters
    {
        void Add(string key, object value);

        bool ContainsKey(string key);

        T GetValue<T>(string key);
    }

    /// <summary>Named values, in the order they were added.</summary>
    public abstract class ParametersBase : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));

        public bool ContainsKey(string key) => _entries.Any(e => e.Key == key);

        /// <summary>The first value under <paramref name="key"/>, converted to <typeparamref name="T"/>; default when absent.</summary>
        public T GetValue<T>(string key)
        {
            foreach (var entry in _entries)
            {
                if (entry.Key != key) continue;
                if (entry.Value is T value) return value;
                if (entry.Value == null) return default(T);
                var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                return (T)(target.IsEnum ? Enum.ToObject(target, entry.Value) : Convert.ChangeType(entry.Value, target));
            }
            return default(T);
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
