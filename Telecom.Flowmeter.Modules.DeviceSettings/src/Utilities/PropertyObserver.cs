/*
 * Runs a per-property handler, passing the source, when the source raises PropertyChanged with
 * that property's name. The first registration subscribes to the event and removing the last
 * handler unsubscribes, so an observer with no handlers holds no subscription on the source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Utilities
{
    /// <summary>
    /// Calls a handler when a named property of the observed source raises PropertyChanged.
    /// </summary>
    internal sealed class PropertyObserver<TSource> where TSource : class, INotifyPropertyChanged
    {
        private readonly TSource _source;
        private readonly Dictionary<string, Action<TSource>> _handlers = new Dictionary<string, Action<TSource>>();

        public PropertyObserver(TSource source)
        {
            _source = source ?? throw new ArgumentNullException(nameof(source));
        }

        public PropertyObserver<TSource> RegisterHandler(Expression<Func<TSource, object>> expression, Action<TSource> handler)
        {
            if (_handlers.Count == 0)
            {
                _source.PropertyChanged += Source_PropertyChanged;
            }
            // Registering the same property again replaces its earlier handler.
            _handlers[GetPropertyName(expression)] = handler;
            return this;
        }

        public PropertyObserver<TSource> UnregisterHandler(Expression<Func<TSource, object>> expression)
        {
            if (_handlers.Remove(GetPropertyName(expression)) && _handlers.Count == 0)
            {
                _source.PropertyChanged -= Source_PropertyChanged;
            }
            return this;
        }

        private void Source_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A null PropertyName runs no handler.
            if (e.PropertyName != null && _handlers.TryGetValue(e.PropertyName, out var handler))
            {
                handler(_source);
            }
        }

        private static string GetPropertyName(Expression<Func<TSource, object>> expression)
        {
            // A value-type property such as x => x.Count arrives boxed in a Convert node, which is
            // unwrapped; any body that is still not a member access throws InvalidCastException.
            var body = expression.Body is UnaryExpression unary ? unary.Operand : expression.Body;
            return ((MemberExpression)body).Member.Name;
        }
    }
}
