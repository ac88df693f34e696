// Stand-in for Prism (not served): Prism.Ioc, the container abstraction that modules register into and resolve from.
using System;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        void RegisterInstance(Type type, object instance);

        /// <summary>One instance per container, built on first resolve.</summary>
        void RegisterSingleton(Type from, Type to);

        /// <summary>A new instance on every resolve.</summary>
        void Register(Type from, Type to);

        void Register(Type from, Type to, string name);
    }

    public interface IContainerProvider
    {
        object Resolve(Type type);

        object Resolve(Type type, string name);
    }

    public interface IContainerExtension : IContainerRegistry, IContainerProvider
    {
    }

    public static class ContainerExtensions
    {
        public static void RegisterInstance<TInterface>(this IContainerRegistry registry, TInterface instance)
            => registry.RegisterInstance(typeof(TInterface), instance);

        public static void RegisterSingleton<TFrom, TTo>(this IContainerRegistry registry) where TTo : TFrom
            => registry.RegisterSingleton(typeof(TFrom), typeof(TTo));

        public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));

        /// <summary>
        /// Makes the view a navigation target: region navigation to <paramref name="name"/>
        /// (by default the view's type name) builds a new view through the container.
        /// </summary>
        public static void RegisterForNavigation<TView>(this IContainerRegistry registry, string name = null)
            => registry.Register(typeof(object), typeof(TView), name ?? typeof(TView).Name);

        /// <summary>
        /// Makes the view a dialog that the dialog service shows under <paramref name="name"/>
        /// (by default the view's type name), with <typeparamref name="TViewModel"/> as its data context.
        /// </summary>
        public static void RegisterDialog<TView, TViewModel>(this IContainerRegistry registry, string name = null)
        {
            registry.Register(typeof(object), typeof(TView), name ?? typeof(TView).Name);
            Mvvm.ViewModelLocationProvider.Register<TView, TViewModel>();
        }
    }
}
