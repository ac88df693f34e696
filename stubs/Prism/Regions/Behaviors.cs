// Stand-in for Prism (not served): Prism.Regions behaviors: extra logic attached to every region an adapter builds.
using System;
using System.Collections;
using System.Collections.Generic;
using Prism.Ioc;

namespace Prism.Regions
{
    public abstract class RegionBehavior
    {
        public IRegion Region { get; internal set; }

        internal void Attach() => OnAttach();

        protected abstract void OnAttach();
    }

    /// <summary>The behaviors, by key, that each new region gets.</summary>
    public interface IRegionBehaviorFactory : IEnumerable<string>
    {
        /// <summary>Adds the behavior type under the key unless the key is already taken.</summary>
        void AddIfMissing(string behaviorKey, Type behaviorType);

        RegionBehavior CreateFromKey(string key);
    }

    public class RegionBehaviorFactory : IRegionBehaviorFactory
    {
        private readonly Dictionary<string, Type> _behaviors = new Dictionary<string, Type>();
        private readonly IContainerProvider _container;

        public RegionBehaviorFactory(IContainerProvider container)
        {
            _container = container;
        }

        public void AddIfMissing(string behaviorKey, Type behaviorType)
        {
            if (!typeof(RegionBehavior).IsAssignableFrom(behaviorType))
                throw new ArgumentException($"{behaviorType} is not a RegionBehavior.", nameof(behaviorType));
            if (!_behaviors.ContainsKey(behaviorKey))
                _behaviors.Add(behaviorKey, behaviorType);
        }

        /// <summary>A new behavior of the type under the key, built by the container.</summary>
        public RegionBehavior CreateFromKey(string key) => (RegionBehavior)_container.Resolve(_behaviors[key]);

        public IEnumerator<string> GetEnumerator() => _behaviors.Keys.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
