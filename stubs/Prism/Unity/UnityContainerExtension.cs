// Stand-in for Prism (not served): Prism.Unity's container extension, IContainerExtension over a Unity container.
using System;
using Prism.Ioc;
using Unity;
using Unity.Lifetime;

namespace Prism.Unity.Ioc
{
    public class UnityContainerExtension : IContainerExtension
    {
        public UnityContainerExtension(IUnityContainer container)
        {
            Instance = container;
        }

        public IUnityContainer Instance { get; }

        public void RegisterInstance(Type type, object instance) => Instance.RegisterInstance(type, instance);

        public void RegisterSingleton(Type from, Type to) => Instance.RegisterType(from, to, new ContainerControlledLifetimeManager());

        public void Register(Type from, Type to) => Instance.RegisterType(from, to);

        public void Register(Type from, Type to, string name) => Instance.RegisterType(from, to, name);

        public object Resolve(Type type) => Instance.Resolve(type);

        public object Resolve(Type type, string name) => Instance.Resolve(type, name);
    }
}
